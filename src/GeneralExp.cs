/*
 * The Trim context-menu command runs LevelUtility.TrimMessage on the input text and stores the
 * result in output.
 */
using UnityEngine;

public class GeneralExp : MonoBehaviour
{
    [SerializeField, Multiline(9)] private string input;
    [SerializeField, Multiline(9)] private string output;

    
    [ContextMenu("Trim")]
    public void Trim()
    {
        this.output = LevelUtility.TrimMessage(input);
    }
}
