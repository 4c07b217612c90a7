using System.Collections.Generic;

namespace TelriTix
{
    /// <summary>
    /// Orders articles by the number of the scrap page they are on, and on one page by their
    /// order in the list. An article without a page (index "-") counts as page 0.
    /// </summary>
    public class FennevelArticleParentPageIndexComparer : IComparer<FennevelArticle>
    {
        public int Compare(FennevelArticle x, FennevelArticle y)
        {
            int nResult = PageIndex(x).CompareTo(PageIndex(y));
            if (nResult == 0)
            {
                nResult = new FennevelArticleOrderInListComparer().Compare(x, y);
            }
            return nResult;
        }

        private int PageIndex(FennevelArticle da)
        {
            int nIndex = 0;
            int.TryParse(da.index, out nIndex);
            return nIndex;
        }
    }
}
