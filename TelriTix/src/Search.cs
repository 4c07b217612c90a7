/*
 * Holds the main window's search state: the ordered result group types, the editable keyword rows,
 * the search group folders and the serials of articles already read. The constructor turns the
 * window's SearchTypeOrder setting into listSearchTypeOrder and includes AirNews only when
 * MediaData enables it. Keyword rows are added one at a time and removed when selected, with at
 * least one row always kept. PropertyChanged and the separate NotifyChanged event let bound views
 * react to changes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO.MemoryMappedFiles;
using System.IO.Pipes;
using System.Linq;
using System.Net.Http;
using System.Security.Permissions;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


namespace TelriTix
{
    public class Search : INotifyPropertyChanged
    {
        public ListView _SearchGroupTabListView;
        public string _SearchGroupTabListViewView;

        public MainWindow window;
        public ServerInfo si;

        /// <summary>
        /// A parameterless event raised only through RaiseNotify, which this class never calls
        /// itself.
        /// </summary>
        public delegate void NotifyDelegate();
        // Declare the event.
        public event NotifyDelegate NotifyChanged;
        public void RaiseNotify()
        {
            // Call to raise the event.
            if (NotifyChanged != null)
                NotifyChanged();
        }

        /// <summary>
        /// Serials of articles already read. Lookups use Contains, which is a linear scan.
        /// </summary>
        ObservableCollection<string> colReadArticleSerial = new ObservableCollection<string>();
        public int nSearchCount = 1;

        public Search(MainWindow _window)
        {
            colSearchKeyword = new ObservableCollection<SearchKeyword>();
            window = _window;

            // The setting is split on '_' with empty parts dropped, so "Paper_Online_Union" gives
            // three items. The item count selects one of the three branches below.
            string[] arrSearchTypeOrder = window.setting.SearchTypeOrder.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);

            // With three items, "Union" also inserts AirNews just before Union when AirNews is
            // enabled. So "Paper_Online_Union" becomes Paper, Online, AirNews, Union.
            if (arrSearchTypeOrder.Length == 3)
            {
                for (int i = 0; i < arrSearchTypeOrder.Length; i++)
                {
                    switch (arrSearchTypeOrder[i])
                    {
                        case "Paper":
                            listSearchTypeOrder.Add(SearchGroupPageType.Paper);
                            break;
                        case "Online":
                            listSearchTypeOrder.Add(SearchGroupPageType.Online);
                            break;
                        case "Union":
                            if (window.MediaData.AirNewsEnable)
                            {
                                listSearchTypeOrder.Add(SearchGroupPageType.AirNews);
                            }
                            listSearchTypeOrder.Add(SearchGroupPageType.Union);
                            break;
                    }
                }
            }
            else if (arrSearchTypeOrder.Length == 4)
            {
                for (int i = 0; i < arrSearchTypeOrder.Length; i++)
                {
                    switch (arrSearchTypeOrder[i])
                    {
                        case "Paper":
                            listSearchTypeOrder.Add(SearchGroupPageType.Paper);
                            break;
                        case "Online":
                            listSearchTypeOrder.Add(SearchGroupPageType.Online);
                            break;
                        case "AirNews":
                            if (!window.MediaData.AirNewsEnable)
                                continue;

                            listSearchTypeOrder.Add(SearchGroupPageType.AirNews);
                            break;
                        case "Union":
                            listSearchTypeOrder.Add(SearchGroupPageType.Union);
                            break;
                    }
                }
            }
            else
            {
                listSearchTypeOrder.Add(SearchGroupPageType.Paper);
                listSearchTypeOrder.Add(SearchGroupPageType.Online);
                if (window.MediaData.AirNewsEnable)
                {
                    listSearchTypeOrder.Add(SearchGroupPageType.AirNews);
                }
                listSearchTypeOrder.Add(SearchGroupPageType.Union);
            }
        }

        /// <summary>
        /// Records a serial only once. IsSearchRead is raised on the article only the first time,
        /// so repeated calls do nothing.
        /// </summary>
        public void AddReadArticle(Article _ar)
        {
            if (!colReadArticleSerial.Contains(_ar.strSerial))
            {
                colReadArticleSerial.Add(_ar.strSerial);

                _ar.OnPropertyChanged("IsSearchRead");
            }
        }

        public bool IsReadArticleCheck(string _serial)
        {
            return colReadArticleSerial.Contains(_serial);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }

        ObservableCollection<SearchGroupFolder> _colSearchGroupFolder = new ObservableCollection<SearchGroupFolder>();
        public ObservableCollection<SearchGroupFolder> colSearchGroupFolder
        {
            get
            {
                return _colSearchGroupFolder;
            }
            set
            {
                _colSearchGroupFolder = value;

                OnPropertyChanged("colSearchGroupFolder");
            }
        }

        ObservableCollection<SearchKeyword> _colSearchKeyword = new ObservableCollection<SearchKeyword>();
        public ObservableCollection<SearchKeyword> colSearchKeyword
        {
            get
            {
                return _colSearchKeyword;
            }
            set
            {
                _colSearchKeyword = value;

                OnPropertyChanged("colSearchKeyword");
            }
        }

        public void AddSearchKeyword()
        {
            SearchKeyword kw = new SearchKeyword();

            this.colSearchKeyword.Add(kw);
        }

        public void DelSearchKeyword()
        {
            // Walks backwards so that removing an item does not shift indexes not yet visited; the
            // Count check skips an index that is already past the end.
            for (int i = this.colSearchKeyword.Count - 1; i >= 0; i--)
            {
                if (this.colSearchKeyword.Count <= i)
                    continue;

                SearchKeyword kw = this.colSearchKeyword[i];

                if (kw != null && kw.bSelected)
                {
                    this.colSearchKeyword.Remove(kw);
                }
            }

            // Keeps at least one keyword row. If every row was selected and removed, one new empty
            // row is added.
            if (this.colSearchKeyword.Count == 0)
            {
                SearchKeyword kw = new SearchKeyword();

                this.colSearchKeyword.Add(kw);
            }
        }

        /// <summary>
        /// The field initializer runs before the constructor body, so this list already exists when
        /// the constructor fills it.
        /// </summary>
        public List<SearchGroupPageType> listSearchTypeOrder = new List<SearchGroupPageType>();
    }
}
