/*
 * Dialog for editing a subtitle, prefilled from the owning SubtitleSetWindow's selected subtitle.
 * Modify raises OnSubtitleInputEvent with the text box contents when a handler is attached and
 * then closes; Cancel only closes. No DialogResult is set, so callers learn of a change only
 * through the event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using DevExpress.Xpf.Core;

namespace TelriTix
{
    /// <summary>
    /// Interaction logic for ModifySubtitleWindow.xaml
    /// </summary>
    public partial class ModifySubtitleWindow : Window
    {
        private SubtitleSetWindow wndSubtitleSet = null;

        public delegate void OnSubtitleInputHandler(string strModifySubtitle);
        public event OnSubtitleInputHandler OnSubtitleInputEvent;

        public ModifySubtitleWindow(SubtitleSetWindow _wndSubtitleSet)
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

            wndSubtitleSet = _wndSubtitleSet;
            tbModifySubtitle.Text = wndSubtitleSet.strSelSubtitle;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Centers on Owner; a missing Owner throws and is silently ignored, leaving the
                // default position.
                Left = Owner.Left + Owner.Width / 2 - ActualWidth / 2;
                Top = Owner.Top + Owner.Height / 2 - ActualHeight / 2;
            }
            catch (Exception)
            {

            }
        }

        private void btnModify_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (OnSubtitleInputEvent != null)
                {
                    // The text is passed as typed, untrimmed and possibly empty, so any check is
                    // left to the handler.
                    OnSubtitleInputEvent(tbModifySubtitle.Text);
                }

                // The window closes even when no handler is attached, in which case the edit is
                // simply dropped.
                Close();
            }
            catch (Exception)
            {

            }
        }

        private void btnCancle_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception)
            {

            }
        }
    }
}
