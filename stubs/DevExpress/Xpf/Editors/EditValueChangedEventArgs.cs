// Stand-in for DevExpress (Xpf.Editors EditValueChangedEventArgs): raised when an editor's value changes.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    /// <summary>
    /// EditValueChangedEventArgs carries no OldValue or NewValue in this stub, unlike DevExpress,
    /// which gives both.
    /// </summary>
    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(RoutedEvent routedEvent)
            : base(routedEvent)
        {
        }

        protected override void InvokeEventHandler(System.Delegate genericHandler, object genericTarget)
        {
            ((EditValueChangedEventHandler)genericHandler)(genericTarget, this);
        }
    }
}
