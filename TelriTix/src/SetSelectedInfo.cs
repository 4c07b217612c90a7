using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// What UIUtility.SetSelectedItem needs to walk nested ItemsControls: the remaining path of
    /// items, how to compare and convert them, and what to do with a found container (OnSelected)
    /// or with one whose children are still needed (OnNeedMoreItems).
    /// </summary>
    /// <typeparam name="T">The type of the path items.</typeparam>
    public class SetSelectedInfo<T>
    {
        public IEnumerable<T> Items { get; set; }
        public Func<T, T, bool> CompareMethod { get; set; }
        public Func<object, T> ConvertMethod { get; set; }
        public Action<ItemsControl, SetSelectedInfo<T>> OnSelected { get; set; }
        public Action<ItemsControl, SetSelectedInfo<T>> OnNeedMoreItems { get; set; }
    }
}
