/*
 * Holds one paper code's range, code, kind, ratio and abbreviated name. Only the name raises
 * PropertyChanged when set, so bound views refresh for that value alone. The getter methods return
 * the fields unchanged, and ToString shows the name.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace TelriTix
{
	public class PaperCode : INotifyPropertyChanged
	{
		/// <summary>
		/// 此纸号对应的范围；
		/// </summary>
		public string strRange;
		/// <summary>
		/// 此纸号的代码；
		/// </summary>
		public string strCode;
		/// <summary>
		/// 此纸号的缩写名；
		/// </summary>
		private string _strName;
		/// <summary>
		/// 纸号类型；
		/// </summary>
		public string strKind;
		/// <summary>
		/// 分切的模数；
		/// </summary>
		public int nRatio;
        /// <summary>
        /// Only this property notifies; assigning strRange, strKind or nRatio directly raises no
        /// event.
        /// </summary>
        public string strName
        {
            get
            {
				return _strName;
            }
            set
            {
				_strName = value;
				// Raised even when the new value equals the old one.
				OnPropertyChanged("strName");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string info)
		{
			// With no subscribers the event is null, so this check avoids a
			// NullReferenceException.
			if (PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}
		/// <summary>
		/// 返回此纸号的纸号范围；
		/// </summary>
		public string GetPaperRange()
		{
			return strRange;
		}
        /// <summary>
        /// 返回此纸号的缩写代码；
        /// </summary>
        public string GetPaperName()
        {
			return strName;
		}
		/// <summary>
		/// 此纸类型；
		/// </summary>
		public string GetPaperKind()
		{
            return strKind;
		}
        /// <summary>
        /// 此纸号的模数；
        /// </summary>
        public int GetPaperRatio()
        {
            return nRatio;
        }
        public override string ToString()
        {
            // A null name formats as an empty string.
            return string.Format("{0}", _strName);
        }
    }
}
