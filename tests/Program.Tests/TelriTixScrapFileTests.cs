/*
 * Tests the text forms XmlUtil writes for the .5mf work file and how they are parsed back. Each
 * value is added as a child element of a parent node. The document then goes through OuterXml and
 * LoadXml as a saved file would, and the node texts are turned back into values with Util's
 * parsers, Convert or Enum.Parse. Marker's own string form, joined with '◆', is checked the same
 * way.
 */
using System;
using System.Xml;
using TelriTix;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The work file's ScrapData.5mf: the text forms XmlUtil writes (FileSaveWindow.XmlSaveTo5mf)
    /// and the way the open (MainWindow.XmlOpenTo5mf, GetAritlceFromXml) reads them back.
    /// </summary>
    public class TelriTixScrapFileTests
    {
        [Fact]
        public void ScrapPageWrittenToThe5mfReadsBackAsItWasSaved()
        {
            XmlUtil xml = new XmlUtil();
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("Fennevel"));
            XmlNode page = doc.CreateElement("ScrapPage");
            doc.DocumentElement.AppendChild(page);

            // Each overload picks a text form by the value's type. The reads below show which
            // parser expects each form, so writing and reading must change together.
            xml.ParentNodeToAddXmlNodeElement("nRotate", 1, page, doc);
            xml.ParentNodeToAddXmlNodeElement("IsPageTemplateApply", true.ToString(), page, doc);
            xml.ParentNodeToAddXmlNodeElement("OffsetLeftTop", new System.Windows.Size(20.5, 30), page, doc);
            xml.ParentNodeToAddXmlNodeElement("rectArticleCut", new System.Windows.Rect(1, 2, 300, 400), page, doc);
            xml.ParentNodeToAddXmlNodeElement("pointOnPagePixel", new System.Windows.Point(7, 8.25), page, doc);
            xml.ParentNodeToAddXmlNodeElement("colTBText", System.Drawing.Color.FromArgb(128, 1, 2, 3), page, doc);
            // A bool passed as bool is written as a number and read back through Convert.ToInt32.
            // This differs from true.ToString() above, which writes "True" for Boolean.Parse.
            xml.ParentNodeToAddXmlNodeElement("bOffsetBackground", true, page, doc);
            // ArticleMode goes in as its name and is read with Enum.Parse. ArticleDataType below
            // is passed as the enum itself and comes back as its integer value.
            xml.ParentNodeToAddXmlNodeElement("nArticleMode", ArticleMode.UserMakeArticle.ToString(), page, doc);
            xml.ParentNodeToAddXmlNodeElement("articleDataType", ArticleDataType.Logo, page, doc);

            XmlDocument read = new XmlDocument();
            read.LoadXml(doc.OuterXml);
            XmlNode n = read.SelectSingleNode("/Fennevel/ScrapPage");
            Util u = new Util();
            Assert.Equal(1, Convert.ToInt32(n.SelectSingleNode("nRotate").InnerText));
            Assert.True(Boolean.Parse(n.SelectSingleNode("IsPageTemplateApply").InnerText));
            Assert.Equal(new System.Windows.Size(20.5, 30), u.StringToSize(n.SelectSingleNode("OffsetLeftTop").InnerText));
            Assert.Equal(new System.Windows.Rect(1, 2, 300, 400), u.StringToRect(n.SelectSingleNode("rectArticleCut").InnerText));
            Assert.Equal(new System.Windows.Point(7, 8.25), u.StringToPoint(n.SelectSingleNode("pointOnPagePixel").InnerText));
            // The alpha channel survives along with red, green and blue.
            Assert.Equal(System.Drawing.Color.FromArgb(128, 1, 2, 3), u.StringToDColor(n.SelectSingleNode("colTBText").InnerText));
            Assert.True(Convert.ToBoolean(Convert.ToInt32(n.SelectSingleNode("bOffsetBackground").InnerText)));
            Assert.Equal(ArticleMode.UserMakeArticle, (ArticleMode)Enum.Parse(typeof(ArticleMode), n.SelectSingleNode("nArticleMode").InnerText));
            Assert.Equal(ArticleDataType.Logo, (ArticleDataType)Convert.ToInt32(n.SelectSingleNode("articleDataType").InnerText));
        }

        [Fact]
        public void ArticleTextKeepsItsMarkupAndNeverEndsTheXmlEarly()
        {
            XmlUtil xml = new XmlUtil();
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("Article"));

            xml.ParentNodeToAddXmlNodeCDATAElement("strTitle", "<b>제목</b> & \"인용\"", doc.DocumentElement, doc);
            // A "]]>" inside CDATA would end the section early, so it is written in a form that
            // reads back as "] ]>", with a space added.
            xml.ParentNodeToAddXmlNodeCDATAElement("strContents", "본문 ]]> 끝", doc.DocumentElement, doc);
            // A plain element escapes & and < itself, so this text reads back unchanged.
            xml.ParentNodeToAddXmlNodeElement("strMediaData", "A&B<신문>", doc.DocumentElement, doc);
            // A null string still writes an empty element rather than being left out, so the node
            // exists and its text is empty.
            xml.ParentNodeToAddXmlNodeElement("strPageName", (string)null, doc.DocumentElement, doc);

            XmlDocument read = new XmlDocument();
            read.LoadXml(doc.OuterXml);
            Assert.Equal("<b>제목</b> & \"인용\"", read.SelectSingleNode("/Article/strTitle").InnerText);
            Assert.Equal("본문 ] ]> 끝", read.SelectSingleNode("/Article/strContents").InnerText);
            Assert.Equal("A&B<신문>", read.SelectSingleNode("/Article/strMediaData").InnerText);
            Assert.Equal("", read.SelectSingleNode("/Article/strPageName").InnerText);

            // All five XML special characters are replaced, including the apostrophe as &apos;.
            Assert.Equal("&lt;a href=&quot;x&quot;&gt;A&amp;B&apos;s", xml.XMLCharacterEscape("<a href=\"x\">A&B's"));
        }

        [Fact]
        public void HighlightMarkersJoinedForTheFileReadBackOneByOne()
        {
            Marker fill = new Marker();
            fill.strWord = "경제";
            fill.rtPosition = new System.Windows.Rect(10.5, 20, 300, 40.25);
            fill.markerRect = new System.Drawing.Rectangle(1, 2, 3, 4);
            fill.colorMarkerFillColor = System.Drawing.Color.FromArgb(100, 255, 255, 0);
            // The clone starts with fill's position, rectangle and fill color. Only its word,
            // stroke color and thickness are changed below.
            Marker stroke = fill.Clone();
            stroke.strWord = "금리";
            stroke.colorMarkerStrokeColor = System.Drawing.Color.FromArgb(200, 0, 0, 255);
            stroke.dMarkerStrokeThickness = 2.5;

            // colMarker as XmlUtil and the cloud upload join it, read as GetFennevelAritlceFromXml splits it.
            string colMarker = fill.MarkerToString() + "◆" + stroke.MarkerToString() + "◆";
            System.Collections.Generic.List<Marker> read = new System.Collections.Generic.List<Marker>();
            // The joined string ends with '◆', so Split yields a trailing empty piece, which the
            // Trim check skips.
            foreach (string piece in colMarker.Split('◆'))
            {
                if (piece.Trim() == "")
                    continue;
                Marker m = new Marker();
                m.SetMarkerFromString(piece.Trim());
                read.Add(m);
            }

            Assert.Equal(2, read.Count);
            Assert.Equal("경제", read[0].strWord);
            Assert.Equal(fill.rtPosition, read[0].rtPosition);
            Assert.Equal(fill.markerRect, read[0].markerRect);
            Assert.Equal(fill.colorMarkerFillColor, read[0].colorMarkerFillColor);
            // fill never set a stroke thickness, yet it reads back as 4.
            Assert.Equal(4, read[0].dMarkerStrokeThickness);
            Assert.Equal("금리", read[1].strWord);
            Assert.Equal(stroke.colorMarkerStrokeColor, read[1].colorMarkerStrokeColor);
            Assert.Equal(2.5, read[1].dMarkerStrokeThickness);

            // A piece with fewer than four fields leaves the marker as it was.
            Marker kept = stroke.Clone();
            // Fields inside a piece are separated by '|', and this piece has only two.
            kept.SetMarkerFromString("물가|0,0,1,1");
            Assert.Equal("금리", kept.strWord);
            Assert.Equal(fill.rtPosition, kept.rtPosition);
        }
    }
}
