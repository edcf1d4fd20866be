/*
 * Holds a text grid read from a TextAsset, one non-empty line per row, and a test point whose
 * setter raises OnTestPointChanged. For each cell, GetChar reads the original character at a cell
 * shifted by ten times the test point, in opposite directions on even and odd rows and columns,
 * wrapped into a 10 by 10 area. Init must run before any lookup.
 */
using System;
using UnityEngine;

public class WordGridData : MonoBehaviour
{
    #region Constants
    const int MaxX = 10;
    const int MaxY = 10;
    #endregion

    #region Alphabet References
    [SerializeField] Vector2 extremeTestPoint = new Vector2(10, 10);
    int AlphabetCount = 91;
    #endregion

    #region Serialized Fields
    [SerializeField] private TextAsset originalText;
    #endregion

    #region Private Fields
    private Vector2 rightPoint;
    private Vector2 testPoint;
    private float maxDisplacement;
    private string[] originalLines;
    private bool inited = false;
    #endregion

    #region Public Fields
    public Vector2 TestPoint
    {
        get
        {
            return testPoint;
        }
        set
        {
            testPoint = value;
            this.OnTestPointChanged?.Invoke();
        }
    }
    #endregion

    #region Events
    public event Action OnTestPointChanged;
    #endregion

    #region Interface
    public void Init()
    {
        if(inited)
        {
            return;
        }

        this.maxDisplacement = extremeTestPoint.magnitude;
        // Splitting on both '\n' and '\r' with empty entries removed handles CRLF endings, but it
        // also drops blank lines, so later rows move up.
        this.originalLines = originalText.text.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
        this.inited = true;
    }

    public char GetChar(int x, int y, out float change)
    {
        var original = GetOriginalChar(x, y);
        var transformedChar = TransformChar(x, y, original, this.TestPoint);

        // The change in character code divided by AlphabetCount, so 'A' moved to 'D' gives 3 / 91.
        change = (float)(transformedChar - original) / this.AlphabetCount;
        
        
        return transformedChar;
    }

    public char GetOriginalChar(int x, int y)
    {
        if(y >= this.originalLines.Length)
        {
            return ' ';
        }


        var line = this.originalLines[y];

        if(x >= line.Length)
        {
            return ' ';
        }
        
        return line[x];
    }

    private char TransformChar(int x, int y, char original, Vector2 testPoint)
    {
        // Offsets truncate toward zero. With testPoint.x 0.25 the offset is 2.5, cut to 2, so even
        // column 4 reads column 2 and odd column 5 reads column 7.
        int targetX = x + (int)((x % 2 == 0 ? -1f : 1f) * (testPoint.x * 10));
        int targetY = y + (int)((y % 2 == 0 ? -1f : 1f) * (testPoint.y * 10));

        while(targetX >= MaxX)
        {
            targetX -= MaxX;
        }
        while (targetY >= MaxY)
        {
            targetY -= MaxY;
        }

        // Column 1 with offset 12 gives 13, which wraps to 3. Column 0 with offset -2 gives -2,
        // which wraps to 8.
        while (targetX < 0)
        {
            targetX += MaxX;
        }
        while (targetY < 0)
        {
            targetY += MaxY;
        }
        
        return GetOriginalChar(targetX, targetY);
    }
    #endregion

}
