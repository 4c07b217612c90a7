namespace TelriTix
{
    /// <summary>
    /// Vertical alignment of articles on a page. Saved in the INI by name.
    /// </summary>
    public enum ArticleVAlignMode
    {
        Top,
        VCenter,
        Bottom
    }
}
