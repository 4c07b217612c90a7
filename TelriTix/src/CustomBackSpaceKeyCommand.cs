using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Commands;

namespace TelriTix
{
    /// <summary>
    /// Backspace key of the extended article editor: at the start of the body it does not join
    /// the body's first paragraph to the title (paragraph 0), and a selection across the title's
    /// paragraph mark loses its title and body parts only (see CustomDeleteCommand).
    /// </summary>
    public class CustomBackSpaceKeyCommand : BackSpaceKeyCommand
    {
        public CustomBackSpaceKeyCommand(RichEditControl control)
            : base(control)
        {
        }

        public override void Execute()
        {
            Document document = Control.Document;
            DocumentRange selection = document.Selection;
            if (selection.Length > 0)
            {
                CustomDeleteCommand.DeleteKeepingTitle(document, selection);
            }
            else if (document.CaretPosition.ToInt() != CustomDeleteCommand.TitleMark(document) + 1)
            {
                base.Execute();
            }
        }
    }
}
