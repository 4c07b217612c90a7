namespace TelriTix
{
    /// <summary>
    /// File-name modes of ConfigWindow, kept as int in nTypeArticleSaveFileName (3 is the
    /// user's own template).
    /// </summary>
    public enum TypeScrapSavingFileName
    {
        SearchKeyword = 0,
        PageNumber = 1,
        Index = 2
    }
}
