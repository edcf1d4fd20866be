/*
 * An asset that holds an input text asset, two output text assets and a random seed, plus a
 * constant seed value of -1; it declares no methods.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WisdomQuotesProcessor", menuName = "Idle Balls/Dev/WisdomQuotesProcessor")]
public class WisdomQuotesProcessor : ScriptableObject
{
    private const int IgnoredRandomSeed = -1;

    [SerializeField]
    private TextAsset inputText;

    [SerializeField]
    private TextAsset outputTrimedText;

    [SerializeField]
    private TextAsset outputPlayableText;

    [SerializeField]
    private int randomSeed = 922;
}
