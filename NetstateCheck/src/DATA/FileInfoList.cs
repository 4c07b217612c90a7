/*
 * Holds a bindable list of file entries plus list-wide values: a count, a server string, a user
 * parameter and a path. The list raises collection-change events when entries are added or
 * removed. Each entry raises PropertyChanged whenever one of its three properties is set. The
 * list-wide properties raise no notification.
 */
using System.Windows;
using System.Collections.ObjectModel;
using System.IO;
using System.ComponentModel;

namespace NetstateCheck.DATA
{
    /// <summary>
    /// Inside this namespace FileInfo resolves to the entry class declared below, not
    /// System.IO.FileInfo, because a type in the enclosing namespace wins over one brought in by a
    /// using directive.
    /// </summary>
    public class FileInfoList : ObservableCollection<FileInfo>
    {
        private int _nCount;
        /// <summary>
        /// Stored as given; nothing here ties it to the number of items in the collection.
        /// </summary>
        public int nCount
        {
            get { return _nCount; }
            set
            {
                _nCount = value;
            }
        }

        private string _strServer;
        public string strServer
        {
            get { return _strServer; }
            set
            {
                _strServer = value;
            }
        }

        private string _strParaUserid;
        public string strParaUserid
        {
            get { return _strParaUserid; }
            set
            {
                _strParaUserid = value;
            }
        }

        private string _strPath;
        public string strPath
        {
            get { return _strPath; }
            set
            {
                _strPath = value;
            }
        }

        public FileInfoList()
        {

        }

    }

    public class FileInfo: INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(info));
        }

        private int _nIndex;
        public int nIndex
        {
            get { return _nIndex; }
            set
            {
                _nIndex = value;
                // Each setter notifies even when the new value equals the old one, so bound views
                // refresh on every assignment.
                OnPropertyChanged("nIndex");
            }
        }

        private string _strParaFilepath;
        public string strParaFilepath
        {
            get { return _strParaFilepath; }
            set
            {
                _strParaFilepath = value;
                OnPropertyChanged("strParaFilepath");
            }
        }

        private string _strParaDummy;
        public string strParaDummy
        {
            get { return _strParaDummy; }
            set
            {
                _strParaDummy = value;
                OnPropertyChanged("strParaDummy");
            }
        }

        public FileInfo() { }
    }
}
