/*
 * Builds a combined view of one search type across every search group in a folder and in its
 * direct subfolders. SearchGroupTypeTotal derives its page count and page objects from the groups'
 * own SearchGroupType pages. SearchGroupPageTotal merges, for one page number, the matching pages'
 * articles and runs their searches. Nothing is cached: each read walks the folder tree again. The
 * walk covers the groups of each direct subfolder first and then the folder's own groups, and it
 * goes only one subfolder level deep.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Security.Cryptography;
using log4net;

namespace TelriTix
{
    public class SearchGroupTypeTotal : INotifyPropertyChanged
    {
        private int _SearchPageIndex;
        public bool IsRefresh;
        private bool _ShowArticleContentsEnable;

        /// <summary>
        /// Display label for the type: print, online, broadcast or all articles; any other type
        /// value yields "Error".
        /// </summary>
        public string TypeName
        {
            get
            {
                if (Type == SearchGroupPageType.Paper)
                    return "지면기사";
                else if (Type == SearchGroupPageType.Online)
                    return "온라인기사";
                else if (Type == SearchGroupPageType.AirNews)
                    return "방송기사";
                else if(Type == SearchGroupPageType.Union)
                    return "전체기사";
                else
                    return "Error";
            }
        }
        public SearchGroupPageType Type { get; private set; }
        public SearchGroupFolder searchGroupFolder { get; private set; }
        /// <summary>
        /// The initial article-contents switch comes from the first direct group's window settings.
        /// A folder with no direct groups starts with it off, even when its subfolders hold groups.
        /// </summary>
        public SearchGroupTypeTotal(SearchGroupFolder folder, SearchGroupPageType type)
        {
            searchGroupFolder = folder;
            Type = type;
            SearchPageIndex = 0;

            if (searchGroupFolder.colSearchGroup.Count > 0)
            {
                _ShowArticleContentsEnable = searchGroupFolder.colSearchGroup[0].window.setting.ShowSearchArticleContentsEnable;
            }
            else
            {
                _ShowArticleContentsEnable = false;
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

        public int SearchPageIndex
        {
            get { return _SearchPageIndex; }
            set
            {
                _SearchPageIndex = value;
                OnPropertyChanged("SearchPageIndex");
            }
        }

        /// <summary>
        /// Largest page count among the matching types in the folder's groups and subfolder groups.
        /// If one group has 3 Online pages and another has 5, the Online total is 5. An empty
        /// folder gives 0.
        /// </summary>
        public int TotalPageCount
        {
            get
            {
                int nRet = 0;
                if(searchGroupFolder.colSearchGroupFolder.Count > 0)
                {
                    foreach (SearchGroupFolder fd in searchGroupFolder.colSearchGroupFolder)
                    {
                        foreach (SearchGroup grp in fd.colSearchGroup)
                        {
                            foreach (SearchGroupType type in grp.colSearchGroupType)
                            {
                                if (type.Type == this.Type)
                                {
                                    if (nRet < type.colSearchPage.Count)
                                        nRet = type.colSearchPage.Count;
                                }
                            }
                        }
                    }
                }
                if(searchGroupFolder.colSearchGroup.Count > 0)
                {
                    foreach (SearchGroup grp in searchGroupFolder.colSearchGroup)
                    {
                        foreach (SearchGroupType type in grp.colSearchGroupType)
                        {
                            if (type.Type == this.Type)
                            {
                                if (nRet < type.colSearchPage.Count)
                                    nRet = type.colSearchPage.Count;
                            }
                        }
                    }
                }
                return nRet;
            }
        }

        /// <summary>
        /// Each read creates a new SearchGroupPageTotal for every page index, 0 to TotalPageCount -
        /// 1. State kept on those objects, such as IsSelectAll, IsLoading or SortAdorner, does not
        /// carry over to the next read.
        /// </summary>
        public ObservableCollection<SearchGroupPageTotal> colSearchPageTotal
        {
            get
            {
                ObservableCollection<SearchGroupPageTotal> newCol = new ObservableCollection<SearchGroupPageTotal>();

                for (int i = 0; i < TotalPageCount; i++)
                {
                    SearchGroupPageTotal pagetotal = new SearchGroupPageTotal(this, i);
                    newCol.Add(pagetotal);
                }

                return newCol;
            }
        }

        public bool ShowArticleContentsEnable
        {
            get { return _ShowArticleContentsEnable; }
            set
            {
                _ShowArticleContentsEnable = value;
                OnPropertyChanged("ShowArticleContentsEnable");
            }
        }
    }

    /// <summary>
    /// One page number of the combined view. Pages from different groups are matched to this object
    /// by their 1-based page text.
    /// </summary>
    public class SearchGroupPageTotal : INotifyPropertyChanged
    {
        public SortAdorner SortAdorner = null;
        private SearchGroupTypeTotal grouptype;
        public bool IsLoading { get; set;}
        private bool _IsSelectAll;

        private string _strCurTabPageNum;

        /// <summary>
        /// Stores the 0-based page as 1-based text, the same form SearchGroupPage uses, so the
        /// string comparisons below line up.
        /// </summary>
        public SearchGroupPageTotal(SearchGroupTypeTotal _grouptype, int page)
        {
            grouptype = _grouptype;
            strCurTabPageNum = (page+1).ToString();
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

        /// <summary>
        /// Concatenation of every matching type's running article list, subfolder groups first. No
        /// duplicates are removed, so an article held by two groups appears twice.
        /// </summary>
        public ObservableCollection<Article> colAllSearchArticle
        {
            get
            {
                List<Article> colnextOrg = new List<Article>();
                
                if (grouptype.searchGroupFolder.colSearchGroupFolder.Count > 0)
                {
                    foreach (SearchGroupFolder fd in grouptype.searchGroupFolder.colSearchGroupFolder)
                    {
                        foreach (SearchGroup grp in fd.colSearchGroup)
                        {
                            foreach (SearchGroupType type in grp.colSearchGroupType)
                            {
                                if (type.Type == grouptype.Type)
                                {
                                    colnextOrg.AddRange(type.colAllSearchArticle);
                                }
                            }
                        }
                    }
                }
                if (grouptype.searchGroupFolder.colSearchGroup.Count > 0)
                {
                    foreach (SearchGroup grp in grouptype.searchGroupFolder.colSearchGroup)
                    {
                        foreach (SearchGroupType type in grp.colSearchGroupType)
                        {
                            if (type.Type == grouptype.Type)
                            {
                                colnextOrg.AddRange(type.colAllSearchArticle);
                            }
                        }
                    }
                }


                return new ObservableCollection<Article>(colnextOrg);
            }
        }

        /// <summary>
        /// Merges the articles of every group page whose number matches this one, keeping the first
        /// article seen for each strSerial. For example, if group A's page 2 holds serials X and Y
        /// and group B's page 2 holds Y and Z, the result is X, Y from A, and Z. Each kept article
        /// has IsVisible set to true on the shared Article object itself, so the change also shows
        /// in the group pages that hold it.
        /// </summary>
        public ObservableCollection<Article> colSearchArticle
        {
            get
            {
                 ObservableCollection<Article> tempCol = new ObservableCollection<Article>();

                 if (grouptype.searchGroupFolder.colSearchGroupFolder.Count > 0)
                 {
                     foreach (SearchGroupFolder fd in grouptype.searchGroupFolder.colSearchGroupFolder)
                     {

                         foreach (SearchGroup grp in fd.colSearchGroup)
                         {
                             foreach (SearchGroupType type in grp.colSearchGroupType)
                             {
                                 if (type.Type == grouptype.Type)
                                 {
                                     foreach (SearchGroupPage page in type.colSearchPage)
                                     {
                                         if (page.strCurTabPageNum == strCurTabPageNum)
                                         {
                                             foreach (Article art in page.colSearchArticle)
                                             {
                                                 bool isContain = false;
                                                 foreach (Article nart in tempCol)
                                                 {
                                                     if (nart.strSerial == art.strSerial)
                                                     {
                                                         isContain = true;
                                                         break;
                                                     }
                                                 }
                                                 if (!isContain)
                                                 {
                                                     tempCol.Add(art);
                                                     tempCol[tempCol.Count - 1].IsVisible = true;
                                                 }
                                             }
                                         }
                                     }
                                 }
                             }
                         }
                     }
                 }
                 // The folder's own groups are merged after the subfolder groups, so on a serial
                 // clash the subfolder article wins.
                 if (grouptype.searchGroupFolder.colSearchGroup.Count > 0)
                 {
                     foreach (SearchGroup grp in grouptype.searchGroupFolder.colSearchGroup)
                     {
                         foreach (SearchGroupType type in grp.colSearchGroupType)
                         {
                             if (type.Type == grouptype.Type)
                             {
                                 foreach (SearchGroupPage page in type.colSearchPage)
                                 {
                                     if (page.strCurTabPageNum == strCurTabPageNum)
                                     {
                                         foreach (Article art in page.colSearchArticle)
                                         {
                                             bool isContain = false;
                                             foreach (Article nart in tempCol)
                                             {
                                                 if (nart.strSerial == art.strSerial)
                                                 {
                                                     isContain = true;
                                                     break;
                                                 }
                                             }
                                             if (!isContain)
                                             {
                                                 tempCol.Add(art);
                                                 tempCol[tempCol.Count - 1].IsVisible = true;
                                             }
                                         }
                                     }
                                 }
                             }
                         }
                     }
                 }

                return tempCol;
            }

        }

        /// <summary>
        /// Runs the matching page's search in each group one after another, awaiting each in turn,
        /// and passes no ListView. Each page applies its own IsLoading guard. Returns 0 on every
        /// path, including the early return.
        /// </summary>
        public async Task<int> SearchExAsync()
        {
            int PageCount = 0;

            if (IsLoading)
                return PageCount;

            IsLoading = true;

            if (grouptype.searchGroupFolder.colSearchGroupFolder.Count > 0)
            {
                foreach (SearchGroupFolder fd in grouptype.searchGroupFolder.colSearchGroupFolder)
                {
                    foreach (SearchGroup grp in fd.colSearchGroup)
                    {
                        foreach (SearchGroupType type in grp.colSearchGroupType)
                        {
                            if (type.Type == grouptype.Type)
                            {
                                foreach (SearchGroupPage page in type.colSearchPage)
                                {
                                    if (page.strCurTabPageNum == this.strCurTabPageNum)
                                    {
                                        await page.SearchExAsync();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (grouptype.searchGroupFolder.colSearchGroup.Count > 0)
            {
                foreach (SearchGroup grp in grouptype.searchGroupFolder.colSearchGroup)
                {
                    foreach (SearchGroupType type in grp.colSearchGroupType)
                    {
                        if (type.Type == grouptype.Type)
                        {
                            foreach (SearchGroupPage page in type.colSearchPage)
                            {
                                if (page.strCurTabPageNum == this.strCurTabPageNum)
                                {
                                    await page.SearchExAsync();
                                }
                            }
                        }
                    }
                }
            }
            // Raised after all child searches finish so the merged colSearchArticle is rebuilt
            // from their new results.
            OnPropertyChanged("colSearchArticle");

            return PageCount;
        }
    }
}
