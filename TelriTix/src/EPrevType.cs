namespace TelriTix
{
    /// <summary>
    /// Kind of the table row written before the current one while a contents table is exported.
    /// </summary>
    public enum EPrevType
    {
        None,
        Header,
        Subtitle,
        Content
    }
}
