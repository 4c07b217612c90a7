/*
 * Provides a panel for editing a text box article's text, font, size, style and color, and pushes
 * each edit to the article and its on-screen text boxes. The constructor fills the size combo with
 * 1 to 200 and the font combo with installed family names. SetArticle then copies the article's
 * current values into the controls and into the old* snapshot fields, and sets init. The change
 * handlers call ApplyChanged, which compares the controls with that snapshot and writes only the
 * changed parts. A visibility change clears init and da, so SetArticle has to run again after the
 * panel is shown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;

using System.ComponentModel;
using System.Windows.Markup;

using System.Diagnostics;

namespace TelriTix
{
    /// <summary>
    /// Interaction logic for TextboxArticleFontSetGrid.xaml
    /// </summary>
    /// 
    //텍스트 박스 기사 폰트 설정 그리드
    public partial class TextboxArticleFontSetGrid : Grid
    {
        /// <summary>
        /// Found once in the constructor and used only to store new default font settings. It stays
        /// null if no MainWindow is open.
        /// </summary>
        MainWindow window;
        /// <summary>
        /// The article being edited. ApplyChanged reaches the article data through ParentArticle,
        /// and reaches the visible text boxes through MainGrid and ThumbnailArticle.
        /// </summary>
        public FennevelArticle da;
        /// <summary>
        /// Gates the selection, color and text handlers. It is false while SetArticle fills the
        /// controls, so those programmatic changes are not written back as edits.
        /// </summary>
        private bool init;

        /// <summary>
        /// Returns true at the first character whose Unicode category is OtherLetter. That category
        /// covers Hangul and also other scripts, such as CJK ideographs. "Arial" gives false, and
        /// an empty string also gives false.
        /// </summary>
        public bool isContainHangul(string s)
        {
            foreach (char c in s.ToCharArray())
            {
                if (char.GetUnicodeCategory(c) == UnicodeCategory.OtherLetter) //한글일때..
                {
                    return true;
                }
            }
            return false;
        }


        //예전 글자크기 콤보박스 1번째 대신 2019-01-02
        public class CBItem : INotifyPropertyChanged
        {
            /// <summary>
            /// The setter only stores the value and does not raise PropertyChanged.
            /// </summary>
            int _fontSize;
            public event PropertyChangedEventHandler PropertyChanged;

            void OnPropertyChanged(string info)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
            public int fontSize
            {
                get { return _fontSize; }
                set
                {
                    _fontSize = value;
                }
            }
        }
        /// <summary>
        /// Holds 200 items, where index i has fontSize i + 1. SetArticle selects an item by
        /// reference, and ApplyChanged casts SelectedValue back to CBItem.
        /// </summary>
        private List<CBItem> _FontSize = new List<CBItem>();



        //생성자
        public TextboxArticleFontSetGrid()
        {
            InitializeComponent();

            //메인 윈도우 참조
            foreach (Window w in Application.Current.Windows)
            {
                if (w is MainWindow)
                {
                    window = w as MainWindow;
                    break;
                }
            }

            //폰트 사이즈.. 텍스트 박스.. 2019-01-02
            for (int i = 1; i < 201; i++)
            {
                // Sizes run from 1 through 200 because the loop stops before 201.
                _FontSize.Add(new CBItem() { fontSize = i });
            }
            this.comboFontSize.ItemsSource = _FontSize;


            //한글 폰트 정렬된 목록 만들기..
            InstalledFontCollection col = new InstalledFontCollection();

            List<string> fontNameListNonHangul;
            List<string> fontNameListHangul;
            List<string> fontNameListAll;
            List<String> sortedFontNameList;
            fontNameListNonHangul = new List<string>();
            fontNameListHangul = new List<string>();
            fontNameListAll = new List<string>();
            sortedFontNameList = new List<String>();

            //오리지널..
            foreach (System.Drawing.FontFamily ff in col.Families)
            {
                // Family names come from System.Drawing, so they are the strings that later appear
                // as SelectedValue in ApplyChanged.
                fontNameListAll.Add(ff.Name);
            }

            //오리지널에서, 한글 또는 그렇지 않은 폰트 목록 만들기..
            foreach (string s in fontNameListAll)
            {
                // Splits the names so that those with a Hangul or other OtherLetter character are
                // listed first. Each group is sorted on its own. For example, a Hangul-named font
                // precedes "Arial" even though ordinal order would not put it there.
                if (isContainHangul(s))
                {
                    fontNameListHangul.Add(s);
                }
                else
                {
                    fontNameListNonHangul.Add(s);
                }
            }

            fontNameListHangul.Sort(); //정렬..
            fontNameListNonHangul.Sort(); //정렬..
                                       //한글 폰트 추가..
            foreach (string s in fontNameListHangul)
            {
                sortedFontNameList.Add(s);
            }
            //나머지 추가..
            foreach (string s in fontNameListNonHangul)
            {
                sortedFontNameList.Add(s);
            }

            //컴보 박스에 추가..
            foreach (String fontName in sortedFontNameList)
            {
                // Items are plain strings, so SelectedValue.ToString() in ApplyChanged yields the
                // family name directly.
                this.comboFonts.Items.Add(fontName);
            }



            // Reacts both to hiding, such as closeButton_Click collapsing the panel, and to
            // showing.
            this.IsVisibleChanged += TextboxArticleFontSetGrid_IsVisibleChanged;
        }

        private void TextboxArticleFontSetGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Clearing da means an edit made before the next SetArticle makes ApplyChanged throw
            // inside its try block, so the edit is only traced.
            init = false;
            this.da = null;
        }

        //폰트 재설정
        public void SetArticle(FennevelArticle _da)
        {
            // Any failure is only traced. Fields assigned before the failure keep their new values
            // and init stays false.
            try
            {
                init = false;
                da = _da;
                Article a = da.ParentArticle;
                System.Drawing.Font f = a.ftTBFont;

                string name = f.Name;
                System.Windows.Media.Color color = a.colTBText;


                //초기화
                oldText = a.strTBText;
                // These snapshot values are the baseline ApplyChanged diffs against. Without them,
                // the first edit could not tell which parts changed.
                oldFontName = name;
                oldFontColor = a.colTBText;
                oldFontSize = f.Size;
                oldFontBold = f.Bold;
                oldFontItalic = f.Italic;
                oldFontUnderLine = f.Underline;


                // Setting the text here raises TextChanged, but init is still false, so nothing is
                // written back.
                this.textBoxTB.Text = a.strTBText;

                // Converts the System.Drawing name to a WPF family and prefers its name in the
                // current UI language. If that language has no entry, it falls back to the
                // family's source string. The result is used as the text shown in the font combo.
                System.Windows.Media.FontFamily ff = new System.Windows.Media.FontFamily(name);
                if (ff.FamilyNames.ContainsKey(XmlLanguage.GetLanguage(CultureInfo.CurrentUICulture.Name)))
                {
                    name = ff.FamilyNames[XmlLanguage.GetLanguage(CultureInfo.CurrentUICulture.Name)];
                }
                else
                {
                    name = ff.ToString();
                }

                this.comboFonts.Text = name;
                this.ceTextboxArticleFontColor.Color = color;
                // Setting IsChecked raises no Click event, so these lines do not trigger the
                // unguarded checkbox handlers.
                this.fontWeightCB.IsChecked = f.Bold;
                this.fontItalicCB.IsChecked = f.Italic;
                this.fontUnderLineCB.IsChecked = f.Underline;


                // The size is read in the font's own unit, while ApplyChanged rebuilds fonts in
                // pixels.
                double tempFontSize = f.Size;

                //최대 컬럼 범위.. 1 ~ 200  2018-08-12
                if (tempFontSize > 200)
                {
                    tempFontSize = 200;
                }

                // Matches on the truncated size. For example, 12.7 becomes 12, which selects
                // _FontSize[11], and 350 is first capped to 200, which selects _FontSize[199].
                for (int i = 0; i < 201; i++)
                    if ((int)tempFontSize == _FontSize[i].fontSize)
                    {
                        this.comboFontSize.SelectedValue = _FontSize[i];
                        break;
                    }





                // Set only after every control holds the article's values, so that later user
                // edits are applied.
                init = true;

                // Focusing and selecting all lets the user type over the existing text right away.
                this.textBoxTB.Focus();
                this.textBoxTB.SelectAll();
                
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);

            }
        }

        //폰트명 변경 시
        private void comboFonts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!init) return;

            ApplyChanged();
        }

        //폰트사이즈 변경 시
        private void comboFontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!init) return;

            ApplyChanged();
        }

        //볼드 변경 시
        private void fontWeightCB_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the other handlers, the checkbox handlers do not check init. ApplyChanged
            // runs on every click, and any exception, such as one from da being null, is caught
            // there.
            ApplyChanged();
        }


        //이텔릭체 변경 시
        private void fontItalicCB_Click(object sender, RoutedEventArgs e)
        {
            ApplyChanged();
        }

        //언더라인 변경 시
        private void fontUnderLineCB_Click(object sender, RoutedEventArgs e)
        {
            ApplyChanged();
        }

        //폰트색상 변경 시
        private void ceTextboxArticleFontColor_ColorChanged(object sender, RoutedEventArgs e)
        {
            if (!init) return;

            ApplyChanged();
        }

        //텍스트 변경 시
        private void textBoxTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!init) return;

            ApplyChanged();
        }



        /// <summary>
        /// The last values that were applied, per property group. ApplyChanged updates a group only
        /// when it differs from these, which keeps article writes and restyling limited to what
        /// actually changed.
        /// </summary>
        string oldText;
        System.Windows.Media.Color oldFontColor;
        string oldFontName;
        double oldFontSize;
        bool oldFontBold;
        bool oldFontItalic;
        bool oldFontUnderLine;


        private void textBoxTB_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Leaves every key unhandled so it reaches the text box normally.
            e.Handled = false;
        }

        //글자색 재설정
        private void ApplyChanged()
        {
            try
            {
                // The text is trimmed before comparing. For example, if the article held "abc "
                // and the box still shows "abc ", the first ApplyChanged sees "abc" as a change
                // and stores the trimmed text.
                string newText = this.textBoxTB.Text.Trim();

                //폰트명.. 변경시.. 2018-02-22
                string newFontName = this.comboFonts.SelectedValue.ToString();


                //폰트 크기..
                double newFontSize = (this.comboFontSize.SelectedValue as CBItem).fontSize;


                System.Windows.Media.Color newFontColor = this.ceTextboxArticleFontColor.Color;

                bool newFontBold = (bool)fontWeightCB.IsChecked;
                bool newFontItalic = (bool)fontItalicCB.IsChecked;
                bool newFontUnderLine = (bool)fontUnderLineCB.IsChecked;

                bool isChangedText = false;
                bool isChangedFont = false;
                bool isChangedColor = false;

                if (this.oldText != newText)
                {
                    this.oldText = newText;
                    isChangedText = true;
                }

                // Name, size, bold, italic and underline form one group. A change to any of them
                // replaces the whole font.
                if (this.oldFontName != newFontName
                    || this.oldFontSize != newFontSize
                    || this.oldFontBold != newFontBold
                    || this.oldFontItalic != newFontItalic
                    || this.oldFontUnderLine != newFontUnderLine)
                {
                    this.oldFontName = newFontName;
                    this.oldFontSize = newFontSize;
                    this.oldFontBold = newFontBold;
                    this.oldFontItalic = newFontItalic;
                    this.oldFontUnderLine = newFontUnderLine;
                    isChangedFont = true;

                }


                if (this.oldFontColor != newFontColor)
                {
                    this.oldFontColor = newFontColor;
                    isChangedColor = true;
                }


                Article article = da.ParentArticle;

                // Starts from a regular pixel-size font and toggles in each checked style once.
                // Because every bit starts clear, XOR sets exactly the checked styles. For
                // example, bold plus underline gives Bold | Underline.
                System.Drawing.Font newFont = new System.Drawing.Font(newFontName, (float)newFontSize, GraphicsUnit.Pixel);
                if (newFontBold)
                    newFont = new System.Drawing.Font(newFont, newFont.Style ^ System.Drawing.FontStyle.Bold);

                if (newFontItalic)
                    newFont = new System.Drawing.Font(newFont, newFont.Style ^ System.Drawing.FontStyle.Italic);

                if (newFontUnderLine)
                    newFont = new System.Drawing.Font(newFont, newFont.Style ^ System.Drawing.FontStyle.Underline);


                // The new font is built on every call but stored only when the font group changed.
                if (isChangedText == true)
                    article.strTBText = newText;

                if (isChangedFont == true)
                    article.ftTBFont = newFont;

                if (isChangedColor == true)
                    article.colTBText = newFontColor;


                TextBox TBArticle = null;
                TextBox TBThumb = null;
                // Scans only the direct children whose exact type is TextBox, and keeps the last
                // one named TextBoxArticle.
                foreach (object o in da.MainGrid.Children)
                {
                    if (o.GetType() == typeof(TextBox))
                    {
                        if (((TextBox)o).Name == "TextBoxArticle")
                        {
                            TBArticle = o as TextBox;
                        }
                    }
                }

                // The thumbnail is optional, so it is searched only when both it and its grid
                // exist.
                if (da.ThumbnailArticle != null && da.ThumbnailArticle.MainGrid != null)
                {
                    foreach (object o in da.ThumbnailArticle.MainGrid.Children)
                    {
                        if (o.GetType() == typeof(TextBox))
                        {
                            if (((TextBox)o).Name == "TextBoxArticle")
                            {
                                TBThumb = o as TextBox;
                            }
                        }
                    }
                }


                if (TBArticle != null)
                {
                    if (isChangedText == true)
                        TBArticle.Text = article.GetTextBoxArticleString("", da, false, false);


                    if (isChangedFont == true)
                    {
                        //2018-02-21 무한 루프 해결
                        TBArticle.FontFamily = new System.Windows.Media.FontFamily(newFontName);
                        TBArticle.FontSize = newFontSize;

                        // WPF has no single font object, so each style bit is mapped to its own
                        // property, and the unchecked state is restored explicitly.
                        if (newFontBold)
                            TBArticle.FontWeight = FontWeights.Bold;
                        else
                            TBArticle.FontWeight = FontWeights.Normal;

                        if (newFontItalic)
                            TBArticle.FontStyle = FontStyles.Italic;
                        else
                            TBArticle.FontStyle = FontStyles.Normal;

                        if (newFontUnderLine)
                            TBArticle.TextDecorations = TextDecorations.Underline;
                        else
                            TBArticle.TextDecorations = null;
                    }

                    if (isChangedColor == true)
                    {
                        TBArticle.Foreground = new SolidColorBrush(newFontColor);
                    }

                }

                if (TBThumb != null)
                {
                    // Repeats the same updates on the thumbnail so that both views match.
                    if (isChangedText == true)
                        TBThumb.Text = article.GetTextBoxArticleString("", da, false, false);

                    if (isChangedFont == true)
                    {
                        //2018-02-21 무한 루프 해결
                        TBThumb.FontFamily = new System.Windows.Media.FontFamily(newFontName);
                        TBThumb.FontSize = newFontSize;

                        if (newFontBold)
                            TBThumb.FontWeight = FontWeights.Bold;
                        else
                            TBThumb.FontWeight = FontWeights.Normal;

                        if (newFontItalic)
                            TBThumb.FontStyle = FontStyles.Italic;
                        else
                            TBThumb.FontStyle = FontStyles.Normal;

                        if (newFontUnderLine)
                            TBThumb.TextDecorations = TextDecorations.Underline;
                        else
                            TBThumb.TextDecorations = null;
                    }

                    if (isChangedColor == true)
                    {
                        TBThumb.Foreground = new SolidColorBrush(newFontColor);
                    }
                }

                
                // A changed font also becomes the default for later text box articles. The size is
                // truncated to an int, so 12.0 is stored as 12.
                if (isChangedFont == true)
                {
                    //기본 값으로 이용..
                    window.setting.strTextboxArticleDefaultFontName = newFontName;
                    window.setting.nTextboxArticleDefaultFontSize = (int)newFontSize;
                }
                
                
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }


        //2019-11-13
        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            // Collapsing raises IsVisibleChanged, which clears init and da.
            this.Visibility = Visibility.Collapsed;
        }
    }
}
