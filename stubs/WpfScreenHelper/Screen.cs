// Stand-in for WpfScreenHelper.Screen (WpfScreenHelper library, not served by a registry).
// Only what TelriTix calls: AllScreens and Bounds, answered from the real screens through
// System.Windows.Forms.Screen, with Bounds as a WPF Rect in device-independent units (the
// screen's pixels divided by the system DPI scale), the units of a WPF window's Left and Top.
using System.Collections.Generic;
using System.Windows;

namespace WpfScreenHelper
{
    public class Screen
    {
        private readonly System.Windows.Forms.Screen screen;

        private Screen(System.Windows.Forms.Screen screen)
        {
            this.screen = screen;
        }

        public static IEnumerable<Screen> AllScreens
        {
            get
            {
                foreach (System.Windows.Forms.Screen s in System.Windows.Forms.Screen.AllScreens)
                    yield return new Screen(s);
            }
        }

        public Rect Bounds
        {
            get
            {
                double scale = DpiScale();
                return new Rect(screen.Bounds.X / scale, screen.Bounds.Y / scale, screen.Bounds.Width / scale, screen.Bounds.Height / scale);
            }
        }

        private static double DpiScale()
        {
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero))
            {
                return g.DpiX / 96.0;
            }
        }
    }
}
