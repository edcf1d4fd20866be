// The start: does the host's part (Unity's player) for the scripts. It loads scene 0, which loads scene 1,
// starts the saved level as the Play button would, turns the puzzle, lets the dev solver finish it and prints
// what the player would see. Usage: dotnet run --project example [persistent-data folder]
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
    private const float FrameTime = 1f / 30f;

    public static void Main(string[] args)
    {
        Application.persistentDataPath = args.Length > 0 ? Path.GetFullPath(args[0]) : Path.Combine(Directory.GetCurrentDirectory(), "persistent-data");
        Screen.SetResolution(1080, 1920, true);
        Scenes.Register();

        Engine.LoadScene(Scenes.LoadingScene);
        do
            Engine.RunFrame(FrameTime);
        while (!MelveVioLoadNextScene.FinishedLoading);
        Console.WriteLine("Main scene loaded at {0:F1} s", Time.time);

        bool ended = false;
        GameController.OnEndGame += () => ended = true;
        Engine.Find<GameStarter>().StartCurrentLevel();
        Engine.RunFrame(FrameTime);
        Console.WriteLine(Scenes.LevelText.text + " by " + Scenes.AuthorText.text);
        Console.WriteLine(DescribeGrid());

        Transform center = Entry.Instance.puzzleCenterTransform;
        Console.WriteLine("Scrambled: " + MathG.GetLessThan180Degree(center.eulerAngles));
        Input.SetKey(KeyCode.RightArrow, true);
        Engine.RunFrames(30, FrameTime);
        Input.SetKey(KeyCode.RightArrow, false);
        Console.WriteLine("After holding the right arrow for 1 s: " + MathG.GetLessThan180Degree(center.eulerAngles));

        Engine.Find<Dev_PuzzleSolver>().StartSolving();
        for (int frame = 1; !ended && frame < 30 * 60; frame++)
        {
            Engine.RunFrame(FrameTime);
            if (frame % 30 == 0)
                Console.WriteLine("Solving, {0} s: {1}", frame / 30, MathG.GetLessThan180Degree(center.eulerAngles));
        }
        Engine.RunFrame(FrameTime);

        Console.WriteLine(ended ? "Solved: " + Scenes.CongratText.text : "Not solved in a minute");
        Console.WriteLine("Scene events: " + string.Join(", ", Scenes.FiredEvents));
        Console.WriteLine("Saved level: Level {0}", Entry.Instance.playerDataObject.Data.CurrentLevel + 1);
    }

    /// <summary>The letters the cubes' front faces show, row by row, then each word with its colour.</summary>
    private static string DescribeGrid()
    {
        var grid = new StringBuilder();
        var words = new SortedDictionary<int, (string letters, Color color)>();
        PuzzleInitializer puzzle = Entry.Instance.puzzleInitializer;
        for (int row = 0; row < GameConst.GridSize; row++)
        {
            for (int col = 0; col < GameConst.GridSize; col++)
            {
                CubeLetter cube = puzzle.GetCubeLetter(col, row);
                bool shown = cube.gameObject.activeSelf;
                grid.Append(shown ? cube.Letter : '.').Append(' ');
                if (shown)
                    words[cube.WordId] = ((words.TryGetValue(cube.WordId, out var word) ? word.letters : "") + cube.Letter, cube.FrontColor);
            }
            grid.AppendLine();
        }
        foreach (var word in words.Values)
            grid.AppendLine(word.letters.PadRight(GameConst.GridSize) + word.color);
        return grid.ToString();
    }
}
