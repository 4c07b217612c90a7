using System.ComponentModel;

namespace TelriTix
{
	/// <summary>
	/// A top-level group of the media tree: paper (GroupMode 0), broadcast (1) or online (2), with
	/// its kinds.
	/// </summary>
	public class MediumGroup : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
		private void OnPropertyChanged(string info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}

		public int GroupMode = 0;

		private string _strGroupName = "";
		public string strGroupName
		{
			get
			{
				return _strGroupName;
			}
			set
			{
				_strGroupName = value;
				OnPropertyChanged("strGroupName");
			}
		}

		private string _strGroupIconImage = "";
		public string strGroupIconImage
		{
			get
			{
				return _strGroupIconImage;
			}
			set
			{
				_strGroupIconImage = value;
				OnPropertyChanged("strGroupIconImage");
			}
		}

		private SM5ObservableCollection<MediumKind> _colServicePaper = new SM5ObservableCollection<MediumKind>();
		public SM5ObservableCollection<MediumKind> colServicePaper
		{
			get
			{
				return _colServicePaper;
			}
			set
			{
				_colServicePaper = value;
				OnPropertyChanged("colServicePaper");
			}
		}

		/// <summary>
		/// A new group with the same name, icon and mode that holds only the kinds with at least one
		/// outlet. The kinds themselves are shared, not copied.
		/// </summary>
		public MediumGroup CopyWithoutEmptyMediumKind()
		{
			MediumGroup copy = new MediumGroup();
			copy.GroupMode = GroupMode;
			copy.strGroupName = strGroupName;
			copy.strGroupIconImage = strGroupIconImage;

			foreach (MediumKind kind in colServicePaper)
			{
				if (kind.colServicePaper.Count > 0)
				{
					copy.colServicePaper.Add(kind);
				}
			}
			return copy;
		}
	}
}
