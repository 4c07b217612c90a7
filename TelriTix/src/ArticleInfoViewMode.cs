namespace TelriTix
{
    /// <summary>
    /// What FennevelArticleInfoEditWindow is opened for.
    /// </summary>
    public enum ArticleInfoViewMode
    {
        View,
        Modify,
        Make,
        EditNSend
    }
}
