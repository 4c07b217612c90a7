using System.Windows;
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Commands;

namespace TelriTix
{
    /// <summary>
    /// Paste of the extended article editor. In the title (paragraph 0) only text is pasted, on
    /// one line, so the title stays one paragraph; in the body the clipboard's text or picture
    /// replaces the selection as usual. A selection across the title's paragraph mark is cleared
    /// around it first (see CustomDeleteCommand).
    /// </summary>
    public class CustomPasteSelectionCommand : PasteSelectionCommand
    {
        public CustomPasteSelectionCommand(RichEditControl control)
            : base(control)
        {
        }

        public override void Execute()
        {
            Document document = Control.Document;
            DocumentRange selection = document.Selection;
            if (selection.Start.ToInt() > CustomDeleteCommand.TitleMark(document))
            {
                base.Execute();
                return;
            }

            // In the title a picture has no place, and a line break would split the title.
            if (!Clipboard.ContainsText())
                return;
            string text = Clipboard.GetText().Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');
            CustomDeleteCommand.DeleteKeepingTitle(document, selection);
            document.InsertText(document.CaretPosition, text);
        }
    }
}
