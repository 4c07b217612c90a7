// Stand-in for Microsoft.Office.Interop.Word.Document (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// The document object that WordGenerator creates with new.

namespace Microsoft.Office.Interop.Word
{
    public class Document : _Document
    {
    }
}
