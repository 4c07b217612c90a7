/*
 * Holds the busy-indicator mode and two waiting messages. Each setter raises PropertyChanged with
 * that property's name, even when the value is unchanged.
 */
using System.ComponentModel;

namespace MergePDF_WPF
{
    public class ProgressViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string info)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        /// <summary>
        /// MainWindow maps 0, 1 and 2 to three indicator layouts, and other values match none of
        /// its cases.
        /// </summary>
        int _ProgressMode;
        public int ProgressMode
        {
            get { return _ProgressMode; }
            set { _ProgressMode = value; OnPropertyChanged("ProgressMode"); }
        }
        string _WaitingMsg1 = "잠시만 기다려주세요...";
        public string WaitingMsg1
        {
            get { return _WaitingMsg1; }
            set { _WaitingMsg1 = value; OnPropertyChanged("WaitingMsg1"); }
        }

        string _WaitingMsg2 = "잠시만 기다려주세요...";
        public string WaitingMsg2
        {
            get { return _WaitingMsg2; }
            set { _WaitingMsg2 = value; OnPropertyChanged("WaitingMsg2"); }        
        }

    }
}
