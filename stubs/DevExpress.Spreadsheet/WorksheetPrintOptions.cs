// Stand-in for DevExpress.Spreadsheet.WorksheetPrintOptions (DevExpress Spreadsheet, not served by a registry).
// Print scaling: a scale in percent, or fit to pages wide and tall.
namespace DevExpress.Spreadsheet
{
    public class WorksheetPrintOptions
    {
        public WorksheetPrintOptions()
        {
            Scale = 100;
            FitToWidth = 1;
            FitToHeight = 1;
        }

        public bool FitToPage { get; set; }

        public int FitToWidth { get; set; }

        public int FitToHeight { get; set; }

        public int Scale { get; set; }
    }
}
