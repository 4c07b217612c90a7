/*
 * Manages the user's e-mail groups and addresses on a remote service and mirrors them locally for
 * binding. Mail is the only class that sends requests. Each call builds a form body, posts it
 * through si.GetHttpData and treats the call as failed on an empty reply or one without the
 * success marker. Only after that does it edit colMailGroup or the passed objects. Replies are
 * passed through XmlStringCheck before LoadXml so that plain element names can be selected.
 * MailGroup and MailAddr are the bound items: a group owns colMailAddr, each address points back
 * through ParentMailGroup, and selection changes on an address are reported up to its group.
 */
using TelriTix.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Net.Http;
using System.Text;
using System.Web;
using System.Xml;
using DevExpress.Xpf.Core;
using System.Windows;

namespace TelriTix
{
	public class Mail : INotifyPropertyChanged
    {
		MainWindow window;
		public event PropertyChangedEventHandler PropertyChanged;
		ServerInfo si;

		public void OnPropertyChanged(string info)
		{
			if (this.PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(info));
		}

        /// <summary>
        /// Local copy of the server's groups. The edit methods change it only after the server
        /// reports success, and GetMailDataFromServer rebuilds it from scratch.
        /// </summary>
        public ObservableCollection<MailGroup> colMailGroup { get; set; }

		public Mail(MainWindow _window)
        {
			this.window = _window;
			this.si = window.si.Clone();
			colMailGroup = new ObservableCollection<MailGroup>();
		}

        /// <summary>
        /// Returns the new group built from the server's reply, or null on any failure. The group
        /// is appended to colMailGroup only when groupNo and groupName are both present in the
        /// reply.
        /// </summary>
        public MailGroup AddMailGroup(string _groupname)
        {
			MailGroup rt = null;
			// The name is turned into UTF-8 bytes and percent-escaped, so spaces become + and
			// non-ASCII characters become %XX sequences in the form body.
			string sgroupname = HttpUtility.UrlEncode(System.Text.Encoding.UTF8.GetBytes(_groupname));
			string url = "https://api.mailservice.example/sm5/insGroup.email.emailPush";
            // Every request carries a fresh GUID in dummy, so no two request bodies are identical.
            string data = "smId=" + window.ui.strID + "&groupName=" + sgroupname + "&dummy=" + new Util().MakeGUID();
			string strResult = si.GetHttpData(url, data, 0);
			// A null or empty reply counts as failure and leaves colMailGroup untouched.
			if (strResult == null || strResult == "")
			{
				return rt;
			}

			// The success marker is searched in the raw reply, before XmlStringCheck strips the
			// result: prefix, so it must match this exact prefixed text.
			if (strResult.IndexOf(@"<result:result>success</result:result>") != -1)
			{
				XmlDocument xd = new XmlDocument();
				try
				{
					// Namespaces are removed first so the unprefixed paths below, such as
					// memberEmail and emailGroup, can match by plain name.
					strResult = XmlStringCheck(strResult);
					xd.LoadXml(strResult);
					XmlNode rootnode = xd.DocumentElement;
					if (rootnode == null)
						return rt;

					XmlNode memberEmailnode = rootnode.SelectSingleNode("memberEmail");
					if (memberEmailnode == null)
						return rt;
					XmlNode emailGroupnode = memberEmailnode.SelectSingleNode("emailGroup");
					if (emailGroupnode == null)
						return rt;
					XmlNode emailGroupnodegroupNo = emailGroupnode.Attributes.GetNamedItem("groupNo");
					XmlNode emailgroupnodegroupName = emailGroupnode.SelectSingleNode("groupName");
					if (emailGroupnodegroupNo == null || emailgroupnodegroupName == null)
						return rt;
                    MailGroup mg = new MailGroup();
					mg.strGroupNo = emailGroupnodegroupNo.Value;
					mg.strMailGroupName = emailgroupnodegroupName.InnerText;
                    colMailGroup.Add(mg);
					OnPropertyChanged("colMailGroup");
					rt = mg;
				}
				catch (Exception e)
				{
					// Parse or lookup exceptions are only traced and swallowed, so callers see
					// nothing but the null result.
					Trace.WriteLine(e.Message);
				}
			}
			return rt;
		}

