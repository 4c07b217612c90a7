namespace TelriTix
{
    /// <summary>
    /// Result tab of a search group: paper, online, broadcast, and all of them together.
    /// </summary>
    public enum SearchGroupPageType
    {
        Paper,
        Online,
        AirNews,
        Union
    }
}
