// Stand-in for DevExpress (Xpf.Core ThemeManager): records which theme an element asked for.
// Themes are the look of the DevExpress renderer; this plain stand-in applies no styles, it
// registers the theme and keeps its name on the element (attached property ThemeName).
using System;
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public static class ThemeManager
    {
        public static readonly DependencyProperty ThemeNameProperty =
            DependencyProperty.RegisterAttached("ThemeName", typeof(string), typeof(ThemeManager),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static void SetTheme(DependencyObject element, Theme theme)
        {
            if (element == null) throw new ArgumentNullException("element");
            if (theme != null)
            {
                Theme.RegisterTheme(theme);
            }
            element.SetValue(ThemeNameProperty, theme == null ? null : theme.Name);
        }
    }
}
