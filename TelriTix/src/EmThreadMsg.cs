namespace TelriTix
{
    /// <summary>
    /// Messages ShareWorkFileWindow sends to its ProgressWindow (see ProgressWindow.WndProc).
    /// </summary>
    public enum EmThreadMsg : uint
    {
        WM_PROGRESS_MESSAGE_CLOSE = 0x0400,
        WM_PROGRESS_MESSAGE_SHOW = 0x0402
    }
}
