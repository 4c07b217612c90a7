/*
 * Plain data holder for one search result article, with public fields for paper and online article
 * details, matching serials, crawl times and sentiment values. It has no behavior of its own.
 */
using System;
using System.IO.Pipes;
using System.Net.Http;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TelriTix
{
    public class SearchArticle
    {
        public bool bIsSelected = false;
        public int GroupNo = 0;

        public bool bIsOnlineArticle = false;
        public int nArticleMode = 0;

        public bool IsHideInSearchList = false;
        public int OnlineRefType = 0;
        public Boolean bIsExistVideoClipOnNews = false;

        public string strSerial = "";
        public string strCategory = "";
        public string strTitle = "";
        public string strReporter = "";
        public string strSubTitle = "";
        public string strCoordinate = "";
        /// <summary>
        /// This is System.Windows.Size, the WPF type, because System.Drawing is not imported here;
        /// it starts at 0 by 0.
        /// </summary>
        public Size szArticleOrgSize = new Size(0, 0);

        public string strPageName = "";

        public string strMediaData = "";
        public string strKeyword = "";     
        public string strMediaDate = "";

        public string strSearchResultKeywords = "";

        public string strContents = "";

        public string strOnlineArticleURL = "";
        public string strOnlineArticleDateTime = "";
        public string strOnlineMediaCode = "";
        public string OnlineRefName = "";
        public string OnlineRefLink = "";

        public Boolean IsNegativeArticle = false;

        /// <summary>
        /// Starts at -1 rather than 0, so an unset count can be told apart from a count of zero.
        /// </summary>
        public int nNaverCommentCount = -1;

        /// <summary>
        /// Starts at 99, and the three rates below start at -1, so initial values differ from any
        /// zero result.
        /// </summary>
        public int Sentiment = 99;

        public string strMatchingOnlineArticleSerial = "";
        public string strMatchingOnlineArticleURL = "";

        public string strMatchingPaperArticleSerial = "";

        public bool bIncGif = false;

		public string strAirNewsID = "";
		public string CrawlTime = "";
        public string CrawlTimeOrg = "";
        public float SentimentRatePos = -1;
        public float SentimentRateNeu = -1;
        public float SentimentRateNeg = -1;
        public SearchArticle() { }
    }
}
