namespace TelriTix
{
    /// <summary>
    /// Cut tool on a newspaper page: the plain scrap rectangle, line, side and layer cuts, and
    /// the main window's own starting mode.
    /// </summary>
    public enum CustomCut
    {
        Scrap,
        Line,
        Side,
        Layer,
        myway
    }
}
