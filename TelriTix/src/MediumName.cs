using System.ComponentModel;

namespace TelriTix
{
	/// <summary>
	/// One outlet in the media catalogue: code, name and kind, the source type, and the flags the
	/// media tree shows. Paper outlets are never given a MediaType, so Paper is the default.
	/// </summary>
	public class MediumName : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
		private void OnPropertyChanged(string info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}

		private string _strCode = "";
		public string strCode
		{
			get
			{
				return _strCode;
			}
			set
			{
				_strCode = value;
				OnPropertyChanged("strCode");
			}
		}

		private string _strName = "";
		public string strName
		{
			get
			{
				return _strName;
			}
			set
			{
				_strName = value;
				OnPropertyChanged("strName");
			}
		}

		/// <summary>
		/// The grouped lists group on this name through PropertyGroupDescription, so it has to be a
		/// property.
		/// </summary>
		private string _strKind = "";
		public string strKind
		{
			get
			{
				return _strKind;
			}
			set
			{
				_strKind = value;
				OnPropertyChanged("strKind");
			}
		}

		private string _strAlias = "";
		public string strAlias
		{
			get
			{
				return _strAlias;
			}
			set
			{
				_strAlias = value;
				OnPropertyChanged("strAlias");
			}
		}

		private MediaType _MediaType = MediaType.Paper;
		public MediaType MediaType
		{
			get
			{
				return _MediaType;
			}
			set
			{
				_MediaType = value;
				OnPropertyChanged("MediaType");
			}
		}

		/// <summary>
		/// False only for coded outlets the user does not subscribe to. They are listed for paper
		/// search alone and cannot be opened.
		/// </summary>
		private bool _bIsEnabled = true;
		public bool bIsEnabled
		{
			get
			{
				return _bIsEnabled;
			}
			set
			{
				_bIsEnabled = value;
				OnPropertyChanged("bIsEnabled");
			}
		}

		/// <summary>
		/// Set by the media list filter on the outlets whose name matches the typed text.
		/// </summary>
		private bool _bIsSearched = false;
		public bool bIsSearched
		{
			get
			{
				return _bIsSearched;
			}
			set
			{
				_bIsSearched = value;
				OnPropertyChanged("bIsSearched");
			}
		}

		public bool bWMPaper = false;
		public bool IsNaverSearchMedia = false;
		public bool IsDaumSearchMedia = false;

		public int nAirNewsLicenseMode = 0;
		public int nAirNewsDownCount = 0;
		public int nAirNewsDownAddCount = 0;
	}
}
