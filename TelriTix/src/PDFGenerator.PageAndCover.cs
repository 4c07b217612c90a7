/*
 * Builds pages of the shared PdfDocument held in pdoc, and predicts how many pages a contents
 * table will take. CalcTablePageCount only measures: it adds up scaled row heights without drawing
 * anything. AddPage and PlaceCover each append a page and set current_page to it, so any later
 * drawing goes onto that page; AddPage lays a background on it through
 * ApplyBackgroundOnCurrentPage. PlaceCover unpacks the selected cover package into the temp folder
 * and reads its XML through GetPDFCoverItemFromXml and GetAritlceFromXml. It then draws each item,
 * scaling edit-page pixels to page points through adj_dpi_x, adj_dpi_y and a per-page factor, and
 * TextToImage turns a text box into a bitmap when text boxes are drawn as images.
 */
using Ionic.Zip;
using Spire.Pdf;
using Spire.Pdf.Actions;
using Spire.Pdf.Graphics;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;

namespace TelriTix
{
    public partial class PDFGenerator
    {
        /// <summary>
        /// Returns the number of pages the table rows fill, which is at least 1; an empty colScrap
        /// gives 1. Every table height is a share of the page height in thousandths. A row that
        /// would pass the bottom limit is left for the next page rather than counted on the current
        /// one.
        /// </summary>
        public int CalcTablePageCount(ContentsTable table, bool rotate)
        {
            // One unit of table height in points: with a page 842 points high, a unit is 0.842, so
            // a MainTitleHeight of 50 takes 42.1 points.
            double current_height = current_Size.Height / 1000.0;

            int nPageCount = 1;
            int nMax = table.colScrap.Count;
            int n = 0;
            bool bNextPage = false;
            // RERUN stays true while rows remain; the outer loop ends once the inner loop has
            // placed the last row.
            bool RERUN = true;
            while (RERUN)
            {
                if (!(n < nMax))
                {
                    RERUN = false;
                    break;
                }

                if (!RERUN)
                    break;

                bNextPage = false;

                // Running y position on the page being measured; it restarts at 0 for each page.
                double chk_height = 0;

                // The title, and likewise the date and header below, count on page 1, and on later
                // pages only when their FirstPageOnly flag is false.
                if (nPageCount == 1 || table.MainTitleFirstPageOnly == false)
                {
                    chk_height += table.MainTitleHeight * current_height;
                }


                if (nPageCount == 1 || table.DateFirstPageOnly == false)
                {
                    chk_height += (table.DateHeight * current_height);
                }

                // Lowest y a row may reach: the page height less the bottom margin. On rotated
                // pages the width stands in, because the page is turned, while the unit still
                // comes from the height.
                double endPixel = current_Size.Height - (table.TableMargin.Bottom * current_height);
                if (rotate)
                {
                    endPixel = current_Size.Width - (table.TableMargin.Bottom * current_height);
                }

                if (table.HeaderVisible)
                {
                    if (nPageCount == 1 || table.HeaderFirstPageOnly == false)
                    {
                        chk_height += (table.HeaderHeight * current_height);
                        // If the title, date and header alone pass the limit, the page count goes
                        // up and the page is measured again with the larger nPageCount, so
                        // first-page-only parts drop out; n does not move.
                        if (chk_height > endPixel)
                        {
                            nPageCount++;
                            bNextPage = true;
                            continue;

                        }
                    }
                }

                // Rows start below the top margin, which is added after the title, date and
                // header.
                chk_height += table.TableMargin.Top * current_height;

                while (true)
                {
                    if (!(n < nMax))
                    {
                        RERUN = false;
                        break;
                    }

                    FennevelArticle sc = table.colScrap[n];

                    // A level 1 subtitle takes the group height; any other subtitle level takes
                    // the plain subtitle height.
                    if (sc.ParentArticle.nArticleMode == ArticleMode.SubTitle)
                    {
                        if (sc.se_subtitle.nSubLevel.Equals(1))
                        {
                            chk_height += (table.SubtitleGroupHeight * current_height);
                        }
                        else
                        {
                            chk_height += (table.SubtitleHeight * current_height);
                        }

                        // The row that overflows is not counted and n stays on it, so it becomes
                        // the first row measured on the next page.
                        if (chk_height > endPixel)
                        {
                            nPageCount++;
                            bNextPage = true;
                            break;
                        }

                        n++;
                    }
                    else
                    {
                        // With a second article cell shown, each article row takes twice the
                        // contents height: 30 units on an 842 point page is 25.26 points, doubled
                        // to 50.52.
                        if (table.ArticleCell2ndVisible)
                        {
                            chk_height += (table.ContentsHeight * current_height * 2);
                        }
                        else
                        {
                            chk_height += (table.ContentsHeight * current_height);
                        }

                        if (chk_height > endPixel)
                        {
                            nPageCount++;
                            bNextPage = true;
                            break;
                        }

                        n++;
                    }
                }

                // Reached when the inner loop ran out of rows; otherwise bNextPage is set and the
                // outer loop measures the next page.
                if (!RERUN)
                    break;

                if (bNextPage)
                    continue;
            }

            return nPageCount;
        }


