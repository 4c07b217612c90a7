// Stand-in for Microsoft.Office.Interop.PowerPoint.Presentation (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. A presentation: page setup, slide master and slides.
// SaveAs writes no file.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Presentation
    {
        public PageSetup PageSetup { get; } = new PageSetup();

        public Master SlideMaster { get; } = new Master();

        public Slides Slides { get; } = new Slides();

        public void SaveAs(string fileName, PpSaveAsFileType fileFormat, MsoTriState embedTrueTypeFonts)
        {
        }

        public void Close()
        {
        }
    }
}
