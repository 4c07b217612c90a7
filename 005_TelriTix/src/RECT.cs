using System.Runtime.InteropServices;

namespace TelriTix
{
    /// <summary>
    /// Win32 RECT, as filled by GetWindowRect: screen pixels of the window's edges.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
