/*
 * Shows a window of save options and keeps them in a per-user INI store. The constructor loads the
 * stored values into the window's checkboxes, radio buttons, text boxes and date editor, then sets
 * IsInit; after that, user edits are written straight back under the SaveOption section. A parent
 * dialog, assigned through ParentDlg and subscribed to in the Loaded handler, raises filter
 * changes. Each change stores the index in nType and calls ChangeFilter, which enables, disables,
 * shows or hides option groups for that output type. Text fields are checked twice: TextChanged
 * stores values while typing and caps them, and LostKeyboardFocus fills blanks and clamps ranges
 * before storing.
 */
using DevExpress.Xpf.Editors;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace TelriTix.WpfCustomFileDialog
{
    /// <summary>
    /// SaveOptionControl 
    /// 스크랩의 옵션 입력창 , 초기 값은 설정파일에서 읽어옴
    /// </summary>
    /// 
    public partial class ScrapSaveOptionControl : Window , IWindowExt, ISaveDialog, INotifyPropertyChanged
    {
        private HwndSource _source;
        /// <summary>
        /// Parent dialog whose EventFilterChanged event drives ChangeFilter; it must be assigned
        /// through ParentDlg before the Loaded handler runs, because that handler dereferences it
        /// to subscribe.
        /// </summary>
        private IFileDlgExt _parentDlg;
        /// <summary>
        /// Read once in the constructor; it fills the To field at load, is restored by rbAll_Click
        /// and caps the To field in tbTo_LostKeyboardFocus.
        /// </summary>
        private int PageCount;
        /// <summary>
        /// Per-user settings store opened from the user ID; every handler that persists an option
        /// writes to it under the SaveOption section.
        /// </summary>
        private INI settingini;
        /// <summary>
        /// Stays false until the constructor has loaded all values. Handlers that check it return
        /// early, so the constructor's own Text assignments, which raise TextChanged, do not write
        /// back into the store while it is still loading.
        /// </summary>
        private bool IsInit;
        


        /// <summary>
        /// 메인창의 핸들
        /// </summary>
        public HwndSource Source
        {
            set { _source = value; }
        }

        /// <summary>
        /// 부모창의 Dlg 객체 포인터 
        /// </summary>
        public IFileDlgExt ParentDlg
        {
            set { _parentDlg = value; }
        }

        #region 변경통지

        /// <summary>
        /// Listeners are bindings against this window, which is its own DataContext; nType's setter
        /// is the only caller in this class.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string id)
        {
            // The null check skips raising when nothing has subscribed, since invoking a null
            // delegate would throw.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(id));
        }

        #endregion
        /// <summary>
        /// 사용자 아이디 
        /// </summary>
        private string UserID = "";

        /// <summary>
        /// SaveOptionControl 생성자
        /// ini에서 설정값 읽어서 UI 셋팅
        /// </summary>
        public ScrapSaveOptionControl()
        {
            // Must run first: every control used below is created by it, and touching one earlier
            // would throw.
            InitializeComponent();
            // Making the window its own binding source is why nType raises PropertyChanged when it
            // changes.
            this.DataContext = this;
            // Applies the layout for filter index 1, which matches the initial _nType of 1, before
            // any stored values are loaded into the controls.
            ChangeFilter(1);
            // The SaveOption store supplies the user ID and the page count. The per-user store is
            // opened from that ID on the following lines, so this read has to come first.
            INI ini = new INI("SaveOption");

            UserID = ini.GetString("Option", "ID");
            // Example: a stored PageCount of 24 makes the initial range 1 to 24.
            PageCount = ini.GetInteger("Option", "PageCount", 0);
            // settingini is assigned here, so the null checks in later handlers fail only if they
            // run before this line.
            settingini = new INI("Setting", UserID);
            //기본값 초기설정
            rbAllPage.IsChecked = true;
            // Setting Text raises TextChanged, but IsInit is still false, so those handlers return
            // without writing; the range is stored explicitly by the next two lines instead.
            tbFrom.Text = "1";
            tbTo.Text = PageCount.ToString();
            // Every construction overwrites the stored range with the full range, 1 to PageCount,
            // so a custom range from an earlier window is not carried over.
            settingini.SetInteger("SaveOption", "SavePageFrom", int.Parse(tbFrom.Text.ToString()));
            settingini.SetInteger("SaveOption", "SavePageTo", int.Parse(tbTo.Text.ToString()));
            // PageImageResolution 0 selects high quality, and any other stored value selects low
            // quality. This matches the 0 and 1 written by rbHighQual_Click and rbLowQual_Click.
            int value = settingini.GetInteger("SaveOption", "PageImageResolution", 0);
            if (value == 0)
            {
                // Setting IsChecked in code does not raise Click, so the quality Click handlers do
                // not fire and rewrite the value during load.
                rbHighQual.IsChecked = true;
            }
            else
            {
                rbLowQual.IsChecked = true;
            }
            // Ratios are displayed as stored. The 50 to 100 clamp in the focus handlers is applied
            // only when the user leaves the field, so a stored value outside that range shows
            // unchanged until then.
            value = settingini.GetInteger("SaveOption", "ArticleImageSizeRatio", 100);
            tbImageSizeRatio.Text = value.ToString();
            value = settingini.GetInteger("SaveOption", "ArticleImageCompressRatio", 100);
            tbCompressionJPG.Text = value.ToString();
            // Boolean options are copied straight into IsChecked; none of the Click handlers fire
            // from these assignments, so the store is not touched.
            bool bFlag = settingini.GetBoolean("SaveOption", "EnableHighlight", true);
            cbEnableHighlight.IsChecked = bFlag;
            bFlag = settingini.GetBoolean("SaveOption", "FileNamePageNumberEnable", true);
            cbFileNamePageNumberEnable.IsChecked = bFlag;

            // The four margins are loaded without a range check; the 500 cap in their handlers
            // applies only when the user edits a field.
            value = settingini.GetInteger("SaveOption", "ArticleImageMarginTop", 0);
            tbImageMarginTop.Text = value.ToString();

            value = settingini.GetInteger("SaveOption", "ArticleImageMarginBottom", 0);
            tbImageMarginBottom.Text = value.ToString();

            value = settingini.GetInteger("SaveOption", "ArticleImageMarginLeft", 0);
            tbImageMarginLeft.Text = value.ToString();

            value = settingini.GetInteger("SaveOption", "ArticleImageMarginRight", 0);
            tbImageMarginRight.Text = value.ToString();

            // Outline, cover, table and page-number flags are read with true as the third
            // argument, so with that argument they start checked.
            bFlag = settingini.GetBoolean("SaveOption", "EnableArticleOutline", true);
            cbEnableArticleOutline.IsChecked = bFlag;
            bFlag = settingini.GetBoolean("SaveOption", "EnableSaveCover", true);
            cbSaveCover.IsChecked = bFlag;
            bFlag = settingini.GetBoolean("SaveOption", "EnableSaveTable", true);
            cbSaveTable.IsChecked = bFlag;
            bFlag = settingini.GetBoolean("SaveOption", "EnablePageNumber", true);
            cbSavePageNumber.IsChecked = bFlag;

            // Paper size codes 0, 1 and 2 are the numbers the three paper-size Click handlers
            // write. Any other stored code leaves all three radio buttons unchecked.
            value = settingini.GetInteger("SaveOption", "PdfPaperSizeMode", 0);
            if (value == 0)
            {/*A4 모드*/
                rbPDFPaperSizeA4.IsChecked = true;
            }
            else if (value == 1)
            {/*B4 모드*/
                rbPDFPaperSizeB4.IsChecked = true;
            }
            else if (value == 2)
            {/*A3 모드*/
                rbPDFPaperSizeA3.IsChecked = true;
            }

            //A4 가로: 0, A4 세로: 1
            value = settingini.GetInteger("SaveOption", "PageOrient", 1);
            // Orientation codes match radioTableHorizontal_Click: 0 checks the horizontal button
            // and 1 the vertical one, with 1 passed as the third argument of the read. Other codes
            // check neither.
            if (value == 0)
            {
                //A4 가로
                radioTableHorizontal.IsChecked = true;
            }
            else if (value == 1)
            {
                //A4 세로
                radioTableVertical.IsChecked = true;
            }

            // The checkbox shows the inverse of the stored flag. PDFUseOrgImageFile true, the
            // value passed to the read, leaves ckb_jpg_conv unchecked, and false checks it;
            // ckb_jpg_conv_Click writes the same inversion back.
            bFlag = settingini.GetBoolean("SaveOption", "PDFUseOrgImageFile", true);
            ckb_jpg_conv.IsChecked = bFlag ? false : true;

            // The PDF and HWP ratios go into separate boxes that follow the same 5 to 100 rules in
            // their handlers. The HWP read passes 90 rather than 100.
            value = settingini.GetInteger("SaveOption", "PDFCompressRatio", 100);
            tbCompressionRatioPDF.Text = value.ToString();

            value = settingini.GetInteger("SaveOption", "HWPCompressRatio", 90);
            tbCompressionRatioHWP.Text = value.ToString();

            // Header merge and bookmark creation are read with false as the third argument, so
            // with that argument both start unchecked.
            bFlag = settingini.GetBoolean("SaveOption", "PDFHeaderMerge", false);
            cbPdfHeaderMerge.IsChecked = bFlag;

            bFlag = settingini.GetBoolean("SaveOption", "PDFBookmarkMake", false);
            cbPdfBookmarkMake.IsChecked = bFlag;
            // Image save mode is reset to page images on every construction. The radio button and
            // the stored ImageSaveMode are both set to the page value here, so they agree when the
            // window opens.
            rbSavePage.IsChecked = true;
            settingini.SetInteger("SaveOption", "ImageSaveMode", 0);
            // FirstPageTableInsert is reset to false on every construction, while
            // cbFirstPageTableInsert's own IsChecked is not set here.
            settingini.SetBoolean("SaveOption", "FirstPageTableInsert", false);
            try
            {
                // Scans the open windows for the first MainWindow. cbFirstPageTableInsert is made
                // visible only when strID of that window's ui member equals a fixed string.
                foreach (Window wnd in App.Current.Windows)
                {
                    if (wnd is MainWindow)
                    {
                        if ((wnd as MainWindow).ui.strID == "demo0001")
                        {
                            cbFirstPageTableInsert.Visibility = Visibility.Visible;
                        }
                        // The loop stops at the first MainWindow whether or not the ID matched, so
                        // later windows are never checked.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from this lookup is traced and construction continues, leaving
                // cbFirstPageTableInsert at its current visibility.
                Trace.WriteLine(ex.Message);
            }
            bFlag = settingini.GetBoolean("SaveOption", "EnableTextBoxToImage", false);
            ckb_save_image.IsChecked = bFlag;
            // The XChange driver flag is loaded before the filter ever reaches index 2;
            // ChangeFilter case 2 reads this checkbox to decide which PDF controls to enable.
            bFlag = settingini.GetBoolean("SaveOption", "UseXChangeDriver", false);
            cbUseXChangeDriver.IsChecked = bFlag;

            // The HWP and PDF high-resolution flags are loaded even though ChangeFilter(1) has
            // hidden both checkboxes; later filter changes reveal one of them.
            bFlag = settingini.GetBoolean("SaveOption", "HWPUseHighResImage", false);
            cbHWPHighResImageUseEnable.IsChecked = bFlag;

            bFlag = settingini.GetBoolean("SaveOption", "PDFUseHighResImage", false);
            cbPDFHighResImageUseEnable.IsChecked = bFlag;

            // The move-to-table flag is loaded here, but ChangeFilter and the table and driver
            // handlers decide whether its checkbox is visible.
            bFlag = settingini.GetBoolean("SaveOption", "PDFMoveToTableEnable", false);
            cbPdfMoveToTableEnable.IsChecked = bFlag;

            // OpenFile is read with false as the third argument; panelOpenFile, which contains
            // this option, is hidden by ChangeFilter(1) at this point.
            bFlag = settingini.GetBoolean("SaveOption", "OpenFile", false);
            cbOpenFile.IsChecked = bFlag;

            // PaperRotateUseAPI is read with true as the third argument, unlike most flags in this
            // block, which pass false.
            bFlag = settingini.GetBoolean("SaveOption", "PaperRotateUseAPI", true);
            cbPaperRotateUseAPI.IsChecked = bFlag;

            //표지페이지 생성옵션 초기화
            dateEdit.EditValue = DateTime.Today;
            // The table-of-contents date starts as today both in the editor and in the store,
            // written as a four-digit year, month and day joined by hyphens. Saving without
            // touching the date options therefore uses today.
            settingini.SetString("SaveOption", "TableContentDate", DateTime.Today.ToString("yyyy-MM-dd"));
            // From here on, handlers that check IsInit start persisting user edits.
            IsInit = true;
        }

        /// <summary>
        /// Arranges content at the window's own Height and Width when both are positive, in place
        /// of the bounds passed in. An auto-sized window has NaN for these, and NaN &gt; 0 is
        /// false, so its bounds pass through unchanged.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            if ((this.Height > 0) && (this.Width > 0))
            {
                arrangeBounds.Height = this.Height;
                arrangeBounds.Width = this.Width;
            }

            return base.ArrangeOverride(arrangeBounds);
        }

        /// <summary>
        /// Subscribes to filter changes once the window is loaded. Until then, index changes in the
        /// parent dialog do not reach ChangeFilter, and the layout stays at whatever ChangeFilter
        /// last applied.
        /// </summary>
        private void ControlAddOnBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Look for _parentDlg "Observer_OnEventFilterChanged" events.
            _parentDlg.EventFilterChanged += new FilterChangedEventHandler(_parentDlg_EventFilterChanged);
        }
        /// <summary>
        /// Current filter index. It starts at 1 to match the constructor's ChangeFilter(1) call.
        /// Handlers compare it with 2 for the PDF-only move-to-table rule, and with 2 and 5 to 8 to
        /// choose paper-size log codes.
        /// </summary>
        private int _nType = 1;
        public int nType
        {
            get { return _nType; }
            set
            {
                // The value is stored before PropertyChanged is raised, so listeners that read
                // nType in response see the new index.
                _nType = value;
                OnPropertyChanged("nType");
            }
        }
        /// <summary>
        /// Explicit ISaveDialog member that hands callers the XAML grid named gridOption.
        /// </summary>
        Grid ISaveDialog.gridOption
        {
            get { return gridOption; }
        }
        int ISaveDialog.nParentType { get; set; }
        /// <summary>
        /// Reacts to a filter change in the parent dialog: logs an action code, records the index
        /// in nType, then rebuilds the enabled and visible state for that index.
        /// </summary>
        private void _parentDlg_EventFilterChanged(IFileDlgExt sender, int index)
        {
            Log4NetUtil.ActionLogWriteToFile("E-003-M-0012");
            // nType must be updated before ChangeFilter runs, because later Click handlers read it
            // to choose log codes and to apply the PDF-only move-to-table rule.
            nType = index;
            ChangeFilter(index);
        }
        /// <summary>
        /// 확장자에 따른 UI 변경
        /// </summary>
        /// <param name="index"></param>
        private void ChangeFilter(int index)
        {
            // Each case sets a long list of controls, and a control that a case leaves out keeps
            // whatever the previous filter set. Cases 2, 5, 6, 7 and 8 also set
            // gboxOptionPdfHwp.Header to the PDF, HWP, PPTX, DOCX or ODT settings title; the other
            // cases leave the last header in place.
            switch (index)
            {
                case 1://dlg_user_modify.xml
                    // Index 1 disables or hides nearly every option group; only controls this
                    // switch never sets, such as the range text boxes, keep their state.
                    rbSavePage.IsEnabled = false;
                    rbSaveArticle.IsEnabled = false;
                    rbHighQual.IsEnabled = false;
                    rbLowQual.IsEnabled = false;
                    tbCompressionJPG.IsEnabled = false;
                    cbEnableHighlight.IsEnabled = false;
                    cbEnableArticleOutline.IsEnabled = false;
                    cbSaveCover.IsEnabled = false;
                    cbSaveTable.IsEnabled = false;
                    spTable.IsEnabled = false;
                    gbTableContentsDays.IsEnabled = false;
                    cbSavePageNumber.IsEnabled = false;
                    rbAllPage.IsEnabled = false;
                    rbSelectedPage.IsEnabled = false;
                    rbPDFPaperSizeA4.IsEnabled = false;
                    rbPDFPaperSizeB4.IsEnabled = false;
                    rbPDFPaperSizeA3.IsEnabled = false;
                    // Hidden, unlike Collapsed, keeps the element's layout space, so the dialog
                    // does not reflow when a filter change hides these groups.
                    ckb_jpg_conv.Visibility = Visibility.Hidden;
                    panelCompressionRatioPDF.Visibility = Visibility.Hidden;
                    panelCompressionRatioHWP.Visibility = Visibility.Hidden;
                    lb_jpg_conv.Visibility = Visibility.Hidden;

                    ckb_save_image.Visibility = Visibility.Hidden;
                    cbUseXChangeDriver.Visibility = Visibility.Hidden;
                    cbPdfHeaderMerge.Visibility = Visibility.Hidden;
                    cbPdfBookmarkMake.Visibility = Visibility.Hidden;
                    cbHWPHighResImageUseEnable.Visibility = Visibility.Hidden;
                    cbPDFHighResImageUseEnable.Visibility = Visibility.Hidden;
                    tbCompressionRatioPDF.IsEnabled = false;
                    cbPaperRotateUseAPI.IsEnabled = false;
                    tbImageSizeRatio.IsEnabled = false;
                    gbSaveArticleMargin.IsEnabled = false;
                    cbFileNamePageNumberEnable.IsEnabled = false;
                    cbFirstPageTableInsert.IsEnabled = false;
                    ckb_save_image.IsEnabled = false;
                    cbUseXChangeDriver.IsEnabled = false;
                    cbPdfMoveToTableEnable.Visibility = Visibility.Hidden;

                    panelOpenFile.Visibility = Visibility.Hidden;
                    break;

                case 2:
                    // Layout 2 enables the PDF options and keeps the page/article image choices,
                    // quality and JPG compression disabled.
                    rbSavePage.IsEnabled = false;
                    rbSaveArticle.IsEnabled = false;
                    rbHighQual.IsEnabled = false;
                    rbLowQual.IsEnabled = false;
                    tbCompressionJPG.IsEnabled = false;
                    cbEnableHighlight.IsEnabled = true;
                    cbEnableArticleOutline.IsEnabled = true;
                    cbSaveCover.IsEnabled = true;
                    cbSaveTable.IsEnabled = true;
                    spTable.IsEnabled = true;
                    gbTableContentsDays.IsEnabled = true;
                    cbSavePageNumber.IsEnabled = true;
                    rbAllPage.IsEnabled = true;
                    rbSelectedPage.IsEnabled = true;
                    rbPDFPaperSizeA4.IsEnabled = true;
                    rbPDFPaperSizeB4.IsEnabled = true;
                    rbPDFPaperSizeA3.IsEnabled = true;
                    ckb_jpg_conv.Visibility = Visibility.Visible;
                    // The PDF compression box follows ckb_jpg_conv, the same rule
                    // ckb_jpg_conv_Click applies on a click: checked means the ratio can be
                    // edited.
                    tbCompressionRatioPDF.IsEnabled = ckb_jpg_conv.IsChecked.Value;
                    panelCompressionRatioPDF.Visibility = Visibility.Visible;
                    panelCompressionRatioHWP.Visibility = Visibility.Hidden;
                    lb_jpg_conv.Visibility = Visibility.Visible;
                    cbUseXChangeDriver.Visibility = Visibility.Visible;
                    ckb_save_image.Visibility = Visibility.Visible;
                    cbPdfHeaderMerge.Visibility = Visibility.Visible;
                    cbPdfBookmarkMake.Visibility = Visibility.Visible;
                    cbHWPHighResImageUseEnable.Visibility = Visibility.Hidden;
                    cbPDFHighResImageUseEnable.Visibility = Visibility.Visible;
                    cbPaperRotateUseAPI.IsEnabled = true;
                    tbImageSizeRatio.IsEnabled = false;
                    gbSaveArticleMargin.IsEnabled = false;
                    cbFileNamePageNumberEnable.IsEnabled = false;
                    cbFirstPageTableInsert.IsEnabled = false;
                    cbUseXChangeDriver.IsEnabled = true;
                    // With the XChange driver option checked, the four PDF-only controls are
                    // disabled. This repeats cbUseXChangeDriver_Checked and
                    // cbUseXChangeDriver_Unchecked so that the state is correct when the filter
                    // returns to 2.
                    if (cbUseXChangeDriver.IsChecked == false)
                    {
                        ckb_save_image.IsEnabled = true;
                        cbPdfHeaderMerge.IsEnabled = true;
                        cbPdfBookmarkMake.IsEnabled = true;
                        cbPDFHighResImageUseEnable.IsEnabled = true;
                    }
                    else
                    {
                        ckb_save_image.IsEnabled = false;
                        cbPdfHeaderMerge.IsEnabled = false;
                        cbPdfBookmarkMake.IsEnabled = false;
                        cbPDFHighResImageUseEnable.IsEnabled = false;
                    }
                    // The move-to-table option appears only when the table page is on and the
                    // XChange driver is off. cbSaveTable_Checked and cbUseXChangeDriver_Click
                    // apply the same rule, each adding the nType == 2 check.
                    if (cbSaveTable.IsChecked == true && cbUseXChangeDriver.IsChecked == false)
                    {
                        cbPdfMoveToTableEnable.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        cbPdfMoveToTableEnable.Visibility = Visibility.Hidden;
                    }
                    // Sets the shared PDF/HWP group title for this layout; cases 5 to 8 overwrite
                    // it with their own titles.
                    gboxOptionPdfHwp.Header = "PDF 저장 설정";

                    panelOpenFile.Visibility = Visibility.Visible;
                    break;

                case 3:
                    // Cases 3 and 4 let the user pick page or article images and then split the
                    // dependent options by that choice.
                    rbSavePage.IsEnabled = true;
                    rbSaveArticle.IsEnabled = true;
                    // Same split as rbSavePage_Click and rbSaveArticle_Click. Page mode enables
                    // quality, outline, cover, table and page-number options; article mode enables
                    // size ratio, margins and the file-name page number instead. Both places must
                    // list the same controls.
                    if(rbSavePage.IsChecked==true)
                    {
                        rbHighQual.IsEnabled = true;
                        rbLowQual.IsEnabled = true;
                        cbEnableArticleOutline.IsEnabled = true;
                        cbSaveCover.IsEnabled = true;
                        cbSaveTable.IsEnabled = true;
                        spTable.IsEnabled = true;
                        cbSavePageNumber.IsEnabled = true;
                        tbImageSizeRatio.IsEnabled = false;
                        gbSaveArticleMargin.IsEnabled = false;
                        cbFileNamePageNumberEnable.IsEnabled = false;
                    }
                    else
                    {
                        rbHighQual.IsEnabled = false;
                        rbLowQual.IsEnabled = false;
                        cbEnableArticleOutline.IsEnabled = false;
                        cbSaveCover.IsEnabled = false;
                        cbSaveTable.IsEnabled = false;
                        spTable.IsEnabled = false;
                        cbSavePageNumber.IsEnabled = false;
                        tbImageSizeRatio.IsEnabled = true;
                        gbSaveArticleMargin.IsEnabled = true;
                        cbFileNamePageNumberEnable.IsEnabled = true;
                    }
                    // Case 3 keeps JPG compression disabled; case 4 is identical except that it
                    // enables it.
                    tbCompressionJPG.IsEnabled = false;
                    cbEnableHighlight.IsEnabled = true;
                    rbAllPage.IsEnabled = true;
                    rbSelectedPage.IsEnabled = true;
                    // Paper-size choices are disabled in cases 3 and 4 regardless of the
                    // page/article choice.
                    rbPDFPaperSizeA4.IsEnabled = false;
                    rbPDFPaperSizeB4.IsEnabled = false;
                    rbPDFPaperSizeA3.IsEnabled = false;
                    ckb_jpg_conv.Visibility = Visibility.Hidden;
                    panelCompressionRatioPDF.Visibility = Visibility.Hidden;
                    panelCompressionRatioHWP.Visibility = Visibility.Hidden;
                    lb_jpg_conv.Visibility = Visibility.Hidden;
                    
                    ckb_save_image.Visibility = Visibility.Hidden;
                    cbUseXChangeDriver.Visibility = Visibility.Hidden;
                    cbPdfHeaderMerge.Visibility = Visibility.Hidden;
                    cbPdfBookmarkMake.Visibility = Visibility.Hidden;
                    cbHWPHighResImageUseEnable.Visibility = Visibility.Hidden;
                    cbPDFHighResImageUseEnable.Visibility = Visibility.Hidden;
                    tbCompressionRatioPDF.IsEnabled = false;
                    cbPaperRotateUseAPI.IsEnabled = false;
                    cbFirstPageTableInsert.IsEnabled = false;
                    ckb_save_image.IsEnabled = false;
                    cbUseXChangeDriver.IsEnabled = false;
                    cbPdfMoveToTableEnable.Visibility = Visibility.Hidden;


                    panelOpenFile.Visibility = Visibility.Hidden;
                    // The table date group is enabled in both page and article mode, independent
                    // of the split above.
                    gbTableContentsDays.IsEnabled = true;
                    break;

                case 4:
                    // Identical to case 3 apart from tbCompressionJPG being enabled.
                    rbSavePage.IsEnabled = true;
                    rbSaveArticle.IsEnabled = true;
                    if(rbSavePage.IsChecked == true)
                    {
                        rbHighQual.IsEnabled = true;
                        rbLowQual.IsEnabled = true;
                        cbEnableArticleOutline.IsEnabled = true;
                        cbSaveCover.IsEnabled = true;
                        cbSaveTable.IsEnabled = true;
                        spTable.IsEnabled = true;
                        cbSavePageNumber.IsEnabled = true;
                        tbImageSizeRatio.IsEnabled = false;
                        gbSaveArticleMargin.IsEnabled = false;
                        cbFileNamePageNumberEnable.IsEnabled = false;
                    }
                    else
                    {
                        rbHighQual.IsEnabled = false;
                        rbLowQual.IsEnabled = false;
                        cbEnableArticleOutline.IsEnabled = false;
                        cbSaveCover.IsEnabled = false;
                        cbSaveTable.IsEnabled = false;
                        spTable.IsEnabled = false;
                        cbSavePageNumber.IsEnabled = false;
                        tbImageSizeRatio.IsEnabled = true;
                        gbSaveArticleMargin.IsEnabled = true;
                        cbFileNamePageNumberEnable.IsEnabled = true;
                    }
                    // Case 4 is the only layout that enables the JPG compression box.
                    tbCompressionJPG.IsEnabled = true;
                    cbEnableHighlight.IsEnabled = true;
                    rbAllPage.IsEnabled = true;
                    rbSelectedPage.IsEnabled = true;
                    rbPDFPaperSizeA4.IsEnabled = false;
                    rbPDFPaperSizeB4.IsEnabled = false;
                    rbPDFPaperSizeA3.IsEnabled = false;
                    ckb_jpg_conv.Visibility = Visibility.Hidden;
                    panelCompressionRatioPDF.Visibility = Visibility.Hidden;
                    panelCompressionRatioHWP.Visibility = Visibility.Hidden;
                    lb_jpg_conv.Visibility = Visibility.Hidden;

                    ckb_save_image.Visibility = Visibility.Hidden;
                    cbUseXChangeDriver.Visibility = Visibility.Hidden;
                    cbPdfHeaderMerge.Visibility = Visibility.Hidden;
                    cbPdfBookmarkMake.Visibility = Visibility.Hidden;
                    cbHWPHighResImageUseEnable.Visibility = Visibility.Hidden;
                    cbPDFHighResImageUseEnable.Visibility = Visibility.Hidden;
                    tbCompressionRatioPDF.IsEnabled = false;
                    cbPaperRotateUseAPI.IsEnabled = false;
                    cbFirstPageTableInsert.IsEnabled = false;
                    ckb_save_image.IsEnabled = false;
                    cbUseXChangeDriver.IsEnabled = false;
                    cbPdfMoveToTableEnable.Visibility = Visibility.Hidden;

                    panelOpenFile.Visibility = Visibility.Hidden;
                    gbTableContentsDays.IsEnabled = true;
                    break;

                case 5:
                    // Layout 5 enables the same document options as case 2, but shows the HWP
                    // compression panel and the HWP high-resolution option instead of the PDF
                    // ones.
                    rbSavePage.IsEnabled = false;
                    rbSaveArticle.IsEnabled = false;
                    rbHighQual.IsEnabled = false;
                    rbLowQual.IsEnabled = false;
                    tbCompressionJPG.IsEnabled = false;
                    cbEnableHighlight.IsEnabled = true;
                    cbEnableArticleOutline.IsEnabled = true;
                    cbSaveCover.IsEnabled = true;
                    cbSaveTable.IsEnabled = true;
                    spTable.IsEnabled = true;
                    gbTableContentsDays.IsEnabled = true;
                    cbSavePageNumber.IsEnabled = true;
                    rbAllPage.IsEnabled = true;
                    rbSelectedPage.IsEnabled = true;
                    rbPDFPaperSizeA4.IsEnabled = true;
                    rbPDFPaperSizeB4.IsEnabled = true;
                    rbPDFPaperSizeA3.IsEnabled = true;

                    ckb_jpg_conv.Visibility = Visibility.Hidden;
                    panelCompressionRatioPDF.Visibility = Visibility.Hidden;
                    panelCompressionRatioHWP.Visibility = Visibility.Visible;
                    // The label shown alongside ckb_jpg_conv stays visible here while the checkbox
                    // itself is hidden.
                    lb_jpg_conv.Visibility = Visibility.Visible;
                    ckb_save_image.Visibility = Visibility.Hidden;
                    cbUseXChangeDriver.Visibility = Visibility.Hidden;
                    cbPdfHeaderMerge.Visibility = Visibility.Hidden;
                    cbPdfBookmarkMake.Visibility = Visibility.Hidden;
                    cbHWPHighResImageUseEnable.Visibility = Visibility.Visible;
                    cbPDFHighResImageUseEnable.Visibility = Visibility.Hidden;
                    tbCompressionRatioPDF.IsEnabled = false;
                    cbPaperRotateUseAPI.IsEnabled = false;
                    tbImageSizeRatio.IsEnabled = false;
                    gbSaveArticleMargin.IsEnabled = false;
                    cbFileNamePageNumberEnable.IsEnabled = false;
                    // Case 5 is the only layout that enables cbFirstPageTableInsert; whether the
                    // box is visible at all was decided once in the constructor.
                    cbFirstPageTableInsert.IsEnabled = true;
                    ckb_save_image.IsEnabled = false;
                    cbUseXChangeDriver.IsEnabled = false;
                    cbPdfMoveToTableEnable.Visibility = Visibility.Hidden;

                    // The shared option group is retitled for HWP output.
                    gboxOptionPdfHwp.Header = "HWP 저장 설정";

                    panelOpenFile.Visibility = Visibility.Visible;
                    break;

                case 6:
                    // Cases 6, 7 and 8 share one layout apart from the header; case 6 alone
                    // disables spTable.
                    rbSavePage.IsEnabled = false;
                    rbSaveArticle.IsEnabled = false;
                    rbHighQual.IsEnabled = false;
                    rbLowQual.IsEnabled = false;
                    tbCompressionJPG.IsEnabled = false;
                    cbEnableHighlight.IsEnabled = true;
                    cbEnableArticleOutline.IsEnabled = true;
                    cbSaveCover.IsEnabled = true;
                    cbSaveTable.IsEnabled = true;
                    spTable.IsEnabled = false;
                    gbTableContentsDays.IsEnabled = true;
                    cbSavePageNumber.IsEnabled = true;
                    rbAllPage.IsEnabled = true;
                    rbSelectedPage.IsEnabled = true;
                    rbPDFPaperSizeA4.IsEnabled = true;
                    rbPDFPaperSizeB4.IsEnabled = true;
                    rbPDFPaperSizeA3.IsEnabled = true;
                    ckb_jpg_conv.Visibility = Visibility.Hidden;
                    panelCompressionRatioPDF.Visibility = Visibility.Hidden;
                    panelCompressionRatioHWP.Visibility = Visibility.Hidden;
                    lb_jpg_conv.Visibility = Visibility.Hidden;
                    ckb_save_image.Visibility = Visibility.Hidden;
                    cbUseXChangeDriver.Visibility = Visibility.Hidden;
                    cbPdfHeaderMerge.Visibility = Visibility.Hidden;
                    cbPdfBookmarkMake.Visibility = Visibility.Hidden;
                    cbHWPHighResImageUseEnable.Visibility = Visibility.Hidden;
                    cbPDFHighResImageUseEnable.Visibility = Visibility.Hidden;
                    // Cases 6, 7 and 8 enable tbCompressionRatioPDF while its panel stays hidden.
                    tbCompressionRatioPDF.IsEnabled = true;
                    cbPaperRotateUseAPI.IsEnabled = false;
                    tbImageSizeRatio.IsEnabled = false;
                    gbSaveArticleMargin.IsEnabled = false;
                    cbFileNamePageNumberEnable.IsEnabled = false;
                    cbFirstPageTableInsert.IsEnabled = false;
                    ckb_save_image.IsEnabled = false;
                    cbUseXChangeDriver.IsEnabled = false;
                    cbPdfMoveToTableEnable.Visibility = Visibility.Hidden;

                    gboxOptionPdfHwp.Header = "PPTX 저장 설정";
                    panelOpenFile.Visibility = Visibility.Visible;

                    break;

                case 7:
                    // Same layout as case 6 except that spTable is enabled.
                    rbSavePage.IsEnabled = false;
                    rbSaveArticle.IsEnabled = false;
                    rbHighQual.IsEnabled = false;
                    rbLowQual.IsEnabled = false;
                    tbCompressionJPG.IsEnabled = false;
                    cbEnableHighlight.IsEnabled = true;
                    cbEnableArticleOutline.IsEnabled = true;
                    cbSaveCover.IsEnabled = true;
                    cbSaveTable.IsEnabled = true;
                    spTable.IsEnabled = true;
                    gbTableContentsDays.IsEnabled = true;
                    cbSavePageNumber.IsEnabled = true;
                    rbAllPage.IsEnabled = true;
                    rbSelectedPage.IsEnabled = true;
                    rbPDFPaperSizeA4.IsEnabled = true;
                    rbPDFPaperSizeB4.IsEnabled = true;
                    rbPDFPaperSizeA3.IsEnabled = true;
                    ckb_jpg_conv.Visibility = Visibility.Hidden;
                    panelCompressionRatioPDF.Visibility = Visibility.Hidden;
                    panelCompressionRatioHWP.Visibility = Visibility.Hidden;
                    lb_jpg_conv.Visibility = Visibility.Hidden;
                    ckb_save_image.Visibility = Visibility.Hidden;
                    cbUseXChangeDriver.Visibility = Visibility.Hidden;
                    cbPdfHeaderMerge.Visibility = Visibility.Hidden;
                    cbPdfBookmarkMake.Visibility = Visibility.Hidden;
                    cbHWPHighResImageUseEnable.Visibility = Visibility.Hidden;
                    cbPDFHighResImageUseEnable.Visibility = Visibility.Hidden;
                    tbCompressionRatioPDF.IsEnabled = true;
                    cbPaperRotateUseAPI.IsEnabled = false;
                    tbImageSizeRatio.IsEnabled = false;
                    gbSaveArticleMargin.IsEnabled = false;
                    cbFileNamePageNumberEnable.IsEnabled = false;
                    cbFirstPageTableInsert.IsEnabled = false;
                    ckb_save_image.IsEnabled = false;
                    cbUseXChangeDriver.IsEnabled = false;
                    cbPdfMoveToTableEnable.Visibility = Visibility.Hidden;

                    gboxOptionPdfHwp.Header = "DOCX 저장 설정";
                    panelOpenFile.Visibility = Visibility.Visible;

                    break;

                case 8:
                    // Same layout as case 7, with the ODT header.
                    rbSavePage.IsEnabled = false;
                    rbSaveArticle.IsEnabled = false;
                    rbHighQual.IsEnabled = false;
                    rbLowQual.IsEnabled = false;
                    tbCompressionJPG.IsEnabled = false;
                    cbEnableHighlight.IsEnabled = true;
                    cbEnableArticleOutline.IsEnabled = true;
                    cbSaveCover.IsEnabled = true;
                    cbSaveTable.IsEnabled = true;
                    spTable.IsEnabled = true;
                    gbTableContentsDays.IsEnabled = true;
                    cbSavePageNumber.IsEnabled = true;
                    rbAllPage.IsEnabled = true;
                    rbSelectedPage.IsEnabled = true;
                    rbPDFPaperSizeA4.IsEnabled = true;
                    rbPDFPaperSizeB4.IsEnabled = true;
                    rbPDFPaperSizeA3.IsEnabled = true;
                    ckb_jpg_conv.Visibility = Visibility.Hidden;
                    panelCompressionRatioPDF.Visibility = Visibility.Hidden;
                    panelCompressionRatioHWP.Visibility = Visibility.Hidden;
                    lb_jpg_conv.Visibility = Visibility.Hidden;
                    ckb_save_image.Visibility = Visibility.Hidden;
                    cbUseXChangeDriver.Visibility = Visibility.Hidden;
                    cbPdfHeaderMerge.Visibility = Visibility.Hidden;
                    cbPdfBookmarkMake.Visibility = Visibility.Hidden;
                    cbHWPHighResImageUseEnable.Visibility = Visibility.Hidden;
                    cbPDFHighResImageUseEnable.Visibility = Visibility.Hidden;
                    tbCompressionRatioPDF.IsEnabled = true;
                    cbPaperRotateUseAPI.IsEnabled = false;
                    tbImageSizeRatio.IsEnabled = false;
                    gbSaveArticleMargin.IsEnabled = false;
                    cbFileNamePageNumberEnable.IsEnabled = false;
                    cbFirstPageTableInsert.IsEnabled = false;
                    ckb_save_image.IsEnabled = false;
                    cbUseXChangeDriver.IsEnabled = false;
                    cbPdfMoveToTableEnable.Visibility = Visibility.Hidden;

                    gboxOptionPdfHwp.Header = "ODT 저장 설정";
                    panelOpenFile.Visibility = Visibility.Visible;

                    break;

                default:
                    // Any other index disables everything case 1 does, and also disables
                    // cbSavePageFolder and hides the table date group.
                    rbSavePage.IsEnabled = false;
                    rbSaveArticle.IsEnabled = false;
                    rbHighQual.IsEnabled = false;
                    rbLowQual.IsEnabled = false;
                    tbCompressionJPG.IsEnabled = false;
                    // The only place in this class that sets cbSavePageFolder.
                    cbSavePageFolder.IsEnabled = false;
                    cbEnableHighlight.IsEnabled = false;
                    cbEnableArticleOutline.IsEnabled = false;
                    cbSaveCover.IsEnabled = false;
                    cbSaveTable.IsEnabled = false;
                    spTable.IsEnabled = false;
                    gbTableContentsDays.IsEnabled = false;
                    // Once hidden here, the date group becomes visible again only through
                    // cbSaveTable_Checked.
                    gbTableContentsDays.Visibility = Visibility.Hidden;
                    cbSavePageNumber.IsEnabled = false;
                    rbAllPage.IsEnabled = false;
                    rbSelectedPage.IsEnabled = false;
                    rbPDFPaperSizeA4.IsEnabled = false;
                    rbPDFPaperSizeB4.IsEnabled = false;
                    rbPDFPaperSizeA3.IsEnabled = false;
                    ckb_jpg_conv.Visibility = Visibility.Hidden;
                    panelCompressionRatioPDF.Visibility = Visibility.Hidden;
                    panelCompressionRatioHWP.Visibility = Visibility.Hidden;
                    lb_jpg_conv.Visibility = Visibility.Hidden;
                    ckb_save_image.Visibility = Visibility.Hidden;
                    cbUseXChangeDriver.Visibility = Visibility.Hidden;
                    cbPdfHeaderMerge.Visibility = Visibility.Hidden;
                    cbPdfBookmarkMake.Visibility = Visibility.Hidden;
                    cbHWPHighResImageUseEnable.Visibility = Visibility.Hidden;
                    cbPDFHighResImageUseEnable.Visibility = Visibility.Hidden;
                    tbCompressionRatioPDF.IsEnabled = false;
                    cbPaperRotateUseAPI.IsEnabled = false;
                    tbImageSizeRatio.IsEnabled = false;
                    gbSaveArticleMargin.IsEnabled = false;
                    cbFileNamePageNumberEnable.IsEnabled = false;
                    cbFirstPageTableInsert.IsEnabled = false;
                    ckb_save_image.IsEnabled = false;
                    cbUseXChangeDriver.IsEnabled = false;
                    cbPdfMoveToTableEnable.Visibility = Visibility.Hidden;
                    panelOpenFile.Visibility = Visibility.Hidden;

                    break;
            }
        }
        #region "Click Event 처리"
        /// <summary>
        /// 이미지 고화질 옵션 체크시 ini에 고화질로 적용
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbHighQual_Click(object sender, RoutedEventArgs e)
        {
            // Both guards matter: settingini is null only before the constructor opens the store,
            // and IsInit is false until construction ends.
            if (settingini == null)
                return;

            if (!IsInit)
                return;
            Log4NetUtil.ActionLogWriteToFile("E-003-B-0021");
            // Writes 0, the code the constructor maps back to high quality.
            settingini.SetInteger("SaveOption", "PageImageResolution", 0);
        }
        /// <summary>
        /// 이미지 저화질 옵션 체크시 ini에 저화질로 적용
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbLowQual_Click(object sender, RoutedEventArgs e)
        {
            if (settingini == null)
                return;

            if (!IsInit)
                return;
            Log4NetUtil.ActionLogWriteToFile("E-003-B-0022");
            // The constructor treats any non-zero stored value, including this 1, as low quality.
            settingini.SetInteger("SaveOption", "PageImageResolution", 1);

        }
        /// <summary>
        /// 이미지 비율 텍스트 박스 focus 좌표되서 값 수정됬을 시 ini에 적용
        /// 값은 50이하일때는 50, 100이상일때는 100 이하로 고정
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbImageSizeRatio_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Normalizes on focus loss: empty becomes 100, below 50 becomes 50, and above 100
            // becomes 100. For example, 30 is shown and stored as 50, while 75 is stored
            // unchanged.
            if (IsInit == false)
                return;

            if (tbImageSizeRatio.Text == "")
            {
                tbImageSizeRatio.Text = "100";
            }
            else if (int.Parse(tbImageSizeRatio.Text) < 50)
            {
                tbImageSizeRatio.Text = "50";
            }
            else if (int.Parse(tbImageSizeRatio.Text) > 100)
            {
                tbImageSizeRatio.Text = "100";
            }


            // Because the Text assignments above raise TextChanged, that handler also stores the
            // corrected value, and this write repeats it.
            if (settingini != null)
                settingini.SetInteger("SaveOption", "ArticleImageSizeRatio", int.Parse(tbImageSizeRatio.Text.ToString()));

        }
        private void tbImageSizeRatio_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Caps the value while typing: above 100 resets the text and shows a message. Values
            // below 50 are stored as typed until focus loss raises them to 50.
            if (IsInit == false)
                return;
            try
            {
                if (int.Parse(tbImageSizeRatio.Text.Trim()) > 100)
                {
                    // Assigning Text inside its own TextChanged raises the event again; on that
                    // second pass 100 is not above 100, so 100 is stored.
                    tbImageSizeRatio.Text = "100";
                    CustomMessageBox.Show("100 까지만 입력 가능합니다.", Default.MESSAGEBOX_HEADER, true);
                }
                else
                {
                    if (tbImageSizeRatio.Text != "")
                    {
                        if (settingini != null)
                            settingini.SetInteger("SaveOption", "ArticleImageSizeRatio", int.Parse(tbImageSizeRatio.Text.ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
                // Empty or non-numeric text makes int.Parse throw; the exception is only traced,
                // so the stored ratio keeps its last value.
                Trace.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// JPG 압축 비율 텍스트 박스 focus 좌표되서 값 수정됬을 시 ini에 적용
        /// 값은 50이하일때는 50, 100이상일때는 100 이하로 고정
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbCompressionJPG_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Same normalization as the image size ratio, stored under ArticleImageCompressRatio:
            // empty becomes 100, and values are clamped to 50 to 100.
            if (IsInit == false)
                return;

            if (tbCompressionJPG.Text == "")
            {
                tbCompressionJPG.Text = "100";
            }
            else if (int.Parse(tbCompressionJPG.Text) < 50)
            {
                tbCompressionJPG.Text = "50";
            }
            else if (int.Parse(tbCompressionJPG.Text) > 100)
            {
                tbCompressionJPG.Text = "100";
            }

            if (settingini != null)
                settingini.SetInteger("SaveOption", "ArticleImageCompressRatio", int.Parse(tbCompressionJPG.Text.ToString()));
        }
        private void tbCompressionJPG_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same typing rule as the size ratio: above 100 resets to 100 with a message, the
            // re-raised event stores 100, and parse failures are traced without storing.
            if (IsInit == false)
                return;
            try
            {
                if (int.Parse(tbCompressionJPG.Text.Trim()) > 100)
                {
                    tbCompressionJPG.Text = "100";
                    CustomMessageBox.Show("100 까지만 입력 가능합니다.", Default.MESSAGEBOX_HEADER, true);
                }
                else
                {
                    if (tbCompressionJPG.Text != "")
                    {
                        if (settingini != null)
                            settingini.SetInteger("SaveOption", "ArticleImageCompressRatio", int.Parse(tbCompressionJPG.Text.ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// 하이라이트 체크 상태변화시 ini에 적용
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbEnableHighlight_Click(object sender, RoutedEventArgs e)
        {
            if (settingini == null)
                return;

            if (!IsInit)
                return;
            Log4NetUtil.ActionLogWriteToFile("E-003-B-0005");
            // IsChecked is a nullable bool, so comparing with true stores false for both unchecked
            // and indeterminate states.
            if (cbEnableHighlight.IsChecked == true)
                settingini.SetBoolean("SaveOption", "EnableHighlight", true);
            else
                settingini.SetBoolean("SaveOption", "EnableHighlight", false);
        }
        /// <summary>
        /// 기사 헤드라인, 소목차 표시 체크 상태변화시 ini에 적용
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbEnableArticleOutline_Click(object sender, RoutedEventArgs e)
        {
            if (settingini == null)
                return;

            if (!IsInit)
                return;
            Log4NetUtil.ActionLogWriteToFile("E-003-B-0006");
            // Same pattern as the highlight option: log, then store true only when IsChecked is
            // exactly true.
            if (cbEnableArticleOutline.IsChecked == true)
                settingini.SetBoolean("SaveOption", "EnableArticleOutline", true);
            else
                settingini.SetBoolean("SaveOption", "EnableArticleOutline", false);
        }
        /// <summary>
        /// 표지 지면 보여주기 체크 상태변화시 ini에 적용
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbSaveCover_Click(object sender, RoutedEventArgs e)
        {
            if (settingini == null)
                return;

            if (!IsInit)
                return;
            Log4NetUtil.ActionLogWriteToFile("E-003-B-0008");
            // The stored cover flag is read back by the constructor with true as its third
            // argument.
            if (cbSaveCover.IsChecked == true)
                settingini.SetBoolean("SaveOption", "EnableSaveCover", true);
            else
                settingini.SetBoolean("SaveOption", "EnableSaveCover", false);
        }
        /// <summary>
        /// 목차지면 보여주기 체크 상태변화시 ini에 적용
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void cbSaveTable_Click(object sender, RoutedEventArgs e)
        {
            if (settingini == null)
                return;

            if (!IsInit)
                return;
            Log4NetUtil.ActionLogWriteToFile("E-003-B-0009");
            // Only the stored flag changes here. The orientation buttons, the date group and the
            // move-to-table option are updated by cbSaveTable_Checked and cbSaveTable_Unchecked.
            if (cbSaveTable.IsChecked == true)
                settingini.SetBoolean("SaveOption", "EnableSaveTable", true);
            else
                settingini.SetBoolean("SaveOption", "EnableSaveTable", false);
        }
        /// <summary>
        /// 지면 번호 보여주기 체크 상태변화시 ini에 적용
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbSavePageNumber_Click(object sender, RoutedEventArgs e)
        {
            if (settingini == null)
                return;

            if (!IsInit)
                return;
            Log4NetUtil.ActionLogWriteToFile("E-003-B-0007");
            // Stores EnablePageNumber, which the constructor loads into this checkbox.
            if (cbSavePageNumber.IsChecked == true)
                settingini.SetBoolean("SaveOption", "EnablePageNumber", true);
            else
                settingini.SetBoolean("SaveOption", "EnablePageNumber", false);
        }

        /// <summary>
        /// 스크랩 시작지면을 전체지면으로 설정하면 이를 저장한다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbAll_Click(object sender, RoutedEventArgs e)
        {
            // Restores the full range 1 to PageCount. Because IsInit is true, the TextChanged
            // events raised here store SavePageFrom and SavePageTo, so no explicit write is
            // needed; for example, PageCount 12 stores 1 and 12.
            if (!IsInit)
                return;
            Log4NetUtil.ActionLogWriteToFile("E-003-B-0001");
            tbFrom.Text = "1";
            tbTo.Text = PageCount.ToString();
        }
        /// <summary>
        /// 선택된 지면을 Custom 한 경우 체크 상태를 From To 텍스트 컨트롤에 저장한다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbSelectedPage_Checked(object sender, RoutedEventArgs e)
        {
            if (!IsInit)
                return;
            // The range boxes are enabled only while the radio button is itself enabled, so
            // layouts where ChangeFilter disabled page selection keep them locked.
            if (rbSelectedPage.IsEnabled)
            {
                tbFrom.IsEnabled = true;
                tbTo.IsEnabled = true;
            }
        }
        /// <summary>
        /// 선택된 지면을 전체지면으로 설정하면 이를 저장한다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbSelectedPage_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!IsInit)
                return;
            // Leaving custom-range mode locks both boxes; their text stays as typed until
            // rbAll_Click resets it.
            tbFrom.IsEnabled = false;
            tbTo.IsEnabled = false;
        }
        /// <summary>
        /// 선택된 From 과 To 의 값 즉 시작지면과 끝지면의 값을 ini에 적용
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbSelectedPage_Click(object sender, RoutedEventArgs e)
        {
            if (settingini == null)
                return;

            if (!IsInit)
                return;
            Log4NetUtil.ActionLogWriteToFile("E-003-B-0002");
            // Stores the range currently in the boxes the moment custom pages are chosen, before
            // the user edits either box.
            settingini.SetInteger("SaveOption", "SavePageFrom", int.Parse(tbFrom.Text.ToString()));
            settingini.SetInteger("SaveOption", "SavePageTo", int.Parse(tbTo.Text.ToString()));
        }

        /// <summary>
        /// Stores each numeric From value as typed, without range checks; tbFrom_LostKeyboardFocus
        /// applies the range rules. Non-numeric text throws in int.Parse and is only traced.
        /// </summary>
        private void tbFrom_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (IsInit == false)
                return;

            if (tbFrom.Text != "")
            {
                try
                {
                    if (settingini != null)
                        settingini.SetInteger("SaveOption", "SavePageFrom", int.Parse(tbFrom.Text.ToString()));

                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Mirror of tbFrom_TextChanged for SavePageTo, again with range checks left to the focus
        /// handler.
        /// </summary>
        private void tbTo_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (IsInit == false)
                return;

            if (tbTo.Text != "")
            {
                try
                {
                    if (settingini != null)
                        settingini.SetInteger("SaveOption", "SavePageTo", int.Parse(tbTo.Text.ToString()));
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
        }
        private void tbFrom_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Corrects From on focus loss: empty or below 1 becomes 1, and above To becomes To.
            // For example, From 9 with To 5 becomes 5; the assignment raises tbFrom_TextChanged,
            // which also stores 5.
            if (IsInit == false)
                return;

            if (tbFrom.Text == "")
            {
                tbFrom.Text = "1";
            }
            else if (int.Parse(tbFrom.Text) < 1)
            {
                tbFrom.Text = "1";
            }
            else if (int.Parse(tbFrom.Text) > int.Parse(tbTo.Text))
            {
                tbFrom.Text = tbTo.Text;
            }

            try
            {
                if (settingini != null)
                    settingini.SetInteger("SaveOption", "SavePageFrom", int.Parse(tbFrom.Text.ToString()));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        private void tbTo_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Corrects To in order, and only the first match applies: empty becomes PageCount,
            // below From becomes From, above PageCount becomes PageCount. For example, PageCount
            // 20, From 3 and To 25 gives 20.
            if (IsInit == false)
                return;

            if (tbTo.Text == "")
            {
                tbTo.Text = PageCount.ToString();
            }
            else if (int.Parse(tbFrom.Text) > int.Parse(tbTo.Text))
            {
                tbTo.Text = tbFrom.Text;
            }
            else if (PageCount < int.Parse(tbTo.Text))
            {
                tbTo.Text = PageCount.ToString();
            }

            try
            {
                if (settingini != null)
                    settingini.SetInteger("SaveOption", "SavePageTo", int.Parse(tbTo.Text.ToString()));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        private void tbCompressionRatioPDF_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The PDF ratio allows 5 to 100, a lower floor than the 50 used for the JPG and size
            // ratios; empty becomes 100. For example, 2 is shown and stored as 5.
            if (IsInit == false)
                return;

            if (tbCompressionRatioPDF.Text == "")
            {
                tbCompressionRatioPDF.Text = "100";
            }
            else if (int.Parse(tbCompressionRatioPDF.Text) < 5)
            {
                tbCompressionRatioPDF.Text = "5";
            }
            else if (int.Parse(tbCompressionRatioPDF.Text) > 100)
            {
                tbCompressionRatioPDF.Text = "100";
            }
            try
            {
                if (settingini != null)
                    settingini.SetInteger("SaveOption", "PDFCompressRatio", int.Parse(tbCompressionRatioPDF.Text.ToString()));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        private void tbCompressionRatioPDF_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (IsInit == false)
                return;

            try
            {
                // Above 100, the text is reset, a message is shown and 100 is stored explicitly.
                // Values from 5 to 100 are stored as typed. Values below 5 are not stored, so
                // typing 3 leaves the previous ratio in the store until focus loss raises it to 5.
                int value = int.Parse(tbCompressionRatioPDF.Text.Trim());
                if (value > 100)
                {
                    tbCompressionRatioPDF.Text = "100";
                    CustomMessageBox.Show("100 까지만 입력 가능합니다.", Default.MESSAGEBOX_HEADER, true);
                    if (settingini != null)
                        settingini.SetInteger("SaveOption", "PDFCompressRatio", 100);
                }
                else if (value >= 5)
                {
                    if (tbCompressionRatioPDF.Text != "")
                    {
                        if (settingini != null)
                            settingini.SetInteger("SaveOption", "PDFCompressRatio", int.Parse(tbCompressionRatioPDF.Text.ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        private void tbCompressionRatioHWP_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Same 5 to 100 rules as the PDF ratio, stored under HWPCompressRatio; empty becomes
            // 100 here, whereas the constructor's read passes 90.
            if (IsInit == false)
                return;

            if (tbCompressionRatioHWP.Text == "")
            {
                tbCompressionRatioHWP.Text = "100";
            }
            else if (int.Parse(tbCompressionRatioHWP.Text) < 5)
            {
                tbCompressionRatioHWP.Text = "5";
            }
            else if (int.Parse(tbCompressionRatioHWP.Text) > 100)
            {
                tbCompressionRatioHWP.Text = "100";
            }
            try
            {
                if (settingini != null)
                    settingini.SetInteger("SaveOption", "HWPCompressRatio", int.Parse(tbCompressionRatioHWP.Text.ToString()));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        private void tbCompressionRatioHWP_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (IsInit == false)
                return;

            try
            {
                // Same typing rules as tbCompressionRatioPDF_TextChanged, applied to the HWP key.
                int value = int.Parse(tbCompressionRatioHWP.Text.Trim());
                if (value > 100)
                {
                    tbCompressionRatioHWP.Text = "100";
                    CustomMessageBox.Show("100 까지만 입력 가능합니다.", Default.MESSAGEBOX_HEADER, true);
                    if (settingini != null)
                        settingini.SetInteger("SaveOption", "HWPCompressRatio", 100);
                }
                else if (value >= 5)
                {
                    if (tbCompressionRatioHWP.Text != "")
                    {
                        if (settingini != null)
                            settingini.SetInteger("SaveOption", "HWPCompressRatio", int.Parse(tbCompressionRatioHWP.Text.ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// PDF 용지 A4고정 옵션 체크시
        /// ini에 저장
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbPDFPaperSizeA4_Click(object sender, RoutedEventArgs e)
        {
            // The log code is chosen by the current filter type. For types other than 2 and 5 to 8
            // nothing is logged, but the paper size is still stored.
            switch (nType)
            {
                case 2:
                    Log4NetUtil.ActionLogWriteToFile("E-003-B-0013");
                    break;
                case 5:
                    Log4NetUtil.ActionLogWriteToFile("E-003-B-0026");
                    break;
                case 6:
                    Log4NetUtil.ActionLogWriteToFile("E-003-B-0030");
                    break;
                case 7:
                    Log4NetUtil.ActionLogWriteToFile("E-003-B-0033");
                    break;
                case 8:
                    Log4NetUtil.ActionLogWriteToFile("E-003-B-0036");
                    break;
            }
            // 0 is the code the constructor maps back to A4.
            settingini.SetInteger("SaveOption", "PdfPaperSizeMode", 0);
        }
        /// <summary>
        /// PDF 용지 B4고정 옵션 체크시
        /// ini에 저장
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbPDFPaperSizeB4_Click(object sender, RoutedEventArgs e)
        {
            switch (nType)
            {
                case 2:
                    Log4NetUtil.ActionLogWriteToFile("E-003-B-0014");
                    break;
                case 5:
                    Log4NetUtil.ActionLogWriteToFile("E-003-B-0027");
                    break;
                case 6:
                    Log4NetUtil.ActionLogWriteToFile("E-003-B-0031");
                    break;
                case 7:
                    Log4NetUtil.ActionLogWriteToFile("E-003-B-0034");
                    break;
                case 8:
                    Log4NetUtil.ActionLogWriteToFile("E-003-B-0037");
                    break;
            }
            // 1 is the code the constructor maps back to B4.
            settingini.SetInteger("SaveOption", "PdfPaperSizeMode", 1);
        }

        /// <summary>
        /// PDF 용지 A3고정 옵션 체크시
        /// ini에 저장
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbPDFPaperSizeA3_Click(object sender, RoutedEventArgs e)
        {
            switch (nType)
            {
                case 2:
                    Log4NetUtil.ActionLogWriteToFile("E-003-B-0015");
                    break;
                case 5:
                    Log4NetUtil.ActionLogWriteToFile("E-003-B-0028");
                    break;
                case 6:
                    Log4NetUtil.ActionLogWriteToFile("E-003-B-0032");
                    break;
                case 7:
                    Log4NetUtil.ActionLogWriteToFile("E-003-B-0035");
                    break;
                case 8:
                    Log4NetUtil.ActionLogWriteToFile("E-003-B-0038");
                    break;
            }
            // 2 is the code the constructor maps back to A3.
            settingini.SetInteger("SaveOption", "PdfPaperSizeMode", 2);
        }
        /// <summary>
        /// 페이지 이미지 저장 옵션 클릭시 imageSaveMode 0으로 저장(페이지 이미지 저장)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbSavePage_Click(object sender, RoutedEventArgs e)
        {
            // Switches to page-image mode: stores ImageSaveMode 0 and applies the page half of the
            // split in ChangeFilter cases 3 and 4. Both places must enable and disable the same
            // controls.
            Log4NetUtil.ActionLogWriteToFile("E-003-B-0020");
            settingini.SetInteger("SaveOption", "ImageSaveMode", 0);
            rbHighQual.IsEnabled = true;
            rbLowQual.IsEnabled = true;
            cbEnableArticleOutline.IsEnabled = true;
            cbSaveCover.IsEnabled = true;
            cbSaveTable.IsEnabled = true;
            spTable.IsEnabled = true;
            cbSavePageNumber.IsEnabled = true;
            tbImageSizeRatio.IsEnabled = false;
            gbSaveArticleMargin.IsEnabled = false;
            cbFileNamePageNumberEnable.IsEnabled = false;
        }
        /// <summary>
        /// 기사 이미지 저장 옵션 클릭시 imageSaveMode 1(기사 이미지 저장)로 저장
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbSaveArticle_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-003-B-0023");
            // Stores ImageSaveMode 1 and applies the article half of the same split, enabling size
            // ratio, margins and the file-name page number option.
            settingini.SetInteger("SaveOption", "ImageSaveMode", 1);
            rbHighQual.IsEnabled = false;
            rbLowQual.IsEnabled = false;
            cbEnableArticleOutline.IsEnabled = false;
            cbSaveCover.IsEnabled = false;
            cbSaveTable.IsEnabled = false;
            spTable.IsEnabled = false;
            cbSavePageNumber.IsEnabled = false;
            tbImageSizeRatio.IsEnabled = true;
            gbSaveArticleMargin.IsEnabled = true;
            cbFileNamePageNumberEnable.IsEnabled = true;
        }
        /// <summary>
        /// 확장자명 변경 옵션 클릭시 ini에 저장
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbFileNamePageNumberEnable_Click(object sender, RoutedEventArgs e)
        {
            // Writes on every click. Setting IsChecked in code does not raise Click, so the
            // constructor's load of this option never reaches here.
            settingini.SetBoolean("SaveOption", "FileNamePageNumberEnable", cbFileNamePageNumberEnable.IsChecked.Value);
        }
        /// <summary>
        /// 에이포지 가로새로 판단 기준 변경시 이벤트처리
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbPaperRotateUseAPI_Click(object sender, RoutedEventArgs e)
        {
            if (settingini == null)
                return;

            if (!IsInit)
                return;
            // PaperRotateUseAPI is loaded by the constructor and written here on each click.
            if (cbPaperRotateUseAPI.IsChecked == true)
            {
                settingini.SetBoolean("SaveOption", "PaperRotateUseAPI", true);
            }
            else
            {
                settingini.SetBoolean("SaveOption", "PaperRotateUseAPI", false);
            }
        }
        /// <summary>
        /// Hwp에서만 사용하는 옵션, 첫페이지를 목차페이지로 변경
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbFirstPageTableInsert_Click(object sender, RoutedEventArgs e)
        {
            if (settingini == null)
                return;

            if (!IsInit)
                return;
            // The stored flag is reset to false each time the window is built, so a checked state
            // lasts only for the current window.
            if (cbFirstPageTableInsert.IsChecked == true)
            {
                settingini.SetBoolean("SaveOption", "FirstPageTableInsert", true);
            }
            else
            {
                settingini.SetBoolean("SaveOption", "FirstPageTableInsert", false);
            }
        }

        /// <summary>
        /// 텍스트박스에서 이미지로 변환할지에 대한 옵션, 체크 상태변화시 이를 ini에 적용시킨다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ckb_save_image_Click(object sender, RoutedEventArgs e)
        {
            if (settingini == null)
                return;

            if (!IsInit)
                return;
            Log4NetUtil.ActionLogWriteToFile("E-003-B-0018");
            // Stores whether text boxes are turned into images; the checkbox is enabled only in
            // layout 2 with the XChange driver off.
            if (ckb_save_image.IsChecked == true)
            {
                settingini.SetBoolean("SaveOption", "EnableTextBoxToImage", true);
            }
            else
            {
                settingini.SetBoolean("SaveOption", "EnableTextBoxToImage", false);
            }
        }
        /// <summary>
        /// xchange 라는 scriplus를 활용하여 출력할지에 대한 옵션, 체크 상태변화시 이를 ini에 적용시킨다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbUseXChangeDriver_Click(object sender, RoutedEventArgs e)
        {
            if (settingini == null)
                return;

            if (!IsInit)
                return;
            Log4NetUtil.ActionLogWriteToFile("E-003-B-0019");
            if (cbUseXChangeDriver.IsChecked == true)
            {
                settingini.SetBoolean("SaveOption", "UseXChangeDriver", true);
            }
            else
            {
                settingini.SetBoolean("SaveOption", "UseXChangeDriver", false);
            }
            // Toggling the driver can flip the move-to-table visibility, so it is recomputed with
            // the same three conditions used in ChangeFilter case 2 and cbSaveTable_Checked.
            if (nType == 2 && cbSaveTable.IsChecked == true && cbUseXChangeDriver.IsChecked == false)
            {
                cbPdfMoveToTableEnable.Visibility = Visibility.Visible;
            }
            else
            {
                cbPdfMoveToTableEnable.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// 용량 작은 사진에 대한 jpg 사용 체크 상태변화를 적용 시킨다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ckb_jpg_conv_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-003-B-0016");
            // Checked means converting images, so PDFUseOrgImageFile becomes false and the PDF
            // ratio box is enabled; unchecked keeps the originals and locks the ratio box. The
            // constructor reads the flag back with the same inversion.
            if (ckb_jpg_conv.IsChecked == true)
            {
                //사용안함으로 수정
                settingini.SetBoolean("SaveOption", "PDFUseOrgImageFile", false);
                tbCompressionRatioPDF.IsEnabled = true;
            }
            else
            {
                //사용으로 수정
                settingini.SetBoolean("SaveOption", "PDFUseOrgImageFile", true);
                tbCompressionRatioPDF.IsEnabled = false;
            }
        }

        /// <summary>
        /// Disables the four PDF-only controls whenever the driver option becomes checked;
        /// ChangeFilter case 2 applies the same rule when the layout is rebuilt.
        /// </summary>
        private void cbUseXChangeDriver_Checked(object sender, RoutedEventArgs e)
        {
            ckb_save_image.IsEnabled = false;
            cbPdfHeaderMerge.IsEnabled = false;
            cbPdfBookmarkMake.IsEnabled = false;
            cbPDFHighResImageUseEnable.IsEnabled = false;
        }

        /// <summary>
        /// Reverses cbUseXChangeDriver_Checked without consulting nType.
        /// </summary>
        private void cbUseXChangeDriver_Unchecked(object sender, RoutedEventArgs e)
        {
            ckb_save_image.IsEnabled = true;
            cbPdfHeaderMerge.IsEnabled = true;
            cbPdfBookmarkMake.IsEnabled = true;
            cbPDFHighResImageUseEnable.IsEnabled = true;
        }
        /// <summary>
        /// PDF Header 병합 처리 사용
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbPdfHeaderMerge_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-003-M-0040");
            // Stores the bool inside IsChecked directly; the checkbox is shown only in layout 2.
            settingini.SetBoolean("SaveOption", "PDFHeaderMerge", cbPdfHeaderMerge.IsChecked.Value);
        }
        /// <summary>
        /// PDF Bookmark 생성 처리 사용
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbPdfBookmarkMake_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-003-M-0041");
            // Same direct store for PDFBookmarkMake, which the constructor reads with false as its
            // third argument.
            settingini.SetBoolean("SaveOption", "PDFBookmarkMake", cbPdfBookmarkMake.IsChecked.Value);
        }

        private void cbHWPHighResImageUseEnable_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-003-B-0029");
            // Stores HWPUseHighResImage; the checkbox is shown only in layout 5.
            if ((cbHWPHighResImageUseEnable.IsChecked == true))
            {
                settingini.SetBoolean("SaveOption", "HWPUseHighResImage", true);
            }
            else
            {
                settingini.SetBoolean("SaveOption", "HWPUseHighResImage", false);
            }
        }

        private void cbPDFHighResImageUseEnable_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-003-B-0042");
            // Stores PDFUseHighResImage; the checkbox is shown only in layout 2 and disabled while
            // the XChange driver is on.
            if ((cbPDFHighResImageUseEnable.IsChecked == true))
            {
                settingini.SetBoolean("SaveOption", "PDFUseHighResImage", true);
            }
            else
            {
                settingini.SetBoolean("SaveOption", "PDFUseHighResImage", false);
            }
        }
        private void radioTableHorizontal_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Handles both orientation radio buttons by the sender's Name. 0 means horizontal and
            // 1 vertical, the codes the constructor reads back, and a sender with any other name
            // stores nothing.
            string name = (sender as FrameworkElement).Name;
            switch (name)
            {
                case "radioTableHorizontal":
                    Log4NetUtil.ActionLogWriteToFile("E-003-B-0011");
                    settingini.SetInteger("SaveOption", "PageOrient", 0);
                    break;

                case "radioTableVertical":
                    Log4NetUtil.ActionLogWriteToFile("E-003-B-0010");
	                settingini.SetInteger("SaveOption", "PageOrient", 1);
                    break;
            }
        }
        #endregion
        #region "GotKeyboardFocus 에 대한 처리"
        /// <summary>
        /// The focus handlers only log an action code; value handling happens in TextChanged and
        /// LostKeyboardFocus.
        /// </summary>
        private void tbFrom_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-003-M-0003");
        }

        private void tbTo_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-003-M-0004");
        }
        private void tbCompressionRatioPDF_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-003-M-0017");
        }

        private void tbCompressionRatioHWP_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        private void tbImageSizeRatio_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-003-M-0024");
        }
        private void tbCompressionJPG_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-003-M-0025");
        }
        #region "표지생성 Event 처리"
        private void cbSaveTable_Checked(object sender, RoutedEventArgs e)
        {
            // Turning the table page on enables both orientation choices; their stored PageOrient
            // value is left as it was.
            radioTableVertical.IsEnabled = true;
            radioTableHorizontal.IsEnabled = true;

            // The move-to-table option is shown only for layout 2 with the XChange driver off, the
            // same rule as ChangeFilter and cbUseXChangeDriver_Click.
            if (nType == 2 && cbUseXChangeDriver.IsChecked == false)
            {
                cbPdfMoveToTableEnable.Visibility = Visibility.Visible;
            }
            else
            {
                cbPdfMoveToTableEnable.Visibility = Visibility.Hidden;
            }
            // This is the only place that shows the date group again after ChangeFilter's default
            // case or cbSaveTable_Unchecked hid it.
            gbTableContentsDays.Visibility = Visibility.Visible;
        }

        private void cbSaveTable_Unchecked(object sender, RoutedEventArgs e)
        {
            // Disables and hides the table-related controls; their stored values in the settings
            // store are not changed.
            radioTableVertical.IsEnabled = false;
            radioTableHorizontal.IsEnabled = false;
            cbPdfMoveToTableEnable.Visibility = Visibility.Hidden;
            gbTableContentsDays.Visibility = Visibility.Hidden;
        }

        #endregion
        #endregion
        void ISaveDialog.PostInit(bool _bEnabled, int nParentType)
        {
        }

        private void cbPdfMoveToTableEnable_Click(object sender, RoutedEventArgs e)
        {
            // Stores the flag on click; the checkbox's visibility is managed by ChangeFilter and
            // the table and driver handlers.
            if (cbPdfMoveToTableEnable.IsChecked == true)
            {
                settingini.SetBoolean("SaveOption", "PDFMoveToTableEnable", true);
            }
            else
            {
                settingini.SetBoolean("SaveOption", "PDFMoveToTableEnable", false);
            }
        }

        private void cbOpenFile_Click(object sender, RoutedEventArgs e)
        {
            // Stores whether to open the file after saving; its panel is visible only in layouts
            // 2, 5, 6, 7 and 8.
            if (cbOpenFile.IsChecked == true)
            {
                settingini.SetBoolean("SaveOption", "OpenFile", true);
            }
            else
            {
                settingini.SetBoolean("SaveOption", "OpenFile", false);
            }
        }
        #region 마진값



        private void tbImageMarginTop_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

        }

        private void tbImageMarginTop_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Margins are capped at 500 while typing: a larger value resets the text to 500 and
            // shows a message, and the re-raised TextChanged stores 500. Empty or non-numeric text
            // throws in int.Parse and is only traced.
            if (IsInit == false)
                return;
            try
            {
                if (int.Parse(tbImageMarginTop.Text.Trim()) > 500)
                {
                    tbImageMarginTop.Text = "500";
                    CustomMessageBox.Show("500 까지만 입력 가능합니다.", Default.MESSAGEBOX_HEADER, true);
                }
                else
                {
                    if (tbImageMarginTop.Text != "")
                    {
                        if (settingini != null)
                            settingini.SetInteger("SaveOption", "ArticleImageMarginTop", int.Parse(tbImageMarginTop.Text.ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void tbImageMarginTop_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // On focus loss, empty becomes 0 and values over 500 become 500 before
            // ArticleImageMarginTop is stored; for example, 620 is shown and stored as 500.
            if (IsInit == false)
                return;

            if (tbImageMarginTop.Text == "")
            {
                tbImageMarginTop.Text = "0";
            }
            else if (int.Parse(tbImageMarginTop.Text) > 500)
            {
                tbImageMarginTop.Text = "500";
            }


            if (settingini != null)
                settingini.SetInteger("SaveOption", "ArticleImageMarginTop", int.Parse(tbImageMarginTop.Text.ToString()));
        }

        private void tbImageMarginBottom_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

        }

        private void tbImageMarginBottom_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same typing cap as the top margin, stored under ArticleImageMarginBottom.
            if (IsInit == false)
                return;
            try
            {
                if (int.Parse(tbImageMarginBottom.Text.Trim()) > 500)
                {
                    tbImageMarginBottom.Text = "500";
                    CustomMessageBox.Show("500 까지만 입력 가능합니다.", Default.MESSAGEBOX_HEADER, true);
                }
                else
                {
                    if (tbImageMarginBottom.Text != "")
                    {
                        if (settingini != null)
                            settingini.SetInteger("SaveOption", "ArticleImageMarginBottom", int.Parse(tbImageMarginBottom.Text.ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void tbImageMarginBottom_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Same focus rules as the top margin: empty becomes 0 and the cap is 500, stored under
            // ArticleImageMarginBottom.
            if (IsInit == false)
                return;

            if (tbImageMarginBottom.Text == "")
            {
                tbImageMarginBottom.Text = "0";
            }
            else if (int.Parse(tbImageMarginBottom.Text) > 500)
            {
                tbImageMarginBottom.Text = "500";
            }


            if (settingini != null)
                settingini.SetInteger("SaveOption", "ArticleImageMarginBottom", int.Parse(tbImageMarginBottom.Text.ToString()));
        }

        private void tbImageMarginLeft_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

        }

        private void tbImageMarginLeft_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same typing cap as the top margin, stored under ArticleImageMarginLeft.
            if (IsInit == false)
                return;
            try
            {
                if (int.Parse(tbImageMarginLeft.Text.Trim()) > 500)
                {
                    tbImageMarginLeft.Text = "500";
                    CustomMessageBox.Show("500 까지만 입력 가능합니다.", Default.MESSAGEBOX_HEADER, true);
                }
                else
                {
                    if (tbImageMarginLeft.Text != "")
                    {
                        if (settingini != null)
                            settingini.SetInteger("SaveOption", "ArticleImageMarginLeft", int.Parse(tbImageMarginLeft.Text.ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void tbImageMarginLeft_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Same focus rules as the top margin, stored under ArticleImageMarginLeft.
            if (IsInit == false)
                return;

            if (tbImageMarginLeft.Text == "")
            {
                tbImageMarginLeft.Text = "0";
            }
            else if (int.Parse(tbImageMarginLeft.Text) > 500)
            {
                tbImageMarginLeft.Text = "500";
            }


            if (settingini != null)
                settingini.SetInteger("SaveOption", "ArticleImageMarginLeft", int.Parse(tbImageMarginLeft.Text.ToString()));
        }

        private void tbImageMarginRight_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

        }

        private void tbImageMarginRight_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same typing cap as the top margin, stored under ArticleImageMarginRight.
            if (IsInit == false)
                return;
            try
            {
                if (int.Parse(tbImageMarginRight.Text.Trim()) > 500)
                {
                    tbImageMarginRight.Text = "500";
                    CustomMessageBox.Show("500 까지만 입력 가능합니다.", Default.MESSAGEBOX_HEADER, true);
                }
                else
                {
                    if (tbImageMarginRight.Text != "")
                    {
                        if (settingini != null)
                            settingini.SetInteger("SaveOption", "ArticleImageMarginRight", int.Parse(tbImageMarginRight.Text.ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void tbImageMarginRight_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Same focus rules as the top margin, stored under ArticleImageMarginRight.
            if (IsInit == false)
                return;

            if (tbImageMarginRight.Text == "")
            {
                tbImageMarginRight.Text = "0";
            }
            else if (int.Parse(tbImageMarginRight.Text) > 500)
            {
                tbImageMarginRight.Text = "500";
            }


            if (settingini != null)
                settingini.SetInteger("SaveOption", "ArticleImageMarginRight", int.Parse(tbImageMarginRight.Text.ToString()));
        }
        #endregion

        #region 표지페이지 생성옵션
        private void rdbCustom_Click(object sender, RoutedEventArgs e)
        {
            // Custom date mode enables the editor and stores its current value as
            // TableContentDate, in the same year-month-day form the constructor writes.
            dateEdit.IsEnabled = true;
            if (rdbCustom.IsChecked == true)
            {
                settingini.SetString("SaveOption", "TableContentDate", Convert.ToDateTime(dateEdit.EditValue).ToString("yyyy-MM-dd"));
            }
        }

        private void rdbToday_Click(object sender, RoutedEventArgs e)
        {
            // Today mode locks the editor and stores today's date; the editor keeps whatever value
            // it showed.
            dateEdit.IsEnabled = false;
            if (rdbToday.IsChecked == true)
            {
                settingini.SetString("SaveOption", "TableContentDate", DateTime.Today.ToString("yyyy-MM-dd"));
            }
        }

        private void dateEdit_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Stores every change of the editor's value, so a date picked in custom mode is saved
            // without another click on rdbCustom.
            settingini.SetString("SaveOption", "TableContentDate", Convert.ToDateTime(dateEdit.EditValue).ToString("yyyy-MM-dd"));
        }
        #endregion
    }
}
