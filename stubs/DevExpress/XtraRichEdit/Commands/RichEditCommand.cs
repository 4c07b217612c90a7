// Stand-in for DevExpress (XtraRichEdit.Commands RichEditCommand): an editor command working on the
// document of its control.
using DevExpress.Xpf.RichEdit;

namespace DevExpress.XtraRichEdit.Commands
{
    public abstract class RichEditCommand
    {
        protected RichEditCommand(RichEditControl control)
        {
            Control = control;
        }

        public RichEditControl Control { get; private set; }

        public abstract void Execute();
    }
}
