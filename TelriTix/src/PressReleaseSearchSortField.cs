namespace TelriTix
{
    /// <summary>
    /// Sort field of a press-release search, sent by name. The order is the order of the labels
    /// in PressReleaseSearchResultSort (보도자료 제목, 보도자료 구분, 작성 부서, 발행일, 엠바고), and
    /// none is last. The names are the fields of the server's answer that PressReleaseSearch reads
    /// (title, division, department, pubDate, embargo).
    /// </summary>
    public enum PressReleaseSearchSortField
    {
        title,
        division,
        department,
        pubDate,
        embargo,
        none
    }
}
