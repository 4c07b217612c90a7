/*
 * Holds MainWindow handlers for the search result list and for press-release search. They lay out
 * article list rows, position a help image, open the group-settings dialog, write action-log codes
 * on focus, clicks and modifier-key selections, load press-release categories from an HTTP JSON
 * response and start the press-release search. SearchBodo creates the PressReleaseSearch object
 * once and shares it with the keyword popup and the list data contexts; the apply handler works
 * through that same object.
 */
using DevExpress.Xpf.RichEdit;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Mime;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Linq;

namespace TelriTix
{
    public partial class MainWindow : Window, INotifyPropertyChanged
    {

        /// <summary>
        /// Adjusts only rows whose DataContext is an Article with IsNaverSearchMedia true. The
        /// TextBlock at grid child index 1 is right-aligned with no margin when the grid width
        /// minus its width is below the StackPanel width minus 1000. Otherwise it is left-aligned
        /// with that difference as its left margin. For example, grid 800, text 100 and panel 1200
        /// give 700 &lt; 200, which is false, so it gets a left margin of 200.
        /// </summary>
        private void gridSearchArticleListItem_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (sender is Grid)
            {
                Grid grid = sender as Grid;
                if (grid.DataContext is Article)
                {
                    if ((grid.DataContext as Article).IsNaverSearchMedia == false)
                    {
                        return ; 
                    }
                }
                else
                {
                    return ;
                }
                double width = grid.ActualWidth;
                StackPanel sp = GetVisualChild<StackPanel>(grid);
                if (sp == null)
                {
                    return;
                }
                HighlightColorTextBlock hctb = null ;
                TextBlock tbbab = grid.Children[1] as TextBlock ; 
                // Keeps the last HighlightColorTextBlock among the panel's direct children; it
                // only feeds the early-exit check below.
                foreach (var item in sp.Children)
                {
                    if (item is HighlightColorTextBlock)
                    {
                        hctb = item as HighlightColorTextBlock;
                    }
                    
                }
                if (hctb == null && tbbab == null)
                {
                    return ;
                }
                try
                {
                    if (grid.ActualWidth - tbbab.ActualWidth < sp.ActualWidth- 1000)
                    {
                        tbbab.HorizontalAlignment = HorizontalAlignment.Right;
                        tbbab.Margin = new Thickness(0, 0, 0, 0);
                    }
                    else
                    {
                        tbbab.HorizontalAlignment = HorizontalAlignment.Left;
                        tbbab.Margin = new Thickness(sp.ActualWidth - 1000, 0, 0, 0);
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
        }


        /// <summary>
        /// Sets the right margin to the list width minus the Tag element's width, minus 12 and 80.
        /// For example, list 900 and element 300 give a right margin of 508.
        /// </summary>
        private void im_help_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            FrameworkElement fe = im_help.Tag as FrameworkElement;
            double rightMargin = SearchArticleListGrid.ActualWidth - fe.ActualWidth; //오른쪽편에 여유길이 체크
            im_help.Margin = new Thickness(0, 9, rightMargin - 12 - 80, 0);

        }

        /// <summary>
        /// Opens the group settings window for the selected tree node just below the button. The
        /// position is computed as for the filter dialog, and the button stays disabled while the
        /// modal window is open.
        /// </summary>
        private void btnSearchResultGroupSet_Click(object sender, RoutedEventArgs e)
        {
            btnSearchResultGroupSet.IsEnabled = false;
            try
            {
                Log4NetUtil.ActionLogWriteToFile("S-007-B-0003");
                Point p = btnSearchResultGroupSet.TransformToAncestor(this).Transform(new Point(7, 7));
                RECT rect = new RECT() { };
                Util.GetWindowRect(new WindowInteropHelper(this).Handle, out rect);
                // The value is null when the selected tree item is not a SearchGroup, and it is
                // passed to the window as null.
                SearchGroup sr = treeSearchResultGroups.SelectedItem as SearchGroup;
                SearchResultGroupSetWindow srgsw = new SearchResultGroupSetWindow(this, sr) { Owner = this, Left = (double)rect.Left + p.X, Top = (double)rect.Top + p.Y + btnSearchResultGroupSet.Height };
                srgsw.ShowDialog();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            // Sits after the try/catch, so the button is re-enabled even when building or showing
            // the window throws.
            btnSearchResultGroupSet.IsEnabled = true;
        }

        /// <summary>
        /// Each of these focus and click handlers only writes a fixed action code to the log.
        /// </summary>
        private void tbMediaListFilter_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-001-M-0008");
        }

        private void tbAirNewsArticleListFilter_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-006-M-0001");
        }

