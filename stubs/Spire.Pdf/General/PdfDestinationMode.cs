// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
namespace Spire.Pdf.General
{
    /// <summary>Location shows the page at the destination's point, FitToPage the whole page.</summary>
    public enum PdfDestinationMode
    {
        Location,
        FitToPage
    }
}
