/*
 * Keeps the local scrap list in step with a remote list-share service. The local list lives in two
 * places: the flat scrapData.colScrapArticle and each ScrapGroup's own colScrapArticle. The add,
 * move and remove methods update both places and raise OnPropertyChanged on scrapData, the group
 * and this window so counts refresh. Server calls go through si with serial@folderSeq pairs or an
 * XML article list, and they succeed only when the reply holds a success element. When a server
 * step fails, the callers return before changing local state. IsScrapSyncProcessing is held true
 * around bIsScrapped changes, and RemoveScrapAricle only sends its own delete request while that
 * flag is false.
 */
using log4net;
using log4net.Config;
using log4net.Core;
using Microsoft.Win32;
using Spire.Pdf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Management;
using System.Net.Http;
using System.Net.Security;
using System.Printing;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;
using WpfScreenHelper;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Diagnostics;
using System.ComponentModel;

namespace TelriTix
{
	public partial class MainWindow : Window, INotifyPropertyChanged
	{
		/// <summary>
		/// Builds one Scrap document with an ArticleList, adds an Article entry per usable article
		/// and uploads it; local collections are not touched. It is async void, so callers cannot
		/// await it; all exceptions inside the try blocks are caught and traced.
		/// </summary>
		public async void AddArticlesToScrapGroupSync(List<Article> articles)
		{
			// An empty list returns before the wait cursor is set, so there is nothing to reset.
			if (articles.Count == 0)
				return;

			// Mouse cursor에 Waiting 효과 적용
			Mouse.OverrideCursor = Cursors.Wait;

			XmlUtil xmlUtil = new XmlUtil();

			XmlDocument doc = new XmlDocument();

			XmlProcessingInstruction procInstruction;
			procInstruction =
			doc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
			doc.AppendChild(procInstruction);
			doc.AppendChild(doc.CreateElement("Scrap"));
			xmlUtil.ParentNodeToAddXmlNodeElement("version", "1.0.0.0", doc.DocumentElement, doc);
			XmlNode articleListNode = doc.CreateNode(XmlNodeType.Element, "ArticleList", null);
			doc.DocumentElement.AppendChild(articleListNode);

			// order counts only entries actually appended, because it is incremented after
			// AppendChild; for [A, null, B], A gets 1 and B gets 2.
			int order = 1;
			foreach (Article article in articles)
			{
				if (article != null)
				{
					try
					{
						ScrapGroup groupInfo = article.Parent_ScrapGroup;
						if (groupInfo == null)
							continue; //.... 유효하지않은 group 아티클 무시한다.

						// Each article is first written as its own standalone document: a Fennevel
						// root with a version child and a Scrap node filled by
						// ParentNodeToAddArticle.
						XmlDocument articleDoc = new XmlDocument();
						XmlProcessingInstruction articleProcInstruction;
						articleProcInstruction = articleDoc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
						articleDoc.AppendChild(articleProcInstruction);
						articleDoc.AppendChild(articleDoc.CreateElement("Fennevel"));
						xmlUtil.ParentNodeToAddXmlNodeElement("version", "1.0.0.0", articleDoc.DocumentElement, articleDoc);
						XmlNode articleNode = articleDoc.CreateNode(XmlNodeType.Element, "Scrap", null);
						xmlUtil.ParentNodeToAddArticle(article, articleNode, articleDoc);
						articleDoc.DocumentElement.AppendChild(articleNode);
						string xml = articleDoc.InnerXml;
						articleDoc = null;

						// The nested document, declaration included, is sent as Base64 of its
						// UTF-8 bytes, so its markup cannot mix with the outer XML.
						string xmlSerialized = Convert.ToBase64String(UTF8Encoding.UTF8.GetBytes(xml));
						string strMarker = "";

						// Only online articles carry markers; every other mode sends an empty
						// marker element.
						if (article.nArticleMode == ArticleMode.OnlineArticle)
						{
							// The wait ends when nMakerCnt changes or after 10001 sleeps of 10 ms,
							// roughly 100 seconds, and then goes on with whatever markers exist.
							// No await comes before this point, so the wait blocks the calling
							// thread.
							int nLoop = 0;
							while (article.nMakerCnt == -1)//... 온라인 뉴스 섹션 강조로 위해 다운로드 전이면 wait
							{
								if (nLoop > 10000)
									break;

								System.Threading.Thread.Sleep(10);
								nLoop++;
							}

							// Every marker is followed by a separator, so two markers give
							// "m1◆m2◆". With no markers the string stays empty and is not encoded.
							foreach (Marker marker in article.colMarker)
								strMarker += marker.MarkerToString() + "◆";

							if (strMarker != "")
							{
								strMarker = Convert.ToBase64String(UTF8Encoding.UTF8.GetBytes(strMarker));
							}
						}

						// The entry is created on the outer doc, not on articleDoc, because a node
						// can only be appended to the document that created it.
						XmlNode ArticleInfoNode = doc.CreateNode(XmlNodeType.Element, "Article", null);
						xmlUtil.ParentNodeToAddXmlNodeElement("articleSerial", article.strSerial, ArticleInfoNode, doc);
						xmlUtil.ParentNodeToAddXmlNodeElement("type", article.nArticleMode.ToString(), ArticleInfoNode, doc);
						xmlUtil.ParentNodeToAddXmlNodeElement("folderSeq", groupInfo.FolderServerSeq, ArticleInfoNode, doc);
						xmlUtil.ParentNodeToAddXmlNodeElement("order", order.ToString(), ArticleInfoNode, doc);
						xmlUtil.ParentNodeToAddXmlNodeElement("marker", strMarker, ArticleInfoNode, doc);
						xmlUtil.ParentNodeToAddXmlNodeElement("contents", xmlSerialized, ArticleInfoNode, doc);
						articleListNode.AppendChild(ArticleInfoNode);
						order++;
					}
					catch (Exception e)
					{
						System.Diagnostics.Trace.WriteLine(e.Message);
					}
				}
			}

			xmlUtil = null;

			try
			{
				string xml = doc.InnerXml;

				// The dummy parameter carries a fresh GUID, so every request URL differs.
				string strUrl = "https://api.newsclip.example/sm5/articleInsMulti.listShare?dummy=" + new Util().MakeGUID();
				List<string> postDataList = new List<string>();

				string mypostDataString = "smId=" + ui.strID;
				postDataList.Add(mypostDataString);

				mypostDataString = "groupId=" + ui.strGroupID;
				postDataList.Add(mypostDataString);

				mypostDataString = "xmlList=" + xml;
				postDataList.Add(mypostDataString);

				string strResponse = "";

				// The three name=value strings are handed to si as a list; the whole ArticleList
				// goes as the xmlList value.
				strResponse = await si.UploadFileWithParamAsync(strUrl, postDataList, "", "", "", "application/file", null);

				strResponse = strResponse.Trim();
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.Message);
			}

