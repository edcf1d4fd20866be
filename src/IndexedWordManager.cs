/*
 * Loads three word lists from text assets in Awake and returns a word by category and zero-based
 * index; the IndexedWord overload passes on its category and id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IndexedWordManager : MonoBehaviour
{
    [SerializeField]
    private TextAsset adjectiveData;

    [SerializeField]
    private TextAsset nounData;

    [SerializeField]
    private TextAsset verbData;

    private List<string> adjectives;
    private List<string> nouns;
    private List<string> verbs;

    public void Awake()
    {
        LoadData();
    }

    public string GetWord(WordCategory category, int id)
    {
        switch (category)
        {
            case WordCategory.Adj:
                // An id outside the list makes the List indexer throw ArgumentOutOfRangeException.
                return adjectives[id];
            case WordCategory.Noun:
                return nouns[id];
            case WordCategory.Verb:
                return verbs[id];
            default:
                // Any category other than the three handled here throws.
                throw new NotImplementedException();
        }
    }

    public string GetWord(IndexedWord indexedWord)
    {
        return GetWord(indexedWord.category, indexedWord.id);
    }

    private void LoadData()
    {
        // Blank lines are dropped, so ids count only non-empty lines.
        adjectives = new List<string>(adjectiveData.text.Split(StringHelper.LineSeparators, StringSplitOptions.RemoveEmptyEntries));
        nouns = new List<string>(nounData.text.Split(StringHelper.LineSeparators, StringSplitOptions.RemoveEmptyEntries));
        verbs = new List<string>(verbData.text.Split(StringHelper.LineSeparators, StringSplitOptions.RemoveEmptyEntries));
    }
}
