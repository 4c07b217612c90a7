/*
 * Holds one shared work file entry for data binding; each settable property stores its value and
 * raises PropertyChanged with its own name. LastUpdateDateTime takes a text timestamp, keeps it as
 * a DateTime and returns it as yyyy-MM-dd HH:mm:ss. FontColor derives a brush from IsMyFile.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Net.Http;

using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TelriTix
{
    public class ShareWorkFile : INotifyPropertyChanged
    {
        #region 
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string info)
        {
            // With no subscribers the event is null, so nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        private string _ShareWorkFileKey = "";
        private string _ShareWorkFileName = "";
        private DateTime _dtLastUpdateDateTime = DateTime.MinValue;
        private string _UserID = "";
        private string _GroupID = "";
        private bool _IsMyFile = true;
        private string _FilePath = "";

        public string ShareWorkFileKey { get { return _ShareWorkFileKey; } set { _ShareWorkFileKey = value; OnPropertyChanged("ShareWorkFileKey"); } }
        public string ShareWorkFileName { get { return _ShareWorkFileName; } set { _ShareWorkFileName = value; OnPropertyChanged("ShareWorkFileName"); } }

        public string LastUpdateDateTime
        {
            get
            {
                // DateTime.MinValue means no time has been set, and is shown as "-".
                if (_dtLastUpdateDateTime == DateTime.MinValue)
                {
                    return "-";
                }
                return this._dtLastUpdateDateTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
            set
            {
                string dt = value;
                // Only a value containing " KST" is parsed; any other value leaves the stored time
                // as it was, though the change notification is still raised.
                if (dt.IndexOf(" KST") != -1)
                {
                    dt = dt.Replace(" KST", "");

                    // After " KST" is removed, the rest must match weekday, month, day, time and
                    // year in this order. The en-US culture lets the English day and month
                    // abbreviations parse, and a mismatch is traced with the old time kept.
                    string format = "ddd MMM dd HH:mm:ss yyyy";
                    System.Globalization.CultureInfo provider = System.Globalization.CultureInfo.InvariantCulture;
                    provider = new System.Globalization.CultureInfo("en-US");

                    try
                    {
                        _dtLastUpdateDateTime = DateTime.ParseExact(dt, format, provider);
                    }
                    catch(System.Exception e)
                    {
                        Trace.WriteLine(e.Message);
                    }
                }

                OnPropertyChanged("LastUpdateDateTime");
            }
        }
        public string UserID { get { return _UserID; } set { _UserID = value; OnPropertyChanged("UserID"); } }
        public string GroupID { get { return _GroupID; } set { _GroupID = value; OnPropertyChanged("GroupID"); } }
        public bool IsMyFile { get { return _IsMyFile; } set { _IsMyFile = value; OnPropertyChanged("IsMyFile"); } }
        public string FilePath { get { return _FilePath; } set { _FilePath = value; OnPropertyChanged("FilePath"); } }
        public SolidColorBrush FontColor
        {
            get
            {
                // A new brush is returned on each read: black for the user's own files, gray for
                // others.
                if(_IsMyFile == true)
                {
                    return new SolidColorBrush(Colors.Black);
                }
                else
                {
                    return new SolidColorBrush(Colors.Gray);
                }
            }
        }
    }
}
