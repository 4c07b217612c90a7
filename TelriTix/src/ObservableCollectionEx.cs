/*
 * ObservableCollection that sorts itself in place by key, moving items one at a time so observers
 * get a Move notification for each step. Each public sort builds a LINQ ordering over Items and
 * passes it to InternalSort, which applies it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelriTix
{
    [Serializable]
    public class ObservableCollectionEx<T> : System.Collections.ObjectModel.ObservableCollection<T>
    {
        public ObservableCollectionEx() : base()
        {
        }

        public ObservableCollectionEx(List<T> l) : base(l)
        {
        }

        public ObservableCollectionEx(IEnumerable<T> l) : base(l)
        {
        }

        public void Sort<TKey>(Func<T, TKey> keySelector)
        {
            InternalSort(Items.OrderBy(keySelector));
        }

        public void SortDescending<TKey>(Func<T, TKey> keySelector)
        {
            InternalSort(Items.OrderByDescending(keySelector));
        }

        public void Sort<TKey>(Func<T, TKey> keySelector, IComparer<TKey> comparer)
        {
            InternalSort(Items.OrderBy(keySelector, comparer));
        }

        private void InternalSort(IEnumerable<T> sortedItems)
        {
            // The ordering is lazy over Items, which the moves below change, so it is copied to a
            // list first.
            var sortedItemsList = sortedItems.ToList();

            for (int i = 0; i < sortedItemsList.Count; i++)
            {
                // Positions before i are already sorted, so the search starts at i; equal items
                // each take the next sorted position in turn.
                int oldIndex = i;
                // Matching uses T's default equality; e.g. Items [C, A, B] sorted to [A, B, C]: at
                // i=0, A is found at 1 and moved to 0, giving [A, C, B]; at i=1, B is found at 2,
                // giving [A, B, C]; at i=2, C is already in place.
                while (!EqualityComparer<T>.Default.Equals(Items[oldIndex], sortedItemsList[i]))
                    oldIndex++;
                Move(oldIndex, i);
            }
        }
    }
}
