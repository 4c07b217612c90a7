// Stand-in for DevExpress (Xpf.Core Theme): a named theme as TelriTix creates and registers it.
// Themes are the look of the DevExpress renderer; this plain stand-in keeps nothing of them.
using System;

namespace DevExpress.Xpf.Core
{
    public class Theme
    {
        public Theme(string name, string fullName, string category = null, Uri smallGlyph = null, Uri largeGlyph = null)
        {
        }

        /// <summary>
        /// Name of the assembly that would hold the theme's resources.
        /// </summary>
        public string AssemblyName { get; set; }

        public static void RegisterTheme(Theme theme)
        {
        }
    }
}
