/*
 * Asks for the name of a new page template and returns it in new_title with DialogResult true. It
 * takes papermode from the owning PageTemplateSetWindow to choose the collection to check:
 * colPageTemplateScrap_P for mode 0 or colPageTemplateScrap_L for mode 1. The constructor suggests
 * a default title numbered one past the highest number found among existing default titles.
 * Pressing Enter in the text box or clicking the input button rejects a blank title or one that
 * already exists in that collection.
 */
using DevExpress.Xpf.Core;
using TelriTix.Data;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriTix
{
    public partial class PageTemplateSetTitleWindow : Window
    {
        private PageTemplateSetWindow window;

        /// <summary>
        /// Copied once from the owner. Values 0 and 1 select a collection. With any other value no
        /// collection is checked, so the suggested number stays 1 and every non-blank title is
        /// accepted.
        /// </summary>
        private int papermode;

        /// <summary>
        /// Read by the caller after DialogResult true. It holds the trimmed, non-empty title that
        /// matched no title in the selected collection.
        /// </summary>
        public string new_title = "";

        /// <summary>
        /// Number for the suggested default title. It starts at 1 and only grows.
        /// </summary>
        private int new_count = 1;

        public PageTemplateSetTitleWindow(PageTemplateSetWindow _win)
        {
            try
            {
                Theme theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            this.InitializeComponent();
            this.window = _win;
            this.papermode = this.window.papermode;
            // For each title containing the default prefix, the code removes the prefix, the
            // hyphens and the surrounding spaces, then parses the rest. For example, the prefix
            // followed by " - 3" yields 3, so new_count becomes 4 unless a higher number is found.
            // A remainder that is not a plain integer makes int.Parse throw; the exception is
            // traced and that title is skipped.
            if (this.papermode == 0)
            {
                foreach (PageTemplateScrap pageTemplateScrap in this.window.colPageTemplateScrap_P)
                {
                    if (pageTemplateScrap.strTitle.IndexOf("새 서식") != -1)
                    {
                        string numberText = pageTemplateScrap.strTitle.Replace("새 서식", "");
                        numberText = numberText.Replace("-", "");
                        numberText = numberText.Trim();
                        int number = 0;
                        try
                        {
                            number = int.Parse(numberText);
                            if (number >= this.new_count)
                            {
                                this.new_count = number + 1;
                            }
                        }
                        catch (Exception ex2)
                        {
                            Trace.WriteLine(ex2.Message);
                        }
                    }
                }
            }
            else if (this.papermode == 1)
            {
                foreach (PageTemplateScrap pageTemplateScrap2 in this.window.colPageTemplateScrap_L)
                {
                    if (pageTemplateScrap2.strTitle.IndexOf("새 서식") != -1)
                    {
                        string numberText = pageTemplateScrap2.strTitle.Replace("새 서식", "");
                        numberText = numberText.Replace("-", "");
                        numberText = numberText.Trim();
                        int number = 0;
                        try
                        {
                            number = int.Parse(numberText);
                            if (number >= this.new_count)
                            {
                                this.new_count = number + 1;
                            }
                        }
                        catch (Exception ex3)
                        {
                            Trace.WriteLine(ex3.Message);
                        }
                    }
                }
            }
            // The suggestion is fully selected, so typing replaces it.
            this.tbTitle.Text = "새 서식 - " + this.new_count.ToString();
            this.tbTitle.Focus();
            this.tbTitle.SelectAll();
            Keyboard.Focus(this.tbTitle);
        }

        /// <summary>
        /// Enter runs the same checks as btnInputTitle_Click. Blank input is ignored without a
        /// message. If the trimmed text equals an existing title (stored titles are compared as
        /// they are), a message appears and the text is selected again. Otherwise the title is
        /// stored and the dialog closes.
        /// </summary>
        private void tbTitle_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (this.tbTitle.Text == null)
                {
                    return;
                }
                if (this.tbTitle.Text.Trim() == "")
                {
                    return;
                }
                bool titleExists = false;
                if (this.papermode == 0)
                {
                    foreach (PageTemplateScrap pageTemplateScrap in this.window.colPageTemplateScrap_P)
                    {
                        if (pageTemplateScrap.strTitle == this.tbTitle.Text.Trim())
                        {
                            titleExists = true;
                            break;
                        }
                    }
                }
                else if (this.papermode == 1)
                {
                    foreach (PageTemplateScrap pageTemplateScrap2 in this.window.colPageTemplateScrap_L)
                    {
                        if (pageTemplateScrap2.strTitle == this.tbTitle.Text.Trim())
                        {
                            titleExists = true;
                            break;
                        }
                    }
                }
                if (titleExists)
                {
                    CustomMessageBox.Show("같은 이름의 서식가 존재합니다.", Default.MESSAGEBOX_HEADER, true);
                    this.tbTitle.Focus();
                    this.tbTitle.SelectAll();
                    Keyboard.Focus(this.tbTitle);
                    return;
                }
                this.new_title = this.tbTitle.Text.Trim();
                base.DialogResult = true;
                base.Close();
            }
        }

        /// <summary>
        /// Button route to the same validation as tbTitle_KeyDown. A change to the blank or
        /// duplicate rules has to be made in both handlers.
        /// </summary>
        private void btnInputTitle_Click(object sender, RoutedEventArgs e)
        {
            if (this.tbTitle.Text == null)
            {
                return;
            }
            if (this.tbTitle.Text.Trim() == "")
            {
                return;
            }
            bool titleExists = false;
            if (this.papermode == 0)
            {
                foreach (PageTemplateScrap pageTemplateScrap in this.window.colPageTemplateScrap_P)
                {
                    if (pageTemplateScrap.strTitle == this.tbTitle.Text.Trim())
                    {
                        titleExists = true;
                        break;
                    }
                }
            }
            else if (this.papermode == 1)
            {
                foreach (PageTemplateScrap pageTemplateScrap2 in this.window.colPageTemplateScrap_L)
                {
                    if (pageTemplateScrap2.strTitle == this.tbTitle.Text.Trim())
                    {
                        titleExists = true;
                        break;
                    }
                }
            }
            if (titleExists)
            {
                CustomMessageBox.Show("같은 이름의 서식가 존재합니다.", Default.MESSAGEBOX_HEADER, true);
                this.tbTitle.Focus();
                this.tbTitle.SelectAll();
                Keyboard.Focus(this.tbTitle);
                return;
            }
            this.new_title = this.tbTitle.Text.Trim();
            base.DialogResult = true;
            base.Close();
        }

        /// <summary>
        /// Sets DialogResult false explicitly, so the caller sees false and new_title keeps its
        /// empty default.
        /// </summary>
        private void btnCancle_Click(object sender, RoutedEventArgs e)
        {
            base.DialogResult = false;
            base.Close();
        }

        private void tbTitle_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }
    }
}
