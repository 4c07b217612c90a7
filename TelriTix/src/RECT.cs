using System.Runtime.InteropServices;

namespace TelriTix
{
    /// <summary>
    /// The Win32 RECT that Util.GetWindowRect fills, in screen pixels.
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
