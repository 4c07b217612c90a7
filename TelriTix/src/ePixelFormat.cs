namespace TelriTix
{
    /// <summary>
    /// Bytes per pixel of a format. ImageButton.SetImage takes the value as its slice count, so a
    /// 32-bit strip gives the four states enable, over, pressed, disable and a 24-bit one three.
    /// </summary>
    public enum ePixelFormat
    {
        PixelFormat24bppRGB = 3,
        PixelFormat32bppPARGB = 4
    }
}
