using System.Collections.Generic;

namespace TelriTix
{
    /// <summary>
    /// Orders auto-search keys by group and then by position in the list, through their Order key
    /// ("03_007" for group 2, list index 7).
    /// </summary>
    public class AutoSearchKeyGroupComparer : IComparer<AutoSearchKey>
    {
        public int Compare(AutoSearchKey x, AutoSearchKey y)
        {
            return string.CompareOrdinal(x.Order, y.Order);
        }
    }
}
