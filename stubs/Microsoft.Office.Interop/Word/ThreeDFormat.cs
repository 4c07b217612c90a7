// Stand-in for Microsoft.Office.Interop.Word.ThreeDFormat (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A shape's rotation about its centre, in degrees.

namespace Microsoft.Office.Interop.Word
{
    public class ThreeDFormat
    {
        public float RotationZ { get; set; }
    }
}
