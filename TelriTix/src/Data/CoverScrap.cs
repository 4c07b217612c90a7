/*
 * Holds the editable state of one cover (title, date, selection, default size, file name,
 * background) and raises PropertyChanged on every property set so bound views refresh. The
 * constructor builds the CoverPage from the default size and passes itself as owner. SetCoverSize
 * and SetRotate keep the stored default size and the page size in step, and sp.nRotate decides
 * whether width and height are swapped.
 */
using System;
using System.ComponentModel;
using TelriTix.Data;

namespace TelriTix.Data
{
  public class CoverScrap : INotifyPropertyChanged
  {
    private string _strTitle;
    public string strTitle
    {
      get { return _strTitle; }
      set { _strTitle = value; OnPropertyChanged("strTitle"); }
    }

    private string _strDate;
    public string strDate
    {
      get { return _strDate; }
      set { _strDate = value; OnPropertyChanged("strDate"); }
    }

    private bool _bIsSelected;
    public bool bIsSelected
    {
      get { return _bIsSelected; }
      set { _bIsSelected = value; OnPropertyChanged("bIsSelected"); }
    }

    /// <summary>
    /// The defaults are field initializers, so they are already 793x1122 when the constructor reads
    /// them to build the page.
    /// </summary>
    public int _nDefaultCoverSizeWidth = 793;
    public int nDefaultCoverSizeWidth
    {
      get { return _nDefaultCoverSizeWidth; }
      set { _nDefaultCoverSizeWidth = value; OnPropertyChanged("nDefaultCoverSizeWidth"); }
    }

    public int _nDefaultCoverSizeHeight = 1122;
    public int nDefaultCoverSizeHeight
    {
      get { return _nDefaultCoverSizeHeight; }
      set { _nDefaultCoverSizeHeight = value; OnPropertyChanged("nDefaultCoverSizeHeight"); }
    }

    public string strCozFileName = "";

    private CoverPage _sp;
    public CoverPage sp
    {
      get { return _sp; }
      set { _sp = value; OnPropertyChanged("sp"); }
    }

    public ScrapBackground scrapBackgroundDefault = new ScrapBackground( true );

    public CoverScrap( CoverCanvas _coverCanvas )
    {
      // sp must be set here because SetCoverSize and SetRotate dereference it without a null
      // check.
      sp = new CoverPage( nDefaultCoverSizeWidth, nDefaultCoverSizeHeight, _coverCanvas, this );
    }
    public event PropertyChangedEventHandler PropertyChanged;

    public void OnPropertyChanged( string propName )
    {
      if ( PropertyChanged != null )
      {
        PropertyChanged( this, new PropertyChangedEventArgs( propName ) );
      }
    }

    public Boolean SetCoverSize( int w , int h )
    {
      // When rotated (nRotate 1) the stored size is compared swapped: with defaults 793x1122, a
      // call with (1122, 793) matches and returns false with nothing changed.
      if ( sp.nRotate == 1 ? ( nDefaultCoverSizeWidth == h && nDefaultCoverSizeHeight == w ) : ( nDefaultCoverSizeWidth == w && nDefaultCoverSizeHeight == h ) )
      {
        return false;
      }
      nDefaultCoverSizeWidth = sp.nRotate == 1 ? h : w;
      nDefaultCoverSizeHeight = sp.nRotate == 1 ? w : h;
      // Defaults and page size get the same swap, so after the call both describe the same
      // orientation.
      if ( sp.nRotate == 1 )
      {
        sp.nPageSizeHeight = w;
        sp.nPageSizeWidth = h;
      }
      else
      {
        sp.nPageSizeWidth = w;
        sp.nPageSizeHeight = h;
      }
      return true;
    }

    /// <summary>
    /// Swaps width and height only when the current shape disagrees with the requested mode: mode 0
    /// requires width &gt;= height, and any other mode requires width &lt;= height. For example,
    /// 793x1122 with mode 1 becomes 1122x793 and nRotate becomes 1. The same size with mode 0
    /// returns without setting nRotate.
    /// </summary>
    public void SetRotate( int mode )
    {
      if( sp.nRotate == mode )
        return;

      int w = nDefaultCoverSizeWidth;
      int h = nDefaultCoverSizeHeight;
      if( mode == 0 )
      {
        if( w < h ) 
          return;
      }
      else
      {
        if( w > h ) 
          return ;
      }
      sp.nRotate = mode;
      nDefaultCoverSizeWidth = h;
      nDefaultCoverSizeHeight = w;
      sp.nPageSizeWidth = h;
      sp.nPageSizeHeight = w;
    }
  }
}
