/*
 * Observable collection with an in-place insertion sort; every shift goes through the indexer and
 * raises a replace notification.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TelriTix
{
    public class SM5ObservableCollection<T> : ObservableCollection<T>
    {
        public void Sort(IComparer<T> comparer)
        {
            for (int i = 1; i < Count; i++)
            {
                int j = i;
                T val = this[i];
                // Equal elements also shift right, so [2a,2b] becomes [2b,2a].
                while (j > 0 && comparer.Compare(this[j - 1], val) > -1)
                {
                    // The left index is taken before j drops, copying element j-1 into slot j.
                    this[j] = this[j = j - 1];
                }
                this[j] = val;
            }
        }

        public void Sort() => Sort(Comparer<T>.Default);
    }
}
