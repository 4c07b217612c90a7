using System.Collections.ObjectModel;

namespace TelriTix
{
    /// <summary>
    /// The broadcast news items the user downloaded from one outlet in one month (date "yyyyMM"),
    /// asked from SEARCH_API_SERVER/broad/broadInfo in mode downList. The reply has the form of a
    /// day's list, so AirNewsMedium reads it.
    /// </summary>
    public class AirNewsMonthlyDown
    {
        MainWindow window;
        string strCode;
        string strYearMonth;

        public ObservableCollection<Article> colArticle = new ObservableCollection<Article>();

        public AirNewsMonthlyDown(MainWindow _window, string _code, string _date)
        {
            window = _window;
            strCode = _code;
            strYearMonth = _date;
        }

        /// <summary>
        /// Returns false when no request could be made.
        /// </summary>
        public bool DownLoadMediumDataNoThread()
        {
            ServerInfo si = window.si;
            if (si == null)
                return false;

            string smid = window.ui.strID;
            Util enc = new Util();

            string strAPIParams = "mode=downList&mdOid=" + strCode + "&date=" + strYearMonth;
            string encapiparam = enc.AirNewsAPIParamEncrypt(strAPIParams, smid);
            if (encapiparam == "")
                return false;

            string strURL = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/broad/broadInfo";
            string strParam = "smId=" + smid + "&ev2=" + encapiparam + "&dummy=" + enc.MakeGUID();

            string strDataTemp = si.GetHttpData(strURL, strParam, 1, false, 0);

            // The month is read as its first day, which the day list takes as its date.
            AirNewsMedium medium = new AirNewsMedium(window);
            medium.si = si;
            bool bResult = medium.SetMediumFromString(strDataTemp, strCode, strYearMonth + "01");
            colArticle = medium.colArticle;
            return bResult;
        }
    }
}
