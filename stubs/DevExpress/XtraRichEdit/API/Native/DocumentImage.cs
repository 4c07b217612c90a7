// Stand-in for DevExpress (XtraRichEdit.API.Native DocumentImage): a picture in a document. Sizes are in
// the document's unit, from the picture's pixels and resolution; Size is OriginalSize times the scales.
using System;
using System.Drawing;
using DevExpress.Office.Utils;

namespace DevExpress.XtraRichEdit.API.Native
{
    public class DocumentImage
    {
        private readonly SubDocument document;
        private float fScaleX = 1;
        private float fScaleY = 1;

        internal DocumentImage(SubDocument document, OfficeImage image)
        {
            this.document = document;
            Image = image;
        }

        /// <summary>
        /// This is internal in this stub, unlike DevExpress, where a DocumentImage exposes its
        /// picture as a public Image property.
        /// </summary>
        internal OfficeImage Image { get; private set; }

        public DocumentRange Range
        {
            get
            {
                int nIndex = document.Chars.FindIndex(c => c.Image == this);
                if (nIndex < 0) throw new InvalidOperationException("The image is no longer in the document.");
                return new DocumentRange(nIndex, nIndex + 1);
            }
        }

        public SizeF OriginalSize
        {
            get
            {
                Image image = Image.NativeImage;
                float dpiX = image.HorizontalResolution > 0 ? image.HorizontalResolution : 96;
                float dpiY = image.VerticalResolution > 0 ? image.VerticalResolution : 96;
                float units = document.UnitsPerInch;
                return new SizeF(image.Width / dpiX * units, image.Height / dpiY * units);
            }
        }

        public SizeF Size
        {
            get
            {
                SizeF original = OriginalSize;
                return new SizeF(original.Width * fScaleX, original.Height * fScaleY);
            }
        }

        public float ScaleX
        {
            get { return fScaleX; }
            set { fScaleX = value; document.OnChanged(); }
        }

        public float ScaleY
        {
            get { return fScaleY; }
            set { fScaleY = value; document.OnChanged(); }
        }

        internal void SetScaleCore(float scaleX, float scaleY)
        {
            fScaleX = scaleX;
            fScaleY = scaleY;
        }

        /// <summary>
        /// Shown size in CSS pixels (96 to the inch).
        /// </summary>
        internal SizeF PixelSize
        {
            get
            {
                SizeF size = Size;
                float units = document.UnitsPerInch;
                return new SizeF(size.Width / units * 96, size.Height / units * 96);
            }
        }
    }
}
