/*
 * Asset, created from the Idle Balls menu, that holds the project's color schemes and returns one
 * of them by index or at random.
 */
using GD;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ColorSchemesSetting", menuName = "Idle Balls/ColorSchemesSetting")]
public class ColorSchemesSetting : ScriptableObject
{
    [SerializeField]
    private List<ColorScheme> colorSchemes;


    /// <summary>
    /// The id must be a valid index into colorSchemes.
    /// </summary>
    public ColorScheme GetScheme(int id)
    {
        return colorSchemes[id];
    }

    public ColorScheme GetRandomScheme()
    {
        return colorSchemes.GetRandomItem();
    }
}
