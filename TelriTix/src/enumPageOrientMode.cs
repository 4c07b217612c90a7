namespace TelriTix
{
    /// <summary>
    /// Orientation of the contents table page, as the "SaveOption" / "PageOrient" setting stores
    /// it: 0 landscape, 1 portrait.
    /// </summary>
    public enum enumPageOrientMode
    {
        Landscape = 0,
        Portrait = 1
    }
}
