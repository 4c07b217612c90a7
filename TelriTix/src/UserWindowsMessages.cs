namespace TelriTix
{
    /// <summary>
    /// Messages FileSaveWindow sends to its ProgressWindow (see ProgressWindow.WndProc).
    /// </summary>
    public enum UserWindowsMessages : uint
    {
        /// <summary>Shuts the progress window's dispatcher down.</summary>
        MSG_FILE_SAVE_THREAD_CLOSE = 0x0400,
        /// <summary>Shows wParam / lParam as a counter.</summary>
        MSG_FILE_SAVE_UPDATE_PROGRESSBAR = 0x0401,
        /// <summary>Pulses the Tag so the saving thread goes on.</summary>
        MSG_FILE_SAVE_SHOW_WINDOW = 0x0402,
        /// <summary>Shows the string at wParam and clears the second line.</summary>
        MSG_FILE_SAVE_CHANGE_STATUS_MESSAGE = 0x0403,
        /// <summary>Shows the strings at wParam and lParam.</summary>
        MSG_FILE_SAVE_PDF = 0x0404
    }
}
