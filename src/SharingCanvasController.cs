/*
 * Fills a letter grid on the sharing canvas with the current level's message and author so that it
 * can be captured as an image. The grid cells are created once, on first display. Each display
 * passes SetLetter and HideLetter as callbacks to LevelUtility, which decides for each cell
 * whether to show a letter or blank it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SharingCanvasController : MonoBehaviour
{
    [SerializeField]
    private SharingLetter firstSharingLetter;

    [SerializeField]
    private Transform lettersGrid;

    [SerializeField]
    private Text authorText;

    private bool inited = false;

    private SharingLetter[,] sharingLetters;

    public void TryInit()
    {
        if (inited)
        {
            return;
        }

        InitSharingLetters();
        inited = true;
    }

    [ContextMenu("DisplayCurrentGameSetting")]
    public void DisplayCurrentGameSetting()
    {
        TryInit();
        var gameSetting = Entry.Instance.gameController.CurrentGameSetting;

        authorText.text = gameSetting.author;
        LevelUtility.DisplayMessageToGrid(gameSetting.message, SetLetter, HideLetter);
    }

    private void InitSharingLetters()
    {
        // The grid is GridSize by GridSize; messages must fit within it.
        sharingLetters = new SharingLetter[GameConst.GridSize, GameConst.GridSize];

        for (int col = 0; col < GameConst.GridSize; col++)
        {
            for (int row = 0; row < GameConst.GridSize; row++)
            {
                SharingLetter sharingLetter;
                // The template cell itself becomes the first cell and the rest are clones of it,
                // so a GridSize of 5 yields 24 new instances.
                if (col == 0 && row == 0)
                {
                    sharingLetter = firstSharingLetter;
                }
                else
                {
                    sharingLetter = Instantiate(firstSharingLetter);
                }

                // Passing false keeps each clone's local layout values instead of its world
                // position, and moving it to the last sibling makes the layout order follow the
                // loop order.
                sharingLetter.transform.SetParent(lettersGrid, false);
                sharingLetter.transform.SetAsLastSibling();
                sharingLetters[row, col] = sharingLetter;
            }
        }
    }

    private void SetLetter(int col, int row, char c, int wordId)
    {
        var sharingLetter = sharingLetters[col, row];
        // The letter takes the front colour of the cube letter at the same grid position in the
        // puzzle.
        var color = Entry.Instance.puzzleInitializer.GetCubeLetter(col, row).FrontColor;
        sharingLetter.SetLetter(c);
        sharingLetter.SetColor(color);
    }

    private void HideLetter(int col, int row)
    {
        sharingLetters[col, row].SetLetter(' ');
    }
}
