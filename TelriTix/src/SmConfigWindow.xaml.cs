/*
 * Settings window built entirely in code: InitializeComponent creates the outer tab control, one
 * scrolling page per tab and the group boxes, and subscribes each control to one of the handlers
 * in this file. Most handlers read a control's state after the event and copy it into the
 * preference object tcDefaultMir. For many options they also copy it into a static runtime field
 * on ScrapPageArticleParameter, GlobalUserInfoStatic or GlobalSna, so the running program sees the
 * change at once. Only a few handlers call Save2Xml or send data through strm straight away; the
 * rest change memory only. The mail tab edits receiver lists, groups and send options and hands
 * them to strm's REST calls. Where one click raises both Checked or Unchecked and Click, every
 * handler rebuilds the value from the controls, so the result is the same as a single call.
 */
using DevExpress.Xpf.Editors;
using log4net;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

namespace TelriTix
{
    /// <summary>
    /// ConfigWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ConfigWindow : Window
    {
        #region ConfigWindow_Ogn

        /**************************************************
        // 기사 정보 글꼴 이름 목록
        **************************************************/
        SortedList<string, string> m_FontNameCbSortedList = new SortedList<string, string>
        {
            {"돋움체", "돋움체" },
            {"궁서체", "궁서체" },
            {"맑은 고딕", "Malgun Gothic" },
            {"굴림체", "굴림체" },
            {"명조체", "명조체" },
        };

        /// <summary>
        /// SortedList orders by string, so keys sort as text: "10" comes before "7" and "9 (기본값)".
        /// A combo filled from Keys shows that order.
        /// </summary>
        SortedList<string, int> m_FontSizeCbSortedList = new SortedList<string, int>
        {
            {"7", 7 },
            {"9 (기본값)", 9 },
            {"10", 10 },
            {"12", 12 },
            {"14", 14 },
            {"16", 16 },
            {"18", 18 },
            {"20", 20 },
            {"22", 22 },
            {"24", 24 },
        };

        /**************************************************
        // 창을 닫는다.
        **************************************************/
        void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // The window closes with no save call here. Options the handlers below changed stay in
            // tcDefaultMir and the static runtime fields only, unless that handler saved them
            // itself.
            this.Close();
        }

        /**************************************************
        // 초기화한다.
        **************************************************/
        void btnResetSetting_Click(object sender, RoutedEventArgs e)
        {
            // DefaultAll resets m_StrCorp only, then saves it. tcDefaultMir and the open controls
            // are not reset here.
            if (MessageBox.Show("모든 설정항목을 초기화합니다. " + Environment.NewLine + "초기화 하시겠습니까?", "환경설정 초기화", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                m_StrCorp.DefaultAll();
                m_StrCorp.Save2Xml();
            }
        }

        /**************************************************
        // 기사 정보에 날짜를 표시할지 설정한다.
        **************************************************/
        void cbShowArticleInfoDate_Click(object sender, RoutedEventArgs e)
        {
            // Click fires after WPF has toggled the box, so IsChecked already holds the new state.
            // IsChecked is a bool?, and comparing it with true sends both false and null
            // (indeterminate) to the else branch.
            if (cbShowArticleInfoDate.IsChecked == true)
            {
                // Only the in-memory preference changes here. No Save2Xml call follows, unlike the
                // cloud-sync, content-head and content-table handlers, which save at once.
                tcDefaultMir.ArticleInfoShowDateVisible = true;
            }
            else
            {
                tcDefaultMir.ArticleInfoShowDateVisible = false;
            }
        }

        /**************************************************
        // 기사 정보에 페이지를 표시할지 설정한다.
        **************************************************/
        void cbShowArticleInfoPage_Click(object sender, RoutedEventArgs e)
        {
            // Same read-after-toggle rule as the date box. This one drives
            // ArticleInfoShowPageVisible, and a null state counts as off.
            if (cbShowArticleInfoPage.IsChecked == true)
            {
                tcDefaultMir.ArticleInfoShowPageVisible = true;
            }
            else
            {
                tcDefaultMir.ArticleInfoShowPageVisible = false;
            }
        }

        /**************************************************
        // 기사 정보에 카테고리를 표시할지 설정한다.
        **************************************************/
        void cbShowArticleInfoCategory_Click(object sender, RoutedEventArgs e)
        {
            // The category flag follows the box state. As with the other info flags, nothing is
            // logged and nothing is saved here.
            if (cbShowArticleInfoCategory.IsChecked == true)
            {
                tcDefaultMir.ArticleInfoShowCategoryVisible = true;
            }
            else
            {
                tcDefaultMir.ArticleInfoShowCategoryVisible = false;
            }
        }

        /**************************************************
        // 기사 정보에 크기를 표시할지 설정한다.
        **************************************************/
        void cbShowArticleInfoSize_Click(object sender, RoutedEventArgs e)
        {
            // Size visibility goes to tcDefaultMir only. None of the four article-info visibility
            // handlers (date, page, category, size) sets a runtime global.
            if (cbShowArticleInfoSize.IsChecked == true)
            {
                tcDefaultMir.ArticleInfoShowSizeVisible = true;
            }
            else
            {
                tcDefaultMir.ArticleInfoShowSizeVisible = false;
            }
        }

        /**************************************************
        // 기사 정보의 글꼴 명을 설정한다.
        **************************************************/
        void cbArticleInfoFontName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged and DropDownClosed both write the same value, so it is applied even
            // when the selection does not change.
            if (cbArticleInfoFontName.SelectedIndex >= 0)
            {
                // Items are the display keys of m_FontNameCbSortedList. The key maps to the family
                // name, so "맑은 고딕" is stored as "Malgun Gothic".
                tcDefaultMir.ArticleInfoFontFamily = m_FontNameCbSortedList[cbArticleInfoFontName.Items[cbArticleInfoFontName.SelectedIndex].ToString()];
            }
        }

        /**************************************************
        // 기사 정보의 글꼴 명 선택 창을 닫을 때.
        **************************************************/
        void cbArticleInfoFontName_DropDownClosed(object sender, EventArgs e)
        {
            // With SelectedIndex at -1 the lookup is skipped, because Items[-1] would throw. Item
            // text that is not a key of m_FontNameCbSortedList would throw KeyNotFoundException
            // from the indexer.
            if (cbArticleInfoFontName.SelectedIndex >= 0)
            {
                tcDefaultMir.ArticleInfoFontFamily = m_FontNameCbSortedList[cbArticleInfoFontName.Items[cbArticleInfoFontName.SelectedIndex].ToString()];
            }
        }

