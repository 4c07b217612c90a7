// Stand-in for DevExpress.Spreadsheet.WorksheetView (DevExpress Spreadsheet, not served by a registry).
// A worksheet's page view: margins, orientation, paper and zoom.
using System.Drawing.Printing;

namespace DevExpress.Spreadsheet
{
    public class WorksheetView
    {
        internal WorksheetView(Workbook workbook)
        {
            Margins = new Margins(workbook);
            Zoom = 100;
        }

        public Margins Margins { get; private set; }

        public PageOrientation Orientation { get; set; }

        public PaperKind PaperKind { get; set; }

        public int Zoom { get; set; }
    }
}
