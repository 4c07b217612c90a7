// Stand-in for Microsoft.Office.Interop.PowerPoint.Presentation (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. A presentation: page setup, slide master and slides.
// SaveAs writes no file; Close takes it out of the open presentations.
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Presentation
    {
        private readonly List<Presentation> openPresentations;

        internal Presentation(List<Presentation> openPresentations)
        {
            this.openPresentations = openPresentations;
        }

        public PageSetup PageSetup { get; } = new PageSetup();

        public Master SlideMaster { get; } = new Master();

        public Slides Slides { get; } = new Slides();

        public void SaveAs(string fileName, PpSaveAsFileType fileFormat, MsoTriState embedTrueTypeFonts)
        {
        }

        public void Close()
        {
            openPresentations.Remove(this);
        }
    }
}
