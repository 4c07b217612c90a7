// Stand-in for DevExpress (XtraRichEdit.Commands ShowParagraphFormCommand): shows the paragraph form for
// the paragraphs of the selection and applies what the user sets there.
using System.Windows;
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit.Commands
{
    public class ShowParagraphFormCommand : RichEditCommand
    {
        public ShowParagraphFormCommand(RichEditControl control)
            : base(control)
        {
        }

        public override void Execute()
        {
            Document document = Control.Document;
            ParagraphProperties properties = document.BeginUpdateParagraphs(document.Selection);
            ParagraphForm form = new ParagraphForm(properties);
            form.Owner = Window.GetWindow(Control);
            if (form.ShowDialog() == true)
            {
                form.Apply(properties);
            }
            document.EndUpdateParagraphs(properties);
        }
    }
}
