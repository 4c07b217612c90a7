namespace TelriTix
{
    /// <summary>
    /// Zoom mode of the article view, kept as int in ArticleView/Mode of the INI: 0 a free rate,
    /// 1 fit width, 2 fit height, 3 the whole article, 4 100%.
    /// </summary>
    public enum eArticleViewMode
    {
        NONE = 0,
        WIDTH = 1,
        HEIGHT = 2,
        FULL = 3,
        ZOOM = 4
    }
}
