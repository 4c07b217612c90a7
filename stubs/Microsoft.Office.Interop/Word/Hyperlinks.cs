// Stand-in for Microsoft.Office.Interop.Word.Hyperlinks (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in. A document's hyperlinks, each on a range or shape.

namespace Microsoft.Office.Interop.Word
{
    public class Hyperlinks
    {
        public Hyperlink Add(object anchor, ref object address, ref object subAddress, ref object screenTip, ref object textToDisplay, ref object target)
        {
            return Add(anchor, address, subAddress, screenTip, textToDisplay, target);
        }

        public Hyperlink Add(object anchor, object address, object subAddress, object screenTip, object textToDisplay, object target)
        {
            return new Hyperlink();
        }
    }
}
