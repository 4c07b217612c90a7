// Stand-in for DevExpress (XtraRichEdit.Commands DeleteCommand): the Delete key; removes the selection,
// or the character after the caret.
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit.Commands
{
    public class DeleteCommand : RichEditCommand
    {
        public DeleteCommand(RichEditControl control)
            : base(control)
        {
        }

        public override void Execute()
        {
            Document document = Control.Document;
            DocumentRange selection = document.Selection;
            if (selection.Length > 0)
                document.Delete(selection);
            else
                document.Delete(document.CreateRange(document.CaretPosition, 1));
        }
    }
}
