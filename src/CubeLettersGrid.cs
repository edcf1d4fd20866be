/*
 * Lays out a square grid of GridSize by GridSize cells in screen pixels, centered horizontally and
 * shifted vertically by gridWorldPosY. It converts cells back to world positions and scales for
 * letter cubes placed at a given depth. The layout is computed on the first request through
 * TryInit and then cached, using the screen size and camera orthographic size of that moment.
 * GetCubeLetterTransform maps one cell to a small cube, and GetInscribedCubeTransform maps the
 * whole grid to one large cube.
 */
using UnityEngine;

public class CubeLettersGrid : MonoBehaviour
{
    /// <summary>
    /// Corners of one cell in screen pixels, with y growing upward, so the top-left y is larger
    /// than the bottom-right y.
    /// </summary>
    private struct CellLetter
    {
        public Vector2 screenTopLeft;
        public Vector2 screenBottomRight;
    }

    [SerializeField]
    private float gridWorldPosY;

    /// <summary>
    /// The grid width is the smaller of this share of the screen width and maxScreenHeightRatio
    /// times the screen height.
    /// </summary>
    [SerializeField]
    private float screenWidthRatio = 0.65f;

    [SerializeField]
    private float maxScreenHeightRatio = 0.29999998f;


    private bool inited = false;

    public int GridSize => GameConst.GridSize;

    private CellLetter[,] cellLetters;

    private Vector2 gridTopLeft;

    private Vector2 gridBottomRight;

    private Vector2 screenCenter;

    private float cellSize;

    private float halfCellSize;

    private float gridWidth;

    private float gridScreenPosY;

    public float GridWidth
    {
        get
        {
            return this.gridWidth;
        }
        set
        {
            gridWidth = value;
        }
    }


    /// <summary>
    /// Cells are indexed [col, row] with row 0 at the top. The cell's screen corners are projected
    /// onto the plane of the cube's front face, and the cube is scaled to the cell's world height.
    /// Example: with the camera at z = -10, centerWorldZ 0 and cubeDimension 1, the corners are
    /// projected at depth 9.5.
    /// </summary>
    public void GetCubeLetterTransform(int col, int row, float centerWorldZ,
        out Vector3 centerPos, out Vector3 scale, float cubeDimension = 1)
    {
        TryInit();

        Camera cam = Camera.main;
        // ScreenToWorldPoint reads z as a distance from the camera, so the depth of the front face
        // is made relative to the camera's z.
        float worldZ = centerWorldZ - cubeDimension / 2 - cam.transform.position.z;

        CellLetter cl = cellLetters[col, row];

        Vector3 topLeftScreen = cl.screenTopLeft;
        Vector3 bottomRightScreen = cl.screenBottomRight;

        topLeftScreen.z = worldZ;
        bottomRightScreen.z = worldZ;

        Vector3 topLeftWorld = cam.ScreenToWorldPoint(topLeftScreen);
        Vector3 bottomRightWorld = cam.ScreenToWorldPoint(bottomRightScreen);

        // Only the height is measured because cells are square in screen space.
        scale = Vector3.one * (topLeftWorld.y - bottomRightWorld.y);
        centerPos = (topLeftWorld + bottomRightWorld) / 2f;
    }

    /// <summary>
    /// Fits one cube to the whole grid: the front face lies at worldZ and the cube's center is
    /// pushed half its dimension further along +z.
    /// </summary>
    public void GetInscribedCubeTransform(float worldZ, out Vector3 position, out float dimension)
    {
        TryInit();

        Camera cam = Camera.main;
        float relativeWorldZ = worldZ - cam.transform.position.z;

        Vector3 topLeftScreen = gridTopLeft;
        Vector3 bottomRightScreen = gridBottomRight;

        topLeftScreen.z = relativeWorldZ;
        bottomRightScreen.z = relativeWorldZ;

        Vector3 topLeftWorld = cam.ScreenToWorldPoint(topLeftScreen);
        Vector3 bottomRightWorld = cam.ScreenToWorldPoint(bottomRightScreen);

        dimension = topLeftWorld.y - bottomRightWorld.y;
        position = (topLeftWorld + bottomRightWorld) / 2 + Vector3.forward * dimension / 2;
    }

    /// <summary>
    /// Both transform methods call this, so the layout is built lazily once; later screen changes
    /// need Init to run again, for example from the context menu.
    /// </summary>
    public void TryInit()
    {
        if (inited) return;

        Init();
    }

    [ContextMenu("Init")]
    private void Init()
    {
        InitGridDimension();
        InitCellLetters();

        inited = true;
    }

    private void InitGridDimension()
    {
        // Example: on a 1080 x 1920 screen, 1080 * 0.65 = 702 and 1920 * 0.3 is about 576, so the
        // grid is about 576 pixels wide.
        float gridWidthByScreenWidth = Screen.width * screenWidthRatio;
        float gridWidthByScreenHeight = Screen.height * maxScreenHeightRatio;

        GridWidth = Mathf.Min(gridWidthByScreenWidth, gridWidthByScreenHeight);

        screenCenter = new Vector2(Screen.width / 2f, Screen.height / 2f);

        // Turns gridWorldPosY into pixels; the view is twice orthographicSize high. Positive values
        // lift the grid.
        gridScreenPosY = Screen.height / (2f * Entry.Instance.orthogonalCamera.orthographicSize) * gridWorldPosY;

        // The top-left corner is half a grid width left of the screen center and half a width plus
        // the vertical offset above it.
        gridTopLeft = screenCenter;
        gridTopLeft.x += -GridWidth / 2f;
        gridTopLeft.y += GridWidth / 2f + gridScreenPosY;

        gridBottomRight = gridTopLeft + new Vector2(gridWidth, -gridWidth);

        // GridSize comes from GameConst, so cellSize is the grid width divided evenly into that
        // many cells.
        cellSize = GridWidth / GridSize;
        halfCellSize = cellSize / 2f;
    }

    /// <summary>
    /// Fills the cells row by row: x advances one cellSize per column, and each new row moves y
    /// down one cellSize and resets x. Example: with gridTopLeft (200, 1500) and cellSize 100, cell
    /// [1, 2] gets top-left (300, 1300).
    /// </summary>
    private void InitCellLetters()
    {
        cellLetters = new CellLetter[GridSize, GridSize];

        Vector2 cubeScreenTopLeft = gridTopLeft;

        for (int row = 0; row < GridSize; row++)
        {
            for (int col = 0; col < GridSize; col++)
            {
                CellLetter cl;
                cl.screenTopLeft = cubeScreenTopLeft;
                cl.screenBottomRight = cubeScreenTopLeft + new Vector2(cellSize, -cellSize);

                cellLetters[col, row] = cl;

                cubeScreenTopLeft.x += cellSize;
            }

            cubeScreenTopLeft.y -= cellSize;
            cubeScreenTopLeft.x = gridTopLeft.x;
        }
    }
}
