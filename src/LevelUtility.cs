/*
 * Turns sentences into a square text block for the letter grid and writes such a block onto grid
 * cells. GetWordLinesFromSentence wraps words into lines, GetMessage centres them with space
 * padding through GetWordLine, and DisplayMessageToGrid goes through the result cell by cell,
 * calling delegates for letters and for blanks. TrimMessage and the character tests decide which
 * characters count as letters, visible punctuation or line breaks.
 */
using System.Collections.Generic;
using UnityEngine;

public static class LevelUtility
{
    public const char AuthorSeparator = '|';

    private static HashSet<char> LineBreakerChars;
    private static HashSet<char> VisibleSpecialChars;
    /// <summary>
    /// Maps a count to a padding string. Keys run from 0 to 15, so a GridSize or padding count
    /// above 15 throws KeyNotFoundException.
    /// </summary>
    private static Dictionary<int, string> Spaces;

    public static string EmptyLine => Spaces[GameConst.GridSize];

    static LevelUtility()
    {
        LineBreakerChars = new HashSet<char> { ',', ';', '.' };
        VisibleSpecialChars = new HashSet<char> { ',', ';', '.', '\'', '’', '!', '–', '?', '‘', '’', ':' };
        Spaces = new Dictionary<int, string>
        {
            { 0, "" },
            { 1, " " },
            { 2, "  " },
            { 3, "   " },
            { 4, "    " },
            { 5, "     " },
            { 6, "      " },
            { 7, "       " },
            { 8, "        " },
            { 9, "          " },
            { 10, "          " },
            { 11, "           " },
            { 12, "            " },
            { 13, "             " },
            { 14, "              " },
            { 15, "               " },
        };
    }

    /// <summary>
    /// Skips leading characters that aren't visible, keeps valid ones and replaces each run of
    /// other characters with one space, then drops one trailing invalid character. For example, "
    /// Hi,  you!?" becomes "Hi, you!?".
    /// </summary>
    public static string TrimMessage(string message)
    {
        List<char> chars = new List<char>();
        for (int i = 0; i < message.Length; i++)
        {
            char c = message[i];
            if (chars.Count == 0)
            {
                if (IsVisible(c))
                    chars.Add(c);
            }
            else
            {
                if (IsValidChar(c))
                {
                    chars.Add(c);
                }
                else
                {
                    // A space is added only after a valid character, so a run of spaces or tabs
                    // shrinks to a single space.
                    if (IsValidChar(chars[chars.Count - 1]))
                        chars.Add(' ');
                }
            }
        }

        // At most one pad space can be at the end, so removing one character is enough.
        if (chars.Count > 0 && !IsValidChar(chars[chars.Count - 1]))
            chars.RemoveAt(chars.Count - 1);

        return new string(chars.ToArray());
    }

    public static bool IsValidChar(char c)
    {
        // Line breaks count as valid but not visible, so they are kept inside a message but never
        // start one.
        if (c == '\n' || c == '\r')
            return true;
        else
            return IsVisible(c);
    }

    public static bool IsVisible(char c)
    {
        if (VisibleSpecialChars.Contains(c))
            return true;
        return IsAlphabet(c);
    }

    public static bool IsAlphabet(char c)
    {
        // Only ASCII letters pass; accented letters do not.
        if (c <= 'z' && c >= 'a')
            return true;
        if (c <= 'Z' && c >= 'A')
            return true;
        return false;
    }

    public static string GetWordLine(string word)
    {
        int length = word.Length;
        if (length > GameConst.GridSize)
            throw new System.Exception("word.Length > GameConst.GridSize");

        int emptySpace = GameConst.GridSize - length;

        // When the spare space is odd, the left side gets the extra space; with GridSize 8 and
        // "CAT", 5 spare gives 3 left and 2 right.
        int leftSpaces = emptySpace / 2 + emptySpace % 2;
        int rightSpaces = emptySpace - leftSpaces;
        return $"{Spaces[leftSpaces]}{word}{Spaces[rightSpaces]}";
    }

