/*
 * Drives the main window's manual search panel and the tree of search results it feeds. The start
 * methods read the keyword, exclusion, field and period controls, normalise the text, save search
 * history and the last-used settings to a per-user INI, upload that info, and then pass one
 * request to Searching or SearchingCustomQuery. The media dialog reports its choice back through
 * SelMediaInputEvent, which sets the shared strSelected*MediaCodes and b*MediaSearchDisable fields
 * that later searches read. The result tree is searchData.colSearchGroupFolder: root folders, each
 * holding search groups and one level of subfolders with their own groups. The tree handlers
 * delete, clear or refresh those groups and redraw treeSearchResultGroups afterwards.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using System.Collections.Generic;
using System.Windows.Media;
using System.ComponentModel;
using Color = System.Windows.Media.Color;
using Point = System.Windows.Point;
using FontFamily = System.Windows.Media.FontFamily;
using Size = System.Windows.Size;
using System.Net.Http;

using log4net;
using Const = TelriTix.Properties;

using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
using System.Text;
using DevExpress.XtraRichEdit;
using Spire.Pdf;
using System.Drawing;
using System.Drawing.Imaging;
using Spire.Pdf.Graphics;
using Xceed.Wpf.Toolkit;
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit.API.Native;
using System.Data;
using DevExpress.Office.Utils;
using System.Windows.Interop;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using RichEditControl = DevExpress.Xpf.RichEdit.RichEditControl;
using DevExpress.Spreadsheet;
using System.Windows.Media.Animation;
using System.Printing;
using System.Linq;
using CornerRadius = System.Windows.CornerRadius;
using Microsoft.Web.WebView2.Wpf;
using Microsoft.Web.WebView2.Core;
using System.Management;
using Application = System.Windows.Application;
using System.Security.Permissions;

namespace TelriTix
{
    public partial class MainWindow : Window, INotifyPropertyChanged, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        #region SearchManager Floating - 검색매니저 플로팅 이벤트

        #region 검색기간 PreviewMouseLeftButtonDown

        /// <summary>
        /// Clicking the smart-search image hides it and shows the plain help button in place of its
        /// "on" variant.
        /// </summary>
        private void im_smartsearch_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            btnSearchNGramUseEnableHelp.Visibility = Visibility.Visible;
            btnSearchNGramUseEnableHelp_on.Visibility = Visibility.Collapsed;
            im_smartsearch.Visibility = Visibility.Collapsed;
        }
        #endregion


        #region 검색하기 - LayerSearch_buttonSearchStart_Click(object sender, RoutedEventArgs e)
        /// <summary>
        /// Tab 0 holds the structured keyword form and runs SearchStart. Any other tab runs the
        /// free-text query in tb_advanceSearch. Both take the N-gram flag from the saved setting.
        /// </summary>
        private void LayerSearch_buttonSearchStart_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-001-B-0010");
            if (TabSearch.SelectedIndex == 0)
            {
                SearchStart(setting.bSearchNGramUseEnable);
            }
            else
            {
                SearchCustomQueryStart(setting.bSearchNGramUseEnable);
            }
        }
        #endregion

        /// <summary>
        /// This button ignores setting.bSearchNGramUseEnable and always asks for N-gram mode by
        /// passing true.
        /// </summary>
        private void LayerSearch_buttonSearchStart2_Click(object sender, RoutedEventArgs e)
        {
            SearchStart(true);
        }


        #region 매체 선택 완료 이벤트 핸들러 - SelMediaInputEvent(string mediaList, int mediaCnt, bool paperMediaDisable, string onlinemediaList, int onlinemediaCnt, bool onlineMediaDisable, bool onlineAllSearch)
        /// <summary>
        /// MediaSelectWindow raises this callback with the chosen code lists and counts. A media
        /// kind that is disabled shows "-" instead of its count. For example, mediaCnt 12 with
        /// paperMediaDisable true displays "-", while 12 with false displays "12". The code lists
        /// and disable flags are kept in fields so the next search and the INI backup can read
        /// them.
        /// </summary>
        private void SelMediaInputEvent(string mediaList, int mediaCnt, bool paperMediaDisable, string onlinemediaList, int onlinemediaCnt, bool onlineMediaDisable, string airmediaList, int airmediaCnt, bool airMediaDisable, bool onlineAllSearch)
        {
            string strMediaCnt = mediaCnt.ToString();
            if (paperMediaDisable)
            {
                strMediaCnt = "-";
            }

            string strOnlineMediaCnt = onlinemediaCnt.ToString();
            if (onlineMediaDisable)
            {
                strOnlineMediaCnt = "-";
            }

            string strAirMediaCnt = airmediaCnt.ToString();
            if (airMediaDisable)
            {
                strAirMediaCnt = "-";
            }


            // Any reported selection sets nAllSelectMedia to 1.
            nAllSelectMedia = 1;
            strSelectedSearchMediaCodes = mediaList;
            strSelectedOnlineSearchMediaCodes = onlinemediaList;
            strSelectedAirNewsSearchMediaCodes = airmediaList;
            bPaperMediaSearchDisable = paperMediaDisable;
            bOnlineMediaSearchDisable = onlineMediaDisable;
            bAirNewsMediaSearchDisable = airMediaDisable;
            buttonMediaSelect_Sub1TB.Text = strMediaCnt;
            buttonMediaSelect_Sub2TB.Text = strOnlineMediaCnt;
            buttonMediaSelect_Sub3TB.Text = strAirMediaCnt;
            // When air news is not enabled, the third count column is set to width 0, which hides
            // it. Auto lets the column size to its text.
            if (mediaData.AirNewsEnable == false)
            {
                buttonMediaSelect_SubCol.Width = new GridLength(0);
            }
            else
            {
                buttonMediaSelect_SubCol.Width = GridLength.Auto;
            }
        }
        #endregion

        #region 기간 및 매체 설정
        /// <summary>
        /// ShowDialog is modal and SelMediaInputEvent runs while it is open. The fields read after
        /// it therefore hold whatever the callback stored. If the callback never fired, the
        /// previous values are written again.
        /// </summary>
        private void LayerSearch_buttonMediaSelect_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-001-B-0009");
            MediaSelectWindow mw = new MediaSelectWindow(this, MediaData, strSelectedSearchMediaCodes, strSelectedOnlineSearchMediaCodes, strSelectedAirNewsSearchMediaCodes, bPaperMediaSearchDisable, bOnlineMediaSearchDisable, bAirNewsMediaSearchDisable, false);
            mw.Topmost = true;
            mw.Owner = this;
            mw.OnSelMediaInputEvent += new MediaSelectWindow.OnSelMediaInputHandler(SelMediaInputEvent);
            mw.ShowDialog();


            // The section is keyed by the user's ID, so each user has separate stored media
            // choices.
            INI ini = new INI("SearchInfoManual", ui.strID);
            ini.SetString("ManualSearchInfoBackup", "MediaList", strSelectedSearchMediaCodes);
            ini.SetString("ManualSearchInfoBackup", "MediaListOnline", strSelectedOnlineSearchMediaCodes);
            ini.SetString("ManualSearchInfoBackup", "MediaListAirNews", strSelectedAirNewsSearchMediaCodes);
            ini.SetBoolean("ManualSearchInfoBackup", "PaperMediaDisable", bPaperMediaSearchDisable);
            ini.SetBoolean("ManualSearchInfoBackup", "OnlineMediaDisable", bOnlineMediaSearchDisable);
            ini.SetBoolean("ManualSearchInfoBackup", "AirNewsMediaDisable", bAirNewsMediaSearchDisable);


            // Copies the same selection and disable flags into MediaData so it matches the fields
            // just saved.
            MediaData.SetSeletedPaperCodeOnSearch(strSelectedSearchMediaCodes);
            MediaData.SetSeletedOnlineMediaCodeOnSearch(strSelectedOnlineSearchMediaCodes);
            MediaData.SetSeletedAirNewsCodeOnSearch(strSelectedAirNewsSearchMediaCodes);

            MediaData.bPaperMediaDisable = bPaperMediaSearchDisable;
            MediaData.bOnlineMediaDisable = bOnlineMediaSearchDisable;
            MediaData.bAirNewsMediaDisable = bAirNewsMediaSearchDisable;

            // 매체 정보 업로드
            Mouse.OverrideCursor = Cursors.Wait;
            // Runs on the UI thread with a wait cursor shown, and the cursor is reset once it
            // returns.
            UploadManualSearchInfoFile();
            Mouse.OverrideCursor = null;
        }
        #endregion

        #region 검색결과 선택 삭제 이벤트 - LayerSearch_DelSelectSearchResult(object sender, RoutedEventArgs e)
        /// <summary>
        /// Removes each group in colSelectedSearchGroup from every root folder and from each root's
        /// direct subfolders, and raises a change notice after each removal. Only one level of
        /// subfolders is visited.
        /// </summary>
        private void LayerSearch_DelSelectSearchResult(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-001-B-0012");
            foreach (SearchGroupFolder rootFolder in searchData.colSearchGroupFolder)
            {
                foreach (SearchGroup sg in colSelectedSearchGroup)
                {
                    rootFolder.colSearchGroup.Remove(sg);
                    rootFolder.OnPropertyChanged("colSearchGroup");
                    foreach (SearchGroupFolder folder in rootFolder.colSearchGroupFolder)
                    {
                        folder.colSearchGroup.Remove(sg);
                        folder.OnPropertyChanged("colSearchGroup");
                    }
                }
            }
            // Subfolders left with no groups are gathered first and removed afterwards, because
            // removing from a collection while a foreach walks it throws
            // InvalidOperationException.
            List<SearchGroupFolder> emptyFolders = new List<SearchGroupFolder>();
            foreach (SearchGroupFolder rootFolder in searchData.colSearchGroupFolder)
            {
                foreach (SearchGroupFolder folder in rootFolder.colSearchGroupFolder)
                {
                    if (folder.colSearchGroup.Count == 0)
                    {
                        emptyFolders.Add(folder);
                    }
                }
                foreach (SearchGroupFolder folder in emptyFolders)
                {
                    rootFolder.colSearchGroupFolder.Remove(folder);
                }
            }
            // Items.Refresh makes the tree rebuild its items after the collection changes above.
            treeSearchResultGroups.Items.Refresh();
        }
        #endregion

        #region 검색결과 쵝기화
        /// <summary>
        /// Empties every root folder's groups and drops all of its subfolders. The root folders
        /// themselves stay, so the tree keeps its top-level structure.
        /// </summary>
        private void LayerSearch_InitSearchResult(object sender, RoutedEventArgs e)
        {
            foreach (SearchGroupFolder rootFolder in searchData.colSearchGroupFolder)
            {
                rootFolder.colSearchGroup.Clear();
                rootFolder.OnPropertyChanged("colSearchGroup");
                foreach (SearchGroupFolder folder in rootFolder.colSearchGroupFolder)
                {
                    folder.colSearchGroup.Clear();
                    folder.OnPropertyChanged("colSearchGroup");
                }
                rootFolder.colSearchGroupFolder.Clear();
                rootFolder.OnPropertyChanged("colSearchGroupFolder");
            }
            treeSearchResultGroups.Items.Refresh();
        }
        #endregion

        #region 선택된 검색결과 새로고침 - LayerSearch_RefreshSearchResult(object sender, RoutedEventArgs e)
        private void butonSelectedSearchResultRefresh_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-001-B-0013");
            SelectedSearchRefresh();
        }

        /// <summary>
        /// With no argument, refreshes every selected group one after another, awaiting each
        /// group's search before starting the next. With a group, refreshes only that group. The
        /// method is async void, so a caller that does not await gets control back at the first
        /// await.
        /// </summary>
        private async void SelectedSearchRefresh(SearchGroup _sg = null)
        {
            if (_sg == null)
            {
                // ToList takes a snapshot so that changes to colSelectedSearchGroup during the
                // awaits cannot break the enumeration.
                foreach (SearchGroup sg in colSelectedSearchGroup.ToList())
                {
                    foreach (SearchGroupType sgt in sg.colSearchGroupType)
                    {
                        // Before each re-search the current article serials are copied into
                        // listOldArticleSerial and paging restarts at 0. For example, a type
                        // showing articles with serials S1 and S2 ends up with
                        // listOldArticleSerial holding [S1, S2] when the new search starts.
                        sgt.IsRefresh = true;
                        sgt.listOldArticleSerial.Clear();
                        foreach (Article a in sgt.colAllSearchArticle)
                        {
                            sgt.listOldArticleSerial.Add(a.strSerial);
                        }
                        sgt.SearchPageIndex = 0;
                    }
                    await sg.SearchThreadStart();
                }
            }
            else
            {
                foreach (SearchGroupType sgt in _sg.colSearchGroupType)
                {
                    sgt.IsRefresh = true;
                    sgt.listOldArticleSerial.Clear();
                    foreach (Article a in sgt.colAllSearchArticle)
                    {
                        sgt.listOldArticleSerial.Add(a.strSerial);
                    }
                    sgt.SearchPageIndex = 0;
                }

                await _sg.SearchThreadStart();
            }
            // Runs only after every awaited search has finished, back on the UI context.
            treeSearchResultGroups.Items.Refresh();
        }

        #endregion

        #region 검색그룹 설정 - SearchResult_ModifyMediaAndDate_MenuItem_Click(object sender, RoutedEventArgs e)
        /// <summary>
        /// Handles a context-menu item on a group. The menu item's DataContext is the right-clicked
        /// SearchGroup, and a missing or wrong type exits quietly.
        /// </summary>
        private void SearchResult_ModifyMediaAndDate_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem selectedItem = sender as MenuItem;
            if (selectedItem == null)
                return;
            // 우클릭한 검색 그룹
            SearchGroup selectedSearchGroup = selectedItem.DataContext as SearchGroup;
            if (selectedSearchGroup == null)
                return;
            MediaSelectWindow mw = new MediaSelectWindow(this, mediaData, selectedSearchGroup);
            mw.Title = "검색 기간 및 매체 설정";
            mw.Owner = this;
            // When the dialog returns true, the group's media strings and dates are read after it
            // closes. Whatever the dialog stored on the group is then copied into each SearchItem,
            // so the items search with the new period and media.
            if ((bool)mw.ShowDialog())
            {
                foreach (SearchItem searchItem in selectedSearchGroup.searchItemGroup.listSearchItemAndGroup)
                {
                    searchItem.papermedia = selectedSearchGroup.strMediaSearchData;
                    searchItem.onlinemedia = selectedSearchGroup.strMediaSearchDataOnline;
                    searchItem.airmedia = selectedSearchGroup.strMediaSearchDataAirNews;
                    searchItem.begin_date = selectedSearchGroup.strBeginDate;
                    searchItem.begin_date_ex = selectedSearchGroup.strBeginDateEx;
                    searchItem.end_date = selectedSearchGroup.strEndDate;
                }
                // This call is not awaited, so the handler returns while the group's search is
                // still running.
                SelectedSearchRefresh(selectedSearchGroup);
            }
        }
        #endregion

        #region 검색그룹 새로고침 - SearchResult_Refresh_MenuItem_Click(object sender, RoutedEventArgs e)
        /// <summary>
        /// Refreshes only the right-clicked group, using the same steps as the toolbar refresh.
        /// </summary>
        private void SearchResult_Refresh_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem selectedItem = sender as MenuItem;
            if (selectedItem == null)
                return;
            SearchGroup selectedSearchGroup = selectedItem.DataContext as SearchGroup;
            if (selectedSearchGroup == null)
                return;
            SelectedSearchRefresh(selectedSearchGroup);
        }
        #endregion

        #region 검색그룹 삭제 - SearchResult_Delete_MenuItem_Click(object sender, RoutedEventArgs e)
        /// <summary>
        /// Deletes one right-clicked group. The group is located by its presence directly in a root
        /// folder's list. It is then removed from that root and its subfolders, and the loop stops
        /// at the first matching root.
        /// </summary>
        private void SearchResult_Delete_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem selectedItem = sender as MenuItem;
            if (selectedItem == null)
                return;
            SearchGroup selectedSearchGroup = selectedItem.DataContext as SearchGroup;
            if (selectedSearchGroup == null)
                return;

            foreach (SearchGroupFolder rootFolder in searchData.colSearchGroupFolder)
            {
                if (rootFolder.colSearchGroup.IndexOf(selectedSearchGroup) != -1)
                {
                    rootFolder.colSearchGroup.Remove(selectedSearchGroup);
                    rootFolder.OnPropertyChanged("colSearchGroup");
                    foreach (SearchGroupFolder folder in rootFolder.colSearchGroupFolder)
                    {
                        folder.colSearchGroup.Remove(selectedSearchGroup);
                        folder.OnPropertyChanged("colSearchGroup");
                    }
                    break;
                }
            }

            // Same empty-subfolder cleanup as in the multi-delete handler, done after the loop so
            // no collection is changed while it is enumerated.
            List<SearchGroupFolder> emptyFolders = new List<SearchGroupFolder>();
            foreach (SearchGroupFolder rootFolder in searchData.colSearchGroupFolder)
            {
                foreach (SearchGroupFolder folder in rootFolder.colSearchGroupFolder)
                {
                    if (folder.colSearchGroup.Count == 0)
                    {
                        emptyFolders.Add(folder);
                    }
                }
                foreach (SearchGroupFolder folder in emptyFolders)
                {
                    rootFolder.colSearchGroupFolder.Remove(folder);
                }
            }
            treeSearchResultGroups.Items.Refresh();
        }

        #endregion

        #region 시작하기
        /// <summary>
        /// Builds and starts a manual keyword search. An empty keyword or no selected field returns
        /// before anything is saved. Otherwise the method writes history and settings, uploads
        /// them, and calls Searching.
        /// </summary>
        public void SearchStart(bool bMorpMode)
        {
            try
            {
                // Moves focus to the search button. A focus failure is only traced and does not
                // stop the search.
                buttonSearchStart.Focus();
                Keyboard.Focus(buttonSearchStart);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            #region 검색키워드 유효성 검사
            // Tabs become spaces. Hyphens are turned into 〓 so the filter keeps them, then turned
            // back. The filter turns every character other than ASCII letters and digits, Hangul
            // syllables, the 一-龥 range, &, '.' and '·' into a space. For example, "삼성-전자, AI!"
            // becomes "삼성-전자  AI ", which the steps below reduce to "삼성-전자 AI". A 〓 typed by the
            // user also comes out as a hyphen.
            string strKeywordInclude = cbSearchKeywords.Text;
            strKeywordInclude = strKeywordInclude.Replace("\t", " ");
            strKeywordInclude = strKeywordInclude.Replace("-", "〓");
            strKeywordInclude = System.Text.RegularExpressions.Regex.Replace(strKeywordInclude, @"[^a-zA-Z0-9가-힣一-龥&〓.·]", " ", System.Text.RegularExpressions.RegexOptions.Singleline);
            strKeywordInclude = strKeywordInclude.Replace("〓", "-");
            // A single Replace pass does not collapse every run of spaces, so the loop repeats.
            // Three spaces become two after one pass and one after the next.
            while (strKeywordInclude.IndexOf("  ") != -1)
            {
                strKeywordInclude = strKeywordInclude.Replace("  ", " ");
            }
            strKeywordInclude = strKeywordInclude.TrimStart();
            strKeywordInclude = strKeywordInclude.TrimEnd();

            // Input made only of filtered symbols ends up empty here and is rejected.
            if (strKeywordInclude.Length < 1)
            {
                CustomMessageBox.Show("검색어를 입력하고 검색을 시도해주세요.", Const.Default.MESSAGEBOX_HEADER, true);
                return;
            }
            #endregion

            #region 제외키워드 유효성 검사
            // The exclusion text gets the same normalisation, but it may end up empty.
            string strKeywordExclude = textboxSearchExKeywords.Text.ToString();
            strKeywordExclude = strKeywordExclude.Replace("\t", " ");
            strKeywordExclude = strKeywordExclude.Replace("-", "〓");
            strKeywordExclude = System.Text.RegularExpressions.Regex.Replace(strKeywordExclude, @"[^a-zA-Z0-9가-힣一-龥&〓.·]", " ", System.Text.RegularExpressions.RegexOptions.Singleline);
            strKeywordExclude = strKeywordExclude.Replace("〓", "-");
            while (strKeywordExclude.IndexOf("  ") != -1)
            {
                strKeywordExclude = strKeywordExclude.Replace("  ", " ");
            }
            strKeywordExclude = strKeywordExclude.TrimStart();
            strKeywordExclude = strKeywordExclude.TrimEnd();
            while (strKeywordExclude.Contains("  "))
            {
                strKeywordExclude = strKeywordExclude.Replace("  ", " ");
            }
            #endregion

            #region 검색옵션
            // The "a"/"o" codes go to the search call. The "0"/"1" codes are prefixed to the
            // history entries and the saved settings. For example, an OR search for "AI" is stored
            // as "1AI".
            string strIsOptionOR = "a";
            string strIsOptionOR_Hidden = "0";
            if ((bool)radioSearchOptionOR.IsChecked)
            {
                strIsOptionOR = "o";
                strIsOptionOR_Hidden = "1";
            }
            string strIsOptionOR_RM = "a";
            string strIsOptionOR_RM_Hidden = "0";
            if ((bool)radioSearchOptionOR_RM.IsChecked)
            {
                strIsOptionOR_RM = "o";
                strIsOptionOR_RM_Hidden = "1";
            }
            // With no exclusion words the stored prefix is empty, so the history RmKeyword value
            // is "" and the duplicate check further down compares "" with "".
            if (strKeywordExclude == "")
            {
                strIsOptionOR_RM_Hidden = "";
            }
            #endregion

            #region 검색필드 옵션
            bool bFieldTitle = true;
            bool bFieldContents = true;
            bool bFieldReporter = false;
            bool bExceptTitleAd = false;
            bool bExceptPageAd = false;

            bFieldTitle = cbSearchFieldTitleCheck.IsChecked.Value;
            bFieldContents = cbSearchFieldContentsCheck.IsChecked.Value;
            bFieldReporter = cbSearchFieldReporterCheck.IsChecked.Value;
            bExceptTitleAd = cbCheckFieldExceptTitleAd.IsChecked.Value;
            bExceptPageAd = cbCheckFieldExceptPageAd.IsChecked.Value;
            // Field codes are appended in a fixed order. Title and reporter give "14", and all
            // three fields give "124". An empty code means no field was checked.
            string strSearchField = "";
            if (bFieldTitle)
            {
                strSearchField += "1";
            }
            if (bFieldContents)
            {
                strSearchField += "2";
            }
            if (bFieldReporter)
            {
                strSearchField += "4";
            }
            if (strSearchField == "")
            {
                CustomMessageBox.Show("제목/본문/기자명 항목을 하나 이상 선택해야 합니다.", Const.Default.MESSAGEBOX_HEADER, true);
                return;
            }

            #endregion

            #region 이전검색어 저장
            // History slots use keys made of a name and two digits, i/10 and i%10. For example,
            // i=7 gives "Keyword07" and i=12 gives "Keyword12". The scan covers the first nLimit
            // slots. The first empty slot receives the new entry. An existing slot whose prefixed
            // keyword, prefixed exclusion and field code all match ends the scan without writing,
            // so repeated searches are not stored twice. Slots after the first empty one are never
            // compared.
            INI ini = new INI("SearchInfoManual", ui.strID);

            // Limit 숫자만클 반복해서 비어있는 항목에 현재 검색어를 저장한다.
            bool bInsert = false;
            for (int i = 0; i < nLimit; i++)
            {
                if (ini.GetString("Search", "Keyword" + i / 10 + "" + i % 10) == "")
                {
                    ini.SetString("Search", "Keyword" + i / 10 + "" + i % 10, strIsOptionOR_Hidden + strKeywordInclude);
                    if (strKeywordExclude != "")
                    {
                        ini.SetString("Search", "RmKeyword" + i / 10 + "" + i % 10, strIsOptionOR_RM_Hidden + strKeywordExclude);
                    }
                    else
                    {
                        ini.SetString("Search", "RmKeyword" + i / 10 + "" + i % 10, "");
                    }
                    ini.SetString("Search", "SearchField" + i / 10 + "" + i % 10, strSearchField);
                    bInsert = true;
                    break;
                }
                else
                {
                    string sSearchKeyword = ini.GetString("Search", "Keyword" + i / 10 + "" + i % 10);
                    string sSearchRmKeyword = ini.GetString("Search", "RmKeyword" + i / 10 + "" + i % 10);
                    string sSearchField = ini.GetString("Search", "SearchField" + i / 10 + "" + i % 10);

                    if (sSearchKeyword == strIsOptionOR_Hidden + strKeywordInclude && sSearchRmKeyword == strIsOptionOR_RM_Hidden + strKeywordExclude && sSearchField == strSearchField)
                    {
                        bInsert = true;
                        break;
                    }
                }
            }

            // Limit 숫자만큼 저장할 공간이 없다면 최상위 검색어 항목을 지우고 하나씩 임시 저장한다. 맨 마지막 검색항목에는 지금 검색어를 저장한다.
            if (!bInsert)
            {
                for (int i = 0; i < nLimit - 1; i++)
                {
                    ini.SetString("Search", "Keyword" + i / 10 + "" + i % 10, ini.GetString("Search", "Keyword" + (i + 1) / 10 + "" + (i + 1) % 10));
                    ini.SetString("Search", "RmKeyword" + i / 10 + "" + i % 10, ini.GetString("Search", "RmKeyword" + (i + 1) / 10 + "" + (i + 1) % 10));
                    ini.SetString("Search", "SearchField" + i / 10 + "" + i % 10, ini.GetString("Search", "SearchField" + (i + 1) / 10 + "" + (i + 1) % 10));
                }
                ini.SetString("Search", "Keyword" + (nLimit - 1), strIsOptionOR_Hidden + strKeywordInclude);
                if (strKeywordExclude != "")
                {
                    ini.SetString("Search", "RmKeyword" + (nLimit - 1), strIsOptionOR_RM_Hidden + strKeywordExclude);
                }
                else
                {
                    ini.SetString("Search", "RmKeyword" + (nLimit - 1), "");
                }
                ini.SetString("Search", "SearchField" + (nLimit - 1), strSearchField);
            }
            #endregion

            #region 검색어 지우고 이전 검색어 채우기
            // Adds the keyword to the combo box only when the combo has no items yet. Otherwise
            // the list is left as it is.
            if (cbSearchKeywords.Items.Count == 0)
            {
                cbSearchKeywords.Items.Add("[00] " + strKeywordInclude);
            }
            #endregion

            SearchKeyword sk = new SearchKeyword();
            sk.bSelected = true;
            sk.strKeywordInclude = strKeywordInclude;
            sk.strKeywordExclude = strKeywordExclude;

            #region 날짜 생성
            // Period modes: 0 is today only. 1 is today minus two days through today, three
            // calendar days. 2 is today minus six days through today, seven calendar days. 3 is
            // tomorrow through six days ahead. 4 takes the two date editors. Any other mode leaves
            // both strings empty.
            DateTime dtEnd = new DateTime();
            DateTime dtStart = new DateTime();

            dtEnd = DateTime.Today;
            TimeSpan twoDays = new TimeSpan(2, 0, 0, 0);
            TimeSpan sixDays = new TimeSpan(6, 0, 0, 0);
            TimeSpan thirtyDays = new TimeSpan(30, 0, 0, 0);
            TimeSpan oneDay = new TimeSpan(1, 0, 0, 0);

            string sStartDate = string.Empty;
            string sEndDate = string.Empty;

            if (nSearchPeriodMode == 4)
            {
                if (isTimeSearch)
                {
                    // In time-search mode the hour and minute strings are appended after yyyyMMdd.
                    // The cast needs both editors to hold a DateTime.
                    sStartDate = ((DateTime)deStart.EditValue).ToString("yyyyMMdd") + beginHourStr + beginMinStr;
                    sEndDate = ((DateTime)deEnd.EditValue).ToString("yyyyMMdd") + endHourStr + endMinStr;

                }
                else
                {
                    sStartDate = ((DateTime)deStart.EditValue).ToString("yyyyMMdd");
                    sEndDate = ((DateTime)deEnd.EditValue).ToString("yyyyMMdd");
                }
            }
            else
            {
                switch (nSearchPeriodMode)
                {
                    // 오늘
                    case 0:
                        sStartDate = dtEnd.ToString("yyyyMMdd");
                        sEndDate = dtEnd.ToString("yyyyMMdd");
                        break;
                    case 1:
                        dtStart = dtEnd - twoDays;
                        sStartDate = dtStart.ToString("yyyyMMdd");
                        sEndDate = dtEnd.ToString("yyyyMMdd");
                        break;
                    case 2:
                        dtStart = dtEnd - sixDays;
                        sStartDate = dtStart.ToString("yyyyMMdd");
                        sEndDate = dtEnd.ToString("yyyyMMdd");
                        break;
                    // Mode 3 looks forward, from tomorrow through six days after today, so dtEnd
                    // moves forward from today here.
                    case 3:
                        dtStart = dtEnd + oneDay;
                        dtEnd = dtEnd + sixDays;
                        sStartDate = dtStart.ToString("yyyyMMdd");
                        sEndDate = dtEnd.ToString("yyyyMMdd");
                        break;
                }
            }
            #endregion

            sk.strStartDate = sStartDate;
            sk.strEndDate = sEndDate;

            sk.strSelectedMedia = strSelectedSearchMediaCodes;

            // In mode 3 the paper media list is replaced by the user's service papers whose code
            // contains "01" or "04" anywhere. Each matching code is followed by "_". For example,
            // codes A01, B02 and C04 give "A01_C04_". If nothing matches, the user's own selection
            // is kept.
            if (nSearchPeriodMode == 3)
            {
                string _strSelectMedia = "";

                foreach (string code in ui.listServicePaper)
                {
                    if (code.IndexOf("01") != -1 || code.IndexOf("04") != -1)
                    {
                        _strSelectMedia += code + "_";
                    }
                }
                if (_strSelectMedia != "")
                    sk.strSelectedMedia = _strSelectMedia;
            }
            sk.strSelectedOnlineMedia = strSelectedOnlineSearchMediaCodes;
            sk.strSelectedAirNewsMedia = strSelectedAirNewsSearchMediaCodes;

            // Only "a" maps to And. The OR radio button is the only thing that yields "o", which
            // maps to Or.
            if (strIsOptionOR == "a")
                sk.IsAndOr = AndOr.And;
            else
                sk.IsAndOr = AndOr.Or;

            // Saves a snapshot of this search under ManualSearchInfoBackup. FirstPageSearch is
            // always written as false here, and the option values are the hidden "0"/"1" codes.
            ini.SetInteger("ManualSearchInfoBackup", "SearchMode", nSearchPeriodMode);
            ini.SetString("ManualSearchInfoBackup", "SearchKeyword", strKeywordInclude);
            ini.SetString("ManualSearchInfoBackup", "SearchKeyword2", strKeywordExclude);
            ini.SetString("ManualSearchInfoBackup", "MediaList", strSelectedSearchMediaCodes);
            ini.SetString("ManualSearchInfoBackup", "MediaListOnline", strSelectedOnlineSearchMediaCodes);
            ini.SetString("ManualSearchInfoBackup", "MediaListAirNews", strSelectedAirNewsSearchMediaCodes);
            ini.SetBoolean("ManualSearchInfoBackup", "PaperMediaDisable", bPaperMediaSearchDisable);
            ini.SetBoolean("ManualSearchInfoBackup", "OnlineMediaDisable", bOnlineMediaSearchDisable);
            ini.SetBoolean("ManualSearchInfoBackup", "AirNewsMediaDisable", bAirNewsMediaSearchDisable);
            ini.SetBoolean("ManualSearchInfoBackup", "FirstPageSearch", false);
            ini.SetString("ManualSearchInfoBackup", "SearchOption", strIsOptionOR_Hidden);
            ini.SetString("ManualSearchInfoBackup", "SearchDateFrom", sStartDate);
            ini.SetString("ManualSearchInfoBackup", "SearchDateTo", sEndDate);
            ini.SetString("ManualSearchInfoBackup", "SearchOptionRM", strIsOptionOR_RM_Hidden);
            ini.SetBoolean("ManualSearchInfoBackup", "CheckFieldTitle", bFieldTitle);
            ini.SetBoolean("ManualSearchInfoBackup", "CheckFieldContents", bFieldContents);
            ini.SetBoolean("ManualSearchInfoBackup", "CheckFieldReporter", bFieldReporter);
            ini.SetBoolean("ManualSearchInfoBackup", "CheckFieldExceptTitleAd", bExceptTitleAd);
            ini.SetBoolean("ManualSearchInfoBackup", "CheckFieldExceptPageAd", bExceptPageAd);

            // 이전 정보 업로드
            Mouse.OverrideCursor = Cursors.Wait;
            // The upload finishes synchronously, under a wait cursor, before the search starts.
            UploadManualSearchInfoFile();
            Mouse.OverrideCursor = null;

            // Paper media comes from sk.strSelectedMedia, so the mode-3 override applies. Online
            // and air media are passed straight from the fields.
            Searching(searchData, this, si, "수동 검색", strIsOptionOR, strIsOptionOR_RM, sStartDate, sEndDate, sk.strSelectedMedia, strSelectedOnlineSearchMediaCodes, strSelectedAirNewsSearchMediaCodes, strKeywordInclude, strKeywordExclude, bFieldTitle, bFieldContents, bFieldReporter, bExceptTitleAd, bExceptPageAd, "", "", bPaperMediaSearchDisable, bOnlineMediaSearchDisable, bAirNewsMediaSearchDisable, bMorpMode);
        }

        /// <summary>
        /// 수동 검색 - 커스텀 질의(통합검색) 검색
        /// </summary>
        /// <param name="bMorpMode">N-Gram 검색 전역적으로 사용 유무</param>
        public void SearchCustomQueryStart(bool bMorpMode)
        {
            // Runs the free-text query from the second tab. Unlike SearchStart it does not filter
            // characters, so quotes and query operators reach the search as typed. It writes no
            // history and reads no field checkboxes.
            try
            {
                buttonSearchStart.Focus();
                Keyboard.Focus(buttonSearchStart);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            string strKeywordInclude = tb_advanceSearch.Text;

            #region 검색키워드 유효성 검사
            // Only tabs, commas and semicolons become spaces before runs of spaces are collapsed.
            // For example, "A, B;C" becomes "A  B C" and then "A B C".
            strKeywordInclude = strKeywordInclude.Replace("\t", " ");
            strKeywordInclude = strKeywordInclude.Replace(",", " ");
            strKeywordInclude = strKeywordInclude.Replace(";", " ");
            strKeywordInclude = strKeywordInclude.TrimStart();
            strKeywordInclude = strKeywordInclude.TrimEnd();
            while (strKeywordInclude.Contains("  "))
            {
                strKeywordInclude = strKeywordInclude.Replace("  ", " ");
            }

            if (strKeywordInclude.Length < 1)
            {
                CustomMessageBox.Show("검색어를 입력하고 검색을 시도해주세요.", Const.Default.MESSAGEBOX_HEADER, true);
                return;
            }
            #endregion

            INI ini = new INI("SearchInfoManual", ui.strID);

            #region 날짜 구하기
            // Same period modes as SearchStart, but mode 3 here does not replace the paper media
            // list.
            DateTime dtEnd = new DateTime();
            DateTime dtStart = new DateTime();

            dtEnd = DateTime.Today;
            TimeSpan twoDays = new TimeSpan(2, 0, 0, 0);
            TimeSpan sixDays = new TimeSpan(6, 0, 0, 0);
            TimeSpan thirtyDays = new TimeSpan(30, 0, 0, 0);
            TimeSpan oneDay = new TimeSpan(1, 0, 0, 0);

            string sStartDate = string.Empty;
            string sEndDate = string.Empty;

            if (nSearchPeriodMode == 4)
            {
                if (isTimeSearch)
                {
                    sStartDate = ((DateTime)deStart.EditValue).ToString("yyyyMMdd") + beginHourStr + beginMinStr;
                    sEndDate = ((DateTime)deEnd.EditValue).ToString("yyyyMMdd") + endHourStr + endMinStr;
                }
                else
                {
                    sStartDate = ((DateTime)deStart.EditValue).ToString("yyyyMMdd");
                    sEndDate = ((DateTime)deEnd.EditValue).ToString("yyyyMMdd");
                }
            }
            else
            {
                switch (nSearchPeriodMode)
                {
                    // 오늘
                    case 0:
                        sStartDate = dtEnd.ToString("yyyyMMdd");
                        sEndDate = dtEnd.ToString("yyyyMMdd");
                        break;
                    case 1:
                        dtStart = dtEnd - twoDays;
                        sStartDate = dtStart.ToString("yyyyMMdd");
                        sEndDate = dtEnd.ToString("yyyyMMdd");
                        break;
                    case 2:
                        dtStart = dtEnd - sixDays;
                        sStartDate = dtStart.ToString("yyyyMMdd");
                        sEndDate = dtEnd.ToString("yyyyMMdd");
                        break;
                    case 3:
                        dtStart = dtEnd + oneDay;
                        dtEnd = dtEnd + sixDays;
                        sStartDate = dtStart.ToString("yyyyMMdd");
                        sEndDate = dtEnd.ToString("yyyyMMdd");
                        break;
                }
            }
            #endregion

            bool bExceptTitleAd = false;
            bool bExceptPageAd = false;

            // Only the two ad-exclusion checkboxes apply to a custom query. The title, body and
            // reporter field options are not read.
            bExceptTitleAd = cbCheckFieldExceptTitleAd.IsChecked.Value;
            bExceptPageAd = cbCheckFieldExceptPageAd.IsChecked.Value;

            // 이전 정보 업로드
            Mouse.OverrideCursor = Cursors.Wait;
            UploadManualSearchInfoFile();
            Mouse.OverrideCursor = null;

            // The final false means the query is not limited to headlines.
            SearchingCustomQuery(searchData, this, si, "수동 검색", sStartDate, sEndDate, strSelectedSearchMediaCodes, strSelectedOnlineSearchMediaCodes, strSelectedAirNewsSearchMediaCodes, strKeywordInclude, "", "", bPaperMediaSearchDisable, bOnlineMediaSearchDisable, bAirNewsMediaSearchDisable, bExceptTitleAd, bExceptPageAd, bMorpMode, false);
        }

        /// <summary>
        /// 수동 검색 - 커스텀 질의(통합검색) 검색
        /// </summary>
        /// <param name="_keywords">검색 키워드</param>
        /// <param name="_bMorpMode">N-Gram 검색 전역적으로 사용 유무</param>
        public void SearchCustomQueryStart(string _keywords, string _papermedia, string _onlinemedia, string _airmedia, bool _bMorpMode, bool _bOnlyHead)
        {
            string strKeywordInclude = _keywords;

            #region 검색키워드 유효성 검사
            // Same character filter as SearchStart, so only letters, digits, the listed scripts,
            // &, '.', '·' and hyphens remain.
            strKeywordInclude = strKeywordInclude.Replace("\t", " ");
            strKeywordInclude = strKeywordInclude.Replace("-", "〓");
            strKeywordInclude = System.Text.RegularExpressions.Regex.Replace(strKeywordInclude, @"[^a-zA-Z0-9가-힣一-龥&〓.·]", " ", System.Text.RegularExpressions.RegexOptions.Singleline);
            strKeywordInclude = strKeywordInclude.Replace("〓", "-");
            while (strKeywordInclude.IndexOf("  ") != -1)
            {
                strKeywordInclude = strKeywordInclude.Replace("  ", " ");
            }
            strKeywordInclude = strKeywordInclude.TrimStart();
            strKeywordInclude = strKeywordInclude.TrimEnd();
            #endregion

            // A keyword that contains a space is wrapped in double quotes, so it is sent as one
            // phrase. For example, "삼성 전자" becomes "\"삼성 전자\"", while "삼성" stays unquoted.
            string strMorpKeyword = strKeywordInclude;
            if (strMorpKeyword.IndexOf(" ") != -1)
            {
                strMorpKeyword = "\"" + strKeywordInclude + "\"";
            }
            #region 날짜 구하기
            // This overload always searches today only, whatever nSearchPeriodMode holds.
            DateTime dtBegin = DateTime.Today;
            string sStartDate = dtBegin.ToString("yyyyMMdd");
            string sEndDate = dtBegin.ToString("yyyyMMdd");
            #endregion

            SearchKeyword sk = new SearchKeyword();
            sk.bSelected = true;
            sk.strCustomQuery = strMorpKeyword;
            sk.strStartDate = sStartDate;
            sk.strEndDate = sEndDate;

            // An empty media argument means every code of that kind from mediaData. A non-empty
            // argument is used exactly as given.
            if (_papermedia == "")
            {
                sk.strSelectedMedia = mediaData.GetAllPaperMediaCodeString();
            }
            else
            {
                sk.strSelectedMedia = _papermedia;
            }

            if (_onlinemedia == "")
            {
                sk.strSelectedOnlineMedia = mediaData.GetAllOnlineMediaCodeString();
            }
            else
            {
                sk.strSelectedOnlineMedia = _onlinemedia;
            }

            if (_airmedia == "")
            {
                sk.strSelectedAirNewsMedia = mediaData.GetAllAirNewsMediaCodeString();
            }
            else
            {
                sk.strSelectedAirNewsMedia = _airmedia;
            }
            // 이전 정보 업로드
            Mouse.OverrideCursor = Cursors.Wait;
            UploadManualSearchInfoFile();
            Mouse.OverrideCursor = null;

            // The disable flags still come from the window's fields, and both ad exclusions are
            // false.
            SearchingCustomQuery(searchData, this, si, "수동 검색", sStartDate, sEndDate, sk.strSelectedMedia, sk.strSelectedOnlineMedia, sk.strSelectedAirNewsMedia, strMorpKeyword, "", "", bPaperMediaSearchDisable, bOnlineMediaSearchDisable, bAirNewsMediaSearchDisable, false, false, _bMorpMode, _bOnlyHead);
        }
        #endregion

        #region 마우스의 제어권을 treeview로 강제 전환

        /// <summary>
        /// Hovering over the tree gives it keyboard focus. If the sender is not a TreeView, tree is
        /// null and the resulting exception is caught and traced.
        /// </summary>
        private void treeSearchResultGroups_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                TreeView tree = sender as TreeView;
                tree.Focus();
                Keyboard.Focus(tree);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        #endregion

        #region 검색그룹 선택시 검색결과 가져오기 - SearchVisualTree(DependencyObject targetElement)
        /// <summary>
        /// Walks the visual tree depth-first. Each checked CheckBox's Uid is matched against
        /// strKeywordUID of the groups in every root folder and its subfolders, and matches are
        /// added to colSelectedSearchGroup. The walk does not descend into a CheckBox's own
        /// children. The list is never cleared here, so a caller that does not clear it first can
        /// collect the same group more than once.
        /// </summary>
        private void SearchVisualTree(DependencyObject targetElement)
        {
            var count = VisualTreeHelper.GetChildrenCount(targetElement);
            // An element with no visual children ends this branch of the recursion.
            if (count == 0)
                return;
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(targetElement, i);
                if (child is CheckBox)
                {
                    CheckBox cb = (CheckBox)child;
                    if ((bool)cb.IsChecked)
                    {
                        foreach (SearchGroupFolder rootFolder in searchData.colSearchGroupFolder)
                        {
                            foreach (SearchGroup sg in rootFolder.colSearchGroup)
                            {
                                if (cb.Uid.ToString() == sg.strKeywordUID)
                                {
                                    colSelectedSearchGroup.Add(sg);
                                }
                            }
                            foreach (SearchGroupFolder folder in rootFolder.colSearchGroupFolder)
                            {
                                foreach (SearchGroup sg in folder.colSearchGroup)
                                {
                                    if (cb.Uid.ToString() == sg.strKeywordUID)
                                    {
                                        colSelectedSearchGroup.Add(sg);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    SearchVisualTree(child);
                }
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Raises a change notice on every set, even when the value is the same, so bindings to the
        /// help visibility always re-read it.
        /// </summary>
        public Visibility helpVisibility
        {
            get
            {
                return this._helpVisibility;
            }
            set
            {
                this._helpVisibility = value;
                OnPropertyChanged("helpVisibility");
            }
        }
    }
}
