using System.Collections.Generic;

namespace TelriTix
{
    /// <summary>
    /// Orders scrap pages by their page number, so selected pages print in page order.
    /// </summary>
    public class ScrapPageIndexComparer : IComparer<ScrapPage>
    {
        public int Compare(ScrapPage x, ScrapPage y)
        {
            return int.Parse(x.index).CompareTo(int.Parse(y.index));
        }
    }
}