    public static string GetMessage(List<string> wordLines)
    {
        // The top gets the extra line when the spare count is odd. Each line ends with "\r\n". If
        // there are more lines than GridSize the padding is negative and both padding loops are
        // skipped.
        int emptyLines = GameConst.GridSize - wordLines.Count;
        int topPadding = emptyLines / 2 + emptyLines % 2;
        int bottomPadding = emptyLines - topPadding;
        string result = "";
        for (int i = 0; i < topPadding; i++)
            result += EmptyLine + "\r\n";
        for (int i = 0; i < wordLines.Count; i++)
        {
            string wordLine = GetWordLine(wordLines[i]);
            result += wordLine + "\r\n";
        }
        for (int i = 0; i < bottomPadding; i++)
            result += EmptyLine + "\r\n";
        return result;
    }

    /// <summary>
    /// Reuses or creates the caller's list. Words are joined while the line stays shorter than
    /// GridSize; with GridSize 8, "A BIG CAT" gives "A BIG" (5 characters) and then "CAT", since "A
    /// BIG CAT" is 9. It returns false if one word is longer than GridSize or there are more than
    /// GridSize lines, and the list is then left partly filled. An empty sentence gives an empty
    /// list and true.
    /// </summary>
    public static bool GetWordLinesFromSentence(string sentence, ref List<string> wordLines)
    {
        if (wordLines == null)
            wordLines = new List<string>();
        else
            wordLines.Clear();
        string[] textSlices = sentence.Split(StringHelper.LineAndSpaceSeparators, System.StringSplitOptions.RemoveEmptyEntries);
        int count = textSlices.Length;
        string wordLine = "";
        for (int j = 0; j < count; j++)
        {
            string textSlice = textSlices[j];
            if (wordLine.Length + (wordLine.Length > 0 ? 1 : 0) + textSlice.Length < GameConst.GridSize)
            {
                wordLine += (wordLine.Length > 0 ? " " : "") + textSlice;
            }
            else
            {
                // A first word too long to join leaves no empty line before it.
                if (wordLine.Length > 0)
                    wordLines.Add(wordLine);
                wordLine = textSlice;
            }

            // The last line is added when the final word has been handled.
            if (j == count - 1 && wordLine.Length > 0)
                wordLines.Add(wordLine);

            // A single word exactly GridSize long passes, even though joined lines never reach
            // that length.
            if (wordLine.Length > GameConst.GridSize)
            {
                return false;
            }

            if (wordLines.Count > GameConst.GridSize)
            {
                return false;
            }
        }

        return true;
    }

    public delegate void SetLetterDelegate(int col, int row, char c, int wordId);
    public delegate void HideLetterDelegate(int col, int row);

    /// <summary>
    /// Upper-cases the message, drops empty lines, and reads at most GridSize rows and GridSize
    /// columns. Each run of visible characters gets the next word id, starting at 0; cells past a
    /// line's end get no call, and a null delegate is skipped.
    /// </summary>
    public static void DisplayMessageToGrid(string message, SetLetterDelegate setLetterDelegate, HideLetterDelegate hideLetterDelegate)
    {
        int count = GameConst.GridSize;
        string[] lines = message.ToUpper().Split(StringHelper.LineSeparators, System.StringSplitOptions.RemoveEmptyEntries);
        int wordId = -1;
        int letterCountInCurrentWord = 0;
        for (int row = 0; row < Mathf.Min(count, lines.Length); row++)
        {
            string line = lines[row];
            int lineCount = Mathf.Min(line.Length, count);
            letterCountInCurrentWord = 0;
            for (int col = 0; col < lineCount; col++)
            {
                char c = line[col];
                if (IsVisible(c))
                {
                    if (letterCountInCurrentWord == 0)
                        wordId++;

                    letterCountInCurrentWord++;

                    setLetterDelegate?.Invoke(col, row, c, wordId);
                }
                else
                {
                    if (letterCountInCurrentWord > 0)
                        letterCountInCurrentWord = 0;

                    hideLetterDelegate?.Invoke(col, row);
                }
            }
        }
    }
}
