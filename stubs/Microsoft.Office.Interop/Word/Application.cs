// Stand-in for Microsoft.Office.Interop.Word.Application (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// The application object that WordGenerator creates with new.

namespace Microsoft.Office.Interop.Word
{
    public class Application : _Application
    {
    }
}
