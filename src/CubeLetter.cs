/*
 * A letter cube with a text face on each of its six sides. The front face shows the real letter,
 * and the other five can show random decoy letters. Callers set Letter and WordId, color all faces
 * or only the front, and choose which decoy sides are visible. Enumerating the cube yields the six
 * faces in a fixed order, and both SetColor overloads rely on that order. Every frame, the cube's
 * local rotation follows the puzzle center's z angle, applied as an x rotation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class CubeLetter : MonoBehaviour, IEnumerable<TextMeshPro>
{
    [SerializeField]
    private TextMeshPro frontText;

    [SerializeField]
    private TextMeshPro backText;

    [SerializeField]
    private TextMeshPro topText;

    [SerializeField]
    private TextMeshPro bottomText;

    [SerializeField]
    private TextMeshPro leftText;

    [SerializeField]
    private TextMeshPro rightText;

    private char letter;


    public Color FrontColor => frontText.color;

    /// <summary>
    /// Word index that CubeLettersColorController uses to give all letters of one word the same
    /// front color; ids outside 0..MaxWordId keep their random face colors.
    /// </summary>
    public int WordId { get; set; }


    public void OnEnable()
    {
        UpdateGameObjectName();
    }

    public void OnDisable()
    {
        UpdateGameObjectName();
    }

    public char Letter
    {
        get
        {
            return letter;
        }
        // Only the front face takes the new letter; the decoy faces are filled separately by
        // SetFakeLetter.
        set
        {
            letter = value;

            frontText.text = letter.ToString();

            UpdateGameObjectName();
        }
    }

    public void SetColor(Color color)
    {
        foreach (var textObject in this)
        {
            textObject.color = color;
        }
    }

    /// <summary>
    /// Every face draws its own random color from the scheme, so the faces can differ;
    /// CubeLettersColorController then overwrites the front face with the word's color.
    /// </summary>
    public void SetColor(ColorScheme colorScheme)
    {
        foreach (var textObject in this)
        {
            textObject.color = colorScheme.GetRandomColor();
        }
    }

    public void SetFrontColor(Color color)
    {
        frontText.color = color;
    }

    /// <summary>
    /// Starts with all five non-front faces hidden, then shows top or bottom and left or right,
    /// each choice at even odds. The result is exactly two visible decoy sides, and the back always
    /// stays hidden.
    /// </summary>
    public void SetRandomFakeSides()
    {
        HideAllFakeSides();

        if (UnityEngine.Random.value > 0.5f)
        {
            topText.gameObject.SetActive(true);
        }
        else
        {
            bottomText.gameObject.SetActive(true);
        }


        if (UnityEngine.Random.value > 0.5f)
        {
            leftText.gameObject.SetActive(true);
        }
        else
        {
            rightText.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Changes only the text of the five non-front faces; which of them are visible is left as it
    /// was.
    /// </summary>
    public void SetFakeLetter()
    {
        backText.text = GetRandomFakeLetter();
        topText.text = GetRandomFakeLetter();
        bottomText.text = GetRandomFakeLetter();
        leftText.text = GetRandomFakeLetter();
        rightText.text = GetRandomFakeLetter();
    }

    public void HideAllFakeLetters()
    {
        HideAllFakeSides();
    }

    public void Update()
    {
        // Copies the puzzle center's world z angle into local x and sets local y and z to zero;
        // for example, a center at z = 30 gives a local rotation of (30, 0, 0).
        Quaternion locRot = Quaternion.Euler(Entry.Instance.puzzleCenterTransform.eulerAngles.z, 0, 0);
        transform.localRotation = locRot;
    }

    private string GetRandomFakeLetter()
    {
        return RandomLetter.Letter.ToString();
    }

    private void HideAllFakeSides()
    {
        backText.gameObject.SetActive(false);
        topText.gameObject.SetActive(false);
        bottomText.gameObject.SetActive(false);
        leftText.gameObject.SetActive(false);
        rightText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Yields the faces in this order: front, back, top, bottom, left, right.
    /// </summary>
    private IEnumerator<TextMeshPro> Enumerator()
    {
        yield return frontText;
        yield return backText;

        yield return topText;
        yield return bottomText;

        yield return leftText;
        yield return rightText;
    }

    public IEnumerator<TextMeshPro> GetEnumerator()
    {
        return Enumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return Enumerator();
    }

    private void UpdateGameObjectName()
    {
    }
}
