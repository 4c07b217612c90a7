using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// The vertical virtualizing items panel of the scrap list tree, at every level of the tree.
    /// Each level has its own panel; the tree's scroll and drop handlers find all of them by this
    /// type and have them measured again, so rows scrolled or moved into view get laid out.
    /// </summary>
    public class VirtualVerStackPanelForTreeView : VirtualizingStackPanel
    {
    }
}
