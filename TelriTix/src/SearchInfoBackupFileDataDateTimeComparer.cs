using System.Collections.Generic;

namespace TelriTix
{
    /// <summary>
    /// Orders search-info backups by their save time, newest first.
    /// </summary>
    public class SearchInfoBackupFileDataDateTimeComparer : IComparer<SearchInfoBackupFileData>
    {
        public int Compare(SearchInfoBackupFileData x, SearchInfoBackupFileData y)
        {
            return y.SaveDateTime.CompareTo(x.SaveDateTime);
        }
    }
}
