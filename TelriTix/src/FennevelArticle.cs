/*
 * Manages a WPF grid for one article whose content is held in colArticleData as logo, info and
 * extra-logo data items, and rebuilds the view from that collection. For extra logos, EditExlogo
 * joins the current extra-logo codes into an underscore-separated string and opens a selection
 * dialog. It then keeps the four-character codes from the result and passes them to SetExLogo.
 * SetExLogo swaps the extra-logo entries in the collection, sets LogoExMode, and by default tears
 * the view down and rebuilds it. InitFennevelArticleTimer either rebuilds at once or, through a
 * 500 ms DispatcherTimer that each call restarts, rebuilds only after calls stop.
 */
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Diagnostics;
using System.IO;
using Path = System.IO.Path;

namespace TelriTix
{
    public partial class FennevelArticle : Grid, INotifyPropertyChanged
    {
        /// <summary>
        /// Opens the extra-logo picker already set to the article's current extra logos, and
        /// applies the picked codes only when the dialog is confirmed.
        /// </summary>
        public void EditExlogo()
        {
            // Built as code plus "_" per extra logo, so logos "AB12" and "CD34" give "AB12_CD34_",
            // with a trailing separator.
            string initCode = "";

            try
            {
                foreach (ArticleData ad in colArticleData)
                {
                    if(ad is ArticleLogoData)
                    {
                        if((ad as ArticleLogoData).bExLogo == true)
                        {
                            initCode += ((ad as ArticleLogoData).strExLogoCode + "_");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // If reading the collection fails, the dialog is not opened and nothing changes.
                Trace.WriteLine(ex.Message);
                return;
            }

            // Needs strSerial to be at least 12 characters, since Substring(8,4) takes the four
            // characters from index 8. This call is outside the try, so a shorter serial throws to
            // the caller.
            SimplePaperMediaSelectWindow elsw = new SimplePaperMediaSelectWindow(mainWindow, mainWindow.MediaData, ParentArticle.strSerial.Substring(8,4), initCode,0);
            List<String> listCodes = new List<String>();

            // ShowDialog returns a nullable bool, so a cancelled or closed dialog (false or null)
            // leaves the logos untouched.
            if (elsw.ShowDialog() == true)
            {
                // RemoveEmptyEntries drops the empty piece after the trailing "_". Tokens not
                // exactly four characters long are skipped, so "AB12_XYZ_CD34_" yields AB12 and
                // CD34.
                foreach (string token in elsw.selectedCodes.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (token.Length == 4)
                    {
                        listCodes.Add(token);
                    }
                }
                
                if(elsw != null)
                {
                    elsw = null;
                }
                
                // An empty list is valid here and removes every extra logo.
                SetExLogo(listCodes);
            }
        }

        /// <summary>
        /// Replaces every extra logo with one entry per code, in the order given. Pass reload false
        /// to change the data without rebuilding the view.
        /// </summary>
        public void SetExLogo(List<string> strCodes, bool reload = true)
        {
            try
            {
                // Matches are gathered first and removed in a second loop, because removing from
                // colArticleData while a foreach walks it would throw InvalidOperationException.
                List<ArticleData> colTrashData = new List<ArticleData>();

                foreach (ArticleData ad in colArticleData)
                {
                    if (ad is ArticleLogoData)
                    {
                        if ((ad as ArticleLogoData).bExLogo == true)
                        {
                            colTrashData.Add(ad);
                        }
                    }
                }

                foreach (ArticleData ad in colTrashData)
                {
                    colArticleData.Remove(ad);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return;
            }

            // Cleared before adding so that it ends true only if this call actually adds a logo.
            LogoExMode = false;

            int nCountExLogo = 0;

            foreach (string strCode in strCodes)
            {
                // Each code maps to "<strLogoPath><separator><code>.png", so code AB12 looks for
                // AB12.png in the logo folder.
                string strImageFileName = mainWindow.li.strLogoPath + Path.DirectorySeparatorChar + strCode + ".png";

                if (!File.Exists(strImageFileName))
                {
                    return;
                }

                // Each extra logo is bound to this view and keeps its code alongside the image
                // path.
                ArticleLogoData ExLogoData = new ArticleLogoData(this, strImageFileName, strCode);
                
                colArticleData.Add(ExLogoData);
                nCountExLogo++;
            }

            // Stays false for an empty code list, so a view with no extra logos is not in
            // extra-logo mode.
            if(nCountExLogo > 0)
            {
                LogoExMode = true;
            }

            // UnInitFennevelArticle runs before InitFennevelArticle so the rebuild starts from a
            // torn-down view and reflects the updated collection.
            if (reload)
            {
                UnInitFennevelArticle();
                InitFennevelArticle();
            }
        }

        /// <summary>
        /// Builds the view for the cover editor: sets IsCoverArticle and keeps CoverEditWnd, and
        /// adds a context menu whose entries reorder this view through ScrapPageUtil.Ordering.
        /// </summary>
        public FennevelArticle(MainWindow _mainWindow, Article _article, CoverEditWindow _coverWin)
        {
            // Subscribed before any item is added, so the logo and info entries added below also
            // reach ColArticleData_CollectionChanged.
            colArticleData.CollectionChanged += ColArticleData_CollectionChanged;
            
            try
            {
                var theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1");
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, theme);
            }
            catch(Exception ex)
            {
                // A theme that fails to load is only traced; construction goes on with the default
                // look.
                Trace.WriteLine(ex.Message);
            }
            // Called after the theme is set on this element, so the XAML content is created under
            // that theme.
            InitializeComponent();

            mainWindow = _mainWindow;
            ParentArticle = _article;
            IsCoverArticle = true;
            CoverEditWnd = _coverWin;

            // The four edge sizes start at zero for every new view.
            dHeadHeightPixel = 0;
            dTailHeightPixel = 0;
            dLeftWidthPixel = 0;
            dRightWidthPixel = 0;

            // Together with the hand cursor and the 10 by 10 minimum size, this is set in the
            // cover and page-template constructors but not in the subtitle one.
            KeyDown += FennevelGrid_KeyDown;
            MinHeight = 10;
            MinWidth = 10;
            Cursor = Cursors.Hand;

            // Only paper and cropped paper articles get the masthead logo and info block. Their
            // values are copied from mainWindow.setting at creation, so later changes to the
            // settings do not reach them.
            if (ParentArticle.nArticleMode == ArticleMode.PaperArticle || ParentArticle.nArticleMode == ArticleMode.CropPaperArticle) 
            {
                articleLogoData = new ArticleLogoData(this);
                articleLogoData.dImageHeightRatio = mainWindow.setting.dImageHeightRatio;
                colArticleData.Add(articleLogoData);

                articleInfoData = new ArticleInfoData(this);
                articleInfoData.dShowArticleInfoFontSize = mainWindow.setting.dShowArticleInfoFontSize;
                articleInfoData.strShowArticleInfoFontName = mainWindow.setting.strShowArticleInfoFontName;
                articleInfoData.bShowArticleInfoFontBold = mainWindow.setting.bShowArticleInfoFontBold;
                colArticleData.Add(articleInfoData);
            }

            // The four entries map in order to Item1_Click through Item4_Click.
            ContextMenu = new ContextMenu();
            var item1 = new MenuItem();
            item1.Header = "맨 앞으로 가져오기";
            item1.Click += Item1_Click;

            var item2 = new MenuItem();
            item2.Header = "앞으로 가져오기";
            item2.Click += Item2_Click;

            var item3 = new MenuItem();
            item3.Header = "뒤로 보내기";
            item3.Click += Item3_Click;

            var item4 = new MenuItem();
            item4.Header = "맨 뒤로 보내기";
            item4.Click += Item4_Click;

            ContextMenu.Items.Add(item1);
            ContextMenu.Items.Add(item2);
            ContextMenu.Items.Add(item3);
            ContextMenu.Items.Add(item4);
        }

        /// <summary>
        /// Same setup as the cover constructor, except that it sets IsPageTemplateArticle and keeps
        /// PageTemplateSetWnd.
        /// </summary>
        public FennevelArticle(MainWindow _mainWindow, Article _article, PageTemplateSetWindow _ppWin)
        {
            colArticleData.CollectionChanged += ColArticleData_CollectionChanged;

            try
            {
                var theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1");
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            
            InitializeComponent();
            
            mainWindow = _mainWindow;
            ParentArticle = _article;
            IsPageTemplateArticle = true;
            PageTemplateSetWnd = _ppWin;
            
            dHeadHeightPixel = 0;
            dTailHeightPixel = 0;
            dLeftWidthPixel = 0;
            dRightWidthPixel = 0;

            KeyDown += FennevelGrid_KeyDown;
            MinHeight = 10;
            MinWidth = 10;
            Cursor = Cursors.Hand;

            if (ParentArticle.nArticleMode == ArticleMode.PaperArticle || ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
            {
                articleLogoData = new ArticleLogoData(this);
                articleLogoData.dImageHeightRatio = mainWindow.setting.dImageHeightRatio;
                colArticleData.Add(articleLogoData);

                articleInfoData = new ArticleInfoData(this);
                articleInfoData.dShowArticleInfoFontSize = mainWindow.setting.dShowArticleInfoFontSize;
                articleInfoData.strShowArticleInfoFontName = mainWindow.setting.strShowArticleInfoFontName;
                articleInfoData.bShowArticleInfoFontBold = mainWindow.setting.bShowArticleInfoFontBold;
                colArticleData.Add(articleInfoData);
            }

            ContextMenu = new ContextMenu();
            var item1 = new MenuItem();
            item1.Header = "맨 앞으로 가져오기";
            item1.Click += Item1_Click;

            var item2 = new MenuItem();
            item2.Header = "앞으로 가져오기";
            item2.Click += Item2_Click;

            var item3 = new MenuItem();
            item3.Header = "뒤로 보내기";
            item3.Click += Item3_Click;

            var item4 = new MenuItem();
            item4.Header = "맨 뒤로 보내기";
            item4.Click += Item4_Click;

            ContextMenu.Items.Add(item1);
            ContextMenu.Items.Add(item2);
            ContextMenu.Items.Add(item3);
            ContextMenu.Items.Add(item4);
        }

        /// <summary>
        /// Each menu handler passes a signed step to ScrapPageUtil.Ordering: 100 and -100 for the
        /// first and last entries, and 1 and -1 for the two in between.
        /// </summary>
        void Item1_Click(object sender, RoutedEventArgs e)
        {
            ScrapPageUtil.Ordering(this, 100);
        }
        void Item2_Click(object sender, RoutedEventArgs e)
        {
            ScrapPageUtil.Ordering(this, 1);
        }
        void Item3_Click(object sender, RoutedEventArgs e)
        {
            ScrapPageUtil.Ordering(this, -1);
        }
        void Item4_Click(object sender, RoutedEventArgs e)
        {
            ScrapPageUtil.Ordering(this, -100);
        }

        /// <summary>
        /// Builds a subtitle view. It sets bIsSubtitle but adds no logo or info data, no context
        /// menu, no key handler, and no cursor or minimum size.
        /// </summary>
        public FennevelArticle(MainWindow _mainWindow, Article _article, ArticleMode mode = ArticleMode.SubTitle)
        {
            colArticleData.CollectionChanged += ColArticleData_CollectionChanged;

            try
            {
                var theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1");
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            
            InitializeComponent();

            mainWindow = _mainWindow;
            ParentArticle = _article;
            bIsSubtitle = true;
            dHeadHeightPixel = 0;
            dTailHeightPixel = 0;
            dLeftWidthPixel = 0;
            dRightWidthPixel = 0;
        }

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        public string SubtitleChildGUID
        {
            get { return _SubtitleChildGUID; }
            set { _SubtitleChildGUID = value; OnPropertyChanged("SubtitleChildGUID"); }
        }

        /// <summary>
        /// Each call creates a new TextBox from the parent article's text-box settings, so changes
        /// to those settings show only in boxes created afterwards.
        /// </summary>
        private TextBox GetTextBox()
        {
            TextBox tbInfo = new TextBox();
            tbInfo.Name = "TextBoxArticle";

            // The text comes from the parent article, with this view passed in along with an empty
            // first argument.
            tbInfo.Text = ParentArticle.GetTextBoxArticleString("", this);

            tbInfo.FontFamily = new System.Windows.Media.FontFamily(ParentArticle.ftTBFont.Name);
            // The font size is copied as a number with no unit conversion, so a size of 12 becomes
            // a WPF FontSize of 12.
            tbInfo.FontSize = (double)ParentArticle.ftTBFont.Size;
            if (ParentArticle.ftTBFont.Bold)
            {
                tbInfo.FontWeight = FontWeights.Bold;
            }
            else
            {
                tbInfo.FontWeight = FontWeights.Normal;
            }
            if (ParentArticle.ftTBFont.Italic)
            {
                tbInfo.FontStyle = FontStyles.Italic;
            }
            else
            {
                tbInfo.FontStyle = FontStyles.Normal;
            }
            if (ParentArticle.ftTBFont.Underline)
            {
                tbInfo.TextDecorations = TextDecorations.Underline;
            }
            else
            {
                // Null removes any underline left from an earlier setting.
                tbInfo.TextDecorations = null;
            }
            tbInfo.Foreground = new SolidColorBrush(ParentArticle.colTBText);
            tbInfo.HorizontalContentAlignment = ParentArticle.alignHorTBTextBox;
            tbInfo.VerticalContentAlignment = ParentArticle.alignVerTBTextBox;

            if (ParentArticle.isTBBackgroundTransparent)
            {
                tbInfo.Background = new SolidColorBrush(Colors.Transparent);
            }
            else
            {
                // A background that is not transparent is always white; no other fill color is
                // read from the article.
                tbInfo.Background = new SolidColorBrush(Colors.White);
            }
            tbInfo.TextWrapping = TextWrapping.Wrap;

            tbInfo.BorderBrush = (Brush)new SolidColorBrush(ParentArticle.colTBBorder);
            // One thickness value is applied to all four sides of the border.
            tbInfo.BorderThickness = new Thickness(ParentArticle.dTBBorderLineThickness);
            return tbInfo;
        }

        /// <summary>
        /// The single-editor tick stops the timer and clears LoadThumbImage.
        /// </summary>
        void ScrapArticleInitSingleTimer_Tick(object sender, EventArgs e)
        {
            ScrapArticleInitSingleTimer.Stop();
            // Because each InitFennevelArticleTimer call restarts this timer, LoadThumbImage stays
            // true until 500 ms after the last of those calls.
            if(LoadThumbImage == true)
            {
                LoadThumbImage = false;
            }
        }

        void ScrapArticleInitMultiTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the timer one-shot, so each burst of calls causes a single
            // rebuild.
            ScrapArticleInitMultiTimer.Stop();
            InitFennevelArticle();
        }

        public void InitFennevelArticleTimer()
        {
            // With the single editor visible, the rebuild happens at once with LoadThumbImage
            // true, and the timer only decides when that flag is cleared.
            if(ScrapPageUtil.IsVisibleSingleEditor)
            {
                LoadThumbImage = true;
                InitFennevelArticle();

                if (ScrapArticleInitSingleTimer == null)
                {
                    ScrapArticleInitSingleTimer = new DispatcherTimer();
                    ScrapArticleInitSingleTimer.Interval = TimeSpan.FromMilliseconds(500);
                    ScrapArticleInitSingleTimer.Tick += ScrapArticleInitSingleTimer_Tick;
                }

                // Stopping and starting again resets the countdown, so calls at 0 ms and 300 ms
                // lead to one tick at about 800 ms.
                if (ScrapArticleInitSingleTimer.IsEnabled)
                {
                    ScrapArticleInitSingleTimer.Stop();
                }
                ScrapArticleInitSingleTimer.Start();
            } 
            else
            {
                // While an article is being added to a page, the delay is skipped and the rebuild
                // runs at once.
                if(mainWindow.AddArticleToPageProcessing == false)
                {
                    if (ScrapArticleInitMultiTimer == null)
                    {
                        ScrapArticleInitMultiTimer = new DispatcherTimer();
                        ScrapArticleInitMultiTimer.Interval = TimeSpan.FromMilliseconds(500);
                        ScrapArticleInitMultiTimer.Tick += ScrapArticleInitMultiTimer_Tick;
                    }

                    // Restarting the timer makes rapid calls share one rebuild: calls at 0, 200
                    // and 400 ms give one InitFennevelArticle at about 900 ms.
                    if (ScrapArticleInitMultiTimer.IsEnabled)
                    {
                        ScrapArticleInitMultiTimer.Stop();
                    }
                    ScrapArticleInitMultiTimer.Start();
                }
                else
                {
                    InitFennevelArticle();
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged on every set, including when the timer tick sets it back to
        /// false.
        /// </summary>
        public bool LoadThumbImage
        {
            get { return _LoadThumbImage; }
            set { _LoadThumbImage = value; OnPropertyChanged("LoadThumbImage"); }
        }
    }
}
