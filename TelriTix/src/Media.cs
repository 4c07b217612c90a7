using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows.Data;
using System.Xml;

namespace TelriTix
{
	/// <summary>
	/// PropertyChanged is raised only when a whole collection or a disable flag is replaced through
	/// its setter; additions inside the collections reach bindings through their own
	/// collection-change events. Several loaders read members of the MainWindow passed in (skin
	/// path, settings, user id, HTTP helper), so those must be ready before the loaders run.
	/// </summary>
	public class Media : INotifyPropertyChanged
	{
		/// <summary>
		/// Published media entries, looked up by code plus publication day in GetPaperMediumByCode
		/// and walked page by page in DelGammaTempFiles.
		/// </summary>
		public ObservableCollection<PaperMedium> colPaperMedium = new ObservableCollection<PaperMedium>();
		/// <summary>
		/// One entry per valid pipe-separated line read by SetMediaCodeDataFromXml;
		/// SetPaperMediaDataFromXML returns its count as its result.
		/// </summary>
		public ObservableCollection<PaperCode> colCodeList = new ObservableCollection<PaperCode>();
		public ObservableCollection<Topic> colTopic = new ObservableCollection<Topic>();
		public ObservableCollection<AirNewsMedium> colAirNewsMedium = new ObservableCollection<AirNewsMedium>();
		public ObservableCollection<OnlineMedium> colOnlineMedium = new ObservableCollection<OnlineMedium>();
		/// <summary>
		/// Kinds of served paper media, each holding its MediumName entries in its own
		/// colServicePaper; SetPaperMediaDataFromXML puts the fixed "헤드라인" kind in first.
		/// </summary>
		SM5ObservableCollection<MediumKind> _colServicePaper = new SM5ObservableCollection<MediumKind>();
		/// <summary>
		/// Replaced by SetAirNewsMediaDataFromXML with the broadcast group's own kind collection,
		/// so this property and that group share one instance.
		/// </summary>
		SM5ObservableCollection<MediumKind> _colServiceAirNews = new SM5ObservableCollection<MediumKind>();
		SM5ObservableCollection<MediumKind> _colServiceOnlineMedia = new SM5ObservableCollection<MediumKind>();
		/// <summary>
		/// Top-level groups: GroupMode 0 is paper and is expected at index 0, 1 is broadcast and 2
		/// is online.
		/// </summary>
		SM5ObservableCollection<MediumGroup> _colServiceMedium = new SM5ObservableCollection<MediumGroup>();
        /// <summary>
        /// Results of SetOnlineMediaDataFromJSONString, cleared at the start of each call.
        /// </summary>
        ObservableCollection<MediumName> _colSearchServiceOnlineMedia = new ObservableCollection<MediumName>();
		/// <summary>
		/// Online kinds filled by SetOnlineMediaDataFromJSON and split by the top categories
		/// "paper", "broadcast" and "magazine"; each kind's strOrder holds its category code, which
		/// is how later calls find it again.
		/// </summary>
		SM5ObservableCollection<MediumKind> _colOnlinePaperMediumKinds = new SM5ObservableCollection<MediumKind>();
		SM5ObservableCollection<MediumKind> _colOnlineBroadcastMediumKinds = new SM5ObservableCollection<MediumKind>();
		SM5ObservableCollection<MediumKind> _colOnlineMagazineMediumKinds = new SM5ObservableCollection<MediumKind>();

		/// <summary>
		/// Set true by SetOnlineMediaDataFromJSONString when a result carries the name "연합뉴스";
		/// nothing in this class sets it back.
		/// </summary>
		public bool YonhapExistInSearchServiceOnlineMedia;
        

        /// <summary>
        /// Paper lookups filled by SetMediaCodeDataFromXml: name to code, code to name, and name to
        /// the raw kind string whose first character is the order. Dictionary.Add throws on a
        /// repeated key, so each name and each code must be unique in the code list.
        /// </summary>
        public Dictionary<string, string> dicMediaNameCode = new Dictionary<string, string>();
		public Dictionary<string, string> dicCodeMediaName = new Dictionary<string, string>();
		public Dictionary<string, string> dicMediaNameKind = new Dictionary<string, string>();
		/// <summary>
		/// Keyed by name; nothing in this class adds to it.
		/// </summary>
		public Dictionary<string, DateTime> dicMediaSearchRange = new Dictionary<string, DateTime>();
		/// <summary>
		/// Code to the integer ratio from the fifth field of a code-list line, stored as a double.
		/// </summary>
		public Dictionary<string, double> dicCodeToRatio = new Dictionary<string, double>();

		/// <summary>
		/// Broadcast lookups filled by SetAirNewsMediaDataFromXML; the first entry for a name or
		/// code wins and later ones are ignored.
		/// </summary>
		public Dictionary<string, string> dicAirNewsMediaNameCode = new Dictionary<string, string>();
		public Dictionary<string, string> dicAirNewsCodeMediaName = new Dictionary<string, string>();
		public Dictionary<string, string> dicAirNewsMediaNameKind = new Dictionary<string, string>();

		/// <summary>
		/// Online lookups filled by SetOnlineMediaDataFromJSON under the same first-wins rule.
		/// </summary>
		public Dictionary<string, string> dicOnlineMediaNameCode = new Dictionary<string, string>();
		public Dictionary<string, string> dicOnlineCodeMediaName = new Dictionary<string, string>();
		public Dictionary<string, string> dicOnlineMediaNameKind = new Dictionary<string, string>();

		/// <summary>
		/// Selected codes per family. Null or empty means all served codes, which the getters and
		/// Get methods fill in on demand.
		/// </summary>
		ObservableCollection<string> _colSeletedPaperCodeOnSearch ;
		ObservableCollection<string> _colSeletedOnlineMediaCodeOnSearch;
		ObservableCollection<string> _colSeletedAirNewsCodeOnSearch;


		/// <summary>
		/// Names under the "broadcast" top category from the last SetOnlineMediaDataFromJSON call,
		/// without duplicates.
		/// </summary>
		public List<string> ListAirNewsMediaInOnlineSearch = new List<string>();

		/// <summary>
		/// Media names by portal. Online MediumName entries get IsNaverSearchMedia or
		/// IsDaumSearchMedia when their exact name is listed, so these lists must be filled before
		/// the online loaders run.
		/// </summary>
		public List<string> ListNaverMedia = new List<string>();
		public List<string> ListDaumMedia = new List<string>();
		/// <summary>
		/// Codes from SetBlockPaperDataFromXML that SetPaperMediaDataFromXML leaves out.
		/// </summary>
		List<string> listBlockPaperCode = new List<string>();
		/// <summary>
		/// Every code-list medium, created with bIsEnabled false. SetPaperMediaDataFromXML removes
		/// each served one, and the unserved remainder is what it may add in mode 1.
		/// </summary>
		List<MediumName> listTempMedium = new List<MediumName>();
		/// <summary>
		/// Alias data from GetMediaInfo, searched by GetMediaAliasName.
		/// </summary>
		public List<MediumName> listMediumInfo = new List<MediumName>();
		MainWindow window;
		List<string> ListNaverMediaExist = new List<string>();



