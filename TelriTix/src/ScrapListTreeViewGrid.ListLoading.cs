/*
 * Loads the scrap folder list and each folder's articles from the server, and scrolls the tree
 * view to a chosen group. In tree mode, ScrollToGroup starts a BackgroundWorker that brings the
 * top-level items into view, selects the item holding the group, and scrolls there in 30 growing
 * steps; its completion handler repaints the highlighted group. In list mode, setting
 * CurScrapGroup pushes the choice to scrapData and the tab control, then calls
 * RefreshArticleListThread. RefreshListViewThread and RefreshArticleListThread each run a worker
 * that calls GetScrapGroupListNoThread or GetScrapGroupArticleListNoThread up to three times, and
 * those rebuild the shared scrapData collections through Dispatcher.Invoke. The flags
 * ScrapGroupWait, busyScrapListGrid.IsBusy, IsSyncToServerProcessing and IsSyncToServerFinish keep
 * a second run from starting while one is active or already done.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Collections.Generic;
using System.Text;
using System.Windows.Controls;
using Ionic.Zip;


namespace TelriTix
{
	public partial class ScrapListTreeViewGrid : System.Windows.Controls.Grid, System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Tree mode scrolls with a background animation; list mode just changes the current group,
		/// which starts an article load through the property setter.
		/// </summary>
		public void ScrollToGroup(ScrapGroup sg)
		{
			if (!IsListViewMode)
			{
				{

					// The worker is created and its handlers are attached once, so repeated calls
					// never subscribe the handlers twice.
					if (worker == null)
					{
						worker = new BackgroundWorker();
						worker.WorkerSupportsCancellation = true;
						worker.WorkerReportsProgress = true;
						worker.DoWork += worker_DoWork;
						worker.RunWorkerCompleted += worker_RunWorkerCompleted;
					}

					// worker_DoWork uses the cached scrollViewer, so it must be looked up before
					// the worker starts.
					scrollViewer = FennevelTools.FindVisualChild<ScrollViewer>(treeScrapArticleList, 0);

					// While an animation runs, the call is dropped and CurScrapGroup is not
					// changed either, so only the first of several quick requests takes effect.
					if (!worker.IsBusy)
					{
						CurScrapGroup = sg;
						worker.RunWorkerAsync();
					}
				}
			}
			else
			{
				// Going through the setter matters here, because in list mode the setter itself
				// syncs the tab and starts RefreshArticleListThread.
				CurScrapGroup = sg;
			}


		}

		/// <summary>
		/// Setting this property pushes the selection to scrapData. In list mode it also syncs the
		/// tab and starts the article load for the new group.
		/// </summary>
		public ScrapGroup CurScrapGroup
		{
			get { return _CurScrapGroup; }
			set
			{

				// While groups are being managed, every assignment is ignored entirely, and no
				// change notification is raised.
				if (window.scrapData.IsGroupManaging)
					return;

				// Assigning the same group again is a no-op, so reselecting does not restart the
				// article load.
				if (_CurScrapGroup == value)
					return;

				_CurScrapGroup = value;
				OnPropertyChanged("CurScrapGroup");

				// This forwards the value only when it differs from the group scrapData holds.
				if (_CurScrapGroup != window.scrapData.CurScrapGroup)
				{
					window.scrapData.CurScrapGroup = _CurScrapGroup;

				}

				// In list mode, the all-select state is cleared before the new group's articles
				// are shown.
				if (IsListViewMode)
				{
					window.AllSelectButtonPushed = false;

					// The tab is assigned only when its selection differs, so a tab that already
					// shows the group is left alone.
					if (window != null && window.ScrapGroupTab.SelectedItem != _CurScrapGroup)
						window.ScrapGroupTab.SelectedItem = _CurScrapGroup;
					// RefreshArticleListThread returns early if this group has already been synced
					// or is still syncing, so the server is only asked once per group.
					RefreshArticleListThread();

				}
			}
		}

		/// <summary>
		/// Runs on the worker thread. The bRedisplay loop body executes once, because the flag is
		/// cleared at the top and never set again.
		/// </summary>
		private void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			int i = 0;
			bool bRedisplay = true;
			while (bRedisplay)
			{
				bRedisplay = false;
				// The group's position among the top-level items drives the scroll target. An
				// index of -1 skips the whole animation.
				int index = treeScrapArticleList.Items.IndexOf(CurScrapGroup);
				if (index >= 0)
				{
					try
					{
						// Each top-level item is brought into view, then the thread pauses 600
						// single-millisecond sleeps. Sleep(1) commonly lasts longer than 1 ms on
						// Windows, so each pause is at least 0.6 s.
						foreach (System.Windows.Controls.TreeViewItem item in treeScrapArticleList.Items)
						{
								TreeViewItem container = (TreeViewItem)(treeScrapArticleList.ItemContainerGenerator.ContainerFromItem(item));
								container.BringIntoView();
							for(int j=0; j< 600; j++)
								System.Threading.Thread.Sleep(1);
						}


						// Only the first top-level item whose children contain the group is
						// selected. A missing container is skipped without error.
						bool bFind = false;
						foreach (System.Windows.Controls.TreeViewItem item in treeScrapArticleList.Items)
						{
							if (bFind == true)
								break;
							if (item.Items.Contains(CurScrapGroup))
							{
								bFind = true;
								TreeViewItem container = (TreeViewItem)(treeScrapArticleList.ItemContainerGenerator.ContainerFromItem(item));
								if (container != null)
								{
									container.IsSelected = true;
								}
								break;
							}
						}

						// The target is the group's share of the list times ScrollableHeight. For
						// index 3 of 10 items and a height of 500, offset = 150, step = 5 and
						// inc_step ≈ 0.1667.
						double offset = (double)index / (double)treeScrapArticleList.Items.Count;
						offset = offset * scrollViewer.ScrollableHeight;
						double step = offset / 30.0;
						double stepoffset = 0;
						double inc_step = step / 30.0;
						// Each of the 30 steps adds step and then grows step by inc_step, so the
						// total is 30·step + 435·inc_step, about 1.483 × offset. In the example,
						// the last position is 150 + 72.5 = 222.5.
						for (i = 0; i < 30; i++)
						{
							stepoffset += step;
							// Invoke is synchronous, so the lambda reads stepoffset before the
							// next iteration changes it.
							this.Dispatcher.Invoke(new Action(() =>
							{
								scrollViewer.ScrollToVerticalOffset(stepoffset);
							}));
							// The 30 pauses of 10 ms give the animation roughly 300 ms plus
							// dispatch time.
							System.Threading.Thread.Sleep(10);
							step += inc_step;
						}
					}
					catch (Exception ex)
					{
						Trace.WriteLine(ex.Message);
					}
				}
			}
		}

		/// <summary>
		/// Paints the current group blue, repaints the previously highlighted groups gray, and
		/// records the current group as the only highlight.
		/// </summary>
		private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				// The container is looked up by the group's index among the top-level items, and a
				// null container is not painted.
				int j = treeScrapArticleList.Items.IndexOf(CurScrapGroup);
				TreeViewItem container = (TreeViewItem)(treeScrapArticleList.ItemContainerGenerator.ContainerFromIndex(j));
				if (container != null)
				{
					container.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 6, 133, 244));
				}
				// If the group is already recorded as highlighted, the method stops here, and the
				// stored list and other colors stay as they are.
				if (listHighlightedGroup.Contains(container.Header as ScrapGroup))
					return;
				// A failure on one old group is logged, and the loop moves on to the next.
				foreach (ScrapGroup sg in listHighlightedGroup)
				{
					int i = treeScrapArticleList.Items.IndexOf(sg);
					try
					{
						((TreeViewItem)(treeScrapArticleList.ItemContainerGenerator.ContainerFromIndex(i))).Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 164, 164, 164));
					}
					catch (Exception ex)
					{
						Trace.WriteLine(ex.Message);
					}
				}
				// After this, the list holds exactly one group, the one just painted.
				listHighlightedGroup.Clear();
				listHighlightedGroup.Add(CurScrapGroup);
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// The method contains no await, so it runs to the end synchronously on the caller's
		/// thread. ScrapGroupWait is true for the whole call and is reset on both the success path
		/// and the failure path.
		/// </summary>
		public async void ScrapGroupArticleOrderChange(string _param)
		{
			ScrapGroupWait = true;

			try
			{
				// The sort adorner is taken off its layer. Any failure, such as a parent that is
				// not an AdornerLayer, is only logged.
				if (sortAdorner != null)
				{
					(sortAdorner.Parent as AdornerLayer).Remove(sortAdorner);
					sortAdorner = null;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}

			string url = "https://api.service.example/sm5/articleOrder.listShare";

			// The form body carries the user and group ids, _param as given, and a fresh GUID, so
			// no two requests are identical.
			string nvc = "smId=" + window.ui.strID + "&groupId=" + window.ui.strGroupID +
				"&serialPair=" + _param + "&dummy=" + new Util().MakeGUID();

			try
			{
				// The trimmed reply is not examined, so only an exception from the request changes
				// the outcome.
				string result = window.si.GetHttpData(url, nvc, 1, false, 0);

				result = result.Trim();
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
				ScrapGroupWait = false;
				return;
			}

			ScrapGroupWait = false;
		}

		private void buttonScrapListSyncToServer_Click(object sender, RoutedEventArgs e)
		{
			// The sync runs only when the user confirms with Yes.
			if (MessageBoxResult.Yes == CustomMessageBox.Show("스크랩 목록을 서버와 동기화 하시겠습니까?", Default.MESSAGEBOX_HEADER,
				MessageBoxButton.YesNo, MessageBoxImage.Question, true))
			{
				RefreshListViewThread();
			}
		}

		/// <summary>
		/// Starts the folder-list sync on syncWorker. The worker is created once and does not
		/// support cancellation.
		/// </summary>
		public void RefreshListViewThread()
		{
			if (syncWorker == null)
			{
				syncWorker = new BackgroundWorker();

				syncWorker.WorkerReportsProgress = true;
				syncWorker.DoWork += SyncWorker_DoWork;
				syncWorker.RunWorkerCompleted += SyncWorker_RunWorkerCompleted;
			}

			// A request made while a sync is already running is dropped.
			if (!syncWorker.IsBusy)
			{
				busyScrapListGrid.IsBusy = true;
				ScrapGroupWait = true;
				syncWorker.RunWorkerAsync();
			}

		}

		/// <summary>
		/// Runs in the context the worker was started from and undoes the UI state set for the
		/// sync.
		/// </summary>
		private void SyncWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			ScrapGroupWait = false;
			Mouse.OverrideCursor = null;

			busyScrapListGrid.IsBusy = false;

		}

		/// <summary>
		/// Runs off the UI thread, so the cursor and busy indicator are set through the Dispatcher.
		/// </summary>
		private void SyncWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				this.Dispatcher.Invoke(new Action(() =>
				{
					Mouse.OverrideCursor = Cursors.Wait;
				}));
				this.Dispatcher.Invoke(new Action(() =>
				{
					busyScrapListGrid.IsBusy = true;
				}));


				// Up to three attempts, 100 ms apart. The result of the last attempt is not passed
				// on, and completion fires either way.
				bool rtn = GetScrapGroupListNoThread();
				if (rtn == false)
				{
					Thread.Sleep(100);
					rtn = GetScrapGroupListNoThread();
				}
				if (rtn == false)
				{
					Thread.Sleep(100);
					rtn = GetScrapGroupListNoThread();
				}


				// Returning ends DoWork, and that is what raises SyncWorker_RunWorkerCompleted.
				return;


			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}
		}

		/// <summary>
		///  This function gets ArticleCount in folders
		/// </summary>
		/// <returns></returns>
		public bool GetScrapGroupListNoThread()
		{
			// caller process sets Mouse.OverrideCursor = Cursors.Wait;
			if (mainWnd == null)
				return false;

			// The sync flag is raised on the UI thread. The finally block lowers it on every exit
			// after this point, including the early returns inside try.
			mainWnd.Dispatcher.Invoke(new Action(() =>
			{
				mainWnd.scrapData.IsScrapSyncProcessing = true;
			}));

			// 폴더 목록이다
			string url = "https://api.service.example/sm5/listFolder.listShare";

			// tgtStat=all is part of the folder-list request, and the GUID makes each request
			// unique.
			string nvc = "smId=" + mainWnd.ui.strID + "&groupId=" + mainWnd.ui.strGroupID
				+ "&tgtStat=all" + "&dummy=" + new Util().MakeGUID();

			try
			{
				// No shared collection has been touched yet. An exception up to the clearing steps
				// below returns false and leaves scrapData as it was.
				string result = mainWnd.si.GetHttpData(url, nvc, 0, false, 0);

				// Folders are first gathered into local lists, so a malformed reply throws before
				// scrapData is cleared.
				List<ScrapGroup> listScrapGroup = new List<ScrapGroup>();
				List<ArchiveScrapGroup> listArchiveScrapGroup = new List<ArchiveScrapGroup>();
				result = result.Trim();

				// Both the correct "true" and the misspelled "ture" success markers are accepted
				// inside CDATA, and a plain <success>true</success> reply as well.
				if (result.IndexOf("<success><![CDATA[true]]></success>") > -1
					||
					result.IndexOf("<success><![CDATA[ture]]></success>") > -1
					||
					result.IndexOf("<success>true</success>") > -1
					)
				{
					// 폴더 목록을 읽어옵니다
					XmlDocument document = new XmlDocument();
					// Malformed XML throws here and goes to the catch, which returns false.
					document.LoadXml(result);

					// Each /result/list/info element describes one folder.
					foreach (XmlNode node in document.SelectNodes("/result/list/info"))
					{
						// smId is read only for the presence check below.
						XmlNode smIdNode = node.SelectSingleNode("smId");
						XmlNode folderSeqNode = node.SelectSingleNode("folderSeq");
						XmlNode folderOrderNode = node.SelectSingleNode("folderOrder");
						XmlNode folderNameNode = node.SelectSingleNode("folderName");
						XmlNode articleCountNode = node.SelectSingleNode("articleCount");

						XmlNode archiveGroupNode = node.SelectSingleNode("archive");
						XmlNode archiveUpdDateGroupNode = node.SelectSingleNode("archiveUpdDate");



						// An entry that lacks any of smId, folderSeq, folderOrder, folderName or
						// archive is skipped without notice. articleCount is not required for
						// regular folders.
						if (smIdNode != null && folderSeqNode != null && folderOrderNode != null
							&& folderNameNode != null && archiveGroupNode != null)
						{
							// Any archive value other than exactly "true" makes the entry a
							// regular folder. A non-numeric folderOrder throws in the constructor
							// call and aborts the whole load.
							if (archiveGroupNode.InnerText != "true")
							{
								// 일반 폴더
								ScrapGroup sg = new ScrapGroup(folderNameNode.InnerText, folderSeqNode.InnerText,
									int.Parse(folderOrderNode.InnerText));
								// A missing or non-numeric articleCount throws here, is logged,
								// and leaves the count as the constructor set it, so the folder is
								// still added.
								try
								{
									sg.nArticleServerSyncCount = int.Parse(articleCountNode.InnerText);
								}
								catch (Exception ex)
								{
									Trace.WriteLine(ex.Message);
								}

								listScrapGroup.Add(sg);

							}
							else
							{
								// 보관함 폴더
								DateTime ArchiveDateTime;
								// An archive folder is kept only if archiveUpdDate is exactly 14
								// digits in yyyyMMddHHmmss form and articleCount is an integer.
								// Otherwise it is dropped without notice.
								int ArticleCount;
								if (archiveUpdDateGroupNode != null && articleCountNode != null 
									&& DateTime.TryParseExact(archiveUpdDateGroupNode.InnerText, "yyyyMMddHHmmss",
									null, System.Globalization.DateTimeStyles.None, out ArchiveDateTime) == true
									&& int.TryParse(articleCountNode.InnerText, out ArticleCount) == true)
								{
									ArchiveScrapGroup asg = new ArchiveScrapGroup();
									asg.ArchiveDateTime = ArchiveDateTime;
									asg.ArticleCount = ArticleCount;
									asg.GroupName = folderNameNode.InnerText;
									asg.FolderServerSeq = folderSeqNode.InnerText;
									listArchiveScrapGroup.Add(asg);
								}
							}
						}
					}

					// Folders are ordered ascending by server order. List.Sort is not stable, so
					// folders with equal orders may come out in any order.
					listScrapGroup.Sort((ScrapGroup sg1, ScrapGroup sg2) => { return sg1.FolderServerOrder.CompareTo(sg2.FolderServerOrder); });

					// Every scrap article is removed before the groups are replaced, so no article
					// keeps a reference to an old group.
					mainWnd.Dispatcher.Invoke(new Action(() =>
					{
						mainWnd.scrapData.DelAllScrapArticle(null);
					}));


					mainWnd.Dispatcher.Invoke(new Action(() =>
					{
						mainWnd.scrapData.colScrapGroup.Clear();
					}));

					// Each folder is rebuilt as a group bound to scrapData and added through its
					// own Invoke, so the UI sees one insertion at a time.
					foreach (ScrapGroup sg in listScrapGroup)
					{
						ScrapGroup sg_new = new ScrapGroup(sg.strName, mainWnd.scrapData);
						sg_new.FolderServerSeq = sg.FolderServerSeq;
						sg_new.FolderServerOrder = sg.FolderServerOrder;
						sg_new.nArticleServerSyncCount = sg.nArticleServerSyncCount;
						// Clearing IsSyncToServerFinish lets RefreshArticleListThread load this
						// group's articles the first time it is selected.
						sg_new.IsSyncToServerFinish = false;


						mainWnd.Dispatcher.Invoke(new Action(() =>
						{
							mainWnd.scrapData.colScrapGroup.Add(sg_new);
						}));
					}

					// Archive groups are replaced wholesale with the parsed objects themselves.
					mainWnd.Dispatcher.Invoke(new Action(() =>
					{
						mainWnd.scrapData.colArchiveScrapGroup.Clear();
					}));

					foreach (ArchiveScrapGroup asg in listArchiveScrapGroup)
					{
						mainWnd.Dispatcher.Invoke(new Action(() =>
						{
							mainWnd.scrapData.colArchiveScrapGroup.Add(asg);
						}));
					}

					// A reply with no regular folders returns false after the collections have
					// already been cleared and refilled. The colScrapGroup notification below is
					// skipped, and the caller retries.
					if (listScrapGroup.Count == 0)
					{
						return false;
					}

				}
				else if (result.IndexOf("<success>true</success>") > -1)
				{
					// This branch is reached only when the first condition is false.
					return false;
				}
				else
				{
					// Any reply without a success marker counts as failure.
					return false;
				}
			}
			catch (Exception ex)
			{
				// Parse, network and XML errors all end as false, and the finally block still
				// runs.
				Trace.WriteLine(ex.Message);
				return false;
			}
			finally
			{
				// Runs on every exit from the try, so IsScrapSyncProcessing never stays true after
				// this method.
				mainWnd.Dispatcher.Invoke(new Action(() =>
				{
					mainWnd.scrapData.IsScrapSyncProcessing = false;
				}));
			}

			// This notification is raised only on the success path, after the flag has been
			// lowered.
			mainWnd.Dispatcher.Invoke(new Action(() =>
			{
				mainWnd.scrapData.OnPropertyChanged("colScrapGroup");
			}));

			return true;
		}

		/// <summary>
		/// Fetches the server's article list for one group. For each entry it decodes the article,
		/// swaps in any instance already open for editing, fetches or unpacks its content, applies
		/// markers, and adds it to scrapData. Returns true when the reply carried a success marker,
		/// even if single articles failed.
		/// </summary>
		public bool GetScrapGroupArticleListNoThread(ScrapGroup _sg)
		{
				string url = "https://api.service.example/sm5/listArticle.listShare";

				string nvc = "smId=" + mainWnd.ui.strID + "&groupId=" + mainWnd.ui.strGroupID
					+ "&folderSeq=" + _sg.FolderServerSeq + "&dummy=" + new Util().MakeGUID();


				bool bRtn = false;
				// The request goes through a clone of the server info, so this worker thread does
				// not share mainWnd.si's instance.
				ServerInfo si = mainWnd.si.Clone();
					try
					{
						string result = si.GetHttpData(url, nvc, 0, false, 0);

						result = result.Trim();

						// Unlike the folder list, only the correctly spelled true is accepted
						// here, in CDATA or plain form.
						if (result.IndexOf("<success><![CDATA[true]]></success>") > -1
							||
							result.IndexOf("<success>true</success>") > -1
							)
						{
							XmlDocument document = new XmlDocument();
							document.LoadXml(result);

							// Each entry has its own try, so one bad article is logged and the
							// rest still load. Every entry is followed by a 10 ms pause.
							foreach (XmlNode node in document.SelectNodes("/result/list/info"))
							{
								try
								{
									XmlNode xmlContentsnode = node.SelectSingleNode("xmlContents");
									XmlNode folderSeqNode = node.SelectSingleNode("folderSeq");
									XmlNode articleTypeNode = node.SelectSingleNode("articleType");
									XmlNode filePathNode = node.SelectSingleNode("filePath");

									XmlNode serialNode = node.SelectSingleNode("articleSerial");

									XmlNode markerNode = node.SelectSingleNode("marker");

									// serial, type and folderSeq must be present. A missing
									// xmlContents throws below and is caught for that entry only.
									if (serialNode != null && articleTypeNode != null && folderSeqNode != null)
									{
										// A type name that is not an ArticleMode member makes
										// Enum.Parse throw, which skips the entry.
										ArticleMode am = (ArticleMode)Enum.Parse(typeof(ArticleMode), articleTypeNode.InnerText);

										string docContentString = xmlContentsnode.InnerText;
										if (docContentString == "")
											continue;
										// xmlContents is Base64 of UTF-8 XML. Invalid Base64 or
										// XML throws and skips the entry.
										byte[] base64EncodedBytes = System.Convert.FromBase64String(docContentString);
										string articleXml = Encoding.UTF8.GetString(base64EncodedBytes);

										XmlDocument articleDocument = new XmlDocument();
										articleDocument.LoadXml(articleXml);

										XmlNode nodearticle = articleDocument.SelectSingleNode("/Fennevel/Scrap/Article");
										Article ar = null;

											// The Article is built on the UI thread. Because
											// Invoke is synchronous, ar is set before the next
											// line reads it.
											mainWnd.Dispatcher.Invoke(new Action(() =>
											{
												ar = mainWnd.GetAritlceFromXml(nodearticle,true,true,true);
											}));

										if (ar == null)
											continue;


										// If the same article is already open for editing, that
										// instance takes the new one's place at the same position
										// in its parent group, so the open copy stays in use.
										Article existAr = mainWnd.scrapData.IsExistOnScrapEdit(ar);
										if (existAr != null)
										{
											int index = ar.Parent_ScrapGroup.colScrapArticle.IndexOf(ar);
											mainWnd.Dispatcher.Invoke(new Action(() =>
											{
												ar.Parent_ScrapGroup.colScrapArticle.Remove(ar);
											}));
											mainWnd.Dispatcher.Invoke(new Action(() =>
											{
												ar.Parent_ScrapGroup.colScrapArticle.Insert(index, existAr);
											}));
											ar = existAr;
										}

										// For paper articles, server data is fetched only when the
										// title is empty, and then the file download is started
										// from this worker thread.
										if (ar.nArticleMode == ArticleMode.PaperArticle || ar.nArticleMode == ArticleMode.CropPaperArticle)
										{
											// CropPaper 또는 Paper이면
											if (ar.strTitle == "")
											{
												mainWnd.Dispatcher.Invoke(new Action(() =>
												{
													ar.GetPaperArticlesDataFromServer_V2(false);
												}));

											}
											ar.bDownSate = false;
											ar.bLoop = true;
											ar.DownloadArticleFile();
										}

										else if ((ar.nArticleMode == ArticleMode.OnlineArticle || ar.nArticleMode == ArticleMode.UserMakeArticle || ar.nArticleMode == ArticleMode.ImageArticle)
											&& IsPlainFileName(ar.strSerial))
										{
											// Online, user-made and image articles are handled
											// only when the serial is a plain file name, because
											// the serial is built into the paths below.
											ar.bDownSate = false;
											ar.strArticleImageLocalPath = "";

											// The serial's temp folder holds the extracted
											// package, and strEAZFilepath is the stored package
											// copy.
											string tempPath = mainWnd.li.strTempPath + Path.DirectorySeparatorChar + ar.strSerial;
											string strTgtHtmFile = tempPath + Path.DirectorySeparatorChar + "data.html";
											string strRtfFilepath = tempPath + Path.DirectorySeparatorChar + "data.rtf";

											string scrapEAZPath = mainWnd.li.strScrapArticlePath;
											string strEAZFilepath = scrapEAZPath + Path.DirectorySeparatorChar + ar.strSerial + ".eaz";

											// Each delete has its own try, so one failure does not
											// stop the others. A missing file is not an error for
											// File.Delete.
											try
											{
												File.Delete(strTgtHtmFile);
											}
											catch (Exception ex)
											{
												Trace.WriteLine(ex.Message);
											}

											try
											{
												File.Delete(strRtfFilepath);
											}
											catch (Exception ex)
											{
												Trace.WriteLine(ex.Message);
											}

											try
											{
												File.Delete(strEAZFilepath);
											}
											catch (Exception ex)
											{
												Trace.WriteLine(ex.Message);
											}

											// 서버에 Article의 zip 파일이 존재하는 경우
											if (filePathNode.InnerText != "")
											{
												// A package exists on the server. It is downloaded
												// into a new GUID-named temp folder, under the file
												// name of the server path without its directories.
												string newTempPath = mainWnd.li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID();

												if (!Directory.Exists(newTempPath))
												{
													Directory.CreateDirectory(newTempPath);
												}

												string destZipFile = newTempPath + Path.DirectorySeparatorChar + Path.GetFileName(filePathNode.InnerText);

												string strUrl = "https://api.service.example/sm5/articleDown.listShare";

												// The article serial and the folder's server
												// sequence choose the file, and the GUID makes each
												// URL unique.
												strUrl += "?smId=" + mainWnd.ui.strID + "&groupId=" + mainWnd.ui.strGroupID +
													"&articleSerial=" + ar.strSerial + "&folderSeq=" + _sg.FolderServerSeq + "&dummy=" + new Util().MakeGUID();

												// The flag becomes true as soon as the file exists.
												// A later copy or extract failure therefore does not
												// trigger the second attempt.
												bool bDownSuccess = false;
												try
												{
													using (WebClient client = new WebClient())
													{
														client.DownloadFile(strUrl, destZipFile);

														if (File.Exists(destZipFile))
														{
															bDownSuccess = true;
															// Only a .eaz file (exact lowercase extension) is
															// copied and unpacked. Any other download stays in
															// the temp folder.
															if (System.IO.Path.GetExtension(destZipFile) == ".eaz")
															{
																// File.Copy does not overwrite. If the delete above
																// failed, this throws, and because the download
																// already counted as a success, no retry follows.
																File.Copy(destZipFile, strEAZFilepath);
																mainWnd.Dispatcher.Invoke(new Action(() =>
																{
																    ar.strUserArticleEAZFilePath = strEAZFilepath;
																}));

																// The serial's extraction folder is wiped first, so
																// no files from an earlier package remain.
																string tempPath1 = mainWnd.li.strTempPath + Path.DirectorySeparatorChar + ar.strSerial;
																try
																{
																	if (Directory.Exists(tempPath1))
																	{
																		Directory.Delete(tempPath1, true);
																	}

																	try
																	{
																		using (ZipFile zip = ZipFile.Read(strEAZFilepath))
																		{
																			foreach (ZipEntry e1 in zip)
																			{
																				// Entries whose resolved path would land outside the
																				// extraction folder, such as ones starting with
																				// "..", are skipped.
																				if (!IsEntryInsideFolder(tempPath1, e1.FileName))
																					continue;
																				e1.ExtractWithPassword(tempPath1, ExtractExistingFileAction.OverwriteSilently, "ZIP_PASSWORD_PLACEHOLDER");

																			}
																		}

																		// When the package contains data.html, its text
																		// becomes both the article HTML and the view HTML,
																		// each set on the UI thread.
																		string strFilepathHTM = tempPath1 + Path.DirectorySeparatorChar + "data.html";
																		if (File.Exists(strFilepathHTM))
																		{
																			string ViewerHtml = File.ReadAllText(strFilepathHTM);
																			mainWnd.Dispatcher.Invoke(new Action(() =>
																			{
																				ar.strOnlineArticleHTML = ViewerHtml;
																			}));

																			mainWnd.Dispatcher.Invoke(new Action(() =>
																			{
																				ar.strOnlineArticleViewHTML = ViewerHtml;
																			}));
																		}
																	}
																	catch (Exception ex)
																	{
																		Trace.WriteLine(ex.Message);
																	}
																}
																catch (Exception ex)
																{
																	Trace.WriteLine(ex.Message);
																}
															}
														}
													}
												}
												catch (Exception ex)
												{
													Trace.WriteLine(ex.Message);
												}
												// One more download after a 10 ms pause, with the
												// same copy and extract steps. Its outcome is final,
												// and bDownSuccess is not updated.
												if (bDownSuccess == false)
												{
													System.Threading.Thread.Sleep(10);
													try
													{
														using (WebClient client = new WebClient())
														{
															client.DownloadFile(strUrl, destZipFile);

															if (File.Exists(destZipFile))
															{
																if (System.IO.Path.GetExtension(destZipFile) == ".eaz")
																{
																	File.Copy(destZipFile, strEAZFilepath);
																	mainWnd.Dispatcher.Invoke(new Action(() =>
																	{
																	    ar.strUserArticleEAZFilePath = strEAZFilepath;
																	}));

																	string tempPath1 = mainWnd.li.strTempPath + Path.DirectorySeparatorChar + ar.strSerial;
																	try
																	{
																		if (Directory.Exists(tempPath1))
																		{
																			Directory.Delete(tempPath1, true);
																		}

																		try
																		{
																			using (ZipFile zip = ZipFile.Read(strEAZFilepath))
																			{
																				foreach (ZipEntry e1 in zip)
																				{
																					if (!IsEntryInsideFolder(tempPath1, e1.FileName))
																						continue;
																					e1.ExtractWithPassword(tempPath1, ExtractExistingFileAction.OverwriteSilently, "ZIP_PASSWORD_PLACEHOLDER");

																				}
																			}
																			string strFilepathHTM = tempPath1 + Path.DirectorySeparatorChar + "data.html";
																			if (File.Exists(strFilepathHTM))
																			{
																				string ViewerHtml = File.ReadAllText(strFilepathHTM);

																				mainWnd.Dispatcher.Invoke(new Action(() =>
																				{
																					ar.strOnlineArticleHTML = ViewerHtml;
																				}));

																				mainWnd.Dispatcher.Invoke(new Action(() =>
																				{
																					ar.strOnlineArticleViewHTML = ViewerHtml;
																				}));
																			}
																		}
																		catch (Exception ex)
																		{
																			Trace.WriteLine(ex.Message);
																		}
																	}
																	catch (Exception ex)
																	{
																		Trace.WriteLine(ex.Message);
																	}
																}
															}
														}
													}
													catch (Exception ex)
													{
														Trace.WriteLine(ex.Message);
													}
												}
											}
											else if (ar.strOnlineArticleHTML == "")
											{
												// With no package on the server and no HTML yet, the
												// online data is fetched, with or without text
												// depending on the article's context-view setting.
												if (ar.ShowOnlineSearchArticleContextViewEnable)
												{
													ar.DownloadOnlineSearchArticleDataNoThread(false, false);
												}
												else
												{
													ar.DownloadOnlineSearchArticleDataNoTextNoThread();
												}
											}
										}

										// Markers are Base64 UTF-8 text split on '◆'. Pieces are
										// trimmed, and blank pieces or markers with no word are
										// dropped. For example, "a◆◆ b ◆" yields the pieces "a"
										// and "b".
										if (markerNode != null)
										{
											ObservableCollection<Marker> colMarker = new ObservableCollection<Marker>();

											byte[] base64EncodedBytes1 = System.Convert.FromBase64String(markerNode.InnerText);
											string markerText = Encoding.UTF8.GetString(base64EncodedBytes1);

											foreach (string str in markerText.Split(new char[] { '◆' }, StringSplitOptions.RemoveEmptyEntries))
											{
												string txt = str.Trim();

												if (txt == "")
													continue;

												Marker mk = new Marker();
												mk.SetMarkerFromString(txt);
												if (mk.strWord == null || mk.strWord == "")
													continue;
												colMarker.Add(mk);
											}
											// The article's markers are replaced wholesale, even
											// when nothing valid was parsed.
											mainWnd.Dispatcher.Invoke(new Action(() =>
											{
												ar.colMarker = colMarker;
											}));

										}


										// _sg.colScrapArticle에 Article이 존재하지 않는지의 검사
										bool bExist1 = false;
										// Checks, by serial, whether the group already holds the
										// article.
										foreach (Article groupArticle in _sg.colScrapArticle)
										{
											if (groupArticle.strSerial == ar.strSerial)
											{
												bExist1 = true;
												break;
											}
										}
										// 서버에서 내려 받은 문서인 경우에는 bIsScrapped = true; 설정한다
										if (bExist1 == false)
										{
											// A new article is given this group and marked as
											// scrapped. IsScrapSyncProcessing is true during that
											// change and is set to false afterwards, whatever it
											// was before.
											mainWnd.Dispatcher.Invoke(new Action(() =>
											{
												ar.Temp_ScrapGroup = _sg;
											}));
											mainWnd.scrapData.IsScrapSyncProcessing = true;
											mainWnd.Dispatcher.Invoke(new Action(() =>
											{
												ar.bIsScrapped = true;
											}));
											mainWnd.scrapData.IsScrapSyncProcessing = false;
										}

										// mainWnd.scrapData.colScrapArticle에 문서가 존재하지 않는지의 검사 - 서버의 다른 폴더에 동일한 문서가 존재하는 경우에 여러개씩 Add되는 것까지 방지
										bool bExist2 = false;
										// Checking the global list by serial keeps an article
										// stored in several server folders from being added more
										// than once.
										foreach (Article scrapArticle in mainWnd.scrapData.colScrapArticle)
										{
											if (scrapArticle.strSerial == ar.strSerial)
											{
												bExist2 = true;
												break;
											}
										}
										// 존재하지 않는다면 mainWnd.scrapData.colScrapArticle에 Add한다
										if (bExist2 == false)
										{
											mainWnd.Dispatcher.Invoke(new Action(() =>
											{
												// The article is added, then its scrapped check is
												// refreshed, both on the UI thread.
												mainWnd.scrapData.colScrapArticle.Add(ar);
											}));
											mainWnd.Dispatcher.Invoke(new Action(() =>
											{
												mainWnd.RefreshArticleScrappedCheck(ar.strSerial);
											}));
										}
									}
								}
								catch (Exception ex)
								{
									Trace.WriteLine(ex.Message);
									// The HResult is logged as 8 uppercase hex digits. For
									// example, 255 becomes "000000FF", and negative values show
									// their full 32-bit form.
									Log4NetUtil.LogMessageToFile(LogLevel.Error, "ScrapListTreeViewGrid.GetScrapGroupArticleListNoThread() Error Mgs: " + ex.Message + " (code : 0x" + System.Convert.ToString(ex.HResult, 16).ToUpper().PadLeft(8, '0') + ")");
									Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
									Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
									Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
									Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
								}
								System.Threading.Thread.Sleep(10);
							}

							// After a successful load, the recorded highlight is cleared, so the
							// next scroll completion repaints nothing old.
							listHighlightedGroup.Clear();
							// True only when the reply had a success marker and parsed as XML.
							bRtn = true;
						}
					}
					catch (Exception ex)
					{
						Trace.WriteLine(ex.Message);
						Log4NetUtil.LogMessageToFile(LogLevel.Error, "ScrapListTreeViewGrid.GetScrapGroupArticleListNoThread() Error Mgs: " + ex.Message + " (code : 0x" + System.Convert.ToString(ex.HResult, 16).ToUpper().PadLeft(8, '0') + ")");
						Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
						Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
						Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
						Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
					}
				si = null;

				return bRtn;
		}

		/// <summary>
		/// Rejects null or empty names, names with invalid file-name characters (which include path
		/// separators), and "." and "..". For example, "a/b" returns false.
		/// </summary>
		private static bool IsPlainFileName(string name)
		{
			return !string.IsNullOrEmpty(name) && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
				&& name != "." && name != "..";
		}

		/// <summary>
		/// Both paths are resolved to full form, and a separator is appended to the base so a
		/// sibling such as "out2" does not pass for "out". Entry "../x" under "out" resolves beside
		/// "out" and returns false. Any resolution error also returns false.
		/// </summary>
		private static bool IsEntryInsideFolder(string folder, string entryName)
		{
			try
			{
				string baseFull = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
				string target = Path.GetFullPath(Path.Combine(folder, entryName));
				return target.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
				return false;
			}
		}

		void cbScrapGroupList_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
		}

		/// <summary>
		/// Toggles the custom reorder panel. The order type is reset only when the panel opens.
		/// </summary>
		private void buttonSortByUserOrder_Click(object sender, RoutedEventArgs e)
		{
			if (borderCustomReOrder.Visibility == Visibility.Collapsed)
			{
				ResetOrderType();
				borderCustomReOrder.Visibility = Visibility.Visible;
			}
			else
			{
				borderCustomReOrder.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// The sort adorner is removed first, whether or not a load follows.
		/// </summary>
		public void RefreshArticleListThread()
		{
			try
			{

				if (sortAdorner != null)
				{
					(sortAdorner.Parent as AdornerLayer).Remove(sortAdorner);
					sortAdorner = null;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}

			// The worker is created once and reused for every group.
			if (syncWorkerArticleList == null)
			{
				syncWorkerArticleList = new BackgroundWorker();

				syncWorkerArticleList.WorkerReportsProgress = true;
				syncWorkerArticleList.DoWork += SyncWorkerArticleList_DoWork;
				syncWorkerArticleList.RunWorkerCompleted += SyncWorkerArticleList_RunWorkerCompleted;
			}


			// No load starts when there is no group, when the group has already been synced, or
			// when a sync for it is running. A request made while the worker is busy is dropped.
			if (CurScrapGroup == null)
			{
				return;
			}

			if (CurScrapGroup.IsSyncToServerFinish == true)
			{
				return;
			}


			if (CurScrapGroup.IsSyncToServerProcessing == true)
			{
				return;
			}

			if (!syncWorkerArticleList.IsBusy)
			{
				busyScrapListGrid.IsBusy = true;
				ScrapGroupWait = true;
				syncWorkerArticleList.RunWorkerAsync();
			}



		}

		/// <summary>
		/// Resets the UI state and then calls RefreshArticleListThreadInBackground.
		/// </summary>
		private void SyncWorkerArticleList_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			ScrapGroupWait = false;
			Mouse.OverrideCursor = null;

			busyScrapListGrid.IsBusy = false;
			RefreshArticleListThreadInBackground();
		}

		private void SyncWorkerArticleList_DoWork(object sender, DoWorkEventArgs e)
		{
				try
				{
					// CurScrapGroup is read once from this background thread, so later selection
					// changes do not affect this run. If it is null, the first access throws and
					// the exception is caught.
					ScrapGroup sg = CurScrapGroup;
					// The processing flag is checked again on the worker thread, because the group
					// may have started syncing since the UI-side check.
					if (sg.IsSyncToServerProcessing == true)
					{
						return;
					}

					// The cursor and busy indicator are set through the Dispatcher, because this
					// runs off the UI thread.
					this.Dispatcher.Invoke(new Action(() =>
					{
						Mouse.OverrideCursor = Cursors.Wait;
					}));

					this.Dispatcher.Invoke(new Action(() =>
					{
						busyScrapListGrid.IsBusy = true;
					}));

					// The group is marked as processing before the first request, so another
					// RefreshArticleListThread call for it returns early.
					sg.IsSyncToServerProcessing = true;
					if (sg != null)
					{
						// Up to three attempts, 100 ms apart.
						bool rtn = GetScrapGroupArticleListNoThread(sg);
						if (rtn == false)
						{
							Thread.Sleep(100);
							rtn = GetScrapGroupArticleListNoThread(sg);
						}
						if (rtn == false)
						{
							Thread.Sleep(100);
							rtn = GetScrapGroupArticleListNoThread(sg);
						}

						System.Threading.Thread.Sleep(10);

						// Binding updates for the article list and count are raised on the UI
						// thread.
						this.Dispatcher.Invoke(new Action(() =>
						{
							sg.OnPropertyChanged("colScrapArticle");
						}));

						this.Dispatcher.Invoke(new Action(() =>
						{
							sg.OnPropertyChanged("strArticleCount");
						}));

						this.Dispatcher.Invoke(new Action(() =>
						{
							// The server count is reset to -1 once the articles have been loaded.
							sg.nArticleServerSyncCount = -1;
						}));

						// The group is marked as finished even when all three attempts failed, so
						// RefreshArticleListThread will not load it again while the flag stays
						// true.
						sg.IsSyncToServerFinish = true;
						sg.IsSyncToServerProcessing = false;
					}
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.Message);
				}
		}
	}

}
