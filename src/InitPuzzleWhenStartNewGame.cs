/*
 * On each new game, builds the puzzle from the current level setting's message and then gives the
 * puzzle center a random rotation. Each axis angle is drawn between the min and max rotation for
 * that axis and multiplied by MathG.RandomSign.
 */
using GD;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitPuzzleWhenStartNewGame : MonoBehaviour
{
    [SerializeField]
    private PuzzleInitializer puzzleInitializer;

    [Header("Puzzle center random rotation")]
    [SerializeField]
    private Vector3 minRotation;

    [SerializeField]
    private Vector3 maxRotation;


    public void Awake()
    {
        GameController.OnStartNewGame += GameController_OnStartNewGame;
    }

    public void OnDestroy()
    {
        GameController.OnStartNewGame -= GameController_OnStartNewGame;
    }

    private void SetRandomRotationToPuzzleCenter()
    {
        // Each axis is drawn on its own, so the x, y and z angles are independent of one another.
        Vector3 rotation = new Vector3(
            Random.Range(minRotation.x, maxRotation.x) * MathG.RandomSign,
            Random.Range(minRotation.y, maxRotation.y) * MathG.RandomSign,
            Random.Range(minRotation.z, maxRotation.z) * MathG.RandomSign);

        // Sets the world rotation outright, replacing whatever rotation the previous game left.
        Entry.Instance.puzzleCenterTransform.rotation = Quaternion.Euler(rotation);
    }

    /// <summary>
    /// Builds the puzzle before rotating its center; the lastState argument is not used.
    /// </summary>
    private void GameController_OnStartNewGame(GameState lastState)
    {
        var setting = Entry.Instance.gameController.CurrentGameSetting;
        puzzleInitializer.StartNewGame(setting.message);

        SetRandomRotationToPuzzleCenter();
    }
}
