/*
 * Modal picker that lists the main window's scrap groups and returns the one chosen. Its size
 * comes from window.setting when it opens and is written back there on every close. Double-click,
 * the Scrap button, Enter and Cancel all go through CloseDialog. CloseDialog saves the size, then
 * accepts only a non-null group with a non-empty strName. The caller checks DialogResult before
 * reading SelectedGroup. Closing reactivates the main window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using DevExpress.Xpf.Core;
using System.Diagnostics;

namespace TelriTix
{
    /// <summary>
    /// ScrapGroupSelectWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ScrapGroupSelectWindow : Window
    {
        /// <summary>
        /// Supplies the group list and the stored size settings. The constructor dereferences it,
        /// so it must be non-null.
        /// </summary>
        private MainWindow window = null;

        /// <summary>
        /// Set only when the dialog is accepted; otherwise it stays null.
        /// </summary>
        public ScrapGroup SelectedGroup = null;

        /// <summary>
        /// ScrapGroupSelectWindow constructor
        /// </summary>
        /// <param name="_window">MainWindow</param>
        public ScrapGroupSelectWindow( MainWindow _window )
        {
            try
            {
                ThemeManager.SetTheme ( this, new Theme ( "TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes" ) { AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1" } );
            }
            catch ( Exception e )
            {
                Trace.WriteLine ( e.Message );
            }

            InitializeComponent ();
            
            window = _window;

            lbScrapGroup.ItemsSource = window.scrapData.colScrapGroup;
            lbScrapGroup.Focus ();
            Keyboard.Focus ( lbScrapGroup );

            // Restores the size the dialog had when it was last closed.
            this.SetSize ( new Size ( window.setting.ScrapGroupSelectWidth, window.setting.ScrapGroupSelectHeight ) );
        }

        private void lbScrapGroup_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ScrapGroup group = lbScrapGroup.SelectedItem as ScrapGroup;

            CloseDialog ( group );
        }

        private void SetSize(Size size)
        {
            this.Width = size.Width;
            this.Height = size.Height;
        }

        private void SetSizeOfThisDialog()
        {
            // The int casts drop any fraction, so a width of 412.6 is saved as 412.
            window.setting.ScrapGroupSelectWidth = (int)this.Width;
            window.setting.ScrapGroupSelectHeight = (int)this.Height;
        }

        private void CloseDialog( ScrapGroup sg )
        {
            // The size is saved on every path, Cancel included, before the dialog closes.
            SetSizeOfThisDialog ();

            // A group with an empty name counts as no selection. The dialog closes with false, the
            // same outcome as Cancel.
            if ( sg != null && sg.strName != "" )
            {
                SelectedGroup = sg;
            }

            this.DialogResult = (sg != null && sg.strName != "");
            this.Close ();
        }

        private void btnScrap_Click(object sender, RoutedEventArgs e)
        {
            ScrapGroup group = lbScrapGroup.SelectedItem as ScrapGroup;

            CloseDialog ( group );
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            CloseDialog ( null );
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if ( e.Key == Key.Return || e.Key == Key.Enter )
            {
                ScrapGroup group = lbScrapGroup.SelectedItem as ScrapGroup;

                CloseDialog ( group );
                // Marking Enter as handled ends its processing here, so it does not also reach the
                // focused control.
                e.Handled = true;
            }
        }

        private void lbScrapGroup_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if ( e.Key == Key.Return || e.Key == Key.Enter )
            {
                ScrapGroup group = lbScrapGroup.SelectedItem as ScrapGroup;

                CloseDialog ( group );
                e.Handled = true;
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if ( window != null )
            {
                // Hands focus back to the main window after the dialog closes.
                window.Activate ();
            }
        }
    }
}
