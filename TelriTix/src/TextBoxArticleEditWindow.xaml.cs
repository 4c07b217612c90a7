/*
 * Provides a modal dialog for editing a text box's text and its font, colour, size, weight,
 * italic, underline, alignment, background-transparency and border settings, with a live preview
 * in contentTextBox. The constructor copies the incoming values into public fields, fills the font
 * and size lists, and sets each control and toggle button to match those values. Event handlers
 * then update the same fields and the preview as the user edits. The init flag stays false until
 * the constructor ends, so the combo handlers ignore the selection events that the constructor
 * itself triggers. Buttons can also insert %%…%% placeholder tokens at the caret, and OK or Cancel
 * closes the dialog with DialogResult true or false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Drawing;
using System.Drawing.Text;
using System.ComponentModel;


using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Core;
using System.Windows.Media.Effects;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Globalization;

namespace TelriTix
{
    using Color = System.Drawing.Color;

    /// <summary>
    /// TextBoxArticleEditWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TextBoxArticleEditWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Item type for comboFontSize. The constructor creates one instance for each size from 1
        /// to 99, and comboFontSize_SelectionChanged reads fontSize back from whichever instance is
        /// selected.
        /// </summary>
        public class CBItem : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            
            void OnPropertyChanged(string info)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(info));
                }
            }

            /// <summary>
            /// Backing value for fontSize. It stays 0 until the object initializer in the
            /// constructor sets it.
            /// </summary>
            int _fontSize = 0;

            public int fontSize
            {
                get
                {
                    return _fontSize;
                }
                set
                {
                    _fontSize = value;
                }
            }
        }

        /// <summary>
        /// Main window passed to the constructor. Its skin path is used to build the file path of
        /// every button image and of the signature help image.
        /// </summary>
        MainWindow window;
        public FennevelArticle da = null;

        /// <summary>
        /// Working copies of the settings being edited. The constructor fills them from its
        /// parameters, and the click and selection handlers update them, so they hold the user's
        /// choices when the dialog closes.
        /// </summary>
        public string text;
        public string fontname;
        public double fontsize;
        public System.Windows.Media.Color fontcolor;
        public bool fontitalic;
        public bool fontbold;
        public bool fontUnderLine;
        /// <summary>
        /// Alignment codes shared by the constructor and the align handlers: 1 is left/top, 2 is
        /// centre/middle, 3 is right/bottom. Any other value, such as the default 0, leaves both
        /// the alignment and the button pairs as the constructor found them.
        /// </summary>
        public int nHorAlignMode;
        public int nVerAlignMode;
        public bool bTransBG;
        /// <summary>
        /// Border colour and thickness. The thickness is kept as a whole number from 0 to 5 because
        /// the combo's selected index is used as the thickness.
        /// </summary>
        public System.Windows.Media.Color colBorder;
        public double dBorderThickness;
        /// <summary>
        /// Stays false while the constructor sets combo values. The selection handlers check it and
        /// return early, so the constructor's own assignments are not handled as user edits.
        /// </summary>
        bool init = false;

        public static readonly DependencyProperty SMFontFamilyProperty = DependencyProperty.Register("SMFontFamily", typeof(System.Windows.Media.FontFamily), typeof(TextBoxArticleEditWindow), new UIPropertyMetadata(null));
        /// <summary>
        /// Backing list for comboFontSize, filled once in the constructor with sizes 1 to 99 in
        /// ascending order.
        /// </summary>
        List<CBItem> _FontSize = new List<CBItem>();
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged on the window itself with the given property name.
        /// </summary>
        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// 한글을 포함하고 있는지 여부
        /// </summary>
        /// <param name="s">대상 문자열</param>
        /// <returns>true:포함, false:포함하지 않음.</returns>
        public bool isContainHangul(string s)
        {
            // Returns true as soon as any character falls in the Unicode category OtherLetter.
            // That category covers Hangul syllables and letters of other scripts without case. For
            // example, a name starting with a Hangul syllable returns true at its first character,
            // "Arial" checks all five characters and returns false, and an empty string returns
            // false.
            foreach (char c in s.ToCharArray())
            {
                if (Char.GetUnicodeCategory(c) == System.Globalization.UnicodeCategory.OtherLetter)
                    return true;
            }

            return false;
        }        

        /// <summary>
        /// Optional parameters let callers pass only the settings they have. The defaults are an
        /// empty text and font name, size 20, default Color structs, every toggle off, alignment
        /// codes 0 and border thickness 0.
        /// </summary>
        public TextBoxArticleEditWindow(MainWindow _window, string _text = "", string _fontname = "", double _fontsize = 20, System.Windows.Media.Color _fontcolor = new System.Windows.Media.Color(), bool _fontbold = false, bool _fontitalic = false, bool _fontUnderLine = false, int _nHorAlignMode=0, int _nVerAlignMode=0, bool _isBackgroundTransparent=false, System.Windows.Media.Color _colBorder = new System.Windows.Media.Color(), double _dBorderThickness=0)
        {
            // Applies the DevExpress theme before the controls are built. If the theme cannot be
            // loaded, the message goes to Trace and the window opens with its default look.
            try
            {
                DevExpress.Xpf.Core.Theme themDarkStyle = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes");
                themDarkStyle.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, themDarkStyle);
            }
            catch (System.Exception err)
            {
                System.Diagnostics.Trace.WriteLine(err.Message);
            }

            // Must run before any named control below is used, because it creates those controls
            // from the XAML.
            InitializeComponent();

            window = _window;
            
            text = _text;
            fontname = _fontname;
            fontsize = _fontsize;
            // Chained assignment: the colour picker and the fontcolor field get the same incoming
            // colour.
            comboColors.Color = fontcolor = _fontcolor;
            fontbold = _fontbold;
            fontitalic = _fontitalic;
            fontUnderLine = _fontUnderLine;

            contentTextBox.Text = text;

            nHorAlignMode = _nHorAlignMode;
            nVerAlignMode = _nVerAlignMode;
            bTransBG = _isBackgroundTransparent;

            colBorder = _colBorder;
            dBorderThickness = _dBorderThickness;

            // Builds 99 items with sizes 1 to 99. The item's index is always its size minus one.
            for (int i = 1; i < 100; i++)
            {
                _FontSize.Add(new CBItem
                {
                    fontSize = i
                });
            }
            comboFontSize.ItemsSource = _FontSize;

            // The size is truncated before it is compared. For example, 20.7 becomes 20 and
            // selects the item at index 19. A size below 1 or above 99 matches nothing, so no item
            // is selected, though contentTextBox.FontSize is still set to the exact value further
            // down.
            for (int i = 0; i < _FontSize.Count; i++)
            {
                if ((int)fontsize == _FontSize[i].fontSize)
                {
                    comboFontSize.SelectedValue = _FontSize[i]; 
                    break;
                }
            }

            // Lists installed font family names with names that contain an OtherLetter character
            // first, then all the others. Within each group the fonts keep the order returned by
            // InstalledFontCollection.
            InstalledFontCollection fonts = new InstalledFontCollection();
            List<string> engfonts = new List<string>();
            List<string> korfonts = new List<string>();

            List<string> installedFontNames = new List<string>();
            List<string> fonts_all = new List<string>();
            foreach (System.Drawing.FontFamily fontFamily in fonts.Families)
            {
                installedFontNames.Add(fontFamily.Name);
            }

            foreach (var f in installedFontNames)
            {
                if (isContainHangul(f))
                    korfonts.Add(f);
                else
                    engfonts.Add(f);
            }

            foreach (var f in korfonts)
            {
                fonts_all.Add(f);
            }

            foreach (var f in engfonts)
            {
                fonts_all.Add(f);
            }

            foreach (var f in fonts_all)
            {
                comboFonts.Items.Add(f);
            }

            // Converts the stored family name to the name localized for the current UI culture
            // when the family defines one. Otherwise it keeps the family's own string form, so the
            // combo text can match an entry in the list.
            System.Windows.Media.FontFamily ff = new System.Windows.Media.FontFamily(fontname);

            if(ff.FamilyNames.ContainsKey(XmlLanguage.GetLanguage(CultureInfo.CurrentUICulture.Name)) == true)
            {
                fontname = ff.FamilyNames[XmlLanguage.GetLanguage(CultureInfo.CurrentUICulture.Name)];
            }
            else
            {
                fontname = ff.ToString();
            }

            comboFonts.Text = fontname;

            // The preview is set up from the fields rather than through the handlers, because
            // those handlers return early while init is false.
            var font_brush = new System.Windows.Media.SolidColorBrush(fontcolor);

            contentTextBox.Foreground = font_brush;

            contentTextBox.FontSize = fontsize;

            // Each toggle has a normal button and a "Select" button, and exactly one of the pair
            // is shown. Here the bold state decides which one, and btnWeight_Click keeps the pair
            // in step after that.
            if (fontbold)
            {
                contentTextBox.FontWeight = FontWeights.Bold;
                btnWeight.Visibility = Visibility.Hidden;
                btnSelectWeight.Visibility = Visibility.Visible;
            }
            else
            {
                contentTextBox.FontWeight = FontWeights.Normal;
                btnWeight.Visibility = Visibility.Visible;
                btnSelectWeight.Visibility = Visibility.Hidden;
            }

            if (fontitalic)
            {
                contentTextBox.FontStyle = FontStyles.Italic;
                btnInclination.Visibility = Visibility.Hidden;
                btnSelectInclination.Visibility = Visibility.Visible;
            }
            else
            {
                contentTextBox.FontStyle = FontStyles.Normal;
                btnInclination.Visibility = Visibility.Visible;
                btnSelectInclination.Visibility = Visibility.Hidden;
            }

            if (fontUnderLine)
            {
                contentTextBox.TextDecorations = TextDecorations.Underline;
                btnUntheLine.Visibility = Visibility.Hidden;
                btnSelectbtnUntheLine.Visibility = Visibility.Visible;

            }
            else
            {
                contentTextBox.TextDecorations = null;
                btnUntheLine.Visibility = Visibility.Visible;
                btnSelectbtnUntheLine.Visibility = Visibility.Hidden;
            }

            // Sets horizontal alignment through HorizontalContentAlignment and shows only the
            // selected button of the three. A code other than 1, 2 or 3 skips this whole block.
            if (nHorAlignMode == 1)
            {
                contentTextBox.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;

                btnLeftAlign.Visibility = Visibility.Hidden;
                btnSelectLeftAlign.Visibility = Visibility.Visible;
                btnCenterAlign.Visibility = Visibility.Visible;
                btnSelectCenterAlign.Visibility = Visibility.Hidden;
                btnRightAlign.Visibility = Visibility.Visible;
                btnSelectRightAlign.Visibility = Visibility.Hidden;
            }
            else if (nHorAlignMode == 2)
            {
                contentTextBox.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;

                btnLeftAlign.Visibility = Visibility.Visible;
                btnSelectLeftAlign.Visibility = Visibility.Hidden;
                btnCenterAlign.Visibility = Visibility.Hidden;
                btnSelectCenterAlign.Visibility = Visibility.Visible;
                btnRightAlign.Visibility = Visibility.Visible;
                btnSelectRightAlign.Visibility = Visibility.Hidden;
            }
            else if (nHorAlignMode == 3)
            {
                contentTextBox.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right;

                btnLeftAlign.Visibility = Visibility.Visible;
                btnSelectLeftAlign.Visibility = Visibility.Hidden;
                btnCenterAlign.Visibility = Visibility.Visible;
                btnSelectCenterAlign.Visibility = Visibility.Hidden;
                btnRightAlign.Visibility = Visibility.Hidden;
                btnSelectRightAlign.Visibility = Visibility.Visible;
            }

            // Same pattern as the horizontal block, using VerticalContentAlignment and the top,
            // middle and bottom buttons.
            if (nVerAlignMode == 1)
            {
                contentTextBox.VerticalContentAlignment = System.Windows.VerticalAlignment.Top;

                btnTopAlign.Visibility = Visibility.Hidden;
                btnSelectTopAlign.Visibility = Visibility.Visible;
                btnMiddleAlign.Visibility = Visibility.Visible;
                btnSelectMiddleAlign.Visibility = Visibility.Hidden;
                btnBottomAlign.Visibility = Visibility.Visible;
                btnSelectBottomAlign.Visibility = Visibility.Hidden;
            }
            else if (nVerAlignMode == 2)
            {
                contentTextBox.VerticalContentAlignment= System.Windows.VerticalAlignment.Center;

                btnTopAlign.Visibility = Visibility.Visible;
                btnSelectTopAlign.Visibility = Visibility.Hidden;
                btnMiddleAlign.Visibility = Visibility.Hidden;
                btnSelectMiddleAlign.Visibility = Visibility.Visible;
                btnBottomAlign.Visibility = Visibility.Visible;
                btnSelectBottomAlign.Visibility = Visibility.Hidden;
            }
            else if (nVerAlignMode == 3)
            {
                contentTextBox.VerticalContentAlignment = System.Windows.VerticalAlignment.Bottom;

                btnTopAlign.Visibility = Visibility.Visible;
                btnSelectTopAlign.Visibility = Visibility.Hidden;
                btnMiddleAlign.Visibility = Visibility.Visible;
                btnSelectMiddleAlign.Visibility = Visibility.Hidden;
                btnBottomAlign.Visibility = Visibility.Hidden;
                btnSelectBottomAlign.Visibility = Visibility.Visible;
            }

            // Only the button pair reflects background transparency. The preview itself is not
            // changed here.
            if (bTransBG == true)
            {
                btnTransBK.Visibility = Visibility.Hidden;
                btnSelectTransBK.Visibility = Visibility.Visible;
            }
            else
            {
                btnTransBK.Visibility = Visibility.Visible;
                btnSelectTransBK.Visibility = Visibility.Hidden;
            }

            // Sets the border colour on both the picker and the preview border. The picker's own
            // change handler does not run while init is false.
            comboBorderColors.Color = colBorder;
            contentTextBoxBorder.BorderBrush = new System.Windows.Media.SolidColorBrush(colBorder);

            // Maps the exact thicknesses 1 to 5 to the combo index with the same number. Any other
            // value becomes index 0. For example, 2.0 selects index 2, while 2.5 or 7 selects
            // index 0.
            if (dBorderThickness == 1)
                comboBorderThickness.SelectedIndex = 1;
            else if (dBorderThickness == 2.0)
                comboBorderThickness.SelectedIndex = 2;
            else if (dBorderThickness == 3.0)
                comboBorderThickness.SelectedIndex = 3;
            else if (dBorderThickness == 4.0)
                comboBorderThickness.SelectedIndex = 4;
            else if (dBorderThickness == 5.0)
                comboBorderThickness.SelectedIndex = 5;
            else
                comboBorderThickness.SelectedIndex = 0;

            // The preview border uses the selected index as its thickness. So an input of 2.5
            // shows no border, and dBorderThickness stays 2.5 until the user picks a thickness.
            contentTextBoxBorder.BorderThickness = new System.Windows.Thickness(comboBorderThickness.SelectedIndex);
                        
            // Puts the caret in the editor with all the text selected, so typing replaces the
            // existing text.
            contentTextBox.Focus();
            contentTextBox.SelectAll();

            // Loads every toggle and token button image from the "button" folder under the main
            // window's skin path. The normal image and the "_select" image of each pair are loaded
            // together.
            btnWeight.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_pop_bold.png", 4);
            btnSelectWeight.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_pop_bold_select.png", 4);

            btnInclination.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_pop_italic.png", 4);
            btnSelectInclination.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_pop_italic_select.png", 4);

            btnUntheLine.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_pop_underline.png", 4);
            btnSelectbtnUntheLine.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_pop_underline_select.png", 4);

            btnLeftAlign.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_align_tb_left.png", 4);
            btnSelectLeftAlign.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_align_tb_left_select.png", 4);

            btnCenterAlign.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_align_tb_center.png", 4);
            btnSelectCenterAlign.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_align_tb_center_select.png", 4);

            btnRightAlign.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_align_tb_right.png", 4);
            btnSelectRightAlign.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_align_tb_right_select.png", 4);

            btnTopAlign.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_align_tb_top.png", 4);
            btnSelectTopAlign.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_align_tb_top_select.png", 4);

            btnMiddleAlign.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_align_tb_middle.png", 4);
            btnSelectMiddleAlign.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_align_tb_middle_select.png", 4);

            btnBottomAlign.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_align_tb_bottom.png", 4);
            btnSelectBottomAlign.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_align_tb_bottom_select.png", 4);

            btnTransBK.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_pop_alpha.png", 4);
            btnSelectTransBK.SetImage(0, 0, 26, 25, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_pop_alpha_select.png", 4);

            btnSignatureHelp.SetImage(0, 0, 20, 20, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_sign_help.png", 4);

            btnSignature1.SetImage(0, 0, 44, 26, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_pop1.png", 4);
            btnSignature2.SetImage(0, 0, 44, 26, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_pop2.png", 4);
            btnSignature3.SetImage(0, 0, 58, 26, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_pop4.png", 4);
            btnSignature4.SetImage(0, 0, 48, 26, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_pop6.png", 4);
            btnSignature5.SetImage(0, 0, 58, 26, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_pop5.png", 4);
            btnSignature6.SetImage(0, 0, 48, 26, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_pop7.png", 4);
            btnSignature7.SetImage(0, 0, 44, 26, window.li.strSkinPath + @"\" + @"button" + @"\" + @"btn_pop3.png", 4);

            // If the help image cannot be loaded, the message goes to Trace and construction still
            // completes.
            try
            {
                String strHelpSkinImg = window.li.strSkinPath + @"\" + @"signhelp_s.png";
                this.imgSignHelp.Source = ImageTools.BitmapImageFromUri(new Uri(strHelpSkinImg));
            }
            catch (System.Exception err)
            {
                System.Diagnostics.Trace.WriteLine(err.Message);
            }
            
            // From here on, the selection and colour handlers react to changes.
            init = true;
        }

        /// <summary>
        /// Stores the chosen family name from the item list. The preview's font is not changed
        /// here.
        /// </summary>
        private void comboFonts_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (init == false)
                return;

            fontname = comboFonts.Items[comboFonts.SelectedIndex].ToString();
        }

        /// <summary>
        /// Reads the size from the selected CBItem and applies it to both the field and the
        /// preview. A null selection, such as after the combo is cleared, is ignored.
        /// </summary>
        private void comboFontSize_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (init == false)
                return;

            if (comboFontSize.SelectedValue != null)
            {
                CBItem sel = comboFontSize.SelectedValue as CBItem;
          
                fontsize = sel.fontSize;

                contentTextBox.FontSize = fontsize;
            }
        }

        /// <summary>
        /// Rebuilds the picker's colour from its A, R, G and B parts through System.Drawing.Color
        /// and back, so all four components stay the same. The result updates the field and the
        /// preview brush.
        /// </summary>
        private void comboColors_SelectionChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (init == false)
                return;

            fontcolor = ToMediaColor(Color.FromArgb(comboColors.Color.A, comboColors.Color.R, comboColors.Color.G, comboColors.Color.B));

            contentTextBox.Foreground = new System.Windows.Media.SolidColorBrush(fontcolor);
        }

        /// <summary>
        /// Copies the four ARGB bytes from a System.Drawing colour into a WPF colour.
        /// </summary>
        public System.Windows.Media.Color ToMediaColor(Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Flips bold and keeps the preview and the button pair in step. Both buttons of the pair
        /// share this handler, so clicking either one toggles the state.
        /// </summary>
        private void btnWeight_Click(object sender, RoutedEventArgs e)
        {
            fontbold = !fontbold;

            if (fontbold)
            {
                contentTextBox.FontWeight = FontWeights.Bold;
                btnWeight.Visibility = Visibility.Hidden;
                btnSelectWeight.Visibility = Visibility.Visible;
            }
            else
            {
                contentTextBox.FontWeight = FontWeights.Normal;
                btnWeight.Visibility = Visibility.Visible;
                btnSelectWeight.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Italic counterpart of btnWeight_Click, flipping fontitalic and swapping the italic
        /// button pair.
        /// </summary>
        private void btnInclination_Click(object sender, RoutedEventArgs e)
        {
            fontitalic = !fontitalic;

            if (fontitalic)
            {
                contentTextBox.FontStyle = FontStyles.Italic;
                btnInclination.Visibility = Visibility.Hidden;
                btnSelectInclination.Visibility = Visibility.Visible;
            }
            else
            {
                contentTextBox.FontStyle = FontStyles.Normal;
                btnInclination.Visibility = Visibility.Visible;
                btnSelectInclination.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Underline counterpart of btnWeight_Click. Clearing TextDecorations to null removes the
        /// underline.
        /// </summary>
        private void btnUntheLine_Click(object sender, RoutedEventArgs e)
        {
            fontUnderLine = !fontUnderLine;

            if (fontUnderLine)
            {
                contentTextBox.TextDecorations = TextDecorations.Underline;
                btnUntheLine.Visibility = Visibility.Hidden;
                btnSelectbtnUntheLine.Visibility = Visibility.Visible;
            }
            else
            {
                contentTextBox.TextDecorations = null;
                btnUntheLine.Visibility = Visibility.Visible;
                btnSelectbtnUntheLine.Visibility = Visibility.Hidden;                
            }
        }

        /// <summary>
        /// Picks the branch by comparing the sender's Content with the Content of each normal align
        /// button. Content is typed object, so == compares references. This handler sets
        /// TextAlignment, while the constructor sets HorizontalContentAlignment.
        /// </summary>
        private void btnAlign_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;

            if (btn.Content == btnLeftAlign.Content)
            {
                // Left
                nHorAlignMode = 1;
                contentTextBox.TextAlignment = TextAlignment.Left;

                btnLeftAlign.Visibility = Visibility.Hidden;
                btnSelectLeftAlign.Visibility = Visibility.Visible;
                btnCenterAlign.Visibility = Visibility.Visible;
                btnSelectCenterAlign.Visibility = Visibility.Hidden;
                btnRightAlign.Visibility = Visibility.Visible;
                btnSelectRightAlign.Visibility = Visibility.Hidden;
            }
            else if (btn.Content == btnCenterAlign.Content)
            {
                // Center
                nHorAlignMode = 2;
                contentTextBox.TextAlignment = TextAlignment.Center;

                btnLeftAlign.Visibility = Visibility.Visible;
                btnSelectLeftAlign.Visibility = Visibility.Hidden;
                btnCenterAlign.Visibility = Visibility.Hidden;
                btnSelectCenterAlign.Visibility = Visibility.Visible;
                btnRightAlign.Visibility = Visibility.Visible;
                btnSelectRightAlign.Visibility = Visibility.Hidden;
            }
            else if (btn.Content == btnRightAlign.Content)
            {
                // Right
                nHorAlignMode = 3;
                contentTextBox.TextAlignment = TextAlignment.Right;

                btnLeftAlign.Visibility = Visibility.Visible;
                btnSelectLeftAlign.Visibility = Visibility.Hidden;
                btnCenterAlign.Visibility = Visibility.Visible;
                btnSelectCenterAlign.Visibility = Visibility.Hidden;
                btnRightAlign.Visibility = Visibility.Hidden;
                btnSelectRightAlign.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Vertical counterpart of btnAlign_Click. It sets VerticalContentAlignment just as the
        /// constructor does, and stores code 1, 2 or 3.
        /// </summary>
        private void btnVerAlign_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;

            if (btn.Content == btnTopAlign.Content)
            {
                // Top
                nVerAlignMode = 1;
                contentTextBox.VerticalContentAlignment = System.Windows.VerticalAlignment.Top;

                btnTopAlign.Visibility = Visibility.Hidden;
                btnSelectTopAlign.Visibility = Visibility.Visible; ;
                btnMiddleAlign.Visibility = Visibility.Visible;
                btnSelectMiddleAlign.Visibility = Visibility.Hidden;
                btnBottomAlign.Visibility = Visibility.Visible;
                btnSelectBottomAlign.Visibility = Visibility.Hidden;
            }
            else if (btn.Content == btnMiddleAlign.Content)
            {
                // Center
                nVerAlignMode = 2;
                contentTextBox.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;

                btnTopAlign.Visibility = Visibility.Visible;
                btnSelectTopAlign.Visibility = Visibility.Hidden;
                btnMiddleAlign.Visibility = Visibility.Hidden;
                btnSelectMiddleAlign.Visibility = Visibility.Visible;
                btnBottomAlign.Visibility = Visibility.Visible;
                btnSelectBottomAlign.Visibility = Visibility.Hidden;
            }
            else if (btn.Content == btnBottomAlign.Content)
            {
                // Bottom
                nVerAlignMode = 3;
                contentTextBox.VerticalContentAlignment = System.Windows.VerticalAlignment.Bottom;

                btnTopAlign.Visibility = Visibility.Visible;
                btnSelectTopAlign.Visibility = Visibility.Hidden;
                btnMiddleAlign.Visibility = Visibility.Visible;
                btnSelectMiddleAlign.Visibility = Visibility.Hidden;
                btnBottomAlign.Visibility = Visibility.Hidden;
                btnSelectBottomAlign.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Flips the transparency flag and swaps the button pair. Nothing in the preview changes.
        /// </summary>
        private void btnTransBK_Click(object sender, RoutedEventArgs e)
        {
            bTransBG = !bTransBG;

            if (bTransBG)
            {
                btnTransBK.Visibility = Visibility.Hidden;
                btnSelectTransBK.Visibility = Visibility.Visible;
            }
            else
            {
                btnTransBK.Visibility = Visibility.Visible;
                btnSelectTransBK.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Inserts the token at the caret, replacing the selection if there is one, then moves the
        /// caret just past the token. For example, with text "abc", the caret at 1 and nothing
        /// selected, the text becomes "a%%날짜%%bc" and the caret moves to 1 + 6 = 7.
        /// </summary>
        private void buttonSignature1_Click(object sender, RoutedEventArgs e)
        {
            // The position is saved first, because assigning Text below resets the selection and
            // the caret.
            int selStart = contentTextBox.SelectionStart;

            // With a selection, the selected range is removed and the token goes where the
            // selection started.
            if (contentTextBox.SelectedText != "")
                contentTextBox.Text = contentTextBox.Text.Remove(selStart, contentTextBox.SelectionLength).Insert(selStart, "%%날짜%%");
            else
                contentTextBox.Text = contentTextBox.Text.Insert(selStart, "%%날짜%%");


            // Adds the token's length to the saved start. Focus then returns to the editor so
            // typing continues after the token.
            contentTextBox.SelectionStart = selStart + "%%날짜%%".Length;
            contentTextBox.Focus();
        }

        /// <summary>
        /// Same insertion pattern as buttonSignature1_Click, inserting the week token followed by a
        /// two-character suffix.
        /// </summary>
        private void buttonSignature2_Click(object sender, RoutedEventArgs e)
        {
            int selStart = contentTextBox.SelectionStart;

            if (contentTextBox.SelectedText != "")
                contentTextBox.Text = contentTextBox.Text.Remove(selStart, contentTextBox.SelectionLength).Insert(selStart, "%%week%%요일");
            else
                contentTextBox.Text = contentTextBox.Text.Insert(selStart, "%%week%%요일");


            // Moves the caret past the token and its suffix: selStart + 10.
            contentTextBox.SelectionStart = selStart + "%%week%%요일".Length;
            contentTextBox.Focus();
        }

        /// <summary>
        /// Same insertion pattern with "%%yyyy%%". For example, selecting "ell" in "hello" gives
        /// "h%%yyyy%%o" with the caret at 1 + 8 = 9.
        /// </summary>
        private void buttonSignature3_Click(object sender, RoutedEventArgs e)
        {
            int selStart = contentTextBox.SelectionStart;

            if (contentTextBox.SelectedText != "")
                contentTextBox.Text = contentTextBox.Text.Remove(selStart, contentTextBox.SelectionLength).Insert(selStart, "%%yyyy%%");
            else
                contentTextBox.Text = contentTextBox.Text.Insert(selStart, "%%yyyy%%");


            contentTextBox.SelectionStart = selStart + "%%yyyy%%".Length;
            contentTextBox.Focus();
        }

        /// <summary>
        /// Same insertion pattern with the six-character token "%%mm%%".
        /// </summary>
        private void buttonSignature4_Click(object sender, RoutedEventArgs e)
        {
            int selStart = contentTextBox.SelectionStart;

            if (contentTextBox.SelectedText != "")
                contentTextBox.Text = contentTextBox.Text.Remove(selStart, contentTextBox.SelectionLength).Insert(selStart, "%%mm%%");
            else
                contentTextBox.Text = contentTextBox.Text.Insert(selStart, "%%mm%%");


            contentTextBox.SelectionStart = selStart + "%%mm%%".Length;
            contentTextBox.Focus();
        }

        /// <summary>
        /// Same insertion pattern with the six-character token "%%dd%%".
        /// </summary>
        private void buttonSignature5_Click(object sender, RoutedEventArgs e)
        {
            int selStart = contentTextBox.SelectionStart;

            if (contentTextBox.SelectedText != "")
                contentTextBox.Text = contentTextBox.Text.Remove(selStart, contentTextBox.SelectionLength).Insert(selStart, "%%dd%%");
            else
                contentTextBox.Text = contentTextBox.Text.Insert(selStart, "%%dd%%");


            contentTextBox.SelectionStart = selStart + "%%dd%%".Length;
            contentTextBox.Focus();
        }

        /// <summary>
        /// Same insertion pattern with the eight-character token "%%week%%" and no suffix.
        /// </summary>
        private void buttonSignature6_Click(object sender, RoutedEventArgs e)
        {
            int selStart = contentTextBox.SelectionStart;

            if (contentTextBox.SelectedText != "")
                contentTextBox.Text = contentTextBox.Text.Remove(selStart, contentTextBox.SelectionLength).Insert(selStart, "%%week%%");
            else
                contentTextBox.Text = contentTextBox.Text.Insert(selStart, "%%week%%");


            contentTextBox.SelectionStart = selStart + "%%week%%".Length;
            contentTextBox.Focus();
        }

        /// <summary>
        /// Same insertion pattern with the five-character token "%%m%%".
        /// </summary>
        private void buttonSignature7_Click(object sender, RoutedEventArgs e)
        {
            int selStart = contentTextBox.SelectionStart;

            if (contentTextBox.SelectedText != "")
                contentTextBox.Text = contentTextBox.Text.Remove(selStart, contentTextBox.SelectionLength).Insert(selStart, "%%m%%");
            else
                contentTextBox.Text = contentTextBox.Text.Insert(selStart, "%%m%%");


            contentTextBox.SelectionStart = selStart + "%%m%%".Length;
            contentTextBox.Focus();
        }

        /// <summary>
        /// Same insertion pattern with the five-character token "%%d%%".
        /// </summary>
        private void buttonSignature8_Click(object sender, RoutedEventArgs e)
        {
            int selStart = contentTextBox.SelectionStart;

            if (contentTextBox.SelectedText != "")
                contentTextBox.Text = contentTextBox.Text.Remove(selStart, contentTextBox.SelectionLength).Insert(selStart, "%%d%%");
            else
                contentTextBox.Text = contentTextBox.Text.Insert(selStart, "%%d%%");


            contentTextBox.SelectionStart = selStart + "%%d%%".Length;
            contentTextBox.Focus();
        }

        /// <summary>
        /// Setting DialogResult to true makes ShowDialog return true, so the caller knows to use
        /// the public fields.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Setting DialogResult to false makes ShowDialog return false.
        /// </summary>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// The selected index is the thickness, so index 3 gives a 3-unit border on every side.
        /// Index -1 means nothing is selected and is ignored.
        /// </summary>
        private void comboBorderThickness_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (init == false)
                return;

            if (comboBorderThickness.SelectedIndex > -1)
            {
                dBorderThickness = comboBorderThickness.SelectedIndex;
                contentTextBoxBorder.BorderThickness = new Thickness(dBorderThickness);
            }
        }

        /// <summary>
        /// Border counterpart of comboColors_SelectionChanged. It copies the picker's ARGB values
        /// to colBorder and the preview border brush.
        /// </summary>
        private void comboBorderColors_ColorChanged(object sender, RoutedEventArgs e)
        {
            if (init == false)
                return;

            colBorder = ToMediaColor(Color.FromArgb(comboBorderColors.Color.A, comboBorderColors.Color.R, comboBorderColors.Color.G, comboBorderColors.Color.B));

            contentTextBoxBorder.BorderBrush = new System.Windows.Media.SolidColorBrush(colBorder);
        }

        /// <summary>
        /// Shows the overlay with the signature help image.
        /// </summary>
        private void btnSignatureHelp_Click(object sender, RoutedEventArgs e)
        {
            bdSignHelp.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// A left mouse press anywhere on the overlay hides it again. Because this is the Preview
        /// event, it runs before the overlay's child elements get the press.
        /// </summary>
        private void bdSignHelp_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            bdSignHelp.Visibility = Visibility.Hidden;            
        }
    }
}
