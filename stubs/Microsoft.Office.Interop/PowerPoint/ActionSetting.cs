// Stand-in for Microsoft.Office.Interop.PowerPoint.ActionSetting (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. A shape's action for one mouse action: its hyperlink.

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ActionSetting
    {
        public Hyperlink Hyperlink { get; } = new Hyperlink();
    }
}
