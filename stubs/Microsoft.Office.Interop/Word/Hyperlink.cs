// Stand-in for Microsoft.Office.Interop.Word.Hyperlink (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A hyperlink: what it is on, its address and the place within it.

namespace Microsoft.Office.Interop.Word
{
    public class Hyperlink
    {
        internal Hyperlink(object anchor, string address, string subAddress)
        {
            Anchor = anchor;
            Address = address;
            SubAddress = subAddress;
        }

        internal object Anchor { get; private set; }

        internal string Address { get; private set; }

        internal string SubAddress { get; private set; }
    }
}
