namespace TelriTix
{
    /// <summary>
    /// How the words of a search keyword are combined.
    /// </summary>
    public enum AndOr
    {
        And,
        Or
    }
}
