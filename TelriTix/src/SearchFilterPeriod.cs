namespace TelriTix
{
    /// <summary>
    /// Search period buttons, kept as int (nSearchPeriodMode and ManualSearchInfoBackup/SearchMode
    /// of the INI): today, 3 days, 7 days, Gapan, user-defined.
    /// </summary>
    public enum SearchFilterPeriod
    {
        TODAY = 0,
        OVER_3DAY = 1,
        OVER_1WEEK = 2,
        GAPAN = 3,
        USER_DEFINED = 4
    }
}
