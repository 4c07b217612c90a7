namespace TelriTix
{
    /// <summary>
    /// Kind of an info block on an article. Scrap files store the number (Text 2, Info 3,
    /// Image 4, Logo 5), and None blocks are not written.
    /// </summary>
    public enum ArticleDataType
    {
        None = 0,
        Text = 2,
        Info = 3,
        Image = 4,
        Logo = 5
    }
}
