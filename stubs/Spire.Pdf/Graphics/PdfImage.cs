// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;

namespace Spire.Pdf.Graphics
{
    /// <summary>An image to draw, held in memory as PDFsharp reads it.</summary>
    public class PdfImage
    {
        internal readonly XImage XImage;

        private PdfImage(byte[] data)
        {
            XImage = XImage.FromStream(new MemoryStream(data));
        }

        /// <summary>Width in pixels.</summary>
        public int Width
        {
            get { return XImage.PixelWidth; }
        }

        /// <summary>Height in pixels.</summary>
        public int Height
        {
            get { return XImage.PixelHeight; }
        }

        /// <summary>
        /// Reads the file. JPEG, PNG and BMP go to PDFsharp as they are (a JPEG stays a JPEG);
        /// other formats are read by System.Drawing and handed on as PNG.
        /// </summary>
        public static PdfImage FromFile(string path)
        {
            byte[] data = File.ReadAllBytes(path);
            bool known = data.Length > 3 && ((data[0] == 0xFF && data[1] == 0xD8) || (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N') || (data[0] == 'B' && data[1] == 'M'));
            if (known)
                return new PdfImage(data);
            using (Image image = Image.FromStream(new MemoryStream(data)))
                return FromImage(image);
        }

        /// <summary>Copies the image, losslessly as PNG.</summary>
        public static PdfImage FromImage(Image image)
        {
            using (MemoryStream png = new MemoryStream())
            {
                image.Save(png, ImageFormat.Png);
                return new PdfImage(png.ToArray());
            }
        }
    }
}
