/*
 * Base control for add-on views hosted in a custom file dialog; the host assigns the window source
 * and the parent dialog, and only the parent can be read back.
 */
using System.Windows.Controls;
using System.Windows.Interop;

namespace TelriTix.WpfCustomFileDialog
{
    /// <summary>
    /// Dialog의 뷰 Add-On 컨트롤의 기본 클래스
    /// </summary>
    public class ControlAddOnBase : UserControl, IWindowExt
    {
        HwndSource _source;
        public HwndSource Source
        {
            set
            {
                _source = value;
            }
        }
        IFileDlgExt _parentDlg;
        public IFileDlgExt ParentDlg
        {
            get { return _parentDlg; }
            set { _parentDlg = value; }
        }
    }
}
