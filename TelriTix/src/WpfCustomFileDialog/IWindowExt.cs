using System.Windows.Interop;

namespace TelriTix.WpfCustomFileDialog
{
    /// <summary>
    /// An add-on shown inside a file dialog: the dialog hands it the window source it is hosted
    /// in and itself.
    /// </summary>
    public interface IWindowExt
    {
        HwndSource Source { set; }
        IFileDlgExt ParentDlg { set; }
    }
}
