// Stand-in for DevExpress.Spreadsheet.HyperlinkCollection (DevExpress Spreadsheet, not served by a registry).
// A worksheet's hyperlinks, each on a range, to a web address
// (external) or a place in the workbook.
namespace DevExpress.Spreadsheet
{
    public class HyperlinkCollection
    {
        private readonly Worksheet sheet;

        internal HyperlinkCollection(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public void Add(Range range, string uri, bool isExternal)
        {
            sheet.hyperlinks.Add(new HyperlinkData(range, uri, isExternal));
        }

        public void Add(Range range, string uri, bool isExternal, string displayText)
        {
            Add(range, uri, isExternal);
            sheet.GetCell(range.TopRowIndex, range.LeftColumnIndex).Value = displayText;
        }
    }
}
