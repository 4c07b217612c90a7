// Stand-in for Microsoft.Office.Interop.Word.Hyperlinks (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A document's hyperlinks, each on a range or shape.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class Hyperlinks
    {
        private readonly List<Hyperlink> links = new List<Hyperlink>();

        public Hyperlink Add(object anchor, ref object address, ref object subAddress, ref object screenTip, ref object textToDisplay, ref object target)
        {
            return Add(anchor, address, subAddress, screenTip, textToDisplay, target);
        }

        public Hyperlink Add(object anchor, object address, object subAddress, object screenTip, object textToDisplay, object target)
        {
            Hyperlink link = new Hyperlink(anchor, address as string, subAddress as string);
            links.Add(link);
            return link;
        }
    }
}
