/*
 * Represents one numbered results page of one search type (Paper, Online, AirNews or Union) within
 * a search group. SearchExAsync runs only in single-search mode. It builds the type's query XML,
 * posts it URL-encoded to the search API, and has the type's JSON parser load results for this
 * page. It then merges the page's articles into the type's running list and into the lists of
 * related types. The per-type lists are reached by position in colSearchGroupType, using the order
 * recorded in searchData.listSearchTypeOrder. Property-change events and an optional ListView
 * refresh let the UI pick up the new results.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Security.Cryptography;
using System.IO;
using log4net;
using System.Data;

namespace TelriTix
{
    public class SearchGroupPage : INotifyPropertyChanged
    {
        /// <summary>
        /// Main window; supplies the search server address, the application data path and the
        /// AirNews enable switch.
        /// </summary>
        MainWindow window;
        private ObservableCollection<Article> _colSearchArticle = new ObservableCollection<Article>();
        public SortAdorner SortAdorner = null;

        //사용자가 검색어를 입력한 후 최초 검색한 문서
        public ObservableCollection<Article> colSearchArticleOrg;
        /// <summary>
        /// Turned on when a search starts; SearchExAsync returns 0 immediately while it is true,
        /// which guards against re-entry.
        /// </summary>
        public bool IsLoading { get; set; }

        private SearchGroupType SearchGroupType;
        private bool _IsSelectAll;

        private string _strCurTabPageNum;

        private bool _isWaiting;

        /// <summary>
        /// The page is given 0-based and stored as 1-based text, so page 0 shows as "1";
        /// SearchExAsync converts it back.
        /// </summary>
        public SearchGroupPage(SearchGroupType SearchGroupType, int page, MainWindow _window)
        {
            window = _window;
            this.SearchGroupType = SearchGroupType;
            strCurTabPageNum = (page + 1).ToString();
            IsLoading = false;
        }

        public bool IsSelectAll
        {
            get { return _IsSelectAll; }
            set
            {
                _IsSelectAll = value;
                OnPropertyChanged("IsSelectAll");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public string strCurTabPageNum
        {
            get { return _strCurTabPageNum; }
            set
            {
                _strCurTabPageNum = value;
                OnPropertyChanged("strCurTabPageNum");
            }
        }

        public ObservableCollection<Article> colSearchArticle
        {
            get { return _colSearchArticle; }
            set
            {
                _colSearchArticle = value;
                OnPropertyChanged("colSearchArticle");
            }
        }

        /// <summary>
        /// Path appended to the search server host. Its "/nsearch/" segment can be swapped for a
        /// path taken from Server.ini.
        /// </summary>
        static string strSearchExApi = "/nsearch/listUTF8";

        /// <summary>
        /// Returns the page total reported by the parser for this page's type. It returns 0 when a
        /// search is already running, when single-search mode is off, or when AirNews is disabled
        /// for an AirNews page. The optional ListView is refreshed afterwards and gets the window's
        /// container-status handler attached.
        /// </summary>
        public async Task<int> SearchExAsync(ListView listview = null)
        {
            int totalpagecount = 0;

            if (IsLoading)
                return totalpagecount;

            isWaiting = true;
            IsLoading = true;

            // Brackets the request with the group's start/end flags; bEndSearch is set again after
            // the type branches, whichever branch ran.
            SearchGroupType.SearchGroup.bStartSearch = true;
            SearchGroupType.SearchGroup.bEndSearch = false;

            string strSearchExApiAddr = "http://" + window.si.GetServerAddress("SEARCH_API_SERVER") + strSearchExApi;

            //SERVER.INI 파일에서 서버 주소를 구한다.
            string strSharedDiskPath = window.li.strApplicationDataPath;
            string strServerIni = strSharedDiskPath + Path.DirectorySeparatorChar + "Server.ini";
            // Server.ini is read from the application data folder on every search, so edits to it
            // apply to the next call.
            INI ini = new INI(strServerIni, true);
            string strSearchExApiPath = ini.GetString("UserServer", "SEARCH_API_PATH");
            if (strSearchExApiPath != null && strSearchExApiPath != "")
            {
                strSearchExApiAddr = strSearchExApiAddr.Replace("/nsearch/", strSearchExApiPath);
                strSearchExApiAddr = strSearchExApiAddr.Replace("/nsearchDev/", strSearchExApiPath);
            }

            // Positions of each type in the group's order list, used as indexes into
            // colSearchGroupType. This relies on colSearchGroupType being laid out in the same
            // order as listSearchTypeOrder.
            int nPaperIndex = SearchGroupType.SearchGroup.searchData.listSearchTypeOrder.IndexOf(SearchGroupPageType.Paper);
            int nOnlineIndex = SearchGroupType.SearchGroup.searchData.listSearchTypeOrder.IndexOf(SearchGroupPageType.Online);
            int nAirNewsIndex = SearchGroupType.SearchGroup.searchData.listSearchTypeOrder.IndexOf(SearchGroupPageType.AirNews);
            int nUnionIndex = SearchGroupType.SearchGroup.searchData.listSearchTypeOrder.IndexOf(SearchGroupPageType.Union);

            // Back to the 0-based page the query builders expect: tab "3" requests page 2.
            int page = int.Parse(strCurTabPageNum) - 1;

            if (SearchGroupType.Type == SearchGroupPageType.Paper)
            {
                if (SearchGroupType.SearchGroup.IsSingleSearchMode)
                {
                    string query = "";
                    // Press-release mode swaps in a separate query builder; the request and
                    // parsing steps that follow are the same for both.
                    if(!SearchGroupType.SearchGroup.PressReleaseSearchMode)
                        query = SearchGroupType.MakePaperSingleSearchQueryXML(page);
                    else
                        query = SearchGroupType.MakePaperSingleSearchQueryXML_PressRelease(page);
                    
                    // The XML is encoded from its UTF-8 bytes so it can travel as the single
                    // smQuery form value.
                    query = HttpUtility.UrlEncode(Encoding.UTF8.GetBytes(query));
                    string param = "smQuery=" + query;
                    // A fresh GUID on each call makes every request's parameter string different,
                    // even for identical queries.
                    param += "&dummy=" + new Util().MakeGUID();

                    string retData = await SearchGroupType.SearchGroup.si.GetHttpDataAsync(strSearchExApiAddr, param, 1, false, 0);
                    totalpagecount = await SearchGroupType.ParseJSON(retData, this);

                    // Articles the parser placed on this page are merged into this type's running
                    // list and into the Union type's list; articles a list already contains are
                    // skipped, so repeating a search does not duplicate entries.
                    foreach (Article art in colSearchArticle)
                    {
                        if (!SearchGroupType.colAllSearchArticle.Contains(art))
                            SearchGroupType.colAllSearchArticle.Add(art);

                        if (!SearchGroupType.SearchGroup.colSearchGroupType[nUnionIndex].colAllSearchArticle.Contains(art))
                            SearchGroupType.SearchGroup.colSearchGroupType[nUnionIndex].colAllSearchArticle.Add(art);
                    }
                }
            }
            else if (SearchGroupType.Type == SearchGroupPageType.Online)
            {
                if (SearchGroupType.SearchGroup.IsSingleSearchMode)
                {
                    string query = "";
                    if (!SearchGroupType.SearchGroup.PressReleaseSearchMode)
                        query = SearchGroupType.MakeOnlineSingleSearchQueryXML(page);
                    else
                        query = SearchGroupType.MakeOnlineSingleSearchQueryXML_PressRelease(page);

                    query = HttpUtility.UrlEncode(Encoding.UTF8.GetBytes(query));
                    string param = "smQuery=" + query;
                    param += "&dummy=" + new Util().MakeGUID();

                    string retData = await SearchGroupType.SearchGroup.si.GetHttpDataAsync(strSearchExApiAddr, param, 1, false, 0);
                    totalpagecount = await SearchGroupType.ParseOnlineJSON(retData, this);

                    //Group에 대한 모든 기사 목록 추가.
                    foreach (Article art in colSearchArticle)
                    {
                        if (!SearchGroupType.colAllSearchArticle.Contains(art))
                            SearchGroupType.colAllSearchArticle.Add(art);
                        if (!SearchGroupType.SearchGroup.colSearchGroupType[nUnionIndex].colAllSearchArticle.Contains(art))
                            SearchGroupType.SearchGroup.colSearchGroupType[nUnionIndex].colAllSearchArticle.Add(art);
                    }
                }
            }
            else if (SearchGroupType.Type == SearchGroupPageType.AirNews)
            {
                // AirNews pages search only when the window's media data enables AirNews;
                // otherwise nothing is requested and 0 is returned.
                if (window.MediaData.AirNewsEnable)
                {
                    if (SearchGroupType.SearchGroup.IsSingleSearchMode)
                    {
                        string query = "";
                        if (!SearchGroupType.SearchGroup.PressReleaseSearchMode)
                            query = SearchGroupType.MakeAirNewsSingleSearchQueryXML(page);
                        else
                            query = SearchGroupType.MakeAirNewsSingleSearchQueryXML_PressRelease(page);

                        query = HttpUtility.UrlEncode(Encoding.UTF8.GetBytes(query));
                        string param = "smQuery=" + query;
                        param += "&dummy=" + new Util().MakeGUID();

                        string retData = await SearchGroupType.SearchGroup.si.GetHttpDataAsync(strSearchExApiAddr, param, 1, false, 0);
                        totalpagecount = await SearchGroupType.ParseAirNewsJSON(retData, this);

                        //Group에 대한 모든 기사 목록 추가.
                        foreach (Article art in colSearchArticle)
                        {
                            if (!SearchGroupType.colAllSearchArticle.Contains(art))
                                SearchGroupType.colAllSearchArticle.Add(art);
                            if (!SearchGroupType.SearchGroup.colSearchGroupType[nAirNewsIndex].colAllSearchArticle.Contains(art))
                                SearchGroupType.SearchGroup.colSearchGroupType[nAirNewsIndex].colAllSearchArticle.Add(art);
                        }
                    }
                }
            }
            else if (SearchGroupType.Type == SearchGroupPageType.Union)
            {
                if (SearchGroupType.SearchGroup.IsSingleSearchMode)
                {
                    string query = "";
                    if (!SearchGroupType.SearchGroup.PressReleaseSearchMode)
                        query = SearchGroupType.MakeUnionSingleSearchQueryXML(page, window.MediaData.AirNewsEnable);
                    else
                        query = SearchGroupType.MakeUnionSingleSearchQueryXML_PressRelease(page, window.MediaData.AirNewsEnable);

                    query = HttpUtility.UrlEncode(Encoding.UTF8.GetBytes(query));
                    string param = "smQuery=" + query;
                    param += "&dummy=" + new Util().MakeGUID();

                    string retData = await SearchGroupType.SearchGroup.si.GetHttpDataAsync(strSearchExApiAddr, param, 1, false, 0);
                    totalpagecount = await SearchGroupType.ParseUnionJSON(retData, this);

                    //Group에 대한 모든 기사 목록 추가.
                    foreach (Article art in colSearchArticle)
                    {
                        if (!SearchGroupType.colAllSearchArticle.Contains(art))
                            SearchGroupType.colAllSearchArticle.Add(art);

                        // The Union search returns mixed articles, so each one is routed by its
                        // nArticleMode into the matching Paper, Online or AirNews running list as
                        // well as the Union list. Articles with any other mode stay only in the
                        // Union list.
                        if (art.nArticleMode == ArticleMode.PaperArticle)
                        {
                            if (!SearchGroupType.SearchGroup.colSearchGroupType[nPaperIndex].colAllSearchArticle.Contains(art))
                                SearchGroupType.SearchGroup.colSearchGroupType[nPaperIndex].colAllSearchArticle.Add(art);
                        }
                        else if (art.nArticleMode == ArticleMode.OnlineArticle)
                        {
                            if (!SearchGroupType.SearchGroup.colSearchGroupType[nOnlineIndex].colAllSearchArticle.Contains(art))
                                SearchGroupType.SearchGroup.colSearchGroupType[nOnlineIndex].colAllSearchArticle.Add(art);
                        }
                        else if (art.nArticleMode == ArticleMode.AirNewsArticle)
                        {
                            if (!SearchGroupType.SearchGroup.colSearchGroupType[nAirNewsIndex].colAllSearchArticle.Contains(art))
                                SearchGroupType.SearchGroup.colSearchGroupType[nAirNewsIndex].colAllSearchArticle.Add(art);
                        }
                    }
                }
            }
            
            SearchGroupType.SearchGroup.bEndSearch = true;

            // Raised even when no request was made, so bindings re-read colSearchArticle in every
            // completed call.
            OnPropertyChanged("colSearchArticle");

            if (listview != null)
            {
                try
                {
                    // Removing the handler before adding it keeps it attached exactly once,
                    // however many searches run on the same ListView.
                    listview.ItemContainerGenerator.StatusChanged -= new EventHandler(SearchGroupType.SearchGroup.window.ItemContainerGenerator_StatusChanged);
                    listview.ItemContainerGenerator.StatusChanged += new EventHandler(SearchGroupType.SearchGroup.window.ItemContainerGenerator_StatusChanged);
                    // The refresh is marshalled onto the window's dispatcher, because the code
                    // after the awaits is not guaranteed to be on the UI thread.
                    SearchGroupType.SearchGroup.window.Dispatcher.Invoke(new Action(() => listview.Items.Refresh()));
                }
                catch (Exception e)
                {
                    // A failed refresh is only traced, so the search result is still returned.
                    Trace.WriteLine(e.Message);
                }
            }
            isWaiting = false;

            return totalpagecount;
        }

        /// <summary>
        /// Bindable busy flag, on from the start of a search until after the ListView refresh; it
        /// is not set for calls that return early.
        /// </summary>
        public bool isWaiting
        {
            get { return _isWaiting; }
            set
            {
                _isWaiting = value;
                OnPropertyChanged("isWaiting");
            }
        }
    }
}
