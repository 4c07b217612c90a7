// Stand-in for DevExpress (Xpf.Core Theme): a named theme as 005_TelriTix creates and registers it.
// Themes are the look of the DevExpress renderer; this plain stand-in only keeps their names.
using System;
using System.Collections.Generic;

namespace DevExpress.Xpf.Core
{
    public class Theme
    {
        static readonly Dictionary<string, Theme> registeredThemes = new Dictionary<string, Theme>();

        public Theme(string name, string fullName, string category = null, Uri smallGlyph = null, Uri largeGlyph = null)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Name of the assembly that would hold the theme's resources.
        /// </summary>
        public string AssemblyName { get; set; }

        /// <summary>
        /// Registers the theme under its name; a later theme with the same name replaces it.
        /// </summary>
        public static void RegisterTheme(Theme theme)
        {
            if (theme == null) throw new ArgumentNullException("theme");
            lock (registeredThemes)
            {
                registeredThemes[theme.Name] = theme;
            }
        }
    }
}
