// Stand-in for Microsoft.Office.Interop.PowerPoint.Presentations (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. The open presentations.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Presentations
    {
        public Presentation Add(MsoTriState withWindow)
        {
            return new Presentation();
        }
    }
}
