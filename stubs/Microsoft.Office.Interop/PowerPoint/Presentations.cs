// Stand-in for Microsoft.Office.Interop.PowerPoint.Presentations (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. The open presentations.
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Presentations
    {
        private readonly List<Presentation> presentations = new List<Presentation>();

        public int Count
        {
            get { return presentations.Count; }
        }

        public Presentation Add(MsoTriState withWindow)
        {
            Presentation presentation = new Presentation(presentations);
            presentations.Add(presentation);
            return presentation;
        }
    }
}
