/*
 * Checks the level rules on fixed inputs: sentence line packing, message centring, grid layout and
 * word ids, angle folding, the solved check and the events fired when a game starts.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelRulesTests : GameTest
{
    [Theory]
    [InlineData("Small steps still carry you forward.", true, "Small|steps|still|carry you|forward.")]
    [InlineData("An extraordinarily long word", false, "An")]
    [InlineData("aaaaaa bbbbbb cccccc dddddd eeeeee ffffff gggggg hhhhhh iiiiii jjjjjj", true, "aaaaaa|bbbbbb|cccccc|dddddd|eeeeee|ffffff|gggggg|hhhhhh|iiiiii|jjjjjj")]
    [InlineData("aaaaaa bbbbbb cccccc dddddd eeeeee ffffff gggggg hhhhhh iiiiii jjjjjj kkkkkk", false, "aaaaaa|bbbbbb|cccccc|dddddd|eeeeee|ffffff|gggggg|hhhhhh|iiiiii|jjjjjj|kkkkkk")]
    public void SentencesPackIntoLinesShorterThanTheGrid(string sentence, bool fits, string lines)
    {
        // Lines stay under ten characters: 'carry you' has nine, while 'Small steps' has eleven
        // and is split. An over-long word fails after 'An'. Ten six-letter words pass, and eleven
        // return every line but report false.
        List<string> wordLines = null;

        Assert.Equal(fits, LevelUtility.GetWordLinesFromSentence(sentence, ref wordLines));
        Assert.Equal(lines.Split('|'), wordLines);
    }

    [Fact]
    public void MessagesAreCentredInTenRowsWithTheExtraSpaceOnTopAndLeft()
    {
        // Three lines in ten rows leave seven blank rows, four above and three below. 'CAT' leaves
        // seven columns, four to the left and three to the right.
        string message = LevelUtility.GetMessage(new List<string> { "CAT", "IS", "HOME" });

        string blank = new string(' ', 10) + "\r\n";
        Assert.Equal(blank + blank + blank + blank + "    CAT   \r\n    IS    \r\n   HOME   \r\n" + blank + blank + blank, message);
    }

    [Fact]
    public void GridWordsAreRunsOfVisibleCharactersAndNeverCrossALine()
    {
        var letters = new List<string>();
        var hidden = new List<string>();

        // The blank line takes no row, letters come out uppercase and the apostrophe stays in its
        // word. Each new word gets the next id, even across a line break. The 13 hidden cells are
        // three from row 0 plus ten from the last line, none of whose characters is placed.
        LevelUtility.DisplayMessageToGrid("  it's a\r\n\r\nday\r\n12345678901X",
            (col, row, c, wordId) => letters.Add($"{col},{row}:{c}{wordId}"),
            (col, row) => hidden.Add($"{col},{row}"));

        Assert.Equal(new[] { "2,0:I0", "3,0:T0", "4,0:'0", "5,0:S0", "7,0:A1", "0,1:D2", "1,1:A2", "2,1:Y2" }, letters);
        Assert.Equal(new[] { "0,0", "1,0", "6,0" }, hidden.GetRange(0, 3));
        Assert.Equal(13, hidden.Count);
    }

    [Theory]
    [InlineData(190, -170)]
    [InlineData(-190, 170)]
    [InlineData(540, 180)]
    [InlineData(-180, -180)]
    [InlineData(720, 0)]
    public void AnglesFoldIntoPlusMinus180(float angle, float folded)
    {
        // Folding adds or subtracts whole turns: 190 - 360 = -170, 540 - 360 = 180, 720 becomes 0,
        // and -180 stays as it is.
        Assert.Equal(folded, MathG.GetLessThan180Degree(angle));
    }

    [Fact]
    public void APuzzleIsSolvedInsideTheTargetAndUnderTheMaxMagnitude()
    {
        LoadMainScene();
        PuzzleTracker tracker = Entry.Instance.puzzleTracker;
        Transform center = Entry.Instance.puzzleCenterTransform;
        var target = new Vector3(3, 3, 45);

        // (-2, 2, 10) fits inside the target (3, 3, 45), and (4, 0, 0) breaks the x limit. (2, 2,
        // 30) fails even though it is inside the target, unless the second argument is true.
        center.rotation = Quaternion.Euler(-2, 2, 10);
        Assert.True(tracker.IsPuzzleSolved(target, false));
        center.rotation = Quaternion.Euler(4, 0, 0);
        Assert.False(tracker.IsPuzzleSolved(target, false));
        center.rotation = Quaternion.Euler(2, 2, 30);
        Assert.False(tracker.IsPuzzleSolved(target, false));
        Assert.True(tracker.IsPuzzleSolved(target, true));
    }

    [Fact]
    public void StartingAGamePassesThePreviousStateAndCountsTheGame()
    {
        var controller = Build(() => new GameObject("GameController").AddComponent<GameController>());
        var seen = new List<string>();
        GameController.OnStartNewGame += last => seen.Add($"{last} {GameController.GamesCreated} {controller.CurrentGameSetting.message}");
        GameController.OnEndGame += () => seen.Add("end");

        controller.StartGame(new GameSetting { gameType = GameType.Custom, message = "ONE" });
        controller.StartGame(new GameSetting { gameType = GameType.Custom, message = "TWO" });
        controller.EndGame();

        // Each start passes the state before it (Undetermined first, then Playing) and already
        // shows the updated count and setting. EndGame calls the end handler, but the state stays
        // Playing.
        Assert.Equal(new[] { "Undetermined 1 ONE", "Playing 2 TWO", "end" }, seen);
        Assert.Equal(GameState.Playing, controller.CurrentState);
    }
}
