/*
 * Builds a GridSize by GridSize array of cube letters, cloned from an inactive prototype under the
 * puzzle center, and moves the center onto the grid's inscribed cube. StartNewGame writes a
 * message onto the cubes through LevelUtility.DisplayMessageToGrid, gives every cube a fake letter
 * and random fake sides, and then places each cube at a random depth inside the inscribed cube
 * while keeping its grid column and row. Setup runs once, from Awake or the first StartNewGame,
 * whichever comes first. OnSetLetters fires after the letters are placed.
 */
using System;
using UnityEngine;

public class PuzzleInitializer : MonoBehaviour
{
    [SerializeField]
    private CubeLetter cubeLetterPrototype;

    private CubeLettersGrid cubeLettersGrid;
    private Transform puzzleCenter;

    /// <summary>
    /// These are half the inscribed cube's scale on either side of zero; the center's z is added
    /// when a depth is picked.
    /// </summary>
    private float minZ;
    private float maxZ;

    public static event Action OnSetLetters;

    private bool inited;
    private CubeLetter[,] cubeLetters;

    public int MaxWordId { get; private set; }
    public CubeLetter[,] CubeLetters { get => cubeLetters; set => cubeLetters = value; }

    public CubeLetter GetCubeLetter(int col, int row)
    {
        // The array is indexed as column first, then row.
        return CubeLetters[col, row];
    }

    public void Awake()
    {
        TryInit();
    }

    private void TryInit()
    {
        if (inited) return;
        cubeLettersGrid = Entry.Instance.cubeLettersGrid;
        puzzleCenter = Entry.Instance.puzzleCenterTransform;

        // The grid has to be set up before its inscribed cube and size are read.
        cubeLettersGrid.TryInit();
        InitTheInscribedCube();
        InitCubeLetters();
    }

    private void InitTheInscribedCube()
    {
        cubeLettersGrid.GetInscribedCubeTransform(puzzleCenter.position.z, out Vector3 position, out float scale);
        puzzleCenter.position = position;
        minZ = -scale / 2;
        maxZ = scale / 2;
    }

    private void InitCubeLetters()
    {
        // The center is set back to no rotation before the cubes are created and placed.
        puzzleCenter.rotation = Quaternion.Euler(0, 0, 0);

        // The prototype is turned off so clones start inactive; SetLetter turns on only the cells
        // that get a letter.
        cubeLetterPrototype.gameObject.SetActive(false);
        int gridSize = cubeLettersGrid.GridSize;
        CubeLetters = new CubeLetter[gridSize, gridSize];
        for (int i = 0; i < gridSize; i++)
        {
            for (int j = 0; j < gridSize; j++)
            {
                CubeLetter letter = Instantiate(cubeLetterPrototype, puzzleCenter);
                CubeLetters[i, j] = letter;
            }
        }
        inited = true;
    }

    public void StartNewGame(string text)
    {
        TryInit();
        SetText(text);
        // Letters are set first, then the fake sides, then the positions are scrambled.
        SetCubeLettersFakeSide();
        ScrambleCubeLettersTransform();
    }

    private void SetText(string text)
    {
        TryInit();
        puzzleCenter.rotation = Quaternion.Euler(0, 0, 0);

        HideAllCubeLetters();
        // SetLetter raises this to the highest word id written; a one-word message leaves it at 0.
        MaxWordId = 0;
        // No hide delegate is passed, so cells without a visible character stay hidden from
        // HideAllCubeLetters.
        LevelUtility.DisplayMessageToGrid(text, SetLetter, null);

        OnSetLetters?.Invoke();
    }

    private void ScrambleCubeLettersTransform()
    {
        int count = cubeLettersGrid.GridSize;

        for (int row = 0; row < count; row++)
        {
            for (int col = 0; col < count; col++)
            {
                CubeLetter cubeLetter = CubeLetters[col, row];
                float worldZ = GetRandomWorldZ();
                SetTransform(cubeLetter.transform, col, row, worldZ);
            }
        }
    }

    private void SetCubeLettersFakeSide()
    {
        foreach (CubeLetter cubeLetter in CubeLetters)
        {
            cubeLetter.SetFakeLetter();
            cubeLetter.SetRandomFakeSides();
        }
    }

    private void SetTransform(Transform transform, int col, int row, float worldZ)
    {
        cubeLettersGrid.GetCubeLetterTransform(col, row, worldZ, out Vector3 position, out Vector3 scale, 1f);
        transform.position = position;
        transform.localScale = scale;
    }

    private float GetRandomWorldZ()
    {
        // The float Random.Range includes both ends; a scale of 4 with center z at 10 gives depths
        // from 8 to 12.
        return UnityEngine.Random.Range(minZ, maxZ) + puzzleCenter.position.z;
    }

    private void HideAllCubeLetters()
    {
        foreach (CubeLetter cubeLetter in CubeLetters)
        {
            cubeLetter.gameObject.SetActiveExtend(false);
            // Hidden cubes get WordId 0, the same id as the first word.
            cubeLetter.WordId = 0;
        }
    }

    private void SetLetter(int col, int row, char c, int wordId)
    {
        CubeLetter cubeLetter = CubeLetters[col, row];

        cubeLetter.gameObject.SetActiveExtend(true);

        cubeLetter.Letter = c;
        cubeLetter.WordId = wordId;

        if (wordId > MaxWordId)
            MaxWordId = wordId;
    }
}
