namespace TelriTix
{
    using System.Collections;
    using System.ComponentModel;


    /// <summary>
    /// Groups an operator with a list of entries. Only SearchOperator raises PropertyChanged when
    /// it is set.
    /// </summary>
    public class SearchItemGroup : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Starts as the o member until a caller assigns another operator.
        /// </summary>
        private SearchItemGroupOperator _SearchOperator = SearchItemGroupOperator.o;

        public SearchItemGroupOperator SearchOperator {
            get { 
                return _SearchOperator; 
            }
            set { 
                _SearchOperator = value; 
                OnPropertyChanged("SearchOperator"); 
            }
        }
        /// <summary>
        /// ArrayList is untyped and accepts any object, so readers must cast each element back to
        /// its real type.
        /// </summary>
        public ArrayList listSearchItemAndGroup = new ArrayList();
    }
}
