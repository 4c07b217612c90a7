// Stand-in for Microsoft.Office.Interop.PowerPoint.ColorFormat (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. A colour as an OLE RGB number. Made for a row's cell borders,
// setting it sets each of theirs.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ColorFormat
    {
        private readonly List<ColorFormat> targets;
        private int rgb;

        public ColorFormat()
        {
        }

        internal ColorFormat(List<ColorFormat> targets)
        {
            this.targets = targets;
        }

        public int RGB
        {
            get { return rgb; }
            set
            {
                rgb = value;
                if (targets != null)
                    targets.ForEach(t => t.RGB = value);
            }
        }
    }
}
