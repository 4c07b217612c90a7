using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace TelriTix
{
	/// <summary>
	/// One kind of outlet (for example 지방지) with its outlets. strOrder is the one-character order
	/// prefix of a paper kind, or the category code of an online kind.
	/// </summary>
	public class MediumKind : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
		private void OnPropertyChanged(string info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}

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

		public string strOrder = "";

		private SM5ObservableCollection<MediumName> _colServicePaper = new SM5ObservableCollection<MediumName>();
		public SM5ObservableCollection<MediumName> colServicePaper
		{
			get
			{
				return _colServicePaper;
			}
			set
			{
				_colServicePaper = value;
				OnPropertyChanged("colServicePaper");
				OnPropertyChanged("colServicePaperExceptSearchOnlyPaper");
			}
		}

		/// <summary>
		/// The outlets that can be opened. Unsubscribed outlets (bIsEnabled false) are in the kind
		/// only for paper search and are left out.
		/// </summary>
		public IEnumerable<MediumName> colServicePaperExceptSearchOnlyPaper
		{
			get
			{
				return colServicePaper.Where(x => x.bIsEnabled).ToList();
			}
		}
	}
}
