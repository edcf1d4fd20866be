/*
 * Drives level play end to end in the main scene. StartSavedLevel loads the scene when Entry has
 * no instance, records the end of the game in a flag and starts the current saved level. The tests
 * then feed frames, keys, touches or forced rotations, and read back the grid, the labels, the
 * fired event names, the saved file and the logged errors. Each test starts from the fresh statics
 * and empty data folder that GameTest provides.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The game's jobs, run in the example's scenes as the example runs them.</summary>
public class GameJobsTests : GameTest
{
    /// <summary>
    /// Set by the OnEndGame handler that StartSavedLevel adds; tests poll it to learn whether the
    /// game finished.
    /// </summary>
    private bool ended;

    private Transform Center => Entry.Instance.puzzleCenterTransform;

    /// <summary>
    /// The single frame at the end lets the started level take its first update before the caller
    /// reads anything.
    /// </summary>
    private void StartSavedLevel()
    {
        if (Entry.Instance == null)
            LoadMainScene();
        GameController.OnEndGame += () => ended = true;
        Engine.Find<GameStarter>().StartCurrentLevel();
        RunFrames(1);
    }

    /// <summary>
    /// Replays the message through DisplayMessageToGrid and checks that each placed cell is an
    /// active cube with that letter and word id. The closing count then proves that no other cube
    /// is active.
    /// </summary>
    private static void AssertGridShows(string message)
    {
        PuzzleInitializer puzzle = Entry.Instance.puzzleInitializer;
        var shown = new HashSet<CubeLetter>();
        LevelUtility.DisplayMessageToGrid(message, (col, row, c, wordId) =>
        {
            CubeLetter cube = puzzle.GetCubeLetter(col, row);
            Assert.True(cube.gameObject.activeSelf);
            Assert.Equal((c, wordId), (cube.Letter, cube.WordId));
            shown.Add(cube);
        }, null);
        Assert.Equal(shown.Count, puzzle.CubeLetters.Cast<CubeLetter>().Count(c => c.gameObject.activeSelf));
    }

    /// <summary>Every letter of a word has the word's colour, and neighbouring words differ.</summary>
    private static void AssertWordsColoured()
    {
        PuzzleInitializer puzzle = Entry.Instance.puzzleInitializer;
        var colors = new Dictionary<int, Color>();
        // The first cube seen for a word id fixes that word's colour, and every later cube with
        // the same id must match it.
        foreach (CubeLetter cube in puzzle.CubeLetters.Cast<CubeLetter>().Where(c => c.gameObject.activeSelf))
        {
            if (colors.TryGetValue(cube.WordId, out Color color))
                Assert.Equal(color, cube.FrontColor);
            else
                colors[cube.WordId] = cube.FrontColor;
        }
        // Comparing each id with the one before covers every adjacent pair; ids 0 to 3 compare
        // 0/1, 1/2 and 2/3.
        for (int id = 1; id <= puzzle.MaxWordId; id++)
            Assert.NotEqual(colors[id - 1], colors[id]);
    }

    [Fact]
    public void PlayingTheSavedLevelLaysItsQuoteOnScrambledCubes()
    {
        StartSavedLevel();

        AssertGridShows(Entry.Instance.levelsSetting.GetGameSetting(0).message);
        AssertWordsColoured();
        var cubes = Entry.Instance.puzzleInitializer.CubeLetters.Cast<CubeLetter>().Where(c => c.gameObject.activeSelf).ToList();
        foreach (CubeLetter cube in cubes)
        {
            // Face 0 is shown and face 1 hidden. Exactly one of faces 2 and 3, and one of faces 4
            // and 5, is shown. Every face after the first starts with an uppercase letter.
            var faces = cube.Select(face => face.gameObject.activeSelf).ToList();
            Assert.Equal(new[] { true, false }, new[] { faces[0], faces[1] });
            Assert.True(faces[2] ^ faces[3]);
            Assert.True(faces[4] ^ faces[5]);
            Assert.All(cube.Skip(1), face => Assert.Contains(face.text[0], "ABCDEFGHIJKLMNOPQRSTUVWXYZ"));
        }
        // More than ten distinct local depths, and a folded starting turn of over ten degrees,
        // show that the level begins scrambled.
        Assert.True(cubes.Select(c => Center.InverseTransformPoint(c.transform.position).z).Distinct().Count() > 10);
        Assert.True(MathG.GetLessThan180Degree(Center.eulerAngles).magnitude > 10);
        Assert.Equal(("Level 1", "Mira Holt"), (Scenes.LevelText.text, Scenes.AuthorText.text));
        Assert.Equal(new[] { "StartNewGame", "StartFirstGame" }, Scenes.FiredEvents);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ArrowKeysAndATouchDragTurnThePuzzleAndTheCubesFollowItsZ()
    {
        StartSavedLevel();
        // Thirty frames of 1/30 s with the key held should turn the yaw by about minus ten
        // degrees. The difference is folded, so a wrap past 0/360 still fits the range.
        float y = Center.eulerAngles.y;
        Input.SetKey(KeyCode.RightArrow, true);
        RunFrames(30);
        Input.SetKey(KeyCode.RightArrow, false);
        Assert.InRange(MathG.GetLessThan180Degree(Center.eulerAngles.y - y), -10.5f, -9.5f);

        Quaternion before = Center.rotation;
        for (int step = 0; step < 5; step++)
        {
            Input.SetTouches(new Touch { position = new Vector2(500 + 20 * step, 900), phase = step == 0 ? TouchPhase.Began : TouchPhase.Moved });
            RunFrames(1);
        }
        Vector3 dragged = Center.eulerAngles;
        Assert.NotEqual(before.eulerAngles, dragged);
        // After release the puzzle keeps turning for at least five frames, then must come to rest
        // within 30 more.
        Input.SetTouches(new Touch { position = new Vector2(580, 900), phase = TouchPhase.Ended });
        RunFrames(5);
        Vector3 coasting = Center.eulerAngles;
        Assert.NotEqual(dragged, coasting);
        RunFrames(30);
        Vector3 stopped = Center.eulerAngles;
        RunFrames(5);
        Assert.Equal(stopped, Center.eulerAngles);

        // A drag step in a frame where time stands still, then a release, leaves the turn a number.
        Input.SetTouches(new Touch { position = new Vector2(500, 900), phase = TouchPhase.Began });
        RunFrames(1);
        Input.SetTouches(new Touch { position = new Vector2(540, 900), phase = TouchPhase.Moved });
        // A frame with zero elapsed time while the finger moves must not leave NaN in the rotation
        // once the touch ends.
        Engine.RunFrame(0);
        Input.SetTouches(new Touch { position = new Vector2(540, 900), phase = TouchPhase.Ended });
        RunFrames(5);
        Assert.False(float.IsNaN(Center.eulerAngles.y));

        CubeLetter cube = Entry.Instance.puzzleInitializer.GetCubeLetter(4, 4);
        // The cube at column 4, row 4 takes the centre's z angle as its own local x angle, with
        // its other local angles zero.
        Assert.Equal(Quaternion.Euler(Center.eulerAngles.z, 0, 0).eulerAngles, cube.transform.localRotation.eulerAngles);
    }

    [Fact]
    public void HoldingTheStraightPoseEndsTheGameButASweepDoesNot()
    {
        StartSavedLevel();
        RunFrames(30);

        // Passing through the straight pose for only five frames and then swinging away must not
        // end the game.
        Center.rotation = Quaternion.identity;
        RunFrames(5);
        Center.rotation = Quaternion.Euler(30, 30, 0);
        RunFrames(5);
        Assert.False(ended);

        // A pose within a couple of degrees of straight, held for twenty frames, ends the game.
        // The game saves level 1 as current.
        Center.rotation = Quaternion.Euler(1, -1, 2);
        RunFrames(20);
        Assert.True(ended);
        Assert.Equal(new[] { "StartNewGame", "StartFirstGame", "EndGame", "Finalized" }, Scenes.FiredEvents);
        Assert.Contains(Scenes.CongratText.text, new[] { "Well read!", "Clear as day!", "You untangled it!" });
        Assert.Contains("\"currentLevel\": 1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerData.json")));

        Engine.Find<GameStarter>().StartCurrentLevel();
        AssertGridShows(Entry.Instance.levelsSetting.GetGameSetting(1).message);
        AssertWordsColoured();
        Assert.Equal("Level 2", Scenes.LevelText.text);
    }

    [Fact]
    public void AfterTheMainSceneLoadsAgainASolvedGameOpensOneLevel()
    {
        StartSavedLevel();
        // The reload replaces the first scene's objects. The single solve afterwards must advance
        // the level only once and leave no static handler on a destroyed object.
        Engine.LoadScene(Scenes.MainScene);
        Engine.Find<GameStarter>().StartCurrentLevel();
        RunFrames(30);

        Center.rotation = Quaternion.identity;
        RunFrames(20);

        Assert.Equal(new[] { "StartNewGame", "EndGame", "Finalized" }, Scenes.FiredEvents);
        Assert.Equal(1, Entry.Instance.playerDataObject.Data.CurrentLevel);
        Assert.Empty(HandlersOfDestroyedObjects());
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheLastLevelStaysCurrentWhenItIsSolvedAgain()
    {
        LoadMainScene();
        // Ending the game at the last index, Count - 1, leaves that index current instead of
        // moving past the list.
        int last = Entry.Instance.levelsSetting.Count - 1;
        Entry.Instance.playerDataObject.Data.CurrentLevel = last;

        Entry.Instance.gameController.EndGame();

        Assert.Equal(last, Entry.Instance.playerDataObject.Data.CurrentLevel);
    }

    [Fact]
    public void TheDevSolverSolvesThePuzzle()
    {
        StartSavedLevel();

        Engine.Find<Dev_PuzzleSolver>().StartSolving();
        // At most 30 * 60 = 1800 frames, one minute at 1/30 s each; the loop stops as soon as the
        // handler sets ended.
        for (int frame = 0; frame < 30 * 60 && !ended; frame++)
            RunFrames(1);

        Assert.True(ended);
        Assert.Equal(1, Entry.Instance.playerDataObject.Data.CurrentLevel);
    }

    [Fact]
    public void CustomGamesShowTheirOwnMessage()
    {
        LoadMainScene();
        var custom = Build(() => new GameObject("Test").AddComponent<Test_CubeLettersGrid>());
        Wire(custom, "message", "HELLO\nWORLD");
        Wire(custom, "sentence", "Say hello to the world");

        // The message start lays out the two lines centred as GetMessage does. The sentence start
        // packs the sentence into lines first.
        custom.StartCustomGame();
        AssertGridShows(LevelUtility.GetMessage(new List<string> { "HELLO", "WORLD" }));
        Assert.Equal(("Custom", ""), (Scenes.LevelText.text, Scenes.AuthorText.text));

        custom.StartCustomGameFromSentence();
        Assert.Equal(2, GameController.GamesCreated);
        AssertGridShows(LevelUtility.GetMessage(new List<string> { "Say hello", "to the", "world" }));
        // A sentence holding a word too long for a line is rejected. The game count stays at 2 and
        // one error is logged.
        Wire(custom, "sentence", "An extraordinarily long word");
        custom.StartCustomGameFromSentence();
        Assert.Equal(2, GameController.GamesCreated);
        Assert.Equal(new[] { "Sentence is invalid" }, Errors);

        var initializer = Build(() => new GameObject("Test").AddComponent<Test_PuzzleInitializer>());
        Wire(initializer, "puzzleInitializer", Entry.Instance.puzzleInitializer);
        Wire(initializer, "text", "ONLY\r\nTEXT");
        initializer.InitPuzzle();
        AssertGridShows("ONLY\r\nTEXT");
    }

    [Fact]
    public void PlayerDataKeepsTheInstallTimeTheOfflineSpanAndTheLevelAcrossRuns()
    {
        LoadMainScene();
        PlayerData data = Entry.Instance.playerDataObject.Data;
        long installed = data.InstallTime;
        Assert.True(installed > 0);
        // A first run has no offline span. With LastTimeSaved moved two hours back, a focus cycle
        // measures about two hours from that time.
        Assert.Equal(0, Entry.Instance.LastOfflineTimeSpan.Ticks);
        data.LastTimeSaved = System.DateTime.Now.AddHours(-2).Ticks;
        Engine.SendApplicationFocus(false);
        Engine.SendApplicationFocus(true);
        Assert.InRange(Entry.Instance.LastOfflineTimeSpan.TotalHours, 1.99, 2.01);
        data.LastTimeSaved = System.DateTime.Now.AddHours(-3).Ticks;
        data.CurrentLevel = 2;
        Entry.Instance.playerDataObject.SaveData();

        // Restart keeps the data folder, so the next start reads back the saved install time, the
        // three-hour span and level index 2, shown as Level 3.
        Restart();
        StartSavedLevel();
        Engine.SendApplicationFocus(true); // the focus the player gives at launch

        Assert.InRange(Entry.Instance.LastOfflineTimeSpan.TotalHours, 2.99, 3.01);
        Assert.Equal(installed, Entry.Instance.playerDataObject.Data.InstallTime);
        Assert.Equal(("Level 3", "Ada Quill"), (Scenes.LevelText.text, Scenes.AuthorText.text));
    }

    [Fact]
    public void TheLoadingSceneLoadsTheMainSceneAfterItsDelay()
    {
        Scenes.Register();
        Engine.LoadScene(Scenes.LoadingScene);

        // The test reads the state after 25 frames (about 0.83 s) and again after 35 (about 1.17
        // s), which brackets the loading delay.
        RunFrames(25);
        Assert.False(MelveVioLoadNextScene.FinishedLoading);
        Assert.Null(Entry.Instance);
        RunFrames(10);
        Assert.True(MelveVioLoadNextScene.FinishedLoading);
        Assert.NotNull(Entry.Instance);
    }
}
