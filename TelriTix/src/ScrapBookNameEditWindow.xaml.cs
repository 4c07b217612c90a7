/*
 * Dialog for editing a name. The constructor applies the TelriTix theme, shows the given name in
 * the text box, and focuses it with all of its text selected. Modify rejects blank input, stores
 * the text in strBookName and closes with DialogResult true. Close returns false, so the caller
 * should read strBookName only after a true result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

using DevExpress.Xpf.Core;
using System.Windows.Input;

namespace TelriTix
{
    /// <summary>
    /// ScrapBookNameEditWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ScrapBookNameEditWindow : Window
    {
        /// <summary>
        /// Stays "" unless Modify succeeds. It holds the untrimmed text, so "  Trip " is stored
        /// with its spaces.
        /// </summary>
        public string strBookName = "";

        public ScrapBookNameEditWindow( string _bookname )
        {
            try
            {
                ThemeManager.SetTheme( this, new Theme( "TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes" ) { AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1" } );
            }
            catch ( Exception e )
            {
                // A theme failure is only traced, so the window still opens.
                Trace.WriteLine ( e.Message );
            }

            InitializeComponent();

            tbBookName.Text = _bookname;
        }
        private void btnModify_Click(object sender, RoutedEventArgs e)
        {
            // Whitespace-only input keeps the dialog open and puts focus back in the box.
            if ( tbBookName.Text.Trim () == "" )
            {
                tbBookName.Focus ();
                Keyboard.Focus ( tbBookName );
                return;
            }

            strBookName = tbBookName.Text;

            this.DialogResult = true;
            this.Close ();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close ();
        }

        private void tbBookName_Loaded(object sender, RoutedEventArgs e)
        {
            tbBookName.Focus ();
            Keyboard.Focus ( tbBookName );
            // With all text selected, typing replaces the old name outright.
            tbBookName.SelectAll ();
        }
    }
}
