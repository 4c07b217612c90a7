/*
 * Prints scrap pages and loads a saved scrap XML file into the window's shared scrapData. The
 * PrintPage handler runs once per sheet and works through three counters in order: cover pages,
 * then table-of-contents pages, then content pages. It flips IsBackPage after each sheet, so the
 * mirrored margin offset alternates. The loader first decides whether to reset, prepend or append,
 * and shows a progress window on its own STA thread. It then reads groups, articles, temp-box
 * items, pages and subtitles from fixed XPath locations, awaits each collected article's download,
 * and fills in missing article images. SyncToServerGroupAdd is called from the loader for groups
 * that need a server folder when cloud sync is on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Xml;

namespace TelriTix {
    public partial class MainWindow : Window, INotifyPropertyChanged {

        /// <summary>
        /// Called once per printed sheet; the instance counters nCoverPageCountToPrint,
        /// nTablePageCountToPrint, nTablePagePrintFrom, nPageIndexToPrint and nPreviewPageCnt carry
        /// progress between calls, so they must be set before printing starts.
        /// </summary>
        private void document_PrintPage(object sender, PrintPageEventArgs e) {
            // This guard runs before the cover and table branches, so once the content index
            // reaches the page count, no further sheet of any kind is drawn and the remaining
            // count is still decremented.
            if (nPageIndexToPrint >= scrapData.colScrapPage.Count) {
                e.HasMorePages = false;
                nPreviewPageCnt--;
                return;
            }

            bool t_bHighlight = setting.bHighlightPrintEnable;
            bool t_bPageNumberPrintEnable = setting.bPageNumberPrintEnable;
            bool t_bArticleOutlinePrintEnable = setting.bArticleOutlinePrintEnable;
            int t_nPageNumberPrintStartOffset = setting.nPageNumberPrintStartOffset;

            float front_back_offset_x = 0;

            // Shifts the drawing horizontally by 3% of the printable width, positive on front
            // sheets and negative on back sheets; with a width of 800 the offset is 24 on a front
            // sheet and -24 on the next sheet.
            if (setting.bPrintingMarginFrontBackModeEnable) { //좌우 여백 줌
                if (IsBackPage == false) {
                    front_back_offset_x = (float)szPntbleArea.Width * 0.03f;

                } else {
                    front_back_offset_x = -((float)szPntbleArea.Width * 0.03f);
                }
            }

            // Cover sheets are printed first, while their counter is above zero, then table
            // sheets, then content sheets, one sheet per call.
            if (nCoverPageCountToPrint > 0) {
                //cover print
                CoverEditWindow w = new CoverEditWindow(this, false);
                // The cover window is placed off-screen so it can lay itself out and be drawn from
                // without being seen by the user.
                w.WindowStartupLocation = WindowStartupLocation.Manual;
                w.Left = -2000;
                w.Top = -2000;

                w.Show();
                // Polls bInitWindow every 100 ms for at most 1001 tries (about 100 seconds) on the
                // printing thread, then draws whether or not initialisation finished.
                for (int i = 0; i <= 1000; i++) {
                    if (w.bInitWindow == true) {
                        break;
                    }
                    Thread.Sleep(100);
                }

                int nCoverType = 2;
                w.DrawOnGraphics(e.Graphics, szPntbleArea, szPntbleAreaMargin, front_back_offset_x, nCoverType);
                w.Close();
                w = null;
                nCoverPageCountToPrint--;
                // Cover sheets also flip the front/back state, so the next sheet's offset takes
                // the opposite sign.
                IsBackPage = !IsBackPage;


            } else if (nTablePageCountToPrint > 0) //목차 페이지 그리기
            {
          
                // Table sheets are taken in order from nTablePagePrintFrom, which advances by one
                // per sheet while the remaining count goes down.
                int i_page = nTablePagePrintFrom;

                DummyCanvasWindow dw = new DummyCanvasWindow(this);
                dw.Left = -4005;
                dw.Top = -4005;
              
                // The back canvas is added before the main grid so that, at equal z-order, the
                // grid renders above it.
                if (scrapData.ScrapContentsTable.colTablePage[i_page].backCanvas != null) {
                    dw.dummycanvas.Children.Add(scrapData.ScrapContentsTable.colTablePage[i_page].backCanvas);
                }
                dw.dummycanvas.Children.Add(scrapData.ScrapContentsTable.colTablePage[i_page].mainGrid);
    
                dw.Show();
                int nCoverType = 2;
                dw.DrawOnGraphics(e.Graphics, szPntbleArea, szPntbleAreaMargin, front_back_offset_x, this.bPrintRotate, nCoverType);
                dw.Close();
                dw = null;
                nTablePagePrintFrom += 1;
                nTablePageCountToPrint--;

                // Drawing code may change the graphics unit; it is set back to Display after table
                // and content sheets, but not after cover sheets.
                e.Graphics.PageUnit = System.Drawing.GraphicsUnit.Display;
                IsBackPage = !IsBackPage;

            } else {
                //content print



                scrapData.colScrapPage[nPageIndexToPrint].PrintScrapPage(e.Graphics, szPntbleArea, szPntbleAreaMargin,
                    t_bHighlight, t_bPageNumberPrintEnable, t_nPageNumberPrintStartOffset, t_bArticleOutlinePrintEnable,front_back_offset_x, setting);
                nPageIndexToPrint++;

                e.Graphics.PageUnit = System.Drawing.GraphicsUnit.Display;
                IsBackPage = !IsBackPage;
            }

            // nPreviewPageCnt is the number of sheets still to come; more pages are requested only
            // while it is above one, and it is decremented on every call.
            if (nPreviewPageCnt > 1) {
                e.HasMorePages = true;
                nPreviewPageCnt--;
            } else {
                e.HasMorePages = false;
                nPreviewPageCnt--;
                return;
            }
        }

        /// <summary>
        /// Posts an insert request for a new folder and returns the server's folderSeq for the
        /// entry whose folderName equals _groupname exactly. An empty string is returned when the
        /// response is not a success, when no entry matches, or when any exception occurs.
        /// </summary>
        string SyncToServerGroupAdd(string _groupname) {
            string strResult = "";
            // The order sent is the current group count plus one; with 3 groups the request
            // carries order 4.
            string strGroupOrder = (scrapData.colScrapGroup.Count + 1).ToString();
            // 요청 URL 
            string url = "https://api.clipping-service.example/sm5/folderManip.listShare";
            // 요청 파라미터 
            string param
                = "smId=" + ui.strID
                + "&groupId=" + ui.strGroupID
                + "&order=" + strGroupOrder
                + "&folderName=" + Uri.EscapeDataString(_groupname)
                + "&action=ins"
                + "&dummy=" + new Util().MakeGUID()
                ;
            try {
                string strServiceResult = si.GetHttpData(url, param, 0, false, 0);
                strServiceResult = strServiceResult.Trim();
                // Success is detected by a plain substring search on the raw response, which
                // accepts both the CDATA form and the bare text form, before the XML is parsed.
                if (strServiceResult.IndexOf("<success><![CDATA[true]]></success>") > -1 || strServiceResult.IndexOf("<success>true</success>") > -1) {
                    XmlDocument doc = new XmlDocument { XmlResolver = null };
                    doc.LoadXml(strServiceResult);
                    XmlNode result = doc.DocumentElement;

                    XmlNodeList xndl = doc.SelectNodes("/result/list/info");
                    foreach (XmlNode xnd in xndl) {
                        XmlNode folderSeq = xnd.SelectSingleNode("folderSeq");
                        XmlNode folderOrder = xnd.SelectSingleNode("folderOrder");
                        XmlNode folderName = xnd.SelectSingleNode("folderName");
                        // The first matching info entry wins; an entry without a folderName child
                        // throws here, and the catch below turns that into an empty result unless
                        // a match was already found.
                        if (_groupname == folderName.InnerText) {
                            strResult = folderSeq.InnerText;
                            break;
                        }
                    }
                }
            } catch (Exception ex) {
                // Network and parse failures are only traced; callers treat the empty string as
                // "not created".
                Trace.WriteLine(ex.Message);
            }
            return strResult;
        }

        /// <summary>
        /// Opens a saved scrap file into the current document. Everything up to the first await
        /// runs synchronously on the calling thread, and being async void, the method returns to
        /// its caller at the first incomplete await, so callers cannot wait for the load to finish.
        /// IsFirstOpen false means the existing page list is cleared once, just before the first
        /// loaded page is added.
        /// </summary>
        public async void XmlOpenTo5mf(string strFilePath, bool RestoreMode = false, bool PremiumDownloadMode = false, bool defaultmode = false, bool AddToListOnly = false) {
            RECT rt_window;

            bool bInsertAtFront = false;
            Util u = new Util();
            bool IsFirstOpen = true;
            // defaultmode keeps the current document but still lets the first loaded page replace
            // existing pages. Premium, restore and list-only opens always start a new scrap first.
            if (defaultmode) {
                IsFirstOpen = false;
            } else {
                if (PremiumDownloadMode) {
                    ScrapEditNewScrap(false, false, false);
                    IsFirstOpen = false;
                } else {
                    if (RestoreMode == false) {
                        if (AddToListOnly == false) {
                            // The prompt is shown only when there is more than one page or any
                            // placed or listed article; otherwise a new scrap is started silently.
                            if (scrapData.colScrapPage.Count > 1 ||
                            scrapData.colScrapArticle.Count > 0 ||
                            scrapData.colOnScrapPageArticle.Count > 0) {
                                // The result is one flag per button: index 4 aborts, index 1
                                // starts a new scrap, and index 2 inserts loaded pages at the
                                // front. Any other choice leaves IsFirstOpen true, so loaded pages
                                // are appended after the existing ones.
                                bool[] t_isReturn = CustomMessageBox.Show("현재 배치된 기사들을 초기화하고 새로 열기, 앞이나 뒤에 붙이기를 선택해주세요",
                                    Default.MESSAGEBOX_HEADER,
                                    new[] { "확인", "새로 열기", "앞에 붙이기", "뒤에 붙이기", "취소" }, true);
                                // Cancelling returns before the wait cursor or any loading flag is
                                // set, so nothing needs resetting.
                                if (t_isReturn[4]) {
                                    return;
                                }
                                if (t_isReturn[1]) {
                                    ScrapEditNewScrap(false, false, false);
                                    IsFirstOpen = false;
                                }
                                if (t_isReturn[2]) {
                                    bInsertAtFront = true;
                                }
                            } else {
                                ScrapEditNewScrap(false, false, false);
                                IsFirstOpen = false;
                            }
                        } else {
                            ScrapEditNewScrap(false, false, false);
                            IsFirstOpen = false;
                        }
                    } else {
                        ScrapEditNewScrap(false, false, false);
                        IsFirstOpen = false;
                    }
                }
            }

            // Snapshot of the subtitles present before loading, handed to EstablishSubtitleLink
            // once the file's subtitles are merged.
            List<FennevelArticle> listOldSubtitle = new List<FennevelArticle>();
            foreach (FennevelArticle da in scrapData.colSubtitle) {
                listOldSubtitle.Add(da);
            }

            bool bAddScrapGroupDisable = false;
            // With cloud sync on, a normal open passes this flag to every article parser.
            if (setting.ScrapListCloudSyncEnable && AddToListOnly == false) {
                bAddScrapGroupDisable = true;
            }




            Mouse.OverrideCursor = Cursors.Wait;

            rt_window = new RECT();
            Util.GetWindowRect(new WindowInteropHelper(this).Handle, out rt_window);
            send_param = IntPtr.Zero;
            // Centers the progress window on this window: with a window left of 100, ActualWidth
            // 1200 and progress Width 400, its Left becomes 100 + 600 - 200 = 500.
            System.Windows.Point pt_abs = new Point(this.ActualWidth / 2, this.ActualHeight / 2);
            object _lockobj = rt_window;
            // The progress window gets its own STA thread and dispatcher loop so it stays
            // responsive while this thread is busy parsing.
            Thread STAWaitScrapThread = new Thread(new ThreadStart(delegate () {
                ProgressWindow proginst = new ProgressWindow(0, "저장파일 여는 중...", "", null);
                proginst.Left = rt_window.Left + (pt_abs.X - proginst.Width / 2);
                proginst.Top = rt_window.Top + (pt_abs.Y - proginst.Height / 2);
                proginst.WindowStartupLocation = WindowStartupLocation.Manual;
                proginst.Tag = _lockobj;
                proginst.Show();
                // send_param is zero until this line runs on the other thread; the stop message
                // below is sent to whatever value it holds at that moment.
                send_param = new WindowInteropHelper(proginst).Handle;
                Util.SendMessage(send_param, Default.WM_THREAD_START, IntPtr.Zero, IntPtr.Zero);

                System.Windows.Threading.Dispatcher.Run();
            }
            ));
            STAWaitScrapThread.SetApartmentState(ApartmentState.STA);
            STAWaitScrapThread.Start();



            // Monitor.Wait returns true only if _lockobj is pulsed within 2000 ms; the object is
            // handed to the progress window as its Tag, and on timeout the thread is told to stop
            // and an error is logged.
            lock (_lockobj) {
                if (!Monitor.Wait(_lockobj, 2000)) {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
                    Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
                }
            }

            // Template reload and image export failures are traced and do not stop the open.
            if (scrapData.IsDefaultPageTemplateLoaded) {
                try {
                    scrapData.DefaultPageTemplateLoad();
                    scrapData.DefaultPageTemplateSaveToImageFile();
                    
                } catch (Exception le) {
                    Trace.WriteLine(le.Message);
                }
            }

            LoadingProcessing = true;
            // With XmlResolver null, external DTDs and entities in the file are not resolved.
            XmlDocument xmldoc = new XmlDocument { XmlResolver = null };

            bool bLoadFailed = false;
            try {
                xmldoc.Load(strFilePath);
            } catch (Exception e) {
                Trace.WriteLine(e.Message);
                bLoadFailed = true;
            }

            // Fallback for files that fail to parse: every strContents element is emptied and the
            // text is parsed again; if that also fails, the method returns after resetting the
            // loading flag and cursor.
            if (bLoadFailed) {
                string s = File.ReadAllText(strFilePath);
                int ifindbase = -1;
                int ixold = 1;
                int icontentlen = 0;
                while (ixold >= 0) {
                    if (ixold < 0 || s.Length < ixold) {
                        break;
                    }
                    ifindbase = s.IndexOf("<strContents>", ixold);
                    // 13 is the length of the opening tag, so the close tag is searched right
                    // after it and icontentlen is the text between the two tags.
                    ixold = s.IndexOf("</strContents>", ifindbase + 13);
                    icontentlen = ixold - ifindbase - 13;
                    if (ifindbase <= -1 || ixold <= -1 || icontentlen <= 0) {
                        break;
                    }
                    // For an open tag at 50 and a close tag at 120, 57 characters are removed from
                    // index 63, the close tag moves to 63, and the next search starts there. An
                    // empty element ends the loop, so later elements keep their text.
                    s = s.Remove(ifindbase + 13, icontentlen);
                    ixold = ixold - icontentlen;
                }
                try {
                    xmldoc.LoadXml(s);
                } catch (Exception e) {
                    Trace.WriteLine(e.Message);
                    LoadingProcessing = false;
                    Mouse.OverrideCursor = null;
                    return;
                }

            }

            XmlNodeList templist;
            // Groups are matched by exact name; a missing name falls back to Default.GROUP_NAME.
            templist = xmldoc.SelectNodes("/Fennevel/Scrap/ScrapGroup/strName");
            foreach (XmlNode n in templist) {
                string tempgroupname = Default.GROUP_NAME;
                if (n != null) {
                    tempgroupname = n.InnerText;
                }

                bool found = false;
                foreach (ScrapGroup t_group in scrapData.colScrapGroup) {
                    if (t_group.strName == tempgroupname) {
                        found = true;
                        break;
                    }
                }
                if (found == false) {
                    // With sync off, a missing group is created locally. With sync on, it is
                    // created only for a list-only open and only after the server returns a folder
                    // sequence. A normal open with sync on adds no groups.
                    if (setting.ScrapListCloudSyncEnable == false || (AddToListOnly == true)) {
                        if (setting.ScrapListCloudSyncEnable) {
                            string serverFolderSeq = SyncToServerGroupAdd(tempgroupname);
                            if (serverFolderSeq != "") {
                                ScrapGroup sg = new ScrapGroup(tempgroupname, scrapData);
                                sg.FolderServerSeq = serverFolderSeq;
                                // The stored order is the count before adding, zero-based, while
                                // the server was sent count plus one; with 3 groups these are 3
                                // and 4.
                                sg.FolderServerOrder = scrapData.colScrapGroup.Count;
                                scrapData.colScrapGroup.Add(sg);
                            }
                        } else {
                            ScrapGroup sg = new ScrapGroup(tempgroupname, scrapData);
                            scrapData.colScrapGroup.Add(sg);
                        }
                    }
                }
            }

            // Scrap-list articles are read only when sync is off or for a list-only open; each one
            // takes its parent group as Temp_ScrapGroup and is marked scrapped.
            if (setting.ScrapListCloudSyncEnable == false || (AddToListOnly == true)) {
                templist = xmldoc.SelectNodes("/Fennevel/Scrap/ScrapList/Article");
                foreach (XmlNode n in templist) {
                    Article tArticle = GetAritlceFromXml(n, true, true, bAddScrapGroupDisable);
                    if (tArticle != null) {
                        tArticle.Temp_ScrapGroup = tArticle.Parent_ScrapGroup;
                        tArticle.bIsScrapped = true;
                        if (setting.ScrapListCloudSyncEnable) {
                            // With sync on, the thread sleeps 80 ms after each article that
                            // parsed.
                            Thread.Sleep(80);
                        }
                    }
                }
            }

            Dictionary<string, Article> articleDic = new Dictionary<string, Article>();

            templist = xmldoc.SelectNodes("/Fennevel/Scrap/ScrapTempBox/Article");
            List<Article> templistArticle = new List<Article>();

          
            // A temp-box article whose serial already exists in colScrapArticle is replaced by
            // that existing instance, so both lists share one object.
            if (AddToListOnly == false) {
                foreach (XmlNode n in templist) {
                    Article tArticle = GetAritlceFromXml(n, false, false, bAddScrapGroupDisable);
             
                    if (tArticle != null) {
                        foreach (Article ta in scrapData.colScrapArticle) {
                            if (ta.strSerial == tArticle.strSerial) {
                                tArticle = null;
                                tArticle = ta;
                                break;
                            }
                        }
                        templistArticle.Add(tArticle);
                    }
                }

                gridScrapTempBox.AddArticlesToScrapTempBox(templistArticle, false, true);
            }
           

            templist = xmldoc.SelectNodes("/Fennevel/Scrap/ScrapTempBoxFennevelArticle/FennevelArticle");
            List<FennevelArticle> templistFennevelArticle = new List<FennevelArticle>();
            if (AddToListOnly == false) {
                foreach (XmlNode n in templist) {
                    FennevelArticle tFennevelArticle = GetFennevelAritlceFromXml(n, null, null, bAddScrapGroupDisable, true);
                    if (tFennevelArticle != null) {
                        // Each add is guarded separately, so one failing item does not stop the
                        // rest.
                        try {
                            scrapData.colScrapTempBoxFennevelArticle.Add(tFennevelArticle);
                        } catch (Exception sle) {
                            Trace.WriteLine(sle.Message);
                        }
                    }
                }
            }

            templist = xmldoc.SelectNodes("/Fennevel/Scrap/ScrapCanvas/FennevelArticle");
            // Canvas items are parsed for their side effects; the returned objects are not kept
            // here.
            if (AddToListOnly == false)
            foreach (XmlNode n in templist) {
                GetFennevelAritlceFromXml(n, null, null, bAddScrapGroupDisable, false);
            }

            int ifirstpagewidth = 0;
            int ifirstpageheight = 0;
            int fileorgpos = 0;

            ScrapPage lastLoadedPage = null;


            if (AddToListOnly == false) {
                templist = xmldoc.SelectNodes("/Fennevel/Scrap/ScrapPages/ScrapPage");
                foreach (XmlNode n in templist) {
                    int temprot = 0;
                    XmlNode pageFieldNode = n.SelectSingleNode("nRotate");
                    if (pageFieldNode != null) {
                        temprot = Convert.ToInt32(pageFieldNode.InnerText);
                    }
                    bool isPageTemplateApply = false;
                    pageFieldNode = n.SelectSingleNode("IsPageTemplateApply");
                    if (pageFieldNode != null) {
                        isPageTemplateApply = Boolean.Parse(pageFieldNode.InnerText);
                    }
                    // Defaults apply when a page has no size nodes. ifirstpagewidth and
                    // ifirstpageheight come from the first page that has each node, not
                    // necessarily the same page.
                    int page_width = 793;
                    pageFieldNode = n.SelectSingleNode("nPageSizeWidth");
                    if (pageFieldNode != null) {
                        page_width = Convert.ToInt32(pageFieldNode.InnerText);
                        if (ifirstpagewidth == 0) {
                            ifirstpagewidth = page_width;
                        }
                    }
                    int page_height = 1122;
                    pageFieldNode = n.SelectSingleNode("nPageSizeHeight");
                    if (pageFieldNode != null) {
                        page_height = Convert.ToInt32(pageFieldNode.InnerText);
                        if (ifirstpageheight == 0) {
                            ifirstpageheight = page_height;
                        }
                    }

                    int nMarginLeft = setting.nPageOffsetLeft;
                    int nMarginTop = setting.nPageOffsetTop;
                    int nMarginRight = setting.nPageOffsetRight;
                    int nMarginBottom = setting.nPageOffsetBottom;
                    ScrapPage tScrapPage = new ScrapPage(page_width, page_height, scrapData, nMarginLeft, nMarginTop, nMarginRight, nMarginBottom);
                    lastLoadedPage = tScrapPage;
                    tScrapPage.nRotate = temprot;
                    tScrapPage.IsPageTemplateApply = isPageTemplateApply;
                    pageFieldNode = n.SelectSingleNode("OffsetLeftTop");
                    if (pageFieldNode != null) {
                        tScrapPage.OffsetLeftTop = u.StringToSize(pageFieldNode.InnerText);
                    }
                    pageFieldNode = n.SelectSingleNode("OffsetRightBottom");
                    if (pageFieldNode != null) {
                        tScrapPage.OffsetRightBottom = u.StringToSize(pageFieldNode.InnerText);
                    }

                    // Each page must have a ScrapBackground child, because its children are read
                    // without a null check.
                    pageFieldNode = n.SelectSingleNode("ScrapBackground");
                    XmlNode xnsub = pageFieldNode.SelectSingleNode("strPageVerImagePath");
                    if (xnsub != null) {
                        tScrapPage.scrapPageBackground.strPageVerImagePath = xnsub.InnerText;
                        if (tScrapPage.scrapPageBackground.strPageVerImagePath != "") {
                            string imageDir = Path.GetDirectoryName(tScrapPage.scrapPageBackground.strPageVerImagePath);
                            // A background image stored under another directory is repointed to
                            // strScrapArticlePath; D:\old\img.png with C:\data becomes
                            // C:\data\img.png. Replace affects every occurrence of the old
                            // directory text.
                            if (!imageDir.Equals(li.strScrapArticlePath)) {
                                tScrapPage.scrapPageBackground.strPageVerImagePath = tScrapPage.scrapPageBackground.strPageVerImagePath.Replace(imageDir, li.strScrapArticlePath);
                            }
                        }

                    }
                    xnsub = pageFieldNode.SelectSingleNode("strPageHorImagePath");
                    if (xnsub != null) {
                        tScrapPage.scrapPageBackground.strPageHorImagePath = xnsub.InnerText;
                        if (tScrapPage.scrapPageBackground.strPageHorImagePath != "") {
                            string imageDir = Path.GetDirectoryName(tScrapPage.scrapPageBackground.strPageHorImagePath);
                            if (!imageDir.Equals(li.strScrapArticlePath)) {
                                tScrapPage.scrapPageBackground.strPageHorImagePath = tScrapPage.scrapPageBackground.strPageHorImagePath.Replace(imageDir, li.strScrapArticlePath);
                            }
                        }
                    }
                    xnsub = pageFieldNode.SelectSingleNode("ImageSizeRatio");
                    if (xnsub != null) {
                        tScrapPage.scrapPageBackground.ImageSizeRatio = Convert.ToInt32(xnsub.InnerText);
                    }
                    xnsub = pageFieldNode.SelectSingleNode("ImageAlphaRatio");
                    if (xnsub != null) {
                        tScrapPage.scrapPageBackground.ImageAlphaRatio = Convert.ToInt32(xnsub.InnerText);
                    }
                    xnsub = pageFieldNode.SelectSingleNode("ImageDrawType");
                    if (xnsub != null) {
                        tScrapPage.scrapPageBackground.ImageDrawType = Convert.ToInt32(xnsub.InnerText);
                    }
                    xnsub = pageFieldNode.SelectSingleNode("bOffsetBackground");
                    if (xnsub != null) {
                        // Stored as an integer: 0 reads as false and any other number as true;
                        // text such as "true" throws here.
                        tScrapPage.scrapPageBackground.bOffsetBackground = Convert.ToBoolean(Convert.ToInt32(xnsub.InnerText));
                    }


                    XmlNodeList dahaiarticleList = n.SelectNodes("FennevelArticle");
                    foreach (XmlNode dxn in dahaiarticleList) {
                        FennevelArticle da = GetFennevelAritlceFromXml(dxn, tScrapPage, null, bAddScrapGroupDisable, false);
                        if (da == null) continue;
                        // An item whose nSetHeaderMode is not -1 has header mode applied; a -1
                        // value is normalised to 0.
                        if (da.nSetHeaderMode != -1) {
                            da.SetFennevelArticleHeaderMode(true);
                        } else {
                            da.nSetHeaderMode = 0;
                        }
                    }


                    // Runs at most once per open: the old pages and the page selection are
                    // cleared, with IsScrapPageRemoving set around the clear, just before the
                    // first new page is added.
                    if (IsFirstOpen == false) {
                        scrapData.IsScrapPageRemoving = true;
                        scrapData.colScrapPage.Clear();
                        colSelectedPages.Clear();
                        scrapData.IsScrapPageRemoving = false;
                        IsFirstOpen = true;
                    }

                    if (bInsertAtFront == false) {
                        scrapData.colScrapPage.Add(tScrapPage);
                    } else {
                        // fileorgpos keeps the file's own order when prepending: pages A and B go
                        // to index 0 and 1, ahead of the existing pages.
                        scrapData.colScrapPage.Insert(fileorgpos++, tScrapPage);
                    }


                }
            }


            if (AddToListOnly == false) {
                // The default size is always stored as portrait; a first page of 1122 by 793 gives
                // width 793 and height 1122. If no page had size nodes, both become 0.
                if (ifirstpagewidth < ifirstpageheight) {
                    scrapData.nDefaultPageSizeWidth = ifirstpagewidth;
                    scrapData.nDefaultPageSizeHeight = ifirstpageheight;
                } else {
                    scrapData.nDefaultPageSizeWidth = ifirstpageheight;
                    scrapData.nDefaultPageSizeHeight = ifirstpagewidth;
                }
            }

            // bIsLoading stays true while subtitles are merged; a subtitle is added only if no
            // existing one has the same title.
            this.bIsLoading = true;
            templist = xmldoc.SelectNodes("/Fennevel/Scrap/Subtitles/Subtitle");
            if (AddToListOnly == false) {
                foreach (XmlNode sx in templist) {
                    FennevelArticle subtitle = GetSubtitleFromXml(sx);
                    if (subtitle != null) {
                        bool found = false;
                        foreach (FennevelArticle da in scrapData.colSubtitle) {
                            if (da.title == subtitle.title) {
                                found = true;
                                break;
                            }
                        }
                        if (!found) {
                            scrapData.colSubtitle.Add(subtitle);
                        }
                    }
                }
            }

            this.bIsLoading = false;
            // Links are rebuilt against the pre-load snapshot, then the snapshot is cleared.
            EstablishSubtitleLink(listOldSubtitle);
            listOldSubtitle.Clear();




            // Adds an article once per serial and records it in articleDic; the list check keeps
            // the dictionary's Add from seeing a duplicate key, because both are only filled here.
            Action<Article, List<Article>> AddArticleOnce = (ar, list) => {
                bool t_find = false;
                foreach (Article a in list) {
                    if (a.strSerial == ar.strSerial) {
                        t_find = true;
                        break;
                    }
                }
                if (!t_find) {
                    list.Add(ar);
                    articleDic.Add(ar.strSerial, ar);
                }
            };
            // Only paper articles are collected from placed items: from each child's parent
            // article when the item has children, otherwise from the item's own parent article.
            Action<FennevelArticle, List<Article>> TempListFromFennevelArticle = (da, list) => {
                if (da.colFennevelArticle.Count > 0) {
                    foreach (FennevelArticle dda in da.colFennevelArticle) {
                        Article ar = dda.ParentArticle;
                        if (ar.nArticleMode == ArticleMode.PaperArticle) {
                            AddArticleOnce(ar, list);
                        }
                    }
                } else {
                    Article ar = da.ParentArticle;
                    if (ar.nArticleMode != ArticleMode.PaperArticle) {
                        return;
                    }
                    AddArticleOnce(ar, list);
                }
            };

            List<Article> templistArticle2 = new List<Article>();
              templistFennevelArticle = new List<FennevelArticle>();


            // The collection follows the same rules as loading: the scrap list is included only
            // when sync is off or for a list-only open, and the temp box, page and canvas items
            // only for a normal open.
            if (setting.ScrapListCloudSyncEnable == false || (AddToListOnly == true)) {
                foreach (Article ar in scrapData.colScrapArticle) {
                    AddArticleOnce(ar, templistArticle2);
                }
            }
            if (AddToListOnly == false) {
                foreach (Article ar in scrapData.colScrapTempBoxArticle) {
                    AddArticleOnce(ar, templistArticle2);
                }

                foreach (FennevelArticle da in scrapData.colOnScrapPageArticle) {
                    TempListFromFennevelArticle(da, templistArticle2);
                    templistFennevelArticle.Add(da);
                }

                foreach (FennevelArticle da in scrapData.colOnScrapCanvasArticle) {
                    TempListFromFennevelArticle(da, templistArticle2);
                    templistFennevelArticle.Add(da);
                }
            }


  
            // Downloads run one article at a time, each awaited before the next; each branch
            // resets bDownSate and sets bLoop first.
            foreach (Article ar in templistArticle2) {
                if (ar.nArticleMode == ArticleMode.PaperArticle) {
                    ar.bDownSate = false;
                    ar.bLoop = true;
                    await ar.DownloadArticleFile();


                } else if (ar.nArticleMode == ArticleMode.CropPaperArticle) {
                    ar.bDownSate = false;
                    ar.bLoop = true;
                    await ar.DownloadArticleFile();
                } else if (ar.nArticleMode == ArticleMode.OnlineArticle) {
                    ar.bDownSate = false;
                    ar.bLoop = true;
                    ar.bWorkingDownloadOnlineArticleData = false;
                    // Online articles are fetched with their text only when the context view is
                    // enabled for that article.
                    if (ar.ShowOnlineSearchArticleContextViewEnable) {
                        await ar.DownloadOnlineSearchArticleData(false);
                    } else {
                        await ar.DownloadOnlineSearchArticleDataNoText();
                    }
                    Thread.Sleep(10);
                } else if (ar.nArticleMode == ArticleMode.AirNewsArticle) {
                    ar.bDownSate = false;
                    ar.bLoop = true;
                    ar.bWorkingDownloadOnlineArticleData = false;
                    await ar.DownloadAirNewsSearchArticleData();
                    Thread.Sleep(10);
                }
                // A sub-article is attached to its primary article; the primary serial must be
                // among the collected articles, since the dictionary indexer throws for an unknown
                // key.
                if (String.IsNullOrEmpty(ar.strPrimaryArticleSerial) == false) {
                    Article primary = articleDic[ar.strPrimaryArticleSerial];
                    if (primary.SubArticle == null) {
                        primary.SubArticle = new ObservableCollection<Article>();
                    }
                    primary.SubArticle.Add(ar);
                    ar.TopArticle = primary;
                }
            }

            string last_serial = "";
            // Fills in missing image files and pixel sizes for placed page and canvas items, in
            // the order they were collected.
            foreach (FennevelArticle da in templistFennevelArticle) {
                Article ia = da.ParentArticle;
                if (ia.nArticleMode == ArticleMode.UserMakeArticle || ia.nArticleMode == ArticleMode.OnlineArticle || ia.nArticleMode == ArticleMode.AirNewsArticle) {
                    // Only consecutive items with the same serial are skipped, and only when the
                    // image already exists.
                    if (last_serial == ia.strSerial && File.Exists(ia.strArticleImageLocalPath)) {
                        continue;
                    }
                    last_serial = ia.strSerial;


                    if (!File.Exists(ia.strArticleImageLocalPath)) {
                        try {

                            // Renders the article's HTML to a jpg. NO_DATA skips the item, a
                            // non-empty result becomes the image path, and an empty result falls
                            // back to the modal off-screen window below.
                            string rt = ImageTools.ArticleHtmlToImageFile(ia, "jpg", "", IntPtr.Zero);
                            if (rt == "NO_DATA") {
                                continue;
                            }
                            if (rt != "") {
                                ia.strArticleImageLocalPath = rt;
                            } else {
                                new ExtendedArticleImageMakeWindow(this, ia, ".jpg") { WindowStartupLocation = WindowStartupLocation.Manual, Left = 0, Top = 5000 }.ShowDialog();
                            }

                            if (ia.sizeOrgArticlePixel.Width == 0 || ia.sizeOrgArticlePixel.Height == 0) {
                                System.Drawing.Image orgimage = System.Drawing.Image.FromFile(ia.strArticleImageLocalPath);
                                ia.sizeOrgArticlePixel = new System.Windows.Size(orgimage.Width, orgimage.Height);
                            }
                        } catch (Exception e) {
                            Trace.WriteLine(e.Message);
                            continue;
                        }
                    }
                } if (PremiumDownloadMode == false) {
                    if (File.Exists(ia.strArticleImageLocalPath)) {
                        try {

                            if (ia.sizeOrgArticlePixel.Width == 0 || ia.sizeOrgArticlePixel.Height == 0) {
                                System.Drawing.Image orgimage = System.Drawing.Image.FromFile(ia.strArticleImageLocalPath);
                                ia.sizeOrgArticlePixel = new System.Windows.Size(orgimage.Width, orgimage.Height);
                            }
                        } catch (Exception e) {
                            Trace.WriteLine(e.Message);
                        }
                    }
                } else {
                    if (ia.nArticleMode == ArticleMode.ImageArticle || ia.nArticleMode == ArticleMode.AefCompatibleArticle) {
                        // The first 32 characters of the serial are the dictionary key; a shorter
                        // serial throws here.
                        string t_guidKey = ia.strSerial.Substring(0, 32);
                        if (File.Exists(ia.strArticleImageLocalPath)) {
                            if (dicPremiumData.ContainsKey(t_guidKey)) {
                                // Inside this branch PremiumDownloadMode is always true, so a
                                // local file with a dictionary entry is always deleted and
                                // downloaded again below.
                                if (PremiumDownloadMode) { //강제 다운으로 대체
                                    try {
                                        File.Delete(ia.strArticleImageLocalPath);
                                    } catch (Exception e) {
                                        Trace.WriteLine(e.Message);
                                    }
                                }
                            } else {
                                try {

                                    if (ia.sizeOrgArticlePixel.Width == 0 || ia.sizeOrgArticlePixel.Height == 0) {
                                        System.Drawing.Image orgimage = System.Drawing.Image.FromFile(ia.strArticleImageLocalPath);
                                        ia.sizeOrgArticlePixel = new System.Windows.Size(orgimage.Width, orgimage.Height);
                                    }
                                    continue;
                                } catch (Exception e) {
                                    Trace.WriteLine(e.Message);
                                    continue;
                                }
                            }
                        }
                        // Only articles with a dictionary entry are downloaded; the others keep
                        // whatever local file they have.
                        if (dicPremiumData.ContainsKey(t_guidKey)) {
                            string t_date_guid = dicPremiumData[t_guidKey];
                            string down_url = "http://" + si.GetServerAddress("PREMIUM_DIST_SERVER") +
                                              "/server/molab_down.php?userinfo=" + ui.strPremiumID + "&date=" + strPremiumDownloadDate + "&guid=" + t_date_guid + "&thumb=0";
                            string t_toTransferName = ia.strSerial + "_0.png";
                            // The target must be a bare file name with no invalid characters, so
                            // the download cannot be written outside strScrapArticlePath.
                            if (t_toTransferName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || Path.GetFileName(t_toTransferName) != t_toTransferName) {
                                continue;
                            }
                            string t_toTransferPath = li.strScrapArticlePath + System.IO.Path.DirectorySeparatorChar + t_toTransferName;
                            try {
                                WebClient wc = new WebClient();
                                wc.DownloadFile(down_url, t_toTransferPath);
                                if (File.Exists(t_toTransferPath)) {
                                    FileInfo fc = new FileInfo(t_toTransferPath);
                                    // A first download must exceed 1000 bytes; otherwise it is
                                    // deleted and fetched once more. The second copy is kept
                                    // unless it is under 1000 bytes, so exactly 1000 bytes passes
                                    // only on the retry.
                                    if (fc.Length > 1000) {
                                        ia.strArticleImageLocalPath = t_toTransferPath;
                                        try {
                                            if (ia.sizeOrgArticlePixel.Width == 0 || ia.sizeOrgArticlePixel.Height == 0) {
                                                System.Drawing.Image orgimage = System.Drawing.Image.FromFile(ia.strArticleImageLocalPath);
                                                ia.sizeOrgArticlePixel = new System.Windows.Size(orgimage.Width, orgimage.Height);
                                            }
                                            continue;
                                        } catch (Exception e) {
                                            Trace.WriteLine(e.Message);
                                            continue;
                                        }

                                    } else {
                                        File.Delete(t_toTransferPath);
                                        WebClient wc2 = new WebClient();
                                        wc2.DownloadFile(down_url, t_toTransferPath);
                                        if (File.Exists(t_toTransferPath)) {
                                            FileInfo fc2 = new FileInfo(t_toTransferPath);
                                            if (fc2.Length < 1000) {
                                                File.Delete(t_toTransferPath);
                                                continue;
                                            } else {
                                                ia.strArticleImageLocalPath = t_toTransferPath;
                                                try {
                                                    if (ia.sizeOrgArticlePixel.Width == 0 || ia.sizeOrgArticlePixel.Height == 0) {
                                                        System.Drawing.Image orgimage = System.Drawing.Image.FromFile(ia.strArticleImageLocalPath);
                                                        ia.sizeOrgArticlePixel = new System.Windows.Size(orgimage.Width, orgimage.Height);
                                                    }
                                                    continue;
                                                } catch (Exception e) {
                                                    Trace.WriteLine(e.Message);
                                                    continue;
                                                }
                                            }
                                        }
                                    }
                                }
                            } catch (Exception e) {
                                Trace.WriteLine(e.Message);
                            }
                        }
                    }
                }
            }

            try {
                scrapData.OnPropertyChanged("colScrapPage");
                scrapData.OnPropertyChanged("colScrapTempBoxArticle");
                scrapData.OnPropertyChanged("colScrapGroup");
                // The last page read from the file becomes the current edit page; with none, the
                // first page is used.
                if (lastLoadedPage != null) {
                    ScrapPageUtil.CurrentEditPage = lastLoadedPage;
                } else if (scrapData.colScrapPage.Count > 0) {
                    ScrapPageUtil.CurrentEditPage = scrapData.colScrapPage[0];
                }

                // Layout of the four temp-box list views is forced after the collections change;
                // failures here are only traced.
                gridScrapTempBox.tempScrapArticleListView.UpdateLayout();
                gridScrapTempBox.tempScrapArticleListViewL.UpdateLayout();
                gridScrapTempBox.tempScrapArticleListViewS.UpdateLayout();
                gridScrapTempBox.tempScrapArticleListViewXL.UpdateLayout();
            } catch (Exception e) {
                Trace.WriteLine(e.Message);
            }



            // Both the loading flag and the wait cursor are reset only here and on the
            // failed-parse return.
            LoadingProcessing = false;
            Mouse.OverrideCursor = null;
        }
    }
}
