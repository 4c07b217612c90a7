// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using System;
using System.Collections.Generic;
using System.Drawing;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace Spire.Pdf.Graphics
{
    /// <summary>
    /// The graphics of a page or a template. Drawing is recorded with the transparency in force,
    /// and played onto PDFsharp's XGraphics: for a page when it is flushed or saved, for a
    /// template each time the drawing it is in is played. Coordinates are points from the top
    /// left, as in PDFsharp.
    /// </summary>
    public class PdfCanvas
    {
        private readonly List<Action<XGraphics>> drawing = new List<Action<XGraphics>>();
        private readonly PdfPage page;
        private float alpha = 1f;

        /// <summary>A page's graphics when page is given, else a template's.</summary>
        internal PdfCanvas(PdfPage page, SizeF size)
        {
            this.page = page;
            Size = size;
        }

        public SizeF Size { get; private set; }

        public void DrawString(string s, PdfTrueTypeFont font, PdfBrush brush, RectangleF layoutRectangle)
        {
            DrawString(s, font, brush, layoutRectangle, new PdfStringFormat());
        }

        /// <summary>
        /// Lays the text out in the rectangle as the format says: wrapped to its width, aligned
        /// within it, and with LineLimit only the lines that fit its height. A rectangle without
        /// width or height sets no limit in that direction.
        /// </summary>
        public void DrawString(string s, PdfTrueTypeFont font, PdfBrush brush, RectangleF layoutRectangle, PdfStringFormat format)
        {
            XBrush xbrush = brush.ToXBrush(alpha);
            if (xbrush == null)
                return;

            RectangleF r = layoutRectangle;
            float lineHeight = font.LineHeight;
            List<string> lines = font.Lines(s, r.Width, format.WordWrap);
            int fit = Math.Max(1, (int)(r.Height / lineHeight));
            if (format.LineLimit && r.Height > 0 && lines.Count > fit)
                lines.RemoveRange(fit, lines.Count - fit);

            float y = r.Y;
            if (r.Height > 0 && format.LineAlignment == PdfVerticalAlignment.Middle)
                y += (r.Height - lines.Count * lineHeight) / 2;
            else if (r.Height > 0 && format.LineAlignment == PdfVerticalAlignment.Bottom)
                y += r.Height - lines.Count * lineHeight;

            foreach (string line in lines)
            {
                float x = r.X;
                if (r.Width > 0 && format.Alignment == PdfTextAlignment.Center)
                    x += (r.Width - font.Width(line)) / 2;
                else if (r.Width > 0 && format.Alignment == PdfTextAlignment.Right)
                    x += r.Width - font.Width(line);
                XRect lineRect = new XRect(x, y, Math.Max(font.Width(line), 1), lineHeight);
                if (line.Length > 0)
                    drawing.Add(g => g.DrawString(line, font.XFont, xbrush, lineRect, XStringFormats.TopLeft));
                y += lineHeight;
            }
        }

        public void DrawImage(PdfImage image, RectangleF rectangle)
        {
            if (image == null)
                return;
            XRect r = ToXRect(rectangle);
            drawing.Add(g => g.DrawImage(image.XImage, r));
        }

        public void DrawRectangle(PdfBrush brush, RectangleF rectangle)
        {
            DrawRectangle(null, brush, rectangle);
        }

        public void DrawRectangle(PdfPen pen, RectangleF rectangle)
        {
            DrawRectangle(pen, null, rectangle);
        }

        /// <summary>Fills the rectangle with the brush and outlines it with the pen; either may be null.</summary>
        public void DrawRectangle(PdfPen pen, PdfBrush brush, RectangleF rectangle)
        {
            XPen xpen = pen == null ? null : pen.ToXPen(alpha);
            XBrush xbrush = brush == null ? null : brush.ToXBrush(alpha);
            XRect r = ToXRect(rectangle);
            if (xpen != null || xbrush != null)
                drawing.Add(g => g.DrawRectangle(xpen, xbrush, r));
        }

        internal void DrawLine(PdfPen pen, float x1, float y1, float x2, float y2)
        {
            XPen xpen = pen == null ? null : pen.ToXPen(alpha);
            if (xpen != null)
                drawing.Add(g => g.DrawLine(xpen, x1, y1, x2, y2));
        }

        /// <summary>Draws the template with its top left at location, clipped to its size.</summary>
        public void DrawTemplate(PdfTemplate template, PointF location)
        {
            drawing.Add(g =>
            {
                XGraphicsState state = g.Save();
                g.TranslateTransform(location.X, location.Y);
                g.IntersectClip(new XRect(0, 0, template.Width, template.Height));
                template.Graphics.Play(g);
                g.Restore(state);
            });
        }

        public PdfGraphicsState Save()
        {
            PdfGraphicsState state = new PdfGraphicsState(alpha);
            drawing.Add(g => state.Saved = g.Save());
            return state;
        }

        public void Restore(PdfGraphicsState state)
        {
            alpha = state.Alpha;
            drawing.Add(g => g.Restore(state.Saved));
        }

        /// <summary>Turns the coordinates clockwise by angle degrees.</summary>
        public void RotateTransform(float angle)
        {
            drawing.Add(g => g.RotateTransform(angle));
        }

        public void TranslateTransform(float offsetX, float offsetY)
        {
            drawing.Add(g => g.TranslateTransform(offsetX, offsetY));
        }

        /// <summary>Sets the opacity (0 to 1) of what is drawn from here on.</summary>
        public void SetTransparency(float alpha)
        {
            this.alpha = alpha;
        }

        /// <summary>Writes what a page's graphics recorded into the page; a template has no page of its own.</summary>
        public void Flush()
        {
            if (page == null || drawing.Count == 0)
                return;
            using (XGraphics g = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append))
                Play(g);
            drawing.Clear();
        }

        internal void Play(XGraphics g)
        {
            foreach (Action<XGraphics> draw in drawing)
                draw(g);
        }

        private static XRect ToXRect(RectangleF r)
        {
            return new XRect(new XPoint(r.Left, r.Top), new XPoint(r.Right, r.Bottom));
        }
    }
}
