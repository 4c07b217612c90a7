using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;

namespace TelriTix
{
    /// <summary>
    /// Reads the mouse position from Windows instead of WPF, so the position is right during a
    /// drag, when Mouse.GetPosition reports stale values.
    /// </summary>
    public static class MouseUtilities
    {
        [StructLayout(LayoutKind.Sequential)]
        struct Win32Point
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        static extern bool GetCursorPos(ref Win32Point pt);

        /// <summary>
        /// The cursor position in the coordinates of relativeTo, which must be shown on screen.
        /// </summary>
        public static Point GetMousePosition(Visual relativeTo)
        {
            Win32Point mouse = new Win32Point();
            GetCursorPos(ref mouse);
            return relativeTo.PointFromScreen(new Point(mouse.X, mouse.Y));
        }
    }
}
