// Stand-in for Microsoft.Office.Interop.PowerPoint.FillFormat (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. A fill: a colour or a picture.

namespace Microsoft.Office.Interop.PowerPoint
{
    public class FillFormat
    {
        public ColorFormat BackColor { get; } = new ColorFormat();

        public void UserPicture(string pictureFile)
        {
        }
    }
}
