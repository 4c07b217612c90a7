namespace TelriTix
{
    /// <summary>
    /// Article field a keyword is searched in, sent to the search server by name.
    /// </summary>
    public enum SearchItemField
    {
        title,
        titleSub,
        content,
        writer
    }
}
