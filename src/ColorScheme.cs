/*
 * A named list of colors, editable in the inspector, with access by index or at random. Count and
 * GetRandomColor accept a null or empty list and return 0 and white for it.
 */
using GD;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct ColorScheme
{
    [SerializeField]
    private string name;

    [SerializeField]
    private List<Color> colors;


    public int Count
    {
        get
        {
            if (colors != null)
            {
                return colors.Count;
            }

            return 0;
        }
    }


    /// <summary>
    /// Expects id in the range 0 to Count - 1.
    /// </summary>
    public Color GetColor(int id)
    {
        return colors[id];
    }

    public Color GetRandomColor()
    {
        // A missing or empty list falls back to white, so the caller always gets a usable color.
        if (colors == null || colors.Count == 0) return Color.white;

        return colors.GetRandomItem();
    }
}
