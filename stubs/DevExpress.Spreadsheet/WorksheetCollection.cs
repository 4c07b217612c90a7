// Stand-in for DevExpress.Spreadsheet.WorksheetCollection (DevExpress Spreadsheet, not served by a registry).
// The workbook's worksheets, from index 0; a new workbook has one, "Sheet1".
using System.Collections.Generic;

namespace DevExpress.Spreadsheet
{
    public class WorksheetCollection
    {
        private readonly Workbook workbook;
        private readonly List<Worksheet> sheets = new List<Worksheet>();

        internal WorksheetCollection(Workbook workbook)
        {
            this.workbook = workbook;
            sheets.Add(new Worksheet(workbook, "Sheet1"));
            ActiveWorksheet = sheets[0];
        }

        public Worksheet this[int index]
        {
            get { return sheets[index]; }
        }

        public Worksheet ActiveWorksheet { get; set; }

        public Worksheet Add(string name)
        {
            Worksheet sheet = new Worksheet(workbook, name);
            sheets.Add(sheet);
            ActiveWorksheet = sheet;
            return sheet;
        }

        internal List<Worksheet> Items
        {
            get { return sheets; }
        }
    }
}
