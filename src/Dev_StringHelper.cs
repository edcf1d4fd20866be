/*
 * Hashes only the ASCII letters of a string, upper-cased, so strings that differ only in case,
 * spaces or punctuation hash the same.
 */
using UnityEngine;

public static class Dev_StringHelper
{
    public static int GetAlphabetHash(string str)
    {
        string alphabetOnlyString = "";
        for (int i = 0; i < str.Length; i++)
        {
            char c = str[i];
            if (LevelUtility.IsAlphabet(c))
                alphabetOnlyString += c.ToString().ToUpper();
        }
        return alphabetOnlyString.GetHashCode();
    }
}
