// Stand-in for Microsoft.Office.Interop.Word.Window (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// The document window; only its view is used.

namespace Microsoft.Office.Interop.Word
{
    public class Window
    {
        public View View { get; } = new View();
    }
}
