/*
 * A WPF print dialog that lets the user pick a local printer, edit its driver settings, and choose
 * a page range, copy count and contents-table orientation, then hands everything to the main
 * window for preview or printing. The constructor fills the printer list and selects the
 * remembered or default printer. When saving is enabled, it also restores driver settings (raw
 * DEVMODE bytes) from a file, which the properties dialog writes back. A WinForms PrintDialog that
 * is never shown here holds the PrinterSettings and range flags shared by every handler. When the
 * main window's settings put a cover and a contents table before the document pages, preview and
 * OK split the typed display range into cover, table and body ranges before calling the main
 * window.
 */
using System;
using System.Diagnostics;
using System.Printing;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using DevExpress.Xpf.Core;
using System.Windows.Controls.Primitives;
using System.IO;

namespace TelriTix {
    /// <summary>
    /// CustomizePrintDialog.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CustomizePrintDialog : Window {
        /// <summary>
        /// Flag values for the fMode argument of DocumentProperties: DM_IN_BUFFER merges the input
        /// DEVMODE, DM_IN_PROMPT shows the driver's dialog and DM_OUT_BUFFER writes the result to
        /// the output buffer. IDOK is what the call returns when the user confirms.
        /// </summary>
        private const int DM_OUT_BUFFER = 2;
        private const int DM_IN_PROMPT = 4;
        private const int DM_IN_BUFFER = 8;
        private const int IDOK = 1;

        /// <summary>
        /// Never shown by this class; it is the shared holder of PrinterSettings (printer name,
        /// DEVMODE, From/To pages) and of the AllowSomePages/AllowSelection flags passed to the
        /// main window.
        /// </summary>
        private System.Windows.Forms.PrintDialog pntDlg = new System.Windows.Forms.PrintDialog();
        /// <summary>
        /// Print server for the local machine; its queues fill the printer combo box in the
        /// constructor.
        /// </summary>
        private PrintServer pntServer = new PrintServer(new LocalPrintServer().Name);

        private MainWindow mainWindow;
        /// <summary>
        /// Range mode chosen by the radio buttons and shortcuts; value 3 makes printing use
        /// currentpage instead of the typed range. Its default 0 matches the All button the
        /// constructor checks.
        /// </summary>
        private int nMode;
        /// <summary>
        /// Copy count stepped by the plus and minus buttons. Printing parses tbPrintCount's text
        /// instead, so a typed count is used even though typing does not update this field.
        /// </summary>
        public int nPrintCount = 1;
        /// <summary>
        /// One-based page currently shown in the main window, or -1 when there is none, which hides
        /// the current-page option; printing passes currentpage - 1.
        /// </summary>
        private int currentpage = -1;

        /// <summary>
        /// Full path of the file holding the saved DEVMODE bytes, built in the constructor from the
        /// main window's application data path.
        /// </summary>
        private string PrnSetFilePath = "";

        /// <summary>
        /// Set by the cover-only and table-only check boxes; Init_Document and
        /// btnPrintSetting_Click clear both whenever the pre-page setting is on, since the boxes
        /// are then disabled.
        /// </summary>
        private bool bOnlyCover;
        private bool bOnlyTable;

