namespace TelriTix
{
    /// <summary>
    /// How an article is fitted on its page: centered both ways (Center, also spelled All, Align
    /// and Auto by the fitting code), horizontally only, vertically only, or to the paper.
    /// </summary>
    public enum FennevelArticleAutoAlign
    {
        Center,
        Hor,
        Ver,
        Paper,
        All = Center,
        Align = Center,
        Auto = Center
    }
}
