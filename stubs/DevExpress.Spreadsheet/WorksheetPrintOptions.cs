// Stand-in for DevExpress.Spreadsheet.WorksheetPrintOptions (DevExpress Spreadsheet, not served by a registry).
// Print scaling: a scale in percent, or fit to pages wide and tall.
namespace DevExpress.Spreadsheet
{
    public class WorksheetPrintOptions
    {
        public bool FitToPage { get; set; }

        public int FitToWidth { get; set; }

        public int FitToHeight { get; set; }

        // Written to the sheet even when it fits to pages, where 0 would be out of range.
        public int Scale { get; set; } = 100;
    }
}