        public bool DelMailGroup(MailGroup _mg)
		{
			bool rt = false;
			string url = "https://api.mailservice.example/sm5/delGroup.email.emailPush";
			string data = "smId=" + window.ui.strID + "&groupNo=" + _mg.strGroupNo + "&dummy=" + new Util().MakeGUID();
			string strResult = si.GetHttpData(url, data, 1);
			if (strResult == null || strResult == "")
			{
				return rt;
			}
			if (strResult.IndexOf(@"<result:result>success</result:result>") != -1)
			{
				XmlDocument xd = new XmlDocument();
				try
				{
					strResult = XmlStringCheck(strResult);
					xd.LoadXml(strResult);
					XmlNode rootnode = xd.DocumentElement;
					XmlNode memberEmailnode = rootnode.SelectSingleNode("memberEmail");

                    // The group leaves colMailGroup and rt becomes true before its addresses are
                    // handled, so a failed address deletion does not change the result.
                    colMailGroup.Remove(_mg);
					rt = true;
                    // Deleted addresses are collected and removed after the loop because removing
                    // items from colMailAddr while foreach enumerates it would throw.
                    List<MailAddr> deletedAddrs = new List<MailAddr>();
					foreach (MailAddr ma in _mg.colMailAddr)
					{
						// Passing false makes DelMailAddr send its delete request without editing
						// colMailAddr. Each address costs one more server call.
						if (DelMailAddr(ma, false))
							deletedAddrs.Add(ma);
					}
                    foreach (MailAddr ma in deletedAddrs)
					{
						_mg.colMailAddr.Remove(ma);
					}
					deletedAddrs.Clear();
				}
				catch (Exception exp)
				{
					Trace.WriteLine(exp.Message);
				}
			}
			return rt;
		}

        /// <summary>
        /// On success only strMailGroupName is set locally; its setter raises the change for
        /// bindings, and the group keeps its place in colMailGroup.
        /// </summary>
        public bool UpdateMailGroup(MailGroup _mg, string _groupname)
        {
			bool rt = false;
			string sgroupname = HttpUtility.UrlEncode(System.Text.Encoding.UTF8.GetBytes(_groupname));
			string url = "https://api.mailservice.example/sm5/updGroup.email.emailPush";
            string data = "smId=" + window.ui.strID + "&groupNo=" + _mg.strGroupNo + "&groupName=" + sgroupname + "&dummy=" + new Util().MakeGUID();
			string strResult = si.GetHttpData(url, data, 0);
			if (strResult == null || strResult == "")
			{
				return rt;
			}
			if (strResult.IndexOf(@"<result:result>success</result:result>") != -1)
			{
				XmlDocument xd = new XmlDocument();
				try
				{
					strResult = XmlStringCheck(strResult);
					xd.LoadXml(strResult);

					XmlNode rootnode = xd.DocumentElement;
					XmlNode memberEmailnode = rootnode.SelectSingleNode("memberEmail");


					_mg.strMailGroupName = _groupname;

					rt = true;
				}
				catch (Exception exp)
				{
					Trace.WriteLine(exp.Message);
				}
			}
			return rt;
		}