        private void tbOnlineArticleListFilter_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-009-M-0001");

        }

        private void ScrapGroupTab_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-040-M-0005");
        }
        /// <summary>
        /// Logs one of two codes depending on whether the page's parent medium is in headline mode;
        /// a page with no parent medium logs nothing.
        /// </summary>
        private void s_PreviewMouseLeftButtonDown1(object sender, MouseButtonEventArgs e)
        {
            Page pg = (sender as Grid).DataContext as Page;
            if (pg.Parent_medium != null)
            {
                if (pg.Parent_medium.IsHeadlineMode == true)
                {
                    Log4NetUtil.ActionLogWriteToFile("N-001-M-0019");
                }
                else
                {
                    Log4NetUtil.ActionLogWriteToFile("N-001-M-0022");
                }
            }
        }

        private void OnPageArticleListViewItemStyle_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Control is tested before Shift, so a Ctrl+Shift click logs the Control code.
            if (e.LeftButton == MouseButtonState.Pressed && (Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                Log4NetUtil.ActionLogWriteToFile("E-035-M-0010");
            }
            else if (e.LeftButton == MouseButtonState.Pressed && (Keyboard.Modifiers & ModifierKeys.Shift) != 0)
            {
                Log4NetUtil.ActionLogWriteToFile("E-035-M-0009");
            }
        }
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-007-M-0008");
        }
        private void HeaderPanel_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-007-M-0009");
        }
        private void cbSearchedArticleSelect_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-012-M-0002");
        }
        /// <summary>
        /// Logs a code for a plain, Shift or Ctrl click on the list, with Shift tested first.
        /// </summary>
        private void lvTabPage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A click flagged by ScrapStarButtonClicked clears the flag and goes unlogged, so
                // the flag covers only one click.
                if (ScrapStarButtonClicked == true)
                {
                    ScrapStarButtonClicked = false;
                    return;
                }
                if ((Keyboard.GetKeyStates(Key.LeftShift) & KeyStates.Down) > 0 || (Keyboard.GetKeyStates(Key.RightShift) & KeyStates.Down) > 0)
                {
                    Log4NetUtil.ActionLogWriteToFile("S-012-M-0006");
                }
                else if ((Keyboard.GetKeyStates(Key.LeftCtrl) & KeyStates.Down) > 0 || (Keyboard.GetKeyStates(Key.RightCtrl) & KeyStates.Down) > 0)
                {
                    Log4NetUtil.ActionLogWriteToFile("S-012-M-0005");
                }
                else
                {
                    Log4NetUtil.ActionLogWriteToFile("S-012-M-0004");
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds ListPressReleaseCategory from the server. The list is cleared before the
        /// request, so a null, empty or "false" response leaves it empty.
        /// </summary>
        private void GetPressReleaseCategoryList()
        {
            
            if (ListPressReleaseCategory == null)
            {
                ListPressReleaseCategory = new List<PressReleaseCategory>();
            }
            ListPressReleaseCategory.Clear();

            string url = "http://releases.example/getDivisions";
            // A fresh GUID in the dummy parameter makes each request's parameters differ.
            string param = "id=" + ui.strID + "&dummy=" + new Util().MakeGUID();
            string rel = si.GetHttpData(url, param, 1, false);
            if (rel == null || rel == "" || rel == "false")
            {
                return;
            }
            try
            {
                var data = System.Text.Encoding.UTF8.GetBytes(rel);
                var document = new System.Xml.XmlDocument();
                // The JSON reader exposes the response as XML under an element named root, and
                // each child node is one division entry.
                using (var reader = System.Runtime.Serialization.Json.JsonReaderWriterFactory.CreateJsonReader(data, System.Xml.XmlDictionaryReaderQuotas.Max))
                {
                    if (!reader.IsEmptyElement)
                    {
                        document.Load(reader);
                        reader.Close();
                        var root = document.SelectSingleNode("//root");
                        if (root == null)
                            return;
                        // An entry is skipped when seq, divisionName or color is empty, or when
                        // use is empty or "N". Only seq, divisionName and color are stored.
                        foreach (var board in root.ChildNodes)
                        {
                            string strSeq = "";
                            var eleSeq = ((System.Xml.XmlNode)board).SelectSingleNode("seq");
                            if (eleSeq != null)
                                strSeq = eleSeq.InnerText.ToString();
                            if (strSeq == "")
                            {
                                continue;
                            }
                            
                            string strfix = "";
                            var eleFix = ((System.Xml.XmlNode)board).SelectSingleNode("fix");
                            if (eleFix != null)
                                strfix = eleFix.InnerText.ToString();

                            string strdivisionName = "";
                            var eldivisionName = ((System.Xml.XmlNode)board).SelectSingleNode("divisionName");
                            if (eldivisionName != null)
                                strdivisionName = eldivisionName.InnerText.ToString();
                            if (strdivisionName == "")
                            {
                                continue;
                            }

                            string struse = "";
                            var eleUse = ((System.Xml.XmlNode)board).SelectSingleNode("use");
                            if (eleUse != null)
                                struse = eleUse.InnerText.ToString();
                            if (struse == "" || struse == "N")
                            {
                                continue;
                            }

                            string strcolor = "";
                            var eleColor = ((System.Xml.XmlNode)board).SelectSingleNode("color");
                            if (eleColor != null)
                                strcolor = eleColor.InnerText.ToString();
                            if (strcolor == "")
                            {
                                continue;
                            }

                            string strmember = "";
                            var eleMember = ((System.Xml.XmlNode)board).SelectSingleNode("member");
                            if (eleMember != null)
                                strmember = eleMember.InnerText.ToString();

                            PressReleaseCategory PressReleaseCategoryInfo = new PressReleaseCategory(strSeq );
                            PressReleaseCategoryInfo.CategoryName = strdivisionName ; 
                            PressReleaseCategoryInfo.CategoryColorString = strcolor;
                            ListPressReleaseCategory.Add(PressReleaseCategoryInfo);
                        }
                    }
                }
            }
            catch (XmlException ex)
            {
                Trace.WriteLine(ex.Message);
            }
            catch (Exception ex4)
            {
                Trace.WriteLine(ex4.Message);
            }
        }

        /// <summary>
        /// Re-runs the page query with true, while the first load from SearchBodo passes false.
        /// </summary>
        private void btnPressReleaseSearchApply_Click(object sender, RoutedEventArgs e)
        {
                SearchPressRelease.GetPressReleaseSearchPage(true);
        }

        /// <summary>
        /// Creates the search object on first call and hands the same instance to the keyword
        /// popup. It then starts the page query and sets both list data contexts to that instance.
        /// </summary>
        private void SearchBodo()
        {
            if (SearchPressRelease == null)
            {
                SearchPressRelease = new PressReleaseSearch(this);
                PressReleaseKeywordSearchGrid.PressReleaseSearch = SearchPressRelease;
            }
            SearchPressRelease.GetPressReleaseSearchPage(false);
            this.PressReleaseSearchTabPage.DataContext = SearchPressRelease;
            this.lvPressReleaseSearchListPage.DataContext = SearchPressRelease;
        }

    }
}
