using System;
using System.ComponentModel;
using System.Xml;

namespace TelriTix
{
    /*
     * 기사 목차 클래스
     */
    public partial class ContentsTable : INotifyPropertyChanged
    {
        /*
        * XML Loader
        */
        public void LoadFromXML(string xmlFilePath, bool unlodZeroWidthCell = false)
        {
            // ClassFunction
            Util ut = new Util();

            // The file is parsed completely before any field is touched, so a missing file or
            // malformed XML throws here and leaves the current layout unchanged. A failure further
            // down throws partway through and leaves the earlier sections already replaced.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(xmlFilePath);

            /*
            * Fennevel 입력 시작
            */
            XmlNode xmlNodeFennevel = xmlDoc.SelectSingleNode("/Fennevel/Name");
            // Name and TableID are required. If either element is absent, SelectSingleNode returns
            // null and reading InnerText throws NullReferenceException. Name is written to the
            // backing field, while TableID goes through its property.
            this._Name = xmlNodeFennevel.InnerText;
            XmlNode xmlNodeTableID = xmlDoc.SelectSingleNode("/Fennevel/TableID");
            this.TableID = xmlNodeTableID.InnerText;

            // ContentTable 시작
            // [A] Add "Contens Table Options        [미디어타입 옵션]
            XmlNode xmlNodeContentTableOptions = xmlDoc.SelectSingleNode("/Fennevel/ContentTable/Options");

            // The Options section is optional. If it is absent or empty, MediaTypeNameOption keeps
            // whatever value it had before this call.
            if (xmlNodeContentTableOptions != null && xmlNodeContentTableOptions.ChildNodes.Count > 0)
            {
                // Contents Table Options 반복
                foreach (XmlNode xmlNodeRoot in xmlNodeContentTableOptions.ChildNodes)
                {
                    // MediaType 자료형 옵션
                    if (xmlNodeRoot.Name == "MediaTypeName")
                    {
                        // A new object is created only when a MediaTypeName element exists. Any
                        // label missing from the file keeps the default of the new object, not the
                        // label from the previous load.
                        this.MediaTypeNameOption = new MediaTypeName();

                        foreach (XmlNode xmlNodeMediaTypeName in xmlNodeRoot.ChildNodes)
                        {
                            // Child nodes with other names, including comment nodes (named
                            // "#comment"), fall through to default and are ignored.
                            switch (xmlNodeMediaTypeName.Name)
                            {
                                case "PaperArticleName":
                                    this.MediaTypeNameOption.paperArticleName = xmlNodeMediaTypeName.InnerText;
                                    break;
                                case "OnlineArticleName":
                                    this.MediaTypeNameOption.onlineArticleName = xmlNodeMediaTypeName.InnerText;
                                    break;
                                case "AirNewsArticleName":
                                    this.MediaTypeNameOption.airnewsArticleName = xmlNodeMediaTypeName.InnerText;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }

            // [B] BackGround Panel              [배경용 패널 기록]
            this.listBackPanel.Clear();

            // Back panels are optional. The list was cleared just above, so a file without panels
            // leaves it empty rather than keeping the old ones.
            XmlNode xmlNodeContentTableBackPanels = xmlDoc.SelectSingleNode("/Fennevel/ContentTable/BackPanels");

            if(xmlNodeContentTableBackPanels != null && xmlNodeContentTableBackPanels.ChildNodes.Count>0)
            {
                // 배경패널 읽기
                foreach(XmlNode xmlNodePanelRoot in xmlNodeContentTableBackPanels.ChildNodes)
                {
                    // One panel is created per child element of BackPanels, whatever that element
                    // is called.
                    ContentsTableBackgroundPanel panel = new ContentsTableBackgroundPanel();

                    foreach (XmlNode xmlNodePanel in xmlNodePanelRoot.ChildNodes)
                    {
                        switch (xmlNodePanel.Name)
                        {
                            case "rtPosition":
                                // StringToRect, StringToFont, StringToColor and StringToThickness
                                // take the text exactly as stored. They must accept the same
                                // format that the saving side writes.
                                panel.rtPosition = ut.StringToRect(xmlNodePanel.InnerText);
                                break;
                            case "bIsFirstPageOnly":
                                // Boolean.Parse ignores case and surrounding whitespace ("True", "
                                // false "), but it throws FormatException on empty or other text
                                // such as "1".
                                panel.bIsFirstPageOnly = Boolean.Parse(xmlNodePanel.InnerText);
                                break;
                            case "bIsLastPageOnly":
                                panel.bIsLastPageOnly = Boolean.Parse(xmlNodePanel.InnerText);
                                break;
                            case "strBackImagePath":
                                // The element is named strBackImagePath but fills
                                // strBackImageName. Renaming either side breaks files that were
                                // already saved.
                                panel.strBackImageName = xmlNodePanel.InnerText;
                                break;
                            case "Contents":
                                panel.Contents = xmlNodePanel.InnerText;
                                break;
                            case "ContentsFont":
                                panel.ContentsFont = ut.StringToFont(xmlNodePanel.InnerText);
                                break;
                            case "ContentsColor":
                                panel.ContentsColor = ut.StringToColor(xmlNodePanel.InnerText);
                                break;
                            case "ContentsAlign":
                                // Enum.Parse is case-sensitive and needs a TextAlignment member
                                // name such as "Center". A numeric string is also accepted and
                                // cast, even if it is outside the defined members.
                                panel.ContentsAlign = (System.Windows.TextAlignment)Enum.Parse(typeof(System.Windows.TextAlignment), xmlNodePanel.InnerText);
                                break;
                            case "PanelBorderThickness":
                                panel.PanelBorderThickness = ut.StringToThickness(xmlNodePanel.InnerText);
                                break;
                            case "PanelBorderColor":
                                panel.PanelBorderColor = ut.StringToColor(xmlNodePanel.InnerText);
                                break;
                            case "PanelBackGroundColor":
                                panel.PanelBackGroundColor = ut.StringToColor(xmlNodePanel.InnerText);
                                break;
                            default:
                                break;
                        }
                    }
                    // The panel is added even when it had no recognised children, so an empty
                    // element still yields a panel with default values.
                    this.listBackPanel.Add(panel);
                }
            }

            // [C] MainTitle Option             [상단 Titlebar 옵션]
            foreach (XmlNode xmlNodeMainTitle in xmlDoc.SelectSingleNode("/Fennevel/ContentTable/MainTitle").ChildNodes)
            {
                switch (xmlNodeMainTitle.Name)
                {
                    case "MainTitleText":
                        this.MainTitleText = xmlNodeMainTitle.InnerText;
                        break;
                    case "MainTitleFont":
                        this.MainTitleFont = ut.StringToFont(xmlNodeMainTitle.InnerText);
                        break;
                    case "MainTitleFontColor":
                        this.MainTitleFontColor = ut.StringToColor(xmlNodeMainTitle.InnerText);
                        break;
                    case "MainTitleTxtDeco":
                        this.MainTitleTxtDeco = xmlNodeMainTitle.InnerText;
                        break;
                    case "MainTitleTextAlign":
                        this.MainTitleTextAlign = (System.Windows.TextAlignment)Enum.Parse(typeof(System.Windows.TextAlignment), xmlNodeMainTitle.InnerText);
                        break;
                    case "MainTitleTextVAlign":
                        this.MainTitleTextVAlign = (System.Windows.VerticalAlignment)Enum.Parse(typeof(System.Windows.VerticalAlignment), xmlNodeMainTitle.InnerText);
                        break;
                    case "MainTitleMargin":
                        this.MainTitleMargin = ut.StringToThickness(xmlNodeMainTitle.InnerText);
                        break;
                    case "MainTitleHAlign":
                        this.MainTitleHAlign = (System.Windows.HorizontalAlignment)Enum.Parse(typeof(System.Windows.HorizontalAlignment), xmlNodeMainTitle.InnerText);
                        break;
                    case "MainTitleVAlign":
                        this.MainTitleVAlign = (System.Windows.VerticalAlignment)Enum.Parse(typeof(System.Windows.VerticalAlignment), xmlNodeMainTitle.InnerText);
                        break;
                    case "MainTitleHeight":
                        // double.Parse uses the current thread culture. A value saved as "12.5"
                        // reads differently or fails under a culture that uses a comma as the
                        // decimal separator.
                        this.MainTitleHeight = double.Parse(xmlNodeMainTitle.InnerText);
                        break;
                    case "MainTitleSize":
                        this.MainTitleSize = ut.StringToSize(xmlNodeMainTitle.InnerText);
                        break;
                    case "MainTitleUnderLineThickness":
                        this.MainTitleUnderLineThickness = ut.StringToThickness(xmlNodeMainTitle.InnerText);
                        break;
                    case "MainTitleUnderLineColor":
                        this.MainTitleUnderLineColor = ut.StringToColor(xmlNodeMainTitle.InnerText);
                        break;
                    case "MainTitleFirstPageOnly":
                        this.MainTitleFirstPageOnly = Boolean.Parse(xmlNodeMainTitle.InnerText);
                        break;
                    default:
                        break;
                }
            }

            // [D] User User Control                  [사용자 Item 설정]
            XmlNode xmlNodeContentTableUserItems = xmlDoc.SelectSingleNode("/Fennevel/ContentTable/UserItems");

            // The list is cleared before reading, so reloading replaces the user items instead of
            // appending to them.
            lt_user_items.Clear();

            if (xmlNodeContentTableUserItems != null && xmlNodeContentTableUserItems.ChildNodes.Count>0)
            {
                foreach (XmlNode xmlNodeRoot in xmlNodeContentTableUserItems.ChildNodes)
                {
                    // Each child of UserItems becomes one item, added even if none of its fields
                    // were present.
                    UserItem newItem = new UserItem();

                    foreach (XmlNode xmlNodeUserItem in xmlNodeRoot.ChildNodes)
                    {
                        switch (xmlNodeUserItem.Name)
                        {
                            case "m_nBorderFill":
                                // int.Parse rejects fractional text such as "1.0", as well as
                                // empty text.
                                newItem.m_nBorderFill = int.Parse(xmlNodeUserItem.InnerText);
                                break;
                            case "ParaGraphs":
                                // Every child node of ParaGraphs adds one ParagraphInfo, including
                                // a comment node, which would add a paragraph with default Indent
                                // and Left.
                                foreach (XmlNode xmlNodeParaGraph in xmlNodeUserItem.ChildNodes)//ParagraphInfo
                                {
                                    ParagraphInfo newParaInfo = new ParagraphInfo();

                                    foreach (XmlNode xmlNodePara in xmlNodeParaGraph.ChildNodes)
                                    {
                                        // Only Indent and Left are read. Other children of a
                                        // paragraph are ignored because the switch has no matching
                                        // case.
                                        switch (xmlNodePara.Name)
                                        {
                                            case "Indent":
                                                newParaInfo.Indent = int.Parse(xmlNodePara.InnerText);
                                                break;
                                            case "Left":
                                                newParaInfo.Left = int.Parse(xmlNodePara.InnerText);
                                                break;
                                        }
                                    }
                                    // Paragraphs are appended in document order, and that order is
                                    // the order of lt_para.
                                    newItem.lt_para.Add(newParaInfo);
                                }
                                break;
                            case "ItemFormat":
                                newItem.ItemFormat = xmlNodeUserItem.InnerText;
                                break;
                            case "ItemFont":
                                // ItemFont is kept as the raw string, unlike MainTitleFont and
                                // DateFont, which go through StringToFont.
                                newItem.ItemFont = xmlNodeUserItem.InnerText;
                                break;
                            case "ItemFontColor":
                                newItem.ItemFontColor = ut.StringToColor(xmlNodeUserItem.InnerText);
                                break;
                            case "ItemTxtDeco":
                                newItem.ItemTxtDeco = xmlNodeUserItem.InnerText;
                                break;
                            case "ItemTextAlign":
                                newItem.ItemTextAlign = (System.Windows.TextAlignment)Enum.Parse(typeof(System.Windows.TextAlignment), xmlNodeUserItem.InnerText);
                                break;
                            case "ItemMargin":
                                newItem.ItemMargin = ut.StringToThickness(xmlNodeUserItem.InnerText);
                                break;
                            case "ItemHAlign":
                                newItem.ItemHAlign = (System.Windows.HorizontalAlignment)Enum.Parse(typeof(System.Windows.HorizontalAlignment), xmlNodeUserItem.InnerText);
                                break;
                            case "ItemVAlign":
                                newItem.ItemVAlign = (System.Windows.VerticalAlignment)Enum.Parse(typeof(System.Windows.VerticalAlignment), xmlNodeUserItem.InnerText);
                                break;
                            case "ItemHeight":
                                newItem.ItemHeight = double.Parse(xmlNodeUserItem.InnerText);
                                break;
                            case "ItemSize":
                                newItem.ItemSize = ut.StringToSize(xmlNodeUserItem.InnerText);
                                break;
                            case "ItemUnderLineThickness":
                                newItem.ItemUnderLineThickness = ut.StringToThickness(xmlNodeUserItem.InnerText);
                                break;
                            case "ItemUnderLineColor":
                                newItem.ItemUnderLineColor = ut.StringToColor(xmlNodeUserItem.InnerText);
                                break;
                            case "ItemFirstPageOnly":
                                newItem.ItemFirstPageOnly = Boolean.Parse(xmlNodeUserItem.InnerText);
                                break;
                            case "ItemArea":
                                newItem.ItemArea = Boolean.Parse(xmlNodeUserItem.InnerText);
                                break;
                        }
                    }

                    lt_user_items.Add(newItem);
                }
            }

            // [E] Date Option                          [날짜 표시 옵션]
            foreach (XmlNode xmlNodeDate in xmlDoc.SelectSingleNode("/Fennevel/ContentTable/Date").ChildNodes)
            {
                switch (xmlNodeDate.Name)
                {
                    case "DateFormat":
                        this.DateFormat = xmlNodeDate.InnerText;
                        break;
                    case "DateFont":
                        this.DateFont = ut.StringToFont(xmlNodeDate.InnerText);
                        break;
                    case "DateFontColor":
                        this.DateFontColor = ut.StringToColor(xmlNodeDate.InnerText);
                        break;
                    case "DateTxtDeco":
                        this.DateTxtDeco = xmlNodeDate.InnerText;
                        break;
                    case "DateTextAlign":
                        this.DateTextAlign = (System.Windows.TextAlignment)Enum.Parse(typeof(System.Windows.TextAlignment), xmlNodeDate.InnerText);
                        break;
                    case "DateTextVAlign":
                        this.DateTextVAlign = (System.Windows.VerticalAlignment)Enum.Parse(typeof(System.Windows.VerticalAlignment), xmlNodeDate.InnerText);
                        break;
                    case "DateMargin":
                        this.DateMargin = ut.StringToThickness(xmlNodeDate.InnerText);
                        break;
                    case "DateHAlign":
                        this.DateHAlign = (System.Windows.HorizontalAlignment)Enum.Parse(typeof(System.Windows.HorizontalAlignment), xmlNodeDate.InnerText);
                        break;
                    case "DateVAlign":
                        this.DateVAlign = (System.Windows.VerticalAlignment)Enum.Parse(typeof(System.Windows.VerticalAlignment), xmlNodeDate.InnerText);
                        break;
                    case "DateHeight":
                        this.DateHeight = double.Parse(xmlNodeDate.InnerText);
                        break;
                    case "DateSize":
                        this.DateSize = ut.StringToSize(xmlNodeDate.InnerText);
                        break;
                    case "DateUnderLineThickness":
                        this.DateUnderLineThickness = ut.StringToThickness(xmlNodeDate.InnerText);
                        break;
                    case "DateUnderLineColor":
                        this.DateUnderLineColor = ut.StringToColor(xmlNodeDate.InnerText);
                        break;
                    case "DateFirstPageOnly":
                        this.DateFirstPageOnly = Boolean.Parse(xmlNodeDate.InnerText);
                        break;
                    case "DateArea":
                        this.DateArea = Boolean.Parse(xmlNodeDate.InnerText);
                        break;
                    default:
                        break;
                }
            }

            // [F] Table Outside Option                [표 전체 옵션]
            foreach (XmlNode xmlNodeTable in xmlDoc.SelectSingleNode("/Fennevel/ContentTable/Table").ChildNodes)
            {
                switch (xmlNodeTable.Name)
                {
                    case "TableMargin":
                        this.TableMargin = ut.StringToThickness(xmlNodeTable.InnerText);
                        break;
                    case "TableBorderThickness":
                        this.TableBorderThickness = ut.StringToThickness(xmlNodeTable.InnerText);
                        break;
                    case "TableBorderColor":
                        this.TableBorderColor = ut.StringToColor(xmlNodeTable.InnerText);
                        break;
                    default:
                        break;
                }
            }

            // [G] Table Header                                   [ 표 Header 설정 ]
            foreach (XmlNode xmlNodeTableHeader in xmlDoc.SelectSingleNode("/Fennevel/ContentTable/TableHeader").ChildNodes)
            {
                switch (xmlNodeTableHeader.Name)
                {
                    case "HeaderBackGroundColor":
                        this.HeaderBackGroundColor = ut.StringToColor(xmlNodeTableHeader.InnerText);
                        break;
                    case "HeaderBottomLineThickness":
                        this.HeaderBottomLineThickness = ut.StringToThickness(xmlNodeTableHeader.InnerText);
                        break;
                    case "HeaderBottomLineColor":
                        this.HeaderBottomLineColor = ut.StringToColor(xmlNodeTableHeader.InnerText);
                        break;
                    case "HeaderSeparatorThickness":
                        this.HeaderSeparatorThickness = ut.StringToThickness(xmlNodeTableHeader.InnerText);
                        break;
                    case "HeaderSeparatorColor":
                        this.HeaderSeparatorColor = ut.StringToColor(xmlNodeTableHeader.InnerText);
                        break;
                    case "HeaderHeight":
                        // The height is rounded to two decimals, so 24.456 is stored as 24.46.
                        // Rounding is to even at the midpoint, so 1.005 can stay 1.0 because of
                        // binary representation.
                        this.HeaderHeight = System.Math.Round(double.Parse(xmlNodeTableHeader.InnerText), 2);
                        break;
                    case "HeaderVisible":
                        this.HeaderVisible = Boolean.Parse(xmlNodeTableHeader.InnerText);
                        break;
                    case "HeaderFirstPageOnly":
                        this.HeaderFirstPageOnly = Boolean.Parse(xmlNodeTableHeader.InnerText);
                        break;
                    default:
                        break;
                }
            }

            /*
             * Column HeaderList를 불러옴        [ 표 Header 설정 ]
             */
            colHeader.Clear();
            foreach (XmlNode xmlNodeColHeader in xmlDoc.SelectNodes("/Fennevel/ContentTable/TableHeader/ColumnHeader"))
            {
                // These start empty, and empty text fails every parse below. Every column header
                // must therefore contain HeaderWidth, HeaderFont, HeaderFontColor, HeaderHAlign,
                // HeaderVAlign, HeaderHide and HeaderMargin, or the load throws.
                String HeaderText = "";
                String HeaderFont = "";
                String HeaderFontColor = "";
                String HeaderMargin = "";
                String HeaderHAlign = "";
                String HeaderVAlign = "";
                String HeaderWidth = "";
                String HeaderHide = "";
                // HeaderType is the only field with a usable default: a missing HeaderType leaves
                // 0.
                int HeaderType = 0;

                foreach (XmlNode xmlNodeColHeaderItem in xmlNodeColHeader.ChildNodes)
                {
                    switch (xmlNodeColHeaderItem.Name)
                    {
                        case "HeaderText":
                            HeaderText = xmlNodeColHeaderItem.InnerText;
                            break;
                        case "HeaderFont":
                            HeaderFont = xmlNodeColHeaderItem.InnerText;
                            break;
                        case "HeaderFontColor":
                            HeaderFontColor = xmlNodeColHeaderItem.InnerText;
                            break;
                        case "HeaderMargin":
                            HeaderMargin = xmlNodeColHeaderItem.InnerText;
                            break;
                        case "HeaderHAlign":
                            HeaderHAlign = xmlNodeColHeaderItem.InnerText;
                            break;
                        case "HeaderVAlign":
                            HeaderVAlign = xmlNodeColHeaderItem.InnerText;
                            break;
                        case "HeaderWidth":
                            HeaderWidth = xmlNodeColHeaderItem.InnerText;
                            break;
                        case "HeaderHide":
                            HeaderHide = xmlNodeColHeaderItem.InnerText;
                            break;
                        case "HeaderType":
                            HeaderType = int.Parse(xmlNodeColHeaderItem.InnerText);
                            break;
                        default:
                            break;
                    }
                }

                // The width is rounded to two places before it reaches the constructor, so 120.126
                // becomes 120.13.
                ContentsTableColumnHeader newColHeader = new ContentsTableColumnHeader(HeaderText, System.Math.Round(double.Parse(HeaderWidth), 2),
                    ut.StringToFont(HeaderFont), HeaderType);
                newColHeader.HeaderFontColor = ut.StringToColor(HeaderFontColor);
                newColHeader.HeaderHAlign = (System.Windows.HorizontalAlignment)Enum.Parse(typeof(System.Windows.HorizontalAlignment), HeaderHAlign);
                newColHeader.HeaderVAlign = (System.Windows.VerticalAlignment)Enum.Parse(typeof(System.Windows.VerticalAlignment), HeaderVAlign);
                newColHeader.HeaderHide = Boolean.Parse(HeaderHide);
                newColHeader.HeaderMargin = ut.StringToThickness(HeaderMargin);

                colHeader.Add(newColHeader);
            }

            // [H] Article Cell Option                            [ 기사셀 설정 ]
            foreach (XmlNode xmlNodeTableContents in xmlDoc.SelectSingleNode("/Fennevel/ContentTable/Contents").ChildNodes)
            {
                switch (xmlNodeTableContents.Name)
                {
                    case "ArticleCell2ndVisible":
                        this.ArticleCell2ndVisible = Boolean.Parse(xmlNodeTableContents.InnerText);
                        break;
                    case "ContentsBackGroundColor":
                        this.ContentsBackGroundColor = ut.StringToColor(xmlNodeTableContents.InnerText);
                        break;
                    case "ContentsRowLineThickness":
                        this.ContentsRowLineThickness = ut.StringToThickness(xmlNodeTableContents.InnerText);
                        break;
                    case "ContentsRowLineColor":
                        this.ContentsRowLineColor = ut.StringToColor(xmlNodeTableContents.InnerText);
                        break;
                    case "ContentsSeparatorThickness":
                        this.ContentsSeparatorThickness = ut.StringToThickness(xmlNodeTableContents.InnerText);
                        break;
                    case "ContentsSeparatorColor":
                        this.ContentsSeparatorColor = ut.StringToColor(xmlNodeTableContents.InnerText);
                        break;
                    case "ContentsRowLineThickness2nd":
                        this.ContentsRowLineThickness2nd = ut.StringToThickness(xmlNodeTableContents.InnerText);
                        break;
                    case "ContentsRowLineColor2nd":
                        this.ContentsRowLineColor2nd = ut.StringToColor(xmlNodeTableContents.InnerText);
                        break;
                    case "ContentsSeparatorThickness2nd":
                        this.ContentsSeparatorThickness2nd = ut.StringToThickness(xmlNodeTableContents.InnerText);
                        break;
                    case "ContentsSeparatorColor2nd":
                        this.ContentsSeparatorColor2nd = ut.StringToColor(xmlNodeTableContents.InnerText);
                        break;
                    case "ContentsHeight":
                        this.ContentsHeight = double.Parse(xmlNodeTableContents.InnerText);
                        break;
                    case "ContentsMaxLine":
                        this.ContentsMaxLine = int.Parse(xmlNodeTableContents.InnerText);
                        break;
                    case "UseMediaLogo":
                        this.UseMediaLogo = Boolean.Parse(xmlNodeTableContents.InnerText);
                        break;
                    case "MediaLogoHeight":
                        // The logo sizes are whole numbers. int.Parse throws on text such as
                        // "40.5".
                        this.MediaLogoHeight = int.Parse(xmlNodeTableContents.InnerText);
                        break;
                    case "MediaLogoWidth":
                        this.MediaLogoWidth = int.Parse(xmlNodeTableContents.InnerText);
                        break;
                    case "LogoFillMode":
                        this.LogoFillMode = (System.Windows.Media.Stretch)Enum.Parse(typeof(System.Windows.Media.Stretch), xmlNodeTableContents.InnerText);
                        break;
                    case "EnableMediaSort":
                        this.EnableMediaSort = Boolean.Parse(xmlNodeTableContents.InnerText);
                        break;
                    case "EnableSameMediaHide":
                        this.EnableSameMediaHide = Boolean.Parse(xmlNodeTableContents.InnerText);
                        break;
                    case "EnableSameMediaBottomLineHide":
                        this.EnableSameMediaBottomLineHide = Boolean.Parse(xmlNodeTableContents.InnerText);
                        break;
                    case "EnableContentsHighlightText":    // 기사 강조 - 텍스트 강조
                        // Unlike the other flags, a missing, empty or unreadable value here does
                        // not throw. The property keeps its previous value.
                        if (Boolean.TryParse(xmlNodeTableContents.InnerText, out bool tryParasBoolean1))
                            this.EnableContentsHighlightText = tryParasBoolean1;
                        break;
                    case "ContentsHighlightTextColor":
                        this.ContentsHighlightTextColor = ut.StringToColor(xmlNodeTableContents.InnerText);
                        break;
                    case "EnableContentsHighlightBackground":    // 기사 강조 - 배경 강조
                        // Same tolerant read as the text highlight flag: bad text leaves
                        // EnableContentsHighlightBackground unchanged.
                        if (Boolean.TryParse(xmlNodeTableContents.InnerText, out bool tryParasBoolean2))
                            this.EnableContentsHighlightBackground = tryParasBoolean2;
                        break;
                    case "ContentsHighlightBackgroundColor":
                        this.ContentsHighlightBackgroundColor = ut.StringToColor(xmlNodeTableContents.InnerText);
                        break;
                    default:
                        break;
                }
            }

            /*
             * read Contents Cell     [기사 셀 입력
             */
            colArticleCell.Clear();
            // ArticleCell elements are read in document order, and that order becomes the cell
            // order in colArticleCell.
            foreach (XmlNode xmlDocNode in xmlDoc.SelectNodes("/Fennevel/ContentTable/Contents/ArticleCell"))
            {
                // As with column headers, every field except the defaults below must be present.
                // Empty text makes double.Parse, Enum.Parse or Boolean.Parse throw.
                String CellFormat = "";
                String CellFont = "";
                String CellFontColor = "";
                String CellMargin = "";
                String CellHAlign = "";
                String CellVAlign = "";
                String CellTextAlign = "";
                String CellWidth = "";
                String CellHide = "";

                foreach (XmlNode xmlDocNodeChild in xmlDocNode.ChildNodes)
                {
                    switch (xmlDocNodeChild.Name)
                    {
                        case "CellTextFormat":
                            CellFormat = xmlDocNodeChild.InnerText;
                            break;
                        case "CellFont":
                            CellFont = xmlDocNodeChild.InnerText;
                            break;
                        case "CellTextColor":
                            CellFontColor = xmlDocNodeChild.InnerText;
                            break;
                        case "CellTextAlign":
                            CellTextAlign = xmlDocNodeChild.InnerText;
                            break;
                        case "CellMargin":
                            CellMargin = xmlDocNodeChild.InnerText;
                            break;
                        case "CellHAlign":
                            CellHAlign = xmlDocNodeChild.InnerText;
                            break;
                        case "CellVAlign":
                            CellVAlign = xmlDocNodeChild.InnerText;
                            break;
                        case "CellWidth":
                            CellWidth = xmlDocNodeChild.InnerText;
                            break;
                        case "CellHide":
                            CellHide = xmlDocNodeChild.InnerText;
                            break;
                        default:
                            break;
                    }
                }

                // CellWidth is rounded to two decimals before the zero test below. A width such as
                // 0.004 becomes 0 and is treated as zero width.
                ContentsTableArticleCell newArticleCell =
                    new ContentsTableArticleCell(CellFormat, System.Math.Round(double.Parse(CellWidth), 2),
                    ut.StringToFont(CellFont));
                newArticleCell.CellTextColor = ut.StringToColor(CellFontColor);
                newArticleCell.CellMargin = ut.StringToThickness(CellMargin);
                newArticleCell.CellHAlign = (System.Windows.HorizontalAlignment)Enum.Parse(typeof(System.Windows.HorizontalAlignment), CellHAlign);
                newArticleCell.CellVAlign = (System.Windows.VerticalAlignment)Enum.Parse(typeof(System.Windows.VerticalAlignment), CellVAlign);
                newArticleCell.CellTextAlign = (System.Windows.TextAlignment)Enum.Parse(typeof(System.Windows.TextAlignment), CellTextAlign);
                newArticleCell.CellHide = Boolean.Parse(CellHide);
                // With unlodZeroWidthCell set, hidden or zero-width cells are left out of the
                // collection. All parsing has already run, so a skipped cell with unreadable
                // values still throws. With the flag off, such cells are kept.
                if (unlodZeroWidthCell && (newArticleCell.CellHide || newArticleCell.CellWidth == 0))
                    continue;

                colArticleCell.Add(newArticleCell);
            }

            /*
             * read Contents Cell     [기사 셀 입력-2차 셀(합집칸)
             */
            colArticleCell2nd.Clear();
            // The second-row cells follow the same rules as ArticleCell: document order, required
            // fields, and the same skip condition.
            foreach (XmlNode xmlDocNode in xmlDoc.SelectNodes("/Fennevel/ContentTable/Contents/ArticleCell2nd"))
            {
                String CellFormat = "";
                String CellFont = "";
                String CellFontColor = "";
                String CellMargin = "";
                String CellHAlign = "";
                String CellVAlign = "";
                String CellTextAlign = "";
                String CellWidth = "";
                String CellHide = "";

                foreach (XmlNode xmlDocNodeChild in xmlDocNode.ChildNodes)
                {
                    switch (xmlDocNodeChild.Name)
                    {
                        case "CellTextFormat":
                            CellFormat = xmlDocNodeChild.InnerText;
                            break;
                        case "CellFont":
                            CellFont = xmlDocNodeChild.InnerText;
                            break;
                        case "CellTextColor":
                            CellFontColor = xmlDocNodeChild.InnerText;
                            break;
                        case "CellTextAlign":
                            CellTextAlign = xmlDocNodeChild.InnerText;
                            break;
                        case "CellMargin":
                            CellMargin = xmlDocNodeChild.InnerText;
                            break;
                        case "CellHAlign":
                            CellHAlign = xmlDocNodeChild.InnerText;
                            break;
                        case "CellVAlign":
                            CellVAlign = xmlDocNodeChild.InnerText;
                            break;
                        case "CellWidth":
                            CellWidth = xmlDocNodeChild.InnerText;
                            break;
                        case "CellHide":
                            CellHide = xmlDocNodeChild.InnerText;
                            break;
                        default:
                            break;
                    }
                }

                ContentsTableArticleCell newArticleCell =
                    new ContentsTableArticleCell(CellFormat, System.Math.Round(double.Parse(CellWidth), 2),
                    ut.StringToFont(CellFont));
                newArticleCell.CellTextColor = ut.StringToColor(CellFontColor);
                newArticleCell.CellMargin = ut.StringToThickness(CellMargin);
                newArticleCell.CellHAlign = (System.Windows.HorizontalAlignment)Enum.Parse(typeof(System.Windows.HorizontalAlignment), CellHAlign);
                newArticleCell.CellVAlign = (System.Windows.VerticalAlignment)Enum.Parse(typeof(System.Windows.VerticalAlignment), CellVAlign);
                newArticleCell.CellTextAlign = (System.Windows.TextAlignment)Enum.Parse(typeof(System.Windows.TextAlignment), CellTextAlign);
                newArticleCell.CellHide = Boolean.Parse(CellHide);
                // The skip depends on the rounded width, as for the first-row cells.
                if (unlodZeroWidthCell && (newArticleCell.CellHide || newArticleCell.CellWidth == 0))
                    continue;

                colArticleCell2nd.Add(newArticleCell);
            }

            // [I] Subtitle 입력 / 읽기                   [순위 섹션 Subtitle Cell]
            colSub.Clear();
            XmlNode xmlNodeRoot_Subtitle = xmlDoc.SelectSingleNode("/Fennevel/ContentTable/Subtitle");
            // The Subtitle section is optional. Without it, every subtitle property keeps its
            // previous value.
            if (xmlNodeRoot_Subtitle != null)
            {

                foreach (XmlNode xmlNodeSubtitle in xmlNodeRoot_Subtitle.ChildNodes)
                {
                    switch (xmlNodeSubtitle.Name)
                    {
                        case "SubtitleFormat":
                            this.SubtitleFormat = xmlNodeSubtitle.InnerText;
                            break;
                        case "SubtitleFont":
                            this.SubtitleFont = ut.StringToFont(xmlNodeSubtitle.InnerText);
                            break;
                        case "SubtitleFontColor":
                            this.SubtitleFontColor = ut.StringToColor(xmlNodeSubtitle.InnerText);
                            break;
                        case "SubtitleMargin":
                            this.SubtitleMargin = ut.StringToThickness(xmlNodeSubtitle.InnerText);
                            break;
                        case "SubtitleHAlign":
                            this.SubtitleHAlign = (System.Windows.HorizontalAlignment)Enum.Parse(typeof(System.Windows.HorizontalAlignment), xmlNodeSubtitle.InnerText);
                            break;
                        case "SubtitleVAlign":
                            this.SubtitleVAlign = (System.Windows.VerticalAlignment)Enum.Parse(typeof(System.Windows.VerticalAlignment), xmlNodeSubtitle.InnerText);
                            break;
                        case "SubtitleBackGroundColor":
                            this.SubtitleBackGroundColor = ut.StringToColor(xmlNodeSubtitle.InnerText);
                            break;
                        case "SubtitleBottomLineThickness":
                            this.SubtitleBottomLineThickness = ut.StringToThickness(xmlNodeSubtitle.InnerText);
                            break;
                        case "SubtitleBottomLineColor":
                            this.SubtitleBottomLineColor = ut.StringToColor(xmlNodeSubtitle.InnerText);
                            break;
                        case "SubtitleTopLineThickness":
                            this.SubtitleTopLineThickness = ut.StringToThickness(xmlNodeSubtitle.InnerText);
                            break;
                        case "SubtitleTopLineColor":
                            this.SubtitleTopLineColor = ut.StringToColor(xmlNodeSubtitle.InnerText);
                            break;
                        case "SubtitleHeight":
                            this.SubtitleHeight = double.Parse(xmlNodeSubtitle.InnerText);
                            break;
                        case "EnableSpanSubtitle":
                            this.EnableSpanSubtitle = Boolean.Parse(xmlNodeSubtitle.InnerText);
                            break;
                        case "SubtitleImageDicString":
                            // The string is stored as read. It is not split or parsed here.
                            this.SubtitleImageDicString = xmlNodeSubtitle.InnerText;
                            break;
                        default:
                            break;
                    }
                }

            }
            // [I2] Subtitle 입력 / 읽기                   [순위 섹션 Subtitle Cell]
            XmlNode xmlNodeRoot_SubtitleGroup = xmlDoc.SelectSingleNode("/Fennevel/ContentTable/SubtitleGroup");
            // SubtitleGroup is optional, like Subtitle. There is no image string for the group.
            if (xmlNodeRoot_SubtitleGroup != null)
            {
                foreach (XmlNode xmlNodeSubtitle in xmlNodeRoot_SubtitleGroup.ChildNodes)
                {
                    switch (xmlNodeSubtitle.Name)
                    {
                        case "SubtitleGroupFormat":
                            this.SubtitleGroupFormat = xmlNodeSubtitle.InnerText;
                            break;
                        case "SubtitleGroupFont":
                            this.SubtitleGroupFont = ut.StringToFont(xmlNodeSubtitle.InnerText);
                            break;
                        case "SubtitleGroupFontColor":
                            this.SubtitleGroupFontColor = ut.StringToColor(xmlNodeSubtitle.InnerText);
                            break;
                        case "SubtitleGroupMargin":
                            this.SubtitleGroupMargin = ut.StringToThickness(xmlNodeSubtitle.InnerText);
                            break;
                        case "SubtitleGroupHAlign":
                            this.SubtitleGroupHAlign = (System.Windows.HorizontalAlignment)Enum.Parse(typeof(System.Windows.HorizontalAlignment), xmlNodeSubtitle.InnerText);
                            break;
                        case "SubtitleGroupVAlign":
                            this.SubtitleGroupVAlign = (System.Windows.VerticalAlignment)Enum.Parse(typeof(System.Windows.VerticalAlignment), xmlNodeSubtitle.InnerText);
                            break;
                        case "SubtitleGroupBackGroundColor":
                            this.SubtitleGroupBackGroundColor = ut.StringToColor(xmlNodeSubtitle.InnerText);
                            break;
                        case "SubtitleGroupBottomLineThickness":
                            this.SubtitleGroupBottomLineThickness = ut.StringToThickness(xmlNodeSubtitle.InnerText);
                            break;
                        case "SubtitleGroupBottomLineColor":
                            this.SubtitleGroupBottomLineColor = ut.StringToColor(xmlNodeSubtitle.InnerText);
                            break;
                        case "SubtitleGroupTopLineThickness":
                            this.SubtitleGroupTopLineThickness = ut.StringToThickness(xmlNodeSubtitle.InnerText);
                            break;
                        case "SubtitleGroupTopLineColor":
                            this.SubtitleGroupTopLineColor = ut.StringToColor(xmlNodeSubtitle.InnerText);
                            break;
                        case "SubtitleGroupHeight":
                            this.SubtitleGroupHeight = double.Parse(xmlNodeSubtitle.InnerText);
                            break;
                        case "EnableSpanSubtitleGroup":
                            this.EnableSpanSubtitleGroup = Boolean.Parse(xmlNodeSubtitle.InnerText);
                            break;

                        default:
                            break;
                    }
                }
            }
            // [J] Page Number Option                 [페이지 번호 출력 옵션]
            foreach (XmlNode xmlNodePageNumber in xmlDoc.SelectSingleNode("/Fennevel/ContentTable/PageNumber").ChildNodes)
            {
                switch (xmlNodePageNumber.Name)
                {
                    case "PageNumberFormat":
                        this.PageNumberFormat = xmlNodePageNumber.InnerText;
                        break;
                    case "PageNumberFont":
                        this.PageNumberFont = ut.StringToFont(xmlNodePageNumber.InnerText);
                        break;
                    case "PageNumberFontColor":
                        this.PageNumberFontColor = ut.StringToColor(xmlNodePageNumber.InnerText);
                        break;
                    case "PageNumberMargin":
                        this.PageNumberMargin = ut.StringToThickness(xmlNodePageNumber.InnerText);
                        break;
                    case "PageNumberHAlign":
                        this.PageNumberHAlign = (System.Windows.HorizontalAlignment)Enum.Parse(typeof(System.Windows.HorizontalAlignment), xmlNodePageNumber.InnerText);
                        break;
                    case "PageNumberVAlign":
                        this.PageNumberVAlign = (System.Windows.VerticalAlignment)Enum.Parse(typeof(System.Windows.VerticalAlignment), xmlNodePageNumber.InnerText);
                        break;
                    case "PageNumberVisible":
                        // Boolean.Parse throws on anything other than true or false in any case,
                        // so an empty PageNumberVisible element fails the load at this last step.
                        this.PageNumberVisible = Boolean.Parse(xmlNodePageNumber.InnerText);
                        break;
                    default:
                        break;
                }
            }


        }
    }
}