        /// <summary>
        /// Draws a background image stretched over the whole client area of current_page. Does
        /// nothing when no page has been added yet or no image file is found.
        /// </summary>
        private void ApplyBackgroundOnCurrentPage(ScrapPage sp)
        {
            if (current_page == null)
                return;

            System.Drawing.SizeF pageSize = current_page.GetClientSize();

            string bgImage = "";

            // Rotated pages try the horizontal image first and fall back to the vertical one;
            // upright pages do the reverse. With both paths empty, bgImage stays empty,
            // File.Exists returns false and nothing is drawn.
            if (sp.nRotate != 0)
            {
                if (sp.scrapPageBackground.strPageHorImagePath != "")
                    bgImage = sp.scrapPageBackground.strPageHorImagePath;
                else if (sp.scrapPageBackground.strPageVerImagePath != "")
                    bgImage = sp.scrapPageBackground.strPageVerImagePath;
            }
            else
            {
                if (sp.scrapPageBackground.strPageVerImagePath != "")
                    bgImage = sp.scrapPageBackground.strPageVerImagePath;
                else if (sp.scrapPageBackground.strPageHorImagePath != "")
                    bgImage = sp.scrapPageBackground.strPageHorImagePath;
            }
            if (File.Exists(bgImage))
            {
                string media_path = bgImage;
                current_page.Canvas.DrawImage(PdfImage.FromFile(media_path), new RectangleF(0, 0, pageSize.Width, pageSize.Height));
            }
        }

        /// <summary>
        /// Appends a page sized from current_Size, which holds the upright size; any nonzero
        /// nRotate swaps width and height for a landscape page. The new page becomes current_page,
        /// so the background and anything drawn afterward go onto it.
        /// </summary>
        public void AddPage(ScrapPage sp)
        {
            if (!sp.nRotate.Equals(0))
            {
                current_page = pdoc.Pages.Add(new System.Drawing.SizeF((current_Size.Height), (current_Size.Width)), new PdfMargins());
            }
            else
            {
                current_page = pdoc.Pages.Add(current_Size, new PdfMargins());
            }

            ApplyBackgroundOnCurrentPage(sp);

            //Background는 이미지가 없다면.. 이미지 그리지 않습니다. 그냥 넘어갑것..
        }

