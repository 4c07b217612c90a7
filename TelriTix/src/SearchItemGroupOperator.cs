namespace TelriTix
{
    /// <summary>
    /// Operator of a query group, sent to the search server by name.
    /// </summary>
    public enum SearchItemGroupOperator
    {
        o
    }
}
