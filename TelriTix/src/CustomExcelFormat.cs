/*
 * Reads an XML export layout into plain objects that hold page setup, free text blocks and a table
 * description. A caller constructs CustomExcelFormat, calls LoadFile with a path and checks the
 * returned bool before reading the public fields. LoadFile fills the SheetOption_* fields
 * directly, appends one CustomExcelFormatText per Text element to listText, and fills table,
 * appending one CustomExcelFormatColumn per Column element to table.listCol. Text entries, the
 * table and each column side can each carry a CustomExcelFormatOutBorder. A failed load is written
 * to Trace and to the Log4NetUtil log.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using log4net;

using System.Xml;

namespace TelriTix
{
    /// <summary>
    /// Holds one export layout read from an XML settings file. Every field starts at the default
    /// shown and keeps it when its element is missing.
    /// </summary>
    public class CustomExcelFormat : IDisposable
    {
        private MainWindow window;
        /// <summary>
        /// Empty until LoadFile runs. LoadFile then holds the path it read from, even after a
        /// failure, and Dispose sets it back to empty.
        /// </summary>
        private string filepath = "";

        /* - CustomExcelFormat.xml */

        //TextList
        public System.Collections.Generic.List<CustomExcelFormatText> listText = new System.Collections.Generic.List<CustomExcelFormatText>();

        //Table
        public CustomExcelFormatTable table = new CustomExcelFormatTable();

        //페이지설정

        //용지여백
        public float SheetOption_Margin_Left = 1.9f;
        /// <summary>
        /// The margin fields change only when the matching child of SheetOption/Margin is present,
        /// and each value goes through float.Parse.
        /// </summary>
        public float SheetOption_Margin_Top = 1.9f;
        public float SheetOption_Margin_Right = 1.9f;
        public float SheetOption_Margin_Bottom = 1.9f;
        public float SheetOption_Margin_Header = 0.8f;
        public float SheetOption_Margin_Footer = 0.8f;

        //용지종류
        public string SheetOption_PaperKind = "A4";
        //용지방향
        public string SheetOption_PageOrientation = "Portrait";
        //확대/축소
        public int SheetOption_Zoom = 100;

        //인쇄배율
        public int SheetOption_PrintScale = 100;
        /// <summary>
        /// Unlike the numeric print settings, this field takes the element text as it stands, and
        /// the text is not checked.
        /// </summary>
        public string SheetOption_PrintRange = "";

        //쪽맞춤
        public bool SheetOption_PrintFitToPage = false;
        /// <summary>
        /// Both fit values start at 0 and are replaced only by non-empty PrintFitToWidth or
        /// PrintFitToHeight text, independently of PrintFitToPage.
        /// </summary>
        public int SheetOption_PrintFitToWidth = 0;
        public int SheetOption_PrintFitToHeight = 0;

        /// <summary>
        /// The window is only stored here. Dispose drops the reference.
        /// </summary>
        public CustomExcelFormat(MainWindow _window)
        {
            // No file is read here. Until LoadFile succeeds, every public field holds the defaults
            // declared above.
            window = _window;
        }

        /// <summary>
        /// Returns true only if the whole file parsed. On any exception it returns false, but
        /// fields already assigned before the failing element keep their new values, so a failed
        /// load can leave a mix of file values and defaults.
        /// </summary>
        public bool LoadFile(string _filepath)
        {
            // The flag becomes true only at the very end of the try block. Any exception from
            // loading, a missing node or a parse failure leaves it false.
            bool retVal = false;
            // The path is stored before parsing, so it is kept even when the load fails.
            filepath = _filepath;            

            // One try block covers opening, parsing and filling. Elements processed before the
            // failing one keep their effect, and none of it is rolled back.
            try
            {
                // One Util instance is shared by every colour conversion in this load.
                Util util = new Util();
                // The document is built in memory and dropped when the method returns. Only the
                // parsed values are kept.
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external DTDs and entities in the file are not fetched while
                // loading.
                xmlDoc.XmlResolver = null;
                // A missing file, an unreadable file or malformed XML throws here, before any
                // field has changed.
                xmlDoc.Load(filepath);

                // The path starts with "//", so the root element is found at any depth. If it is
                // absent, root is null and the next call throws, which ends in the catch and
                // returns false.
                XmlNode root = xmlDoc.SelectSingleNode("//CustomExcelFormat");
                
                // - SheetOption
                XmlNode SheetOption = root.SelectSingleNode("SheetOption");
                // node1 is reused for each SheetOption child and later for the Table children.
                // Each use assigns it before testing it.
                XmlNode node1;

                // SheetOption is optional. Without it all page settings keep their defaults.
                if (SheetOption != null)
                {
                    // Margin is optional inside SheetOption. Without it, all six margin fields
                    // keep their defaults.
                    XmlNode Margin = SheetOption.SelectSingleNode("Margin");
                    if (Margin != null)
                    {
                        // Paths with no leading slashes, such as "Left", match only direct
                        // children of the context node. So each side is read only from the Margin
                        // element itself.
                        XmlNode node = Margin.SelectSingleNode("Left");
                        if (node != null)
                        {
                            // float.Parse and int.Parse use the current culture, so the decimal
                            // separator the file needs depends on the machine. Text that does not
                            // parse aborts the whole load.
                            SheetOption_Margin_Left = float.Parse(node.InnerText);
                        }

                        // Each side is read independently. A file that gives only Top changes only
                        // SheetOption_Margin_Top.
                        node = Margin.SelectSingleNode("Top");
                        if (node != null)
                        {
                            SheetOption_Margin_Top = float.Parse(node.InnerText);
                        }

                        node = Margin.SelectSingleNode("Right");
                        if (node != null)
                        {
                            SheetOption_Margin_Right = float.Parse(node.InnerText);
                        }

                        node = Margin.SelectSingleNode("Bottom");
                        if (node != null)
                        {
                            SheetOption_Margin_Bottom = float.Parse(node.InnerText);
                        }

                        // Header and Footer sit inside Margin next to the four sides and use the
                        // same float parsing.
                        node = Margin.SelectSingleNode("Header");
                        if (node != null)
                        {
                            SheetOption_Margin_Header = float.Parse(node.InnerText);
                        }

                        node = Margin.SelectSingleNode("Footer");
                        if (node != null)
                        {
                            SheetOption_Margin_Footer = float.Parse(node.InnerText);
                        }
                    }

                    // The paper kind is kept as text and is not checked against any list here.
                    node1 = SheetOption.SelectSingleNode("PaperKind");
                    if (node1 != null)
                    {
                        SheetOption_PaperKind = node1.InnerText;
                    }

                    // The orientation is kept as text exactly as written, without trimming or a
                    // case change.
                    node1 = SheetOption.SelectSingleNode("PageOrientation");
                    if (node1 != null)
                    {
                        SheetOption_PageOrientation = node1.InnerText;
                    }

                    // Zoom has no empty-text guard, so an empty <Zoom/> throws, while the print
                    // settings below skip empty text and keep their defaults.
                    node1 = SheetOption.SelectSingleNode("Zoom");
                    if (node1 != null)
                    {
                        // For example, "150" sets zoom to 150, while "150.5" or "150%" makes
                        // int.Parse throw and fails the whole load.
                        SheetOption_Zoom = int.Parse(node1.InnerText);
                    }

                    node1 = SheetOption.SelectSingleNode("PrintFitToPage");
                    // An empty element is treated as absent here. bool.Parse accepts only "True"
                    // or "False", in any case and with surrounding spaces.
                    if (node1 != null && !node1.InnerText.Equals(""))
                    {
                        SheetOption_PrintFitToPage = bool.Parse(node1.InnerText);
                    }

                    // The same empty-text guard as PrintFitToPage applies, so an empty element
                    // leaves the value at 0.
                    node1 = SheetOption.SelectSingleNode("PrintFitToWidth");
                    if (node1 != null && !node1.InnerText.Equals(""))
                    {
                        SheetOption_PrintFitToWidth = int.Parse(node1.InnerText);
                    }

                    node1 = SheetOption.SelectSingleNode("PrintFitToHeight");
                    if (node1 != null && !node1.InnerText.Equals(""))
                    {
                        SheetOption_PrintFitToHeight = int.Parse(node1.InnerText);
                    }

                    // PrintScale keeps 100 when the element is missing or empty. Other text must
                    // be an integer.
                    node1 = SheetOption.SelectSingleNode("PrintScale");
                    if (node1 != null && !node1.InnerText.Equals(""))
                    {
                        SheetOption_PrintScale = int.Parse(node1.InnerText);
                    }

                    node1 = SheetOption.SelectSingleNode("PrintRange");
                    // An empty element still overwrites the range with an empty string, unlike the
                    // numeric print settings above.
                    if (node1 != null)
                    {
                        // This is the last SheetOption value read. A failure in any earlier
                        // SheetOption value skips it.
                        SheetOption_PrintRange = node1.InnerText;
                    }
                }

                // TextList is required. The "//" path searches the whole document, and a missing
                // TextList makes SelectSingleNode return null, so the loop throws. Entries are
                // appended to listText and never cleared here, so loading twice on one instance
                // doubles the list.
                foreach (XmlNode node in root.SelectSingleNode("//TextList").SelectNodes("Text"))
                {
                    // Each Text element becomes one entry with the CustomExcelFormatText defaults,
                    // overridden only by the child elements that are present.
                    CustomExcelFormatText cef = new CustomExcelFormatText();

                    // Each Text child is looked up only directly under its own Text element, so
                    // values never leak between entries.
                    XmlNode _node = node.SelectSingleNode("FontName");
                    if (_node != null)
                    {
                        cef.FontName = _node.InnerText;
                    }

                    _node = node.SelectSingleNode("String");
                    if (_node != null)
                    {
                        // The text is stored without trimming, so spaces and line breaks inside
                        // the element stay part of the string.
                        cef.String = _node.InnerText;
                    }

                    _node = node.SelectSingleNode("FontSize");
                    if (_node != null)
                    {
                        // FontSize uses float.Parse, so "12.5" works only where the current
                        // culture uses "." as its decimal separator.
                        cef.FontSize = float.Parse(_node.InnerText);
                    }

                    _node = node.SelectSingleNode("FontBold");
                    if (_node != null)
                    {
                        // A value such as "1" or "yes" makes bool.Parse throw. Earlier Text
                        // entries are already in listText at that point, and the current one is
                        // not added.
                        cef.FontBold = bool.Parse(_node.InnerText);
                    }

                    _node = node.SelectSingleNode("FontItalic");
                    if (_node != null)
                    {
                        cef.FontItalic = bool.Parse(_node.InnerText);
                    }

                    // The cell reference is stored as text and is not checked here.
                    _node = node.SelectSingleNode("TextCell");
                    if (_node != null)
                    {
                        cef.TextCell = _node.InnerText;
                    }

                    _node = node.SelectSingleNode("TextMergeCell");
                    if (_node != null)
                    {
                        // The merge range is stored as text. A missing element keeps the default
                        // range of CustomExcelFormatText.
                        cef.TextMergeCell = _node.InnerText;
                    }

                    _node = node.SelectSingleNode("RowHeight");
                    if (_node != null)
                    {
                        // RowHeight is parsed like FontSize and depends on the same culture rules.
                        cef.RowHeight = float.Parse(_node.InnerText);
                    }

                    _node = node.SelectSingleNode("TextColor");
                    if (_node != null)
                    {
                        // The colour text format is whatever Util.StringToDColor accepts.
                        cef.TextColor = util.StringToDColor(_node.InnerText);
                    }

                    _node = node.SelectSingleNode("FillColor");
                    if (_node != null)
                    {
                        // FillColor goes through the same Util conversion as TextColor, and a
                        // missing element keeps opaque white.
                        cef.FillColor = util.StringToDColor(_node.InnerText);
                    }

                    _node = node.SelectSingleNode("CellFit");
                    if (_node != null)
                    {
                        // CellFit and WordWrap use bool.Parse, and a missing element keeps the
                        // field default: true for CellFit, false for WordWrap.
                        cef.CellFit = bool.Parse(_node.InnerText);
                    }

                    _node = node.SelectSingleNode("WordWrap");
                    if (_node != null)
                    {
                        cef.WordWrap = bool.Parse(_node.InnerText);
                    }

                    _node = node.SelectSingleNode("VAlign");
                    if (_node != null)
                    {
                        // Enum.Parse is case-sensitive and needs a WPF VerticalAlignment name such
                        // as "Top", "Center", "Bottom" or "Stretch", or an integer string.
                        cef.VAlign = (VerticalAlignment)Enum.Parse(typeof(VerticalAlignment), _node.InnerText);
                    }

                    _node = node.SelectSingleNode("HAlign");
                    if (_node != null)
                    {
                        // Enum.Parse also accepts integer strings without a range check. So "7"
                        // would give an undefined HorizontalAlignment value rather than throwing.
                        cef.HAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), _node.InnerText);
                    }

                    // OutBorder stays null when the element is missing. A present but empty
                    // element gives a border whose sides all keep the "None" thickness and black
                    // colour defaults.
                    _node = node.SelectSingleNode("OutBorder");
                    if (_node != null)
                    {
                        // A fresh border object is built for each Text element, so entries never
                        // share one border instance.
                        CustomExcelFormatOutBorder outBorder = new CustomExcelFormatOutBorder();

                        // Each side's thickness and colour are independent. Giving only Left_Color
                        // changes the left colour and keeps "None" as the left thickness.
                        XmlNode node2 = _node.SelectSingleNode("Left_Thickness");
                        if (node2 != null)
                        {
                            // Thickness is kept as raw text and is not checked here.
                            outBorder.Left_Thickness = node2.InnerText;
                        }

                        node2 = _node.SelectSingleNode("Left_Color");
                        if (node2 != null)
                        {
                            outBorder.Left_Color = util.StringToDColor(node2.InnerText);
                        }

                        node2 = _node.SelectSingleNode("Right_Thickness");
                        if (node2 != null)
                        {
                            outBorder.Right_Thickness = node2.InnerText;
                        }

                        node2 = _node.SelectSingleNode("Right_Color");
                        if (node2 != null)
                        {
                            outBorder.Right_Color = util.StringToDColor(node2.InnerText);
                        }

                        node2 = _node.SelectSingleNode("Top_Thickness");
                        if (node2 != null)
                        {
                            outBorder.Top_Thickness = node2.InnerText;
                        }

                        node2 = _node.SelectSingleNode("Top_Color");
                        if (node2 != null)
                        {
                            outBorder.Top_Color = util.StringToDColor(node2.InnerText);
                        }

                        node2 = _node.SelectSingleNode("Bottom_Thickness");
                        if (node2 != null)
                        {
                            outBorder.Bottom_Thickness = node2.InnerText;
                        }

                        node2 = _node.SelectSingleNode("Bottom_Color");
                        if (node2 != null)
                        {
                            outBorder.Bottom_Color = util.StringToDColor(node2.InnerText);
                        }

                        // The border is attached only after all eight children parse. An exception
                        // in a colour conversion leaves this entry unattached and unadded.
                        cef.OutBorder = outBorder;
                    }

                    // An entry is appended only after all its children parse, so listText keeps
                    // document order of the Text elements that fully succeeded.
                    listText.Add(cef);
                }

                // - Table
                XmlNode Table = root.SelectSingleNode("//Table");
                // The "//Table" search also starts from the document root, not from root, and
                // takes the first Table in document order. If none exists, Table is null and this
                // call throws, so the load returns false with listText already filled.
                node1 = Table.SelectSingleNode("StartCell");
                if (node1 != null)
                {
                    // StartCell is kept as text. Without the element it stays at the
                    // CustomExcelFormatTable default.
                    table.StartCell = node1.InnerText;
                }

                // Because the path is relative, only an OutBorder that is a direct child of Table
                // matches here. Column Header/OutBorder and Contents/OutBorder elements are not
                // picked up.
                node1 = Table.SelectSingleNode("OutBorder");
                if (node1 != null)
                {
                    // This border is built the same way as the Text borders, with every side
                    // starting at "None" thickness and black.
                    CustomExcelFormatOutBorder OutBorder = new CustomExcelFormatOutBorder();

                    XmlNode node2 = node1.SelectSingleNode("Left_Thickness");
                    if (node2 != null)
                    {
                        OutBorder.Left_Thickness = node2.InnerText;
                    }
                    
                    node2 = node1.SelectSingleNode("Left_Color");
                    if (node2 != null)
                    {
                        OutBorder.Left_Color = util.StringToDColor(node2.InnerText);
                    }

                    node2 = node1.SelectSingleNode("Right_Thickness");
                    if (node2 != null)
                    {
                        OutBorder.Right_Thickness = node2.InnerText;
                    }

                    node2 = node1.SelectSingleNode("Right_Color");
                    if (node2 != null)
                    {
                        OutBorder.Right_Color = util.StringToDColor(node2.InnerText);
                    }

                    node2 = node1.SelectSingleNode("Top_Thickness");
                    if (node2 != null)
                    {
                        OutBorder.Top_Thickness = node2.InnerText;
                    }

                    node2 = node1.SelectSingleNode("Top_Color");
                    if (node2 != null)
                    {
                        OutBorder.Top_Color = util.StringToDColor(node2.InnerText);
                    }

                    node2 = node1.SelectSingleNode("Bottom_Thickness");
                    if (node2 != null)
                    {
                        OutBorder.Bottom_Thickness = node2.InnerText;
                    }

                    node2 = node1.SelectSingleNode("Bottom_Color");
                    if (node2 != null)
                    {
                        OutBorder.Bottom_Color = util.StringToDColor(node2.InnerText);
                    }

                    // table.OutBorder stays null when Table has no OutBorder child.
                    table.OutBorder = OutBorder;
                }

                node1 = Table.SelectSingleNode("HeaderVisible");
                if (node1 != null)
                {
                    // HeaderVisible follows the same bool.Parse rules as the other flags. A
                    // missing element keeps true.
                    table.HeaderVisible = bool.Parse(node1.InnerText);
                }

                node1 = Table.SelectSingleNode("HeaderHeight");
                if (node1 != null)
                {
                    // HeaderHeight and ContentsHeight are parsed with float.Parse. Without the
                    // elements they keep 42 and 90.
                    table.HeaderHeight = float.Parse(node1.InnerText);
                }

                node1 = Table.SelectSingleNode("ContentsHeight");
                if (node1 != null)
                {
                    table.ContentsHeight = float.Parse(node1.InnerText);
                }

                // ColumnList is required inside Table. Columns are added in document order, and
                // the list is not cleared first.
                foreach (XmlNode node in Table.SelectSingleNode("ColumnList").SelectNodes("Column"))
                {
                    // Each Column element gets a new CustomExcelFormatColumn, so columns never
                    // share settings. The name cef is reused here for a column, not a text entry.
                    CustomExcelFormatColumn cef = new CustomExcelFormatColumn();

                    XmlNode _node = node.SelectSingleNode("Width");
                    if (_node != null)
                    {
                        // For example, "<Width>12</Width>" sets the width to 12, and a missing
                        // Width keeps the default 7.
                        cef.Width = float.Parse(_node.InnerText);
                    }

                    // Header and Contents are each optional per column. A missing one leaves all
                    // of that side's defaults, including a null OutBorder.
                    _node = node.SelectSingleNode("Header");
                    // Header children are read only from this column's Header element. A column
                    // without one keeps "NO" as its header text and the other Header_* defaults.
                    if (_node != null)
                    {
                        XmlNode _node1 = _node.SelectSingleNode("FontName");
                        if (_node1 != null)
                        {
                            cef.Header_FontName = _node1.InnerText;
                        }
                        
                        _node1 = _node.SelectSingleNode("String");
                        if (_node1 != null)
                        {
                            // The header text is stored without trimming.
                            cef.Header_String = _node1.InnerText;
                        }

                        _node1 = _node.SelectSingleNode("FontSize");
                        if (_node1 != null)
                        {
                            cef.Header_FontSize = float.Parse(_node1.InnerText);
                        }

                        _node1 = _node.SelectSingleNode("FontBold");
                        if (_node1 != null)
                        {
                            // Header flags use bool.Parse. A bad value throws after earlier
                            // columns were already added to table.listCol.
                            cef.Header_FontBold = bool.Parse(_node1.InnerText);
                        }

                        _node1 = _node.SelectSingleNode("FontItalic");
                        if (_node1 != null)
                        {
                            cef.Header_FontItalic = bool.Parse(_node1.InnerText);
                        }

                        _node1 = _node.SelectSingleNode("TextColor");
                        if (_node1 != null)
                        {
                            cef.Header_TextColor = util.StringToDColor(_node1.InnerText);
                        }

                        _node1 = _node.SelectSingleNode("FillColor");
                        if (_node1 != null)
                        {
                            cef.Header_FillColor = util.StringToDColor(_node1.InnerText);
                        }

                        _node1 = _node.SelectSingleNode("CellFit");
                        if (_node1 != null)
                        {
                            cef.Header_CellFit = bool.Parse(_node1.InnerText);
                        }

                        _node1 = _node.SelectSingleNode("WordWrap");
                        if (_node1 != null)
                        {
                            cef.Header_WordWrap = bool.Parse(_node1.InnerText);
                        }

                        _node1 = _node.SelectSingleNode("VAlign");
                        if (_node1 != null)
                        {
                            // Header alignment uses the same Enum.Parse rules as the Text entries,
                            // so names are case-sensitive.
                            cef.Header_VAlign = (VerticalAlignment)Enum.Parse(typeof(VerticalAlignment), _node1.InnerText);
                        }

                        _node1 = _node.SelectSingleNode("HAlign");
                        if (_node1 != null)
                        {
                            cef.Header_HAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), _node1.InnerText);
                        }

                        _node1 = _node.SelectSingleNode("OutBorder");
                        if (_node1 != null)
                        {
                            // The header border is separate from the contents border and from the
                            // table border, even when their values match.
                            CustomExcelFormatOutBorder outBorder = new CustomExcelFormatOutBorder();

                            XmlNode node2 = _node1.SelectSingleNode("Left_Thickness");
                            if (node2 != null)
                            {
                                outBorder.Left_Thickness = node2.InnerText;
                            }

                            node2 = _node1.SelectSingleNode("Left_Color");
                            if (node2 != null)
                            {
                                outBorder.Left_Color = util.StringToDColor(node2.InnerText);
                            }

                            node2 = _node1.SelectSingleNode("Right_Thickness");
                            if (node2 != null)
                            {
                                outBorder.Right_Thickness = node2.InnerText;
                            }

                            node2 = _node1.SelectSingleNode("Right_Color");
                            if (node2 != null)
                            {
                                outBorder.Right_Color = util.StringToDColor(node2.InnerText);
                            }

                            node2 = _node1.SelectSingleNode("Top_Thickness");
                            if (node2 != null)
                            {
                                outBorder.Top_Thickness = node2.InnerText;
                            }

                            node2 = _node1.SelectSingleNode("Top_Color");
                            if (node2 != null)
                            {
                                outBorder.Top_Color = util.StringToDColor(node2.InnerText);
                            }

                            node2 = _node1.SelectSingleNode("Bottom_Thickness");
                            if (node2 != null)
                            {
                                outBorder.Bottom_Thickness = node2.InnerText;
                            }

                            node2 = _node1.SelectSingleNode("Bottom_Color");
                            if (node2 != null)
                            {
                                outBorder.Bottom_Color = util.StringToDColor(node2.InnerText);
                            }

                            // Header_OutBorder stays null when Header has no OutBorder child.
                            cef.Header_OutBorder = outBorder;
                        }
                    }

                    // Contents is read after Header. So a failure in Contents still drops the
                    // whole column, even when its Header parsed.
                    _node = node.SelectSingleNode("Contents");
                    if (_node != null)
                    {
                        XmlNode _node1 = _node.SelectSingleNode("FontName");
                        if (_node1 != null)
                        {
                            cef.Contents_FontName = _node1.InnerText;
                        }

                        _node1 = _node.SelectSingleNode("String");
                        if (_node1 != null)
                        {
                            // A missing String keeps the Contents_String default declared in
                            // CustomExcelFormatColumn.
                            cef.Contents_String = _node1.InnerText;
                        }

                        _node1 = _node.SelectSingleNode("FontSize");
                        if (_node1 != null)
                        {
                            // Contents_FontSize keeps 16 when the element is missing.
                            cef.Contents_FontSize = float.Parse(_node1.InnerText);
                        }

                        _node1 = _node.SelectSingleNode("FontBold");
                        if (_node1 != null)
                        {
                            cef.Contents_FontBold = bool.Parse(_node1.InnerText);
                        }

                        _node1 = _node.SelectSingleNode("FontItalic");
                        if (_node1 != null)
                        {
                            cef.Contents_FontItalic = bool.Parse(_node1.InnerText);
                        }

                        _node1 = _node.SelectSingleNode("TextColor");
                        if (_node1 != null)
                        {
                            cef.Contents_TextColor = util.StringToDColor(_node1.InnerText);
                        }

                        _node1 = _node.SelectSingleNode("FillColor");
                        if (_node1 != null)
                        {
                            cef.Contents_FillColor = util.StringToDColor(_node1.InnerText);
                        }

                        _node1 = _node.SelectSingleNode("CellFit");
                        if (_node1 != null)
                        {
                            cef.Contents_CellFit = bool.Parse(_node1.InnerText);
                        }

                        _node1 = _node.SelectSingleNode("WordWrap");
                        if (_node1 != null)
                        {
                            cef.Contents_WordWrap = bool.Parse(_node1.InnerText);
                        }

                        _node1 = _node.SelectSingleNode("VAlign");
                        if (_node1 != null)
                        {
                            // Contents alignment follows the same Enum.Parse rules as the header
                            // alignment.
                            cef.Contents_VAlign = (VerticalAlignment)Enum.Parse(typeof(VerticalAlignment), _node1.InnerText);
                        }

                        _node1 = _node.SelectSingleNode("HAlign");
                        if (_node1 != null)
                        {
                            cef.Contents_HAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), _node1.InnerText);
                        }

                        _node1 = _node.SelectSingleNode("OutBorder");
                        if (_node1 != null)
                        {
                            // As with the header, a present but empty OutBorder still creates a
                            // border, with every side at "None" thickness and black.
                            CustomExcelFormatOutBorder outBorder = new CustomExcelFormatOutBorder();

                            XmlNode node2 = _node1.SelectSingleNode("Left_Thickness");
                            if (node2 != null)
                            {
                                outBorder.Left_Thickness = node2.InnerText;
                            }

                            node2 = _node1.SelectSingleNode("Left_Color");
                            if (node2 != null)
                            {
                                outBorder.Left_Color = util.StringToDColor(node2.InnerText);
                            }

                            node2 = _node1.SelectSingleNode("Right_Thickness");
                            if (node2 != null)
                            {
                                outBorder.Right_Thickness = node2.InnerText;
                            }

                            node2 = _node1.SelectSingleNode("Right_Color");
                            if (node2 != null)
                            {
                                outBorder.Right_Color = util.StringToDColor(node2.InnerText);
                            }

                            node2 = _node1.SelectSingleNode("Top_Thickness");
                            if (node2 != null)
                            {
                                outBorder.Top_Thickness = node2.InnerText;
                            }

                            node2 = _node1.SelectSingleNode("Top_Color");
                            if (node2 != null)
                            {
                                outBorder.Top_Color = util.StringToDColor(node2.InnerText);
                            }

                            node2 = _node1.SelectSingleNode("Bottom_Thickness");
                            if (node2 != null)
                            {
                                outBorder.Bottom_Thickness = node2.InnerText;
                            }

                            node2 = _node1.SelectSingleNode("Bottom_Color");
                            if (node2 != null)
                            {
                                outBorder.Bottom_Color = util.StringToDColor(node2.InnerText);
                            }

                            // Contents_OutBorder stays null when Contents has no OutBorder child.
                            cef.Contents_OutBorder = outBorder;
                        }
                    }

                    // A column is added only after Width, Header and Contents all parse.
                    // table.listCol then matches the document order of the columns that succeeded.
                    table.listCol.Add(cef);
                }

                // This point is reached only when SheetOption, TextList, Table and ColumnList were
                // all processed without an exception.
                retVal = true;
            }
            catch (Exception ex)
            {
                // The message also goes to any attached trace listeners, separately from the
                // log4net output below.
                Trace.WriteLine(ex.Message);

                // HResult is shown as 8 upper-case hex digits, so a negative HResult prints as its
                // two's-complement bits rather than with a minus sign.
                var logmsg = "ExcelExportUtil.LoadFile() "
                    + "Error : " + ex.Message
                    + " (code : 0x" + ex.HResult.ToString("X8") + ")";

                // Each detail of the exception is logged as its own error entry, so one failed
                // load writes five log lines.
                Log4NetUtil.LogMessageToFile(LogLevel.Error, logmsg);
                // HelpLink is often null. String concatenation turns null into empty text, so the
                // label is still logged.
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                // The null-conditional operator keeps a null TargetSite from throwing inside the
                // catch block.
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
            }

            // Callers should treat false as a sign that the public fields may hold a mix of file
            // values and defaults.
            return retVal;
        }

        /// <summary>
        /// Only the window reference, the path and the text list are reset. table and its column
        /// list keep what was loaded.
        /// </summary>
        public void Dispose()
        { 
            // After this, the instance no longer holds the window passed to the constructor.
            window = null;
            filepath = "";
            // Clear empties the existing list in place. Code that kept a reference to listText
            // sees it empty, and later LoadFile calls append into the same list.
            listText.Clear();
        }
    }

    /// <summary>
    /// One free text block placed on the sheet. TextCell names the cell and TextMergeCell the
    /// merged range.
    /// </summary>
    public class CustomExcelFormatText
    {
        public string FontName = "돋움";
        public string String = "";

        /// <summary>
        /// Without a FontSize element, text blocks use 36.
        /// </summary>
        public float FontSize = 36;

        /// <summary>
        /// Text blocks default to both bold and italic, unlike column contents, which default to
        /// neither.
        /// </summary>
        public bool FontBold = true;
        public bool FontItalic = true;

        public string TextCell = "A1";
        public string TextMergeCell = "A1:AG";

        public float RowHeight = 46.5f;

        /// <summary>
        /// The three-argument Color.FromArgb sets alpha to 255, so the defaults are opaque black
        /// text on an opaque white fill.
        /// </summary>
        public System.Drawing.Color TextColor = System.Drawing.Color.FromArgb(0, 0, 0);
        public System.Drawing.Color FillColor = System.Drawing.Color.FromArgb(255, 255, 255);
        
        /// <summary>
        /// CellFit defaults to true while WordWrap defaults to false. A file can set each one
        /// independently.
        /// </summary>
        public bool CellFit = true;
        /// <summary>
        /// WordWrap has no initializer, so it defaults to false.
        /// </summary>
        public bool WordWrap;

        /// <summary>
        /// Both alignments default to Center and are replaced only by a parsed VAlign or HAlign
        /// element.
        /// </summary>
        public VerticalAlignment VAlign = VerticalAlignment.Center;
        public HorizontalAlignment HAlign = HorizontalAlignment.Center;

        /// <summary>
        /// null means no border element was given in the file.
        /// </summary>
        public CustomExcelFormatOutBorder OutBorder;
    }

    /// <summary>
    /// StartCell is where the table begins. Each listCol entry describes one column in order.
    /// </summary>
    public class CustomExcelFormatTable
    {
        /// <summary>
        /// The start cell is kept as text. LoadFile overwrites it only when Table has a StartCell
        /// child.
        /// </summary>
        public string StartCell = "A1";
        /// <summary>
        /// The header row is visible unless the file sets HeaderVisible to False.
        /// </summary>
        public bool HeaderVisible = true;

        /// <summary>
        /// HeaderHeight and ContentsHeight are overwritten only by the matching Table children.
        /// </summary>
        public float HeaderHeight = 42;
        public float ContentsHeight = 90;

        /// <summary>
        /// LoadFile appends to this list and never clears it, and Dispose leaves it as it is, so
        /// its length grows with each successful load on one instance.
        /// </summary>
        public System.Collections.Generic.List<CustomExcelFormatColumn> listCol = new System.Collections.Generic.List<CustomExcelFormatColumn>();

        /// <summary>
        /// Null unless the file gives an OutBorder directly under Table.
        /// </summary>
        public CustomExcelFormatOutBorder OutBorder;
    }

    /// <summary>
    /// Thickness values are kept as the text read from the file. "None" is the default for every
    /// side.
    /// </summary>
    public class CustomExcelFormatOutBorder
    {
        /// <summary>
        /// Each thickness is a raw string from the file, so any text the file holds, including an
        /// empty string, ends up here unchanged.
        /// </summary>
        public string Left_Thickness = "None";
        /// <summary>
        /// Each colour defaults to opaque black, and the three-argument FromArgb sets alpha to 255.
        /// </summary>
        public System.Drawing.Color Left_Color = System.Drawing.Color.FromArgb(0, 0, 0);

        public string Right_Thickness = "None";
        public System.Drawing.Color Right_Color = System.Drawing.Color.FromArgb(0, 0, 0);

        public string Top_Thickness = "None";
        public System.Drawing.Color Top_Color = System.Drawing.Color.FromArgb(0, 0, 0);

        public string Bottom_Thickness = "None";
        public System.Drawing.Color Bottom_Color = System.Drawing.Color.FromArgb(0, 0, 0);
    }

    /// <summary>
    /// Header_* settings style the header cell and Contents_* settings style the data cells of one
    /// column.
    /// </summary>
    public class CustomExcelFormatColumn
    {
        /// <summary>
        /// A column without a Width element gets 7.
        /// </summary>
        public float Width = 7;

        //Header
        public string Header_FontName = "돋움";
        /// <summary>
        /// The header text defaults to "NO" when the column has no Header/String element.
        /// </summary>
        public string Header_String = "NO";

        /// <summary>
        /// Header text defaults to 18 and bold, while contents text defaults to 16 and not bold.
        /// </summary>
        public float Header_FontSize = 18;

        public bool Header_FontBold = true;
        public bool Header_FontItalic = false;

        public System.Drawing.Color Header_TextColor = System.Drawing.Color.FromArgb(0, 0, 0);
        public System.Drawing.Color Header_FillColor = System.Drawing.Color.FromArgb(255, 255, 255);

        public bool Header_CellFit = true;
        /// <summary>
        /// No initializer, so header word wrap is false unless the file sets it.
        /// </summary>
        public bool Header_WordWrap;

        public VerticalAlignment Header_VAlign = VerticalAlignment.Center;
        public HorizontalAlignment Header_HAlign = HorizontalAlignment.Center;

        /// <summary>
        /// Null unless the column's Header has an OutBorder child.
        /// </summary>
        public CustomExcelFormatOutBorder Header_OutBorder;

        //Contents
        public string Contents_FontName = "돋움";
        /// <summary>
        /// Contents_String appears to be a placeholder pattern that is resolved elsewhere, not
        /// literal text.
        /// </summary>
        public string Contents_String = "%%PAGE%%";

        /// <summary>
        /// Contents_FontSize is replaced only by Contents/FontSize and is parsed with the
        /// culture-dependent float.Parse.
        /// </summary>
        public float Contents_FontSize = 16;

        public bool Contents_FontBold = false;
        public bool Contents_FontItalic = false;

        public System.Drawing.Color Contents_TextColor = System.Drawing.Color.FromArgb(0, 0, 0);
        public System.Drawing.Color Contents_FillColor = System.Drawing.Color.FromArgb(255, 255, 255);

        /// <summary>
        /// As for the header, CellFit starts true and WordWrap starts false.
        /// </summary>
        public bool Contents_CellFit = true;
        public bool Contents_WordWrap;

        /// <summary>
        /// Contents alignment defaults to Center on both axes.
        /// </summary>
        public VerticalAlignment Contents_VAlign = VerticalAlignment.Center;
        public HorizontalAlignment Contents_HAlign = HorizontalAlignment.Center;

        /// <summary>
        /// Null unless the column's Contents has an OutBorder child, and independent of
        /// Header_OutBorder.
        /// </summary>
        public CustomExcelFormatOutBorder Contents_OutBorder;
    }
}
