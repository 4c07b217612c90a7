namespace TelriTix
{
    /// <summary>
    /// Grouping of similar results, sent to the search server by name: word when grouping is
    /// on, not when it is off.
    /// </summary>
    public enum SearchGroupMode
    {
        word,
        not
    }
}
