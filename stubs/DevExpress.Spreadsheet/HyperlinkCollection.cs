// Stand-in for DevExpress.Spreadsheet.HyperlinkCollection (DevExpress Spreadsheet, not served by a registry).
// A worksheet's hyperlinks, each on a range, to a web address
// (external) or a place in the workbook.
using System;

namespace DevExpress.Spreadsheet
{
    public class HyperlinkCollection
    {
        private readonly Worksheet sheet;

        internal HyperlinkCollection(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        // An external address that is not a valid URI is refused here, as the caller expects.
        public void Add(Range range, string uri, bool isExternal)
        {
            if (isExternal)
                new Uri(uri, UriKind.RelativeOrAbsolute);
            sheet.hyperlinks.Add(new HyperlinkData(range, uri, isExternal));
        }

        public void Add(Range range, string uri, bool isExternal, string displayText)
        {
            Add(range, uri, isExternal);
            sheet.GetCell(range.TopRowIndex, range.LeftColumnIndex).Value = displayText;
        }
    }
}
