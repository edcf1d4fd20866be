/// <summary>
/// Shared separator arrays for splitting text into lines, or into lines and space-separated words.
/// </summary>
public static class StringHelper
{
    public static char[] LineSeparators = new char[] { '\r', '\n' };
    public static char[] LineAndSpaceSeparators = new char[] { '\r', '\n', ' ' };
}