        /// <summary>
        /// _mg only supplies groupNo for the request. Where the new address lands follows the
        /// groupNo returned in the reply, matched against colMailGroup.
        /// </summary>
        public MailAddr AddMailAddr(string _mailname, string _mailaddr, MailGroup _mg)
		{
			MailAddr rt = null;
			Encoding encoder = System.Text.Encoding.UTF8;
			string smailname = HttpUtility.UrlEncode(encoder.GetBytes(_mailname));
			string smailaddr = HttpUtility.UrlEncode(encoder.GetBytes(_mailaddr));
			string url = "https://api.mailservice.example/sm5/insEmail.email.emailPush";
            string data = "smId=" + window.ui.strID + "&groupNo="+_mg.strGroupNo+"&name=" + smailname + "&email=" + smailaddr + "&dummy=" + new Util().MakeGUID();
			string strResult = si.GetHttpData(url, data, 0);
			if (strResult == null || strResult == "")
			{
				return rt;
			}
			if (strResult.IndexOf(@"<result:result>success</result:result>") != -1)
			{
				XmlDocument xd = new XmlDocument();
				try
				{
					strResult = XmlStringCheck(strResult);
					xd.LoadXml(strResult);
					XmlNode rootnode = xd.DocumentElement;
					if (rootnode == null)
						return rt;
					XmlNode memberEmailnode = rootnode.SelectSingleNode("memberEmail");
					if (memberEmailnode == null)
						return rt;
					XmlNode emailNoGroupnode = memberEmailnode.SelectSingleNode("emailNoGroup");
					if (emailNoGroupnode == null)
						return rt;
					// Each emailInfo entry becomes a MailAddr, and entries missing any of the four
					// fields are skipped. With several entries, the returned value is the last one
					// that matched a group; if none matched, null is returned.
					XmlNodeList xnlist = emailNoGroupnode.SelectNodes(@"emailInfo");
					foreach (XmlNode mnode in xnlist)
					{
						XmlNode emailInfonodeemailNo = mnode.Attributes.GetNamedItem("emailNo");
						XmlNode emailInfonodegroupNo = mnode.Attributes.GetNamedItem("groupNo");
						XmlNode emailInfonodename = mnode.SelectSingleNode("name");
						XmlNode emailInfonodeemail = mnode.SelectSingleNode("email");
						if (emailInfonodeemailNo != null && emailInfonodegroupNo != null && emailInfonodename != null && emailInfonodeemail != null)
						{
							MailAddr ma = new MailAddr();
							ma.strMailNo = emailInfonodeemailNo.Value;
							ma.strMailName = emailInfonodename.InnerText;
							ma.strMailAddr = emailInfonodeemail.InnerText;
							foreach (MailGroup mg in colMailGroup)
							{
								// groupNo is an attribute, so InnerText here equals its Value. The
								// comparison is an exact string match, and an address whose group
								// is not in colMailGroup is not placed anywhere.
								if (mg.strGroupNo == emailInfonodegroupNo.InnerText)
								{
									mg.colMailAddr.Add(ma);
									ma.ParentMailGroup = mg;
                                    OnPropertyChanged("colMailGroup");
                                    // Raising colMailAddr on the group also raises
                                    // strChildMailCount, which refreshes the [n] count.
                                    mg.OnPropertyChanged("colMailAddr");

									rt = ma;
								}
							}
						}
					}
				}
				catch (Exception exp)
				{
					Trace.WriteLine(exp.Message);
				}
			}
			return rt;
		}

        /// <summary>
        /// With _remove left true, a successful delete also takes the address out of its parent
        /// group and clears ParentMailGroup. DelMailGroup passes false and removes the addresses
        /// itself after enumerating, which leaves ParentMailGroup set.
        /// </summary>
        public bool DelMailAddr(MailAddr _ma, bool _remove = true)
		{
			bool rt = false;
			string url = "https://api.mailservice.example/sm5/delEmail.email.emailPush";
            string data = "smId=" + window.ui.strID + "&emailNo=" + _ma.strMailNo + "&dummy=" + new Util().MakeGUID();
			string strResult = si.GetHttpData(url, data, 1);
			if (strResult == null || strResult == "")
			{
				return rt;
			}
			if (strResult.IndexOf(@"<result:result>success</result:result>") != -1)
			{
				XmlDocument xd = new XmlDocument();
				try
				{
					strResult = XmlStringCheck(strResult);
					xd.LoadXml(strResult);
					XmlNode rootnode = xd.DocumentElement;
					XmlNode memberEmailnode = rootnode.SelectSingleNode("memberEmail");
					if (_ma.ParentMailGroup != null)
					{
						if (_remove == true)
						{
							_ma.ParentMailGroup.colMailAddr.Remove(_ma);
							_ma.ParentMailGroup = null;
						}
					}
					rt = true;
				}
				catch (Exception exp)
				{
					Trace.WriteLine(exp.Message);
				}
			}
			return rt;
		}

