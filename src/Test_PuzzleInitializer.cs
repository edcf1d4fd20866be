/*
 * A context-menu command that starts a new game from the text field through the assigned
 * PuzzleInitializer.
 */
using UnityEngine;

public class Test_PuzzleInitializer : MonoBehaviour
{
    [SerializeField] private PuzzleInitializer puzzleInitializer;
    [SerializeField, Multiline] private string text;

    [ContextMenu("InitPuzzle")]
    public void InitPuzzle()
    {
        puzzleInitializer.StartNewGame(text);
    }
}