		/// <summary>
		/// Backing fields for the disable flags; while one is set, the matching count method
		/// returns -1.
		/// </summary>
		bool _bPaperMediaDisable;
		bool _bOnlineMediaDisable;
		bool _bAirNewsMediaDisable;
		/// <summary>
		/// Stores the window only. Nothing is loaded here, so every collection starts empty until
		/// the loaders run.
		/// </summary>
		public Media(MainWindow _window)
		{
			window = _window;
		}

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Passes the given property name to listeners; the names used match the property names so
		/// bound views re-read the right property.
		/// </summary>
		void OnPropertyChanged(string info)
		{
			if(PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));

			}

		}

		/// <summary>
		/// Setting replaces the kind tree and raises PropertyChanged; the loaders add into the
		/// existing instance instead.
		/// </summary>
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
		/// Set by SetAirNewsMediaDataFromXML to the broadcast group's kind collection, which raises
		/// PropertyChanged.
		/// </summary>
		public SM5ObservableCollection<MediumKind> colServiceAirNews
		{
			get
			{
				return _colServiceAirNews;
			}
			set
			{
				_colServiceAirNews = value;
				OnPropertyChanged("colServiceAirNews");
			}
		}

		/// <summary>
		/// Set by SetOnlineMediaDataFromXML to the online group's kind collection.
		/// </summary>
		public SM5ObservableCollection<MediumKind> colServiceOnlineMedia
		{
			get
			{
				return _colServiceOnlineMedia;
			}
			set
			{
				_colServiceOnlineMedia = value;
				OnPropertyChanged("colServiceOnlineMedia");
			}
		}

        /// <summary>
        /// Builds a new collection of group copies on every read, each made by
        /// CopyWithoutEmptyMediumKind. Nothing raises a change for this property, so a binding sees
        /// later additions only when it reads the property again.
        /// </summary>
        public SM5ObservableCollection<MediumGroup> colServiceMediumInNewsView
        {
            get
            {
                SM5ObservableCollection<MediumGroup> ret = new SM5ObservableCollection<MediumGroup>();

                foreach (MediumGroup item in _colServiceMedium)
                {
                    ret.Add(item.CopyWithoutEmptyMediumKind());
                }

                return ret; 
                
            }

        }

		/// <summary>
		/// Setting raises PropertyChanged; the three XML loaders add groups to the current instance
		/// in place.
		/// </summary>
		public SM5ObservableCollection<MediumGroup> colServiceMedium
		{
			get
			{
				return _colServiceMedium;
			}
			set
			{
				_colServiceMedium = value;
				OnPropertyChanged("colServiceMedium");
			}
		}

		/// <summary>
		/// Setting raises PropertyChanged; SetOnlineMediaDataFromJSONString clears and refills the
		/// backing instance without replacing it.
		/// </summary>
		public ObservableCollection<MediumName> colSearchServiceOnlineMedia
		{
			get
			{
				return _colSearchServiceOnlineMedia;
			}
			set
			{
                _colSearchServiceOnlineMedia = value;
				OnPropertyChanged("colSearchServiceOnlineMedia");
			}
		}

		/// <summary>
		/// The three online kind lists are filled by SetOnlineMediaDataFromJSON, which appends a
		/// kind only after all of its media are added.
		/// </summary>
		public SM5ObservableCollection<MediumKind> colOnlinePaperMediumKinds
		{
			get
			{
				return _colOnlinePaperMediumKinds;
			}

			set
			{
				_colOnlinePaperMediumKinds = value;
				OnPropertyChanged("colOnlinePaperMediumKinds");
			}
		}

		public SM5ObservableCollection<MediumKind> colOnlineBroadcastMediumKinds
		{
			get
			{
				return _colOnlineBroadcastMediumKinds;
			}

			set
			{
				_colOnlineBroadcastMediumKinds = value;
				OnPropertyChanged("colOnlineBroadcastMediumKinds");
			}
		}

		public SM5ObservableCollection<MediumKind> colOnlineMagazineMediumKinds
		{
			get
			{
				return _colOnlineMagazineMediumKinds;
			}

			set
			{
				_colOnlineMagazineMediumKinds = value;
				OnPropertyChanged("colOnlineMagazineMediumKinds");
			}
		}

		/// <summary>
		/// Lazy getter. When the backing collection is null or empty, it is filled with every
		/// served paper code in kind order, skipping the "헤드라인" kind. Because an empty collection
		/// is refilled on the next read, an empty selection cannot persist and always comes back as
		/// all codes.
		/// </summary>
		public ObservableCollection<string> colSeletedPaperCodeOnSearch
		{
			get
			{
				if(_colSeletedPaperCodeOnSearch == null)
				{
					_colSeletedPaperCodeOnSearch = new ObservableCollection<string>();
				}

				if(_colSeletedPaperCodeOnSearch.Count == 0)
				{
					foreach(MediumKind mk in colServicePaper)
					{
						if(mk.strKind == "헤드라인")
						{
							continue;
						}

						foreach(MediumName medium in mk.colServicePaper)
						{
							_colSeletedPaperCodeOnSearch.Add(medium.strCode);
						}
					}

				}
				return _colSeletedPaperCodeOnSearch;
			}
			set
			{
				_colSeletedPaperCodeOnSearch = value;
				OnPropertyChanged("colSeletedPaperCodeOnSearch");
			}
		}

		/// <summary>
		/// Same default-to-all rule over the online paper, broadcast and magazine kinds, in that
		/// order. Each kind's media are first sorted in place with MediumNameComparer, so reading
		/// this property can reorder the kinds' own collections. GetSeletedOnlineMediaCodeOnSearch
		/// fills the same default without sorting, so the default order depends on which of the two
		/// runs first.
		/// </summary>
		public ObservableCollection<string> colSeletedOnlineMediaCodeOnSearch
		{
			get
			{
				if(_colSeletedOnlineMediaCodeOnSearch == null)
				{
					_colSeletedOnlineMediaCodeOnSearch = new ObservableCollection<string>();
				}

				if (_colSeletedOnlineMediaCodeOnSearch.Count == 0)
				{
					foreach (MediumKind mk in colOnlinePaperMediumKinds)
					{
                        mk.colServicePaper.Sort(new MediumNameComparer());

						foreach(MediumName medium in mk.colServicePaper)
						{
							_colSeletedOnlineMediaCodeOnSearch.Add(medium.strCode);

						}
					}

					foreach (MediumKind mk in colOnlineBroadcastMediumKinds)
					{
                        mk.colServicePaper.Sort(new MediumNameComparer());

                        foreach (MediumName medium in mk.colServicePaper)
						{
							_colSeletedOnlineMediaCodeOnSearch.Add(medium.strCode);
						}
					}

					foreach (MediumKind mk in colOnlineMagazineMediumKinds)
					{
                        mk.colServicePaper.Sort(new MediumNameComparer());

                        foreach (MediumName medium in mk.colServicePaper)
						{
							_colSeletedOnlineMediaCodeOnSearch.Add(medium.strCode);
						}
					}

				}

				return _colSeletedOnlineMediaCodeOnSearch;
			}
			set
			{
				_colSeletedOnlineMediaCodeOnSearch = value;
				OnPropertyChanged("colSeletedOnlineMediaCodeOnSearch");
			}

		}

		/// <summary>
		/// Default-to-all over every broadcast kind; unlike the paper getter, no kind is skipped.
		/// </summary>
		public ObservableCollection<string> colSeletedAirNewsCodeOnSearch
		{
			get
			{
				if(_colSeletedAirNewsCodeOnSearch == null)
				{
					_colSeletedAirNewsCodeOnSearch = new ObservableCollection<string>();
				}

				if(_colSeletedAirNewsCodeOnSearch.Count == 0)
				{
					foreach (MediumKind mk in colServiceAirNews)
					{
						foreach (MediumName medium in mk.colServicePaper)
						{
							_colSeletedAirNewsCodeOnSearch.Add(medium.strCode);
						}
					}
				}

				return _colSeletedAirNewsCodeOnSearch;
			}
			set
			{
				_colSeletedAirNewsCodeOnSearch = value;
				OnPropertyChanged("colSeletedAirNewsCodeOnSearch");
			}
		}

        /// <summary>
        /// Set true by SetAirNewsMediaDataFromXML once any broadcast medium is parsed; never set
        /// back to false here.
        /// </summary>
        public bool AirNewsEnable;

		/// <summary>
		/// While true, GetSeletedPaperCountOnSearch returns -1; the selection itself is kept.
		/// </summary>
		public bool bPaperMediaDisable
		{
			get
			{
				return _bPaperMediaDisable;
			}
			set
			{
				_bPaperMediaDisable = value;
				OnPropertyChanged("bPaperMediaDisable");
			}
		}
		public bool bOnlineMediaDisable
		{
			get
			{
				return _bOnlineMediaDisable;
			}
			set
			{
				_bOnlineMediaDisable = value;
				OnPropertyChanged("bOnlineMediaDisable");
			}
		}
		public bool bAirNewsMediaDisable
		{
			get
			{
				return _bAirNewsMediaDisable;
			}
			set
			{
				_bAirNewsMediaDisable = value;
				OnPropertyChanged("bAirNewsMediaDisable");
			}
		}

		/// <summary>
		/// Joins the selected paper codes, each followed by "_", so codes "10" and "25" give
		/// "10_25_". An empty selection is first filled with all non-headline codes, so the result
		/// is empty only when no such code is served.
		/// </summary>
		public string GetSeletedPaperCodeOnSearch()
		{
			string retCode = string.Empty;

			if(_colSeletedPaperCodeOnSearch == null)
			{
				_colSeletedPaperCodeOnSearch = new ObservableCollection<string>();
			}

			if (_colSeletedPaperCodeOnSearch.Count == 0)
			{
				foreach (MediumKind mk in colServicePaper)
				{
					if (mk.strKind == "헤드라인")
					{
						continue;
					}

					foreach (MediumName medium in mk.colServicePaper)
					{
						_colSeletedPaperCodeOnSearch.Add(medium.strCode);
					}
				}
			}

			// Reads through the property getter. The backing list was filled just above, so the
			// getter's own refill does not run again.
			foreach(string code in colSeletedPaperCodeOnSearch)
			{
				retCode += code + "_";
			}

			return retCode;
		}

		/// <summary>
		/// Replaces the selection with the underscore-separated codes, keeping the same collection
		/// instance, so no PropertyChanged is raised. RemoveEmptyEntries drops the trailing and
		/// doubled separators, so "10_25_" restores "10" and "25". An empty string clears the
		/// selection, which the getters then turn back into all codes. A null string throws on
		/// Split.
		/// </summary>
		public void SetSeletedPaperCodeOnSearch(string codestring)
		{
			string retCode = string.Empty;

			if (_colSeletedPaperCodeOnSearch == null)
			{
				_colSeletedPaperCodeOnSearch = new ObservableCollection<string>();
			}

			_colSeletedPaperCodeOnSearch.Clear();
			foreach(string code in codestring.Split(new char[] {'_'}, StringSplitOptions.RemoveEmptyEntries))
			{
				_colSeletedPaperCodeOnSearch.Add(code);
			}
		}

		/// <summary>
		/// Online counterpart of GetSeletedPaperCodeOnSearch. Its default fill covers the paper,
		/// broadcast and magazine kinds in their current order, without the sorting the property
		/// getter does.
		/// </summary>
		public string GetSeletedOnlineMediaCodeOnSearch()
		{
			string retCode = string.Empty;

			if (_colSeletedOnlineMediaCodeOnSearch == null)
			{
				_colSeletedOnlineMediaCodeOnSearch = new ObservableCollection<string>();
			}

			if (_colSeletedOnlineMediaCodeOnSearch.Count == 0)
			{
				foreach (MediumKind mk in colOnlinePaperMediumKinds)
				{
					foreach (MediumName medium in mk.colServicePaper)
					{
						_colSeletedOnlineMediaCodeOnSearch.Add(medium.strCode);

					}
				}

				foreach (MediumKind mk in colOnlineBroadcastMediumKinds)
				{
					foreach (MediumName medium in mk.colServicePaper)
					{
						_colSeletedOnlineMediaCodeOnSearch.Add(medium.strCode);
					}
				}

				foreach (MediumKind mk in colOnlineMagazineMediumKinds)
				{
					foreach (MediumName medium in mk.colServicePaper)
					{
						_colSeletedOnlineMediaCodeOnSearch.Add(medium.strCode);
					}
				}

			}

			foreach (string code in _colSeletedOnlineMediaCodeOnSearch)
			{
				retCode += code + "_";
			}

			return retCode;
		}

		/// <summary>
		/// Online counterpart of SetSeletedPaperCodeOnSearch, with the same splitting and
		/// empty-string behavior.
		/// </summary>
		public void SetSeletedOnlineMediaCodeOnSearch(string codestring)
		{
			string retCode = string.Empty;

			if (_colSeletedOnlineMediaCodeOnSearch == null)
			{
				_colSeletedOnlineMediaCodeOnSearch = new ObservableCollection<string>();
			}

			_colSeletedOnlineMediaCodeOnSearch.Clear();
			foreach (string code in codestring.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
			{
				_colSeletedOnlineMediaCodeOnSearch.Add(code);
			}
		}

		/// <summary>
		/// Broadcast counterpart of GetSeletedPaperCodeOnSearch; it joins through the property
		/// getter after the default fill.
		/// </summary>
		public string GetSeletedAirNewsMediaCodeOnSearch()
		{
			string retCode = string.Empty;

			if (_colSeletedAirNewsCodeOnSearch == null)
			{
				_colSeletedAirNewsCodeOnSearch = new ObservableCollection<string>();
			}

			if (_colSeletedAirNewsCodeOnSearch.Count == 0)
			{

				foreach (MediumKind mk in colServiceAirNews)
				{
					foreach (MediumName medium in mk.colServicePaper)
					{
						_colSeletedAirNewsCodeOnSearch.Add(medium.strCode);
					}
				}
			}

			foreach (string code in colSeletedAirNewsCodeOnSearch)
			{
				retCode += code + "_";
			}

			return retCode;
		}

		/// <summary>
		/// Broadcast counterpart of SetSeletedPaperCodeOnSearch.
		/// </summary>
		public void SetSeletedAirNewsCodeOnSearch(string codestring)
		{
			string retCode = string.Empty;

			if (_colSeletedAirNewsCodeOnSearch == null)
			{
				_colSeletedAirNewsCodeOnSearch = new ObservableCollection<string>();
			}

			_colSeletedAirNewsCodeOnSearch.Clear();
			foreach (string code in codestring.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
			{
				_colSeletedAirNewsCodeOnSearch.Add(code);
			}
		}
		/// <summary>
		/// Returns how many paper codes are selected, or -1 when bPaperMediaDisable is set. The
		/// default all-codes fill still happens in the -1 case, so the selection is populated
		/// either way.
		/// </summary>
		public int GetSeletedPaperCountOnSearch()
		{
			if (colSeletedPaperCodeOnSearch == null)
			{
				colSeletedPaperCodeOnSearch = new ObservableCollection<string>();
			}

			if (colSeletedPaperCodeOnSearch.Count == 0)
			{
				foreach (MediumKind mk in colServicePaper)
				{
					if (mk.strKind == "헤드라인")
					{
						continue;
					}

					foreach (MediumName medium in mk.colServicePaper)
					{
						colSeletedPaperCodeOnSearch.Add(medium.strCode);
					}
				}

			}

			if(bPaperMediaDisable)
			{
				return -1;
			}

			return colSeletedPaperCodeOnSearch.Count ;
		}

		/// <summary>
		/// Online counterpart: returns -1 when bOnlineMediaDisable is set. Reads go through the
		/// property, whose getter sorts each kind and fills the default before this method's count
		/// check runs.
		/// </summary>
		public int GetSeletedOnlineMediaCountOnSearch()
		{
			if (colSeletedOnlineMediaCodeOnSearch == null)
			{
				colSeletedOnlineMediaCodeOnSearch = new ObservableCollection<string>();
			}

			if (colSeletedOnlineMediaCodeOnSearch.Count == 0)
			{
				foreach (MediumKind mk in colOnlinePaperMediumKinds)
				{
					foreach (MediumName medium in mk.colServicePaper)
					{
						colSeletedOnlineMediaCodeOnSearch.Add(medium.strCode);

					}
				}

				foreach (MediumKind mk in colOnlineBroadcastMediumKinds)
				{
					foreach (MediumName medium in mk.colServicePaper)
					{
						colSeletedOnlineMediaCodeOnSearch.Add(medium.strCode);
					}
				}

				foreach (MediumKind mk in colOnlineMagazineMediumKinds)
				{
					foreach (MediumName medium in mk.colServicePaper)
					{
						colSeletedOnlineMediaCodeOnSearch.Add(medium.strCode);
					}
				}

			}

			if(bOnlineMediaDisable)
			{
				return -1;
			}


			return colSeletedOnlineMediaCodeOnSearch.Count ;
		}

		/// <summary>
		/// Broadcast counterpart: returns -1 when bAirNewsMediaDisable is set.
		/// </summary>
		public int GetSeletedAirNewsMediaCountOnSearch()
		{
			if (colSeletedAirNewsCodeOnSearch == null)
			{
				colSeletedAirNewsCodeOnSearch = new ObservableCollection<string>();
			}

			if (colSeletedAirNewsCodeOnSearch.Count == 0)
			{
				foreach (MediumKind mk in colServiceAirNews)
				{
					foreach (MediumName medium in mk.colServicePaper)
					{
						colSeletedAirNewsCodeOnSearch.Add(medium.strCode);
					}
				}
			}

			if(bAirNewsMediaDisable)
			{
				return -1;
			}

			return colSeletedAirNewsCodeOnSearch.Count ;
		}

		/// <summary>
		/// Every served paper code except the headline kind, each followed by "_", ignoring the
		/// current selection. For example, two codes "10" and "25" give "10_25_", and no served
		/// papers give "".
		/// </summary>
		public string GetAllPaperMediaCodeString()
		{
			string codestringout = "";
            foreach (MediumKind mk in colServicePaper)
            {
                if (mk.strKind == "헤드라인")
                {
                    continue;
                }
                foreach (MediumName medium in mk.colServicePaper)
                {
                    codestringout += medium.strCode + "_";
                }
            }

			return codestringout;
		}

		/// <summary>
		/// All online codes over the paper, broadcast and magazine kinds in their current order,
		/// ignoring the selection.
		/// </summary>
		public string GetAllOnlineMediaCodeString()
		{
			string codestringout = "";
			foreach (MediumKind mk in colOnlinePaperMediumKinds)
			{
				foreach (MediumName medium in mk.colServicePaper)
				{
					codestringout += medium.strCode + "_";
				}
			}

			foreach (MediumKind mk in colOnlineBroadcastMediumKinds)
			{
				foreach (MediumName medium in mk.colServicePaper)
				{
					codestringout += medium.strCode + "_";
				}
			}

			foreach (MediumKind mk in colOnlineMagazineMediumKinds)
			{
				foreach (MediumName medium in mk.colServicePaper)
				{
					codestringout += medium.strCode + "_";
				}
			}

			return codestringout;
		}

		/// <summary>
		/// All broadcast codes in kind order, ignoring the selection.
		/// </summary>
		public string GetAllAirNewsMediaCodeString()
		{
			string codestringout = "";

			foreach (MediumKind mk in colServiceAirNews)
			{
				foreach (MediumName medium in mk.colServicePaper)
				{
					codestringout += medium.strCode + "_";
				}

			}

			return codestringout;
		}

		/// <summary>
		/// Flat list of every served paper medium in sorted kind order, rebuilt by
		/// SetPaperMediaDataFromXML. GroupedServicePaper is its default collection view, grouped by
		/// strKind.
		/// </summary>
		public IList<MediumName> listServicePaper { get; set; }
		public ICollectionView GroupedServicePaper { get; set; }

		/// <summary>
		/// Broadcast counterpart, rebuilt by SetAirNewsMediaDataFromXML when at least one kind
		/// exists.
		/// </summary>
		public IList<MediumName> listServiceAirNews { get; set; }
		public ICollectionView GroupedServiceAirNews { get; set; }

		/// <summary>
		/// Online counterpart, rebuilt by SetOnlineMediaDataFromXML when at least one kind exists.
		/// </summary>
		public IList<MediumName> listServiceOnline { get; set; }
		public ICollectionView GroupedServiceOnline { get; set; }

		/// <summary>
		/// Reads blocked paper codes. The response must contain the exact text
		/// "&lt;success&gt;&lt;![CDATA[true]]&gt;&lt;/success&gt;", and any other spelling returns
		/// false before parsing. Codes are appended to listBlockPaperCode and never cleared, so
		/// repeated calls accumulate. Returns false when the XML fails to load or the list is still
		/// empty, and true otherwise. It must run before SetPaperMediaDataFromXML for the block to
		/// take effect.
		/// </summary>
		public bool SetBlockPaperDataFromXML(string strXML)
		{
			if (strXML.IndexOf("<success><![CDATA[true]]></success>") == -1)
			{
				return false;
			}
			XmlDocument doc = new XmlDocument();
			try
			{

				doc.LoadXml(strXML);
				foreach (XmlNode node in doc.SelectNodes("/result/list/info"))
				{
					string paperCode = "";

					// Takes the first paperSerial child of each info node, trimmed; an info node
					// without one adds nothing.
					foreach (XmlNode _node in node)
					{
						if (_node.Name == "paperSerial")
						{
							paperCode = _node.InnerText.Trim();
							break;
						}
					}
					if (paperCode != "")
					{
						listBlockPaperCode.Add(paperCode);
					}
				}

				if (listBlockPaperCode.Count == 0)
				{
					return false;
				}
			}
			catch (XmlException e)
			{
				// The message is kept only locally, so callers learn of a parse error only through
				// the false return.
				string sErrMsg = e.Message;
				return false;
			}
			return true;
		}
		/// <summary>
		/// Loads the master code list, where each /CodeList/Code text is
		/// "range|code|name|kind|ratio". For example, "r|25|Name|2Kind|100" gives code "25", name
		/// "Name", raw kind "2Kind" and ratio 100. Lines with fewer than five fields are skipped,
		/// and extra fields are ignored. Only an XmlException gives false. A duplicate key
		/// (ArgumentException) or a non-numeric ratio (FormatException) propagates to the caller,
		/// and the entries added before it are kept. SetPaperMediaDataFromXML depends on everything
		/// this fills.
		/// </summary>
		public bool SetMediaCodeDataFromXml(string strXML)
		{
			// Every '&' is escaped before parsing. Names holding a bare '&' would otherwise fail
			// to load, but an entity that was already escaped ends up doubled, for example "&amp;"
			// becomes "&amp;amp;".
			string _strXML = strXML.Replace("&", "&amp;");
			XmlDocument doc = new XmlDocument();
			try
			{
				// The fixed headline entry is added before parsing, so a second call on the same
				// instance throws ArgumentException on these keys.
				dicMediaNameCode.Add("1면 모아보기", "1111");
				dicCodeMediaName.Add("1111", "1면 모아보기");
				dicMediaNameKind.Add("1면 모아보기", "헤드라인");
				doc.LoadXml(_strXML);
				XmlElement root = doc.DocumentElement;

				foreach (XmlNode node in doc.SelectNodes("/CodeList/Code"))
				{
					// Split on '|' without trimming, so spaces around a field stay part of its
					// value.
					string[] codelist = node.InnerText.Split(new char[] { '|' });
					if (codelist.Count() >= 5)
					{
						PaperCode _paperCode = new PaperCode();
						_paperCode.strRange = codelist[0];
						_paperCode.strCode = codelist[1];
						_paperCode.strName = codelist[2];
						_paperCode.strKind = codelist[3];
						_paperCode.nRatio = int.Parse(codelist[4]);

						colCodeList.Add(_paperCode);

						// The raw kind string, order character included, is stored;
						// SetPaperMediaDataFromXML strips the first character when it files the
						// medium.
						dicMediaNameCode.Add(codelist[2], codelist[1]);
						dicCodeMediaName.Add(codelist[1], codelist[2]);
						dicMediaNameKind.Add(codelist[2], codelist[3]);
						dicCodeToRatio.Add(codelist[1], int.Parse(codelist[4]));

						MediumName _tmpMedium = new MediumName();
						_tmpMedium.strCode = _paperCode.strCode;
						_tmpMedium.strName = _paperCode.strName;
						_tmpMedium.strKind = _paperCode.strKind;
						// Entries start disabled. Served ones are removed from listTempMedium
						// later, and any still here keep bIsEnabled false when mode 1 adds them to
						// the tree.
						_tmpMedium.bIsEnabled = false;
						listTempMedium.Add(_tmpMedium);

					}
				}
			}
			catch (XmlException e)
			{
				string sErrMsg = e.Message;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds the served paper tree. It takes or creates the paper group at index 0 of
		/// colServiceMedium, adds the headline kind, then for each /resources/ServicePaper/Paper
		/// code looks up its name and kind through the dictionaries from SetMediaCodeDataFromXml
		/// and files it under a MediumKind. A raw kind carries its order as the first character, so
		/// "2Kind" becomes kind "Kind" with strOrder "2". Returns colCodeList.Count, or -1 when the
		/// XML is malformed.
		/// </summary>
		public int SetPaperMediaDataFromXML(string strXML)
		{
			MediumGroup _mg = null;
			if (colServiceMedium.Count == 0)
			{
				_mg = new MediumGroup();
				_mg.strGroupName = "지면";
                _mg.GroupMode = 0;
				// Joins the skin folder, "button" and the icon file name with the platform's
				// directory separator.
				_mg.strGroupIconImage = window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "icon_list_news.png";
				colServiceMedium.Add(_mg);
			}
			else
			{
				// An existing first group is reused as the paper group without checking its
				// GroupMode.
				_mg = colServiceMedium[0];
			}

			MediumName hotPaper;
			MediumKind headline;

			XmlDocument doc = new XmlDocument();
			try
			{
				// 1면 모아보기 코드는 1111
				hotPaper = new MediumName();
				hotPaper.strCode = "1111";
				hotPaper.strName = "1면 모아보기";
				hotPaper.strKind = "헤드라인";
				// The headline kind with strOrder "0" is added on every call, so the method
				// expects colServicePaper to start empty; repeated calls stack extra headline
				// kinds.
				headline = new MediumKind();
				headline.strKind = "헤드라인";
				headline.strOrder = "0";
				headline.colServicePaper.Add(hotPaper);
				colServicePaper.Add(headline);

				doc.LoadXml(strXML);

				foreach (XmlNode node in doc.DocumentElement.SelectNodes("/resources/ServicePaper/Paper"))
				{

					// Blocked codes are compared with the untrimmed node text, while
					// listBlockPaperCode holds trimmed codes.
					if (listBlockPaperCode.IndexOf(node.InnerText) != -1)
					{
						continue;
					}
					bool bKindFound = false;

					// A served code missing from the code list throws KeyNotFoundException, which
					// the XmlException handler does not catch, so it leaves the method.
					string mediaKind = dicMediaNameKind[dicCodeMediaName[node.InnerText]];

					// Any kind containing "지상파", "보도전문" or "종합편성" is left out of the paper tree
					// entirely.
					if (mediaKind.IndexOf("지상파") != -1 || mediaKind.IndexOf("보도전문") != -1 || mediaKind.IndexOf("종합편성") != -1)
					{
						continue;
					}

					foreach (MediumKind mk in colServicePaper)
					{
						
						// Kinds are compared without their order character, so "2Kind" joins an
						// existing kind "Kind" whatever that kind's strOrder is.
						if (mk.strKind.Equals(mediaKind.Substring(1)) && !node.InnerText.Equals(""))
						{
							MediumName _media = new MediumName();
							_media.strCode = node.InnerText;
							_media.strName = dicCodeMediaName[node.InnerText];
							_media.strKind = mk.strKind;
							mk.colServicePaper.Add(_media);
							
							bKindFound = true;
							// Removing from listTempMedium inside its own foreach works only
							// because the loop breaks right after the removal.
							foreach (MediumName temp in listTempMedium)
							{
								if (temp.strCode == _media.strCode)
								{
									listTempMedium.Remove(temp);
									break;
								}
							}
						}
					}

					// The first medium of an unseen kind creates the kind. Its strOrder, the first
					// character of the raw kind string, is what MediumKindComparer sorts on later.
					if (bKindFound == false)
					{
						MediumKind _paperKind = new MediumKind();
						_paperKind.strKind = mediaKind.Substring(1);
						_paperKind.strOrder = mediaKind.Substring(0, 1);

						MediumName _media = new MediumName();
						_media.strCode = node.InnerText;
						_media.strName = dicCodeMediaName[node.InnerText];
						_media.strKind = _paperKind.strKind;
						_paperKind.colServicePaper.Add(_media);
						foreach (MediumName temp in listTempMedium)
						{
							if (temp.strCode == _media.strCode)
							{
								listTempMedium.Remove(temp);
								break;
							}
						}

						colServicePaper.Add(_paperKind);

					}
				}

				// In mode 1, the unserved code-list media left in listTempMedium are added too,
				// still with bIsEnabled false. Blocked codes stay out, but the broadcast-kind
				// filter used above is not applied here.
				if (window.setting.nPaperSearchArticleEnableMode == 1)
				{
					foreach (MediumName temp in listTempMedium)
					{
						if (listBlockPaperCode.IndexOf(temp.strCode) != -1)
						{
							continue;
						}
						bool bKindFound = false;
						// sKind still holds the raw kind with its order character; temp.strKind is
						// overwritten with the stripped name once the medium is placed.
						string sKind = temp.strKind;

						foreach (MediumKind mk in colServicePaper)
						{
							if (mk.strKind.Equals(sKind.Substring(1)))
							{
								temp.strKind = mk.strKind;
								mk.colServicePaper.Add(temp);
								bKindFound = true;
							}
						}

						if (bKindFound == false)
						{
							MediumKind _paperKind = new MediumKind();
							_paperKind.strKind = sKind.Substring(1);
							_paperKind.strOrder = sKind.Substring(0, 1);
							temp.strKind = _paperKind.strKind;
							_paperKind.colServicePaper.Add(temp);
							colServicePaper.Add(_paperKind);
						}
					}
				}

				// The count is at least 1 because of the headline kind, so sorting and the flat
				// view are built only when some other kind was added.
				if (colServicePaper.Count > 1)
				{
					// Kinds are sorted by MediumKindComparer, then each kind's media by
					// MediumNameComparer.
					colServicePaper.Sort(new MediumKindComparer());
					foreach (MediumKind md in colServicePaper)
                    {
                        md.colServicePaper.Sort(new MediumNameComparer());
                    }

					// Flattened in kind order so that grouping the default view by strKind gives
					// one group per kind. GetDefaultView returns the shared default view for this
					// list instance, and the group description is added to a freshly built list
					// each call.
					listServicePaper = new ObservableCollection<MediumName>();
					foreach(MediumKind md in colServicePaper)
					{
						foreach(MediumName mn in md.colServicePaper)
						{
							listServicePaper.Add(mn);
						}
					}

					GroupedServicePaper = CollectionViewSource.GetDefaultView(listServicePaper);
					GroupedServicePaper.GroupDescriptions.Add(new PropertyGroupDescription("strKind"));
				}

                // When enabled, the user order is read from INI("Setting", window.ui.strID),
                // section "Media", key "Order", as pipe-separated codes. Within each kind, listed
                // codes move to the front in listed order and the rest keep their order behind
                // them. For example, media A,B,C,D with order "D|B" end as D,B,A,C. Codes not in a
                // kind are ignored for that kind.
                if(window.setting.bUserMediaOrderEnable)
                {
                    INI _ini = new INI("Setting", window.ui.strID);
                    string userMediaOrder = _ini.GetString("Media", "Order");

                    if(userMediaOrder.Trim() != "")
                    {
                        string[] userMediaOrderArr = userMediaOrder.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                        List<string> userMediaOrderList = new List<string>();


                        foreach (string media in userMediaOrderArr)
                        {
                            userMediaOrderList.Add(media);
                        }

                        // This runs after listServicePaper was built, so the flat grouped view
                        // keeps the comparer order while the kind collections take the user order.
                        foreach (MediumKind md in colServicePaper)
                        {
                            List<MediumName> sortedList = new List<MediumName>();

                            foreach (string userMedia in userMediaOrderList)
                            {
                                foreach (MediumName medium in md.colServicePaper)
                                {
                                    if (medium.strCode == userMedia)
                                    {
                                        sortedList.Add(medium);
                                        break;
                                    }
                                }
                            }

                            foreach (MediumName medium in sortedList)
                            {
                                md.colServicePaper.Remove(medium);
                            }

                            int insertIndex = 0;
                            foreach(MediumName medium in sortedList)
                            {
                                md.colServicePaper.Insert(insertIndex,medium);
                                insertIndex++;
                            }
                        }

                    }

                }


				// The paper group and colServicePaper now share one collection instance, so later
				// changes to either show in both.
				_mg.colServicePaper = colServicePaper;
			}
			catch (XmlException e)
			{
				string sErrMsg = e.Message;
				return -1;
			}
			return colCodeList.Count;
		}

		/// <summary>
		/// Loads broadcast media. It reuses the group with GroupMode 1 or creates one, then reads
		/// each /response/ServiceList/broad_service that has all six children kind_name,
		/// paper_serial, paper_name, grade, default_count and add_count, filing it under the kind
		/// named by kind_name. A new group joins colServiceMedium only when it ends with at least
		/// one kind. Errors in one entry are traced and skip that entry. Malformed XML is traced
		/// and changes nothing, because loading fails before any collection is touched.
		/// </summary>
		public void SetAirNewsMediaDataFromXML(string strXML)
		{
			MediumGroup _mg = null;
			bool bExistMedia = false;
			foreach (MediumGroup mg in colServiceMedium)
			{
				if (mg.GroupMode == 1)
				{
					_mg = mg;
					bExistMedia = true;
					break;
				}
			}

			if (_mg == null)
			{
				_mg = new MediumGroup();
				_mg.strGroupName = "방송";
                _mg.GroupMode = 1;
				_mg.strGroupIconImage = window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "icon_list_broad.png";
			}

			XmlDocument doc = new XmlDocument();
			try
			{


				doc.LoadXml(strXML);

				foreach (XmlNode serviceBroad in doc.DocumentElement.SelectNodes("/response/ServiceList/broad_service"))
				{
					try
					{
						XmlNode kind_name = null;
						XmlNode paper_serial = null;
						XmlNode paper_name = null;
						XmlNode grade = null;
						XmlNode default_count = null;
						XmlNode add_count = null;

						// Children are matched by element name; when a name repeats, the last one
						// wins.
						foreach (XmlNode childNode in serviceBroad.ChildNodes)
						{
							switch (childNode.Name)
							{
								case "kind_name":
									{
										kind_name = childNode;
									}
									break;
								case "paper_serial":
									{
										paper_serial = childNode;
									}
									break;
								case "paper_name":
									{
										paper_name = childNode;
									}
									break;
								case "grade":
									{
										grade = childNode;
									}
									break;
								case "default_count":
									{
										default_count = childNode;
									}
									break;
								case "add_count":
									{
										add_count = childNode;
									}
									break;
							}
						}

						// Entries missing any of the six children are skipped silently, and one
						// with an empty kind_name is skipped by the continue.
						if ((kind_name != null) && (paper_serial != null) && (paper_name != null) &&
							(grade != null) && (default_count != null) && (add_count != null))
						{
							string kindname = kind_name.InnerText.ToString();
							if (kindname == "")
							{
								continue;
							}

							MediumKind airnewsKind = null;
							// The kind lookup has no break, so when kind names repeat, the last
							// match is used.
							foreach(MediumKind kind in _mg.colServicePaper)
							{
								if(kind.strKind == kindname)
								{
									airnewsKind = kind;
								}
							}
							if (airnewsKind == null)
							{
								airnewsKind = new MediumKind();
								airnewsKind.strKind = kindname;
								// Broadcast kinds get an empty strOrder and are never sorted here,
								// so they keep arrival order.
								airnewsKind.strOrder = "";
								_mg.colServicePaper.Add(airnewsKind);
							}
							MediumName _media = new MediumName();
							_media.strCode = paper_serial.InnerText;
							_media.strName = paper_name.InnerText;
							_media.strKind = airnewsKind.strKind;
							_media.MediaType = MediaType.AirNews;
							// grade, default_count and add_count must be integers. A
							// FormatException here lands in the per-entry catch after a new kind
							// may already have been added, which leaves that kind without this
							// medium.
							_media.nAirNewsLicenseMode = int.Parse(grade.InnerText);
							_media.nAirNewsDownCount = int.Parse(default_count.InnerText);
							_media.nAirNewsDownAddCount = int.Parse(add_count.InnerText);


							airnewsKind.colServicePaper.Add(_media);

							if(!AirNewsEnable)
							{
								AirNewsEnable = true;
							}
							// The first name or code seen wins; later duplicates still enter the
							// kind tree but not these dictionaries.
							if(!dicAirNewsMediaNameCode.ContainsKey(_media.strName))
							{
								dicAirNewsMediaNameCode.Add(_media.strName, _media.strCode);
							}

							if (!dicAirNewsCodeMediaName.ContainsKey(_media.strCode))
							{
								dicAirNewsCodeMediaName.Add(_media.strCode, _media.strName);
							}

							if (!dicAirNewsMediaNameKind.ContainsKey(_media.strName))
							{
								dicAirNewsMediaNameKind.Add(_media.strName, _media.strKind);
							}

						}

					}
					catch (Exception ex)
					{
						System.Diagnostics.Trace.WriteLine(ex.Message);
					}
				}

				// Assigning through the property raises PropertyChanged, and colServiceAirNews now
				// refers to the group's own kind collection.
				colServiceAirNews = _mg.colServicePaper;

                if (colServiceAirNews.Count > 0)
                {
                    listServiceAirNews = new ObservableCollection<MediumName>();
                    foreach (MediumKind md in colServiceAirNews)
                    {
                        // Each kind's media are sorted in place before flattening, so the kind
                        // collections and the flat list share the same order.
                        md.colServicePaper.Sort(new MediumNameComparer());
                        foreach (MediumName mn in md.colServicePaper)
                        {
                            listServiceAirNews.Add(mn);

                        }
                    }

                    GroupedServiceAirNews = CollectionViewSource.GetDefaultView(listServiceAirNews);
                    GroupedServiceAirNews.GroupDescriptions.Add(new PropertyGroupDescription("strKind"));

                    // 만일 기존에 방송자료유혀가 없는 상태에서 테이블 갱신으로 새로 만들어졌다면 그룹에 추가해준다.
                    if (!bExistMedia)
                    {
                        colServiceMedium.Add(_mg);
                    }
                }


			}
			catch (XmlException e)
			{
				System.Diagnostics.Trace.WriteLine(e.Message);
			}
		}

		/// <summary>
		/// Online counterpart of SetAirNewsMediaDataFromXML with GroupMode 2. Each
		/// /response/ServiceList/online_service needs all eight children ctg_name, ctg_code,
		/// md_seq, md_name, md_service_use, md_oid, m_lang and Precursor, though only ctg_name,
		/// md_name and md_oid are read, and md_oid becomes the code. This path sets the portal
		/// flags but does not fill the dicOnline dictionaries, which SetOnlineMediaDataFromJSON
		/// fills.
		/// </summary>
		public void SetOnlineMediaDataFromXML(string strXML)
		{
			MediumGroup _mg = null;
			bool bExistMedia = false;
			foreach (MediumGroup mg in colServiceMedium)
			{
				if (mg.GroupMode == 2)
				{
					_mg = mg;
					bExistMedia = true;
					break;
				}
			}
			if (_mg == null)
			{
				_mg = new MediumGroup();
				_mg.strGroupName = "온라인";
                _mg.GroupMode = 2;
				_mg.strGroupIconImage = window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "icon_list_online.png";
			}

			XmlDocument doc = new XmlDocument();

			try
			{
				
				doc.LoadXml(strXML);

				foreach (XmlNode serviceOnline in doc.DocumentElement.SelectNodes("/response/ServiceList/online_service"))
				{
					try
					{
						XmlNode ctg_name = null;
						XmlNode ctg_code = null;
						XmlNode md_seq = null;
						XmlNode md_name = null;
						XmlNode md_service_use = null;
						XmlNode md_oid = null;
						XmlNode m_lang = null;
						XmlNode Precursor = null;

						foreach (XmlNode childNode in serviceOnline.ChildNodes)
						{
							switch (childNode.Name)
							{
								case "ctg_name":
									{
										ctg_name = childNode;
									}
									break;
								case "ctg_code":
									{
										ctg_code = childNode;
									}
									break;
								case "md_seq":
									{
										md_seq = childNode;
									}
									break;
								case "md_name":
									{
										md_name = childNode;
									}
									break;
								case "md_service_use":
									{
										md_service_use = childNode;
									}
									break;
								case "md_oid":
									{
										md_oid = childNode;
									}
									break;
								case "m_lang":
									{
										m_lang = childNode;
									}
									break;
								case "Precursor":
									{
										Precursor = childNode;
									}
									break;
							}
						}

						if ((ctg_name != null) && (ctg_code != null) && (md_seq != null) && (md_name != null) &&
							(md_service_use != null) && (md_oid != null) && (m_lang != null) && (Precursor != null))
						{
							string ctgname = ctg_name.InnerText.ToString();
							if (ctgname == "")
							{
								continue;
							}

							MediumKind onlineKind = null;
							// Same last-match kind lookup as the broadcast loader; online kinds
							// also get an empty strOrder.
							foreach(MediumKind kind in _mg.colServicePaper)
							{
								if(kind.strKind == ctgname)
								{
									onlineKind = kind;
								}
							}
							if (onlineKind == null)
							{
								onlineKind = new MediumKind();
								onlineKind.strKind = ctgname;
								onlineKind.strOrder = "";
								_mg.colServicePaper.Add(onlineKind);
							}
							MediumName _media = new MediumName();
							_media.strCode = md_oid.InnerText;
							_media.strName = md_name.InnerText;
							_media.strKind = onlineKind.strKind;
							_media.MediaType = MediaType.Online;

							// Exact, case-sensitive name match against the portal lists, which
							// must already be loaded for the flags to be set.
							if(ListNaverMedia.Exists(x => x == _media.strName))
							{
								_media.IsNaverSearchMedia = true;
							}
							if(ListDaumMedia.Exists(x => x == _media.strName))
							{
								_media.IsDaumSearchMedia = true;
							}
							onlineKind.colServicePaper.Add(_media);
						}
					}
					catch (Exception ex)
					{
						System.Diagnostics.Trace.WriteLine(ex.Message);
					}
				}

				// Assigning through the property raises PropertyChanged, and the property now
				// shares the group's kind collection.
				colServiceOnlineMedia = _mg.colServicePaper;

                if (colServiceOnlineMedia.Count > 0)
                {
                    listServiceOnline = new ObservableCollection<MediumName>();
                    foreach (MediumKind md in colServiceOnlineMedia)
                    {
                        md.colServicePaper.Sort(new MediumNameComparer());
                        foreach (MediumName mn in md.colServicePaper)
                        {
                            listServiceOnline.Add(mn);

                        }
                    }

                    GroupedServiceOnline = CollectionViewSource.GetDefaultView(listServiceOnline);
                    GroupedServiceOnline.GroupDescriptions.Add(new PropertyGroupDescription("strKind"));

                    // 만일 기존에 온라인자료유혀가 없는 상태에서 테이블 갱신으로 새로 만들어졌다면 그룹에 추가해준다.
                    if (!bExistMedia)
                    {
                        colServiceMedium.Add(_mg);
                    }
                }

			}
			catch (XmlException e)
			{
				System.Diagnostics.Trace.WriteLine(e.Message);
			}
		}

        /// <summary>
        /// Replaces ListNaverMedia with the trimmed, non-blank, distinct lines of the given file. A
        /// missing file returns before the clear and leaves the old list. A read error is traced
        /// after the clear, which leaves the list empty.
        /// </summary>
        public void NaverMediaListMake(string _infofile)
        {
            try
            {

                if (!File.Exists(_infofile))
                {
                    return;
                }

                ListNaverMedia.Clear();
                string[] infoline = File.ReadAllLines(_infofile);
                for(int i = 0; i < infoline.Length; i++)
                {
                    string media = infoline[i];

                    if(media.Trim() == "")
                    {
                        continue;
                    }
                    // The duplicate test uses the trimmed text, so lines that differ only by
                    // surrounding spaces count once.
                    if(ListNaverMedia.Exists(x => x == media.Trim()))
                    {
                        continue;
                    }
                    ListNaverMedia.Add(media.Trim());
                }

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

		/// <summary>
		/// Rebuilds both portal lists from the online media list request that includes portal info.
		/// It walks the children of the root's first child, finds each one's mediaList, and for
		/// every media element with both mdName and portalCrawl children adds the trimmed mdName to
		/// the list named by each name child under portalCrawl. Unlike NaverMediaListMake, there is
		/// no duplicate check. Both lists are cleared first, so any failure leaves them empty or
		/// partly filled, and failures are only traced.
		/// </summary>
		public void GetOnlineSearchMediaInfo()
		{
			try
			{
                ListNaverMedia.Clear();
				ListDaumMedia.Clear();
				string url = "https://api.newsclip.example/sm5/unify.mediaList";
				string dataurl = "tgtMedia=online&incPortalInfo=true";
				string strResult = window.si.GetHttpData(url, dataurl, 1, false, 0);
				// A null or empty response skips parsing, which leaves both lists empty.
				if (strResult != null && strResult != "")
				{
					XmlDocument xdoc = new XmlDocument();
					try
					{
						xdoc.LoadXml(strResult);
						XmlElement root = xdoc.DocumentElement;

						XmlNodeList nodelist = xdoc.SelectNodes("//media");
						foreach (XmlNode node in root.FirstChild.ChildNodes)
						{

							XmlNode mediaListNode = null;
							foreach (XmlNode _node in node.ChildNodes)
							{
								if (_node.Name == "mediaList")
								{
									mediaListNode = _node;
									break;

								}
							}

							// A node without mediaList leaves mediaListNode null; the
							// NullReferenceException is caught here, so only that node is skipped.
							try
							{
								foreach (XmlNode _node in mediaListNode.ChildNodes)
								{
									if (_node.Name == "media")
									{
                                        XmlNode mdNameNode = null;
                                        XmlNode portalCrawlNode = null;

                                        foreach (XmlNode __node in _node.ChildNodes)
										{
                                            if(__node.Name == "mdName")
                                            {
                                                mdNameNode = __node;
                                            }
                                            else if (__node.Name == "portalCrawl")
                                            {
                                                portalCrawlNode = __node;
                                            }
                                        }

                                        if(portalCrawlNode != null && mdNameNode != null)
                                        {
                                            string medianame = mdNameNode.InnerText.Trim();

                                            foreach (XmlNode ___node in portalCrawlNode.ChildNodes)
                                            {
                                                if (___node.Name == "name")
                                                {
                                                    // Any other portal name is ignored.
                                                    switch (___node.InnerText.Trim())
                                                    {
                                                        case "naver":
                                                            ListNaverMedia.Add(medianame);
                                                            break;
                                                        case "daum":
                                                            ListDaumMedia.Add(medianame);
                                                            break;
                                                    }
                                                }         
                                            }
                                        }
									}
								}
							}
							catch (Exception ex)
							{
								System.Diagnostics.Trace.WriteLine(ex.Message);
							}
						}
					}
					catch (Exception ex)
					{
						System.Diagnostics.Trace.WriteLine(ex.Message);
					}
				}


			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.Message);
			}

        }

        /// <summary>
        /// Fills listMediumInfo, which GetMediaAliasName searches. The list is cleared first, so
        /// after any failure it holds only the media parsed before that point.
        /// </summary>
        public void GetMediaInfo()
		{
			listMediumInfo.Clear();
			try
			{
				string url = "https://api.newsclip.example/sm5/unify.mediaList";
				// A fresh GUID makes each request body differ.
				string dataurl = "dummy=" + new Util().MakeGUID();
				string strResult = window.si.GetHttpData(url, dataurl, 1, false, 0);
				if (strResult != null && strResult != "")
				{
					// Strips every xmlns="..." declaration from the raw text so the unprefixed
					// XPath below matches without a namespace manager. Each pass finds the first
					// declaration and cuts from its 'x' through the closing quote (7 skips the
					// text xmlns="), then removes every copy of that exact text. For example, '
					// xmlns="urn:a"' leaves only the leading space. Without a closing quote,
					// IndexOf returns -1 and Substring throws, which the outer catch traces.
					// Prefixed forms such as xmlns:p="..." do not match and stay.
					while (true)
					{
						int nIndex = strResult.IndexOf("xmlns=\"");
						if (nIndex < 0)
						{
							break;
						}
						int nCutEnd = strResult.IndexOf("\"", nIndex + 7);

						string strCutTarget = strResult.Substring(nIndex, nCutEnd - nIndex + 1);

						strResult = strResult.Replace(strCutTarget, "");
					}


					XmlDocument xdoc = new XmlDocument();
					try
					{
						xdoc.LoadXml(strResult);
						XmlElement root = xdoc.DocumentElement;

						// Each mediaType's id attribute picks the family: "paper", "online" or
						// "broad"; any other id adds nothing.
						XmlNodeList nodelist = xdoc.SelectNodes("//mediaType");
						foreach (XmlNode node in nodelist)
						{
							string mediaType = "";
							foreach (XmlAttribute attr in node.Attributes)
							{
								if (attr.Name == "id")
								{
									mediaType = attr.InnerText;
									break;
								}
							}

							foreach (XmlNode _node in node.SelectNodes("mediaCategory"))
							{
								XmlNode nameNode = _node.SelectSingleNode("name");
								XmlNode aliasNode = _node.SelectSingleNode("alias");

								// Categories missing either a name or an alias child are skipped.
								if (nameNode != null && aliasNode != null)
								{
									switch (mediaType)
									{
										case "paper":
											{
												// A category without mediaList makes
												// SelectSingleNode return null and throws here,
												// outside the per-media catch, so the catch around
												// the document ends parsing of every remaining type
												// and category.
												XmlNodeList mediaList = _node.SelectSingleNode("mediaList").SelectNodes("media");
												if (mediaList != null)
												{
													foreach (XmlNode medianode in mediaList)
													{
														try
														{
															MediumName medium = new MediumName();
															medium.MediaType = MediaType.Paper;
															// A media element without mdName throws and is
															// skipped by the per-media catch. strCode is not
															// assigned when there is no mdOid attribute.
															medium.strName = medianode.SelectSingleNode("mdName").InnerText;
															foreach (XmlAttribute attr in medianode.Attributes)
															{
																if (attr.Name == "mdOid")
																{
																	medium.strCode = attr.InnerText;
																	break;
																}
															}

															// Each medium carries its category's name as its
															// kind and the category alias, which
															// GetMediaAliasName returns.
															medium.strKind = nameNode.InnerText;
															medium.strAlias = aliasNode.InnerText;

															listMediumInfo.Add(medium);

														}
														catch (Exception ex)
														{
															System.Diagnostics.Trace.WriteLine(ex.Message);
														}
													}
												}
											}
											break;
										case "online":
											{
												XmlNodeList mediaList = _node.SelectSingleNode("mediaList").SelectNodes("media");
												if (mediaList != null)
												{
													foreach (XmlNode medianode in mediaList)
													{
														try
														{
															MediumName medium = new MediumName();
															medium.MediaType = MediaType.Online;
															medium.strName = medianode.SelectSingleNode("mdName").InnerText;
															foreach (XmlAttribute attr in medianode.Attributes)
															{
																if (attr.Name == "mdOid")
																{
																	medium.strCode = attr.InnerText;
																	break;
																}
															}

															medium.strKind = nameNode.InnerText;
															medium.strAlias = aliasNode.InnerText;

															listMediumInfo.Add(medium);

														}
														catch (Exception ex)
														{
															System.Diagnostics.Trace.WriteLine(ex.Message);
														}
													}
												}
											}
											break;
										case "broad":
											{
												XmlNodeList mediaList = _node.SelectSingleNode("mediaList").SelectNodes("media");
												if (mediaList != null)
												{
													foreach (XmlNode medianode in mediaList)
													{
														try
														{
															MediumName medium = new MediumName();
															medium.MediaType = MediaType.AirNews;
															medium.strName = medianode.SelectSingleNode("mdName").InnerText;
															foreach (XmlAttribute attr in medianode.Attributes)
															{
																if (attr.Name == "mdOid")
																{
																	medium.strCode = attr.InnerText;
																	break;
																}
															}

															medium.strKind = nameNode.InnerText;
															medium.strAlias = aliasNode.InnerText;

															listMediumInfo.Add(medium);

														}
														catch (Exception ex)
														{
															System.Diagnostics.Trace.WriteLine(ex.Message);
														}
													}
												}
											}
											break;

									}

								}
							}


						}
					}
					catch (Exception ex)
					{
						System.Diagnostics.Trace.WriteLine(ex.Message);
					}
				}


			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// Resolves a display alias from listMediumInfo, matching on code when the code is
		/// non-empty and otherwise on name; the mode picks which family is searched. Paper and crop
		/// modes fall back to "지면", the online-like modes fall back to "온라인" except ImageArticle,
		/// which stays "", and AirNewsArticle falls back to "지면". For example, OnlineArticle with
		/// an unknown code "77" gives "온라인". An empty code and name, or an unlisted mode, give "".
		/// </summary>
		public string GetMediaAliasName(string code , string name, ArticleMode mode)
		{
			string aliasName = "";

			// A given code takes priority: the name is not consulted even when the code finds
			// nothing.
			if (code != "")
			{
				switch(mode)
				{
					case ArticleMode.PaperArticle:
					case ArticleMode.CropPaperArticle:
						{
							foreach (MediumName medium in listMediumInfo)
							{
								if(medium.MediaType == MediaType.Paper && medium.strCode == code)
								{
									aliasName = medium.strAlias;
									break;
								}
							}

							if(aliasName == "")
							{
								aliasName = "지면";
							}

						}

						break;

					case ArticleMode.OnlineArticle:
					case ArticleMode.UserMakeArticle:
					case ArticleMode.ImageArticle:
					case ArticleMode.AefCompatibleArticle:
						{
							foreach (MediumName medium in listMediumInfo)
							{
								if (medium.MediaType == MediaType.Online && medium.strCode == code)
								{
									aliasName = medium.strAlias;
									break;
								}
							}

							if(aliasName == "")
							{
								if(mode != ArticleMode.ImageArticle)
								{
									aliasName = "온라인";
								}
							}
						}

						break;

					case ArticleMode.AirNewsArticle:
						{
							foreach (MediumName medium in listMediumInfo)
							{
								if (medium.MediaType == MediaType.AirNews && medium.strCode == code)
								{
									aliasName = medium.strAlias;
									break;
								}
							}

							if(aliasName == "")
							{
								aliasName = "지면";
							}

						}

						break;
				}

			}
			else if ( name != "")
			{
				switch(mode)
				{
					case ArticleMode.PaperArticle:
					case ArticleMode.CropPaperArticle:
						{
							foreach (MediumName medium in listMediumInfo)
							{
								if (medium.MediaType == MediaType.Paper && medium.strName == name)
								{
									aliasName = medium.strAlias;
									break;
								}
							}

							if(aliasName == "")
							{
								aliasName = "지면";
							}
	
						}

						break;

					case ArticleMode.OnlineArticle:
					case ArticleMode.UserMakeArticle:
					case ArticleMode.ImageArticle:
					case ArticleMode.AefCompatibleArticle:
						{
							foreach (MediumName medium in listMediumInfo)
							{
								if (medium.MediaType == MediaType.Online && medium.strName == name)
								{
									aliasName = medium.strAlias;
									break;
								}
							}

							if(aliasName == "")
							{
								if(mode != ArticleMode.ImageArticle)
								{
									aliasName = "온라인";
								}
							}
						}

						break;

					case ArticleMode.AirNewsArticle:
						{
							foreach (MediumName medium in listMediumInfo)
							{
								if (medium.MediaType == MediaType.AirNews && medium.strName == name)
								{
									aliasName = medium.strAlias;
									break;
								}
							}

							if(aliasName == "")
							{
								aliasName = "지면";
							}
						}

						break;
				}
			}

			return aliasName;
		}

		/// <summary>
		/// Parses a JSON array of online media through JsonReaderWriterFactory, which maps it to
		/// XML under an element named "root" with one child per array element. Entries that have
		/// both md_oid and md_name are added to colSearchServiceOnlineMedia. Returns the number
		/// kept, or -1 when loading or walking the document throws. The collection is cleared
		/// first, so a failure leaves it empty or partial.
		/// </summary>
		public int SetOnlineMediaDataFromJSONString(string jsonstring)
		{
			_colSearchServiceOnlineMedia.Clear();
			try
			{
				byte[] bytes = Encoding.UTF8.GetBytes(jsonstring);
				XmlDocument doc = new XmlDocument();
				XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(bytes, XmlDictionaryReaderQuotas.Max);
				try
				{
					// An empty root element skips loading, and the method then returns 0.
					if (!reader.IsEmptyElement)
					{
						doc.Load(reader);

						reader.Close();

						XmlElement root = doc.DocumentElement;
						// A missing root node makes the Name read throw, which the catch below
						// turns into -1.
						XmlNode rootNode = doc.SelectSingleNode("//root");
						if (rootNode.Name == "error")
						{
							return -1;
						}
						else
						{
							foreach (XmlNode node in rootNode.ChildNodes)
							{
								try
								{
									string medcode = "";
									string medianame = "";
									// Each child of an entry is matched by element name, which
									// equals the JSON key.
									foreach (XmlNode _node in node.ChildNodes)
									{

										switch (_node.Name)
										{
											case "md_oid":
												medcode = _node.InnerText;
												break;
											case "md_name":
												medianame = _node.InnerText;
												break;

										}
									}
									// Entries missing either value are skipped; a per-entry
									// exception is traced and skips only that entry.
									if (medcode == "" || medianame == "")
									{
										continue;
									}
									MediumName _mediumName = new MediumName();
									_mediumName.strName = medianame;
									_mediumName.strCode = medcode;

									if(ListNaverMedia.Exists(x => x == medianame))
									{
										_mediumName.IsNaverSearchMedia = true;
									}
									if (ListDaumMedia.Exists(x => x == _mediumName.strName))
									{
										_mediumName.IsDaumSearchMedia = true;
									}

                                    // The flag is only ever raised here, so a later result without
                                    // that name leaves it true.
                                    if(_mediumName.strName == "연합뉴스")
                                    {
                                        YonhapExistInSearchServiceOnlineMedia = true;
                                    }

									// Items go into the backing collection directly, so bindings
									// see them through CollectionChanged and no PropertyChanged is
									// raised.
									_colSearchServiceOnlineMedia.Add(_mediumName);

								}
								catch (Exception ex)
								{
									System.Diagnostics.Trace.WriteLine(ex.Message);
								}
							}

						}
					}

				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLine(ex.Message);
					return -1;
				}

			}
			catch (Exception ex)
			{
				// Exceptions reaching this outer catch still return the current count.
				System.Diagnostics.Trace.WriteLine(ex.Message);
			}

			return _colSearchServiceOnlineMedia.Count;
		}

		/// <summary>
		/// Marks paper media whose codes appear in a pipe-separated list with bWMPaper. Each code
		/// marks only its first match across the kinds, and codes that are not served are ignored.
		/// Flags from earlier calls are never cleared, so this can only add marks. It must run
		/// after SetPaperMediaDataFromXML has built the tree.
		/// </summary>
		public void SetWMPaperSetFromString(string strData)
		{
			try
			{
				string[] paperarr = strData.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

				foreach (string paper in paperarr)
				{
					try
					{
						bool bFind = false;
						foreach (MediumKind md in colServicePaper)
						{
							foreach (MediumName mn in md.colServicePaper)
							{
								if (mn.strCode == paper)
								{
									mn.bWMPaper = true;
									bFind = true;
									break;
								}
							}
							if (bFind)
							{
								break;
							}
						}
					}
					catch (Exception ex)
					{
						System.Diagnostics.Trace.WriteLine(ex.Message);
					}
				}

			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// Linear search for the entry with this code and publication day; strDate must be in the
		/// eight-digit yyyyMMdd form. Returns null when nothing matches, and throws on a null
		/// strCode when the collection is not empty.
		/// </summary>
		public PaperMedium GetPaperMediumByCode(string strCode, string strDate)
		{
			foreach (PaperMedium oMedium in colPaperMedium)
			{
				if (strCode.Equals(oMedium.strMediumCode) && strDate.Equals(oMedium.dttmPubDate.ToString("yyyyMMdd")))
				{
					return oMedium;
				}
			}
			return null;
		}

		/// <summary>
		/// Same code-and-day rule over colAirNewsMedium.
		/// </summary>
		public AirNewsMedium GetAirNewsMediumByCode(string strCode, string strDate)
		{
			foreach (AirNewsMedium oMedium in colAirNewsMedium)
			{
				if (strCode.Equals(oMedium.strMediumCode) && strDate.Equals(oMedium.dttmPubDate.ToString("yyyyMMdd")))
				{
					return oMedium;
				}
			}
			return null;
		}

		/// <summary>
		/// Same code-and-day rule over colOnlineMedium.
		/// </summary>
		public OnlineMedium GetOnlineMediumByCode(string strCode, string strDate)
		{
			foreach (OnlineMedium oMedium in colOnlineMedium)
			{
				if (strCode.Equals(oMedium.strMediumCode) && strDate.Equals(oMedium.dttmPubDate.ToString("yyyyMMdd")))
				{
					return oMedium;
				}
			}
			return null;
		}

		/// <summary>
		/// Paper name to code through dicMediaNameCode; null, empty or unknown names give "". "1면
		/// 모아보기" resolves to "1111" once SetMediaCodeDataFromXml has run.
		/// </summary>
		public string GetMediaCodeByMediaName(string name)
		{
			string retCode = "";

			if (name == null)
			{
				return retCode;
			}

			if (name == "")
			{
				return retCode;
			}

			if(dicMediaNameCode.ContainsKey(name))
			{
				retCode = dicMediaNameCode[name];
			}

			return retCode;
		}

		/// <summary>
		/// Broadcast name to code; null, empty or unknown names give "".
		/// </summary>
		public string GetAirNewsMediaCodeByMediaName(string name)
		{
			string retCode = "";

			if (name == null)
			{
				return retCode;
			}

			if (name == "")
			{
				return retCode;
			}

			if (dicAirNewsMediaNameCode.ContainsKey(name))
			{
				retCode = dicAirNewsMediaNameCode[name];
			}

			return retCode;
		}


		/// <summary>
		/// Broadcast code to name; null, empty or unknown codes give "".
		/// </summary>
		public string GetAirNewsMediaNameByCode(string code)
		{
			string retName = "";

			if (code == null)
			{
				return retName;
			}

			if (code == "")
			{
				return retName;
			}

			if (dicAirNewsCodeMediaName.ContainsKey(code))
			{
				retName = dicAirNewsCodeMediaName[code];
			}

			return retName;
		}

		/// <summary>
		/// Online name to code from the JSON-loaded dictionary; null, empty or unknown names give
		/// "".
		/// </summary>
		public string GetOnlineMediaCodeByMediaName(string name)
		{
			string retCode = "";

			if (name == null)
			{
				return retCode;
			}

			if (name == "")
			{
				return retCode;
			}

			if (dicOnlineMediaNameCode.ContainsKey(name))
			{
				retCode = dicOnlineMediaNameCode[name];
			}

			return retCode;
		}

		/// <summary>
		/// Online code to name; null, empty or unknown codes give "".
		/// </summary>
		public string GetOnlineMediaNameByCode(string code)
		{
			string retName = "";

			if (code == null)
			{
				return retName;
			}

			if (code == "")
			{
				return retName;
			}

			if (dicOnlineCodeMediaName.ContainsKey(code))
			{
				retName = dicOnlineCodeMediaName[code];
			}

			return retName;
		}

		/// <summary>
		/// Fetches the online media list from the server registered as ONLINE_SEARCH_SERVER.
		/// Returns "" on an exception, and otherwise whatever GetHttpData returned, which the JSON
		/// parsers take as input.
		/// </summary>
		public string GetOnlineMediaData()
		{
			string strResult = "";

			string baseurl = "http://" + window.si.GetServerAddress("ONLINE_SEARCH_SERVER") + "/api/online_news_media_list.php";
			string dataurl = "dummy=" + new Util().MakeGUID();

			try
			{
				strResult = window.si.GetHttpData(baseurl, dataurl, 1, false, 0);
			}
			catch (Exception ex)
			{
				strResult = "";
				System.Diagnostics.Trace.WriteLine(ex.Message);
			}

			return strResult;
		}

		/// <summary>
		/// Fills the three online kind lists from a JSON array of categories. Each category's
		/// top_ctg picks the list, and other values are ignored. The kind is found by strOrder
		/// equal to ctg_code, or created with ctg_name and ctg_code. Media with both md_oid and
		/// md_name are added to the kind and to the online dictionaries (first wins). A category
		/// missing top_ctg, ctg_code, ctg_name or media throws NullReferenceException, which only
		/// the outer catch handles, so the remaining categories are dropped.
		/// </summary>
		public void SetOnlineMediaDataFromJSON(string strJSON)
		{
			try
			{
				byte[] bytes = Encoding.UTF8.GetBytes(strJSON);
				XmlDocument doc = new XmlDocument();
				XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(bytes, XmlDictionaryReaderQuotas.Max);

				try
				{
					if (!reader.IsEmptyElement)
					{
						doc.Load(reader);

						reader.Close();

						// A missing node or an "error" node returns quietly and leaves every list
						// unchanged.
						XmlNode node = doc.SelectSingleNode("//root");
						if (node == null)
						{
							return;
						}
						else
						{
							if (node.Name == "error")
							{
								return;
							}
							else
							{
								// Cleared only after the document has loaded, so an error response
								// keeps the previous list.
								ListAirNewsMediaInOnlineSearch.Clear();
								foreach (XmlNode categoryNode in node.ChildNodes)
								{
									string topCategory = categoryNode.SelectSingleNode("top_ctg").InnerText.ToString();
									bool bAirNews = false;
									SM5ObservableCollection<MediumKind> _refMediumKinds = null;
									switch (topCategory)
									{
										case "paper":
											_refMediumKinds = colOnlinePaperMediumKinds;
											break;
										case "broadcast":
											_refMediumKinds = colOnlineBroadcastMediumKinds;
											// Only broadcast categories feed
											// ListAirNewsMediaInOnlineSearch.
											bAirNews = true;
											break;
										case "magazine":
											_refMediumKinds = colOnlineMagazineMediumKinds;
											break;
									}

									if (_refMediumKinds != null)
									{
										string ctgcode = categoryNode.SelectSingleNode("ctg_code").InnerText.ToString();
										string ctgname = categoryNode.SelectSingleNode("ctg_name").InnerText.ToString();
										MediumKind _mediumKind = null;

										bool bExistMediaKind = false;

										// Matching on the category code means that media from
										// repeated calls are appended to the kind already in the
										// list, and its strKind keeps the first name seen.
										foreach (MediumKind mk in _refMediumKinds)
										{
											if (mk.strOrder == ctgcode)
											{
												_mediumKind = mk;
												bExistMediaKind = true;
												break;
											}
										}

										if (!bExistMediaKind)
										{
											_mediumKind = new MediumKind();
											_mediumKind.strKind = ctgname;
											_mediumKind.strOrder = ctgcode;
										}


										foreach (XmlNode mediaNode in categoryNode.SelectSingleNode("media").ChildNodes)
										{
											string mdOid = "";
											string medianame = "";
											foreach (XmlNode _node in mediaNode.ChildNodes)
											{

												switch (_node.Name)
												{
													case "md_oid":
														mdOid = _node.InnerText;
														break;
													case "md_name":
														medianame = _node.InnerText;
														break;

												}
											}
											// Media missing either value are skipped without
											// error.
											if (mdOid != "" && medianame != "")
											{
												MediumName _mediumName = new MediumName();
												_mediumName.strCode = mdOid;
												_mediumName.strName = medianame;
												_mediumName.strKind = _mediumKind.strKind;

												if (bAirNews)
												{
													if(!ListAirNewsMediaInOnlineSearch.Exists(x=> x == medianame))
													{
														ListAirNewsMediaInOnlineSearch.Add(medianame);
													}
												}

												if(ListNaverMedia.Exists(x => x == medianame))
												{
													_mediumName.IsNaverSearchMedia = true;
												}
												if (ListDaumMedia.Exists(x => x == _mediumName.strName))
												{
													_mediumName.IsDaumSearchMedia = true;
												}

												_mediumKind.colServicePaper.Add(_mediumName);

												if (!dicOnlineMediaNameCode.ContainsKey(_mediumName.strName))
												{
													dicOnlineMediaNameCode.Add(_mediumName.strName, _mediumName.strCode);
												}

												if (!dicOnlineCodeMediaName.ContainsKey(_mediumName.strCode))
												{
													dicOnlineCodeMediaName.Add(_mediumName.strCode, _mediumName.strName);
												}

												if (!dicOnlineMediaNameKind.ContainsKey(_mediumName.strName))
												{
													dicOnlineMediaNameKind.Add(_mediumName.strName, _mediumName.strKind);
												}

											}

										}

										// Only a newly created kind is added here. A kind matched by
										// code is already in the list.
										if (!bExistMediaKind)
										{
											_refMediumKinds.Add(_mediumKind);
										}
									}
								}

							}
						}
					}

				}
				catch (XmlException ex)
				{
					// XML errors end the walk silently; whatever was added before stays in the
					// lists.
					string errmsg = ex.Message;
				}

			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.Message);
			}

			return;
        }

        /// <summary>
        /// True when any served paper kind, the headline kind included, has a medium with this
        /// code; for example, "1111" is true once SetPaperMediaDataFromXML has run.
        /// IsServicePaperMedia has the same body.
        /// </summary>
        public bool IsServicePaper(string _code)
        {
            bool bFound = false;

            foreach(MediumKind kind in colServicePaper)
            {
                foreach(MediumName mm in kind.colServicePaper)
                {
                    if (mm.strCode == _code)
                    {
                        bFound = true;
                        break;
                    }
                }
                if (bFound)
                {
                    break;
                }
            }

            return bFound;

        }
        
        /// <summary>
        /// Searches colServiceOnlineMedia, which SetOnlineMediaDataFromXML fills, not the
        /// JSON-loaded online kind lists.
        /// </summary>
        public bool IsServiceOnlineMedia(string _code)
        {
            bool bFound = false;

            foreach (MediumKind kind in colServiceOnlineMedia)
            {
                foreach (MediumName mm in kind.colServicePaper)
                {
                    if (mm.strCode == _code)
                    {
                        bFound = true;
                        break;
                    }
                }
                if (bFound)
                {
                    break;
                }
            }

            return bFound;
        }
        /// <summary>
        /// Searches the broadcast kinds from SetAirNewsMediaDataFromXML.
        /// </summary>
        public bool IsServiceAirNews(string _code)
        {
            bool bFound = false;

            foreach (MediumKind kind in colServiceAirNews)
            {
                foreach (MediumName mm in kind.colServicePaper)
                {
                    if (mm.strCode == _code)
                    {
                        bFound = true;
                        break;
                    }
                }
                if (bFound)
                {
                    break;
                }
            }

            return bFound;
        }

        /// <summary>
        /// Returns bWMPaper of the first medium with this code, and false when the code is not
        /// served.
        /// </summary>
        public bool IsWMPaper(string _code)
        {
            bool bIsWMPaper = false;
            bool bFound = false;
            foreach(MediumKind kind in colServicePaper)
            {
                foreach(MediumName mm in kind.colServicePaper)
                {
                    if (mm.strCode == _code)
                    {
                        bIsWMPaper = mm.bWMPaper;
                        bFound = true;
                        break;
                    }
                }
                if(bFound)
                {
                    break;
                }
            }

            return bIsWMPaper;
        }

        /// <summary>
        /// Deletes the ".gamma" file next to each page's strLocalOgnPath for one paper code, or for
        /// every paper when the code is empty; the "1111" entry is skipped. File.Delete does
        /// nothing for a missing file, and other failures are traced per page so the remaining
        /// pages are still processed.
        /// </summary>
        public void DelGammaTempFiles(string _code = "")
        {
            foreach(PaperMedium pm in colPaperMedium)
            {
                if(pm.strMediumCode == "1111")
                {
                    continue;
                }
                if(_code.Equals(pm.strMediumCode) || _code == "")
                {
                    foreach(Page pg in pm.colPage)
                    {
                        string gammafilepath = pg.strLocalOgnPath + ".gamma";
                        try
                        {
                            File.Delete(gammafilepath);

                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.WriteLine(ex.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same test as IsServicePaper over colServicePaper, with the headline kind included.
        /// </summary>
        public bool IsServicePaperMedia(string _code)
        {
            bool bFound = false;

            foreach (MediumKind kind in colServicePaper)
            {
                foreach (MediumName mm in kind.colServicePaper)
                {
                    if (mm.strCode == _code)
                    {
                        bFound = true;
                        break;
                    }
                }
                if (bFound)
                {
                    break;
                }
            }

            return bFound;
        }
    }
}
