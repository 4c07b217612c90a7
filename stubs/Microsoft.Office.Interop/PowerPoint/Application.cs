// Stand-in for Microsoft.Office.Interop.PowerPoint.Application (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. The application object; TelriTix gets it from
// PowerPoint's COM class id, which this stand-in does not register, so without PowerPoint that
// call fails into the caller's catch. It has no window, so HWND stays 0 and Visible msoFalse.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Application
    {
        public int HWND { get; private set; }

        public MsoTriState Visible { get; set; }

        public Presentations Presentations { get; } = new Presentations();

        public void Quit()
        {
        }
    }
}
