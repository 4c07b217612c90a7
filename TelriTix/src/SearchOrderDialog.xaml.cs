/*
 * A modal dialog that picks up to three sort keys, each a field and a direction, for a
 * SearchGroup's results and then reruns the search. On load it turns the group's stored indexes
 * into combo selections. On confirm it turns the selections back into indexes into
 * SearchResultSort.lt_SearchResultName and lt_SearchResultSort, with -1 for an empty slot. Outside
 * press-release mode the same indexes are also written to the main window's setting. The selection
 * and enabled-state handlers keep each direction combo in step with its field combo, so a cleared
 * field never leaves a direction behind.
 */
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TelriTix
{
    public partial class SearchOrderDialog : Window
    {
        MainWindow window;
        SearchGroup sg_main;
        /// <summary>
        /// When this is true, confirm changes only the group's sort and leaves window.setting
        /// untouched.
        /// </summary>
        bool PressReleaseMode;

        public SearchOrderDialog(MainWindow _window, SearchGroup _sg, bool _mode)
        {
            try
            {
                Theme theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", (Uri)null, (Uri)null);
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            InitializeComponent();
            window = _window;
            sg_main = _sg;
            PressReleaseMode = _mode;

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The first index is used directly as a SelectedIndex. This relies on cb_target_1st
            // listing its items in the same order as lt_SearchResultName, the list that confirm
            // looks them up in.
            cb_target_1st.SelectedIndex = sg_main.SearchResultNameIndex1;
            if (sg_main.SearchResultNameIndex2 != -1)
            {
                // The stored index points into the full lt_SearchResultName, not into this combo's
                // list. So the pair is fetched first and then looked up in the combo's own items:
                // stored index 3 gives lt_SearchResultName[3], which may sit at position 2 here.
                // If the pair is missing, IndexOf gives -1 and the combo is left empty. Setting
                // this also runs cb_target_2nd_SelectionChanged, which may give cb_order_2nd a
                // default direction.
                cb_target_2nd.SelectedIndex = cb_target_2nd.ItemsSource.Cast<KeyValuePair<SearchSortField, string>>().ToList().IndexOf(SearchResultSort.lt_SearchResultName[sg_main.SearchResultNameIndex2]);
            }

            if (sg_main.SearchResultNameIndex3 != -1)
            {
                // The third key is restored only while its combo is enabled. A disabled third
                // combo stays empty and is saved as -1.
                if (cb_target_3rd.IsEnabled)
                    cb_target_3rd.SelectedIndex = cb_target_3rd.ItemsSource.Cast<KeyValuePair<SearchSortField, string>>().ToList().IndexOf(SearchResultSort.lt_SearchResultName[sg_main.SearchResultNameIndex3]);
            }

            cb_order_1st.SelectedIndex = sg_main.SearchResultSortIndex1;
            if (sg_main.SearchResultSortIndex2 != -1)
            {
                // This runs after the field is set, so the stored direction replaces any default
                // that cb_target_2nd_SelectionChanged chose.
                cb_order_2nd.SelectedIndex = cb_order_2nd.ItemsSource.Cast<KeyValuePair<SearchSortDirection, string>>().ToList().IndexOf(SearchResultSort.lt_SearchResultSort[sg_main.SearchResultSortIndex2]);
            }
            if (sg_main.SearchResultSortIndex3 != -1)
            {
                if (cb_order_3rd.IsEnabled)
                    cb_order_3rd.SelectedIndex = cb_order_3rd.ItemsSource.Cast<KeyValuePair<SearchSortDirection, string>>().ToList().IndexOf(SearchResultSort.lt_SearchResultSort[sg_main.SearchResultSortIndex3]);
            }
        }

        private void bt_cancel_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-010-B-0008");
            this.Close();
        }

        private void bt_confirm_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-010-B-0007");
            if(PressReleaseMode == false)
            {
                // The chained assignment stores the same index both in the group and in
                // window.setting.
                sg_main.SearchResultNameIndex1 = window.setting.SearchResultNameIndex1 = SearchResultSort.lt_SearchResultName.IndexOf((KeyValuePair<SearchSortField, string>)cb_target_1st.SelectedItem);
                sg_main.SearchResultNameIndex2 = window.setting.SearchResultNameIndex2 = cb_target_2nd.SelectedItem == null ? -1 : SearchResultSort.lt_SearchResultName.IndexOf((KeyValuePair<SearchSortField, string>)cb_target_2nd.SelectedItem);
                sg_main.SearchResultNameIndex3 = window.setting.SearchResultNameIndex3 = cb_target_3rd.SelectedItem == null ? -1 : SearchResultSort.lt_SearchResultName.IndexOf((KeyValuePair<SearchSortField, string>)cb_target_3rd.SelectedItem);

                sg_main.SearchResultSortIndex1 = window.setting.SearchResultSortIndex1 = SearchResultSort.lt_SearchResultSort.IndexOf((KeyValuePair<SearchSortDirection, string>)cb_order_1st.SelectedItem);
                sg_main.SearchResultSortIndex2 = window.setting.SearchResultSortIndex2 = cb_order_2nd.SelectedItem == null ? -1 : SearchResultSort.lt_SearchResultSort.IndexOf((KeyValuePair<SearchSortDirection, string>)cb_order_2nd.SelectedItem);
                sg_main.SearchResultSortIndex3 = window.setting.SearchResultSortIndex3 = cb_order_3rd.SelectedItem == null ? -1 : SearchResultSort.lt_SearchResultSort.IndexOf((KeyValuePair<SearchSortDirection, string>)cb_order_3rd.SelectedItem);              
            }
            else
            {
                sg_main.SearchResultNameIndex1 = SearchResultSort.lt_SearchResultName.IndexOf((KeyValuePair<SearchSortField, string>)cb_target_1st.SelectedItem);
                sg_main.SearchResultNameIndex2 = cb_target_2nd.SelectedItem == null ? -1 : SearchResultSort.lt_SearchResultName.IndexOf((KeyValuePair<SearchSortField, string>)cb_target_2nd.SelectedItem);
                sg_main.SearchResultNameIndex3 = cb_target_3rd.SelectedItem == null ? -1 : SearchResultSort.lt_SearchResultName.IndexOf((KeyValuePair<SearchSortField, string>)cb_target_3rd.SelectedItem);

                sg_main.SearchResultSortIndex1 = SearchResultSort.lt_SearchResultSort.IndexOf((KeyValuePair<SearchSortDirection, string>)cb_order_1st.SelectedItem);
                sg_main.SearchResultSortIndex2 = cb_order_2nd.SelectedItem == null ? -1 : SearchResultSort.lt_SearchResultSort.IndexOf((KeyValuePair<SearchSortDirection, string>)cb_order_2nd.SelectedItem);
                sg_main.SearchResultSortIndex3 = cb_order_3rd.SelectedItem == null ? -1 : SearchResultSort.lt_SearchResultSort.IndexOf((KeyValuePair<SearchSortDirection, string>)cb_order_3rd.SelectedItem);
               
            }
            
            // The search is started without being awaited, so the dialog closes while the search
            // runs.
            sg_main.SearchThreadStart();

            this.Close();
        }

        private void cb_target_3rd_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Disabling the third field combo clears it, so confirm saves -1 for it. Its
            // SelectionChanged handler returns early while the combo is disabled, which is why the
            // third direction is cleared by its own IsEnabledChanged handler.
            if (e.NewValue.Equals(false))
            {
                cb_target_3rd.SelectedIndex = -1;
                
            }
        }

        private void cb_order_3rd_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue.Equals(false))
            {
                cb_order_3rd.SelectedIndex = -1;
            }
        }

        private void cb_target_2nd_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null selection or the def_SearchResultName entry counts as no second key, so its
            // direction is cleared too. Otherwise an empty direction is filled with index 1, and a
            // direction already chosen is kept.
            if (cb_target_2nd.SelectedItem == null || cb_target_2nd.SelectedItem.Equals(SearchResultSort.def_SearchResultName))
            {
                cb_order_2nd.SelectedIndex = -1;
                return;
            }
            if (cb_order_2nd.SelectedIndex.Equals(-1))
                cb_order_2nd.SelectedIndex = 1;
        }

        private void cb_target_3rd_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!cb_target_3rd.IsEnabled)
                return;

            if (cb_target_3rd.SelectedItem == null || cb_target_3rd.SelectedItem.Equals(SearchResultSort.def_SearchResultName))
            {
                cb_order_3rd.SelectedIndex = -1;
                return;
            }
            if (cb_order_3rd.SelectedIndex.Equals(-1))
                cb_order_3rd.SelectedIndex = 1;
        }
        


        /// <summary>
        /// The DropDownOpened handlers only write action log entries.
        /// </summary>
        private void cb_target_1st_DropDownOpened(object sender, EventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-010-M-0001");
        }

        private void cb_order_1st_DropDownOpened(object sender, EventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-010-M-0002"); 
        }

        private void cb_target_2nd_DropDownOpened(object sender, EventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-010-M-0003");
        }

        private void cb_order_2nd_DropDownOpened(object sender, EventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-010-M-0004");
        }

        private void cb_target_3rd_DropDownOpened(object sender, EventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-010-M-0005");
        }

        private void cb_order_3rd_DropDownOpened(object sender, EventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-010-M-0006");
        }
    }
}
