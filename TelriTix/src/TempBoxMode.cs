namespace TelriTix
{
    /// <summary>
    /// Where the scrap temp box sits: docked at the bottom, docked at the right, or in its own
    /// window. Saved in the settings by name.
    /// </summary>
    public enum TempBoxMode
    {
        Bottom,
        Right,
        Window
    }
}
