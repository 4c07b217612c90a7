// Stand-in for DevExpress (XtraRichEdit.Commands BackSpaceKeyCommand): the Backspace key; removes the
// selection, or the character before the caret.
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit.Commands
{
    public class BackSpaceKeyCommand : RichEditCommand
    {
        public BackSpaceKeyCommand(RichEditControl control)
            : base(control)
        {
        }

        public override void Execute()
        {
            Document document = Control.Document;
            DocumentRange selection = document.Selection;
            int nCaret = document.CaretPosition.ToInt();
            if (selection.Length > 0)
                document.Delete(selection);
            else if (nCaret > 0)
                document.Delete(document.CreateRange(document.CreatePosition(nCaret - 1), 1));
        }
    }
}
