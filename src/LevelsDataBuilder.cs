/*
 * An asset that holds an output text asset, a list of first levels and sentence sets as inspector
 * fields; it declares no methods.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LevelsDataBuilder", menuName = "Idle Balls/Dev/LevelsDataBuilder")]
public class LevelsDataBuilder : ScriptableObject
{
    [SerializeField]
    private TextAsset outputLevelsData;

    [SerializeField]
    private List<Level> firstLevels;

    [Space]
    [SerializeField]
    private List<TextAsset> playableSentenceSets;
}
