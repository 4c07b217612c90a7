/*
 * Shows the running assembly's file version, product name and company name in a dialog styled with
 * a DevExpress theme. The theme is set before the XAML is loaded, and a failure to load it is only
 * traced, so the dialog still opens.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using DevExpress.Xpf.Core;

namespace TelriTix
{
    public partial class VersionInfoDialog
    {
        public VersionInfoDialog ()
        {
            try
            {
                DevExpress.Xpf.Core.Theme theme = new Theme ( "TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1",
                    "Standard Themes" );
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";

                ThemeManager.SetTheme (this, theme);
            }
            catch (Exception err)
            {
                Trace.WriteLine (err.Message);
            }

            InitializeComponent ();

            // The values come from the version resource of the file that the executing assembly
            // was loaded from.
            FileVersionInfo myFileVersion =
                    FileVersionInfo.GetVersionInfo ( Assembly.GetExecutingAssembly ().Location );

            this.labelFileVersion.Content = myFileVersion.FileVersion;
            this.labelProgramName.Content = myFileVersion.ProductName.ToString ();
            this.labelProgramRights.Content = myFileVersion.CompanyName.ToString ();
        }
    }
}
