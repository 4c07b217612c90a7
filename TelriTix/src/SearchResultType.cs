namespace TelriTix
{
    /// <summary>
    /// Result type of a search request. SearchGroup.resultType is never assigned, so only the
    /// default is sent, as its number.
    /// </summary>
    public enum SearchResultType
    {
    }
}
