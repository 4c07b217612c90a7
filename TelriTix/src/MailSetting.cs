/*
 * Holds one mail-sending configuration and converts it to and from XML. The configuration covers
 * sender, title, receivers, send hours, search target, images, reject fields and flags.
 * SettingToXmlString builds a sendSetting element by concatenating text, escaping string values,
 * and can wrap it in an epResult root that declares the namespace prefixes.
 * LoadSettingFromXmlString first runs the input through XmlStringCheck, which strips namespace
 * declarations and prefixes so plain element names can be selected. It then copies each element it
 * finds into the matching field, and fields whose element is missing keep their current values.
 * Exceptions in both directions are written to Trace and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml;
using System.Security;
using System.Text;
using System.ComponentModel;

namespace TelriTix
{
    public class MailSetting : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name, but only when at least one handler is
        /// attached.
        /// </summary>
        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public string SenderName = "";
        public string SenderMail = "newsmail@scrapmaster.example";
        public string MailTitle = "";
        /// <summary>
        /// Receiver addresses, in order; the loader appends to whatever this list already holds
        /// rather than clearing it first.
        /// </summary>
        public List<string> listReceiverMail = new List<string> ();
        /// <summary>
        /// Send hours as integers; each is written zero-padded to two digits and parsed back with
        /// int.Parse.
        /// </summary>
        public List<int> listSendTime = new List<int> ();
        /// <summary>
        /// Joins the receivers with ", ", e.g. ["a@x", "b@y"] gives "a@x, b@y", and an empty list
        /// gives "".
        /// </summary>
        public string ReceiverMailString
        {
            get
            {
                string ret = "";
                foreach (string s in listReceiverMail)
                {
                    // Tests whether ret is empty rather than whether this is the first entry, so
                    // leading empty strings add nothing: ["", "a@x"] gives "a@x".
                    if (ret == "")
                    {
                        ret += s;
                    } else {
                        ret += ", " + s;
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Numeric target code; LoadSettingFromXmlString sets the three target flags below from it.
        /// </summary>
        public int searchTarget;
        public bool targetKeyword;
        public bool targetReporter;
        public bool targetCustom;
        public string topImage = "";
        public string bottomImage = "";
        public string rejectNum = "";
        public string rejectEmail = "";
        public bool incContentTable = true;
        public bool incContentHead = true;
        /// <summary>
        /// Filled only by LoadSettingFromXmlString; SettingToXmlString writes no element for it.
        /// </summary>
        public string kwSyncDate = "";
        public bool invalid = false;
        /// <summary>
        /// Both result limits default to 1000 and are read from XML when present, but
        /// SettingToXmlString does not write them.
        /// </summary>
        public int resultLimitGroup = 1000;
        public int resultLimitTotal = 1000;

        /// <summary>
        /// Used only to read window.ui.strID for the smId attribute of the header.
        /// </summary>
        private MainWindow window;

        public MailSetting(MainWindow _window)
        {
            window = _window;
        }

        /// <summary>
        /// Builds the XML line by line and returns it; returns "" if any step throws, for example
        /// when IncHeader is true and window is null.
        /// </summary>
        public string SettingToXmlString(bool IncHeader)
        {
            string ret = "";
            try
            {
                StringBuilder sb = new StringBuilder();
                // xml header
                if (IncHeader)
                {
                    // The header opens an epResult root and declares every prefix used below. It
                    // also adds a success result element, so the output has the same shape the
                    // loader expects, with sendSetting as a direct child of the root.
                    sb.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                    sb.AppendLine("<epResult smId=\"" + window.ui.strID + "\"");
                    sb.AppendLine("xmlns:imageUpload=\"http://scrapmaster.example/api/emailpush/imageUpload\"");
                    sb.AppendLine("xmlns:sendSetting=\"http://scrapmaster.example/api/emailpush/sendSetting\"");
                    sb.AppendLine("xmlns=\"http://scrapmaster.example/api/emailpush/epResult\"");
                    sb.AppendLine("xmlns:smKeyword=\"http://scrapmaster.example/api/keyword/smKeyword\"");
                    sb.AppendLine("xmlns:memberEmail=\"http://scrapmaster.example/api/emailpush/memberEmail\"");
                    sb.AppendLine("xmlns:result=\"http://scrapmaster.example/api/result\">");
                    sb.AppendLine("<result:result>success</result:result>");
                }
                // start
                sb.AppendLine("<sendSetting:sendSetting>");
                // sender node
                sb.AppendLine("<sendSetting:sender>");
                // SecurityElement.Escape replaces <, >, &, " and ' with entities, so user text
                // cannot break the markup; LoadSettingFromXmlString gets the original text back
                // through InnerText.
                sb.AppendLine("<memberEmail:name>" + SecurityElement.Escape(SenderName) + "</memberEmail:name>");
                sb.AppendLine("<memberEmail:email>" + SecurityElement.Escape(SenderMail) + "</memberEmail:email>");
                sb.AppendLine("</sendSetting:sender>");
                // mailTitle
                sb.AppendLine("<sendSetting:mailTitle>" + SecurityElement.Escape(MailTitle) + "</sendSetting:mailTitle>");
                // receivers
                sb.AppendLine("<sendSetting:receivers>");
                // Writes one receiver element per list entry; an empty list still produces an
                // empty receivers element.
                foreach (string s in listReceiverMail)
                {
                    sb.AppendLine("<sendSetting:receiver>");
                    sb.AppendLine("<memberEmail:email>" + SecurityElement.Escape(s) + "</memberEmail:email>");
                    sb.AppendLine("</sendSetting:receiver>");
                }
                sb.AppendLine("</sendSetting:receivers>");
                // send time
                sb.AppendLine("<sendSetting:sendTimes>");
                foreach (int time in listSendTime)
                {
                    // "D2" pads to two digits, so 9 becomes "09" and 14 stays "14"; int.Parse on
                    // load turns "09" back into 9.
                    sb.AppendLine("<sendSetting:hour>" + time.ToString("D2") + "</sendSetting:hour>");
                }
                sb.AppendLine("</sendSetting:sendTimes>");
                // search target
                sb.AppendLine("<sendSetting:searchTarget>" + searchTarget.ToString() + "</sendSetting:searchTarget>");
                // top image
                sb.AppendLine("<sendSetting:topImage>" + SecurityElement.Escape(topImage) + "</sendSetting:topImage>");
                // bottom image
                sb.AppendLine("<sendSetting:bottomImage>" + SecurityElement.Escape(bottomImage) + "</sendSetting:bottomImage>");
                // reject num
                sb.AppendLine("<sendSetting:rejectNum>" + SecurityElement.Escape(rejectNum) + "</sendSetting:rejectNum>");
                // reject email
                sb.AppendLine("<sendSetting:rejectEmail>" + SecurityElement.Escape(rejectEmail) + "</sendSetting:rejectEmail>");
                // inc content table
                sb.AppendLine("<sendSetting:incContentTable>" + incContentTable.ToString().ToLower () + "</sendSetting:incContentTable>");
                // inc content head
                sb.AppendLine("<sendSetting:incContentHead>" + incContentHead.ToString().ToLower() + "</sendSetting:incContentHead>");
                // invalid
                sb.AppendLine("<sendSetting:invalid>" + invalid.ToString ().ToLower () + "</sendSetting:invalid>");

                // end
                sb.AppendLine("</sendSetting:sendSetting>");
                // xml header
                if (IncHeader)
                {
                    // Closes the epResult root opened in the header, so this must stay under the
                    // same IncHeader condition.
                    sb.AppendLine("</epResult>");
                }

                ret = sb.ToString();
            } catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
            return ret;
        }

        /// <summary>
        /// Fields are assigned in document order, so if parsing throws partway, for example in
        /// int.Parse or bool.Parse, fields already read keep their new values and the rest keep
        /// their old ones.
        /// </summary>
        public void LoadSettingFromXmlString(string _xmlstring)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver keeps LoadXml from fetching external DTDs or entities referenced by
            // the input.
            xmlDoc.XmlResolver = null;
            try
            {
                // Strips namespaces and prefixes first so that the unqualified names used with
                // SelectSingleNode below match.
                _xmlstring = XmlStringCheck(_xmlstring);
                xmlDoc.LoadXml(_xmlstring);

                // Looks only for a direct child of the root named sendSetting, so the input must
                // be wrapped in a root element such as epResult; a bare sendSetting root yields
                // null here and the load stops with nothing changed.
                XmlNode sendSettingNode = xmlDoc.DocumentElement.SelectSingleNode("sendSetting");
                if (sendSettingNode == null)
                    return;
                // sender node
                XmlNode senderNode = sendSettingNode.SelectSingleNode("sender");
                if (senderNode != null)
                {
                    // Only the sender name is read back; the sender email element written by
                    // SettingToXmlString is not copied into SenderMail.
                    XmlNode nameNode = senderNode.SelectSingleNode("name");
                    if (nameNode != null)
                    {
                        SenderName = nameNode.InnerText;
                    }
                }
                // mailTitle
                XmlNode titleNode = sendSettingNode.SelectSingleNode("mailTitle");
                if (titleNode != null)
                {
                    MailTitle = titleNode.InnerText;
                }
                // receivers
                XmlNode receiversNode = sendSettingNode.SelectSingleNode("receivers");
                if (receiversNode != null)
                {
                    XmlNodeList receiverNodes = receiversNode.SelectNodes("receiver");
                    foreach (XmlNode rcvNode in receiverNodes)
                    {
                        // Receivers without an email child are skipped rather than added as empty
                        // entries.
                        XmlNode child = rcvNode.SelectSingleNode("email");
                        if (child != null)
                        {
                            listReceiverMail.Add(child.InnerText);
                        }
                    }
                }
                // sendTimes
                XmlNode sendTimesNode = sendSettingNode.SelectSingleNode("sendTimes");
                if (sendTimesNode != null)
                {
                    XmlNodeList timeNodes = sendTimesNode.SelectNodes("hour");
                    foreach (XmlNode node in timeNodes)
                    {
                        // A non-numeric hour throws here and ends the load through the catch
                        // below.
                        listSendTime.Add(int.Parse(node.InnerText));
                    }
                }
                // searchTarget
                XmlNode searchTargetNode = sendSettingNode.SelectSingleNode("searchTarget");
                if (searchTargetNode != null)
                {
                    searchTarget = int.Parse(searchTargetNode.InnerText);
                    // Maps the code to flags: 1 keyword only, 2 reporter only, 3 keyword and
                    // reporter, 4 custom only. Any other value is stored in searchTarget but
                    // leaves the three flags as they were.
                    if (searchTarget == 1)
                    {
                        targetKeyword = true;
                        targetReporter = false;
                        targetCustom = false;
                    }
                    else if (searchTarget == 2)
                    {
                        targetKeyword = false;
                        targetReporter = true;
                        targetCustom = false;
                    }
                    else if (searchTarget == 3)
                    {
                        targetKeyword = true;
                        targetReporter = true;
                        targetCustom = false;
                    }
                    else if (searchTarget == 4)
                    {
                        targetKeyword = false;
                        targetReporter = false;
                        targetCustom = true;
                    }
                }
                // top image
                XmlNode topimageNode = sendSettingNode.SelectSingleNode("topImage");
                if (topimageNode != null)
                {
                    topImage = topimageNode.InnerText;
                }
                // bottom image
                XmlNode bottomImageNode = sendSettingNode.SelectSingleNode("bottomImage");
                if (bottomImageNode != null)
                {
                    bottomImage = bottomImageNode.InnerText;
                }
                // rejectNum
                XmlNode rejectNumNode = sendSettingNode.SelectSingleNode("rejectNum");
                if (rejectNumNode != null)
                {
                    rejectNum = rejectNumNode.InnerText;
                }
                // rejectEmail
                XmlNode rejectEmailNode = sendSettingNode.SelectSingleNode("rejectEmail");
                if (rejectEmailNode != null)
                {
                    rejectEmail = rejectEmailNode.InnerText;
                }
                // inc content table
                XmlNode contTableNode = sendSettingNode.SelectSingleNode("incContentTable");
                if (contTableNode != null)
                {
                    // bool.Parse ignores case, so both "true" as written by SettingToXmlString and
                    // "True" are accepted; any other text throws.
                    incContentTable = bool.Parse(contTableNode.InnerText);
                }
                // inc content head
                XmlNode contHeadNode = sendSettingNode.SelectSingleNode("incContentHead");
                if (contHeadNode != null)
                {
                    incContentHead = bool.Parse(contHeadNode.InnerText);
                }
                // kw sync data
                XmlNode kwNode = sendSettingNode.SelectSingleNode("kwSyncDate");
                if (kwNode != null)
                {
                    kwSyncDate = kwNode.InnerText;
                }
                // invalid
                XmlNode invalidNode = sendSettingNode.SelectSingleNode("invalid");
                if (invalidNode != null)
                {
                    // Same bool.Parse rule as the content flags above.
                    invalid = bool.Parse(invalidNode.InnerText);
                }
                // result limit
                XmlNode resultLimitGroupNode = sendSettingNode.SelectSingleNode("resultLimitGroup");
                if (resultLimitGroupNode != null)
                {
                    // Overwrites the 1000 default only when the element exists; non-numeric text
                    // throws.
                    resultLimitGroup = int.Parse(resultLimitGroupNode.InnerText);
                }
                // result limit
                XmlNode resultLimitTotalNode = sendSettingNode.SelectSingleNode("resultLimitTotal");
                if (resultLimitTotalNode != null)
                {
                    resultLimitTotal = int.Parse(resultLimitTotalNode.InnerText);
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Normalises an XML string with plain text replacements, not with a parser. It turns
        /// whitespace into single spaces, removes the listed namespace declarations and strips the
        /// listed element prefixes, so every element ends up unqualified.
        /// </summary>
        public string XmlStringCheck(string _xmlstring)
        {
            string xmlstring = _xmlstring;

            // Tabs and line breaks become spaces; "\r\n" is replaced before "\n" so a Windows line
            // break gives one space rather than two.
            xmlstring = xmlstring.Replace("\t", " ");
            xmlstring = xmlstring.Replace("\r\n", " ");
            xmlstring = xmlstring.Replace("\n", " ");
            // Each pass turns a run of n spaces into ceil(n/2): a run of 8 goes to 4, 2, then 1.
            // Four passes fully collapse runs of up to 16, while a run of 17 ends as 2 spaces.
            xmlstring = xmlstring.Replace("  ", " ");
            xmlstring = xmlstring.Replace("  ", " ");
            xmlstring = xmlstring.Replace("  ", " ");
            xmlstring = xmlstring.Replace("  ", " ");

            // Each loop finds one declaration, cuts from "xmlns" through its closing quote, and
            // removes every identical copy with Replace. It repeats until no declaration with that
            // prefix remains, which handles several differing URIs.
            while (true)
            {
                int xmlnsIdx = xmlstring.IndexOf("xmlns=\"");
                if (xmlnsIdx < 0)
                    break;
                // If the closing quote is missing, find is -1, so the Substring length is negative
                // and throws; the caller's catch then ends the load.
                int find = xmlstring.IndexOf("\"", xmlnsIdx + "xmlns=\"".Length);
                string xmlns = xmlstring.Substring(xmlnsIdx, find - xmlnsIdx + 1);
                xmlstring = xmlstring.Replace(xmlns, "");
            }
            while (true)
            {
                int xmlnsIdx = xmlstring.IndexOf("xmlns:imageUpload=\"");
                if (xmlnsIdx < 0)
                    break;
                int find = xmlstring.IndexOf("\"", xmlnsIdx + "xmlns:imageUpload=\"".Length);
                string xmlns = xmlstring.Substring(xmlnsIdx, find - xmlnsIdx + 1);
                xmlstring = xmlstring.Replace(xmlns, "");
            }
            while (true)
            {
                int xmlnsIdx = xmlstring.IndexOf("xmlns:sendSetting=\"");
                if (xmlnsIdx < 0)
                    break;
                int find = xmlstring.IndexOf("\"", xmlnsIdx + "xmlns:sendSetting=\"".Length);
                string xmlns = xmlstring.Substring(xmlnsIdx, find - xmlnsIdx + 1);
                xmlstring = xmlstring.Replace(xmlns, "");
            }
            while (true)
            {
                int xmlnsIdx = xmlstring.IndexOf("xmlns:result=\"");
                if (xmlnsIdx < 0)
                    break;
                int find = xmlstring.IndexOf("\"", xmlnsIdx + "xmlns:result=\"".Length);
                string xmlns = xmlstring.Substring(xmlnsIdx, find - xmlnsIdx + 1);
                xmlstring = xmlstring.Replace(xmlns, "");
            }
            // The searchResult prefix is not written by SettingToXmlString but is stripped here as
            // well, along with its tags below.
            while (true)
            {
                int xmlnsIdx = xmlstring.IndexOf("xmlns:searchResult=\"");
                if (xmlnsIdx < 0)
                    break;
                int find = xmlstring.IndexOf("\"", xmlnsIdx + "xmlns:searchResult=\"".Length);
                string xmlns = xmlstring.Substring(xmlnsIdx, find - xmlnsIdx + 1);
                xmlstring = xmlstring.Replace(xmlns, "");
            }
            while (true)
            {
                int xmlnsIdx = xmlstring.IndexOf("xmlns:smKeyword=\"");
                if (xmlnsIdx < 0)
                    break;
                int find = xmlstring.IndexOf("\"", xmlnsIdx + "xmlns:smKeyword=\"".Length);
                string xmlns = xmlstring.Substring(xmlnsIdx, find - xmlnsIdx + 1);
                xmlstring = xmlstring.Replace(xmlns, "");
            }
            while (true)
            {
                int xmlnsIdx = xmlstring.IndexOf("xmlns:memberEmail=\"");
                if (xmlnsIdx < 0)
                    break;
                int find = xmlstring.IndexOf("\"", xmlnsIdx + "xmlns:memberEmail=\"".Length);
                string xmlns = xmlstring.Substring(xmlnsIdx, find - xmlnsIdx + 1);
                xmlstring = xmlstring.Replace(xmlns, "");
            }
            // Prefixes are stripped from opening tags here and from closing tags in the next
            // group; attribute names keep their prefixes.
            xmlstring = xmlstring.Replace("<searchResult:", "<");
            xmlstring = xmlstring.Replace("<imageUpload:", "<");
            xmlstring = xmlstring.Replace("<sendSetting:", "<");
            xmlstring = xmlstring.Replace("<smKeyword:", "<");
            xmlstring = xmlstring.Replace("<memberEmail:", "<");
            xmlstring = xmlstring.Replace("<result:", "<");

            xmlstring = xmlstring.Replace("</searchResult:", "</");
            xmlstring = xmlstring.Replace("</imageUpload:", "</");
            xmlstring = xmlstring.Replace("</sendSetting:", "</");
            xmlstring = xmlstring.Replace("</smKeyword:", "</");
            xmlstring = xmlstring.Replace("</memberEmail:", "</");
            xmlstring = xmlstring.Replace("</result:", "</");

            // Removing declarations can leave double spaces inside tags, e.g. "<epResult
            // smId=\"1\" >", so spaces are collapsed again with the same four-pass limit as above.
            xmlstring = xmlstring.Replace("  ", " ");
            xmlstring = xmlstring.Replace("  ", " ");
            xmlstring = xmlstring.Replace("  ", " ");
            xmlstring = xmlstring.Replace("  ", " ");

            return xmlstring;
        }
    }
}
