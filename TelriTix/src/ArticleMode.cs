namespace TelriTix
{
    /// <summary>
    /// Kind of an article. Scrap files and the server get the name (ToString / Enum.Parse), so
    /// the names must stay as they are. PaperArticle is the default (0): a newspaper article
    /// whose serial carries the date, the media code (characters 8 to 11) and the page.
    /// </summary>
    public enum ArticleMode
    {
        PaperArticle,
        CropPaperArticle,
        OnlineArticle,
        AirNewsArticle,
        UserMakeArticle,
        TextBoxArticle,
        ImageArticle,
        AefCompatibleArticle,
        SubTitle,
        RectArticle,
        LineArticle
    }
}
