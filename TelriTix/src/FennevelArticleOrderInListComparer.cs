using System.Collections.Generic;

namespace TelriTix
{
    /// <summary>
    /// Orders the articles of one page as the list shows them: by nDistanceFromZeroPoint, the
    /// weighted distance of the article's top-left corner from the page origin.
    /// </summary>
    public class FennevelArticleOrderInListComparer : IComparer<FennevelArticle>
    {
        public int Compare(FennevelArticle x, FennevelArticle y)
        {
            return x.nDistanceFromZeroPoint.CompareTo(y.nDistanceFromZeroPoint);
        }
    }
}