			// This line is reached after either try block fails, because both catch and trace
			// their exceptions.
			Mouse.OverrideCursor = null;
		}

		/// <summary>
		/// Target group falls back from the argument to the current group, then to the group named
		/// Default.GROUP_NAME. index -1 appends to both lists; any other value places the article
		/// at that position inside its group. If the article already had a group this is a move; if
		/// not, it is a new scrap.
		/// </summary>
		public void AddorMoveScrapArticle(Article article, ScrapGroup group = null, int index = -1)
		{
			if (group == null)
				group = scrapData.GetCurrentScrapGroup();

			if (group == null)
				group = scrapData.GetScrapGroupbyGroupName(Default.GROUP_NAME);

			article.strGroupName = group.strName;

			// Every flat-list entry with the same serial is removed first, including the article
			// itself, so a move never leaves a duplicate. Matches are collected before removal
			// because removing during the indexed loop would skip the element after each removal.
			List<Article> articlesToRemove = new List<Article>();

			for (int i = 0; i < scrapData.colScrapArticle.Count; i++)
			{
				if (article.strSerial == scrapData.colScrapArticle[i].strSerial)
				{
					articlesToRemove.Add(scrapData.colScrapArticle[i]);
				}
			}
			foreach (Article duplicate in articlesToRemove)
				scrapData.colScrapArticle.Remove(duplicate);
			articlesToRemove.Clear();

			if (index == -1)
			{
				article.bIsScrapListSelected = false;
				scrapData.colScrapArticle.Add(article);
				scrapData.OnPropertyChanged("colScrapArticle");
				scrapData.OnPropertyChanged("strArticleCount");
				OnPropertyChanged("strAllScrapGroupCount");
			}
			else
			{
				int idx = scrapData.colScrapArticle.Count;

				int nGroupArticleCnt = 0;
				// Trace: flat list [X(g1), Y(g2), Z(g1)], target g1, index 1. At i=0 the count
				// becomes 1, at i=2 it becomes 2, so idx is 2 and the article goes before Z. The
				// article itself was removed above, so it is not counted.
				for (int i = 0; i < scrapData.colScrapArticle.Count; i++)
				{
					if (article.strGroupName == scrapData.colScrapArticle[i].strGroupName)
						nGroupArticleCnt++;

					// This finds the position in the flat list of the (index+1)-th article of the
					// same group. For example, with index 1 it stops at the second article in that
					// group. If the group has fewer articles, idx stays at the end of the list.
					if (index + 1 == nGroupArticleCnt)
					{
						idx = i;
						break;
					}
				}
				// Insert puts the article before the article found, or at the end of the list when
				// there was no match.
				scrapData.colScrapArticle.Insert(idx, article);
				scrapData.OnPropertyChanged("colScrapArticle");
				scrapData.OnPropertyChanged("strArticleCount");
				OnPropertyChanged("strAllScrapGroupCount");
			}

			// An existing group means a move, so the article leaves the old group. No group means
			// a new scrap, so its file download starts in the background instead.
			if (article.Parent_ScrapGroup != null)
			{
				article.Parent_ScrapGroup.colScrapArticle.Remove(article);
				if (article.Parent_ScrapGroup != null)
				{
					article.Parent_ScrapGroup.OnPropertyChanged("colScrapArticle");
					article.Parent_ScrapGroup.OnPropertyChanged("strArticleCount");
					OnPropertyChanged("strAllScrapGroupCount");
				}
			}    
			else
			{
				article.bLoop = true;
				article.bDownSate = false;
				article.DownloadArticleFileInBackground(false);
			}

			// The parent is reassigned only after the removal above, which needs the old group
			// reference.
			article.Parent_ScrapGroup = group;

			if (index == -1)
			{
				article.bIsScrapListSelected = false;
				group.colScrapArticle.Add(article);
				group.OnPropertyChanged("colScrapArticle");
				group.OnPropertyChanged("strArticleCount");
				OnPropertyChanged("strAllScrapGroupCount");
			}
			else
			{
				// index must be between 0 and the group's article count, or Insert throws after
				// the flat list has already changed. For a move within one group, the article was
				// removed above, so index counts the list without it.
				group.colScrapArticle.Insert(index, article);
				group.OnPropertyChanged("colScrapArticle");
				group.OnPropertyChanged("strArticleCount");
				OnPropertyChanged("strAllScrapGroupCount");
			}
		}

