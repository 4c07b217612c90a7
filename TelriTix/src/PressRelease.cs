/*
 * Holds one press release's fields as bindable properties that raise PropertyChanged on each set,
 * for display in a WPF view. Searching creates a SearchGroup tied to this release and its parent
 * search's window on the first call only, awaits its search, and shows a message box when the
 * entry at the Union position collected no articles. BeginDate and EndDate return an explicitly
 * set value if there is one, and otherwise work out a range of one day either side of PubDate. The
 * SelectedXxxCodes strings and the new_ fields are plain public fields, so assigning them notifies
 * no one.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace TelriTix
{
    public class PressRelease : INotifyPropertyChanged
    {
        /// <summary>
        /// Assigned by the constructor; Searching reads its window when it first builds the
        /// SearchGroup, so it must be non-null by then.
        /// </summary>
        public PressReleaseSearch ParentPressReleaseSearch;

        private bool _bIsSelected;
        public event PropertyChangedEventHandler PropertyChanged;

        private PressReleaseCategory _Division;
        /// <summary>
        /// Created by the first Searching call and reused by every later call, so each later search
        /// runs on the same group and its collections.
        /// </summary>
        public SearchGroup RelatedArticleSearchGroup;
        /// <summary>
        /// Set only once a Searching call gets past its search without throwing.
        /// </summary>
        public bool IsSearched = false;

        public bool PaperMediaSearchDisable = false;
        public bool OnlineMediaSearchDisable = false;
        public bool AirNewsMediaSearchDisable = false;

        /// <summary>
        /// Every setter below routes through here, so each assignment raises PropertyChanged even
        /// when the value has not changed; with no subscribers it does nothing.
        /// </summary>
        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        // 일련번호
        private string _Serial = "";
        // 제목
        private string _Title = "";
        // 부제
        private string _Subtitle = "";
        // 본문
        private string _Contents = "";
        // 기관명
        private string _Agency = "";
        // 부서명
        private string _Department = "";
        // 이메일
        private string _Email = "";
        // 작성자
        private string _Writer = "";
        // 등록일
        private string _RegDate = "";
        // 합의(발행)일
        private string _PubDate = "";
        // 엠바고
        private string _Embargo = "";
        // 링크
        private string _OutLink = "";




        // 검색 기간 및 매체코드  
        // (보도자료 검색 조건에서 보도자료별로 검색조건 수정시 )
        // PressRelease 에 저장해서 
        private string _BeginDate = "";
        private string _EndDate = "";
        public string DateString = "";
        public string SelectedPaperCodes = "";
        public string SelectedOnlineCodes = "";
        public string SelecteAirNewsCodes = "";

        /// <summary>
        /// Like the selected code strings above, these are bare fields: writing them raises no
        /// PropertyChanged, so bound views see a change only when something else refreshes them.
        /// </summary>
        public string new_BeginDate = "";
        public string new_EndDate = "";
        public string new_SelectedPaperCodes = "";
        public string new_SelectedOnlineCodes = "";
        public string new_SelecteAirNewsCodes = "";

        public async Task Searching()
        {
            // Lazy creation means the group is bound to the parent's window as it was at the first
            // search.
            if (RelatedArticleSearchGroup == null)
            {
                RelatedArticleSearchGroup = new SearchGroup(ParentPressReleaseSearch.window, this);
            }
            await RelatedArticleSearchGroup.SearchThreadStart();

            //Union 찾기
            int UnionIndex = RelatedArticleSearchGroup.searchData.listSearchTypeOrder.IndexOf(SearchGroupPageType.Union);

            //검색 결과 없으면 메시지 박스 띄우기 
            if (RelatedArticleSearchGroup.colSearchGroupType[UnionIndex].colAllSearchArticle.Count == 0)
            {
                // The box only informs the user and does not stop the method, so IsSearched is
                // still set below when nothing was found.
                CustomMessageBox.Show("현재 검색 조건에서 관련 기사를 찾을 수 없습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
            }

            // Marks the release as searched whether or not any related article was found.
            IsSearched = true;
        }

        /// <summary>
        /// Only the parent is taken here; all data fields start as empty strings and are filled
        /// through the properties.
        /// </summary>
        public PressRelease(PressReleaseSearch _parent)
        {
            ParentPressReleaseSearch = _parent;
        }


        // PressReleaseSearchTabPage1 ListBox x:Name="lvPressReleaseSearchListPage" 
        // 보도자료 선택 리스트에 사용 bIsSelected
        public bool bIsSelected
        {
            // Backs the selection checkbox in the press release list; the setter notifies so the
            // list reflects changes made in code.
            get { return _bIsSelected; }
            set
            {
                _bIsSelected = value;
                OnPropertyChanged("bIsSelected");
            }
        }
        //시리얼 넘버
        public string Serial
        {
            get { return _Serial; }
            set
            {
                _Serial = value;
                OnPropertyChanged("Serial");
            }
        }

        //제목
        public string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                OnPropertyChanged("Title");
            }
        }

        // 부제목
        public string Subtitle
        {
            get { return _Subtitle; }
            set
            {
                _Subtitle = value;
                OnPropertyChanged("Subtitle");
            }
        }

        // 본문 
        public string Contents
        {
            get { return _Contents; }
            set
            {
                _Contents = value;
                OnPropertyChanged("Contents");
            }
        }

        // 기관명
        public string Agency
        {
            get { return _Agency; }
            set
            {
                _Agency = value;
                OnPropertyChanged("Agency");
            }
        }

        // 부서명
        public string Department
        {
            get { return _Department; }
            set
            {
                _Department = value;
                OnPropertyChanged("Department");
            }
        }

        // 이메일
        public string Email
        {
            get { return _Email; }
            set
            {
                _Email = value;
                OnPropertyChanged("Email");
            }
        }

        // 작성자
        public string Writer
        {
            get { return _Writer; }
            set
            {
                _Writer = value;
                OnPropertyChanged("Writer");
            }
        }

        // 등록일
        public string RegDate
        {
            get { return _RegDate; }
            set
            {
                _RegDate = value;
                OnPropertyChanged("RegDate");
            }
        }

        // 합의(발행)일
        public string PubDate
        {
            get { return _PubDate; }
            set
            {
                _PubDate = value;
                OnPropertyChanged("PubDate");
            }
        }

        // 엠바고
        public string Embargo
        {
            get { return _Embargo; }
            set
            {
                _Embargo = value;
                OnPropertyChanged("Embargo");
            }
        }

        // 관련 링크
        public string OutLink
        {
            get { return _OutLink; }
            set
            {
                _OutLink = value;
                OnPropertyChanged("OutLink");
            }
        }

        // 보도자료 구분
        public PressReleaseCategory Division
        {
            get { return _Division; }
            set
            {
                _Division = value;
                OnPropertyChanged("Division");
            }
        }



        /// <summary>
        /// Recomputed from Division on each read; a release with no category yields an empty name
        /// instead of throwing.
        /// </summary>
        public string CategoryName
        {
            get
            {
                if (Division == null)
                {
                    return "";
                }
                return Division.CategoryName;
            }
        }

        /// <summary>
        /// A new brush is built on every read, with DarkGray when there is no category, the same
        /// gray that PressReleaseCategory uses before it has a color.
        /// </summary>
        public SolidColorBrush CategoryColorBrush
        {
            get
            {
                if (Division == null)
                {
                    return new SolidColorBrush(Colors.DarkGray);
                }
                return new SolidColorBrush(Division.CategoryColor);
            }
        }
        /// <summary>
        /// Collapsed when there is no category or its name is exactly empty; a category whose name
        /// is null compares unequal to "" and is shown as Visible.
        /// </summary>
        public System.Windows.Visibility CategoryExist
        {
            get
            {
                if (_Division == null)
                {
                    return System.Windows.Visibility.Collapsed;
                }
                if (_Division.CategoryName == "")
                {
                    return System.Windows.Visibility.Collapsed;
                }
                else
                {
                    return System.Windows.Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Joins Title and Contents with AppendLine's newline between them; for example Title "A"
        /// and Contents "B" give "A", Environment.NewLine, "B". A null Title still adds the
        /// newline.
        /// </summary>
        public string MltKeyword
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(Title);
                sb.Append(Contents);
                return sb.ToString();
            }
        }
        public string BeginDate
        {
            get
            {
                // A value that has been set is returned exactly as stored, without any check or
                // reformatting; only the empty string falls through to the computed default.
                if (_BeginDate != "")
                {
                    return _BeginDate;
                }
                else
                {
                    // PubDate is read by position: the year from characters 0-3, the month from
                    // 5-6 and the day from 8-9, so one separator is expected at each of positions
                    // 4 and 7. A shorter string throws from Substring and non-digits throw from
                    // int.Parse.
                    DateTime BeginDate = new DateTime(int.Parse(PubDate.Substring(0, 4)), int.Parse(PubDate.Substring(5, 2)), int.Parse(PubDate.Substring(8, 2)));
                    // Steps back a whole day through DateTime, so the first of a month rolls back
                    // to the last day of the month before, and the first of January rolls back
                    // into the previous year.
                    BeginDate -= new TimeSpan(1, 0, 0, 0);
                    return BeginDate.ToString("yyyyMMdd");
                }
            }
            set
            {
                // Assigning "" restores the computed default from PubDate on the next read.
                _BeginDate = value;
                OnPropertyChanged("BeginDate");
            }
        }
        public string EndDate
        {
            get
            {
                if (_EndDate != "")
                {
                    return _EndDate;
                }
                else
                {

                    // Parses PubDate by the same fixed positions as BeginDate, with the same
                    // exceptions when it is short or not numeric.
                    DateTime EndDate = new DateTime(int.Parse(PubDate.Substring(0, 4)), int.Parse(PubDate.Substring(5, 2)), int.Parse(PubDate.Substring(8, 2)));
                    // Adds one day through DateTime, so the last day of a month rolls over into
                    // the next month; together with BeginDate the default range spans three
                    // calendar days centred on PubDate.
                    EndDate += new TimeSpan(1, 0, 0, 0);
                    return EndDate.ToString("yyyyMMdd");
                }
            }
            set
            {
                // As with BeginDate, an empty string makes the getter fall back to the value
                // computed from PubDate.
                _EndDate = value;
                OnPropertyChanged("EndDate");
            }
        }
    }
}
