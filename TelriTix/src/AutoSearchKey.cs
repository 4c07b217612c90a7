/*
 * Holds one search key: a keyword, required and excluded filter terms, which fields to match,
 * per-source media selections with on/off switches for Paper, Online and AirNews, and the group it
 * belongs to. The AutoSearchGroup given to the constructor is used to resolve the group's name and
 * color from GroupID. Most properties simply wrap fields. The ExKeyword and OptionRM setters
 * together keep the exclusion filter empty whenever the required keyword is empty. Read-only
 * values such as the media counts and the Order key are derived from other fields on every read,
 * and Clone copies every settable value into a new key with the same owner.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace TelriTix
{
    public class AutoSearchKey : INotifyPropertyChanged
    {
        /// <summary>
        /// Owner used only to look up group name and color. When it is null, the GroupID setter
        /// leaves GroupName unchanged and GroupColor reports White.
        /// </summary>
        AutoSearchGroup asg;
        //그룹검색 혹은 실시간 검색에 모두 온라인을 포함하여 검색하여야 하는지 선택.
        public bool bAllSearchOnline;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// No setter in this class calls this, so bound views learn of a change only when some
        /// caller raises the notification by property name.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string keyword = "";
        private string exKeyword = "";//필터: 반드시 포함해야하는 키워드
        private string option = "OR";
        private string optionRM = "";//필터: 제외 키워드
        private string reporter = "";

        private bool _CheckFieldTitle = true;
        private bool _CheckFieldContents = true;
        private bool _CheckFieldReporter = false;
        private bool _CheckFieldExceptAd = false;
        private bool _CheckFieldExceptPageAd = false;

        private string media = "";
        private string mediaOnline = "";
        private string mediaAirNews = "";

        private bool _Checked = false;

        private int _GroupID = -1;
        private string _GroupName = "";

        /// <summary>
        /// Position of the key within its group; it becomes the three-digit tail of Order.
        /// </summary>
        public int ListIndex = 0;
        private bool _PaperDisable = false;
        private bool _OnlineDisable = false;
        private bool _AirMediaDisable = false;

        private bool _IsMorpMode = false;
        private bool _IsCustomQueryMode = false;
        private string _CustomQuery = "";


        /// <summary>
        /// The owner must be supplied here, before GroupID is assigned, because the GroupID setter
        /// resolves GroupName through it.
        /// </summary>
        public AutoSearchKey(AutoSearchGroup _asg)
        {
            asg = _asg;
        }
        /// <summary>
        /// Object initializer assignments run in the order written, which matters twice. GroupID is
        /// set after the owner is in place, so GroupName is resolved again for the copy. ExKeyword
        /// is copied before OptionRM; in the reverse order the OptionRM setter would still see an
        /// empty ExKeyword and drop the exclusion filter. ListIndex and bAllSearchOnline are fields
        /// and copy directly.
        /// </summary>
        public AutoSearchKey Clone()
        {
            AutoSearchKey key = new AutoSearchKey(this.asg)
            {
                Checked = this.Checked,
                GroupID = this.GroupID,
                ListIndex = this.ListIndex,
                Keyword = this.Keyword,
                ExKeyword = this.ExKeyword,
                Reporter = this.Reporter,
                Option = this.Option,
                OptionRM = this.OptionRM,
                Media = this.Media,
                MediaOnline = this.MediaOnline,
                MediaAirNews = this.MediaAirNews,
                PaperDisable = this.PaperDisable,
                OnlineDisable = this.OnlineDisable,
                AirNewsDisable = this.AirNewsDisable,
                bAllSearchOnline = this.bAllSearchOnline,
                CheckFieldContents = this.CheckFieldContents,
                CheckFieldReporter = this.CheckFieldReporter,
                CheckFieldTitle = this.CheckFieldTitle,
                CheckFieldExceptTitleAd = this.CheckFieldExceptTitleAd,
                CheckFieldExceptPageAd = this.CheckFieldExceptPageAd,
                IsMorpMode = this.IsMorpMode,
                IsCustomQueryMode = this.IsCustomQueryMode,
                CustomQuery = this.CustomQuery
            };

            return key;
        }
        public string Keyword
        {
            get
            {
                return keyword;
            }
            set
            {
                keyword = value;
            }
        }

        public string ExKeyword
        {
            get
            {
                return exKeyword;
            }
            set
            {
                exKeyword = value;
                // Clearing the required keyword also clears the exclusion filter, so OptionRM is
                // never left set without an ExKeyword.
                if (exKeyword == "")
                    optionRM = "";
            }
        }

        public string Option
        {
            get
            {
                return option;
            }
            set
            {
                option = value;
            }
        }

        public string OptionRM
        {
            get
            {
                return optionRM;
            }
            set
            {
                optionRM = value;
                // Any value assigned while ExKeyword is empty is discarded at once. Callers must
                // therefore set ExKeyword before OptionRM.
                if (exKeyword == "")
                    optionRM = "";
            }
        }

        public string Reporter
        {
            get
            {
                return reporter;
            }
            set
            {
                reporter = value;
            }
        }

        public bool CheckFieldTitle
        {
            get
            {
                return _CheckFieldTitle;
            }
            set
            {
                _CheckFieldTitle = value;
            }
        }


        public bool CheckFieldContents
        {
            get
            {
                return _CheckFieldContents;
            }
            set
            {
                _CheckFieldContents = value;
            }
        }


        public bool CheckFieldReporter
        {
            get
            {
                return _CheckFieldReporter;
            }
            set
            {
                _CheckFieldReporter = value;
            }
        }


        public bool CheckFieldExceptTitleAd
        {
            get
            {
                return _CheckFieldExceptAd;
            }
            set
            {
                _CheckFieldExceptAd = value;
            }
        }

        public bool CheckFieldExceptPageAd
        {
            get
            {
                return _CheckFieldExceptPageAd;
            }
            set
            {
                _CheckFieldExceptPageAd = value;
            }
        }

        public string Media
        {
            get
            {
                return media;
            }
            set
            {
                media = value;
            }
        }

        public string MediaOnline
        {
            get
            {
                return mediaOnline;
            }
            set
            {
                mediaOnline = value;
            }
        }

        public string MediaAirNews
        {
            get
            {
                return mediaAirNews;
            }
            set
            {
                mediaAirNews = value;
            }
        }

        /// <summary>
        /// Display count of selected Paper media. Media is an underscore-separated list and empty
        /// segments are dropped: "A_B__C" gives "3" and "" gives "0". When Paper is disabled the
        /// result is "-", whatever Media holds.
        /// </summary>
        public string PaperCount
        {

            get
            {
                string cnt = string.Format("-");
                if (!PaperDisable)
                {
                    string[] tempText = Media.Split(new string[] { "_" }, StringSplitOptions.RemoveEmptyEntries);
                    cnt = tempText.Count().ToString();
                }
                return cnt;
            }
        }

        /// <summary>
        /// Counts MediaOnline the same way as PaperCount, and shows "-" when OnlineDisable is set.
        /// </summary>
        public string OnlineCount
        {

            get
            {
                string cnt = string.Format("-");
                if (!OnlineDisable)
                {
                    string[] tempText = MediaOnline.Split(new string[] { "_" }, StringSplitOptions.RemoveEmptyEntries);
                    cnt = tempText.Count().ToString();
                }
                return cnt;
            }
        }

        /// <summary>
        /// Counts MediaAirNews the same way as PaperCount, and shows "-" when AirNewsDisable is
        /// set.
        /// </summary>
        public string AirNewsCount
        {

            get
            {
                string cnt = string.Format("-");
                if (!AirNewsDisable)
                {
                    string[] tempText = MediaAirNews.Split(new string[] { "_" }, StringSplitOptions.RemoveEmptyEntries);
                    cnt = tempText.Count().ToString();
                }
                return cnt;
            }
        }


        public bool Checked
        {
            get
            {
                return _Checked;
            }
            set
            {
                _Checked = value;
            }
        }

        public int GroupID
        {
            get
            {
                return _GroupID;
            }
            set
            {
                _GroupID = value;
                // GroupName is cached only here. A later rename of the group in the owner is not
                // picked up until GroupID is assigned again.
                if (asg != null)
                {
                    _GroupName = asg.GetGroupName(_GroupID);
                }
            }
        }
        public string GroupName
        {
            get
            {
                return _GroupName;
            }
        }

        /// <summary>
        /// Falls back to "White" when there is no owner or no resolved group name; otherwise the
        /// owner maps the name to a color string.
        /// </summary>
        public string GroupColor
        {
            get
            {
                if (asg != null && _GroupName != "")
                {
                    return asg.GetGroupColorString(_GroupName);
                }
                return "White";
            }
        }

        public string Order
        {
            get
            {
                // Fixed-width sort key built from the group number and the list position. GroupID
                // 2 with ListIndex 7 gives "03_007", and the default GroupID of -1 with ListIndex
                // 0 gives "00_000". Zero padding keeps string order the same as group-then-index
                // order while values fit the widths.
                return "" + (GroupID + 1).ToString("D2") + "_" + ListIndex.ToString("D3");
            }
        }

        public bool PaperDisable
        {
            get
            {
                return _PaperDisable;
            }
            set
            {
                _PaperDisable = value;
            }
        }

        public bool OnlineDisable
        {
            get
            {
                return _OnlineDisable;
            }
            set
            {
                _OnlineDisable = value;
            }
        }

        public bool AirNewsDisable
        {
            get
            {
                return _AirMediaDisable;
            }
            set
            {
                _AirMediaDisable = value;
            }
        }

        public bool IsMorpMode
        {
            get
            {
                return _IsMorpMode;
            }
            set
            {
                _IsMorpMode = value;
            }
        }
        public bool IsCustomQueryMode
        {
            get
            {
                return _IsCustomQueryMode;
            }
            set
            {
                _IsCustomQueryMode = value;
            }
        }


        public string CustomQuery
        {
            get
            {
                return _CustomQuery;
            }
            set
            {
                _CustomQuery = value;
            }
        }
    }
}
