/*
 * On Awake, initializes the shared WordGridData, then fills a grid of rows × cols cells. The
 * existing cell becomes (0, 0) and the others are clones under its parent, each moved last so that
 * sibling order follows row-major order.
 */
using UnityEngine;


public class WordGrid : MonoBehaviour
{
    [SerializeField] private int rows = 9;
    [SerializeField] private int cols = 9;
    [SerializeField] private WordGridData gridData;
    [SerializeField] private WordCell firstWordCell;
    
    private int cellsCount;

    public void Awake()
    {
        this.gridData.Init();
        SpawnCells();
    }

    private void SpawnCells()
    {
        cellsCount = rows * cols;

        for (int y = 0; y < rows; y++)
        {
            for (int x = 0; x < cols; x++)
            {
                WordCell newCell = x + y == 0 ? firstWordCell : Instantiate(firstWordCell, firstWordCell.transform.parent);
                newCell.SetData(x, y, gridData);
                newCell.transform.SetAsLastSibling();
            }
        }
    }
}
