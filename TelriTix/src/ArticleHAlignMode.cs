namespace TelriTix
{
    /// <summary>
    /// Horizontal alignment of articles on a page. Saved in the INI by name.
    /// </summary>
    public enum ArticleHAlignMode
    {
        Left,
        HCenter,
        Right
    }
}
