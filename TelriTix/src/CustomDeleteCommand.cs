using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Commands;

namespace TelriTix
{
    /// <summary>
    /// Delete key of the extended article editor. Paragraph 0 of its document is the title, kept
    /// in step with the title box; the title's paragraph mark is never deleted, so the body can
    /// not run into the title line. A selection across it loses its title and body parts only.
    /// </summary>
    public class CustomDeleteCommand : DeleteCommand
    {
        public CustomDeleteCommand(RichEditControl control)
            : base(control)
        {
        }

        public override void Execute()
        {
            Document document = Control.Document;
            DocumentRange selection = document.Selection;
            if (selection.Length > 0)
            {
                DeleteKeepingTitle(document, selection);
            }
            else if (document.CaretPosition.ToInt() != TitleMark(document))
            {
                base.Execute();
            }
        }

        /// <summary>
        /// Position of the title's paragraph mark.
        /// </summary>
        internal static int TitleMark(Document document)
        {
            return document.Paragraphs[0].Range.End.ToInt() - 1;
        }

        /// <summary>
        /// Deletes the range, but around the title's paragraph mark when the range holds it: the
        /// body part first, so the title part's positions stay where they were.
        /// </summary>
        internal static void DeleteKeepingTitle(Document document, DocumentRange range)
        {
            int nTitleMark = TitleMark(document);
            int nStart = range.Start.ToInt();
            int nEnd = range.End.ToInt();
            if (nStart <= nTitleMark && nTitleMark < nEnd)
            {
                if (nEnd > nTitleMark + 1)
                    document.Delete(document.CreateRange(document.CreatePosition(nTitleMark + 1), nEnd - nTitleMark - 1));
                if (nTitleMark > nStart)
                    document.Delete(document.CreateRange(document.CreatePosition(nStart), nTitleMark - nStart));
                document.CaretPosition = document.CreatePosition(nStart);
            }
            else
            {
                document.Delete(range);
            }
        }
    }
}
