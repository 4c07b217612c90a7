// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.Filters;
using Spire.Pdf.Graphics;

namespace Spire.Pdf
{
    /// <summary>A page of a PDF document, over a PDFsharp page.</summary>
    public class PdfPageBase
    {
        internal readonly PdfPage Page;
        private PdfCanvas canvas;
        private List<PdfDictionary> extracted;

        internal PdfPageBase(PdfPage page)
        {
            Page = page;
        }

        public PdfCanvas Canvas
        {
            get { return canvas ?? (canvas = new PdfCanvas(Page, GetClientSize())); }
        }

        /// <summary>The page size in points; the pages have no margins.</summary>
        public SizeF GetClientSize()
        {
            return new SizeF((float)Page.Width.Point, (float)Page.Height.Point);
        }

        /// <summary>
        /// The page's images, in the order ReplaceImage counts them: the RGB or grey image XObjects
        /// of the page's resources that are JPEG (DCT) or 8-bit Flate. Others are left out.
        /// </summary>
        public Image[] ExtractImages()
        {
            extracted = new List<PdfDictionary>();
            List<Image> images = new List<Image>();
            PdfDictionary xobjects = Page.Resources.Elements.GetDictionary("/XObject");
            if (xobjects != null)
            {
                foreach (string key in xobjects.Elements.Keys)
                {
                    PdfDictionary xobject = xobjects.Elements.GetDictionary(key);
                    Image image = xobject == null ? null : ToImage(xobject);
                    if (image != null)
                    {
                        extracted.Add(xobject);
                        images.Add(image);
                    }
                }
            }
            return images.ToArray();
        }

        /// <summary>Writes the bitmap, as a JPEG of its Quality, over the index-th image of ExtractImages.</summary>
        public void ReplaceImage(int index, PdfBitmap image)
        {
            if (extracted == null)
                ExtractImages();
            PdfDictionary xobject = extracted[index];
            xobject.Stream.Value = image.ToJpeg();
            xobject.Elements.SetName("/Filter", "/DCTDecode");
            xobject.Elements.Remove("/DecodeParms");
            xobject.Elements.Remove("/Decode");
            xobject.Elements.SetName("/ColorSpace", "/DeviceRGB");
            xobject.Elements.SetInteger("/BitsPerComponent", 8);
            xobject.Elements.SetInteger("/Width", image.Width);
            xobject.Elements.SetInteger("/Height", image.Height);
        }

        private static Image ToImage(PdfDictionary xobject)
        {
            if (xobject.Elements.GetName("/Subtype") != "/Image" || xobject.Elements.GetBoolean("/ImageMask") || xobject.Stream == null)
                return null;
            PdfItem filter = xobject.Elements["/Filter"];
            PdfArray filters = filter as PdfArray;
            string name = filters != null && filters.Elements.Count == 1 ? filters.Elements.GetName(0) : (filter as PdfName)?.Value;
            int components = Components(xobject.Elements["/ColorSpace"]);
            if (components == 0)
                return null;
            if (name == "/DCTDecode")
                return Image.FromStream(new MemoryStream(xobject.Stream.Value));
            if (name != "/FlateDecode" || xobject.Elements.GetInteger("/BitsPerComponent") != 8)
                return null;
            int width = xobject.Elements.GetInteger("/Width");
            int height = xobject.Elements.GetInteger("/Height");
            byte[] samples = Filtering.Decode(xobject.Stream.Value, filter, xobject.Elements["/DecodeParms"]);
            if (samples == null || samples.Length < width * height * components)
                return null;

            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            byte[] row = new byte[data.Stride];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // Blue, green, red from RGB samples; the one sample three times from grey.
                    int s = (y * width + x) * components;
                    row[x * 3] = samples[s + components - 1];
                    row[x * 3 + 1] = samples[s + components / 2];
                    row[x * 3 + 2] = samples[s];
                }
                Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, data.Stride);
            }
            bitmap.UnlockBits(data);
            return bitmap;
        }

        /// <summary>3 for RGB, 1 for grey (also as ICC-based), 0 for any other colour space.</summary>
        private static int Components(PdfItem colorSpace)
        {
            PdfReference reference = colorSpace as PdfReference;
            PdfItem item = reference != null ? reference.Value : colorSpace;
            PdfArray array = item as PdfArray;
            if (array != null && array.Elements.Count == 2 && array.Elements.GetName(0) == "/ICCBased")
            {
                int n = array.Elements.GetDictionary(1).Elements.GetInteger("/N");
                return n == 3 || n == 1 ? n : 0;
            }
            string name = (item as PdfName)?.Value;
            return name == "/DeviceRGB" ? 3 : name == "/DeviceGray" ? 1 : 0;
        }
    }
}
