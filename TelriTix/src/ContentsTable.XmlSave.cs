/*
 * Writes the table's layout settings to an XML file and loads a saved table back from its zip
 * archive. SaveToXMLFile builds the document under a root "Fennevel" element: version, Name and
 * TableID sit directly under the root, and every layout section goes under one ContentTable node,
 * which is attached to the root only after all its sections are filled. Sections are appended in a
 * fixed order, and the element names and nesting chosen here make up the layout of the saved file.
 * LoadTableFile derives the archive and inner file names from TableID, unpacks the archive into a
 * new temp folder, records that folder in CurTableFolder, and passes the extracted .tab file to
 * LoadFromXML.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Ionic.Zip;

namespace TelriTix
{
    public partial class ContentsTable : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Every value goes through one of two XmlUtil helpers, each called with a tag, a value, a
        /// parent node and the document. The CDATA variant is used for free-form text such as
        /// formats, panel contents and SubtitleImageDicString; the plain variant is used for
        /// everything else. Bools and enums are converted with ToString, so they appear as their
        /// names, for example true becomes "True" and an enum becomes its member name. Other values
        /// are passed as they are, with no conversion in this method.
        /// </summary>
        public void SaveToXMLFile(string filepath)
        {
            // A single helper instance is reused for every node in the document.
            XmlUtil xutil = new XmlUtil();

            var xmlDom = new System.Xml.XmlDocument();

            // The declaration is created as a processing instruction with the target "xml". It is
            // appended before the root so its text is written first in the saved file.
            System.Xml.XmlProcessingInstruction decl = xmlDom.CreateProcessingInstruction("xml",
                      "version=\"1.0\" encoding=\"UTF-8\"");
            xmlDom.AppendChild(decl);

            // The root must be appended before the next calls, because they reach it through
            // xmlDom.DocumentElement.
            xmlDom.AppendChild(
                        xmlDom.CreateElement("Fennevel"));

            //트리 버전 등록
            xutil.ParentNodeToAddXmlNodeElement("version", "1.0.0.0", xmlDom.DocumentElement, xmlDom);

            // Name and TableID are written as direct children of the root, as siblings of
            // ContentTable rather than inside it.
            xutil.ParentNodeToAddXmlNodeElement("Name", this.Name, xmlDom.DocumentElement, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("TableID", this.TableID, xmlDom.DocumentElement, xmlDom);

            // ContentTable is created detached and stays detached until the root append near the
            // end of the method. Section elements are appended to it one after another, so their
            // order here is their order in the file.
            System.Xml.XmlNode X_ContentTable = xmlDom.CreateNode(System.Xml.XmlNodeType.Element, "ContentTable", null);



            // One BackPanel child is written per listBackPanel entry, in list order. An empty list
            // still produces an empty BackPanels element.
            System.Xml.XmlNode X_BackPanels = xmlDom.CreateNode(System.Xml.XmlNodeType.Element, "BackPanels", null);

            foreach (var item in listBackPanel)
            {
                System.Xml.XmlNode X_BackPanel = xmlDom.CreateNode(System.Xml.XmlNodeType.Element, "BackPanel", null);

                // Each panel writes its fields in a fixed sequence: position, the first-page-only
                // and last-page-only flags, image, text, font, colour, alignment, and then border
                // and background.
                xutil.ParentNodeToAddXmlNodeElement("rtPosition", item.rtPosition, X_BackPanel, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("bIsFirstPageOnly", item.bIsFirstPageOnly.ToString(), X_BackPanel, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("bIsLastPageOnly", item.bIsLastPageOnly.ToString(), X_BackPanel, xmlDom);
                // The tag name differs from the property it reads. The file stores
                // item.strBackImageName under the tag "strBackImagePath".
                xutil.ParentNodeToAddXmlNodeElement("strBackImagePath", item.strBackImageName, X_BackPanel, xmlDom);
                // The panel text is wrapped in CDATA, so markup characters inside it are kept as
                // literal text.
                xutil.ParentNodeToAddXmlNodeCDATAElement("Contents", item.Contents, X_BackPanel, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("ContentsFont", item.ContentsFont, X_BackPanel, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("ContentsColor", item.ContentsColor, X_BackPanel, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("ContentsAlign", item.ContentsAlign, X_BackPanel, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("PanelBorderThickness", item.PanelBorderThickness, X_BackPanel, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("PanelBorderColor", item.PanelBorderColor, X_BackPanel, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("PanelBackGroundColor", item.PanelBackGroundColor, X_BackPanel, xmlDom);

                X_BackPanels.AppendChild(X_BackPanel);
            }


            // BackPanels is attached only after the loop ends, so every panel is already inside it
            // at that point.
            X_ContentTable.AppendChild(X_BackPanels);

            // MainTitle groups the title's text, font, decoration, alignment, margin, size,
            // underline and first-page-only settings.
            System.Xml.XmlNode X_MainTitle = xmlDom.CreateNode(System.Xml.XmlNodeType.Element, "MainTitle", null);




            // The title text goes into a CDATA section. The remaining title fields are plain text
            // elements.
            xutil.ParentNodeToAddXmlNodeCDATAElement("MainTitleText", this.MainTitleText, X_MainTitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("MainTitleFont", this.MainTitleFont, X_MainTitle, xmlDom);

            xutil.ParentNodeToAddXmlNodeElement("MainTitleFontColor", this.MainTitleFontColor, X_MainTitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("MainTitleTxtDeco", this.MainTitleTxtDeco, X_MainTitle, xmlDom);
            // Text alignment, vertical text alignment and the horizontal and vertical placement
            // are all enums or similar values. They are written as their ToString names.
            xutil.ParentNodeToAddXmlNodeElement("MainTitleTextAlign", this.MainTitleTextAlign.ToString(), X_MainTitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("MainTitleTextVAlign", this.MainTitleTextVAlign.ToString(), X_MainTitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("MainTitleMargin", this.MainTitleMargin, X_MainTitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("MainTitleHAlign", this.MainTitleHAlign.ToString(), X_MainTitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("MainTitleVAlign", this.MainTitleVAlign.ToString(), X_MainTitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("MainTitleHeight", this.MainTitleHeight, X_MainTitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("MainTitleSize", this.MainTitleSize, X_MainTitle, xmlDom);
            // The underline thickness is converted with ToString, whereas the underline colour on
            // the next call is passed as it is.
            xutil.ParentNodeToAddXmlNodeElement("MainTitleUnderLineThickness", this.MainTitleUnderLineThickness.ToString(), X_MainTitle, xmlDom);

            xutil.ParentNodeToAddXmlNodeElement("MainTitleUnderLineColor", this.MainTitleUnderLineColor, X_MainTitle, xmlDom);

            xutil.ParentNodeToAddXmlNodeElement("MainTitleFirstPageOnly", this.MainTitleFirstPageOnly.ToString(), X_MainTitle, xmlDom);


            X_ContentTable.AppendChild(X_MainTitle);


            // The Date section repeats the MainTitle field pattern and adds DateArea at the end.
            System.Xml.XmlNode X_Date = xmlDom.CreateNode(System.Xml.XmlNodeType.Element, "Date", null);


            // The date format string is stored as CDATA, like the other format fields in this
            // file.
            xutil.ParentNodeToAddXmlNodeCDATAElement("DateFormat", this.DateFormat, X_Date, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("DateFont", this.DateFont, X_Date, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("DateFontColor", this.DateFontColor, X_Date, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("DateTxtDeco", this.DateTxtDeco, X_Date, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("DateTextAlign", this.DateTextAlign.ToString(), X_Date, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("DateTextVAlign", this.DateTextVAlign.ToString(), X_Date, xmlDom);
            // Unlike MainTitleMargin, DateMargin is passed through ToString before it is written.
            xutil.ParentNodeToAddXmlNodeElement("DateMargin", this.DateMargin.ToString(), X_Date, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("DateHAlign", this.DateHAlign.ToString(), X_Date, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("DateVAlign", this.DateVAlign.ToString(), X_Date, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("DateHeight", this.DateHeight, X_Date, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("DateSize", this.DateSize, X_Date, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("DateUnderLineThickness", this.DateUnderLineThickness.ToString(), X_Date, xmlDom);

            xutil.ParentNodeToAddXmlNodeElement("DateUnderLineColor", this.DateUnderLineColor, X_Date, xmlDom);

            xutil.ParentNodeToAddXmlNodeElement("DateFirstPageOnly", this.DateFirstPageOnly.ToString(), X_Date, xmlDom);

            xutil.ParentNodeToAddXmlNodeElement("DateArea", this.DateArea.ToString(), X_Date, xmlDom);

            X_ContentTable.AppendChild(X_Date);

            //사용자정의문자 추가
            System.Xml.XmlNode X_UserItems = xmlDom.CreateNode(System.Xml.XmlNodeType.Element, "UserItems", null);


            // One Item is written per lt_user_items entry. Inside each Item the order is
            // m_nBorderFill, then a ParaGraphs block, then the format and style fields.
            foreach (var item in lt_user_items)
            {
                System.Xml.XmlNode X_Item = xmlDom.CreateNode(System.Xml.XmlNodeType.Element, "Item", null);

                xutil.ParentNodeToAddXmlNodeElement("m_nBorderFill", item.m_nBorderFill, X_Item, xmlDom);

                // ParaGraphs holds one P element per entry of that item's lt_para, in list order.
                // Each P carries only Indent and Left, and an empty lt_para gives an empty
                // ParaGraphs element.
                System.Xml.XmlNode X_ParaGraphs = xmlDom.CreateNode(System.Xml.XmlNodeType.Element, "ParaGraphs", null);
                foreach (var Paraitem in item.lt_para)
                {
                    System.Xml.XmlNode X_P = xmlDom.CreateNode(System.Xml.XmlNodeType.Element, "P", null);
                    xutil.ParentNodeToAddXmlNodeElement("Indent", Paraitem.Indent, X_P, xmlDom);
                    xutil.ParentNodeToAddXmlNodeElement("Left", Paraitem.Left, X_P, xmlDom);
                    X_ParaGraphs.AppendChild(X_P);
                }



                // The paragraph block is appended before ItemFormat, so within Item it follows
                // m_nBorderFill and precedes the text settings.
                X_Item.AppendChild(X_ParaGraphs);

                // The user item's format text is CDATA. The rest mirror the Date fields, with
                // ItemArea written last.
                xutil.ParentNodeToAddXmlNodeCDATAElement("ItemFormat", item.ItemFormat, X_Item, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("ItemFont", item.ItemFont, X_Item, xmlDom);

                xutil.ParentNodeToAddXmlNodeElement("ItemFontColor", item.ItemFontColor, X_Item, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("ItemTxtDeco", item.ItemTxtDeco, X_Item, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("ItemTextAlign", item.ItemTextAlign.ToString(), X_Item, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("ItemMargin", item.ItemMargin.ToString(), X_Item, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("ItemHAlign", item.ItemHAlign.ToString(), X_Item, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("ItemVAlign", item.ItemVAlign.ToString(), X_Item, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("ItemHeight", item.ItemHeight, X_Item, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("ItemSize", item.ItemSize, X_Item, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("ItemUnderLineThickness", item.ItemUnderLineThickness.ToString(), X_Item, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("ItemUnderLineColor", item.ItemUnderLineColor, X_Item, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("ItemFirstPageOnly", item.ItemFirstPageOnly.ToString(), X_Item, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("ItemArea", item.ItemArea.ToString(), X_Item, xmlDom);

                X_UserItems.AppendChild(X_Item);
            }

            // UserItems is appended even when lt_user_items is empty, so the element is always
            // present.
            X_ContentTable.AppendChild(X_UserItems);
            //사용자정의문자 생성완료




            System.Xml.XmlNode X_Table = xmlDom.CreateNode(System.Xml.XmlNodeType.Element, "Table", null);


            // The Table section holds only three values: margin, border thickness and border
            // colour.
            xutil.ParentNodeToAddXmlNodeElement("TableMargin", this.TableMargin, X_Table, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("TableBorderThickness", this.TableBorderThickness, X_Table, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("TableBorderColor", this.TableBorderColor, X_Table, xmlDom);


            X_ContentTable.AppendChild(X_Table);

           

            // TableHeader mixes two kinds of children. The header-wide settings come first,
            // followed by one repeated ColumnHeader per colHeader entry, all appended to the same
            // element.
            System.Xml.XmlNode X_TableHeader = xmlDom.CreateNode(System.Xml.XmlNodeType.Element, "TableHeader", null);

            xutil.ParentNodeToAddXmlNodeElement("HeaderBackGroundColor", this.HeaderBackGroundColor, X_TableHeader, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("HeaderBottomLineThickness", this.HeaderBottomLineThickness, X_TableHeader, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("HeaderBottomLineColor", this.HeaderBottomLineColor, X_TableHeader, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("HeaderSeparatorThickness", this.HeaderSeparatorThickness, X_TableHeader, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("HeaderSeparatorColor", this.HeaderSeparatorColor, X_TableHeader, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("HeaderHeight", this.HeaderHeight, X_TableHeader, xmlDom);
            // The visibility flag and the first-page-only flag are bools, written as "True" or
            // "False".
            xutil.ParentNodeToAddXmlNodeElement("HeaderVisible", this.HeaderVisible.ToString(), X_TableHeader, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("HeaderFirstPageOnly", this.HeaderFirstPageOnly.ToString(), X_TableHeader, xmlDom);
            // The loop writes a ColumnHeader for every colHeader entry, hidden ones included,
            // because HeaderHide is stored as a field rather than used to skip the column.
            foreach (var item in colHeader)
            {
                System.Xml.XmlNode X_ColumnHeader = xmlDom.CreateNode(System.Xml.XmlNodeType.Element, "ColumnHeader", null);

                xutil.ParentNodeToAddXmlNodeElement("HeaderText", item.HeaderText, X_ColumnHeader, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("HeaderFont", item.HeaderFont, X_ColumnHeader, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("HeaderFontColor", item.HeaderFontColor, X_ColumnHeader, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("HeaderMargin", item.HeaderMargin, X_ColumnHeader, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("HeaderHAlign", item.HeaderHAlign.ToString(), X_ColumnHeader, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("HeaderVAlign", item.HeaderVAlign.ToString(), X_ColumnHeader, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("HeaderWidth", item.HeaderWidth, X_ColumnHeader, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("HeaderHide", item.HeaderHide.ToString(), X_ColumnHeader, xmlDom);
                // The tag is "HeaderType", but its value comes from item.nType.
                xutil.ParentNodeToAddXmlNodeElement("HeaderType", item.nType.ToString(), X_ColumnHeader, xmlDom);



                X_TableHeader.AppendChild(X_ColumnHeader);
            }



            X_ContentTable.AppendChild(X_TableHeader);





            // Subtitle holds the format (as CDATA), font, placement, background, top and bottom
            // lines, height, the span flag, and SubtitleImageDicString.
            System.Xml.XmlNode X_Subtitle = xmlDom.CreateNode(System.Xml.XmlNodeType.Element, "Subtitle", null);

            xutil.ParentNodeToAddXmlNodeCDATAElement("SubtitleFormat", this.SubtitleFormat, X_Subtitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("SubtitleFont", this.SubtitleFont, X_Subtitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("SubtitleFontColor", this.SubtitleFontColor, X_Subtitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("SubtitleMargin", this.SubtitleMargin, X_Subtitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("SubtitleHAlign", this.SubtitleHAlign.ToString(), X_Subtitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("SubtitleVAlign", this.SubtitleVAlign.ToString(), X_Subtitle, xmlDom);

            xutil.ParentNodeToAddXmlNodeElement("SubtitleBackGroundColor", this.SubtitleBackGroundColor, X_Subtitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("SubtitleBottomLineThickness", this.SubtitleBottomLineThickness, X_Subtitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("SubtitleBottomLineColor", this.SubtitleBottomLineColor, X_Subtitle, xmlDom);

            xutil.ParentNodeToAddXmlNodeElement("SubtitleTopLineThickness", this.SubtitleTopLineThickness, X_Subtitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("SubtitleTopLineColor", this.SubtitleTopLineColor, X_Subtitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("SubtitleHeight", this.SubtitleHeight, X_Subtitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("EnableSpanSubtitle", this.EnableSpanSubtitle.ToString(), X_Subtitle, xmlDom);
            // SubtitleImageDicString is a single string stored as CDATA.
            xutil.ParentNodeToAddXmlNodeCDATAElement("SubtitleImageDicString", this.SubtitleImageDicString, X_Subtitle, xmlDom);



            X_ContentTable.AppendChild(X_Subtitle);


            // The X_Subtitle variable is reused for a new SubtitleGroup element. The Subtitle node
            // was already appended on the line before, so reassigning the variable leaves it in
            // the document unchanged.
            X_Subtitle = xmlDom.CreateNode(System.Xml.XmlNodeType.Element, "SubtitleGroup", null);

            // SubtitleGroup mirrors Subtitle field for field, but has no image string.
            xutil.ParentNodeToAddXmlNodeCDATAElement("SubtitleGroupFormat", this.SubtitleGroupFormat, X_Subtitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("SubtitleGroupFont", this.SubtitleGroupFont, X_Subtitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("SubtitleGroupFontColor", this.SubtitleGroupFontColor, X_Subtitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("SubtitleGroupMargin", this.SubtitleGroupMargin, X_Subtitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("SubtitleGroupHAlign", this.SubtitleGroupHAlign.ToString(), X_Subtitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("SubtitleGroupVAlign", this.SubtitleGroupVAlign.ToString(), X_Subtitle, xmlDom);

            xutil.ParentNodeToAddXmlNodeElement("SubtitleGroupBackGroundColor", this.SubtitleGroupBackGroundColor, X_Subtitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("SubtitleGroupBottomLineThickness", this.SubtitleGroupBottomLineThickness, X_Subtitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("SubtitleGroupBottomLineColor", this.SubtitleGroupBottomLineColor, X_Subtitle, xmlDom);

            xutil.ParentNodeToAddXmlNodeElement("SubtitleGroupTopLineThickness", this.SubtitleGroupTopLineThickness, X_Subtitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("SubtitleGroupTopLineColor", this.SubtitleGroupTopLineColor, X_Subtitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("SubtitleGroupHeight", this.SubtitleGroupHeight, X_Subtitle, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("EnableSpanSubtitleGroup", this.EnableSpanSubtitleGroup.ToString(), X_Subtitle, xmlDom);
            // SubtitleGroup follows Subtitle directly inside ContentTable.
            X_ContentTable.AppendChild(X_Subtitle);

            // Contents holds the row-level settings first: second-row visibility, background,
            // first-row and second-row line and separator styles, height and max lines, media
            // logo, media sorting and hiding, and highlight colours. Per-column cell elements are
            // appended after these.
            System.Xml.XmlNode X_Contents = xmlDom.CreateNode(System.Xml.XmlNodeType.Element, "Contents", null);


            // ArticleCell2ndVisible is saved as a flag, but the second-row cell elements below are
            // written whatever its value.
            xutil.ParentNodeToAddXmlNodeElement("ArticleCell2ndVisible", this.ArticleCell2ndVisible.ToString(), X_Contents, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("ContentsBackGroundColor", this.ContentsBackGroundColor, X_Contents, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("ContentsRowLineThickness", this.ContentsRowLineThickness, X_Contents, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("ContentsRowLineColor", this.ContentsRowLineColor, X_Contents, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("ContentsSeparatorThickness", this.ContentsSeparatorThickness, X_Contents, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("ContentsSeparatorColor", this.ContentsSeparatorColor, X_Contents, xmlDom);

            xutil.ParentNodeToAddXmlNodeElement("ContentsRowLineThickness2nd", this.ContentsRowLineThickness2nd, X_Contents, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("ContentsRowLineColor2nd", this.ContentsRowLineColor2nd, X_Contents, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("ContentsSeparatorThickness2nd", this.ContentsSeparatorThickness2nd, X_Contents, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("ContentsSeparatorColor2nd", this.ContentsSeparatorColor2nd, X_Contents, xmlDom);




            xutil.ParentNodeToAddXmlNodeElement("ContentsHeight", this.ContentsHeight, X_Contents, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("ContentsMaxLine", this.ContentsMaxLine, X_Contents, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("UseMediaLogo", this.UseMediaLogo.ToString(), X_Contents, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("MediaLogoHeight", this.MediaLogoHeight, X_Contents, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("MediaLogoWidth", this.MediaLogoWidth, X_Contents, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("LogoFillMode", LogoFillMode, X_Contents, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("EnableMediaSort", this.EnableMediaSort.ToString(), X_Contents, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("EnableSameMediaHide", this.EnableSameMediaHide.ToString(), X_Contents, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("EnableSameMediaBottomLineHide", this.EnableSameMediaBottomLineHide.ToString(), X_Contents, xmlDom);

            xutil.ParentNodeToAddXmlNodeElement("EnableContentsHighlightText", this.EnableContentsHighlightText.ToString(), X_Contents, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("ContentsHighlightTextColor", this.ContentsHighlightTextColor, X_Contents, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("EnableContentsHighlightBackground", this.EnableContentsHighlightBackground.ToString(), X_Contents, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("ContentsHighlightBackgroundColor", this.ContentsHighlightBackgroundColor, X_Contents, xmlDom);





            // The loop counts by colHeader, not colArticleCell, but indexes colArticleCell[i].
            // colArticleCell therefore needs at least colHeader.Count entries, or the indexer
            // throws and nothing is saved. Each column writes an ArticleCell immediately followed
            // by an ArticleCell2nd, so the two kinds interleave. For example, three columns give
            // ArticleCell, ArticleCell2nd, ArticleCell, ArticleCell2nd, ArticleCell,
            // ArticleCell2nd.
            for (int i = 0; i < this.colHeader.Count; i++)
            {
                System.Xml.XmlNode X_ArticleCell = xmlDom.CreateNode(System.Xml.XmlNodeType.Element, "ArticleCell", null);

                // The cell text format is CDATA. The other cell fields are plain, with the
                // alignment fields and CellHide converted by ToString.
                xutil.ParentNodeToAddXmlNodeCDATAElement("CellTextFormat", this.colArticleCell[i].CellTextFormat, X_ArticleCell, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("CellFont", this.colArticleCell[i].CellFont, X_ArticleCell, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("CellTextColor", this.colArticleCell[i].CellTextColor, X_ArticleCell, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("CellMargin", this.colArticleCell[i].CellMargin, X_ArticleCell, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("CellHAlign", this.colArticleCell[i].CellHAlign.ToString(), X_ArticleCell, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("CellVAlign", this.colArticleCell[i].CellVAlign.ToString(), X_ArticleCell, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("CellTextAlign", this.colArticleCell[i].CellTextAlign.ToString(), X_ArticleCell, xmlDom);

                xutil.ParentNodeToAddXmlNodeElement("CellWidth", this.colArticleCell[i].CellWidth, X_ArticleCell, xmlDom);
                xutil.ParentNodeToAddXmlNodeElement("CellHide", this.colArticleCell[i].CellHide.ToString(), X_ArticleCell, xmlDom);

                X_Contents.AppendChild(X_ArticleCell);

                // When colArticleCell2nd is empty, or its count differs from colArticleCell's, the
                // second-row cell is written as a copy of first-row cell i. For example, 4
                // first-row cells and 3 second-row cells give four ArticleCell2nd elements that
                // duplicate the first row, and none of the 3 second-row entries are saved.
                if (this.colArticleCell2nd.Count == 0 || this.colArticleCell2nd.Count != this.colArticleCell.Count)
                {
                    // This branch reads colArticleCell[i] for every field, so the second-row
                    // element is an exact duplicate of the first-row element for this column.
                    X_ArticleCell = xmlDom.CreateNode(System.Xml.XmlNodeType.Element, "ArticleCell2nd", null);

                    xutil.ParentNodeToAddXmlNodeCDATAElement("CellTextFormat", this.colArticleCell[i].CellTextFormat, X_ArticleCell, xmlDom);
                    xutil.ParentNodeToAddXmlNodeElement("CellFont", this.colArticleCell[i].CellFont, X_ArticleCell, xmlDom);
                    xutil.ParentNodeToAddXmlNodeElement("CellTextColor", this.colArticleCell[i].CellTextColor, X_ArticleCell, xmlDom);
                    xutil.ParentNodeToAddXmlNodeElement("CellMargin", this.colArticleCell[i].CellMargin, X_ArticleCell, xmlDom);
                    xutil.ParentNodeToAddXmlNodeElement("CellHAlign", this.colArticleCell[i].CellHAlign.ToString(), X_ArticleCell, xmlDom);
                    xutil.ParentNodeToAddXmlNodeElement("CellVAlign", this.colArticleCell[i].CellVAlign.ToString(), X_ArticleCell, xmlDom);
                    xutil.ParentNodeToAddXmlNodeElement("CellTextAlign", this.colArticleCell[i].CellTextAlign.ToString(), X_ArticleCell, xmlDom);

                    xutil.ParentNodeToAddXmlNodeElement("CellWidth", this.colArticleCell[i].CellWidth, X_ArticleCell, xmlDom);
                    xutil.ParentNodeToAddXmlNodeElement("CellHide", this.colArticleCell[i].CellHide.ToString(), X_ArticleCell, xmlDom);

                    X_Contents.AppendChild(X_ArticleCell);

                }
                else
                {
                    // Here the two lists have equal, non-zero counts, so colArticleCell2nd[i]
                    // holds an entry for every i smaller than colArticleCell.Count.
                    X_ArticleCell = xmlDom.CreateNode(System.Xml.XmlNodeType.Element, "ArticleCell2nd", null);

                    xutil.ParentNodeToAddXmlNodeCDATAElement("CellTextFormat", this.colArticleCell2nd[i].CellTextFormat, X_ArticleCell, xmlDom);
                    xutil.ParentNodeToAddXmlNodeElement("CellFont", this.colArticleCell2nd[i].CellFont, X_ArticleCell, xmlDom);
                    xutil.ParentNodeToAddXmlNodeElement("CellTextColor", this.colArticleCell2nd[i].CellTextColor, X_ArticleCell, xmlDom);
                    xutil.ParentNodeToAddXmlNodeElement("CellMargin", this.colArticleCell2nd[i].CellMargin, X_ArticleCell, xmlDom);
                    xutil.ParentNodeToAddXmlNodeElement("CellHAlign", this.colArticleCell2nd[i].CellHAlign.ToString(), X_ArticleCell, xmlDom);
                    xutil.ParentNodeToAddXmlNodeElement("CellVAlign", this.colArticleCell2nd[i].CellVAlign.ToString(), X_ArticleCell, xmlDom);
                    xutil.ParentNodeToAddXmlNodeElement("CellTextAlign", this.colArticleCell2nd[i].CellTextAlign.ToString(), X_ArticleCell, xmlDom);
                    // CellWidth is read from colArticleCell, not colArticleCell2nd. The saved
                    // second-row width therefore always equals the first-row width of the same
                    // column.
                    xutil.ParentNodeToAddXmlNodeElement("CellWidth", this.colArticleCell[i].CellWidth, X_ArticleCell, xmlDom);
                    xutil.ParentNodeToAddXmlNodeElement("CellHide", this.colArticleCell2nd[i].CellHide.ToString(), X_ArticleCell, xmlDom);

                    X_Contents.AppendChild(X_ArticleCell);


                }




            }

            // Contents is attached only after every column pair has been appended to it.
            X_ContentTable.AppendChild(X_Contents);

            // PageNumber is the last section. It stores the format (as CDATA), font, colour,
            // margin, placement and visibility.
            System.Xml.XmlNode X_PageNumber = xmlDom.CreateNode(System.Xml.XmlNodeType.Element, "PageNumber", null);


            xutil.ParentNodeToAddXmlNodeCDATAElement("PageNumberFormat", this.PageNumberFormat, X_PageNumber, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("PageNumberFont", this.PageNumberFont, X_PageNumber, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("PageNumberFontColor", this.PageNumberFontColor, X_PageNumber, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("PageNumberMargin", this.PageNumberMargin, X_PageNumber, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("PageNumberHAlign", this.PageNumberHAlign.ToString(), X_PageNumber, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("PageNumberVAlign", this.PageNumberVAlign.ToString(), X_PageNumber, xmlDom);
            xutil.ParentNodeToAddXmlNodeElement("PageNumberVisible", this.PageNumberVisible.ToString(), X_PageNumber, xmlDom);

            X_ContentTable.AppendChild(X_PageNumber);

            // The finished ContentTable is attached to the root only now, placing it after
            // version, Name and TableID.
            xmlDom.DocumentElement.AppendChild(X_ContentTable);

            // XmlDocument.Save creates or overwrites the file at filepath. Exceptions from
            // building the document or writing the file are not caught here and reach the caller.
            xmlDom.Save(filepath);
        }

        /// <summary>
        /// IsTemplate chooses which folder the archive is read from, and unlodZeroWidthCell is
        /// passed unchanged to LoadFromXML. If the archive or the inner .tab file is missing, the
        /// method returns without loading anything and without throwing.
        /// </summary>
        public void LoadTableFile(bool IsTemplate, bool unlodZeroWidthCell = false)
        {
            // Both names come from TableID. For example, TableID "T01" means the archive "T01.taz"
            // is expected to contain "T01.tab".
            string fileName = this.TableID + ".taz";

            string workTableName = this.TableID + ".tab";

            // The default folder is strTablePath with strID as a subfolder, giving
            // strTablePath\strID.
            string tablePath = window.li.strTablePath + @"\" + window.ui.strID;

            if(IsTemplate)
            {
                // For templates, strTableTemplatePath replaces the whole path, with no strID
                // subfolder.
                tablePath = window.li.strTableTemplatePath;
            }

            // Each call extracts into its own subfolder of strTempPath, named by Util.MakeGUID.
            string tmpFolderPath = window.li.strTempPath + @"\" + new Util().MakeGUID();

            if (!System.IO.Directory.Exists(tmpFolderPath))
            {
                System.IO.Directory.CreateDirectory(tmpFolderPath);
            }

            System.IO.Directory.CreateDirectory(tmpFolderPath);

            // CurTableFolder is set before the archive is checked, so it points at the new folder
            // even when no archive exists and the folder stays empty.
            this.CurTableFolder = tmpFolderPath;

            // A missing archive skips extraction and loading entirely, and the table keeps
            // whatever state it had.
            if (System.IO.File.Exists(tablePath + @"\" + fileName))
            {
                // The using block disposes the ZipFile once extraction ends, even if extracting an
                // entry throws.
                using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(tablePath + @"\" + fileName))
                { 
                    foreach (ZipEntry e in zip)
                    {
                        // Every entry is extracted into the temp folder with the same password
                        // string. ExtractExistingFileAction.OverwriteSilently replaces any file
                        // that already exists there without raising an error.
                        e.ExtractWithPassword(tmpFolderPath, ExtractExistingFileAction.OverwriteSilently, "ZIP_PASSWORD_PLACEHOLDER");
                    }
                }

                // Only the .tab file named after TableID is loaded. Any other extracted entries
                // are left in the folder that CurTableFolder points to.
                if (System.IO.File.Exists(tmpFolderPath + @"\" + workTableName))
                {
                    LoadFromXML(tmpFolderPath + @"\" + workTableName, unlodZeroWidthCell);
                }
            }

        }
    }
}
