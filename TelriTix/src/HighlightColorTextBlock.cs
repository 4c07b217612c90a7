using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// The title TextBlock of a search result row; the row layout handler finds it by this type
    /// among the children of the row's title panel.
    /// </summary>
    public class HighlightColorTextBlock : TextBlock
    {
    }
}
