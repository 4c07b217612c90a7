namespace TelriTix
{
    /// <summary>
    /// Sort field of a search, sent to the search server by name. The order is the order of the
    /// labels in SearchResultSort (기사 제목, 지면정보, 카테고리, 날짜, 기자명, 매체명, 분석, 댓글개수),
    /// and none is last.
    /// </summary>
    public enum SearchSortField
    {
        title,
        page,
        category,
        aTime,
        writer,
        mdName,
        senti,
        commentCount,
        none
    }
}
