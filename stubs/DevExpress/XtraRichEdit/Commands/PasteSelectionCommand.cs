// Stand-in for DevExpress (XtraRichEdit.Commands PasteSelectionCommand): replaces the selection with the
// clipboard's text, or with its picture.
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit.Commands
{
    public class PasteSelectionCommand : RichEditCommand
    {
        public PasteSelectionCommand(RichEditControl control)
            : base(control)
        {
        }

        public override void Execute()
        {
            Document document = Control.Document;
            if (Clipboard.ContainsText())
            {
                string text = Clipboard.GetText();
                document.Delete(document.Selection);
                document.InsertText(document.CaretPosition, text);
            }
            else if (Clipboard.ContainsImage())
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(Clipboard.GetImage()));
                // The stream stays open for the life of the picture, as System.Drawing needs.
                MemoryStream stream = new MemoryStream();
                encoder.Save(stream);
                document.Delete(document.Selection);
                document.Images.Insert(document.CaretPosition, DocumentImageSource.FromImage(Image.FromStream(stream)));
            }
        }
    }
}
