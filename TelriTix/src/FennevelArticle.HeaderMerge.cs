/*
 * Builds an article's header metadata and writes images that combine the header image with the
 * article image. HeaderInfoToXML finds the header's size and its logo and text data, either from a
 * fixed height or by laying the cloned header elements out in a hidden WPF window. It appends an
 * "article" XML element, stores the same values in HeaderInfoString, and sets HeaderHeightImgPixel
 * and HeadHeightPixel. The two MergeHeaderAndArticleToFile overloads load the image at
 * ArticleInfoHeaderImagFilePath and the article image, stack the header above the article, and can
 * apply gamma and draw marker rectangles. AdjustMarkerToImage draws the markers onto a copy of a
 * given image, and MakeScrapImageFile chooses a scrap file name from strGUID and hands the saving
 * to SaveToImageFile.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using Image = System.Windows.Controls.Image;
using Orientation = System.Windows.Controls.Orientation;
using TextBlock = System.Windows.Controls.TextBlock;

#endregion

namespace TelriTix;

public partial class FennevelArticle : Grid
{
    /// <summary>
    /// Returns true when there is nothing to write or the element was written. Returns false when
    /// the on-page size does not keep the original image's proportions, or when any step throws.
    /// </summary>
    public bool HeaderInfoToXML(XmlDocument _doc, XmlNode _rootnode)
    {
        // With no article data it returns true at once, without adding an XML node or changing
        // HeaderInfoString.
        if (colArticleData.Count == 0) return true;
        // The measured path is used only when the header is shown and no fixed header height is
        // set. Otherwise HeaderHeightPixel is taken as the header height as it stands.
        var useRatio = false;
        if (bShowFennevelArticleData && HeaderHeightPixel == 0)
            useRatio = true;
        var OrgArticleWidth = (int)ParentArticle.sizeOrgArticlePixel.Width;
        var OrgArticleHeight = (int)ParentArticle.sizeOrgArticlePixel.Height;
        // Both ratios map on-page pixels back to original image pixels. For example, an original
        // of 2000x1000 shown at 500x250 gives 4 and 4, so the code goes on. Shown at 500x260,
        // hRatio falls below 4, the gap is larger than 0.05, and the method returns false.
        var wRatio = OrgArticleWidth / sizeOnPagePixel.Width;
        var hRatio = OrgArticleHeight / sizeOnPagePixel.Height;
        // hRatio later scales the header height into image pixels, so both axes must share nearly
        // the same scale for that result to hold.
        if (wRatio - hRatio > 0.05 || wRatio - hRatio < -0.05)
            return false;
        try
        {
            Image logoimg = null;
            TextBlock dateTextBlock = null;
            if (useRatio)
            {
                // This is a 3x3 layout grid: auto-sized rows and columns around a fixed centre
                // cell that matches the visible article region. Panels for the header and its
                // sides sit around that cell.
                var layoutGrid = new Grid();
                layoutGrid.RowDefinitions.Add(new RowDefinition());
                layoutGrid.RowDefinitions.Last().Height = GridLength.Auto;

                layoutGrid.RowDefinitions.Add(new RowDefinition());
                var height = sizeOnPagePixel.Height;
                // The centre row height is the page height minus the cut offset and the cut
                // height, each scaled by page/original height. Example: page 250, original 1000
                // (scale 0.25), cut Y 40, cut height 800 gives 250 - 10 - 200 = 40.
                var rectHeight = (height - rectArticleCut.Y * (sizeOnPagePixel.Height / ParentArticle.sizeOrgArticlePixel.Height)) -
                                 rectArticleCut.Height * (sizeOnPagePixel.Height / ParentArticle.sizeOrgArticlePixel.Height);
                layoutGrid.RowDefinitions.Last().Height = new GridLength(rectHeight);
                layoutGrid.RowDefinitions.Add(new RowDefinition());
                layoutGrid.RowDefinitions.Last().Height = GridLength.Auto;

                layoutGrid.ColumnDefinitions.Add(new ColumnDefinition());
                layoutGrid.ColumnDefinitions.Last().Width = GridLength.Auto;

                layoutGrid.ColumnDefinitions.Add(new ColumnDefinition());
                var width = sizeOnPagePixel.Width;
                // The centre column width uses the same formula horizontally, with the cut X
                // offset and cut width scaled by page/original width.
                var rectWidth = (width - rectArticleCut.X *
                                 (sizeOnPagePixel.Width / ParentArticle.sizeOrgArticlePixel.Width)) -
                                rectArticleCut.Width * (sizeOnPagePixel.Width / ParentArticle.sizeOrgArticlePixel.Width);
                layoutGrid.ColumnDefinitions.Last().Width = new GridLength(rectWidth);
                layoutGrid.ColumnDefinitions.Add(new ColumnDefinition());
                layoutGrid.ColumnDefinitions.Last().Width = GridLength.Auto;
                // topgrid sits in row 0 above the centre column and stacks two auto rows: a wrap
                // panel for logos first, then the vertical top panel.
                var topgrid = new Grid();
                topgrid.Name = "TopGridPanel";
                topgrid.Height = double.NaN;
                var topRow = new RowDefinition();
                topRow.Height = GridLength.Auto;
                var topRow2 = new RowDefinition();
                topRow2.Height = GridLength.Auto;

                topgrid.RowDefinitions.Add(topRow);
                topgrid.RowDefinitions.Add(topRow2);
                topgrid.SetValue(Grid.ColumnProperty, 1);
                topgrid.SetValue(Grid.RowProperty, 0);
                layoutGrid.Children.Add(topgrid);
                // Logos land in this wrap panel only when LogoExMode is on; otherwise they go into
                // the top panel like other elements.
                var upperLogoPanel = new WrapPanel
                {
                    Name = "LogoUpperFennevelPanel",
                    Orientation = Orientation.Horizontal,
                    HorizontalAlignment = HorizontalAlignment.Left
                };
                upperLogoPanel.SetValue(Grid.RowProperty, 0);
                topgrid.Children.Add(upperLogoPanel);
                var toppanel = new FennevelPanel();
                toppanel.Name = "TopFennevelPanel";
                toppanel.Orientation = Orientation.Vertical;
                toppanel.SetValue(Grid.RowProperty, 1);
                topgrid.Children.Add(toppanel);

                // The bottom panel sits in row 2 of the centre column, and the left and right
                // panels sit in row 1 on either side of the centre cell.
                var bottompanel = new FennevelPanel();
                bottompanel.Orientation = Orientation.Vertical;
                bottompanel.SetValue(Grid.ColumnProperty, 1);
                bottompanel.SetValue(Grid.RowProperty, 2);
                layoutGrid.Children.Add(bottompanel);

                var leftpanel = new FennevelPanel();
                leftpanel.Orientation = Orientation.Horizontal;
                leftpanel.SetValue(Grid.ColumnProperty, 0);
                leftpanel.SetValue(Grid.RowProperty, 1);
                layoutGrid.Children.Add(leftpanel);

                var rightpanel = new FennevelPanel();
                rightpanel.Orientation = Orientation.Horizontal;
                rightpanel.SetValue(Grid.ColumnProperty, 2);
                rightpanel.SetValue(Grid.RowProperty, 1);
                layoutGrid.Children.Add(rightpanel);

                // Each item with both a grid position and a data type is cloned into a UI element.
                // The logo and info elements are also kept in variables for the XML output.
                foreach (var articleData in colArticleData)
                    if (articleData.GridPosition != ArticleDataGridPosition.None &&
                        articleData.articleDataType != ArticleDataType.None)
                    {
                        UIElement element = null;
                        if (articleData is ArticleImageData)
                        {
                            element = (articleData as ArticleImageData).CloneImage();
                        }
                        else if (articleData is ArticleLogoData)
                        {
                            // When several logo items exist, logoimg keeps the last one in
                            // colArticleData order.
                            element = (articleData as ArticleLogoData).CloneImage(this);
                            logoimg = (Image)element;
                        }
                        else if (articleData is ArticleTextData)
                        {
                            element = (articleData as ArticleTextData).CloneTextBlock();
                        }
                        else if (articleData is ArticleInfoData)
                        {
                            element = (articleData as ArticleInfoData).CloneTextBlock();
                            // Likewise, dateTextBlock keeps the last ArticleInfoData clone. Its
                            // text and font supply the XML fields below.
                            dateTextBlock = (TextBlock)element;
                        }

                        // The element's position is stored as an attached value for FennevelPanel
                        // to use when it arranges its children.
                        FennevelPanel.SetFennevelPanelPosition(element, articleData.FennevelPanelPosition);

                        switch (articleData.GridPosition)
                        {
                            case ArticleDataGridPosition.Top:
                            {
                                // In LogoExMode, a margin of 3 on the right and bottom spaces
                                // neighbouring logos in the wrap panel. Every other top element
                                // stacks in toppanel.
                                if (articleData.articleDataType == ArticleDataType.Logo && LogoExMode)
                                {
                                    (element as Image).Margin = new Thickness(0, 0, 3, 3);
                                    upperLogoPanel.Children.Add(element);
                                }
                                else
                                {
                                    toppanel.Children.Add(element);
                                }
                            }
                                break;
                        }
                    }

                // WPF computes ActualWidth and ActualHeight only for elements that have been laid
                // out in a shown visual tree. Showing a temporary window at 10000,10000 runs that
                // layout away from the usual visible area.
                var tempwin = new Window
                {
                    Content = layoutGrid,
                    Left = 10000,
                    Top = 10000
                };
                tempwin.Show();
                tempwin.InvalidateArrange();

                // The header size is the measured size of toppanel alone. It does not include the
                // upper logo wrap panel.
                var finalWidth = toppanel.ActualWidth;
                var finalHeight = toppanel.ActualHeight;


                var logoname = logoimg.Source.ToString().Replace("file:///", "");
                // The logo box is written as the fixed location 0,0 with size 90x25, whatever the
                // real logo size is.
                double logowidth = 90;
                double logoheight = 25;

                // The font style is "bold" for Bold or SemiBold weight and "normal" for every
                // other weight.
                var sText = dateTextBlock.Text;
                var sfontFamily = dateTextBlock.FontFamily.ToString();
                var sfontsize = dateTextBlock.FontSize.ToString();
                var sfontStyle = "normal";
                if (dateTextBlock.FontWeight == FontWeights.Bold || dateTextBlock.FontWeight == FontWeights.SemiBold)
                    sfontStyle = "bold";

                // hideval is "1" when the header data is hidden. It is used only in the semicolon
                // string; the XML gets the boolean headerHide instead.
                var hideval = "0";
                if (!bShowFennevelArticleData)
                    hideval = "1";

                // The element holds serial, guid, header size, gamma, logo name and box, text,
                // font family, size, style and the hide flag. It is appended under _rootnode.
                var xUtil = new XmlUtil();
                var nd = _doc.CreateNode(XmlNodeType.Element, "article", null);
                xUtil.ParentNodeToAddXmlNodeElement("serial", ParentArticle.strSerial, nd, _doc);
                xUtil.ParentNodeToAddXmlNodeElement("guid", strGUID, nd, _doc);
                xUtil.ParentNodeToAddXmlNodeElement("headerWidth", finalWidth, nd, _doc);
                xUtil.ParentNodeToAddXmlNodeElement("headerHeight", finalHeight, nd, _doc);
                xUtil.ParentNodeToAddXmlNodeElement("gamma", fGammaValue.ToString(), nd, _doc);
                xUtil.ParentNodeToAddXmlNodeElement("logoName", Path.GetFileName(logoname), nd, _doc);
                xUtil.ParentNodeToAddXmlNodeElement("logoLocation",
                    "" + 0 + "," + 0 + "," + logowidth + "," + logoheight, nd, _doc);
                xUtil.ParentNodeToAddXmlNodeElement("text", sText, nd, _doc);
                xUtil.ParentNodeToAddXmlNodeElement("fontFamily", sfontFamily, nd, _doc);
                xUtil.ParentNodeToAddXmlNodeElement("fontSize", sfontsize, nd, _doc);
                xUtil.ParentNodeToAddXmlNodeElement("fontStyle", sfontStyle, nd, _doc);
                xUtil.ParentNodeToAddXmlNodeElement("headerHide", !bShowFennevelArticleData, nd, _doc);
                _rootnode.AppendChild(nd);

                // HeaderInfoString keeps the same values, separated by semicolons in this order:
                // width;height;gamma;logo;box;text;family;size;style;hide. A trailing semicolon
                // follows, and the box itself is comma-separated.
                var strheadinfo = new StringBuilder();
                strheadinfo.Append(finalWidth);
                strheadinfo.Append(";");
                strheadinfo.Append(finalHeight);
                strheadinfo.Append(";");
                strheadinfo.Append(fGammaValue.ToString());
                strheadinfo.Append(";");
                strheadinfo.Append(Path.GetFileName(logoname));
                strheadinfo.Append(";");
                strheadinfo.Append("" + 0 + "," + 0 + "," + logowidth + "," + logoheight);
                strheadinfo.Append(";");
                strheadinfo.Append(sText);
                strheadinfo.Append(";");
                strheadinfo.Append(sfontFamily);
                strheadinfo.Append(";");
                strheadinfo.Append(sfontsize);
                strheadinfo.Append(";");
                strheadinfo.Append(sfontStyle);
                strheadinfo.Append(";");
                strheadinfo.Append(hideval);
                strheadinfo.Append(";");
                HeaderInfoString = strheadinfo.ToString();
                // This converts the measured header height into original image pixels. For
                // example, 30 on-page pixels with hRatio 4 gives 120.
                HeaderHeightImgPixel = (int)(finalHeight * hRatio);
                HeadHeightPixel = finalHeight;
                // Content is detached and the grid's children are cleared before closing, so the
                // cloned elements no longer belong to the layout grid.
                tempwin.Content = null;
                layoutGrid.Children.Clear();
                tempwin.Close();
            }
            else
            {
                // In the fixed-height path, elements are cloned only to find the logo and info
                // data. No layout runs, and positions are not set.
                foreach (var articleData in colArticleData)
                    if (articleData.GridPosition != ArticleDataGridPosition.None &&
                        articleData.articleDataType != ArticleDataType.None)
                    {
                        UIElement element = null;
                        if (articleData is ArticleImageData)
                        {
                            element = (articleData as ArticleImageData).CloneImage();
                        }
                        else if (articleData is ArticleLogoData)
                        {
                            element = (articleData as ArticleLogoData).CloneImage(this);
                            logoimg = (Image)element;
                        }
                        else if (articleData is ArticleTextData)
                        {
                            element = (articleData as ArticleTextData).CloneTextBlock();
                        }
                        else if (articleData is ArticleInfoData)
                        {
                            element = (articleData as ArticleInfoData).CloneTextBlock();
                            dateTextBlock = (TextBlock)element;
                        }
                    }

                // Width comes from the on-page width, and height comes from the stored
                // HeaderHeightPixel. Both are written as strings.
                var finalWidth = sizeOnPagePixel.Width.ToString();
                var finalHeight = HeaderHeightPixel.ToString();

                var logoname = logoimg.Source.ToString().Replace("file:///", "");
                double logowidth = 90;
                double logoheight = 25;

                var sText = dateTextBlock.Text;
                var sfontFamily = dateTextBlock.FontFamily.ToString();
                var sfontsize = dateTextBlock.FontSize.ToString();
                var sfontStyle = "normal";
                if (dateTextBlock.FontWeight == FontWeights.Bold || dateTextBlock.FontWeight == FontWeights.SemiBold)
                    sfontStyle = "bold";

                var hideval = "0";
                if (!bShowFennevelArticleData)
                    hideval = "1";

                var xUtil = new XmlUtil();
                var nd = _doc.CreateNode(XmlNodeType.Element, "article", null);
                xUtil.ParentNodeToAddXmlNodeElement("serial", ParentArticle.strSerial, nd, _doc);
                xUtil.ParentNodeToAddXmlNodeElement("guid", strGUID, nd, _doc);
                xUtil.ParentNodeToAddXmlNodeElement("headerWidth", finalWidth, nd, _doc);
                xUtil.ParentNodeToAddXmlNodeElement("headerHeight", finalHeight, nd, _doc);
                xUtil.ParentNodeToAddXmlNodeElement("gamma", fGammaValue.ToString(), nd, _doc);
                xUtil.ParentNodeToAddXmlNodeElement("logoName", Path.GetFileName(logoname), nd, _doc);
                xUtil.ParentNodeToAddXmlNodeElement("logoLocation",
                    "" + 0 + "," + 0 + "," + logowidth + "," + logoheight, nd, _doc);
                xUtil.ParentNodeToAddXmlNodeElement("text", sText, nd, _doc);
                xUtil.ParentNodeToAddXmlNodeElement("fontFamily", sfontFamily, nd, _doc);
                xUtil.ParentNodeToAddXmlNodeElement("fontSize", sfontsize, nd, _doc);
                xUtil.ParentNodeToAddXmlNodeElement("fontStyle", sfontStyle, nd, _doc);
                xUtil.ParentNodeToAddXmlNodeElement("headerHide", !bShowFennevelArticleData, nd, _doc);
                _rootnode.AppendChild(nd);

                var strheadinfo = new StringBuilder();
                strheadinfo.Append(finalWidth);
                strheadinfo.Append(";");
                strheadinfo.Append(finalHeight);
                strheadinfo.Append(";");
                strheadinfo.Append(fGammaValue.ToString());
                strheadinfo.Append(";");
                strheadinfo.Append(Path.GetFileName(logoname));
                strheadinfo.Append(";");
                strheadinfo.Append("" + 0 + "," + 0 + "," + logowidth + "," + logoheight);
                strheadinfo.Append(";");
                strheadinfo.Append(sText);
                strheadinfo.Append(";");
                strheadinfo.Append(sfontFamily);
                strheadinfo.Append(";");
                strheadinfo.Append(sfontsize);
                strheadinfo.Append(";");
                strheadinfo.Append(sfontStyle);
                strheadinfo.Append(";");
                strheadinfo.Append(hideval);
                strheadinfo.Append(";");
                HeaderInfoString = strheadinfo.ToString();
                // The fixed height is converted to image pixels the same way: HeaderHeightPixel 30
                // with hRatio 4 gives 120.
                HeaderHeightImgPixel = (int)(HeaderHeightPixel * hRatio);
                HeadHeightPixel = HeaderHeightPixel;
            }
        }
        catch (Exception ex)
        {
            // Any failure is logged by its message only and reported as false.
            Trace.WriteLine(ex.Message);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Works only for PaperArticle mode. It returns "" when a path is empty, a file is missing, or
    /// drawing fails; otherwise it returns the path of a new JPEG in the scrap folder.
    /// </summary>
    public string MergeHeaderAndArticleToFile(bool EnableHighlight)
    {
        if (ParentArticle.nArticleMode != ArticleMode.PaperArticle)
            return "";
        if (ArticleInfoHeaderImagFilePath == "" || ParentArticle.strArticleImageLocalPath == "")
            return "";
        if (!File.Exists(ArticleInfoHeaderImagFilePath) || !File.Exists(ParentArticle.strArticleImageLocalPath))
            return "";
        // If a file with the article path plus ".gamma" exists, it is drawn unchanged. Without
        // one, gamma is applied while drawing, unless fGammaValue is 1 or 0.
        var artfile = ParentArticle.strArticleImageLocalPath;
        var todogamma = false;
        if (File.Exists(artfile + ".gamma"))
            artfile += ".gamma";
        else if (fGammaValue != 1.0f && fGammaValue != 0.0f) todogamma = true;
        try
        {
            var imgheader = System.Drawing.Image.FromFile(ArticleInfoHeaderImagFilePath);
            var imgmain = System.Drawing.Image.FromFile(artfile);
            // The canvas takes the article's width and the two heights added together. Example: a
            // 800x60 header over a 1000x1500 article gives 1000x1560, with the header filling the
            // left 800 pixels.
            var mergedimage = new System.Drawing.Bitmap(imgmain.Width, imgheader.Height + imgmain.Height);
            // The output resolution is forced to 96 dpi on both axes.
            if (mergedimage.VerticalResolution != 96 || mergedimage.HorizontalResolution != 96)
                mergedimage.SetResolution(96, 96);
            using (var graphics = System.Drawing.Graphics.FromImage(mergedimage))
            {
                graphics.DrawImage(imgheader, 0, 0, imgheader.Width, imgheader.Height);
                if (todogamma)
                {
                    var imageAttributes = new System.Drawing.Imaging.ImageAttributes();
                    imageAttributes.SetGamma(fGammaValue);
                    // In this DrawImage overload, the three points are the destination's
                    // upper-left, upper-right and lower-left corners. The Rectangle is the source
                    // area, here the whole article image, and ImageAttributes applies the gamma.
                    var destPara = new System.Drawing.Point[3];
                    destPara[0] = new System.Drawing.Point(0, imgheader.Height);
                    destPara[1] = new System.Drawing.Point(imgmain.Width, imgheader.Height);
                    destPara[2] = new System.Drawing.Point(0, imgmain.Height + imgheader.Height);
                    var destinationRectangle =
                        new System.Drawing.Rectangle(0, 0, imgmain.Width, imgmain.Height);
                    var temp = new System.Drawing.Bitmap(imgmain.Width, imgmain.Height);
                    graphics.DrawImage(imgmain, destPara,
                        destinationRectangle, System.Drawing.GraphicsUnit.Pixel,
                        imageAttributes);
                }
                else
                {
                    graphics.DrawImage(imgmain, 0, imgheader.Height, imgmain.Width, imgmain.Height);
                }

                // Marker coordinates are relative to the article image, so each one moves down by
                // the header height. A marker at Y 100 under a 60-pixel header is drawn at Y 160.
                if (EnableHighlight)
                    foreach (var marker in colMarker)
                    {
                        System.Drawing.Rectangle r1 =
                            new System.Drawing.Rectangle(marker.markerRect.X,
                                marker.markerRect.Y + imgheader.Height, marker.markerRect.Width,
                                marker.markerRect.Height);
                        graphics.FillRectangle(new System.Drawing.SolidBrush(marker.colorMarkerFillColor), r1);
                        graphics.DrawRectangle(
                            new System.Drawing.Pen(marker.colorMarkerStrokeColor, (float)marker.dMarkerStrokeThickness),
                            r1);
                    }

                // Image.FromFile keeps its source file locked until the image is disposed.
                // Releasing both images here frees the header and article files.
                try
                {
                    imgheader.Dispose();
                    imgheader = null;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }

                try
                {
                    imgmain.Dispose();
                    imgmain = null;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }

                graphics.Dispose();
            }

            // The output name is a fresh GUID with no extension, placed in the scrap folder; any
            // file with that name is deleted first.
            var filename = mainWindow.li.strScrapArticlePath + Path.DirectorySeparatorChar + new Util().MakeGUID();
            if (File.Exists(filename))
                File.Delete(filename);

            mergedimage.Save(filename, System.Drawing.Imaging.ImageFormat.Jpeg);
            try
            {
                mergedimage.Dispose();
                mergedimage = null;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            // A collection is forced after the large bitmaps are released.
            GC.Collect();
            return filename;
        }
        catch (Exception ex)
        {
            Trace.WriteLine(ex.Message);
        }

        GC.Collect();
        return "";
    }

    /// <summary>
    /// Writes to the caller's path in the format chosen by ext, with optional margins, scaling and
    /// an outline. It returns the saved pixel size, or null on a missing file or failure. Unlike
    /// the first overload, it does not check the article mode.
    /// </summary>
    public Size? MergeHeaderAndArticleToFile(string filepath, bool EnableHighlight, string ext, int quality,
        double sizeratio, int margin_top = 0, int margin_bottom = 0, int margin_left = 0, int margin_right = 0,
        bool OutLineEnable = false)
    {
        if (ArticleInfoHeaderImagFilePath == "" || ParentArticle.strArticleImageLocalPath == "")
            return null;
        if (!File.Exists(ArticleInfoHeaderImagFilePath) || !File.Exists(ParentArticle.strArticleImageLocalPath))
            return null;
        var artfile = ParentArticle.strArticleImageLocalPath;
        var todogamma = false;
        if (File.Exists(artfile + ".gamma"))
            artfile += ".gamma";
        else if (fGammaValue != 1.0f && fGammaValue != 0.0f) todogamma = true;
        try
        {
            var imgheader = System.Drawing.Image.FromFile(ArticleInfoHeaderImagFilePath);
            var imgmain = System.Drawing.Image.FromFile(artfile);
            // Margins widen and heighten the canvas. Example: a 1000x1500 article, a 60-pixel
            // header and margins of 10 on every side give 1020x1580.
            var mergedimage = new System.Drawing.Bitmap(imgmain.Width + margin_left + margin_right,
                imgheader.Height + imgmain.Height + margin_top + margin_bottom);
            if (mergedimage.VerticalResolution != 96 || mergedimage.HorizontalResolution != 96)
                mergedimage.SetResolution(96, 96);
            using (var graphics = System.Drawing.Graphics.FromImage(mergedimage))
            {
                // Clearing to white colours the margins and any area right of a header narrower
                // than the article.
                graphics.Clear(System.Drawing.Color.White);
                graphics.DrawImage(imgheader, margin_left, margin_top, imgheader.Width, imgheader.Height);
                if (todogamma)
                {
                    var imageAttributes = new System.Drawing.Imaging.ImageAttributes();
                    imageAttributes.SetGamma(fGammaValue);
                    var destPara = new System.Drawing.Point[3];
                    // These are the same three destination corners as in the first overload, moved
                    // by the left and top margins.
                    destPara[0] = new System.Drawing.Point(margin_left, imgheader.Height + margin_top);
                    destPara[1] = new System.Drawing.Point(imgmain.Width + margin_left, imgheader.Height + margin_top);
                    destPara[2] = new System.Drawing.Point(margin_left, imgmain.Height + imgheader.Height + margin_top);
                    var destinationRectangle =
                        new System.Drawing.Rectangle(0, 0, imgmain.Width, imgmain.Height);
                    var temp = new System.Drawing.Bitmap(imgmain.Width, imgmain.Height);
                    graphics.DrawImage(imgmain, destPara,
                        destinationRectangle, System.Drawing.GraphicsUnit.Pixel,
                        imageAttributes);
                }
                else
                {
                    graphics.DrawImage(imgmain, margin_left, imgheader.Height + margin_top, imgmain.Width,
                        imgmain.Height);
                }

                if (EnableHighlight)
                    foreach (var marker in colMarker)
                    {
                        // Markers move by the left margin horizontally, and by the header height
                        // plus the top margin vertically.
                        System.Drawing.Rectangle r1 =
                            new System.Drawing.Rectangle(marker.markerRect.X + margin_left,
                                marker.markerRect.Y + imgheader.Height + margin_top, marker.markerRect.Width,
                                marker.markerRect.Height);
                        graphics.FillRectangle(new System.Drawing.SolidBrush(marker.colorMarkerFillColor), r1);
                        graphics.DrawRectangle(
                            new System.Drawing.Pen(marker.colorMarkerStrokeColor, (float)marker.dMarkerStrokeThickness),
                            r1);
                    }

                if (OutLineEnable)
                {
                    // The outline is inset by half its thickness so the whole stroke stays inside
                    // the bitmap. With thickness 4 the rectangle starts at 2,2 and measures
                    // width-4 by height-4; with thickness 3, truncation gives an inset of 1 and a
                    // size of width-3.
                    var pen = new System.Drawing.Pen(mainWindow.setting.colorArticleOutline,
                        mainWindow.setting.fArticleOutlineThickness);
                    var halfthickness = (int)(mainWindow.setting.fArticleOutlineThickness / 2);
                    graphics.DrawRectangle(pen,
                        new System.Drawing.Rectangle(halfthickness, halfthickness, mergedimage.Width - (int)mainWindow.setting.fArticleOutlineThickness,
                            mergedimage.Height - (int)mainWindow.setting.fArticleOutlineThickness));
                }

                try
                {
                    imgheader.Dispose();
                    imgheader = null;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }

                try
                {
                    imgmain.Dispose();
                    imgmain = null;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }

                graphics.Dispose();
            }

            // PNG is the default encoder. ext is upper-cased and its dots removed; BMP or BITMAP,
            // JPEG or JPG, and PNG pick their encoders, and any other value keeps PNG. The quality
            // parameter is passed whatever the format.
            var ici = GetEncoderInfo("image/png");
            var ep = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality,
                quality);
            ext = ext.ToUpper();
            switch (ext.Replace(".", ""))
            {
                case "BITMAP":
                case "BMP":
                    ici = GetEncoderInfo("image/bmp");
                    break;
                case "JPEG":
                case "JPG":
                    ici = GetEncoderInfo("image/jpeg");
                    break;
                case "PNG":
                    ici = GetEncoderInfo("image/png");
                    break;
            }

            var eps = new System.Drawing.Imaging.EncoderParameters(1);
            eps.Param[0] = ep;
            // Any ratio other than 1 resamples the result. For example, 0.5 turns 1020x1580 into
            // 510x790.
            if (sizeratio != 1)
                mergedimage = new System.Drawing.Bitmap(mergedimage, (int)(mergedimage.Width * sizeratio),
                    (int)(mergedimage.Height * sizeratio));
            mergedimage.Save(filepath, ici, eps);
            // The returned size is that of the bitmap actually saved, so it reflects the scaling.
            var ret = new Size(mergedimage.Width, mergedimage.Height);
            try
            {
                mergedimage.Dispose();
                mergedimage = null;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            GC.Collect();
            return ret;
        }
        catch (Exception ex)
        {
            Trace.WriteLine(ex.Message);
        }

        GC.Collect();
        return null;
    }

    /// <summary>
    /// Saves a JPEG copy of filepath at quality 90, with markers drawn on it, to filepath plus
    /// ".marker". It returns that path, or "" if any step fails.
    /// </summary>
    public string AdjustMarkerToImage(string filepath)
    {
        var filename = filepath + ".marker";
        try
        {
            // An earlier marker file is removed first. A failure later therefore leaves no old
            // file behind along with the "" result.
            if (File.Exists(filename))
                File.Delete(filename);
            var bitmap = new System.Drawing.Bitmap(filepath);
            var ici = GetEncoderInfo("image/jpeg");
            var ep = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality,
                90L);
            var eps = new System.Drawing.Imaging.EncoderParameters(1);
            eps.Param[0] = ep;
            using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                foreach (var marker in colMarker)
                {
                    // Stroke and fill colours are rebuilt channel by channel with FromArgb. The
                    // stroke colour serves both the pen and a second brush.
                    System.Drawing.Pen p1 = new System.Drawing.Pen(
                        System.Drawing.Color.FromArgb(marker.colorMarkerStrokeColor.A,
                            marker.colorMarkerStrokeColor.R, marker.colorMarkerStrokeColor.G,
                            marker.colorMarkerStrokeColor.B),
                        (float)marker.dMarkerStrokeThickness);
                    System.Drawing.SolidBrush b1 = new System.Drawing.SolidBrush(
                        System.Drawing.Color.FromArgb(marker.colorMarkerFillColor.A, marker.colorMarkerFillColor.R,
                            marker.colorMarkerFillColor.G, marker.colorMarkerFillColor.B));
                    System.Drawing.SolidBrush b2 = new System.Drawing.SolidBrush(
                        System.Drawing.Color.FromArgb(marker.colorMarkerStrokeColor.A,
                            marker.colorMarkerStrokeColor.R, marker.colorMarkerStrokeColor.G,
                            marker.colorMarkerStrokeColor.B));
                    // Marker coordinates are used as they are, because the drawing is on the given
                    // image itself, with no header above it.
                    System.Drawing.Rectangle r1 = new System.Drawing.Rectangle(marker.markerRect.X,
                        marker.markerRect.Y, marker.markerRect.Width, marker.markerRect.Height);
                    // FillMode fills with the fill colour, StrokeMode outlines with the stroke
                    // colour and thickness, and LineMode fills with the stroke colour. Any other
                    // mode draws nothing.
                    switch (marker.mode)
                    {
                        case Marker.MakerMode.FillMode:
                            graphics.FillRectangle(b1, r1);
                            break;
                        case Marker.MakerMode.StrokeMode:
                            graphics.DrawRectangle(p1, r1);
                            break;
                        case Marker.MakerMode.LineMode:
                            graphics.FillRectangle(b2, r1);
                            break;
                    }
                }

                // The result goes to a different file, since GDI+ cannot save an image over the
                // file it was loaded from while that file is still open.
                bitmap.Save(filename, ici, eps);
                graphics.Dispose();
                bitmap.Dispose();
                bitmap = null;
            }
        }
        catch (Exception ex)
        {
            filename = "";
            Trace.WriteLine(ex.Message);
        }

        return filename;
    }


    /// <summary>
    /// Renders this article to a scrap image named after strGUID and records its path. It returns
    /// true only when SaveToImageFile returns a size.
    /// </summary>
    public bool MakeScrapImageFile(bool DrawHighlight = true, bool DrawArticleInfo = true, string ext = "jpg",
        int quality = 90)
    {
        var ret = false;
        try
        {
            // The recorded path is cleared first, so it stays empty if saving fails or throws.
            strScrapImageFilePath = "";
            var filename = mainWindow.li.strScrapArticlePath + Path.DirectorySeparatorChar + strGUID;
            if (File.Exists(filename))
            {
                try
                {
                    File.Delete(filename);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
            // A file still present here means the delete above failed. A new GUID is then made and
            // stored in strGUID, so the article's GUID changes.
            if (File.Exists(filename))
            {
                var NewGuid = new Util().MakeGUID();
                filename = mainWindow.li.strScrapArticlePath + Path.DirectorySeparatorChar + NewGuid;
                strGUID = NewGuid;
            }
            var savedSize = SaveToImageFile(filename, ext, quality, DrawHighlight, DrawArticleInfo);
            if (savedSize != null)
            {
                strScrapImageFilePath = filename;
                // For text box articles, the scrap image also becomes the article's local image
                // path.
                if (ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                {
                    ParentArticle.strArticleImageLocalPath = filename;
                }
                ret = true;
            }

            return ret;
        }
        catch (Exception ex)
        {
            Trace.WriteLine(ex.Message);
            // The HResult is logged as eight hex digits, followed by the help link, source, stack
            // trace and target site. The method then returns false.
            var strErrMsg =
                $"FennevelArticle.MakeScrapImageFile() Error Mgs: {ex.Message} (code : 0x{ex.HResult:X8})";
            Log4NetUtil.LogMessageToFile(LogLevel.Error, strErrMsg);
            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);
        }

        return ret;
    }
}
