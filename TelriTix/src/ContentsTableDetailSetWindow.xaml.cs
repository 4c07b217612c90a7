/*
 * Edits the text style of one table-of-contents element in a popup window. The window is its own
 * DataContext, and every style setter raises PropertyChanged. Window_Loaded fills the font-size
 * and font-name lists, disables controls according to mode, and copies the current property values
 * into the controls. After that, control handlers write each change straight back to its property,
 * and the seven placeholder buttons insert %%…%% tokens at the caret. OK commits the format text
 * and returns true, while Cancel returns false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.ComponentModel;
using DevExpress.Xpf.Core;
using System.Drawing.Text;

namespace TelriTix
{
    /// <summary>
    /// 목차 설정 팝업 윈도우
    /// </summary>
	public partial class ContentsTableDetailSetWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Supplies the skin path for the button images and must not be null, since the constructor
        /// reads window.li right away.
        /// </summary>
        private MainWindow window;

        /// <summary>
        /// 속보성 이미지 설정(mode=0), WORD 형식내 목차 설정(mode=1), 목차형식 설정(mode=2), 가나다순 설정(mode=3)
        /// </summary>
        public int mode { get; set; }

        /// <summary>
        /// 텍스트 형식
        /// </summary>
        private string _TextFormat = "";
        /// <summary>
        /// 텍스트 형식
        /// </summary>
        public string TextFormat
        {
            get { return _TextFormat; }
            set
            {
                _TextFormat = value;
                OnPropertyChanged("TextFormat");
            }
        }

        /// <summary>
        /// 폰트이름
        /// </summary>
        private string _FontName = "맑은 고딕";
        /// <summary>
        /// 폰트이름
        /// </summary>
        public string FontName
        {
            get
            {
                // An empty name falls back to the default font and is stored in the field, so the
                // getter never returns an empty string.
                if (_FontName == "")
                {
                    _FontName = "맑은 고딕";
                }
                return _FontName;
            }
            set
            {
                _FontName = value;
                OnPropertyChanged("FontName");
            }
        }

        /// <summary>
        /// 폰트크기
        /// </summary>
        private float _TextFontSize = 10;
        /// <summary>
        /// 폰트크기
        /// </summary>
		public float TextFontSize
        {
            get { return _TextFontSize; }
            set
            {
                _TextFontSize = value;
                OnPropertyChanged("TextFontSize");
            }
        }

        /// <summary>
        /// 폰트색상
        /// </summary>
		private System.Windows.Media.Color _TextColor = System.Windows.Media.Colors.Black;
        /// <summary>
        /// 폰트색상
        /// </summary>
		public System.Windows.Media.Color TextColor
        {
            get { return _TextColor; }
            set
            {
                _TextColor = value;
                OnPropertyChanged("TextColor");
            }
        }

        /// <summary>
        /// 폰트진하게여부
        /// </summary>
		private bool _FontBold = false;
        /// <summary>
        /// 폰트진하게여부
        /// </summary>
        public bool FontBold
        {
            get { return _FontBold; }
            set
            {
                _FontBold = value;
                OnPropertyChanged("FontBold");
            }
        }

        /// <summary>
        /// 행 높이
        /// </summary>
        private double _RowHeight = -1;
        /// <summary>
        /// 행 높이
        /// </summary>
        public double RowHeight
        {
            // -1 means no height has been given, and in that case Window_Loaded leaves tbRowHeight
            // empty.
            get
            {
                return _RowHeight;
            }
            set
            {
                _RowHeight = value;
                OnPropertyChanged("RowHeight");
            }
        }

        /// <summary>
        /// 열 너비
        /// </summary>
		private double _ColumnWidth = -1;
        /// <summary>
        /// 열 너비
        /// </summary>
		public double ColumnWidth
        {
            // -1 means no width has been given, and in that case Window_Loaded leaves
            // tbColumnWidth empty.
            get
            {
                return _ColumnWidth;
            }
            set
            {
                _ColumnWidth = value;
                OnPropertyChanged("ColumnWidth");
            }
        }

        /// <summary>
        /// 송고명을 목차에 표시할지 결정
        /// </summary>
		private bool _EnableSpanSubtitle = false;
		public bool EnableSpanSubtitle
        {
            get { return _EnableSpanSubtitle; }
            set
            {
                _EnableSpanSubtitle = value;
                OnPropertyChanged("EnableSpanSubtitle");
            }
        }

        
        /// <summary>
        /// 속성 정보를 변경하고 UI 갱신 
        /// </summary>		
		public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 속성 정보를 변경하고 UI 갱신
        /// </summary>
        public void OnPropertyChanged(string info)
        {
            // With no subscribers there is nothing to notify; bindings subscribe because the
            // window is set as its own DataContext.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// ContentstableDetailSetWindow 생성자
        /// </summary>
		public ContentsTableDetailSetWindow(MainWindow _window, int _mode)
        {
            // A failed theme load is only traced, so the popup still opens.
            try
            {
                Theme theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes");
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
            }
            catch (Exception e)
            {
                //오류 발생시 Output창에 오류 메세지 출력
                System.Diagnostics.Trace.WriteLine(e.Message);
            }

            mode = _mode;
            // Set before InitializeComponent so the XAML bindings resolve against this window's
            // own properties from the start.
            this.DataContext = this;

            InitializeComponent();

            window = _window;

            // Each SetImage call loads its image from the button folder of the current skin, e.g.
            // <skin>\button\btn_pop_bold.png, with the numeric arguments passed as given.
            btnWeight.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_bold.png", 4);
            btnSelectWeight.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_bold_select.png", 4);
            btnSignature1ContentsTable.SetImage(0, 0, 44, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop1.png", 4);
            btnSignature2ContentsTable.SetImage(0, 0, 44, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop2.png", 4);
            btnSignature3ContentsTable.SetImage(0, 0, 58, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop4.png", 4);
            btnSignature4ContentsTable.SetImage(0, 0, 48, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop6.png", 4);
            btnSignature5ContentsTable.SetImage(0, 0, 58, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop5.png", 4);
            btnSignature6ContentsTable.SetImage(0, 0, 48, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop7.png", 4);
            btnSignature7ContentsTable.SetImage(0, 0, 44, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop3.png", 4);
        }

        /// <summary>
        /// 폰트가 한글인지 판단한다.
        /// </summary>
        /// <param name="s">판단할 문자열</param>
        /// <returns>판단결과</returns>
        public bool isContainHangul(string s)
        {
            foreach (char ch in s.ToCharArray())
            {
                // Any character in the Unicode category OtherLetter counts, which covers Hangul
                // syllables but also other scripts such as CJK ideographs, so those names also
                // join the first group; an empty string returns false.
                if (char.GetUnicodeCategory(ch) == System.Globalization.UnicodeCategory.OtherLetter) { return true; }
            }
            return false;
        }

        /// <summary>
        /// 초기화
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Sizes 1 to 99 are added as boxed ints, which is why the size handler can cast
            // SelectedValue straight to int.
            for (int i = 1; i < 100; i++)
            {
                cbFontSizeContentsTable.Items.Add(i);
            }

            InstalledFontCollection ifc = new InstalledFontCollection();//폰트들

            List<string> ListKo = new List<string>();
            List<string> ListEn = new List<string>();
            List<string> ListAll = new List<string>();
            List<string> FinalList = new List<string>();
            foreach (System.Drawing.FontFamily ff in ifc.Families)
            {
                ListAll.Add(ff.Name);
            }
            // Names containing an OtherLetter character go first, each group sorted with the
            // default string comparer, so Arial, 맑은 고딕, Batang becomes 맑은 고딕, Arial, Batang.
            foreach (string installedName in ListAll)
            {
                if (isContainHangul(installedName))
                {
                    ListKo.Add(installedName);
                }
                else
                {
                    ListEn.Add(installedName);
                }
            }
            ListKo.Sort();
            ListEn.Sort();
            foreach (var item in ListKo)
            {
                FinalList.Add(item);
            }
            foreach (var item in ListEn)
            {
                FinalList.Add(item);
            }
            foreach (var item in FinalList)
            {
                cbFontsContentsTable.Items.Add(item);
            }

            // Mode 0, or any value not listed, leaves every control enabled. Each higher mode
            // disables more: 1 disables the column width, 2 also the seven placeholder buttons,
            // and 3 also the format text box.
            switch (mode)
            {
                case 1://WORD 형식 설정창
                    tbColumnWidth.IsEnabled = false;
                    break;
                case 2://목차형식 설정창
                    tbColumnWidth.IsEnabled = false;

                    btnSignature1ContentsTable.IsEnabled = false;
                    btnSignature2ContentsTable.IsEnabled = false;
                    btnSignature3ContentsTable.IsEnabled = false;
                    btnSignature4ContentsTable.IsEnabled = false;
                    btnSignature5ContentsTable.IsEnabled = false;
                    btnSignature6ContentsTable.IsEnabled = false;
                    btnSignature7ContentsTable.IsEnabled = false;
                    break;
                case 3://가나다순 설정창
                    tbColumnWidth.IsEnabled = false;
                    tbTextFormat.IsEnabled = false;

                    btnSignature1ContentsTable.IsEnabled = false;
                    btnSignature2ContentsTable.IsEnabled = false;
                    btnSignature3ContentsTable.IsEnabled = false;
                    btnSignature4ContentsTable.IsEnabled = false;
                    btnSignature5ContentsTable.IsEnabled = false;
                    btnSignature6ContentsTable.IsEnabled = false;
                    btnSignature7ContentsTable.IsEnabled = false;
                    break;

            }

            // This runs when the window loads, so property values assigned after construction but
            // before showing are the ones that appear in the controls.
            tbTextFormat.Text = TextFormat;

            // A name not found in the installed list is resolved through WPF. It becomes the
            // family name for the current UI culture if the family has one, otherwise
            // FontFamily.ToString(), which yields its source name.
            if (FinalList.IndexOf(FontName) == -1)
            {
                FontFamily family = new FontFamily(FontName);
                if (family.FamilyNames.ContainsKey(System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentUICulture.Name)))
                {
                    FontName = family.FamilyNames[System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentUICulture.Name)];
                }
                else
                {
                    FontName = family.ToString();
                }
            }

            cbFontsContentsTable.Text = FontName;

            // The float size is truncated to match the int items, so 10.5 selects 10, and a value
            // outside 1 to 99 matches no item.
            cbFontSizeContentsTable.SelectedValue = (int)TextFontSize;

            cbColorsContentsTable.Color = TextColor;

            // Bold is shown by swapping two image buttons so that exactly one is visible, and
            // btnWeight_Click keeps the same pairing.
            if (FontBold == true)
            {
                tbTextFormat.FontWeight = FontWeights.Bold;
                btnWeight.Visibility = Visibility.Hidden;
                btnSelectWeight.Visibility = Visibility.Visible;
            }
            else
            {
                tbTextFormat.FontWeight = FontWeights.Normal;
                btnWeight.Visibility = Visibility.Visible;
                btnSelectWeight.Visibility = Visibility.Hidden;
            }

            // -1 is the unset value, so an unset height or width leaves its text box empty.
            if (RowHeight != -1)
            {
                tbRowHeight.Text = RowHeight.ToString();
            }
            if (ColumnWidth != -1)
            {
                tbColumnWidth.Text = ColumnWidth.ToString();
            }
        }

        /// <summary>
        /// 열 너비를 가져옴
        /// </summary>
        private void tbColumnWidth_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty or unparsable text keeps the previous ColumnWidth rather than resetting it to
            // -1, while text such as 12.5 stores 12.5.
            if (tbColumnWidth.Text == null)
            {
                return;
            }
            if (tbColumnWidth.Text == "")
            {
                return;
            }
            float ConvertResult;
            if (float.TryParse(tbColumnWidth.Text, out ConvertResult))
            {
                ColumnWidth = ConvertResult;
            }
        }

        /// <summary>
        /// 행 높이를 가져옴
        /// </summary>
        private void tbRowHeight_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same rules as the column width: empty or unparsable text leaves RowHeight unchanged.
            if (tbRowHeight.Text == null)
            {
                return;
            }
            if (tbRowHeight.Text == "")
            {
                return;
            }
            float ConvertResult;
            if (float.TryParse(tbRowHeight.Text, out ConvertResult))
            {
                RowHeight = ConvertResult;
            }
        }

        /// <summary>
        /// 폰트 이름 변경
        /// </summary>
        private void cbFontsContentsTable_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when the selection is cleared. Otherwise the chosen name becomes
            // FontName and the preview text box switches to that family.
            if (cbFontsContentsTable.SelectedIndex > -1)
            {
                Log4NetUtil.ActionLogWriteToFile("E-016-M-0001");
                FontName = cbFontsContentsTable.Items[cbFontsContentsTable.SelectedIndex].ToString();
                tbTextFormat.FontFamily = new FontFamily(FontName);
            }
        }

        /// <summary>
        /// 폰트 크기 변경
        /// </summary>
        private void cbFontSizeContentsTable_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedValue is one of the boxed ints added in Window_Loaded, so the unboxing cast
            // holds and TextFontSize stays a whole number.
            if (cbFontSizeContentsTable.SelectedValue != null)
            {
                Log4NetUtil.ActionLogWriteToFile("E-016-M-0002");
                TextFontSize = (int)cbFontSizeContentsTable.SelectedValue;
            }
        }

        /// <summary>
        /// 폰트 색상 변경
        /// </summary>
		private void cbColorsContentsTable_ColorChanged(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-016-M-0003");
            // The picker's A, R, G and B are copied into a System.Drawing.Color and back, so
            // TextColor gets the same four channels, and the preview then gets a new brush of that
            // color.
            TextColor = ToMediaColor(System.Drawing.Color.FromArgb(cbColorsContentsTable.Color.A, cbColorsContentsTable.Color.R, cbColorsContentsTable.Color.G, cbColorsContentsTable.Color.B));
            System.Windows.Media.Brush TextColor_ = new SolidColorBrush(TextColor);
            tbTextFormat.Foreground = TextColor_;
        }

        /// <summary>
        /// System.Drawing의 Color을 System.Windows.Media의 Color으로 변환
        /// </summary>
        public System.Windows.Media.Color ToMediaColor(System.Drawing.Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// 텍스트 폰트 진하기 토글
        /// </summary>
        private void btnWeight_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-016-B-0004");
            // Flips the stored flag first, then updates the preview weight and the pair of visible
            // buttons to match the new value.
            FontBold = !FontBold;
            if (FontBold)
            {
                tbTextFormat.FontWeight = FontWeights.Bold;
                btnWeight.Visibility = Visibility.Hidden;
                btnSelectWeight.Visibility = Visibility.Visible;
            }
            else
            {
                tbTextFormat.FontWeight = FontWeights.Normal;
                btnWeight.Visibility = Visibility.Visible;
                btnSelectWeight.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 텍스트 날짜추가 버튼 클릭시
        /// </summary>
        private void btnSignature1ContentsTable_Click(object sender, RoutedEventArgs e)
        {
            // The caret or selection start is captured before Text is replaced, because both the
            // insertion and the new caret position are computed from it.
            int index = tbTextFormat.SelectionStart;
            Log4NetUtil.ActionLogWriteToFile("E-016-B-0007");
            if (tbTextFormat.SelectedText != "")
            {
                // When text is selected, only the selection is replaced by the placeholder.
                tbTextFormat.Text = tbTextFormat.Text.Remove(index, tbTextFormat.SelectionLength).Insert(index, "%%날짜%%");
            }
            else
            {
                tbTextFormat.Text = tbTextFormat.Text.Insert(index, "%%날짜%%");
            }

            // Puts the caret just after the inserted token: with index 3, %%날짜%% (6 characters)
            // leaves it at 9.
            tbTextFormat.SelectionStart = index + "%%날짜%%".Length;
            tbTextFormat.Focus();
        }

        /// <summary>
        /// 텍스트 년추가 버튼 클릭시
        /// </summary>
        private void btnSignature2ContentsTable_Click(object sender, RoutedEventArgs e)
        {
            int index = tbTextFormat.SelectionStart;
            Log4NetUtil.ActionLogWriteToFile("E-016-B-0008");
            if (tbTextFormat.SelectedText != "")
            {
                tbTextFormat.Text = tbTextFormat.Text.Remove(index, tbTextFormat.SelectionLength).Insert(index, "%%YYYY%%");
            }
            else
            {
                tbTextFormat.Text = tbTextFormat.Text.Insert(index, "%%YYYY%%");
            }

            tbTextFormat.SelectionStart = index + "%%YYYY%%".Length;
            tbTextFormat.Focus();
        }

        /// <summary>
        /// 텍스트 월추가 버튼 클릭시
        /// </summary>
        private void btnSignature3ContentsTable_Click(object sender, RoutedEventArgs e)
        {
            int index = tbTextFormat.SelectionStart;
            Log4NetUtil.ActionLogWriteToFile("E-016-B-0009");
            if (tbTextFormat.SelectedText != "")
            {
                tbTextFormat.Text = tbTextFormat.Text.Remove(index, tbTextFormat.SelectionLength).Insert(index, "%%MM%%");
            }
            else
            {
                tbTextFormat.Text = tbTextFormat.Text.Insert(index, "%%MM%%");
            }

            tbTextFormat.SelectionStart = index + "%%MM%%".Length;
            tbTextFormat.Focus();
        }

        /// <summary>
        /// 텍스트 월추가2 버튼 클릭시
        /// </summary>
        private void btnSignature4ContentsTable_Click(object sender, RoutedEventArgs e)
        {
            int index = tbTextFormat.SelectionStart;
            Log4NetUtil.ActionLogWriteToFile("E-016-B-0010");
            if (tbTextFormat.SelectedText != "")
            {
                tbTextFormat.Text = tbTextFormat.Text.Remove(index, tbTextFormat.SelectionLength).Insert(index, "%%M%%");
            }
            else
            {
                tbTextFormat.Text = tbTextFormat.Text.Insert(index, "%%M%%");
            }

            tbTextFormat.SelectionStart = index + "%%M%%".Length;
            tbTextFormat.Focus();
        }

        /// <summary>
        /// 텍스트 일추가 버튼 클릭시 
        /// </summary>
        private void btnSignature5ContentsTable_Click(object sender, RoutedEventArgs e)
        {
            int index = tbTextFormat.SelectionStart;
            Log4NetUtil.ActionLogWriteToFile("E-016-B-0011");
            if (tbTextFormat.SelectedText != "")
            {
                tbTextFormat.Text = tbTextFormat.Text.Remove(index, tbTextFormat.SelectionLength).Insert(index, "%%DD%%");
            }
            else
            {
                tbTextFormat.Text = tbTextFormat.Text.Insert(index, "%%DD%%");
            }

            tbTextFormat.SelectionStart = index + "%%DD%%".Length;
            tbTextFormat.Focus();
        }

        /// <summary>
        /// 텍스트 일추가2 버튼 클릭시
        /// </summary>
        private void btnSignature6ContentsTable_Click(object sender, RoutedEventArgs e)
        {
            int index = tbTextFormat.SelectionStart;
            Log4NetUtil.ActionLogWriteToFile("E-016-B-0012");
            if (tbTextFormat.SelectedText != "")
            {
                tbTextFormat.Text = tbTextFormat.Text.Remove(index, tbTextFormat.SelectionLength).Insert(index, "%%D%%");
            }
            else
            {
                tbTextFormat.Text = tbTextFormat.Text.Insert(index, "%%D%%");
            }

            tbTextFormat.SelectionStart = index + "%%D%%".Length;
            tbTextFormat.Focus();
        }

        /// <summary>
        /// 텍스트 요일 추가 버튼 클릭시
        /// </summary>
        private void btnSignature7ContentsTable_Click(object sender, RoutedEventArgs e)
        {
            int index = tbTextFormat.SelectionStart;
            Log4NetUtil.ActionLogWriteToFile("E-016-B-0013");
            if (tbTextFormat.SelectedText != "")
            {
                // Unlike the other buttons, this one inserts the weekday token followed by the
                // literal suffix 요일.
                tbTextFormat.Text = tbTextFormat.Text.Remove(index, tbTextFormat.SelectionLength).Insert(index, "%%WEEK%%" + "요일");
            }
            else
            {
                tbTextFormat.Text = (tbTextFormat.Text.Insert(index, "%%WEEK%%" + "요일"));
            }

            // The caret lands after token and suffix together, so index 0 plus 8 plus 2 gives 10.
            tbTextFormat.SelectionStart = (index + ("%%WEEK%%".Length)) + ("요일".Length);
            tbTextFormat.Focus();
        }

        /// <summary>
        /// 확인버튼 클릭시
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-016-B-0015");
            // Only TextFormat is committed here. Font, size, colour, bold, row height and column
            // width were already written to their properties as the controls changed, so they keep
            // those values even if Cancel is pressed instead.
            TextFormat = tbTextFormat.Text;
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// 취소버튼 클릭시
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Returns false without copying the format text, so TextFormat keeps the value it had
            // before the window was shown.
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// The three focus handlers only write an action-log entry with their own code and change
        /// no state.
        /// </summary>
        private void tbColumnWidth_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-016-M-0005");
        }

        private void tbRowHeight_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-016-M-0006");
        }

         private void tbTextFormat_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-016-M-0014");
        }

	}
}
