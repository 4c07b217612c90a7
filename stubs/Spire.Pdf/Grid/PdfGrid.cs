// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Spire.Pdf.Graphics;

namespace Spire.Pdf.Grid
{
    /// <summary>A table of rows and columns, drawn onto a page in one go.</summary>
    public class PdfGrid
    {
        /// <summary>
        /// Works out each cell's rectangle from the column widths and row heights, then draws
        /// backgrounds, contents and edges straight onto the one page it is given. Unlike
        /// Spire.Pdf, whose grid Draw returns a layout result and can carry rows over onto new
        /// pages, this stub returns nothing and never breaks to another page, so rows below the
        /// page's bottom edge are placed outside the page.
        /// </summary>
        private static PdfTrueTypeFont defaultFont;

        public PdfGrid()
        {
            Style = new PdfGridStyle();
            Columns = new PdfGridColumnCollection(this);
            Rows = new PdfGridRowCollection(this);
        }

        public PdfGridStyle Style { get; private set; }

        public PdfGridColumnCollection Columns { get; private set; }

        public PdfGridRowCollection Rows { get; private set; }

        /// <summary>
        /// Draws the grid with its top left at location: each cell spread over its column and row
        /// spans, first all backgrounds, then the texts and images inside the cell padding, then
        /// the cell edges, so no background covers an edge.
        /// </summary>
        public void Draw(PdfPageBase page, PointF location)
        {
            PdfCanvas canvas = page.Canvas;
            float[] heights = Enumerable.Range(0, Rows.Count).Select(r => RowHeight(Rows[r])).ToArray();
            bool[,] covered = new bool[Rows.Count, Columns.Count];
            List<Tuple<PdfGridRow, PdfGridCell, RectangleF>> cells = new List<Tuple<PdfGridRow, PdfGridCell, RectangleF>>();

            float y = location.Y;
            for (int r = 0; r < Rows.Count; r++)
            {
                float x = location.X;
                for (int c = 0; c < Columns.Count; c++)
                {
                    PdfGridCell cell = Rows[r].Cells[c];
                    if (!covered[r, c])
                    {
                        int columnSpan = Math.Max(1, Math.Min(cell.ColumnSpan, Columns.Count - c));
                        int rowSpan = Math.Max(1, Math.Min(cell.RowSpan, Rows.Count - r));
                        for (int i = r; i < r + rowSpan; i++)
                            for (int j = c; j < c + columnSpan; j++)
                                covered[i, j] = true;
                        float width = Enumerable.Range(c, columnSpan).Sum(j => Columns[j].Width);
                        float height = heights.Skip(r).Take(rowSpan).Sum();
                        cells.Add(Tuple.Create(Rows[r], cell, new RectangleF(x, y, width, height)));
                    }
                    x += Columns[c].Width;
                }
                y += heights[r];
            }

            foreach (Tuple<PdfGridRow, PdfGridCell, RectangleF> t in cells)
            {
                PdfBrush background = t.Item2.Style.BackgroundBrush ?? t.Item1.Style.BackgroundBrush;
                if (background != null)
                    canvas.DrawRectangle(background, t.Item3);
            }
            foreach (Tuple<PdfGridRow, PdfGridCell, RectangleF> t in cells)
                DrawContent(canvas, t.Item2, t.Item3);
            foreach (Tuple<PdfGridRow, PdfGridCell, RectangleF> t in cells)
            {
                PdfBorders borders = t.Item2.Style.Borders;
                RectangleF rc = t.Item3;
                if (borders == null)
                    continue;
                canvas.DrawLine(borders.Top, rc.Left, rc.Top, rc.Right, rc.Top);
                canvas.DrawLine(borders.Bottom, rc.Left, rc.Bottom, rc.Right, rc.Bottom);
                canvas.DrawLine(borders.Left, rc.Left, rc.Top, rc.Left, rc.Bottom);
                canvas.DrawLine(borders.Right, rc.Right, rc.Top, rc.Right, rc.Bottom);
            }
        }

        /// <summary>The set height, or one line of the cells' fonts (the images' height) plus padding.</summary>
        private float RowHeight(PdfGridRow row)
        {
            if (row.Height > 0)
                return row.Height;
            float content = 0;
            foreach (PdfGridCell cell in row.Cells)
            {
                PdfGridCellContentList list = cell.Value as PdfGridCellContentList;
                if (list != null)
                    content = Math.Max(content, list.List.Select(i => i.ImageSize.Height).DefaultIfEmpty(0).Max());
                else if (cell.Value != null)
                    content = Math.Max(content, Font(cell).LineHeight);
            }
            return content + Style.CellPadding.Top + Style.CellPadding.Bottom;
        }

        private void DrawContent(PdfCanvas canvas, PdfGridCell cell, RectangleF rect)
        {
            PdfPaddings padding = Style.CellPadding;
            RectangleF inner = new RectangleF(rect.X + padding.Left, rect.Y + padding.Top, rect.Width - padding.Left - padding.Right, rect.Height - padding.Top - padding.Bottom);
            PdfStringFormat format = cell.StringFormat ?? new PdfStringFormat();
            PdfGridCellContentList list = cell.Value as PdfGridCellContentList;
            if (list == null)
            {
                if (cell.Value != null)
                    canvas.DrawString(cell.Value.ToString(), Font(cell), cell.Style.TextBrush ?? new PdfSolidBrush(new PdfRGBColor(0, 0, 0)), inner, format);
                return;
            }

            float x = inner.X;
            float width = list.List.Sum(i => i.ImageSize.Width);
            if (format.Alignment == PdfTextAlignment.Center)
                x += (inner.Width - width) / 2;
            else if (format.Alignment == PdfTextAlignment.Right)
                x += inner.Width - width;
            foreach (PdfGridCellContent content in list.List)
            {
                float y = inner.Y;
                if (format.LineAlignment == PdfVerticalAlignment.Middle)
                    y += (inner.Height - content.ImageSize.Height) / 2;
                else if (format.LineAlignment == PdfVerticalAlignment.Bottom)
                    y += inner.Height - content.ImageSize.Height;
                canvas.DrawImage(content.Image, new RectangleF(new PointF(x, y), content.ImageSize));
                x += content.ImageSize.Width;
            }
        }

        /// <summary>The cell's font, or the system's default font for a cell without one.</summary>
        private static PdfTrueTypeFont Font(PdfGridCell cell)
        {
            if (cell.Style.Font != null)
                return cell.Style.Font;
            return defaultFont ?? (defaultFont = new PdfTrueTypeFont(SystemFonts.DefaultFont, true));
        }
    }
}
