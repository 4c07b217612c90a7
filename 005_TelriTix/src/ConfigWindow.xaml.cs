using DevExpress.Office.Utils;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Ionic.Zip;
using Ionic.Zlib;
using log4net.Plugin;
using Microsoft.Win32;
using Spire.Pdf;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO.Compression;
using System.IO.Packaging;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.WebSockets;
using System.Security.Policy;
using System.Security.Principal;
using System.Web.Configuration;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Resources;
using System.Windows.Threading;
using System.Xml.Serialization;
using WpfScreenHelper.Enum;

namespace TelriTix {
    /// <summary>
    /// ConfigWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ConfigWindow : Window, INotifyPropertyChanged, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
        
        #region Common

        /// <summary>
        /// The owning main window. It stays null until assigned, so code must not use it before the
        /// window is set up.
        /// </summary>
        private MainWindow mainWindow;
        /// <summary>
        /// Defaults to false. Being a plain field, it raises no PropertyChanged when it changes.
        /// </summary>
        private bool isInit;

        /// <summary>
        /// Public field: outside code can set or replace this editor window reference at any time.
        /// </summary>
        public CoverEditWindow covEditDlg;

        public bool AllCleanTempFile;

        /// <summary>
        /// Public change flags: code holding this window can read them once it closes. They default
        /// to false, so a flag stays false unless something in this window sets it.
        /// </summary>
        public bool bIsArticleInfoSetChanged;

        public bool bIsArticleInfoOptionChanged;

        public bool IsChangedArticleInfoFont;

        /// <summary>
        /// A DispatcherTimer raises its Tick on the dispatcher thread of this window, so a handler
        /// for this timer can touch page controls directly without marshalling.
        /// </summary>
        private DispatcherTimer PageGammaRefreshTimer;

        /// <summary>
        /// Private, unlike the other change flags, so only code inside this window can read or
        /// clear it.
        /// </summary>
        private bool IsChangedMarkerset;

        /// <summary>
        /// Same thread rule as the gamma timer: ticks arrive on the UI dispatcher, so marker
        /// refresh work runs between input events and a long handler blocks the window.
        /// </summary>
        private DispatcherTimer PageMarkerRefreshTimer;

        public bool bIsSizeFormatChanged;

        public bool ChangeDefaultScrapPageBackground;

        /// <summary>
        /// A public bool field defaults to false until this window sets it.
        /// </summary>
        public bool ResetAllSetting;

