using System.Windows.Controls.Primitives;

namespace TelriTix
{
    /// <summary>
    /// The main window's toggle buttons (the combine switch, the help toggle); their handlers
    /// read IsChecked and restyle the button themselves.
    /// </summary>
    public class EXT_ToggleButton : ToggleButton
    {
    }
}
