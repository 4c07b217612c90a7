// Stand-in for DevExpress (XtraRichEdit.API.Native DocumentImageSource): a picture to insert.
using System.Drawing;

namespace DevExpress.XtraRichEdit.API.Native
{
    /// <summary>
    /// Holds a picture for insertion, made only through FromImage.
    /// </summary>
    public class DocumentImageSource
    {
        private DocumentImageSource(Image image)
        {
            Image = image;
        }

        internal Image Image { get; private set; }

        public static DocumentImageSource FromImage(Image image)
        {
            return new DocumentImageSource(image);
        }
    }
}
