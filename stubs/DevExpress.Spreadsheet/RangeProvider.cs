// Stand-in for DevExpress.Spreadsheet.RangeProvider (DevExpress Spreadsheet, not served by a registry).
// Makes ranges of a worksheet from indexes or from A1 references.
using System;
using System.Globalization;

namespace DevExpress.Spreadsheet
{
    public class RangeProvider
    {
        private readonly Worksheet sheet;

        internal RangeProvider(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public Range FromLTRB(int leftColumnIndex, int topRowIndex, int rightColumnIndex, int bottomRowIndex)
        {
            return new Range(sheet, topRowIndex, leftColumnIndex, bottomRowIndex, rightColumnIndex);
        }

        public Range Parse(string reference)
        {
            return Parse(reference, ReferenceStyle.A1);
        }

        /// <summary>
        /// The style argument is ignored and only A1 cell references are read here; whole-column or
        /// whole-row references such as "A:A" throw, though the real parser accepts them.
        /// </summary>
        public Range Parse(string reference, ReferenceStyle style)
        {
            string text = reference.Trim();
            int sheetEnd = text.LastIndexOf('!');
            if (sheetEnd >= 0)
                text = text.Substring(sheetEnd + 1);
            string[] parts = text.Replace("$", "").Split(':');
            if (parts.Length > 2)
                throw new ArgumentException("Invalid range reference: " + reference);
            int top, left, bottom, right;
            ParseCell(parts[0], reference, out top, out left);
            if (parts.Length == 2)
                ParseCell(parts[1], reference, out bottom, out right);
            else
            {
                bottom = top;
                right = left;
            }
            return new Range(sheet, Math.Min(top, bottom), Math.Min(left, right), Math.Max(top, bottom), Math.Max(left, right));
        }

        private static void ParseCell(string cell, string reference, out int row, out int column)
        {
            int i = 0;
            column = 0;
            while (i < cell.Length && char.IsLetter(cell[i]))
            {
                column = column * 26 + (char.ToUpperInvariant(cell[i]) - 'A' + 1);
                i++;
            }
            if (i == 0 || i == cell.Length || !int.TryParse(cell.Substring(i), NumberStyles.None, CultureInfo.InvariantCulture, out row) || row < 1)
                throw new ArgumentException("Invalid range reference: " + reference);
            row--;
            column--;
        }
    }
}
