// Stand-in for Microsoft.Office.Interop.PowerPoint.Hyperlink (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. A hyperlink's address.

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Hyperlink
    {
        public string Address { get; set; }
    }
}
