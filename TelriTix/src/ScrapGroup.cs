/*
 * Represents one named scrap group that owns an observable list of articles and takes part in a
 * parent Scrap's group list. It supplies inline rename with validation through IDataErrorInfo, so
 * a bound text box can flag a pending name that is unchanged or already used by a sibling group.
 * It also tracks an article count reported by a server, which decides whether the displayed count
 * comes from the local list or from the server. Changes to the article list and counts are pushed
 * up to the parent Scrap's window so its overall total refreshes.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Printing;
using System.Windows;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Windows.Media.Media3D;
using System.Windows.Media.Animation;
using Spire.Pdf.Graphics;

namespace TelriTix
{
    public class ScrapGroup : INotifyPropertyChanged,IDataErrorInfo
    {  
        public Scrap Scrap;
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(String info)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));

                // A backup is queued only when the article collection itself is replaced and
                // someone is subscribed; adding or removing items inside the collection does not
                // pass through here.
                if (info == "colScrapArticle")
                {
                    ScrapBackUpUtil.AddBackup();
                }
            }
        }      
        private ObservableCollection<Article> _colScrapArticle = new ObservableCollection<Article>();
        public ObservableCollection<Article> colScrapArticle
        {
            get
            {
                return _colScrapArticle;
            }
            set
            {
                _colScrapArticle = value;
                OnPropertyChanged("colScrapArticle");
                OnPropertyChanged("strArticleCount");
                // The owning window recomputes its total across all groups; skipped for groups
                // built without a Scrap.
                if (Scrap != null)
                {
                    Scrap.window.OnPropertyChanged("strAllScrapGroupCount");
                }
            }
        }
        private string _strName;
        public string strName
        {
            get
            {
                return _strName;
            }
            set
            {
                _strName = value;
                OnPropertyChanged("strName");
                OnPropertyChanged("GroupNameString");
            }
        }
        private bool _bNameEdit;
        public bool bNameEdit
        {
            get
            {
                return _bNameEdit;
            }
            set
            {
                _bNameEdit = value;
                OnPropertyChanged("bNameEdit");
            }
        }
        private bool _bSelected = true;
        public bool bSelected
        {
            get
            {
                return _bSelected;
            }
            set
            {
                _bSelected = value;
                OnPropertyChanged("bSelected");
            }
        }
        /// <summary>
        /// -1 means no server count has been received yet.
        /// </summary>
        private int _nArticleServerSyncCount = -1;
        public int nArticleServerSyncCount
        {
            get
            {
                return _nArticleServerSyncCount;
            }
            set
            {
                _nArticleServerSyncCount = value;
                OnPropertyChanged("strArticleServerSyncCount");
                OnPropertyChanged("strArticleCount");
                if (Scrap != null)
                {
                    if (Scrap.window != null)
                       Scrap.window.OnPropertyChanged("strAllScrapGroupCount");

                }
                // This setter can only clear IsSyncToServerFinish, never set it: it clears when
                // the list is missing, or when a known server count differs from the local count,
                // e.g. server 5 with 7 local articles.
                if (_colScrapArticle == null)
                    IsSyncToServerFinish = false;
                else if (_nArticleServerSyncCount != _colScrapArticle.Count)
                {
                    if (_nArticleServerSyncCount != -1)
                        IsSyncToServerFinish = false;
                }
            }
        }
        public bool IsSyncToServerFinish = true;
        public string strArticleCount
        {
            get
            {
                // Requires Scrap and Scrap.window to be set. The local count is shown when cloud
                // sync is off, sync has finished, or no server count is known.
                if (Scrap.window.setting.ScrapListCloudSyncEnable == false || IsSyncToServerFinish || _nArticleServerSyncCount == -1)
                {
                    if (_colScrapArticle != null)
                        return " [" + _colScrapArticle.Count.ToString() + "]";
                    else
                        return "[0]";
                }
                else
                {
                    // Otherwise the server's count is shown, e.g. sync enabled, not finished,
                    // server count 5 gives " [5]" even if 7 articles are held locally.
                    return " [" + _nArticleServerSyncCount.ToString() + "]";
                }
            }
        }



        public bool IsSyncToServerProcessing = false;
        private string _strName_Changing;
        public string strName_Changing
        {
            get
            {
                return _strName_Changing;
            }
            set
            {
                _strName_Changing = value;
                OnPropertyChanged("strName_Changing");
            }
        }

        /// <summary>
        /// Sets the name field directly so no rename notification fires during construction.
        /// </summary>
        public ScrapGroup(string str, Scrap _Scrap)
        {
            Scrap = _Scrap;
            _strName = str;
            bNameEdit = false;
            colScrapArticle.Clear();
        }
        /// <summary>
        /// Used for folders described by the server: it records the server sequence and order but
        /// leaves Scrap null, so anything that reads Scrap must wait until it is assigned.
        /// </summary>
        public ScrapGroup(string str,string _FolderServerSeq, int _FolderServerOrder)
        {
            this._strName = str;
            this._FolderServerSeq = _FolderServerSeq;
            this._FolderServerOrder = _FolderServerOrder;
            colScrapArticle.Clear();
        }
        /// <summary>
        /// Begins a rename by copying the current name into the pending value; a second call while
        /// editing keeps the pending text.
        /// </summary>
        public void StratCurGroupEditName()
        {
            if (bNameEdit)
                return;
            bNameEdit = true;
            strName_Changing = strName;
        }
        /// <summary>
        /// Commits the pending name only when bChange is true; validation from the indexer is not
        /// enforced here.
        /// </summary>
        public void EndCurGroupEditName(bool bChange)
        {
            if (!bNameEdit)
                return;
            if (bChange)
                strName = strName_Changing;
            bNameEdit = false;          
        }

        public string GroupNameString
        {
            get
            {
                return strName + " (" + strArticleCount + ")";
            }
        }

        private string _error;
        public string Error
        {
            get
            {
                return _error;
            }
            set
            {
                _error = value;
                OnPropertyChanged("Error");
            }
        }

        /// <summary>
        /// IDataErrorInfo validation; only strName_Changing is checked, and null means valid.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string error = null;

                if (name == "strName_Changing")
                {
                    // An unchanged name is reported as an error, so a rename to the same text is
                    // flagged.
                    if (strName_Changing == strName)
                    {
                        return "X";
                    }
                    // Searches the parent Scrap's groups for another group already using the
                    // pending name, using case-sensitive Equals; the group itself is excluded.
                    foreach (var item in Scrap.colScrapGroup)
                    {
                        if(item != this)
                        {
                            if (item.strName.Equals(strName_Changing))
                            {   
                                return "X";
                            }
                        }                        
                    }
                }
                return error;
            }
        }

    #region 서버 연동   

        private string _FolderServerSeq;
        private int _FolderServerOrder;
        /// <summary>
        /// Server-side identity and ordering of this group as a folder.
        /// </summary>
        public string FolderServerSeq
        {
            get
            {
                return _FolderServerSeq;
            }

            set
            {
                _FolderServerSeq = value;
                OnPropertyChanged("FolderServerSeq");
            }
        }
        public int FolderServerOrder
        {
            get
            {
                return _FolderServerOrder;
            }

            set
            {
                _FolderServerOrder = value;
                OnPropertyChanged("FolderServerOrder");
            }
        }
        #endregion
    }
}