        /// <summary>
        /// Reads one cover item's placement, page size and z order from its XML node. Missing nodes
        /// leave the point at the origin, the size empty and the order at its default. Returns null
        /// when the node has no Article child, so callers skip such items.
        /// </summary>
        PDFCoverItem GetPDFCoverItemFromXml(XmlNode ParentNode, string tempfolder)
        {
            PDFCoverItem localValue = new PDFCoverItem();

            Util localUtil = new Util();

            localValue.defpos = new System.Windows.Point();

            XmlNode node = ParentNode.SelectSingleNode("pointOnPagePixel");
            if (node != null)
            {
                localValue.defpos = localUtil.StringToPoint(node.InnerText);
            }

            node = ParentNode.SelectSingleNode("sizeOnPagePixel"); 
            localValue.defPagePixel = new System.Windows.Size();
            if (node != null)
            {
                localValue.defPagePixel = localUtil.StringToSize(node.InnerText);
            }
            
            node = ParentNode.SelectSingleNode("nZOrder");
            if (node != null)
            {
                // Convert.ToInt32 throws on text that is not a whole number, and that exception
                // leaves this method.
                localValue.order = Convert.ToInt32(node.InnerText);
            }

            node = ParentNode.SelectSingleNode("Article");
            if (node != null)
            {
                localValue.article = GetAritlceFromXml(node, tempfolder);
            }

            // GetAritlceFromXml always returns an article, so null here only means the Article
            // node was absent.
            if (localValue.article == null)
            {
                localValue = null;
            }

            return localValue;
        }


        /// <summary>
        /// Builds an Article from its XML node; the mode, media date and media data go to the
        /// constructor, and the other values are set afterward. Missing nodes keep their defaults;
        /// Enum.Parse, bool.Parse and double.Parse throw on text they cannot read.
        /// </summary>
        Article GetAritlceFromXml(XmlNode ParentNode, string tempfolder)
        {
            Util localUtil = new Util();

            string tempSerial = "";

            XmlNode node = ParentNode.SelectSingleNode("strSerial");
            if (node != null)
            {
                tempSerial = node.InnerText;
            }

            // PaperArticle is the mode used when the node has no nArticleMode child.
            ArticleMode tempMode = ArticleMode.PaperArticle;
            node = ParentNode.SelectSingleNode("nArticleMode");
            if (node != null)
            {
                tempMode = (ArticleMode)Enum.Parse(typeof(ArticleMode), node.InnerText);
            }
            string tempArt_MediaDate = "";
            node = ParentNode.SelectSingleNode("strMediaDate");
            if (node != null)
            {
                tempArt_MediaDate = node.InnerText;
            }

            string tempArt_MediaData = "";
            node = ParentNode.SelectSingleNode("strMediaData");
            if (node != null)
            {
                tempArt_MediaData = node.InnerText;
            }

            Article new_article = null;
            new_article = new Article(window.si, window, tempMode, tempArt_MediaDate, tempArt_MediaData);
            new_article.strSerial = tempSerial;
            new_article.nArticleMode = tempMode;

            node = ParentNode.SelectSingleNode("strTitle");
            if (node != null)
            {
                new_article.strTitle = node.InnerText;
            }

            node = ParentNode.SelectSingleNode("strContents");
            if (node != null)
            {
                new_article.strContents = node.InnerText;
            }
            node = ParentNode.SelectSingleNode("sizeOrgArticlePixel");
            if (node != null)
            {
                new_article.sizeOrgArticlePixel = localUtil.StringToSize(node.InnerText);
            }

            // The image path is joined to tempfolder when that folder exists, as for an unpacked
            // cover, and otherwise to the program's scrap article folder.
            if (new_article.nArticleMode == ArticleMode.ImageArticle)
            {
                node = ParentNode.SelectSingleNode("strArticleImageLocalPath");
                if (node != null)
                {
                    if (tempfolder != "" && Directory.Exists(tempfolder))
                    {
                        new_article.strArticleImageLocalPath = tempfolder + Path.DirectorySeparatorChar + node.InnerText;
                    }
                    else
                    {
                        new_article.strArticleImageLocalPath = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + node.InnerText;
                    }
                }
            }

            if (new_article.nArticleMode == ArticleMode.TextBoxArticle)
            {

                node = ParentNode.SelectSingleNode("strTBText");
                if (node != null)
                {
                    new_article.strTBText = node.InnerText;
                }

                node = ParentNode.SelectSingleNode("ftTBFont");
                if (node != null)
                {
                    new_article.ftTBFont = localUtil.StringToFont(node.InnerText);
                }

                node = ParentNode.SelectSingleNode("szTB");
                if (node != null)
                {
                    new_article.szTB = localUtil.StringToSize(node.InnerText);
                }

                node = ParentNode.SelectSingleNode("ptTBPosition"); 
                if (node != null)
                {
                    new_article.ptTBPosition = localUtil.StringToPoint(node.InnerText);
                }

                node = ParentNode.SelectSingleNode("colTBText");
                if (node != null)
                {
                    new_article.colTBText = localUtil.StringToColor(node.InnerText);
                }

                // alignTBTextBlock is mapped first, and alignHorTBTextBox overwrites it when
                // present, so that node wins when both exist. A text alignment other than left,
                // center or right leaves the horizontal alignment as it was.
                node = ParentNode.SelectSingleNode("alignTBTextBlock");
                if (node != null)
                {
                    System.Windows.TextAlignment tempTextAlignment = (System.Windows.TextAlignment)Enum.Parse(typeof(System.Windows.TextAlignment), node.InnerText);
                    if (tempTextAlignment == System.Windows.TextAlignment.Left)
                    {
                        new_article.alignHorTBTextBox = System.Windows.HorizontalAlignment.Left;
                    }
                    else if (tempTextAlignment == System.Windows.TextAlignment.Center)
                    {
                        new_article.alignHorTBTextBox = System.Windows.HorizontalAlignment.Center;
                    }
                    else if (tempTextAlignment == System.Windows.TextAlignment.Right)
                    {
                        new_article.alignHorTBTextBox = System.Windows.HorizontalAlignment.Right;
                    }
                }

                node = ParentNode.SelectSingleNode("alignHorTBTextBox");
                if (node != null)
                {
                    new_article.alignHorTBTextBox = (System.Windows.HorizontalAlignment)Enum.Parse(typeof(System.Windows.HorizontalAlignment), node.InnerText);
                }

                node = ParentNode.SelectSingleNode("alignVerTBTextBox");
                if (node != null)
                {
                    new_article.alignVerTBTextBox = (System.Windows.VerticalAlignment)Enum.Parse(typeof(System.Windows.VerticalAlignment), node.InnerText);
                }

                node = ParentNode.SelectSingleNode("isTBBackgroundTransparent");
                if (node != null)
                {
                    new_article.isTBBackgroundTransparent = bool.Parse(node.InnerText);
                }

                node = ParentNode.SelectSingleNode("colTBTextBackground");
                if (node != null)
                {
                    new_article.colTBTextBackground = localUtil.StringToColor(node.InnerText);
                }

                node = ParentNode.SelectSingleNode("colTBBorder");
                if (node != null)
                {
                    new_article.colTBBorder = localUtil.StringToColor(node.InnerText);
                }

                node = ParentNode.SelectSingleNode("dTBBorderLineThickness");
                if (node != null)
                {
                    new_article.dTBBorderLineThickness = double.Parse(node.InnerText);
                }
            }

            return new_article;
        }

