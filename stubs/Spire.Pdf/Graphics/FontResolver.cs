// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using PdfSharp.Fonts;

namespace Spire.Pdf.Graphics
{
    /// <summary>
    /// Finds the font bytes that PDFsharp embeds. A family name that is a font file's path (from
    /// PdfTrueTypeFont(path, size)) is that file; any other family is asked of Windows through GDI,
    /// which knows every installed font under its own and localised names ("맑은 고딕"). PDFsharp
    /// reads no font collection (.ttc, such as 굴림), so such a family is drawn in Malgun Gothic.
    /// </summary>
    internal class FontResolver : IFontResolver
    {
        private const uint TtcfTable = 0x66637474;
        private const uint GdiError = 0xFFFFFFFF;
        private static readonly Dictionary<string, byte[]> gdiFonts = new Dictionary<string, byte[]>();

        internal static void Register()
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new FontResolver();
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            if (File.Exists(familyName))
                return new FontResolverInfo(familyName);

            return GdiFace(familyName, isBold, isItalic) ?? GdiFace("Malgun Gothic", isBold, isItalic);
        }

        public byte[] GetFont(string faceName)
        {
            return File.Exists(faceName) ? File.ReadAllBytes(faceName) : GdiFontData(faceName);
        }

        private static FontResolverInfo GdiFace(string familyName, bool isBold, bool isItalic)
        {
            string face = familyName + "|" + (isBold ? "b" : "") + (isItalic ? "i" : "");
            return GdiFontData(face) == null ? null : new FontResolverInfo(face);
        }

        /// <summary>The font file of "family|style" as GDI selects it; null for a collection or off Windows.</summary>
        private static byte[] GdiFontData(string face)
        {
            lock (gdiFonts)
            {
                byte[] data;
                if (gdiFonts.TryGetValue(face, out data))
                    return data;

                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    string[] parts = face.Split('|');
                    System.Drawing.FontStyle style = (parts[1].Contains("b") ? System.Drawing.FontStyle.Bold : 0) | (parts[1].Contains("i") ? System.Drawing.FontStyle.Italic : 0);
                    using (System.Drawing.Font font = new System.Drawing.Font(parts[0], 10f, style))
                    {
                        IntPtr hfont = font.ToHfont();
                        IntPtr hdc = CreateCompatibleDC(IntPtr.Zero);
                        IntPtr old = SelectObject(hdc, hfont);
                        uint size = GetFontData(hdc, 0, 0, null, 0);
                        if (size != GdiError && GetFontData(hdc, TtcfTable, 0, null, 0) == GdiError)
                        {
                            data = new byte[size];
                            GetFontData(hdc, 0, 0, data, size);
                        }
                        SelectObject(hdc, old);
                        DeleteDC(hdc);
                        DeleteObject(hfont);
                    }
                }
                gdiFonts[face] = data;
                return data;
            }
        }

        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        private static extern IntPtr SelectObject(IntPtr hdc, IntPtr obj);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr obj);

        [DllImport("gdi32.dll")]
        private static extern uint GetFontData(IntPtr hdc, uint table, uint offset, byte[] buffer, uint length);
    }
}
