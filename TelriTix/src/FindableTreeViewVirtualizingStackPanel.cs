using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// Virtualizing items panel of a tree whose items are searched for by their data: it can
    /// scroll an item into view by index, so that its container is made.
    /// </summary>
    public class FindableTreeViewVirtualizingStackPanel : VirtualizingStackPanel
    {
        public void BringIntoView(int index)
        {
            this.BringIndexIntoView(index);
        }
    }
}
