/*
 * Dialog that asks for a scrap group name, prefilled with the current one, and hands back the
 * trimmed result in one of two ways. When opened with a ManageScrapGroupWindow and a handler is
 * attached, it raises OnScrapGroupInputEvent with the name and the archive flag. Otherwise it
 * stores the name in NewGroupName and sets DialogResult, so the caller reads the name after
 * ShowDialog returns. Pressing Return in the text box and clicking Modify follow the same path;
 * Cancel sets DialogResult to false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using DevExpress.Xpf.Core;

namespace TelriTix
{
    /// <summary>
    /// Interaction logic for ModifyScrapGroupTitleWindow.xaml
    /// </summary>
    public partial class ModifyScrapGroupTitleWindow : System.Windows.Window
    {
        /// <summary>
        /// Non-null only when the window is opened from the manage window; it decides event
        /// delivery in both confirm handlers and turns on centering in Window_Loaded.
        /// </summary>
        private ManageScrapGroupWindow wndScrapGroupSet = null;
        private MainWindow window = null;
        /// <summary>
        /// Set only by the first constructor and passed unchanged to event handlers; it stays false
        /// on the MainWindow path.
        /// </summary>
        private bool archivemode = false;

        public delegate void OnScrapGroupInputHandler(string strModifyScrapGroup, bool archivemode);
        public event OnScrapGroupInputHandler OnScrapGroupInputEvent;
        /// <summary>
        /// Holds the confirmed, trimmed name on the DialogResult path; it stays empty after Cancel
        /// or when the event path is taken.
        /// </summary>
        public string NewGroupName = "";

        public ModifyScrapGroupTitleWindow(ManageScrapGroupWindow _wndScrapGroupSet, bool _archivemode)
        {
            try
            {
                // The theme is applied before InitializeComponent; if that fails, the error is
                // traced and the window opens with its default look.
                var theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            InitializeComponent();

            wndScrapGroupSet = _wndScrapGroupSet;
            tbModifyScrapGroup.Text = wndScrapGroupSet.strSelScrapGroup;

            archivemode = _archivemode;
        }

        public ModifyScrapGroupTitleWindow(MainWindow _window, ScrapGroup SelScrapGroup)
        {
            try
            {
                var theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            InitializeComponent();

            window = _window;
            tbModifyScrapGroup.Text = SelScrapGroup.strName;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (wndScrapGroupSet != null)
                {
                    // Centers on Owner, which the caller must set; e.g. Owner.Left 100,
                    // Owner.Width 800 and ActualWidth 300 give Left = 100 + 400 - 150 = 350. A
                    // null Owner throws, and the error is only traced, leaving the default
                    // position.
                    Left = Owner.Left + Owner.Width / 2 - ActualWidth / 2;
                    Top = Owner.Top + Owner.Height / 2 - ActualHeight / 2;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void tbModifyScrapGroup_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                try
                {
                    string strModifyScrapGroup = tbModifyScrapGroup.Text.Trim();
                    // A blank or whitespace-only entry leaves the dialog open and reports nothing.
                    if (strModifyScrapGroup == "")
                        return;

                    if (OnScrapGroupInputEvent != null && wndScrapGroupSet != null)
                    {
                        OnScrapGroupInputEvent(strModifyScrapGroup, archivemode);
                    }
                    else
                    {
                        NewGroupName = strModifyScrapGroup;
                        // This path expects the window to have been opened with ShowDialog,
                        // because WPF refuses DialogResult otherwise; that exception would skip
                        // Close and only be traced.
                        DialogResult = true;
                    }

                    Close();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
        }

        private void btnModify_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same logic as the Return-key handler, so a change here must be made in both
                // places.
                string strModifyScrapGroup = tbModifyScrapGroup.Text.Trim();
                if (strModifyScrapGroup == "")
                    return;

                if (OnScrapGroupInputEvent != null && wndScrapGroupSet != null)
                {
                    OnScrapGroupInputEvent(strModifyScrapGroup, archivemode);
                }
                else
                {
                    NewGroupName = strModifyScrapGroup;
                    DialogResult = true;
                }

                Close();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A false result makes ShowDialog return false, which tells a MainWindow caller to
                // ignore NewGroupName.
                DialogResult = false;
                Close();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
    }
}
