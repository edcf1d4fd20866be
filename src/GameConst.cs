public static class GameConst
{
    /// <summary>
    /// Cells on each side of the square letter grid.
    /// </summary>
    public const int GridSize = 10;
}
