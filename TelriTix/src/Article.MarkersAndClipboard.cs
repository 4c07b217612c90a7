/*
 * Builds highlight markers for keyword matches on an article image, and copies or saves that
 * article image. GetMarkerListFromKeyword reads two shared pieces of state, the uppercased text in
 * _strAllText and the per-character rectangles in colTextRegion. Character i of the text pairs
 * with rectangle i. When either is empty it first calls DownloadTextRegionData, which posts the
 * article serial to a server and hands the JSON reply to SetTextRegioFromJSON to fill both. The
 * clipboard and save methods first make sure the article file is loaded, meaning its pixel size is
 * non-zero. They then pass the work to FennevelArticle and manage the wait cursor and the result
 * message boxes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.IO;
using System.Windows.Media;
using System.Drawing.Drawing2D;
using Microsoft.Win32;
using System.Linq;
using System.Xml;
using System.Runtime.Serialization.Json;
using System.Text;
using System.ComponentModel;
using System.Diagnostics;
using Color = System.Drawing.Color;

namespace TelriTix
{
    public partial class Article : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Splits the keywords on spaces, uppercases each one and finds every occurrence in the
        /// stored text. For each occurrence it merges the matching characters' rectangles into up
        /// to three boxes: wholeRect for the first character's row, and leftRect and rightRect for
        /// pieces that fall on other rows. Each box with a positive width becomes a Marker unless a
        /// marker for the same word already intersects it. The result is empty when no text data
        /// can be loaded.
        /// </summary>
        public ObservableCollection<Marker> GetMarkerListFromKeyword(string keywords)
        {
            ObservableCollection<Marker> markerList = new ObservableCollection<Marker>();
            // A null keywords string throws here, before any download. A blank or space-only
            // string yields no words, so after the data check the returned list is empty.
            string[] words = keywords.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            // DownloadTextRegionData

            if (this._strAllText == "" || this.colTextRegion.Count == 0)
            {
                // Loads lazily: an empty text or an empty region list triggers one download
                // attempt, and the same test is repeated right after to decide whether to give up.
                DownloadTextRegionData();

                if (this._strAllText == "" || this.colTextRegion.Count == 0)
                {
                    markerList.Clear();
                    // Only on a machine with this exact computer name, a single diagnostic marker
                    // covering the whole article is returned in place of an empty list.
                    if (new Util().GetComputerName() == "VIEWER-PC.example")
                    {
                        if (sizeOrgArticlePixel != null)
                        {
                            // The diagnostic box is added only when both article dimensions exceed
                            // 100 pixels. Its fill is red at alpha 30 and its stroke has alpha 0,
                            // so only a faint tint shows.
                            if (sizeOrgArticlePixel.Width > 100 && sizeOrgArticlePixel.Height > 100)
                            {
                                Rectangle markerRect = new Rectangle(0, 0, (int)sizeOrgArticlePixel.Width, (int)sizeOrgArticlePixel.Height);

                                Marker tempMarker = new Marker();
                                tempMarker.strWord = "WRONG_AREA";
                                tempMarker.colorMarkerFillColor = Color.FromArgb(30, 255, 0, 0);
                                tempMarker.colorMarkerStrokeColor = Color.FromArgb(0, 255, 0, 0);
                                tempMarker.dMarkerStrokeThickness = 4;
                                tempMarker.markerRect = markerRect;

                                markerList.Add(tempMarker);
                            }
                        }
                    }
                    return markerList;
                }
            }

            // Get Highlighter Color
            Color fillColor = window.setting.HighlightFillColor;
            // Both highlight modes below take their colours from these two settings, which are
            // read once per call.
            Color strokeColor = window.setting.HighlightStrokeColor;

            // Get Clip GraphicsPath

            PointCollection pcol = this.GetCoordinateCollection(1, 0, 0);
            // Joins consecutive points of the coordinate collection into a path, whose bounding
            // box gives the article's top-left corner on the page. Character regions are moved by
            // that amount, so markers are relative to the article.
            GraphicsPath path = new GraphicsPath();
            for (int i = 1; i < pcol.Count; i++)
            {
                path.AddLine((float)pcol[i - 1].X, (float)pcol[i - 1].Y, (float)pcol[i].X, (float)pcol[i].Y);
            }

            // Example: if the outline's bounds start at left 120, top 340, a character region at
            // (150, 400) becomes (30, 60) after the Offset below.
            int offsetX = (int)path.GetBounds().Left;
            int offsetY = (int)path.GetBounds().Top;

            // Find all matched text
            string strTemp = this._strAllText.Replace("＆", "&");

            // Marking
            foreach (string strword in words)
            {
                // The stored text is uppercased when it is built, so the keyword must be
                // uppercased too for IndexOf to match.
                string str = strword.ToUpper();

                // The fullwidth ampersand was replaced by a single '&', one character for one, so
                // a match index in strTemp still indexes colTextRegion directly.
                int indexStart = strTemp.IndexOf(str, 0);
                // Walks every occurrence left to right. The next search starts after the current
                // match's end (see the last line of the loop).
                while (indexStart > -1)
                {
                    // All three boxes start as empty rectangles at the origin, and only those that
                    // end up with a positive width produce markers.
                    Rectangle wholeRect = new Rectangle(0, 0, 0, 0);
                    Rectangle leftRect = new Rectangle(0, 0, 0, 0);
                    Rectangle rightRect = new Rectangle(0, 0, 0, 0);
                    for (int i = 0; i < str.Length; i++)
                    {
                        // Rectangle is a struct, so the Offset below moves only this local copy
                        // and leaves colTextRegion unchanged for later calls.
                        Rectangle rt = this.colTextRegion[indexStart + i];

                        rt.Offset(-offsetX, -offsetY);

                        if (i == 0)
                        {
                            wholeRect = rt;
                        }
                        else
                        {
                            // A character on the same row as wholeRect is absorbed by taking the
                            // bounds of both rectangles. Example: (10,20,8,12) and (18,20,9,12)
                            // give (10,20,17,12).
                            if (wholeRect.Top == rt.Top)
                            {
                                GraphicsPath p = new GraphicsPath();
                                p.AddRectangle(wholeRect);
                                p.AddRectangle(rt);
                                RectangleF r = p.GetBounds();
                                wholeRect = new Rectangle((int)r.Left, (int)r.Top, (int)r.Width, (int)r.Height);
                            }
                            else if (wholeRect.Left > rt.Left || wholeRect.Right < rt.Right)
                            {
                                // This branch handles a character on another row that reaches past
                                // wholeRect on the left or right. While leftRect is still empty at
                                // the origin, any wholeRect with a positive left edge is copied
                                // into it here.
                                if (wholeRect.Left > leftRect.Left)
                                    leftRect = wholeRect;
                                if (wholeRect.Right < rightRect.Right)
                                    rightRect = wholeRect;

                                // A character lying between leftRect's right edge and wholeRect's
                                // left edge is merged into leftRect's bounds.
                                if (leftRect.Right < rt.Left && wholeRect.Left > rt.Left)
                                {
                                    GraphicsPath p = new GraphicsPath();
                                    p.AddRectangle(leftRect);
                                    p.AddRectangle(rt);
                                    RectangleF r = p.GetBounds();
                                    leftRect = new Rectangle((int)r.Left, (int)r.Top, (int)r.Width, (int)r.Height);
                                }
                                else if (rightRect.Left > rt.Left && wholeRect.Right < rt.Right)
                                {
                                    // Otherwise a character that starts left of rightRect and
                                    // reaches past wholeRect's right edge is merged into
                                    // rightRect's bounds.
                                    GraphicsPath p = new GraphicsPath();
                                    p.AddRectangle(rightRect);
                                    p.AddRectangle(rt);
                                    RectangleF r = p.GetBounds();
                                    rightRect = new Rectangle((int)r.Left, (int)r.Top, (int)r.Width, (int)r.Height);
                                }
                                else if (wholeRect.Right < rightRect.Right && wholeRect.Left > rt.Left)
                                {
                                    // When wholeRect ends before rightRect and this character
                                    // starts left of wholeRect, wholeRect is replaced by
                                    // rightRect.
                                    wholeRect = rightRect;
                                }
                                else if (rightRect.Right == rt.Right)
                                {
                                    // Shifts wholeRect to start at the character and narrows it by
                                    // the gap to leftRect's right edge. Example: wholeRect X 50
                                    // width 40, leftRect.Right 60, rt.Left 30 gives X 30, width 40
                                    // - 30 = 10.
                                    wholeRect.Width -= (leftRect.Right - rt.Left);
                                    wholeRect.X = rt.Left;
                                }
                            }
                            else if (rightRect.Left < rt.Left && wholeRect.Left < rt.Left && wholeRect.Right < rt.Right)
                            {
                                // A character on another row that sits right of both boxes
                                // replaces rightRect outright rather than being merged into it.
                                rightRect = rt;
                            }
                            else if (leftRect.Right > rt.Right && wholeRect.Left > rt.Left && wholeRect.Right > rt.Right)
                            {
                                // Likewise, a character left of wholeRect and ending before
                                // leftRect's right edge replaces leftRect.
                                leftRect = rt;
                            }
                        }
                    }
                    if (wholeRect.Width > 0)
                    {
                        // The duplicate test needs both an equal word and an intersecting
                        // rectangle. Different keywords may still produce overlapping markers, and
                        // it compares against the box before any underline reshaping.
                        bool bExist = false;
                        foreach (Marker tempMarker in markerList)
                        {
                            if (tempMarker.markerRect.IntersectsWith(wholeRect) == true && tempMarker.strWord == str)
                            {
                                bExist = true;
                                break;
                            }
                        }
                        if (bExist == false)
                        {
                            // Only this whole-row marker is guarded. A failure is written to the
                            // trace and the left and right pieces are still tried.
                            try
                            {
                                Marker tempMarker = new Marker();
                                tempMarker.strWord = str;
                                // In fill mode the box is filled with the fill setting, and the
                                // stroke keeps the stroke colour's RGB at alpha 0, so no outline
                                // is drawn. For a mode that matches neither branch, only thickness
                                // and rectangle are set on the new Marker.
                                if (window.setting.nMarkerDefaultMode == (int)Setting.HIGHLIGHT_MODE.FILLCOLOR)
                                {
                                    tempMarker.colorMarkerFillColor = fillColor;
                                    tempMarker.colorMarkerStrokeColor = Color.FromArgb(0, strokeColor.R, strokeColor.G, strokeColor.B);
                                }
                                else if (window.setting.nMarkerDefaultMode == (int)Setting.HIGHLIGHT_MODE.SUBRAYLINE)
                                {
                                    tempMarker.colorMarkerFillColor = strokeColor;
                                    tempMarker.colorMarkerStrokeColor = Color.FromArgb(0, strokeColor.R, strokeColor.G, strokeColor.B);
                                    tempMarker.mode = Marker.MakerMode.LineMode;
                                    // Underline mode shrinks the box to a 4-pixel strip starting
                                    // one pixel above its bottom. Example: (30,60,40,12) has
                                    // bottom 72, so it becomes (30,71,40,4).
                                    wholeRect = new Rectangle(wholeRect.Left, wholeRect.Bottom - 1, wholeRect.Width, 4);
                                }
                                tempMarker.dMarkerStrokeThickness = 4;
                                tempMarker.markerRect = wholeRect;
                                markerList.Add(tempMarker);
                            }
                            catch(Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }
                        }
                    }
                    // The left-side piece goes through the same duplicate check and colouring as
                    // wholeRect, but without the try block.
                    if (leftRect.Width > 0)
                    {
                        bool bExist = false;
                        foreach (Marker tempMarker in markerList)
                        {
                            if (tempMarker.markerRect.IntersectsWith(leftRect) == true && tempMarker.strWord == str)
                            {
                                bExist = true;
                                break;
                            }
                        }
                        if (bExist == false)
                        {
                            Marker tempMarker = new Marker();
                            tempMarker.strWord = str;
                            if (window.setting.nMarkerDefaultMode == (int)Setting.HIGHLIGHT_MODE.FILLCOLOR)
                            {
                                tempMarker.colorMarkerFillColor = fillColor;
                                tempMarker.colorMarkerStrokeColor = Color.FromArgb(0, strokeColor.R, strokeColor.G, strokeColor.B);
                            }
                            else if (window.setting.nMarkerDefaultMode == (int)Setting.HIGHLIGHT_MODE.SUBRAYLINE)
                            {
                                tempMarker.colorMarkerFillColor = strokeColor;
                                tempMarker.colorMarkerStrokeColor = Color.FromArgb(0, strokeColor.R, strokeColor.G, strokeColor.B);
                                tempMarker.mode = Marker.MakerMode.LineMode;
                                leftRect = new Rectangle(leftRect.Left, leftRect.Bottom - 1, leftRect.Width, 4);
                            }
                            tempMarker.dMarkerStrokeThickness = 4;
                            tempMarker.markerRect = leftRect;
                            markerList.Add(tempMarker);
                        }
                    }
                    // The right-side piece is handled the same way as the left one.
                    if (rightRect.Width > 0)
                    {
                        bool bExist = false;
                        foreach (Marker tempMarker in markerList)
                        {
                            if (tempMarker.markerRect.IntersectsWith(rightRect) == true && tempMarker.strWord == str)
                            {
                                bExist = true;
                                break;
                            }
                        }
                        if (bExist == false)
                        {
                            Marker tempMarker = new Marker();
                            tempMarker.strWord = str;
                            if (window.setting.nMarkerDefaultMode == (int)Setting.HIGHLIGHT_MODE.FILLCOLOR)
                            {
                                tempMarker.colorMarkerFillColor = fillColor;
                                tempMarker.colorMarkerStrokeColor = Color.FromArgb(0, strokeColor.R, strokeColor.G, strokeColor.B);
                            }
                            else if (window.setting.nMarkerDefaultMode == (int)Setting.HIGHLIGHT_MODE.SUBRAYLINE)
                            {
                                tempMarker.colorMarkerFillColor = strokeColor;
                                tempMarker.colorMarkerStrokeColor = Color.FromArgb(0, strokeColor.R, strokeColor.G, strokeColor.B);
                                tempMarker.mode = Marker.MakerMode.LineMode;
                                rightRect = new Rectangle(rightRect.Left, rightRect.Bottom - 1, rightRect.Width, 4);
                            }
                            tempMarker.dMarkerStrokeThickness = 4;
                            tempMarker.markerRect = rightRect;
                            markerList.Add(tempMarker);
                        }
                    }
                    // Occurrences never overlap: searching "AA" in "AAA" finds index 0, then
                    // resumes at index 2 and finds nothing more.
                    indexStart = strTemp.IndexOf(str, indexStart + str.Length);
                }
            }

            // Markers keep the order in which they were found: by keyword first, then by position
            // in the text.
            return markerList;
        }

        /// <summary>
        /// Fetches the character coordinate data for the current article by posting its serial. For
        /// paper articles it passes the reply to SetTextRegioFromJSON. When si is null it returns
        /// without changing anything, and the caller then sees the data still empty.
        /// </summary>
        public void DownloadTextRegionData()
        {
            // Text regions are only fetched for paper articles. Other modes report zero
            // markers.
            if (_nArticleMode != ArticleMode.PaperArticle)
            {
                nMakerCnt = 0;
                return;
            }

            if (this.si == null)
            {
                return;
            }

            // The host name is looked up from si by a service key, and the rest of the address is
            // fixed.
            String URL = "http://" + this.si.GetServerAddress("SM_SERVICE_DB_SERVER") + "/scrapmaster/cp_search_term_highlighter_json.php";
            // The post body carries the article serial plus a newly generated GUID value, so the
            // body differs on every call.
            String strPost = "serial=" + this._strSerial + "&dummy=" + new Util().MakeGUID();
            string strResult = this.si.GetHttpData(URL, strPost, 1, false);

            // An empty reply makes the parser return at once, leaving the text and regions empty.
            SetTextRegioFromJSON(strResult);
        }

        /// <summary>
        /// Turns the JSON reply into text and per-character rectangles, appending to _strAllText
        /// and colTextRegion without clearing them first. The JSON is read as XML through
        /// JsonReaderWriterFactory, and the SearchCoordinateList value is split on "||||" into
        /// entries. Each entry has the form word‡x1,y1,x2,y2. Every character of every accepted
        /// word adds one region, in the same order as its letter in the text.
        /// </summary>
        public void SetTextRegioFromJSON(string strJSON)
        {
            if (strJSON == string.Empty)
                return;

            // nMakerCnt is set to -1 before parsing, and nothing later in this method changes it.
            this.nMakerCnt = -1;

            byte[] buffer = Encoding.UTF8.GetBytes(strJSON);
            XmlDocument doc = new XmlDocument();
            // The reader accepts any document size because the maximum quotas are passed in.
            var reader = JsonReaderWriterFactory.CreateJsonReader(buffer, XmlDictionaryReaderQuotas.Max);

            try
            {
                if (!reader.IsEmptyElement)
                {
                    doc.Load(reader);
                    // Close XmlJsonReader.
                    reader.Close();

                    // "//SearchCoordinateList" takes the first element of that name anywhere in
                    // the tree. If it is missing, InnerText on null throws, and the general catch
                    // at the end ends parsing with nothing appended. Only the &quot;, &gt; and
                    // &lt; entities are turned back into characters.
                    string strValue = doc.SelectSingleNode("//SearchCoordinateList").InnerText.Replace(@"&quot;", @"""").Replace(@"&gt;", @">").Replace(@"&lt;", @"<");

                    // Empty entries are kept by the split but then rejected by the two-part check
                    // below.
                    string[] values = strValue.Split(new string[] { "||||" }, StringSplitOptions.None);

                    // Holds the coordinate strings already used, so a later entry with an
                    // identical coordinate string is skipped.
                    List<string> strSet = new List<string>();
                    // nIndex always points one entry past the current one. It is advanced before
                    // any continue, so the look-ahead stays in step with the foreach.
                    int nIndex = 1;

                    // Collects the words of consecutive entries that share exactly the same box,
                    // and prefixes them to the next entry whose box differs. Example: "A" and "B"
                    // at 10,0,30,20 followed by "C" at 40,0,60,20: A is held, and B becomes "AB"
                    // with that box.
                    StringBuilder onlyTextPiece = new StringBuilder();
                    foreach (var value in values)
                    {
                        try
                        {
                            var strArr = value.Split(new[] { '‡' }, StringSplitOptions.RemoveEmptyEntries);

                            var strArrNext = nIndex < values.Length ? values[nIndex++].Split(new[] { '‡' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];

                            // An entry must split into exactly a word and a coordinate string,
                            // otherwise it is ignored.
                            if (strArr.Count() != 2)
                            {
                                continue;
                            }

                            if (strSet.Count != 0)
                            {
                                if (strSet.Contains(strArr[1]))
                                {
                                    continue;
                                }
                            }

                            // The look-ahead adjustments apply only when the next entry is also
                            // well formed. For the last entry the look-ahead is an empty array.
                            if (strArrNext.Count() == 2)
                            {
                                var textPos = strArr[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                var textPos2 = strArrNext[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                if (textPos.Count() == 4 && textPos2.Count() == 4)
                                {
                                    // A non-numeric coordinate makes Convert.ToInt32 throw. The
                                    // per-entry catch then skips this entry, and parsing goes on
                                    // with the next one.
                                    var x1 = Convert.ToInt32(textPos[0]);
                                    var y1 = Convert.ToInt32(textPos[1]);
                                    var x2 = Convert.ToInt32(textPos[2]);
                                    var y2 = Convert.ToInt32(textPos[3]);

                                    var nextX1 = Convert.ToInt32(textPos2[0]);
                                    var nextY1 = Convert.ToInt32(textPos2[1]);
                                    var nextX2 = Convert.ToInt32(textPos2[2]);
                                    var nextY2 = Convert.ToInt32(textPos2[3]);

                                    // An entry with the same box as the next one is only held for
                                    // merging. It is not recorded in strSet and adds no text or
                                    // regions of its own.
                                    if (x1 == nextX1 && y1 == nextY1 && x2 == nextX2 && y2 == nextY2)
                                    {
                                        onlyTextPiece.Append(strArr[0]);
                                        continue;
                                    }
                                    else
                                    {
                                        if(!string.IsNullOrEmpty(onlyTextPiece.ToString()))
                                        {
                                            strArr[0] = onlyTextPiece.ToString() + strArr[0];
                                            onlyTextPiece.Clear();
                                        }
                                        
                                        // When the next box is on the same row and starts inside
                                        // this one, this box's right edge is cut back to the next
                                        // box's left. Example: 10,0,40,20 followed by 30,0,60,20
                                        // becomes 10,0,30,20.
                                        if (y1 == nextY1 && y2 == nextY2
                                            && x2 > nextX1 && x1 < nextX1)
                                        {
                                            textPos[2] = textPos2[0];
                                            strArr[1] = textPos[0] + "," + textPos[1] + "," + textPos[2] + "," + textPos[3];
                                        }
                                    }
                                }
                            }

                            // The possibly trimmed coordinate string is the one recorded for the
                            // duplicate test.
                            strSet.Add(strArr[1]);
                            string strWord = strArr[0];

                            // Stored uppercased so that GetMarkerListFromKeyword's uppercased
                            // keywords match with IndexOf.
                            this._strAllText += strWord.ToUpper();

                            int nLength = strWord.Length;

                            // Three width classes give each character a relative width: listed
                            // characters weigh 3, 5 or 8 units, and any other character weighs 10.
                            char[] shortMarks = new char[] { '(', ')', '·', '\'', '"', '.', '‘', '’', '“', '”', '[', ']', '1', 'i', 'l', 'I', 'f', 'j', 't' };
                            char[] charMarks = new char[] { ',', '（', '）', '_', '<', '>', ':', '-', ' ', '/', '0', '2', '3', '4', '5', '6', '7', '8', '9', 'a', 'b', 'c', 'd', 'e', 'g', 'h', 'k', 'n', 'o', 'p', 'q', 'r', 's', 'u', 'v', 'x', 'y', 'z', 'J' };
                            char[] alphaMarks = new char[] { '…', 'm', 'w', 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'X', 'Y', 'Z' };

                            int nShortCount = strWord.Count(c => shortMarks.Contains(c));
                            int nCharCount = strWord.Count(c => charMarks.Contains(c));
                            int nAlphaCount = strWord.Count(c => alphaMarks.Contains(c));

                            string[] strSubArr = strArr[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if (strSubArr.Count() != 4)
                                continue;
                            // Building the Rect from two points puts Left at or below Right and
                            // Top at or below Bottom, even if the corners arrive reversed.
                            Rect rt = new Rect(new System.Windows.Point(int.Parse(strSubArr[0]), int.Parse(strSubArr[1])), new System.Windows.Point(int.Parse(strSubArr[2]), int.Parse(strSubArr[3])));
                            int nLeft = (int)rt.Left;
                            int nRight = (int)rt.Right;
                            int nTop = (int)rt.Top;
                            int nBottom = (int)rt.Bottom;
                            
                            // The total weight of the word, which splits the box width among its
                            // characters. Example: "Ab1" weighs 8 + 5 + 3 = 16. With a box 160
                            // pixels wide that is 10 pixels per unit, so the characters start at
                            // 0, 80 and 130 with widths 80, 50 and 30.
                            int nScale = (nLength - nCharCount - nAlphaCount - nShortCount) * 10 + nShortCount * 3 + nCharCount * 5 + nAlphaCount * 8;
                            int nIndexPos = 0;

                            foreach (var w in strWord)
                            {
                                // The checks are separate ifs, not else-ifs, so a character found
                                // in several lists takes the width of the last matching list.
                                int nLetterLength = 10;
                                if (shortMarks.Contains(w))
                                {
                                    nLetterLength = 3;
                                }
                                if (charMarks.Contains(w))
                                {
                                    nLetterLength = 5;
                                }
                                if (alphaMarks.Contains(w))
                                {
                                    nLetterLength = 8;
                                }

                                // The offset is the running weight times pixels per unit.
                                // Convert.ToInt32 rounds the float to the nearest integer rather
                                // than truncating it.
                                int nLeftAdjust = nLeft + Convert.ToInt32((((float)(nRight - nLeft)) / nScale) * nIndexPos);
                                Rectangle region = new Rectangle(nLeftAdjust, nTop, Convert.ToInt32((((float)(nRight - nLeft)) / nScale) * nLetterLength), nBottom - nTop);

                                // Regions are added in the same order as the word's characters
                                // were appended to _strAllText, which keeps index i of both
                                // aligned.
                                colTextRegion.Add(region);
                                nIndexPos += nLetterLength;
                            }
                        }
                        catch(Exception ex)
                        {
                            // A failing entry is only traced, and the remaining entries are still
                            // processed.
                            Trace.WriteLine(ex.Message);
                        }
                    }
                }
            }
            catch (XmlException e)
            {
                // A malformed JSON document fails in Load before any entry is read, so the text
                // and regions are left as they were.
                string msg = e.Message;
            }
            catch (Exception e)
            {
                // Other failures, such as a missing SearchCoordinateList node, are also swallowed
                // here without any message.
                string msg = e.Message;
            }
        }

        /// <summary>
        /// 기사 이미지 클립보드에 복사 (기사보기창이 열려있는 경우)
        /// </summary>
        public void CopyOnlineImageToClipboard(bool bFileUse, string strImageLocalPath)
        {
            // With bFileUse false, the article is rendered to a temporary JPEG, and
            // ExtendedArticleImageMakeWindow is used when the renderer returns an empty name. The
            // file is copied only if it exists afterwards. With bFileUse true, the given file is
            // copied only if it exists, and otherwise nothing is shown.
            try
            {
                if (bFileUse == false)
                {
                        string localPathTemp = "";
                        // The temporary file goes in li's temp folder under a fresh GUID name, so
                        // repeated copies never reuse a path.
                        localPathTemp = localPathTemp + window.li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".jpg";
                    Mouse.OverrideCursor = Cursors.Wait;

                        // "NO_DATA" aborts with no message. An empty result falls back to the
                        // image window. Any other result goes straight to the file check.
                        string strRetFileName = ImageTools.ArticleHtmlToImageFile(this, "jpg", localPathTemp, IntPtr.Zero);

                        if(strRetFileName == "NO_DATA")
                        {
                            Mouse.OverrideCursor = null;
                            return;
                        }

                        if (strRetFileName == "")
                        {
                            // The window is shown modally with the same target path and placed at
                            // top 5000, well below the visible area.
                            ExtendedArticleImageMakeWindow extJpgMakeWin = new ExtendedArticleImageMakeWindow(this.window, this, ".jpg", true, localPathTemp);
                            extJpgMakeWin.WindowStartupLocation = WindowStartupLocation.Manual;
                            extJpgMakeWin.Left = 0;  // 화면오류로 차단
                            extJpgMakeWin.Top = 5000;  // 화면오류로 차단
                            extJpgMakeWin.ShowDialog();
                        }

                    // The wait cursor is set again after the modal window, because dialogs can
                    // change the cursor state.
                    Mouse.OverrideCursor = Cursors.Wait;

                    // If no file was produced, the method ends without a message, and the final
                    // line only clears the cursor.
                    if (File.Exists(localPathTemp))
                    {
                        FennevelArticle da = new FennevelArticle(this.window, this);

                        // The boolean result of FennevelArticle's copy decides which message box
                        // is shown.
                        if (da.CopyOnlineImageToClipboard(true, false, localPathTemp))
                        {
                            Mouse.OverrideCursor = null;
                            CustomMessageBox.Show("기사 이미지가 클립보드에 복사되었습니다.", Default.MESSAGEBOX_HEADER);
                        }
                        else
                        {
                            Mouse.OverrideCursor = null;
                            CustomMessageBox.Show("기사 이미지를 클립보드에 복사하지 못했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
                else if (File.Exists(strImageLocalPath))
                {
                    // The caller's existing file is copied directly, with no rendering step.
                    Mouse.OverrideCursor = Cursors.Wait;

                    FennevelArticle da = new FennevelArticle(this.window, this);

                    if (da.CopyOnlineImageToClipboard(true, false, strImageLocalPath))
                    {
                        Mouse.OverrideCursor = null;
                        CustomMessageBox.Show("기사 이미지가 클립보드에 복사되었습니다.", Default.MESSAGEBOX_HEADER);
                    }
                    else
                    {
                        Mouse.OverrideCursor = null;
                        CustomMessageBox.Show("기사 이미지를 클립보드에 복사하지 못했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Mouse.OverrideCursor = null;
                CustomMessageBox.Show("기사 이미지를 클립보드에 복사하지 못했습니다.\r\n(ERROR : " + ex.Message + ")", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Clears the cursor on every path that reaches the end, including those that showed no
            // message.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// 기사 이미지 클립보드에 복사 (기사보기창이 열려있는 경우)
        /// </summary>
        public async void CopyImageToClipboard(bool DrawArticleInfo, bool DrawHighlight)
        {
            // async void, so the caller gets control back at the first await and cannot observe
            // completion. All errors are therefore reported here through the catch and a message
            // box.
            try
            {
                bool bTry = false;

                Mouse.OverrideCursor = Cursors.Wait;

                FennevelArticle da = new FennevelArticle(this.window, this);

                // A zero pixel size means the article file is not loaded yet. The two download
                // flags are reset before DownloadArticleFile runs, as the save method also does.
                if (sizeOrgArticlePixel.Width == 0 || sizeOrgArticlePixel.Height == 0)
                {
                    this.bDownSate = false;
                    this.bLoop = true;

                    if (await this.DownloadArticleFile())
                    {
                        // A download that reports success still counts as a failure if the pixel
                        // size is still zero afterwards.
                        if (sizeOrgArticlePixel.Width == 0 || sizeOrgArticlePixel.Height == 0)
                        {
                            bTry = false;
                        }
                        else
                        {
                            bTry = true;
                        }
                    }
                    else
                    {
                        bTry = false;
                    }
                }
                else
                {
                    bTry = true;
                }

                if (bTry)
                {
                    // FennevelArticle receives the loaded pixel size before drawing. Whether the
                    // article info and highlights are drawn is left to it.
                    da.sizeOnPagePixel = sizeOrgArticlePixel;

                    if (da.CopyImageToClipboard(DrawArticleInfo, DrawHighlight))
                    {
                        Mouse.OverrideCursor = null;
                        CustomMessageBox.Show("기사 이미지가 클립보드에 복사되었습니다.", Default.MESSAGEBOX_HEADER);
                    }
                    else
                    {
                        Mouse.OverrideCursor = null;
                        CustomMessageBox.Show("기사 이미지를 클립보드에 복사하지 못했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    // Reached when the article file could not be loaded, and reported as "article
                    // file not found".
                    Mouse.OverrideCursor = null;
                    CustomMessageBox.Show("기사 이미지를 클립보드에 복사하지 못했습니다.\r\n(ERROR : 기사 파일을 찾을수 없습니다)", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Mouse.OverrideCursor = null;
                CustomMessageBox.Show("기사 이미지를 클립보드에 복사하지 못했습니다.\r\n(ERROR : " + ex.Message + ")", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            Mouse.OverrideCursor = null;
        }

        /* 특집기사 보기창에서 쓰이는 저장 함수 */
        public async void SaveToImageFileWithSaveWindow()
        {
            // Paper articles use the general save path. This method handles the other modes.
            if (nArticleMode == ArticleMode.PaperArticle)
            {
                SaveToFileWithSaveWindow();

                return;
            }

            // The article serial is the default name. It stays in use for any name setting other
            // than 0, 1 or 3.
            string RetFileName = strSerial;

            // Configure save file dialog box
            SaveFileDialog dlgSave = new SaveFileDialog();

            // Setting 0 builds media_title_date, for example "Media_Title_" followed by the date
            // string, and then removes characters not allowed in file names.
            if (window.setting.nTypeArticleSaveFileName == 0)
            {
                RetFileName = "";
                RetFileName = RetFileName + this.strMediaData + "_";
                RetFileName = RetFileName + this.strTitle + "_";
                RetFileName = RetFileName + this.strMediaDate;
                RetFileName = new Util().CleanFileName(RetFileName);
            }
            else if (window.setting.nTypeArticleSaveFileName == 1)
            {
                // Setting 1 builds date_media_ followed by the page name, or by the title when the
                // page name is empty.
                RetFileName = "";
                RetFileName = RetFileName + this.strMediaDate + "_";
                RetFileName = RetFileName + this.strMediaData + "_";
                if (this.strPageName != "")
                    RetFileName = RetFileName + this.strPageName;
                else
                    RetFileName = RetFileName + this.strTitle;
                RetFileName = new Util().CleanFileName(RetFileName);
            }
            else if (window.setting.nTypeArticleSaveFileName == 3)
            {
                // Setting 3 fills a user template with %%...%% tokens.
                RetFileName = window.setting.strCustomArticleSaveFileName;

                string dateStr = this.strMediaDate;

                // Only the first 10 characters are parsed as yyyy-MM-dd. A date that fails to
                // parse falls back to today's date, so the date tokens are always filled.
                if (dateStr.Length > 10)
                    dateStr = dateStr.Substring(0, 10);

                System.Globalization.CultureInfo provider = System.Globalization.CultureInfo.CreateSpecificCulture("ko-KR");
                DateTime articleDate;

                try
                {
                    articleDate = DateTime.ParseExact(dateStr, "yyyy-MM-dd", provider);
                }
                catch (Exception ex)
                {
                    articleDate = DateTime.Today;
                    Trace.WriteLine(ex.Message);
                }

                // %%TITLE_LINK%% is first turned into %%TITLE%%, so the next line fills both
                // tokens with the title.
                RetFileName = RetFileName.Replace("%%TITLE_LINK%%", "%%TITLE%%");
                RetFileName = RetFileName.Replace("%%TITLE%%", strTitle);
                RetFileName = RetFileName.Replace("%%MEDIA%%", strMediaData);
                RetFileName = RetFileName.Replace("%%CATEGORY%%", strCategory);
                RetFileName = RetFileName.Replace("%%PAGE%%", strPageName);
                RetFileName = RetFileName.Replace("%%REPORTER%%", strReporter);

                RetFileName = RetFileName.Replace("%%DATE%%", articleDate.ToString("yyyy-MM-dd"));
                // None of the date tokens is contained in another (for example %%YY%% does not
                // occur inside %%YYYY%%), so their replacement order does not matter.
                RetFileName = RetFileName.Replace("%%YYYY%%", articleDate.ToString("yyyy"));
                RetFileName = RetFileName.Replace("%%YY%%", articleDate.ToString("yy"));
                RetFileName = RetFileName.Replace("%%MM%%", articleDate.ToString("MM"));
                // The month abbreviation always uses English names, whatever the system culture.
                RetFileName = RetFileName.Replace("%%MMM%%", articleDate.ToString("MMM", new System.Globalization.CultureInfo("en-US")));
                // "%M" is the one-character custom format, giving the month without a leading
                // zero, for example 3 where MM gives 03. %d works the same way for the day.
                RetFileName = RetFileName.Replace("%%M%%", articleDate.ToString("%M"));
                RetFileName = RetFileName.Replace("%%DD%%", articleDate.ToString("dd"));
                RetFileName = RetFileName.Replace("%%D%%", articleDate.ToString("%d"));

                // The current time as HHmmss lets repeated saves of one article get different
                // names.
                RetFileName = RetFileName.Replace("%%SAVETIME%%", DateTime.Now.ToString("HHmmss"));
                RetFileName = RetFileName.Replace("%%SIZE_WIDTH%%", PaperArticleRealWidth_mm);
                RetFileName = RetFileName.Replace("%%SIZE_HEIGHT%%", PaperArticleRealHeight_mm);
                RetFileName = new Util().CleanFileName(RetFileName);

                // A cleaned name shorter than 3 characters falls back to the serial.
                if (RetFileName.Length < 3)
                    RetFileName = strSerial;
            }

            dlgSave.FileName = RetFileName;
            // Only JPEG and PNG are offered. A remembered ".pdf" choice preselects JPEG.
            dlgSave.Filter = "JPEG Image (.jpg)|*.jpg|PNG Image (.png)|*.png";

            if (window.setting.strLastArticleSaveFileExt == ".jpg")
                dlgSave.FilterIndex = 1;
            else if(window.setting.strLastArticleSaveFileExt == ".png")
                dlgSave.FilterIndex = 2;
            else if(window.setting.strLastArticleSaveFileExt == ".pdf")
                dlgSave.FilterIndex = 1;

            // Show save file dialog box
            try
            {
                // Cancelling the dialog returns without saving and without a message.
                bool? result = dlgSave.ShowDialog();

                // Process save file dialog box results
                if (result == true)
                {
                    bool bTry = false;
                    // Save document
                    string filepath = dlgSave.FileName;
                    string ext = Path.GetExtension(filepath);

                    // The chosen extension is remembered in settings and preselected in the next
                    // dialog.
                    window.setting.strLastArticleSaveFileExt = ext;

                    FennevelArticle da = new FennevelArticle(this.window, this);

                    // Same load check as CopyImageToClipboard: the article file is downloaded only
                    // when its pixel size is still zero.
                    if (this.sizeOrgArticlePixel.Width == 0 ||
                        this.sizeOrgArticlePixel.Height == 0)
                    {

                        bDownSate = false;
                        bLoop = true;

                        if (await this.DownloadArticleFile())
                        {
                            if (this.sizeOrgArticlePixel.Width == 0 ||
                                this.sizeOrgArticlePixel.Height == 0)
                            {
                                bTry = false;
                            }
                            else
                            {
                                bTry = true;
                            }
                        }
                        else
                        {
                            bTry = false;
                        }
                    }
                    else
                    {
                        bTry = true;
                    }

                    if (bTry)
                    {
                        da.sizeOnPagePixel = this.sizeOrgArticlePixel;

                        // A non-null return from SaveToImageFile is treated as success. The
                        // outline option comes from settings.
                        if (da.SaveToImageFile(filepath, ext, 100, true, true, true, 1.0, 0, 0, 0, 0, window.setting.bArticleSaveOutlineEnable) != null)
                        {
                            string strFileName = dlgSave.FileName;
                            // Only the part after the last backslash, the file name itself, is
                            // shown in the success message.
                            CustomMessageBox.Show(strFileName.Substring(strFileName.LastIndexOf('\\') + 1) + "저장이 완료되었습니다.", Default.MESSAGEBOX_HEADER);
                        }
                        else
                        {
                            CustomMessageBox.Show("저장이 실패했습니다.\r\n(ERROR : 기사 이미지 파일을 생성할 수 없습니다)", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    else
                    {
                        CustomMessageBox.Show("저장이 실패했습니다.\r\n(ERROR : 기사 파일을 찾을수 없습니다)", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                CustomMessageBox.Show("저장이 실패했습니다.\r\n(ERROR : " + ex.Message + ")", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
