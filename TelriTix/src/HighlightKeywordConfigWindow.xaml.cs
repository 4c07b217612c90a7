/*
 * Lets the user edit a space-separated highlight keyword string. Every text change normalizes
 * whitespace and stores the result at once: in the main window's shared setting in normal mode, or
 * in the public strKeywords field in single-article mode. The Apply and Cancel buttons only set
 * DialogResult and close.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace TelriTix
{
    /// <summary>
    /// Interaction logic for HighlightKeywordConfigWindow.xaml
    /// </summary>
    public partial class HighlightKeywordConfigWindow : Window
    {
        /// <summary>
        /// Filled only in single-article mode, where the box starts empty, so it stays empty until
        /// the user types.
        /// </summary>
        public string strKeywords = "";

        private MainWindow window;
        private bool bIsSingleArticleMode;

        public HighlightKeywordConfigWindow(MainWindow _window, bool _bIsSingleArticleMode = false)
        {
            InitializeComponent();

            window = _window;
            bIsSingleArticleMode = _bIsSingleArticleMode;

            if (bIsSingleArticleMode == false)
            {
                // The handler is detached while the saved string is loaded, so filling the box
                // does not run the normalizer.
                tbKeywordString.TextChanged -= tbKeywordString_TextChanged;
                tbKeywordString.Text = window.setting.strHighlightKeywordString;
                tbKeywordString.TextChanged += tbKeywordString_TextChanged;
            }
        }

        private void btnApplyAll_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-025-B-0002");

            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void tbKeywordString_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            string strResult = tbKeywordString.Text.Trim();
            strResult = strResult.Replace("\r\n", " ");
            strResult = strResult.Replace("  ", " ");
            strResult = strResult.Replace("\t", " ");
            // RemoveEmptyEntries drops leftover runs of spaces. For example, "a   b\tc" becomes "a
            // b c" after the replacements, then splits into a, b and c, and is rejoined as "a b
            // c".
            string[] words = strResult.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            strResult = "";
            foreach (string word in words)
            {
                strResult = strResult + word + " ";
            }
            strResult = strResult.Trim();
            if (bIsSingleArticleMode == false)
                window.setting.strHighlightKeywordString = strResult;
            else
                strKeywords = strResult;
        }

        private void tbKeywordString_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-025-M-0001");
        }
    }
}