		/// <summary>
		/// Takes the same steps as AddorMoveScrapArticle with index -1: duplicate serials leave the
		/// flat list, the article is appended to both lists and any old group gives it up.
		/// </summary>
		public void AddScrapArticleToScrapGroup(Article _article, ScrapGroup _group = null)
		{
			Article article = _article;
			ScrapGroup group = _group;

			if (group == null)
				group = scrapData.GetCurrentScrapGroup();

			if (group == null)
				group = scrapData.GetScrapGroupbyGroupName(Default.GROUP_NAME);

			article.strGroupName = group.strName;

			List<Article> articlesToRemove = new List<Article>();

			for (int i = 0; i < scrapData.colScrapArticle.Count; i++)
			{
				if (article.strSerial == scrapData.colScrapArticle[i].strSerial)
				{
					articlesToRemove.Add(scrapData.colScrapArticle[i]);
				}
			}
			foreach (Article duplicate in articlesToRemove)
				scrapData.colScrapArticle.Remove(duplicate);
			articlesToRemove.Clear();

			article.bIsScrapListSelected = false;
			scrapData.colScrapArticle.Add(article);
			scrapData.OnPropertyChanged("colScrapArticle");
			scrapData.OnPropertyChanged("strArticleCount");

			if (article.Parent_ScrapGroup != null)
			{
				article.Parent_ScrapGroup.colScrapArticle.Remove(article);
				if (article.Parent_ScrapGroup != null)
				{
					article.Parent_ScrapGroup.OnPropertyChanged("colScrapArticle");
					article.Parent_ScrapGroup.OnPropertyChanged("strArticleCount");
					OnPropertyChanged("strAllScrapGroupCount");
				}
			}
			else
			{
				article.bLoop = true;
				article.bDownSate = false;
				article.DownloadArticleFileInBackground(false);
			}

			article.Parent_ScrapGroup = group;

			article.bIsScrapListSelected = false;
			group.colScrapArticle.Add(article);
			group.OnPropertyChanged("colScrapArticle");
			group.OnPropertyChanged("strArticleCount");
			OnPropertyChanged("strAllScrapGroupCount");
		}

