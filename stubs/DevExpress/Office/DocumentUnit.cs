// Stand-in for DevExpress (Office DocumentUnit): the unit that document measures are given in.
// Document is 1/300 inch.
namespace DevExpress.Office
{
    public enum DocumentUnit
    {
        Document,
        Point,
        Millimeter,
        Centimeter
    }
}
