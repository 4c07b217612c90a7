namespace TelriTix
{
    /// <summary>
    /// Where the article view is docked in a view mode. NULL (the default) is the undocked
    /// layout, the grid in the center cell with every side collapsed; None, NONE and Center are
    /// the same value under the names the callers use.
    /// </summary>
    public enum DockingMode
    {
        NULL,
        Left,
        Right,
        Top,
        Bottom,
        Popup,
        None = NULL,
        NONE = NULL,
        Center = NULL
    }
}
