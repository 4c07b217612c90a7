// Stand-in for DevExpress.Spreadsheet.RangeExtensions (DevExpress Spreadsheet, not served by a registry).
// Merging a range, and fitting column widths and row heights to the
// text of a range's cells. A merged cell is left out where it spans more than the one column
// or row being fitted.
using System;

namespace DevExpress.Spreadsheet
{
    public static class RangeExtensions
    {
        public static void Merge(Range range)
        {
            Merge(range, MergeCellsMode.Default);
        }

        public static void Merge(Range range, MergeCellsMode mode)
        {
            if (range.TopRowIndex == range.BottomRowIndex && range.LeftColumnIndex == range.RightColumnIndex)
                return;
            Worksheet sheet = range.Worksheet;
            sheet.mergedRanges.RemoveAll(m => Overlaps(m, range));
            for (int row = range.TopRowIndex; row <= range.BottomRowIndex; row++)
                for (int column = range.LeftColumnIndex; column <= range.RightColumnIndex; column++)
                    if (row != range.TopRowIndex || column != range.LeftColumnIndex)
                        sheet.GetCell(row, column).Value = null;
            sheet.mergedRanges.Add(range);
        }

        public static void AutoFitColumns(Range range)
        {
            Worksheet sheet = range.Worksheet;
            for (int column = range.LeftColumnIndex; column <= range.RightColumnIndex; column++)
            {
                double widest = 0;
                for (int row = range.TopRowIndex; row <= range.BottomRowIndex; row++)
                {
                    CellData cell;
                    if (!sheet.cells.TryGetValue(CellData.Key(row, column), out cell) || cell.Value == null || SpansOver(sheet, row, column, false))
                        continue;
                    // Width is estimated from character counts scaled by font size, not measured
                    // from the font as the real autofit does.
                    widest = Math.Max(widest, Units.TextWidthInCharacters(cell.Text, cell.Format.FontSize));
                }
                if (widest > 0)
                    sheet.columnWidths[column] = Units.CharactersToColumnWidth(widest + 1);
            }
        }

        public static void AutoFitRows(Range range)
        {
            Worksheet sheet = range.Worksheet;
            for (int row = range.TopRowIndex; row <= range.BottomRowIndex; row++)
            {
                double tallest = 0;
                for (int column = range.LeftColumnIndex; column <= range.RightColumnIndex; column++)
                {
                    CellData cell;
                    if (!sheet.cells.TryGetValue(CellData.Key(row, column), out cell) || cell.Value == null || SpansOver(sheet, row, column, true))
                        continue;
                    // Only explicit line breaks add lines here, with no measuring of the font.
                    int lines = cell.Text.Split('\n').Length;
                    tallest = Math.Max(tallest, lines * Units.LineHeightInPoints(cell.Format.FontSize));
                }
                if (tallest > 0)
                    sheet.rowHeights[row] = tallest;
            }
        }

        private static bool SpansOver(Worksheet sheet, int row, int column, bool rows)
        {
            Range merged = sheet.MergedRangeAt(row, column);
            if (merged == null)
                return false;
            return rows ? merged.BottomRowIndex > merged.TopRowIndex : merged.RightColumnIndex > merged.LeftColumnIndex;
        }

        private static bool Overlaps(Range a, Range b)
        {
            return a.LeftColumnIndex <= b.RightColumnIndex && b.LeftColumnIndex <= a.RightColumnIndex
                && a.TopRowIndex <= b.BottomRowIndex && b.TopRowIndex <= a.BottomRowIndex;
        }
    }
}
