using System.Collections.Generic;

namespace TelriTix
{
    /// <summary>
    /// Orders articles by the outlet name shown in the contents table (가나다 order). Articles of
    /// the same outlet keep the scrap list order: page first, then position on the page.
    /// </summary>
    public class FennevelArticleMediaNameComparer : IComparer<FennevelArticle>
    {
        public int Compare(FennevelArticle x, FennevelArticle y)
        {
            int nResult = string.Compare(x.medianame_table, y.medianame_table);
            if (nResult == 0)
            {
                nResult = new FennevelArticleParentPageIndexComparer().Compare(x, y);
            }
            return nResult;
        }
    }
}
