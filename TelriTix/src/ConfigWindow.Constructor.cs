using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows.Media;

using DevExpress.Xpf.Core;

using System.Windows;
using Spire.Pdf;
using Spire.Pdf.Graphics;
using System.Printing;
using System.Windows.Xps.Packaging;
using System.Linq.Expressions;

namespace TelriTix
{
    /// <summary>
    /// ConfigWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ConfigWindow : Window, INotifyPropertyChanged
    {

        public IntPtr send_param = IntPtr.Zero;
        public string strAutoSearchKeywordXmlString = "";

        /// <summary>
        /// Runs once per window. Settings come from the MainWindow passed in, and every control is
        /// filled from mainWindow.setting, INI files or mainWindow.ui before isInit is raised at
        /// the end. A few invalid settings are corrected in place on mainWindow.setting itself, not
        /// on a copy: startup mode 3 and SearchTypeOrder.
        /// </summary>
        public ConfigWindow(MainWindow _mainWindow)
        {
            // The theme is applied before InitializeComponent, so the controls are built under it.
            // Any failure to load the theme assembly is only traced, and the window still opens
            // with the default look.
            try
            {
                var theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes");
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            InitializeComponent();

            mainWindow = _mainWindow;
            // si holds the result of mainWindow.si.Clone() rather than the main window's own
            // reference, so this window reads and edits that returned instance.
            si = mainWindow.si.Clone();

            #region DNAi 관련 구분 UI
            // When DNAi is off, startup mode 3 is hidden and a stored 3 is rewritten to 0 in the
            // live settings. The switch further down then checks radioStartupMode0 instead of a
            // collapsed radio, e.g. nStartupMode 3 → 0 → radioStartupMode0.
            if (!mainWindow.setting.DNAiEnable)
            {
                radioStartupMode3.Visibility = Visibility.Collapsed;
                if (mainWindow.setting.nStartupMode == 3)
                {
                    mainWindow.setting.nStartupMode = 0;
                }
            }
            #endregion

            // An empty premium ID hides the whole premium tab. The same test is repeated below for
            // other premium-only controls.
            if (mainWindow.ui.strPremiumID == "")
            {
                tabItem6.Visibility = Visibility.Collapsed;
            }

            ckb_group_article.IsChecked = mainWindow.setting.UseGroupArticle;
            ckb_group_article_hide.IsChecked = mainWindow.setting.UseGroupArticleHide;

            cbSameArticleFilteringDisable.IsChecked = mainWindow.setting.SearchResultSameArticleFilteringDisable;



            // The separator is hidden together with the checkbox so no stray divider is left. The
            // checkbox still receives its stored value first.
            if (!mainWindow.setting.UseSearchResultSameArticleFilteringDisable)
            {
                Separator1.Visibility = Visibility.Collapsed;
                cbSameArticleFilteringDisable.Visibility = Visibility.Collapsed;
            }

            ckb_article_except_keyword1.IsChecked = mainWindow.setting.UseArticle_Except_Keyword1;
            ckb_article_except_keyword2.IsChecked = mainWindow.setting.UseArticle_Except_Keyword2;
            ckb_article_except_keyword3.IsChecked = mainWindow.setting.UseArticle_Except_Keyword3;
            ckb_article_except_keyword4.IsChecked = mainWindow.setting.UseArticle_Except_Keyword4;

            ckb_article_except_advertisement1.IsChecked = mainWindow.setting.UseArticle_Except_Advertisement1;
            ckb_article_except_advertisement2.IsChecked = mainWindow.setting.UseArticle_Except_Advertisement2;

            ckb_article_except1.IsChecked = mainWindow.setting.UseArticle_Except1;
            ckb_article_except2.IsChecked = mainWindow.setting.UseArticle_Except2;
            // Except3 and Except4 are shown and loaded only when the video filter is enabled.
            // Otherwise they are collapsed and their IsChecked is left untouched.
            if (mainWindow.setting.IsSearchVideoFilterEnable)
            {
                ckb_article_except3.Visibility = Visibility.Visible;
                ckb_article_except3.IsChecked = mainWindow.setting.UseArticle_Except3;
                ckb_article_except4.Visibility = Visibility.Visible;
                ckb_article_except4.IsChecked = mainWindow.setting.UseArticle_Except4;
            }
            else
            {
                ckb_article_except3.Visibility = Visibility.Collapsed;
                ckb_article_except4.Visibility = Visibility.Collapsed;
            }

            cbRotateWhenLandscapeArticleToPage.IsChecked = mainWindow.setting.bAutoRotatePage;

            cbDisableSaveScrapArticleHighlightData.IsChecked = mainWindow.setting.bDisableSaveScrapArticleHighlightData;
            cbDisableSaveScrapOnlineArticleHighlightData.IsChecked = mainWindow.setting.bDisableSaveScrapOnlineArticleHighlightData;
            cbDisableOnlineSearchArticleHighlight.IsChecked = mainWindow.setting.bDisableOnlineSearchArticleHighlight;



            // Only SearchKeyword, PageNumber and Index have their own radio. Any other stored
            // value, custom or unknown, falls to mode 3, and only that branch enables the custom
            // file-name box. The box's text is filled in every case, so switching to custom later
            // shows the saved name.
            if (mainWindow.setting.nTypeArticleSaveFileName == (int)TypeScrapSavingFileName.SearchKeyword)
            {
                radioArticleFileNameMode0.IsChecked = true;
            }
            else if (mainWindow.setting.nTypeArticleSaveFileName == (int)TypeScrapSavingFileName.PageNumber)
            {
                radioArticleFileNameMode1.IsChecked = true;
            }
            else if (mainWindow.setting.nTypeArticleSaveFileName == (int)TypeScrapSavingFileName.Index)
            {
                radioArticleFileNameMode2.IsChecked = true;
            }
            else
            {
                radioArticleFileNameMode3.IsChecked = true;
                tbCustomArticleFileName.IsEnabled = true;
            }
            tbCustomArticleFileName.Text = mainWindow.setting.strCustomArticleSaveFileName;

            cbArticleSaveFileNameIndexEnable.IsChecked = mainWindow.setting.bArticleSaveFileNameIndexEnable;

            cbScrapToCategoryGroup.IsChecked = mainWindow.setting.bScrapToCategoryGroup;
            // While scrap list cloud sync is on, the category-group option is disabled but still
            // shows its stored value.
            if (mainWindow.setting.ScrapListCloudSyncEnable)
            {
                cbScrapToCategoryGroup.IsEnabled = false;
            }
            cbDefaultPageRotate.IsChecked = mainWindow.setting.bScrapPageDefaultRotate;

            cbDisableScrapArticleHighlightDataWhenSaveOrPrint.IsChecked = mainWindow.setting.bDisableScrapArticleHighlightDataWhenSaveOrPrint;

            cbOnlineArticle2LineTo1Line.IsChecked = mainWindow.setting.bOnlineArticle2LineTo1Line;
            cbOnlineArticleScrapInsertURLEnable.IsChecked = mainWindow.setting.bOnlineArticleScrapInsertURLEnable;
            cbEnableOnlineArticleAutoSplit.IsChecked = mainWindow.setting.bEnableOnlineArticleAutoSplit;

            cbExtentedArticleAlignUsePaperArticleAlignMode.IsChecked = mainWindow.setting.bExtentedArticleAlignUsePaperArticleAlignMode;
            tbExtentedArticleMaxWidthSizeRatio.Text = mainWindow.setting.nExtentedArticleMaxWidthSizeRatio.ToString();

            cbArticleViewAlignCenterEnable.IsChecked = mainWindow.setting.bArticleViewAlignCenterEnable;

            cbOnlieArticleSaveExcelUrlInTitle.IsChecked = mainWindow.setting.bOnlieArticleSaveExcelUrlInTitle;
            cbEnableShortLinkOnExcel.IsChecked = mainWindow.setting.bEnableShortLinkOnExcel;

            switch (mainWindow.setting.nStartupMode)
            {
                case 0:
                    radioStartupMode0.IsChecked = true;
                    break;
                case 1:
                    radioStartupMode1.IsChecked = true;
                    break;
                case 2:
                    radioStartupMode2.IsChecked = true;
                    break;
                case 3:
                    radioStartupMode3.IsChecked = true;
                    break;
            }

            tbOffsetLeft.Text = mainWindow.setting.nPageOffsetLeft.ToString();
            tbOffsetTop.Text = mainWindow.setting.nPageOffsetTop.ToString();
            tbOffsetRight.Text = mainWindow.setting.nPageOffsetRight.ToString();
            tbOffsetBottom.Text = mainWindow.setting.nPageOffsetBottom.ToString();
            System.Drawing.Color colorArticleOutlineColor = mainWindow.setting.colorArticleOutline;
            // Converts the System.Drawing color channel by channel into a WPF color, keeping
            // alpha. For example, ARGB (255, 0, 0, 255) stays opaque blue in the color editor.
            ceArticleOutline.Color = System.Windows.Media.Color.FromArgb(colorArticleOutlineColor.A, colorArticleOutlineColor.R, colorArticleOutlineColor.G, colorArticleOutlineColor.B);
            tbArticleOutlineThickness.Text = mainWindow.setting.fArticleOutlineThickness.ToString();
            // The combo gets 21 items, 0 through 20, so the index of each item equals its value.
            // Selecting by index therefore selects the stored margin, e.g. margin 5 → index 5 →
            // item 5.
            for (int i = 0; i <= 20; i++)
            {
                cbArticleOutlineMargin.Items.Add(i);
            }
            cbArticleOutlineMargin.SelectedIndex = mainWindow.setting.nArticleOutlineMargin;

            colorArticleOutlineColor = mainWindow.setting.colorArticleOutlineOnPage;
            ceArticleOutlineOnPage.Color = System.Windows.Media.Color.FromArgb(colorArticleOutlineColor.A, colorArticleOutlineColor.R, colorArticleOutlineColor.G, colorArticleOutlineColor.B);
            // The on-page thickness is cast to int before display, so a fractional value is
            // truncated (2.7 shows as "2"). The other thickness above keeps its fraction.
            tbArticleOutlineThicknessOnPage.Text = ((int)mainWindow.setting.fArticleOutlineThicknessOnPage).ToString();
            cbArticleSaveOutlineEnable.IsChecked = mainWindow.setting.bArticleSaveOutlineEnable;
            cbScrapGroupSelectWindowEnable.IsChecked = mainWindow.setting.bScrapGroupSelectWindowEnable;
            cbOnPaperArticleOutlineDrawEnable.IsChecked = mainWindow.setting.bArticleOutlineOnPaperEnable;
            cbDisableMagneticMoveOnScrapPage.IsChecked = mainWindow.setting.bDisableMagneticMoveOnScrapPage;
            cbShowResizingArticleContents.IsChecked = mainWindow.setting.bShowResizingArticleContents;
            cbEnableScrapPageSaveToArticleTitle.IsChecked = mainWindow.setting.bEnableScrapPageSaveToArticleTitle;
            cbEnableUseOrgArticleImageOnMultiEdit.IsChecked = mainWindow.setting.EnableUseOrgArticleImageOnMultiEdit;

            tbEditorName.Text = mainWindow.setting.strEditorName;
            tbEditorDepart.Text = mainWindow.setting.strEditorDepart;
            tbEditorDesc.Text = mainWindow.setting.strEditorDesc;
            // 0 selects the original header layout; any other value selects the separate layout.
            if (mainWindow.setting.nSetConfigHeaderMode == 0)
            {
                rbShowHeaderOriginal.IsChecked = true;
            }
            else
            {
                rbShowHeaderSeparate.IsChecked = true;                
            }


            bool showArticleInfoDate = false;
            // These info flags are stored as ints. Only 1 checks the box; 0 or any other number
            // leaves it unchecked. The same rule is repeated for page, category and size.
            if (mainWindow.setting.nShowArticleInfoDate == 1)
            {
                showArticleInfoDate = true;
            }
            cbShowArticleInfoDate.IsChecked = showArticleInfoDate;

            bool showArticleInfoPage = false;
            if (mainWindow.setting.nShowArticleInfoPage == 1)
            {
                showArticleInfoPage = true;
            }
            cbShowArticleInfoPage.IsChecked = showArticleInfoPage;

            bool showArticleInfoCategory = false;
            if (mainWindow.setting.nShowArticleInfoCategory == 1)
            {
                showArticleInfoCategory = true;
            }
            cbShowArticleInfoCategory.IsChecked = showArticleInfoCategory;

            bool showArticleInfoSize = false;
            if (mainWindow.setting.nShowArticleInfoSize == 1)
            {
                showArticleInfoSize = true;
            }
            cbShowArticleInfoSize.IsChecked = showArticleInfoSize;

            // Offers font sizes 5 to 29. Text is set instead of an index, so a stored size outside
            // that list, such as 4, still appears in the box.
            for (int i = 5; i < 30; i++)
            {
                cbArticleInfoFontSize.Items.Add(i);
            }
            cbArticleInfoFontSize.Text = mainWindow.setting.dShowArticleInfoFontSize.ToString();

            cbArticleInfoFontBold.IsChecked = mainWindow.setting.bShowArticleInfoFontBold;

            cbArticleInfoFontName.Items.Add("맑은 고딕");
            cbArticleInfoFontName.Items.Add("바탕체");

            // Only an exact match on the second font name selects index 1. An empty string or any
            // other name falls back to the first font.
            if (mainWindow.setting.strShowArticleInfoFontName == "바탕체")
            {
                cbArticleInfoFontName.SelectedIndex = 1;
            }
            else
            {
                cbArticleInfoFontName.SelectedIndex = 0;
            }

            cbCollapseAllPaperGroup.IsChecked = mainWindow.setting.bCollapseAllPaperGroup;
            cbPaperPageReOrder.IsChecked = mainWindow.setting.bPaperPageReOrder;
            cbPaperOverMenuHide.IsChecked = mainWindow.setting.bPaperOverMenuHide;


            // IndexOf is a substring search on the customization info string. The option appears
            // whenever the token occurs anywhere in it, and is loaded only in that case.
            if (mainWindow.ui.strCutomizationInfo.IndexOf("OrgImgUse") == -1)
            {
                cbPaperViewUseOgnImageDefault.Visibility = Visibility.Collapsed;
            }
            else
            {
                cbPaperViewUseOgnImageDefault.Visibility = Visibility.Visible;
                cbPaperViewUseOgnImageDefault.IsChecked = mainWindow.setting.PaperViewUseOgnImageDefault;
            }

            cbUserMediaOrderEnable.IsChecked = mainWindow.setting.bUserMediaOrderEnable;
            // The custom media list button is enabled only when user media order is on, matching
            // the checkbox state at load.
            btnCustomMediaList.IsEnabled = mainWindow.setting.bUserMediaOrderEnable;



            cbOnlineSearchArticleReCrawlEnable.IsChecked = mainWindow.setting.bOnlineSearchArticleReCrawlEnable;
            cbEnableOnlineArticleMakeOldMode.IsChecked = mainWindow.setting.bEnableOnlineArticleMakeOldMode;
            cbExtentedArticleExMediaEnable.IsChecked = mainWindow.setting.bExtentedArticleExMediaEnable;

            if (mainWindow.ui.strPremiumID == "")
            {
                cbExtentedArticleExMediaEnable.Visibility = Visibility.Collapsed;
            }


            cbOnlineArticleTimePrintEnable.IsChecked = mainWindow.setting.bArticleTimePrint;

            // The handler is detached while the text is set and reattached afterwards, so loading
            // the saved gamma does not run tbPaperGammaValue_TextChanged. "F1" always shows one
            // decimal, e.g. 1 → "1.0".
            tbPaperGammaValue.TextChanged -= new TextChangedEventHandler(tbPaperGammaValue_TextChanged);
            tbPaperGammaValue.Text = mainWindow.setting.fDefaultPaperGamma.ToString("F1");
            tbPaperGammaValue.TextChanged += new TextChangedEventHandler(tbPaperGammaValue_TextChanged);

            // Values other than 0 or 1 leave both marker radios unchecked. The same holds for the
            // real-size format, double-click and move-hotkey chains below.
            if (mainWindow.setting.nMarkerDefaultMode == 0)
            {
                radioMarkerMode0.IsChecked = true;
            }
            else if (mainWindow.setting.nMarkerDefaultMode == 1)
            {
                radioMarkerMode1.IsChecked = true;
            }

            if (mainWindow.setting.PaperArticleRealSizeFormat == 0)
            {
                radioRealSizeFormat0.IsChecked = true;
            }
            else if (mainWindow.setting.PaperArticleRealSizeFormat == 1)
            {
                radioRealSizeFormat1.IsChecked = true;
            }

            if (mainWindow.setting.nArticleDoubleClickFuncMode == 0)
            {
                radioArticleDoubleClickFunc0.IsChecked = true;
            }
            else if (mainWindow.setting.nArticleDoubleClickFuncMode == 1)
            {
                radioArticleDoubleClickFunc1.IsChecked = true;
            }

            if (!mainWindow.setting.bArticleViewPaperShowEnable)
            {
                radioSearchArticleViewMode0.IsChecked = true;
            }
            else
            {
                radioSearchArticleViewMode1.IsChecked = true;
            }

            System.Drawing.Color colorScrapPageOffsetRectColor = mainWindow.setting.ScrapPageOffsetRectColor;
            ceScrapPageOffsetRectColor.Color = System.Windows.Media.Color.FromArgb(colorScrapPageOffsetRectColor.A, colorScrapPageOffsetRectColor.R, colorScrapPageOffsetRectColor.G, colorScrapPageOffsetRectColor.B);

            cbScrapPageCenerMarkEnable.IsChecked = mainWindow.setting.bCenterMarkEnable;
            cbArticleViewRatioVisible.IsChecked = mainWindow.setting.ArticleViewRatioVisible;

            cbArticleView1ClickScrapEnable.IsChecked = mainWindow.setting.ArticleView1ClickScrapEnable;

            // The cloud sync checkbox reads a shared ExSetting INI (default false), not
            // mainWindow.setting. It can therefore differ from the ScrapListCloudSyncEnable flag
            // tested above.
            INI iniEx = new INI("ExSetting");
            bool isScrapListCloudSyncEnable = iniEx.GetBoolean("ScrapList", "ScrapListCloudSyncEnable", false);
            cbScrapListCloudSyncEnable.IsChecked = isScrapListCloudSyncEnable;
            if(mainWindow.ui.strCutomizationInfo.IndexOf("ScrapCloudEnable") == -1)
            {
                cbScrapListCloudSyncEnable.Visibility = Visibility.Collapsed;
                groupBoxScrapList.Visibility = Visibility.Collapsed;
            }

            // This INI is opened with the user's ID as well, so the search-contents option is read
            // per user. Like the cloud option, it is hidden unless its token is in the
            // customization info.
            INI iniExObj = new INI("ExSetting", mainWindow.ui.strID);
            bool isShowSearchArticleContentsEnable = iniExObj.GetBoolean("Search", "ShowSearchArticleContentsEnable", false);
            cbShowSearchArticleContentsEnable.IsChecked = isShowSearchArticleContentsEnable;
            if (mainWindow.ui.strCutomizationInfo.IndexOf("SearchTextShow") == -1)
            {
                cbShowSearchArticleContentsEnable.Visibility = Visibility.Collapsed;
            }

            // cbEnableIncludeDaumArticle is shown and loaded only when NaverMediaEnable is set;
            // otherwise it stays collapsed with its stored value unread.
            if (mainWindow.setting.NaverMediaEnable)
            {
                cbEnableIncludeDaumArticle.Visibility = Visibility.Visible;
                cbEnableIncludeDaumArticle.IsChecked = mainWindow.setting.EnableIncludeDaumArticle;
            }
            else
            {
                cbEnableIncludeDaumArticle.Visibility = Visibility.Collapsed;
            }

            cbEnableArticlePrintAutoRotatePaper.IsChecked = mainWindow.setting.bEnableArticlePrintAutoRotatePaper;
            cbEnableOnlineArticlePrintAlignTop.IsChecked = mainWindow.setting.bEnableOnlineArticlePrintAlignTop;

            cbArticleDuplicateScrapEnable.IsChecked = mainWindow.setting.ArticleDuplicateScrapEnable;

            cbScrapPageDropModeSelectEnable.IsChecked = mainWindow.setting.ScrapPageDropModeSelectEnable;

            #region 상위 라이센스 전용 항목 목록

            // Hiding the premium upload group does not skip loading it: the checkboxes below are
            // filled either way.
            if (mainWindow.ui.strPremiumID == "")
            {
                groupBoxPremiumUploadSetting.Visibility = Visibility.Collapsed;
            }

            cbPremiumUploadHeaderFileEnable.IsChecked = mainWindow.setting.PremiumUploadHeaderFileEnable;
            cbPremiumUploadHeaderServerMakeEnable.IsChecked = mainWindow.setting.PremiumUploadHeaderServerMakeEnable;

            // When the server builds the header, the header-file option is disabled but keeps its
            // stored check state.
            if (cbPremiumUploadHeaderServerMakeEnable.IsChecked == true)
            {
                cbPremiumUploadHeaderFileEnable.IsEnabled = false;
            }

            cbPremiumUploadExArticleHtmlUploadEnable.IsChecked = mainWindow.setting.PremiumUploadExArticleHtmlUploadEnable;
            cbPremiumUploadExArticleOrgImageUploadEnable.IsChecked = mainWindow.setting.PremiumUploadExArticleOrgImageUploadEnable;
            cbPremiumUploadArticleFileParallelDisable.IsChecked = mainWindow.setting.PremiumUploadArticleFileParallelDisable;
            cbRelatedArticlePlacementEnable.IsChecked = mainWindow.setting.RelatedArticlePlacementEnable;

            // This code only ever enables the contents option, and only when placement is checked.
            // It never disables it, yet the stored contents value is loaded regardless.
            if (cbRelatedArticlePlacementEnable.IsChecked == true)
            {
                cbRelatedArticleContentsEnable.IsEnabled = true;
            }
            cbRelatedArticleContentsEnable.IsChecked = mainWindow.setting.RelatedArticleContentsEnable;
            cbSimilarRelateArticle.IsChecked = mainWindow.setting.SimilarRelateArticleScrapEnable;

            // If the stored alignment matches none of the three listed values, no radio in the
            // group is checked. The horizontal and online groups below behave the same way.
            if (mainWindow.setting.DefaultArticleVAlignMode == ArticleVAlignMode.Top)
            {
                radioDefaultArticleVAlignMode0.IsChecked = true;
            }
            else if (mainWindow.setting.DefaultArticleVAlignMode == ArticleVAlignMode.VCenter)
            {
                radioDefaultArticleVAlignMode1.IsChecked = true;
            }
            else if (mainWindow.setting.DefaultArticleVAlignMode == ArticleVAlignMode.Bottom)
            {
                radioDefaultArticleVAlignMode2.IsChecked = true;
            }

            if (mainWindow.setting.DefaultArticleHAlignMode == ArticleHAlignMode.Left)
            {
                radioDefaultArticleHAlignMode0.IsChecked = true;
            }
            else if (mainWindow.setting.DefaultArticleHAlignMode == ArticleHAlignMode.HCenter)
            {
                radioDefaultArticleHAlignMode1.IsChecked = true;
            }
            else if (mainWindow.setting.DefaultArticleHAlignMode == ArticleHAlignMode.Right)
            {
                radioDefaultArticleHAlignMode2.IsChecked = true;
            }
            #endregion

            #region 온라인 기사 V-정렬 라디오 버튼 갱신

            // The three online V-align radios follow the checkbox: enabled when it is checked,
            // disabled otherwise. Their selection is still loaded, so re-enabling shows the saved
            // mode.
            cbEnableOnlineArticleVAlign.IsChecked = mainWindow.setting.OnlineArticleVAlignEnable;
            if (cbEnableOnlineArticleVAlign.IsChecked == true)
            {
                radioDefaultOnlineArticleVAlignMode0.IsEnabled = true;
                radioDefaultOnlineArticleVAlignMode1.IsEnabled = true;
                radioDefaultOnlineArticleVAlignMode2.IsEnabled = true;
            }
            else
            {
                radioDefaultOnlineArticleVAlignMode0.IsEnabled = false;
                radioDefaultOnlineArticleVAlignMode1.IsEnabled = false;
                radioDefaultOnlineArticleVAlignMode2.IsEnabled = false;
            }
            if (mainWindow.setting.DefaultOnlineArticleVAlignMode == ArticleVAlignMode.Top)
            {
                radioDefaultOnlineArticleVAlignMode0.IsChecked = true;
            }
            else if (mainWindow.setting.DefaultOnlineArticleVAlignMode == ArticleVAlignMode.VCenter)
            {
                radioDefaultOnlineArticleVAlignMode1.IsChecked = true;
            }
            else if (mainWindow.setting.DefaultOnlineArticleVAlignMode == ArticleVAlignMode.Bottom)
            {
                radioDefaultOnlineArticleVAlignMode2.IsChecked = true;
            }

            #endregion

            #region 기사 내부 낙장 후리기 Logo 항목 불러오기
            // Matches on the ratio's string form. For example, 1.0 formats as "1" and checks
            // radioLogo0, and 1.3 checks radioLogo1. Any other ratio leaves all three logo radios
            // unchecked.
            switch (mainWindow.setting.dImageHeightRatio.ToString())
            {
                case "1":
                    radioLogo0.IsChecked = true;
                    break;
                case "1.3":
                    radioLogo1.IsChecked = true;
                    break;
                case "1.6":
                    radioLogo2.IsChecked = true;
                    break;
                default:

                    break;
            }
            #endregion

            #region 검색 실행 순서 설정 불러오기

            // SearchTypeOrder must split on '_' into exactly three parts, such as
            // "Paper_Online_Union" → Paper → mode 0, or "Online_Paper_Union" → mode 1. A wrong
            // count, like "Paper_Online", or an unknown first part resets the live setting to
            // "Paper_Online_Union" and checks mode 0.
            string[] orders = mainWindow.setting.SearchTypeOrder.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            if (orders.Length == 3)
            {
                switch (orders[0])
                {
                    case "Paper":
                        radioSearchTypeOrderMode0.IsChecked = true;
                        break;
                    case "Online":
                        radioSearchTypeOrderMode1.IsChecked = true;
                        break;
                    default:
                        mainWindow.setting.SearchTypeOrder = "Paper_Online_Union";
                        radioSearchTypeOrderMode0.IsChecked = true;
                        break;
                }
            }
            else
            {
                mainWindow.setting.SearchTypeOrder = "Paper_Online_Union";
                radioSearchTypeOrderMode0.IsChecked = true;
            }

            #endregion

            #region 자동 메일 발송 주체 라디오 버튼 갱신
            if (mainWindow.setting.AutoMailServiceEnable)
            {
                tabItem5.Visibility = Visibility.Visible;

                // These controls bind against the window itself, which implements
                // INotifyPropertyChanged, so their bindings resolve to its properties.
                lbAutoMailGroup.DataContext = this;
                cbSelectMailGroup.DataContext = this;               
                
                btnAutoMailPreview.DataContext = this;

                btnUserSendMailPreview.DataContext = this;               
                btnUserSendMailSend.DataContext = this;

                // Adds 24 hour labels, "00" to "23", each zero-padded by "D2" and followed by a
                // suffix, so they sort and read in order.
                for (int i = 0; i < 24; i++)
                {
                    ccbSendTimes.Items.Add(i.ToString("D2")+"시");
                }

            }
            else
            {
                tabItem5.Visibility = Visibility.Collapsed;
            }
            #endregion

            #region 보도자료 설정 갱신
            // The press release group is visible only when the feature flag is set, and its
            // media-fix option is loaded only then.
            if (mainWindow.setting.PressReleaseEnable)
            {
                groupPressReleaseSetting.Visibility = Visibility.Visible;

                cbPressReleaseSearchMediaFixEnable.IsChecked = mainWindow.setting.PressReleaseSearchMediaFixEnable;
            }
            else
            {
                groupPressReleaseSetting.Visibility = Visibility.Collapsed;
            }
            #endregion

            tbPageNumberMarginValue.Text = mainWindow.setting.PageNumberBottomMargin.ToString();

            // 0 selects the rdX format; any other value selects rdXX.
            if (mainWindow.setting.PageNumberFormatMode == 0)
            {
                rdX.IsChecked = true;
            }
            else
            {
                rdXX.IsChecked = true;
            }

            if (mainWindow.setting.nArticleMoveHotkeyMode == 0)
            {
                radioArticleMoveHotkeyMode0.IsChecked = true;
            }
            else if (mainWindow.setting.nArticleMoveHotkeyMode == 1)
            {
                radioArticleMoveHotkeyMode1.IsChecked = true;
            }

            // Set last, after every control above has been filled from the stored settings.
            isInit = true;


        }

        #region 구버전 컨버팅 관련

        private void btnOpenLastWorking_Click(object sender, RoutedEventArgs e)
        {

            // The last backup is restored only when the user answers Yes; No leaves everything as
            // it is.
            if (CustomMessageBox.Show("이전 작업을 복구하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, true) == MessageBoxResult.Yes)
            {
                ScrapBackUpUtil.RestoreLastBackup();
            }
        }
        #endregion

        private void btnVersionInfo_Click(object sender, RoutedEventArgs e)
        {
            // Each handler writes its own action code to the action log before acting.
            Log4NetUtil.ActionLogWriteToFile("C-001-B-0022");

            VersionInfoDialog win = new VersionInfoDialog();
            win.Owner = this;
            win.ShowDialog();
        }

        private void btnTeamViewer_Click(object sender, RoutedEventArgs e)
        {
            string AppDirectoryPath;
            AppDirectoryPath = AppDomain.CurrentDomain.BaseDirectory;
            // Starts a remote-support executable that is expected in the application base
            // directory. With UseShellExecute on, output cannot be redirected, so both redirect
            // flags are off.
            ProcessStartInfo processStartInfo = new ProcessStartInfo(AppDirectoryPath + System.IO.Path.DirectorySeparatorChar + "TeamViewerQS.exe");
            processStartInfo.RedirectStandardError = false;
            processStartInfo.RedirectStandardOutput = false;
            processStartInfo.UseShellExecute = true;

            Process process = new Process();
            process.StartInfo = processStartInfo;
            // If the executable is missing or cannot start, the exception is traced and the click
            // does nothing visible.
            try
            {
                Log4NetUtil.ActionLogWriteToFile("C-001-B-0024");
                process.Start();
            }
            catch (Exception er)
            {
                Trace.WriteLine(er.Message);
            }
        }

        //원격 지원 실행
        private void btnAnyDesk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Log4NetUtil.ActionLogWriteToFile("C-001-B-0023");
                // Hands the download address to explorer.exe, which opens it with the system's
                // default handler. Failures are only traced.
                Process.Start("explorer.exe", "explorer.exe /open," + "\"" + @"https://get.anydesk.com/CLIENT_ID/RemoteSupport.exe" + "\"");
            }
            catch (Exception er)
            {
                Trace.WriteLine(er.Message);
            }
        }

        private void btnOpenConfigFolder_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-001-B-0020");
            // With shell execute, starting a folder path opens it in the file browser. Start is
            // called outside any try block, so an exception from it propagates out of the handler.
            ProcessStartInfo processStartInfo = new ProcessStartInfo(new Util().GetAppDataPath());
            processStartInfo.RedirectStandardError = false;
            processStartInfo.RedirectStandardOutput = false;
            processStartInfo.UseShellExecute = true;

            Process process = new Process();
            process.StartInfo = processStartInfo;
            process.Start();
        }

        private void btnCoverSetting_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-007-B-0001");
            // covEditDlg is cleared after the modal dialog closes, whichever result it returns.
            // The field therefore refers to a dialog only while one is open.
            covEditDlg = new CoverEditWindow(mainWindow, true);
            bool? bRet = covEditDlg.ShowDialog();
            if (bRet == true)
            {
                covEditDlg = null;
            }
            else
            {
                covEditDlg = null;
            }
        }

