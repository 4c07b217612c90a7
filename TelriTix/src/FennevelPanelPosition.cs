namespace TelriTix
{
    /// <summary>
    /// Slot of an item in a FennevelPanel. Scrap files store the number.
    /// </summary>
    public enum FennevelPanelPosition
    {
        LeftORTop = 0,
        Center = 1,
        RightORBottom = 2
    }
}
