// Part of the stand-in for DevExpress Spreadsheet (not served by a registry): one cell's value
// (text, number or true/false) and format, and the cell keys and A1 names the worksheet uses.
using System;
using System.Globalization;

namespace DevExpress.Spreadsheet
{
    internal class CellData
    {
        public object Value;
        public readonly CellFormat Format = new CellFormat();

        public string Text
        {
            get { return Value is double ? ((double)Value).ToString(CultureInfo.CurrentCulture) : Convert.ToString(Value, CultureInfo.CurrentCulture); }
        }

        public static long Key(int row, int column)
        {
            return (long)row * 16384 + column;
        }

        public static int RowOf(long key)
        {
            return (int)(key / 16384);
        }

        public static int ColumnOf(long key)
        {
            return (int)(key % 16384);
        }

        public static string Reference(int row, int column)
        {
            string letters = "";
            for (int n = column + 1; n > 0; n = (n - 1) / 26)
                letters = (char)('A' + (n - 1) % 26) + letters;
            return letters + (row + 1).ToString(CultureInfo.InvariantCulture);
        }

        // Numbers are kept as double, true/false as bool and everything else as its text.
        public static object FromValue(object value)
        {
            if (value == null || value is string || value is bool)
                return value;
            if (value is int || value is long || value is short || value is float || value is double || value is decimal)
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        // Text as typed into a cell: a number becomes a number, anything else stays text.
        public static object FromText(string text)
        {
            double number;
            if (!string.IsNullOrWhiteSpace(text) && double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
                return number;
            return text;
        }
    }
}
