namespace TelriTix
{
    /// <summary>
    /// Keyword matching of the search server, sent by name: bigram or morpheme analysis.
    /// </summary>
    public enum SearchItemType
    {
        bigram,
        morp
    }
}
