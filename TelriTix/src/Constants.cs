namespace TelriTix
{
    /// <summary>
    /// Window message numbers shared by the windows that drive a ProgressWindow.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// First private window message; ProgressWindow closes on WM_USER and goes on at
        /// WM_USER + 2.
        /// </summary>
        public const int WM_USER = 0x0400;
    }
}