        /// <summary>
        /// Renders a text box article to a white bitmap of ImageSize pixels at 96 dpi, so one
        /// edit-page pixel is one bitmap pixel. The text starts at the top edge, and long lines are
        /// not wrapped because no maximum width is set. Vertical alignment and underline are not
        /// applied here.
        /// </summary>
        public System.Drawing.Image TextToImage(Article article, System.Windows.Size ImageSize)
        {
            RenderTargetBitmap resizedImage;
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext drawingContext = drawingVisual.RenderOpen();

            resizedImage = new RenderTargetBitmap(
                (int)ImageSize.Width,
                (int)ImageSize.Height,
                96, // DPI_X
                96, // DPI_Y
                PixelFormats.Pbgra32
            );

            System.Windows.FontStyle fontstyle = System.Windows.FontStyles.Normal;
            if (article.ftTBFont.Italic == true)
            {
                fontstyle = System.Windows.FontStyles.Italic;
            }

            // The white fill comes first, so the bitmap has an opaque background whatever the
            // article's transparency setting.
            drawingContext.DrawRectangle(new SolidColorBrush(Colors.White), null, new System.Windows.Rect(ImageSize));

            FormattedText ftext = new FormattedText(
                article.GetTextBoxArticleString("", null, false, false),
                CultureInfo.CurrentCulture,
                System.Windows.FlowDirection.LeftToRight,
                new Typeface(new System.Windows.Media.FontFamily(article.ftTBFont.FontFamily.ToString()), fontstyle, article.ftTBFont.Bold == true ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Regular, System.Windows.FontStretches.Normal),
                article.ftTBFont.Size,
                new SolidColorBrush(article.colTBText));

            System.Windows.Point ptText = new System.Windows.Point();
            // Right and center alignment shift the text by the free width, clamped to 0 when the
            // text is as wide as the image or wider. Example: a 300 pixel image with 120 pixel
            // text gives x = 180 for right and x = 90 for center; left leaves x at 0.
            if(article.alignHorTBTextBox == System.Windows.HorizontalAlignment.Right)
            {
                ptText = new System.Windows.Point(((ImageSize.Width - ftext.Width) <= 0) ? 0 : (ImageSize.Width - ftext.Width), 0);
            }
            else if (article.alignHorTBTextBox == System.Windows.HorizontalAlignment.Center)
            { 
                ptText = new System.Windows.Point(((ImageSize.Width - ftext.Width) <= 0) ? 0 : ((ImageSize.Width - ftext.Width) / 2), 0); 
            }
            drawingContext.DrawText(ftext, ptText);

            // The drawing context must be closed before rendering, or the visual holds no content
            // to render.
            drawingContext.Close();
            resizedImage.Render(drawingVisual);

            return ImageTools.BitmapSourceToBitmap(resizedImage);
        }
        /// <summary>
        /// Adds a cover page for the cover whose name matches the SelectCover name in the user's
        /// cover INI, unpacking its package into the temp folder and drawing its background and
        /// items. Returns without adding a page when the INI lists no covers. If several entries
        /// share the selected name, each adds its own page.
        /// </summary>
        public void PlaceCover(bool EnableTextBoxToImage, bool PDFBookmarkMake, bool sukgan_exist, bool gapan_exist)
        {
            Util localUtil = new Util();
            string cover_path = window.li.strCoverPath + Path.DirectorySeparatorChar + window.ui.strID;
            INI ini = new INI("Cover" + Path.DirectorySeparatorChar + window.ui.strID + Path.DirectorySeparatorChar + "Cover");
            int ncount = ini.GetInteger("Cover", "Count", 0);

            if (ncount == 0)
            {
                return;
            }

            string selected_cover = ini.GetString("SelectCover", "Name"); //표지에서 선택된 것
            for (int i = 0; i < ncount; i++)
            {
                // Section names carry i as two digits: i = 7 reads "CoverList07" and i = 12 reads
                // "CoverList12".
                string coverName = ini.GetString("CoverList" + (i / 10).ToString() + (i % 10).ToString(), "Name");
                if (selected_cover.Equals(coverName))
                {
                    string cover_file = ini.GetString("CoverList" + (i / 10).ToString() + (i % 10).ToString(), "File");

                    // The unpack folder is named after the package file minus its last four
                    // characters, the extension; "spring.coz", for example, unpacks into "spring"
                    // under the temp folder.
                    string temp_path = window.li.strTempPath + Path.DirectorySeparatorChar + cover_file.Substring(0, cover_file.Length - 4);
                    using (ZipFile zip = ZipFile.Read(cover_path + Path.DirectorySeparatorChar + cover_file))
                    {
                        foreach (ZipEntry e in zip)
                        {
                            // Files left from an earlier unpack are overwritten, so a reused
                            // folder gets the package's current contents.
                            e.ExtractWithPassword(temp_path, ExtractExistingFileAction.OverwriteSilently, "ZIP_PASSWORD_PLACEHOLDER");
                        }
                    }



                    XmlDocument scrapXML = new XmlDocument();
                    // The cover XML has the package's name with ".cov" in place of ".coz" and sits
                    // at the top of the unpacked folder.
                    scrapXML.Load(temp_path + "\\" + cover_file.Replace(".coz", ".cov"));

                    XmlNode datapage = scrapXML.SelectSingleNode("/Fennevel/Scrap/ScrapPage");
                    int rotate = 0;
                    XmlNode rotate_node = datapage.SelectSingleNode("nRotate");
                    if (rotate_node != null)
                    {
                        rotate = int.Parse(rotate_node.InnerText);
                    }
                    XmlNode bg = datapage.SelectSingleNode("ScrapBackground");
                    string ver_image_str = "";
                    XmlNode bg_node = bg.SelectSingleNode("strCoverVerImagePath");
                    if (bg_node != null)
                    {
                        ver_image_str = bg_node.InnerText;
                    }

                    string hor_image_str = "";
                    bg_node = bg.SelectSingleNode("strCoverHorImagePath");
                    if (bg_node != null)
                    {
                        hor_image_str = bg_node.InnerText;
                    }

                    string bg_image = "";
                    // Unlike AddPage, the cover takes only the image that matches its orientation,
                    // with no fallback to the other one, and only rotate 0 gives an upright page.
                    if (rotate == 0)
                    {
                        //세로
                        bg_image = ver_image_str;
                        current_page = pdoc.Pages.Add(current_Size, new PdfMargins());
                    }
                    else
                    {
                        bg_image = hor_image_str;
                        current_page = pdoc.Pages.Add(new System.Drawing.SizeF((current_Size.Height), (current_Size.Width)), new PdfMargins());
                    }
                    System.Drawing.SizeF pageSize = current_page.GetClientSize();

                    // Only the file name of the stored path is kept, and the image is looked for
                    // in the package's ScrapArticle folder. The joined path is never empty, so
                    // File.Exists alone decides whether a background is drawn.
                    bg_image = temp_path + Path.DirectorySeparatorChar + "ScrapArticle" + Path.DirectorySeparatorChar + Path.GetFileName(bg_image);

                    if (bg_image != "" && File.Exists(bg_image))
                    {
                        PdfImage pImage2 = PdfImage.FromFile(bg_image);
                        current_page.Canvas.DrawImage(pImage2, new System.Drawing.RectangleF(0, 0, pageSize.Width, pageSize.Height));
                    }

                    //Article
                    XmlNodeList artinfo = scrapXML.SelectNodes("/Fennevel/Scrap/ScrapPage/FennevelArticle");
                    List<PDFCoverItem> pdfcoveritemlist = new List<PDFCoverItem>();
                    foreach (XmlNode d in artinfo)
                    {
                        PDFCoverItem ndi = GetPDFCoverItemFromXml(d, temp_path);
                        if (ndi != null)
                        {
                            pdfcoveritemlist.Add(ndi);
                        }
                    }
                    // Items are drawn in the order PDFCoverItemOrderComparer gives, so an item
                    // drawn later covers any earlier item it overlaps.
                    pdfcoveritemlist.Sort(new PDFCoverItemOrderComparer());

                    foreach (PDFCoverItem m in pdfcoveritemlist)
                    {
                        PdfImage pImageOrg = null;
                        if (m.article.strArticleImageLocalPath != "")
                        {
                            // As with the background, the stored path is reduced to its file name
                            // and looked for in the unpacked ScrapArticle folder; a missing file
                            // leaves pImageOrg null.
                            string img_local_path = temp_path + Path.DirectorySeparatorChar + "ScrapArticle" + Path.DirectorySeparatorChar + Path.GetFileName(m.article.strArticleImageLocalPath);
                            if (File.Exists(img_local_path))
                            {
                                pImageOrg = PdfImage.FromFile(img_local_path);
                            }
                        }
                        // Ratio of the size the item was placed at to the article's original size:
                        // an article 400 pixels wide placed at 200 gives 0.5.
                        double area_width_scale_adj = m.defPagePixel.Width / m.article.sizeOrgArticlePixel.Width;
                        double area_height_scale_adj = m.defPagePixel.Height / m.article.sizeOrgArticlePixel.Height;

                        // Points per screen pixel across the page: the page width in points over
                        // the edit-page width in pixels (793 upright, 1122 when rotate is 1),
                        // scaled to the screen dpi and rounded. At 120 dpi adj_dpi_x is 1.25, and
                        // 793 × 1.25 + 0.5 = 991.75 truncates to 991; a 595 point wide page then
                        // gives about 0.6.
                        float adjFont = pageSize.Width / (int)((793 * adj_dpi_x) + 0.5f);
                        if (rotate == 1)
                        {
                            adjFont = pageSize.Width / (int)((1122 * adj_dpi_x) + 0.5f);
                        }

                        //textbox img
                        if (m.article.nArticleMode.Equals(ArticleMode.TextBoxArticle))
                        {
                            // Drawn as an image, the text box is rendered at its original size and
                            // left in pImageOrg, so the image branch below scales and places it
                            // like any other picture.
                            if (EnableTextBoxToImage == true)
                            {
                                pImageOrg = PdfImage.FromImage(TextToImage(m.article, new System.Windows.Size(m.article.sizeOrgArticlePixel.Width, m.article.sizeOrgArticlePixel.Height)));
                            }
                            else
                            {
                                try
                                {
                                    // The pixel-to-point conversion used for all items: position ×
                                    // dpi ratio × adjFont, with size also multiplied by the
                                    // placed-to-original ratio.
                                    RectangleF curTextRect = new RectangleF(
                                        (float)m.defpos.X * adj_dpi_x * adjFont,
                                        (float)m.defpos.Y * adj_dpi_y * adjFont,
                                        (float)((m.article.sizeOrgArticlePixel.Width * adj_dpi_x) * (area_width_scale_adj) * adjFont),
                                        (float)((m.article.sizeOrgArticlePixel.Height * adj_dpi_y) * (area_height_scale_adj) * adjFont));

                                    System.Drawing.FontStyle fontstyle = System.Drawing.FontStyle.Regular;
                                    if (m.article.ftTBFont.Bold == true)
                                    {
                                        fontstyle |= System.Drawing.FontStyle.Bold;
                                    }
                                    if (m.article.ftTBFont.Italic == true)
                                    {
                                        fontstyle |= System.Drawing.FontStyle.Italic;
                                    }
                                    if (m.article.ftTBFont.Underline == true)
                                    {
                                        fontstyle |= System.Drawing.FontStyle.Underline;
                                    }

                                    // The font size goes through the same dpi and adjFont scaling
                                    // as positions, so the text keeps its size relative to the
                                    // box.
                                    PdfTrueTypeFont trueType = new PdfTrueTypeFont(new System.Drawing.Font(m.article.ftTBFont.FontFamily, (float)(m.article.ftTBFont.Size * adj_dpi_x * adjFont), fontstyle, GraphicsUnit.Point), true);

                                    string os_version = Environment.OSVersion.Version.Major.ToString() + "." + Environment.OSVersion.Version.Minor.ToString();
                                    // On Windows versions below 6.2, this font name is loaded from
                                    // the TTF files in the program's font folder, bold or regular
                                    // by the article's Bold flag. Italic and underline are not
                                    // carried over to that font.
                                    if (double.Parse(os_version, CultureInfo.InvariantCulture) < 6.2 && m.article.ftTBFont.Name.Equals("맑은 고딕"))
                                    {
                                        trueType = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory + "font" + Path.DirectorySeparatorChar + (m.article.ftTBFont.Bold ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"), (float)(m.article.ftTBFont.Size * adj_dpi_x * adjFont));
                                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                                    }

                                    // An opaque text box gets a white fill under its text; a
                                    // transparent one shows the background and earlier items
                                    // through.
                                    if (!m.article.isTBBackgroundTransparent)
                                    {
                                        current_page.Canvas.DrawRectangle(new PdfSolidBrush(new PdfRGBColor(255, 255, 255)), curTextRect);
                                    }
                                    string textBoxText = m.article.GetTextBoxArticleString("",null,sukgan_exist,gapan_exist);
                                    PdfTextAlignment pta = PdfTextAlignment.Left;
                                    if (m.article.alignHorTBTextBox == System.Windows.HorizontalAlignment.Center)
                                    {
                                        pta = PdfTextAlignment.Center;
                                    }
                                    else if (m.article.alignHorTBTextBox == System.Windows.HorizontalAlignment.Right)
                                    {
                                        pta = PdfTextAlignment.Right;
                                    }
                                    PdfVerticalAlignment pva = PdfVerticalAlignment.Top;
                                    if(m.article.alignVerTBTextBox == System.Windows.VerticalAlignment.Center)
                                    {
                                        pva = PdfVerticalAlignment.Middle;
                                    }
                                    else if (m.article.alignVerTBTextBox == System.Windows.VerticalAlignment.Bottom)
                                    {
                                        pva = PdfVerticalAlignment.Bottom;
                                    }
                                    // Only the RGB parts of the text color are used, so its alpha
                                    // is dropped, and the text wraps at word breaks inside
                                    // curTextRect.
                                    current_page.Canvas.DrawString(textBoxText, trueType, new PdfSolidBrush(new PdfRGBColor(System.Drawing.Color.FromArgb((int)m.article.colTBText.R,(int)m.article.colTBText.G, (int)m.article.colTBText.B))), curTextRect, new PdfStringFormat(pta, pva) { WordWrap = PdfWordWrapType.Word, LineLimit = false }); 

                                    // The border is drawn only for a positive thickness and a
                                    // color other than white; a white border counts as none.
                                    if (m.article.dTBBorderLineThickness > 0 && m.article.colTBBorder != System.Windows.Media.Colors.White)
                                    {
                                        current_page.Canvas.DrawRectangle(new PdfPen(new PdfRGBColor(System.Drawing.Color.FromArgb((int)m.article.colTBBorder.R, (int)m.article.colTBBorder.G, (int)m.article.colTBBorder.B)), (float)m.article.dTBBorderLineThickness), null, curTextRect);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failing text box is logged and skipped, and the loop goes
                                    // on with the next item, so one bad font does not stop the
                                    // cover.
                                    Trace.WriteLine(ex.Message);
                                    string exceptionstring = "PDFGenerator.PlaceCover() Error Mgs: " + ex.Message.ToString() + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, exceptionstring);
                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());  
                                }
                            }
                        }
                        // Image size in points follows the same chain as text boxes. An image 400
                        // pixels wide at dpi ratio 1.25, scale 0.5 and adjFont 0.6 is 400 × 1.25 ×
                        // 0.5 × 0.6 = 150 points wide.
                        if (pImageOrg != null)
                        {
                            float area_pdf_width = (float)(pImageOrg.Width * adj_dpi_x * area_width_scale_adj * adjFont);
                            float area_pdf_height = (float)(pImageOrg.Height * adj_dpi_y * area_height_scale_adj * adjFont);

                            RectangleF rt = new RectangleF((float)m.defpos.X * adj_dpi_x * adjFont,
                                (float)m.defpos.Y * adj_dpi_y * adjFont,
                                area_pdf_width,
                                area_pdf_height);
                            current_page.Canvas.DrawImage(pImageOrg, rt);
                        }
                    }
                }
            }

            // The bookmark points at current_page. That is the page this method added last or,
            // when no cover name matched, whatever page was current before the call.
            if (PDFBookmarkMake)
            {
                pdoc.Bookmarks.Add("표지").Action = new PdfGoToAction(current_page as PdfNewPage);
            }
        }

        /// <summary>
        /// Returns the first installed image decoder whose format GUID equals format.Guid, or null
        /// when none matches.
        /// </summary>
        private ImageCodecInfo GetEncoder(ImageFormat format)
        {
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();
            foreach (ImageCodecInfo codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }
    }
}
