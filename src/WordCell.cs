/*
 * Shows one character of a WordGridData at cell (X, Y) and redraws whenever the data's test point
 * changes. UpdateView shows the character brought in by the current test point, in red when it
 * matches the cell's own original character and in black otherwise.
 */
using UnityEngine;
using UnityEngine.UI;



public class WordCell : MonoBehaviour
{
    [SerializeField] private Text text;

    private WordGridData gridData;

    public int X { get; private set; }
    public int Y { get; private set; }

    public void SetData(int x, int y, WordGridData gridData)
    {
        X = x;
        Y = y;
        this.gridData = gridData;
        UpdateView();

        // Removing the handler before adding it leaves a single subscription when SetData is
        // called again with the same data.
        if(this.gridData != null)
        {
            UnlistenToGridData();
        }

        ListenToGridData();
    }

    public void UpdateView()
    {
        var newChar = this.gridData.GetChar(X, Y, out _);
        text.text = newChar.ToString();
        text.color = newChar == this.gridData.GetOriginalChar(X, Y) ? Color.red : Color.black;

    }

    #region Subscription

    private void ListenToGridData()
    {
        this.gridData.OnTestPointChanged += GridData_OnTestPointChanged;
    }

    private void UnlistenToGridData()
    {
        this.gridData.OnTestPointChanged -= GridData_OnTestPointChanged;
    }

    private void GridData_OnTestPointChanged()
    {
        UpdateView();
    }
    #endregion
}
