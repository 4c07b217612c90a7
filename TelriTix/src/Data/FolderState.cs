/*
 * Bindable description of one folder or file entry: path, name, extension, size text, date text,
 * subfolders, expansion and selection flags, and a thumbnail. Each setter stores the value and
 * raises PropertyChanged with the property's name even when the value is unchanged.
 */
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace TelriTix.Data
{
  public class FolderState : INotifyPropertyChanged
  {
    private DirectoryInfo[] _subDirs;
    /// <summary>
    /// Only assigning a new array raises a notification, so changing elements in place leaves
    /// bindings stale.
    /// </summary>
    public DirectoryInfo[] subDirs
    {
      get { return _subDirs; }
      set { _subDirs = value; OnPropertyChanged("subDirs"); }
    }

    private string _strFolderPath;
    public string strFolderPath
    {
      get { return _strFolderPath; }
      set { _strFolderPath = value; OnPropertyChanged("strFolderPath"); }
    }

    private string _strFolderName;
    public string strFolderName
    {
      get { return _strFolderName; }
      set { _strFolderName = value; OnPropertyChanged("strFolderName"); }
    }

    private string _strExtension;
    public string strExtension
    {
      get { return _strExtension; }
      set { _strExtension = value; OnPropertyChanged("strExtension"); }
    }

    /// <summary>
    /// Starts as an empty string rather than null, so bound text shows blank until a size is filled
    /// in.
    /// </summary>
    private string _strByte = "";
    public string strByte
    {
      get { return _strByte; }
      set { _strByte = value; OnPropertyChanged("strByte"); }
    }

    private string _strCorrectDate;
    public string strCorrectDate
    {
      get { return _strCorrectDate; }
      set { _strCorrectDate = value; OnPropertyChanged("strCorrectDate"); }
    }

    /// <summary>
    /// An entry counts as a folder until something sets this to false.
    /// </summary>
    private bool _bIsFolder = true;
    public bool bIsFolder
    {
      get { return _bIsFolder; }
      set { _bIsFolder = value; OnPropertyChanged("bIsFolder"); }
    }

    private bool _bIsSelected;
    public bool bIsSelected
    {
      get { return _bIsSelected; }
      set { _bIsSelected = value; OnPropertyChanged("bIsSelected"); }
    }

    private bool _bIsExpanded;
    public bool bIsExpanded
    {
      get { return _bIsExpanded; }
      set { _bIsExpanded = value; OnPropertyChanged("bIsExpanded"); }
    }

    private BitmapImage _btThumnailImg;
    public BitmapImage btThumnailImg
    {
      get { return _btThumnailImg; }
      set { _btThumnailImg = value; OnPropertyChanged("btThumnailImg"); }
    }

    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// The null check avoids invoking an event with no subscribers, which would throw. The name
    /// passed must match the property name exactly for bindings to update.
    /// </summary>
    public void OnPropertyChanged( string propName )
    {
      if ( PropertyChanged != null )
      {
        PropertyChanged( this, new PropertyChangedEventArgs( propName ) );
      }
    }

  }
}
