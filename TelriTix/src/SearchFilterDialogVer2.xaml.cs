/*
 * Shows a modal filter dialog for one search group, loads that group's stored filter into
 * checkboxes, combo boxes, radio buttons and a category list, and writes the edited values back
 * when the user confirms. The constructor snapshots the category check states, then calls refresh,
 * which copies every filter value from sg_main.searchfilter into the controls and applies the
 * visibility rules taken from the owning window's settings. Confirm pushes the control states back
 * through the sg_main SetFilter_ methods, rebuilds the secondary category list and may start a
 * search. Cancel restores the snapshot, and reset delegates to ResetFilter. The remaining handlers
 * log action codes and keep the ad include and exclude checkboxes from being checked together.
 */
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriTix
{
    /// <summary>
    /// SearchFilterDialogVer2.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SearchFilterDialogVer2 : Window
    {
        /// <summary>
        /// Search group whose searchfilter is read by refresh and whose SetFilter_ methods,
        /// category list and search start are used by the button handlers.
        /// </summary>
        private SearchGroup sg_main;
        /// <summary>
        /// Owning window; its setting flags decide which ad and video controls are shown, and its
        /// MediaData flag decides whether the air news media filter is built.
        /// </summary>
        public MainWindow window { get; }
        /// <summary>
        /// Page type of the chosen entry of colSearchGroupType; refresh uses it to enable the paper
        /// and air news media combo boxes.
        /// </summary>
        public SearchGroupPageType SearchType { get; set; }
        private Media mediaData;
        /// <summary>
        /// Snapshot of the category check states taken before the dialog edits anything; cancel
        /// reads it back by index.
        /// </summary>
        private List<PaperCategory> lt_previous = new List<PaperCategory>();
        public SearchFilterDialogVer2(MainWindow _window, SearchGroup _sg, Media _mediaData, int _idx)
        {
            // A theme failure is only traced, so the dialog still opens with the default look.
            try
            {
                DevExpress.Xpf.Core.Theme ma = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1");
                ma.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.Theme.RegisterTheme(ma);
                ThemeManager.SetTheme(this, ma);
            }
            catch (Exception fe)
            {
                System.Diagnostics.Trace.WriteLine(fe.Message);
            }
            this.InitializeComponent();

            // Binds the XAML to the dialog itself, so the public properties such as SearchType and
            // window are available to bindings.
            this.DataContext = this;

            sg_main = _sg;
            mediaData = _mediaData;
            window = _window;
            // _idx must be a valid index into colSearchGroupType, or the indexer throws before
            // refresh runs.
            SearchType = sg_main.colSearchGroupType[_idx].Type;

            // Each category is rebuilt as a new PaperCategory and its subcategory list is copied
            // with ToList, so the snapshot keeps the IsChecked values as they were before the user
            // changes anything.
            lt_previous = sg_main.ListCategory.Select(x => new PaperCategory()
            {
                CategoryName = x.CategoryName,
                IsChecked = x.IsChecked,
                ListSubCategory = x.ListSubCategory.ToList(),
            }).ToList();
            // Runs after the snapshot so the controls start from the stored filter.
            this.refresh();
        }

        /// <summary>
        /// Copies the stored filter into every control; each combo box list is built as a
        /// placeholder entry at index 0 followed by the group's known media codes sorted by display
        /// name.
        /// </summary>
        private void refresh()
        {
            this.ckb_article_except_keyword1.IsChecked = this.sg_main.searchfilter.removeNoKwTitle;
            this.ckb_article_except_keyword2.IsChecked = this.sg_main.searchfilter.removeNoKwLead;
            this.ckb_article_except_keyword3.IsChecked = this.sg_main.searchfilter.removeNoKwReporter;
            this.ckb_article_except_keyword4.IsChecked = this.sg_main.searchfilter.removeNoKwContent;
            this.ckb_article_except_advertisement1.IsChecked = this.sg_main.searchfilter.removePageAd;
            this.ckb_article_except_advertisement2.IsChecked = this.sg_main.searchfilter.removePartAd;

            // When the ad filter setting is off, the include-ad boxes are forced unchecked and
            // hidden, and confirm then leaves the stored include-ad values untouched.
            if (this.window.setting.EnableSearchAdArticleFilter == false)
            {
                this.ckb_article_include_advertisement1.IsChecked = false;
                this.ckb_article_include_advertisement2.IsChecked = false;
                this.rectAdFilter.Visibility = Visibility.Hidden;
                this.panelAdFilter.Visibility = Visibility.Hidden;
            }
            else
            {
                this.ckb_article_include_advertisement1.IsChecked = this.sg_main.searchfilter.includePageAd;
                this.ckb_article_include_advertisement2.IsChecked = this.sg_main.searchfilter.includePartAd;
                this.rectAdFilter.Visibility = Visibility.Visible;
                this.panelAdFilter.Visibility = Visibility.Visible;
            }

            this.ckb_article_except1.IsChecked = this.sg_main.searchfilter.removePapered;
            this.ckb_article_include1.IsChecked = this.sg_main.searchfilter.removeNoPhoto;
            // With the video filter setting off, both boxes are hidden and unchecked, so confirm
            // writes false for removeNoVideo and removeNoGif.
            if (this.window.setting.IsSearchVideoFilterEnable == false)
            {
                this.ckb_article_include2.Visibility = Visibility.Hidden;
                this.ckb_article_include2.IsChecked = false;
                this.ckb_article_include3.Visibility = Visibility.Hidden;
                this.ckb_article_include3.IsChecked = false;
            }
            else
            {
                this.ckb_article_include2.Visibility = Visibility.Visible;
                this.ckb_article_include2.IsChecked = this.sg_main.searchfilter.removeNoVideo;
                this.ckb_article_include3.Visibility = Visibility.Visible;
                this.ckb_article_include3.IsChecked = this.sg_main.searchfilter.removeNoGif;
            }

            // Keys and labels are the same placeholder string; confirm treats index 0 as no media
            // chosen and stores an empty string.
            Dictionary<object, string> dicMediaCode1 = new Dictionary<object, string>();
            dicMediaCode1.Add("선택안함", "선택안함");
            Dictionary<object, string> dicMediaCode2 = new Dictionary<object, string>();
            // Media codes are joined by underscores, and empty pieces are dropped, so "A__B_"
            // yields [A, B] and an empty string yields no codes.
            var paperCodes = this.sg_main.strMediaSearchData.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (paperCodes.Count > 0)
            {
                // Codes missing from dicCodeMediaName become default pairs (null key and value)
                // and are filtered out, so unknown codes never reach the list. ToDictionary needs
                // each code only once, and a repeated code raises ArgumentException.
                dicMediaCode2 = (from x in paperCodes
                                 select this.sg_main.window.MediaData.dicCodeMediaName.ContainsKey(x) == true
                                     ? new KeyValuePair<object, string>(x, this.sg_main.window.MediaData.dicCodeMediaName[x])
                                     : default(KeyValuePair<object, string>)
                                 ).Where(x => !x.Equals(default(KeyValuePair<object, string>))).Select(x => new { x.Key, x.Value }).ToDictionary(x => x.Key, x => x.Value);
            }
            // Rebuilds the dictionary in display-name order; for codes A named "Zeta" and B named
            // "Alpha" the entries become B, A.
            dicMediaCode2 = (from x in dicMediaCode2
                             orderby x.Value
                             select x).Select(x => new { x.Key, x.Value }).ToDictionary(x => x.Key, x => x.Value);
            // Puts the placeholder first, giving placeholder, B, A in the example above.
            dicMediaCode1 = dicMediaCode1.Concat(dicMediaCode2).Select(x => new { x.Key, x.Value }).ToDictionary(x => x.Key, x => x.Value);

            this.cb_select_content.ItemsSource = dicMediaCode1;
            if (this.sg_main.searchfilter.papermedia != "")
            {
                // Selection works because KeyValuePair compares by value, so a new pair with the
                // same key and name matches the item in the list. The stored code must be one of
                // the listed codes, because the indexer is used directly.
                this.cb_select_content.SelectedItem = new KeyValuePair<object, string>(this.sg_main.searchfilter.papermedia, dicMediaCode1[this.sg_main.searchfilter.papermedia]);
            }
            else
            {
                this.cb_select_content.SelectedIndex = 0;
            }

            // The paper media choice applies only to Paper and Union pages; when the combo box is
            // disabled, confirm keeps the stored papermedia.
            if (this.SearchType == SearchGroupPageType.Paper || this.SearchType == SearchGroupPageType.Union)
            {
                this.lb_select_content.IsEnabled = true;
                this.cb_select_content.IsEnabled = true;
            }
            else
            {
                this.lb_select_content.IsEnabled = false;
                this.cb_select_content.IsEnabled = false;
            }


            Dictionary<object, string> dicMediaCode1_2 = new Dictionary<object, string>();
            dicMediaCode1_2.Add("선택안함", "선택안함");
            Dictionary<object, string> dicMediaCode2_2 = new Dictionary<object, string>();
            // Same pipeline as the paper list, but the codes come from strMediaSearchDataOnline
            // and the names from dicOnlineCodeMediaName.
            var onlineCodes = this.sg_main.strMediaSearchDataOnline.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (onlineCodes.Count > 0)
            {
                dicMediaCode2_2 = (from x in onlineCodes
                                   select this.sg_main.window.MediaData.dicOnlineCodeMediaName.ContainsKey(x) == true
                                       ? new KeyValuePair<object, string>(x, this.sg_main.window.MediaData.dicOnlineCodeMediaName[x])
                                       : default(KeyValuePair<object, string>)
                                   ).Where(x => !x.Equals(default(KeyValuePair<object, string>))).Select(x => new { x.Key, x.Value }).ToDictionary(x => x.Key, x => x.Value);
            }
            dicMediaCode2_2 = (from x in dicMediaCode2_2
                               orderby x.Value
                               select x).Select(x => new { x.Key, x.Value }).ToDictionary(x => x.Key, x => x.Value);
            dicMediaCode1_2 = dicMediaCode1_2.Concat(dicMediaCode2_2).Select(x => new { x.Key, x.Value }).ToDictionary(x => x.Key, x => x.Value);

            // The online combo box's enabled state is not changed here, so it keeps whatever the
            // XAML sets.
            this.cb_select_content_online.ItemsSource = dicMediaCode1_2;
            if (this.sg_main.searchfilter.onlinemedia != "")
            {
                this.cb_select_content_online.SelectedItem = new KeyValuePair<object, string>(this.sg_main.searchfilter.onlinemedia, dicMediaCode1_2[this.sg_main.searchfilter.onlinemedia]);
            }
            else
            {
                this.cb_select_content_online.SelectedIndex = 0;
            }

            // Air news support is read from this.window.MediaData, while the code-to-name table is
            // read from sg_main.window.MediaData.
            if (this.window.MediaData.AirNewsEnable == true)
            {
                Dictionary<object, string> dicMediaCode1_2_airnews = new Dictionary<object, string>();
                dicMediaCode1_2_airnews.Add("선택안함", "선택안함");
                Dictionary<object, string> dicMediaCode2_2_airnews = new Dictionary<object, string>();
                var airNewsCodes = this.sg_main.strMediaSearchDataAirNews.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                if (airNewsCodes.Count > 0)
                {
                    dicMediaCode2_2_airnews = (from x in airNewsCodes
                                               select this.sg_main.window.MediaData.dicAirNewsCodeMediaName.ContainsKey(x) == true
                                                   ? new KeyValuePair<object, string>(x, this.sg_main.window.MediaData.dicAirNewsCodeMediaName[x])
                                                   : default(KeyValuePair<object, string>)
                                               ).Where(x => !x.Equals(default(KeyValuePair<object, string>))).Select(x => new { x.Key, x.Value }).ToDictionary(x => x.Key, x => x.Value);
                }
                dicMediaCode2_2_airnews = (from x in dicMediaCode2_2_airnews
                                           orderby x.Value
                                           select x).Select(x => new { x.Key, x.Value }).ToDictionary(x => x.Key, x => x.Value);
                dicMediaCode1_2_airnews = dicMediaCode1_2_airnews.Concat(dicMediaCode2_2_airnews).Select(x => new { x.Key, x.Value }).ToDictionary(x => x.Key, x => x.Value);

                this.cb_select_content_airnews.ItemsSource = dicMediaCode1_2_airnews;
                if (this.sg_main.searchfilter.airmedia != "")
                {
                    this.cb_select_content_airnews.SelectedItem = new KeyValuePair<object, string>(this.sg_main.searchfilter.airmedia, dicMediaCode1_2_airnews[this.sg_main.searchfilter.airmedia]);
                }
                else
                {
                    this.cb_select_content_airnews.SelectedIndex = 0;
                }


                // The air news media choice applies only to AirNews and Union pages.
                if (this.SearchType == SearchGroupPageType.AirNews || this.SearchType == SearchGroupPageType.Union)
                {
                    this.lb_select_content_airnews.IsEnabled = true;
                    this.cb_select_content_airnews.IsEnabled = true;
                }
                else
                {
                    this.lb_select_content_airnews.IsEnabled = false;
                    this.cb_select_content_airnews.IsEnabled = false;
                }
            }
            else
            {
                // With air news off, no item list is set and the combo box is disabled, so confirm
                // skips writing airmedia.
                this.rtAirNewsMediaFilter.Visibility = Visibility.Hidden;
                this.panelAirNewsMediaFilter.Visibility = Visibility.Hidden;
                this.lb_select_content_airnews.IsEnabled = false;
                this.cb_select_content_airnews.IsEnabled = false;
            }



            // Maps the stored character range to a radio button: (0,-1) selects all, (0,300) under
            // 300, (300,900) the middle band, and (900,-1) over 900.
            if(this.sg_main.searchfilter.minCharNum.Equals(0) && this.sg_main.searchfilter.maxCharNum.Equals(-1))
            {
                this.rb_count_all.IsChecked = true;
            }
            else if(this.sg_main.searchfilter.minCharNum.Equals(0) && this.sg_main.searchfilter.maxCharNum.Equals(300))
            {
                this.rb_count_300less.IsChecked = true;
            }
            else if (this.sg_main.searchfilter.minCharNum.Equals(300) && this.sg_main.searchfilter.maxCharNum.Equals(900))
            {
                this.rb_count_300_900.IsChecked = true;
            }
            else if (this.sg_main.searchfilter.minCharNum.Equals(900) && this.sg_main.searchfilter.maxCharNum.Equals(-1))
            {
                this.rb_count_900over.IsChecked = true;
            }
            else if (this.sg_main.searchfilter.minCharNum.Equals(0) == false && this.sg_main.searchfilter.maxCharNum.Equals(0) == false)
            {
                this.rb_count_direct.IsChecked = true;
                this.tb_count_min.Text = this.sg_main.searchfilter.minCharNum.ToString();
                this.tb_count_max.Text = this.sg_main.searchfilter.maxCharNum.ToString();
            }

            
            // The category items control shows the live ListCategory objects, not the snapshot.
            this.ic_category.ItemsSource = this.sg_main.ListCategory;
        }

        /// <summary>
        /// Writes every control back into the group, then closes with a true result. Disabled combo
        /// boxes and a hidden ad-include section leave their stored values unchanged.
        /// </summary>
        private void bt_confirm_Click(object sender, RoutedEventArgs e)
        {
            // Logs the action code for this button before applying anything.
            Log4NetUtil.ActionLogWriteToFile("S-009-B-0025");
            // The nullable IsChecked values are cast directly to bool, so each checkbox is
            // expected to hold true or false.
            this.sg_main.SetFilter_removeNoKwTitle((bool)this.ckb_article_except_keyword1.IsChecked);
            this.sg_main.SetFilter_removeNoKwLead((bool)this.ckb_article_except_keyword2.IsChecked);
            this.sg_main.SetFilter_removeNoKwReporter((bool)this.ckb_article_except_keyword3.IsChecked);
            this.sg_main.SetFilter_removeNoKwContent((bool)this.ckb_article_except_keyword4.IsChecked);
            this.sg_main.SetFilter_removePageAd((bool)this.ckb_article_except_advertisement1.IsChecked);
            this.sg_main.SetFilter_removePartAd((bool)this.ckb_article_except_advertisement2.IsChecked);
            if (this.window.setting.EnableSearchAdArticleFilter == true)
            {
                this.sg_main.SetFilter_includePageAd((bool)this.ckb_article_include_advertisement1.IsChecked);
                this.sg_main.SetFilter_includePartAd((bool)this.ckb_article_include_advertisement2.IsChecked);
            }
            this.sg_main.SetFilter_removePapered((bool)this.ckb_article_except1.IsChecked);
            this.sg_main.SetFilter_removeNoPhoto((bool)this.ckb_article_include1.IsChecked);
            this.sg_main.SetFilter_removeNoVideo((bool)this.ckb_article_include2.IsChecked);
            this.sg_main.SetFilter_removeNoGif((bool)this.ckb_article_include3.IsChecked);
            if (this.cb_select_content.IsEnabled == true)
            {
                // Index 0 is the placeholder, so any selection above it stores the chosen media
                // code and the placeholder stores an empty string.
                if (this.cb_select_content.SelectedIndex > 0)
                {
                    this.sg_main.SetFilter_papermedia(((KeyValuePair<object, string>)this.cb_select_content.SelectedItem).Key.ToString());
                }
                else
                {
                    this.sg_main.SetFilter_papermedia("");
                }
            }
            if (this.cb_select_content_online.IsEnabled == true)
            {
                if (this.cb_select_content_online.SelectedIndex > 0)
                {
                    this.sg_main.SetFilter_onlinemedia(((KeyValuePair<object, string>)this.cb_select_content_online.SelectedItem).Key.ToString());
                }
                else
                {
                    this.sg_main.SetFilter_onlinemedia("");
                }
            }
            if (this.cb_select_content_airnews.IsEnabled == true)
            {
                if (this.cb_select_content_airnews.SelectedIndex > 0)
                {
                    this.sg_main.SetFilter_airnewsmedia(((KeyValuePair<object, string>)this.cb_select_content_airnews.SelectedItem).Key.ToString());
                }
                else
                {
                    this.sg_main.SetFilter_airnewsmedia("");
                }
            }

            // The radio buttons map back to the same (min, max) pairs that refresh recognises, so
            // reopening the dialog reselects the same button.
            if(this.rb_count_all.IsChecked.Value)
            {
                this.sg_main.SetFilter_minCharNum(0);
                this.sg_main.SetFilter_maxCharNum(-1);
            }
            else if (this.rb_count_300less.IsChecked.Value)
            {
                this.sg_main.SetFilter_minCharNum(0);
                this.sg_main.SetFilter_maxCharNum(300);
            }
            else if (this.rb_count_300_900.IsChecked.Value)
            {
                this.sg_main.SetFilter_minCharNum(300);
                this.sg_main.SetFilter_maxCharNum(900);
            }
            else if (this.rb_count_900over.IsChecked.Value)
            {
                this.sg_main.SetFilter_minCharNum(900);
                this.sg_main.SetFilter_maxCharNum(-1);
            }
            else if (this.rb_count_direct.IsChecked.Value && !this.tb_count_min.Text.Equals("") && !this.tb_count_max.Text.Equals(""))
            {
                // A non-numeric entry is logged as a warning. If the minimum parses but the
                // maximum does not, the new minimum is kept with the old maximum.
                try
                {
                    this.sg_main.SetFilter_minCharNum(int.Parse(this.tb_count_min.Text));
                    this.sg_main.SetFilter_maxCharNum(int.Parse(this.tb_count_max.Text));
                }
                catch(Exception fe)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Warn, fe.Message);
                }
            }
            

            // The secondary category list is rebuilt from scratch: each checked category adds its
            // own name followed by the names of all of its subcategories. Unchecked categories add
            // nothing, even if their subcategories exist.
            this.sg_main.ClearCategorySec();
            foreach (PaperCategory pc in this.sg_main.ListCategory)
            {
                if (pc.IsChecked == true)
                {
                    this.sg_main.AddCategorySec(pc.CategoryName);
                    foreach (PaperCategory subPc in pc.ListSubCategory)
                    {
                        this.sg_main.AddCategorySec(subPc.CategoryName);
                    }
                }
            }

            // A search is started only when the group's bStartSearch flag is set; otherwise only
            // the filter is saved.
            if(this.sg_main.bStartSearch == true)
            {
                this.sg_main.SearchThreadStart();
            }
            

            // Setting DialogResult closes the window when it was opened with ShowDialog.
            this.DialogResult = true;
        }

        /// <summary>
        /// Undoes category check changes made in the dialog by copying IsChecked back by index.
        /// This relies on ListCategory keeping the order and count it had at construction. Only
        /// top-level IsChecked values are restored, and no filter values are written.
        /// </summary>
        private void bt_cancel_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-009-B-0026");
            for (int i = 0; i < this.sg_main.ListCategory.Count; i++)
            {
                this.sg_main.ListCategory[i].IsChecked = this.lt_previous[i].IsChecked;
            }

            this.Close();
        }

        /// <summary>
        /// Lets the search group restore its default filter and closes with a true result, without
        /// reading any control state.
        /// </summary>
        private void bt_reset_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-009-B-0024");
            this.sg_main.ResetFilter();

            this.DialogResult = true;
        }

        private void cb_item_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The keyword checkbox handlers only log an action code; the checked state is read later
        /// by confirm.
        /// </summary>
        private void ckb_article_except_keyword1_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-009-M-0001");
        }

        private void ckb_article_except_keyword2_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-009-M-0002");
        }

        private void ckb_article_except_keyword4_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-009-M-0003");
        }

        private void ckb_article_except_keyword3_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-009-M-0004");
        }

        //사진만 포함 기사 체크박스 클릭
        private void ckb_article_include1_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-009-M-0005");
        }

        //동영상 포함 기사
        private void ckb_article_include2_Click(object sender, RoutedEventArgs e)
        {
            
        }
        //GIF 포함 기사
        private void ckb_article_include3_Click(object sender, RoutedEventArgs e)
        {
            
        }

        //광고 기사 제외   면광고 체크박스 클릭
        private void ckb_article_except_advertisement1_Click(object sender, RoutedEventArgs e)
        {
            // Clicking either exclude-ad box while any exclude box is checked clears both
            // include-ad boxes. For example, with include1 checked, checking except2 unchecks
            // include1 and include2.
            Log4NetUtil.ActionLogWriteToFile("S-009-M-0006");
            if (this.ckb_article_except_advertisement1.IsChecked == true || this.ckb_article_except_advertisement2.IsChecked == true)
            {
                this.ckb_article_include_advertisement1.IsChecked = false;
                this.ckb_article_include_advertisement2.IsChecked = false;
            }
        }

        //광고 기사 제외   단독광고 체크박스 클릭
        private void ckb_article_except_advertisement2_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-009-M-0027");
            if (this.ckb_article_except_advertisement1.IsChecked == true || this.ckb_article_except_advertisement2.IsChecked == true)
            {
                this.ckb_article_include_advertisement1.IsChecked = false;
                this.ckb_article_include_advertisement2.IsChecked = false;
            }
        }

        //광고 기사 포함   면광고
        private void ckb_article_include_advertisement1_Click(object sender, RoutedEventArgs e)
        {
            // Mirror of the exclude rule: any checked include-ad box clears both exclude-ad boxes.
            // The include handlers log no action code.
            if (this.ckb_article_include_advertisement1.IsChecked == true || this.ckb_article_include_advertisement2.IsChecked == true)
            {
                this.ckb_article_except_advertisement1.IsChecked = false;
                this.ckb_article_except_advertisement2.IsChecked = false;
            }
        }

        //광고 기사 포함   단독광고
        private void ckb_article_include_advertisement2_Click(object sender, RoutedEventArgs e)
        {
            if (this.ckb_article_include_advertisement1.IsChecked == true || this.ckb_article_include_advertisement2.IsChecked == true)
            {
                this.ckb_article_except_advertisement1.IsChecked = false;
                this.ckb_article_except_advertisement2.IsChecked = false;
            }
        }

        //중복지면 기사 제외
        private void ckb_article_except1_Click(object sender, RoutedEventArgs e)
        {
            
        }

        //분야별 체크박스 클릭
        private void cbCategoryNameSelect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Works only when the sender is a CheckBox; its Name is matched against the eight
                // category names below.
                CheckBox tb = sender as CheckBox;
                if (tb != null)
                {
                    string strLogIdx = "";
                    switch (tb.Name)
                    {
                        case "경제":
                            strLogIdx = "S-009-M-0007";
                            break;
                        case "국제":
                            strLogIdx = "S-009-M-0008";
                            break;
                        case "사회":
                            strLogIdx = "S-009-M-0009";
                            break;
                        case "생활/문화":
                            strLogIdx = "S-009-M-0010";
                            break;
                        case "스포츠":
                            strLogIdx = "S-009-M-0011";
                            break;
                        case "기획":
                            strLogIdx = "S-009-M-0012";
                            break;
                        case "오피니언":
                            strLogIdx = "S-009-M-0013";
                            break;
                        case "기타":
                            strLogIdx = "S-009-M-0014";
                            break;
                    }
                    
                    // A checkbox whose name matches none of the cases logs nothing.
                    if (strLogIdx != "")
                    {
                        Log4NetUtil.ActionLogWriteToFile(strLogIdx);
                    }
                }
            }
            catch (Exception exp)
            {
                // Any failure while choosing or writing the log code is only traced, so the click
                // itself is unaffected.
                System.Diagnostics.Trace.WriteLine(exp.Message);
            }
        }

        /// <summary>
        /// Logs when the paper media drop-down opens, not when a media is chosen.
        /// </summary>
        private void cb_select_content_PopupOpened(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-009-M-0015");
        }

        private void cb_select_content_online_PopupOpened(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-009-M-0016");
        }

        private void cb_select_content_airnews_PopupOpened(object sender, RoutedEventArgs e)
        {
        }

        //기사 글자 수 전체
        private void rb_count_all_Click(object sender, RoutedEventArgs e)
        {
            // The character-count radio handlers only log; confirm reads which button is checked.
            Log4NetUtil.ActionLogWriteToFile("S-009-M-0017");
        }

        //기사 글자 수 300자 이내
        private void rb_count_300less_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-009-M-0018");
        }

        //기사 글자 수 300~900자
        private void rb_count_300_900_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-009-M-0019");
        }

        //기사 글자 수 900자 이상
        private void rb_count_900over_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-009-M-0020");
        }

        //기사 글자 수 직접 입력
        private void rb_count_direct_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-009-M-0021");
        }

        //기사 글자 수 직접 입력 minCount
        private void tb_count_min_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Logs when the minimum box gains keyboard focus, not when its text changes.
            Log4NetUtil.ActionLogWriteToFile("S-009-M-0022");
        }

        //기사 글자 수 직접 입력 maxCount
        private void tb_count_max_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Logs on focus into the maximum box; its text is parsed only by confirm.
            Log4NetUtil.ActionLogWriteToFile("S-009-M-0023");
        }
    }
}
