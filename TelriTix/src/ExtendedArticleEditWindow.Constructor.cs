/*
 * Builds and fills the article editing window: it applies a theme and fills the hour, minute, font
 * and size pickers from the installed fonts and the owner window's settings. It then picks an edit
 * mode from the article passed in. With no article the window keeps the mode it already had, and
 * mode 0 gets today's date. An ordinary article (mode 1) restores saved content from a temp
 * folder, a zipped ".eaz" archive or HTML. An AefCompatibleArticle (mode 2) loads only its stored
 * HTML. Both modes copy the media name, publish date and time, and first title line into the form.
 * Last, it creates three 500 ms dispatcher timers, fills the image list and ex-media panel, and
 * only then sets bInit to true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace TelriTix
{
    /// <summary>
    /// ExtendedArticleEditWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ExtendedArticleEditWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// These three public strings start empty, and nothing in this constructor assigns them.
        /// </summary>
        public string strMediaName = string.Empty;
        public string strArticleDate = string.Empty;
        public string strArticleTime = string.Empty;

        /// <summary>
        /// Set in mode 1 from the parent article's serial; it names both the ".eaz" archive in the
        /// scrap folder and the temp folder that holds data.rtf and data.html.
        /// </summary>
        string strSerial = string.Empty;
        /// <summary>
        /// Full archive path, built as scrap folder + "\" + serial + ".eaz"; mode 1 also derives
        /// the fallback ".html" path from it.
        /// </summary>
        string strEAZFilepath = string.Empty;
        string htmlfilepath = string.Empty;
        /// <summary>
        /// Stays true unless the UI has an empty premium ID, in which case the constructor clears
        /// it and switches the media name entry to a plain textbox.
        /// </summary>
        bool bisPremium = true;
        public string strExtensionSaveHTMLArticleInSearch = ".png";
        /// <summary>
        /// Assigned only in mode 2, from the parent article's AEF-compatible GUID.
        /// </summary>
        string AefGUID = string.Empty;

        /// <summary>
        /// In mode 1 this field is pointed at the parent article's own list rather than a copy, so
        /// changes to it also change the article's list.
        /// </summary>
        List<string> ListExMedia = new List<string>();
        public IntPtr send_param = IntPtr.Zero;
        string cur_html_string = string.Empty;
        /// <summary>
        /// Per-article defaults for the "A" controls. The sentinel values -1 and Color.Empty last
        /// only until the constructor fills them from the global settings or from the parent
        /// article.
        /// </summary>
        int nExtentedArticleTitleDefaultFontSize = -1;
        string strExtentedArticleTitleDefaultFontName = string.Empty;
        System.Drawing.Color colExtentedArticleTitleDefaultFontColor = System.Drawing.Color.Empty;
        int nExtentedArticleContentsDefaultFontSize = -1;
        string strExtentedArticleContentsDefaultFontName = string.Empty;
        System.Drawing.Color colExtentedArticleContentsDefaultFontColor = System.Drawing.Color.Empty;
        int nExtentedArticleContentsDefaultLineSpace = -1;
        int nExtentedArticleContentsDefaultParagraphSpace = -1;
        /// <summary>
        /// Keywords shown in tbKeywords; they stay empty when no article is given or when saving
        /// highlight data is disabled.
        /// </summary>
        string strKeywords = string.Empty;

        /// <summary>
        /// The order matters: controls are filled from settings first, then the per-article
        /// defaults are resolved, then content is loaded by mode, and bInit is set last.
        /// </summary>
        public ExtendedArticleEditWindow(MainWindow _window, FennevelArticle _da)
        {
            try
            {
                // A failure to build or apply the theme is only traced, and the window continues
                // with its default look.
                DevExpress.Xpf.Core.Theme theme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            // InitializeComponent must run before any named control such as tbKeywords or
            // cbPubHour is touched below.
            InitializeComponent();
            Owner = _window;
            // The owner window is kept because nearly every value below comes from window.setting,
            // window.ui or window.li.
            window = _window;
            fennevelArticle = _da;

            // save keyword
            if (fennevelArticle != null)
            {
                // When highlight data saving is disabled, the keyword box is cleared rather than
                // filled from the parent article's search keywords.
                if (window.setting.bDisableSaveScrapOnlineArticleHighlightData == false)
                {
                    this.strKeywords = fennevelArticle.ParentArticle.strSearchResultKeywords;
                    this.tbKeywords.Text = this.strKeywords;
                }
                else
                {
                    this.strKeywords = "";
                    this.tbKeywords.Text = this.strKeywords;
                }
            }

            // The ex-media grid is shown only when both conditions hold: a non-empty premium ID
            // and the ex-media setting turned on.
            if (window.ui.strPremiumID != "")
            {
                if (window.setting.bExtentedArticleExMediaEnable == true)
                {
                    gridExMedia.Visibility = Visibility.Visible;
                }
            }

            // The hour items are "00" to "23", so an item's index equals its hour. The date
            // parsing later relies on this when it assigns SelectedIndex = h directly.
            for (int i = 0; i < 24; i++)
            {
                cbPubHour.Items.Add(i.ToString("D2"));
            }
            cbPubHour.SelectedIndex = 0;
            // The minute items are "00" to "59", so index equals minute in the same way as the
            // hours.
            for (int i = 0; i < 60; i++)
            {
                cbPubMinute.Items.Add(i.ToString("D2"));
            }
            cbPubMinute.SelectedIndex = 0;

            // font showing ordering (sorting)
            System.Drawing.Text.InstalledFontCollection installedFontCollection = new System.Drawing.Text.InstalledFontCollection();
            // Font names are split into a Hangul group and an other group, and each group is
            // sorted. Hangul names come first, so a list such as "Arial", "굴림", "Verdana" shows as
            // "굴림", "Arial", "Verdana".
            List<string> list_hangul_fonts = new List<string>();
            List<string> list_eng_fonts = new List<string>();
            List<string> list_fonts = new List<string>();
            List<string> list_fonts_final = new List<string>();
            // Families with a null or empty name are skipped, so no blank entry reaches the combo
            // boxes.
            foreach (System.Drawing.FontFamily fo in installedFontCollection.Families)
            {
                if (fo.Name != null && fo.Name != "")
                {
                    list_fonts.Add(fo.Name);
                }
            }
            foreach (string fo in list_fonts)
            {
                try
                {
                    // If isContainHangul throws, the catch below swallows it, and that font ends
                    // up in neither list.
                    if (isContainHangul(fo))
                    {
                        list_hangul_fonts.Add(fo);
                    }
                    else
                    {
                        list_eng_fonts.Add(fo);
                    }
                }
                catch (Exception)
                {
                }
            }

            // Each group is sorted on its own with the default string comparer before the two are
            // joined.
            list_hangul_fonts.Sort();
            list_eng_fonts.Sort();
            foreach (string fo in list_hangul_fonts)
            {
                list_fonts_final.Add(fo);
            }
            foreach (string fo in list_eng_fonts)
            {
                list_fonts_final.Add(fo);
            }

            // This one final list feeds every font combo box, so all panels show the same
            // ordering.
            foreach (string fontFamily in list_fonts_final)
            {
                cbFont.Items.Add(fontFamily);
            }

            // Size combo boxes hold the integers 1 to 99; their Text is then set from a setting.
            for (int i = 1; i < 100; i++)
            {
                cbFontSize.Items.Add(i);
            }
            try
            {
                // The toolbar font controls start from the contents defaults. If any step throws,
                // the rest of these assignments are skipped and the error is only traced.
                cbFont.Text = window.setting.strExtentedArticleContentsDefaultFontName;
                cbFontSize.Text = window.setting.nExtentedArticleContentsDefaultFontSize.ToString();
                System.Drawing.Color fontcolor = window.setting.colExtentedArticleContentsDefaultFontColor;
                // Converts the System.Drawing color from settings into a WPF color by copying the
                // alpha, red, green and blue channels one by one.
                ceFontColors.Color = System.Windows.Media.Color.FromArgb(fontcolor.A, fontcolor.R, fontcolor.G, fontcolor.B);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            // The title, date and contents panels below show the global settings as they are,
            // unlike the "A" panels further down.
            for (int i = 1; i < 100; i++)
            {
                cbFontTitleSize.Items.Add(i);
            }
            cbFontTitleSize.Text = window.setting.nExtentedArticleTitleDefaultFontSize.ToString();

            foreach (string fontFamily in list_fonts_final)
            {
                cbFontTitle.Items.Add(fontFamily);
            }
            string title_font = window.setting.strExtentedArticleTitleDefaultFontName;
            // A configured name that is missing from the installed list is resolved through WPF's
            // FontFamily. The window uses the family name stored for the current UI culture (for
            // example "ko-KR") if the font has one, and otherwise the family's string form.
            if (list_fonts_final.IndexOf(title_font) == -1)
            {
                FontFamily family = new FontFamily(title_font);
                if (family.FamilyNames.ContainsKey(XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentUICulture.Name)))
                {
                    title_font = family.FamilyNames[XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentUICulture.Name)];
                }
                else
                {
                    title_font = family.ToString();
                }
            }
            cbFontTitle.Text = title_font;
            System.Drawing.Color fonttitlecolor = window.setting.colExtentedArticleTitleDefaultFontColor;
            ceFontTitleColors.Color = System.Windows.Media.Color.FromArgb(fonttitlecolor.A, fonttitlecolor.R, fonttitlecolor.G, fonttitlecolor.B);

            // The date panel is filled the same way as the title panel, using the date font
            // settings.
            for (int i = 1; i < 100; i++)
            {
                cbFontDateSize.Items.Add(i);
            }
            cbFontDateSize.Text = window.setting.nExtentedArticleDateDefaultFontSize.ToString();

            foreach (string fontFamily in list_fonts_final)
            {
                cbFontDate.Items.Add(fontFamily);
            }
            string date_font = window.setting.strExtentedArticleDateDefaultFontName;
            if (list_fonts_final.IndexOf(date_font) == -1)
            {
                FontFamily family = new FontFamily(date_font);
                if (family.FamilyNames.ContainsKey(XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentUICulture.Name)))
                {
                    date_font = family.FamilyNames[XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentUICulture.Name)];
                }
                else
                {
                    date_font = family.ToString();
                }
            }
            cbFontDate.Text = date_font;
            System.Drawing.Color fontdatecolor = window.setting.colExtentedArticleDateDefaultFontColor;
            ceFontDateColors.Color = System.Windows.Media.Color.FromArgb(fontdatecolor.A, fontdatecolor.R, fontdatecolor.G, fontdatecolor.B);

            // The contents panel is filled the same way, using the contents font settings.
            for (int i = 1; i < 100; i++)
            {
                cbFontContentsSize.Items.Add(i);
            }
            cbFontContentsSize.Text = window.setting.nExtentedArticleContentsDefaultFontSize.ToString();

            foreach (string fontFamily in list_fonts_final)
            {
                cbFontContents.Items.Add(fontFamily);
            }
            string contents_font = window.setting.strExtentedArticleContentsDefaultFontName;
            if (list_fonts_final.IndexOf(contents_font) == -1)
            {
                FontFamily family = new FontFamily(contents_font);
                if (family.FamilyNames.ContainsKey(XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentUICulture.Name)))
                {
                    contents_font = family.FamilyNames[XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentUICulture.Name)];
                }
                else
                {
                    contents_font = family.ToString();
                }
            }
            cbFontContents.Text = contents_font;
            System.Drawing.Color fontcontentscolor = window.setting.colExtentedArticleContentsDefaultFontColor;
            ceFontContentsColors.Color = System.Windows.Media.Color.FromArgb(fontcontentscolor.A, fontcontentscolor.R, fontcontentscolor.G, fontcontentscolor.B);

            // Line spacing and paragraph spacing are shown as plain numbers in text boxes.
            tbContentsParagraphLineSpace.Text = window.setting.nExtentedArticleContentsDefaultLineSpace.ToString();
            tbContentsParagraphSpace.Text = window.setting.nExtentedArticleContentsDefaultParagraphSpace.ToString();

            // The per-article defaults come from the global settings when there is no article, or
            // when the article has no parent.
            if (fennevelArticle == null)
            {
                nExtentedArticleTitleDefaultFontSize = window.setting.nExtentedArticleTitleDefaultFontSize;
                strExtentedArticleTitleDefaultFontName = window.setting.strExtentedArticleTitleDefaultFontName;
                colExtentedArticleTitleDefaultFontColor = window.setting.colExtentedArticleTitleDefaultFontColor;
                nExtentedArticleContentsDefaultFontSize = window.setting.nExtentedArticleContentsDefaultFontSize;
                strExtentedArticleContentsDefaultFontName = window.setting.strExtentedArticleContentsDefaultFontName;
                colExtentedArticleContentsDefaultFontColor = window.setting.colExtentedArticleContentsDefaultFontColor;
                nExtentedArticleContentsDefaultLineSpace = window.setting.nExtentedArticleContentsDefaultLineSpace;
                nExtentedArticleContentsDefaultParagraphSpace = window.setting.nExtentedArticleContentsDefaultParagraphSpace;
            }
            else
            {
                // With a parent article, its stored title and contents styling is used. Paragraph
                // spacing is the exception: it still comes from the global settings.
                Article parentArticle = fennevelArticle.ParentArticle;
                if (parentArticle == null)
                {
                    nExtentedArticleTitleDefaultFontSize = window.setting.nExtentedArticleTitleDefaultFontSize;
                    strExtentedArticleTitleDefaultFontName = window.setting.strExtentedArticleTitleDefaultFontName;
                    colExtentedArticleTitleDefaultFontColor = window.setting.colExtentedArticleTitleDefaultFontColor;
                    nExtentedArticleContentsDefaultFontSize = window.setting.nExtentedArticleContentsDefaultFontSize;
                    strExtentedArticleContentsDefaultFontName = window.setting.strExtentedArticleContentsDefaultFontName;
                    colExtentedArticleContentsDefaultFontColor = window.setting.colExtentedArticleContentsDefaultFontColor;
                    nExtentedArticleContentsDefaultLineSpace = window.setting.nExtentedArticleContentsDefaultLineSpace;
                    nExtentedArticleContentsDefaultParagraphSpace = window.setting.nExtentedArticleContentsDefaultParagraphSpace;
                }
                else
                {
                    nExtentedArticleTitleDefaultFontSize = parentArticle.nExtentedArticleTitleDefaultFontSize;
                    strExtentedArticleTitleDefaultFontName = parentArticle.strExtentedArticleTitleDefaultFontName;
                    colExtentedArticleTitleDefaultFontColor = parentArticle.colExtentedArticleTitleDefaultFontColor;
                    nExtentedArticleContentsDefaultFontSize = parentArticle.nExtentedArticleContentsDefaultFontSize;
                    strExtentedArticleContentsDefaultFontName = parentArticle.strExtentedArticleContentsDefaultFontName;
                    colExtentedArticleContentsDefaultFontColor = parentArticle.colExtentedArticleContentsDefaultFontColor;
                    // The line-space field is read from the parent's ParagraphLineSpace property,
                    // which has a different name from the field it fills.
                    nExtentedArticleContentsDefaultLineSpace = parentArticle.nExtentedArticleContentsDefaultParagraphLineSpace;
                    nExtentedArticleContentsDefaultParagraphSpace = window.setting.nExtentedArticleContentsDefaultParagraphSpace;
                }
            }

            // The "A" controls show the per-article defaults resolved above, not the global
            // settings used by the plain panels.
            for (int i = 1; i < 100; i++)
            {
                cbFontTitleSizeA.Items.Add(i);
            }
            cbFontTitleSizeA.Text = this.nExtentedArticleTitleDefaultFontSize.ToString();

            foreach (string fontFamily in list_fonts_final)
            {
                cbFontTitleA.Items.Add(fontFamily);
            }
            // The per-article font names get the same installed-list check and culture lookup as
            // the global ones.
            string title_font_A = strExtentedArticleTitleDefaultFontName;
            if (list_fonts_final.IndexOf(title_font_A) == -1)
            {
                FontFamily family = new FontFamily(title_font_A);
                if (family.FamilyNames.ContainsKey(XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentUICulture.Name)))
                {
                    title_font_A = family.FamilyNames[XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentUICulture.Name)];
                }
                else
                {
                    title_font_A = family.ToString();
                }
            }
            cbFontTitleA.Text = title_font_A;
            // The per-article colors are converted to WPF colors channel by channel, as above.
            this.ceFontTitleColorsA.Color = System.Windows.Media.Color.FromArgb(colExtentedArticleTitleDefaultFontColor.A, colExtentedArticleTitleDefaultFontColor.R, colExtentedArticleTitleDefaultFontColor.G, colExtentedArticleTitleDefaultFontColor.B);

            for (int i = 1; i < 100; i++)
            {
                cbFontContentsSizeA.Items.Add(i);
            }
            cbFontContentsSizeA.Text = this.nExtentedArticleContentsDefaultFontSize.ToString();

            foreach (string fontFamily in list_fonts_final)
            {
                cbFontContentsA.Items.Add(fontFamily);
            }
            string contents_font_A = strExtentedArticleContentsDefaultFontName;
            if (list_fonts_final.IndexOf(contents_font_A) == -1)
            {
                FontFamily family = new FontFamily(contents_font_A);
                if (family.FamilyNames.ContainsKey(XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentUICulture.Name)))
                {
                    contents_font_A = family.FamilyNames[XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentUICulture.Name)];
                }
                else
                {
                    contents_font_A = family.ToString();
                }
            }
            cbFontContentsA.Text = contents_font_A;
            this.ceFontContentsColorsA.Color = System.Windows.Media.Color.FromArgb(colExtentedArticleContentsDefaultFontColor.A, colExtentedArticleContentsDefaultFontColor.R, colExtentedArticleContentsDefaultFontColor.G, colExtentedArticleContentsDefaultFontColor.B);

            this.tbContentsParagraphLineSpaceA.Text = this.nExtentedArticleContentsDefaultLineSpace.ToString();
            this.tbContentsParagraphSpaceA.Text = this.nExtentedArticleContentsDefaultParagraphSpace.ToString();

            // The auto-split checkbox mirrors the online-article auto-split setting; the same
            // setting also changes the preview layout further down.
            this.cbArticleAutoCut.IsChecked = window.setting.bEnableOnlineArticleAutoSplit;

            // The list is created if needed so that the non-premium path below can call Clear on
            // it without a null check.
            if (listMediaName == null)
            {
                listMediaName = new List<string>();
            }

            // Each toolbar button image path is the skin folder + "\button\" + the file name.
            AlignLeftButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + "button" + @"\" + "btn_align_tb_left.png", 4);
            AlignCenterButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + "button" + @"\" + "btn_align_tb_center.png", 4);
            AlignRightButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + "button" + @"\" + "btn_align_tb_right.png", 4);
            ParagraphSetButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + "button" + @"\" + "btn_paragraph.png", 4);
            AddImageButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + "button" + @"\" + "btn_paper_picture.png", 4);

            // Paragraph marks are shown in the editor, so empty paragraphs are visible to the
            // user.
            this.richEdit.Options.FormattingMarkVisibility.ParagraphMark = DevExpress.XtraRichEdit.RichEditFormattingMarkVisibility.Visible; // paragraph mark visible

            // An AefCompatibleArticle gets mode 2 and any other article gets mode 1; with no
            // article, nEditMode is left as it was.
            if (fennevelArticle != null)
            {
                if (fennevelArticle.ParentArticle.nArticleMode == ArticleMode.AefCompatibleArticle)
                {
                    nEditMode = 2;
                }
                else
                {
                    nEditMode = 1;   // wysiwyg 편집창
                }
            }

            // Editing an existing article hides the scrap-list button and relabels and narrows the
            // add button. Only mode 0 reads the time-print setting.
            if (nEditMode != 0)
            {
                buttonAddToScrapList.Visibility = Visibility.Collapsed;
                buttonAddToScrapPage.Content = "추가";
                buttonAddToScrapPage.Width = 75;
            }
            else
            {
                cbTimePrint.IsChecked = window.setting.bExtendedArticleEditWindowTimeEnable;
                // The hour and minute pickers are enabled only while the time-print box is
                // checked.
                if (cbTimePrint.IsChecked == true)
                {
                    cbPubHour.IsEnabled = true;
                    cbPubMinute.IsEnabled = true;
                }
                else
                {
                    cbPubHour.IsEnabled = false;
                    cbPubMinute.IsEnabled = false;
                }
            }

            // fennevelArticle is dereferenced without a null check in modes 1 and 2. Those modes
            // are set only when an article was passed in.
            if (nEditMode == 1)
            {
                // Mode 1 paths: the archive lives in the scrap folder, and its extracted form
                // lives in temp\serial, holding data.rtf and data.html.
                strSerial = fennevelArticle.ParentArticle.strSerial;
                strEAZFilepath = window.li.strScrapArticlePath + "\\" + this.strSerial + ".eaz";
                string temppath = window.li.strTempPath + "\\" + strSerial;
                string htmlfile = temppath + "\\" + "data.html";
                string rtffile = temppath + "\\" + "data.rtf";

                // The content sources are tried in this order: data.rtf in the temp folder;
                // otherwise unpack the archive and use data.rtf; otherwise data.html in the temp
                // folder; otherwise the ".html" next to the archive; otherwise the article's
                // online HTML.
                bool bNoSavedFile = false;
                if (File.Exists(strEAZFilepath) == false && File.Exists(rtffile) == false)
                {
                    bNoSavedFile = true;
                }
                bool bOpen = false;
                if (bNoSavedFile == false)
                {
                    // The archive is unpacked only when data.rtf is missing but the ".eaz" file
                    // exists.
                    if (File.Exists(rtffile) == false)
                    {
                        if (File.Exists(strEAZFilepath) == true)
                        {
                            // The temp folder is deleted and recreated so that no files from an
                            // earlier extraction remain beside the new ones.
                            if (Directory.Exists(temppath) == true)
                            {
                                Directory.Delete(temppath, true);
                            }
                            Directory.CreateDirectory(temppath);
                            try
                            {
                                using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(strEAZFilepath))
                                {
                                    foreach (var entry in zip)
                                    {
                                        // Every entry is extracted with the archive password into
                                        // the temp folder, overwriting files without asking.
                                        entry.ExtractWithPassword(temppath, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently, "ARCHIVE_PASSWORD_PLACEHOLDER");
                                    }
                                }
                                // bOpen becomes true only if the archive actually produced
                                // data.rtf. A zip error is traced and leaves bOpen false, which
                                // sends control to the HTML fallbacks.
                                if (File.Exists(rtffile) == true) bOpen = true;
                            }
                            catch (Exception e)
                            {
                                Trace.WriteLine(e.Message);
                                bOpen = false;
                            }
                        }
                    }
                    else
                        bOpen = true;

                    if (bOpen)
                    {
                        if (File.Exists(rtffile) == false)
                        {
                            bOpen = false;
                        }
                        else
                        {
                            // Up to three trailing paragraphs of length 1 (only a paragraph mark)
                            // are trimmed, then the first three paragraphs are deleted without
                            // checking them. For example, paragraphs A, B, C, D, empty, empty
                            // become just D.
                            richEdit.LoadDocument(rtffile);
                            DevExpress.XtraRichEdit.API.Native.DocumentRange range = richEdit.Document.Paragraphs[richEdit.Document.Paragraphs.Count - 1].Range;
                            if (range.Length == 1)
                            {
                                richEdit.Document.Delete(range);
                            }
                            range = richEdit.Document.Paragraphs[richEdit.Document.Paragraphs.Count - 1].Range;
                            if (range.Length == 1)
                            {
                                richEdit.Document.Delete(range);
                            }
                            range = richEdit.Document.Paragraphs[richEdit.Document.Paragraphs.Count - 1].Range;
                            if (range.Length == 1)
                            {
                                richEdit.Document.Delete(range);
                            }
                            range = richEdit.Document.Paragraphs[0].Range;
                            richEdit.Document.Delete(range);
                            range = richEdit.Document.Paragraphs[0].Range;
                            richEdit.Document.Delete(range);
                            range = richEdit.Document.Paragraphs[0].Range;
                            richEdit.Document.Delete(range);
                            range = richEdit.Document.Paragraphs[0].Range;
                            // The paragraph that is first after the deletions is checked: if its
                            // fore color is pure white (255, 255, 255), cbHideTitle is checked.
                            DevExpress.XtraRichEdit.API.Native.CharacterProperties cp = richEdit.Document.BeginUpdateCharacters(range);
                            try
                            {
                                // If reading ForeColor.Value throws, the catch traces it and
                                // cbHideTitle keeps its current state.
                                System.Drawing.Color cl = cp.ForeColor.Value;

                                if (cl.R == 255 && cl.G == 255 && cl.B == 255)
                                {
                                    this.cbHideTitle.IsChecked = true;
                                }
                            }
                            catch (Exception e)
                            {
                                Trace.WriteLine(e.Message);
                            }
                            // EndUpdateCharacters sits outside the try, so the update begun above
                            // is closed even when reading the color fails.
                            richEdit.Document.EndUpdateCharacters(cp);

                            bOpen = true;
                        }
                    }
                    else
                    {
                        // This branch runs only when a saved file or archive existed but no
                        // data.rtf could be opened. It loads data.html from the temp folder and
                        // drops the first three paragraphs.
                        if (File.Exists(htmlfile) == true)
                        {
                            richEdit.LoadDocument(htmlfile, DevExpress.XtraRichEdit.DocumentFormat.Html);
                            DevExpress.XtraRichEdit.API.Native.DocumentRange range = richEdit.Document.Paragraphs[0].Range;
                            richEdit.Document.Delete(range);
                            range = richEdit.Document.Paragraphs[0].Range;
                            richEdit.Document.Delete(range);
                            range = richEdit.Document.Paragraphs[0].Range;
                            richEdit.Document.Delete(range);
                            bOpen = true;
                        }
                    }
                }


                if (bOpen == false)
                {
                    // The fallback file sits next to the archive, with ".eaz" replaced by ".html"
                    // in the path.
                    string htmlfile3 = strEAZFilepath.Replace(".eaz", ".html");
                    if (File.Exists(htmlfile3) == true)
                    {
                        richEdit.LoadDocument(htmlfile3, DevExpress.XtraRichEdit.DocumentFormat.Html);

                        DevExpress.XtraRichEdit.API.Native.DocumentRange range = richEdit.Document.Paragraphs[0].Range;
                        richEdit.Document.Delete(range);
                        range = richEdit.Document.Paragraphs[0].Range;
                        richEdit.Document.Delete(range);
                        range = richEdit.Document.Paragraphs[0].Range;
                        richEdit.Document.Delete(range);
                    }
                    else if (fennevelArticle.ParentArticle.strOnlineArticleHTML != "")
                    {
                        // The online HTML string is encoded as UTF-8 into a memory stream so the
                        // editor can load it as HTML.
                        string s = fennevelArticle.ParentArticle.strOnlineArticleHTML;

                        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(s));
                        richEdit.LoadDocument(stream, DevExpress.XtraRichEdit.DocumentFormat.Html);

                        // remove <p> tag's top margin, bottom margin
                        DevExpress.XtraRichEdit.API.Native.DocumentRange range = richEdit.Document.Paragraphs[0].Range;
                        richEdit.Document.Delete(range);
                        range = richEdit.Document.Paragraphs[0].Range;
                        richEdit.Document.Delete(range);
                        range = richEdit.Document.Paragraphs[0].Range;
                        richEdit.Document.Delete(range);

                        // Only this online-HTML path limits image size. An image over 1251 wide or
                        // 2502 tall is scaled uniformly by the smaller of the two ratios of limit
                        // to original size. For example, 2502×1000 gives ratios 0.5 and 2.502, so
                        // it is scaled by 0.5 to 1251×500.
                        foreach (DevExpress.XtraRichEdit.API.Native.DocumentImage im in richEdit.Document.Images)
                        {
                            float limitwidth = 1251;
                            float limitheight = 2502;
                            if (im.Size.Width > limitwidth || im.Size.Height > limitheight)
                            {
                                float scalex = limitwidth / im.OriginalSize.Width;
                                float scaley = limitheight / im.OriginalSize.Height;
                                float scalexy = Math.Min(scalex, scaley);
                                im.ScaleX = scalexy;
                                im.ScaleY = scalexy;
                            }
                        }
                    }
                }
                // The media name goes into both the combo box and the textbox; the premium check
                // below decides which of the two is visible.
                cbeMediaName.EditValue = fennevelArticle.ParentArticle.strMediaData;
                tbMediaName.Text = fennevelArticle.ParentArticle.strMediaData;

                this.ListExMedia = fennevelArticle.ParentArticle.listExMediaOnlineArticle;
                if (window.setting.bExtentedArticleExMediaEnable == false)
                {
                    // This empties the parent article's own list too, because ListExMedia now
                    // refers to it.
                    this.ListExMedia.Clear();
                }

                // If the online date-time is empty, the media date is used instead. The dashes,
                // spaces and colons are removed, so "yyyy-MM-dd HH:mm" becomes "yyyyMMddHHmm".
                string gh = fennevelArticle.ParentArticle.strOnlineArticleDateTime;

                if (gh == "")
                {
                    gh = fennevelArticle.ParentArticle.strMediaDate;
                }

                gh = gh.Replace("-", "");
                gh = gh.Replace(" ", "");
                gh = gh.Replace(":", "");
                // Characters 0–3 are the year, 4–5 the month and 6–7 the day. This parse is not
                // inside a try, so a string shorter than eight digits throws out of the
                // constructor.
                dpPubDate.SelectedDate = new DateTime(int.Parse(gh.Substring(0, 4)), int.Parse(gh.Substring(4, 2)), int.Parse(gh.Substring(6, 2)));
                // Characters 8–9 and 10–11 become the hour and minute indexes; for example "14"
                // selects item "14". A parse or index error is traced, and the date already set is
                // kept.
                if (gh.Length >= 12)
                {
                    int h = 0;
                    int mi = 0;
                    try
                    {
                        h = int.Parse(gh.Substring(8, 2));
                        mi = int.Parse(gh.Substring(10, 2));
                        cbPubHour.SelectedIndex = h;
                        cbPubMinute.SelectedIndex = mi;
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(e.Message);
                    }
                }

                // An article saved without time printing unchecks the time box and disables both
                // pickers, whatever the setting says.
                if (fennevelArticle.ParentArticle.bPrintTime == false)
                {
                    this.cbTimePrint.IsChecked = false;
                    this.cbPubHour.IsEnabled = false;
                    this.cbPubMinute.IsEnabled = false;
                }

                gh = "";
                // Carriage returns are removed and blank lines are dropped, so the title box gets
                // the first non-empty line, or "" if there is none.
                string[] titleLines = fennevelArticle.ParentArticle.strTitle.Replace("\r", "").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                if (titleLines.Length > 0)
                    gh = titleLines[0];
                // The TextChanged handler is detached while the text is set, so loading the title
                // does not run tbTitle_TextChanged.
                tbTitle.TextChanged -= tbTitle_TextChanged;
                tbTitle.Text = gh;
                tbTitle.TextChanged += tbTitle_TextChanged;

                // If the article already has a user link, the add-link grid is hidden and the URL
                // is shown in an enabled textbox with a delete button. Otherwise the add controls
                // are shown and the textbox is disabled and empty.
                if (fennevelArticle.ParentArticle.strUserMakeArticleLinkURL != "")
                {
                    gridAddLink.Visibility = Visibility.Collapsed;
                    this.buttonDelLink.Visibility = Visibility.Visible;
                    tbLink.IsEnabled = true;
                    this.tbLink.Text = fennevelArticle.ParentArticle.strUserMakeArticleLinkURL;
                }
                else
                {
                    gridAddLink.Visibility = Visibility.Visible;
                    this.buttonAddLinkWithImage.Visibility = Visibility.Visible;
                    this.buttonDelLink.Visibility = Visibility.Collapsed;
                    tbLink.IsEnabled = false;
                    this.tbLink.Text = "";
                }
            }
            else if (nEditMode == 2)
            {
                // Mode 2 uses only the stored online HTML; it looks for no files and applies no
                // image limits. The first three paragraphs are still dropped.
                if (fennevelArticle.ParentArticle.strOnlineArticleHTML != "")
                {
                    string s = fennevelArticle.ParentArticle.strOnlineArticleHTML;
                    MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(s));
                    richEdit.LoadDocument(stream, DevExpress.XtraRichEdit.DocumentFormat.Html);

                    // remove <p> tag's top margin, bottom margin
                    DevExpress.XtraRichEdit.API.Native.DocumentRange range = richEdit.Document.Paragraphs[0].Range;
                    richEdit.Document.Delete(range);
                    range = richEdit.Document.Paragraphs[0].Range;
                    richEdit.Document.Delete(range);
                    range = richEdit.Document.Paragraphs[0].Range;
                    richEdit.Document.Delete(range);
                }

                cbeMediaName.EditValue = fennevelArticle.ParentArticle.strMediaData;
                tbMediaName.Text = fennevelArticle.ParentArticle.strMediaData;

                // The date and time are parsed exactly as in mode 1, with the same eight-digit
                // requirement and the same optional hour and minute.
                string dts = fennevelArticle.ParentArticle.strOnlineArticleDateTime;

                if (dts == "")
                {
                    dts = fennevelArticle.ParentArticle.strMediaDate;
                }

                dts = dts.Replace("-", "");
                dts = dts.Replace(" ", "");
                dts = dts.Replace(":", "");
                dpPubDate.SelectedDate = new DateTime(int.Parse(dts.Substring(0, 4)), int.Parse(dts.Substring(4, 2)), int.Parse(dts.Substring(6, 2)));
                if (dts.Length >= 12)
                {
                    int h = 0;
                    int mi = 0;
                    try
                    {
                        h = int.Parse(dts.Substring(8, 2));
                        mi = int.Parse(dts.Substring(10, 2));
                        cbPubHour.SelectedIndex = h;
                        cbPubMinute.SelectedIndex = mi;
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(e.Message);
                    }
                }

                // The title box gets the first non-empty title line, with the TextChanged handler
                // detached just as in mode 1.
                string firstTitleLine = "";
                string[] titleLines = fennevelArticle.ParentArticle.strTitle.Replace("\r", "").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                if (titleLines.Length > 0)
                    firstTitleLine = titleLines[0];
                tbTitle.TextChanged -= tbTitle_TextChanged;
                tbTitle.Text = firstTitleLine;
                tbTitle.TextChanged += tbTitle_TextChanged;

                this.AefGUID = fennevelArticle.ParentArticle.strAefCompatibleArticleGUID;
            }

            // Without a premium ID, the media combo box is swapped for the plain textbox and the
            // media name list is emptied.
            if (window.ui.strPremiumID != "")
            {
                GetPremiumMediaList();
            }
            else
            {
                bisPremium = false;
                cbeMediaName.Visibility = Visibility.Collapsed;
                tbMediaName.Visibility = Visibility.Visible;
                listMediaName.Clear();
            }

            // A new article (mode 0) starts with today's date; the other modes keep the parsed
            // date.
            if (nEditMode == 0)
            {
                dpPubDate.SelectedDate = DateTime.Now;
            }

            // paragraph change timer
            if (RichEditParagraphChangeTimer == null)
            {
                RichEditParagraphChangeTimer = new System.Windows.Threading.DispatcherTimer();
                RichEditParagraphChangeTimer.Interval = TimeSpan.FromMilliseconds(500);
                RichEditParagraphChangeTimer.Tick += RichEditParagraphChangeTimer_Tick;
            }

            // title textbox change timer
            if (TitleTBChangeTimer == null)
            {
                TitleTBChangeTimer = new System.Windows.Threading.DispatcherTimer();
                TitleTBChangeTimer.Interval = TimeSpan.FromMilliseconds(500);
                TitleTBChangeTimer.Tick += TitleTBChangeTimer_Tick;
            }

            // preview image refresh timer
            if (PreviewRefreshTimer == null)
            {
                PreviewRefreshTimer = new System.Windows.Threading.DispatcherTimer();
                PreviewRefreshTimer.Interval = TimeSpan.FromMilliseconds(500);
                PreviewRefreshTimer.Tick += PreviewRefreshTimer_Tick;
            }

            // When auto split is off, the preview description is collapsed and the image border
            // takes its space with a zero bottom margin.
            if (window.setting.bEnableOnlineArticleAutoSplit == false)
            {
                borderPreviewImage.Margin = new Thickness(5, 5, 5, 0);
                borderPreviewDesc.Visibility = Visibility.Collapsed;
            }

            // The document unit is set to points. The images are copied into a new plain List that
            // raises no change notifications, so lvImageList shows the images as they are now.
            if (richEdit.Document != null)
            {
                richEdit.Document.Unit = DevExpress.Office.DocumentUnit.Point;

                List<DevExpress.XtraRichEdit.API.Native.DocumentImage> bitmaps = new List<DevExpress.XtraRichEdit.API.Native.DocumentImage>();
                foreach (var image in richEdit.Document.Images)
                {
                    bitmaps.Add(image);
                }
                lvImageList.ItemsSource = bitmaps;
            }

            // lbExMediaCount binds to this window, so the OnPropertyChanged call below refreshes
            // its count text.
            lbExMediaCount.DataContext = this;

            // Each stored ex-media name gets its own border in the panel, and the ex-media combo
            // box is cleared on each pass.
            foreach (string str in ListExMedia)
            {
                Border g = MakeNewExMediaBorder(str);
                panelExMediaList.Children.Add(g);
                cbeMediaNameEx.EditValue = "";
            }
            // The count change is raised once, after all borders have been added.
            OnPropertyChanged("ExMediaCountString");
            // bInit is set only at the very end, after every control has its starting value.
            bInit = true;
        }
    }
}
