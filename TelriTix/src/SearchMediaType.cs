namespace TelriTix
{
    /// <summary>
    /// Media kind of a search request, sent to the search server by name.
    /// </summary>
    public enum SearchMediaType
    {
        paper,
        online,
        broad
    }
}
