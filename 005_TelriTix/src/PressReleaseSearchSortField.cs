namespace TelriTix
{
    /// <summary>
    /// Sort field of a press-release search, sent by name. The order is the order of the labels
    /// in PressReleaseSearchResultSort (보도자료 제목, 보도자료 구분, 작성 부서, 발행일, 엠바고), and
    /// none is last.
    /// </summary>
    public enum PressReleaseSearchSortField
    {
        title,
        category,
        department,
        aTime,
        embargo,
        none
    }
}
