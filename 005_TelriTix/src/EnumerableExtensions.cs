using System;
using System.Collections.Generic;

namespace TelriTix
{
    /// <summary>
    /// FindIndex as List&lt;T&gt; has it, for the ObservableCollections and arrays the callers search
    /// (ContentsTable's columns and cells, the excluded keywords).
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Index of the first item that matches, or -1 when none does.
        /// </summary>
        public static int FindIndex<T>(this IEnumerable<T> items, Predicate<T> match)
        {
            int index = 0;
            foreach (T item in items)
            {
                if (match(item))
                    return index;
                index++;
            }
            return -1;
        }
    }
}
