namespace TelriTix
{
    /// <summary>
    /// Sort direction of a search, sent to the search server by name: a (ascending, 오름차순),
    /// d (descending, 내림차순); none is last and is not offered.
    /// </summary>
    public enum SearchSortDirection
    {
        a,
        d,
        none
    }
}
