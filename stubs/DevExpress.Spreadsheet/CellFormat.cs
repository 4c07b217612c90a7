// Part of the stand-in for DevExpress Spreadsheet (not served by a registry): one cell's font,
// fill, alignment, number format and border sides. Key tells equal formats apart when the
// workbook's style table is written.
using System.Drawing;
using System.Globalization;

namespace DevExpress.Spreadsheet
{
    internal class CellFormat
    {
        internal class Side
        {
            public BorderLineStyle LineStyle;
            public Color Color = Color.Black;

            public string Key
            {
                get { return LineStyle + "/" + Color.ToArgb(); }
            }
        }

        public string FontName = "Calibri";
        public double FontSize = 11;
        public bool Bold;
        public bool Italic;
        public UnderlineType Underline;
        public Color FontColor = Color.Black;
        public Color FillColor = Color.Empty;
        public SpreadsheetHorizontalAlignment Horizontal;
        public SpreadsheetVerticalAlignment Vertical;
        public bool WrapText;
        public bool ShrinkToFit;
        public string NumberFormat = "General";
        public readonly Side Left = new Side();
        public readonly Side Right = new Side();
        public readonly Side Top = new Side();
        public readonly Side Bottom = new Side();

        public string FontKey
        {
            get { return FontName + "/" + FontSize.ToString(CultureInfo.InvariantCulture) + "/" + Bold + "/" + Italic + "/" + Underline + "/" + FontColor.ToArgb(); }
        }

        public string BorderKey
        {
            get { return Left.Key + "|" + Right.Key + "|" + Top.Key + "|" + Bottom.Key; }
        }
    }
}
