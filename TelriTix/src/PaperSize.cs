namespace TelriTix
{
    /// <summary>
    /// Paper size of a scrap.
    /// </summary>
    public enum PaperSize
    {
        A4,
        B4,
        A3
    }
}