        public bool UpdateMailAddr(MailAddr _ma, string _mailname, string _mailaddr, MailGroup _mg)
        {
			bool rt = false;
			Encoding encoder = System.Text.Encoding.UTF8;
			string smailname = HttpUtility.UrlEncode(encoder.GetBytes(_mailname));
			string smailaddr = HttpUtility.UrlEncode(encoder.GetBytes(_mailaddr));
			string url = "https://api.mailservice.example/sm5/updEmail.email.emailPush";
            string data = "smId=" + window.ui.strID + "&emailNo=" + _ma.strMailNo + "&name=" + smailname + "&email=" + smailaddr + "&groupNo="+_mg.strGroupNo+"&dummy=" + new Util().MakeGUID();
			string strResult = si.GetHttpData(url, data, 0);
			if (strResult == null || strResult == "")
			{
				return rt;
			}
			if (strResult.IndexOf(@"<result:result>success</result:result>") != -1)
			{
				XmlDocument xd = new XmlDocument();
				try
				{
					strResult = XmlStringCheck(strResult);
					xd.LoadXml(strResult);
					XmlNode rootnode = xd.DocumentElement;
					XmlNode memberEmailnode = rootnode.SelectSingleNode("memberEmail");


					_ma.strMailName = _mailname;
					_ma.strMailAddr = _mailaddr;
					// When _mg differs from the current parent, the address is moved between the
					// two groups' colMailAddr. This dereferences ParentMailGroup, so the address
					// must already belong to a group.
					if (_mg != _ma.ParentMailGroup)
					{
						_ma.ParentMailGroup.colMailAddr.Remove(_ma);
						_mg.colMailAddr.Add(_ma);
						_ma.ParentMailGroup = _mg;
					}
					rt = true;
				}
				catch (Exception exp)
				{
					Trace.WriteLine(exp.Message);
				}
			}
			return rt;
		}

		/// <summary>
		/// Clears colMailGroup before the request, so a failed request leaves it empty rather than
		/// stale.
		/// </summary>
		public void GetMailDataFromServer()
        {
			this.colMailGroup.Clear();
			string url = "https://api.mailservice.example/sm5/listMerge.email.emailPush";
            string data = "smId=" + window.ui.strID + "&dummy=" + new Util().MakeGUID();
			string strResult = si.GetHttpData(url, data, 1);
			if (strResult == null || strResult == "")
			{
				return;
			}
			if (strResult.IndexOf(@"<result:result>success</result:result>") != -1)
			{
				XmlDocument xd = new XmlDocument();
				try
				{
					strResult = XmlStringCheck(strResult);
					xd.LoadXml(strResult);
					XmlNode rootnode = xd.DocumentElement;
					XmlNode memberEmailnode = rootnode.SelectSingleNode("memberEmail");
					if (memberEmailnode == null)
                        return;
					XmlNodeList xnlistgroup = memberEmailnode.SelectNodes(@"emailGroup");

					// Each emailGroup needs a groupNo attribute and a groupName child. A missing
					// one throws, the catch ends the loop, and groups already added stay in
					// colMailGroup.
					foreach (XmlNode gnode in xnlistgroup)
					{
						XmlNode groupnodegroupNo = gnode.Attributes.GetNamedItem("groupNo");
						XmlNode groupnodename = gnode.SelectSingleNode("groupName");

						MailGroup mg = new MailGroup();
						mg.strGroupNo = groupnodegroupNo.Value;
						mg.strMailGroupName = groupnodename.InnerText;
						XmlNodeList xnlist = gnode.SelectNodes(@"emailInfo");
						foreach (XmlNode mnode in xnlist)
						{
							XmlNode emailInfonodeemailNo = mnode.Attributes.GetNamedItem("emailNo");
							XmlNode emailInfonodename = mnode.SelectSingleNode("name");
							XmlNode emailInfonodeemail = mnode.SelectSingleNode("email");
							// Addresses lacking emailNo, name or email are skipped. A group with
							// no valid entries is still added, with an empty colMailAddr.
							if (emailInfonodeemailNo != null && emailInfonodename != null && emailInfonodeemail != null)
							{
								MailAddr ma = new MailAddr();
								ma.strMailNo = emailInfonodeemailNo.Value;
								ma.strMailName = emailInfonodename.InnerText;
								ma.strMailAddr = emailInfonodeemail.InnerText;
								ma.ParentMailGroup = mg;
								mg.colMailAddr.Add(ma);
							}
						}
						colMailGroup.Add(mg);
					}
				}
				catch (Exception exp)
				{
					Trace.WriteLine(exp.Message);
				}
			}
			// Raised after parsing even if it stopped partway, but not on the two early returns
			// above.
			OnPropertyChanged("colMailGroup");
		}

