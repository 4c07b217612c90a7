// Stand-in for DevExpress.Spreadsheet.Worksheet (DevExpress Spreadsheet, not served by a registry).
// A worksheet: its cells' values and formats, row heights, column widths, merged
// ranges, hyperlinks, page view and print settings.
using System;
using System.Collections.Generic;

namespace DevExpress.Spreadsheet
{
    public class Worksheet
    {
        internal readonly Dictionary<long, CellData> cells = new Dictionary<long, CellData>();
        internal readonly Dictionary<int, double> rowHeights = new Dictionary<int, double>();
        internal readonly Dictionary<int, double> columnWidths = new Dictionary<int, double>();
        internal readonly List<Range> mergedRanges = new List<Range>();
        internal readonly List<HyperlinkData> hyperlinks = new List<HyperlinkData>();

        internal Worksheet(Workbook workbook, string name)
        {
            Workbook = workbook;
            Name = name;
            DefaultColumnWidthInCharacters = 8.43;
            Cells = new CellCollection(this);
            Range = new RangeProvider(this);
            Columns = new ColumnCollection(this);
            Hyperlinks = new HyperlinkCollection(this);
            ActiveView = new WorksheetView(workbook);
            PrintOptions = new WorksheetPrintOptions();
        }

        internal Workbook Workbook { get; private set; }

        internal Range PrintRange { get; private set; }

        /// <summary>
        /// Any text is accepted as a name here; the real worksheet rejects invalid sheet names.
        /// </summary>
        public string Name { get; set; }

        public double DefaultColumnWidthInCharacters { get; set; }

        public CellCollection Cells { get; private set; }

        public RangeProvider Range { get; private set; }

        public ColumnCollection Columns { get; private set; }

        public HyperlinkCollection Hyperlinks { get; private set; }

        public WorksheetView ActiveView { get; private set; }

        public WorksheetPrintOptions PrintOptions { get; private set; }

        public void SetPrintRange(Range range)
        {
            PrintRange = range;
        }

        public Range GetDataRange()
        {
            int bottom = 0;
            int right = 0;
            foreach (KeyValuePair<long, CellData> cell in cells)
            {
                if (cell.Value.Value == null)
                    continue;
                bottom = Math.Max(bottom, CellData.RowOf(cell.Key));
                right = Math.Max(right, CellData.ColumnOf(cell.Key));
            }
            return new Range(this, 0, 0, bottom, right);
        }

        internal CellData GetCell(int row, int column)
        {
            CellData cell;
            long key = CellData.Key(row, column);
            if (!cells.TryGetValue(key, out cell))
            {
                cell = new CellData();
                cells[key] = cell;
            }
            return cell;
        }

        internal Range MergedRangeAt(int row, int column)
        {
            return mergedRanges.Find(m => m.Contains(row, column));
        }
    }
}