        private void btnTableSetting_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-007-B-0002");
            // The dialog result is read but no branch acts on it, so closing with OK or Cancel has
            // the same effect here.
            ScrapContensTableEditWindow customLayoutDialog = new ScrapContensTableEditWindow(mainWindow);
            bool? result = customLayoutDialog.ShowDialog();
            if (result == true)
            {

            }
        }

        private void cbRotateWhenLandscapeArticleToPage_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-B-0002");
            // Checkbox handlers write straight to mainWindow.setting on each click, so the change
            // applies to the live settings at once.
            mainWindow.setting.bAutoRotatePage = (bool)cbRotateWhenLandscapeArticleToPage.IsChecked;
        }

        private void cbDisableScrapArticleHighlightDataWhenSaveOrPrint_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-007-B-0004");
            mainWindow.setting.bDisableScrapArticleHighlightDataWhenSaveOrPrint = (bool)cbDisableScrapArticleHighlightDataWhenSaveOrPrint.IsChecked;
        }

        private void cbDisableSaveScrapArticleHighlightData_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-001-B-0006");
            mainWindow.setting.bDisableSaveScrapArticleHighlightData = (bool)cbDisableSaveScrapArticleHighlightData.IsChecked;
        }

        private void cbDisableSaveScrapOnlineArticleHighlightData_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-001-B-0007");
            mainWindow.setting.bDisableSaveScrapOnlineArticleHighlightData = (bool)cbDisableSaveScrapOnlineArticleHighlightData.IsChecked;
        }

        private void cbDisableOnlineSearchArticleHighlight_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-001-B-0008");
            mainWindow.setting.bDisableOnlineSearchArticleHighlight = (bool)cbDisableOnlineSearchArticleHighlight.IsChecked;
        }

        private void cbTypeArticleSaveFileName_Click(object sender, RoutedEventArgs e)
        {

        }

        private void radioArticleFileNameMode0_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-007-B-0005");
            // Mirrors the constructor rule: any named mode other than custom disables the custom
            // file-name box, leaving its text in place.
            mainWindow.setting.nTypeArticleSaveFileName = (int)TypeScrapSavingFileName.SearchKeyword;
            tbCustomArticleFileName.IsEnabled = false;
        }
    }
}
