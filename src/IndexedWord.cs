public enum WordCategory
{
    Adj,
    Noun,
    Verb
}

[System.Serializable]
public class IndexedWord
{
    public WordCategory category;
    public int id;
}
