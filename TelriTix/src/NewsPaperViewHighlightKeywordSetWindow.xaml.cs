/*
 * Edits ten keyword highlight slots for the newspaper view, each an on/off flag plus keyword text,
 * and two related options. The constructor applies the theme, builds the controls, keeps the
 * owning MainWindow and opens an INI object. GetKeywordsSetting then uses that INI to fill the
 * checkboxes and text boxes. On Save, SaveKeywordsSetting writes every slot back under the
 * "PaperViewHighlight" section and hands the joined keywords of enabled slots to
 * window.setting.PaperViewHighlightKeyword, and the dialog closes with a true result. The two
 * option checkboxes write to window.setting as soon as they are clicked, so Close does not undo
 * them.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Net.Http;
using System.Xml.Serialization;
using System.Diagnostics;

namespace TelriTix
{
    public partial class NewsPaperViewHighlightKeywordSetWindow : Window
    {
        /// <summary>
        /// Owning main window; it supplies the user id for the INI and the shared setting object
        /// that the option checkboxes and SaveKeywordsSetting write to.
        /// </summary>
        MainWindow window;
        /// <summary>
        /// Store for the per-slot flags and keywords; created in the constructor and used by both
        /// load and save.
        /// </summary>
        INI ini;

        public NewsPaperViewHighlightKeywordSetWindow(MainWindow _window)
        {
            try
            {
                // Applies the DevExpress theme before the controls are built; if this fails the
                // error is only traced and the window still opens with its default look.
                DevExpress.Xpf.Core.Theme myTheme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                myTheme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, myTheme);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            // Must run before GetKeywordsSetting, which sets the checkboxes and text boxes that
            // this call creates.
            InitializeComponent();

            // window has to be assigned before the INI is built, because the INI uses
            // window.ui.strID.
            window = _window;
            this.Owner = window;

            // The INI is constructed from "Setting" and the current window.ui.strID, and both load
            // and save go through this same object.
            ini = new INI("Setting", window.ui.strID);

            GetKeywordsSetting();
        }


        /// <summary>
        /// Loads slots 01 to 10 from the INI into checkKeywordNN and tbKeywordNN, with each flag
        /// defaulting to false when absent, then sets the two option checkboxes from
        /// window.setting. Saved keyword text ends with a space, which Trim removes before display.
        /// </summary>
        private void GetKeywordsSetting()
        {
            bool enable = false;
            string keywords = "";

            enable = ini.GetBoolean("PaperViewHighlight", "KeywordEnable01", false);
            keywords = ini.GetString("PaperViewHighlight", "Keywords01");
            this.checkKeyword01.IsChecked = enable;
            this.tbKeyword01.Text = keywords.Trim();

            enable = ini.GetBoolean("PaperViewHighlight", "KeywordEnable02", false);
            keywords = ini.GetString("PaperViewHighlight", "Keywords02");
            this.checkKeyword02.IsChecked = enable;
            this.tbKeyword02.Text = keywords.Trim();

            enable = ini.GetBoolean("PaperViewHighlight", "KeywordEnable03", false);
            keywords = ini.GetString("PaperViewHighlight", "Keywords03");
            this.checkKeyword03.IsChecked = enable;
            this.tbKeyword03.Text = keywords.Trim();

            enable = ini.GetBoolean("PaperViewHighlight", "KeywordEnable04", false);
            keywords = ini.GetString("PaperViewHighlight", "Keywords04");
            this.checkKeyword04.IsChecked = enable;
            this.tbKeyword04.Text = keywords.Trim();

            enable = ini.GetBoolean("PaperViewHighlight", "KeywordEnable05", false);
            keywords = ini.GetString("PaperViewHighlight", "Keywords05");
            this.checkKeyword05.IsChecked = enable;
            this.tbKeyword05.Text = keywords.Trim();

            enable = ini.GetBoolean("PaperViewHighlight", "KeywordEnable06", false);
            keywords = ini.GetString("PaperViewHighlight", "Keywords06");
            this.checkKeyword06.IsChecked = enable;
            this.tbKeyword06.Text = keywords.Trim();

            enable = ini.GetBoolean("PaperViewHighlight", "KeywordEnable07", false);
            keywords = ini.GetString("PaperViewHighlight", "Keywords07");
            this.checkKeyword07.IsChecked = enable;
            this.tbKeyword07.Text = keywords.Trim();

            enable = ini.GetBoolean("PaperViewHighlight", "KeywordEnable08", false);
            keywords = ini.GetString("PaperViewHighlight", "Keywords08");
            this.checkKeyword08.IsChecked = enable;
            this.tbKeyword08.Text = keywords.Trim();

            enable = ini.GetBoolean("PaperViewHighlight", "KeywordEnable09", false);
            keywords = ini.GetString("PaperViewHighlight", "Keywords09");
            this.checkKeyword09.IsChecked = enable;
            this.tbKeyword09.Text = keywords.Trim();

            enable = ini.GetBoolean("PaperViewHighlight", "KeywordEnable10", false);
            keywords = ini.GetString("PaperViewHighlight", "Keywords10");
            this.checkKeyword10.IsChecked = enable;
            this.tbKeyword10.Text = keywords.Trim();

            // When auto search sync is on, the keyword panel is disabled so the slots can't be
            // edited; cbAutoSearchSyncEnable_Click keeps this in step afterwards.
            if (window.setting.PaperViewHighlightKeywordAutoSearchSyncEnable)
            {
                this.panelSetKey.IsEnabled = false;
            }

            this.cbAutoSearchSyncEnable.IsChecked = window.setting.PaperViewHighlightKeywordAutoSearchSyncEnable;
            this.cbMarkFillEnable.IsChecked = window.setting.PaperViewHighlightKeywordMarkFillEnable;
        }


        /// <summary>
        /// Saves all slots, then closes with a true result; setting DialogResult requires the
        /// window to have been opened with ShowDialog.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            SaveKeywordsSetting();
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Closes with a false result without writing the INI or PaperViewHighlightKeyword; option
        /// checkbox changes already made stay in window.setting.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Handles slots 01 to 10 the same way, each inside its own try, so a failure in one slot
        /// is traced and the rest still save. For each slot the text is normalized and the flag and
        /// text are written to the INI. If the slot is enabled and has keywords, its text is
        /// appended to enabledKeywords, which finally replaces
        /// window.setting.PaperViewHighlightKeyword.
        /// </summary>
        private void SaveKeywordsSetting()
        {
            bool enable = false;
            string keywords = "";
            string enabledKeywords = "";

            // The cast of IsChecked to bool comes first; if it throws, the catch skips this slot
            // entirely, so neither its INI entries nor its keywords are written.
            try
            {
                // set Keyword01
                enable = (bool)checkKeyword01.IsChecked;
                keywords = tbKeyword01.Text.Trim();
                // Spaces and commas both separate keywords, and runs of separators produce empty
                // entries that are dropped.
                string[] arrKeywords = keywords.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                keywords = "";
                foreach (string k in arrKeywords)
                {
                    // Each keyword is followed by one space, so the stored text ends in a space.
                    // Example: "apple, banana  cherry" splits into apple, banana and cherry and
                    // becomes "apple banana cherry ". The per-piece Trim also strips other
                    // whitespace, such as tabs, at a piece's ends.
                    keywords += k.Trim() + " ";
                }
                // The flag and text are stored even when the slot is disabled or empty, so the
                // dialog shows them again next time.
                ini.SetBoolean("PaperViewHighlight", "KeywordEnable01", enable);
                ini.SetString("PaperViewHighlight", "Keywords01", keywords);
                // An empty result adds nothing. Because every stored piece ends with a space,
                // appended slots stay separated: slot 01 "a b " and slot 03 "c " give "a b c ".
                if (keywords != "")
                {
                    if (enable)
                    {
                        enabledKeywords += keywords;
                    }
                }
            }
            catch(Exception ex)
            {
                // A failure here is only traced; enabledKeywords keeps whatever earlier slots
                // added.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }


            try
            {
                // set Keyword02
                enable = (bool)checkKeyword02.IsChecked;
                keywords = tbKeyword02.Text.Trim();
                string[] arrKeywords = keywords.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                keywords = "";
                foreach (string k in arrKeywords)
                {
                    keywords += k.Trim() + " ";
                }
                ini.SetBoolean("PaperViewHighlight", "KeywordEnable02", enable);
                ini.SetString("PaperViewHighlight", "Keywords02", keywords);
                if (keywords != "")
                {
                    if (enable)
                    {
                        enabledKeywords += keywords;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            try
            {
                // set Keyword03
                enable = (bool)checkKeyword03.IsChecked;
                keywords = tbKeyword03.Text.Trim();
                string[] arrKeywords = keywords.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                keywords = "";
                foreach (string k in arrKeywords)
                {
                    keywords += k.Trim() + " ";
                }
                ini.SetBoolean("PaperViewHighlight", "KeywordEnable03", enable);
                ini.SetString("PaperViewHighlight", "Keywords03", keywords);
                if (keywords != "")
                {
                    if (enable)
                    {
                        enabledKeywords += keywords;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            try
            {
                // set Keyword04
                enable = (bool)checkKeyword04.IsChecked;
                keywords = tbKeyword04.Text.Trim();
                string[] arrKeywords = keywords.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                keywords = "";
                foreach (string k in arrKeywords)
                {
                    keywords += k.Trim() + " ";
                }
                ini.SetBoolean("PaperViewHighlight", "KeywordEnable04", enable);
                ini.SetString("PaperViewHighlight", "Keywords04", keywords);
                if (keywords != "")
                {
                    if (enable)
                    {
                        enabledKeywords += keywords;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            try
            {
                // set Keyword05
                enable = (bool)checkKeyword05.IsChecked;
                keywords = tbKeyword05.Text.Trim();
                string[] arrKeywords = keywords.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                keywords = "";
                foreach (string k in arrKeywords)
                {
                    keywords += k.Trim() + " ";
                }
                ini.SetBoolean("PaperViewHighlight", "KeywordEnable05", enable);
                ini.SetString("PaperViewHighlight", "Keywords05", keywords);
                if (keywords != "")
                {
                    if (enable)
                    {
                        enabledKeywords += keywords;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            try
            {
                // set Keyword06
                enable = (bool)checkKeyword06.IsChecked;
                keywords = tbKeyword06.Text.Trim();
                string[] arrKeywords = keywords.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                keywords = "";
                foreach (string k in arrKeywords)
                {
                    keywords += k.Trim() + " ";
                }
                ini.SetBoolean("PaperViewHighlight", "KeywordEnable06", enable);
                ini.SetString("PaperViewHighlight", "Keywords06", keywords);
                if (keywords != "")
                {
                    if (enable)
                    {
                        enabledKeywords += keywords;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            try
            {
                // set Keyword07
                enable = (bool)checkKeyword07.IsChecked;
                keywords = tbKeyword07.Text.Trim();
                string[] arrKeywords = keywords.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                keywords = "";
                foreach (string k in arrKeywords)
                {
                    keywords += k.Trim() + " ";
                }
                ini.SetBoolean("PaperViewHighlight", "KeywordEnable07", enable);
                ini.SetString("PaperViewHighlight", "Keywords07", keywords);
                if (keywords != "")
                {
                    if (enable)
                    {
                        enabledKeywords += keywords;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            try
            {
                // set Keyword08   
                enable = (bool)checkKeyword08.IsChecked;
                keywords = tbKeyword08.Text.Trim();
                string[] arrKeywords = keywords.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                keywords = "";
                foreach (string k in arrKeywords)
                {
                    keywords += k.Trim() + " ";
                }
                ini.SetBoolean("PaperViewHighlight", "KeywordEnable08", enable);
                ini.SetString("PaperViewHighlight", "Keywords08", keywords);
                if (keywords != "")
                {
                    if (enable)
                    {
                        enabledKeywords += keywords;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            try
            {
                // set Keyword09   
                enable = (bool)checkKeyword09.IsChecked;
                keywords = tbKeyword09.Text.Trim();
                string[] arrKeywords = keywords.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                keywords = "";
                foreach (string k in arrKeywords)
                {
                    keywords += k.Trim() + " ";
                }
                ini.SetBoolean("PaperViewHighlight", "KeywordEnable09", enable);
                ini.SetString("PaperViewHighlight", "Keywords09", keywords);
                if (keywords != "")
                {
                    if (enable)
                    {
                        enabledKeywords += keywords;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            try
            {
                // set Keyword10 
                enable = (bool)checkKeyword10.IsChecked;
                keywords = tbKeyword10.Text.Trim();
                string[] arrKeywords = keywords.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                keywords = "";
                foreach (string k in arrKeywords)
                {
                    keywords += k.Trim() + " ";
                }
                ini.SetBoolean("PaperViewHighlight", "KeywordEnable10", enable);
                ini.SetString("PaperViewHighlight", "Keywords10", keywords);
                if (keywords != "")
                {
                    if (enable)
                    {
                        enabledKeywords += keywords;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            // Replaces the shared keyword string with only the enabled slots' keywords, in slot
            // order; if no slot qualifies it becomes empty.
            window.setting.PaperViewHighlightKeyword = enabledKeywords;
        }

        /// <summary>
        /// Applies the auto search sync option to window.setting immediately, not on Save.
        /// </summary>
        private void cbAutoSearchSyncEnable_Click(object sender, RoutedEventArgs e)
        {
            window.setting.PaperViewHighlightKeywordAutoSearchSyncEnable = (bool)cbAutoSearchSyncEnable.IsChecked;
            // Turning sync on locks the keyword panel and turning it off unlocks it, matching the
            // state set in GetKeywordsSetting.
            this.panelSetKey.IsEnabled = !window.setting.PaperViewHighlightKeywordAutoSearchSyncEnable;
        }

        private void cbMarkFillEnable_Click(object sender, RoutedEventArgs e)
        {
            // Like the sync option, the mark fill option takes effect in window.setting at once
            // and is not written to the INI by this window.
            window.setting.PaperViewHighlightKeywordMarkFillEnable = (bool)cbMarkFillEnable.IsChecked;
        }
    }
}
