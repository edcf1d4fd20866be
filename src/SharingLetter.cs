using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One letter cell of the sharing picture.
/// </summary>
public class SharingLetter : MonoBehaviour
{
    [SerializeField]
    private Text text;

    public void SetLetter(char letter)
    {
        text.text = letter.ToString();
    }

    public void SetColor(Color color)
    {
        text.color = color;
    }
}
