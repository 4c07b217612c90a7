// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
namespace Spire.Pdf
{
    public class PdfFileInfo
    {
        /// <summary>
        /// Whether changes would be appended to the original file. PDFsharp always writes the
        /// whole file anew, which is what the callers ask for by setting this to false.
        /// </summary>
        public bool IncrementalUpdate { get; set; }
    }
}
