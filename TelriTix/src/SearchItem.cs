/*
 * Carries the values of one search request as plain public fields. These include keyword strings
 * paired with SearchItemCondition values, a search type, a list of fields, media strings, a date
 * range with its target field and several flags. No field is wired to OnPropertyChanged, so
 * listeners hear of changes only when a caller raises the event by hand.
 */
namespace TelriTix
{
    using System.Collections.Generic;
    using System.ComponentModel;



    public class SearchItem : INotifyPropertyChanged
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
        /// Unlike SearchFilter, whose media and mdOid strings start empty, the string fields here
        /// start as null unless they are assigned.
        /// </summary>
        public string customQuery;
        public string keyword;
        public string rm_keyword;
        public SearchItemCondition condition;
        public SearchItemCondition rm_condition;
        public SearchItemType searchType;
        public string tKeyword;
        public SearchItemCondition tCondition;
        public string cKeyword;
        public SearchItemCondition cCondition;
        public string wKeyword;
        public SearchItemCondition wCondition;
        public List<SearchItemField> listSearchFields = new List<SearchItemField>();

        public string papermedia;
        public string onlinemedia;
        public string airmedia;

        public string mdOid;


        /// <summary>
        /// Starts true, while every other bool here starts false.
        /// </summary>
        public bool onlyRep = true;




        public string mltkeyword = "";

        public string begin_date;
        public string begin_date_ex;
        public string end_date;
        public SearchItemTargetDateField targetDateField;
        public bool evPubPrevDay;
        public bool removePageAd;
        public bool removePartAd;
        public bool includePageAd;
        public bool includePartAd;

        public bool onlyHead;
        public bool prmode;
    }
}