        public CustomizePrintDialog(MainWindow _mainWindow, int _currentpage) {
            try {
                // Applies the application theme before InitializeComponent; a failure is only
                // traced and the window still opens.
                Theme currentTheme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                currentTheme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, currentTheme);
            } catch (Exception ex) {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            InitializeComponent();

            mainWindow = _mainWindow;
            currentpage = _currentpage;

            radioTableVertical.IsChecked = true;
            pntDlg.AllowPrintToFile = true;
            pntDlg.AllowSelection = true; //현재 페이지 선택옵션 활성화
            pntDlg.AllowSomePages = true;

            PrnSetFilePath = mainWindow.li.strApplicationDataPath + Path.DirectorySeparatorChar + "PrnSet.dat";
            Init_Document();

            // Start set without End means an earlier opening began loading the saved DEVMODE but
            // never finished, so the file is removed instead of being loaded again. Both flags are
            // then reset for this opening.
            if (mainWindow.setting.bPrinterSettingLoadStart && mainWindow.setting.bPrinterSettingLoadEnd == false) {
                if (System.IO.File.Exists(PrnSetFilePath)) {
                    System.IO.File.Delete(PrnSetFilePath);
                }
            }
            mainWindow.setting.bPrinterSettingLoadStart = false;
            mainWindow.setting.bPrinterSettingLoadEnd = false;

            // With saving on but no remembered printer, the default queue becomes the remembered
            // one and the stored settings file is deleted so it is not applied to that printer.
            if (mainWindow.setting.EnableSavePrinterSetting && mainWindow.setting.LastPrinterName == "") {
                mainWindow.setting.LastPrinterName = LocalPrintServer.GetDefaultPrintQueue().Name;
                System.IO.File.Delete(PrnSetFilePath);
            }

            bool bExistLastPrinter = false;
            // Each local queue is refreshed and added; a queue that throws is traced and left out,
            // so the list can be shorter than the server's queue list.
            foreach (PrintQueue pntQ in pntServer.GetPrintQueues()) {
                try {
                    pntQ.Refresh();
                    cbName.Items.Add(pntQ);
                    if (mainWindow.setting.LastPrinterName == pntQ.Name) {
                        bExistLastPrinter = true;
                    }
                } catch (Exception ex) {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
            }

            // If the remembered printer is no longer among the listed queues, fall back to the
            // default queue and discard the stored settings.
            if (!bExistLastPrinter && mainWindow.setting.EnableSavePrinterSetting) {
                mainWindow.setting.LastPrinterName = LocalPrintServer.GetDefaultPrintQueue().Name;
                System.IO.File.Delete(PrnSetFilePath);
            }

            // Selects the remembered printer when saving is on, otherwise the system default, and
            // shows its status, port, comment and part of its description.
            for (int i = 0; i < cbName.Items.Count; i++) {
                try {
                    PrintQueue pntQ = cbName.Items[i] as PrintQueue;
                    string strPrinterName = LocalPrintServer.GetDefaultPrintQueue().Name;
                    if (mainWindow.setting.EnableSavePrinterSetting) {
                        strPrinterName = mainWindow.setting.LastPrinterName;
                    }

                    if (pntQ.Name == strPrinterName) {
                        cbName.SelectedIndex = i;

                        tbSatus_sub.Text = pntQ.QueueStatus.ToString();

                        // The queue Description is split on commas and its second part is shown; a
                        // description without a comma throws here and is caught by the loop's
                        // handler.
                        string[] sPrintInfo = pntQ.Description.Split(',');
                        tbSort_sub.Text = sPrintInfo[1];

                        tbPath_sub.Text = pntQ.QueuePort.Name;
                        tbDescription_sub.Text = pntQ.Comment;
                        break;
                    }
                } catch (Exception ex) {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
            }

            cbFilePrint.IsEnabled = pntDlg.AllowPrintToFile;

            // The Start/End flags bracket the load, so an interrupted load is detected on the next
            // opening. An exception reaching this handler is logged with its HRESULT and details,
            // and the file is deleted so it is not tried again.
            if (System.IO.File.Exists(PrnSetFilePath) && mainWindow.setting.EnableSavePrinterSetting) {
                try {
                    mainWindow.setting.bPrinterSettingLoadStart = true;
                    mainWindow.setting.bPrinterSettingLoadEnd = false;

                    LoadDevmode(pntDlg.PrinterSettings, PrnSetFilePath);

                    mainWindow.setting.bPrinterSettingLoadEnd = true;
                } catch (Exception ex) {
                    Trace.WriteLine(ex.Message);

                    Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);

                    System.IO.File.Delete(PrnSetFilePath);
                }
            }

            // All is the initial mode; Range, Selection and Current are enabled from the pntDlg
            // flags, which are all true at this point.
            rbtnAll.IsChecked = rbtnAll.IsEnabled = true;
            rbtnApart.IsEnabled = pntDlg.AllowSomePages;
            rbtnSelect.IsEnabled = pntDlg.AllowSelection;

            rbtnCurrent.IsEnabled = pntDlg.AllowSelection;
            if (currentpage == -1)
                rbtnCurrent.Visibility = System.Windows.Visibility.Collapsed;

            // Alt+N toggles the printer drop-down, Alt+P opens driver properties, Alt+L toggles
            // print-to-file, Alt+A, Alt+G and Alt+S pick All, Range and Selection, and Alt+C
            // focuses the copy count; the current-page option has no shortcut.
            RoutedCommand routeCmd1 = new RoutedCommand();
            routeCmd1.InputGestures.Add(new KeyGesture(Key.N, ModifierKeys.Alt));
            this.CommandBindings.Add(new CommandBinding(routeCmd1, new ExecutedRoutedEventHandler(CbNameEventHandler)));

            RoutedCommand routeCmd2 = new RoutedCommand();
            routeCmd2.InputGestures.Add(new KeyGesture(Key.P, ModifierKeys.Alt));
            this.CommandBindings.Add(new CommandBinding(routeCmd2, new ExecutedRoutedEventHandler(BtnPropertyEventHandler)));

            RoutedCommand routeCmd3 = new RoutedCommand();
            routeCmd3.InputGestures.Add(new KeyGesture(Key.L, ModifierKeys.Alt));
            this.CommandBindings.Add(new CommandBinding(routeCmd3, new ExecutedRoutedEventHandler(CbFilePrintEventHandler)));

            RoutedCommand routeCmd4 = new RoutedCommand();
            routeCmd4.InputGestures.Add(new KeyGesture(Key.A, ModifierKeys.Alt));
            this.CommandBindings.Add(new CommandBinding(routeCmd4, new ExecutedRoutedEventHandler(RbtnAllEventHandler)));

            RoutedCommand routeCmd5 = new RoutedCommand();
            routeCmd5.InputGestures.Add(new KeyGesture(Key.G, ModifierKeys.Alt));
            this.CommandBindings.Add(new CommandBinding(routeCmd5, new ExecutedRoutedEventHandler(RbtnApartEventHandler)));

            RoutedCommand routeCmd6 = new RoutedCommand();
            routeCmd6.InputGestures.Add(new KeyGesture(Key.S, ModifierKeys.Alt));
            this.CommandBindings.Add(new CommandBinding(routeCmd6, new ExecutedRoutedEventHandler(RbtnSelectEventHandler)));

            RoutedCommand routeCmd7 = new RoutedCommand();
            routeCmd7.InputGestures.Add(new KeyGesture(Key.C, ModifierKeys.Alt));
            this.CommandBindings.Add(new CommandBinding(routeCmd7, new ExecutedRoutedEventHandler(TbPrintCountEventHandler)));
        }

        /// <summary>
        /// Rebuilds the main window's contents table for the chosen orientation (horizontal when
        /// radioTableHorizontal is checked), resets From to 1 and sets To to the full printed page
        /// count. When the pre-page setting is on, cover and table printing are forced on, the
        /// only-flags are cleared and their boxes disabled, and a label shows where cover and table
        /// fall. Called from the constructor, after an orientation change and after page-number
        /// settings change.
        /// </summary>
        private void Init_Document() {
            mainWindow.scrapData.MakeContentsTable(radioTableHorizontal.IsChecked.Value, true);
            tbFrom.Text = "1";

            int nAddCoverPageCount = 0;
            int nAddTablePageCount = 0;

            if (mainWindow.setting.bPrintPageCountAddPrePage) {
                mainWindow.setting.bCoverPrintEnable = true;
                bOnlyCover = false;
                nAddCoverPageCount = 1;

                mainWindow.setting.bTablePrintEnable = true;
                bOnlyTable = false;
                // The table page count comes from the contents table rebuilt above, so this must
                // follow MakeContentsTable.
                nAddTablePageCount = mainWindow.scrapData.ScrapContentsTable.colTablePage.Count;

                CoverTableInfoLabel.Visibility = Visibility.Visible;
                string strInfo = "";
                // With 3 table pages the label puts the cover at 1 and the table at 2~4; with a
                // single table page it shows just 2 for the table.
                if (nAddTablePageCount == 1) {
                    strInfo = "( " + nAddCoverPageCount.ToString() + " : 표지 / " + (nAddTablePageCount + nAddCoverPageCount).ToString() + " : 목차 )";
                } else {
                    strInfo = "( " + nAddCoverPageCount.ToString() + " : 표지 / " + (nAddCoverPageCount + 1).ToString() + "~" + (nAddTablePageCount + nAddCoverPageCount).ToString() + " : 목차 )";
                }
                CoverTableInfoLabel.Content = strInfo;

                cbOnlyCover.IsEnabled = false;
                cbOnlyTable.IsEnabled = false;
            } else {
                CoverTableInfoLabel.Visibility = Visibility.Collapsed;
                
                cbOnlyCover.IsEnabled = true;
                cbOnlyTable.IsEnabled = true;
            }
            
            // Example: 10 scrap pages, one cover and 3 table pages give To = 14; with the pre-page
            // setting off, To is just 10.
            int nDocumentPageCount = mainWindow.scrapData.colScrapPage.Count + nAddCoverPageCount + nAddTablePageCount;
            tbTo.Text = nDocumentPageCount.ToString();
        }

        /// <summary>
        /// Points PrinterSettings at the newly chosen queue and refreshes the status fields. On a
        /// real switch it also checks that the driver can be used and reverts to the previous
        /// printer if not. When no item was removed, as on the first selection, it stops after
        /// updating the fields.
        /// </summary>
        private void cbName_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            PrintQueue pntQ_Previous = null;
            if (e.RemovedItems.Count > 0) {
                pntQ_Previous = e.RemovedItems[0] as PrintQueue;
            }

            // A cleared selection is put back to the removed printer, so the combo does not stay
            // empty after having had one.
            if (cbName.SelectedItem == null) {
                if (pntQ_Previous != null) {
                    cbName.SelectedItem = pntQ_Previous;
                }
                return;
            }

            PrintQueue pntQ = cbName.SelectedItem as PrintQueue;
            pntDlg.PrinterSettings.PrinterName = pntQ.FullName;

            tbSatus_sub.Text = pntQ.QueueStatus.ToString();

            string[] sPrintInfo = pntQ.Description.Split(',');
            tbSort_sub.Text = sPrintInfo[1];

            tbPath_sub.Text = pntQ.QueuePort.Name;
            tbDescription_sub.Text = pntQ.Comment;

            // 기존에 선택된 프린터이면 아래 로직은 수행할 필요없으므로, return
            if (pntQ_Previous == null) {
                return;
            }

            // For a real switch, the printer name is tried as the first and then the second
            // comma-separated part of the Description. A name counts as usable only if IsValid is
            // true and reading its default paper size does not throw.
            pntDlg.PrinterSettings.PrinterName = sPrintInfo[0];

            bool bPossibleChangingPrinter = false;
            if (pntDlg.PrinterSettings.IsValid) {
                try {
                    System.Drawing.Printing.PaperSize size = pntDlg.PrinterSettings.DefaultPageSettings.PaperSize;
                    bPossibleChangingPrinter = true;
                } catch (Exception ex) {
                    bPossibleChangingPrinter = false;
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
            }

            if (!bPossibleChangingPrinter) {
                pntDlg.PrinterSettings.PrinterName = sPrintInfo[1];
                if (pntDlg.PrinterSettings.IsValid) {
                    try {
                        System.Drawing.Printing.PaperSize size = pntDlg.PrinterSettings.DefaultPageSettings.PaperSize;
                        bPossibleChangingPrinter = true;
                    } catch (Exception ex) {
                        bPossibleChangingPrinter = false;
                        System.Diagnostics.Trace.WriteLine(ex.Message);
                    }
                }
            }

            // If neither name works, the previous printer is selected again.
            if (!bPossibleChangingPrinter && pntQ_Previous != null) {
                cbName.SelectedItem = pntQ_Previous;
            }

            Log4NetUtil.ActionLogWriteToFile("E-004-M-0016");
            
            // Remembers the printer now selected and deletes the saved DEVMODE, since that file
            // was written from the settings of the earlier printer.
            if (mainWindow.setting.EnableSavePrinterSetting) {
                try {
                    mainWindow.setting.LastPrinterName = (cbName.SelectedItem as PrintQueue).Name;
                    System.IO.File.Delete(PrnSetFilePath);
                } catch (Exception ex) {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
            }
        }

        private void btnProperty_Click(object sender, RoutedEventArgs e) {
            Log4NetUtil.ActionLogWriteToFile("E-004-B-0017");
            WindowInteropHelper wih = new WindowInteropHelper(this);
            // The driver dialog is owned by this window through its native handle.
            OpenPrinterPropertiesDialog(wih.Handle);
        }

        /// <summary>
        /// All, Selection and Current disable the From/To boxes; only Range enables them.
        /// </summary>
        private void rdAll_Click(object sender, RoutedEventArgs e) {
            Log4NetUtil.ActionLogWriteToFile("E-004-B-0002");
            nMode = 0; //Print all items
            tbFrom.IsEnabled = tbTo.IsEnabled = false;
        }

        private void rdApart_Click(object sender, RoutedEventArgs e) {
            Log4NetUtil.ActionLogWriteToFile("E-004-B-0003");
            nMode = 1; //Print page range
            tbFrom.IsEnabled = tbTo.IsEnabled = true;
        }

        private void rdSelect_Click(object sender, RoutedEventArgs e) {
            nMode = 2; //Print selection
            tbFrom.IsEnabled = tbTo.IsEnabled = false;
        }

        private void rdCurrent_Click(object sender, RoutedEventArgs e) {
            Log4NetUtil.ActionLogWriteToFile("E-004-B-0018");
            nMode = 3; //print only current page
            tbFrom.IsEnabled = tbTo.IsEnabled = false;
        }

        private void Increase_Click(object sender, RoutedEventArgs e) {
            Log4NetUtil.ActionLogWriteToFile("E-004-B-0007");
            // No upper bound here; the count is limited to 1..1000 when printing.
            nPrintCount++;
            tbPrintCount.Text = nPrintCount.ToString();
        }

        private void Decrease_Click(object sender, RoutedEventArgs e) {
            Log4NetUtil.ActionLogWriteToFile("E-004-B-0008");
            nPrintCount--;
            if (nPrintCount < 1) {
                nPrintCount = 1;
            }
            tbPrintCount.Text = nPrintCount.ToString();
        }

        /// <summary>
        /// Runs the same range calculation as btnOk_Click but passes the result to PreviewPrintPage
        /// and leaves this dialog open.
        /// </summary>
        private void btnPreviewPrint_Click(object sender, RoutedEventArgs e) {
            // Nothing happens while any number box holds text that is not a whole number.
            int nCheck;
            if (!int.TryParse(tbFrom.Text.Trim(), out nCheck) || !int.TryParse(tbTo.Text.Trim(), out nCheck) || !int.TryParse(tbPrintCount.Text, out nCheck)) {
                return;
            }

            // The Allow flags now record which radio is checked rather than what the dialog
            // permits. FromPage/ToPage carry the raw typed numbers, and both travel with pntDlg to
            // the main window.
            pntDlg.AllowSomePages = rbtnApart.IsChecked.Value;
            pntDlg.AllowSelection = rbtnSelect.IsChecked.Value;

            pntDlg.PrinterSettings.FromPage = System.Convert.ToInt32(tbFrom.Text.ToString().Trim());
            pntDlg.PrinterSettings.ToPage = System.Convert.ToInt32(tbTo.Text.ToString().Trim());

            int nStartPage = System.Convert.ToInt32(tbFrom.Text.ToString().Trim());
            int nEndPage = System.Convert.ToInt32(tbTo.Text.ToString().Trim());

            // nEndCoverPage is 1 when a cover precedes the document and nTablePageCount is the
            // number of contents pages; both come from the settings or the only-flags.
            int nEndCoverPage = 0;
            int nTablePageCount = 0;

            int nStartTablePage = 0;
            int nEndTablePage = 0;

            bool bOnlyMode = false;

            int nCoverPageCount = 0;

            if (mainWindow.setting.bCoverPrintEnable || bOnlyCover) {
                nEndCoverPage = 1;
            }

            if (mainWindow.setting.bTablePrintEnable || bOnlyTable) {
                nTablePageCount = mainWindow.scrapData.ScrapContentsTable.colTablePage.Count;
            }

            // Table-only drops the cover and cover-only drops the table; with both only-flags set,
            // cover and table are both kept.
            if (!bOnlyCover && bOnlyTable) {
                nEndCoverPage = 0;
            }

            if (bOnlyCover && !bOnlyTable) {
                nTablePageCount = 0;
            }

            // In only mode the body range collapses to page 1, and bOnlyMode is passed on to the
            // main window.
            if (bOnlyCover || bOnlyTable) {
                nStartPage = 1;
                nEndPage = 1;

                bOnlyMode = true;
            }

            // Without the pre-page setting the whole table, pages 1..nTablePageCount, is
            // requested.
            if (nTablePageCount > 0) {
                nStartTablePage = 1;
                nEndTablePage = nTablePageCount;
            }

            nCoverPageCount = nEndCoverPage;

            // With the pre-page setting, From/To are display numbers spanning cover, table and
            // body together. Display page 1 is the cover, pages 2..nTablePageCount+1 are the
            // table, and later pages are body pages shifted back by cover plus table.
            if (mainWindow.setting.bPrintPageCountAddPrePage == true) {
                Collection<int> pages = new Collection<int>();

                // Collects every display page from nStartPage to nEndPage; a start above the end
                // leaves the list empty.
                for (int page = 1; page <= nEndPage; page++) {
                    if (page >= nStartPage) {
                        pages.Add(page);
                    }
                }

                // Page 1 is the cover. If it is outside the range, nCoverPageCount turns to 0
                // and the cover is left out.
                if (nEndCoverPage == 1) {
                    int nCoverPage = 1;
                    if (pages.Contains(nCoverPage)) {
                        pages.Remove(nCoverPage);
                        nCoverPageCount = 1;
                    } else {
                        nCoverPageCount = 0;
                    }

                    if (nTablePageCount > 0) {
                        int nTempMin = 0;
                        int nTempMax = 0;

                        // Display page p is table page p-1. Example with 3 table pages and range
                        // 2..6: pages 2, 3 and 4 are removed, giving table 1..3 and leaving 5 and
                        // 6 for the body.
                        for (int page = 2; page <= nTablePageCount + 1; page++) {
                            if (pages.Contains(page)) {
                                pages.Remove(page);
                                if (nTempMin == 0) {
                                    nTempMin = page - 1;
                                }
                                nTempMax = page - 1;
                            }
                        }

                        // If no table page fell in the range, both stay 0 and reach the main
                        // window as -1, -1.
                        nStartTablePage = nTempMin;
                        nEndTablePage = nTempMax;
                    }
                } else {
                    // Without a cover, display page p is table page p.
                    if (nTablePageCount > 0) {
                        int nTempMin = 0;
                        int nTempMax = 0;

                        for (int page = 1; page <= nTablePageCount + 1; page++) {
                            if (pages.Contains(page)) {
                                pages.Remove(page);

                                if (nTempMin == 0) {
                                    nTempMin = page;
                                }
                                nTempMax = page;
                            }
                        }

                        nStartTablePage = nTempMin;
                        nEndTablePage = nTempMax;
                    }
                }

                // If nothing remains for the body, start 1 and end 0 are passed on as 0 and -1.
                if (pages.Count == 0) {
                    nStartPage = 1;
                    nEndPage = 0;
                } else {
                    // Example: cover plus 2 table pages, range 2..5. Page 1 is absent so no cover,
                    // 2 and 3 become table 1..2, and 4..5 become body 4-3=1 to 5-3=2, passed
                    // zero-based as 0..1.
                    nStartPage = pages[0] - (nEndCoverPage + nTablePageCount);
                    nEndPage = pages[pages.Count - 1] - (nEndCoverPage + nTablePageCount);
                }
            }

            // The text is parsed as an int and cast to short; any result outside 1..1000 falls
            // back to a single copy.
            short nCopyCount = (short)int.Parse(tbPrintCount.Text);
            if (nCopyCount < 1 || nCopyCount > 1000) {
                nCopyCount = 1;
            }
            
            Log4NetUtil.ActionLogWriteToFile("E-004-B-0013");

            // Every page argument is turned from one-based into zero-based, so a table range of
            // 1..3 reaches the main window as 0..2.
            if (nMode != 3) {
                mainWindow.PreviewPrintPage(pntDlg, nMode,
                    nStartPage - 1, nEndPage - 1,
                    nCoverPageCount, nStartTablePage - 1, nEndTablePage - 1,
                    nCopyCount, bOnlyMode, radioTableHorizontal.IsChecked.Value);
            } else {
                // Current-page mode is sent as range mode 1 over just currentpage, with no cover
                // and table bounds of -1.
                mainWindow.PreviewPrintPage(pntDlg, 1,
                    currentpage - 1, currentpage - 1,
                    0,
                    -1, -1,
                    nCopyCount, bOnlyMode, radioTableHorizontal.IsChecked.Value);
            }
        }

        /// <summary>
        /// Opens the user print settings dialog modally, then refreshes the pre-page label, the
        /// only-option state and To the same way Init_Document does, without rebuilding the
        /// contents table. After the settings are uploaded, the document is rebuilt only if
        /// page-number printing or its start offset changed.
        /// </summary>
        private void btnPrintSetting_Click(object sender, RoutedEventArgs e) {
            // Snapshot taken before the dialog so a change can be detected once it closes.
            bool bOldPageNumberPrintEnable = mainWindow.setting.bPageNumberPrintEnable;
            int nOldPageNumberPrintOffset = mainWindow.setting.nPageNumberPrintStartOffset;

            UserPrintSetting dlg = new UserPrintSetting(mainWindow);
            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dlg.Owner = mainWindow;
            dlg.ShowDialog();

            int nAddCoverPageCount = 0;
            int nAddTablePageCount = 0;

            if (mainWindow.setting.bPrintPageCountAddPrePage) {
                mainWindow.setting.bCoverPrintEnable = true;
                bOnlyCover = false;
                nAddCoverPageCount = 1;

                mainWindow.setting.bTablePrintEnable = true;
                bOnlyTable = false;
                // Uses the contents table as last built, since it is not rebuilt at this point.
                nAddTablePageCount = mainWindow.scrapData.ScrapContentsTable.colTablePage.Count;

                CoverTableInfoLabel.Visibility = Visibility.Visible;
                string strInfo = "";
                if (nAddTablePageCount == 1) {
                    strInfo = "( " + nAddCoverPageCount.ToString() + " : 표지 / " + (nAddTablePageCount + nAddCoverPageCount).ToString() + " : 목차 )";
                } else {
                    strInfo = "( " + nAddCoverPageCount.ToString() + " : 표지 / " + (nAddCoverPageCount + 1).ToString() + "~" + (nAddTablePageCount + nAddCoverPageCount).ToString() + " : 목차 )";
                }
                CoverTableInfoLabel.Content = strInfo;

                cbOnlyCover.IsEnabled = false;
                cbOnlyTable.IsEnabled = false;
            } else {
                CoverTableInfoLabel.Visibility = Visibility.Collapsed;

                cbOnlyCover.IsEnabled = true;
                cbOnlyTable.IsEnabled = true;
            }

            int nDocumentPageCount = mainWindow.scrapData.colScrapPage.Count + nAddCoverPageCount + nAddTablePageCount;
            tbTo.Text = nDocumentPageCount.ToString();

            mainWindow.UploadSettingToServer();

            // Init_Document also rebuilds the contents table, which can change the table page
            // count, and resets From to 1.
            if (bOldPageNumberPrintEnable != mainWindow.setting.bPageNumberPrintEnable || nOldPageNumberPrintOffset != mainWindow.setting.nPageNumberPrintStartOffset) {
                Init_Document();
            }
        }

        /// <summary>
        /// Same calculation as btnPreviewPrint_Click, but closes the dialog and sends the job to
        /// CreatePrintDocumentAndPrintExecute.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e) {
            // The window stays open while any number box holds text that is not a whole number.
            int nCheck;
            if (!int.TryParse(tbFrom.Text.Trim(), out nCheck) || !int.TryParse(tbTo.Text.Trim(), out nCheck) || !int.TryParse(tbPrintCount.Text, out nCheck)) {
                return;
            }

            // Close runs first; the rest of the handler still reads this dialog's controls and
            // fields.
            Close();

            pntDlg.AllowSomePages = rbtnApart.IsChecked.Value;
            pntDlg.AllowSelection = rbtnSelect.IsChecked.Value;

            pntDlg.PrinterSettings.FromPage = System.Convert.ToInt32(tbFrom.Text.ToString().Trim());
            pntDlg.PrinterSettings.ToPage = System.Convert.ToInt32(tbTo.Text.ToString().Trim());

            int nStartPage = System.Convert.ToInt32(tbFrom.Text.ToString().Trim());
            int nEndPage = System.Convert.ToInt32(tbTo.Text.ToString().Trim());

            int nEndCoverPage = 0;
            int nTablePageCount = 0;

            int nStartTablePage = 0;
            int nEndTablePage = 0;

            bool bOnlyMode = false;

            int nCoverPageCount = 0;

            // Cover and table counts come from the settings or the only-flags, as in preview.
            if (mainWindow.setting.bCoverPrintEnable || bOnlyCover) {
                nEndCoverPage = 1;
            }

            if (mainWindow.setting.bTablePrintEnable || bOnlyTable) {
                nTablePageCount = mainWindow.scrapData.ScrapContentsTable.colTablePage.Count;
            }

            if (!bOnlyCover && bOnlyTable) {
                nEndCoverPage = 0;
            }

            if (bOnlyCover && !bOnlyTable) {
                nTablePageCount = 0;
            }

            if (bOnlyCover || bOnlyTable) {
                nStartPage = 1;
                nEndPage = 1;

                bOnlyMode = true;
            }

            if (nTablePageCount > 0) {
                nStartTablePage = 1;
                nEndTablePage = nTablePageCount;
            }

            nCoverPageCount = nEndCoverPage;

            // Splits the display range into cover, table and body exactly as in
            // btnPreviewPrint_Click.
            if (mainWindow.setting.bPrintPageCountAddPrePage == true) {
                Collection<int> pages = new Collection<int>();

                for (int page = 1; page <= nEndPage; page++) {
                    if (page >= nStartPage) {
                        pages.Add(page);
                    }
                }

                if (nEndCoverPage == 1) {
                    int nCoverPage = 1;
                    if (pages.Contains(nCoverPage)) {
                        pages.Remove(nCoverPage);
                        nCoverPageCount = 1;
                    } else {
                        nCoverPageCount = 0;
                    }

                    if (nTablePageCount > 0) {
                        int nTempMin = 0;
                        int nTempMax = 0;

                        for (int page = 2; page <= nTablePageCount + 1; page++) {
                            if (pages.Contains(page)) {
                                pages.Remove(page);
                                if (nTempMin == 0) {
                                    nTempMin = page - 1;
                                }
                                nTempMax = page - 1;
                            }
                        }

                        nStartTablePage = nTempMin;
                        nEndTablePage = nTempMax;
                    }
                } else {
                    if (nTablePageCount > 0) {
                        int nTempMin = 0;
                        int nTempMax = 0;

                        for (int page = 1; page <= nTablePageCount + 1; page++) {
                            if (pages.Contains(page)) {
                                pages.Remove(page);

                                if (nTempMin == 0) {
                                    nTempMin = page;
                                }
                                nTempMax = page;
                            }
                        }

                        nStartTablePage = nTempMin;
                        nEndTablePage = nTempMax;
                    }
                }

                if (pages.Count == 0) {
                    nStartPage = 1;
                    nEndPage = 0;
                } else {
                    nStartPage = pages[0] - (nEndCoverPage + nTablePageCount);
                    nEndPage = pages[pages.Count - 1] - (nEndCoverPage + nTablePageCount);
                }
            }

            // A parsed count outside 1..1000 after the cast to short falls back to one copy.
            short nCopyCount = (short)int.Parse(tbPrintCount.Text);
            if (nCopyCount < 1 || nCopyCount > 1000) {
                nCopyCount = 1;
            }

            Log4NetUtil.ActionLogWriteToFile("E-004-B-0015");

            // Page bounds become zero-based; current-page mode is sent as range mode 1 over
            // currentpage alone.
            if (nMode != 3) {
                mainWindow.CreatePrintDocumentAndPrintExecute(pntDlg, nMode,
                    nStartPage - 1, nEndPage - 1,
                    nCoverPageCount, nStartTablePage - 1, nEndTablePage - 1,
                    nCopyCount, bOnlyMode, radioTableHorizontal.IsChecked.Value);
            } else {
                mainWindow.CreatePrintDocumentAndPrintExecute(pntDlg, 1,
                    currentpage - 1, currentpage - 1,
                    0,
                    -1, -1,
                    nCopyCount, bOnlyMode, radioTableHorizontal.IsChecked.Value);
            }
        }

        private void btnCancle_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        /// <summary>
        /// Shortcut handlers: these set the radio checked states in code and, unlike the click
        /// handlers, write no action log.
        /// </summary>
        private void CbNameEventHandler(object sender, ExecutedRoutedEventArgs e) {
            cbName.IsDropDownOpen = !cbName.IsDropDownOpen;
        }

        private void BtnPropertyEventHandler(object sender, ExecutedRoutedEventArgs e) {
            WindowInteropHelper oWindow = new WindowInteropHelper(this);
            OpenPrinterPropertiesDialog(oWindow.Handle);
        }

        private void CbFilePrintEventHandler(object sender, ExecutedRoutedEventArgs e) {
            cbFilePrint.IsChecked = !cbFilePrint.IsChecked;
        }

        private void RbtnAllEventHandler(object sender, ExecutedRoutedEventArgs e) {
            nMode = 0; //Print all items
            rbtnAll.IsChecked = true;
            rbtnApart.IsChecked = rbtnSelect.IsChecked = false;
            tbFrom.IsEnabled = tbTo.IsEnabled = false;
        }

        private void RbtnApartEventHandler(object sender, ExecutedRoutedEventArgs e) {
            nMode = 1; //Print page range
            rbtnApart.IsChecked = true;
            rbtnAll.IsChecked = rbtnSelect.IsChecked = false;
            tbFrom.IsEnabled = tbTo.IsEnabled = true;
            // The Range shortcut also focuses From with its text selected, ready for typing.
            tbFrom.Focus();
            tbFrom.SelectAll();
        }

        private void RbtnSelectEventHandler(object sender, ExecutedRoutedEventArgs e) {
            nMode = 2; //Print selection
            rbtnAll.IsChecked = rbtnApart.IsChecked = false;
            rbtnSelect.IsChecked = true;
            tbFrom.IsEnabled = tbTo.IsEnabled = false;
        }

        private void TbPrintCountEventHandler(object sender, ExecutedRoutedEventArgs e) {
            tbPrintCount.Focus();
            tbPrintCount.SelectAll();
        }

        /// <summary>
        /// Shows the driver's properties dialog for pntDlg's printer, seeded with its current
        /// DEVMODE. On OK the edited DEVMODE is applied to PrinterSettings and its
        /// DefaultPageSettings and, when saving is enabled, written to the settings file; on cancel
        /// the settings are left as they were.
        /// </summary>
        public void OpenPrinterPropertiesDialog(IntPtr pHandle) {
            //The GetHdevmode method gets a handle (hdevmode) to a DEVMODE structure that contains the printer-specific data for the printer that this PrinterSettings references.
            //When you are finished using the hdevmode handle, you must free it by calling the GlobalFree function.
            //The function defined by the printer driver called by this method will return a pointer to a dialog window.
            //Be aware that multiple calls to this method with the same printer name will open multiple dialog boxes at the same time.
            try {
                IntPtr hDevMode = pntDlg.PrinterSettings.GetHdevmode(pntDlg.PrinterSettings.DefaultPageSettings);
                IntPtr pDevMode = GlobalLock(hDevMode);
                // Mode 0 with a null output buffer only returns the number of bytes the full
                // DEVMODE needs, driver-private part included.
                int sizeNeeded = DocumentProperties(pHandle, IntPtr.Zero, pntDlg.PrinterSettings.PrinterName, IntPtr.Zero, pDevMode, 0);
                IntPtr devModeData = Marshal.AllocHGlobal(sizeNeeded);
                // The combined flags are 8|4|2 = 14: read pDevMode as input, show the dialog, and
                // write the result into devModeData.
                int nResult = DocumentProperties(pHandle, IntPtr.Zero, pntDlg.PrinterSettings.PrinterName, devModeData, pDevMode, (DM_IN_BUFFER | DM_IN_PROMPT | DM_OUT_BUFFER));
                // Unlocked before the result check, so the handle is unlocked on both the OK and
                // the cancel path.
                GlobalUnlock(hDevMode);
                if (nResult != IDOK) {
                    GlobalFree(hDevMode);
                    Marshal.FreeHGlobal(devModeData);
                    return;
                }
                //Here PrinterSettings.SetHdevMode sets a value that indicates whether documents use their own print settings or the printer default print settings.
                //Therefore when you change the value of PrintSettings it will also change the printer default for ever.
                //So you should set the PrintSettings seperately by the object of PageSettings.
                pntDlg.PrinterSettings.SetHdevmode(devModeData);
                pntDlg.PrinterSettings.DefaultPageSettings.SetHdevmode(devModeData); //The PageSettings class stores page-specific settings for the printed page.
                GlobalFree(hDevMode);
                Marshal.FreeHGlobal(devModeData);

                // The file is saved from the settings just applied, so it matches what the next
                // opening loads.
                if (mainWindow.setting.EnableSavePrinterSetting) {
                    SaveDevmode(pHandle, pntDlg.PrinterSettings, PrnSetFilePath);
                }
            } catch (Exception ex) {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Writes the printer settings' current DEVMODE to Filename byte for byte, replacing any
        /// existing file. The length comes from DocumentProperties, so driver-private bytes are
        /// included. Errors are traced and the handle is released.
        /// </summary>
        private void SaveDevmode(IntPtr pHandle, PrinterSettings printerSettings, string Filename) {
            //Stores the DEVMODE on disk for printer "printerName" in "Filename"

            IntPtr hDevMode = IntPtr.Zero, devModeData = IntPtr.Zero;
            try {
                hDevMode = printerSettings.GetHdevmode(printerSettings.DefaultPageSettings);
                devModeData = GlobalLock(hDevMode);
                int sizeNeeded = DocumentProperties(pHandle, IntPtr.Zero, printerSettings.PrinterName, IntPtr.Zero, devModeData, 0);

                // Zero or a negative result means the driver gave no size; the user is told and
                // nothing is written.
                if (sizeNeeded <= 0) {
                    MessageBox.Show("Devmode Bummer, Cant get size of devmode structure");
                    GlobalUnlock(hDevMode);
                    GlobalFree(hDevMode);
                    return;
                }

                //Create a file to store the DEVMODE structure in
                FileStream fileStream = new FileStream(Filename, FileMode.Create);
                // Copies one byte at a time straight out of the locked global memory.
                for (int counter = 0; counter < sizeNeeded; counter++) {
                    fileStream.WriteByte(Marshal.ReadByte(devModeData, counter));
                }
                fileStream.Close();
                fileStream.Dispose();
                GlobalUnlock(hDevMode);
                GlobalFree(hDevMode);
                hDevMode = IntPtr.Zero;
            } catch (Exception ex) {
                Trace.WriteLine(ex.Message);

                if (hDevMode != IntPtr.Zero) {
                    GlobalUnlock(hDevMode);
                    GlobalFree(hDevMode);
                    hDevMode = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Reads the saved bytes and copies them over the DEVMODE memory that GetHdevmode returns
        /// for the current printer, then applies that memory to PrinterSettings and
        /// DefaultPageSettings. Exceptions are logged here, not rethrown, and the handle is
        /// released.
        /// </summary>
        private void LoadDevmode(PrinterSettings printerSettings, string Filename) {
            //Gets the DEVMODE stored on disk for printer "printerName" in "Filename"
            
            IntPtr hDevMode = IntPtr.Zero, devModeData = IntPtr.Zero;
            try {
                hDevMode = printerSettings.GetHdevmode(printerSettings.DefaultPageSettings);
                devModeData = GlobalLock(hDevMode);
                FileStream fileStream = new FileStream(Filename, FileMode.Open, FileAccess.Read);
                byte[] buffer = new byte[fileStream.Length];
                fileStream.Read(buffer, 0, buffer.Length);
                fileStream.Close();
                fileStream.Dispose();
                // The file must fit in the allocated block, and its own dmSize plus dmDriverExtra
                // must not exceed its length. Example: a 1,500-byte file for a 1,200-byte block is
                // refused before any byte is written.
                if ((ulong)buffer.Length > GlobalSize(hDevMode).ToUInt64() || !IsDevmodeSizeConsistent(buffer)) {
                    throw new InvalidDataException("Stored DEVMODE does not match the size of the printer DEVMODE buffer.");
                }
                // Bytes past the end of the file keep the printer's current values.
                for (int counter = 0; counter < buffer.Length; ++counter) {
                    Marshal.WriteByte(devModeData, counter, buffer[counter]);
                }
                // Unlocked before the handle is handed to SetHdevmode.
                GlobalUnlock(hDevMode);
                printerSettings.SetHdevmode(hDevMode);
                printerSettings.DefaultPageSettings.SetHdevmode(hDevMode);
                GlobalFree(hDevMode);
            } catch (Exception ex) {
                Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);

                System.Diagnostics.Trace.WriteLine(ex.Message);

                if (hDevMode != IntPtr.Zero) {
                    GlobalUnlock(hDevMode);
                    GlobalFree(hDevMode);
                    hDevMode = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Win32 global memory functions used to lock, unlock, free and measure the handles
        /// returned by GetHdevmode.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr GlobalLock(IntPtr hMem);

        [DllImport("kernel32.dll")]
        private static extern bool GlobalUnlock(IntPtr hMem);

        [DllImport("kernel32.dll")]
        private static extern bool GlobalFree(IntPtr hMem);

        /// <summary>
        /// GlobalSize returns the allocated size in bytes, which can be larger than the size
        /// requested.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern UIntPtr GlobalSize(IntPtr hMem);

        /// <summary>
        /// Checks that the buffer is long enough to hold both size fields and that the total they
        /// declare fits within it. Example: dmSize 220 and dmDriverExtra 1,000 need at least 1,220
        /// bytes.
        /// </summary>
        private static bool IsDevmodeSizeConsistent(byte[] buffer) {
            // DEVMODEW: dmSize at offset 68, dmDriverExtra at offset 70
            if (buffer.Length < 72) {
                return false;
            }
            int declaredSize = BitConverter.ToUInt16(buffer, 68) + BitConverter.ToUInt16(buffer, 70);
            return declaredSize <= buffer.Length;
        }

        /// <summary>
        /// The DocumentProperties function is exported by Winspool.drv.
        /// The DocumentProperties function retrieves or modifies printer initialization information or displays a printer-properties dialog box for the specified printer.
        /// </summary>
        /// <param name="hwnd">A handle to the parent window of the printer-properties dialog box.</param>
        /// <param name="hPrinter">A handle to the printer object.</param>
        /// <param name="pDeviceName">A pointer to a null-terminated string containing the name of the printer.</param>
        /// <param name="pDevModeOutput">A pointer to a buffer in which DocumentProperties writes a DEVMODE structure or a null pointer on failure.</param>
        /// <param name="pDevModeInput">A pointer to a buffer containing a DEVMODE structure that contains input data or a null pointer.</param>
        /// <param name="fMode">The operation to be performed. To perform the operations in combination, use the following DM_IN_XXXX and DM_OUT_XXXX values.</param>
        /// <returns>If pDevModeOutput is a null pointer and DM_OUT_BUFFER is not specified,
        /// DocumentProperties returns the number of bytes required by the DEVMODE structure.
        /// If the printer driver does not support the requested mode, DocumentProperties returns -1.
        /// If pDevModeOutput is a null pointer and DM_OUT_BUFFER is specified,
        /// DocumentProperties returns the value IDOK if the call was successful and an error value if the call was not successful.
        /// </returns>
        [DllImport("winspool.Drv", EntryPoint = "DocumentPropertiesW", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int DocumentProperties(IntPtr hwnd, IntPtr hPrinter, [MarshalAs(UnmanagedType.LPWStr)] string pDeviceName, IntPtr pDevModeOutput, IntPtr pDevModeInput, int fMode);

        /// <summary>
        /// The only-flags are read straight from the boxes; when the pre-page setting is on,
        /// Init_Document clears them and disables the boxes.
        /// </summary>
        private void cbOnlyCover_Click(object sender, RoutedEventArgs e) {
            Log4NetUtil.ActionLogWriteToFile("E-004-B-0009");
            bOnlyCover = cbOnlyCover.IsChecked.Value;
        }

        private void cbOnlyTable_Click(object sender, RoutedEventArgs e) {
            Log4NetUtil.ActionLogWriteToFile("E-004-B-0010");
            bOnlyTable = cbOnlyTable.IsChecked.Value;
        }

        /// <summary>
        /// Serves both orientation radios, told apart by control name; any other name only skips
        /// logging. Init_Document then rebuilds the contents table for the new orientation, which
        /// can change the table page count and resets From/To.
        /// </summary>
        private void radioTableHorizontal_Click(object sender, RoutedEventArgs e) {
            switch ((sender as FrameworkElement).Name) {
                case "radioTableHorizontal":
                    Log4NetUtil.ActionLogWriteToFile("E-004-B-0011");
                    break;
                case "radioTableVertical":
                    Log4NetUtil.ActionLogWriteToFile("E-004-B-0012");
                    break;
            }
            
            Init_Document();
        }

        private void cbFilePrint_Click(object sender, RoutedEventArgs e) {
            Log4NetUtil.ActionLogWriteToFile("E-004-B-0001");
        }

        /// <summary>
        /// Keyboard focus on the number boxes is only logged.
        /// </summary>
        private void tbFrom_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
            Log4NetUtil.ActionLogWriteToFile("E-004-M-0004");
        }

        private void tbTo_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
            Log4NetUtil.ActionLogWriteToFile("E-004-M-0005");
        }

        private void tbPrintCount_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
            Log4NetUtil.ActionLogWriteToFile("E-004-M-0006");
        }

        /// <summary>
        /// The orientation radios can be changed only while table-only is checked.
        /// </summary>
        private void cbOnlyTable_Checked(object sender, RoutedEventArgs e) {
            radioTableVertical.IsEnabled = true;
            radioTableHorizontal.IsEnabled = true;
        }

        private void cbOnlyTable_Unchecked(object sender, RoutedEventArgs e) {
            radioTableVertical.IsEnabled = false;
            radioTableHorizontal.IsEnabled = false;
        }
    }
}
