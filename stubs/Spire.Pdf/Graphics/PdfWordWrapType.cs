// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
namespace Spire.Pdf.Graphics
{
    /// <summary>None keeps each line whole, Word breaks between words, Character anywhere.</summary>
    public enum PdfWordWrapType
    {
        None,
        Word,
        Character
    }
}
