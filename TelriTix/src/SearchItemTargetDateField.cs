namespace TelriTix
{
    /// <summary>
    /// Date field the search period applies to.
    /// </summary>
    public enum SearchItemTargetDateField
    {
        aTime
    }
}
