using System;
using UnityEngine;

/// <summary>
/// Once a game ends solved, sets the puzzle exactly straight so the quote reads plainly, then
/// raises OnFinalized.
/// </summary>
public class PuzzleFinalizer : MonoBehaviour
{
    public static event Action OnFinalized;

    public void Awake()
    {
        GameController.OnEndGame += GameController_OnEndGame;
    }

    public void OnDestroy()
    {
        GameController.OnEndGame -= GameController_OnEndGame;
    }

    private void GameController_OnEndGame()
    {
        Entry.Instance.puzzleCenterTransform.rotation = Quaternion.Euler(0, 0, 0);
        OnFinalized?.Invoke();
    }
}
