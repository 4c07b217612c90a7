/*
 * Edits four integer margins and keeps them in public fields that the caller reads after the
 * dialog closes. The constructor copies the given values into the fields and text boxes. Save
 * checks left, top, right and bottom in that order and accepts values from 0 to 300. The first bad
 * box stops the save with a message and focus on that box. Fields for boxes already checked have
 * been updated by then, so callers should rely on DialogResult rather than on the fields alone.
 */
using System;
using System.Diagnostics;
using System.Printing;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// ScrapContentsTableMarginSetWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ScrapContentsTableMarginSetWindow : System.Windows.Window
    {
        /// <summary>
        /// These 50 defaults are always replaced by the constructor's arguments.
        /// </summary>
        public int left = 50;
        public int top = 50;
        public int right = 50;
        public int bottom = 50;

        public ScrapContentsTableMarginSetWindow(int _left, int _top, int _right, int _bottom)
        {
            try
            {
                DevExpress.Xpf.Core.Theme th = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes");
                th.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, th);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            InitializeComponent();

            left = _left;
            top = _top;
            right = _right;
            bottom = _bottom;

            this.tbLeftMargin.Text = left.ToString();
            this.tbTopMargin.Text = top.ToString();
            this.tbRightMargin.Text = right.ToString();
            this.tbBottomMargin.Text = bottom.ToString();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            bool bCheck = false;

            int iLeft = 0;
            // Trim lets " 120 " pass as 120. Empty text, "12.5" or a number beyond Int32 fails to
            // parse, while "301" or "-1" parses but falls outside the range.
            if (System.Int32.TryParse(tbLeftMargin.Text.Trim(), out iLeft))
            {
                if (iLeft > -1 && iLeft < 301)
                {
                    // The field is set as soon as this box passes, before the later boxes are
                    // checked.
                    left = iLeft;
                    bCheck = true;
                }
            }

            if( !bCheck )
            {
                // The dialog stays open with the bad text selected so the user can type over it.
                TelriTix.CustomMessageBox.Show("0에서 300사이의 숫자를 입력해주세요.", Default.MESSAGEBOX_HEADER, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information, true);
                Keyboard.Focus(tbLeftMargin);
                tbLeftMargin.SelectAll();
                return;
            }

            // Reset so that the previous box's success does not let this one through.
            bCheck = false;

            int iTop = 0;
            if (System.Int32.TryParse(tbTopMargin.Text.Trim(), out iTop))
            {
                if (iTop > -1 && iTop < 301)
                {
                    top = iTop;
                    bCheck = true;
                }
            }

            if (!bCheck)
            {
                TelriTix.CustomMessageBox.Show("0에서 300사이의 숫자를 입력해주세요.", Default.MESSAGEBOX_HEADER, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information, true);
                Keyboard.Focus(tbTopMargin);
                tbTopMargin.SelectAll();
                return;
            }

            bCheck = false;

            int iRight = 0;
            if (System.Int32.TryParse(tbRightMargin.Text.Trim(), out iRight))
            {
                if (iRight > -1 && iRight < 301)
                {
                    right = iRight;
                    bCheck = true;
                }
            }

            if (!bCheck)
            {
                TelriTix.CustomMessageBox.Show("0에서 300사이의 숫자를 입력해주세요.", Default.MESSAGEBOX_HEADER, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information, true);
                Keyboard.Focus(tbRightMargin);
                tbRightMargin.SelectAll();
                return;
            }

            bCheck = false;

            int iBottom = 0;
            if (System.Int32.TryParse(tbBottomMargin.Text.Trim(), out iBottom))
            {
                if (iBottom > -1 && iBottom < 301)
                {
                    bottom = iBottom;
                    bCheck = true;
                }
            }

            if (!bCheck)
            {
                TelriTix.CustomMessageBox.Show("0에서 300사이의 숫자를 입력해주세요.", Default.MESSAGEBOX_HEADER, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information, true);
                Keyboard.Focus(tbBottomMargin);
                tbBottomMargin.SelectAll();
                return;
            }

            // Reached only when all four boxes have passed, so true means every field holds a
            // value from 0 to 300.
            this.DialogResult = true;
            this.Close();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Cancel does not restore the fields, which may still hold values set by an earlier
            // failed save.
            this.DialogResult = false;
            this.Close();
        }
    }
}
