using System.Windows.Controls;

namespace TelriTix.WpfCustomFileDialog
{
    /// <summary>
    /// A save-option add-on: its option grid, the kind of save that opened it, and PostInit,
    /// called once the dialog shows it.
    /// </summary>
    public interface ISaveDialog
    {
        Grid gridOption { get; }
        int nParentType { get; set; }
        void PostInit(bool _bEnabled, int _nParentType);
    }
}
