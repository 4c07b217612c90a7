// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Spire.Pdf.Graphics
{
    /// <summary>A bitmap that PdfPageBase.ReplaceImage writes into a page as a JPEG of the given Quality.</summary>
    public class PdfBitmap : IDisposable
    {
        private Image image;

        public PdfBitmap(Image image)
        {
            this.image = image;
            Quality = 100;
        }

        /// <summary>JPEG quality, 0 to 100.</summary>
        public int Quality { get; set; }

        internal int Width
        {
            get { return image.Width; }
        }

        internal int Height
        {
            get { return image.Height; }
        }

        /// <summary>The bitmap encoded as a JPEG at Quality.</summary>
        internal byte[] ToJpeg()
        {
            ImageCodecInfo jpeg = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
            using (EncoderParameters parameters = new EncoderParameters(1))
            using (MemoryStream stream = new MemoryStream())
            {
                parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)Quality);
                image.Save(stream, jpeg, parameters);
                return stream.ToArray();
            }
        }

        /// <summary>Lets go of the image; the caller disposes the image itself.</summary>
        public void Dispose()
        {
            image = null;
        }
    }
}
