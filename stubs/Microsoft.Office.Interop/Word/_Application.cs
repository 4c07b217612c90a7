// Stand-in for Microsoft.Office.Interop.Word._Application (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// Only the members TelriTix's WordGenerator calls.

namespace Microsoft.Office.Interop.Word
{
    public class _Application
    {
        public string ActivePrinter { get; set; }

        public _Document ActiveDocument { get; internal set; }

        public void Quit(ref object saveChanges, ref object originalFormat, ref object routeDocument)
        {
            ActiveDocument = null;
        }
    }
}