		/// <summary>
		/// Deletes on the server first when sync is on, then removes the article from the flat list
		/// and from its group. Online and air-news articles are then refreshed in the background.
		/// </summary>
		public void RemoveScrapAricle(Article article)
		{
			if (article == null)
				return;

			// 스크랩 리스트에 시리얼 기준으로 공유기사가 있다면 패어런트로...
			foreach (Article ar in scrapData.colScrapArticle)
			{
				// The first flat-list entry with the same serial replaces the argument, so the
				// later removals act on the instance the list holds. If no entry matches, the
				// argument is used as it is.
				if (ar.strSerial == article.strSerial)
				{
					if (ar == article)
						break;

					article = ar;
					break;
				}
			}

			try
			{
				// If the server does not confirm, the method returns with local state unchanged.
				// An article without a group makes the request building throw inside the called
				// method, which returns false, so nothing is removed.
				if (setting.ScrapListCloudSyncEnable && scrapData.IsScrapSyncProcessing == false)
				{
					if (!DelArticleFromScrapGroupSyncNoThread(article, article.Parent_ScrapGroup))
						return;
				}

				// When Remove finds no equal entry, the first entry with the same serial is
				// removed instead.
				if (scrapData.colScrapArticle.Remove(article) == false)
				{
					for (int idx = 0; idx < scrapData.colScrapArticle.Count; idx++)
					{
						if (scrapData.colScrapArticle[idx].strSerial == article.strSerial)
						{
							scrapData.colScrapArticle.RemoveAt(idx);
							scrapData.OnPropertyChanged("colScrapArticle");
							break;
						}
					}
				}
				else
					scrapData.OnPropertyChanged("colScrapArticle");

				article.strGroupName = "";

				if (article.Parent_ScrapGroup != null)
				{
					article.Parent_ScrapGroup.colScrapArticle.Remove(article);
					article.Parent_ScrapGroup.OnPropertyChanged("colScrapArticle");
					article.Parent_ScrapGroup.OnPropertyChanged("strArticleCount");
					OnPropertyChanged("strAllScrapGroupCount");

					article.Parent_ScrapGroup = null;
				}
				else
				{
					// Without a parent, every group is searched by serial. The first match is
					// removed and the method returns at once, so the background refresh below is
					// skipped on this path.
					foreach (ScrapGroup group in scrapData.colScrapGroup)
					{
						for (int idx = 0; idx < group.colScrapArticle.Count; idx++)
						{
							if (group.colScrapArticle[idx].strSerial == article.strSerial)
							{
								group.colScrapArticle.RemoveAt(idx);
								group.OnPropertyChanged("colScrapArticle");
								group.OnPropertyChanged("strArticleCount");
								OnPropertyChanged("strAllScrapGroupCount");
								return;
							}
						}
					}
				}


				// Online and air-news articles with no Fennevel content get their data refreshed
				// in the background after being unscrapped. The argument passed depends on whether
				// a new scrap is in progress.
				if ((article.nArticleMode == ArticleMode.OnlineArticle || article.nArticleMode == ArticleMode.AirNewsArticle)
					&& article.colFennevelArticle.Count == 0)
				{
					// The tasks are not awaited, so this method returns before the refresh
					// finishes.
					if (NewScrapProcessing == false)
					{
						Task.Run(() =>
						{
							return article.RefreshOnlineArticleDataThread(true);
						});
					}
					else
					{
						Task.Run(() =>
						{
							return article.RefreshOnlineArticleDataThread(false);
						});
					}

				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.Message);
			}
		}

