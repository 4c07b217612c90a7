// Stand-in for DevExpress.Spreadsheet.SpreadsheetFont (DevExpress Spreadsheet, not served by a registry).
// The font of a range's cells.
using System.Drawing;

namespace DevExpress.Spreadsheet
{
    /// <summary>
    /// The properties are setters only; the real font's properties can also be read.
    /// </summary>
    public class SpreadsheetFont
    {
        private readonly Range range;

        internal SpreadsheetFont(Range range)
        {
            this.range = range;
        }

        public string Name
        {
            set { range.ForEachCell(c => c.Format.FontName = value); }
        }

        public double Size
        {
            set { range.ForEachCell(c => c.Format.FontSize = value); }
        }

        public bool Bold
        {
            set { range.ForEachCell(c => c.Format.Bold = value); }
        }

        public bool Italic
        {
            set { range.ForEachCell(c => c.Format.Italic = value); }
        }

        public Color Color
        {
            set { range.ForEachCell(c => c.Format.FontColor = value); }
        }

        public UnderlineType UnderlineType
        {
            set { range.ForEachCell(c => c.Format.Underline = value); }
        }
    }
}
