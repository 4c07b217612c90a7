/*
 * Builds press-release search requests from the current keywords, date range, sort keys and
 * categories, sends them to a remote list service, and turns each JSON reply into pages of
 * PressRelease items that are bound to the main window's list views. Any keyword edit goes through
 * OnPropertyChanged, which calls RefreshKeyword. RefreshKeyword rebuilds the keyword controls and
 * then calls GetPressReleaseSearchPage(true) for a fresh search. GetPressReleaseSearchPage
 * serialises the state with MakeSearchQueryJSON and asks for page CurPage + 1. On the first reply
 * it creates one placeholder per server page. Later calls fill a placeholder only when it is not
 * yet Init, and otherwise just rebind it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.IO.Compression;
using System.Runtime.Serialization.Json;
using System.Diagnostics;
using System.Web;

namespace TelriTix
{
    /// <summary>
    /// Holds the press-release search state (keywords, dates, sort, categories) and the result
    /// pages; it also drives the search panel of the window directly.
    /// </summary>
    public class PressReleaseSearch : INotifyPropertyChanged
    {
        /// <summary>
        /// The window whose named controls (keyword panel, search grid, result tab and list view)
        /// this class writes to directly, and whose category list is used to resolve divisions.
        /// </summary>
        public MainWindow window;
        /// <summary>
        /// Server info used for the HTTP request in GetPressReleaseSearchPage; it is a clone made
        /// in the constructor.
        /// </summary>
        public ServerInfo si;

        // Property Changed EventHandler
        public event PropertyChangedEventHandler PropertyChanged;

        // notify the property was changed
        public void OnPropertyChanged(string info)
        {
            // Handlers run before the keyword refresh below, so they see the changed keyword list
            // while the result pages are still the old ones.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));

            }
            // Every AddKeyword, RemoveKeyword, ResetKeyword and ChangeStateSearchKeyword call ends
            // here, so each keyword edit costs one server request.
            if (info == "listPressReleaseSearchKeyword")
            {
                // Only the keyword list name gets here; date, sort and page changes reach the
                // handlers but start no search.
                RefreshKeyword();


            }
        }

        // 검색 결과 페이지 컬렉션
        public ObservableCollection<PressReleaseSearchPage> colPressReleaseSearchPage = new ObservableCollection<PressReleaseSearchPage>();

        // 검색 키워드 리스트
        public List<PressReleaseSearchKeyword> listPressReleaseSearchKeyword = new List<PressReleaseSearchKeyword>();

      
        // 검색 기간
        private string _BeginDate = DateTime.Today.ToString("yyyy-MM-dd");
        /// <summary>
        /// Both dates start as today, so the first search covers a single day. Their setters raise
        /// a change but send no request.
        /// </summary>
        private string _EndDate = DateTime.Today.ToString("yyyy-MM-dd");

       
        //보도자료 분류 리스트
        public List<PressReleaseCategory> ListIncludeCategory = new List<PressReleaseCategory>();

        //검색결과의 페이지당 개수
        public int CountPerPage = 1000;

        // 검색결과 정렬기준
        private int _SearchResultNameIndex1;
        /// <summary>
        /// -1 means no second or third sort key; ListSortField and ListSortDirection skip -1
        /// entries.
        /// </summary>
        private int _SearchResultNameIndex2 = -1;
        private int _SearchResultNameIndex3 = -1;

        // 검색결과 정렬방식
        private int _SearchResultSortIndex1 = 1;
        /// <summary>
        /// The first sort direction starts at 1 and the first sort field at 0. Both are cast to
        /// enums in ListSortDirection and ListSortField, so what they mean comes from those enum
        /// values.
        /// </summary>
        private int _SearchResultSortIndex2 = -1;
        private int _SearchResultSortIndex3 = -1;

        // 검색 필드 및 세부옵션
        public string ArticleSearchOption_tgtField = "morp_title morp_title_sub morp_content";
        // 일치 기준
        public int ArticleSearchOption_minMatch = 70;
        // 일치 기준 단위 : percent, count
        public string ArticleSearchOption_minMatchType = "percent";
        // 출력 원문 길이 
        public int ArticleSearchOption_matchLength = 300;



        public Search RelatedArticleSearch;
        public SearchGroupFolder PRSearchGroupFolder;


        /// <summary>
        /// Takes its own clone of the window's server info, so later changes to window.si are not
        /// seen here.
        /// </summary>
        public PressReleaseSearch(MainWindow _window)
        {
            // The window must already have si set, because it is cloned on the next line.
            window = _window;
            si = window.si.Clone();

            RelatedArticleSearch = new Search(window);
            // The folder is given the same Search instance that RelatedArticleSearch holds, so
            // both refer to one object.
            PRSearchGroupFolder = new SearchGroupFolder("보도자료 관련 기사 검색", RelatedArticleSearch);

            // ListSortField and ListSortDirection build a new list on each get, so these Add calls
            // change nothing stored.
            ListSortField.Add("bt");
            ListSortDirection.Add("a");
        }
        /// <summary>
        /// Duplicates are not checked: adding the same text twice gives two entries, and both
        /// appear in the query string. Each call also triggers a full control rebuild and a new
        /// request.
        /// </summary>
        public void AddKeyword(string _keyword, bool _include)
        {
            PressReleaseSearchKeyword k = new PressReleaseSearchKeyword(_keyword, _include);
            listPressReleaseSearchKeyword.Add(k);
            OnPropertyChanged("listPressReleaseSearchKeyword");
        }
        /// <summary>
        /// List.IndexOf and Remove compare using the keyword type's Equals.
        /// </summary>
        public void RemoveKeyword(PressReleaseSearchKeyword _key)
        {
            // Removing a keyword not in the list is a no-op and raises no change.
            if (listPressReleaseSearchKeyword.IndexOf(_key) > -1)
            {
                listPressReleaseSearchKeyword.Remove(_key);
                OnPropertyChanged("listPressReleaseSearchKeyword");
            }
        }
        /// <summary>
        /// The change is raised even when the list was already empty. A reset therefore always
        /// rebuilds the panel and sends a search with empty includeW and exclusionW.
        /// </summary>
        public void ResetKeyword()
        {
            listPressReleaseSearchKeyword.Clear();
            OnPropertyChanged("listPressReleaseSearchKeyword");
        }
        public void ChangeStateSearchKeyword(PressReleaseSearchKeyword _key)
        {
            // Only a keyword already in the list is toggled; an unknown one is ignored and no
            // search runs.
            if (listPressReleaseSearchKeyword.IndexOf(_key) > -1)
            {
                // Toggles in place; a disabled keyword stays listed but is left out of IncludeKWD
                // and ExcludeKWD.
                _key.IsEnabled = !_key.IsEnabled;
                OnPropertyChanged("listPressReleaseSearchKeyword");
            }
        }

        // 키워드 컨트롤 다시 그리기
        public void RefreshKeyword()
        {
            // Controls are rebuilt from scratch rather than updated, so every keyword change
            // discards and recreates every CustomKeywordGrid.
            window.panelPressReleaseSearchKeyword.Children.Clear();
            if (listPressReleaseSearchKeyword.Count == 0)
            {
                // Row 2 of the search grid holds the keyword panel. Height 0 hides it when there
                // are no keywords; 30 shows it otherwise.
                window.PressReleaseSearchGrid.RowDefinitions[2].Height = new GridLength(0);
            }
            else
            {
                window.PressReleaseSearchGrid.RowDefinitions[2].Height = new GridLength(30);
                foreach (PressReleaseSearchKeyword k in listPressReleaseSearchKeyword)
                {
                    CustomKeywordGrid kwdGrid = new CustomKeywordGrid(window, this, null);
                    kwdGrid.DataContext = k;
                    window.panelPressReleaseSearchKeyword.Children.Add(kwdGrid);
                }
            }
            // Always a reset search, so any cached pages are dropped.
            GetPressReleaseSearchPage(true);
        }

        // include keyword string 

        public string IncludeKWD
        {
            get
            {
                // Worked example: enabled isAnd keywords "tax" and "fee", plus a disabled "vat"
                // and an empty one, build "tax fee " and trim to "tax fee". No matching keyword
                // gives an empty string.
                string KWD = "";
                foreach (PressReleaseSearchKeyword k in listPressReleaseSearchKeyword)
                {
                    if (k.IsEnabled && k.isAnd && k.keyword != "")
                    {
                        KWD += k.keyword + " ";
                    }
                }
                KWD = KWD.Trim();
                return KWD;
            }
        }

        // exclude keyword string 
        public string ExcludeKWD
        {
            get
            {
                // Same rule as IncludeKWD, but for entries whose isAnd is false. Each enabled
                // keyword therefore lands in exactly one of the two strings.
                string KWD = "";
                foreach (PressReleaseSearchKeyword k in listPressReleaseSearchKeyword)
                {
                    if (k.IsEnabled && !k.isAnd && k.keyword != "")
                    {
                        KWD += k.keyword + " ";
                    }
                }
                KWD = KWD.Trim();
                return KWD;
            }
        }

        // 검색조건
        // 시작일 yyyy-MM-dd 형식 
        public string BeginDate
        {
            get { return _BeginDate; }
            set
            {
                // Any string is accepted. MakeSearchQueryJSON writes the dates into the JSON
                // without escaping, unlike the keyword strings.
                _BeginDate = value;
                OnPropertyChanged("BeginDate");
            }
        }
        // 종료일
        public string EndDate
        {
            get { return _EndDate; }
            set
            {
                _EndDate = value;
                OnPropertyChanged("EndDate");
            }
        }
        // 검색결과 정렬기준
        public List<string> ListSortField
        {
            get
            {
                // The first key is always emitted, so the list holds one to three entries. Casting
                // an int to an enum and calling ToString gives the member name when one is
                // defined, or the number as digits otherwise.
                List<string> lt = new List<string>();
                lt.Add(((PressReleaseSearchSortField)SearchResultNameIndex1).ToString());
                if (SearchResultNameIndex2 != -1)
                {
                    lt.Add(((PressReleaseSearchSortField)SearchResultNameIndex2).ToString());
                }
                // Index 3 is checked on its own, so a -1 second key with a set third key still
                // yields two entries.
                if (SearchResultNameIndex3 != -1)
                {
                    lt.Add(((PressReleaseSearchSortField)SearchResultNameIndex3).ToString());
                }
                return lt;
            }
        }

        // 검색결과 정렬방식
        public List<string> ListSortDirection
        {
            get
            {
                // Built the same way as ListSortField but from separate indices. The two lists
                // differ in length when their -1 settings differ.
                List<string> lt = new List<string>();
                lt.Add(((PressReleaseSearchSortDirection)SearchResultSortIndex1).ToString());
                if (SearchResultSortIndex2 != -1)
                {
                    lt.Add(((PressReleaseSearchSortDirection)SearchResultSortIndex2).ToString());
                }
                if (SearchResultSortIndex3 != -1)
                {
                    lt.Add(((PressReleaseSearchSortDirection)SearchResultSortIndex3).ToString());
                }
                return lt;
            }
        }









        /// <summary>
        /// _SearchPRTotalCount and _CurPagePRCount are public fields. Writing them directly
        /// bypasses the change notification of their properties.
        /// </summary>
        int _CurPage;
        int _TotalPageCount;
        public int _SearchPRTotalCount;
        public int _CurPagePRCount;
        /// <summary>
        /// Zero-based page index; CurPressReleaseSearchPage reads
        /// colPressReleaseSearchPage[CurPage], so it must stay below the page count.
        /// </summary>
        public int CurPage
        {
            get
            {
                return _CurPage;
            }
            set
            {
                // Nothing in this setter fetches. A caller must follow it with
                // GetPressReleaseSearchPage to load a page that is not yet Init.
                _CurPage = value;
                OnPropertyChanged("CurPage"); //PressReleaseSearchPage 에서도 등록됨 
                OnPropertyChanged("CurPressReleaseSearchPage");
            }
        }

        public int TotalPageCount
        {
            get
            {
                return _TotalPageCount;
            }
            set
            {
                // Written from the reply's pageTotal on every fetch, including fetches of later
                // pages.
                _TotalPageCount = value;
                OnPropertyChanged("TotalPageCount");
            }
        }

        public int SearchPRTotalCount
        {
            get
            {
                return _SearchPRTotalCount;
            }
            set
            {
                _SearchPRTotalCount = value;
                OnPropertyChanged("SearchPRTotalCount");
            }
        }
        public int CurPagePRCount
        {
            get
            {
                return _CurPagePRCount;
            }
            set
            {
                _CurPagePRCount = value;
                OnPropertyChanged("CurPagePRCount");
            }
        }

        /// <summary>
        /// Unlike the second and third keys, this one is never skipped. A -1 here is cast and sent
        /// like any other value.
        /// </summary>
        public int SearchResultNameIndex1
        {
            get
            {
                return _SearchResultNameIndex1;
            }
            set
            {
                _SearchResultNameIndex1 = value;
                OnPropertyChanged("SearchResultNameIndex1");
            }
        }

        public int SearchResultNameIndex2
        {
            get
            {
                return _SearchResultNameIndex2;
            }
            set
            {
                _SearchResultNameIndex2 = value;
                OnPropertyChanged("SearchResultNameIndex2");
            }
        }

        public int SearchResultNameIndex3
        {
            get
            {
                return _SearchResultNameIndex3;
            }
            set
            {
                _SearchResultNameIndex3 = value;
                OnPropertyChanged("SearchResultNameIndex3");
            }
        }

        // 검색결과 정렬방식
        public int SearchResultSortIndex1
        {
            get
            {
                return _SearchResultSortIndex1;
            }
            set
            {
                _SearchResultSortIndex1 = value;
                OnPropertyChanged("SearchResultSortIndex1");
            }
        }

        public int SearchResultSortIndex2
        {
            get
            {
                return _SearchResultSortIndex2;
            }
            set
            {
                _SearchResultSortIndex2 = value;
                OnPropertyChanged("SearchResultSortIndex2");
            }
        }

        public int SearchResultSortIndex3
        {
            get
            {
                return _SearchResultSortIndex3;
            }
            set
            {
                _SearchResultSortIndex3 = value;
                OnPropertyChanged("SearchResultSortIndex3");
            }
        }


        // 검색 JSON String
        public string MakeSearchQueryJSON(int page)
        {
            // These locals shadow the properties, so both dates are read once at the start.
            string BeginDate = this.BeginDate;
            string EndDate = this.EndDate;

            // The JSON is built by hand. With one include keyword "tax", no exclusions, no
            // categories and page 1 it reads
            // {"includeW":"tax","exclusionW":"","sDate":"…","eDate":"…","sortField":["…"],"sortDirection":["…"],"page":1,"round":1000}.
            StringBuilder searchQueryJSON = new StringBuilder();
            searchQueryJSON.Append("{");

            // keywords include
            searchQueryJSON.Append("\"includeW\":\"");
            // JavaScriptStringEncode escapes quotes and backslashes, so a keyword containing a
            // quote stays inside its JSON string value.
            searchQueryJSON.Append(HttpUtility.JavaScriptStringEncode(IncludeKWD));
            searchQueryJSON.Append("\"");

            // keywords not include
            searchQueryJSON.Append(",\"exclusionW\":\"");
            searchQueryJSON.Append(HttpUtility.JavaScriptStringEncode(ExcludeKWD));
            searchQueryJSON.Append("\"");

            // search date
            searchQueryJSON.Append(",\"sDate\":\"");
            searchQueryJSON.Append(BeginDate);
            searchQueryJSON.Append("\"");

            // search date
            searchQueryJSON.Append(",\"eDate\":\"");
            searchQueryJSON.Append(EndDate);
            searchQueryJSON.Append("\"");

            // search sort field
            searchQueryJSON.Append(",\"sortField\":[\"");

            // j counts emitted items so only items after the first get a leading comma.
            int j = 0;
            // ListSortField always yields at least one entry, so the opening bracket and quote
            // written above are always followed by a value and its closing quote.
            foreach (string s in ListSortField)
            {
                if (j > 0)
                {
                    searchQueryJSON.Append(",\"");
                }
                searchQueryJSON.Append(s);
                searchQueryJSON.Append("\"");
                j++;
            }

            searchQueryJSON.Append("]");

            // search sort direction
            searchQueryJSON.Append(",\"sortDirection\":[\"");

            // j is reset so the direction list follows the same leading-comma rule.
            j = 0;
            foreach (string s in ListSortDirection)
            {
                if (j > 0)
                {
                    searchQueryJSON.Append(",\"");
                }
                searchQueryJSON.Append(s);
                searchQueryJSON.Append("\"");
                j++;
            }

            searchQueryJSON.Append("]");

            // 보도자료 분류 선택
            j = 0;
            // The division key is written only when at least one category is selected. For
            // example, IDs A and B give ,"division":["A","B"], and an empty list adds no key at
            // all. IDs are not escaped.
            foreach (PressReleaseCategory c in ListIncludeCategory)
            {
                if (j == 0)
                {
                    searchQueryJSON.Append(",\"division\":[\"");
                }
                else
                {
                    searchQueryJSON.Append(",\"");
                }
                searchQueryJSON.Append(c.CategoryID);
                searchQueryJSON.Append("\"");
                j++;
            }
            // The closing bracket is written only when the division array was opened above.
            if (j > 0)
            {
                searchQueryJSON.Append("]");
            }
            
        

            // search page
            searchQueryJSON.Append(",\"page\":");
            searchQueryJSON.Append(page.ToString());

            // round carries the page size, 1000 by default.
            searchQueryJSON.Append(",\"round\":");
            searchQueryJSON.Append(CountPerPage);
            

            searchQueryJSON.Append("}");


            return searchQueryJSON.ToString();
        }


     

        /// <summary>
        /// Null before the first successful search.
        /// </summary>
        public PressReleaseSearchPage CurPressReleaseSearchPage
        {
            get
            {
                // The collection indexer throws ArgumentOutOfRangeException when CurPage is past
                // the end.
                if (colPressReleaseSearchPage.Count == 0)
                {
                    return null;
                }
                return colPressReleaseSearchPage[CurPage];
            }
        }

        // 검색 결과 가져오기
        public void GetPressReleaseSearchPage(bool _reset = false)
        {

            // Clearing first means the lookup below finds nothing. A reset therefore always
            // fetches page 1 and rebuilds the placeholders.
            if (_reset)
            {
                colPressReleaseSearchPage.Clear();
                // Setting CurPage raises CurPressReleaseSearchPage while the collection is empty,
                // so handlers read null at this point.
                CurPage = 0;
            }


            PressReleaseSearchPage _prSearchPage = null;
            // This indexer runs outside any try, so CurPage must be inside the collection whenever
            // the collection is non-empty.
            if (colPressReleaseSearchPage.Count != 0 && colPressReleaseSearchPage[CurPage] != null)
            {
                _prSearchPage = colPressReleaseSearchPage[CurPage];
            }


            // A page already loaded is only rebound to the list views; no request is made.
            if (_prSearchPage != null && _prSearchPage.Init)
            {
                // On this path no request is sent and ResetPressReleaseSearch is not called; only
                // the notifications and the ItemsSource bindings are refreshed.
                OnPropertyChanged("CurPressReleaseSearchPage");
                CurPressReleaseSearchPage.OnPropertyChanged("colPressRelease");
                //PressReleaseList 에서도 반응하도록 
                window.PressReleaseSearchTabPage.ItemsSource = colPressReleaseSearchPage;
                window.lvPressReleaseSearchListPage.ItemsSource = CurPressReleaseSearchPage.colPressRelease;
            }
            else
            {
                // e.g. CurPage 0 requests page 1.
                string JSON = MakeSearchQueryJSON(CurPage + 1);   // page index : 0 base -> 1 base

                string host = "http://pressrelease.example/bodoListData";
                string parameter = "id=" + window.ui.strID + "&smJsonParam=";
                // Only the JSON is URL-encoded, as UTF-8, so non-ASCII keywords are carried as
                // percent escapes.
                parameter += HttpUtility.UrlEncode(JSON, System.Text.Encoding.UTF8);
                // A fresh GUID per request gives each URL a unique value.
                parameter += "&dummy=" + new Util().MakeGUID();


                // Uses the server info cloned in the constructor, not the window's current si.
                string strRecv = si.GetHttpData(host, parameter, 1, false, 0);

                // An empty reply leaves the existing pages and bindings untouched.
                if (strRecv == "")
                {
                    return;
                }

                // The outer catch logs every other failure and skips the rebinding. For example, a
                // non-numeric pageTotal makes int.Parse throw FormatException, which ends up
                // there.
                try
                {
                    byte[] byteStrData = System.Text.Encoding.UTF8.GetBytes(strRecv);

                    XmlDocument xmlDoc = new XmlDocument();
                    // The JSON reply is read as XML; the top object becomes the root element,
                    // hence the //root lookup.
                    XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(byteStrData, XmlDictionaryReaderQuotas.Max);

                    try
                    {
                        // When the reader reports an empty element nothing is loaded, and control
                        // goes straight to the rebinding after the inner catch.
                        if (reader.IsEmptyElement == false)
                        {

                            xmlDoc.Load(reader);
                            reader.Close();

                            XmlNode NodeRoot = xmlDoc.SelectSingleNode("//root");
                            if (NodeRoot == null)
                            {
                                // Returning here skips the rebinding, so the views keep their
                                // previous data.
                                return;
                            }


                            XmlNode NodeList = NodeRoot.SelectSingleNode("list");

                            XmlNode NodeTotal = NodeRoot.SelectSingleNode("total");
                            XmlNode NodeTotalPerPage = NodeRoot.SelectSingleNode("nowPageTotal");
                            XmlNode NodePageIndex = NodeRoot.SelectSingleNode("page");
                            XmlNode NodePageCount = NodeRoot.SelectSingleNode("pageTotal");
                            // Without pageTotal the reply is dropped and nothing is rebound.
                            if (NodePageCount == null)
                                return;
                            // Set before the zero check, so the setter's notification fires with 0
                            // for an empty result.
                            TotalPageCount = int.Parse(NodePageCount.InnerText);
                            // With zero pages one empty page 1 is still created so the views have
                            // something to bind to.
                            if (TotalPageCount == 0)
                            {
                                colPressReleaseSearchPage.Clear();
                                PressReleaseSearchPage nPage = new PressReleaseSearchPage(this);
                                colPressReleaseSearchPage.Add(nPage);
                                nPage.PageIndex = "1";
                                _prSearchPage = nPage;
                            }

                            // On the first reply all page placeholders are created at once; only
                            // the current one is filled here, the rest on later calls.
                            if (_prSearchPage == null)
                            {
                                for (int i = 0; i < TotalPageCount; i++)
                                {
                                    PressReleaseSearchPage nPage = new PressReleaseSearchPage(this);
                                    colPressReleaseSearchPage.Add(nPage);
                                    nPage.PageIndex = (i + 1).ToString();
                                    // Worked example: pageTotal 3 with CurPage 0 creates pages
                                    // "1", "2" and "3" and picks index 0. A later call with
                                    // CurPage 2 finds index 2 not yet Init, requests page 3 and
                                    // fills that placeholder.
                                    if (i == CurPage)
                                    {
                                        _prSearchPage = nPage;
                                    }
                                }
                            }

                            // Items are appended to the page's collection, never replacing what it
                            // already holds.
                            if (_prSearchPage.colPressRelease == null)
                            {
                                _prSearchPage.colPressRelease = new ObservableCollection<PressRelease>();
                            }

                            // Assumes list is present; if it is missing the NullReferenceException
                            // is caught by the outer handler and the views are not rebound.
                            foreach (XmlNode node in NodeList.ChildNodes)
                            {
                                // Each item gets this search as its owner. Fields missing from a
                                // node are left unset on the item.
                                PressRelease pr = new PressRelease(this);

                                // 시리얼 넘버
                                XmlNode NodeSerial = node.SelectSingleNode("seq");
                                if (NodeSerial != null)
                                {
                                    pr.Serial = NodeSerial.InnerText.ToString();
                                }

                                // 제목
                                XmlNode NodeTitle = node.SelectSingleNode("title");
                                if (NodeTitle != null)
                                {
                                    pr.Title = NodeTitle.InnerText.ToString();
                                }

                                // 부제목
                                XmlNode NodeSubtitle = node.SelectSingleNode("subTitle");
                                if (NodeSubtitle != null)
                                {
                                    pr.Subtitle = NodeSubtitle.InnerText.ToString();
                                }

                                // 컨텐츠
                                string Contents = "";
                                XmlNode NodeContents = node.SelectSingleNode("contents");
                                if (NodeContents != null)
                                {
                                    Contents = NodeContents.InnerText.ToString();
                                    // Normalises line ends to CRLF, turns lines holding one or two
                                    // spaces into blank lines, then collapses runs of blank lines
                                    // until no empty line is left.
                                    Contents = Contents.Replace("\r\n", "\n");
                                    Contents = Contents.Replace("\n", "\r\n");
                                    // Replace does not overlap matches, so alternating space-only
                                    // lines can leave one behind. For example, "x\r\n \r\n \r\ny"
                                    // keeps one " " line after the loop.
                                    Contents = Contents.Replace("\r\n \r\n", "\r\n\r\n");
                                    Contents = Contents.Replace("\r\n  \r\n", "\r\n\r\n");
                                    // Worked example: "a\n \nb\n\n\nc" becomes
                                    // "a\r\n\r\nb\r\n\r\n\r\nc", then one pass gives
                                    // "a\r\nb\r\n\r\nc", and a second pass gives "a\r\nb\r\nc".
                                    while (Contents.IndexOf("\r\n\r\n") != -1)
                                    {
                                        Contents = Contents.Replace("\r\n\r\n", "\r\n");
                                    }
                                    pr.Contents = Contents;
                                }

                                //기관명
                                XmlNode NodeAgency = node.SelectSingleNode("agency");
                                if (NodeAgency != null)
                                {
                                    pr.Agency = NodeAgency.InnerText.ToString();
                                }

                                //부서명
                                XmlNode Nodepartment = node.SelectSingleNode("department");
                                if (Nodepartment != null)
                                {
                                    pr.Department = Nodepartment.InnerText.ToString();
                                }

                                //이메일
                                XmlNode NodeEmail = node.SelectSingleNode("email");
                                if (NodeEmail != null)
                                {
                                    pr.Email = NodeEmail.InnerText.ToString();
                                }

                                //작성자
                                XmlNode NodeWriter = node.SelectSingleNode("writer");
                                if (NodeWriter != null)
                                {
                                    pr.Writer = NodeWriter.InnerText.ToString();
                                }

                                //등록일
                                XmlNode NodeRegDate = node.SelectSingleNode("regDate");
                                if (NodeRegDate != null)
                                {
                                    pr.RegDate = NodeRegDate.InnerText.ToString();
                                }

                                //합의일(발표일)
                                XmlNode NodePubDate = node.SelectSingleNode("pubDate");
                                if (NodePubDate != null)
                                {
                                    pr.PubDate = NodePubDate.InnerText.ToString();
                                }

                                //엠바고
                                XmlNode NodeEmbargo = node.SelectSingleNode("embargo");
                                if (NodeEmbargo != null)
                                {
                                    pr.Embargo = NodeEmbargo.InnerText.ToString();
                                }

                                //관련 링크
                                XmlNode NodeOutLink = node.SelectSingleNode("outLink");
                                if (NodeOutLink != null)
                                {
                                    pr.OutLink = NodeOutLink.InnerText.ToString();
                                }






                                // Stays empty when the node has no division, and then no lookup is
                                // made.
                                string CategoryID = "";
                                XmlNode NodeDivision = node.SelectSingleNode("division");
                                if (NodeDivision != null)
                                {
                                    CategoryID = NodeDivision.InnerText.ToString();
                                }
                                // Matches against the window's category list; an unknown ID leaves
                                // Division null, which shows as dark gray and hidden.
                                if (CategoryID != "")
                                {
                                    // The loop does not break, so when two categories share an ID
                                    // the last one wins.
                                    foreach (PressReleaseCategory pvc in window.ListPressReleaseCategory)
                                    {
                                        if (pvc.CategoryID == CategoryID)
                                        {
                                            pr.Division = pvc;
                                        }
                                    }
                                }
                                _prSearchPage.colPressRelease.Add(pr);
                            }
                            // Marks the page loaded so later calls reuse it instead of fetching
                            // again.
                            _prSearchPage.Init = true;
                        }
                    }
                    catch (XmlException xmlEx)
                    {
                        // Only XmlException is handled at this level; anything else goes to the
                        // outer catch.
                        Trace.WriteLine(xmlEx.Message);
                    }


                    // An XmlException is only logged, yet the views are still rebound here with
                    // whatever was loaded.
                    OnPropertyChanged("colPressReleaseSearchPage");
                    OnPropertyChanged("CurPressReleaseSearchPage");
                    // Read again here, so it resolves to colPressReleaseSearchPage[CurPage] after
                    // any placeholders created above.
                    CurPressReleaseSearchPage.OnPropertyChanged("colPressRelease");
                    //PressReleaseList 에서도 반응하도록 
                    window.PressReleaseSearchTabPage.ItemsSource = colPressReleaseSearchPage;
                    window.lvPressReleaseSearchListPage.ItemsSource = CurPressReleaseSearchPage.colPressRelease;
                    // Called last, after both list views are bound to the new data.
                    window.ResetPressReleaseSearch();
                }
                catch (Exception ex)
                {
                    // The failure is only logged, and the method returns normally.
                    Trace.WriteLine(ex.Message);
                }
            }

        }

    }
}
