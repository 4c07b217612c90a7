/*
 * A modal dialog that edits a SearchGroup's three result-grouping flags through check boxes. It
 * reports through DialogResult whether anything changed. The constructor copies the flags into the
 * boxes, and confirm writes them back only when at least one of them differs.
 */
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// SearchResultGroupSetWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SearchResultGroupSetWindow : Window
    {
        MainWindow window;
        SearchGroup sg;

        public SearchResultGroupSetWindow(MainWindow _window, SearchGroup _sg)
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
            sg = _sg;

            // Setting IsChecked here raises Checked or Unchecked when the value changes. Those
            // handlers then enable or disable the hide-article box to match grouping.
            cbSearchResultGroupEnable.IsChecked = sg.SearchResultGroupingEnable;
            cbSearchResultGroupArticleHide.IsChecked = sg.SearchResultGroupArticleHide;
            cbSearchResultSameArticleFilteringDisable.IsChecked = sg.SearchResultSameArticleFilteringDisable;

            // When the main window's setting turns this option off, the window is shrunk and row 1
            // and the option panel are collapsed. The hidden box still holds the group's value, so
            // confirm writes it back unchanged.
            if (!window.setting.UseSearchResultSameArticleFilteringDisable)
            {
                this.Height = 125;
                MainGrid.RowDefinitions[1].Height = new GridLength(0);
                OptionStackPanel.Visibility = Visibility.Collapsed;
                OptionSeparator.Visibility = Visibility.Collapsed;
            }
        }

        private void bt_confirm_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-008-B-0003");
            // If all three boxes match the group, DialogResult is false, as on cancel, so the
            // caller can tell that nothing changed. For example, grouping on to on, hide off to
            // off and filtering off to off ends here.
            if (sg.SearchResultGroupingEnable == cbSearchResultGroupEnable.IsChecked.Value)
            {
                if (sg.SearchResultGroupArticleHide == cbSearchResultGroupArticleHide.IsChecked.Value)
                {
                   if(sg.SearchResultSameArticleFilteringDisable == cbSearchResultSameArticleFilteringDisable.IsChecked.Value)
                    {
                        this.DialogResult = false;
                        this.Close();
                        return;
                    }
                }
            }
            // Any change writes all three flags, including the hide-article value while its box is
            // disabled.
            sg.SearchResultGroupingEnable = cbSearchResultGroupEnable.IsChecked.Value;
            sg.SearchResultGroupArticleHide = cbSearchResultGroupArticleHide.IsChecked.Value;
            sg.SearchResultSameArticleFilteringDisable = cbSearchResultSameArticleFilteringDisable.IsChecked.Value;
            this.DialogResult = true;
            this.Close();
        }

        private void bt_cancel_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-008-B-0004");
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// The hide-article box is usable only while grouping is checked, and its checked state is
        /// kept either way.
        /// </summary>
        private void cbSearchResultGroupEnable_Checked(object sender, RoutedEventArgs e)
        {
            cbSearchResultGroupArticleHide.IsEnabled = true;
        }

        private void cbSearchResultGroupEnable_Unchecked(object sender, RoutedEventArgs e)
        {
            cbSearchResultGroupArticleHide.IsEnabled = false;
        }

        private void cbSearchResultGroupEnable_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-008-M-0001");
        }

        private void cbSearchResultGroupArticleHide_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-008-M-0002");
        }

        private void cbSearchResultSameArticleFilteringDisable_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-008-M-0005");
        }
    }
}
