/*
 * Shows a modal prompt that edits one line of text and returns it trimmed in ResultText. OK or
 * Enter accepts only non-blank text and sets DialogResult to true. Cancel sets it to false, and
 * setting DialogResult requires the window to have been opened with ShowDialog.
 */
using System;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;

namespace TelriTix
{
    /// <summary>
    /// TextValueChangeWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TextValueChangeWindow : Window
    {
        public string ResultText = "";

        public TextValueChangeWindow(string wintitle, string text, string buttontext)
        {
            InitializeComponent();

            // An empty title or button text keeps the defaults from the XAML.
            if ( wintitle != "")
            {
                this.Title = wintitle;
            }

            if (buttontext != "")
            {
                this.btnChangeOK.Content = buttontext;
            }
            tbText.Text = text;
            tbText.SelectAll();
            Keyboard.Focus(tbText);
        }

        private void btnChangeOK_Click(object sender, RoutedEventArgs e)
        {
            ChangeOK();
        }

        private void ChangeOK()
        {
            if (tbText.Text == null)
            {
                return;
            }
            // Blank or whitespace-only input keeps the dialog open and reselects the text for
            // retyping.
            if (tbText.Text.Trim() == "")
            {
                tbText.SelectAll();
                Keyboard.Focus(tbText);
                return;
            }
            ResultText = tbText.Text.Trim();
            this.DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            Close();
        }

        private void tbText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ChangeOK();
                // Marked handled so Enter is not processed further after the dialog accepts.
                e.Handled = true;
            }
        }
    }
}
