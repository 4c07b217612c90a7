// Stand-in for Microsoft.Office.Interop.Word.Hyperlink (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in. A hyperlink, as Hyperlinks.Add returns it.

namespace Microsoft.Office.Interop.Word
{
    public class Hyperlink
    {
    }
}
