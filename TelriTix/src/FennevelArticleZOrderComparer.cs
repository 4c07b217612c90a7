using System.Collections.Generic;

namespace TelriTix
{
    /// <summary>
    /// Orders articles by nZOrder, lowest first, so drawing them in list order puts the top
    /// article last.
    /// </summary>
    public class FennevelArticleZOrderComparer : IComparer<FennevelArticle>
    {
        public int Compare(FennevelArticle x, FennevelArticle y)
        {
            return x.nZOrder.CompareTo(y.nZOrder);
        }
    }
}
