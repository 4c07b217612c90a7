/*
 * Lets the user pick the date range for the press release search: today, a three-day or seven-day
 * span ending today, or a custom begin and end pair. On load it parses the search's current begin
 * and end strings into the two date editors and checks the radio that matches them. The radio
 * click handlers keep just one option checked, and only the custom option enables the editors.
 * Confirm writes the chosen range back to the shared PressReleaseSearch as "yyyy-MM-dd" strings,
 * relabels the main window's date button, reruns the search page and closes.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// PressReleaseDateSetDialog.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PressReleaseDateSetDialog : Window
    {
        /// <summary>
        /// Which preset the loaded range matches: -1 while unknown, then 0 for today, 1 for three
        /// days, 2 for seven days and 3 for custom; set in Window_Loaded and used there to pick the
        /// radio to check.
        /// </summary>
        private int dateMode = -1;
        /// <summary>
        /// The main window, whose date button label is rewritten on confirm, and the search object,
        /// whose BeginDate and EndDate are read on load and overwritten on confirm.
        /// </summary>
        private MainWindow window;
        private PressReleaseSearch prs;

        public PressReleaseDateSetDialog(MainWindow _window, PressReleaseSearch _prs)
        {
            // Applies the custom DevExpress theme to this window; if it cannot be created or set,
            // the message is traced and construction continues without it.
            try
            {
                Theme theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1",
                                        "Standard Themes", null, null);
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, theme);
            }
            catch (Exception theme)
            {
                Trace.WriteLine(theme.Message);
            }

            InitializeComponent();
            window = _window;
            prs = _prs;
        }

        /// <summary>
        /// False until Window_Loaded finishes, so the editors' EditValueChanged handlers ignore the
        /// values assigned while loading.
        /// </summary>
        private bool init;

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Expects "yyyy-MM-dd" as written by bt_confirm_Click: characters 0-3 are the year,
            // 5-6 the month and 8-9 the day; any other layout makes Substring or int.Parse throw.
            DateTime begin = new DateTime(int.Parse(prs.BeginDate.Substring(0, 4)), int.Parse(prs.BeginDate.Substring(5, 2)), int.Parse(prs.BeginDate.Substring(8, 2)));
            deBegin.EditValue = begin;
            DateTime end = new DateTime(int.Parse(prs.EndDate.Substring(0, 4)), int.Parse(prs.EndDate.Substring(5, 2)), int.Parse(prs.EndDate.Substring(8, 2)));
            deEnd.EditValue = end;
            // Each span is one day shorter than its name because both ends are inclusive: today
            // minus 2 days covers 3 calendar days, and today minus 6 covers 7.
            TimeSpan threeDays = new TimeSpan(2, 0, 0, 0);
            TimeSpan sevenDays = new TimeSpan(6, 0, 0, 0);

            // A preset is recognized only when the range ends today and begins exactly 0, 2 or 6
            // days earlier; any other stored range, including a preset saved on an earlier day,
            // falls through to custom.
            if (DateTime.Today == end)
            {
                if (DateTime.Today == begin)
                {
                    dateMode = 0;
                }
                else
                {
                    if (DateTime.Today - threeDays == begin)
                    {
                        dateMode = 1;
                    }
                    else
                    {
                        if (DateTime.Today - sevenDays == begin)
                        {
                            dateMode = 2;
                        }
                    }
                }
            }

            if (dateMode == -1)
            {
                dateMode = 3;
            }

            // Checking radio_user raises its Checked handler, which enables the date editors; the
            // other presets leave the editors' enabled state unchanged.
            if (dateMode == 0)
            {
                radio_today.IsChecked = true;
            }
            if (dateMode == 1)
            {
                radio_threeday.IsChecked = true;
            }
            if (dateMode == 2)
            {
                radio_sevenday.IsChecked = true;
            }
            if (dateMode == 3)
            {
                radio_user.IsChecked = true;
            }

            init = true;
        }

        /// <summary>
        /// Unchecks the other three radios so only one option stays checked; each option's Click
        /// handler does the same for its siblings.
        /// </summary>
        private void radio_today_Click(object sender, RoutedEventArgs e)
        {
            radio_threeday.IsChecked = false;
            radio_sevenday.IsChecked = false;
            radio_user.IsChecked = false;
        }

        private void radio_today_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Keeps begin no later than end by moving the end date up to the begin date, so setting
        /// begin past end leaves both editors on the new begin date. Skips while loading or while
        /// either editor is empty.
        /// </summary>
        private void deBegin_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (!init) return;

            if (deBegin.EditValue == null || deEnd.EditValue == null)
            {
                return;
            }

            if ((DateTime)deBegin.EditValue > (DateTime)deEnd.EditValue)
            {
                deEnd.EditValue = (DateTime)deBegin.EditValue;
            }
        }

        /// <summary>
        /// Applies the same rule as deBegin_EditValueChanged: when end is set before begin, end is
        /// put back to the begin date and begin stays as it is.
        /// </summary>
        private void deEnd_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (!init) return;

            if (deBegin.EditValue == null || deEnd.EditValue == null)
            {
                return;
            }

            if ((DateTime)deBegin.EditValue > (DateTime)deEnd.EditValue)
            {
                deEnd.EditValue = (DateTime)deBegin.EditValue;
            }
        }

        private void bt_confirm_Click(object sender, RoutedEventArgs e)
        {
            // Preset ranges are computed from today at confirm time, not from the dates shown in
            // the editors.
            DateTime current = DateTime.Today;
            TimeSpan threeDays = new TimeSpan(2, 0, 0, 0);
            TimeSpan sevenDays = new TimeSpan(6, 0, 0, 0);

            if ((bool)radio_today.IsChecked)
            {
                prs.BeginDate = current.ToString("yyyy-MM-dd");
                prs.EndDate = current.ToString("yyyy-MM-dd");
                window.btnPressReleaseSearchDateSet.Content = "당일 ▼";
            }
            else if ((bool)radio_threeday.IsChecked)
            {
                prs.BeginDate = (current - threeDays).ToString("yyyy-MM-dd");
                prs.EndDate = current.ToString("yyyy-MM-dd");
                window.btnPressReleaseSearchDateSet.Content = "3일 ▼";
            }
            else if ((bool)radio_sevenday.IsChecked)
            {
                prs.BeginDate = (current - sevenDays).ToString("yyyy-MM-dd");
                prs.EndDate = current.ToString("yyyy-MM-dd");
                window.btnPressReleaseSearchDateSet.Content = "7일 ▼";
            }
            else if ((bool)radio_user.IsChecked)
            {
                // With an empty editor the custom branch returns before the search runs, so the
                // dialog stays open.
                if (deBegin.EditValue == null || deEnd.EditValue == null)
                {
                    return;
                }

                // If begin is still after end here, begin is pulled back to end so the saved range
                // is never reversed.
                if ((DateTime)deBegin.EditValue > (DateTime)deEnd.EditValue)
                {
                    deBegin.EditValue = (DateTime)deEnd.EditValue;
                }
                prs.BeginDate = ((DateTime)deBegin.EditValue).ToString("yyyy-MM-dd");
                prs.EndDate = ((DateTime)deEnd.EditValue).ToString("yyyy-MM-dd");
                // The custom label uses dots, as in "yyyy.MM.dd~yyyy.MM.dd ▼", unlike the dashed
                // strings stored on the search.
                window.btnPressReleaseSearchDateSet.Content = ((DateTime)deBegin.EditValue).ToString("yyyy.MM.dd") + "~" + ((DateTime)deEnd.EditValue).ToString("yyyy.MM.dd") + " ▼";
            }
            // Runs after every branch, including when no radio is checked, in which case the
            // stored dates are left as they were.
            prs.GetPressReleaseSearchPage(true);
            Close();
        }

        private void bt_cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void radio_threeday_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void radio_sevenday_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void radio_threeday_Click(object sender, RoutedEventArgs e)
        {
            radio_today.IsChecked = false;
            radio_sevenday.IsChecked = false;
            radio_user.IsChecked = false;
        }

        private void radio_sevenday_Click(object sender, RoutedEventArgs e)
        {
            radio_today.IsChecked = false;
            radio_threeday.IsChecked = false;
            radio_user.IsChecked = false;
        }

        private void radio_user_Click(object sender, RoutedEventArgs e)
        {
            radio_today.IsChecked = false;
            radio_threeday.IsChecked = false;
            radio_sevenday.IsChecked = false;
        }

        /// <summary>
        /// Only the custom option makes the date editors editable; radio_user_Unchecked disables
        /// them again.
        /// </summary>
        private void radio_user_Checked(object sender, RoutedEventArgs e)
        {
            deBegin.IsEnabled = true;
            deEnd.IsEnabled = true;
        }

        private void radio_user_Unchecked(object sender, RoutedEventArgs e)
        {
            deBegin.IsEnabled = false;
            deEnd.IsEnabled = false;
        }
    }
}
