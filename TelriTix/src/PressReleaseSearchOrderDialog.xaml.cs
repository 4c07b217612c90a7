/*
 * Edits up to three sort levels for the press release search results, each made of a field
 * (target) and a direction (order). The shared PressReleaseSearch keeps each level as an index
 * into PressReleaseSearchResultSort.lt_SearchResultName or lt_SearchResultSort, with -1 meaning
 * the level is unused. On load those indices become combo box selections, and on confirm the
 * selections become indices again before the search page is reloaded and the dialog closes.
 * Selection and enable handlers keep each level's direction in step with its field.
 */
using DevExpress.Spreadsheet;
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TelriTix
{
    public partial class PressReleaseSearchOrderDialog : Window
    {
        private MainWindow window;
        /// <summary>
        /// Search object whose six sort indices are read on load and overwritten on confirm.
        /// </summary>
        private PressReleaseSearch prs_main;

        public PressReleaseSearchOrderDialog(MainWindow _window, PressReleaseSearch _prs)
        {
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
            prs_main = _prs;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // First-level combos are set by the stored index directly, so their items must be in
            // the same order as the master lists; the second and third levels look up the stored
            // entry's position in their own ItemsSource, so those combos can list a different set
            // or order.
            cb_target_1st.SelectedIndex = prs_main.SearchResultNameIndex1;
            if (!prs_main.SearchResultNameIndex2.Equals(-1))
            {
                cb_target_2nd.SelectedIndex = cb_target_2nd.ItemsSource.Cast<KeyValuePair<PressReleaseSearchSortField, string>>().ToList().IndexOf(PressReleaseSearchResultSort.lt_SearchResultName[prs_main.SearchResultNameIndex2]);
            }
            // The third level is restored only while its combo is enabled; a disabled third combo
            // is left without a selection.
            if (!prs_main.SearchResultNameIndex3.Equals(-1) && cb_target_3rd.IsEnabled)
            {
                cb_target_3rd.SelectedIndex = cb_target_3rd.ItemsSource.Cast<KeyValuePair<PressReleaseSearchSortField, string>>().ToList().IndexOf(PressReleaseSearchResultSort.lt_SearchResultName[prs_main.SearchResultNameIndex3]);
            }

            cb_order_1st.SelectedIndex = prs_main.SearchResultSortIndex1;
            if (!prs_main.SearchResultSortIndex2.Equals(-1))
            {
                cb_order_2nd.SelectedIndex = cb_order_2nd.ItemsSource.Cast<KeyValuePair<PressReleaseSearchSortDirection, string>>().ToList().IndexOf(PressReleaseSearchResultSort.lt_SearchResultSort[prs_main.SearchResultSortIndex2]);
            }
            if (!prs_main.SearchResultSortIndex3.Equals(-1) && cb_order_3rd.IsEnabled)
            {
                cb_order_3rd.SelectedIndex = cb_order_3rd.ItemsSource.Cast<KeyValuePair<PressReleaseSearchSortDirection, string>>().ToList().IndexOf(PressReleaseSearchResultSort.lt_SearchResultSort[prs_main.SearchResultSortIndex3]);
            }
        }

        private void bt_cancel_Click(object sender, RoutedEventArgs e)
        {
            // Logs a fixed action code and closes without changing the search.
            Log4NetUtil.ActionLogWriteToFile("S-010-B-0008");
            Close();
        }

        private void bt_confirm_Click(object sender, RoutedEventArgs e)
        {
            // Reverses Window_Loaded: each selected pair is looked up in the master list to get
            // the stored index, and an empty second or third selection is saved as -1. The search
            // is then reloaded with the new order.
            prs_main.SearchResultNameIndex1 = PressReleaseSearchResultSort.lt_SearchResultName.IndexOf((KeyValuePair<PressReleaseSearchSortField, string>)cb_target_1st.SelectedItem);
            prs_main.SearchResultNameIndex2 = (cb_target_2nd.SelectedItem == null) ? -1 : PressReleaseSearchResultSort.lt_SearchResultName.IndexOf((KeyValuePair<PressReleaseSearchSortField, string>)cb_target_2nd.SelectedItem);
            prs_main.SearchResultNameIndex3 = (cb_target_3rd.SelectedItem == null) ? -1: PressReleaseSearchResultSort.lt_SearchResultName.IndexOf((KeyValuePair<PressReleaseSearchSortField, string>)cb_target_3rd.SelectedItem);
            prs_main.SearchResultSortIndex1 = PressReleaseSearchResultSort.lt_SearchResultSort.IndexOf((KeyValuePair<PressReleaseSearchSortDirection, string>)cb_order_1st.SelectedItem);
            prs_main.SearchResultSortIndex2 = (cb_order_2nd.SelectedItem == null) ? -1 : PressReleaseSearchResultSort.lt_SearchResultSort.IndexOf((KeyValuePair<PressReleaseSearchSortDirection, string>)cb_order_2nd.SelectedItem);
            prs_main.SearchResultSortIndex3 = (cb_order_3rd.SelectedItem == null) ? -1: PressReleaseSearchResultSort.lt_SearchResultSort.IndexOf((KeyValuePair<PressReleaseSearchSortDirection, string>)cb_order_3rd.SelectedItem);
            prs_main.GetPressReleaseSearchPage(true);
            Close();
        }

        /// <summary>
        /// Disabling the third field combo clears its selection, so confirm stores -1 for that
        /// level.
        /// </summary>
        private void cb_target_3rd_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue.Equals(false))
            {
                cb_target_3rd.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Same for the third direction combo: once disabled it holds no selection and is saved as
        /// -1.
        /// </summary>
        private void cb_order_3rd_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue.Equals(false))
            {
                cb_order_3rd.SelectedIndex = -1;
            }
        }

        private void cb_target_2nd_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Choosing no field or the default entry def_SearchResultName clears the second
            // direction; choosing another field while no direction is set selects the direction
            // combo's item at index 1.
            if (cb_target_2nd.SelectedItem == null || cb_target_2nd.SelectedItem.Equals(PressReleaseSearchResultSort.def_SearchResultName))
            {
                cb_order_2nd.SelectedIndex = -1;
                return;
            }
            if (cb_order_2nd.SelectedIndex.Equals(-1))
            {
                cb_order_2nd.SelectedIndex = 1;
            }
        }

        private void cb_target_3rd_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // While the third field combo is disabled its direction is left alone; otherwise it
            // follows the same rule as the second level.
            if (!cb_target_3rd.IsEnabled)
            {
                return;
            }
            if (cb_target_3rd.SelectedItem == null || cb_target_3rd.SelectedItem.Equals(PressReleaseSearchResultSort.def_SearchResultName))
            {
                cb_order_3rd.SelectedIndex = -1;
                return;
            }
            if (cb_order_3rd.SelectedIndex.Equals(-1))
            {
                cb_order_3rd.SelectedIndex = 1;
            }
        }

        private void cb_target_1st_DropDownOpened(object sender, EventArgs e)
        {
        }

        private void cb_order_1st_DropDownOpened(object sender, EventArgs e)
        {
        }

        private void cb_target_2nd_DropDownOpened(object sender, EventArgs e)
        {
        }

        private void cb_order_2nd_DropDownOpened(object sender, EventArgs e)
        {
        }

        private void cb_target_3rd_DropDownOpened(object sender, EventArgs e)
        {
        }

        private void cb_order_3rd_DropDownOpened(object sender, EventArgs e)
        {
        }
    }
}