		/// <summary>
		/// Flattens a reply so XmlDocument can load it and plain names select its nodes. It turns
		/// whitespace into single spaces, deletes the default namespace and the listed prefix
		/// declarations, then strips those prefixes from tags.
		/// </summary>
		public string XmlStringCheck(string _xmlstring)
		{
			string xml = _xmlstring;
			xml = xml.Replace("\t", " ");
			xml = xml.Replace("\r\n", " ");
			xml = xml.Replace("\n", " ");
			// Each pass replaces pairs of spaces, roughly halving every run, so a run of 16 spaces
			// goes to 8, 4, 2 and then 1. Text inside elements is collapsed too, so a name with
			// two inner spaces comes back with one.
			xml = xml.Replace("  ", " ");
			xml = xml.Replace("  ", " ");
			xml = xml.Replace("  ", " ");
			xml = xml.Replace("  ", " ");
			while (true)
			{
				int i = xml.IndexOf(@"xmlns=""");
				if (i < 0)
					break;


				// 7 is the length of xmlns=", so the search for the closing quote starts just
				// after the opening one. Replace removes every identical declaration at once. A
				// declaration with no closing quote makes j -1 and Substring throws, which the
				// callers catch.
				int j = xml.IndexOf(@"""", i + 7);
				string declaration = xml.Substring(i, j - i + 1);
				xml = xml.Replace(declaration, "");
			}
			while (true)
			{
				int i = xml.IndexOf(@"xmlns:imageUpload=""");
				if (i < 0)
					break;

				// The offsets 19, 19, 14, 20, 17 and 19 in these loops are likewise the lengths of
				// each xmlns:prefix=" search string.
				int j = xml.IndexOf(@"""", i + 19);
				string declaration = xml.Substring(i, j - i + 1);
				xml = xml.Replace(declaration, "");
			}

            while (true)
            {
                int i = xml.IndexOf(@"xmlns:sendSetting=""");
                if (i < 0)
                    break;

                int j = xml.IndexOf(@"""", i + 19);
                string declaration = xml.Substring(i, j - i + 1);
                xml = xml.Replace(declaration, "");
            }
            while (true)
			{
				int i = xml.IndexOf(@"xmlns:result=""");
				if (i < 0)
					break;

				int j = xml.IndexOf(@"""", i + 14);
				string declaration = xml.Substring(i, j - i + 1);
				xml = xml.Replace(declaration, "");
			}
			while (true)
			{
				int i = xml.IndexOf(@"xmlns:searchResult=""");
				if (i < 0)
					break;

				int j = xml.IndexOf(@"""", i + 20);
				string declaration = xml.Substring(i, j - i + 1);
				xml = xml.Replace(declaration, "");
			}

			while (true)
			{
				int i = xml.IndexOf(@"xmlns:smKeyword=""");
				if (i < 0)
					break;

				int j = xml.IndexOf(@"""", i + 17);
				string declaration = xml.Substring(i, j - i + 1);
				xml = xml.Replace(declaration, "");
			}

            while (true)
            {
                int i = xml.IndexOf(@"xmlns:memberEmail=""");
                if (i < 0)
                    break;

                int j = xml.IndexOf(@"""", i + 19);
                string declaration = xml.Substring(i, j - i + 1);
                xml = xml.Replace(declaration, "");
            }
            // With their declarations gone, prefixed tags would fail LoadXml as undeclared, so the
            // prefixes are stripped from start and end tags; result:result becomes result.
            // Prefixed attributes are left as they are.
            xml = xml.Replace("<searchResult:", "<");
			xml = xml.Replace("<imageUpload:", "<");
			xml = xml.Replace("<sendSetting:", "<");
			xml = xml.Replace("<smKeyword:", "<");
		    xml = xml.Replace("<memberEmail:", "<");
			xml = xml.Replace("<result:", "<");
			xml = xml.Replace("</searchResult:", "</");
			xml = xml.Replace("</imageUpload:", "</");
			xml = xml.Replace("</sendSetting:", "</");
			xml = xml.Replace("</smKeyword:", "</");
            xml = xml.Replace("</memberEmail:", "</");
			xml = xml.Replace("</result:", "</");
			// Removed declarations leave doubled spaces inside tags, which these passes collapse
			// again.
			xml = xml.Replace("  ", " ");
			xml = xml.Replace("  ", " ");
			xml = xml.Replace("  ", " ");
			xml = xml.Replace("  ", " ");
			return xml;
		}

	}

	/// <summary>
	/// One address in a group. ParentMailGroup is the back-reference that Mail keeps in step when
	/// it adds, moves or deletes addresses.
	/// </summary>
	public class MailAddr : INotifyPropertyChanged
    {		
		public MailGroup ParentMailGroup;
		public string strMailNo = "";
		string _strMailName = "";
		string _strMailAddr = "";

		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged(string info)
		{
			if (this.PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(info));
		}

		public string strMailName
        {
            get { return _strMailName; }
            set { _strMailName = value; OnPropertyChanged("strMailName"); }
        }
        public string strMailAddr
        {
            get { return _strMailAddr; }
            // strMailAddrView is derived from the address, so its change is raised as well.
            set { _strMailAddr = value; OnPropertyChanged("strMailAddr"); OnPropertyChanged("strMailAddrView"); }
        }
        public string strMailAddrView
        {
            get { return "<" + _strMailAddr + ">";  }           
        }
        

        bool _bIsSelected;
        public bool bIsSelected
		{
			get
			{
				return _bIsSelected;
			}
            set
            {
                // The parent group is notified too, so bindings re-read its tri-state bIsSelected.
                _bIsSelected = value;
                OnPropertyChanged("bIsSelected");
                if (ParentMailGroup != null)
                    ParentMailGroup.OnPropertyChanged("bIsSelected");
            }
		}
		bool _bIsChecked = false;

		public bool bIsChecked
		{
			get
			{
				return _bIsChecked;
			}
			set
			{
				_bIsChecked = value;
				OnPropertyChanged("bIsChecked");
			}
		}
	}

   
	public class MailGroup : INotifyPropertyChanged
    {
		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged(string info)
		{
			if (this.PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(info));
            // Raising colMailAddr also raises strChildMailCount. The nested call passes a
            // different name, so it goes no deeper. Adding or removing items alone raises neither.
            if (info == "colMailAddr")
                OnPropertyChanged("strChildMailCount");
        }

        public string strGroupNo = "";
        string _strMailGroupName = "";
		public MailGroup()
        {
			colMailAddr = new ObservableCollection<MailAddr>();
        }
		public ObservableCollection<MailAddr> colMailAddr { get; set; }

		public string strMailGroupName
        {
            get { return _strMailGroupName; }
            set { _strMailGroupName = value; OnPropertyChanged("strMailGroupName"); }
        }
		public string strChildMailCount
		{
            // For example, a group with three addresses gives [3].
            get { return "[" + colMailAddr.Count.ToString() + "]"; }
        }

		/// <summary>
		/// The value is true when every address is selected, false when none is and null when the
		/// selection is mixed. An empty group would pass the all-selected test, so the count check
		/// forces false.
		/// </summary>
		public bool? bIsSelected
        {
            get
            {
                bool? rt = null;
                bool allSelected = true;
                bool noneSelected = true;

                foreach (MailAddr ma in this.colMailAddr)
                {
                    if (!ma.bIsSelected)
                        allSelected = false;
                    else if (ma.bIsSelected)
                        noneSelected = false;

                }
                if (allSelected == true)
                    rt = true;
                else if (noneSelected == true)
                    rt = false;
                if (this.colMailAddr.Count == 0)
                    rt = false;

                return rt;
            }
            set
            {
                // True or false is pushed to every address, and each one notifies this group
                // again. Null leaves the addresses unchanged and only raises the change.
                if (value == true)
                {
                    foreach (MailAddr ma in this.colMailAddr)
                    {
                        ma.bIsSelected = true;
                    }
                }
                else
                {
                    if (value == false)
                    {
                        foreach (MailAddr ma in this.colMailAddr)
                        {
                            ma.bIsSelected = false;
                        }
                    }
                }
                OnPropertyChanged("bIsSelected");
            }
        }
		bool _bIsChecked = false;
		public bool bIsChecked
		{
			get
			{
				return _bIsChecked;
			}
			set
			{
				_bIsChecked = value;
				OnPropertyChanged("bIsChecked");
			}
		}
	}
}