        /**************************************************
        // 기사 정보의 글꼴 크기를 설정한다.
        **************************************************/
        void cbArticleInfoFontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The guard skips the cleared-selection case, when SelectedIndex is -1 and there is no
            // item to look up.
            if (cbArticleInfoFontSize.SelectedIndex >= 0)
            {
                // Keys are display strings: "9 (기본값)" maps to 9. A combo item that is not a key
                // throws KeyNotFoundException.
                tcDefaultMir.ArticleInfoFontSize = m_FontSizeCbSortedList[cbArticleInfoFontSize.Items[cbArticleInfoFontSize.SelectedIndex].ToString()];
            }
        }

        /**************************************************
        // 기사 정보의 글꼴 크기 선택 창을 닫을 때.
        **************************************************/
        void cbArticleInfoFontSize_DropDownClosed(object sender, EventArgs e)
        {
            // Same lookup as the SelectionChanged handler. Closing the list on the current item
            // writes the same size again; for example, the item "12" stores 12 a second time.
            if (cbArticleInfoFontSize.SelectedIndex >= 0)
            {
                tcDefaultMir.ArticleInfoFontSize = m_FontSizeCbSortedList[cbArticleInfoFontSize.Items[cbArticleInfoFontSize.SelectedIndex].ToString()];
            }
        }

        /**************************************************
        // 기사 정보 글꼴의 굵게 적용 여부를 설정한다.
        **************************************************/
        void cbArticleInfoFontBold_Click(object sender, RoutedEventArgs e)
        {
            // Bold goes into a property with the ScrapPage prefix, though the box sits in the
            // article-info group. Only tcDefaultMir changes; no runtime global is set.
            if (cbArticleInfoFontBold.IsChecked == true)
            {
                tcDefaultMir.ScrapPageArticleInfoFontIsBold = true;
            }
            else
            {
                tcDefaultMir.ScrapPageArticleInfoFontIsBold = false;
            }
        }

        /**************************************************
        // 기사 정보 헤더 방식을 기사와 같이 보이게 설정한다.
        **************************************************/
        void rbShowHeaderOriginal_Click(object sender, RoutedEventArgs e)
        {
            // The radio pair maps to ArticleInfoShowForm: 0 for original, 1 for separate. The log
            // line is written even when IsChecked is false.
            if (rbShowHeaderOriginal.IsChecked == true)
            {
                // Example: clicking the original radio checks it, so 0 is stored. The else branch
                // runs only if the click left the button unchecked, and then it stores 1.
                tcDefaultMir.ArticleInfoShowForm = 0;
            }
            else
            {
                tcDefaultMir.ArticleInfoShowForm = 1;
            }

            // Logged at Info level through ApplicationLogServerSave, the log call used by most
            // handlers in this file. The text is fixed and does not include the stored value.
            ExceptionLogLoader.ApplicationLogServerSave("Info", "(환경설정창) 기사 정보의 헤더 방식을 기사와 같이 표시하는 방법으로 바꿨습니다.");
        }

        /**************************************************
        // 기사 정보 헤더 방식을 분리 되게 설정한다
        **************************************************/
        void rbShowHeaderSeparate_Click(object sender, RoutedEventArgs e)
        {
            // Mirror of the original-header handler with the values swapped. Whichever radio is
            // clicked, 0 means original and 1 means separate in ArticleInfoShowForm.
            if (rbShowHeaderSeparate.IsChecked == true)
            {
                tcDefaultMir.ArticleInfoShowForm = 1;
            }
            else
            {
                tcDefaultMir.ArticleInfoShowForm = 0;
            }

            ExceptionLogLoader.ApplicationLogServerSave("Info", "(환경설정창) 기사 정보의 헤더 방식을 분리된 방식으로 바꿨습니다.");
        }

        /**************************************************
        // 지면에서 하이라이트 방식을 칼라로 설정한다.
        **************************************************/
        void radioMarkerMode0_Click(object sender, RoutedEventArgs e)
        {
            // The global mode and the stored int are set together. Their enum values must stay the
            // same as the saved ints.
            if (radioMarkerMode0.IsChecked == true)
            {
                ScrapPageArticleParameter.g_ScrapPageArticleMarkerMode = ScrapPageArticleMarkerMode.MarkerModeBackcolor;
                tcDefaultMir.ScrapPageArticleMarkerModeType = (int)ScrapPageArticleMarkerMode.MarkerModeBackcolor;
            }

            // This radio has no else branch. A click that leaves it unchecked changes nothing, yet
            // the log line below is still written.
            ExceptionLogLoader.ApplicationLogServerSave("Info", "(환경설정창) 기사 하이라이트 방식을 배경색 방식으로 바꿨습니다.");
        }

        /**************************************************
        // 지면에서 하이라이트 방식을 펜으로 설정한다.
        **************************************************/
        void radioMarkerMode1_Click(object sender, RoutedEventArgs e)
        {
            if (radioMarkerMode1.IsChecked == true)
            {
                // Same pairing as the backcolor radio: the enum goes to the global and its int
                // cast to the preference, so both name the same mode after the click.
                ScrapPageArticleParameter.g_ScrapPageArticleMarkerMode = ScrapPageArticleMarkerMode.MarkerModePen;
                tcDefaultMir.ScrapPageArticleMarkerModeType = (int)ScrapPageArticleMarkerMode.MarkerModePen;
            }
            ExceptionLogLoader.ApplicationLogServerSave("Info", "(환경설정창) 기사 하이라이트 방식을 펜 방식으로 바꿨습니다.");
        }
        
        /**************************************************
        // 마커 색상 설정 팝업창을 보여준다
        // 2020.07.07 색조를 아예 숨긴다 
        **************************************************/
        void btnMarkerColorSet_Click(object sender, RoutedEventArgs e)
        {
            // The popup gets this window both in its constructor and as Owner, and stays off the
            // taskbar. ShowDialog blocks until it closes, and nothing is read back from it here.
            ColorSetPopupMessage colorSetPopupMessage = new ColorSetPopupMessage(this);
            colorSetPopupMessage.ShowInTaskbar = false;
            // Collapsed removes the hue selector from layout entirely, rather than leaving empty
            // space the way Hidden would.
            colorSetPopupMessage.ShowHueSelect = Visibility.Collapsed;
            colorSetPopupMessage.Owner = this;
            colorSetPopupMessage.ShowDialog();
        }

        /**************************************************
        // 종이 신문 기사 하이라이트 저장을 사용하지 않게 설정한다.
        **************************************************/
        void cbDisableSaveScrapArticleHighlightData_Click(object sender, RoutedEventArgs e)
        {
            if (cbDisableSaveScrapArticleHighlightData.IsChecked == true)
            {
                // The paper-article highlight-save setting is only a preference flag; no runtime
                // global is touched. A checked box turns the disable flag on.
                tcDefaultMir.IsDisableSaveScrapArticleHighlightData = true;
            }
            else
            {
                tcDefaultMir.IsDisableSaveScrapArticleHighlightData = false;
            }
        }

        /// <summary>
        /// Copies the box state into IsDisableScrapOnlineArticleHighlightData. As with the paper
        /// handler above, only tcDefaultMir changes and nothing is logged.
        /// </summary>
        void cbDisableSaveScrapOnlineArticleHighlightData_Click(object sender, RoutedEventArgs e)
        {
            if (cbDisableSaveScrapOnlineArticleHighlightData.IsChecked == true)
            {
                tcDefaultMir.IsDisableScrapOnlineArticleHighlightData = true;
            }
            else
            {
                tcDefaultMir.IsDisableScrapOnlineArticleHighlightData = false;
            }
        }

        /**************************************************
        // 온라인 신문 기사 하이라이트를 사용하지 않게 설정한다.
        **************************************************/
        void cbDisableOnlineSearchArticleHighlight_Click(object sender, RoutedEventArgs e)
        {
            // A checked box sets the disable flag, so true here means the online search highlight
            // is turned off.
            if (cbDisableOnlineSearchArticleHighlight.IsChecked == true)
            {
                tcDefaultMir.IsDisableOnlineSearchArticleHighlight = true;
            }
            else
            {
                tcDefaultMir.IsDisableOnlineSearchArticleHighlight = false;
            }
        }

        /**************************************************
        // 실제 편집 이미지의 사이즈 개념을 설정한다.
        // RealSizeImageModeSize = 0           // 현재 보이는 화면 이미지의 픽셀로 된 원본 가로x세로 사이즈
        // RealSizeImageModeSlider = 1         // 율로 설정한 1페이지의 기사 이미지 x1000 배율로 보이는 사이즈
        **************************************************/
        void radioRealSizeFormat0_Click(object sender, RoutedEventArgs e)
        {
            // Mode 0 is screen-pixel size, mode 1 is slider-ratio size. The else branch keeps the
            // pair opposite.
            if (radioRealSizeFormat0.IsChecked == true)
            {
                ScrapPageArticleParameter.g_OrgMirSessionImageRealSizeInfoMode = 0;
                tcDefaultMir.OrgMirSessionImageRealSizeInfoMode = 0;
            }
            else
            {
                // Reached only when the click leaves format 0 unchecked. It then forces mode 1, so
                // the global and the preference still agree and the pair stays opposite.
                ScrapPageArticleParameter.g_OrgMirSessionImageRealSizeInfoMode = 1;
                tcDefaultMir.OrgMirSessionImageRealSizeInfoMode = 1;
            }
        }

        /**************************************************
        // 실제 편집 이미지의 사이즈 개념을 설정한다.
        // RealSizeImageModeSize = 0           // 현재 보이는 화면 이미지의 픽셀로 된 원본 가로x세로 사이즈
        // RealSizeImageModeSlider = 1         // 율로 설정한 1페이지의 기사 이미지 x1000 배율로 보이는 사이즈
        **************************************************/
        void radioRealSizeFormat1_Click(object sender, RoutedEventArgs e)
        {
            // Mirror of the format-0 handler: a checked button writes 1 and any other state writes
            // 0, to both the global and the preference.
            if (radioRealSizeFormat1.IsChecked == true)
            {
                ScrapPageArticleParameter.g_OrgMirSessionImageRealSizeInfoMode = 1;
                tcDefaultMir.OrgMirSessionImageRealSizeInfoMode = 1;
            }
            else
            {
                ScrapPageArticleParameter.g_OrgMirSessionImageRealSizeInfoMode = 0;
                tcDefaultMir.OrgMirSessionImageRealSizeInfoMode = 0;
            }
        }

        /**************************************************
        // 옵션 버튼 처리
        **************************************************/
        void btnDeleteTempFolder_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is deleted unless the user answers Yes. No leaves both folders untouched and
            // shows no further message.
            if (MessageBox.Show("스크랩마스터5의 작업 중 생성된 ‘임시파일’을 모두 삭제합니다. 삭제하시겠습니까?", "환경설정", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // Deletes under the install root first, then the project's BackupFile folder. Each
                // has its own success or none-found message.
                if (FileGlobal.DeleteAnyFile(LauncherStatic.T_RootPath, true) == true)
                {
                    // The message depends only on DeleteAnyFile's bool result: true gives the
                    // "deleted" text and false gives the "none found" text.
                    MessageBox.Show("스크랩마스터5의 설치폴더에 있는 임시파일을 모두 삭제했습니다.");
                }
                else
                {
                    MessageBox.Show("스크랩마스터5의 설치폴더에 있는 임시파일이 없습니다.");
                }

                // The path is built from SC5_SavePath, the logged-in project name and BackupFile.
                // An empty project name points at SC5_SavePath\\BackupFile.
                if (FileGlobal.DeleteAnyFile(LauncherStatic.SC5_SavePath + @"\" + LauncherStatic.m_LoginedProjectName + @"\" + "BackupFile", true) == true)
                {
                    // The second deletion runs even when the first found nothing, so after Yes the
                    // user always sees two messages, one per folder.
                    MessageBox.Show("스크랩마스터5의 데이터폴더에 있는 백업파일을 모두 삭제했습니다.");
                }
                else
                {
                    MessageBox.Show("스크랩마스터5의 데이터폴더에 있는 백업파일이 없습니다.");
                }
            }
        }

        /**************************************************
        // 옵션 버튼 처리
        **************************************************/
        void btnOpenConfigFolder_Click(object sender, RoutedEventArgs e)
        {
            // The data folder path SC5_SavePath is handed to Process.Start so that the folder
            // opens. No log or status record is written for this button.
            System.Diagnostics.Process.Start(LauncherStatic.SC5_SavePath);
        }

        /**************************************************
        // 옵션 버튼 처리
        **************************************************/
        void btnVersionInfo_Click(object sender, RoutedEventArgs e)
        {
            // The message is built by string concatenation. Each entry ends with two NewLines,
            // which leaves a blank line between entries in the dialog.
            string strMessage = "";
            
            strMessage += "■ 프로그램 버전 정보" + Environment.NewLine + Environment.NewLine;
            strMessage += "스크랩마스터5 : " + LauncherStatic.AppVisionName + Environment.NewLine + Environment.NewLine;
            strMessage += "■ 서버 버전 및 상태 정보" + Environment.NewLine + Environment.NewLine;
            strMessage += "Rest API 서버 : " + LauncherStatic.m_RestServerCurVersion + Environment.NewLine + Environment.NewLine;
            // This line is fixed text; no request to the server is made while the message is
            // built.
            strMessage += "♬ 서버 Live 상태: 연결 유지함" + Environment.NewLine + Environment.NewLine;
            // The REST and DB version values are read from LauncherStatic fields as they stand. A
            // null value concatenates as an empty string, so it shows as nothing after the colon.
            strMessage += "DB 서버 : " + LauncherStatic.m_DbServerCurVersion + Environment.NewLine + Environment.NewLine;

            // Shown with an Information icon and an OK button only; the dialog result is not used.
            MessageBox.Show(strMessage, "버전 정보", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /**************************************************
        // 스크랩마스터5 리모트 처리
        **************************************************/
        void btnAnyDesk_Click(object sender, RoutedEventArgs e)
        {
            // The status is recorded before launching, so it is logged even when the launch fails.
            GlobalDbServerSaver.DbUserStatus("리모트 서비스-anydesk", null, 0, "리모트 서비스 변경 이력");

            // Both launch paths sit inside the try, so a failed start of the bundled program or a
            // missing URI handler ends in the catch below.
            try
            {
                // A bundled anydesk.exe under T_RootPath is used first. Otherwise the anydesk: URI
                // goes to whichever handler the system has registered.
                string exePath = LauncherStatic.T_RootPath + @"\anydesk.exe";

                if (System.IO.File.Exists(exePath) == true)
                {
                    // The bundled program is started with the single argument --with-window
                    // through a ProcessStartInfo.
                    var processInfo = new ProcessStartInfo(exePath)
                    {
                        Arguments = "--with-window"
                    };

                    System.Diagnostics.Process.Start(processInfo);
                }
                else
                {
                    // A URI string goes to Process.Start. Opening it relies on a handler
                    // registered for that scheme on the machine.
                    System.Diagnostics.Process.Start("anydesk://ANYDESK_SUPPORT_ID");
                }
            }
            catch
            {
                // One generic warning covers every failure, so the message does not say which of
                // the two launch paths failed.
                MessageBox.Show("지정된 프로그램 오류가 있습니다. \r\n\n관리자에게 문의하시기 바랍니다.", "Anydesk 오류", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /**************************************************
        // 원격 서비스 
        // TeamViewer 방식 
        // "C:\Program Files (x86)\TeamViewer\version13"
        // https://community.teamviewer.com/English/kb/articles/4386-teamviewer-command-line-parameters
        **************************************************/
        void btnTeamViewer_Click(object sender, RoutedEventArgs e)
        {
            // As with the other remote button, the status record is written before any install
            // check, so it is written even when no program is found.
            GlobalDbServerSaver.DbUserStatus("리모트 서비스-teamviewer", null, 0, "리모트 서비스 변경 이력");

            try
            {
                // An empty path marks "not found"; the Length test below relies on that.
                string program_path = "";

                // Install paths are tried in order, with the version13 folder first. If none
                // exists an error is shown and nothing is launched.
                if (File.Exists(@"C:\Program Files (x86)\TeamViewer\version13\TeamViewer.exe") == true)
                {
                    program_path = @"C:\Program Files (x86)\TeamViewer\version13\TeamViewer.exe";
                }
                else if (File.Exists(@"C:\Program Files (x86)\TeamViewer\TeamViewer.exe") == true)
                {
                    program_path = @"C:\Program Files (x86)\TeamViewer\TeamViewer.exe";
                }
                else if (File.Exists(@"C:\Program Files\TeamViewer\TeamViewer.exe") == true)
                {
                    program_path = @"C:\Program Files\TeamViewer\TeamViewer.exe";
                }

                // Example: if only the Program Files copy exists, the first two checks fail, the
                // third sets the path, and Length is above zero, so the program is started.
                if (program_path.Length > 0)
                {
                    Process P = new Process();
                    // UseShellExecute is set so the program starts through the shell with the
                    // session argument.
                    P.StartInfo.UseShellExecute = true;
                    P.StartInfo.FileName = program_path;
                    // The session argument is a fixed string passed on the command line.
                    P.StartInfo.Arguments = "--session-id TEAMVIEWER_SESSION_ID";
                    P.Start();
                }
                else
                {
                    // Not finding the program shows the same text and title as the exception path,
                    // so the user sees the two cases as one.
                    MessageBox.Show("지정된 프로그램 오류가 있습니다. \r\n\n관리자에게 문의하시기 바랍니다.", "티에몬뷰어 오류", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            catch
            {
                MessageBox.Show("지정된 프로그램 오류가 있습니다. \r\n\n관리자에게 문의하시기 바랍니다.", "티에몬뷰어 오류", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /**************************************************
        // 시작 모드를 0으로 설정한다.
        **************************************************/
        void radioStartupMode0_Click(object sender, RoutedEventArgs e)
        {
            if (radioStartupMode0.IsChecked == true)
            {
                // g_StartupMode and the saved StartupMode are kept equal. In modes 1–3 the else
                // branch falls back to 0.
                GlobalUserInfoStatic.g_StartupMode = 0;
                tcDefaultMir.StartupMode = 0;
            }
            else
            {
                // Writes mode 1 only when this radio ended up unchecked after the click, which
                // keeps the global and the preference equal.
                GlobalUserInfoStatic.g_StartupMode = 1;
                tcDefaultMir.StartupMode = 1;
            }
        }

        /**************************************************
        // 시작 모드를 1로 설정한다.
        **************************************************/
        void radioStartupMode1_Click(object sender, RoutedEventArgs e)
        {
            // Clicking a radio checks it, so normally only the first branch runs. The else branch
            // resets both stores to mode 0.
            if (radioStartupMode1.IsChecked == true)
            {
                GlobalUserInfoStatic.g_StartupMode = 1;
                tcDefaultMir.StartupMode = 1;
            }
            else
            {
                GlobalUserInfoStatic.g_StartupMode = 0;
                tcDefaultMir.StartupMode = 0;
            }
        }

        /**************************************************
        // 시작 모드를 2로 설정한다.
        **************************************************/
        void radioStartupMode2_Click(object sender, RoutedEventArgs e)
        {
            if (radioStartupMode2.IsChecked == true)
            {
                // Mode 2 is stored as a plain int in both places, with no enum between them.
                GlobalUserInfoStatic.g_StartupMode = 2;
                tcDefaultMir.StartupMode = 2;
            }
            else
            {
                GlobalUserInfoStatic.g_StartupMode = 0;
                tcDefaultMir.StartupMode = 0;
            }
        }

        /**************************************************
        // 시작 모드를 3으로 설정한다.
        **************************************************/
        void radioStartupMode3_Click(object sender, RoutedEventArgs e)
        {
            if (radioStartupMode3.IsChecked == true)
            {
                // Mode 3 is the highest value this group writes. Across the four radios the stored
                // values run from 0 to 3.
                GlobalUserInfoStatic.g_StartupMode = 3;
                tcDefaultMir.StartupMode = 3;
            }
            else
            {
                GlobalUserInfoStatic.g_StartupMode = 0;
                tcDefaultMir.StartupMode = 0;
            }
        }

        /**************************************************
        // 스크랩리스트 즐겨찾기 클라우드 서비스 여부를 설정한다.
        **************************************************/
        void cbScrapListCloudSyncEnable_Click(object sender, RoutedEventArgs e)
        {
            if (cbScrapListCloudSyncEnable.IsChecked == true)
            {
                // ScrapListParam01 is set first because tcDefaultMir copies its value after the
                // branch.
                ScrapListParam01.ScrapListCloudSyncEnable = true;
                // Cloud sync is the one option here that saves tcDefaultMir at once and notifies
                // the server. Other toggles only change memory.
                GlobalSna.ScrapListCloudSyncEnable = true;
            }
            else
            {
                ScrapListParam01.ScrapListCloudSyncEnable = false;
                GlobalSna.ScrapListCloudSyncEnable = false;
            }

            // The preference copies ScrapListParam01's value after the branch, so all three stores
            // agree before the save runs.
            tcDefaultMir.ScrapListCloudSyncEnable = ScrapListParam01.ScrapListCloudSyncEnable;
            tcDefaultMir.Save2Xml();

            // Sent after Save2Xml, so the server gets the value that was just stored.
            strm.RestApiSendSmConfig();

        }

        /**************************************************
        // 동일 기사 중복 스크랩 여부를 설정한다.
        **************************************************/
        void cbArticleDuplicateScrapEnable_Click(object sender, RoutedEventArgs e)
        {
            // Duplicate-scrap permission is set on tcDefaultMir only, with no runtime global, and
            // is then sent.
            if (cbArticleDuplicateScrapEnable.IsChecked == true)
            {
                tcDefaultMir.ArticleDuplicateScrapEnable = true;
            }
            else
            {
                tcDefaultMir.ArticleDuplicateScrapEnable = false;
            }

            // The send follows the assignment, so it runs after the flag in tcDefaultMir has
            // changed. No Save2Xml call precedes it here.
            strm.SCAPIConfigForm01SendData();
        }

        /**************************************************
        // 에디터 정보를 수정하면, 자동 저장하도록 처리함 
        **************************************************/
        void tbEditorName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // TextChanged fires on every keystroke, so Save2Xml runs once per character typed.
            m_StrCorp.AppliedEditorName = tbEditorName.Text;
            m_StrCorp.Save2Xml();

            // tcDefaultMir gets the untrimmed text straight from m_StrCorp, so the two preference
            // objects hold the same value.
            tcDefaultMir.AppliedEditorName = m_StrCorp.AppliedEditorName;

            // The value is trimmed only for the runtime parameter. The saved m_StrCorp value keeps
            // the spaces.
            ScrapPageArticleParameter.g_EditerName = ""; ;
            ScrapPageArticleParameter.g_EditerName = m_StrCorp.AppliedEditorName;
            ScrapPageArticleParameter.g_EditerName = ScrapPageArticleParameter.g_EditerName.Trim();
        }

        void tbEditorName_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Selecting all on focus means the first keystroke replaces the whole name instead of
            // inserting into it.
            tbEditorName.SelectAll();
        }

        /**************************************************
        // 에디터 정보를 수정하면, 자동 저장하도록 처리함 
        **************************************************/
        void tbEditorDepart_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same flow as the editor name: every keystroke updates m_StrCorp, saves it, copies it
            // to tcDefaultMir, and trims only the runtime global.
            m_StrCorp.AppliedEditorDepart = tbEditorDepart.Text;
            m_StrCorp.Save2Xml();

            tcDefaultMir.AppliedEditorDepart = m_StrCorp.AppliedEditorDepart;

            ScrapPageArticleParameter.g_EditerDepartName = ""; ;
            ScrapPageArticleParameter.g_EditerDepartName = m_StrCorp.AppliedEditorDepart;
            // Example: "  Sales  " typed in the box stays with its spaces in both preference
            // objects, while the global holds "Sales".
            ScrapPageArticleParameter.g_EditerDepartName = ScrapPageArticleParameter.g_EditerDepartName.Trim();
        }

        void tbEditorDepart_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Focus selects all the text, as in the name box, so typing replaces the department
            // instead of extending it.
            tbEditorDepart.SelectAll();
        }

        /**************************************************
        // 에디터 정보를 수정하면, 자동 저장하도록 처리함 
        **************************************************/
        void tbEditorDesc_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The description follows the same per-keystroke save. Pasting ten characters at once
            // raises TextChanged once; typing them raises it ten times.
            m_StrCorp.AppliedEditorDesc = tbEditorDesc.Text;
            m_StrCorp.Save2Xml();

            tcDefaultMir.AppliedEditorDesc = m_StrCorp.AppliedEditorDesc;

            ScrapPageArticleParameter.g_EditerDescName = ""; ;
            ScrapPageArticleParameter.g_EditerDescName = m_StrCorp.AppliedEditorDesc;
            ScrapPageArticleParameter.g_EditerDescName = ScrapPageArticleParameter.g_EditerDescName.Trim();
        }

        void tbEditorDesc_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Select-all on focus, as for the other two editor boxes.
            tbEditorDesc.SelectAll();
        }

        /**************************************************
        // 사용자 지정 매체 순서를 사용할지 설정한다.
        **************************************************/
        void cbUserMediaOrderEnable_Click(object sender, RoutedEventArgs e)
        {
            // The media-order flag goes to both the runtime global and the preference in the same
            // branch, so this handler cannot leave them different.
            if (cbUserMediaOrderEnable.IsChecked == true)
            {
                ScrapPageArticleParameter.g_UserMediaOrderEnable = true;
                tcDefaultMir.UserMediaOrderEnable = true;
            }
            else
            {
                ScrapPageArticleParameter.g_UserMediaOrderEnable = false;
                tcDefaultMir.UserMediaOrderEnable = false;
            }

            // The log line runs for both checked and unchecked states and does not include the new
            // value.
            ExceptionLogLoader.ApplicationLogServerSave("Info", "(환경설정창) 사용자 지정 매체 순서 사용 설정을 바꿨습니다.");
        }

        /**************************************************
        // 사용자 지정 매체 순서 리스트를 관리하는 창을 보여준다.
        **************************************************/
        void btnCustomMediaList_Click(object sender, RoutedEventArgs e)
        {
            // The list window gets this window in its constructor and as Owner, and stays off the
            // taskbar.
            Window12CustomMediaList customMediaList = new Window12CustomMediaList(this);
            customMediaList.ShowInTaskbar = false;
            customMediaList.Owner = this;

            // ShowDialog blocks, so the refresh below runs only after the list window has closed.
            customMediaList.ShowDialog();

            // Resources are refreshed after the modal dialog closes, so any list edits made there
            // show here.
            this.ResourceRefresh();
        }

        /**************************************************
        // PDF 발송 보도자료에서 검색 매체 제한 기능을 설정한다.
        **************************************************/
        void cbPressReleaseSearchMediaFixEnable_Click(object sender, RoutedEventArgs e)
        {
            if (cbPressReleaseSearchMediaFixEnable.IsChecked == true)
            {
                // The fix-media flag goes to the global and the preference together. Nothing is
                // logged and nothing is saved here.
                ScrapPageArticleParameter.g_PressReleaseSearchMediaFixEnable = true;
                tcDefaultMir.PressReleaseSearchMediaFixEnable = true;
            }
            else
            {
                ScrapPageArticleParameter.g_PressReleaseSearchMediaFixEnable = false;
                tcDefaultMir.PressReleaseSearchMediaFixEnable = false;
            }
        }

        /**************************************************
        // 지면에 전체 접기를 표시할지 설정한다.
        **************************************************/
        void cbCollapseAllPaperGroup_Click(object sender, RoutedEventArgs e)
        {
            if (cbCollapseAllPaperGroup.IsChecked == true)
            {
                // The collapse-all flag is set in both the global and the preference, like most of
                // the paper-view toggles below.
                ScrapPageArticleParameter.g_CollapseAllPaperGroupEnable = true;
                tcDefaultMir.CollapseAllPaperGroupEnable = true;
            }
            else
            {
                ScrapPageArticleParameter.g_CollapseAllPaperGroupEnable = false;
                tcDefaultMir.CollapseAllPaperGroupEnable = false;
            }
        }

        /**************************************************
        // 지면 틀안 메뉴 표시 기능을 OFF한다.
        **************************************************/
        void cbPaperOverMenuHide_Click(object sender, RoutedEventArgs e)
        {
            if (cbPaperOverMenuHide.IsChecked == true)
            {
                // A checked box sets the hide flag, so true here means the menu inside the page
                // frame is hidden.
                ScrapPageArticleParameter.g_PaperOverMenuHide = true;
                tcDefaultMir.PaperOverMenuHide = true;
            }
            else
            {
                ScrapPageArticleParameter.g_PaperOverMenuHide = false;
                tcDefaultMir.PaperOverMenuHide = false;
            }
        }

        /**************************************************
        // 지면편집 화면에서 스크랩대장의 호외를 자동 수집할지를 설정한다. 
        **************************************************/
        void cbScrapToCategoryGroup_Click(object sender, RoutedEventArgs e)
        {
            if (cbScrapToCategoryGroup.IsChecked == true)
            {
                // Both stores get the same value; the global's name is the preference's name with
                // the g_ prefix.
                ScrapPageArticleParameter.g_ScrapToCategoryGroup = true;
                tcDefaultMir.ScrapToCategoryGroup = true;
            }
            else
            {
                ScrapPageArticleParameter.g_ScrapToCategoryGroup = false;
                tcDefaultMir.ScrapToCategoryGroup = false;
            }
        }

        /**************************************************
        // 보도자료본의 사용자 지정 폴더링을 사용할지 설정한다.
        **************************************************/
        void cbScrapGroupSelectWindowEnable_Click(object sender, RoutedEventArgs e)
        {
            if (cbScrapGroupSelectWindowEnable.IsChecked == true)
            {
                // The select-window flag goes to both stores. There is no log line, unlike the
                // view-mode radios.
                ScrapPageArticleParameter.g_ScrapToCategoryGroupSelectEnable = true;
                tcDefaultMir.ScrapToCategoryGroupSelectEnable = true;
            }
            else
            {
                ScrapPageArticleParameter.g_ScrapToCategoryGroupSelectEnable = false;
                tcDefaultMir.ScrapToCategoryGroupSelectEnable = false;
            }
        }


        /**************************************************
        // 온라인 검색 기사에 URL 입력 상자 표시하고 스크랩 할니다.
        // g_OnlineArticleScrapInsertURLEnable
        // tcDefaultMir.OnlineArticleScrapInsertURLEnable
        **************************************************/

        void cbOnlineArticleScrapInsertURLEnable_Click(object sender, RoutedEventArgs e)
        {
            if (cbOnlineArticleScrapInsertURLEnable.IsChecked == true)
            {
                // The URL-box flag goes to both stores in one branch.
                ScrapPageArticleParameter.g_OnlineArticleScrapInsertURLEnable = true;
                tcDefaultMir.OnlineArticleScrapInsertURLEnable = true;
            }
            else
            {
                ScrapPageArticleParameter.g_OnlineArticleScrapInsertURLEnable = false;
                tcDefaultMir.OnlineArticleScrapInsertURLEnable = false;
            }
        }

        /**************************************************
        // 온라인검색기사 보기모드 - 예전 방식 느림 설정을 한다.
        **************************************************/
        void radioSearchArticleViewMode0_Click(object sender, RoutedEventArgs e)
        {
            if (radioSearchArticleViewMode0.IsChecked == true)
            {
                // The enum goes to the runtime global and its int cast to the preference. The int
                // is what the log line below prints.
                ScrapPageArticleParameter.g_SearchArticleViewMode = ArticleViewType.ArticleViewWebForm;
                tcDefaultMir.SearchArticleViewType = (int)ArticleViewType.ArticleViewWebForm;
            }
            else
            {
                ScrapPageArticleParameter.g_SearchArticleViewMode = ArticleViewType.ArticleViewImage;
                tcDefaultMir.SearchArticleViewType = (int)ArticleViewType.ArticleViewImage;
            }

            // The message reads SearchArticleViewType back from tcDefaultMir after the branch, so
            // it reports whichever value was just written.
            ExceptionLogLoader.ApplicationLogServerSave("Info", "(환경설정창) 온라인 검색 기사 보기 방식을 " + tcDefaultMir.SearchArticleViewType + "번 방식으로 바꿨습니다.");
        }

        /**************************************************
        // 온라인검색기사 보기모드 - 새로운 방식 빠름 설정을 한다.
        **************************************************/
        void radioSearchArticleViewMode1_Click(object sender, RoutedEventArgs e)
        {
            if (radioSearchArticleViewMode1.IsChecked == true)
            {
                // Mirror of the web-form radio: a checked button writes the image view, an
                // unchecked one writes the web form, to both stores.
                ScrapPageArticleParameter.g_SearchArticleViewMode = ArticleViewType.ArticleViewImage;
                tcDefaultMir.SearchArticleViewType = (int)ArticleViewType.ArticleViewImage;
            }
            else
            {
                ScrapPageArticleParameter.g_SearchArticleViewMode = ArticleViewType.ArticleViewWebForm;
                tcDefaultMir.SearchArticleViewType = (int)ArticleViewType.ArticleViewWebForm;
            }

            ExceptionLogLoader.ApplicationLogServerSave("Info", "(환경설정창) 온라인 검색 기사 보기 방식을 " + tcDefaultMir.SearchArticleViewType + "번 방식으로 바꿨습니다.");
        }
        

        /**************************************************
        // 온라인 기사 재검색 허용을 설정한다.
        **************************************************/
        void cbOnlineSearchArticleReCrawlEnable_Click(object sender, RoutedEventArgs e)
        {
            if (cbOnlineSearchArticleReCrawlEnable.IsChecked == true)
            {
                // The re-crawl permission goes to both stores.
                ScrapPageArticleParameter.g_OnlineSearchArticleReCrawlEnable = true;
                tcDefaultMir.OnlineSearchArticleReCrawlEnable = true;
            }
            else
            {
                ScrapPageArticleParameter.g_OnlineSearchArticleReCrawlEnable = false;
                tcDefaultMir.OnlineSearchArticleReCrawlEnable = false;
            }
        }

        /**************************************************
        // 기사보기 화면에서 이미지 왼쪽 맞춤을 할 떄, 미리보기 p옆에 남는 공간의 반시 대비 기사 이미지의 비율이 30% 이하일 때 가운데 정렬함.
        **************************************************/
        void cbArticleViewAlignCenterEnable_Click(object sender, RoutedEventArgs e)
        {
            if (cbArticleViewAlignCenterEnable.IsChecked == true)
            {
                // Only the on/off switch is stored; no ratio is computed in this handler.
                ScrapPageArticleParameter.g_ArticleViewAlignCenterEnable = true;
                tcDefaultMir.ArticleViewAlignCenterEnable = true;
            }
            else
            {
                ScrapPageArticleParameter.g_ArticleViewAlignCenterEnable = false;
                tcDefaultMir.ArticleViewAlignCenterEnable = false;
            }
        }

        /**************************************************
        // 기사 상단 화면 비율 표시 생성 및 비율 표시여부
        **************************************************/
        void cbArticleViewRatioVisible_Click(object sender, RoutedEventArgs e)
        {
            if (cbArticleViewRatioVisible.IsChecked == true)
            {
                // The ratio display flag goes to both stores.
                ScrapPageArticleParameter.g_ArticleViewRatioVisible = true;
                tcDefaultMir.ArticleViewRatioVisible = true;
            }
            else
            {
                ScrapPageArticleParameter.g_ArticleViewRatioVisible = false;
                tcDefaultMir.ArticleViewRatioVisible = false;
            }
        }

        /**************************************************
        // 보도자료 기사 1 클릭 스크랩 사용 
        **************************************************/
        void cbArticleView1ClickScrapEnable_Click(object sender, RoutedEventArgs e)
        {
            if (cbArticleView1ClickScrapEnable.IsChecked == true)
            {
                // The one-click scrap flag goes to both stores.
                ScrapPageArticleParameter.g_ArticleView1ClickScrapEnable = true;
                tcDefaultMir.ArticleView1ClickScrapEnable = true;
            }
            else
            {
                ScrapPageArticleParameter.g_ArticleView1ClickScrapEnable = false;
                tcDefaultMir.ArticleView1ClickScrapEnable = false;
            }
        }

        /**************************************************
        // 온라인 기사 1줄로 변경 사용 
        **************************************************/
        void cbOnlineArticle2LineTo1Line_Click(object sender, RoutedEventArgs e)
        {
            if (cbOnlineArticle2LineTo1Line.IsChecked == true)
            {
                // The two-line-to-one-line flag goes to both stores.
                ScrapPageArticleParameter.g_OnlineArticle2LineTo1Line = true;
                tcDefaultMir.OnlineArticle2LineTo1Line = true;
            }
            else
            {
                ScrapPageArticleParameter.g_OnlineArticle2LineTo1Line = false;
                tcDefaultMir.OnlineArticle2LineTo1Line = false;
            }
        }
        
        /**************************************************
        // 전체편집화면에서 기사 본문을 기사 본문을 표시 하도록 하기 
        **************************************************/
        void cbShowSearchArticleContentsEnable_Click(object sender, RoutedEventArgs e)
        {
            if (cbShowSearchArticleContentsEnable.IsChecked == true)
            {
                // The contents display flag goes to both stores.
                ScrapPageArticleParameter.g_ShowSearchArticleContentsEnable = true;
                tcDefaultMir.ShowSearchArticleContentsEnable = true;
            }
            else
            {
                ScrapPageArticleParameter.g_ShowSearchArticleContentsEnable = false;
                tcDefaultMir.ShowSearchArticleContentsEnable = false;
            }
        }

        /**************************************************
        // 검색 기사 에 다음 기사 담당 검색 되도록 처리하기 
        **************************************************/
        void cbEnableIncludeDaumArticle_Click(object sender, RoutedEventArgs e)
        {
            if (cbEnableIncludeDaumArticle.IsChecked == true)
            {
                // This flag lives only in tcDefaultMir; no runtime global is set for it.
                tcDefaultMir.EnableIncludeDaumArticle = true;
            }
            else
            {
                tcDefaultMir.EnableIncludeDaumArticle = false;
            }
        }

        /**************************************************
        // 감마 초기화 
        **************************************************/
        void btnPaperGammaSetDefault_Click(object sender, RoutedEventArgs e)
        {
            // The default gamma depends on the conversion path: 1.6666 without Adobe Reader,
            // 1.5555 with it. It is saved at once and written back to the box.
            double dStandardGammaValue = 0;
            
            if (m_StrMir.UseAdobeReaderForPdfConvert == false)
            {
                dStandardGammaValue = 1.6666;
            }
            else if (m_StrMir.UseAdobeReaderForPdfConvert == true)
            {
                dStandardGammaValue = 1.5555;
            }

            // Example: with UseAdobeReaderForPdfConvert true, 1.5555 is stored, Save2Xml runs, and
            // the box shows the value.
            m_StrMir.PaperPdfConvertGammaValue = dStandardGammaValue;
            m_StrMir.Save2Xml();
            // ToString uses the current culture, so on a system with a comma as decimal separator
            // the box shows "1,5555" rather than "1.5555".
            tbPaperGammaValue.Text = dStandardGammaValue.ToString();
        }

        /**************************************************
        // 온라인검색기사 보기모드 - 예전 방식 느림 설정을 한다.
        **************************************************/
        void radioSearchTypeOrderMode0_Click(object sender, RoutedEventArgs e)
        {
            if (radioSearchTypeOrderMode0.IsChecked == true)
            {
                // Same shape as the view-mode pair: checked writes OrderBySelect and unchecked
                // writes OrderByFixed, the enum to the global and its int to the preference.
                ScrapPageArticleParameter.g_SearchTypeOrderMode = SearchArticleTypeOrderMode.SearchArticleOrderBySelect;
                tcDefaultMir.SearchArticleTypeOrderBy = (int)SearchArticleTypeOrderMode.SearchArticleOrderBySelect;
            }
            else
            {
                ScrapPageArticleParameter.g_SearchTypeOrderMode = SearchArticleTypeOrderMode.SearchArticleOrderByFixed;
                tcDefaultMir.SearchArticleTypeOrderBy = (int)SearchArticleTypeOrderMode.SearchArticleOrderByFixed;
            }

            // The message prints SearchArticleTypeOrderBy read back from tcDefaultMir after the
            // branch.
            ExceptionLogLoader.ApplicationLogServerSave("Info", "(환경설정창) 온라인 검색 기사 보기 방식을 " + tcDefaultMir.SearchArticleTypeOrderBy + "번 방식으로 바꿨습니다.");
        }

        /**************************************************
        // 온라인검색기사 보기모드 - 새로운 방식 빠름 설정을 한다.
        **************************************************/
        void radioSearchTypeOrderMode1_Click(object sender, RoutedEventArgs e)
        {
            if (radioSearchTypeOrderMode1.IsChecked == true)
            {
                // Checked writes the fixed order; the else branch restores the select order, so
                // the pair stays opposite.
                ScrapPageArticleParameter.g_SearchTypeOrderMode = SearchArticleTypeOrderMode.SearchArticleOrderByFixed;
                tcDefaultMir.SearchArticleTypeOrderBy = (int)SearchArticleTypeOrderMode.SearchArticleOrderByFixed;
            }
            else
            {
                ScrapPageArticleParameter.g_SearchTypeOrderMode = SearchArticleTypeOrderMode.SearchArticleOrderBySelect;
                tcDefaultMir.SearchArticleTypeOrderBy = (int)SearchArticleTypeOrderMode.SearchArticleOrderBySelect;
            }

            ExceptionLogLoader.ApplicationLogServerSave("Info", "(환경설정창) 온라인 검색 기사 보기 방식을 " + tcDefaultMir.SearchArticleTypeOrderBy + "번 방식으로 바꿨습니다.");
        }
                
        /**************************************************
        // 엑셀 해당 기사 URL을 파일 이름에 넣을지 설정한다.
        **************************************************/
        // according to user requests
        void cbOnlieArticleSaveExcelUrlInTitle_Checked(object sender, RoutedEventArgs e)
        {
            // Checked, Unchecked and Click all write the same flag, so each click sets it twice.
            tcDefaultMir.OnlieArticleSaveExcelUrlInTitle = true;
        }

        void cbOnlieArticleSaveExcelUrlInTitle_Unchecked(object sender, RoutedEventArgs e)
        {
            // Checked and Unchecked also fire when code sets IsChecked, so loading a stored state
            // into the box writes the same flag again.
            tcDefaultMir.OnlieArticleSaveExcelUrlInTitle = false;
        }

        void cbOnlieArticleSaveExcelUrlInTitle_Click(object sender, RoutedEventArgs e)
        {
            // The Click handler writes the same value the Checked or Unchecked handler has just
            // written.
            if (cbOnlieArticleSaveExcelUrlInTitle.IsChecked == true)
            {
                tcDefaultMir.OnlieArticleSaveExcelUrlInTitle = true;
            }
            else
            {
                tcDefaultMir.OnlieArticleSaveExcelUrlInTitle = false;
            }
        }
                       
        /**************************************************
        // 엑셀 파일 저장시,단축 URL을 엑셀 파일 제목에 넣을지 설정한다.
        **************************************************/
        void cbEnableShortLinkOnExcel_Click(object sender, RoutedEventArgs e)
        {

            // The short-link flag is set on tcDefaultMir only.
            if (cbEnableShortLinkOnExcel.IsChecked == true)
            {
                tcDefaultMir.EnableShortLinkOnExcel = true;
            }
            else
            {
                tcDefaultMir.EnableShortLinkOnExcel = false;
            }
        }

        

        /**************************************************
        // 같은 제목의 기사를 그룹화하여 표시할지 결정한다.
        **************************************************/
        void ckb_group_article_Click(object sender, RoutedEventArgs e)
        {
            // Click, Checked and Unchecked all call the same routine, which rebuilds every group
            // setting from the controls, so running it twice gives the same result.
            ArticleGroupWordSetting();
        }

        /**************************************************
        // 같은 제목의 기사를 그룹화하여 표시할지 결정한다.
        **************************************************/
        void ckb_group_article_Checked(object sender, RoutedEventArgs e)
        {
            ArticleGroupWordSetting();
        }

        /**************************************************
        // 같은 제목의 기사를 그룹화하여 표시할지 결정한다.
        **************************************************/
        void ckb_group_article_Unchecked(object sender, RoutedEventArgs e)
        {
            ArticleGroupWordSetting();
        }

        /**************************************************
        // 그룹화된 기사 중에서 대표 기사 외의 기사를 안보이게 할지 결정한다.
        **************************************************/
        void ckb_group_article_hide_Click(object sender, RoutedEventArgs e)
        {
            // The hide box has only a Click handler; its state is read inside the shared routine.
            ArticleGroupWordSetting();
        }

        /**************************************************
        // 온라인 검색 기사 그룹 방식 처리하기 
        // 2019.04.12 
        **************************************************/
        void ArticleGroupWordSetting()
        {
            // The two word boxes have no handlers of their own, so their text is stored only when
            // one of the two group checkboxes fires.
            if (ckb_group_article.IsChecked == true)
            {
                ScrapPageArticleParameter.g_OnlineSearchArticleMultiGroupEnable = true;
                tcDefaultMir.OnlineSearchArticleMultiGroupEnable = true;
            }
            else
            {
                ScrapPageArticleParameter.g_OnlineSearchArticleMultiGroupEnable = false;
                tcDefaultMir.OnlineSearchArticleMultiGroupEnable = false;
            }

            // A checked hide box turns ShowEnable off, so the flag is inverted.
            if (ckb_group_article_hide.IsChecked == true)
            {
                ScrapPageArticleParameter.g_OnlineSearchArticleMultiGroupShowEnable = false;
                tcDefaultMir.OnlineSearchArticleMultiGroupShowEnable = false;
            }
            else
            {
                ScrapPageArticleParameter.g_OnlineSearchArticleMultiGroupShowEnable = true;
                tcDefaultMir.OnlineSearchArticleMultiGroupShowEnable = true;
            }

            // The group words are trimmed before they are stored. Checked/Unchecked and Click all
            // call this, so one user click runs it twice.
            ScrapPageArticleParameter.g_OnlineSearchArticleMultiGroupWord = "";
            ScrapPageArticleParameter.g_OnlineSearchArticleMultiGroupWord = tb_group_article_title.Text.Trim();

            // The preference takes the trimmed global value, so, unlike the editor boxes, both
            // stores hold the same trimmed text.
            tcDefaultMir.OnlineSearchArticleMultiGroupWord = ScrapPageArticleParameter.g_OnlineSearchArticleMultiGroupWord;

            ScrapPageArticleParameter.g_OnlineSearchArticleMultiGroupWordOnCompile = "";
            // Example: a content box holding "  a b  " is stored as "a b"; inner spaces stay.
            ScrapPageArticleParameter.g_OnlineSearchArticleMultiGroupWordOnCompile = tb_group_article_content.Text.Trim();

            tcDefaultMir.OnlineSearchArticleMultiGroupWordOnCompile = ScrapPageArticleParameter.g_OnlineSearchArticleMultiGroupWordOnCompile;
        }

        /**************************************************
        // 온라인 검색 기사 중복 기사 안 보이게 추가하기 
        // 2019.01.16 개선 요청 사항 보면서 추가 한것 
        **************************************************/
        void cbSameArticleFilteringDisable_Click(object sender, RoutedEventArgs e)
        {
            // Any filter box click rebuilds every filter flag from the current checkbox states.
            ArticleTransferFliter();
        }

        /**************************************************
        // 온라인 검색 기사 기사 제외 단어 처리 
        **************************************************/
        void ckb_article_except1_Click(object sender, RoutedEventArgs e)
        {
            // Each exclusion box calls the shared routine instead of setting its own flag, so one
            // click rewrites every filter flag from the current box states.
            ArticleTransferFliter();
        }

        void ckb_article_except2_Click(object sender, RoutedEventArgs e)
        {
            ArticleTransferFliter();
        }

        void ckb_article_except3_Click(object sender, RoutedEventArgs e)
        {
            ArticleTransferFliter();
        }

        void ckb_article_except4_Click(object sender, RoutedEventArgs e)
        {
            ArticleTransferFliter();
        }

        void ckb_article_except_advertisement1_Click(object sender, RoutedEventArgs e)
        {
            ArticleTransferFliter();
        }

        void ckb_article_except_advertisement2_Click(object sender, RoutedEventArgs e)
        {
            ArticleTransferFliter();
        }

        void ckb_article_except_keyword1_Click(object sender, RoutedEventArgs e)
        {
            ArticleTransferFliter();
        }

        void ckb_article_except_keyword2_Click(object sender, RoutedEventArgs e)
        {
            ArticleTransferFliter();
        }

        void ckb_article_except_keyword3_Click(object sender, RoutedEventArgs e)
        {
            ArticleTransferFliter();
        }

        void ckb_article_except_keyword4_Click(object sender, RoutedEventArgs e)
        {
            ArticleTransferFliter();
        }

        /**************************************************
        // 기사 전송시 필터링 관련 세팅 
        **************************************************/
        void ArticleTransferFliter()
        {
            // 관련 기사 
            if (cbSameArticleFilteringDisable.IsChecked == true)
            {
                // Checking the box sets the flag to true, so "FilteringDisable" here means exclude
                // duplicates.
                ScrapPageArticleParameter.g_Article_duplicated_Except = true;
                tcDefaultMir.Article_duplicated_Except = true;
            }
            else
            {
                ScrapPageArticleParameter.g_Article_duplicated_Except = false;
                tcDefaultMir.Article_duplicated_Except = false;
            }

            // 광고 기사 
            if (ckb_article_except_advertisement1.IsChecked == true)
            {
                // Example: advertisement1 checked and advertisement2 unchecked give Except1 true
                // and Except2 false, in both the global and the preference.
                ScrapPageArticleParameter.g_ArticleAdvertisement_Except1 = true;
                tcDefaultMir.ArticleAdvertisement_Except1 = true;
            }
            else
            {
                ScrapPageArticleParameter.g_ArticleAdvertisement_Except1 = false;
                tcDefaultMir.ArticleAdvertisement_Except1 = false;
            }

            if (ckb_article_except_advertisement2.IsChecked == true)
            {
                ScrapPageArticleParameter.g_ArticleAdvertisement_Except2 = true;
                tcDefaultMir.ArticleAdvertisement_Except2 = true;
            }
            else
            {
                ScrapPageArticleParameter.g_ArticleAdvertisement_Except2 = false;
                tcDefaultMir.ArticleAdvertisement_Except2 = false;
            }

            // 제외 키워드 
            if (ckb_article_except_keyword1.IsChecked == true)
            {
                // Keyword exclusions 1 to 4 follow the same checked-means-true rule, each box to
                // its own global and preference.
                ScrapPageArticleParameter.g_Article_Keyword_Except1 = true;
                tcDefaultMir.Article_Keyword_Except1 = true;
            }
            else
            {
                ScrapPageArticleParameter.g_Article_Keyword_Except1 = false;
                tcDefaultMir.Article_Keyword_Except1 = false;
            }

            if (ckb_article_except_keyword2.IsChecked == true)
            {
                ScrapPageArticleParameter.g_Article_Keyword_Except2 = true;
                tcDefaultMir.Article_Keyword_Except2 = true;
            }
            else
            {
                ScrapPageArticleParameter.g_Article_Keyword_Except2 = false;
                tcDefaultMir.Article_Keyword_Except2 = false;
            }

            if (ckb_article_except_keyword3.IsChecked == true)
            {
                ScrapPageArticleParameter.g_Article_Keyword_Except3 = true;
                tcDefaultMir.Article_Keyword_Except3 = true;
            }
            else
            {
                ScrapPageArticleParameter.g_Article_Keyword_Except3 = false;
                tcDefaultMir.Article_Keyword_Except3 = false;
            }

            if (ckb_article_except_keyword4.IsChecked == true)
            {
                ScrapPageArticleParameter.g_Article_Keyword_Except4 = true;
                tcDefaultMir.Article_Keyword_Except4 = true;
            }
            else
            {
                ScrapPageArticleParameter.g_Article_Keyword_Except4 = false;
                tcDefaultMir.Article_Keyword_Except4 = false;
            }

            // 기사 제외 단어 
            if (ckb_article_except1.IsChecked == true)
            {
                // Word exclusions 1 to 4 do the same, each box to its own pair of stores.
                ScrapPageArticleParameter.g_Article_Word_Except1 = true;
                tcDefaultMir.Article_Word_Except1 = true;
            }
            else
            {
                ScrapPageArticleParameter.g_Article_Word_Except1 = false;
                tcDefaultMir.Article_Word_Except1 = false;
            }

            if (ckb_article_except2.IsChecked == true)
            {
                ScrapPageArticleParameter.g_Article_Word_Except2 = true;
                tcDefaultMir.Article_Word_Except2 = true;
            }
            else
            {
                ScrapPageArticleParameter.g_Article_Word_Except2 = false;
                tcDefaultMir.Article_Word_Except2 = false;
            }

            if (ckb_article_except3.IsChecked == true)
            {
                ScrapPageArticleParameter.g_Article_Word_Except3 = true;
                tcDefaultMir.Article_Word_Except3 = true;
            }
            else
            {
                ScrapPageArticleParameter.g_Article_Word_Except3 = false;
                tcDefaultMir.Article_Word_Except3 = false;
            }

            if (ckb_article_except4.IsChecked == true)
            {
                ScrapPageArticleParameter.g_Article_Word_Except4 = true;
                tcDefaultMir.Article_Word_Except4 = true;
            }
            else
            {
                ScrapPageArticleParameter.g_Article_Word_Except4 = false;
                tcDefaultMir.Article_Word_Except4 = false;
            }

        }

        /**************************************************
        // 본문 중 공백을 제외한 글자 수 
        **************************************************/
        void cb_text_count_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedValue is taken to be a ComboBoxItem whose Content is numeric. With no
            // selection it is null and the cast throws; text that is not a number throws in
            // Convert.
            ScrapPageArticleParameter.g_Article_content_word_count = Convert.ToInt32(((ComboBoxItem)cb_text_count.SelectedValue).Content);
            // The same Content is converted a second time for the preference; for example, Content
            // "300" stores 300 in both places.
            tcDefaultMir.Article_content_word_count = Convert.ToInt32(((ComboBoxItem)cb_text_count.SelectedValue).Content);
        }

        /**************************************************
        // 관련 기사 제목 유사도 70% 이상 같을 때 표출 
        **************************************************/
        void cbSimilarRelateArticle_Click(object sender, RoutedEventArgs e)
        {
            if (cbSimilarRelateArticle.IsChecked == true)
            {
                // No threshold is set here; only the on/off switch goes to the global and the
                // preference.
                ScrapPageArticleParameter.g_SimilarRelateArticleEnable = true;
                tcDefaultMir.SimilarRelateArticle_Enable = true;
            }
            else
            {
                ScrapPageArticleParameter.g_SimilarRelateArticleEnable = false;
                tcDefaultMir.SimilarRelateArticle_Enable = false;
            }
        }

        /**************************************************
        // 간행호수 기본값 지정 
        **************************************************/
        void cbDefaultPageRotate_Click(object sender, RoutedEventArgs e)
        {
            if (cbDefaultPageRotate.IsChecked == true)
            {
                // The default-rotate flag goes to both stores.
                ScrapPageArticleParameter.g_DefaultRotateRTFlag = true;
                tcDefaultMir.DefaultRotateRTFlag = true;
            }
            else
            {
                ScrapPageArticleParameter.g_DefaultRotateRTFlag = false;
                tcDefaultMir.DefaultRotateRTFlag = false;
            }
        }

        /**************************************************
        // 기본적으로 가로기사인 경우 페이지 자동 회전인 경우 담당별 페이지 편집하도록 변경
        **************************************************/
        void cbRotateWhenLandscapeArticleToPage_Click(object sender, RoutedEventArgs e)
        {
            if (cbRotateWhenLandscapeArticleToPage.IsChecked == true)
            {
                // The landscape-rotate flag goes to both stores.
                ScrapPageArticleParameter.g_RotateWhenLandscapeArticleToPage = true;
                tcDefaultMir.RotateWhenLandscapeArticleToPage = true;
            }
            else
            {
                ScrapPageArticleParameter.g_RotateWhenLandscapeArticleToPage = false;
                tcDefaultMir.RotateWhenLandscapeArticleToPage = false;
            }
        }

        void cbScrapPageCenerMarkEnable_Click(object sender, RoutedEventArgs e)
        {
            // The center mark is stored on tcDefaultMir only.
            if (cbScrapPageCenerMarkEnable.IsChecked == true)
            {
                tcDefaultMir.ScrapPageCenterMarkEnable = true;
            }
            else
            {
                tcDefaultMir.ScrapPageCenterMarkEnable = false;
            }
        }

        void ceScrapPageOffsetRectColor_PopupClosed(object sender, ClosePopupEventArgs e)
        {
            // PopupClosed and ColorChanged both store Color.ToString(), a #AARRGGBB string.
            tcDefaultMir.ScrapPageOffsetRectColor = this.ceScrapPageOffsetRectColor.Color.ToString();
            ScrapPageArticleParameter.g_ScrapPageOffsetRectColor = this.ceScrapPageOffsetRectColor.Color.ToString();
        }

        void ceScrapPageOffsetRectColor_ColorChanged(object sender, RoutedEventArgs e)
        {
            // ColorChanged fires during editing and PopupClosed when the popup shuts, so the same
            // string can be written twice in a row.
            tcDefaultMir.ScrapPageOffsetRectColor = this.ceScrapPageOffsetRectColor.Color.ToString();
            ScrapPageArticleParameter.g_ScrapPageOffsetRectColor = this.ceScrapPageOffsetRectColor.Color.ToString();
        }
        
        /**************************************************
        // 지면편집화면에서 관심기사 컬러 - 기사 하이라이트 사용 칼러값에 반영!
        **************************************************/
        void ceArticleOutlineOnPage_PopupClosed(object sender, ClosePopupEventArgs e)
        {
            // The color string goes to the preference and to the runtime global unchanged; no
            // parsing is done here.
            tcDefaultMir.ArticleOutlineOnPageDrawCorlor = this.ceArticleOutlineOnPage.Color.ToString();
            ScrapPageArticleParameter.g_ArticleOutlineOnPageDrawColor = this.ceArticleOutlineOnPage.Color.ToString();
        }

        /**************************************************
        // 지면편집화면에서 관심기사 컬러 - 기사 하이라이트 사용 칼러값에 반영!
        **************************************************/
        void ceArticleOutlineOnPage_ColorChanged(object sender, RoutedEventArgs e)
        {
            tcDefaultMir.ArticleOutlineOnPageDrawCorlor = this.ceArticleOutlineOnPage.Color.ToString();
            // The ColorChanged twin writes the same two values as the PopupClosed handler.
            ScrapPageArticleParameter.g_ArticleOutlineOnPageDrawColor = this.ceArticleOutlineOnPage.Color.ToString();
        }
        
        /**************************************************
        // 지면편집화면 기본 배경 색상 설정 창을 보여준다.
        **************************************************/
        void btnSetDefaultScrapPageBackground_Click(object sender, RoutedEventArgs e)
        {
            // The background popup gets this window in its constructor and as Owner; nothing is
            // read back after it closes.
            ColorPopupMessage_ScrapPageBackground colorPopupMessage = new ColorPopupMessage_ScrapPageBackground(this);
            colorPopupMessage.ShowInTaskbar = false;
            colorPopupMessage.Owner = this;
            colorPopupMessage.ShowDialog();
        }

        void btnResetDefaultScrapPageBackground_Click(object sender, RoutedEventArgs e)
        {
            // The reset happens only on Yes; No leaves every color as it was.
            if (MessageBox.Show("페이지 기본 색상을 초기화 하시겠습니까? \r\n\r\n(환경 설정 창에 최근 본 색상도 초기화됩니다.)", "지면화면 편집 기본 색상 설정", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // The returned color is never used.
                System.Windows.Media.Color colorobject = this.ColorTVGetColor();

                // All three page background colors are reset to the same value in the preferences
                // and as brushes, and the recent color list is emptied. Only tcDefaultMir is saved
                // here.
                tcDefaultMir.ScrapPagePaperSetBackgroundColor = "#765408";
                // The same hex string goes to all three preference colors.
                tcDefaultMir.ScrapPagePageSetBackgroundColor = "#765408";
                tcDefaultMir.ScrapPageContentsSetBackgroundColor = "#765408";
                // Emptying this list is what the confirmation text calls resetting the recent
                // colors.
                tcDefaultMir.PaperManageArticleBackgroundColorList = "";

                // A new BrushConverter parses the hex string on each line. An invalid string makes
                // ConvertFrom throw.
                ScrapPageArticleParameter.g_ScrapPagePaperSetBackgroundColor = (SolidColorBrush)(new BrushConverter().ConvertFrom("#765408"));
                // Each line creates a separate brush, so the three globals do not share one
                // instance.
                ScrapPageArticleParameter.g_ScrapPagePageSetBackgroundColor = (SolidColorBrush)(new BrushConverter().ConvertFrom("#765408"));
                ScrapPageArticleParameter.g_ScrapPageContentsSetBackgroundColor = (SolidColorBrush)(new BrushConverter().ConvertFrom("#765408"));

                // The save follows both the preference updates and the global brush updates.
                tcDefaultMir.Save2Xml();
            }
        }

        /**************************************************
        // 기사 가로 정렬 방식을 설정한다.
        **************************************************/
        void radioDefaultArticleHAlignMode0_Click(object sender, RoutedEventArgs e)
        {
            // Only the checked branch assigns, so a click that leaves the button unchecked changes
            // nothing.
            if (this.radioDefaultArticleHAlignMode0.IsChecked == true)
            {
                this.tcDefaultMir.DefaultArticleHAlignMode = (int)HAlign.Left;
                ScrapPageArticleParameter.g_DefaultArticleHAlignMode = HAlign.Left;
            }
        }

        /**************************************************
        // 기사 가로 정렬 방식을 설정한다.
        **************************************************/
        void radioDefaultArticleHAlignMode1_Click(object sender, RoutedEventArgs e)
        {
            if (this.radioDefaultArticleHAlignMode1.IsChecked == true)
            {
                // Center alignment. As in the Left handler, a click that leaves the button
                // unchecked keeps the previous mode.
                this.tcDefaultMir.DefaultArticleHAlignMode = (int)HAlign.Center;
                ScrapPageArticleParameter.g_DefaultArticleHAlignMode = HAlign.Center;
            }
        }

        /**************************************************
        // 기사 가로 정렬 방식을 설정한다.
        **************************************************/
        void radioDefaultArticleHAlignMode2_Click(object sender, RoutedEventArgs e)
        {
            if (this.radioDefaultArticleHAlignMode2.IsChecked == true)
            {
                // Right alignment: the enum goes to the global and its int to the preference.
                this.tcDefaultMir.DefaultArticleHAlignMode = (int)HAlign.Right;
                ScrapPageArticleParameter.g_DefaultArticleHAlignMode = HAlign.Right;
            }
        }

        /**************************************************
        // 기사 세로 정렬 방식을 설정한다.
        **************************************************/
        void radioDefaultArticleVAlignMode0_Click(object sender, RoutedEventArgs e)
        {
            if (this.radioDefaultArticleVAlignMode0.IsChecked == true)
            {
                // Vertical alignment uses the VAlign enum the same way the horizontal group uses
                // HAlign.
                this.tcDefaultMir.DefaultArticleVAlignMode = (int)VAlign.Top;
                ScrapPageArticleParameter.g_DefaultArticleVAlignMode = VAlign.Top;
            }
        }

        /**************************************************
        // 기사 세로 정렬 방식을 설정한다.
        **************************************************/
        void radioDefaultArticleVAlignMode1_Click(object sender, RoutedEventArgs e)
        {
            if (this.radioDefaultArticleVAlignMode1.IsChecked == true)
            {
                // Center goes to both stores; there is no else branch.
                this.tcDefaultMir.DefaultArticleVAlignMode = (int)VAlign.Center;
                ScrapPageArticleParameter.g_DefaultArticleVAlignMode = VAlign.Center;
            }
        }

        /**************************************************
        // 기사 세로 정렬 방식을 설정한다.
        **************************************************/
        void radioDefaultArticleVAlignMode2_Click(object sender, RoutedEventArgs e)
        {
            if (this.radioDefaultArticleVAlignMode2.IsChecked == true)
            {
                // Bottom goes to both stores; there is no else branch.
                this.tcDefaultMir.DefaultArticleVAlignMode = (int)VAlign.Bottom;
                ScrapPageArticleParameter.g_DefaultArticleVAlignMode = VAlign.Bottom;
            }
        }

        /**************************************************
        // 기사 이동키를 ALT와 함께 쓰도록 적용한다.
        **************************************************/
        void radioArticleMoveHotkeyMode0_Click(object sender, RoutedEventArgs e)
        {
            if (this.radioArticleMoveHotkeyMode0.IsChecked == true)
            {
                // Hotkey modes are plain ints, 0 and 1, in both stores, with no enum.
                this.tcDefaultMir.ArticleMoveHotkeyMode = 0;
                ScrapPageArticleParameter.g_ArticleMoveHotkeyMode = 0;
            }
        }

        /**************************************************
        // 기사 이동키를 ALT와 함께 쓰도록 적용한다.
        **************************************************/
        void radioArticleMoveHotkeyMode1_Click(object sender, RoutedEventArgs e)
        {
            if (this.radioArticleMoveHotkeyMode1.IsChecked == true)
            {
                // Mode 1 goes to both stores only when the button ends up checked.
                this.tcDefaultMir.ArticleMoveHotkeyMode = 1;
                ScrapPageArticleParameter.g_ArticleMoveHotkeyMode = 1;
            }
        }

        /**************************************************
        // 기사 이미지 더블클릭시 자르기 창으로 이동한다.
        // g_ArticleDoubleClickFunc : 0 자르기 창으로 이동, 1 : 원본 크기로 일시 변경)
        **************************************************/
        void radioArticleDoubleClickFunc0_Click(object sender, RoutedEventArgs e)
        {
            if (radioArticleDoubleClickFunc0.IsChecked == true)
            {
                // The double-click function, 0 or 1, goes to both stores; the else branch keeps
                // the pair opposite.
                ScrapPageArticleParameter.g_ArticleDoubleClickFunc = 0;
                tcDefaultMir.ArticleDoubleClickFuncType = 0;
            }
            else
            {
                ScrapPageArticleParameter.g_ArticleDoubleClickFunc = 1;
                tcDefaultMir.ArticleDoubleClickFuncType = 1;
            }

            // Logged after the branch, with the int read back from tcDefaultMir.
            ExceptionLogLoader.ApplicationLogServerSave("Info", "(환경설정창) 지면편집 화면에서 기사보기 방식을 " + tcDefaultMir.ArticleDoubleClickFuncType + "번 방식으로 바꿨습니다.");
        }

        /**************************************************
        // 기사 이미지 더블클릭시 원본 사이즈로 일시 변경.
        // g_ArticleDoubleClickFunc : 0 자르기 창으로 이동, 1 : 원본 크기로 일시 변경)
        **************************************************/
        void radioArticleDoubleClickFunc1_Click(object sender, RoutedEventArgs e)
        {
            if (radioArticleDoubleClickFunc1.IsChecked == true)
            {
                // Mirror of the function-0 handler with the values swapped.
                ScrapPageArticleParameter.g_ArticleDoubleClickFunc = 1;
                tcDefaultMir.ArticleDoubleClickFuncType = 1;
            }
            else
            {
                ScrapPageArticleParameter.g_ArticleDoubleClickFunc = 0;
                tcDefaultMir.ArticleDoubleClickFuncType = 0;
            }

            ExceptionLogLoader.ApplicationLogServerSave("Info", "(환경설정창) 지면편집 화면에서 기사보기 방식을 " + tcDefaultMir.ArticleDoubleClickFuncType + "번 방식으로 바꿨습니다.");
        }

        /**************************************************
        // 기사 드래그 앤 드롭시 마우스가 드롭으로 되도록 설정한다.
        **************************************************/
        void cbScrapPageDropModeSelectEnable_Click(object sender, RoutedEventArgs e)
        {
            if (cbScrapPageDropModeSelectEnable.IsChecked == true)
            {
                // The drop-mode flag goes to both stores.
                ScrapPageArticleParameter.g_ScrapPageDropModeSelectEnable = true;
                tcDefaultMir.ScrapPageDropModeSelectEnable = true;
            }
            else
            {
                ScrapPageArticleParameter.g_ScrapPageDropModeSelectEnable = false;
                tcDefaultMir.ScrapPageDropModeSelectEnable = false;
            }
        }

        /**************************************************
        // 지면편집화면에서 기사이동중 관심기사라운드 칼러테두리를 자동 그리도록 설정한다. 
        // 본문 내용이 있을때만 기사 하이라이트 적용하도록 수정
        **************************************************/
        void cbOnPaperArticleOutlineDrawEnable_Click(object sender, RoutedEventArgs e)
        {
            if (cbOnPaperArticleOutlineDrawEnable.IsChecked == true)
            {
                // The outline-draw flag goes to both stores; this handler checks no article
                // content before storing it.
                ScrapPageArticleParameter.g_OnPaperArticleOutlineDrawEnable = true;
                tcDefaultMir.OnPaperArticleOutlineDrawEnable = true;
            }
            else
            {
                ScrapPageArticleParameter.g_OnPaperArticleOutlineDrawEnable = false;
                tcDefaultMir.OnPaperArticleOutlineDrawEnable = false;
            }
        }

        /**************************************************
        // 지면 편집화면에서 마그네틱 스냅핑을 사용하지 않는다.
        **************************************************/
        void cbDisableMagneticMoveOnScrapPage_Click(object sender, RoutedEventArgs e)
        {
            if (cbDisableMagneticMoveOnScrapPage.IsChecked == true)
            {
                // A checked box sets the disable flag, so true here means snapping is off.
                ScrapPageArticleParameter.g_DisableMagneticMoveOnScrapPage = true;
                tcDefaultMir.DisableMagneticMoveOnScrapPage = true;
            }
            else
            {
                ScrapPageArticleParameter.g_DisableMagneticMoveOnScrapPage = false;
                tcDefaultMir.DisableMagneticMoveOnScrapPage = false;
            }
        }

        /**************************************************
        // 전체편집에서 리사이징 중 표출하고자 하는 내용에 대한 설정
        **************************************************/
        void cbShowResizingArticleContents_Click(object sender, RoutedEventArgs e)
        {
            if (cbShowResizingArticleContents.IsChecked == true)
            {
                // The resize-contents flag is set on tcDefaultMir only.
                tcDefaultMir.ShowResizingArticleContentsEnable = true;
            }
            else
            {
                tcDefaultMir.ShowResizingArticleContentsEnable = false;
            }
        }

        /**************************************************
        // 전체편집에서 리사이징등 2차 편집시 원본을 다시 불러와서 이미지를 편집하도록 처리함
        **************************************************/
        void cbEnableUseOrgArticleImageOnMultiEdit_Click(object sender, RoutedEventArgs e)
        {
            if (cbEnableUseOrgArticleImageOnMultiEdit.IsChecked == true)
            {
                // The original-image flag goes to both stores.
                ScrapPageArticleParameter.g_EnableUseOrgArticleImageOnMultiEdit = true;
                tcDefaultMir.EnableUseOrgArticleImageOnMultiEdit = true;
            }
            else
            {
                ScrapPageArticleParameter.g_EnableUseOrgArticleImageOnMultiEdit = false;
                tcDefaultMir.EnableUseOrgArticleImageOnMultiEdit = false;
            }
        }

        /**************************************************
        // 온라인 기사를 전용 보도자료 증강 현실입에 반시 해당 링크를 출력하는 기능을 설정합니다.
        **************************************************/
        void cbEnableOnlineArticleMakeOldMode_Click(object sender, RoutedEventArgs e)
        {
            if (cbEnableOnlineArticleMakeOldMode.IsChecked == true)
            {
                // The old-mode flag is set on tcDefaultMir only.
                tcDefaultMir.EnableOnlineArticleMakeOldMode = true;
            }
            else
            {
                tcDefaultMir.EnableOnlineArticleMakeOldMode = false;
            }
        }

        /**************************************************
        // 전체편집화면에서 오린 기사 발간호 생성시 이미지 페이지의 관심기사 라운드 테두리를 확장된 페이지에 표시 할 것인가 를 설정한다.
        **************************************************/
        void cbExtentedArticleExMediaEnable_Click(object sender, RoutedEventArgs e)
        {
            if (cbExtentedArticleExMediaEnable.IsChecked == true)
            {
                tcDefaultMir.ExtentedArticleExMediaEnable = true;

                // The status code is 0 when enabled and 1 when disabled, under the same label. The
                // server config is sent afterwards either way.
                GlobalDbServerSaver.DbUserStatus("보도자료 증강현실-활성화", null, 0, "보도자료 증강현실 변경 이력");
            }
            else
            {
                tcDefaultMir.ExtentedArticleExMediaEnable = false;
                
                GlobalDbServerSaver.DbUserStatus("보도자료 증강현실-활성화", null, 1, "보도자료 증강현실 변경 이력");
            }

            // The send runs after the status call, whichever branch ran.
            strm.SCAPIConfigForm01SendData();
        }

        /**************************************************
        // 온라인 기사 타임 프린트 사용을 설정한다.
        **************************************************/
        void cbOnlineArticleTimePrintEnable_Click(object sender, RoutedEventArgs e)
        {
            if (cbOnlineArticleTimePrintEnable.IsChecked == true)
            {
                // The time-print flag is set on tcDefaultMir only.
                tcDefaultMir.OnlineArticleTimePrintEnable = true;
            }
            else
            {
                tcDefaultMir.OnlineArticleTimePrintEnable = false;
            }
        }

        /**************************************************
        // 기사 본문에 관련 기사 올리기 여부를 설정 
        // 2019.01.14 
        **************************************************/
        void cbRelatedArticlePlacementEnable_Click(object sender, RoutedEventArgs e)
        {
            if (cbRelatedArticlePlacementEnable.IsChecked == true)
            {
                // The placement flag goes to both stores.
                ScrapPageArticleParameter.g_RelatedArticlePlacementEnable = true;
                tcDefaultMir.RelatedArticlePlacementEnable = true;
            }
            else
            {
                ScrapPageArticleParameter.g_RelatedArticlePlacementEnable = false;
                tcDefaultMir.RelatedArticlePlacementEnable = false;
            }
        }
        
        /**************************************************
        // 기사 본문에 관련 기사 본문 가져오기 여부를 설정 
        // 2019.01.14 
        **************************************************/
        void cbRelatedArticleContentsEnable_Click(object sender, RoutedEventArgs e)
        {
            if (cbRelatedArticleContentsEnable.IsChecked == true)
            {
                // The contents flag goes to both stores.
                ScrapPageArticleParameter.g_RelatedArticleContentsEnable = true;
                tcDefaultMir.RelatedArticleContentsEnable = true;
            }
            else
            {
                ScrapPageArticleParameter.g_RelatedArticleContentsEnable = false;
                tcDefaultMir.RelatedArticleContentsEnable = false;
            }
        }

        /**************************************************
        // 기사 연속 게재 적용 여부 설정 
        **************************************************/
        void cbEnableOnlineArticleAutoSplit_Click(object sender, RoutedEventArgs e)
        {
            // Click, Checked and Unchecked all call SetupControlOnlineArticleAutoSplit, so one
            // user click runs it twice: Checked or Unchecked first, then Click.
            SetupControlOnlineArticleAutoSplit();
        }

        void cbEnableOnlineArticleAutoSplit_Checked(object sender, RoutedEventArgs e)
        {
            SetupControlOnlineArticleAutoSplit();
        }

        void cbEnableOnlineArticleAutoSplit_Unchecked(object sender, RoutedEventArgs e)
        {
            SetupControlOnlineArticleAutoSplit();
        }

        /**************************************************
        // 확장된 기사 정렬 방식
        **************************************************/
        void cbExtentedArticleAlignUsePaperArticleAlignMode_Click(object sender, RoutedEventArgs e)
        {
            // Same three-event routing as the auto-split box.
            SetupControlExtentedArticleAlignUsePaperArticleAlignMode();
        }

        void cbExtentedArticleAlignUsePaperArticleAlignMode_Checked(object sender, RoutedEventArgs e)
        {
            SetupControlExtentedArticleAlignUsePaperArticleAlignMode();
        }

        void cbExtentedArticleAlignUsePaperArticleAlignMode_Unchecked(object sender, RoutedEventArgs e)
        {
            SetupControlExtentedArticleAlignUsePaperArticleAlignMode();
        }

        /**************************************************
        // 기본 온라인 기사 세로 정렬 방식 
        **************************************************/
        void cbEnableOnlineArticleVAlign_Click(object sender, RoutedEventArgs e)
        {
            // Same three-event routing; the alignment radios in this group have their own
            // handlers.
            SetupControlDefaultOnlineArticleVAlign();
        }

        void cbEnableOnlineArticleVAlign_Checked(object sender, RoutedEventArgs e)
        {
            SetupControlDefaultOnlineArticleVAlign();
        }

        void cbEnableOnlineArticleVAlign_Unchecked(object sender, RoutedEventArgs e)
        {
            SetupControlDefaultOnlineArticleVAlign();
        }

        /**************************************************
        // 웹브라우저 헤더 파일도 서버에 자동 생성하도록 처리하기 
        // 2019.01.14 
        **************************************************/
        void cbPremiumUploadHeaderServerMakeEnable_Click(object sender, RoutedEventArgs e)
        {
            if (cbPremiumUploadHeaderServerMakeEnable.IsChecked == true)
            {
                // Each upload option is set in three places: strm, the preferences and the global
                // parameter.
                strm.PremiumUploadHeaderServerMakeEnable = true;
                // All three stores are set in one branch, so they stay equal after each click.
                tcDefaultMir.PremiumUploadHeaderServerMakeEnable = true;
                ScrapPageArticleParameter.g_PremiumUploadHeaderServerMakeEnable = true;
            }
            else
            {
                strm.PremiumUploadHeaderServerMakeEnable = false;
                tcDefaultMir.PremiumUploadHeaderServerMakeEnable = false;
                ScrapPageArticleParameter.g_PremiumUploadHeaderServerMakeEnable = false;
            }
        }

        /**************************************************
        // 웹브라우저 헤더 파일도 서버에 자동 생성하도록 처리하기 
        // 2019.01.14 
        **************************************************/
        void cbPremiumUploadHeaderFileEnable_Click(object sender, RoutedEventArgs e)
        {
            if (cbPremiumUploadHeaderFileEnable.IsChecked == true)
            {
                // Same three-way assignment as the header-server option.
                strm.PremiumUploadHeaderFileEnable = true;
                tcDefaultMir.PremiumUploadHeaderFileEnable = true;
                ScrapPageArticleParameter.g_PremiumUploadHeaderFileEnable = true;
            }
            else
            {
                strm.PremiumUploadHeaderFileEnable = false;
                tcDefaultMir.PremiumUploadHeaderFileEnable = false;
                ScrapPageArticleParameter.g_PremiumUploadHeaderFileEnable = false;
            }
        }

        /**************************************************
        //  확장자 .htm 파일도 서버에 자동 생성하도록 처리하기 
        // 2019.01.14 
        **************************************************/
        void cbPremiumUploadExArticleHtmlUploadEnable_Click(object sender, RoutedEventArgs e)
        {
            if (cbPremiumUploadExArticleHtmlUploadEnable.IsChecked == true)
            {
                // The HTML-upload flag goes to strm, tcDefaultMir and the global together.
                strm.ExtentedArticleHtmlUploadEnable = true;
                tcDefaultMir.ExtentedArticleHtmlUploadEnable = true;
                ScrapPageArticleParameter.g_ExtentedArticleHtmlUploadEnable = true;
            }
            else
            {
                strm.ExtentedArticleHtmlUploadEnable = false;
                tcDefaultMir.ExtentedArticleHtmlUploadEnable = false;
                ScrapPageArticleParameter.g_ExtentedArticleHtmlUploadEnable = false;
            }
        }

        /**************************************************
        //   이미지도 서버에 자동 생성하도록 처리하기 
        // 2019.01.14 
        **************************************************/
        void cbPremiumUploadExArticleOrgImageUploadEnable_Click(object sender, RoutedEventArgs e)
        {
            if (cbPremiumUploadExArticleOrgImageUploadEnable.IsChecked == true)
            {
                // The original-image upload flag goes to the same three stores.
                strm.ExtentedArticleOrgImageUploadEnable = true;
                tcDefaultMir.ExtentedArticleOrgImageUploadEnable = true;
                ScrapPageArticleParameter.g_ExtentedArticleOrgImageUploadEnable = true;
            }
            else
            {
                strm.ExtentedArticleOrgImageUploadEnable = false;
                tcDefaultMir.ExtentedArticleOrgImageUploadEnable = false;
                ScrapPageArticleParameter.g_ExtentedArticleOrgImageUploadEnable = false;
            }
        }

        /**************************************************
        // 웹 퍼블리싱용 파일을 자동 업로드 할 때 자동 업로드용 파일들을 병렬로 업로드 하지 않도록 처리합니다.
        // 2019.07.31 
        **************************************************/
        void cbPremiumUploadArticleFileParallelDisable_Click(object sender, RoutedEventArgs e)
        {
            if (cbPremiumUploadArticleFileParallelDisable.IsChecked == true)
            {
                // A checked box sets the ParallelDisable flag to true in all three stores.
                strm.ArticleFileUploadParallelDisable = true;
                tcDefaultMir.ArticleFileUploadParallelDisable = true;
                ScrapPageArticleParameter.g_ArticleFileUploadParallelDisable = true;
            }
            else
            {
                strm.ArticleFileUploadParallelDisable = false;
                tcDefaultMir.ArticleFileUploadParallelDisable = false;
                ScrapPageArticleParameter.g_ArticleFileUploadParallelDisable = false;
            }
        }

        /**************************************************
        // 스크랩한 신문 또는 보도자료 기사의 제목에 신문사 또는 매체 코드를 신문발행일자 맨 앞에 넣어준다.
        **************************************************/
        void cbEnableScrapPageSaveToArticleTitle_Click(object sender, RoutedEventArgs e)
        {
            if (cbEnableScrapPageSaveToArticleTitle.IsChecked == true)
            {
                // The title-code flag goes to the preference and the global.
                tcDefaultMir.EnableScrapPageSaveToArticleTitle = true;
                ScrapPageArticleParameter.g_EnableScrapPageSaveToArticleTitle = true;
            }
            else
            {
                tcDefaultMir.EnableScrapPageSaveToArticleTitle = false;
                ScrapPageArticleParameter.g_EnableScrapPageSaveToArticleTitle = false;
            }
        }

        /**************************************************
        // 저장 및 인쇄시 기사 하이라이트 효과를 사용하지 않음
        **************************************************/
        void cbDisableScrapArticleHighlightDataWhenSaveOrPrint_Click(object sender, RoutedEventArgs e)
        {
            if (cbDisableScrapArticleHighlightDataWhenSaveOrPrint.IsChecked == true)
            {
                // A checked box sets the highlight-off flag for save and print in both stores.
                tcDefaultMir.DisableScrapArticleHighlightDataWhenSaveOrPrint = true;
                ScrapPageArticleParameter.g_DisableScrapArticleHighlightDataWhenSaveOrPrint = true;
            }
            else
            {
                tcDefaultMir.DisableScrapArticleHighlightDataWhenSaveOrPrint = false;
                ScrapPageArticleParameter.g_DisableScrapArticleHighlightDataWhenSaveOrPrint = false;
            }
        }

        /**************************************************
        // 사용자가 스크랩한 기사 파일 이름에서 .jpg 파일을 저장할 때 파일 이름  
        // MyMediaArticleFileName = "기사 제목"; / 시리얼 번호 없음 
        // MyMediaArticleFileName = "신문 발행일-간행회수-페이지 번호-면 번호-순서 번호-기사 제목-기사 ID(속성명이 1개인 경우)"; / asDateNumPressorgPressUrlTitle = 1 / 급식신문 
        // MyMediaArticleFileName = "간행호수-페이지 번호-면 번호-순서 번호-기사 제목-기사 ID(속성명이 1개인 경우)"; / asNumPressorgPressUrlTitle = 2 / 보도자료본 
        // MyMediaArticleFileName = "랜덤번호-기사 제목"; 
        // MyMediaArticleFileName = "신문 발행일+기사 제목"; 
        // MyMediaArticleFileName = "신문 발행일+크롤링 순서+기사 제목+9자 이상 랜덤 숫자"; 
        // MyMediaArticleFileName = "9자리 이상 랜덤 숫자(배경 검정 진행률 ....)"; 
        **************************************************/
        void radioArticleFileNameMode0_Click(object sender, RoutedEventArgs e)
        {
            if (radioArticleFileNameMode0.IsChecked == true)
            {
                ScrapPageArticleParameter.g_ArticleFileNameMode = ArticleFileNameMode.StandardFileName;
                // The file name mode is saved as the enum's int value, so enum values must not be
                // renumbered.
                tcDefaultMir.PageHeaderRdRTFileNameOptionMode = (int)ScrapPageArticleParameter.g_ArticleFileNameMode;
            }
        }

        /**************************************************
        // 사용자가 스크랩한 기사 파일 이름에서 .jpg 파일을 저장할 때 파일 이름  
        // MyMediaArticleFileName = "기사 제목"; / 시리얼 번호 없음 
        // MyMediaArticleFileName = "신문 발행일-간행회수-페이지 번호-면 번호-순서 번호-기사 제목-기사 ID(속성명이 1개인 경우)"; / asDateNumPressorgPressUrlTitle = 1 / 급식신문 
        // MyMediaArticleFileName = "간행호수-페이지 번호-면 번호-순서 번호-기사 제목-기사 ID(속성명이 1개인 경우)"; / asNumPressorgPressUrlTitle = 2 / 보도자료본 
        // MyMediaArticleFileName = "랜덤번호-기사 제목"; 
        // MyMediaArticleFileName = "신문 발행일+기사 제목"; 
        // MyMediaArticleFileName = "신문 발행일+크롤링 순서+기사 제목+9자 이상 랜덤 숫자"; 
        // MyMediaArticleFileName = "9자리 이상 랜덤 숫자(배경 검정 진행률 ....)"; 
        **************************************************/
        void radioArticleFileNameMode1_Click(object sender, RoutedEventArgs e)
        {
            if (radioArticleFileNameMode1.IsChecked == true)
            {
                // No else branch, as in the other file-name radios: a click that leaves the button
                // unchecked keeps the previous mode.
                ScrapPageArticleParameter.g_ArticleFileNameMode = ArticleFileNameMode.SimpleFileName1;
                tcDefaultMir.PageHeaderRdRTFileNameOptionMode = (int)ScrapPageArticleParameter.g_ArticleFileNameMode;
            }
        }

        /**************************************************
        // 사용자가 스크랩한 기사 파일 이름에서 .jpg 파일을 저장할 때 파일 이름  
        // MyMediaArticleFileName = "기사 제목"; / 시리얼 번호 없음 
        // MyMediaArticleFileName = "신문 발행일-간행회수-페이지 번호-면 번호-순서 번호-기사 제목-기사 ID(속성명이 1개인 경우)"; / asDateNumPressorgPressUrlTitle = 1 / 급식신문 
        // MyMediaArticleFileName = "간행호수-페이지 번호-면 번호-순서 번호-기사 제목-기사 ID(속성명이 1개인 경우)"; / asNumPressorgPressUrlTitle = 2 / 보도자료본 
        // MyMediaArticleFileName = "랜덤번호-기사 제목"; 
        // MyMediaArticleFileName = "신문 발행일+기사 제목"; 
        // MyMediaArticleFileName = "신문 발행일+크롤링 순서+기사 제목+9자 이상 랜덤 숫자"; 
        // MyMediaArticleFileName = "9자리 이상 랜덤 숫자(배경 검정 진행률 ....)"; 
        **************************************************/
        void radioArticleFileNameMode2_Click(object sender, RoutedEventArgs e)
        {
            if (radioArticleFileNameMode2.IsChecked == true)
            {
                // The mode-2 enum goes to the global and its int to the preference in the same
                // step.
                ScrapPageArticleParameter.g_ArticleFileNameMode = ArticleFileNameMode.SimpleFileName2;
                tcDefaultMir.PageHeaderRdRTFileNameOptionMode = (int)ScrapPageArticleParameter.g_ArticleFileNameMode;
            }
        }

        /**************************************************
        // 사용자가 스크랩한 기사 파일 이름에서 .jpg 파일을 저장할 때 파일 이름  
        // MyMediaArticleFileName = "기사 제목"; / 시리얼 번호 없음 
        // MyMediaArticleFileName = "신문 발행일-간행회수-페이지 번호-면 번호-순서 번호-기사 제목-기사 ID(속성명이 1개인 경우)"; / asDateNumPressorgPressUrlTitle = 1 / 급식신문 
        // MyMediaArticleFileName = "간행호수-페이지 번호-면 번호-순서 번호-기사 제목-기사 ID(속성명이 1개인 경우)"; / asNumPressorgPressUrlTitle = 2 / 보도자료본 
        // MyMediaArticleFileName = "랜덤번호-기사 제목"; 
        // MyMediaArticleFileName = "신문 발행일+기사 제목"; 
        // MyMediaArticleFileName = "신문 발행일+크롤링 순서+기사 제목+9자 이상 랜덤 숫자"; 
        // MyMediaArticleFileName = "9자리 이상 랜덤 숫자(배경 검정 진행률 ....)"; 
        **************************************************/
        void radioArticleFileNameMode3_Click(object sender, RoutedEventArgs e)
        {
            if (radioArticleFileNameMode3.IsChecked == true)
            {
                // Mode 3 selects the custom name; the text box below fills from the stored pattern
                // on focus.
                ScrapPageArticleParameter.g_ArticleFileNameMode = ArticleFileNameMode.ArticleCustomName;
                tcDefaultMir.PageHeaderRdRTFileNameOptionMode = (int)ScrapPageArticleParameter.g_ArticleFileNameMode;
            }
        }

        /**************************************************
        // 사용자 편집 파일명 을 사용했을 때 동적 바인딩 재기능 적용 (2019.03.27)
        **************************************************/
        void tbCustomArticleFileName_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The stored pattern fills the box only when it is empty on focus. SelectAll runs
            // before the text is set, so the new text is not selected.
            if (this.tbCustomArticleFileName.Text.Length <= 0)
            {
                this.tbCustomArticleFileName.SelectAll();

                // Example: an empty box focused while the stored pattern is "P" then shows "P". A
                // box that already holds text is left as it is, so user edits are kept.
                this.tbCustomArticleFileName.Text = tcDefaultMir.PageHeaderRdRTFileNameOption;
            }
        }

        /**************************************************
        // 기사 이미지의 원본 사이즈 순번을 사용하지 않고 보낸 기사 이미지의 사이즈 순번을 사용하도록 처리함.
        **************************************************/
        void cbArticleSaveFileNameIndexEnable_Click(object sender, RoutedEventArgs e)
        {
            if (cbArticleSaveFileNameIndexEnable.IsChecked == true)
            {
                tcDefaultMir.PageHeaderRdRTFileNameOptionModeUseIndex = true;
                // The preference and the global are set together before the status record.
                ScrapPageArticleParameter.g_PageHeaderRdRTFileNameOptionModeUseIndex = true;

                // Status 0 marks enabled and 1 disabled, the same scheme as the other status
                // calls.
                GlobalDbServerSaver.DbUserStatus("파일명번호-활성화", null, 0, "파일명번호 변경 이력");
            }
            else
            {
                tcDefaultMir.PageHeaderRdRTFileNameOptionModeUseIndex = false;
                ScrapPageArticleParameter.g_PageHeaderRdRTFileNameOptionModeUseIndex = false;

                GlobalDbServerSaver.DbUserStatus("파일명번호-활성화", null, 1, "파일명번호 변경 이력");
            }
        }

        /**************************************************
        // 종이신문 기사편집 테두리 칼라
        **************************************************/
        void ceArticleOutline_PopupClosed(object sender, ClosePopupEventArgs e)
        {
            // The outline color string goes to the preference and the global unchanged.
            tcDefaultMir.PageHeaderRdRTOutlineColor = ceArticleOutline.Color.ToString();
            ScrapPageArticleParameter.g_ArticleOutLineColor = ceArticleOutline.Color.ToString();
        }

        /**************************************************
        // 종이신문 기사편집 테두리 칼라
        **************************************************/
        void ceArticleOutline_ColorChanged(object sender, RoutedEventArgs e)
        {
            // ColorChanged twin of the PopupClosed handler; both write the same two values.
            tcDefaultMir.PageHeaderRdRTOutlineColor = ceArticleOutline.Color.ToString();
            ScrapPageArticleParameter.g_ArticleOutLineColor = ceArticleOutline.Color.ToString();
        }

        /**************************************************
        // 기사 테두리 설정 
        **************************************************/
        void cbArticleOutlineMargin_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string strItemName = "";
            string strItemValue = "";

            // Assumes every item is a ComboBoxItem whose Tag holds an integer margin. A missing
            // Tag or a non-number throws. Content is used only for the log text.
            strItemName = ((ComboBoxItem)cbArticleOutlineMargin.SelectedItem).Content.ToString();
            strItemValue = ((ComboBoxItem)cbArticleOutlineMargin.SelectedItem).Tag.ToString();

            // The same parsed value goes to the preferences and the runtime parameter, so both
            // must stay integers.
            tcDefaultMir.PageHeaderRdRTOutlineMargin = Convert.ToInt32(strItemValue);
            ScrapPageArticleParameter.g_ArticleOutLineMargin = Convert.ToInt32(strItemValue);

            // Example: an item with Content "Wide" and Tag "4" stores 4 and logs "Wide (4)". This
            // handler logs through ApplicationLogSave rather than ApplicationLogServerSave.
            ExceptionLogLoader.ApplicationLogSave("Info", "종이신문 기사 편집 화면에서 기사 테두리의 마진 넓이를 " + strItemName + " (" + strItemValue + ")로 설정하였습니다.");
        }

        /**************************************************
        // 기사 테두리 사용을 설정하면, 유저 설정 저장
        **************************************************/
        void cbArticleSaveOutlineEnable_Click(object sender, RoutedEventArgs e)
        {
            if (cbArticleSaveOutlineEnable.IsChecked == true)
            {
                // The flag goes to a preference and a global whose names differ; both get the same
                // bool.
                tcDefaultMir.PageHeaderRdRTOutlineEnable = true;
                ScrapPageArticleParameter.g_ArticleHostingOutlineDrawEnable = true;
            }
            else
            {
                tcDefaultMir.PageHeaderRdRTOutlineEnable = false;
                ScrapPageArticleParameter.g_ArticleHostingOutlineDrawEnable = false;
            }
        }

        /**************************************************
        // 파일 출력시 기사의 틀안에서 가로로 인쇄되도록 자동 회전할지를 설정합니다.
        **************************************************/
        void cbEnableArticlePrintAutoRotatePaper_Click(object sender, RoutedEventArgs e)
        {
            if (cbEnableArticlePrintAutoRotatePaper.IsChecked == true)
            {
                // The auto-rotate print flag is set on tcDefaultMir only.
                tcDefaultMir.EnableArticlePrintAutoRotatePaper = true;
            }
            else
            {
                tcDefaultMir.EnableArticlePrintAutoRotatePaper = false;
            }
        }

        /**************************************************
        // 기사 업로드 화면에서 웹 편집용 확장 기사 생성 시 위쪽으로 요을 정려할지 설정한다.
        **************************************************/
        void cbEnableOnlineArticlePrintAlignTop_Click(object sender, RoutedEventArgs e)
        {
            if (cbEnableOnlineArticlePrintAlignTop.IsChecked == true)
            {
                // The align-top flag is set on tcDefaultMir only.
                tcDefaultMir.EnableOnlineArticlePrintAlignTop = true;
            }
            else
            {
                tcDefaultMir.EnableOnlineArticlePrintAlignTop = false;
            }
        }

        /**************************************************
        // 페이지 설정을 보여준다.
        **************************************************/
        void tbPageNumberMarginValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            // TextChanged fires on every keystroke, so the page-number settings are rebuilt from
            // the controls each time.
            PageNumberAttachSet();
        }

        /**************************************************
        // 페이지설정에 위 또는 아래 출력 결정
        **************************************************/
        void rdX_Click(object sender, RoutedEventArgs e)
        {
            // Both format radios call the same routine, which reads both buttons.
            PageNumberAttachSet();
        }

        /**************************************************
        // 페이지 설정에 좌 또는 우 출력 결정
        **************************************************/
        void rdXX_Click(object sender, RoutedEventArgs e)
        {
            PageNumberAttachSet();
        }

        /**************************************************
        // 선택된 페이지 번호 형식을 문자열로 반환한다.
        **************************************************/
        private string RdToStringSet()
        {
            // Returns "X", "XX" or an empty string when neither format is checked.
            string strValue = "";

            // rdX is tested first; when rdX is checked, rdXX is not examined.
            if (rdX.IsChecked == true)
            {
                strValue += "X";
            }
            else if (rdXX.IsChecked == true)
            {
                strValue += "XX";
            }

            return strValue;
        }

        /**************************************************
        // 페이지 번호 셋
        **************************************************/
        void PageNumberAttachSet()
        {
            // All three values are reset first, so a blank margin box stores gap 0. AttachMode is
            // never set past this reset.
            tcDefaultMir.PageNumberAttachGap = 0;
            tcDefaultMir.PageNumberAttachMode = 0;
            tcDefaultMir.PageNumberAttachTbMode = 0;

            // Example: "12" with rdXX checked stores gap 12 and TbMode 1; an empty box with rdX
            // checked stores gap 0 and TbMode 0.
            if (tbPageNumberMarginValue.Text.Length > 0)
            {
                // The text is parsed with Convert.ToInt32, so non-numeric or out-of-range input
                // throws. rdX gives 0 and rdXX gives 1; with neither checked the mode stays 0.
                tcDefaultMir.PageNumberAttachGap = Convert.ToInt32(tbPageNumberMarginValue.Text);
            }

            if (rdX.IsChecked == true)
            {
                tcDefaultMir.PageNumberAttachTbMode = 0;
            }

            // rdXX is tested after rdX, so if both were checked the later assignment of 1 would
            // stand.
            if (rdXX.IsChecked == true)
            {
                tcDefaultMir.PageNumberAttachTbMode = 1;
            }
        }

        /**************************************************
        // 기사 발송 관련 세팅을 실행한다.
        **************************************************/
        void btnSyncAutoSearchKeyword_Click(object sender, RoutedEventArgs e)
        {
            // The sync time shown is local time at the click, not a time confirmed by the server.
            tbLastSyncDatetime.Text = DateTime.Now.ToString();

            // The broadcast call follows the time stamp; no result from it is shown here.
            strm.RestApiMailReceiverInfoBroadCasting();
        }

        /**************************************************
        // 기사 분류 사용자 정의 수정 창을 보여준다.
        **************************************************/
        void btnAutoMailSearchCustomSet_Click(object sender, RoutedEventArgs e)
        {
            // The keyword window gets 0 as its constructor argument.
            AutoMailKeywordWorkWindow tagSetWindow = new AutoMailKeywordWorkWindow(0);
            tagSetWindow.Owner = this;
            // ShowDialog blocks, so the count below reflects edits made in the keyword window; for
            // example, a list "a〈b〈c" shows 3.
            tagSetWindow.ShowDialog();

            // The keyword count shown is the number of '〈'-separated parts. An empty list still
            // splits into one part, so it shows 1, not 0.
            CommonUiStatic.ApplicationParameters.tbKeywordExecuteCount.Text = tcDefaultMir.AutoMailKeywordList.Split('〈').Length.ToString();
        }

        /**************************************************
        // 기사 발송 수신처 저장 이벤트 
        **************************************************/
        void tcAutoMailSet_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 2 is the third inner tab (groups and addresses, built last in
            // InitializeComponent). Reordering the inner tabs breaks this refresh.
            if (e.OriginalSource == tcAutoMailSet && tcAutoMailSet.SelectedIndex == 2)
            {
                RefreshMailGroupList();
                RefreshMailAddrList();
            }
        }

        /**************************************************
        // 미리보기 한다.
        **************************************************/
        void btnAutoMailPreview_Click(object sender, RoutedEventArgs e)
        {
            // The preview window takes no arguments, and nothing is read back from it.
            AutoMailPreviewWindow previewWindow = new AutoMailPreviewWindow();
            previewWindow.ShowInTaskbar = false;
            previewWindow.Owner = this;
            previewWindow.ShowDialog();
        }

        /**************************************************
        // 수신처를 설정하면, 저장한다. (2019.03.27 수신처 관리)
        **************************************************/
        void btnAutoMailSetReceiverMail_Click(object sender, RoutedEventArgs e)
        {
            // The receiver box accepts returns, so lines are separated by CR LF.
            string strRecvMailList = this.tbAutoMailReceiverMail.Text;

            int nIndex = 0;
            SortedList<string, string> sortedList = new SortedList<string, string>();

            // Splitting on '\r' leaves the '\n' of each CR LF at the start of the next part; it is
            // removed below.
            string[] words1 = strRecvMailList.Split('\r');
            foreach (string word in words1)
            {
                // nIndex counts lines from 1 and is stored as the value for each address found on
                // that line.
                nIndex++;

                // Example: a line with a label followed by an address in parentheses splits at '('
                // into the label and the address with its ')'. Only the part containing '@' is
                // added.
                string[] words2 = word.Split('(');
                foreach (string word2 in words2)
                {
                    string str2 = word2.Replace(")", "");
                    str2 = str2.Replace("\r", "");
                    str2 = str2.Replace("\n", "");
                    // Trimming here removes the spaces left around the parentheses.
                    str2 = str2.Trim();

                    try
                    {
                        // Duplicates are skipped by the ContainsKey check, so the catch only runs
                        // if Add still throws. The SortedList also reorders the result
                        // alphabetically, so the original line order is lost.
                        if (sortedList.ContainsKey(str2.Trim()) == false && str2.Contains("@") == true)
                        {
                            // SortedList keys compare with the default string comparer, which is
                            // case-sensitive, so two addresses that differ only in letter case
                            // both stay.
                            sortedList.Add(str2.Trim(), nIndex.ToString());
                        }
                    }
                    catch
                    {
                        MessageBox.Show(str2 + "가 중복되었습니다.");
                    }
                }
            }

            // The text box and the stored list are both rebuilt from the sorted keys, one address
            // per line with a trailing newline. The index value saved per key is never read back.
            this.tbAutoMailReceiverMail.Text = "";
            this.tcDefaultMir.RecieverMailList = "";

            // Example: two addresses typed with the alphabetically later one first come back in
            // swapped order, each followed by NewLine.
            for (int i = 0; i < sortedList.Count; i++)
            {
                this.tbAutoMailReceiverMail.Text += sortedList.Keys[i] + Environment.NewLine;
                this.tcDefaultMir.RecieverMailList += sortedList.Keys[i] + Environment.NewLine;
            }
        }

        /**************************************************
        // 수신처 그룹을 추가한다.
        **************************************************/
        void btnAutoMailGroupAdd_Click(object sender, RoutedEventArgs e)
        {
            if (tbAutoMailGroupAdd.Text.Length > 0)
            {
                // The field gets the text's length, not the text itself.
                this.m_tbAutoMailGroupAddValue = tbAutoMailGroupAdd.Text.Length;

                // This test repeats the outer one, so it is always true here.
                if (tbAutoMailGroupAdd.Text.Length > 0)
                {
                    GetGroupMailList();

                    // The first group is sent with "-" placeholders and later groups with empty
                    // strings. The count comes from GetGroupMailList just above, so it must run
                    // first.
                    if (m_AutoMailGroupList.Count > 0)
                    {
                        strm.RestApiMailGroup("add", tbAutoMailGroupAdd.Text, "", "");
                    }
                    else
                    {
                        strm.RestApiMailGroup("add", tbAutoMailGroupAdd.Text, "-", "-");
                    }
                }
            }

            // The box is cleared and refocused even when it was empty; in that case the handler
            // ends with nothing sent.
            tbAutoMailGroupAdd.Text = "";
            tbAutoMailGroupAdd.Focus();
        }

        /**************************************************
        // 수신처의 그룹을 삭제한다.
        **************************************************/
        void btnSelectedMailGroupDel_Click(object sender, RoutedEventArgs e)
        {
            // The index is stored before the refresh; lbAutoMailGroup_SelectionChanged compares
            // against this stored value.
            this.m_lbAutoMailGroupValue = lbAutoMailGroup.SelectedIndex;

            GetGroupMailList();

            // The selected index is checked against the freshly fetched group array before
            // indexing. With no selection (-1) or a stale list nothing is sent.
            if (m_GroupMailArray.Count > 0 && m_lbAutoMailGroupValue >= 0 && m_lbAutoMailGroupValue < m_GroupMailArray.Count)
            {
                if (MessageBox.Show("선택하신 수신처 그룹을 서버로 부터 모두 삭제 합니다. " + Environment.NewLine + "해당 그룹 안에 등록된 수신처가 있으면 수신처도 모두 삭제됩니다. " + Environment.NewLine + "서버로 부터 데이터를 삭제 하시겠습니까?", "수신처 관리 레포트", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                {
                    // The group's groupid, not its name, is sent with "remove"; the two "-" values
                    // fill the remaining arguments.
                    strm.RestApiMailGroup("remove", m_GroupMailArray[m_lbAutoMailGroupValue].groupid, "-", "-");
                }
            }
        }

        /**************************************************
        // 수신체 관리에서 선택된 수신처를 그룹을 설정합니다.
        **************************************************/
        void btnSelectMailGroupMove_Click(object sender, RoutedEventArgs e)
        {
            // nCount is read once, before the confirmation box.
            int nCount = lbAutoMailAddr.SelectedItems.Count;

            // m_GroupMailArray is not refreshed in this handler, so it holds whatever the last
            // fetch left there.
            if (m_GroupMailArray.Count > 0 && nCount > 0 && cbSelectMailGroup.SelectedIndex >= 0)
            {
                // The confirmation names the target group by cbSelectMailGroup.Text.
                if (MessageBox.Show("선택한 수신처를 " + cbSelectMailGroup.Text + " 그룹으로 이동 합니다.", "수신처 그룹 이동", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                {
                    for (int i = 0; i < nCount; i++)
                    {
                        // SelectedItems holds items, not positions, so each one is mapped back to
                        // its index in the list. That index is assumed to match the position in
                        // m_SelectRejectMailResult.mailobject.
                        int nListPoint = this.lbAutoMailAddr.Items.IndexOf(this.lbAutoMailAddr.SelectedItems[i]);

                        // IndexOf returns -1 for an item not in Items, and such items are skipped.
                        if (nListPoint >= 0)
                        {
                            int nArrayNumber = 0;

                            // This walk only finds the element at position nListPoint;
                            // nArrayNumber always equals nArrayIndex, so it acts as a direct index
                            // when the two lists are the same length.
                            for (int nArrayIndex = 0; nArrayIndex < m_SelectRejectMailResult.mailobject.Count; nArrayIndex++)
                            {
                                if (nArrayNumber == nListPoint)
                                {
                                    // The target group comes from cbSelectMailGroup.SelectedIndex.
                                    // With no group chosen nothing is moved.
                                    strm.RestApiMailReceiver("move",
                                        m_SelectRejectMailResult.mailobject[nArrayIndex].groupid,
                                        m_SelectRejectMailResult.mailobject[nArrayIndex].mailnick,
                                        m_SelectRejectMailResult.mailobject[nArrayIndex].mailaddress,
                                        m_GroupMailArray[cbSelectMailGroup.SelectedIndex].groupid);
                                    // break stops the walk once the match is sent, so each
                                    // selected item sends at most one move.
                                    break;
                                }
                                nArrayNumber++;
                            }
                        }
                    }
                }
            }
        }

        /**************************************************
        // 수신처 그룹 리스트 화면의 이벤트 처리
        **************************************************/
        void lbAutoMailGroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selecting the index last stored by the delete handler does not reload the address
            // list.
            if (lbAutoMailGroup.SelectedIndex >= 0 && lbAutoMailGroup.SelectedIndex != this.m_lbAutoMailGroupValue)
            {
                // The row index is used directly in m_GroupMailArray, so the list rows must follow
                // that array's order.
                GetMailList(m_GroupMailArray[lbAutoMailGroup.SelectedIndex].groupid);
            }
        }

        /**************************************************
        // 발송자의 정보(재단 요청으로 화면에서 수정 불가능해 실행 함수 명만 남김)
        **************************************************/
        void btnAutoMailSettingSave_Click(object sender, RoutedEventArgs e)
        {
        }

        /**************************************************
        // 제어한다.
        **************************************************/
        void cbAutoMailServiceDisable_Unchecked(object sender, RoutedEventArgs e)
        {
            // The service-disable box has only Checked and Unchecked handlers, so setting
            // IsChecked from code also updates the flag.
            tcDefaultMir.IsAutoMailServiceDisalbe = false;
        }

        /**************************************************
        // 제어한다.
        **************************************************/
        void cbAutoMailServiceDisable_Checked(object sender, RoutedEventArgs e)
        {
            // A checked box means the service is disabled, so true is written here.
            tcDefaultMir.IsAutoMailServiceDisalbe = true;
        }

        /**************************************************
        // 제어한다.
        **************************************************/
        void cbTargetKeyword_Click(object sender, RoutedEventArgs e)
        {
            // Each target box rebuilds the whole target and image state through the shared
            // routine.
            SetKeywordReopterTopImageBottomImage();
        }

        /**************************************************
        // 제어한다.
        **************************************************/
        void cbTargetReporter_Click(object sender, RoutedEventArgs e)
        {
            SetKeywordReopterTopImageBottomImage();
        }

        /**************************************************
        // 제어한다.
        **************************************************/
        void cbTargeCustom_Click(object sender, RoutedEventArgs e)
        {
            // cbTargeCustom also has Checked and Unchecked handlers, which run before this Click
            // and already call the same routine.
            SetKeywordReopterTopImageBottomImage();
        }

        /**************************************************
        // 제어한다.
        **************************************************/
        void cbTargeCustom_Checked(object sender, RoutedEventArgs e)
        {
            // Checked fires on both user clicks and code that sets IsChecked, so the list dialog
            // opens in both cases. The receiver list is replaced by the dialog's result and the
            // reject lists are cleared.
            AutoMailListWindow listWin = new AutoMailListWindow();
            // The list window stays off the taskbar and is owned by this window.
            listWin.ShowInTaskbar = false;
            listWin.Owner = this;
            listWin.ShowDialog();

            // The dialog's m_RejectMail text is used for the receiver box, the reject label and
            // the stored receiver list alike.
            this.tbAutoMailReceiverMail.Text = listWin.m_RejectMail;
            this.labelRejectMail.Content = listWin.m_RejectMail;
            this.labelRejectNum.Content = listWin.m_RejectNum;
            this.tcDefaultMir.RecieverMailList = listWin.m_RejectMail;
            this.tcDefaultMir.RecieverRejectMailList = "";
            this.tcDefaultMir.RecieverRejectMailNumberList = "";

            // Both reject labels become visible once a custom list has been chosen.
            this.labelRejectNum.Visibility = Visibility.Visible;
            this.labelRejectMail.Visibility = Visibility.Visible;

            SetKeywordReopterTopImageBottomImage();
        }

        /**************************************************
        // 제어한다.
        **************************************************/
        void cbTargeCustom_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking clears the receiver and reject lists entirely, so turning custom back on
            // starts from the dialog again.
            this.tbAutoMailReceiverMail.Text = "";
            this.tcDefaultMir.RecieverMailList = "";
            this.tcDefaultMir.RecieverRejectMailList = "";
            this.tcDefaultMir.RecieverRejectMailNumberList = "";

            // Hidden keeps the labels' layout space, unlike Collapsed.
            this.labelRejectNum.Visibility = Visibility.Hidden;
            this.labelRejectMail.Visibility = Visibility.Hidden;

            SetKeywordReopterTopImageBottomImage();
        }

        /**************************************************
        // 기사 발송 수신자 미리보기 사용
        **************************************************/
        void btnUserSendMailPreview_Click(object sender, RoutedEventArgs e)
        {
            // Value is a nullable DateTime on the Xceed picker. An empty picker stops the request
            // before the cast.
            if (dtpUserSendMailSearchStart.Value == null || dtpUserSendMailSearchEnd.Value == null)
            {
                return;
            }
            // The null checks above mean Value holds a date, so these casts do not throw.
            DateTime datetimeFrom = (DateTime)dtpUserSendMailSearchStart.Value;
            DateTime datetimeTo = (DateTime)dtpUserSendMailSearchEnd.Value;
            int nIncContentHead = 0;
            int nIncContentTable = 0;

            // An empty sender name blocks the request. It is checked after the date casts.
            if (this.tbUserSenderName.Text.Trim().Length == 0)
            {
                MessageBox.Show("등록된 발송정보가 없습니다.");
                return;
            }

            if (cbIncContentHead.IsChecked == true)
            {
                // Head and table inclusion are sent as 0 or 1, read from the two boxes.
                nIncContentHead = 1;
            }
            if (cbIncContentTable.IsChecked == true)
            {
                nIncContentTable = 1;
            }

            // true asks for a preview; the send handler passes false. Head and table inclusion are
            // sent as 0/1.
            strm.RestApiSendMailByConfig(true, tbTopImageFileName.Text, tbBottomImageFileName.Text, nIncContentHead, nIncContentTable, datetimeFrom, datetimeTo);
        }

        /**************************************************
        // 기사 발송 버튼 처리
        **************************************************/
        void btnUserSendMailSend_Click(object sender, RoutedEventArgs e)
        {
            // Same checks as the preview handler, in the same order.
            if (dtpUserSendMailSearchStart.Value == null || dtpUserSendMailSearchEnd.Value == null)
            {
                return;
            }
            DateTime datetimeFrom = (DateTime)dtpUserSendMailSearchStart.Value;
            DateTime datetimeTo = (DateTime)dtpUserSendMailSearchEnd.Value;
            int nIncContentHead = 0;
            int nIncContentTable = 0;

            if (this.tbUserSenderName.Text.Trim().Length == 0)
            {
                MessageBox.Show("등록된 발송정보가 없습니다.");
                return;
            }

            if (cbIncContentHead.IsChecked == true)
            {
                nIncContentHead = 1;
            }
            if (cbIncContentTable.IsChecked == true)
            {
                nIncContentTable = 1;
            }

            // The confirmation shows the tbUserSendReceiverMails text; nothing is sent on Cancel.
            if (MessageBox.Show("등록된 정보를 바탕으로 메일을 보냅니다. " + Environment.NewLine + "수신자 명단은 " + Environment.NewLine + "[" + tbUserSendReceiverMails.Text + "]" + Environment.NewLine + "입니다.", "보내기", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                // false marks a real send, where the preview passes true.
                strm.RestApiSendMailByConfig(false, tbTopImageFileName.Text, tbBottomImageFileName.Text, nIncContentHead, nIncContentTable, datetimeFrom, datetimeTo); // REST API
            }
        }
        
        /**************************************************
        // 이미지 파일을 표시할 때 스트림으로 해결하도록 수정
        // 이미지 파일이 계속 열려 있는 문제가 있음
        **************************************************/
        void btnTopImageFileSet_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.RestoreDirectory = true;
            // The filter limits the dialog to .png files.
            openFileDialog1.Filter = "image files (*.png)|*.png";

            BitmapImage bitmap = null;
            string imagePath = "";

            // ShowDialog returns bool?; only an explicit true goes on, so Cancel keeps the earlier
            // path.
            if (openFileDialog1.ShowDialog() == true)
            {
                imagePath = openFileDialog1.FileName;

                // Files under 512 bytes are not decoded and get an empty bitmap instead. The
                // bitmap is local and dropped, so only the chosen path is kept.
                if (new FileInfo(imagePath).Length < 512)
                {
                    bitmap = new BitmapImage();
                }
                else
                {
                    bitmap = FileGlobal.LoadBitmap(imagePath); // LoadBitmap 함수로 처리
                }

                tbTopImageFileName.Text = imagePath;
                // Both the text box and the preference take the chosen path.
                tcDefaultMir.AutoMailTopImageFileName = imagePath;
            }
        }

        void btnBottomImageFileSet_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.RestoreDirectory = true;
            // Same .png filter and size rule as the top image.
            openFileDialog1.Filter = "image files (*.png)|*.png";

            BitmapImage bitmap = null;
            string imagePath = "";

            if (openFileDialog1.ShowDialog() == true)
            {
                imagePath = openFileDialog1.FileName;

                if (new FileInfo(imagePath).Length < 512)
                {
                    bitmap = new BitmapImage();
                }
                else
                {
                    bitmap = FileGlobal.LoadBitmap(imagePath); // LoadBitmap 함수로 처리
                }

                tbBottomImageFileName.Text = imagePath;
                // The path goes to the text box and to AutoMailBottomImageFileName.
                tcDefaultMir.AutoMailBottomImageFileName = imagePath;
            }
        }

        /**************************************************
        // 파일 위치 처리
        **************************************************/
        void btnTopImageFileDel_Click(object sender, RoutedEventArgs e)
        {
            // "Deleting" the image points the box at the default image under SC5_SavePath and
            // clears strm.bFileLoaded, so the image is loaded again on next use.
            string filepath_top = LauncherStatic.SC5_SavePath + @"\mail_images\mail_image_top_c.jpg";

            this.tbTopImageFileName.Text = filepath_top;

            // bFileLoaded is one flag shared by top and bottom, so resetting either image clears
            // it. tcDefaultMir.AutoMailTopImageFileName keeps its earlier value.
            strm.bFileLoaded = false;
        }

        void btnBottomImageFileDel_Click(object sender, RoutedEventArgs e)
        {
            string filepath_bottom = LauncherStatic.SC5_SavePath + @"\mail_images\mail_image_bottom_c.jpg";

            // As for the top image, only the text box and bFileLoaded change here.
            this.tbBottomImageFileName.Text = filepath_bottom;

            strm.bFileLoaded = false;
        }

        /// <summary>
        /// The per-send counters are reset on every target change. Targets form a flag set: the
        /// first checked box assigns, and later ones OR in. With none checked the send type becomes
        /// None and AutoMailTargets keeps its old value.
        /// </summary>
        void SetKeywordReopterTopImageBottomImage()
        {
            tcDefaultMir.AutoMailSendCountNum = 0;
            tcDefaultMir.AutoMailSendCounterPerMailAddr = 0;
            tcDefaultMir.AutoMailSendCounterSkipMailAddr = 0;
            // A custom target sets type_send even if other targets are also checked. Other
            // combinations leave AutoMailSendType unchanged here.
            if (cbTargeCustom.IsChecked == true)
            {
                tcDefaultMir.AutoMailSendType = SendType.type_send;
            }

            if (cbTargetKeyword.IsChecked == false && cbTargetReporter.IsChecked == false && cbTargeCustom.IsChecked == false)
            {
                tcDefaultMir.AutoMailSendType = SendType.None;
            }
            else
            {
                if (cbTargetKeyword.IsChecked == true)
                {
                    // Example: keyword and custom checked give KeyWord | Custom, and
                    // AutoMailSendType is type_send from the step above.
                    tcDefaultMir.AutoMailTargets = CheckTarget.KeyWord;
                    if (cbTargetReporter.IsChecked == true)
                    {
                        tcDefaultMir.AutoMailTargets |= CheckTarget.Reopter;
                    }

                    if (cbTargeCustom.IsChecked == true)
                    {
                        tcDefaultMir.AutoMailTargets |= CheckTarget.Custom;
                    }
                }
                else if (cbTargetReporter.IsChecked == true)
                {
                    // Reporter checked without keyword: Targets starts from Reopter and may add
                    // Custom.
                    tcDefaultMir.AutoMailTargets = CheckTarget.Reopter;
                    // This branch runs only when the keyword box is unchecked, so this inner test
                    // is always false.
                    if (cbTargetKeyword.IsChecked == true)
                    {
                        tcDefaultMir.AutoMailTargets |= CheckTarget.KeyWord;
                    }

                    if (cbTargeCustom.IsChecked == true)
                    {
                        tcDefaultMir.AutoMailTargets |= CheckTarget.Custom;
                    }
                }
                else if (cbTargeCustom.IsChecked == true)
                {
                    // Only custom checked: Targets is exactly Custom.
                    tcDefaultMir.AutoMailTargets = CheckTarget.Custom;
                }
            }

            if (cbIncContentHead.IsChecked == true)
            {
                // Head inclusion drives the top-image flag, and table inclusion drives the
                // bottom-image flag.
                tcDefaultMir.AutoMailUseTopImage = true;
            }
            else
            {
                tcDefaultMir.AutoMailUseTopImage = false;
            }

            if (cbIncContentTable.IsChecked == true)
            {
                tcDefaultMir.AutoMailUseBottomImage = true;
            }
            else
            {
                tcDefaultMir.AutoMailUseBottomImage = false;
            }
            #region (단순 문구 수정)

            // An empty stored file name is replaced by a warning text in the box. Code that reads
            // tbTopImageFileName.Text back may then get that message as if it were a path.
            this.tbTopImageFileName.Text = tcDefaultMir.AutoMailTopImageFileName;
            if (tcDefaultMir.AutoMailTopImageFileName.Length == 0)
            {
                this.tbTopImageFileName.Text = "이미지 파일이 등록되지 않았습니다. 등록된 이미지가 없으면 보낼 수 없습니다!";
            }

            // Same empty-name fallback for the bottom image.
            this.tbBottomImageFileName.Text = tcDefaultMir.AutoMailBottomImageFileName;
            if (tcDefaultMir.AutoMailBottomImageFileName.Length == 0)
            {
                this.tbBottomImageFileName.Text = "이미지 파일이 등록되지 않았습니다. 등록된 이미지가 없으면 보낼 수 없습니다!";
            }

            #endregion
        }
        
        /**************************************************
        // 기사 업로드 후 보낼 페이지 만들 때 헤더 및 테이블 삽입 단순 수정임 
        // 본문만 양식에 맞게 제작하지 않도록 수정 2021.01.04
        **************************************************/
        void cbIncContentHead_Click(object sender, RoutedEventArgs e)
        {
            if (cbIncContentHead.IsChecked == true)
            {
                // The flag is set on strm and in the preferences, and saved at once rather than on
                // window close.
                strm.bUpdateforDevelope_IncContentHead = true;
                tcDefaultMir.UpdateforDevelope_IncContentHead = true;
                tcDefaultMir.Save2Xml();
            }
            else
            {
                strm.bUpdateforDevelope_IncContentHead = false;
                tcDefaultMir.UpdateforDevelope_IncContentHead = false;
                tcDefaultMir.Save2Xml();
            }
        }

        void cbIncContentTable_Click(object sender, RoutedEventArgs e)
        {
            if (cbIncContentTable.IsChecked == true)
            {
                // Same immediate save as the head box, here for the table flag.
                strm.bUpdateforDevelope_IncContentTable = true;
                tcDefaultMir.UpdateforDevelope_IncContentTable = true;
                tcDefaultMir.Save2Xml();
            }
            else
            {
                strm.bUpdateforDevelope_IncContentTable = false;
                tcDefaultMir.UpdateforDevelope_IncContentTable = false;
                tcDefaultMir.Save2Xml();
            }
        }

        /**************************************************
        // 표지 설정 창을 보여준다.
        **************************************************/
        void btnCoverSetting_Click(object sender, RoutedEventArgs e)
        {
            // The cover window takes no constructor argument; Owner keeps it above this window.
            TableCoverSetWindow win = new TableCoverSetWindow();
            win.Owner = this;
            win.ShowDialog();
        }

        void btnTableSetting_Click(object sender, RoutedEventArgs e)
        {
            // The table window gets this window in its constructor and blocks until it is closed.
            ScrapTableSetWindow win = new ScrapTableSetWindow(this);
            win.ShowDialog();
        }
        #endregion

        #region 화면 구성

        /// <summary>
        /// These fields are filled by InitializeComponent below. Handlers that run before it would
        /// see null.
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
        /// <summary>
        /// Items are read as keys of m_FontNameCbSortedList by the font-name handlers.
        /// </summary>
        internal ComboBox cbArticleInfoFontName;
        /// <summary>
        /// Items are read as keys of m_FontSizeCbSortedList by the font-size handlers.
        /// </summary>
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
        /// Receives the default gamma text from the reset button.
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
        /// <summary>
        /// Items are read as ComboBoxItem with numeric Content.
        /// </summary>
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
        /// <summary>
        /// Filled from the stored pattern on focus when it is empty.
        /// </summary>
        internal TextBox tbCustomArticleFileName;
        internal CheckBox cbArticleSaveFileNameIndexEnable;
        internal PopupColorEdit ceArticleOutline;
        internal NumTextBox tbArticleOutlineThickness;
        /// <summary>
        /// Items are read as ComboBoxItem with an integer Tag.
        /// </summary>
        internal ComboBox cbArticleOutlineMargin;
        internal CheckBox cbArticleSaveOutlineEnable;
        internal CheckBox cbEnableArticlePrintAutoRotatePaper;
        internal CheckBox cbEnableOnlineArticlePrintAlignTop;
        internal GroupBox groupBox_Copy;
        internal Button btnCoverSetting;
        internal Button btnTableSetting;
        internal GroupBox groupBox_PageNumber;
        internal GroupBox gbPageNumberFormat;
        /// <summary>
        /// rdX and rdXX share the PageNumberFormat group, so checking one unchecks the other.
        /// </summary>
        internal RadioButton rdX;
        internal RadioButton rdXX;
        internal GroupBox gbPageNumberMargin;
        /// <summary>
        /// Every text change rebuilds the page-number settings.
        /// </summary>
        internal IntTextbox tbPageNumberMarginValue;
        internal TabItem tabItem5;
        /// <summary>
        /// Inner tabs in creation order: settings at 0, user send at 1, groups and addresses at 2.
        /// </summary>
        internal TabControl tcAutoMailSet;
        /// <summary>
        /// Accepts returns, so the receiver list is edited one address per line.
        /// </summary>
        internal TextBox tbAutoMailReceiverMail;
        internal Button btnAutoMailSetReceiverMail;
        internal TextBox tbAutoMailSenderName;
        internal TextBox tbAutoMailTitle;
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
        /// Value is nullable; both send handlers return early when either picker is empty.
        /// </summary>
        internal Xceed.Wpf.Toolkit.DateTimePicker dtpUserSendMailSearchStart;
        internal Xceed.Wpf.Toolkit.DateTimePicker dtpUserSendMailSearchEnd;
        internal Button btnUserSendMailPreview;
        internal Button btnUserSendMailSend;
        internal TextBox tbAutoMailGroupAdd;
        internal Button btnAutoMailGroupAdd;
        /// <summary>
        /// Row positions index m_GroupMailArray in the selection handler.
        /// </summary>
        internal ListView lbAutoMailGroup;
        internal Button btnSelectedMailGroupDel;
        internal TextBox tbAutoMailNameAdd;
        internal TextBox tbAutoMailAddrAdd;
        internal Button btnAutoMailAdd;
        /// <summary>
        /// Selected rows are mapped back to positions in m_SelectRejectMailResult.mailobject.
        /// </summary>
        internal ListView lbAutoMailAddr;
        /// <summary>
        /// SelectedIndex picks the target group in m_GroupMailArray.
        /// </summary>
        internal ComboBox cbSelectMailGroup;
        internal Button btnSelectMailGroupMove;
        internal Button btnSelectedMailAddrDel;
        internal Button btnResetSetting;
        internal Button btnClose;

        /**************************************************
        // 탭 페이지의 내용 패널을 만든다.
        **************************************************/
        private static StackPanel CreateTabPage(TabItem tabItem)
        {
            // The panel goes inside a ScrollViewer with an auto vertical bar, so long tabs scroll.
            StackPanel panel = new StackPanel();
            tabItem.Content = new ScrollViewer { Content = panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            // Returns the inner panel so callers add controls to it rather than to the tab, whose
            // Content is the ScrollViewer.
            return panel;
        }

        /**************************************************
        // 그룹 박스의 내용 패널을 만들고 부모 패널에 붙인다.
        **************************************************/
        private static StackPanel CreateGroupPanel(GroupBox groupBox, Panel parent)
        {
            StackPanel panel = new StackPanel();
            // The panel becomes the group's only content, since a GroupBox holds a single child.
            groupBox.Content = panel;
            // The group is added to the parent here, so callers must not add it again.
            parent.Children.Add(groupBox);
            // Returning the panel lets nested groups be built by passing it as the next parent.
            return panel;
        }

        /**************************************************
        // 환경설정 화면을 구성한다.
        **************************************************/
        private void InitializeComponent()
        {
            DockPanel rootPanel = new DockPanel();

            StackPanel buttonPanel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            DockPanel.SetDock(buttonPanel, Dock.Bottom);
            rootPanel.Children.Add(buttonPanel);

            tabControl1 = new TabControl();
            tabControl1.SelectionChanged += tabControl1_SelectionChanged;
            rootPanel.Children.Add(tabControl1);

            // 일반 탭
            tabItem1 = new TabItem();
            tabControl1.Items.Add(tabItem1);
            StackPanel page1 = CreateTabPage(tabItem1);

            groupBoxRestore = new GroupBox();
            StackPanel restorePanel = CreateGroupPanel(groupBoxRestore, page1);
            restorePanel.Children.Add(btnLastBackupRestore = new Button());
            btnLastBackupRestore.Click += btnLastBackupRestore_Click;
            restorePanel.Children.Add(btnBackupRestoreSelect = new Button());
            btnBackupRestoreSelect.Click += btnBackupRestoreSelect_Click;

            groupBoxPaperArticleHighlightSetting = new GroupBox();
            StackPanel highlightPanel = CreateGroupPanel(groupBoxPaperArticleHighlightSetting, page1);
            groupBoxMarkerMode = new GroupBox();
            StackPanel markerModePanel = CreateGroupPanel(groupBoxMarkerMode, highlightPanel);
            markerModePanel.Children.Add(radioMarkerMode0 = new RadioButton { GroupName = "MarkerMode" });
            radioMarkerMode0.Click += radioMarkerMode0_Click;
            markerModePanel.Children.Add(radioMarkerMode1 = new RadioButton { GroupName = "MarkerMode" });
            radioMarkerMode1.Click += radioMarkerMode1_Click;
            markerModePanel.Children.Add(btnMarkerColorSet = new Button());
            btnMarkerColorSet.Click += btnMarkerColorSet_Click;
            highlightPanel.Children.Add(cbDisableSaveScrapArticleHighlightData = new CheckBox());
            cbDisableSaveScrapArticleHighlightData.Click += cbDisableSaveScrapArticleHighlightData_Click;
            highlightPanel.Children.Add(cbDisableSaveScrapOnlineArticleHighlightData = new CheckBox());
            cbDisableSaveScrapOnlineArticleHighlightData.Click += cbDisableSaveScrapOnlineArticleHighlightData_Click;
            highlightPanel.Children.Add(cbDisableOnlineSearchArticleHighlight = new CheckBox());
            cbDisableOnlineSearchArticleHighlight.Click += cbDisableOnlineSearchArticleHighlight_Click;

            groupBoxArticleHeaderOption = new GroupBox();
            StackPanel headerOptionPanel = CreateGroupPanel(groupBoxArticleHeaderOption, page1);
            headerOptionPanel.Children.Add(cbShowArticleInfoDate = new CheckBox());
            cbShowArticleInfoDate.Click += cbShowArticleInfoDate_Click;
            headerOptionPanel.Children.Add(cbShowArticleInfoPage = new CheckBox());
            cbShowArticleInfoPage.Click += cbShowArticleInfoPage_Click;
            headerOptionPanel.Children.Add(cbShowArticleInfoCategory = new CheckBox());
            cbShowArticleInfoCategory.Click += cbShowArticleInfoCategory_Click;
            headerOptionPanel.Children.Add(cbShowArticleInfoSize = new CheckBox());
            cbShowArticleInfoSize.Click += cbShowArticleInfoSize_Click;
            headerOptionPanel.Children.Add(cbArticleInfoFontName = new ComboBox());
            cbArticleInfoFontName.SelectionChanged += cbArticleInfoFontName_SelectionChanged;
            cbArticleInfoFontName.DropDownClosed += cbArticleInfoFontName_DropDownClosed;
            headerOptionPanel.Children.Add(cbArticleInfoFontSize = new ComboBox());
            cbArticleInfoFontSize.SelectionChanged += cbArticleInfoFontSize_SelectionChanged;
            cbArticleInfoFontSize.DropDownClosed += cbArticleInfoFontSize_DropDownClosed;
            headerOptionPanel.Children.Add(cbArticleInfoFontBold = new CheckBox());
            cbArticleInfoFontBold.Click += cbArticleInfoFontBold_Click;
            headerOptionPanel.Children.Add(rbShowHeaderOriginal = new RadioButton { GroupName = "ShowHeader" });
            rbShowHeaderOriginal.Click += rbShowHeaderOriginal_Click;
            headerOptionPanel.Children.Add(rbShowHeaderSeparate = new RadioButton { GroupName = "ShowHeader" });
            rbShowHeaderSeparate.Click += rbShowHeaderSeparate_Click;

            groupBoxImageLogo = new GroupBox();
            StackPanel imageLogoPanel = CreateGroupPanel(groupBoxImageLogo, page1);
            imageLogoPanel.Children.Add(radioLogo0 = new RadioButton { GroupName = "Logo" });
            radioLogo0.Click += radioLogo0_Click;
            imageLogoPanel.Children.Add(radioLogo1 = new RadioButton { GroupName = "Logo" });
            radioLogo1.Click += radioLogo1_Click;
            imageLogoPanel.Children.Add(radioLogo2 = new RadioButton { GroupName = "Logo" });
            radioLogo2.Click += radioLogo2_Click;
            imageLogoPanel.Children.Add(radioRealSizeFormat0 = new RadioButton { GroupName = "RealSizeFormat" });
            radioRealSizeFormat0.Click += radioRealSizeFormat0_Click;
            imageLogoPanel.Children.Add(radioRealSizeFormat1 = new RadioButton { GroupName = "RealSizeFormat" });
            radioRealSizeFormat1.Click += radioRealSizeFormat1_Click;

            groupBox = new GroupBox();
            StackPanel optionPanel = CreateGroupPanel(groupBox, page1);
            optionPanel.Children.Add(btnOpenConfigFolder = new Button());
            btnOpenConfigFolder.Click += btnOpenConfigFolder_Click;
            optionPanel.Children.Add(btnDeleteTempFolder = new Button());
            btnDeleteTempFolder.Click += btnDeleteTempFolder_Click;
            optionPanel.Children.Add(btnOpenShortcutsList = new Button());
            btnOpenShortcutsList.Click += btnOpenShortcutsList_Click;
            optionPanel.Children.Add(btnVersionInfo = new Button());
            btnVersionInfo.Click += btnVersionInfo_Click;

            groupBoxRemote = new GroupBox();
            StackPanel remotePanel = CreateGroupPanel(groupBoxRemote, page1);
            remotePanel.Children.Add(btnAnyDesk = new Button());
            btnAnyDesk.Click += btnAnyDesk_Click;
            remotePanel.Children.Add(btnTeamViewer = new Button());
            btnTeamViewer.Click += btnTeamViewer_Click;

            groupBoxStartup = new GroupBox();
            StackPanel startupPanel = CreateGroupPanel(groupBoxStartup, page1);
            startupPanel.Children.Add(radioStartupMode0 = new RadioButton { GroupName = "StartupMode" });
            radioStartupMode0.Click += radioStartupMode0_Click;
            startupPanel.Children.Add(radioStartupMode1 = new RadioButton { GroupName = "StartupMode" });
            radioStartupMode1.Click += radioStartupMode1_Click;
            startupPanel.Children.Add(radioStartupMode2 = new RadioButton { GroupName = "StartupMode" });
            radioStartupMode2.Click += radioStartupMode2_Click;
            startupPanel.Children.Add(radioStartupMode3 = new RadioButton { GroupName = "StartupMode" });
            radioStartupMode3.Click += radioStartupMode3_Click;

            groupBoxScrapList = new GroupBox();
            StackPanel scrapListPanel = CreateGroupPanel(groupBoxScrapList, page1);
            scrapListPanel.Children.Add(cbScrapListCloudSyncEnable = new CheckBox());
            cbScrapListCloudSyncEnable.Click += cbScrapListCloudSyncEnable_Click;
            scrapListPanel.Children.Add(cbArticleDuplicateScrapEnable = new CheckBox());
            cbArticleDuplicateScrapEnable.Click += cbArticleDuplicateScrapEnable_Click;

            groupBoxEditorInfoSetting = new GroupBox();
            StackPanel editorInfoPanel = CreateGroupPanel(groupBoxEditorInfoSetting, page1);
            editorInfoPanel.Children.Add(tbEditorName = new TextBox());
            tbEditorName.TextChanged += tbEditorName_TextChanged;
            tbEditorName.GotKeyboardFocus += tbEditorName_GotKeyboardFocus;
            editorInfoPanel.Children.Add(tbEditorDepart = new TextBox());
            tbEditorDepart.TextChanged += tbEditorDepart_TextChanged;
            tbEditorDepart.GotKeyboardFocus += tbEditorDepart_GotKeyboardFocus;
            editorInfoPanel.Children.Add(tbEditorDesc = new TextBox());
            tbEditorDesc.TextChanged += tbEditorDesc_TextChanged;
            tbEditorDesc.GotKeyboardFocus += tbEditorDesc_GotKeyboardFocus;

            groupBoxMediaOrder = new GroupBox();
            StackPanel mediaOrderPanel = CreateGroupPanel(groupBoxMediaOrder, page1);
            mediaOrderPanel.Children.Add(cbUserMediaOrderEnable = new CheckBox());
            cbUserMediaOrderEnable.Click += cbUserMediaOrderEnable_Click;
            mediaOrderPanel.Children.Add(btnCustomMediaList = new Button());
            btnCustomMediaList.Click += btnCustomMediaList_Click;

            groupPressReleaseSetting = new GroupBox();
            StackPanel pressReleasePanel = CreateGroupPanel(groupPressReleaseSetting, page1);
            pressReleasePanel.Children.Add(cbPressReleaseSearchMediaFixEnable = new CheckBox());
            cbPressReleaseSearchMediaFixEnable.Click += cbPressReleaseSearchMediaFixEnable_Click;

            // 지면 및 온라인 기사 탭
            tabItem2 = new TabItem();
            tabControl1.Items.Add(tabItem2);
            StackPanel page2 = CreateTabPage(tabItem2);

            groupBoxPaperView = new GroupBox();
            StackPanel paperViewPanel = CreateGroupPanel(groupBoxPaperView, page2);
            paperViewPanel.Children.Add(cbCollapseAllPaperGroup = new CheckBox());
            cbCollapseAllPaperGroup.Click += cbCollapseAllPaperGroup_Click;
            paperViewPanel.Children.Add(cbPaperPageReOrder = new CheckBox());
            cbPaperPageReOrder.Click += cbPaperPageReOrder_Click;
            paperViewPanel.Children.Add(cbPaperOverMenuHide = new CheckBox());
            cbPaperOverMenuHide.Click += cbPaperOverMenuHide_Click;
            paperViewPanel.Children.Add(cbPaperViewUseOgnImageDefault = new CheckBox());
            cbPaperViewUseOgnImageDefault.Click += cbPaperViewUseOgnImageDefault_Click;

            groupBox1 = new GroupBox();
            StackPanel scrapSettingPanel = CreateGroupPanel(groupBox1, page2);
            scrapSettingPanel.Children.Add(cbScrapToCategoryGroup = new CheckBox());
            cbScrapToCategoryGroup.Click += cbScrapToCategoryGroup_Click;
            scrapSettingPanel.Children.Add(cbScrapGroupSelectWindowEnable = new CheckBox());
            cbScrapGroupSelectWindowEnable.Click += cbScrapGroupSelectWindowEnable_Click;
            scrapSettingPanel.Children.Add(cbOnlineArticleScrapInsertURLEnable = new CheckBox());
            cbOnlineArticleScrapInsertURLEnable.Click += cbOnlineArticleScrapInsertURLEnable_Click;
            scrapSettingPanel.Children.Add(radioSearchArticleViewMode0 = new RadioButton { GroupName = "SearchArticleViewMode" });
            radioSearchArticleViewMode0.Click += radioSearchArticleViewMode0_Click;
            scrapSettingPanel.Children.Add(radioSearchArticleViewMode1 = new RadioButton { GroupName = "SearchArticleViewMode" });
            radioSearchArticleViewMode1.Click += radioSearchArticleViewMode1_Click;
            scrapSettingPanel.Children.Add(cbOnlineSearchArticleReCrawlEnable = new CheckBox());
            cbOnlineSearchArticleReCrawlEnable.Click += cbOnlineSearchArticleReCrawlEnable_Click;
            scrapSettingPanel.Children.Add(cbArticleViewAlignCenterEnable = new CheckBox());
            cbArticleViewAlignCenterEnable.Click += cbArticleViewAlignCenterEnable_Click;
            scrapSettingPanel.Children.Add(cbArticleViewRatioVisible = new CheckBox());
            cbArticleViewRatioVisible.Click += cbArticleViewRatioVisible_Click;
            scrapSettingPanel.Children.Add(cbArticleView1ClickScrapEnable = new CheckBox());
            cbArticleView1ClickScrapEnable.Click += cbArticleView1ClickScrapEnable_Click;
            scrapSettingPanel.Children.Add(cbOnlineArticle2LineTo1Line = new CheckBox());
            cbOnlineArticle2LineTo1Line.Click += cbOnlineArticle2LineTo1Line_Click;
            scrapSettingPanel.Children.Add(cbShowSearchArticleContentsEnable = new CheckBox());
            cbShowSearchArticleContentsEnable.Click += cbShowSearchArticleContentsEnable_Click;
            scrapSettingPanel.Children.Add(cbEnableIncludeDaumArticle = new CheckBox());
            cbEnableIncludeDaumArticle.Click += cbEnableIncludeDaumArticle_Click;

            groupBoxGamma = new GroupBox();
            StackPanel gammaPanel = CreateGroupPanel(groupBoxGamma, page2);
            gammaPanel.Children.Add(tbPaperGammaValue = new CustomDoubleTextbox());
            gammaPanel.Children.Add(btnPaperGammaSetDefault = new Button());
            btnPaperGammaSetDefault.Click += btnPaperGammaSetDefault_Click;
            gammaPanel.Children.Add(radioSearchTypeOrderMode0 = new RadioButton { GroupName = "SearchTypeOrderMode" });
            radioSearchTypeOrderMode0.Click += radioSearchTypeOrderMode0_Click;
            gammaPanel.Children.Add(radioSearchTypeOrderMode1 = new RadioButton { GroupName = "SearchTypeOrderMode" });
            radioSearchTypeOrderMode1.Click += radioSearchTypeOrderMode1_Click;
            gammaPanel.Children.Add(cbOnlieArticleSaveExcelUrlInTitle = new CheckBox());
            cbOnlieArticleSaveExcelUrlInTitle.Checked += cbOnlieArticleSaveExcelUrlInTitle_Checked;
            cbOnlieArticleSaveExcelUrlInTitle.Unchecked += cbOnlieArticleSaveExcelUrlInTitle_Unchecked;
            cbOnlieArticleSaveExcelUrlInTitle.Click += cbOnlieArticleSaveExcelUrlInTitle_Click;
            gammaPanel.Children.Add(cbEnableShortLinkOnExcel = new CheckBox());
            cbEnableShortLinkOnExcel.Click += cbEnableShortLinkOnExcel_Click;
            gammaPanel.Children.Add(ckb_group_article = new CheckBox());
            ckb_group_article.Click += ckb_group_article_Click;
            ckb_group_article.Checked += ckb_group_article_Checked;
            ckb_group_article.Unchecked += ckb_group_article_Unchecked;
            gammaPanel.Children.Add(ckb_group_article_hide = new CheckBox());
            ckb_group_article_hide.Click += ckb_group_article_hide_Click;
            gammaPanel.Children.Add(tb_group_article_title = new TextBox());
            gammaPanel.Children.Add(tb_group_article_content = new TextBox());
            gammaPanel.Children.Add(Separator1 = new Separator());
            gammaPanel.Children.Add(cbSameArticleFilteringDisable = new CheckBox());
            cbSameArticleFilteringDisable.Click += cbSameArticleFilteringDisable_Click;
            gammaPanel.Children.Add(ckb_article_except_keyword1 = new CheckBox());
            ckb_article_except_keyword1.Click += ckb_article_except_keyword1_Click;
            gammaPanel.Children.Add(ckb_article_except_keyword2 = new CheckBox());
            ckb_article_except_keyword2.Click += ckb_article_except_keyword2_Click;
            gammaPanel.Children.Add(ckb_article_except_keyword4 = new CheckBox());
            ckb_article_except_keyword4.Click += ckb_article_except_keyword4_Click;
            gammaPanel.Children.Add(ckb_article_except_keyword3 = new CheckBox());
            ckb_article_except_keyword3.Click += ckb_article_except_keyword3_Click;
            gammaPanel.Children.Add(ckb_article_except2 = new CheckBox());
            ckb_article_except2.Click += ckb_article_except2_Click;
            gammaPanel.Children.Add(ckb_article_except3 = new CheckBox());
            ckb_article_except3.Click += ckb_article_except3_Click;
            gammaPanel.Children.Add(ckb_article_except4 = new CheckBox());
            ckb_article_except4.Click += ckb_article_except4_Click;
            gammaPanel.Children.Add(ckb_article_except_advertisement1 = new CheckBox());
            ckb_article_except_advertisement1.Click += ckb_article_except_advertisement1_Click;
            gammaPanel.Children.Add(ckb_article_except_advertisement2 = new CheckBox());
            ckb_article_except_advertisement2.Click += ckb_article_except_advertisement2_Click;
            gammaPanel.Children.Add(ckb_article_except1 = new CheckBox());
            ckb_article_except1.Click += ckb_article_except1_Click;
            gammaPanel.Children.Add(cb_text_count = new ComboBox());
            cb_text_count.SelectionChanged += cb_text_count_SelectionChanged;

            groupSimilarRelateArticle = new GroupBox();
            StackPanel similarRelatePanel = CreateGroupPanel(groupSimilarRelateArticle, page2);
            similarRelatePanel.Children.Add(cbSimilarRelateArticle = new CheckBox());
            cbSimilarRelateArticle.Click += cbSimilarRelateArticle_Click;

            // 지면 편집 탭
            tabItem3 = new TabItem();
            tabControl1.Items.Add(tabItem3);
            StackPanel page3 = CreateTabPage(tabItem3);

            groupBoxEditPageSetting = new GroupBox();
            StackPanel editPagePanel = CreateGroupPanel(groupBoxEditPageSetting, page3);
            editPagePanel.Children.Add(cbDefaultPageRotate = new CheckBox());
            cbDefaultPageRotate.Click += cbDefaultPageRotate_Click;
            editPagePanel.Children.Add(cbRotateWhenLandscapeArticleToPage = new CheckBox());
            cbRotateWhenLandscapeArticleToPage.Click += cbRotateWhenLandscapeArticleToPage_Click;
            editPagePanel.Children.Add(cbScrapPageCenerMarkEnable = new CheckBox());
            cbScrapPageCenerMarkEnable.Click += cbScrapPageCenerMarkEnable_Click;
            editPagePanel.Children.Add(ceScrapPageOffsetRectColor = new PopupColorEdit());
            ceScrapPageOffsetRectColor.ColorChanged += ceScrapPageOffsetRectColor_ColorChanged;
            ceScrapPageOffsetRectColor.PopupClosed += ceScrapPageOffsetRectColor_PopupClosed;
            editPagePanel.Children.Add(tbOffsetLeft = new IntTextbox());
            editPagePanel.Children.Add(tbOffsetTop = new IntTextbox());
            editPagePanel.Children.Add(tbOffsetRight = new IntTextbox());
            editPagePanel.Children.Add(tbOffsetBottom = new IntTextbox());
            editPagePanel.Children.Add(ceArticleOutlineOnPage = new PopupColorEdit());
            ceArticleOutlineOnPage.ColorChanged += ceArticleOutlineOnPage_ColorChanged;
            ceArticleOutlineOnPage.PopupClosed += ceArticleOutlineOnPage_PopupClosed;
            editPagePanel.Children.Add(tbArticleOutlineThicknessOnPage = new IntTextbox());
            editPagePanel.Children.Add(btnSetDefaultScrapPageBackground = new Button());
            btnSetDefaultScrapPageBackground.Click += btnSetDefaultScrapPageBackground_Click;
            editPagePanel.Children.Add(btnResetDefaultScrapPageBackground = new Button());
            btnResetDefaultScrapPageBackground.Click += btnResetDefaultScrapPageBackground_Click;
            editPagePanel.Children.Add(radioDefaultArticleHAlignMode0 = new RadioButton { GroupName = "ArticleHAlign" });
            radioDefaultArticleHAlignMode0.Click += radioDefaultArticleHAlignMode0_Click;
            editPagePanel.Children.Add(radioDefaultArticleHAlignMode1 = new RadioButton { GroupName = "ArticleHAlign" });
            radioDefaultArticleHAlignMode1.Click += radioDefaultArticleHAlignMode1_Click;
            editPagePanel.Children.Add(radioDefaultArticleHAlignMode2 = new RadioButton { GroupName = "ArticleHAlign" });
            radioDefaultArticleHAlignMode2.Click += radioDefaultArticleHAlignMode2_Click;
            editPagePanel.Children.Add(radioDefaultArticleVAlignMode0 = new RadioButton { GroupName = "ArticleVAlign" });
            radioDefaultArticleVAlignMode0.Click += radioDefaultArticleVAlignMode0_Click;
            editPagePanel.Children.Add(radioDefaultArticleVAlignMode1 = new RadioButton { GroupName = "ArticleVAlign" });
            radioDefaultArticleVAlignMode1.Click += radioDefaultArticleVAlignMode1_Click;
            editPagePanel.Children.Add(radioDefaultArticleVAlignMode2 = new RadioButton { GroupName = "ArticleVAlign" });
            radioDefaultArticleVAlignMode2.Click += radioDefaultArticleVAlignMode2_Click;
            editPagePanel.Children.Add(radioArticleMoveHotkeyMode0 = new RadioButton { GroupName = "ArticleMoveHotkeyMode" });
            radioArticleMoveHotkeyMode0.Click += radioArticleMoveHotkeyMode0_Click;
            editPagePanel.Children.Add(radioArticleMoveHotkeyMode1 = new RadioButton { GroupName = "ArticleMoveHotkeyMode" });
            radioArticleMoveHotkeyMode1.Click += radioArticleMoveHotkeyMode1_Click;

            // 전체 편집 탭
            tabItem7 = new TabItem();
            tabControl1.Items.Add(tabItem7);
            StackPanel page7 = CreateTabPage(tabItem7);

            page7.Children.Add(radioArticleDoubleClickFunc0 = new RadioButton { GroupName = "ArticleDoubleClickFunc" });
            radioArticleDoubleClickFunc0.Click += radioArticleDoubleClickFunc0_Click;
            page7.Children.Add(radioArticleDoubleClickFunc1 = new RadioButton { GroupName = "ArticleDoubleClickFunc" });
            radioArticleDoubleClickFunc1.Click += radioArticleDoubleClickFunc1_Click;
            page7.Children.Add(cbScrapPageDropModeSelectEnable = new CheckBox());
            cbScrapPageDropModeSelectEnable.Click += cbScrapPageDropModeSelectEnable_Click;
            page7.Children.Add(cbOnPaperArticleOutlineDrawEnable = new CheckBox());
            cbOnPaperArticleOutlineDrawEnable.Click += cbOnPaperArticleOutlineDrawEnable_Click;
            page7.Children.Add(cbDisableMagneticMoveOnScrapPage = new CheckBox());
            cbDisableMagneticMoveOnScrapPage.Click += cbDisableMagneticMoveOnScrapPage_Click;
            page7.Children.Add(cbShowResizingArticleContents = new CheckBox());
            cbShowResizingArticleContents.Click += cbShowResizingArticleContents_Click;
            page7.Children.Add(cbEnableUseOrgArticleImageOnMultiEdit = new CheckBox());
            cbEnableUseOrgArticleImageOnMultiEdit.Click += cbEnableUseOrgArticleImageOnMultiEdit_Click;
            page7.Children.Add(cbEnableOnlineArticleMakeOldMode = new CheckBox());
            cbEnableOnlineArticleMakeOldMode.Click += cbEnableOnlineArticleMakeOldMode_Click;
            page7.Children.Add(cbExtentedArticleExMediaEnable = new CheckBox());
            cbExtentedArticleExMediaEnable.Click += cbExtentedArticleExMediaEnable_Click;
            page7.Children.Add(cbOnlineArticleTimePrintEnable = new CheckBox());
            cbOnlineArticleTimePrintEnable.Click += cbOnlineArticleTimePrintEnable_Click;

            groupBoxRelatedArticleSetting = new GroupBox();
            StackPanel relatedArticlePanel = CreateGroupPanel(groupBoxRelatedArticleSetting, page7);
            relatedArticlePanel.Children.Add(cbRelatedArticlePlacementEnable = new CheckBox());
            cbRelatedArticlePlacementEnable.Click += cbRelatedArticlePlacementEnable_Click;
            relatedArticlePanel.Children.Add(cbRelatedArticleContentsEnable = new CheckBox());
            cbRelatedArticleContentsEnable.Click += cbRelatedArticleContentsEnable_Click;
            relatedArticlePanel.Children.Add(cbEnableOnlineArticleAutoSplit = new CheckBox());
            cbEnableOnlineArticleAutoSplit.Click += cbEnableOnlineArticleAutoSplit_Click;
            cbEnableOnlineArticleAutoSplit.Checked += cbEnableOnlineArticleAutoSplit_Checked;
            cbEnableOnlineArticleAutoSplit.Unchecked += cbEnableOnlineArticleAutoSplit_Unchecked;
            relatedArticlePanel.Children.Add(cbExtentedArticleAlignUsePaperArticleAlignMode = new CheckBox());
            cbExtentedArticleAlignUsePaperArticleAlignMode.Click += cbExtentedArticleAlignUsePaperArticleAlignMode_Click;
            cbExtentedArticleAlignUsePaperArticleAlignMode.Checked += cbExtentedArticleAlignUsePaperArticleAlignMode_Checked;
            cbExtentedArticleAlignUsePaperArticleAlignMode.Unchecked += cbExtentedArticleAlignUsePaperArticleAlignMode_Unchecked;
            relatedArticlePanel.Children.Add(tbExtentedArticleMaxWidthSizeRatio = new IntTextbox());

            gbOnlineArticleVAlign = new GroupBox();
            StackPanel onlineVAlignPanel = CreateGroupPanel(gbOnlineArticleVAlign, page7);
            onlineVAlignPanel.Children.Add(cbEnableOnlineArticleVAlign = new CheckBox());
            cbEnableOnlineArticleVAlign.Click += cbEnableOnlineArticleVAlign_Click;
            cbEnableOnlineArticleVAlign.Checked += cbEnableOnlineArticleVAlign_Checked;
            cbEnableOnlineArticleVAlign.Unchecked += cbEnableOnlineArticleVAlign_Unchecked;
            onlineVAlignPanel.Children.Add(radioDefaultOnlineArticleVAlignMode0 = new RadioButton { GroupName = "OnlineArticleVAlign" });
            radioDefaultOnlineArticleVAlignMode0.Click += radioDefaultOnlineArticleVAlignMode0_Click;
            onlineVAlignPanel.Children.Add(radioDefaultOnlineArticleVAlignMode1 = new RadioButton { GroupName = "OnlineArticleVAlign" });
            radioDefaultOnlineArticleVAlignMode1.Click += radioDefaultOnlineArticleVAlignMode1_Click;
            onlineVAlignPanel.Children.Add(radioDefaultOnlineArticleVAlignMode2 = new RadioButton { GroupName = "OnlineArticleVAlign" });
            radioDefaultOnlineArticleVAlignMode2.Click += radioDefaultOnlineArticleVAlignMode2_Click;

            // 업로드 탭
            tabItem6 = new TabItem();
            tabControl1.Items.Add(tabItem6);
            StackPanel page6 = CreateTabPage(tabItem6);

            groupBoxPremiumUploadSetting = new GroupBox();
            StackPanel premiumUploadPanel = CreateGroupPanel(groupBoxPremiumUploadSetting, page6);
            premiumUploadPanel.Children.Add(cbPremiumUploadHeaderServerMakeEnable = new CheckBox());
            cbPremiumUploadHeaderServerMakeEnable.Click += cbPremiumUploadHeaderServerMakeEnable_Click;
            premiumUploadPanel.Children.Add(cbPremiumUploadHeaderFileEnable = new CheckBox());
            cbPremiumUploadHeaderFileEnable.Click += cbPremiumUploadHeaderFileEnable_Click;
            premiumUploadPanel.Children.Add(cbPremiumUploadExArticleHtmlUploadEnable = new CheckBox());
            cbPremiumUploadExArticleHtmlUploadEnable.Click += cbPremiumUploadExArticleHtmlUploadEnable_Click;
            premiumUploadPanel.Children.Add(cbPremiumUploadExArticleOrgImageUploadEnable = new CheckBox());
            cbPremiumUploadExArticleOrgImageUploadEnable.Click += cbPremiumUploadExArticleOrgImageUploadEnable_Click;
            premiumUploadPanel.Children.Add(cbPremiumUploadArticleFileParallelDisable = new CheckBox());
            cbPremiumUploadArticleFileParallelDisable.Click += cbPremiumUploadArticleFileParallelDisable_Click;

            // 저장 및 인쇄 탭
            tabItem4 = new TabItem();
            tabControl1.Items.Add(tabItem4);
            StackPanel page4 = CreateTabPage(tabItem4);

            page4.Children.Add(cbEnableScrapPageSaveToArticleTitle = new CheckBox());
            cbEnableScrapPageSaveToArticleTitle.Click += cbEnableScrapPageSaveToArticleTitle_Click;
            page4.Children.Add(cbDisableScrapArticleHighlightDataWhenSaveOrPrint = new CheckBox());
            cbDisableScrapArticleHighlightDataWhenSaveOrPrint.Click += cbDisableScrapArticleHighlightDataWhenSaveOrPrint_Click;
            page4.Children.Add(radioArticleFileNameMode0 = new RadioButton { GroupName = "ArticleFileNameMode" });
            radioArticleFileNameMode0.Click += radioArticleFileNameMode0_Click;
            page4.Children.Add(radioArticleFileNameMode1 = new RadioButton { GroupName = "ArticleFileNameMode" });
            radioArticleFileNameMode1.Click += radioArticleFileNameMode1_Click;
            page4.Children.Add(radioArticleFileNameMode2 = new RadioButton { GroupName = "ArticleFileNameMode" });
            radioArticleFileNameMode2.Click += radioArticleFileNameMode2_Click;
            page4.Children.Add(radioArticleFileNameMode3 = new RadioButton { GroupName = "ArticleFileNameMode" });
            radioArticleFileNameMode3.Click += radioArticleFileNameMode3_Click;
            page4.Children.Add(tbCustomArticleFileName = new TextBox());
            tbCustomArticleFileName.GotKeyboardFocus += tbCustomArticleFileName_GotKeyboardFocus;
            page4.Children.Add(cbArticleSaveFileNameIndexEnable = new CheckBox());
            cbArticleSaveFileNameIndexEnable.Click += cbArticleSaveFileNameIndexEnable_Click;
            page4.Children.Add(ceArticleOutline = new PopupColorEdit());
            ceArticleOutline.ColorChanged += ceArticleOutline_ColorChanged;
            ceArticleOutline.PopupClosed += ceArticleOutline_PopupClosed;
            page4.Children.Add(tbArticleOutlineThickness = new NumTextBox());
            page4.Children.Add(cbArticleOutlineMargin = new ComboBox());
            cbArticleOutlineMargin.SelectionChanged += cbArticleOutlineMargin_SelectionChanged;
            page4.Children.Add(cbArticleSaveOutlineEnable = new CheckBox());
            cbArticleSaveOutlineEnable.Click += cbArticleSaveOutlineEnable_Click;
            page4.Children.Add(cbEnableArticlePrintAutoRotatePaper = new CheckBox());
            cbEnableArticlePrintAutoRotatePaper.Click += cbEnableArticlePrintAutoRotatePaper_Click;
            page4.Children.Add(cbEnableOnlineArticlePrintAlignTop = new CheckBox());
            cbEnableOnlineArticlePrintAlignTop.Click += cbEnableOnlineArticlePrintAlignTop_Click;

            groupBox_Copy = new GroupBox();
            StackPanel coverTablePanel = CreateGroupPanel(groupBox_Copy, page4);
            coverTablePanel.Children.Add(btnCoverSetting = new Button());
            btnCoverSetting.Click += btnCoverSetting_Click;
            coverTablePanel.Children.Add(btnTableSetting = new Button());
            btnTableSetting.Click += btnTableSetting_Click;

            groupBox_PageNumber = new GroupBox();
            StackPanel pageNumberPanel = CreateGroupPanel(groupBox_PageNumber, page4);
            gbPageNumberFormat = new GroupBox();
            StackPanel pageNumberFormatPanel = CreateGroupPanel(gbPageNumberFormat, pageNumberPanel);
            pageNumberFormatPanel.Children.Add(rdX = new RadioButton { GroupName = "PageNumberFormat" });
            rdX.Click += rdX_Click;
            pageNumberFormatPanel.Children.Add(rdXX = new RadioButton { GroupName = "PageNumberFormat" });
            rdXX.Click += rdXX_Click;
            gbPageNumberMargin = new GroupBox();
            StackPanel pageNumberMarginPanel = CreateGroupPanel(gbPageNumberMargin, pageNumberPanel);
            pageNumberMarginPanel.Children.Add(tbPageNumberMarginValue = new IntTextbox());
            tbPageNumberMarginValue.TextChanged += tbPageNumberMarginValue_TextChanged;

            // 기사 발송 탭
            tabItem5 = new TabItem();
            tabControl1.Items.Add(tabItem5);
            StackPanel page5 = CreateTabPage(tabItem5);

            tcAutoMailSet = new TabControl();
            tcAutoMailSet.SelectionChanged += tcAutoMailSet_SelectionChanged;
            page5.Children.Add(tcAutoMailSet);

            TabItem autoMailSettingTab = new TabItem();
            tcAutoMailSet.Items.Add(autoMailSettingTab);
            StackPanel autoMailSettingPanel = CreateTabPage(autoMailSettingTab);

            autoMailSettingPanel.Children.Add(tbAutoMailReceiverMail = new TextBox { AcceptsReturn = true });
            autoMailSettingPanel.Children.Add(btnAutoMailSetReceiverMail = new Button());
            btnAutoMailSetReceiverMail.Click += btnAutoMailSetReceiverMail_Click;
            autoMailSettingPanel.Children.Add(tbAutoMailSenderName = new TextBox());
            autoMailSettingPanel.Children.Add(tbAutoMailTitle = new TextBox());
            autoMailSettingPanel.Children.Add(ccbSendTimes = new Xceed.Wpf.Toolkit.CheckComboBox());
            autoMailSettingPanel.Children.Add(btnSyncAutoSearchKeyword = new Button());
            btnSyncAutoSearchKeyword.Click += btnSyncAutoSearchKeyword_Click;
            autoMailSettingPanel.Children.Add(tbLastSyncDatetime = new TextBlock());
            autoMailSettingPanel.Children.Add(btnAutoMailSearchCustomSet = new Button());
            btnAutoMailSearchCustomSet.Click += btnAutoMailSearchCustomSet_Click;
            autoMailSettingPanel.Children.Add(cbTargetKeyword = new CheckBox());
            cbTargetKeyword.Click += cbTargetKeyword_Click;
            autoMailSettingPanel.Children.Add(cbTargetReporter = new CheckBox());
            cbTargetReporter.Click += cbTargetReporter_Click;
            autoMailSettingPanel.Children.Add(cbTargeCustom = new CheckBox());
            cbTargeCustom.Click += cbTargeCustom_Click;
            cbTargeCustom.Checked += cbTargeCustom_Checked;
            cbTargeCustom.Unchecked += cbTargeCustom_Unchecked;
            autoMailSettingPanel.Children.Add(tbTopImageFileName = new TextBox());
            autoMailSettingPanel.Children.Add(btnTopImageFileSet = new Button());
            btnTopImageFileSet.Click += btnTopImageFileSet_Click;
            autoMailSettingPanel.Children.Add(btnTopImageFileDel = new Button());
            btnTopImageFileDel.Click += btnTopImageFileDel_Click;
            autoMailSettingPanel.Children.Add(tbBottomImageFileName = new TextBox());
            autoMailSettingPanel.Children.Add(btnBottomImageFileSet = new Button());
            btnBottomImageFileSet.Click += btnBottomImageFileSet_Click;
            autoMailSettingPanel.Children.Add(btnBottomImageFileDel = new Button());
            btnBottomImageFileDel.Click += btnBottomImageFileDel_Click;
            autoMailSettingPanel.Children.Add(cbIncContentHead = new CheckBox());
            cbIncContentHead.Click += cbIncContentHead_Click;
            autoMailSettingPanel.Children.Add(cbIncContentTable = new CheckBox());
            cbIncContentTable.Click += cbIncContentTable_Click;
            autoMailSettingPanel.Children.Add(tbRejectNum = new TextBox());
            autoMailSettingPanel.Children.Add(tbRejectEmail = new TextBox());
            autoMailSettingPanel.Children.Add(cbAutoMailServiceDisable = new CheckBox());
            cbAutoMailServiceDisable.Checked += cbAutoMailServiceDisable_Checked;
            cbAutoMailServiceDisable.Unchecked += cbAutoMailServiceDisable_Unchecked;
            autoMailSettingPanel.Children.Add(btnAutoMailPreview = new Button());
            btnAutoMailPreview.Click += btnAutoMailPreview_Click;
            autoMailSettingPanel.Children.Add(btnAutoMailSettingSave = new Button());
            btnAutoMailSettingSave.Click += btnAutoMailSettingSave_Click;

            TabItem userSendMailTab = new TabItem();
            tcAutoMailSet.Items.Add(userSendMailTab);
            StackPanel userSendMailPanel = CreateTabPage(userSendMailTab);

            userSendMailPanel.Children.Add(tbUserSendReceiverMails = new TextBlock());
            userSendMailPanel.Children.Add(tbUserSenderName = new TextBlock());
            userSendMailPanel.Children.Add(labelRejectNum = new Label());
            userSendMailPanel.Children.Add(labelRejectMail = new Label());
            userSendMailPanel.Children.Add(dtpUserSendMailSearchStart = new Xceed.Wpf.Toolkit.DateTimePicker());
            userSendMailPanel.Children.Add(dtpUserSendMailSearchEnd = new Xceed.Wpf.Toolkit.DateTimePicker());
            userSendMailPanel.Children.Add(btnUserSendMailPreview = new Button());
            btnUserSendMailPreview.Click += btnUserSendMailPreview_Click;
            userSendMailPanel.Children.Add(btnUserSendMailSend = new Button());
            btnUserSendMailSend.Click += btnUserSendMailSend_Click;

            TabItem mailGroupTab = new TabItem();
            tcAutoMailSet.Items.Add(mailGroupTab);
            StackPanel mailGroupPanel = CreateTabPage(mailGroupTab);

            mailGroupPanel.Children.Add(tbAutoMailGroupAdd = new TextBox());
            mailGroupPanel.Children.Add(btnAutoMailGroupAdd = new Button());
            btnAutoMailGroupAdd.Click += btnAutoMailGroupAdd_Click;
            mailGroupPanel.Children.Add(lbAutoMailGroup = new ListView());
            lbAutoMailGroup.SelectionChanged += lbAutoMailGroup_SelectionChanged;
            mailGroupPanel.Children.Add(btnSelectedMailGroupDel = new Button());
            btnSelectedMailGroupDel.Click += btnSelectedMailGroupDel_Click;
            mailGroupPanel.Children.Add(tbAutoMailNameAdd = new TextBox());
            mailGroupPanel.Children.Add(tbAutoMailAddrAdd = new TextBox());
            mailGroupPanel.Children.Add(btnAutoMailAdd = new Button());
            btnAutoMailAdd.Click += btnAutoMailAdd_Click;
            mailGroupPanel.Children.Add(lbAutoMailAddr = new ListView());
            mailGroupPanel.Children.Add(cbSelectMailGroup = new ComboBox());
            mailGroupPanel.Children.Add(btnSelectMailGroupMove = new Button());
            btnSelectMailGroupMove.Click += btnSelectMailGroupMove_Click;
            mailGroupPanel.Children.Add(btnSelectedMailAddrDel = new Button());
            btnSelectedMailAddrDel.Click += btnSelectedMailAddrDel_Click;

            // 하단 버튼
            buttonPanel.Children.Add(btnResetSetting = new Button());
            btnResetSetting.Click += btnResetSetting_Click;
            buttonPanel.Children.Add(btnClose = new Button());
            btnClose.Click += btnClose_Click;

            this.Content = rootPanel;
        }

        #endregion

    }
}
