namespace TelriTix
{
    /// <summary>
    /// Sort direction of a press-release search, sent by name. It has as many members as
    /// SearchSortDirection, whose count PressReleaseSearchResultSort uses.
    /// </summary>
    public enum PressReleaseSearchSortDirection
    {
        a,
        d,
        none
    }
}
