/*
 * Each call to ShowRandom puts a randomly picked string from the inspector list into the UI text.
 */
using GD;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CongratTextController : MonoBehaviour
{
    [SerializeField]
    private Text text;

    [SerializeField]
    private List<string> congratTexts;


    public void ShowRandom()
    {
        text.text = congratTexts.GetRandomItem();
    }
}
