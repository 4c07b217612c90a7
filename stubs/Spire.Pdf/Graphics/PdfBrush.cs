// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using PdfSharp.Drawing;

namespace Spire.Pdf.Graphics
{
    public abstract class PdfBrush
    {
        /// <summary>The PDFsharp brush at the given opacity, or null where nothing is painted.</summary>
        internal abstract XBrush ToXBrush(float alpha);

        /// <summary>The brush's colour; Empty where it paints nothing.</summary>
        internal abstract PdfRGBColor Color { get; }
    }
}
