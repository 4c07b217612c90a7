// Part of the stand-in for DevExpress Spreadsheet (not served by a registry): writes a workbook
// as an .xlsx file through DocumentFormat.OpenXml: each worksheet's values, cell formats (fonts,
// fills, borders, alignment, number formats), row heights, column widths, merged ranges,
// hyperlinks, page view and print settings, and the print areas.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Color = System.Drawing.Color;
using X = DocumentFormat.OpenXml.Spreadsheet;

namespace DevExpress.Spreadsheet
{
    internal static class XlsxWriter
    {
        public static void Write(Workbook workbook, string fileName)
        {
            // The file is always written as .xlsx, whatever its extension, whereas the real
            // SaveDocument picks the format from the extension.
            using (SpreadsheetDocument document = SpreadsheetDocument.Create(fileName, SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart workbookPart = document.AddWorkbookPart();
                StyleTable styles = new StyleTable();
                Sheets sheets = new Sheets();
                DefinedNames definedNames = new DefinedNames();
                List<Worksheet> items = workbook.Worksheets.Items;
                int activeTab = Math.Max(0, items.IndexOf(workbook.Worksheets.ActiveWorksheet));

                for (int i = 0; i < items.Count; i++)
                {
                    WorksheetPart sheetPart = workbookPart.AddNewPart<WorksheetPart>();
                    sheetPart.Worksheet = BuildSheet(items[i], sheetPart, styles, i == activeTab);
                    sheets.Append(new Sheet { Id = workbookPart.GetIdOfPart(sheetPart), SheetId = (uint)(i + 1), Name = items[i].Name });
                    if (items[i].PrintRange != null)
                        definedNames.Append(new DefinedName(PrintArea(items[i])) { Name = "_xlnm.Print_Area", LocalSheetId = (uint)i });
                }

                WorkbookStylesPart stylesPart = workbookPart.AddNewPart<WorkbookStylesPart>();
                stylesPart.Stylesheet = styles.ToStylesheet();

                X.Workbook root = new X.Workbook();
                root.Append(new BookViews(new WorkbookView { ActiveTab = (uint)activeTab }));
                root.Append(sheets);
                if (definedNames.HasChildren)
                    root.Append(definedNames);
                workbookPart.Workbook = root;
            }
        }

        private static X.Worksheet BuildSheet(Worksheet sheet, WorksheetPart sheetPart, StyleTable styles, bool active)
        {
            X.Worksheet root = new X.Worksheet();
            if (sheet.PrintOptions.FitToPage)
                root.Append(new SheetProperties(new PageSetupProperties { FitToPage = true }));

            SheetView view = new SheetView { WorkbookViewId = 0U, TabSelected = active };
            if (sheet.ActiveView.Zoom != 100)
                view.ZoomScale = (uint)sheet.ActiveView.Zoom;
            root.Append(new SheetViews(view));
            root.Append(new SheetFormatProperties
            {
                BaseColumnWidth = (uint)Math.Round(sheet.DefaultColumnWidthInCharacters),
                DefaultColumnWidth = Units.CharactersToColumnWidth(sheet.DefaultColumnWidthInCharacters),
                DefaultRowHeight = 15
            });

            if (sheet.columnWidths.Count > 0)
            {
                Columns columns = new Columns();
                foreach (KeyValuePair<int, double> width in sheet.columnWidths.OrderBy(w => w.Key))
                    columns.Append(new X.Column { Min = (uint)(width.Key + 1), Max = (uint)(width.Key + 1), Width = width.Value, CustomWidth = true });
                root.Append(columns);
            }

            root.Append(BuildSheetData(sheet, styles));

            if (sheet.mergedRanges.Count > 0)
            {
                MergeCells merged = new MergeCells();
                foreach (Range range in sheet.mergedRanges)
                    merged.Append(new MergeCell { Reference = range.Reference });
                root.Append(merged);
            }

            if (sheet.hyperlinks.Count > 0)
            {
                Hyperlinks links = new Hyperlinks();
                foreach (HyperlinkData link in sheet.hyperlinks)
                {
                    X.Hyperlink element = new X.Hyperlink { Reference = link.Range.Reference };
                    if (link.IsExternal)
                        element.Id = sheetPart.AddHyperlinkRelationship(new Uri(link.Uri, UriKind.RelativeOrAbsolute), true).Id;
                    else
                        element.Location = link.Uri;
                    links.Append(element);
                }
                root.Append(links);
            }

            Margins margins = sheet.ActiveView.Margins;
            root.Append(new PageMargins
            {
                Left = margins.LeftPoints / 72,
                Right = margins.RightPoints / 72,
                Top = margins.TopPoints / 72,
                Bottom = margins.BottomPoints / 72,
                Header = margins.HeaderPoints / 72,
                Footer = margins.FooterPoints / 72
            });

            PageSetup setup = new PageSetup
            {
                Orientation = sheet.ActiveView.Orientation == PageOrientation.Landscape ? OrientationValues.Landscape : OrientationValues.Portrait,
                Scale = (uint)sheet.PrintOptions.Scale,
                FitToWidth = (uint)sheet.PrintOptions.FitToWidth,
                FitToHeight = (uint)sheet.PrintOptions.FitToHeight
            };
            if (sheet.ActiveView.PaperKind != System.Drawing.Printing.PaperKind.Custom)
                setup.PaperSize = (uint)sheet.ActiveView.PaperKind;
            root.Append(setup);
            return root;
        }

        private static SheetData BuildSheetData(Worksheet sheet, StyleTable styles)
        {
            SheetData data = new SheetData();
            SortedDictionary<int, SortedDictionary<int, CellData>> rows = new SortedDictionary<int, SortedDictionary<int, CellData>>();
            foreach (KeyValuePair<long, CellData> cell in sheet.cells)
                RowOf(rows, CellData.RowOf(cell.Key))[CellData.ColumnOf(cell.Key)] = cell.Value;
            foreach (int row in sheet.rowHeights.Keys)
                RowOf(rows, row);

            foreach (KeyValuePair<int, SortedDictionary<int, CellData>> row in rows)
            {
                Row element = new Row { RowIndex = (uint)(row.Key + 1) };
                double height;
                if (sheet.rowHeights.TryGetValue(row.Key, out height))
                {
                    element.Height = height;
                    element.CustomHeight = true;
                }
                foreach (KeyValuePair<int, CellData> cell in row.Value)
                    element.Append(BuildCell(CellData.Reference(row.Key, cell.Key), cell.Value, styles));
                data.Append(element);
            }
            return data;
        }

        private static SortedDictionary<int, CellData> RowOf(SortedDictionary<int, SortedDictionary<int, CellData>> rows, int row)
        {
            SortedDictionary<int, CellData> cells;
            if (!rows.TryGetValue(row, out cells))
            {
                cells = new SortedDictionary<int, CellData>();
                rows[row] = cells;
            }
            return cells;
        }

        private static X.Cell BuildCell(string reference, CellData cell, StyleTable styles)
        {
            X.Cell element = new X.Cell { CellReference = reference, StyleIndex = styles.IndexOf(cell.Format) };
            if (cell.Value is double)
            {
                element.CellValue = new CellValue(((double)cell.Value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (cell.Value is bool)
            {
                element.DataType = CellValues.Boolean;
                element.CellValue = new CellValue((bool)cell.Value ? "1" : "0");
            }
            else if (cell.Value != null)
            {
                element.DataType = CellValues.InlineString;
                element.InlineString = new InlineString(new Text(Escape((string)cell.Value)) { Space = SpaceProcessingModeValues.Preserve });
            }
            return element;
        }

        // Characters that XML cannot hold are written as _xHHHH_, the .xlsx escape, and a literal
        // "_x" that would read as one is escaped itself.
        private static string Escape(string text)
        {
            StringBuilder escaped = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                bool pair = char.IsHighSurrogate(c) && i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]);
                if (pair)
                {
                    escaped.Append(c).Append(text[++i]);
                }
                else if ((c < 0x20 && c != '\t' && c != '\n' && c != '\r') || char.IsSurrogate(c) || c == '\uFFFE' || c == '\uFFFF')
                {
                    escaped.Append("_x").Append(((int)c).ToString("X4")).Append('_');
                }
                else if (c == '_' && i + 6 < text.Length && text[i + 1] == 'x' && text[i + 6] == '_')
                {
                    escaped.Append("_x005F_");
                }
                else
                {
                    escaped.Append(c);
                }
            }
            return escaped.ToString();
        }

        private static string PrintArea(Worksheet sheet)
        {
            Range range = sheet.PrintRange;
            return "'" + sheet.Name.Replace("'", "''") + "'!" + Absolute(range.TopRowIndex, range.LeftColumnIndex) + ":" + Absolute(range.BottomRowIndex, range.RightColumnIndex);
        }

        private static string Absolute(int row, int column)
        {
            string reference = CellData.Reference(row, column);
            int digits = reference.IndexOfAny("0123456789".ToCharArray());
            return "$" + reference.Substring(0, digits) + "$" + reference.Substring(digits);
        }

        // The style table of the workbook: each distinct font, fill, border and number format
        // once, and each distinct combination of them as one cell format.
        private class StyleTable
        {
            private readonly List<CellFormat> fonts = new List<CellFormat>();
            private readonly List<Color> fills = new List<Color>();
            private readonly List<CellFormat> borders = new List<CellFormat>();
            private readonly List<string> numberFormats = new List<string>();
            private readonly List<CellFormat> formats = new List<CellFormat>();
            private readonly Dictionary<string, uint> formatIndexes = new Dictionary<string, uint>();

            public StyleTable()
            {
                IndexOf(new CellFormat());
            }

            public uint IndexOf(CellFormat format)
            {
                string key = format.FontKey + "#" + format.FillColor.ToArgb() + format.FillColor.IsEmpty + "#" + format.BorderKey + "#" + format.NumberFormat
                    + "#" + format.Horizontal + "/" + format.Vertical + "/" + format.WrapText + "/" + format.ShrinkToFit;
                uint index;
                if (!formatIndexes.TryGetValue(key, out index))
                {
                    index = (uint)formats.Count;
                    formats.Add(format);
                    formatIndexes[key] = index;
                    if (!fonts.Exists(f => f.FontKey == format.FontKey))
                        fonts.Add(format);
                    if (!format.FillColor.IsEmpty && !fills.Exists(f => f.ToArgb() == format.FillColor.ToArgb()))
                        fills.Add(format.FillColor);
                    if (!borders.Exists(b => b.BorderKey == format.BorderKey))
                        borders.Add(format);
                    if (NumberFormatId(format.NumberFormat) < 0 && !numberFormats.Contains(format.NumberFormat))
                        numberFormats.Add(format.NumberFormat);
                }
                return index;
            }

            public Stylesheet ToStylesheet()
            {
                Stylesheet sheet = new Stylesheet();
                if (numberFormats.Count > 0)
                {
                    NumberingFormats numbering = new NumberingFormats();
                    for (int i = 0; i < numberFormats.Count; i++)
                        numbering.Append(new NumberingFormat { NumberFormatId = (uint)(164 + i), FormatCode = numberFormats[i] });
                    numbering.Count = (uint)numberFormats.Count;
                    sheet.Append(numbering);
                }

                Fonts fontList = new Fonts();
                foreach (CellFormat font in fonts)
                    fontList.Append(BuildFont(font));
                fontList.Count = (uint)fonts.Count;
                sheet.Append(fontList);

                Fills fillList = new Fills(
                    new Fill(new PatternFill { PatternType = PatternValues.None }),
                    new Fill(new PatternFill { PatternType = PatternValues.Gray125 }));
                foreach (Color fill in fills)
                    fillList.Append(new Fill(new PatternFill(new ForegroundColor { Rgb = Hex(fill) }, new BackgroundColor { Indexed = 64U }) { PatternType = PatternValues.Solid }));
                fillList.Count = (uint)(fills.Count + 2);
                sheet.Append(fillList);

                X.Borders borderList = new X.Borders();
                foreach (CellFormat border in borders)
                    borderList.Append(new X.Border(
                        Side<LeftBorder>(border.Left), Side<RightBorder>(border.Right),
                        Side<TopBorder>(border.Top), Side<BottomBorder>(border.Bottom), new DiagonalBorder()));
                borderList.Count = (uint)borders.Count;
                sheet.Append(borderList);

                sheet.Append(new CellStyleFormats(new X.CellFormat { NumberFormatId = 0U, FontId = 0U, FillId = 0U, BorderId = 0U }) { Count = 1U });

                CellFormats formatList = new CellFormats();
                foreach (CellFormat format in formats)
                    formatList.Append(BuildFormat(format));
                formatList.Count = (uint)formats.Count;
                sheet.Append(formatList);

                sheet.Append(new CellStyles(new CellStyle { Name = "Normal", FormatId = 0U, BuiltinId = 0U }) { Count = 1U });
                return sheet;
            }

            private X.CellFormat BuildFormat(CellFormat format)
            {
                int builtIn = NumberFormatId(format.NumberFormat);
                X.CellFormat element = new X.CellFormat
                {
                    NumberFormatId = (uint)(builtIn >= 0 ? builtIn : 164 + numberFormats.IndexOf(format.NumberFormat)),
                    FontId = (uint)fonts.FindIndex(f => f.FontKey == format.FontKey),
                    FillId = format.FillColor.IsEmpty ? 0U : (uint)(2 + fills.FindIndex(f => f.ToArgb() == format.FillColor.ToArgb())),
                    BorderId = (uint)borders.FindIndex(b => b.BorderKey == format.BorderKey),
                    FormatId = 0U,
                    ApplyNumberFormat = builtIn != 0,
                    ApplyFont = true,
                    ApplyFill = !format.FillColor.IsEmpty,
                    ApplyBorder = true
                };
                X.Alignment alignment = new X.Alignment();
                if (format.Horizontal != SpreadsheetHorizontalAlignment.General)
                    alignment.Horizontal = format.Horizontal == SpreadsheetHorizontalAlignment.Left ? HorizontalAlignmentValues.Left
                        : format.Horizontal == SpreadsheetHorizontalAlignment.Center ? HorizontalAlignmentValues.Center : HorizontalAlignmentValues.Right;
                if (format.Vertical != SpreadsheetVerticalAlignment.Bottom)
                    alignment.Vertical = format.Vertical == SpreadsheetVerticalAlignment.Top ? VerticalAlignmentValues.Top : VerticalAlignmentValues.Center;
                if (format.WrapText)
                    alignment.WrapText = true;
                if (format.ShrinkToFit)
                    alignment.ShrinkToFit = true;
                if (alignment.HasAttributes)
                {
                    element.Append(alignment);
                    element.ApplyAlignment = true;
                }
                return element;
            }

            private static X.Font BuildFont(CellFormat format)
            {
                X.Font font = new X.Font();
                if (format.Bold)
                    font.Append(new Bold());
                if (format.Italic)
                    font.Append(new Italic());
                if (format.Underline == UnderlineType.Single)
                    font.Append(new Underline());
                font.Append(new FontSize { Val = format.FontSize });
                font.Append(new X.Color { Rgb = Hex(format.FontColor) });
                font.Append(new FontName { Val = format.FontName });
                return font;
            }

            private static T Side<T>(CellFormat.Side side) where T : BorderPropertiesType, new()
            {
                T element = new T();
                if (side.LineStyle != BorderLineStyle.None)
                {
                    string name = side.LineStyle.ToString();
                    element.Style = new BorderStyleValues(char.ToLowerInvariant(name[0]) + name.Substring(1));
                    element.Append(new X.Color { Rgb = Hex(side.Color) });
                }
                return element;
            }

            // The number formats that the .xlsx format has built in, by their fixed ids.
            private static int NumberFormatId(string format)
            {
                switch (format)
                {
                    case "General":
                        return 0;
                    case "0":
                        return 1;
                    case "0.00":
                        return 2;
                    case "@":
                        return 49;
                    default:
                        return -1;
                }
            }

            private static HexBinaryValue Hex(Color color)
            {
                return new HexBinaryValue("FF" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2"));
            }
        }
    }
}
