// Stand-in for DevExpress (Xpf.Editors ClosePopupEventArgs): raised when an editor's drop-down closes.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public delegate void ClosePopupEventHandler(object sender, ClosePopupEventArgs e);

    /// <summary>
    /// Unlike DevExpress, carries no CloseMode or EditValue.
    /// </summary>
    public class ClosePopupEventArgs : RoutedEventArgs
    {
        public ClosePopupEventArgs(RoutedEvent routedEvent)
            : base(routedEvent)
        {
        }

        protected override void InvokeEventHandler(System.Delegate genericHandler, object genericTarget)
        {
            ((ClosePopupEventHandler)genericHandler)(genericTarget, this);
        }
    }
}
