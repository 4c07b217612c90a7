// Stand-in for Microsoft.Office.Interop.Word.ColorFormat (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A colour as an OLE RGB number.

namespace Microsoft.Office.Interop.Word
{
    public class ColorFormat
    {
        public int RGB { get; set; }
    }
}
