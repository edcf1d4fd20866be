/*
 * Colors the puzzle's grid of letter cubes from a color scheme. First, every face gets a random
 * color from the scheme. Then each cube's front face is recolored with one color chosen per word,
 * so all letters of a word share a front color. Neighbouring word ids get different colors
 * whenever the scheme has more than one color. A random scheme is applied at Start, and again each
 * time the puzzle sets letters once more than one game has been created.
 */
using GD;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CubeLettersColorController : MonoBehaviour
{
    /// <summary>
    /// Indexed by word id; each entry is an index into the scheme currently applied. The list is
    /// rebuilt each time a scheme is applied.
    /// </summary>
    private List<int> frontColorIds = new List<int>();


    public void Awake()
    {
        GameController.OnStartNewGame += GameController_OnStartNewGame;
        GameController.OnEndGame += GameController_OnEndGame;

        PuzzleInitializer.OnSetLetters += PuzzleInitializer_OnSetLetters;
    }

    public void OnDestroy()
    {
        GameController.OnStartNewGame -= GameController_OnStartNewGame;
        GameController.OnEndGame -= GameController_OnEndGame;
        PuzzleInitializer.OnSetLetters -= PuzzleInitializer_OnSetLetters;
    }

    private void PuzzleInitializer_OnSetLetters()
    {
        // No recoloring here for the first created game; Start applies a scheme of its own.
        if (GameController.GamesCreated > 1)
        {
            var randomScheme = Entry.Instance.colorSchemesSetting.GetRandomScheme();
            SetColor(randomScheme);
        }
    }

    public void Start()
    {
        var scheme = Entry.Instance.colorSchemesSetting.GetRandomScheme();
        SetColor(scheme);
    }

    private void GameController_OnEndGame()
    {
    }

    private void GameController_OnStartNewGame(GameState lastState)
    {
    }

    /// <summary>
    /// Paints every face of every cube one color, walking the 2D array from the lower to the upper
    /// bound of each dimension.
    /// </summary>
    private void SetColor(Color color)
    {
        CubeLetter[,] cubeLetters = Entry.Instance.puzzleInitializer.CubeLetters;

        var maxDim1 = cubeLetters.GetUpperBound(0);
        var maxDim2 = cubeLetters.GetUpperBound(1);

        for (int i = cubeLetters.GetLowerBound(0); i <= maxDim1; i++)
        {
            for (int j = cubeLetters.GetLowerBound(1); j <= maxDim2; j++)
            {
                cubeLetters[i, j].SetColor(color);
            }
        }
    }

    private void SetColor(ColorScheme colorScheme)
    {
        PuzzleInitializer puzzleInitializer = Entry.Instance.puzzleInitializer;

        // Must run before the loop so that frontColorIds has one entry for each word id from 0
        // through MaxWordId.
        GetRandomFrontColors(colorScheme, puzzleInitializer.MaxWordId);

        int maxWordId = puzzleInitializer.MaxWordId;

        CubeLetter[,] cubeLetters = puzzleInitializer.CubeLetters;

        var maxDim1 = cubeLetters.GetUpperBound(0);
        var maxDim2 = cubeLetters.GetUpperBound(1);

        for (int i = cubeLetters.GetLowerBound(0); i <= maxDim1; i++)
        {
            for (int j = cubeLetters.GetLowerBound(1); j <= maxDim2; j++)
            {
                CubeLetter cubeLetter = cubeLetters[i, j];
                cubeLetter.SetColor(colorScheme);

                int wordId = cubeLetter.WordId;

                // Cubes whose word id is negative or above MaxWordId keep the per-face random
                // colors set just above.
                if (wordId < 0 || wordId > maxWordId) continue;

                cubeLetter.SetFrontColor(colorScheme.GetColor(frontColorIds[wordId]));
            }
        }
    }

    /// <summary>
    /// Example: with a 3-color scheme and maxWordId 2, the result could be [1, 0, 1]. Adjacent
    /// entries differ, but entries further apart may repeat.
    /// </summary>
    private void GetRandomFrontColors(ColorScheme colorScheme, int maxWordId)
    {
        frontColorIds.Clear();

        int prevColorId = -1;

        for (int i = 0; i < maxWordId + 1; i++)
        {
            int id = Random.Range(0, colorScheme.Count);

            // Draws again until the id differs from the previous word's. The Count > 1 guard stops
            // this loop from spinning forever on a single-color scheme, where every entry is 0.
            while (colorScheme.Count > 1 && id == prevColorId)
            {
                id = Random.Range(0, colorScheme.Count);
            }

            frontColorIds.Add(id);

            prevColorId = id;
        }
    }
}
