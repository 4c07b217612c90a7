// Part of the stand-in for DevExpress Spreadsheet (not served by a registry): conversions between
// the workbook's units, points, and the .xlsx column width (characters of the default 11 pt font,
// whose digits are 7 pixels wide at 96 dpi, plus 5 pixels of padding), and the text size estimate
// that fitting columns and rows uses.
using System;
using DevExpress.Office;

namespace DevExpress.Spreadsheet
{
    internal static class Units
    {
        private const double DigitWidthPixels = 7;
        private const double PaddingPixels = 5;

        public static double ToPoints(double value, DocumentUnit unit)
        {
            switch (unit)
            {
                case DocumentUnit.Point:
                    return value;
                case DocumentUnit.Millimeter:
                    return value * 72 / 25.4;
                case DocumentUnit.Centimeter:
                    return value * 72 / 2.54;
                default:
                    return value * 72 / 300;
            }
        }

        public static double CharactersToColumnWidth(double characters)
        {
            return Math.Truncate((characters * DigitWidthPixels + PaddingPixels) / DigitWidthPixels * 256) / 256;
        }

        public static double PointsToColumnWidth(double points)
        {
            return Math.Truncate(points * 96 / 72 / DigitWidthPixels * 256) / 256;
        }

        // Hangul, CJK and other full-width characters take two digit widths; the width grows
        // with the font size against the default 11 pt.
        public static double TextWidthInCharacters(string text, double fontSize)
        {
            double widest = 0;
            foreach (string line in text.Split('\n'))
            {
                double width = 0;
                foreach (char c in line)
                    width += c >= 0x1100 ? 2 : 1;
                widest = Math.Max(widest, width);
            }
            return widest * fontSize / 11;
        }

        public static double LineHeightInPoints(double fontSize)
        {
            return Math.Round(fontSize * 15 / 11 * 4) / 4;
        }
    }
}