		/// <summary>
		/// Sends the same single-pair delete request as DelArticleFromScrapGroupSyncNoThread but
		/// reports nothing back. It has no await, so it runs synchronously on the caller's thread.
		/// </summary>
		private async void DelArticleFromScrapGroupSync(Article _ar, ScrapGroup _group)
		{
			string strResponse = "";

			try
			{
				string strUrl = "https://api.newsclip.example/sm5/articleDel.listShare";
				// serialPair is serial@folderSeq: an article with serial S in folder 5 gives
				// serialPair=S@5.
				string strParam = "smId=" + ui.strID + "&groupId=" + ui.strGroupID + "&serialPair=" + _ar.strSerial + "@" + _group.FolderServerSeq + "&dummy=" + new Util().MakeGUID();

				strResponse = si.GetHttpData(strUrl, strParam, 1, false); ;

				strResponse = strResponse.Trim();
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.Message);
			}
		}

		/// <summary>
		/// Returns true only when the reply has a success marker and lists an info entry whose
		/// serial and folderSeq both match. The folder is compared against the article's current
		/// Parent_ScrapGroup rather than _group. A success reply without a matching entry yields
		/// false.
		/// </summary>
		public bool DelArticleFromScrapGroupSyncNoThread(Article _ar, ScrapGroup _group)
		{
			bool bRet = false;
			string strResponse = "";

			try
			{
				string strUrl = "https://api.newsclip.example/sm5/articleDel.listShare";
				string strParam = "smId=" + ui.strID + "&groupId=" + ui.strGroupID + "&serialPair=" + _ar.strSerial + "@" + _group.FolderServerSeq + "&dummy=" + new Util().MakeGUID();

				strResponse = si.GetHttpData(strUrl, strParam, 1, false); ;

				strResponse = strResponse.Trim();

				// Success is found by text search before parsing. A reply with neither form
				// returns false unparsed; a reply that has one but is not valid XML makes LoadXml
				// throw, which also ends in false.
				if (strResponse.IndexOf("<success><![CDATA[true]]></success>") > -1 || strResponse.IndexOf("<success>true</success>") > -1)
				{
					XmlDocument doc = new XmlDocument();
					doc.LoadXml(strResponse);

					XmlNodeList nodeInfoList = doc.SelectNodes("/result/list/info");

					bool bFind = false;

					foreach (XmlNode nodeInfo in nodeInfoList)
					{
						XmlNode nodeFolderSeq = nodeInfo.SelectSingleNode("folderSeq");
						XmlNode nodeArticleSerial = nodeInfo.SelectSingleNode("articleSerial");

						if (nodeFolderSeq != null && nodeArticleSerial != null)
						{
							if (_ar.strSerial == nodeArticleSerial.InnerText
								&& _ar.Parent_ScrapGroup.FolderServerSeq == nodeFolderSeq.InnerText)
							{
								bFind = true;
								break;
							}
						}
					}
					bRet = bFind;
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.Message);
			}
			return bRet;
		}

		/// <summary>
		/// Deletes many articles in one request and clears bIsScrapped only on those the server
		/// confirms. It removes nothing from the scrap collections itself. An article without a
		/// group throws while the pairs are built, so no request is sent.
		/// </summary>
		public async void DelArticlesToScrapGroupSync(List<Article> articles)
		{
			// Mouse cursor에 Waiting 효과 적용
			Mouse.OverrideCursor = Cursors.Wait;

			string strResponse = "";

			try
			{
				string strSerialPairs = "";
				foreach (Article ar in articles)
				{
					// Pairs are joined with a trailing slash: two articles give "S1@5/S2@7/".
					strSerialPairs = strSerialPairs + ar.strSerial + "@" + ar.Parent_ScrapGroup.FolderServerSeq + "/";
				}

				string strUrl = "https://api.newsclip.example/sm5/articleDel.listShare";
				string strParam = "smId=" + ui.strID + "&groupId=" + ui.strGroupID + "&serialPair=" + strSerialPairs + "&dummy=" + new Util().MakeGUID();

				strResponse = si.GetHttpData(strUrl, strParam, 1, false); ;

				strResponse = strResponse.Trim();

				if (strResponse.IndexOf("<success><![CDATA[true]]></success>") > -1 || strResponse.IndexOf("<success>true</success>") > -1)
				{
					List<Article> listDeleted = new List<Article>();

					XmlDocument doc = new XmlDocument();
					doc.LoadXml(strResponse);

					XmlNodeList nodeInfoList = doc.SelectNodes("/result/list/info");

					foreach (XmlNode nodeInfo in nodeInfoList)
					{
						XmlNode nodeFolderSeq = nodeInfo.SelectSingleNode("folderSeq");
						XmlNode nodeArticleSerial = nodeInfo.SelectSingleNode("articleSerial");

						if (nodeFolderSeq != null && nodeArticleSerial != null)
						{
							foreach (Article ar in articles)
							{
								if (ar.strSerial == nodeArticleSerial.InnerText
									&& ar.Parent_ScrapGroup.FolderServerSeq == nodeFolderSeq.InnerText)
								{
									listDeleted.Add(ar);
									// Removing from articles while iterating it is only possible
									// because of the break right after. Each matched article
									// leaves the list, so a later info entry cannot claim it
									// again. The caller's list is changed by this.
									articles.Remove(ar);
									break;
								}
							}
						}
					}

					// After a success reply, the articles left in the caller's list are those the
					// server did not confirm.
					foreach (Article ar in listDeleted)
					{
						// The flag is true only for the bIsScrapped change; while it is true,
						// RemoveScrapAricle does not send its own delete request.
						scrapData.IsScrapSyncProcessing = true;
						ar.bIsScrapListSelected = false;
						ar.bIsScrapped = false;
						scrapData.IsScrapSyncProcessing = false;
					}
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.Message);
			}

			Mouse.OverrideCursor = null;
		}


		/// <summary>
		/// Non-empty groups ask for confirmation unless bSilence is set. With sync on, deleting the
		/// last group is refused and the server must confirm. Then each article is detached from
		/// its top/sub chain and unscrapped, the group is removed, a default group is recreated if
		/// none remain, and with sync off the INI group list is rewritten.
		/// </summary>
		public void RemoveScrapGroup(ScrapGroup group, bool bSilence = false)
		{
			if (group.colScrapArticle.Count > 0)
			{
				if (bSilence == false)
				{
					MessageBoxResult msgResult = CustomMessageBox.Show("선택된 그룹 및 스크랩된 기사 내용이 삭제됩니다." + "\r\n" + "'" + group.strName + "' 그룹을 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo);

					if (msgResult.Equals(MessageBoxResult.No))
						return;
				}

				if (setting.ScrapListCloudSyncEnable == true)
				{
					if (scrapData.colScrapGroup.Count == 1)
					{
						CustomMessageBox.Show("그룹은 1개 이상 존재해야 합니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Information);
						return;
					}

					if (!SyncToServerGroupDel(group))
						return;
				}

				// The loop below walks this copy, so the group's own collection can change during
				// it without breaking the enumeration.
				ObservableCollection<Article> cloneCol = new ObservableCollection<Article>();

				foreach (Article article in group.colScrapArticle)
				{
					cloneCol.Add(article);
					group.OnPropertyChanged("colScrapArticle");
					group.OnPropertyChanged("strArticleCount");
				}
				OnPropertyChanged("strAllScrapGroupCount");


				foreach (Article article in cloneCol)
				{
					scrapData.IsScrapSyncProcessing = true;

					// A sub-article leaves its top article's list; an emptied list is set to null
					// rather than left empty.
					if (article.TopArticle != null)
					{
						Article topArticle = article.TopArticle;
						topArticle.SubArticle.Remove(article);

						if (topArticle.SubArticle.Count == 0)
							topArticle.SubArticle = null;

						article.TopArticle = null;
						article.strPrimaryArticleSerial = "";

					}
					else
					{
						// A top article hands its role to its first sub-article. Top T with subs
						// [A, B] becomes A with subs [B], and B's TopArticle and
						// strPrimaryArticleSerial point to A. T with subs [A] leaves A with a null
						// list.
						if (article.SubArticle != null)
						{
							Article nextArticle = article.SubArticle[0];

							article.SubArticle.RemoveAt(0);

							nextArticle.TopArticle = null;
							nextArticle.SubArticle = article.SubArticle;
							nextArticle.strPrimaryArticleSerial = "";

							foreach (Article arTemp in nextArticle.SubArticle)
							{
								arTemp.TopArticle = nextArticle;
								arTemp.strPrimaryArticleSerial = nextArticle.strSerial;
							}

							if (nextArticle.SubArticle.Count == 0)
								nextArticle.SubArticle = null;

							// nextArticle now holds the same list object, so only T's reference is
							// cleared here.
							article.SubArticle = null;
						}
					}

					article.bIsScrapped = false;

					if (articleViewGrid != null)
						articleViewGrid.OpenArticleInPressReleaseMode(article);

					scrapData.IsScrapSyncProcessing = false;
				}

				// The tree is sorted once, after every article has been handled.
				this.ScrapListTreeViewGrid.TyeScrapArticleSort(null);
			}
			else
			{
				// An empty group skips the prompt but still needs at least two groups and server
				// confirmation when sync is on.
				if (setting.ScrapListCloudSyncEnable == true)
				{
					if (scrapData.colScrapGroup.Count == 1)
					{
						CustomMessageBox.Show("그룹은 1개 이상 존재해야 합니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Information);
						return;
					}

					if (!SyncToServerGroupDel(group))
						return;
				}
			}

			group.Scrap.colScrapGroup.Remove(group);

			if (scrapData.colScrapGroup.Count == 0)
			{
				if (setting.ScrapListCloudSyncEnable == false)
				{
					ScrapGroup sgGroup = new ScrapGroup(Default.GROUP_NAME, scrapData);
					scrapData.colScrapGroup.Add(sgGroup);
					scrapData.CurScrapGroup = sgGroup;
				}
				else
				{
					// An empty result from the server means no group is created, and the group
					// list stays empty.
					string strResult = SyncToServerGroupAdd(Default.GROUP_NAME);
					if (strResult != "")
					{
						ScrapGroup sgGroup = new ScrapGroup(Default.GROUP_NAME, scrapData);
						sgGroup.FolderServerSeq = strResult;
						// The order is the count before adding, so it is 0 for a list that was
						// empty.
						sgGroup.FolderServerOrder = scrapData.colScrapGroup.Count;
						scrapData.colScrapGroup.Add(sgGroup);
						scrapData.CurScrapGroup = sgGroup;
					}
				}
			}

			// GroupList is pipe-separated and is rebuilt with each kept name followed by "|":
			// removing B from "A|B|C" stores "A|C|". Every entry with the removed name is dropped.
			if (setting.ScrapListCloudSyncEnable == false)
			{
				INI ini = new INI("Setting", ui.strID);
				string strGroups = ini.GetString("Scrap", "GroupList");
				string[] groupNames = strGroups.Split(new Char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

				strGroups = "";
				foreach (string groupName in groupNames)
				{
					if (groupName != group.strName)
						strGroups = strGroups + groupName + "|";
				}
				ini.SetString("Scrap", "GroupList", strGroups);
			}
		}

		/// <summary>
		/// Needs at least two groups and a confirmed server archive before anything changes
		/// locally. The archive record is built before the articles are unscrapped, so ArticleCount
		/// is the group's count at that time.
		/// </summary>
		public void ArchiveScrapGroup(ScrapGroup group)
		{
			if (scrapData.colScrapGroup.Count < 2)
				return;

			ArchiveScrapGroup newArchive = SyncToServerGroupArchive(group);
			if (newArchive == null)
				return;
			scrapData.colArchiveScrapGroup.Add(newArchive);

			if (group.colScrapArticle.Count > 0)
			{
				ObservableCollection<Article> cloneCol = new ObservableCollection<Article>();

				foreach (Article article in group.colScrapArticle)
				{
					cloneCol.Add(article);
					group.OnPropertyChanged("colScrapArticle");
					group.OnPropertyChanged("strArticleCount");
				}
				OnPropertyChanged("strAllScrapGroupCount");

                foreach (Article article in cloneCol)
				{
					scrapData.IsScrapSyncProcessing = true;

					article.bIsScrapped = false;

					scrapData.IsScrapSyncProcessing = false;
				}
			}

			group.Scrap.colScrapGroup.Remove(group);
		}

		/// <summary>
		/// Returns true only when the reply holds a success element; any exception yields false.
		/// </summary>
		private bool SyncToServerGroupDel(ScrapGroup _group)
		{
			bool bRet = false;
			string strUrl = "https://api.newsclip.example/sm5/folderManip.listShare";
			string strParam = "smId=" + ui.strID + "&groupId=" + ui.strGroupID + "&folderSeq=" + _group.FolderServerSeq + "&action=del" + "&dummy=" + new Util().MakeGUID();

			try
			{
				string strResponse = si.GetHttpData(strUrl, strParam, 0, false);

				strResponse = strResponse.Trim();

				if (strResponse.IndexOf("<success><![CDATA[true]]></success>") > -1 || strResponse.IndexOf("<success>true</success>") > -1)
				{
					bRet = true;
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.Message);
			}

			return bRet;
		}

		/// <summary>
		/// Same folder delete as SyncToServerGroupDel, with tgtStat=all added; used for archived
		/// groups.
		/// </summary>
		public bool SyncToServerArchiveGroupDel(ArchiveScrapGroup _group)
		{
			bool bRet = false;
			string strUrl = "https://api.newsclip.example/sm5/folderManip.listShare";
			string strParam = "smId=" + ui.strID + "&groupId=" + ui.strGroupID + "&folderSeq=" + _group.FolderServerSeq + "&action=del" + "&tgtStat=all&dummy=" + new Util().MakeGUID();

			try
			{
				string strResponse = si.GetHttpData(strUrl, strParam, 0, false);

				strResponse = strResponse.Trim();

				if (strResponse.IndexOf("<success><![CDATA[true]]></success>") > -1 || strResponse.IndexOf("<success>true</success>") > -1)
				{
					bRet = true;
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.Message);
			}

			return bRet;
		}

		/// <summary>
		/// Sends action=upd with archive=false for an archived folder; true only on a success
		/// reply.
		/// </summary>
		public bool SyncToServerArchiveGroupActive(ArchiveScrapGroup _group)
		{
			bool bRet = false;
			string strUrl = "https://api.newsclip.example/sm5/folderManip.listShare";
			string strParam = "smId=" + ui.strID + "&groupId=" + ui.strGroupID + "&folderSeq=" + _group.FolderServerSeq + "&action=upd" + "&archive=false&tgtStat=all&dummy=" + new Util().MakeGUID();

			try
			{
				string strResponse = si.GetHttpData(strUrl, strParam, 0, false);

				strResponse = strResponse.Trim();

				if (strResponse.IndexOf("<success><![CDATA[true]]></success>") > -1 || strResponse.IndexOf("<success>true</success>") > -1)
				{
					bRet = true;
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.Message);
			}

			return bRet;
		}

		/// <summary>
		/// Sends archive=true. On success it returns a record built from the local group and the
		/// local clock; on any failure it returns null.
		/// </summary>
		public ArchiveScrapGroup SyncToServerGroupArchive(ScrapGroup _group)
		{
			ArchiveScrapGroup ret = null;

			string strUrl = "https://api.newsclip.example/sm5/folderManip.listShare";
			string strParam = "smId=" + ui.strID + "&groupId=" + ui.strGroupID + "&folderSeq=" + _group.FolderServerSeq + "&action=upd" + "&archive=true&tgtStat=all&dummy=" + new Util().MakeGUID();

			try
			{
				string strResponse = si.GetHttpData(strUrl, strParam, 0, false);
				strResponse = strResponse.Trim();
				if (strResponse.IndexOf("<success><![CDATA[true]]></success>") > -1 || strResponse.IndexOf("<success>true</success>") > -1)
				{
					ret = new ArchiveScrapGroup();
					ret.ArchiveDateTime = DateTime.Now;
					ret.FolderServerSeq = _group.FolderServerSeq;
					ret.ArticleCount = _group.colScrapArticle.Count;
					ret.GroupName = _group.strName;
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.Message);
			}

			return ret;
		}
	}
}
