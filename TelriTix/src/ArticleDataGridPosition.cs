namespace TelriTix
{
    /// <summary>
    /// Row of an info block around an article. Scrap files store the number; NONE is None.
    /// </summary>
    public enum ArticleDataGridPosition
    {
        None = 0,
        Top = 1,
        NONE = None
    }
}
