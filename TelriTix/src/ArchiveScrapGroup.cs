/*
 * Holds one archived scrap group for display binding: a group name, an article count, an archive
 * timestamp and a server sequence string. Setters store the value and raise PropertyChanged for
 * the formatted string properties built from it. A bound view therefore re-reads the display text
 * rather than the raw field.
 */
using System;
using System.ComponentModel;

namespace TelriTix
{
    public class ArchiveScrapGroup : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(String info)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        public ArchiveScrapGroup()
        {
        }

        private int _ArticleCount;
        public int ArticleCount
        {
            get
            {
                return _ArticleCount;
            }
            set
            {
                _ArticleCount = value;
                // Only the formatted string is announced, since that is what is displayed; an
                // ArticleCount of 3 shows as "(3)".
                OnPropertyChanged("ArticleCountString");
            }
        }
        public string ArticleCountString
        {
            get
            {
                return "(" + ArticleCount.ToString() + ")";
            }
        }
        private string _GroupName = "";
        public string GroupName
        {
            get
            {
                return _GroupName;
            }
            set
            {
                _GroupName = value;
                OnPropertyChanged("GroupName");
                OnPropertyChanged("GroupNameString");
            }
        }
        public string GroupNameString
        {
            get
            {
                // Joins name and count, e.g. name "Sports" with ArticleCount 12 gives "Sports
                // (12)".
                return GroupName + " (" + ArticleCount.ToString() + ")";
            }
        }

        private DateTime _ArchiveDateTime;
        public DateTime ArchiveDateTime
        {
            get
            {
                return _ArchiveDateTime;
            }
            set
            {
                _ArchiveDateTime = value;
                OnPropertyChanged("ArchiveDateTimeString");
            }
        }
        public string ArchiveDateTimeString
        {
            get
            {
                // HH is a 24-hour clock, so 2 PM appears as 14 in the hour position.
                return ArchiveDateTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        /// <summary>
        /// Plain field, so assigning it raises no change notification.
        /// </summary>
        public string FolderServerSeq = "";
    }
}
