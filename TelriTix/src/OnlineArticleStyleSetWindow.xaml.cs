/*
 * Drives the text-style popup opened from an article view or a press-release view, and applies
 * each choice to that view as soon as it is made. The constructor that is called sets the mode.
 * The article constructor fills the font size, font name and line spacing lists, then loads the
 * current values from window.setting through GetOnlineArticleStyleValue. The press-release
 * constructor hides the article-only rows and fills only font sizes. Handlers write the chosen
 * value into window.setting or prgrid and then ask the matching grid to restyle, and in each
 * button group the disabled button marks the current choice.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Diagnostics;
using System.Drawing.Text;
using System.IO;

namespace TelriTix
{
    /// <summary>
    /// OnlineArticleStyleSetWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class OnlineArticleStyleSetWindow : Window
    {
        /// <summary>
        /// Supplies the shared settings object and the skin folder path used for the close button
        /// image.
        /// </summary>
        MainWindow window;
        /// <summary>
        /// Set only by the article constructor; handlers restyle through it when
        /// PressReleaseViewMode is false.
        /// </summary>
        ArticleViewGrid grid;
        /// <summary>
        /// Set only by the press-release constructor, whose font size handler writes fontsize here
        /// and calls SetFont.
        /// </summary>
        PressReleaseViewGrid prgrid;

        bool PressReleaseViewMode = false; // 보도자료 or 기사 보기시

        /// <summary>
        /// While false, every SelectionChanged handler returns at once, so filling or preselecting
        /// the combo boxes in code does not write values back into the settings or restyle a grid.
        /// </summary>
        bool InitOnlineArticleStyleSetValue = false; // 혹시 모를 초기화 체크 오류 방지용


        /// <summary>
        /// Article-mode constructor: builds every list and then selects the saved values, so the
        /// lists must be filled before GetOnlineArticleStyleValue runs or the preselection finds no
        /// matching item.
        /// </summary>
        public OnlineArticleStyleSetWindow(MainWindow _win, ArticleViewGrid _grid)
        {
            // A failure to apply the theme is only traced, and the window is still built with its
            // default look.
            try
            {
                //  테마 샘플 정보
                DevExpress.Xpf.Core.Theme theme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1");
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                //	윈도우에 연결
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            // Must run before any named control such as btnClose or cbStyleFontSize is touched,
            // since those fields are assigned here.
            this.InitializeComponent();

            this.window = _win;
            this.grid = _grid;


            //  종료
            btnClose.SetImage(0, 0, 26, 26, this.window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_view _set_close.png");


            // 글자 관련 값 초기화
            for (int i = 3; i < 31; ++i)
            {
                // Adds "3pt" through "30pt", 28 entries; the "Npt" text must match the string
                // GetOnlineArticleStyleValue builds, or SelectedValue finds no item.
                cbStyleFontSize.Items.Add(i.ToString() + "pt");
            }



            // 시스템에 설치된 폰트 가져와서 한글은 앞에 영문은 뒤에 표시해준다
            System.Drawing.Text.InstalledFontCollection fonts = new System.Drawing.Text.InstalledFontCollection();

            //      목록에서 한글이 있는 단어는 가장 앞으로 정렬
            List<string> tmpLF_eng = new List<string>();
            // Collects the names that isContainHangul accepts, so they can be listed ahead of the
            // rest.
            List<string> tmpLF_kor_to_eng = new List<string>();
            List<string> tmpLF = new List<string>();
            List<string> result_font_list = new List<string>();

            foreach (System.Drawing.FontFamily fontFamily in fonts.Families)
            {
                // Names keep the order InstalledFontCollection returns, and the split below does
                // not re-sort them inside either group.
                tmpLF.Add(fontFamily.Name);
            }

            foreach(string str in tmpLF)
            {
                // A name counts as Korean if any of its characters passes isContainHangul, for
                // example a family name containing a Hangul syllable.
                if (isContainHangul(str) ) {
                    tmpLF_kor_to_eng.Add(str);
                }
                else
                {
                    tmpLF_eng.Add(str);
                }
            }

            foreach (string str in tmpLF_kor_to_eng)
            {
                result_font_list.Add(str);
            }

            foreach (string str in tmpLF_eng)
            {
                result_font_list.Add(str);
            }
                        



            // Result order is every accepted name first, then every other name.
            foreach(string vfont in result_font_list)
            {
                cbStyleFontName.Items.Add(vfont);
            }


            // 줄간격 값 초기화
            for (int i = 0; i < 21; ++i)
            {
                // Line spacing runs from 100% to 300% in steps of 10; for example i = 5 gives 5 *
                // 10 + 100 = 150, shown as "150%".
                int nLineSpacePercent = i * 10 + 100;
                cbStyleLineSpace.Items.Add(nLineSpacePercent.ToString() + "%");
            }

            // 팝업창 오픈시 기본 값 읽기
            GetOnlineArticleStyleValue();
        }


        /// <summary>
        /// Press-release constructor: only the font size list is filled and no settings are read,
        /// so the font name and line spacing lists stay empty in this mode.
        /// </summary>
        public OnlineArticleStyleSetWindow(MainWindow _win, PressReleaseViewGrid _grid)
        {
            try
            {
                //  테마 샘플 정보
                DevExpress.Xpf.Core.Theme theme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1");
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                //	윈도우에 연결
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            this.InitializeComponent();

            this.window = _win;
            this.prgrid = _grid;
            // Routes the shared handlers to prgrid instead of grid and window.setting.
            PressReleaseViewMode = true;


            // 보도자료 보기에서 옵션 팝업 진입시 기사보기 항목들 숨김

            MainGrid.RowDefinitions[2].Height = new GridLength(0);
            // Zero-height rows 2 to 7 hide the article-only controls; these indices must match the
            // row layout of MainGrid in the XAML.
            MainGrid.RowDefinitions[3].Height = new GridLength(0);
            MainGrid.RowDefinitions[4].Height = new GridLength(0);
            MainGrid.RowDefinitions[5].Height = new GridLength(0);
            MainGrid.RowDefinitions[6].Height = new GridLength(0);
            MainGrid.RowDefinitions[7].Height = new GridLength(0);

            // Shrinks the window to fit the single font size row that is still visible.
            this.Height = 110;

            //  종료
            btnClose.SetImage(0, 0, 26, 26, this.window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_view _set_close.png");


            // 글자 관련 값 초기화
            for (int i = 3; i < 31; ++i)
            {
                cbStyleFontSize.Items.Add(i.ToString() + "pt");
            }
            // The initial font size is set while InitOnlineArticleStyleSetValue is still false, so
            // the size handler ignores this change instead of pushing it back into prgrid.
            cbStyleFontSize.Text = prgrid.fontsize.ToString() + "pt";

            // The disabling overlay is never shown in this mode, since the user-setting switch
            // applies only to articles.
            rectDisableSettings.Visibility = Visibility.Hidden;


            // From here on, font size selections are applied to prgrid.
            InitOnlineArticleStyleSetValue = true;
        }


        /// <summary>
        /// Returns true at the first character whose Unicode category is OtherLetter, which
        /// includes Hangul syllables and also other letters without case, such as CJK ideographs.
        /// It returns false for a name made only of Latin letters, digits and spaces, and for an
        /// empty string.
        /// </summary>
        bool isContainHangul(string s)
        {
            foreach (char c in s.ToCharArray())
            {
                if (Char.GetUnicodeCategory(c) == System.Globalization.UnicodeCategory.OtherLetter) return true;
                else continue;
            }
            return false;
        }


        // 스타일 값 읽어오기
        private void GetOnlineArticleStyleValue()
        {
            // Turned off while values are pushed into the combo boxes, so the handlers do not
            // treat the preselection as a user choice; it is turned back on at the end.
            InitOnlineArticleStyleSetValue = false;

            // 설정값 사용 여부
            if (window.setting.bOnlineArticleViewUserSettingEnable == false)
            {
                // With user settings off, the overlay covers the style controls. btnStyleModeSet1
                // is disabled to mark default mode as the active choice.
                rectDisableSettings.Visibility = Visibility.Visible;

                btnStyleModeSet1.IsEnabled = false;
                btnStyleModeSet2.IsEnabled = true;
            }
            else
            {
                rectDisableSettings.Visibility = Visibility.Hidden;

                btnStyleModeSet1.IsEnabled = true;
                btnStyleModeSet2.IsEnabled = false;
            }


            // 글자 관련 기본값
            cbStyleFontSize.SelectedValue = window.setting.nOnlineArticleViewContentsDefaultFontSize.ToString() + "pt";
            // A saved font that is not installed likewise leaves the font name box with no
            // selection.
            cbStyleFontName.SelectedValue = window.setting.strOnlineArticleViewContentsDefaultFontName.ToString();
            cbStyleLineSpace.SelectedValue = window.setting.nOnlineArticleViewContentsDefaultLineSpace.ToString() + "%";


            // 문단간격 기본값
            switch (window.setting.nOnlineArticleViewContentsDefaultParagraphLineSpace)
            {
                // Paragraph spacing 5, 10 and 15 map to buttons 1, 2 and 3. Any other value is
                // shown as 10, through the shared case with default.
                case 5:
                    btnPSpaceSet1.IsEnabled = false;
                    btnPSpaceSet2.IsEnabled = true;
                    btnPSpaceSet3.IsEnabled = true;
                    break;
                case 10:
                default:
                    btnPSpaceSet1.IsEnabled = true;
                    btnPSpaceSet2.IsEnabled = false;
                    btnPSpaceSet3.IsEnabled = true;
                    break;
                case 15:
                    btnPSpaceSet1.IsEnabled = true;
                    btnPSpaceSet2.IsEnabled = true;
                    btnPSpaceSet3.IsEnabled = false;
                    break;
            }
            switch (window.setting.nOnlineArticleViewContentsDefaultParagraphLineSpace)
            {
                case 5:
                    btnPSpaceSet1.IsEnabled = false;
                    btnPSpaceSet2.IsEnabled = true;
                    btnPSpaceSet3.IsEnabled = true;
                    break;
                case 10:
                default:
                    btnPSpaceSet1.IsEnabled = true;
                    btnPSpaceSet2.IsEnabled = false;
                    btnPSpaceSet3.IsEnabled = true;
                    break;
                case 15:
                    btnPSpaceSet1.IsEnabled = true;
                    btnPSpaceSet2.IsEnabled = true;
                    btnPSpaceSet3.IsEnabled = false;
                    break;
            }

            // 여백 기본값
            switch (window.setting.nOnlineArticleViewMargin)
            {
                // Margins 10, 15 and 20 map to buttons 1, 2 and 3. Any other value is shown as if
                // it were 10.
                case 10:
                    btnViewMarginSet1.IsEnabled = false;
                    btnViewMarginSet2.IsEnabled = true;
                    btnViewMarginSet3.IsEnabled = true;
                    break;
                case 15:
                    btnViewMarginSet1.IsEnabled = true;
                    btnViewMarginSet2.IsEnabled = false;
                    btnViewMarginSet3.IsEnabled = true;
                    break;
                case 20:
                    btnViewMarginSet1.IsEnabled = true;
                    btnViewMarginSet2.IsEnabled = true;
                    btnViewMarginSet3.IsEnabled = false;
                    break;
                default:
                    btnViewMarginSet1.IsEnabled = false;
                    btnViewMarginSet2.IsEnabled = true;
                    btnViewMarginSet3.IsEnabled = true;
                    break;
            }
            
            
            // 들여쓰기 기본값
            if (window.setting.bOnlineArticleViewContentsParagraphIndent == true)
            {
                // Indent on is marked by disabling the enable button, so only the opposite choice
                // can be clicked.
                btnIndentEnable.IsEnabled = false;
                btnIndentDisable.IsEnabled = true;
            }
            else
            {
                btnIndentEnable.IsEnabled = true;
                btnIndentDisable.IsEnabled = false;
            }

            // Re-enables the handlers after every control shows the stored values.
            InitOnlineArticleStyleSetValue = true;
        }



        // 스타일 값 읽어오기 (보도자료 보기)
        private void GetPressReleaseStyleValue()
        {

        }




        private void cbStyleFontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips changes made while the lists are being filled or preselected.
            if (!InitOnlineArticleStyleSetValue)
            {
                return;
            }

            // The "as string" cast gives null when nothing is selected, which the check below
            // treats as nothing to apply.
            object objSelectedValue = cbStyleFontSize.SelectedValue as string;
            string strSelectedValue;

            try
            {
                if (objSelectedValue != null && (string)objSelectedValue != "")
                {
                    strSelectedValue = (string)objSelectedValue;
                    // Strips the unit before parsing; for example "12pt" becomes 12. A parse
                    // failure is caught and only traced.
                    strSelectedValue = strSelectedValue.Replace("pt", "");
                    int _value = Int32.Parse(strSelectedValue);


                    // In article mode the size becomes the saved default for all articles; in
                    // press-release mode it changes only the open prgrid.
                    if (PressReleaseViewMode == false)
                    {
                        window.setting.nOnlineArticleViewContentsDefaultFontSize = _value;
                        grid.ChangeOnlineArticleStyle();
                    }
                    else
                    {
                        prgrid.fontsize = _value;
                        prgrid.SetFont();
                    }


                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        private void cbStyleFontName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!InitOnlineArticleStyleSetValue)
            {
                return;
            }

            // Font name choices are applied only in article mode. In press-release mode this list
            // is never filled, so nothing can be selected.
            object objSelectedValue = cbStyleFontName.SelectedValue as string;
            string strSelectedValue;

            try
            {
                if (objSelectedValue != null && (string)objSelectedValue != "")
                {
                    strSelectedValue = (string)objSelectedValue;



                    if (PressReleaseViewMode == false)
                    {
                        window.setting.strOnlineArticleViewContentsDefaultFontName = strSelectedValue;
                        grid.ChangeOnlineArticleStyle();
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }


        private void cbStyleLineSpace_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!InitOnlineArticleStyleSetValue)
            {
                return;
            }

            object objSelectedValue = cbStyleLineSpace.SelectedValue as string;
            string strSelectedValue;

            try
            {
                if (objSelectedValue != null && (string)objSelectedValue != "")
                {
                    strSelectedValue = (string)objSelectedValue;
                    // For example "150%" becomes 150, which is stored as the article line spacing
                    // percentage.
                    strSelectedValue = strSelectedValue.Replace("%", "");
                    int _value = Int32.Parse(strSelectedValue);

                    if (PressReleaseViewMode == false)
                    {
                        window.setting.nOnlineArticleViewContentsDefaultLineSpace = _value;
                        grid.ChangeOnlineArticleStyle();
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }
        
        //  문단간격 띄우기
        private void btnPSpaceSet1_Click(object sender, RoutedEventArgs e)
        {
            // Paragraph spacing buttons 1 to 3 store 5, 10 and 15, the same values
            // GetOnlineArticleStyleValue maps back to these buttons. In press-release mode only
            // the button states change.
            btnPSpaceSet1.IsEnabled = false;
            btnPSpaceSet2.IsEnabled = true;
            btnPSpaceSet3.IsEnabled = true;

            if (PressReleaseViewMode == false)
            {
                window.setting.nOnlineArticleViewContentsDefaultParagraphLineSpace = 5;
                grid.ChangeOnlineArticleStyle();
            }
        }

        private void btnPSpaceSet2_Click(object sender, RoutedEventArgs e)
        {
            btnPSpaceSet1.IsEnabled = true;
            btnPSpaceSet2.IsEnabled = false;
            btnPSpaceSet3.IsEnabled = true;
            
            if (PressReleaseViewMode == false)
            {
                window.setting.nOnlineArticleViewContentsDefaultParagraphLineSpace = 10;
                grid.ChangeOnlineArticleStyle();
            }
        }

        private void btnPSpaceSet3_Click(object sender, RoutedEventArgs e)
        {
            btnPSpaceSet1.IsEnabled = true;
            btnPSpaceSet2.IsEnabled = true;
            btnPSpaceSet3.IsEnabled = false;
            
            if (PressReleaseViewMode == false)
            {
                window.setting.nOnlineArticleViewContentsDefaultParagraphLineSpace = 15;
                grid.ChangeOnlineArticleStyle();
            }
        }

        //  문서 여백 좁게
        private void btnViewMarginSet1_Click(object sender, RoutedEventArgs e)
        {
            // Margin buttons 1 to 3 store 10, 15 and 20, matching the switch in
            // GetOnlineArticleStyleValue.
            btnViewMarginSet1.IsEnabled = false;
            btnViewMarginSet2.IsEnabled = true;
            btnViewMarginSet3.IsEnabled = true;

            window.setting.nOnlineArticleViewMargin = 10;
            grid.ChangeOnlineArticleStyle();
        }

        private void btnViewMarginSet2_Click(object sender, RoutedEventArgs e)
        {
            btnViewMarginSet1.IsEnabled = true;
            btnViewMarginSet2.IsEnabled = false;
            btnViewMarginSet3.IsEnabled = true;

            window.setting.nOnlineArticleViewMargin = 15;
            grid.ChangeOnlineArticleStyle();
        }

        private void btnViewMarginSet3_Click(object sender, RoutedEventArgs e)
        {
            btnViewMarginSet1.IsEnabled = true;
            btnViewMarginSet2.IsEnabled = true;
            btnViewMarginSet3.IsEnabled = false;

            window.setting.nOnlineArticleViewMargin = 20;
            grid.ChangeOnlineArticleStyle();
        }


        //  들여쓰기
        private void btnIndentEnable_Click(object sender, RoutedEventArgs e)
        {
            // The new indent flag is saved first, so the restyle below reads it.
            window.setting.bOnlineArticleViewContentsParagraphIndent = true;
            
            btnIndentEnable.IsEnabled = false;
            btnIndentDisable.IsEnabled = true;

            grid.ChangeOnlineArticleStyle();
        }

        private void btnIndentDisable_Click(object sender, RoutedEventArgs e)
        {
            window.setting.bOnlineArticleViewContentsParagraphIndent = false;

            btnIndentEnable.IsEnabled = true;
            btnIndentDisable.IsEnabled = false;

            grid.ChangeOnlineArticleStyle();
        }



        // 기사보기 스타일 모드
        private void btnStyleModeSet1_Click(object sender, RoutedEventArgs e)
        {
            // Switches article view to default style. GetOnlineArticleStyleValue is then re-run to
            // show the overlay and swap the mode buttons, before the grid restyles from the
            // settings.
            window.setting.bOnlineArticleViewUserSettingEnable = false;

            // 팝업창의 설정 값들 다시 읽기
            GetOnlineArticleStyleValue();

            grid.ChangeOnlineArticleStyle();
        }

        private void btnStyleModeSet2_Click(object sender, RoutedEventArgs e)
        {
            // Switches article view to the user's saved style, and hides the overlay through the
            // same reload.
            window.setting.bOnlineArticleViewUserSettingEnable = true;

            // 팝업창의 설정 값들 다시 읽기
            GetOnlineArticleStyleValue();

            grid.ChangeOnlineArticleStyle();
        }




        //  종료
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Each change was already written to the settings or to prgrid when it was made, so
            // closing keeps them and has nothing to undo.
            this.Close();
        }

        private void TitleBarGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
