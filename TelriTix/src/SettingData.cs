/*
 * Keeps the application's preferences in memory and mirrors every persisted change to INI storage
 * as soon as it is assigned. GetSettingData fills the backing fields straight from three stores
 * (the per-user Setting, the per-user ExSetting and the shared ExSetting), and each setter then
 * writes its new value back to the same store, section and key, so loader and setter must stay
 * paired. A few getters hide the stored value behind a public flag, the user-setting gate or a
 * token in the customisation info. Per-paper gamma values are kept in a dictionary and serialised
 * into one string property. ResetAllSettingData deletes the stores so that a later load falls back
 * to defaults.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Shapes;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TelriTix
{
    /// <summary>
    /// Holds the user preferences. Each setter writes its value immediately to an INI file, either
    /// the per-user "Setting", the per-user "ExSetting" or the shared "ExSetting". Some setters
    /// also raise PropertyChanged for bound UI. The user id comes from window.ui.strID, so window
    /// must be set before any setter runs.
    /// </summary>
    public class SettingData : INotifyPropertyChanged
    {
        /// <summary>
        /// Only the constructor assigns this, and calling the constructor without an argument
        /// leaves it null. Every persisted setter, both loader and reset, and the
        /// SearchResultGroupingEnable getter reach through it. The other getters and the gamma
        /// lookups do not, so an instance built without a window can still be read but not written
        /// or loaded.
        /// </summary>
        MainWindow window;

        /// <summary>
        /// Raised only by the setters that call OnPropertyChanged, which are a minority. Most
        /// setters persist their value without notifying anyone, so a bound control updates only
        /// for the properties that explicitly raise this event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The name is passed through unchanged. Callers supply their own property name as a string
        /// literal, so renaming a property also means editing the literal, or bindings silently
        /// stop receiving updates for it.
        /// </summary>
        public void OnPropertyChanged(string info)
        {
            // Checking for subscribers first avoids invoking a null delegate before any binding
            // has attached. This matters during early start-up, when setters may run before the UI
            // has subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }


        /// <summary>
        /// Field initialisers are the values seen before GetSettingData runs. The loader then
        /// overwrites many of them, sometimes with a fallback that differs from the initialiser. A
        /// fresh profile can therefore end up with values other than the ones written here.
        /// </summary>
        private bool _bAutoRotatePage = false;
        private bool _bScrapPageDefaultRotate = false;


        /// <summary>
        /// Enum defaults. The setters store the member name via ToString and the loader parses it
        /// back with Enum.Parse, replacing these only when the stored text is non-empty. Renaming
        /// an enum member breaks that round trip for existing files.
        /// </summary>
        private ArticleVAlignMode _DefaultArticleVAlignMode = ArticleVAlignMode.VCenter;
        private ArticleHAlignMode _DefaultArticleHAlignMode = ArticleHAlignMode.HCenter;

        private bool _OnlineArticleVAlignEnable = false;
        private ArticleVAlignMode _DefaultOnlineArticleVAlignMode = ArticleVAlignMode.VCenter;

        private bool _bDisableScrapArticleHighlightDataWhenSaveOrPrint = false;

        /// <summary>
        /// This is a public field that also backs the dImageHeightRatio property. Assigning the
        /// field directly changes the value in memory without writing ArticleLogoRatio to the INI,
        /// so only assignments through the property survive a restart.
        /// </summary>
        public double _dImageHeightRatio = 1.0;

        private bool _bEnableArticlePrintAutoRotatePaper = true;
        private bool _bEnableOnlineArticlePrintAlignTop = false;

        private bool _bDisableSaveScrapArticleHighlightData = false;
        /// <summary>
        /// Both this initialiser and the loader's fallback are true. The option therefore starts
        /// switched on for a new profile, unlike its neighbours, which start false.
        /// </summary>
        private bool _bDisableSaveScrapOnlineArticleHighlightData = true;
        private bool _bDisableOnlineSearchArticleHighlight = false;

        private int _nTypeArticleSaveFileName = 0;
        /// <summary>
        /// A file-name template made of %%NAME%% placeholders joined by underscores. The loader
        /// keeps this template whenever the stored string is empty, so blanking the key restores it
        /// on the next start.
        /// </summary>
        private string _strCustomArticleSaveFileName = "%%MEDIA%%_%%TITLE%%_%%PAGE%%_%%DATE%%";
        private bool _bArticleSaveFileNameIndexEnable = false;
        private string _strLastArticleSaveFileExt = ".jpg";

        /// <summary>
        /// The loader's fallback for StartupMode is also 3, so a missing key and a fresh instance
        /// agree on this value.
        /// </summary>
        private int _nStartupMode = 3;

        private int _PageNumberFormatMode = 0;
        /// <summary>
        /// All four page offsets start at 37 here, and the loader uses 37 as its fallback for each.
        /// Each offset has its own key, so the four can differ once they are saved.
        /// </summary>
        private int _nPageOffsetLeft = 37;
        private int _nPageOffsetTop = 37;
        private int _nPageOffsetRight = 37;
        private int _nPageOffsetBottom = 37;
        private bool _bPaperCenterView = false;

        private int _PageNumberFontSize = 10;
        /// <summary>
        /// The colours in this class are System.Drawing colours rather than WPF media colours,
        /// although WPF namespaces are imported too. They are saved as A,R,G,B text and restored
        /// through Util.StringToDColor.
        /// </summary>
        private System.Drawing.Color _PageNumberFontColor = System.Drawing.Color.Black;
        /// <summary>
        /// The same default font literal is repeated in many initialisers, in the online-view
        /// getter and in several loader fallbacks. Changing the default font means updating every
        /// copy, or different features will start with different fonts.
        /// </summary>
        private string _PageNumberFontName = "맑은 고딕";
        /// <summary>
        /// The default page-number template. Setting PageNumberFormatMode to 0 or 1 replaces this
        /// string with one of two fixed templates and persists it. The loader, however, restores
        /// whatever string was saved.
        /// </summary>
        private string _PageNumberFormat = "- CUR -";
        private int _PageNumberBottomMargin = 25;

        private bool _bScrapToCategoryGroup = false;


        private bool _bTextboxArticleOutlineEnable = false;
        private bool _bImageArticleOutlineEnable = false;
        private bool _bArticleSaveOutlineEnable = false;
        private System.Drawing.Color _colorArticleOutline = System.Drawing.Color.Black;
        /// <summary>
        /// Loaded with float.Parse and a text fallback of "1.0", which matches this initialiser of
        /// 1.
        /// </summary>
        private float _fArticleOutlineThickness = 1;
        private int _nArticleOutlineMargin = 0;

        /// <summary>
        /// The on-page outline colour and thickness are separate from the save/print outline
        /// settings above. Each pair has its own key and its own fallback, so changing one does not
        /// affect the other.
        /// </summary>
        private System.Drawing.Color _colorArticleOutlineOnPage = System.Drawing.Color.LightGray;
        private float _fArticleOutlineThicknessOnPage = 1;

        /// <summary>
        /// Stored as text and read back with double.Parse, with "15.0" as the fallback when the key
        /// is missing.
        /// </summary>
        private double _dShowArticleInfoFontSize = 15;
        private string _strShowArticleInfoFontName = "맑은 고딕";
        private bool _bShowArticleInfoFontBold = true;

        private bool _bScrapGroupSelectWindowEnable = false;

        private bool _bOnlineArticle2LineTo1Line = false;
        private bool _bOnlineArticleScrapInsertURLEnable = false;

        private bool _bLoadDefault5mzFileEnable = false;

        private bool _bPrintingMarginFrontBackModeEnable = false;
        private bool _bHighlightPrintEnable = false;
        private bool _bHighlightPremiumUploadDisable = false;
        private bool _bCoverPrintEnable = false;
        private bool _bTablePrintEnable = false;
        private bool _bPageNumberPrintEnable = false;
        private int _nPageNumberPrintStartOffset = 0;
        private bool _bArticleOutlinePrintEnable = false;
        private bool _bRotatePagePrintDirectionLeft = false;
        private bool _bArticleOutlineOnPaperEnable = false;
        private bool _bPrintPageCountAddPrePage = false;

        private bool _bTexboxArticleDefaulFontBold = false;
        private bool _bTexboxArticleDefaulFontltalic = false;
        private bool _bTexboxArticleDefaulFontUnderline = false;


        /// <summary>
        /// These two live in the shared ExSetting store rather than the per-user one. The loader's
        /// fallback text "2.0" matches this initialiser.
        /// </summary>
        private double _dExtentedArticleOutpuImageRatio = 2.0;
        private bool _bExtentedArticleOutpuImageCheck = false;
        private bool _bScrapListIconButtonEnable = false;

        /// <summary>
        /// Backs the property bCompatibleUse. The property name differs from this field and from
        /// the IECompatibleUse key. The loader's fallback is true, the same as this initialiser.
        /// </summary>
        private bool _bIECompatibleUse = true;
        private bool _bExtentedArticleAlignUsePaperArticleAlignMode = false;

        private string _strExtentedArticleTitleDefaultFontName = "맑은 고딕";
        private int _nExtentedArticleTitleDefaultFontSize = 17;
        private System.Drawing.Color _colExtentedArticleTitleDefaultFontColor = System.Drawing.Color.Black;

        private string _strExtentedArticleDateDefaultFontName = "맑은 고딕";
        private int _nExtentedArticleDateDefaultFontSize = 10;
        private System.Drawing.Color _colExtentedArticleDateDefaultFontColor = System.Drawing.Color.Black;

        private string _strExtentedArticleContentsDefaultFontName = "맑은 고딕";
        private int _nExtentedArticleContentsDefaultFontSize = 17;
        private System.Drawing.Color _colExtentedArticleContentsDefaultFontColor = System.Drawing.Color.Black;
        /// <summary>
        /// The loader reads this value from a key whose name contains ParagraphLineSpace, with a
        /// fallback of 18. The separate paragraph-space value below falls back to 8.
        /// </summary>
        private int _nExtentedArticleContentsDefaultLineSpace = 18;
        private int _nExtentedArticleContentsDefaultParagraphSpace = 8;

        private int _nExtentedArticleImageInsertWidth = 300;
        private int _nExtentedArticleImageInsertHeight = 600;
        private int _nExtentedArticleMaxWidthSizeRatio = 100;

        private string _strOnlineArticleViewContentsDefaultFontName = "맑은 고딕";
        private int _nOnlineArticleViewContentsDefaultFontSize = 12;
        private System.Drawing.Color _colOnlineArticleViewContentsDefaultFontColor = System.Drawing.Color.Black;
        private int _nOnlineArticleViewContentsDefaultParagraphLineSpace = 10;
        /// <summary>
        /// These online-view initialisers equal both the fixed values the getters return while the
        /// user setting is off and the loader fallbacks. All three sources agree until a user saves
        /// something different.
        /// </summary>
        private int _nOnlineArticleViewContentsDefaultLineSpace = 180;
        private int _nOnlineArticleViewMargin = 10;
        private bool _bOnlineArticleViewContentsParagraphIntent = false;

        /// <summary>
        /// A public field with no persistence. Nothing in this class assigns it. It gates the
        /// EnableIncludeDaumArticle getter, which reads false while this is false.
        /// </summary>
        public  bool NaverMediaEnable = false;
        private bool _bOnlineArticleViewUserSettingEnable = false;

        private bool _bExtendedArticleEditWindowTimeEnable = true;
        private bool _bSearchAdvanceGuideShowEnable = true;

        private string _strTextboxArticleDefaultFontName = "맑은 고딕";
        private int _nTextboxArticleDefaultFontSize = 20;

        /// <summary>
        /// Both keys start empty. Unlike fields that keep their initialiser when the stored text is
        /// empty, the loader assigns these exactly as read.
        /// </summary>
        private string _strCurrentScrapBookKey = "";
        private string _strCurrentShareWorkFileKey = "";
        private bool _bDisableMagneticMoveOnScrapPage = false;
        private bool _bShowResizingArticleContents = true;
        private bool _bEnableScrapPageSaveToArticleTitle = false;


        private int _nPaperSearchArticleEnableMode = 0;
        private int _nOnlineSearchArticleEnableMode = 1;

        private string _strEditorName = "";
        private string _strEditorDepart = "";
        private string _strEditorDesc = "";

        /// <summary>
        /// From here on, several public flags are plain fields with no INI key. A few of them gate
        /// getters further down, which is the only way this class reads them.
        /// </summary>
        public bool HiddenFunctionEnable = false;
        private bool _bEnableShortLinkOnExcel = false;
        public bool AddStockImageEnable = false;
        private bool _bEnableExSubTitleMode = false;
        private bool _bEnableImageArticleResize = false;

        private bool _bExcelIncludeSubArticle = false;
        private bool _bEnableUserMediaCategory = false;


        /// <summary>
        /// Lives in the shared ExSetting store. The loader's fallback is true, matching this
        /// initialiser, and the property raises PropertyChanged when it is set.
        /// </summary>
        private bool _EnableUseOrgArticleImageOnMultiEdit = true;

        private bool _ScrapPageGridPointViewEnable = true;

        private int _nArticleDoubleClickFuncMode = 0;

        private bool _UseGroupArticle = false;
        private bool _UseGroupArticleHide = false;

        /// <summary>
        /// These ten filter flags are saved to and loaded from the SearchFilter section of the
        /// per-user ExSetting. Except3 and Except4 also read false whenever
        /// IsSearchVideoFilterEnable is off.
        /// </summary>
        private bool _UseArticle_Except_Keyword1 = false;
        private bool _UseArticle_Except_Keyword2 = false;
        private bool _UseArticle_Except_Keyword3 = false;
        private bool _UseArticle_Except_Keyword4 = false;
        private bool _UseArticle_Except_Advertisement1 = false;
        private bool _UseArticle_Except_Advertisement2 = false;
        private bool _UseArticle_Except1 = false;
        private bool _UseArticle_Except2 = false;
        private bool _UseArticle_Except3 = false;
        private bool _UseArticle_Except4 = false;

        public bool UseOnlineArticleImageProxy = false;

        public bool UseSearchResultSameArticleFilteringDisable = false;

        private bool _SearchResultSameArticleFilteringDisable = false;

        public bool IsSearchVideoFilterEnable = false;


        public bool IsYonhapnewsOn = false;


        public bool DNAiEnable = false;

        public bool PressReleaseEnable = false;
        /// <summary>
        /// Backs nMarkerDefaultMode, which is exposed much further down. The loader reads it from
        /// the ScrapArticle section with a fallback of 0.
        /// </summary>
        private int _nMarkerDefaultMode = 0;



        private bool _ScrapListCloudSyncEnable = false;

        private bool _ArticleDuplicateScrapEnable = false;
        private bool _ScrapPageDropModeSelectEnable = false;

        private bool _ShowSearchArticleContentsEnable = false;
        public bool AutoMailServiceEnable = false;

        /// <summary>
        /// Saved to the per-user ExSetting under the Premium section. The loader passes false
        /// explicitly as the fallback.
        /// </summary>
        private bool _PremiumUploadArticleFileParallelDisable = false;

        private bool _RelatedArticlePlacementEnable = false;

        /// <summary>
        /// Lives in the shared ExSetting under a section named Fennevel. The section name must stay
        /// as written for existing files to be read.
        /// </summary>
        private bool _UseSharedNetworkFolder = false;

        private bool _bExtentedArticleExMediaEnable = false;
        private bool _bArticleTimePrint = false;


        private bool _SimilarRelateArticleScrapEnable = false;

        /// <summary>
        /// These public fields are neither loaded nor saved here, so each run starts from these
        /// initialisers. After that they hold whatever other code assigns.
        /// </summary>
        public bool EnableArticleListToWordCloud = false;
        public bool EnablePaperArticleUpdateCheck = false;
        public bool EnableSearchAdArticleFilter = false;
        public bool EnablePDFArticleTextSearchEnable = false;
        public bool EnablePaperArticleCopyText = false;
        public bool EnableTimeSearch = false;
        public bool isCSVSave = false;
        public int divideCnt = 0;
        public bool isDivideAuto = false;
        public bool isDivideCalled = false;
        public bool isMultiEditDivided = false;

        /// <summary>
        /// Only the window is stored here; no values are read from the INI files. A caller needs to
        /// run GetSettingData after construction before the persisted preferences are available.
        /// </summary>
        public SettingData(MainWindow _window = null)
        {
            window = _window;
        }

        /// <summary>
        /// Saved to the ScrapEdit section of the per-user Setting and loaded without an explicit
        /// fallback. Each assignment constructs a fresh INI object and writes one key, and every
        /// persisted setter below follows the same pattern.
        /// </summary>
        public bool bAutoRotatePage
        {
            get
            {
                return _bAutoRotatePage;
            }
            set
            {
                _bAutoRotatePage = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ScrapEdit", "AutoRotatePage", _bAutoRotatePage);
            }
        }

        /// <summary>
        /// Loaded from the same ScrapEdit section as bAutoRotatePage, again without an explicit
        /// fallback.
        /// </summary>
        public bool bScrapPageDefaultRotate
        {
            get
            {
                return _bScrapPageDefaultRotate;
            }
            set
            {
                _bScrapPageDefaultRotate = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ScrapEdit", "ScrapPageDefaultRotate", _bScrapPageDefaultRotate);
            }
        }

        /// <summary>
        /// Saved as the enum member name. When the stored text is empty, the loader skips
        /// Enum.Parse and the VCenter initialiser stays in place.
        /// </summary>
        public ArticleVAlignMode DefaultArticleVAlignMode
        {
            get
            {
                return _DefaultArticleVAlignMode;
            }
            set
            {
                _DefaultArticleVAlignMode = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ScrapEdit", "DefaultArticleVAlignMode", _DefaultArticleVAlignMode.ToString());
            }
        }

        /// <summary>
        /// Saved and loaded the same way as the vertical mode. An empty stored name leaves the
        /// HCenter initialiser in place.
        /// </summary>
        public ArticleHAlignMode DefaultArticleHAlignMode
        {
            get
            {
                return _DefaultArticleHAlignMode;
            }
            set
            {
                _DefaultArticleHAlignMode = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ScrapEdit", "DefaultArticleHAlignMode", _DefaultArticleHAlignMode.ToString());
            }
        }

        /// <summary>
        /// Loaded from ScrapEdit without a fallback. It is independent of the two default alignment
        /// modes above.
        /// </summary>
        public bool OnlineArticleVAlignEnable
        {
            get
            {
                return _OnlineArticleVAlignEnable;
            }
            set
            {
                _OnlineArticleVAlignEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ScrapEdit", "OnlineArticleVAlignEnable", _OnlineArticleVAlignEnable);
            }
        }

        /// <summary>
        /// This has its own key, separate from DefaultArticleVAlignMode. It is loaded with the same
        /// empty-string guard before Enum.Parse.
        /// </summary>
        public ArticleVAlignMode DefaultOnlineArticleVAlignMode
        {
            get
            {
                return _DefaultOnlineArticleVAlignMode;
            }
            set
            {
                _DefaultOnlineArticleVAlignMode = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ScrapEdit", "DefaultOnlineArticleVAlignMode", _DefaultOnlineArticleVAlignMode.ToString());
            }
        }

        /// <summary>
        /// The key ArticleLogoRatio differs from the property name. The value is written with
        /// ToString and read back with double.Parse, with "1.0" as the fallback.
        /// </summary>
        public double dImageHeightRatio
        {
            get
            {
                return _dImageHeightRatio;
            }
            set
            {
                _dImageHeightRatio = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ScrapArticle", "ArticleLogoRatio", _dImageHeightRatio.ToString());
            }
        }

        /// <summary>
        /// This is distinct from bDisableSaveScrapArticleHighlightData, although both keys live in
        /// the ScrapArticle section. Neither is loaded with an explicit fallback.
        /// </summary>
        public bool bDisableScrapArticleHighlightDataWhenSaveOrPrint
        {
            get
            {
                return _bDisableScrapArticleHighlightDataWhenSaveOrPrint;
            }
            set
            {
                _bDisableScrapArticleHighlightDataWhenSaveOrPrint = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ScrapArticle", "DisableScrapArticleHighlightDataWhenSaveOrPrint", _bDisableScrapArticleHighlightDataWhenSaveOrPrint);
            }
        }



        /// <summary>
        /// The loader passes true as the fallback, matching this field's initialiser, so the option
        /// is on in a fresh profile.
        /// </summary>
        public bool bEnableArticlePrintAutoRotatePaper
        {
            get
            {
                return _bEnableArticlePrintAutoRotatePaper;
            }
            set
            {
                _bEnableArticlePrintAutoRotatePaper = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("Article", "EnableArticlePrintAutoRotatePaper", _bEnableArticlePrintAutoRotatePaper);
            }
        }

        /// <summary>
        /// The loader passes false explicitly. That gives the same result as the initialiser when
        /// the key is missing.
        /// </summary>
        public bool bEnableOnlineArticlePrintAlignTop
        {
            get
            {
                return _bEnableOnlineArticlePrintAlignTop;
            }
            set
            {
                _bEnableOnlineArticlePrintAlignTop = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("Article", "EnableOnlineArticlePrintAlignTop", _bEnableOnlineArticlePrintAlignTop);
            }
        }


        /// <summary>
        /// Saved and loaded in the ScrapArticle section. The loader gives no explicit fallback.
        /// </summary>
        public bool bDisableSaveScrapArticleHighlightData
        {
            get
            {
                return _bDisableSaveScrapArticleHighlightData;
            }
            set
            {
                _bDisableSaveScrapArticleHighlightData = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ScrapArticle", "DisableSaveScrapArticleHighlightData", _bDisableSaveScrapArticleHighlightData);
            }
        }

        /// <summary>
        /// Both the initialiser and the loader fallback are true, so this stays enabled until it is
        /// explicitly switched off and saved.
        /// </summary>
        public bool bDisableSaveScrapOnlineArticleHighlightData
        {
            get
            {
                return _bDisableSaveScrapOnlineArticleHighlightData;
            }
            set
            {
                _bDisableSaveScrapOnlineArticleHighlightData = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ScrapArticle", "DisableSaveScrapOnlineArticleHighlightData", _bDisableSaveScrapOnlineArticleHighlightData);
            }
        }
        /// <summary>
        /// Stored in the SearchOption section rather than with the other highlight keys in
        /// ScrapArticle. The loader reads from the same section.
        /// </summary>
        public bool bDisableOnlineSearchArticleHighlight
        {
            get
            {
                return _bDisableOnlineSearchArticleHighlight;
            }
            set
            {
                _bDisableOnlineSearchArticleHighlight = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("SearchOption", "DisableOnlineSearchArticleHighlight", _bDisableOnlineSearchArticleHighlight);
            }
        }
        /// <summary>
        /// A mode number for which this class defines no meaning or range. Any integer is stored as
        /// given, and the loader reads it back without an explicit fallback.
        /// </summary>
        public int nTypeArticleSaveFileName
        {
            get
            {
                return _nTypeArticleSaveFileName;
            }
            set
            {
                _nTypeArticleSaveFileName = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("SaveOption", "TypeArticleSaveFileName", _nTypeArticleSaveFileName);
            }
        }
        /// <summary>
        /// The loader ignores an empty stored value. Clearing this key in the file therefore brings
        /// back the placeholder template at the next start instead of an empty name.
        /// </summary>
        public string strCustomArticleSaveFileName
        {
            get
            {
                return _strCustomArticleSaveFileName;
            }
            set
            {
                _strCustomArticleSaveFileName = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("SaveOption", "CustomArticleSaveFileName", _strCustomArticleSaveFileName);
            }
        }
        /// <summary>
        /// Saved to SaveOption and loaded without an explicit fallback.
        /// </summary>
        public bool bArticleSaveFileNameIndexEnable
        {
            get
            {
                return _bArticleSaveFileNameIndexEnable;
            }
            set
            {
                _bArticleSaveFileNameIndexEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("SaveOption", "ArticleSaveFileNameIndexEnable", _bArticleSaveFileNameIndexEnable);
            }
        }

        /// <summary>
        /// Starts as ".jpg". As with the custom file name, an empty stored value leaves this
        /// default in place on load.
        /// </summary>
        public string strLastArticleSaveFileExt
        {
            get
            {
                return _strLastArticleSaveFileExt;
            }
            set
            {
                _strLastArticleSaveFileExt = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("SaveOption", "LastArticleSaveFileExt", _strLastArticleSaveFileExt);
            }
        }

        /// <summary>
        /// The loader's fallback is 3, matching the initialiser.
        /// </summary>
        public int nStartupMode
        {
            get
            {
                return _nStartupMode;
            }
            set
            {
                _nStartupMode = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("SaveOption", "StartupMode", _nStartupMode);
            }
        }

        /// <summary>
        /// Each offset has its own key in ScrapPaperOption and falls back to 37. Setting one offset
        /// writes only that key.
        /// </summary>
        public int nPageOffsetLeft
        {
            get
            {
                return _nPageOffsetLeft;
            }
            set
            {
                _nPageOffsetLeft = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ScrapPaperOption", "PageOffsetLeft", _nPageOffsetLeft);
            }
        }

        /// <summary>
        /// Loaded with fallback 37, like the other three offsets.
        /// </summary>
        public int nPageOffsetTop
        {
            get
            {
                return _nPageOffsetTop;
            }
            set
            {
                _nPageOffsetTop = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ScrapPaperOption", "PageOffsetTop", _nPageOffsetTop);
            }
        }

        /// <summary>
        /// Loaded with fallback 37, like the other three offsets.
        /// </summary>
        public int nPageOffsetRight
        {
            get
            {
                return _nPageOffsetRight;
            }
            set
            {
                _nPageOffsetRight = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ScrapPaperOption", "PageOffsetRight", _nPageOffsetRight);
            }
        }

        /// <summary>
        /// Loaded with fallback 37, like the other three offsets.
        /// </summary>
        public int nPageOffsetBottom
        {
            get
            {
                return _nPageOffsetBottom;
            }
            set
            {
                _nPageOffsetBottom = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ScrapPaperOption", "PageOffsetBottom", _nPageOffsetBottom);
            }
        }

        /// <summary>
        /// Loaded with a fallback of 10, matching the initialiser.
        /// </summary>
        public int PageNumberFontSize
        {
            get
            {
                return _PageNumberFontSize;
            }
            set
            {
                _PageNumberFontSize = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ScrapPage", "PageNumberFontSize", _PageNumberFontSize);
            }
        }

        /// <summary>
        /// This setter keeps the colour's alpha, unlike colorArticleOutline, whose setter always
        /// writes 255. A translucent page-number colour therefore survives a save.
        /// </summary>
        public System.Drawing.Color PageNumberFontColor
        {
            get
            {
                return _PageNumberFontColor;
            }
            set
            {
                _PageNumberFontColor = value;
                // Colours are stored as "A,R,G,B" decimal text, e.g. opaque black becomes
                // "255,0,0,0". GetSettingData reads them back with Util.StringToDColor.
                string strColor = _PageNumberFontColor.A + "," + _PageNumberFontColor.R + "," + _PageNumberFontColor.G + "," + _PageNumberFontColor.B;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ScrapPage", "PageNumberFontColor", strColor);
            }
        }

        /// <summary>
        /// An empty stored name leaves the default font literal in place on load.
        /// </summary>
        public string PageNumberFontName
        {
            get
            {
                return _PageNumberFontName;
            }
            set
            {
                _PageNumberFontName = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ScrapPage", "PageNumberFontName", _PageNumberFontName);
            }
        }

        /// <summary>
        /// The loader assigns the mode straight to the field, so loading does not re-apply the
        /// template. For example, mode 1 saved alongside a hand-edited format string keeps that
        /// edited string after a restart, until the mode is assigned again.
        /// </summary>
        public int PageNumberFormatMode
        {
            get
            {
                return _PageNumberFormatMode;
            }
            set
            {
                _PageNumberFormatMode = value;
                // Choosing mode 0 or 1 also overwrites PageNumberFormat, which is saved too. Any
                // other mode leaves the current format string unchanged.
                switch (_PageNumberFormatMode)
                {
                    case 0:
                        PageNumberFormat = "- CUR -";
                        break;

                    case 1:
                        PageNumberFormat = "CUR / TOT";
                        break;
                }
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ScrapPage", "PageNumberFormatMode", _PageNumberFormatMode);
            }
        }

        /// <summary>
        /// This is also written as a side effect of setting PageNumberFormatMode. Assigning it
        /// directly leaves the stored mode number unchanged.
        /// </summary>
        public string PageNumberFormat
        {
            get
            {
                return _PageNumberFormat;
            }
            set
            {
                _PageNumberFormat = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ScrapPage", "PageNumberFormat", _PageNumberFormat);
            }
        }

        /// <summary>
        /// The loader's fallback is 25, matching the initialiser.
        /// </summary>
        public int PageNumberBottomMargin
        {
            get
            {
                return _PageNumberBottomMargin;
            }
            set
            {
                _PageNumberBottomMargin = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ScrapPage", "PageNumberBottomMargin", _PageNumberBottomMargin);
            }
        }


        /// <summary>
        /// The key name EditPaperCenterView differs from the property name, and it sits in the
        /// ScrapEdit section.
        /// </summary>
        public bool bPaperCenterView
        {
            get
            {
                return _bPaperCenterView;
            }
            set
            {
                _bPaperCenterView = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ScrapEdit", "EditPaperCenterView", _bPaperCenterView);
            }
        }

        /// <summary>
        /// Stored in the ScrapBook section, next to the current scrap book key.
        /// </summary>
        public bool bScrapToCategoryGroup
        {
            get
            {
                return _bScrapToCategoryGroup;
            }
            set
            {
                _bScrapToCategoryGroup = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ScrapBook", "ScrapToCategoryGroup", _bScrapToCategoryGroup);
            }
        }

        /// <summary>
        /// Stored in SaveOption and loaded without an explicit fallback.
        /// </summary>
        public bool bTextboxArticleOutlineEnable
        {
            get
            {
                return _bTextboxArticleOutlineEnable;
            }
            set
            {
                _bTextboxArticleOutlineEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                // This reads the value back through the getter, which returns the field just
                // assigned. It therefore writes the same value the other setters would.
                appSetting.SetBoolean("SaveOption", "TextboxArticleOutlineEnable", bTextboxArticleOutlineEnable);

            }
        }

        /// <summary>
        /// Stored in SaveOption, next to the textbox outline flag.
        /// </summary>
        public bool bImageArticleOutlineEnable
        {
            get
            {
                return _bImageArticleOutlineEnable;
            }
            set
            {
                _bImageArticleOutlineEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("SaveOption", "ImageArticleOutlineEnable", _bImageArticleOutlineEnable);

            }
        }

        /// <summary>
        /// Stored in SaveOption and loaded without an explicit fallback.
        /// </summary>
        public bool bArticleSaveOutlineEnable
        {
            get
            {
                return _bArticleSaveOutlineEnable;
            }
            set
            {
                _bArticleSaveOutlineEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("SaveOption", "ArticleSaveOutlineEnable", _bArticleSaveOutlineEnable);

            }
        }

        /// <summary>
        /// On load, a missing key is rebuilt as opaque black from Color.Black's channels, which
        /// matches this initialiser.
        /// </summary>
        public System.Drawing.Color colorArticleOutline
        {
            get
            {
                return _colorArticleOutline;
            }
            set
            {
                _colorArticleOutline = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                // Alpha is always written as 255, so any transparency in the chosen colour is lost
                // on save.
                appSetting.SetString("SaveOption", "ArticleOutlineColor", "255" + "," + _colorArticleOutline.R + "," + _colorArticleOutline.G + "," + _colorArticleOutline.B);
            }
        }

        /// <summary>
        /// Written with ToString and restored with float.Parse. A missing key falls back to the
        /// text "1.0".
        /// </summary>
        public float fArticleOutlineThickness
        {
            get
            {
                return _fArticleOutlineThickness;
            }
            set
            {
                _fArticleOutlineThickness = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("SaveOption", "ArticleOutlineThickness", _fArticleOutlineThickness.ToString());
            }
        }

        /// <summary>
        /// Written as the integer's text through SetString, while GetSettingData reads it with
        /// GetInteger and no explicit fallback.
        /// </summary>
        public int nArticleOutlineMargin
        {
            get
            {
                return _nArticleOutlineMargin;
            }
            set
            {
                _nArticleOutlineMargin = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("SaveOption", "ArticleOutlineMargin", _nArticleOutlineMargin.ToString());
            }
        }


        /// <summary>
        /// One of the setters that raises PropertyChanged, so bound on-page views receive the new
        /// colour at once. As with colorArticleOutline, the alpha written is always 255.
        /// </summary>
        public System.Drawing.Color colorArticleOutlineOnPage
        {
            get
            {
                return _colorArticleOutlineOnPage;
            }
            set
            {
                _colorArticleOutlineOnPage = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ScrapArticle", "ArticleOutlineColorOnPage", "255" + "," + _colorArticleOutlineOnPage.R + "," + _colorArticleOutlineOnPage.G + "," + _colorArticleOutlineOnPage.B);
                OnPropertyChanged("colorArticleOutlineOnPage");
            }
        }

        /// <summary>
        /// Raises PropertyChanged. The value is stored as text and restored with float.Parse,
        /// falling back to "1.0".
        /// </summary>
        public float fArticleOutlineThicknessOnPage
        {
            get
            {
                return _fArticleOutlineThicknessOnPage;
            }
            set
            {
                _fArticleOutlineThicknessOnPage = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ScrapArticle", "ArticleOutlineThicknessOnPage", _fArticleOutlineThicknessOnPage.ToString());
                OnPropertyChanged("fArticleOutlineThicknessOnPage");
            }
        }

        /// <summary>
        /// Raises PropertyChanged. The loader parses the stored text with double.Parse and falls
        /// back to "15.0".
        /// </summary>
        public double dShowArticleInfoFontSize
        {
            get
            {
                return _dShowArticleInfoFontSize;
            }
            set
            {
                _dShowArticleInfoFontSize = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ScrapArticle", "ShowArticleInfoFontSize", _dShowArticleInfoFontSize.ToString());
                OnPropertyChanged("dShowArticleInfoFontSize");
            }
        }

        /// <summary>
        /// On load, an empty name is replaced with the default font literal before assignment. That
        /// is the same literal this field starts with.
        /// </summary>
        public string strShowArticleInfoFontName
        {
            get
            {
                return _strShowArticleInfoFontName;
            }
            set
            {
                _strShowArticleInfoFontName = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ScrapArticle", "ShowArticleInfoFontName", _strShowArticleInfoFontName);
                OnPropertyChanged("strShowArticleInfoFontName");
            }
        }

        /// <summary>
        /// The loader's fallback is true, matching the initialiser. The setter raises
        /// PropertyChanged.
        /// </summary>
        public bool bShowArticleInfoFontBold
        {
            get
            {
                return _bShowArticleInfoFontBold;
            }
            set
            {
                _bShowArticleInfoFontBold = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ScrapArticle", "ShowArticleInfoFontBold", _bShowArticleInfoFontBold);
                OnPropertyChanged("bShowArticleInfoFontBold");
            }
        }

        /// <summary>
        /// Stored in the ScrapOption section, a section name used only by this key here.
        /// </summary>
        public bool bScrapGroupSelectWindowEnable
        {
            get
            {
                return _bScrapGroupSelectWindowEnable;
            }
            set
            {
                _bScrapGroupSelectWindowEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ScrapOption", "ScrapGroupSelectWindowEnable", _bScrapGroupSelectWindowEnable);
            }
        }


        /// <summary>
        /// Stored in the general Option section and loaded without a fallback.
        /// </summary>
        public bool bOnlineArticle2LineTo1Line
        {
            get
            {
                return _bOnlineArticle2LineTo1Line;
            }
            set
            {
                _bOnlineArticle2LineTo1Line = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("Option", "OnlineArticle2LineTo1Line", _bOnlineArticle2LineTo1Line);
            }
        }
        /// <summary>
        /// Stored in SearchOption even though the option concerns scrapping online articles. The
        /// loader reads the same section.
        /// </summary>
        public bool bOnlineArticleScrapInsertURLEnable
        {
            get
            {
                return _bOnlineArticleScrapInsertURLEnable;
            }
            set
            {
                _bOnlineArticleScrapInsertURLEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("SearchOption", "OnlineArticleScrapInsertURLEnable", _bOnlineArticleScrapInsertURLEnable);
            }
        }



        /// <summary>
        /// Stored in the general Option section, next to OnlineArticle2LineTo1Line.
        /// </summary>
        public bool bLoadDefault5mzFileEnable
        {
            get
            {
                return _bLoadDefault5mzFileEnable;
            }
            set
            {
                _bLoadDefault5mzFileEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("Option", "LoadDefault5mzFileEnable", _bLoadDefault5mzFileEnable);
            }
        }


        /// <summary>
        /// The print flags that follow are stored in the PrintOption section of the per-user
        /// Setting.
        /// </summary>
        public bool bPrintingMarginFrontBackModeEnable
        {
            get
            {
                return _bPrintingMarginFrontBackModeEnable;
            }
            set
            {
                _bPrintingMarginFrontBackModeEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("PrintOption", "PrintingMarginFrontBackModeEnable", _bPrintingMarginFrontBackModeEnable);
            }
        }

        /// <summary>
        /// The key is named HighlightEnable, which differs from the property name. The loader must
        /// use the key name.
        /// </summary>
        public bool bHighlightPrintEnable
        {
            get
            {
                return _bHighlightPrintEnable;
            }
            set
            {
                _bHighlightPrintEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("PrintOption", "HighlightEnable", _bHighlightPrintEnable);
            }
        }


        /// <summary>
        /// Stored in PremiumOption, a section used only by this key.
        /// </summary>
        public bool bHighlightPremiumUploadDisable
        {
            get
            {
                return _bHighlightPremiumUploadDisable;
            }
            set
            {
                _bHighlightPremiumUploadDisable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("PremiumOption", "HighlightPremiumUploadDisable", _bHighlightPremiumUploadDisable);
            }
        }




        /// <summary>
        /// The key is CoverEnable in PrintOption.
        /// </summary>
        public bool bCoverPrintEnable
        {
            get
            {
                return _bCoverPrintEnable;
            }
            set
            {
                _bCoverPrintEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("PrintOption", "CoverEnable", _bCoverPrintEnable);
            }
        }

        /// <summary>
        /// The key is TableEnable in PrintOption.
        /// </summary>
        public bool bTablePrintEnable
        {
            get
            {
                return _bTablePrintEnable;
            }
            set
            {
                _bTablePrintEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("PrintOption", "TableEnable", _bTablePrintEnable);
            }
        }

        /// <summary>
        /// The key is PageNumberEnable in PrintOption. The start offset below is a separate key.
        /// </summary>
        public bool bPageNumberPrintEnable
        {
            get
            {
                return _bPageNumberPrintEnable;
            }
            set
            {
                _bPageNumberPrintEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("PrintOption", "PageNumberEnable", _bPageNumberPrintEnable);
            }
        }
        /// <summary>
        /// The loader's fallback is 0, matching the initialiser.
        /// </summary>
        public int nPageNumberPrintStartOffset
        {
            get
            {
                return _nPageNumberPrintStartOffset;
            }
            set
            {
                _nPageNumberPrintStartOffset = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("PrintOption", "PageNumberPrintStartOffset", _nPageNumberPrintStartOffset);
            }
        }

        /// <summary>
        /// The key ArticleOutlineEnable in PrintOption is separate from the
        /// ArticleSaveOutlineEnable key in SaveOption.
        /// </summary>
        public bool bArticleOutlinePrintEnable
        {
            get
            {
                return _bArticleOutlinePrintEnable;
            }
            set
            {
                _bArticleOutlinePrintEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("PrintOption", "ArticleOutlineEnable", _bArticleOutlinePrintEnable);
            }
        }

        public bool bRotatePagePrintDirectionLeft
        {
            get
            {
                return _bRotatePagePrintDirectionLeft;
            }
            set
            {
                _bRotatePagePrintDirectionLeft = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("PrintOption", "RotatePagePrintDirectionLeft", _bRotatePagePrintDirectionLeft);
            }
        }


        /// <summary>
        /// Stored under ScrapEdit, although the neighbouring print flags use PrintOption. The
        /// setter raises PropertyChanged for bound views.
        /// </summary>
        public bool bArticleOutlineOnPaperEnable
        {
            get
            {
                return _bArticleOutlineOnPaperEnable;
            }
            set
            {
                _bArticleOutlineOnPaperEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ScrapEdit", "ArticleOutlineOnPaperEnable", _bArticleOutlineOnPaperEnable);
                OnPropertyChanged("bArticleOutlineOnPaperEnable");
            }
        }

        /// <summary>
        /// Stored in PrintOption and loaded without an explicit fallback.
        /// </summary>
        public bool bPrintPageCountAddPrePage
        {
            get
            {
                return _bPrintPageCountAddPrePage;
            }
            set
            {
                _bPrintPageCountAddPrePage = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("PrintOption", "PrintPageCountAddPrePage", _bPrintPageCountAddPrePage);
            }
        }

        /// <summary>
        /// Stored as text. The loader parses it with double.Parse and falls back to "2.0".
        /// </summary>
        public double dExtentedArticleOutpuImageRatio
        {
            get
            {
                return _dExtentedArticleOutpuImageRatio;
            }
            set
            {
                _dExtentedArticleOutpuImageRatio = value;
                // The shared ExSetting has no user id, so this value is common to all users on the
                // machine.
                INI appSetting = new INI("ExSetting");
                appSetting.SetString("ExtentedArticle", "OutputImageRatio", _dExtentedArticleOutpuImageRatio.ToString());
            }
        }

        /// <summary>
        /// Stored in the shared ExSetting, next to OutputImageRatio.
        /// </summary>
        public bool bExtentedArticleOutpuImageCheck
        {
            get
            {
                return _bExtentedArticleOutpuImageCheck;
            }
            set
            {
                _bExtentedArticleOutpuImageCheck = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetBoolean("ExtentedArticle", "OutputImageCheck", _bExtentedArticleOutpuImageCheck);
            }
        }

        /// <summary>
        /// Stored in the shared ExSetting with a load fallback of true.
        /// </summary>
        public bool bCompatibleUse
        {
            get
            {
                return _bIECompatibleUse;
            }
            set
            {
                _bIECompatibleUse = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetBoolean("ExtentedArticle", "IECompatibleUse", _bIECompatibleUse);
            }
        }

        /// <summary>
        /// Stored in the shared ExSetting, so one value applies to every user id on the machine.
        /// </summary>
        public bool bScrapListIconButtonEnable
        {
            get
            {
                return _bScrapListIconButtonEnable;
            }
            set
            {
                _bScrapListIconButtonEnable = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetBoolean("ScrapList", "ScrapListIconButtonEnable", _bScrapListIconButtonEnable);
            }
        }

        /// <summary>
        /// The extended-article defaults from here through the maximum width ratio all live in the
        /// ExtentedArticle section of the per-user Setting.
        /// </summary>
        public string strExtentedArticleTitleDefaultFontName
        {
            get
            {
                return _strExtentedArticleTitleDefaultFontName;
            }
            set
            {
                _strExtentedArticleTitleDefaultFontName = value;
                INI appSetting = new INI("Setting", window.ui.strID); ;
                appSetting.SetString("ExtentedArticle", "ExtentedArticleTitleDefaultFontName", _strExtentedArticleTitleDefaultFontName);
            }
        }

        /// <summary>
        /// The loader's fallback is 17, matching the initialiser.
        /// </summary>
        public int nExtentedArticleTitleDefaultFontSize
        {
            get
            {
                return _nExtentedArticleTitleDefaultFontSize;
            }
            set
            {
                _nExtentedArticleTitleDefaultFontSize = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ExtentedArticle", "ExtentedArticleTitleDefaultFontSize", _nExtentedArticleTitleDefaultFontSize);
            }
        }

        /// <summary>
        /// The alpha is kept when saving. An empty stored string on load leaves the Black
        /// initialiser in place.
        /// </summary>
        public System.Drawing.Color colExtentedArticleTitleDefaultFontColor
        {
            get
            {
                return _colExtentedArticleTitleDefaultFontColor;
            }
            set
            {
                _colExtentedArticleTitleDefaultFontColor = value;
                string strColor = _colExtentedArticleTitleDefaultFontColor.A + "," + _colExtentedArticleTitleDefaultFontColor.R + "," + _colExtentedArticleTitleDefaultFontColor.G + "," + _colExtentedArticleTitleDefaultFontColor.B;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ExtentedArticle", "ExtentedArticleTitleDefaultFontColor", strColor);

            }
        }

        /// <summary>
        /// An empty stored name keeps the default font literal on load.
        /// </summary>
        public string strExtentedArticleDateDefaultFontName
        {
            get
            {
                return _strExtentedArticleDateDefaultFontName;
            }
            set
            {
                _strExtentedArticleDateDefaultFontName = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ExtentedArticle", "ExtentedArticleDateDefaultFontName", _strExtentedArticleDateDefaultFontName);
            }
        }

        /// <summary>
        /// The loader's fallback is 10, matching the initialiser.
        /// </summary>
        public int nExtentedArticleDateDefaultFontSize
        {
            get
            {
                return _nExtentedArticleDateDefaultFontSize;
            }
            set
            {
                _nExtentedArticleDateDefaultFontSize = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ExtentedArticle", "ExtentedArticleDateDefaultFontSize", _nExtentedArticleDateDefaultFontSize);
            }
        }

        /// <summary>
        /// Saved as A,R,G,B text. An empty stored value keeps Black.
        /// </summary>
        public System.Drawing.Color colExtentedArticleDateDefaultFontColor
        {
            get
            {
                return _colExtentedArticleDateDefaultFontColor;
            }
            set
            {
                _colExtentedArticleDateDefaultFontColor = value;
                string strColor = _colExtentedArticleDateDefaultFontColor.A + "," + _colExtentedArticleDateDefaultFontColor.R + "," + _colExtentedArticleDateDefaultFontColor.G + "," + _colExtentedArticleDateDefaultFontColor.B;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ExtentedArticle", "ExtentedArticleDateDefaultFontColor", strColor);

            }
        }

        /// <summary>
        /// An empty stored name keeps the default font literal on load.
        /// </summary>
        public string strExtentedArticleContentsDefaultFontName
        {
            get
            {
                return _strExtentedArticleContentsDefaultFontName;
            }
            set
            {
                _strExtentedArticleContentsDefaultFontName = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ExtentedArticle", "ExtentedArticleContentsDefaultFontName", _strExtentedArticleContentsDefaultFontName);
            }
        }

        public int nExtentedArticleContentsDefaultFontSize
        {
            get
            {
                return _nExtentedArticleContentsDefaultFontSize;
            }
            set
            {
                _nExtentedArticleContentsDefaultFontSize = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ExtentedArticle", "ExtentedArticleContentsDefaultFontSize", _nExtentedArticleContentsDefaultFontSize);
            }
        }

        /// <summary>
        /// Saved as A,R,G,B text. An empty stored value keeps Black.
        /// </summary>
        public System.Drawing.Color colExtentedArticleContentsDefaultFontColor
        {
            get
            {
                return _colExtentedArticleContentsDefaultFontColor;
            }
            set
            {
                _colExtentedArticleContentsDefaultFontColor = value;
                string strColor = _colExtentedArticleContentsDefaultFontColor.A + "," + _colExtentedArticleContentsDefaultFontColor.R + "," + _colExtentedArticleContentsDefaultFontColor.G + "," + _colExtentedArticleContentsDefaultFontColor.B;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ExtentedArticle", "ExtentedArticleContentsDefaultFontColor", strColor);

            }
        }

        public int nExtentedArticleContentsDefaultLineSpace
        {
            get
            {
                return _nExtentedArticleContentsDefaultLineSpace;
            }
            set
            {
                _nExtentedArticleContentsDefaultLineSpace = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ExtentedArticle", "ExtentedArticleContentsDefaultParagraphLineSpace", _nExtentedArticleContentsDefaultLineSpace);
            }
        }

        /// <summary>
        /// The loader's fallback is 8, matching the initialiser.
        /// </summary>
        public int nExtentedArticleContentsDefaultParagraphSpace
        {
            get
            {
                return _nExtentedArticleContentsDefaultParagraphSpace;
            }
            set
            {
                _nExtentedArticleContentsDefaultParagraphSpace = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ExtentedArticle", "ExtentedArticleContentsDefaultParagraphSpace", _nExtentedArticleContentsDefaultParagraphSpace);
            }
        }

        /// <summary>
        /// The loader's fallback is 300, matching the initialiser.
        /// </summary>
        public int nExtentedArticleImageInsertWidth
        {
            get
            {
                return _nExtentedArticleImageInsertWidth;
            }
            set
            {
                _nExtentedArticleImageInsertWidth = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ExtentedArticle", "ExtentedArticleImageInsertWidth", _nExtentedArticleImageInsertWidth);
            }
        }

        /// <summary>
        /// The loader's fallback is 600, matching the initialiser.
        /// </summary>
        public int nExtentedArticleImageInsertHeight
        {
            get
            {
                return _nExtentedArticleImageInsertHeight;
            }
            set
            {
                _nExtentedArticleImageInsertHeight = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ExtentedArticle", "ExtentedArticleImageInsertHeight", _nExtentedArticleImageInsertHeight);
            }
        }

        /// <summary>
        /// The loader passes false explicitly, matching the initialiser.
        /// </summary>
        public bool bExtentedArticleAlignUsePaperArticleAlignMode
        {
            get
            {
                return _bExtentedArticleAlignUsePaperArticleAlignMode;
            }
            set
            {
                _bExtentedArticleAlignUsePaperArticleAlignMode = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ExtentedArticle", "ExtentedArticleAlignUsePaperArticleAlignMode", _bExtentedArticleAlignUsePaperArticleAlignMode);
            }
        }

        /// <summary>
        /// The loader's fallback is 100, matching the initialiser.
        /// </summary>
        public int nExtentedArticleMaxWidthSizeRatio
        {
            get
            {
                return _nExtentedArticleMaxWidthSizeRatio;
            }
            set
            {
                _nExtentedArticleMaxWidthSizeRatio = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ExtentedArticle", "ExtentedArticleMaxWidthSizeRatio", _nExtentedArticleMaxWidthSizeRatio);
            }
        }

        public string strOnlineArticleViewContentsDefaultFontName
        {
            get
            {
                // While the user setting is off, every online-view getter returns fixed values
                // (this font, 12, black, 10, 180, 10, false) and ignores the stored ones. The
                // setters still save the stored values.
                if (_bOnlineArticleViewUserSettingEnable == false)
                {
                    return "맑은 고딕";
                }
                return _strOnlineArticleViewContentsDefaultFontName;
            }
            set
            {
                _strOnlineArticleViewContentsDefaultFontName = value;
                // This key lives in the per-user ExSetting, matching exAppSetting in
                // GetSettingData.
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetString("OnlineArticleView", "OnlineArticleViewContentsDefaultFontName", _strOnlineArticleViewContentsDefaultFontName);
            }
        }

        public int nOnlineArticleViewContentsDefaultFontSize
        {
            get
            {
                if (_bOnlineArticleViewUserSettingEnable == false)
                {
                    return 12;
                }
                return _nOnlineArticleViewContentsDefaultFontSize;
            }
            set
            {
                _nOnlineArticleViewContentsDefaultFontSize = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetInteger("OnlineArticleView", "OnlineArticleViewContentsDefaultFontSize", _nOnlineArticleViewContentsDefaultFontSize);
            }
        }

        public System.Drawing.Color colOnlineArticleViewContentsDefaultFontColor
        {
            get
            {
                if (_bOnlineArticleViewUserSettingEnable == false)
                {
                    return System.Drawing.Color.Black;
                }
                return _colOnlineArticleViewContentsDefaultFontColor;
            }
            set
            {
                _colOnlineArticleViewContentsDefaultFontColor = value;
                string strColor = _colOnlineArticleViewContentsDefaultFontColor.A + "," + _colOnlineArticleViewContentsDefaultFontColor.R + "," + _colOnlineArticleViewContentsDefaultFontColor.G + "," + _colOnlineArticleViewContentsDefaultFontColor.B;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetString("OnlineArticleView", "OnlineArticleViewContentsDefaultFontColor", strColor);
            }
        }

        public int nOnlineArticleViewContentsDefaultParagraphLineSpace
        {
            get
            {
                if (_bOnlineArticleViewUserSettingEnable == false)
                {
                    return 10;
                }
                return _nOnlineArticleViewContentsDefaultParagraphLineSpace;
            }
            set
            {
                _nOnlineArticleViewContentsDefaultParagraphLineSpace = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetInteger("OnlineArticleView", "OnlineArticleViewContentsDefaultParagraphLineSpace", _nOnlineArticleViewContentsDefaultParagraphLineSpace);
            }
        }

        public int nOnlineArticleViewContentsDefaultLineSpace
        {
            get
            {
                if (_bOnlineArticleViewUserSettingEnable == false)
                {
                    return 180;
                }
                return _nOnlineArticleViewContentsDefaultLineSpace;
            }
            set
            {
                _nOnlineArticleViewContentsDefaultLineSpace = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetInteger("OnlineArticleView", "OnlineArticleViewContentsDefaultLineSpace", _nOnlineArticleViewContentsDefaultLineSpace);
            }
        }

        public int nOnlineArticleViewMargin
        {
            get
            {
                if (_bOnlineArticleViewUserSettingEnable == false)
                {
                    return 10;
                }
                return _nOnlineArticleViewMargin;
            }
            set
            {
                _nOnlineArticleViewMargin = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                // Written as text with SetString, while the loader reads it with GetInteger and a
                // fallback of 10.
                appSetting.SetString("OnlineArticleView", "OnlineArticleViewMargin", _nOnlineArticleViewMargin.ToString());
            }
        }


        /// <summary>
        /// The property name says Indent but the field and INI key use "Intent"; the key must keep
        /// that spelling to read existing files.
        /// </summary>
        public bool bOnlineArticleViewContentsParagraphIndent
        {
            get
            {
                if (_bOnlineArticleViewUserSettingEnable == false)
                {
                    return false;
                }
                return _bOnlineArticleViewContentsParagraphIntent;
            }
            set
            {
                _bOnlineArticleViewContentsParagraphIntent = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("OnlineArticleView", "OnlineArticleViewContentsParagraphIntent", _bOnlineArticleViewContentsParagraphIntent);
            }
        }

        /// <summary>
        /// This is the gate checked by all seven online-view getters above. Setting it raises no
        /// PropertyChanged, so no binding is told that those gated values may now read differently.
        /// </summary>
        public bool bOnlineArticleViewUserSettingEnable
        {
            get
            {
                return _bOnlineArticleViewUserSettingEnable;
            }
            set
            {
                _bOnlineArticleViewUserSettingEnable = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("OnlineArticleView", "OnlineArticleViewUserSettingEnable", _bOnlineArticleViewUserSettingEnable);
            }
        }

        /// <summary>
        /// The section is spelled ExtendedArticle here, unlike the ExtentedArticle sections
        /// elsewhere. The loader uses this same spelling, with a fallback of true.
        /// </summary>
        public bool bExtendedArticleEditWindowTimeEnable
        {
            get
            {
                return _bExtendedArticleEditWindowTimeEnable;
            }
            set
            {
                _bExtendedArticleEditWindowTimeEnable = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("ExtendedArticle", "ExtendedArticleEditWindowTimeEnable", _bExtendedArticleEditWindowTimeEnable);
            }
        }

        /// <summary>
        /// Stored in the Search section of the per-user ExSetting. The loader falls back to true.
        /// </summary>
        public bool bSearchAdvanceGuideShowEnable
        {
            get
            {
                return _bSearchAdvanceGuideShowEnable;
            }
            set
            {
                _bSearchAdvanceGuideShowEnable = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("Search", "SearchAdvanceGuideShowEnable", _bSearchAdvanceGuideShowEnable);
            }
        }

        /// <summary>
        /// Stored in the ScrapArticle section of the per-user Setting. The key must keep exactly
        /// the spelling the property uses.
        /// </summary>
        public bool bTexboxArticleDefaulFontBold
        {
            get
            {
                return _bTexboxArticleDefaulFontBold;
            }
            set
            {
                _bTexboxArticleDefaulFontBold = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ScrapArticle", "TexboxArticleDefaulFontBold", _bTexboxArticleDefaulFontBold);
            }
        }

        public bool bTexboxArticleDefaulFontltalic
        {
            get
            {
                return _bTexboxArticleDefaulFontltalic;
            }
            set
            {
                _bTexboxArticleDefaulFontltalic = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ScrapArticle", "TexboxArticleDefaulFontltalic", _bTexboxArticleDefaulFontltalic);
            }
        }

        public bool bTexboxArticleDefaulFontUnderline
        {
            get
            {
                return _bTexboxArticleDefaulFontUnderline;
            }
            set
            {
                _bTexboxArticleDefaulFontUnderline = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ScrapArticle", "TexboxArticleDefaulFontUnderline", _bTexboxArticleDefaulFontUnderline);
            }
        }

        /// <summary>
        /// On load, an empty stored name falls back to the default font literal.
        /// </summary>
        public string strTextboxArticleDefaultFontName
        {
            get
            {
                return _strTextboxArticleDefaultFontName;
            }
            set
            {
                _strTextboxArticleDefaultFontName = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ScrapArticle", "TextboxArticleDefaultFontName", _strTextboxArticleDefaultFontName);
            }
        }

        /// <summary>
        /// The loader's fallback is 20, matching the initialiser.
        /// </summary>
        public int nTextboxArticleDefaultFontSize
        {
            get
            {
                return _nTextboxArticleDefaultFontSize;
            }
            set
            {
                _nTextboxArticleDefaultFontSize = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ScrapArticle", "TextboxArticleDefaultFontSize", _nTextboxArticleDefaultFontSize);
            }
        }

        /// <summary>
        /// Loaded exactly as stored, including empty, with no fallback text.
        /// </summary>
        public string strCurrentScrapBookKey
        {
            get
            {
                return _strCurrentScrapBookKey;
            }
            set
            {
                _strCurrentScrapBookKey = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ScrapBook", "CurrentScrapBookKey", _strCurrentScrapBookKey);
            }
        }

        /// <summary>
        /// Loaded exactly as stored, with no fallback text, like the scrap book key.
        /// </summary>
        public string strCurrentShareWorkFileKey
        {
            get
            {
                return _strCurrentShareWorkFileKey;
            }
            set
            {
                _strCurrentShareWorkFileKey = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ShareWorkFile", "CurrentShareWorkFileKey", _strCurrentShareWorkFileKey);
            }
        }

        /// <summary>
        /// Stored in ScrapEdit and loaded without an explicit fallback.
        /// </summary>
        public bool bDisableMagneticMoveOnScrapPage
        {
            get
            {
                return _bDisableMagneticMoveOnScrapPage;
            }
            set
            {
                _bDisableMagneticMoveOnScrapPage = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ScrapEdit", "DisableMagneticMoveOnScrapPage", _bDisableMagneticMoveOnScrapPage);
            }
        }



        /// <summary>
        /// The loader's fallback is true, matching the initialiser.
        /// </summary>
        public bool bShowResizingArticleContents
        {
            get
            {
                return _bShowResizingArticleContents;
            }
            set
            {
                _bShowResizingArticleContents = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ScrapEdit", "ShowResizingArticleContents", _bShowResizingArticleContents);
            }
        }

        /// <summary>
        /// Stored in SaveOption and loaded without an explicit fallback.
        /// </summary>
        public bool bEnableScrapPageSaveToArticleTitle
        {
            get
            {
                return _bEnableScrapPageSaveToArticleTitle;
            }
            set
            {
                _bEnableScrapPageSaveToArticleTitle = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("SaveOption", "EnableScrapPageSaveToArticleTitle", _bEnableScrapPageSaveToArticleTitle);
            }
        }


        /// <summary>
        /// These search modes are kept in memory only; their setters write nothing to the INI
        /// files.
        /// </summary>
        public int nPaperSearchArticleEnableMode
        {
            get
            {
                return _nPaperSearchArticleEnableMode;
            }
            set
            {
                _nPaperSearchArticleEnableMode = value;
            }
        }

        public int nOnlineSearchArticleEnableMode
        {
            get
            {
                return _nOnlineSearchArticleEnableMode;
            }
            set
            {
                _nOnlineSearchArticleEnableMode = value;
            }
        }


        /// <summary>
        /// Stored in the shared ExSetting, so one set of editor details applies to every user id.
        /// The loader assigns the raw strings without any empty check.
        /// </summary>
        public string strEditorName
        {
            get
            {
                return _strEditorName;
            }
            set
            {
                _strEditorName = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetString("EditorInfo", "Name", _strEditorName);
            }
        }

        /// <summary>
        /// The key is Department in the EditorInfo section of the shared ExSetting.
        /// </summary>
        public string strEditorDepart
        {
            get
            {
                return _strEditorDepart;
            }
            set
            {
                _strEditorDepart = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetString("EditorInfo", "Department", _strEditorDepart);
            }
        }

        /// <summary>
        /// The key is Description in the EditorInfo section of the shared ExSetting.
        /// </summary>
        public string strEditorDesc
        {
            get
            {
                return _strEditorDesc;
            }
            set
            {
                _strEditorDesc = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetString("EditorInfo", "Description", _strEditorDesc);
            }
        }

        /// <summary>
        /// Stored in the shared ExSetting. The loader falls back to true, and the setter raises
        /// PropertyChanged.
        /// </summary>
        public bool EnableUseOrgArticleImageOnMultiEdit
        {
            get
            {
                return _EnableUseOrgArticleImageOnMultiEdit;
            }
            set
            {
                _EnableUseOrgArticleImageOnMultiEdit = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetBoolean("ScrapEdit", "EnableUseOrgArticleImageOnMultiEdit", _EnableUseOrgArticleImageOnMultiEdit);
                OnPropertyChanged("EnableUseOrgArticleImageOnMultiEdit");
            }
        }

        /// <summary>
        /// Stored in ScrapEdit of the per-user Setting, with a load fallback of 0.
        /// </summary>
        public int nArticleDoubleClickFuncMode
        {
            get
            {
                return _nArticleDoubleClickFuncMode;
            }
            set
            {
                _nArticleDoubleClickFuncMode = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ScrapEdit", "ArticleDoubleClickFuncMode", _nArticleDoubleClickFuncMode);
            }
        }


        /// <summary>
        /// Stored in the shared ExSetting. The load fallback is true, and the setter raises
        /// PropertyChanged for bound views.
        /// </summary>
        public bool ScrapPageGridPointViewEnable
        {
            get
            {
                return _ScrapPageGridPointViewEnable;
            }
            set
            {
                _ScrapPageGridPointViewEnable = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetBoolean("ScrapEdit", "ScrapPageGridPointViewEnable", _ScrapPageGridPointViewEnable);
                OnPropertyChanged("ScrapPageGridPointViewEnable");
            }
        }


        /// <summary>
        /// The size of the group-select window is remembered per user.
        /// </summary>
        private int _ScrapGroupSelectWidth = 200;
        /// <summary>
        /// The loader's fallback is 200, matching this initialiser.
        /// </summary>
        public int ScrapGroupSelectWidth
        {
            get
            {
                return _ScrapGroupSelectWidth;
            }
            set
            {
                _ScrapGroupSelectWidth = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ScrapGroupSelect", "Width", _ScrapGroupSelectWidth);
            }
        }

        private int _ScrapGroupSelectHeight = 450;
        /// <summary>
        /// The loader's fallback is 450, matching this initialiser.
        /// </summary>
        public int ScrapGroupSelectHeight
        {
            get
            {
                return _ScrapGroupSelectHeight;
            }
            set
            {
                _ScrapGroupSelectHeight = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ScrapGroupSelect", "Height", _ScrapGroupSelectHeight);
            }
        }


        private string _ArticleSizeStringFormat = "%width_cm% x %height_cm%㎝";
        /// <summary>
        /// The loader treats a null or empty stored value as missing and uses the width-by-height
        /// template. The template contains %name% tokens.
        /// </summary>
        public string ArticleSizeStringFormat
        {
            get
            {
                return _ArticleSizeStringFormat;
            }
            set
            {
                _ArticleSizeStringFormat = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ScrapArticle", "SizeStringFormat", _ArticleSizeStringFormat);
            }
        }


        private int _SearchResultCountIndex = 4;
        /// <summary>
        /// Stored in the shared ExSetting. The loader falls back to 4, matching the initialiser.
        /// </summary>
        public int SearchResultCountIndex
        {
            get
            {
                return _SearchResultCountIndex;
            }
            set
            {
                _SearchResultCountIndex = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetInteger("SearchOption", "SearchResultCountIndex", _SearchResultCountIndex);
            }
        }

        private bool _bSearchNGramUseEnable = false;
        /// <summary>
        /// The key keeps the property's b prefix, so the loader has to read that exact key.
        /// </summary>
        public bool bSearchNGramUseEnable
        {
            get
            {
                return _bSearchNGramUseEnable;
            }
            set
            {
                _bSearchNGramUseEnable = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetBoolean("SearchOption", "bSearchNGramUseEnable", _bSearchNGramUseEnable);
            }
        }

        private int _SearchResultNameIndex1 = 0;
        /// <summary>
        /// There are three name and sort index pairs. Pair 1 defaults to 0 and 1, and pairs 2 and 3
        /// default to -1, both here and in the loader.
        /// </summary>
        public int SearchResultNameIndex1
        {
            get
            {
                return _SearchResultNameIndex1;
            }
            set
            {
                _SearchResultNameIndex1 = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetInteger("SearchOption", "SearchResultNameIndex1", _SearchResultNameIndex1);
            }
        }

        private int _SearchResultSortIndex1 = 1;
        public int SearchResultSortIndex1
        {
            get
            {
                return _SearchResultSortIndex1;
            }
            set
            {
                _SearchResultSortIndex1 = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetInteger("SearchOption", "SearchResultSortIndex1", _SearchResultSortIndex1);
            }
        }

        private int _SearchResultNameIndex2 = -1;
        public int SearchResultNameIndex2
        {
            get
            {
                return _SearchResultNameIndex2;
            }
            set
            {
                _SearchResultNameIndex2 = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetInteger("SearchOption", "SearchResultNameIndex2", _SearchResultNameIndex2);
            }
        }

        private int _SearchResultSortIndex2 = -1;
        public int SearchResultSortIndex2
        {
            get
            {
                return _SearchResultSortIndex2;
            }
            set
            {
                _SearchResultSortIndex2 = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetInteger("SearchOption", "SearchResultSortIndex2", _SearchResultSortIndex2);
            }
        }

        private int _SearchResultNameIndex3 = -1;
        public int SearchResultNameIndex3
        {
            get
            {
                return _SearchResultNameIndex3;
            }
            set
            {
                _SearchResultNameIndex3 = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetInteger("SearchOption", "SearchResultNameIndex3", _SearchResultNameIndex3);
            }
        }

        private int _SearchResultSortIndex3 = -1;
        public int SearchResultSortIndex3
        {
            get
            {
                return _SearchResultSortIndex3;
            }
            set
            {
                _SearchResultSortIndex3 = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetInteger("SearchOption", "SearchResultSortIndex3", _SearchResultSortIndex3);
            }
        }



        private bool _SearchResultGroupingEnable = false;
        /// <summary>
        /// The setter raises PropertyChanged even when the getter is gated off. For example, a user
        /// without the SearchArticleGroup token who sets this to true sees the bound value still
        /// read false. Even reads need the window, because the getter reads the customisation info
        /// through it.
        /// </summary>
        public bool SearchResultGroupingEnable
        {
            get
            {
                // The stored value only counts when the customisation info contains
                // "SearchArticleGroup"; otherwise this always reads false.
                if( window.ui.strCutomizationInfo.IndexOf("SearchArticleGroup") == -1 )
                {
                    return false;
                }

                return _SearchResultGroupingEnable;
            }
            set
            {
                _SearchResultGroupingEnable = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetBoolean("SearchOption", "SearchResultGroupingEnable", _SearchResultGroupingEnable);
                OnPropertyChanged("SearchResultGroupingEnable");
            }
        }


        private int _nSearchResultArticleViewMode = 0;
        /// <summary>
        /// Stored in the shared ExSetting, next to the other search result options.
        /// </summary>
        public int nSearchResultArticleViewMode
        {
            get
            {
                return _nSearchResultArticleViewMode;
            }
            set
            {
                _nSearchResultArticleViewMode = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetInteger("SearchOption", "SearchResultArticleViewMode", _nSearchResultArticleViewMode);
            }
        }



        private bool _EnableIncludeDaumArticle = false;
        public bool EnableIncludeDaumArticle
        {
            get
            {
                // This always reads false unless NaverMediaEnable is set, regardless of the stored
                // value.
                if (NaverMediaEnable == false)
                {
                    return false;
                }
                return _EnableIncludeDaumArticle;
            }
            set
            {
                _EnableIncludeDaumArticle = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetBoolean("SearchOption", "EnableIncludeDaumArticle", _EnableIncludeDaumArticle);
            }
        }




        private int _nSetConfigHeaderMode = 0;
        /// <summary>
        /// Stored in ScrapArticle of the per-user Setting, with a load fallback of 0.
        /// </summary>
        public int nSetConfigHeaderMode
        {
            get
            {
                return _nSetConfigHeaderMode;
            }
            set
            {
                _nSetConfigHeaderMode = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ScrapArticle", "SetConfigHeaderMode", _nSetConfigHeaderMode);
            }
        }


        private int _nShowArticleInfoDate = 1;
        /// <summary>
        /// Date, Page and Category all default to 1 and Size defaults to 0, both here and as loader
        /// fallbacks.
        /// </summary>
        public int nShowArticleInfoDate
        {
            get
            {
                return _nShowArticleInfoDate;
            }
            set
            {
                _nShowArticleInfoDate = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ScrapArticle", "ShowArticleInfoDate", _nShowArticleInfoDate);
            }
        }

        private int _nShowArticleInfoPage = 1;
        /// <summary>
        /// The loader's fallback is 1, matching the initialiser.
        /// </summary>
        public int nShowArticleInfoPage
        {
            get
            {
                return _nShowArticleInfoPage;
            }
            set
            {
                _nShowArticleInfoPage = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ScrapArticle", "ShowArticleInfoPage", _nShowArticleInfoPage);
            }
        }

        private int _nShowArticleInfoCategory = 1;
        /// <summary>
        /// The loader's fallback is 1, matching the initialiser.
        /// </summary>
        public int nShowArticleInfoCategory
        {
            get
            {
                return _nShowArticleInfoCategory;
            }
            set
            {
                _nShowArticleInfoCategory = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ScrapArticle", "ShowArticleInfoCategory", _nShowArticleInfoCategory);
            }
        }


        private int _nShowArticleInfoSize = 0;
        /// <summary>
        /// The loader's fallback is 0, matching the initialiser.
        /// </summary>
        public int nShowArticleInfoSize
        {
            get
            {
                return _nShowArticleInfoSize;
            }
            set
            {
                _nShowArticleInfoSize = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ScrapArticle", "ShowArticleInfoSize", _nShowArticleInfoSize);
            }
        }


        private float _fDefaultPaperGamma = 2F;
        /// <summary>
        /// GetPaperGamma returns this for any paper code without a user entry. It is stored as text
        /// and loaded with float.Parse, falling back to "2".
        /// </summary>
        public float fDefaultPaperGamma
        {
            get
            {
                return _fDefaultPaperGamma;
            }
            set
            {
                _fDefaultPaperGamma = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("PaperGamma", "DefaultPaperGamma", _fDefaultPaperGamma.ToString());
            }
        }



        private bool _bOnlieArticleSaveExcelUrlInTitle = false;
        /// <summary>
        /// The key keeps the property's spelling and its b prefix in the ExcelOption section.
        /// </summary>
        public bool bOnlieArticleSaveExcelUrlInTitle
        {
            get
            {
                return _bOnlieArticleSaveExcelUrlInTitle;
            }
            set
            {
                _bOnlieArticleSaveExcelUrlInTitle = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ExcelOption", "bOnlieArticleSaveExcelUrlInTitle", _bOnlieArticleSaveExcelUrlInTitle);
            }
        }

        private bool _bEnableCustomExcelFormat = false;
        /// <summary>
        /// Not persisted; it is lost on restart.
        /// </summary>
        public bool bEnableCustomExcelFormat
        {
            get
            {
                return _bEnableCustomExcelFormat;
            }
            set
            {
                _bEnableCustomExcelFormat = value;
            }
        }


        /// <summary>
        /// SetPaperGamma adds or replaces entries, ResetPaperGamma removes them, and
        /// GetUserGammaFromString rebuilds the whole dictionary. Keys use the default
        /// case-sensitive comparer, so codes that differ only in case are separate entries.
        /// </summary>
        private Dictionary<string, float> dicPaperCode2UserGamma = new Dictionary<string, float>();

        /// <summary>
        /// Adds or replaces the gamma for one paper code, then re-serialises the whole dictionary
        /// through strUserPaperGamma, which also writes the INI. Format: "code,gamma|" per entry;
        /// e.g. codes A=1.5 and B=2 give "A,1.5|B,2|".
        /// </summary>
        public void SetPaperGamma(string _code, float _gamma)
        {
            // If a step here throws, the exception is only traced. The dictionary may already be
            // changed while the stored string still holds the previous text.
            try
            {
                // Add-or-replace keeps one entry per code. For example, setting A to 1.5 and then
                // to 1.8 leaves the single entry A=1.8.
                if (dicPaperCode2UserGamma.ContainsKey(_code) == false)
                {
                    dicPaperCode2UserGamma.Add(_code, _gamma);
                }
                else
                {
                    dicPaperCode2UserGamma[_code] = _gamma;
                }

                string strUserPaperGamma = "";
                // The dictionary enumeration order decides the order of the entries in the string.
                // The parser rebuilds by code, so only the set of entries matters.
                foreach (string strPaperCode in dicPaperCode2UserGamma.Keys)
                {
                    float fGamma = dicPaperCode2UserGamma[strPaperCode];
                    strUserPaperGamma += strPaperCode + "," + fGamma.ToString() + "|";
                }

                // The local variable shares the property's name, so this. selects the property.
                // Assigning through it persists the whole serialised string to
                // PaperGamma/UserPaperGamma.
                this.strUserPaperGamma = strUserPaperGamma;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Removing a code that is absent still rewrites the stored string unchanged. That code
        /// then falls back to _fDefaultPaperGamma in GetPaperGamma.
        /// </summary>
        public void ResetPaperGamma(string _code)
        {
            // Performs the same rebuild-and-persist as SetPaperGamma. A failure is only traced.
            try
            {
                if (dicPaperCode2UserGamma.ContainsKey(_code) == true)
                {
                    dicPaperCode2UserGamma.Remove(_code);
                }

                string strUserPaperGamma = "";
                foreach (string strPaperCode in dicPaperCode2UserGamma.Keys)
                {
                    float fGamma = dicPaperCode2UserGamma[strPaperCode];
                    strUserPaperGamma += strPaperCode + "," + fGamma.ToString() + "|";
                }

                // When the last entry is removed, an empty string is stored.
                // GetUserGammaFromString treats that as no entries, so every code uses the default
                // gamma.
                this.strUserPaperGamma = strUserPaperGamma;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Parses "code,gamma|..." back into the dictionary. Empty segments are dropped, entries
        /// without exactly two parts are skipped, and a bad number skips just that entry. For a
        /// repeated code the last one wins.
        /// </summary>
        public void GetUserGammaFromString()
        {
            // Clearing first makes this a full reload. A code missing from the string loses any
            // user gamma it had in memory.
            dicPaperCode2UserGamma.Clear();

            // Null and empty both return with the dictionary empty, so every code falls back to
            // the default gamma.
            if (strUserPaperGamma == null)
            {
                return;
            }

            if (strUserPaperGamma == "")
            {
                return;
            }

            // For example, "A,1.5||B,2|" splits into "A,1.5" and "B,2", and the empty segment
            // between the two bars is dropped.
            string[] strGammaEntries = strUserPaperGamma.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string strGammaEntry in strGammaEntries)
            {
                try
                {
                    // Empty parts are removed here too, so "A,,1.5" still gives two parts, while
                    // "A,1,5" gives three and the length check skips it.
                    string[] strInfos = strGammaEntry.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (strInfos.Length == 2)
                    {
                        string strCode = strInfos[0];
                        float fGamma = float.Parse(strInfos[1]);

                        if (dicPaperCode2UserGamma.ContainsKey(strCode) == false)
                        {
                            dicPaperCode2UserGamma.Add(strCode, fGamma);
                        }
                        else
                        {
                            dicPaperCode2UserGamma[strCode] = fGamma;
                        }

                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns the user gamma for the code if set, otherwise the default gamma (2 unless
        /// configured).
        /// </summary>
        public float GetPaperGamma(string _code)
        {
            // A null code makes ContainsKey throw ArgumentNullException before the try block is
            // reached.
            if (dicPaperCode2UserGamma.ContainsKey(_code) == true)
            {
                try
                {

                    return dicPaperCode2UserGamma[_code];
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
            }
            return _fDefaultPaperGamma;
        }

        private string _strUserPaperGamma = "";
        /// <summary>
        /// This holds the raw serialised gamma string. Assigning it directly persists the text but
        /// does not rebuild the dictionary; GetUserGammaFromString has to run before GetPaperGamma
        /// sees the new entries.
        /// </summary>
        public string strUserPaperGamma
        {
            get
            {
                return _strUserPaperGamma;
            }
            set
            {
                _strUserPaperGamma = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("PaperGamma", "UserPaperGamma", _strUserPaperGamma);
            }
        }


        /// <summary>
        /// True when no user gamma is stored for the code, meaning the default applies.
        /// </summary>
        public bool IsDefaultGamma(string _code)
        {
            // This is the same as testing !ContainsKey. A code whose stored gamma happens to equal
            // the default still counts as non-default.
            bool bRet = true;
            if (dicPaperCode2UserGamma.ContainsKey(_code) == true)
            {
                bRet = false;
            } 

            return bRet;
        }


        private bool _bCollapseAllPaperGroup = false;
        /// <summary>
        /// Stored in the Paper section of the per-user Setting, without an explicit load fallback.
        /// </summary>
        public bool bCollapseAllPaperGroup
        {
            get
            {
                return _bCollapseAllPaperGroup;
            }
            set
            {
                _bCollapseAllPaperGroup = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("Paper", "CollapseAllPaperGroup", _bCollapseAllPaperGroup);
            }
        }

        private bool _bPaperPageReOrder = false;
        /// <summary>
        /// Stored in the Paper section, next to CollapseAllPaperGroup.
        /// </summary>
        public bool bPaperPageReOrder
        {
            get
            {
                return _bPaperPageReOrder;
            }
            set
            {
                _bPaperPageReOrder = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("Paper", "PaperPageReOrder", _bPaperPageReOrder);
            }
        }

        private bool _bPaperOverMenuHide = false;
        /// <summary>
        /// Stored in the per-user ExSetting, although its Paper-section neighbours use the Setting
        /// store. The loader reads it from exAppSetting.
        /// </summary>
        public bool bPaperOverMenuHide
        {
            get
            {
                return _bPaperOverMenuHide;
            }
            set
            {
                _bPaperOverMenuHide = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("Paper", "PaperOverMenuHide", _bPaperOverMenuHide);
            }
        }



        private string _PaperViewHighlightKeyword = "";
        /// <summary>
        /// The key is HighlightKeywords in the PaperView section. PremiumHighlightKeywords uses the
        /// same key name in the Premium section, so the two do not collide. The value loads exactly
        /// as stored.
        /// </summary>
        public string PaperViewHighlightKeyword
        {
            get
            {
                return _PaperViewHighlightKeyword;
            }
            set
            {
                _PaperViewHighlightKeyword = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("PaperView", "HighlightKeywords", _PaperViewHighlightKeyword);
            }
        }

        private bool _PaperViewHighlightKeywordAutoSearchSyncEnable = false;
        /// <summary>
        /// Stored in the PaperView section and loaded without an explicit fallback.
        /// </summary>
        public bool PaperViewHighlightKeywordAutoSearchSyncEnable
        {
            get
            {
                return _PaperViewHighlightKeywordAutoSearchSyncEnable;
            }
            set
            {
                _PaperViewHighlightKeywordAutoSearchSyncEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("PaperView", "HighlightKeywordAutoSearchSyncEnable", _PaperViewHighlightKeywordAutoSearchSyncEnable);
            }
        }

        private bool _PaperViewHighlightKeywordMarkFillEnable = false;
        /// <summary>
        /// Stored in the PaperView section and loaded without an explicit fallback.
        /// </summary>
        public bool PaperViewHighlightKeywordMarkFillEnable
        {
            get
            {
                return _PaperViewHighlightKeywordMarkFillEnable;
            }
            set
            {
                _PaperViewHighlightKeywordMarkFillEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("PaperView", "HighlightKeywordMarkFillEnable", _PaperViewHighlightKeywordMarkFillEnable);
            }
        }

        private System.Drawing.Color _PaperViewHighlightKeywordMarkFillColor = System.Drawing.Color.FromArgb(50, 255, 0, 0);
        /// <summary>
        /// The alpha is stored, so the default's alpha of 50 survives a save. The setter raises
        /// PropertyChanged.
        /// </summary>
        public System.Drawing.Color PaperViewHighlightKeywordMarkFillColor
        {
            get
            {
                return _PaperViewHighlightKeywordMarkFillColor;
            }
            set
            {
                _PaperViewHighlightKeywordMarkFillColor = value;
                string strColor = _PaperViewHighlightKeywordMarkFillColor.A + "," + _PaperViewHighlightKeywordMarkFillColor.R + "," + _PaperViewHighlightKeywordMarkFillColor.G + "," + _PaperViewHighlightKeywordMarkFillColor.B;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("PaperView", "HighlightKeywordMarkFillColor", strColor);
                OnPropertyChanged("PaperViewHighlightKeywordMarkFillColor");

            }
        }

        private bool _PaperViewUseOgnImageDefault = false;
        /// <summary>
        /// GetSettingData reads this from exAppSetting, the per-user ExSetting, which is the store
        /// this setter writes to.
        /// </summary>
        public bool PaperViewUseOgnImageDefault
        {
            get
            {
                return _PaperViewUseOgnImageDefault;
            }
            set
            {
                _PaperViewUseOgnImageDefault = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("PaperView", "PaperViewUseOgnImageDefault", _PaperViewUseOgnImageDefault);
            }
        }


        private bool _bEnableOnlineArticleAutoSplit = false;
        /// <summary>
        /// Stored in ScrapEdit of the per-user Setting and loaded without an explicit fallback.
        /// </summary>
        public bool bEnableOnlineArticleAutoSplit
        {
            get
            {
                return _bEnableOnlineArticleAutoSplit;
            }
            set
            {
                _bEnableOnlineArticleAutoSplit = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ScrapEdit", "EnableOnlineArticleAutoSplit", _bEnableOnlineArticleAutoSplit);
            }
        }

        private bool _bEnableOnlineArticleMakeOldMode = false;
        /// <summary>
        /// Stored in the shared ExSetting under ExtentedArticle, so one value applies to every user
        /// id.
        /// </summary>
        public bool bEnableOnlineArticleMakeOldMode
        {
            get
            {
                return _bEnableOnlineArticleMakeOldMode;
            }
            set
            {
                _bEnableOnlineArticleMakeOldMode = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetBoolean("ExtentedArticle", "EnableOnlineArticleMakeOldMode", _bEnableOnlineArticleMakeOldMode);
            }
        }

        private bool _bArticleViewAlignCenterEnable = false;
        /// <summary>
        /// Stored in the ArticleView section of the per-user Setting.
        /// </summary>
        public bool bArticleViewAlignCenterEnable
        {
            get
            {
                return _bArticleViewAlignCenterEnable;
            }
            set
            {
                _bArticleViewAlignCenterEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ArticleView", "ArticleViewAlignCenterEnable", _bArticleViewAlignCenterEnable);
            }
        }

        private bool _bArticleViewPaperShowEnable = false;
        /// <summary>
        /// Stored in the shared ExSetting, although ArticleViewAlignCenterEnable, in the same
        /// section, is per user.
        /// </summary>
        public bool bArticleViewPaperShowEnable
        {
            get
            {
                return _bArticleViewPaperShowEnable;
            }
            set
            {
                _bArticleViewPaperShowEnable = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetBoolean("ArticleView", "ArticleViewPaperShowEnable", _bArticleViewPaperShowEnable);
            }
        }


        private bool _bUserMediaOrderEnable = false;
        /// <summary>
        /// Stored in the Media section. The setter raises PropertyChanged for bound views.
        /// </summary>
        public bool bUserMediaOrderEnable
        {
            get
            {
                return _bUserMediaOrderEnable;
            }
            set
            {
                _bUserMediaOrderEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("Media", "UserMediaOrderEnable", _bUserMediaOrderEnable);
                OnPropertyChanged("bUserMediaOrderEnable");
            }
        }

        private bool _bOnlineSearchArticleReCrawlEnable = false;
        /// <summary>
        /// Stored in SearchOption of the per-user Setting. The setter raises PropertyChanged.
        /// </summary>
        public bool bOnlineSearchArticleReCrawlEnable
        {
            get
            {
                return _bOnlineSearchArticleReCrawlEnable;
            }
            set
            {
                _bOnlineSearchArticleReCrawlEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("SearchOption", "OnlineSearchArticleReCrawlEnable", _bOnlineSearchArticleReCrawlEnable);
                OnPropertyChanged("bOnlineSearchArticleReCrawlEnable");
            }
        }


        private string _strHighlightKeywordString = "";
        /// <summary>
        /// Loaded exactly as stored, including empty. The setter raises PropertyChanged so bound
        /// highlighting can update.
        /// </summary>
        public string strHighlightKeywordString
        {
            get
            {
                return _strHighlightKeywordString;
            }
            set
            {
                _strHighlightKeywordString = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ScrapEdit", "HighlightKeywordString", _strHighlightKeywordString);
                OnPropertyChanged("strHighlightKeywordString");
            }
        }

        private System.Drawing.Color _HighlightFillColor = System.Drawing.Color.FromArgb(100, 255, 0, 0);
        /// <summary>
        /// The default alpha of 100 matches the loader fallback "100,255,0,0".
        /// </summary>
        public System.Drawing.Color HighlightFillColor
        {
            get
            {
                return _HighlightFillColor;
            }
            set
            {
                _HighlightFillColor = value;
                string strColor = _HighlightFillColor.A + "," + _HighlightFillColor.R + "," + _HighlightFillColor.G + "," + _HighlightFillColor.B;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ScrapArticle", "HighlightFillColor", strColor);
                OnPropertyChanged("HighlightFillColor");
                
            }
        }

        private System.Drawing.Color _HighlightStrokeColor = System.Drawing.Color.FromArgb(255, 255, 0, 0);
        /// <summary>
        /// The loader falls back to "255,255,0,0", which equals this initialiser.
        /// </summary>
        public System.Drawing.Color HighlightStrokeColor
        {
            get
            {
                return _HighlightStrokeColor;
            }
            set
            {
                _HighlightStrokeColor = value;
                string strColor = _HighlightStrokeColor.A + "," + _HighlightStrokeColor.R + "," + _HighlightStrokeColor.G + "," + _HighlightStrokeColor.B;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ScrapArticle", "HighlightStrokeColor", strColor);
                OnPropertyChanged("HighlightStrokeColor");
            }
        }

        private System.Drawing.Color _HighlightOnlineTextColor = System.Drawing.Color.FromArgb(255, 255, 0, 0);
        /// <summary>
        /// The loader falls back to "255,255,0,0", which equals this initialiser.
        /// </summary>
        public System.Drawing.Color HighlightOnlineTextColor
        {
            get
            {
                return _HighlightOnlineTextColor;
            }
            set
            {
                _HighlightOnlineTextColor = value;
                string strColor = _HighlightOnlineTextColor.A + "," + _HighlightOnlineTextColor.R + "," + _HighlightOnlineTextColor.G + "," + _HighlightOnlineTextColor.B;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ScrapArticle", "HighlightOnlineTextColor", strColor);
                OnPropertyChanged("HighlightOnlineTextColor");
            }
        }

        private bool _bOnlineHighlightUnderlineEnable = true;
        /// <summary>
        /// Both the initialiser and the loader fallback are true.
        /// </summary>
        public bool bOnlineHighlightUnderlineEnable
        {
            get
            {
                return _bOnlineHighlightUnderlineEnable;
            }
            set
            {
                _bOnlineHighlightUnderlineEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ScrapArticle", "OnlineHighlightUnderlineEnable", _bOnlineHighlightUnderlineEnable);
                OnPropertyChanged("bOnlineHighlightUnderlineEnable");
            }
        }

        /// <summary>
        /// The loader's fallback is 0. The setter raises PropertyChanged.
        /// </summary>
        public int nMarkerDefaultMode
        {
            get
            {
                return _nMarkerDefaultMode;
            }
            set
            {
                _nMarkerDefaultMode = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ScrapArticle", "MarkerDefaultMode", _nMarkerDefaultMode);
                OnPropertyChanged("nMarkerDefaultMode");
            }
        }

        private int _PaperArticleRealSizeFormat = 1;
        /// <summary>
        /// For example, setting 0 stores the area template under SizeStringFormat and 0 under
        /// PaperArticleRealSizeFormat. PropertyChanged is raised for this property only, not for
        /// ArticleSizeStringFormat.
        /// </summary>
        public int PaperArticleRealSizeFormat
        {
            get
            {
                return _PaperArticleRealSizeFormat;
            }
            set
            {
                _PaperArticleRealSizeFormat = value;
                // Changing the size format also replaces ArticleSizeStringFormat and persists it,
                // so the mode and the string stay in step.
                if( _PaperArticleRealSizeFormat == 0)
                {
                    ArticleSizeStringFormat = "%area_cm%㎠";
                }
                else if( _PaperArticleRealSizeFormat == 1)
                {
                    ArticleSizeStringFormat = "%width_cm% x %height_cm%㎝";
                }
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ScrapArticle", "PaperArticleRealSizeFormat", _PaperArticleRealSizeFormat);
                OnPropertyChanged("PaperArticleRealSizeFormat");
            }
        }


        private bool _bCenterMarkEnable = true;
        /// <summary>
        /// Stored in the shared ExSetting. The load fallback is true, and the setter raises
        /// PropertyChanged.
        /// </summary>
        public bool bCenterMarkEnable
        {
            get
            {
                return _bCenterMarkEnable;
            }
            set
            {
                _bCenterMarkEnable = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetBoolean("ScrapPage", "CenterMarkEnable", _bCenterMarkEnable);
                OnPropertyChanged("bCenterMarkEnable");
            }
        }

        private System.Drawing.Color _ScrapPageOffsetRectColor = System.Drawing.Color.FromArgb(255,220,220,220);
        /// <summary>
        /// When the stored text is empty, the loader keeps this initialiser, 255,220,220,220.
        /// </summary>
        public System.Drawing.Color ScrapPageOffsetRectColor
        {
            get
            {
                return _ScrapPageOffsetRectColor;
            }
            set
            {
                _ScrapPageOffsetRectColor = value;
                string strColor = _ScrapPageOffsetRectColor.A + "," + _ScrapPageOffsetRectColor.R + "," + _ScrapPageOffsetRectColor.G + "," + _ScrapPageOffsetRectColor.B;
                INI appSetting = new INI("ExSetting");
                appSetting.SetString("ScrapPage", "ScrapPageOffsetRectColor", strColor);
                OnPropertyChanged("ScrapPageOffsetRectColor");
            }
        }

        private bool _ArticleViewRatioVisible = true;
        /// <summary>
        /// Stored in the shared ExSetting with a load fallback of true.
        /// </summary>
        public bool ArticleViewRatioVisible
        {
            get
            {
                return _ArticleViewRatioVisible;
            }
            set
            {
                _ArticleViewRatioVisible = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetBoolean("ArticleView", "ArticleViewRatioVisible", _ArticleViewRatioVisible);
                OnPropertyChanged("ArticleViewRatioVisible");
            }
        }

        private bool _ArticleView1ClickScrapEnable = true;
        /// <summary>
        /// Stored in the per-user Setting, while ArticleViewRatioVisible just above is shared. The
        /// loader reads appSetting with a fallback of true.
        /// </summary>
        public bool ArticleView1ClickScrapEnable
        {
            get
            {
                return _ArticleView1ClickScrapEnable;
            }
            set
            {
                _ArticleView1ClickScrapEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ArticleView", "ArticleView1ClickScrapEnable", _ArticleView1ClickScrapEnable);
            }
        }


        public bool ScrapListCloudSyncEnable
        {
            get
            {
                return _ScrapListCloudSyncEnable;
            }
            set
            {
                // Only the INI is written; the field is not updated, so the getter keeps the
                // loaded value until the next GetSettingData.
                INI appSetting = new INI("ExSetting");
                appSetting.SetBoolean("ScrapList", "ScrapListCloudSyncEnable", value);
            }
        }


        private string _DefaultScrapPageVerBackgroundImagePath = "";
        /// <summary>
        /// On load a null value becomes empty, so this field is never null after GetSettingData.
        /// </summary>
        public string DefaultScrapPageVerBackgroundImagePath
        {
            get
            {
                return _DefaultScrapPageVerBackgroundImagePath;
            }
            set
            {
                _DefaultScrapPageVerBackgroundImagePath = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetString("Scrap", "DefaultScrapPageVerBackgroundImagePath", _DefaultScrapPageVerBackgroundImagePath);
            }
        }

        private string _DefaultScrapPageHorBackgroundImagePath = "";
        /// <summary>
        /// Loaded from the per-user ExSetting with the same null-to-empty handling as the vertical
        /// path.
        /// </summary>
        public string DefaultScrapPageHorBackgroundImagePath
        {
            get
            {
                return _DefaultScrapPageHorBackgroundImagePath;
            }
            set
            {
                _DefaultScrapPageHorBackgroundImagePath = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetString("Scrap", "DefaultScrapPageHorBackgroundImagePath", _DefaultScrapPageHorBackgroundImagePath);
            }
        }

        private string _AutoSearchGroupFoldList = "";
        /// <summary>
        /// Loaded from the Search section of the per-user ExSetting. A null value becomes empty.
        /// </summary>
        public string AutoSearchGroupFoldList
        {
            get
            {
                return _AutoSearchGroupFoldList;
            }
            set
            {
                _AutoSearchGroupFoldList = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetString("Search", "AutoSearchGroupFoldList", _AutoSearchGroupFoldList);
            }
        }



        /// <summary>
        /// Stored in the Scrap section of the per-user Setting and loaded without an explicit
        /// fallback.
        /// </summary>
        public bool ArticleDuplicateScrapEnable
        {
            get
            {
                return _ArticleDuplicateScrapEnable;
            }
            set
            {
                _ArticleDuplicateScrapEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("Scrap", "ArticleDuplicateScrapEnable", _ArticleDuplicateScrapEnable);
            }
        }

        /// <summary>
        /// Stored in the Scrap section, next to ArticleDuplicateScrapEnable.
        /// </summary>
        public bool ScrapPageDropModeSelectEnable
        {
            get
            {
                return _ScrapPageDropModeSelectEnable;
            }
            set
            {
                _ScrapPageDropModeSelectEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("Scrap", "ScrapPageDropModeSelectEnable", _ScrapPageDropModeSelectEnable);
            }
        }



        private string _SearchTypeOrder = "Union_Paper_Online_";
        public string SearchTypeOrder
        {
            get
            {
                return _SearchTypeOrder;
            }
            set
            {
                _SearchTypeOrder = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetString("Search", "SearchTypeOrder", _SearchTypeOrder);
            }
        }

        public bool ShowSearchArticleContentsEnable
        {
            get
            {
                return _ShowSearchArticleContentsEnable;
            }
            set
            {
                // As with cloud sync, this persists without updating the backing field.
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("Search", "ShowSearchArticleContentsEnable", value);
            }
        }


        private string _DefaultPaperSize = "A4";
        /// <summary>
        /// An empty stored value falls back to "A4", matching the initialiser.
        /// </summary>
        public string DefaultPaperSize
        {
            get
            {
                return _DefaultPaperSize;
            }
            set
            {
                _DefaultPaperSize = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetString("ScrapPage", "DefaultPaperSize", _DefaultPaperSize);
            }
        }

        private bool _PremiumUploadHeaderFileEnable = true;
        /// <summary>
        /// All four Premium upload options here are stored in the per-user ExSetting and load with
        /// a fallback of true.
        /// </summary>
        public bool PremiumUploadHeaderFileEnable
        {
            get
            {
                return _PremiumUploadHeaderFileEnable;
            }
            set
            {
                _PremiumUploadHeaderFileEnable = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("Premium", "PremiumUploadHeaderFileEnable", value);
            }
        }

        private bool _PremiumUploadHeaderServerMakeEnable = true;
        public bool PremiumUploadHeaderServerMakeEnable
        {
            get
            {
                return _PremiumUploadHeaderServerMakeEnable;
            }
            set
            {
                _PremiumUploadHeaderServerMakeEnable = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("Premium", "PremiumUploadHeaderServerMakeEnable", value);
            }
        }


        private bool _PremiumUploadExArticleHtmlUploadEnable = true;
        public bool PremiumUploadExArticleHtmlUploadEnable
        {
            get
            {
                return _PremiumUploadExArticleHtmlUploadEnable;
            }
            set
            {
                _PremiumUploadExArticleHtmlUploadEnable = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("Premium", "PremiumUploadExArticleHtmlUploadEnable", value);
            }
        }

        private bool _PremiumUploadExArticleOrgImageUploadEnable = true;
        public bool PremiumUploadExArticleOrgImageUploadEnable
        {
            get
            {
                return _PremiumUploadExArticleOrgImageUploadEnable;
            }
            set
            {
                _PremiumUploadExArticleOrgImageUploadEnable = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("Premium", "PremiumUploadExArticleOrgImageUploadEnable", value);
            }
        }


        /// <summary>
        /// Stored in the per-user ExSetting under Premium, with an explicit fallback of false.
        /// </summary>
        public bool PremiumUploadArticleFileParallelDisable
        {
            get
            {
                return _PremiumUploadArticleFileParallelDisable;
            }
            set
            {
                _PremiumUploadArticleFileParallelDisable = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("Premium", "PremiumUploadArticleFileParallelDisable", value);
            }
        }

        /// <summary>
        /// Stored in the RelatedArticle section of the per-user Setting, without an explicit
        /// fallback.
        /// </summary>
        public bool RelatedArticlePlacementEnable
        {
            get
            {
                return _RelatedArticlePlacementEnable;
            }
            set
            {
                _RelatedArticlePlacementEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("RelatedArticle", "RelatedArticlePlacementEnable", value);
            }
        }

        private bool _RelatedArticleContentsEnable = true;
        /// <summary>
        /// The loader's fallback is true, matching the initialiser.
        /// </summary>
        public bool RelatedArticleContentsEnable
        {
            get
            {
                return _RelatedArticleContentsEnable;
            }
            set
            {
                _RelatedArticleContentsEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("RelatedArticle", "RelatedArticleContentsEnable", value);
            }
        }

        /// <summary>
        /// Stored in the shared ExSetting under the Fennevel section.
        /// </summary>
        public bool UseSharedNetworkFolder
        {
            get
            {
                return _UseSharedNetworkFolder;
            }
            set
            {
                _UseSharedNetworkFolder = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetBoolean("Fennevel", "UseSharedNetworkFolder", value);
            }
        }

        private bool _SearchPDFSaveEnable = false;
        /// <summary>
        /// Has no INI key, so every run starts from false.
        /// </summary>
        public bool SearchPDFSaveEnable
        {
            get
            {
                return _SearchPDFSaveEnable;
            }
            set
            {
                _SearchPDFSaveEnable = value;
            }
        }

        /// <summary>
        /// Stored in the per-user ExSetting under ExtentedArticle with the key ExMediaEnable.
        /// </summary>
        public bool bExtentedArticleExMediaEnable
        {
            get
            {
                return _bExtentedArticleExMediaEnable;
            }
            set
            {
                _bExtentedArticleExMediaEnable = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("ExtentedArticle", "ExMediaEnable", _bExtentedArticleExMediaEnable);
            }
        }

        /// <summary>
        /// Stored in the per-user ExSetting under the key TimePrint.
        /// </summary>
        public bool bArticleTimePrint
        {
            get
            {
                return _bArticleTimePrint;
            }
            set
            {
                _bArticleTimePrint = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("ExtentedArticle", "TimePrint", _bArticleTimePrint);

            }
        }

        /// <summary>
        /// The loader reads this from the ExcelOption section of the per-user Setting.
        /// </summary>
        public bool bEnableShortLinkOnExcel
        {
            get
            {
                return _bEnableShortLinkOnExcel;
            }
            set
            {
                _bEnableShortLinkOnExcel = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ExcelOption", "bEnableShortLinkOnExcel", _bEnableShortLinkOnExcel);
            }
        }

        public bool bEnableExSubTitleMode
        {
            get
            {
                return _bEnableExSubTitleMode;
            }
            set
            {
                _bEnableExSubTitleMode = value;
            }
        }


        private string _PremiumHighlightKeywords = "";
        /// <summary>
        /// An empty stored value leaves the field unchanged on load.
        /// </summary>
        public string PremiumHighlightKeywords
        {
            get
            {
                return _PremiumHighlightKeywords;
            }
            set
            {
                _PremiumHighlightKeywords = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("Premium", "HighlightKeywords", _PremiumHighlightKeywords);
            }
        }


        private string _strStockImageArticleTitle = "주가 정보";
        /// <summary>
        /// The default title literal is kept when the stored string is empty.
        /// </summary>
        public string strStockImageArticleTitle
        {
            get
            {
                return _strStockImageArticleTitle;
            }
            set
            {
                _strStockImageArticleTitle = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("Article", "StockImageArticleTitle", _strStockImageArticleTitle);
            }
        }

        private string _strDefaultImageArticleMediaName = "이미지";
        /// <summary>
        /// The default media name literal is kept when the stored string is empty.
        /// </summary>
        public string strDefaultImageArticleMediaName
        {
            get
            {
                return _strDefaultImageArticleMediaName;
            }
            set
            {
                _strDefaultImageArticleMediaName = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("Article", "DefaultImageArticleMediaName", _strDefaultImageArticleMediaName);
            }
        }


        /// <summary>
        /// The loader passes false explicitly, matching the initialiser.
        /// </summary>
        public bool bEnableImageArticleResize
        {
            get
            {
                return _bEnableImageArticleResize;
            }
            set
            {
                _bEnableImageArticleResize = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("Article", "EnableImageArticleResize", _bEnableImageArticleResize);
            }
        }

        /// <summary>
        /// Stored in ExcelSaveOption under the key IncludeSubArticle, with load fallback false.
        /// </summary>
        public bool bExcelIncludeSubArticle
        {
            get
            {
                return _bExcelIncludeSubArticle;
            }
            set
            {
                _bExcelIncludeSubArticle = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ExcelSaveOption", "IncludeSubArticle", _bExcelIncludeSubArticle);
            }
        }

        private bool _bExcelIncludeStatistic = true;
        /// <summary>
        /// The loader's fallback is true, matching the initialiser.
        /// </summary>
        public bool bExcelIncludeStatistic
        {
            get
            {
                return _bExcelIncludeStatistic;
            }
            set
            {
                _bExcelIncludeStatistic = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("ExcelSaveOption", "IncludeStatistic", _bExcelIncludeStatistic);
            }
        }

        private int _nExcelSaveType = 1;
        /// <summary>
        /// The loader's fallback is 1, matching the initialiser.
        /// </summary>
        public int nExcelSaveType
        {
            get
            {
                return _nExcelSaveType;
            }
            set
            {
                _nExcelSaveType = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetInteger("ExcelSaveOption", "SaveType", _nExcelSaveType);
            }
        }


        /// <summary>
        /// The column list is pipe-separated entries of "controlName◆header".
        /// </summary>
        private string _strColumnsXLSX = "ckbcol1◆기사 제목|ckbcol2◆매체명|ckbcol3◆페이지|ckbcol4◆카테고리|ckbcol5◆크기|ckbcol6◆기자|ckbcol7◆발행일|ckbcol8◆기사URL|ckbcol9◆Naver수집URL";
        /// <summary>
        /// The setter stores the column list unchanged. Only the loader applies the column-label
        /// migration.
        /// </summary>
        public string strColumnsXLSX
        {
            get
            {
                return _strColumnsXLSX;
            }
            set
            {
                _strColumnsXLSX = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ExcelSaveOption", "ColumnsXLSX", _strColumnsXLSX);
            }
        }

        private string _ExcelArticleDateFormat = "";
        /// <summary>
        /// Empty by default. The loader keeps the current field when the stored value is empty.
        /// </summary>
        public string ExcelArticleDateFormat
        {
            get
            {
                return _ExcelArticleDateFormat;
            }
            set
            {
                _ExcelArticleDateFormat = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ExcelSaveOption", "ExcelArticleDateFormat", _ExcelArticleDateFormat);
            }
        }


        /// <summary>
        /// The CSV list uses the same entry layout as the XLSX list, with its own control names. An
        /// empty stored value keeps this default.
        /// </summary>
        private string _strColumnsCSV = "ckbcolcsv1◆기사 제목|ckbcolcsv2◆매체명|ckbcolcsv3◆페이지|ckbcolcsv4◆카테고리|ckbcolcsv5◆기자|ckbcolcsv6◆발행일|ckbcolcsv7◆URL";
        public string strColumnsCSV
        {
            get
            {
                return _strColumnsCSV;
            }
            set
            {
                _strColumnsCSV = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("ExcelSaveOption", "ColumnsCSV", _strColumnsCSV);
            }
        }

        /// <summary>
        /// Stored in the UserMediaCategoryDic section and loaded without an explicit fallback.
        /// </summary>
        public bool bEnableUserMediaCategory
        {
            get
            {
                return _bEnableUserMediaCategory;
            }
            set
            {
                _bEnableUserMediaCategory = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("UserMediaCategoryDic", "EnableUserMediaCategory", _bEnableUserMediaCategory);
            }
        }

        /// <summary>
        /// Stored in the SearchFilter section of the per-user ExSetting.
        /// </summary>
        public bool UseGroupArticle
        {
            get
            {
                return _UseGroupArticle;
            }
            set
            {
                _UseGroupArticle = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("SearchFilter", "UseGroupArticle", value);
            }
        }

        public bool UseGroupArticleHide
        {
            get
            {
                return _UseGroupArticleHide;
            }
            set
            {
                _UseGroupArticleHide = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("SearchFilter", "UseGroupArticleHide", value);
            }
        }

        public bool UseArticle_Except_Keyword1
        {
            get
            {
                return _UseArticle_Except_Keyword1;
            }
            set
            {
                _UseArticle_Except_Keyword1 = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("SearchFilter", "UseArticle_Except_Keyword1", value);
            }
        }
        public bool UseArticle_Except_Keyword2
        {
            get
            {
                return _UseArticle_Except_Keyword2;
            }
            set
            {
                _UseArticle_Except_Keyword2 = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("SearchFilter", "UseArticle_Except_Keyword2", value);
            }
        }
        public bool UseArticle_Except_Keyword3
        {
            get
            {
                return _UseArticle_Except_Keyword3;
            }
            set
            {
                _UseArticle_Except_Keyword3 = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("SearchFilter", "UseArticle_Except_Keyword3", value);
            }
        }
        public bool UseArticle_Except_Keyword4
        {
            get
            {
                return _UseArticle_Except_Keyword4;
            }
            set
            {
                _UseArticle_Except_Keyword4 = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("SearchFilter", "UseArticle_Except_Keyword4", value);
            }
        }

        public bool UseArticle_Except_Advertisement1
        {
            get
            {
                return _UseArticle_Except_Advertisement1;
            }
            set
            {
                _UseArticle_Except_Advertisement1 = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("SearchFilter", "UseArticle_Except_Advertisement1", value);
            }
        }
        public bool UseArticle_Except_Advertisement2
        {
            get
            {
                return _UseArticle_Except_Advertisement2;
            }
            set
            {
                _UseArticle_Except_Advertisement2 = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("SearchFilter", "UseArticle_Except_Advertisement2", value);
            }
        }

        public bool UseArticle_Except1
        {
            get
            {
                return _UseArticle_Except1;
            }
            set
            {
                _UseArticle_Except1 = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("SearchFilter", "UseArticle_Except1", value);
            }
        }
        public bool UseArticle_Except2
        {
            get
            {
                return _UseArticle_Except2;
            }
            set
            {
                _UseArticle_Except2 = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("SearchFilter", "UseArticle_Except2", value);
            }
        }

        public bool UseArticle_Except3
        {
            get
            {
                // Always false while IsSearchVideoFilterEnable is off; the stored value is kept
                // for when it is turned on.
                if( IsSearchVideoFilterEnable == false )
                {
                    return false;
                }
                return _UseArticle_Except3;
            }
            set
            {
                _UseArticle_Except3 = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("SearchFilter", "UseArticle_Except3", value);
            }
        }
        public bool UseArticle_Except4
        {
            get
            {
                if (IsSearchVideoFilterEnable == false)
                {
                    return false;
                }

                return _UseArticle_Except4;
            }
            set
            {
                _UseArticle_Except4 = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("SearchFilter", "UseArticle_Except4", value);
            }
        }

        private int _dText_MinCount = -1;
        public int dText_MinCount
        {
            get
            {
                return _dText_MinCount;
            }
            set
            {
                _dText_MinCount = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetInteger("SearchFilter", "dText_MinCount", value);
            }
        }

        /// <summary>
        /// The loader's fallback is -1, the same as this initialiser.
        /// </summary>
        private int _dText_MaxCount = -1;
        public int dText_MaxCount
        {
            get
            {
                return _dText_MaxCount;
            }
            set
            {
                _dText_MaxCount = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetInteger("SearchFilter", "dText_MaxCount", value);
            }
        }

        public bool SearchResultSameArticleFilteringDisable
        {
            get
            {
                // Gated by UseSearchResultSameArticleFilteringDisable; this reads false unless
                // that public flag is set.
                if(UseSearchResultSameArticleFilteringDisable == false)
                {
                    return false;
                }
                return _SearchResultSameArticleFilteringDisable;
            }
            set
            {
                _SearchResultSameArticleFilteringDisable = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetBoolean("SearchFilter", "SearchResultSameArticleFilteringDisable", value);
            }
        }


        private bool _EnableSavePrinterSetting = true;
        /// <summary>
        /// Stored in the per-user Setting under Printer, with load fallback true.
        /// </summary>
        public bool EnableSavePrinterSetting
        {
            get
            {
                return _EnableSavePrinterSetting;
            }
            set
            {
                _EnableSavePrinterSetting = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("Printer", "EnableSavePrinterSetting", _EnableSavePrinterSetting);

            }
        }


        private bool _bPrinterSettingLoadStart = true;
        /// <summary>
        /// Stored in the shared ExSetting with load fallback true.
        /// </summary>
        public bool bPrinterSettingLoadStart
        {
            get
            {
                return _bPrinterSettingLoadStart;
            }
            set
            {
                _bPrinterSettingLoadStart = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetBoolean("Printer", "PrinterSettingLoadStart", _bPrinterSettingLoadStart);
            }
        }

        private bool _bPrinterSettingLoadEnd = true;
        /// <summary>
        /// Stored in the shared ExSetting with load fallback true.
        /// </summary>
        public bool bPrinterSettingLoadEnd
        {
            get
            {
                return _bPrinterSettingLoadEnd;
            }
            set
            {
                _bPrinterSettingLoadEnd = value;
                INI appSetting = new INI("ExSetting");
                appSetting.SetBoolean("Printer", "PrinterSettingLoadEnd", _bPrinterSettingLoadEnd);
            }
        }



        private string _LastPrinterName = "";
        /// <summary>
        /// Stored in the per-user ExSetting and loaded exactly as stored.
        /// </summary>
        public string LastPrinterName
        {
            get
            {
                return _LastPrinterName;
            }
            set
            {
                _LastPrinterName = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetString("Printer", "LastPrinterName", _LastPrinterName);
            }
        }

        private bool _PressReleaseSearchMediaFixEnable = true;
        /// <summary>
        /// All the press-release options are in the PressRelease section of the per-user Setting.
        /// Only this flag loads with fallback true; the others use no explicit fallback.
        /// </summary>
        public bool PressReleaseSearchMediaFixEnable
        {
            get
            {
                return _PressReleaseSearchMediaFixEnable;
            }
            set
            {
                _PressReleaseSearchMediaFixEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("PressRelease", "SearchMediaFixEnable", _PressReleaseSearchMediaFixEnable);
            }
        }

        private bool _PressReleaseSearchMediaPaperDisable = false;
        public bool PressReleaseSearchMediaPaperDisable
        {
            get
            {
                return _PressReleaseSearchMediaPaperDisable;
            }
            set
            {
                _PressReleaseSearchMediaPaperDisable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("PressRelease", "SearchMediaPaperDisable", _PressReleaseSearchMediaPaperDisable);
            }
        }



        private string _PressReleaseSearchMediaPaperCodes = "";
        /// <summary>
        /// The code strings load exactly as stored, with no empty check.
        /// </summary>
        public string PressReleaseSearchMediaPaperCodes
        {
            get
            {
                return _PressReleaseSearchMediaPaperCodes;
            }
            set
            {
                _PressReleaseSearchMediaPaperCodes = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("PressRelease", "SearchMediaPaperCodes", _PressReleaseSearchMediaPaperCodes);
            }
        }

        private bool _PressReleaseSearchMediaOnlineDisable = false;
        public bool PressReleaseSearchMediaOnlineDisable
        {
            get
            {
                return _PressReleaseSearchMediaOnlineDisable;
            }
            set
            {
                _PressReleaseSearchMediaOnlineDisable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("PressRelease", "SearchMediaOnlineDisable", _PressReleaseSearchMediaOnlineDisable);
            }
        }

        private string _PressReleaseSearchMediaOnlineCodes = "";
        public string PressReleaseSearchMediaOnlineCodes
        {
            get
            {
                return _PressReleaseSearchMediaOnlineCodes;
            }
            set
            {
                _PressReleaseSearchMediaOnlineCodes = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("PressRelease", "SearchMediaOnlineCodes", _PressReleaseSearchMediaOnlineCodes);
            }
        }

        private bool _PressReleaseSearchMediaAirNewsDisable = false;
        public bool PressReleaseSearchMediaAirNewsDisable
        {
            get
            {
                return _PressReleaseSearchMediaAirNewsDisable;
            }
            set
            {
                _PressReleaseSearchMediaAirNewsDisable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("PressRelease", "SearchMediaAirNewsDisable", _PressReleaseSearchMediaAirNewsDisable);
            }
        }

        private string _PressReleaseSearchMediaAirNewsCodes = "";
        public string PressReleaseSearchMediaAirNewsCodes
        {
            get
            {
                return _PressReleaseSearchMediaAirNewsCodes;
            }
            set
            {
                _PressReleaseSearchMediaAirNewsCodes = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetString("PressRelease", "SearchMediaAirNewsCodes", _PressReleaseSearchMediaAirNewsCodes);
            }
        }



        /// <summary>
        /// Stored in the SimilarArticle section of the per-user Setting.
        /// </summary>
        public bool SimilarRelateArticleScrapEnable
        {
            get
            {
                return _SimilarRelateArticleScrapEnable;
            }
            set
            {
                _SimilarRelateArticleScrapEnable = value;
                INI appSetting = new INI("Setting", window.ui.strID);
                appSetting.SetBoolean("SimilarArticle", "SimilarRelateArticleScrapEnable", value);
            }
        }

        private int _nArticleMoveHotkeyMode = 0;
        /// <summary>
        /// Stored in ScrapEdit of the per-user ExSetting, with load fallback 0.
        /// </summary>
        public int nArticleMoveHotkeyMode
        {
            get
            {
                return _nArticleMoveHotkeyMode;
            }
            set
            {
                _nArticleMoveHotkeyMode = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetInteger("ScrapEdit", "ArticleMoveHotkeyMode", _nArticleMoveHotkeyMode);
            }
        }

        private string _strErrorCorrectionUserName = "";
        /// <summary>
        /// Stored in the ErrorCorrection section of the per-user ExSetting and loaded exactly as
        /// stored.
        /// </summary>
        public string strErrorCorrectionUserName
        {
            get
            {
                return _strErrorCorrectionUserName;
            }
            set
            {
                _strErrorCorrectionUserName = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetString("ErrorCorrection", "UserName", _strErrorCorrectionUserName);
            }
        }

        private string _strErrorCorrectionUserPhone = "";
        /// <summary>
        /// Stored in the ErrorCorrection section and loaded exactly as stored.
        /// </summary>
        public string strErrorCorrectionUserPhone
        {
            get
            {
                return _strErrorCorrectionUserPhone;
            }
            set
            {
                _strErrorCorrectionUserPhone = value;
                INI appSetting = new INI("ExSetting", window.ui.strID);
                appSetting.SetString("ErrorCorrection", "UserPhone", _strErrorCorrectionUserPhone);
            }
        }


        /// <summary>
        /// Loads every stored value into the backing fields, bypassing the property setters so
        /// nothing is written back to the INI files while loading. Keys missing from the file fall
        /// back to the defaults passed to the getters or to the field initialisers. Three stores
        /// are read: "Setting" per user (appSetting), "ExSetting" per user (exAppSetting) and the
        /// shared "ExSetting" (exSetting). Each key must be read from the same store its setter
        /// writes to, or a saved value will not be seen on the next start.
        /// </summary>
        public void GetSettingData()
        {
            // strUserID and window.ui.strID hold the same value; both forms are used below to open
            // the per-user stores.
            string strUserID = window.ui.strID;
            INI appSetting = new INI("Setting", strUserID);
            INI exAppSetting = new INI("ExSetting", window.ui.strID);
            // These scratch values are reused for every key. Each read overwrites the previous
            // one, so each value is assigned to its field before the next read.
            string strTemp = "";
            bool bTemp = false;
            int nTemp = 0;

            strTemp = appSetting.GetString("ScrapEdit", "DefaultArticleVAlignMode");
            if (strTemp != "")
            {
                // Enum.Parse throws on a name that no longer matches an ArticleVAlignMode member.
                // Nothing here catches it, so one bad value stops the rest of the load.
                _DefaultArticleVAlignMode = (ArticleVAlignMode)Enum.Parse(typeof(ArticleVAlignMode), strTemp);
            }

            strTemp = appSetting.GetString("ScrapEdit", "DefaultArticleHAlignMode");
            if (strTemp != "")
            {
                _DefaultArticleHAlignMode = (ArticleHAlignMode)Enum.Parse(typeof(ArticleHAlignMode), strTemp);
            }

            // Read without a fallback. Whatever GetBoolean yields for this key becomes the field
            // value, replacing the initialiser.
            bTemp = appSetting.GetBoolean("ScrapEdit", "OnlineArticleVAlignEnable");
            _OnlineArticleVAlignEnable = bTemp;

            strTemp = appSetting.GetString("ScrapEdit", "DefaultOnlineArticleVAlignMode");
            if (strTemp != "")
            {
                _DefaultOnlineArticleVAlignMode = (ArticleVAlignMode)Enum.Parse(typeof(ArticleVAlignMode), strTemp);
            }

            bTemp = appSetting.GetBoolean("ScrapArticle", "DisableSaveScrapArticleHighlightData");
            _bDisableSaveScrapArticleHighlightData = bTemp;

            bTemp = appSetting.GetBoolean("ScrapArticle", "DisableScrapArticleHighlightDataWhenSaveOrPrint");
            _bDisableScrapArticleHighlightDataWhenSaveOrPrint = bTemp;


            // The explicit true keeps a missing key consistent with the field initialiser.
            bTemp = appSetting.GetBoolean("Article", "EnableArticlePrintAutoRotatePaper", true);
            _bEnableArticlePrintAutoRotatePaper = bTemp;

            bTemp = appSetting.GetBoolean("Article", "EnableOnlineArticlePrintAlignTop", false);
            _bEnableOnlineArticlePrintAlignTop = bTemp;

            // Read without a fallback, so the result replaces the initialiser 0 whatever
            // GetInteger yields.
            nTemp = appSetting.GetInteger("SaveOption", "TypeArticleSaveFileName");
            _nTypeArticleSaveFileName = nTemp;

            // The non-empty check keeps the placeholder template when the key is missing or blank.
            strTemp = appSetting.GetString("SaveOption", "CustomArticleSaveFileName");
            if (strTemp != "")
            {
                _strCustomArticleSaveFileName = strTemp;
            }

            bTemp = appSetting.GetBoolean("SaveOption", "ArticleSaveFileNameIndexEnable");
            _bArticleSaveFileNameIndexEnable = bTemp;

            strTemp = appSetting.GetString("SaveOption", "LastArticleSaveFileExt");
            if (strTemp != "")
            {
                _strLastArticleSaveFileExt = strTemp;
            }

            // The fallback is true, matching the initialiser.
            bTemp = appSetting.GetBoolean("ScrapArticle", "DisableSaveScrapOnlineArticleHighlightData", true);
            _bDisableSaveScrapOnlineArticleHighlightData = bTemp;


            bTemp = appSetting.GetBoolean("SearchOption", "DisableOnlineSearchArticleHighlight");
            _bDisableOnlineSearchArticleHighlight = bTemp;


            bTemp = appSetting.GetBoolean("ScrapEdit", "AutoRotatePage");
            _bAutoRotatePage = bTemp;

            bTemp = appSetting.GetBoolean("ScrapEdit", "EditPaperCenterView");
            // This assigns through the property rather than the field, so loading also writes
            // EditPaperCenterView straight back to the INI file.
            bPaperCenterView = bTemp;

            bTemp = appSetting.GetBoolean("ScrapBook", "ScrapToCategoryGroup");
            _bScrapToCategoryGroup = bTemp;

            bTemp = appSetting.GetBoolean("ScrapEdit", "ScrapPageDefaultRotate");
            _bScrapPageDefaultRotate = bTemp;

            // The fallback is 3, matching the initialiser.
            nTemp = appSetting.GetInteger("SaveOption", "StartupMode", 3);
            _nStartupMode = nTemp;

            // Each page offset falls back to 37.
            nTemp = appSetting.GetInteger("ScrapPaperOption", "PageOffsetLeft", 37);
            _nPageOffsetLeft = nTemp;

            nTemp = appSetting.GetInteger("ScrapPaperOption", "PageOffsetTop", 37);
            _nPageOffsetTop = nTemp;

            nTemp = appSetting.GetInteger("ScrapPaperOption", "PageOffsetRight", 37);
            _nPageOffsetRight = nTemp;

            nTemp = appSetting.GetInteger("ScrapPaperOption", "PageOffsetBottom", 37);
            _nPageOffsetBottom = nTemp;

            // One Util instance serves every colour conversion in the rest of this method.
            Util util = new Util();

            nTemp = appSetting.GetInteger("ScrapPage", "PageNumberFontSize", 10);
            _PageNumberFontSize = nTemp;

            // An empty value keeps the Black initialiser.
            strTemp = appSetting.GetString("ScrapPage", "PageNumberFontColor");
            if (strTemp != "")
            {
                _PageNumberFontColor = util.StringToDColor(strTemp);
            }

            strTemp = appSetting.GetString("ScrapPage", "PageNumberFontName");
            if (strTemp != "")
            {
                _PageNumberFontName = strTemp;
            }

            // Only the mode number is restored here. The format string is read separately below
            // and is not derived from the mode.
            nTemp = appSetting.GetInteger("ScrapPage", "PageNumberFormatMode", 0);
            _PageNumberFormatMode = nTemp;

            strTemp = appSetting.GetString("ScrapPage", "PageNumberFormat");
            if (strTemp != "")
            {
                _PageNumberFormat = strTemp;
            }

            nTemp = appSetting.GetInteger("ScrapPage", "PageNumberBottomMargin", 25);
            _PageNumberBottomMargin = nTemp;


            bTemp = appSetting.GetBoolean("SaveOption", "TextboxArticleOutlineEnable");
            _bTextboxArticleOutlineEnable = bTemp;

            bTemp = appSetting.GetBoolean("SaveOption", "ImageArticleOutlineEnable");
            _bImageArticleOutlineEnable = bTemp;

            bTemp = appSetting.GetBoolean("SaveOption", "ArticleSaveOutlineEnable");
            _bArticleSaveOutlineEnable = bTemp;

            // A missing outline colour is rebuilt from Color.Black's channels as "255,0,0,0"
            // before conversion, so StringToDColor always receives a string.
            strTemp = appSetting.GetString("SaveOption", "ArticleOutlineColor");
            if (strTemp == "")
            {
                strTemp = "255" + "," + System.Drawing.Color.Black.R + "," + System.Drawing.Color.Black.G + "," + System.Drawing.Color.Black.B;
            }
            _colorArticleOutline = util.StringToDColor(strTemp);


            strTemp = appSetting.GetString("SaveOption", "ArticleOutlineThickness");
            if (strTemp == "")
            {
                strTemp = "1.0";
            }
            // float.Parse uses the current culture. A value written under a culture with a comma
            // decimal separator, such as "1,5", may not parse under another culture and then
            // throws out of the whole load.
            _fArticleOutlineThickness = float.Parse(strTemp);

            // Read with GetInteger and no fallback, although the setter writes this key with
            // SetString.
            nTemp = appSetting.GetInteger("SaveOption", "ArticleOutlineMargin");
            _nArticleOutlineMargin = nTemp;

            strTemp = appSetting.GetString("ScrapArticle", "ArticleOutlineColorOnPage");
            if (strTemp == "")
            {
                // A missing on-page colour becomes "255,211,211,211", built from Color.LightGray's
                // channels.
                strTemp = "255" + "," + System.Drawing.Color.LightGray.R + "," + System.Drawing.Color.LightGray.G + "," + System.Drawing.Color.LightGray.B;
            }
            _colorArticleOutlineOnPage = util.StringToDColor(strTemp);
            strTemp = appSetting.GetString("ScrapArticle", "ArticleOutlineThicknessOnPage");
            if (strTemp == "")
            {
                strTemp = "1.0";
            }
            _fArticleOutlineThicknessOnPage = float.Parse(strTemp);




            // The fallback text "15.0" is parsed exactly like a stored value would be.
            strTemp = appSetting.GetString("ScrapArticle", "ShowArticleInfoFontSize");
            if (strTemp == "")
            {
                strTemp = "15.0";
            }
            _dShowArticleInfoFontSize = double.Parse(strTemp);


            // This key feeds dImageHeightRatio, with fallback text "1.0".
            strTemp = appSetting.GetString("ScrapArticle", "ArticleLogoRatio");
            if (strTemp == "")
            {
                strTemp = "1.0";
            }
            _dImageHeightRatio = double.Parse(strTemp);

            // An empty name becomes the default font literal before assignment.
            strTemp = appSetting.GetString("ScrapArticle", "ShowArticleInfoFontName");
            if (strTemp == "")
            {
                strTemp = "맑은 고딕";
            }
            _strShowArticleInfoFontName = strTemp;


            // The fallback is true, matching the initialiser.
            bTemp = appSetting.GetBoolean("ScrapArticle", "ShowArticleInfoFontBold", true);
            _bShowArticleInfoFontBold = bTemp;



            bTemp = appSetting.GetBoolean("ScrapOption", "ScrapGroupSelectWindowEnable");
            _bScrapGroupSelectWindowEnable = bTemp;

            bTemp = appSetting.GetBoolean("Option", "OnlineArticle2LineTo1Line");
            _bOnlineArticle2LineTo1Line = bTemp;


            bTemp = appSetting.GetBoolean("SearchOption", "OnlineArticleScrapInsertURLEnable");
            _bOnlineArticleScrapInsertURLEnable = bTemp;



            bTemp = appSetting.GetBoolean("Option", "LoadDefault5mzFileEnable");
            _bLoadDefault5mzFileEnable = bTemp;

            // The print options are read from PrintOption in the per-user Setting, the section
            // their setters write to.
            bTemp = appSetting.GetBoolean("PrintOption", "PrintingMarginFrontBackModeEnable");
            _bPrintingMarginFrontBackModeEnable = bTemp;

            bTemp = appSetting.GetBoolean("PrintOption", "PrintPageCountAddPrePage");
            _bPrintPageCountAddPrePage = bTemp;


            bTemp = appSetting.GetBoolean("PrintOption", "HighlightEnable");
            _bHighlightPrintEnable = bTemp;


            bTemp = appSetting.GetBoolean("PrintOption", "CoverEnable");
            _bCoverPrintEnable = bTemp;


            bTemp = appSetting.GetBoolean("PrintOption", "TableEnable");
            _bTablePrintEnable = bTemp;


            bTemp = appSetting.GetBoolean("PrintOption", "PageNumberEnable");
            _bPageNumberPrintEnable = bTemp;

            // The fallback is 0, matching the initialiser.
            nTemp = appSetting.GetInteger("PrintOption", "PageNumberPrintStartOffset", 0);
            _nPageNumberPrintStartOffset = nTemp;

            bTemp = appSetting.GetBoolean("PrintOption", "ArticleOutlineEnable");
            _bArticleOutlinePrintEnable = bTemp;

            // The load fallback is true while the field initialiser is false.
            bTemp = appSetting.GetBoolean("PrintOption", "RotatePagePrintDirectionLeft", true);
            _bRotatePagePrintDirectionLeft = bTemp;

            bTemp = appSetting.GetBoolean("ScrapEdit", "ArticleOutlineOnPaperEnable");
            _bArticleOutlineOnPaperEnable = bTemp;


            // Read from PremiumOption, the section its setter writes to.
            bTemp = appSetting.GetBoolean("PremiumOption", "HighlightPremiumUploadDisable");
            _bHighlightPremiumUploadDisable = bTemp;

            bTemp = appSetting.GetBoolean("ExcelOption", "bEnableShortLinkOnExcel");
            _bEnableShortLinkOnExcel = bTemp;


            // An empty name becomes the default font literal.
            strTemp = appSetting.GetString("ScrapArticle", "TextboxArticleDefaultFontName");
            if (strTemp == "")
            {
                strTemp = "맑은 고딕";
            }
            _strTextboxArticleDefaultFontName = strTemp;

            // The fallback is 20, matching the initialiser.
            nTemp = appSetting.GetInteger("ScrapArticle", "TextboxArticleDefaultFontSize", 20);
            _nTextboxArticleDefaultFontSize = nTemp;

            // These keys are taken as stored, even when empty, with no fallback text.
            strTemp = appSetting.GetString("ScrapBook", "CurrentScrapBookKey");
            _strCurrentScrapBookKey = strTemp;

            strTemp = appSetting.GetString("ShareWorkFile", "CurrentShareWorkFileKey");
            _strCurrentShareWorkFileKey = strTemp;


            bTemp = appSetting.GetBoolean("ScrapEdit", "DisableMagneticMoveOnScrapPage");
            _bDisableMagneticMoveOnScrapPage = bTemp;

            // The fallback is true, matching the initialiser.
            bTemp = appSetting.GetBoolean("ScrapEdit", "ShowResizingArticleContents", true);
            _bShowResizingArticleContents = bTemp;

            bTemp = appSetting.GetBoolean("SaveOption", "EnableScrapPageSaveToArticleTitle");
            _bEnableScrapPageSaveToArticleTitle = bTemp;

            // Null or empty falls back to the width-by-height template, though the block below may
            // overwrite it.
            strTemp = appSetting.GetString("ScrapArticle", "SizeStringFormat");
            if(strTemp==null || strTemp == "")
            {
                strTemp = "%width_cm% x %height_cm%㎝";
            }
            _ArticleSizeStringFormat = strTemp;


            // The fallback is 1, so on a fresh profile the width-by-height template is imposed by
            // the block that follows.
            nTemp = appSetting.GetInteger("ScrapArticle", "PaperArticleRealSizeFormat", 1);
            _PaperArticleRealSizeFormat = nTemp;

            // The stored SizeStringFormat is overridden whenever the format mode is 0 or 1, so a
            // custom size string survives only with some other mode value. This matches the
            // PaperArticleRealSizeFormat setter.
            if (_PaperArticleRealSizeFormat == 0)
            {
                _ArticleSizeStringFormat = "%area_cm%㎠";
            }
            else if (_PaperArticleRealSizeFormat == 1)
            {
                _ArticleSizeStringFormat = "%width_cm% x %height_cm%㎝";
            }

            // The fallback is 0, matching the initialiser.
            nTemp = appSetting.GetInteger("ScrapArticle", "SetConfigHeaderMode", 0);
            _nSetConfigHeaderMode = nTemp;


            // The ShowArticleInfo fallbacks are 1, 1, 1 and 0, in the same order as the fields.
            nTemp = appSetting.GetInteger("ScrapArticle", "ShowArticleInfoDate", 1);
            _nShowArticleInfoDate = nTemp;

            nTemp = appSetting.GetInteger("ScrapArticle", "ShowArticleInfoPage", 1);
            _nShowArticleInfoPage = nTemp;

            nTemp = appSetting.GetInteger("ScrapArticle", "ShowArticleInfoCategory", 1);
            _nShowArticleInfoCategory = nTemp;

            nTemp = appSetting.GetInteger("ScrapArticle", "ShowArticleInfoSize", 0);
            _nShowArticleInfoSize = nTemp;

            // Read from the Media section, the section its setter writes to.
            bTemp = appSetting.GetBoolean("Media", "UserMediaOrderEnable");
            _bUserMediaOrderEnable = bTemp;

            bTemp = appSetting.GetBoolean("SearchOption", "OnlineSearchArticleReCrawlEnable");
            _bOnlineSearchArticleReCrawlEnable = bTemp;

            bTemp = appSetting.GetBoolean("ExcelOption", "bOnlieArticleSaveExcelUrlInTitle");
            _bOnlieArticleSaveExcelUrlInTitle = bTemp;

            // Null or empty gives "2", matching the 2F initialiser.
            strTemp = appSetting.GetString("PaperGamma", "DefaultPaperGamma");
            if (strTemp == null || strTemp == "")
            {
                strTemp = "2";
            }
            _fDefaultPaperGamma = float.Parse(strTemp);

            // Assigned to the field rather than the property, so loading does not rewrite
            // UserPaperGamma.
            strTemp = appSetting.GetString("PaperGamma", "UserPaperGamma");
            _strUserPaperGamma = strTemp;
            // Rebuilds the per-paper gamma dictionary from the string just read. It must run after
            // _strUserPaperGamma is set, or GetPaperGamma would see stale or empty entries.
            GetUserGammaFromString();

            bTemp = appSetting.GetBoolean("Paper", "CollapseAllPaperGroup");
            _bCollapseAllPaperGroup = bTemp;

            bTemp = appSetting.GetBoolean("Paper", "PaperPageReOrder");
            _bPaperPageReOrder = bTemp;



            // Loaded exactly as stored, with no fallback text.
            strTemp = appSetting.GetString("PaperView", "HighlightKeywords");
            _PaperViewHighlightKeyword = strTemp;

            bTemp = appSetting.GetBoolean("PaperView", "HighlightKeywordAutoSearchSyncEnable");
            _PaperViewHighlightKeywordAutoSearchSyncEnable = bTemp;

            bTemp = appSetting.GetBoolean("PaperView", "HighlightKeywordMarkFillEnable");
            _PaperViewHighlightKeywordMarkFillEnable = bTemp;

            strTemp = appSetting.GetString("PaperView", "HighlightKeywordMarkFillColor");
            if (strTemp == "")
            {
                // The fallback here differs from the field initialiser FromArgb(50, 255, 0, 0), so
                // a fresh install loads this colour instead of the initialiser's. StringToDColor
                // receives a string with spaces after the commas.
                strTemp = "50, 255, 174, 0";
            }
            _PaperViewHighlightKeywordMarkFillColor = util.StringToDColor(strTemp);

            // Read from exAppSetting, the per-user ExSetting, because its setter writes there.
            bTemp = exAppSetting.GetBoolean("PaperView", "PaperViewUseOgnImageDefault");
            _PaperViewUseOgnImageDefault = bTemp;



            // Loaded exactly as stored, including empty.
            strTemp = appSetting.GetString("ScrapEdit", "HighlightKeywordString");
            _strHighlightKeywordString = strTemp;

            // The highlight colour fallbacks repeat the field initialisers as A,R,G,B text:
            // 100,255,0,0 for the fill and 255,255,0,0 for the stroke and online text.
            strTemp = appSetting.GetString("ScrapArticle", "HighlightFillColor");
            if (strTemp == "")
            {
                strTemp = "100,255,0,0";
            }
            _HighlightFillColor = util.StringToDColor(strTemp);

            strTemp = appSetting.GetString("ScrapArticle", "HighlightStrokeColor");
            if (strTemp == "")
            {
                strTemp = "255,255,0,0";
            }
            _HighlightStrokeColor = util.StringToDColor(strTemp);

            strTemp = appSetting.GetString("ScrapArticle", "HighlightOnlineTextColor");
            if (strTemp == "")
            {
                strTemp = "255,255,0,0";
            }
            _HighlightOnlineTextColor = util.StringToDColor(strTemp);


            // The fallback is true, matching the initialiser.
            bTemp = appSetting.GetBoolean("ScrapArticle", "OnlineHighlightUnderlineEnable", true);
            _bOnlineHighlightUnderlineEnable = bTemp;

            // The fallback is 0, matching the initialiser.
            nTemp = appSetting.GetInteger("ScrapArticle", "MarkerDefaultMode", 0);
            _nMarkerDefaultMode = nTemp;



            // In this block, empty names and colours keep their initialisers, while the sizes use
            // explicit fallbacks.
            strTemp = appSetting.GetString("ExtentedArticle", "ExtentedArticleTitleDefaultFontName");
            if (strTemp != "")
            {
                _strExtentedArticleTitleDefaultFontName = strTemp;
            }

            // The fallback is 17, matching the initialiser.
            nTemp = appSetting.GetInteger("ExtentedArticle", "ExtentedArticleTitleDefaultFontSize", 17);
            _nExtentedArticleTitleDefaultFontSize = nTemp;

            strTemp = appSetting.GetString("ExtentedArticle", "ExtentedArticleTitleDefaultFontColor");
            if (strTemp != "")
            {
                _colExtentedArticleTitleDefaultFontColor = util.StringToDColor(strTemp);
            }

            strTemp = appSetting.GetString("ExtentedArticle", "ExtentedArticleDateDefaultFontName");
            if (strTemp != "")
            {
                _strExtentedArticleDateDefaultFontName = strTemp;
            }
            // The fallback is 10, matching the initialiser.
            nTemp = appSetting.GetInteger("ExtentedArticle", "ExtentedArticleDateDefaultFontSize", 10);
            _nExtentedArticleDateDefaultFontSize = nTemp;

            strTemp = appSetting.GetString("ExtentedArticle", "ExtentedArticleDateDefaultFontColor");
            if (strTemp != "")
            {
                _colExtentedArticleDateDefaultFontColor = util.StringToDColor(strTemp);
            }

            strTemp = appSetting.GetString("ExtentedArticle", "ExtentedArticleContentsDefaultFontName");
            if (strTemp != "")
            {
                _strExtentedArticleContentsDefaultFontName = strTemp;
            }
            // The fallback is 10 while the field initialiser is 17, so a missing key gives 10, not
            // 17.
            nTemp = appSetting.GetInteger("ExtentedArticle", "ExtentedArticleContentsDefaultFontSize", 10);
            _nExtentedArticleContentsDefaultFontSize = nTemp;

            strTemp = appSetting.GetString("ExtentedArticle", "ExtentedArticleContentsDefaultFontColor");
            if (strTemp != "")
            {
                _colExtentedArticleContentsDefaultFontColor = util.StringToDColor(strTemp);
            }

            // The key name says ParagraphLineSpace but it backs the plain line-space field. The
            // setter writes the same key, so the two stay consistent.
            nTemp = appSetting.GetInteger("ExtentedArticle", "ExtentedArticleContentsDefaultParagraphLineSpace", 18);
            _nExtentedArticleContentsDefaultLineSpace = nTemp;


            // The fallback is 8, matching the initialiser.
            nTemp = appSetting.GetInteger("ExtentedArticle", "ExtentedArticleContentsDefaultParagraphSpace", 8);
            _nExtentedArticleContentsDefaultParagraphSpace = nTemp;


            // The image insert size falls back to 300 by 600.
            nTemp = appSetting.GetInteger("ExtentedArticle", "ExtentedArticleImageInsertWidth", 300);
            _nExtentedArticleImageInsertWidth = nTemp;

            nTemp = appSetting.GetInteger("ExtentedArticle", "ExtentedArticleImageInsertHeight", 600);
            _nExtentedArticleImageInsertHeight = nTemp;

            bTemp = appSetting.GetBoolean("ExtentedArticle", "ExtentedArticleAlignUsePaperArticleAlignMode", false);
            _bExtentedArticleAlignUsePaperArticleAlignMode = bTemp;

            // The fallback is 100, matching the initialiser.
            nTemp = appSetting.GetInteger("ExtentedArticle", "ExtentedArticleMaxWidthSizeRatio", 100);
            _nExtentedArticleMaxWidthSizeRatio = nTemp;



            // Read from the Scrap section of the per-user Setting.
            bTemp = appSetting.GetBoolean("Scrap", "ArticleDuplicateScrapEnable");
            _ArticleDuplicateScrapEnable = bTemp;

            bTemp = appSetting.GetBoolean("Scrap", "ScrapPageDropModeSelectEnable");
            _ScrapPageDropModeSelectEnable = bTemp;

            bTemp = appSetting.GetBoolean("RelatedArticle", "RelatedArticlePlacementEnable");
            _RelatedArticlePlacementEnable = bTemp;

            // The fallback is true, matching the initialiser.
            bTemp = appSetting.GetBoolean("RelatedArticle", "RelatedArticleContentsEnable", true);
            _RelatedArticleContentsEnable = bTemp;


            bTemp = appSetting.GetBoolean("SimilarArticle", "SimilarRelateArticleScrapEnable");
            _SimilarRelateArticleScrapEnable = bTemp;



            // This is the shared ExSetting file, with no user id, and is separate from
            // exAppSetting above. Keys written with new INI("ExSetting") are read here.
            INI exSetting = new INI("ExSetting");

            // Missing text becomes "2.0" before double.Parse.
            strTemp = exSetting.GetString("ExtentedArticle", "OutputImageRatio");
            if (strTemp == "")
            {
                strTemp = "2.0";
            }
            _dExtentedArticleOutpuImageRatio = double.Parse(strTemp);

            bTemp = exSetting.GetBoolean("ExtentedArticle", "OutputImageCheck");
            _bExtentedArticleOutpuImageCheck = bTemp;

            // The fallback is true, matching the initialiser.
            bTemp = exSetting.GetBoolean("ExtentedArticle", "IECompatibleUse", true);
            _bIECompatibleUse = bTemp;

            // The editor fields are taken as stored, with no empty check.
            strTemp = exSetting.GetString("EditorInfo", "Name");
            _strEditorName = strTemp;

            strTemp = exSetting.GetString("EditorInfo", "Department");
            _strEditorDepart = strTemp;

            strTemp = exSetting.GetString("EditorInfo", "Description");
            _strEditorDesc = strTemp;


            // The fallback is 4, matching the initialiser.
            nTemp = exSetting.GetInteger("SearchOption", "SearchResultCountIndex", 4);
            _SearchResultCountIndex = nTemp;

            bTemp = exSetting.GetBoolean("SearchOption", "bSearchNGramUseEnable");
            _bSearchNGramUseEnable = bTemp;


            // The first name and sort pair falls back to 0 and 1, and the later pairs fall back to
            // -1.
            nTemp = exSetting.GetInteger("SearchOption", "SearchResultNameIndex1", 0);
            _SearchResultNameIndex1 = nTemp;

            nTemp = exSetting.GetInteger("SearchOption", "SearchResultSortIndex1", 1);
            _SearchResultSortIndex1 = nTemp;

            nTemp = exSetting.GetInteger("SearchOption", "SearchResultNameIndex2", -1);
            _SearchResultNameIndex2 = nTemp;

            nTemp = exSetting.GetInteger("SearchOption", "SearchResultSortIndex2", -1);
            _SearchResultSortIndex2 = nTemp;

            nTemp = exSetting.GetInteger("SearchOption", "SearchResultNameIndex3", -1);
            _SearchResultNameIndex3 = nTemp;

            nTemp = exSetting.GetInteger("SearchOption", "SearchResultSortIndex3", -1);
            _SearchResultSortIndex3 = nTemp;

            // The stored value goes into the field, but the getter still reads false without the
            // SearchArticleGroup token.
            bTemp = exSetting.GetBoolean("SearchOption", "SearchResultGroupingEnable");
            _SearchResultGroupingEnable = bTemp;

            // The fallback is 1 while the field initialiser is 0.
            nTemp = exSetting.GetInteger("SearchOption", "SearchResultArticleViewMode", 1);
            _nSearchResultArticleViewMode = nTemp;

            // NaverMediaEnable gates this in the getter, not at load time.
            bTemp = exSetting.GetBoolean("SearchOption", "EnableIncludeDaumArticle");
            _EnableIncludeDaumArticle = bTemp;

            // The fallback is true, matching the initialiser.
            bTemp = exSetting.GetBoolean("ScrapEdit", "EnableUseOrgArticleImageOnMultiEdit", true);
            _EnableUseOrgArticleImageOnMultiEdit = bTemp;

            bTemp = exSetting.GetBoolean("ScrapEdit", "ScrapPageGridPointViewEnable", true);
            _ScrapPageGridPointViewEnable = bTemp;

            // Read from the shared ExSetting, the store its setter writes to.
            bTemp = exSetting.GetBoolean("ScrapList", "ScrapListIconButtonEnable");
            _bScrapListIconButtonEnable = bTemp;

            bTemp = exSetting.GetBoolean("ArticleView", "ArticleViewPaperShowEnable");
            _bArticleViewPaperShowEnable = bTemp;

            // The fallback is true, matching the initialiser.
            bTemp = exSetting.GetBoolean("ScrapPage", "CenterMarkEnable", true);
            _bCenterMarkEnable = bTemp;

            // An empty value keeps the 255,220,220,220 initialiser.
            strTemp = exSetting.GetString("ScrapPage", "ScrapPageOffsetRectColor");
            if (strTemp != "")
            {
                _ScrapPageOffsetRectColor = util.StringToDColor(strTemp);
            }

            // The fallback is true, matching the initialiser.
            bTemp = exSetting.GetBoolean("ArticleView", "ArticleViewRatioVisible", true);
            _ArticleViewRatioVisible = bTemp;


            // Read from appSetting, the per-user Setting, unlike its shared neighbours, because
            // its setter writes there.
            bTemp = appSetting.GetBoolean("ArticleView", "ArticleView1ClickScrapEnable", true);
            _ArticleView1ClickScrapEnable = bTemp;


            bTemp = exSetting.GetBoolean("ScrapList", "ScrapListCloudSyncEnable");
            _ScrapListCloudSyncEnable = bTemp;

            // A customisation flag gates this option. Without "ScrapCloudEnable" in
            // strCutomizationInfo it is forced off whatever is stored.
            if (window.ui.strCutomizationInfo.IndexOf("ScrapCloudEnable") == -1)
            {
                _ScrapListCloudSyncEnable = false;
            }



            // Read from the shared ExSetting under ExtentedArticle.
            bTemp = exSetting.GetBoolean("ExtentedArticle", "EnableOnlineArticleMakeOldMode");
            _bEnableOnlineArticleMakeOldMode = bTemp;

            // Null becomes empty, and an empty string is kept as it is, so the field is never null
            // after loading.
            strTemp = exAppSetting.GetString("Scrap", "DefaultScrapPageVerBackgroundImagePath");
            if (strTemp == null)
            {
                _DefaultScrapPageVerBackgroundImagePath = "";
            }
            else
            {
                _DefaultScrapPageVerBackgroundImagePath = strTemp;
            }

            strTemp = exAppSetting.GetString("Scrap", "DefaultScrapPageHorBackgroundImagePath");
            if (strTemp == null)
            {
                _DefaultScrapPageHorBackgroundImagePath = "";
            }
            else
            {
                _DefaultScrapPageHorBackgroundImagePath = strTemp;
            }

            strTemp = exAppSetting.GetString("Search", "AutoSearchGroupFoldList");
            if (strTemp == null)
            {
                _AutoSearchGroupFoldList = "";
            }
            else
            {
                _AutoSearchGroupFoldList = strTemp;
            }

            strTemp = exAppSetting.GetString("Search", "SearchTypeOrder");
            if (strTemp == "")
            {
                // The fallback order differs from the field initialiser "Union_Paper_Online_": it
                // has a different order and no trailing underscore.
                strTemp = "Paper_Online_Union";
            }
            _SearchTypeOrder = strTemp;

            bTemp = exAppSetting.GetBoolean("Search", "ShowSearchArticleContentsEnable");
            _ShowSearchArticleContentsEnable = bTemp;
            // Stored true is ignored unless the customisation info contains "SearchTextShow".
            if (window.ui.strCutomizationInfo.IndexOf("SearchTextShow") == -1)
            {
                _ShowSearchArticleContentsEnable = false;
            }


            // An empty value becomes "A4".
            strTemp = exAppSetting.GetString("ScrapPage", "DefaultPaperSize");
            if (strTemp == "")
            {
                strTemp = "A4";
            }
            _DefaultPaperSize = strTemp;



            // The online-view values load into their fields regardless of the user-setting gate;
            // the gate only affects what the getters return.
            strTemp = exAppSetting.GetString("OnlineArticleView", "OnlineArticleViewContentsDefaultFontName");
            if (strTemp != "")
            {
                _strOnlineArticleViewContentsDefaultFontName = strTemp;
            }

            // The fallback is 12, the same value the getter returns while the gate is off.
            nTemp = exAppSetting.GetInteger("OnlineArticleView", "OnlineArticleViewContentsDefaultFontSize", 12);
            _nOnlineArticleViewContentsDefaultFontSize = nTemp;

            strTemp = exAppSetting.GetString("OnlineArticleView", "OnlineArticleViewContentsDefaultFontColor");
            if (strTemp != "")
            {
                _colOnlineArticleViewContentsDefaultFontColor = util.StringToDColor(strTemp);
            }

            nTemp = exAppSetting.GetInteger("OnlineArticleView", "OnlineArticleViewContentsDefaultParagraphLineSpace", 10);
            _nOnlineArticleViewContentsDefaultParagraphLineSpace = nTemp;

            nTemp = exAppSetting.GetInteger("OnlineArticleView", "OnlineArticleViewContentsDefaultLineSpace", 180);
            _nOnlineArticleViewContentsDefaultLineSpace = nTemp;

            nTemp = exAppSetting.GetInteger("OnlineArticleView", "OnlineArticleViewMargin", 10);
            _nOnlineArticleViewMargin = nTemp;

            // The key keeps the Intent spelling that the setter writes.
            bTemp = exAppSetting.GetBoolean("OnlineArticleView", "OnlineArticleViewContentsParagraphIntent");
            _bOnlineArticleViewContentsParagraphIntent = bTemp;

            // The gate is loaded after the gated values. Order does not matter here, because the
            // getters check the gate each time they are read.
            bTemp = exAppSetting.GetBoolean("OnlineArticleView", "OnlineArticleViewUserSettingEnable");
            _bOnlineArticleViewUserSettingEnable = bTemp;

            // The section is spelled ExtendedArticle, matching the setter, and falls back to true.
            bTemp = exAppSetting.GetBoolean("ExtendedArticle", "ExtendedArticleEditWindowTimeEnable", true);
            _bExtendedArticleEditWindowTimeEnable = bTemp;

            // The fallback is true, matching the initialiser.
            bTemp = exAppSetting.GetBoolean("Search", "SearchAdvanceGuideShowEnable", true);
            _bSearchAdvanceGuideShowEnable = bTemp;


            // The group-select window size falls back to 200 by 450.
            nTemp = appSetting.GetInteger("ScrapGroupSelect", "Width", 200);
            _ScrapGroupSelectWidth = nTemp;

            nTemp = appSetting.GetInteger("ScrapGroupSelect", "Height", 450);
            _ScrapGroupSelectHeight = nTemp;

            // Read from ScrapEdit of the per-user Setting.
            bTemp = appSetting.GetBoolean("ScrapEdit", "EnableOnlineArticleAutoSplit");
            _bEnableOnlineArticleAutoSplit = bTemp;

            bTemp = appSetting.GetBoolean("ArticleView", "ArticleViewAlignCenterEnable");
            _bArticleViewAlignCenterEnable = bTemp;

            // The fallback is 0, matching the initialiser.
            nTemp = appSetting.GetInteger("ScrapEdit", "ArticleDoubleClickFuncMode", 0);
            _nArticleDoubleClickFuncMode = nTemp;


            // The Premium upload flags fall back to true.
            bTemp = exAppSetting.GetBoolean("Premium", "PremiumUploadHeaderFileEnable", true);
            _PremiumUploadHeaderFileEnable = bTemp;

            bTemp = exAppSetting.GetBoolean("Premium", "PremiumUploadHeaderServerMakeEnable", true);
            _PremiumUploadHeaderServerMakeEnable = bTemp;

            bTemp = exAppSetting.GetBoolean("Premium", "PremiumUploadExArticleHtmlUploadEnable", true);
            _PremiumUploadExArticleHtmlUploadEnable = bTemp;



            // These filter flags come from SearchFilter in the per-user ExSetting.
            bTemp = exAppSetting.GetBoolean("SearchFilter", "UseGroupArticle");
            _UseGroupArticle = bTemp;

            bTemp = exAppSetting.GetBoolean("SearchFilter", "UseGroupArticleHide");
            _UseGroupArticleHide = bTemp;

            bTemp = exAppSetting.GetBoolean("SearchFilter", "UseArticle_Except_Keyword1");
            _UseArticle_Except_Keyword1 = bTemp;
            bTemp = exAppSetting.GetBoolean("SearchFilter", "UseArticle_Except_Keyword2");
            _UseArticle_Except_Keyword2 = bTemp;
            bTemp = exAppSetting.GetBoolean("SearchFilter", "UseArticle_Except_Keyword3");
            _UseArticle_Except_Keyword3 = bTemp;
            bTemp = exAppSetting.GetBoolean("SearchFilter", "UseArticle_Except_Keyword4");
            _UseArticle_Except_Keyword4 = bTemp;

            bTemp = exAppSetting.GetBoolean("SearchFilter", "UseArticle_Except_Advertisement1");
            _UseArticle_Except_Advertisement1 = bTemp;
            bTemp = exAppSetting.GetBoolean("SearchFilter", "UseArticle_Except_Advertisement2");
            _UseArticle_Except_Advertisement2 = bTemp;

            bTemp = exAppSetting.GetBoolean("SearchFilter", "UseArticle_Except1");
            _UseArticle_Except1 = bTemp;
            bTemp = exAppSetting.GetBoolean("SearchFilter", "UseArticle_Except2");
            _UseArticle_Except2 = bTemp;
            // Except3 and Except4 load their stored values even though their getters may report
            // false.
            bTemp = exAppSetting.GetBoolean("SearchFilter", "UseArticle_Except3");
            _UseArticle_Except3 = bTemp;
            bTemp = exAppSetting.GetBoolean("SearchFilter", "UseArticle_Except4");
            _UseArticle_Except4 = bTemp;



            // The fallback is 0 while the field initialiser is -1, so after loading the minimum is
            // 0 when the key is absent.
            nTemp = exAppSetting.GetInteger("SearchFilter", "dText_MinCount", 0);
            _dText_MinCount = nTemp;
            // The fallback is -1, matching the initialiser.
            nTemp = exAppSetting.GetInteger("SearchFilter", "dText_MaxCount", -1);
            _dText_MaxCount = nTemp;

            // The stored value is loaded here; the property getter applies its public gate when
            // read.
            bTemp = exAppSetting.GetBoolean("SearchFilter", "SearchResultSameArticleFilteringDisable");
            _SearchResultSameArticleFilteringDisable = bTemp;

            // The fallback is true, matching the initialiser.
            bTemp = exAppSetting.GetBoolean("Premium", "PremiumUploadExArticleOrgImageUploadEnable", true);
            _PremiumUploadExArticleOrgImageUploadEnable = bTemp;


            // The fallback is false, passed explicitly.
            bTemp = exAppSetting.GetBoolean("Premium", "PremiumUploadArticleFileParallelDisable", false);
            _PremiumUploadArticleFileParallelDisable = bTemp;

            // Read from the shared ExSetting under Fennevel.
            bTemp = exSetting.GetBoolean("Fennevel", "UseSharedNetworkFolder");
            _UseSharedNetworkFolder = bTemp;


            // Read from the per-user ExSetting, matching the setter.
            bTemp = exAppSetting.GetBoolean("ExtentedArticle", "ExMediaEnable");
            _bExtentedArticleExMediaEnable = bTemp;

            bTemp = exAppSetting.GetBoolean("ExtentedArticle", "TimePrint");
            _bArticleTimePrint = bTemp;


            // Read from the per-user Setting with fallback true.
            bTemp = appSetting.GetBoolean("Printer", "EnableSavePrinterSetting", true);
            _EnableSavePrinterSetting = bTemp;

            // Both printer-load flags come from the shared ExSetting with fallback true.
            bTemp = exSetting.GetBoolean("Printer", "PrinterSettingLoadStart", true);
            _bPrinterSettingLoadStart = bTemp;

            bTemp = exSetting.GetBoolean("Printer", "PrinterSettingLoadEnd", true);
            _bPrinterSettingLoadEnd = bTemp;


            // Loaded exactly as stored.
            strTemp = exAppSetting.GetString("Printer", "LastPrinterName");
            _LastPrinterName = strTemp;

            // Read from the per-user ExSetting, matching the setter.
            bTemp = exAppSetting.GetBoolean("Paper", "PaperOverMenuHide");
            _bPaperOverMenuHide = bTemp;



            // This is only ever switched on from the customisation info. There is no stored key,
            // and the property setter does not persist it.
            if (window.ui.strCutomizationInfo.IndexOf("Enable2StepSubtitle") != -1)
            {
                _bEnableExSubTitleMode = true;
            }


            // An empty value keeps the current field.
            strTemp = appSetting.GetString("Premium", "HighlightKeywords");
            if (strTemp != "")
            {
                _PremiumHighlightKeywords = strTemp;
            }


            // An empty value keeps the default title literal.
            strTemp = appSetting.GetString("Article", "StockImageArticleTitle");
            if (strTemp != "")
            {
                _strStockImageArticleTitle = strTemp;
            }

            // An empty value keeps the default media name literal.
            strTemp = appSetting.GetString("Article", "DefaultImageArticleMediaName");
            if (strTemp != "")
            {
                _strDefaultImageArticleMediaName = strTemp;
            }




            // The fallback is false, passed explicitly.
            bTemp = appSetting.GetBoolean("Article", "EnableImageArticleResize", false);
            _bEnableImageArticleResize = bTemp;




            // The fallback is 1, matching the initialiser.
            nTemp = appSetting.GetInteger("ExcelSaveOption", "SaveType", 1);
            _nExcelSaveType = nTemp;

            strTemp = appSetting.GetString("ExcelSaveOption", "ColumnsXLSX");
            if (strTemp != "")
            {
                // Migrates an older column label in saved XLSX column lists to the current one, so
                // stored lists keep matching the current column names.
                if (strTemp.IndexOf("원문URL") != -1)
                {
                    strTemp = strTemp.Replace("원문URL", "기사URL");
                }
                _strColumnsXLSX = strTemp;
            }

            // An empty value keeps the current field.
            strTemp = appSetting.GetString("ExcelSaveOption", "ExcelArticleDateFormat");
            if (strTemp != "")
            {
                _ExcelArticleDateFormat = strTemp;
            }

            // An empty value keeps the default CSV column list.
            strTemp = appSetting.GetString("ExcelSaveOption", "ColumnsCSV");
            if (strTemp != "")
            {
                _strColumnsCSV = strTemp;
            }

            // The sub-article flag falls back to false, and the statistic flag below falls back to
            // true.
            bTemp = appSetting.GetBoolean("ExcelSaveOption", "IncludeSubArticle", false);
            _bExcelIncludeSubArticle = bTemp;

            bTemp = appSetting.GetBoolean("ExcelSaveOption", "IncludeStatistic", true);
            _bExcelIncludeStatistic = bTemp;

            // Read from UserMediaCategoryDic, the section its setter writes to.
            bTemp = appSetting.GetBoolean("UserMediaCategoryDic", "EnableUserMediaCategory");
            _bEnableUserMediaCategory = bTemp;


            // The fallback is true, matching the initialiser.
            bTemp = appSetting.GetBoolean("PressRelease", "SearchMediaFixEnable", true);
            _PressReleaseSearchMediaFixEnable = bTemp;

            bTemp = appSetting.GetBoolean("PressRelease", "SearchMediaPaperDisable");
            _PressReleaseSearchMediaPaperDisable = bTemp;

            // The code lists load exactly as stored, including empty.
            strTemp = appSetting.GetString("PressRelease", "SearchMediaPaperCodes");
            _PressReleaseSearchMediaPaperCodes = strTemp;

            bTemp = appSetting.GetBoolean("PressRelease", "SearchMediaOnlineDisable");
            _PressReleaseSearchMediaOnlineDisable = bTemp;

            strTemp = appSetting.GetString("PressRelease", "SearchMediaOnlineCodes");
            _PressReleaseSearchMediaOnlineCodes = strTemp;

            bTemp = appSetting.GetBoolean("PressRelease", "SearchMediaAirNewsDisable");
            _PressReleaseSearchMediaAirNewsDisable = bTemp;

            strTemp = appSetting.GetString("PressRelease", "SearchMediaAirNewsCodes");
            _PressReleaseSearchMediaAirNewsCodes = strTemp;

            // The fallback is 0, matching the initialiser.
            nTemp = exAppSetting.GetInteger("ScrapEdit", "ArticleMoveHotkeyMode", 0);
            _nArticleMoveHotkeyMode = nTemp;

            // The error-correction fields load exactly as stored.
            strTemp = exAppSetting.GetString("ErrorCorrection", "UserName");
            _strErrorCorrectionUserName = strTemp;

            strTemp = exAppSetting.GetString("ErrorCorrection", "UserPhone");
            _strErrorCorrectionUserPhone = strTemp;
        }

        /// <summary>
        /// Deletes the per-user Setting and ExSetting files and the shared ExSetting file, then
        /// seeds each new file with one key. The in-memory fields are not reset here, so
        /// GetSettingData must run afterwards for the defaults to take effect. A failure on one
        /// file is logged and the next file is still processed.
        /// </summary>
        public void ResetAllSettingData()
        {
            // Each path is the app data folder plus the store name, an underscore and the user id.
            string strUserID = window.ui.strID;
            // For example, user id "u1" gives Setting_u1.ini inside the app data folder.
            string path = new TelriTix.Util().GetAppDataPath() + System.IO.Path.DirectorySeparatorChar + "Setting_" + strUserID + ".ini";

            try
            {
                // File.Delete does not throw when the file is absent, so a missing file is still
                // seeded afterwards.
                System.IO.File.Delete(path);

                // Writing one key recreates the per-user Setting store, so it exists after the
                // reset.
                INI newAppSetting = new INI("Setting", strUserID);
                newAppSetting.SetString("Scrap", "GroupList", "신문");
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);

            }

            // This builds the per-user ExSetting path, named in the same way as the Setting file.
            path = new TelriTix.Util().GetAppDataPath() + System.IO.Path.DirectorySeparatorChar + "ExSetting_" + strUserID + ".ini";

            try
            {
                System.IO.File.Delete(path);

                // Seeding one key recreates the per-user ExSetting store after deletion.
                INI newExSetting = new INI("ExSetting", window.ui.strID);
                newExSetting.SetString("Scrap", "DefaultScrapPageVerBackgroundImagePath", "");
             }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }



            // The shared file has no user id in its name, so deleting it resets values that apply
            // to every user id.
            path = new TelriTix.Util().GetAppDataPath() + System.IO.Path.DirectorySeparatorChar + "ExSetting.ini";
            try
            {
                System.IO.File.Delete(path);
                // Writing the status keys recreates the shared store.
                INI newExSetting = new INI("ExSetting");
                // Both status flags are seeded as 0 in the fresh shared file.
                newExSetting.SetInteger("Status", "IsFirstExecution", 0);
                newExSetting.SetInteger("Status", "IsFirstV5.1", 0);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }


        }
    }
}
