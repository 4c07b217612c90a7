// Stand-in for DevExpress (Xpf.Core ThemeManager): takes the theme an element asks for.
// Themes are the look of the DevExpress renderer; this plain stand-in applies no styles.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public static class ThemeManager
    {
        public static void SetTheme(DependencyObject element, Theme theme)
        {
        }
    }
}
