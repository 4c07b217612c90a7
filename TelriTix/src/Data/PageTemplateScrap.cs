/*
 * Mirrors the cover model for a page template. It holds title, date, selection, default size, file
 * name and background, and raises PropertyChanged from every setter. The constructor creates the
 * PageTemplatePage from the default size and hands it this object. SetPageTemplateSize and
 * SetRotate change the default size and sp's page size together, swapping width and height while
 * sp.nRotate is 1.
 */
using System;
using System.ComponentModel;
using TelriTix.Data;

namespace TelriTix.Data
{
  public class PageTemplateScrap : INotifyPropertyChanged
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
    /// Public backing fields are set without notification; the constructor reads their initial
    /// 793x1122 through the properties.
    /// </summary>
    public int _nDefaultPageTemplateSizeWidth = 793;
    public int nDefaultPageTemplateSizeWidth
    {
      get { return _nDefaultPageTemplateSizeWidth; }
      set { _nDefaultPageTemplateSizeWidth = value; OnPropertyChanged("nDefaultPageTemplateSizeWidth"); }
    }

    public int _nDefaultPageTemplateSizeHeight = 1122;
    public int nDefaultPageTemplateSizeHeight
    {
      get { return _nDefaultPageTemplateSizeHeight; }
      set { _nDefaultPageTemplateSizeHeight = value; OnPropertyChanged("nDefaultPageTemplateSizeHeight"); }
    }
    public string strPtzFileName = "";

    private PageTemplatePage _sp;
    public PageTemplatePage sp
    {
      get { return _sp; }
      set { _sp = value; OnPropertyChanged("sp"); }
    }

    public ScrapBackground scrapBackgroundDefault = new ScrapBackground( true );

    public PageTemplateScrap( PageTemplateCanvas _ptCanvas )
    {
      // sp must exist before either resize method runs, since both read sp.nRotate
      // unconditionally.
      sp = new PageTemplatePage( nDefaultPageTemplateSizeWidth, nDefaultPageTemplateSizeHeight, _ptCanvas, this );
    }
    public event PropertyChangedEventHandler PropertyChanged;

    public void OnPropertyChanged( string propName )
    {
      if ( PropertyChanged != null )
      {
        PropertyChanged( this, new PropertyChangedEventArgs( propName ) );
      }
    }

    /// <summary>
    /// Returns false and changes nothing when the requested size already matches, taking rotation
    /// into account. Otherwise it returns true after updating both sizes. For example, unrotated
    /// defaults 793x1122 with (1122, 1122) become 1122x1122.
    /// </summary>
    public Boolean SetPageTemplateSize( int w , int h )
    {
      if ( sp.nRotate == 1 ? ( nDefaultPageTemplateSizeWidth == h && nDefaultPageTemplateSizeHeight == w ) : ( nDefaultPageTemplateSizeWidth == w && nDefaultPageTemplateSizeHeight == h ) )
      {
        return false;
      }
      nDefaultPageTemplateSizeWidth = sp.nRotate == 1 ? h : w;
      nDefaultPageTemplateSizeHeight = sp.nRotate == 1 ? w : h;
      // In the rotated case the page receives height as width, matching the swapped defaults
      // stored just above.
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
    /// A request equal to the current mode is ignored. Otherwise the swap happens only if the shape
    /// fits the mode: mode 0 needs width &gt;= height, and other modes need width &lt;= height. For
    /// example, a rotated 1122x793 template with mode 0 becomes 793x1122 and nRotate becomes 0.
    /// </summary>
    public void SetRotate( int mode )
    {
      if( sp.nRotate == mode )
        return;

      int w = nDefaultPageTemplateSizeWidth;
      int h = nDefaultPageTemplateSizeHeight;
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
      nDefaultPageTemplateSizeWidth = h;
      nDefaultPageTemplateSizeHeight = w;
      sp.nPageSizeWidth = h;
      sp.nPageSizeHeight = w;
    }
  }
}
