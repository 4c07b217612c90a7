// Stand-in for DevExpress.Spreadsheet.Range (DevExpress Spreadsheet, not served by a registry).
// A rectangle of cells. Setting a value or a format on it sets it on each of its
// cells; heights and widths are taken in the workbook's current unit.
using System;
using System.Drawing;

namespace DevExpress.Spreadsheet
{
    public class Range
    {
        internal Range(Worksheet sheet, int top, int left, int bottom, int right)
        {
            Worksheet = sheet;
            TopRowIndex = top;
            LeftColumnIndex = left;
            BottomRowIndex = bottom;
            RightColumnIndex = right;
        }

        internal Worksheet Worksheet { get; private set; }

        public int TopRowIndex { get; private set; }

        public int LeftColumnIndex { get; private set; }

        /// <summary>
        /// BottomRowIndex is internal here, and so is RightColumnIndex, though the real range
        /// exposes both publicly.
        /// </summary>
        internal int BottomRowIndex { get; private set; }

        internal int RightColumnIndex { get; private set; }

        public SpreadsheetFont Font
        {
            get { return new SpreadsheetFont(this); }
        }

        public Alignment Alignment
        {
            get { return new Alignment(this); }
        }

        public Borders Borders
        {
            get { return new Borders(this); }
        }

        /// <summary>
        /// Value can only be set here; the real range's Value can also be read.
        /// </summary>
        public object Value
        {
            set
            {
                object stored = CellData.FromValue(value);
                ForEachCell(c => c.Value = stored);
            }
        }

        public Color FillColor
        {
            set { ForEachCell(c => c.Format.FillColor = value); }
        }

        public string NumberFormat
        {
            set { ForEachCell(c => c.Format.NumberFormat = value); }
        }

        public double RowHeight
        {
            set
            {
                double points = Units.ToPoints(value, Worksheet.Workbook.Unit);
                for (int row = TopRowIndex; row <= BottomRowIndex; row++)
                    Worksheet.rowHeights[row] = points;
            }
        }

        public double ColumnWidthInCharacters
        {
            set
            {
                for (int column = LeftColumnIndex; column <= RightColumnIndex; column++)
                    Worksheet.columnWidths[column] = Units.CharactersToColumnWidth(value);
            }
        }

        /// <summary>
        /// Here only a number is parsed from the text, and nothing is parsed under the "@" text
        /// format; the real method also recognizes values such as dates and booleans.
        /// </summary>
        public void SetValueFromText(string text)
        {
            ForEachCell(c => c.Value = c.Format.NumberFormat == "@" ? text : CellData.FromText(text));
        }

        internal bool Contains(int row, int column)
        {
            return row >= TopRowIndex && row <= BottomRowIndex && column >= LeftColumnIndex && column <= RightColumnIndex;
        }

        internal void ForEachCell(Action<CellData> action)
        {
            for (int row = TopRowIndex; row <= BottomRowIndex; row++)
                for (int column = LeftColumnIndex; column <= RightColumnIndex; column++)
                    action(Worksheet.GetCell(row, column));
        }

        internal string Reference
        {
            get
            {
                string first = CellData.Reference(TopRowIndex, LeftColumnIndex);
                if (TopRowIndex == BottomRowIndex && LeftColumnIndex == RightColumnIndex)
                    return first;
                return first + ":" + CellData.Reference(BottomRowIndex, RightColumnIndex);
            }
        }
    }
}
