// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
namespace Spire.Pdf
{
    public enum FileFormat
    {
        PDF
    }
}
