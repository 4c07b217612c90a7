namespace TelriTix
{
    /// <summary>
    /// How the words of a keyword are combined, sent to the search server by name: a (and), o (or).
    /// </summary>
    public enum SearchItemCondition
    {
        a,
        o
    }
}
