using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;

namespace TelriTix
{
    /// <summary>
    /// The logged-in user, filled from the login server's replies.
    /// The login reply (new_login16.php) carries the result code in Conn: 0000 or 0003 let the
    /// user in, any other code (0001 unknown id, 0002 wrong password, 0004 expired, no_pay) is
    /// kept in strMacAgreement and refuses the login. The other fields come from the elements
    /// MemberNum, GroupID, PremiumID, PremiumVersion, FtpAddr, PastTerm and CustomizationInfo.
    /// Feature switches are names inside CustomizationInfo, as everywhere else in the program.
    /// </summary>
    public class UserInfo
    {
        public string strID = "";
        public string strPW = "";
        public int nMemberNumber = 0;
        public string strGroupID = "";
        public string strPremiumID = "";
        public int nPremiumVersion = 0;
        public string strFtpAddr = "";
        public int nPastTerm = 0;

        /// <summary>
        /// Feature names separated by any text, tested with IndexOf (for example
        /// "OrgImgUse|ScrapCloudEnable").
        /// </summary>
        public string strCutomizationInfo = "";

        /// <summary>
        /// The result code of the last login reply.
        /// </summary>
        public string strMacAgreement = "";

        public DateTime dtLogin;

        public bool bYonhapnewsEnable = false;
        public bool bAddExLogo = false;
        public bool OnlineBlockOriginView = false;
        public bool UseNewPremiumTab = false;
        public bool UseOldPremiumTab = false;

        /// <summary>
        /// Codes of the papers the user subscribes to, from the service paper reply.
        /// </summary>
        public List<string> listServicePaper = new List<string>();

        /// <summary>
        /// Reads the login reply. Returns false when the reply cannot be read or its Conn code
        /// does not admit the user; strMacAgreement then holds the code for the message.
        /// </summary>
        public bool SetUserInfoFromXml(string strXML, string _strPW)
        {
            strMacAgreement = "";
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.XmlResolver = null;
                doc.LoadXml(strXML.Trim());

                XmlNode conn = doc.SelectSingleNode("//Conn");
                if (conn == null)
                {
                    return false;
                }
                strMacAgreement = conn.InnerText.Trim();
                if (strMacAgreement != "0000" && strMacAgreement != "0003")
                {
                    return false;
                }

                strPW = _strPW;
                nMemberNumber = int.Parse(GetNodeText(doc, "MemberNum", "0"));
                strGroupID = GetNodeText(doc, "GroupID", "");
                strPremiumID = GetNodeText(doc, "PremiumID", "");
                nPremiumVersion = int.Parse(GetNodeText(doc, "PremiumVersion", "0"));
                strFtpAddr = GetNodeText(doc, "FtpAddr", "");
                nPastTerm = int.Parse(GetNodeText(doc, "PastTerm", "0"));
                strCutomizationInfo = GetNodeText(doc, "CustomizationInfo", "");

                bYonhapnewsEnable = strCutomizationInfo.IndexOf("YonhapnewsEnable") != -1;
                bAddExLogo = strCutomizationInfo.IndexOf("AddExLogo") != -1;
                OnlineBlockOriginView = strCutomizationInfo.IndexOf("OnlineBlockOriginView") != -1;
                UseNewPremiumTab = strCutomizationInfo.IndexOf("UseNewPremiumTab") != -1;
                UseOldPremiumTab = strCutomizationInfo.IndexOf("UseOldPremiumTab") != -1;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds the codes of a service paper reply (/resources/ServicePaper/Paper) to
        /// listServicePaper. The paper code list reply is checked the same way and adds nothing.
        /// Bare '&amp;' in outlet names is escaped first, as Media does for the code list. Returns
        /// false only when the reply cannot be read.
        /// </summary>
        public bool MakeServicePaperByXML(string strXML)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.XmlResolver = null;
                doc.LoadXml(strXML.Trim().Replace("&", "&amp;"));

                foreach (XmlNode node in doc.SelectNodes("/resources/ServicePaper/Paper"))
                {
                    string strCode = node.InnerText.Trim();
                    if (strCode != "" && listServicePaper.IndexOf(strCode) == -1)
                    {
                        listServicePaper.Add(strCode);
                    }
                }
            }
            catch (XmlException ex)
            {
                Trace.WriteLine(ex.Message);
                return false;
            }
            return true;
        }

        private string GetNodeText(XmlDocument doc, string strName, string strDefault)
        {
            XmlNode node = doc.SelectSingleNode("//" + strName);
            if (node == null || node.InnerText.Trim() == "")
            {
                return strDefault;
            }
            return node.InnerText.Trim();
        }
    }
}