        /// <summary>
        /// 프로퍼티에 변화가 있을 시에 대한 이벤트
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the named property so that WPF bindings on this window
        /// re-read it. When nothing has subscribed, the event is null and the call does nothing.
        /// The string must match the property name exactly, because bindings look it up by name and
        /// ignore a name they do not know.
        /// </summary>
        public void OnPropertyChanged(string info) {
            if (PropertyChanged != null) {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion

        #region "자동메일 설정"

        /// <summary>
        /// Set to false on creation, so the mail settings start out as not loaded.
        /// </summary>
        private bool initmailsetting = false;
        /// <summary>
        /// Index of the current auto-mail tab, starting at the first tab (0).
        /// </summary>
        private int CurMailTabIndex = 0;

        /// <summary>
        /// Both keyword and reporter group lists are public and start as null, so readers must
        /// check for null until something assigns them.
        /// </summary>
        public List<AutoMailSearchKeyGroup> listSearchKeyword;
        public List<AutoMailSearchKeyGroup> listSearchReporter;
        /// <summary>
        /// Left null until assigned. Code that dereferences it before then throws
        /// NullReferenceException.
        /// </summary>
        private ServerInfo si;
        /// <summary>
        /// Public and null by default, like the search group lists above.
        /// </summary>
        public MailSetting mailsetting;

        #endregion

        #region Controls

        /// <summary>
        /// The fields in this region are filled in by IComponentConnector.Connect when
        /// InitializeComponent loads the XAML. They are null until that call, so no code may touch
        /// them earlier, for example in a field initializer.
        /// </summary>
        internal TabControl tabControl1;
        internal TabItem tabItem1;
        internal GroupBox groupBoxRestore;
        internal Button btnLastBackupRestore;
        internal Button btnBackupRestoreSelect;
        internal GroupBox groupBoxPaperArticleHighlightSetting;
        internal GroupBox groupBoxMarkerMode;
        internal RadioButton radioMarkerMode0;
        internal RadioButton radioMarkerMode1;
        internal Button btnMarkerColorSet;
        internal CheckBox cbDisableSaveScrapArticleHighlightData;
        internal CheckBox cbDisableSaveScrapOnlineArticleHighlightData;
        internal CheckBox cbDisableOnlineSearchArticleHighlight;
        internal GroupBox groupBoxArticleHeaderOption;
        internal CheckBox cbShowArticleInfoDate;
        internal CheckBox cbShowArticleInfoPage;
        internal CheckBox cbShowArticleInfoCategory;
        internal CheckBox cbShowArticleInfoSize;
        internal ComboBox cbArticleInfoFontName;
        internal ComboBox cbArticleInfoFontSize;
        internal CheckBox cbArticleInfoFontBold;
        internal RadioButton rbShowHeaderOriginal;
        internal RadioButton rbShowHeaderSeparate;
        internal GroupBox groupBoxImageLogo;
        internal RadioButton radioLogo0;
        internal RadioButton radioLogo1;
        internal RadioButton radioLogo2;
        internal RadioButton radioRealSizeFormat0;
        internal RadioButton radioRealSizeFormat1;
        internal GroupBox groupBox;
        internal Button btnOpenConfigFolder;
        internal Button btnDeleteTempFolder;
        internal Button btnOpenShortcutsList;
        internal Button btnVersionInfo;
        internal GroupBox groupBoxRemote;
        internal Button btnAnyDesk;
        internal Button btnTeamViewer;
        internal GroupBox groupBoxStartup;
        internal RadioButton radioStartupMode0;
        internal RadioButton radioStartupMode1;
        internal RadioButton radioStartupMode2;
        internal RadioButton radioStartupMode3;
        internal GroupBox groupBoxScrapList;
        internal CheckBox cbScrapListCloudSyncEnable;
        internal CheckBox cbArticleDuplicateScrapEnable;
        internal GroupBox groupBoxEditorInfoSetting;
        internal TextBox tbEditorName;
        internal TextBox tbEditorDepart;
        internal TextBox tbEditorDesc;
        internal GroupBox groupBoxMediaOrder;
        internal CheckBox cbUserMediaOrderEnable;
        internal Button btnCustomMediaList;
        internal GroupBox groupPressReleaseSetting;
        internal CheckBox cbPressReleaseSearchMediaFixEnable;
        internal TabItem tabItem2;
        internal GroupBox groupBoxPaperView;
        internal CheckBox cbCollapseAllPaperGroup;
        internal CheckBox cbPaperPageReOrder;
        internal CheckBox cbPaperOverMenuHide;
        internal CheckBox cbPaperViewUseOgnImageDefault;
        internal GroupBox groupBox1;
        internal CheckBox cbScrapToCategoryGroup;
        internal CheckBox cbScrapGroupSelectWindowEnable;
        internal CheckBox cbOnlineArticleScrapInsertURLEnable;
        internal RadioButton radioSearchArticleViewMode0;
        internal RadioButton radioSearchArticleViewMode1;
        internal CheckBox cbOnlineSearchArticleReCrawlEnable;
        internal CheckBox cbArticleViewAlignCenterEnable;
        internal CheckBox cbArticleViewRatioVisible;
        internal CheckBox cbArticleView1ClickScrapEnable;
        internal CheckBox cbOnlineArticle2LineTo1Line;
        internal CheckBox cbShowSearchArticleContentsEnable;
        internal CheckBox cbEnableIncludeDaumArticle;
        internal GroupBox groupBoxGamma;
        /// <summary>
        /// A custom text box type rather than a plain TextBox, so reads and writes go through its
        /// own members.
        /// </summary>
        internal CustomDoubleTextbox tbPaperGammaValue;
        internal Button btnPaperGammaSetDefault;
        internal RadioButton radioSearchTypeOrderMode0;
        internal RadioButton radioSearchTypeOrderMode1;
        internal CheckBox cbOnlieArticleSaveExcelUrlInTitle;
        internal CheckBox cbEnableShortLinkOnExcel;
        internal CheckBox ckb_group_article;
        internal CheckBox ckb_group_article_hide;
        internal TextBox tb_group_article_title;
        internal TextBox tb_group_article_content;
        internal Separator Separator1;
        internal CheckBox cbSameArticleFilteringDisable;
        internal CheckBox ckb_article_except_keyword1;
        internal CheckBox ckb_article_except_keyword2;
        internal CheckBox ckb_article_except_keyword4;
        internal CheckBox ckb_article_except_keyword3;
        internal CheckBox ckb_article_except2;
        internal CheckBox ckb_article_except3;
        internal CheckBox ckb_article_except4;
        internal CheckBox ckb_article_except_advertisement1;
        internal CheckBox ckb_article_except_advertisement2;
        internal CheckBox ckb_article_except1;
        internal ComboBox cb_text_count;
        internal GroupBox groupSimilarRelateArticle;
        internal CheckBox cbSimilarRelateArticle;
        internal TabItem tabItem3;
        internal GroupBox groupBoxEditPageSetting;
        internal CheckBox cbDefaultPageRotate;
        internal CheckBox cbRotateWhenLandscapeArticleToPage;
        internal CheckBox cbScrapPageCenerMarkEnable;
        internal PopupColorEdit ceScrapPageOffsetRectColor;
        internal IntTextbox tbOffsetLeft;
        internal IntTextbox tbOffsetTop;
        internal IntTextbox tbOffsetRight;
        internal IntTextbox tbOffsetBottom;
        internal PopupColorEdit ceArticleOutlineOnPage;
        internal IntTextbox tbArticleOutlineThicknessOnPage;
        internal Button btnSetDefaultScrapPageBackground;
        internal Button btnResetDefaultScrapPageBackground;
        internal RadioButton radioDefaultArticleHAlignMode0;
        internal RadioButton radioDefaultArticleHAlignMode1;
        internal RadioButton radioDefaultArticleHAlignMode2;
        internal RadioButton radioDefaultArticleVAlignMode0;
        internal RadioButton radioDefaultArticleVAlignMode1;
        internal RadioButton radioDefaultArticleVAlignMode2;
        internal RadioButton radioArticleMoveHotkeyMode0;
        internal RadioButton radioArticleMoveHotkeyMode1;
        internal TabItem tabItem7;
        internal RadioButton radioArticleDoubleClickFunc0;
        internal RadioButton radioArticleDoubleClickFunc1;
        internal CheckBox cbScrapPageDropModeSelectEnable;
        internal CheckBox cbOnPaperArticleOutlineDrawEnable;
        internal CheckBox cbDisableMagneticMoveOnScrapPage;
        internal CheckBox cbShowResizingArticleContents;
        internal CheckBox cbEnableUseOrgArticleImageOnMultiEdit;
        internal CheckBox cbEnableOnlineArticleMakeOldMode;
        internal CheckBox cbExtentedArticleExMediaEnable;
        internal CheckBox cbOnlineArticleTimePrintEnable;
        internal GroupBox groupBoxRelatedArticleSetting;
        internal CheckBox cbRelatedArticlePlacementEnable;
        internal CheckBox cbRelatedArticleContentsEnable;
        internal CheckBox cbEnableOnlineArticleAutoSplit;
        internal CheckBox cbExtentedArticleAlignUsePaperArticleAlignMode;
        internal IntTextbox tbExtentedArticleMaxWidthSizeRatio;
        internal GroupBox gbOnlineArticleVAlign;
        internal CheckBox cbEnableOnlineArticleVAlign;
        internal RadioButton radioDefaultOnlineArticleVAlignMode0;
        internal RadioButton radioDefaultOnlineArticleVAlignMode1;
        internal RadioButton radioDefaultOnlineArticleVAlignMode2;
        internal TabItem tabItem6;
        internal GroupBox groupBoxPremiumUploadSetting;
        internal CheckBox cbPremiumUploadHeaderServerMakeEnable;
        internal CheckBox cbPremiumUploadHeaderFileEnable;
        internal CheckBox cbPremiumUploadExArticleHtmlUploadEnable;
        internal CheckBox cbPremiumUploadExArticleOrgImageUploadEnable;
        internal CheckBox cbPremiumUploadArticleFileParallelDisable;
        internal TabItem tabItem4;
        internal CheckBox cbEnableScrapPageSaveToArticleTitle;
        internal CheckBox cbDisableScrapArticleHighlightDataWhenSaveOrPrint;
        internal RadioButton radioArticleFileNameMode0;
        internal RadioButton radioArticleFileNameMode1;
        internal RadioButton radioArticleFileNameMode2;
        internal RadioButton radioArticleFileNameMode3;
        internal TextBox tbCustomArticleFileName;
        internal CheckBox cbArticleSaveFileNameIndexEnable;
        internal PopupColorEdit ceArticleOutline;
        internal NumTextBox tbArticleOutlineThickness;
        internal ComboBox cbArticleOutlineMargin;
        internal CheckBox cbArticleSaveOutlineEnable;
        internal CheckBox cbEnableArticlePrintAutoRotatePaper;
        internal CheckBox cbEnableOnlineArticlePrintAlignTop;
        internal GroupBox groupBox_Copy;
        internal Button btnCoverSetting;
        internal Button btnTableSetting;
        internal GroupBox groupBox_PageNumber;
        internal GroupBox gbPageNumberFormat;
        internal RadioButton rdX;
        internal RadioButton rdXX;
        internal GroupBox gbPageNumberMargin;
        internal IntTextbox tbPageNumberMarginValue;
        internal TabItem tabItem5;
        internal TabControl tcAutoMailSet;
        internal TextBox tbAutoMailReceiverMail;
        internal Button btnAutoMailSetReceiverMail;
        internal TextBox tbAutoMailSenderName;
        internal TextBox tbAutoMailTitle;
        /// <summary>
        /// A multi-select combo from the Xceed toolkit, so the selection is a set of items rather
        /// than a single SelectedItem.
        /// </summary>
        internal Xceed.Wpf.Toolkit.CheckComboBox ccbSendTimes;
        internal Button btnSyncAutoSearchKeyword;
        internal TextBlock tbLastSyncDatetime;
        internal Button btnAutoMailSearchCustomSet;
        internal CheckBox cbTargetKeyword;
        internal CheckBox cbTargetReporter;
        internal CheckBox cbTargeCustom;
        internal TextBox tbTopImageFileName;
        internal Button btnTopImageFileSet;
        internal Button btnTopImageFileDel;
        internal TextBox tbBottomImageFileName;
        internal Button btnBottomImageFileSet;
        internal Button btnBottomImageFileDel;
        internal CheckBox cbIncContentHead;
        internal CheckBox cbIncContentTable;
        internal TextBox tbRejectNum;
        internal TextBox tbRejectEmail;
        internal CheckBox cbAutoMailServiceDisable;
        internal Button btnAutoMailPreview;
        internal Button btnAutoMailSettingSave;
        internal TextBlock tbUserSendReceiverMails;
        internal TextBlock tbUserSenderName;
        internal Label labelRejectNum;
        internal Label labelRejectMail;
        /// <summary>
        /// Xceed DateTimePicker values are nullable DateTime, so an empty picker gives null rather
        /// than a default date.
        /// </summary>
        internal Xceed.Wpf.Toolkit.DateTimePicker dtpUserSendMailSearchStart;
        /// <summary>
        /// Also nullable, so each end of the search range must be checked for null on its own.
        /// </summary>
        internal Xceed.Wpf.Toolkit.DateTimePicker dtpUserSendMailSearchEnd;
        internal Button btnUserSendMailPreview;
        internal Button btnUserSendMailSend;
        internal TextBox tbAutoMailGroupAdd;
        internal Button btnAutoMailGroupAdd;
        /// <summary>
        /// Mail groups are shown in a ListView. Any group removal acts on the items selected here.
        /// </summary>
        internal ListView lbAutoMailGroup;
        internal Button btnSelectedMailGroupDel;
        internal TextBox tbAutoMailNameAdd;
        internal TextBox tbAutoMailAddrAdd;
        internal Button btnAutoMailAdd;
        /// <summary>
        /// Addresses in a ListView. Any delete or move acts on the items selected here.
        /// </summary>
        internal ListView lbAutoMailAddr;
        internal ComboBox cbSelectMailGroup;
        internal Button btnSelectMailGroupMove;
        internal Button btnSelectedMailAddrDel;
        internal Button btnResetSetting;
        internal Button btnClose;

        #endregion
    }
}
