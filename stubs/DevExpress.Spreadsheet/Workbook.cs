// Stand-in for DevExpress.Spreadsheet.Workbook (DevExpress Spreadsheet, not served by a registry).
// A workbook of worksheets, kept in memory and written as an .xlsx file by SaveDocument.
// Unit is the unit that later row heights, column widths and margins are given in.
using DevExpress.Office;

namespace DevExpress.Spreadsheet
{
    public class Workbook
    {
        public Workbook()
        {
            Unit = DocumentUnit.Document;
            Worksheets = new WorksheetCollection(this);
        }

        public DocumentUnit Unit { get; set; }

        public WorksheetCollection Worksheets { get; private set; }

        public void SaveDocument(string fileName)
        {
            XlsxWriter.Write(this, fileName);
        }
    }
}
