/*
 * Builds the right-click menu for one clipping on a scrap page and runs every action on it. The
 * constructor binds a few entries to that clipping's properties, then shows or hides entries
 * according to the parent article's mode. ContextMenu_Opened runs each time the menu opens. It
 * refines visibility and enablement from the current selection and records whether the menu sits
 * inside a single or a multi editor (bSingle/bMulti). It also fills the custom size box and
 * captures the mouse position. Click handlers use those flags to pick an action-log code, then act
 * either on the clipping the menu was built for or on every clipping in
 * ScrapPageUtil.colSelectedFennevelArticles, so they rely on Opened having run first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;

namespace TelriTix
{
    public partial class FennevelArticleContextMenu : ContextMenu
    {
        #region 클래스 멤버 변수 선언 및 초기화

        /// <summary>
        /// Owner window whose ui and setting objects drive mode-dependent entries, file naming, INI
        /// scope and dialog ownership; the constructor dereferences it, so it must not be null.
        /// </summary>
        public MainWindow mainWindow = null;

        /// <summary>
        /// Mouse position in device-independent units, refreshed on every open; (0,0) is treated as
        /// "not yet captured", and SetGammaValue_Click then measures the position itself.
        /// </summary>
        Point mousePt = new Point(0, 0);

        /// <summary>
        /// The clipping this menu was created for; single-target actions (view, edit, highlight,
        /// gamma, save, print, cut cancel, ordering) use it even when more clippings are selected.
        /// </summary>
        private FennevelArticle fennevelArticle = null; // 선택된 FennevelArticle

        /// <summary>
        /// Parent article's mode, read once in the constructor; later changes to the article's mode
        /// do not re-run the visibility matrix below.
        /// </summary>
        private ArticleMode nArticleMode;


        /// <summary>
        /// 선택된 기사의 개수가 하나인지 여부
        /// </summary>
        bool bSingle = false;

        /// <summary>
        /// 선택된 기사의 개수가 하나 이상인지 여부
        /// </summary>
        bool bMulti = false;

        /// <summary>
        /// 기사(들)의 기사정보 표시 여부
        /// </summary>
        bool FennevelArticleDataShow = true;

        #endregion

        #region 생성자 (초기화)
        /// <summary>
        /// 기사 컨텍스트 메뉴를 초기화한다.
        /// </summary>
        /// <param name="_mainWindow">부모 MainWindow 창</param>
        /// <param name="_fennevelArticle">대상 기사</param>
        public FennevelArticleContextMenu(MainWindow _mainWindow, FennevelArticle _fennevelArticle)
        {
            // InitializeComponent must come first, because every named menu item used below
            // (ShowHighlight, CancelFennevelArticleCut and so on) is created by it.
            InitializeComponent();

            mainWindow = _mainWindow;

            fennevelArticle = _fennevelArticle;

            // IsChecked follows the clipping's bShowHighlight, so the check mark stays right after
            // ShowHighlight_Click flips the flag, without any code here touching IsChecked.
            Binding bindingShowHighlight = new Binding("bShowHighlight");
            bindingShowHighlight.Source = fennevelArticle;
            ShowHighlight.SetBinding(MenuItem.IsCheckedProperty, bindingShowHighlight);

            // The cancel-cut entry depends on two sources, the cut rectangle and the list of cut
            // rectangles, so a MultiBinding re-evaluates its enabled state when either one
            // changes.
            MultiBinding multibindingCancelArticleCut = new MultiBinding();
            Binding bindingShowrectArticleCut = new Binding("rectArticleCut");
            bindingShowrectArticleCut.Source = fennevelArticle;
            multibindingCancelArticleCut.Bindings.Add(bindingShowrectArticleCut);
            Binding bindingShowcolCuttedRect = new Binding("colCuttedRect");
            bindingShowcolCuttedRect.Source = fennevelArticle;
            multibindingCancelArticleCut.Bindings.Add(bindingShowcolCuttedRect);
            // The converter receives the values in the order the bindings were added:
            // rectArticleCut first, colCuttedRect second.
            multibindingCancelArticleCut.Converter = new CancelFennevelArticleCutIsEnabledbyrectArticleCut();
            CancelFennevelArticleCut.SetBinding(MenuItem.IsEnabledProperty, multibindingCancelArticleCut);

            // The auto-scrap entry is enabled from rectArticleCut alone, through its own
            // converter.
            Binding bindingShowAutoScrapFennevelArticleCuted = new Binding("rectArticleCut");
            bindingShowAutoScrapFennevelArticleCuted.Source = fennevelArticle;
            bindingShowAutoScrapFennevelArticleCuted.Converter = new AutoScrapFennevelArticleCutedIsEnabledbyrectArticleCut();
            AutoScrapFennevelArticleCuted.SetBinding(MenuItem.IsEnabledProperty, bindingShowAutoScrapFennevelArticleCuted);

            // The chain below sets entry visibility per mode; any entry not touched in a branch
            // keeps the visibility it was given in the XAML.
            nArticleMode = fennevelArticle.ParentArticle.nArticleMode;
            if ((nArticleMode == ArticleMode.PaperArticle) || (nArticleMode == ArticleMode.CropPaperArticle))
            {
                ViewFennevelArticleMedia.Visibility = Visibility.Visible;
                // The logo entry appears only for paper and crop-paper modes and only when the UI
                // flag bAddExLogo is set; otherwise it keeps its XAML visibility.
                if (mainWindow.ui.bAddExLogo) AddExMediaLogo.Visibility = Visibility.Visible;
                SetGammaValue.Visibility = Visibility.Visible;
                // Keyword highlighting is offered only for plain paper articles; crop-paper
                // articles get the gamma and custom highlight entries but not this one.
                if (nArticleMode == ArticleMode.PaperArticle)
                {
                    SetHighlightKeyword.Visibility = Visibility.Visible;
                }
                else
                {
                    SetHighlightKeyword.Visibility = Visibility.Collapsed;
                }
                Separator8.Visibility = Visibility.Visible;
                SetArticleUserURLLink.Visibility = Visibility.Visible;
                SetCustomHighlight.Visibility = Visibility.Visible;
            }
            else if ((nArticleMode == ArticleMode.OnlineArticle) || (nArticleMode == ArticleMode.UserMakeArticle) || (nArticleMode == ArticleMode.AirNewsArticle))
            {
                // Online, user-made and AirNews articles: article-info entries and the
                // original-media entry are hidden, while the generic edit and image-edit entries
                // are shown.
                ShowHideFennevelArticleData.Visibility = Visibility.Collapsed;
                ShowFennevelArticleDataSetting.Visibility = Visibility.Collapsed;
                ShowHighlight.Visibility = Visibility.Visible;
                ViewFennevelArticleMedia.Visibility = Visibility.Collapsed;
                EditUserArticle.Visibility = Visibility.Visible;
                EditArticleImg.Visibility = Visibility.Visible;
                SetHighlightKeyword.Visibility = Visibility.Collapsed;
                SetGammaValue.Visibility = Visibility.Collapsed;
                Separator8.Visibility = Visibility.Collapsed;
                SetArticleUserURLLink.Visibility = Visibility.Collapsed;
                SetCustomHighlight.Visibility = Visibility.Visible;
            }
            else if (nArticleMode == ArticleMode.TextBoxArticle)
            {
                // Text-box articles keep almost nothing of the image tools; they gain the text-box
                // editor, the save-as-template entry and the URL link entry.
                AutoCenterArrange.Visibility = Visibility.Collapsed;
                AutoPaperArrange.Visibility = Visibility.Collapsed;
                StaticResizing.Visibility = Visibility.Collapsed;
                ViewFennevelArticle.Visibility = Visibility.Collapsed;
                ViewFennevelArticleMedia.Visibility = Visibility.Collapsed;
                ShowHideFennevelArticleData.Visibility = Visibility.Collapsed;
                ShowFennevelArticleDataSetting.Visibility = Visibility.Collapsed;
                ShowHighlight.Visibility = Visibility.Collapsed;
                AutoScrapFennevelArticleCuted.Visibility = Visibility.Collapsed;
                CancelFennevelArticleCut.Visibility = Visibility.Collapsed;
                ScrapFennevelArticleSave.Visibility = Visibility.Collapsed;
                ScrapFennevelArticlePrint.Visibility = Visibility.Collapsed;
                EditTextBoxArticle.Visibility = Visibility.Visible;
                AddTextTemplate.Visibility = Visibility.Visible;
                Separator8.Visibility = Visibility.Visible;
                SetArticleUserURLLink.Visibility = Visibility.Visible;
                SetHighlightKeyword.Visibility = Visibility.Collapsed;
                SetGammaValue.Visibility = Visibility.Collapsed;
                SetCustomHighlight.Visibility = Visibility.Collapsed;
            }
            else if (nArticleMode == ArticleMode.ImageArticle)
            {
                // Image articles show the article-info and highlight entries but none of the
                // paper-only ones (media view, keyword highlight, gamma).
                ViewFennevelArticleMedia.Visibility = Visibility.Collapsed;
                ShowHideFennevelArticleData.Visibility = Visibility.Visible;
                ShowFennevelArticleDataSetting.Visibility = Visibility.Visible;
                ShowHighlight.Visibility = Visibility.Visible;
                EditTextBoxArticle.Visibility = Visibility.Collapsed;
                Separator8.Visibility = Visibility.Visible;
                SetArticleUserURLLink.Visibility = Visibility.Visible;
                SetHighlightKeyword.Visibility = Visibility.Collapsed;
                SetGammaValue.Visibility = Visibility.Collapsed;
                SetCustomHighlight.Visibility = Visibility.Visible;
            } else if (nArticleMode == ArticleMode.AefCompatibleArticle)
            {
                // This mode hides every info, highlight, link and gamma entry and exposes only the
                // two edit entries.
                ViewFennevelArticleMedia.Visibility = Visibility.Collapsed;
                ShowHideFennevelArticleData.Visibility = Visibility.Collapsed;
                ShowFennevelArticleDataSetting.Visibility = Visibility.Collapsed;
                ShowHighlight.Visibility = Visibility.Collapsed;
                EditTextBoxArticle.Visibility = Visibility.Collapsed;
                Separator8.Visibility = Visibility.Collapsed;
                SetArticleUserURLLink.Visibility = Visibility.Collapsed;
                SetHighlightKeyword.Visibility = Visibility.Collapsed;
                SetGammaValue.Visibility = Visibility.Collapsed;

                EditUserArticle.Visibility = Visibility.Visible;
                EditArticleImg.Visibility = Visibility.Visible;

                SetCustomHighlight.Visibility = Visibility.Collapsed;

            }
            else
            {
                // Any other mode falls back to a minimal menu: arranging, sizing, viewing,
                // highlighting, cutting, saving and printing are all hidden.
                AutoCenterArrange.Visibility = Visibility.Collapsed;
                AutoPaperArrange.Visibility = Visibility.Collapsed;
                StaticResizing.Visibility = Visibility.Collapsed;
                ViewFennevelArticle.Visibility = Visibility.Collapsed;
                ViewFennevelArticleMedia.Visibility = Visibility.Collapsed;
                Separator8.Visibility = Visibility.Collapsed;
                SetArticleUserURLLink.Visibility = Visibility.Collapsed;
                ShowHighlight.Visibility = Visibility.Collapsed;
                AutoScrapFennevelArticleCuted.Visibility = Visibility.Collapsed;
                CancelFennevelArticleCut.Visibility = Visibility.Collapsed;
                ScrapFennevelArticleSave.Visibility = Visibility.Collapsed;
                ScrapFennevelArticlePrint.Visibility = Visibility.Collapsed;
                SetHighlightKeyword.Visibility = Visibility.Collapsed;
                SetGammaValue.Visibility = Visibility.Collapsed;
                SetCustomHighlight.Visibility = Visibility.Collapsed;
            }

            // A non-empty premium ID makes the hide-in-viewer toggle available; with no ID the
            // entry is collapsed whatever the mode.
            if (mainWindow.ui.strPremiumID != "")
            {
                HideInPremiumViewer.Visibility = Visibility.Visible;
            }
            else
            {
                HideInPremiumViewer.Visibility = Visibility.Collapsed;
            }

            // 축소 뷰라면 형광펜, 로고, 감마 메뉴를 제공하지 않는다.
            if (fennevelArticle.IsThumbMode)
            {
                // Runs after the mode chain, so thumbnail mode overrides any Visible set above for
                // these five entries.
                this.ShowHighlight.Visibility = Visibility.Collapsed;
                this.SetHighlightKeyword.Visibility = Visibility.Collapsed;
                this.AddExMediaLogo.Visibility = Visibility.Collapsed;
                this.SetGammaValue.Visibility = Visibility.Collapsed;
                this.SetCustomHighlight.Visibility = Visibility.Collapsed;
            }

            // The related-articles entry exists only for articles that carry a SubArticle list;
            // Opened re-checks this for single selections and hides it for multiple ones.
            if (fennevelArticle.ParentArticle.SubArticle != null)
            {
                GroupArticleAdd.Visibility = Visibility.Visible;
            }
            else
            {
                GroupArticleAdd.Visibility = Visibility.Collapsed;
            }
        }
        #endregion


        /// <summary>
        /// Runs automatic placement with centre alignment on every selected clipping, honouring the
        /// page's auto-rotate setting; the third argument is passed as false.
        /// </summary>
        private void AutoCenterArrange_Click(object sender, RoutedEventArgs e)
        {
            if (bSingle)
            {
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0038");
            }
            else if (bMulti)
            {
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0030");                
            }
            // The loop variable shadows the field of the same name, so each iteration works on the
            // selected clipping, not the one the menu was built for.
            foreach (FennevelArticle fennevelArticle in ScrapPageUtil.colSelectedFennevelArticles)
            {
                fennevelArticle.AutoArrange(mainWindow.setting.bAutoRotatePage, FennevelArticleAutoAlign.Center, false);
            }
        }

        /// <summary>
        /// Same as AutoCenterArrange_Click but with paper alignment.
        /// </summary>
        private void AutoPaperArrange_Click(object sender, RoutedEventArgs e)
        {
            if (bSingle)
            {
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0039");
            } else if (bMulti)
            {
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0031");
            }
            foreach (FennevelArticle fennevelArticle in ScrapPageUtil.colSelectedFennevelArticles)
            {
                fennevelArticle.AutoArrange(mainWindow.setting.bAutoRotatePage, FennevelArticleAutoAlign.Paper, false);
            }
        }

        /// <summary>
        /// Handles the fixed-percentage entries whose header text is the percentage, such as "50%";
        /// headers that are not strings are ignored.
        /// </summary>
        private void ChangeFennevelArticleSize_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                if (menuItem.Header is string)
                {
                    string strHeader = (string)menuItem.Header;
                    strHeader = strHeader.Replace("%", "");
                    double percentage = Convert.ToDouble(strHeader);
                    if (bSingle)
                    {
                        Log4NetUtil.ActionLogWriteToFile("E-026-C-0036");
                    } else if (bMulti)
                    {
                        Log4NetUtil.ActionLogWriteToFile("E-033-C-0028");
                    }
                    foreach (FennevelArticle fennevelArticle in ScrapPageUtil.colSelectedFennevelArticles)
                    {
                        // Size is always derived from the article's original pixel size, not the
                        // current one, so repeated clicks do not compound: an 800x600 original at
                        // 50% becomes 400x300 every time.
                        fennevelArticle.sizeOnPagePixel = new Size(fennevelArticle.ParentArticle.sizeOrgPixel.Width * percentage / 100, fennevelArticle.ParentArticle.sizeOrgPixel.Height * percentage / 100);
                    }
                }
            }
        }


        /// <summary>
        /// Reads the percentage typed in tbCustomArticleSize and applies it to all selected
        /// clippings; every invalid input ends with the same "enter a number between 5 and 200"
        /// message and no change.
        /// </summary>
        private void SetCustomArticleSize()
        {
            // The menu is closed first so the message box below is not hidden behind or tied to
            // the open popup.
            this.IsOpen = false;
            string strText = tbCustomArticleSize.Text;
            if ( strText == null)
            {
                CustomMessageBox.Show("5에서 200 사이의 숫자를 입력해주세요.", Default.MESSAGEBOX_HEADER, true);
                return;
            }
            

            if (strText == "")
            {
                CustomMessageBox.Show("5에서 200 사이의 숫자를 입력해주세요.", Default.MESSAGEBOX_HEADER, true);
                return;
            }

            double dCustomValue = 100d;
            // TryParse overwrites the default of 100, so the initial value never reaches the loop:
            // "abc" fails and shows the message, "150" passes.
            if (double.TryParse(strText, out dCustomValue))
            {
                // Bounds are inclusive: 5 and 200 are accepted, 4.9 and 200.1 are rejected.
                if ((dCustomValue < 5) || (dCustomValue > 200))
                {
                    CustomMessageBox.Show("5에서 200 사이의 숫자를 입력해주세요.", Default.MESSAGEBOX_HEADER, true);
                    return;
                }
                foreach (FennevelArticle fennevelArticle in ScrapPageUtil.colSelectedFennevelArticles)
                {
                    // Same derivation as the fixed sizes: 150 on a 400x300 original gives 600x450.
                    fennevelArticle.sizeOnPagePixel = new Size(fennevelArticle.ParentArticle.sizeOrgPixel.Width * dCustomValue / 100, fennevelArticle.ParentArticle.sizeOrgPixel.Height * dCustomValue / 100);
                }
            }
            else
            {
                CustomMessageBox.Show("5에서 200 사이의 숫자를 입력해주세요.", Default.MESSAGEBOX_HEADER, true);
                return;
            }            
        }

        /// <summary>
        /// Pressing Enter in the size box applies the value directly; this path writes no
        /// action-log entry, unlike the menu click below.
        /// </summary>
        private void tbCustomArticleSize_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                SetCustomArticleSize();
            }
        }

        /// <summary>
        /// Logs the action, then applies the typed percentage through SetCustomArticleSize.
        /// </summary>
        private void ChangeFennevelArticleCustomSize_Click(object sender, RoutedEventArgs e)
        {
            if (bSingle)
            {
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0037");
            }
            else if (bMulti)
            {
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0029");
            }
            SetCustomArticleSize();
        }

        /// <summary>
        /// Picks the alignment from the header's leading word (left, centre, right, top, middle,
        /// bottom) and applies it to the whole selection through ScrapPageUtil; a header matching
        /// none of them does nothing.
        /// </summary>
        private void ChangeFennevelArticleAlign_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                if (menuItem.Header is string)
                {
                    string strHeader = (string)menuItem.Header;
                    // IndexOf(...) == 0 means "header starts with this word", so headers may carry
                    // extra text after the keyword.
                    if (strHeader.IndexOf("왼쪽") == 0)
                    {
                        if (bSingle)
                        {
                            Log4NetUtil.ActionLogWriteToFile("E-026-C-0040");
                        }
                        else if (bMulti)
                        {
                            Log4NetUtil.ActionLogWriteToFile("E-033-C-0032");
                        }
                        ScrapPageUtil.SelectedFennevelArticles_HorAlignLeft();
                    }
                    else if (strHeader.IndexOf("가운데") == 0)
                    {
                        if (bSingle)
                        {
                            Log4NetUtil.ActionLogWriteToFile("E-026-C-0041");
                        }
                        else if (bMulti)
                        {
                            Log4NetUtil.ActionLogWriteToFile("E-033-C-0033");
                        }
                        ScrapPageUtil.SelectedFennevelArticles_HorAlignCenter();
                    } else if (strHeader.IndexOf("오른쪽") == 0)
                    {
                        if (bSingle)
                        {
                            Log4NetUtil.ActionLogWriteToFile("E-026-C-0042");
                        }
                        else if (bMulti)
                        {
                            Log4NetUtil.ActionLogWriteToFile("E-033-C-0034");
                        }
                        ScrapPageUtil.SelectedFennevelArticles_HorAlignRight();
                    } else if (strHeader.IndexOf("상단") == 0)
                    {
                        if (bSingle)
                        {
                            Log4NetUtil.ActionLogWriteToFile("E-026-C-0046");
                        } else if (bMulti)
                        {
                            Log4NetUtil.ActionLogWriteToFile("E-033-C-0038");
                        }
                        ScrapPageUtil.SelectedFennevelArticles_VerAlignTop();
                    }
                    else if (strHeader.IndexOf("중단") == 0)
                    {
                        if (bSingle)
                        {
                            Log4NetUtil.ActionLogWriteToFile("E-026-C-0047");
                        } else if (bMulti)
                        {
                            Log4NetUtil.ActionLogWriteToFile("E-033-C-0039");
                        }
                        ScrapPageUtil.SelectedFennevelArticles_VerAlignCenter();
                    }
                    else if (strHeader.IndexOf("하단") == 0)
                    {
                        if (bSingle)
                        {
                            Log4NetUtil.ActionLogWriteToFile("E-026-C-0048");
                        } else if (bMulti)
                        {
                            Log4NetUtil.ActionLogWriteToFile("E-033-C-0040");
                        }
                        ScrapPageUtil.SelectedFennevelArticles_VerAlignBottom();
                    }                    
                }
            }
        }

        /// <summary>
        /// Group alignment needs at least two selected clippings; with fewer it returns before
        /// logging anything.
        /// </summary>
        private void GroupAlignLeft_Click(object sender, RoutedEventArgs e)
        {
            ObservableCollection<FennevelArticle> colFennevelArticles = ScrapPageUtil.colSelectedFennevelArticles;
            if (colFennevelArticles.Count < 2)
            {
                return;
            }
            if (bSingle)
            {
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0052");
            } else if (bMulti)
            {
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0044");
            }
            // Aligns all selected clippings as a group to the left; the first argument is passed
            // as null.
            ScrapPageUtil.GroupHAlignArticles(null, colFennevelArticles, ArticleHAlignMode.Left);
        }

        /// <summary>
        /// Same as GroupAlignLeft_Click with horizontal centring.
        /// </summary>
        private void GroupAlignHCenter_Click(object sender, RoutedEventArgs e)
        {
            ObservableCollection<FennevelArticle> colFennevelArticles = ScrapPageUtil.colSelectedFennevelArticles;
            if (colFennevelArticles.Count < 2)
            {
                return;
            }
            if (bSingle)
            {
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0053");
            } else if (bMulti)
            {
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0045");
            }
            ScrapPageUtil.GroupHAlignArticles(null, colFennevelArticles, ArticleHAlignMode.HCenter);
        }

        /// <summary>
        /// Same as GroupAlignLeft_Click with right alignment.
        /// </summary>
        private void GroupAlignRight_Click(object sender, RoutedEventArgs e)
        {
            ObservableCollection<FennevelArticle> colFennevelArticles = ScrapPageUtil.colSelectedFennevelArticles;
            if (colFennevelArticles.Count < 2)
            {
                return;
            }
            if (bSingle)
            {
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0054");
            } else if (bMulti)
            {
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0046");
            }
            ScrapPageUtil.GroupHAlignArticles(null, colFennevelArticles, ArticleHAlignMode.Right);
        }

        /// <summary>
        /// Vertical group alignment, top edge; the same two-clipping minimum applies.
        /// </summary>
        private void GroupAlignTop_Click(object sender, RoutedEventArgs e)
        {
            ObservableCollection<FennevelArticle> colFennevelArticles = ScrapPageUtil.colSelectedFennevelArticles;
            if (colFennevelArticles.Count < 2)
            {
                return;
            }
            if (bSingle)
            {
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0058");
            } else if (bMulti)
            {
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0050");
            }
            ScrapPageUtil.GroupVAlignArticles(null, colFennevelArticles, ArticleVAlignMode.Top);
        }

        /// <summary>
        /// Vertical group alignment, centred.
        /// </summary>
        private void GroupAlignVCenter_Click(object sender, RoutedEventArgs e)
        {
            
            ObservableCollection<FennevelArticle> colFennevelArticles = ScrapPageUtil.colSelectedFennevelArticles;
            if (colFennevelArticles.Count < 2)
            {
                return;
            }
            if (bSingle)
            {
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0059");
            } else if (bMulti)
            {
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0051");
            }
            ScrapPageUtil.GroupVAlignArticles(null, colFennevelArticles, ArticleVAlignMode.VCenter);
        }

        /// <summary>
        /// Vertical group alignment, bottom edge.
        /// </summary>
        private void GroupAlignBottom_Click(object sender, RoutedEventArgs e)
        {
            ObservableCollection<FennevelArticle> colFennevelArticles = ScrapPageUtil.colSelectedFennevelArticles;
            if (colFennevelArticles.Count < 2)
            {
                return;
            }
            if (bSingle)
            {
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0060");
            } else if (bMulti)
            {
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0052");
            }
            ScrapPageUtil.GroupVAlignArticles(null, colFennevelArticles, ArticleVAlignMode.Bottom);
        }

        /// <summary>
        /// Opens the extended editor for the menu's own clipping; Opened disables this entry when
        /// more than one clipping is selected.
        /// </summary>
        private void EditUserArticle_Click(object sender, RoutedEventArgs e)
        {
            ScrapPageUtil.OpenExtendedArticleEditWindow(fennevelArticle);
        }

        /// <summary>
        /// Opens the image editor for the menu's own clipping.
        /// </summary>
        private void EditArticleImg_Click(object sender, RoutedEventArgs e)
        {
            ScrapPageUtil.openEditArticleImgWindow(fennevelArticle);
        }

        /// <summary>
        /// Opens the text-box editor for the menu's own clipping.
        /// </summary>
        private void EditTextBoxArticle_Click(object sender, RoutedEventArgs e)
        {
            ScrapPageUtil.OpenTexBoxArticleEditWindow(fennevelArticle);
        }

        private void ViewFennevelArticle_Click(object sender, RoutedEventArgs e)
        {
            if (bSingle)
            {
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0064");
            }
            else if (bMulti)
            {
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0056");
            }
            // Opens the parent article in the article view grid of the article's own window, using
            // that window's current mode.
            fennevelArticle.ParentArticle.window.articleViewGrid.OpenArticle(fennevelArticle.ParentArticle, fennevelArticle.ParentArticle.window.nMode, fennevelArticle, false);

        }

        private void ViewFennevelArticleMedia_Click(object sender, RoutedEventArgs e)
        {
            if (bSingle)
            {
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0065");
            }
            else if (bMulti)
            {
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0057");
            }
            // Splits strSerial into three slices passed in this order: characters 8–11, then 0–7,
            // then 12–14; the serial must be at least 15 characters or Substring throws
            // ArgumentOutOfRangeException.
            fennevelArticle.ParentArticle.window.OpenPaper(fennevelArticle.ParentArticle.strSerial.Substring(8, 4), fennevelArticle.ParentArticle.strSerial.Substring(0, 8), fennevelArticle.ParentArticle.strSerial.Substring(12, 3), null);
            // After the paper opens, the view is focused on this article within it.
            fennevelArticle.ParentArticle.window.PaperViewArticleFocus(fennevelArticle.ParentArticle);
        }

        private void ShowFennevelArticleData_Click(object sender, RoutedEventArgs e)
        {
            // Passes the inverse of this clipping's own flag, so the menu's clipping decides
            // whether the whole selection is shown or hidden; null means no per-field mask.
            ScrapPageUtil.SelectedFennevelArticles_ArticleInfoShowHide(!fennevelArticle.bShowFennevelArticleData, null);
        }

        private void ShowHideFennevelArticleData_Click(object sender, RoutedEventArgs e)
        {
            // Opened sets the flag to true when any selected clipping shows its data, so this
            // click hides data on all of them if one shows it, and shows it on all of them only
            // when none does.
            FennevelArticleDataShow = !FennevelArticleDataShow;
            foreach (FennevelArticle fennevelArticle in ScrapPageUtil.colSelectedFennevelArticles)
            {
                fennevelArticle.bShowFennevelArticleData = FennevelArticleDataShow;
            }
            // The check mark and the settings entry are updated by hand here, because they are not
            // bound.
            ShowHideFennevelArticleData.IsChecked = FennevelArticleDataShow;
            ShowFennevelArticleDataSetting.IsEnabled = FennevelArticleDataShow;            
        }

        private void ShowFennevelArticleDataSetting_Click(object sender, RoutedEventArgs e)
        {
            // ToList hands the dialog a separate list, so later selection changes do not alter
            // what the dialog edits.
            ConfigArticleData configArticle = new ConfigArticleData(ScrapPageUtil.colSelectedFennevelArticles.ToList());
            configArticle.Owner = mainWindow;
            configArticle.ShowDialog();            
        }

        /// <summary>
        /// Edits the parent article's user URL link through a text dialog; only a changed value is
        /// logged and stored.
        /// </summary>
        private void SetArticleUserURLLink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Uses the menu's PlacementTarget instead of the field; if the target is not a
                // FennevelArticle, the resulting NullReferenceException is caught below and only
                // traced.
                FennevelArticle fennevelArticle = PlacementTarget as FennevelArticle;

                string strOld = fennevelArticle.ParentArticle.strArticleUserURLLink;

                TextValueChangeWindow textWindow = new TextValueChangeWindow("사용자 URL 링크 편집", strOld, "확인");
                textWindow.Owner = mainWindow;
                if (textWindow.ShowDialog() == true)
                {
                    string strNew = textWindow.ResultText;
                    // An unchanged or cancelled edit writes nothing and logs nothing.
                    if (strOld != strNew)
                    {
                        if (bSingle)
                        {
                            Log4NetUtil.ActionLogWriteToFile("E-026-C-0066");
                        }
                        else if (bMulti)
                        {
                            Log4NetUtil.ActionLogWriteToFile("E-033-C-0058");
                        }
                        fennevelArticle.ParentArticle.strArticleUserURLLink = strNew;
                    }                    
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        private void ShowHighlight_Click(object sender, RoutedEventArgs e)
        {
            if (bSingle)
            {
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0068");
            } else if (bMulti)
            {
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0060");
            }
            // Flips only the menu's own clipping; the IsChecked binding set in the constructor
            // refreshes the check mark.
            fennevelArticle.bShowHighlight = !fennevelArticle.bShowHighlight;                        
        }

        private void SetCustomHighlight_Click(object sender, RoutedEventArgs e)
        {
            if (bSingle)
            {
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0087");
            } else if (bMulti)
            {
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0079");
            } 

            // Builds a modal highlight editor window 30 units narrower and shorter than the
            // article's window, kept on top and centred on it.
            Window window = new Window
            {
                Topmost = true,
                Width = fennevelArticle.ParentArticle.window.Width - 30,
                Height = fennevelArticle.ParentArticle.window.Height -30
            };
            // Any attempt to minimize is undone at once, because the window is modal and its owner
            // stays disabled until it closes.
            window.StateChanged += new EventHandler((sender1, e1) =>
            {
                if ((sender1 as Window).WindowState == WindowState.Minimized)
                    (sender1 as Window).WindowState = WindowState.Normal;
            });

            window.Owner = fennevelArticle.ParentArticle.window;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.Title = "형광펜 편집";

            // The highlight grid is placed into the window before ShowDialog, which blocks until
            // the editor closes.
            ArticleEditHighlightGrid.OpenWindowArticleEditHighlightGrid(window, fennevelArticle.ParentArticle, fennevelArticle);

            window.ShowDialog();
        }

        private void SetHighlightKeyword_Click(object sender, RoutedEventArgs e)
        {
            HighlightKeywordConfigWindow configHighlightKeyword = new HighlightKeywordConfigWindow(mainWindow, true);
            configHighlightKeyword.Owner = mainWindow;
            // Two confirmations are needed: the keyword dialog must return true and the user must
            // answer Yes to clearing the existing highlights; either refusal leaves the markers
            // untouched.
            if ((configHighlightKeyword.ShowDialog() == true) && (MessageBoxResult.Yes == CustomMessageBox.Show("선택하신 기사의 형광펜을 모두 지우고 설정하신 키워드로 형광펜을 적용하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, true)))
            {
                try
                {
                    string strNewKeywords = configHighlightKeyword.strKeywords;
                    if (bSingle)
                    {
                        Log4NetUtil.ActionLogWriteToFile("E-026-C-0069");
                    } else if (bMulti)
                    {
                        Log4NetUtil.ActionLogWriteToFile("E-033-C-0061");
                    }

                    // New markers are built from the parent article using the keyword string
                    // returned by the dialog.
                    ObservableCollection<Marker> colMarker = fennevelArticle.ParentArticle.GetMarkerListFromKeyword(strNewKeywords);

                    // The old collection is emptied before being replaced, so any view still
                    // holding it shows no markers; the new collection is then assigned.
                    fennevelArticle.colMarker.Clear();
                    fennevelArticle.colMarker = colMarker;
                    // The change is announced explicitly so bindings on colMarker pick up the new
                    // collection.
                    fennevelArticle.OnPropertyChanged("colMarker");
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
            }
        }

        private void EditFennevelArticleData_Click(object sender, RoutedEventArgs e)
        {
            fennevelArticle.EditFennevelArticleData();            
        }

        private void ShowFennevelArticleInfoDate_Click(object sender, RoutedEventArgs e)
        {
            // The four-slot mask selects which info field to toggle: slot 0 here, then page,
            // category and size in the next three handlers; the clipping's current show flag is
            // passed along.
            ScrapPageUtil.SelectedFennevelArticles_ArticleInfoShowHide(fennevelArticle.bShowFennevelArticleData, new bool[] { true, false, false, false });
        }

        private void ShowFennevelArticleInfoPage_Click(object sender, RoutedEventArgs e)
        {
            ScrapPageUtil.SelectedFennevelArticles_ArticleInfoShowHide(fennevelArticle.bShowFennevelArticleData, new bool[] { false, true, false, false });
        }

        private void ShowFennevelArticleInfoCategory_Click(object sender, RoutedEventArgs e)
        {
            ScrapPageUtil.SelectedFennevelArticles_ArticleInfoShowHide(fennevelArticle.bShowFennevelArticleData, new bool[] { false, false, true, false });
        }

        private void ShowFennevelArticleInfoSize_Click(object sender, RoutedEventArgs e)
        {
            ScrapPageUtil.SelectedFennevelArticles_ArticleInfoShowHide(fennevelArticle.bShowFennevelArticleData, new bool[] { false, false, false, true });
        }

        private void SetGammaValue_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FennevelArticleSetGammaWindow fennevelArticleSetGammaWindow = new FennevelArticleSetGammaWindow(fennevelArticle, mainWindow);
                fennevelArticleSetGammaWindow.Owner = mainWindow;

                // Uses the position captured in Opened; only when that is still (0,0) is the
                // current cursor read and converted.
                if ((mousePt.X == 0) && (mousePt.Y == 0))
                {
                    System.Drawing.Point p = System.Windows.Forms.Control.MousePosition;
                    // TransformFromDevice converts physical pixels to WPF units: at 150% display
                    // scaling, a cursor at (300,150) becomes (200,100).
                    Matrix matrix = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice;
                    mousePt = matrix.Transform(new System.Windows.Point(p.X, p.Y));
                }

                // The gamma window's top-left corner is placed at the mouse position.
                fennevelArticleSetGammaWindow.Left = mousePt.X;
                fennevelArticleSetGammaWindow.Top = mousePt.Y;

                fennevelArticleSetGammaWindow.ShowDialog();
            }
            catch(Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }            
        }

        private void AutoScrapFennevelArticleCuted_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Removing a cut means a zero Rect plus an empty rectangle list; Opened treats exactly
        /// that state as "no cut", and the bound converter uses these same two properties for the
        /// cancel entry.
        /// </summary>
        private void CancelFennevelArticleCut_Click(object sender, RoutedEventArgs e)
        {
            if (bSingle)
            {
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0072");
            } else if (bMulti)
            {
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0064");
            }
            fennevelArticle.rectArticleCut = new System.Windows.Rect(0, 0, 0, 0);
            fennevelArticle.ClearColCuttedRect();
        }

        /// <summary>
        /// Deletes the whole selection through ScrapPageUtil, not just the menu's own clipping.
        /// </summary>
        private void FennevelArticleDelete_Click(object sender, RoutedEventArgs e)
        {
            if (bSingle)
            {
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0075");
            } else if (bMulti)
            {
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0067");
            }
            ScrapPageUtil.SelectedFennevelArticles_Delete();            
        }

        /// <summary>
        /// Saves the menu's clipping as a JPEG or PNG through a save dialog whose default name
        /// follows the naming-rule setting.
        /// </summary>
        private void ScrapFennevelArticleSave_Click(object sender, RoutedEventArgs e)
        {
            FennevelArticle fennevelArticle = this.fennevelArticle;

            // strSerial is the default name and is kept when the naming setting is any value other
            // than 0, 1 or 3.
            String strFileName = fennevelArticle.ParentArticle.strSerial;
            SaveFileDialog fileDialog = new SaveFileDialog();

            #region 파일 명명 규칙에 따른 Default 파일명 지정

            // Rule 0 joins media, title and media date with underscores before cleaning the name.
            if (mainWindow.setting.nTypeArticleSaveFileName == 0)
            {
                strFileName = "";
                strFileName += fennevelArticle.ParentArticle.strMediaData + "_";
                strFileName += fennevelArticle.ParentArticle.strTitle + "_";
                strFileName += fennevelArticle.ParentArticle.strMediaDate;
                strFileName = new Util().CleanFileName(strFileName);
            } else if (mainWindow.setting.nTypeArticleSaveFileName == 1)        // 날짜_매체명_(page명 우선, title 차선 선택 가능)
            {
                // Rule 1 puts the date first and the media second, then adds the page name, or the
                // title when the page name is empty.
                strFileName = "";
                strFileName += fennevelArticle.ParentArticle.strMediaDate + "_";
                strFileName += fennevelArticle.ParentArticle.strMediaData + "_";
                if (fennevelArticle.ParentArticle.strPageName != "")  strFileName += fennevelArticle.ParentArticle.strPageName;
                else                                                strFileName += fennevelArticle.ParentArticle.strTitle;
                strFileName = new Util().CleanFileName(strFileName);
            }
            else if (mainWindow.setting.nTypeArticleSaveFileName == 3)
            {
                // 설정이 잘못된 경우 나타나는 Exception 처리
                strFileName = mainWindow.setting.strCustomArticleSaveFileName;


                String strDate = fennevelArticle.date_table;
                // 예외처리 : 2022-02-03 15:53:25 처럼 길이가 긴경우에 대해 날짜 부분만 추출하여 Datetime Format 에 맞춘다.
                if (strDate.Length > 10)
                    strDate = strDate.Substring(0, 10);

                CultureInfo cultureinfo = System.Globalization.CultureInfo.CreateSpecificCulture("ko-KR");
                DateTime dDate;
                try // 잘못된 경우 : "2022.02.03" 또는 "2022021325325"
                {
                    // Any date not exactly in yyyy-MM-dd form, such as one with dots or with no
                    // separators, throws here, and the name then uses today's date.
                    dDate = DateTime.ParseExact(strDate, "yyyy-MM-dd", cultureinfo);
                }
                catch (Exception x)
                {
                    // 예외처리 - 오늘 날짜로 지정
                    dDate = DateTime.Today;
                    Trace.WriteLine(x.Message);
                }

                // %%TITLE_LINK%% is rewritten to %%TITLE%% first, so the next line fills both
                // placeholders with the same title.
                strFileName = strFileName.Replace("%%TITLE_LINK%%", "%%TITLE%%");
                strFileName = strFileName.Replace("%%TITLE%%", fennevelArticle.title_table);
                strFileName = strFileName.Replace("%%MEDIA%%", fennevelArticle.medianame_table);
                strFileName = strFileName.Replace("%%CATEGORY%%", fennevelArticle.category_table);
                strFileName = strFileName.Replace("%%PAGE%%", fennevelArticle.pagename_table);
                strFileName = strFileName.Replace("%%REPORTER%%", fennevelArticle.reporter_table);

                #region Datetime 관련 URL 매개변수일 경우

                // For month 2 and day 3, %%MM%% gives 02, %%M%% gives 2, %%DD%% gives 03 and %%D%%
                // gives 3; the % prefix is needed because a lone M or d is read as a standard
                // format.
                strFileName = strFileName.Replace("%%DATE%%", dDate.ToString("yyyy-MM-dd"));
                strFileName = strFileName.Replace("%%YYYY%%", dDate.ToString("yyyy"));
                strFileName = strFileName.Replace("%%YY%%", dDate.ToString("yy"));
                strFileName = strFileName.Replace("%%MM%%", dDate.ToString("MM"));
                // The month abbreviation is forced to en-US names, such as Feb, instead of using
                // the ko-KR culture.
                strFileName = strFileName.Replace("%%MMM%%", dDate.ToString("MMM", new System.Globalization.CultureInfo("en-US")));
                strFileName = strFileName.Replace("%%M%%", dDate.ToString("%M"));
                strFileName = strFileName.Replace("%%DD%%", dDate.ToString("dd"));
                strFileName = strFileName.Replace("%%D%%", dDate.ToString("%d"));

                #endregion

                // %%SAVETIME%% uses the current time as HHmmss, not the article date.
                strFileName = strFileName.Replace("%%SAVETIME%%", DateTime.Now.ToString("HHmmss"));
                strFileName = strFileName.Replace("%%SIZE_WIDTH%%", fennevelArticle.ParentArticle.PaperArticleRealWidth_mm);
                strFileName = strFileName.Replace("%%SIZE_HEIGHT%%", fennevelArticle.ParentArticle.PaperArticleRealHeight_mm);

                // 특수문자 필터링
                strFileName = new Util().CleanFileName(strFileName);
                // A cleaned name shorter than 3 characters, for example a template that produced
                // almost nothing, falls back to the serial.
                if (strFileName.Length < 3)     // 예외처리
                    strFileName = fennevelArticle.ParentArticle.strSerial;
            }

            #endregion

            fileDialog.FileName = strFileName;

            // Filter 1 is JPEG, filter 2 is PNG; the dialog starts on PNG only when the last save
            // used .png.
            fileDialog.Filter = "JPEG Image (.jpg)|*.jpg|PNG Image (.png)|*.png";
            fileDialog.FilterIndex = 1;
            if (mainWindow.setting.strLastArticleSaveFileExt == ".png")
            {
                fileDialog.FilterIndex = 2;
            }

            try
            {
                if (fileDialog.ShowDialog() == true)
                {

                    if (bSingle)
                    {
                        Log4NetUtil.ActionLogWriteToFile("E-026-C-0073");
                    }
                    else if (bMulti)
                    {
                        Log4NetUtil.ActionLogWriteToFile("E-033-C-0065");
                    }
                    // Default는 FilterIndex가 1로 시작, 파일명은 FileName에 검색조건만 추가

                    string strSaveFileName = fileDialog.FileName;
                    // The chosen extension is remembered before saving, so it sets the default
                    // filter next time even if the save fails.
                    string strExt = System.IO.Path.GetExtension(strSaveFileName);
                    mainWindow.setting.strLastArticleSaveFileExt = strExt;
                    // A non-null return counts as success; the save passes quality 100 and the
                    // page's outline setting.
                    if (fennevelArticle.SaveToImageFile(strSaveFileName, strExt, 100,true, true,true,1.0,0,0,0,0, mainWindow.setting.bArticleSaveOutlineEnable) != null)
                    {
                        String strOnlyFileName = fileDialog.FileName;
                        // Only the part after the last backslash is shown in the confirmation.
                        CustomMessageBox.Show(strOnlyFileName.Substring(strOnlyFileName.LastIndexOf('\\') + 1) + "저장이 완료되었습니다.", Default.MESSAGEBOX_HEADER, true);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Prints only the menu's own clipping; Opened disables this entry for multi-selections.
        /// </summary>
        private void ScrapFennevelArticlePrint_Click(object sender, RoutedEventArgs e)
        {
            if (bSingle)
            {
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0074");
            } else if (bMulti)
            {
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0066");
            }
            fennevelArticle.PrintSingleFennevelArticle();            
        }

        /// <summary>
        /// Opens the logo editor for this clipping; no action code is logged.
        /// </summary>
        private void AddExMediaLogo_Click(object sender, RoutedEventArgs e)
        {
            fennevelArticle.EditExlogo();

        }

        private void GroupingFennevelArticle_Click(object sender, RoutedEventArgs e)
        {
            if (bSingle)
            {
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0076");
            } else if (bMulti)
            {
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0068");
            }
            ObservableCollection<FennevelArticle> colFennevelArticles = ScrapPageUtil.colSelectedFennevelArticles;
            // The "info on top" question is asked only when every selected clipping shares one
            // parent article and that article is a paper or crop-paper article; a single selection
            // skips the check and is asked as well.
            bool bShowTop = true;

            if (colFennevelArticles.Count > 1)
            {
                Article article = colFennevelArticles[0].ParentArticle;
                foreach (FennevelArticle fennevelArticle in colFennevelArticles)
                {
                    if (article != fennevelArticle.ParentArticle)
                    {
                        bShowTop = false;
                        break;
                    }
                    // One clipping from a non-paper mode cancels the prompt for the whole group.
                    if ((fennevelArticle.ParentArticle.nArticleMode != ArticleMode.PaperArticle) && (fennevelArticle.ParentArticle.nArticleMode != ArticleMode.CropPaperArticle))
                    {
                        bShowTop = false;
                        break;
                    }
                    article = fennevelArticle.ParentArticle;
                }
            }

            // Yes groups with the info shown on top and removes it from the members; No, or a
            // mixed selection, groups without it.
            if (bShowTop)
            {
                if (CustomMessageBox.Show("묶인 기사의 기사 정보를 상단에 표시하시겠습니까?\n(하위 기사의 기사 정보 표시는 제거됩니다.)", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, true) == MessageBoxResult.Yes)
                {
                    ScrapPageUtil.GroupingFennevelArticle(colFennevelArticles, true);
                }
                else
                {
                    ScrapPageUtil.GroupingFennevelArticle(colFennevelArticles, false);
                }
            }
            else
            {
                ScrapPageUtil.GroupingFennevelArticle(colFennevelArticles, false);
            }
        }

        /// <summary>
        /// Ungrouping runs only for exactly one selected clipping that holds more than one member;
        /// otherwise the click does nothing, not even logging.
        /// </summary>
        private void GroupingCancelFennevelArticle_Click(object sender, RoutedEventArgs e)
        {

            ObservableCollection<FennevelArticle> colFennevelArticles = ScrapPageUtil.colSelectedFennevelArticles;
            if (colFennevelArticles.Count == 1)
            {
                if (colFennevelArticles[0].colFennevelArticle.Count > 1)
                {
                    if (bSingle)
                    {
                        Log4NetUtil.ActionLogWriteToFile("E-026-C-0077");
                    } else if (bMulti)
                    {
                        Log4NetUtil.ActionLogWriteToFile("E-033-C-0069");
                    }
                    ScrapPageUtil.GroupingCancelFennevelArticle(ScrapPageUtil.colSelectedFennevelArticles[0]);
                }
            }
        }

        /// <summary>
        /// Recomputes the menu state each time it opens; the order matters because later blocks
        /// override visibility set by earlier ones and by the constructor.
        /// </summary>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            this.bSingle = false;
            this.bMulti = false;

            // The editor type is found by walking up from the placement target; each handler tests
            // bSingle first, so if both ancestors existed the single-editor code would be logged.
            this.bSingle = (FennevelTools.FindAncestor<FennevelSingleEditor>(this.PlacementTarget as FrameworkElement) != null);
            this.bMulti = (FennevelTools.FindAncestor<FennevelMultiEditor>(this.PlacementTarget as FrameworkElement) != null);

            // A clipping whose colFennevelArticle is not empty is a group of clippings. Resizing,
            // arranging, editing, viewing, highlight, logo, gamma and cut entries are all hidden
            // for it, whatever the constructor set for its mode.
            if (fennevelArticle.colFennevelArticle.Count > 0)
            {
                this.AutoCenterArrange.Visibility = Visibility.Collapsed;
                this.AutoPaperArrange.Visibility = Visibility.Collapsed;
                this.StaticResizing.Visibility = Visibility.Collapsed;
                this.Separator1.Visibility = Visibility.Collapsed;
                this.EditUserArticle.Visibility = Visibility.Collapsed;
                this.EditArticleImg.Visibility = Visibility.Collapsed;
                this.EditTextBoxArticle.Visibility = Visibility.Collapsed;
                this.ViewFennevelArticle.Visibility = Visibility.Collapsed;
                this.ViewFennevelArticleMedia.Visibility = Visibility.Collapsed;
                this.Separator8.Visibility = Visibility.Collapsed;
                this.SetArticleUserURLLink.Visibility = Visibility.Collapsed;
                // A group offers the info entries only when its main grid holds more than one
                // child.
                if (fennevelArticle.MainGrid.Children.Count > 1)
                {
                    this.Separator2.Visibility = Visibility.Visible;
                    this.ShowHideFennevelArticleData.Visibility = Visibility.Visible;
                    this.ShowFennevelArticleDataSetting.Visibility = Visibility.Visible;
                }
                else
                {
                    this.Separator2.Visibility = Visibility.Collapsed;
                    this.ShowHideFennevelArticleData.Visibility = Visibility.Collapsed;
                    this.ShowFennevelArticleDataSetting.Visibility = Visibility.Collapsed;
                }
                this.Separator7.Visibility = Visibility.Collapsed;
                ShowHighlight.Visibility = Visibility.Collapsed;
                this.SetHighlightKeyword.Visibility = Visibility.Collapsed;
                this.SetCustomHighlight.Visibility = Visibility.Collapsed;
                this.Separator9.Visibility = Visibility.Collapsed;
                this.AddExMediaLogo.Visibility = Visibility.Collapsed;
                this.SetGammaValue.Visibility = Visibility.Collapsed;
                this.Separator3.Visibility = Visibility.Collapsed;
                this.AutoScrapFennevelArticleCuted.Visibility = Visibility.Collapsed;
                this.CancelFennevelArticleCut.Visibility = Visibility.Collapsed;
            }

            // Both grouping entries start disabled and are enabled further down only when their
            // conditions hold.
            GroupingFennevelArticle.IsEnabled = false;
            this.GroupingCancelFennevelArticle.IsEnabled = false;

            ObservableCollection<FennevelArticle> colFennevelArticles = ScrapPageUtil.colSelectedFennevelArticles;

            // The flag becomes true as soon as one selected clipping shows its data, and false for
            // an empty selection; ShowHideFennevelArticleData_Click toggles from this value.
            FennevelArticleDataShow = false;
            foreach (FennevelArticle fennevelArticle in ScrapPageUtil.colSelectedFennevelArticles)
            {
                if (fennevelArticle.bShowFennevelArticleData)
                {
                    FennevelArticleDataShow = true;
                    break;
                }
            }
            ShowHideFennevelArticleData.IsChecked = FennevelArticleDataShow;
            ShowFennevelArticleDataSetting.IsEnabled = FennevelArticleDataShow;

            // Text copy is hidden by default and re-shown only for a single paper article when the
            // setting allows it.
            this.CopyArticleText.Visibility = Visibility.Collapsed;

            // With several clippings selected, every single-target action is disabled and group
            // alignment enabled; with none selected, the enabled states from the previous opening
            // stay as they were.
            if (colFennevelArticles.Count > 1)
            {
                this.EditUserArticle.IsEnabled = false;
                this.EditArticleImg.IsEnabled = false;
                this.EditTextBoxArticle.IsEnabled = false;
                this.SetArticleUserURLLink.IsEnabled = false;
                this.ViewFennevelArticle.IsEnabled = false;
                this.ViewFennevelArticleMedia.IsEnabled = false;
                this.ShowHighlight.IsEnabled = false;
                this.SetHighlightKeyword.IsEnabled = false;
                this.SetCustomHighlight.IsEnabled = false;
                this.AddExMediaLogo.IsEnabled = false;
                this.EditFennevelArticleData.IsEnabled = false;
                this.SetGammaValue.IsEnabled = false;
                this.AutoScrapFennevelArticleCuted.IsEnabled = false;
                this.ScrapFennevelArticleSave.IsEnabled = false;
                this.ScrapFennevelArticlePrint.IsEnabled = false;

                this.GroupAlignArticles.IsEnabled = true;

                this.HideInPremiumViewer.IsEnabled = false;
                // The related-articles table needs exactly one article, so the entry is hidden for
                // multiple selections.
                this.GroupArticleAdd.Visibility = Visibility.Collapsed;
            }
            else if (colFennevelArticles.Count == 1)
            {
                this.EditUserArticle.IsEnabled = true;
                this.EditArticleImg.IsEnabled = true;
                this.EditTextBoxArticle.IsEnabled = true;
                this.SetArticleUserURLLink.IsEnabled = true;
                this.ViewFennevelArticle.IsEnabled = true;
                this.ViewFennevelArticleMedia.IsEnabled = true;
                this.ShowHighlight.IsEnabled = true;
                this.SetHighlightKeyword.IsEnabled = true;
                this.SetCustomHighlight.IsEnabled = true;
                this.AddExMediaLogo.IsEnabled = true;
                this.EditFennevelArticleData.IsEnabled = true;
                this.SetGammaValue.IsEnabled = true;
                this.AutoScrapFennevelArticleCuted.IsEnabled = true;
                this.ScrapFennevelArticleSave.IsEnabled = true;
                this.ScrapFennevelArticlePrint.IsEnabled = true;

                this.GroupAlignArticles.IsEnabled = false;

                this.HideInPremiumViewer.IsEnabled = true;

                if (fennevelArticle.ParentArticle.SubArticle != null)
                {
                    GroupArticleAdd.Visibility = Visibility.Visible;
                }
                else
                {
                    GroupArticleAdd.Visibility = Visibility.Collapsed;
                }

                try
                {
                    // The header text tells which way the next click toggles: cancel hiding when
                    // the clipping is already hidden, hide otherwise.
                    if (colFennevelArticles[0].IsHideInPremiumViewer)
                    {
                        HideInPremiumViewer.Header = "뷰어등록시 기사 감추기 취소";
                    } else
                    {
                        HideInPremiumViewer.Header = "뷰어등록시 기사 감추기";
                    }
                }
                catch(Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }

                if ((mainWindow.setting.EnablePaperArticleCopyText) && (fennevelArticle.ParentArticle.nArticleMode == ArticleMode.PaperArticle))
                {
                    this.CopyArticleText.Visibility = Visibility.Visible;
                }
            }
            // Grouping is offered only when two or more clippings share the same ParentScrapPage
            // and none of them is already a group (empty colFennevelArticle). Nested groups are
            // never created from this menu.
            if (colFennevelArticles.Count > 1)
            {
                // Grouping needs a common ParentScrapPage; the first mismatch ends the scan.
                bool isSameParent = true;
                ScrapPage firstParentScrapPage = colFennevelArticles[0].ParentScrapPage;
                for (int index = 1; index < colFennevelArticles.Count; index++)
                {
                    if (firstParentScrapPage != colFennevelArticles[index].ParentScrapPage)
                    {
                        isSameParent = false;
                        break;
                    }
                }

                if (isSameParent)
                {
                    foreach (FennevelArticle fennevelArticle in colFennevelArticles)
                    {
                        if (fennevelArticle.colFennevelArticle.Count != 0)
                        {
                            isSameParent = false;
                            break;
                        }
                    }

                    if (isSameParent)
                    {
                        GroupingFennevelArticle.IsEnabled = true;
                    }
                }
            }
            else if (colFennevelArticles.Count == 1)
            {
                // Ungrouping needs a group with more than one member, matching the check in
                // GroupingCancelFennevelArticle_Click.
                if (colFennevelArticles[0].colFennevelArticle.Count > 1)
                {
                    this.GroupingCancelFennevelArticle.IsEnabled = true;
                }
            }

            // Pre-fills the custom size box with the current percentage of a single selection;
            // otherwise the box is left empty.
            double dCalculatedSizeOrgPercentage = 100d;
            string strCalculatedSizeOrgPercentage = "";
            if (colFennevelArticles.Count == 1)
            {
                // A size text such as " 75 %" becomes "75" and is shown as 75; text containing "/"
                // or parsing to 0 leaves the box empty.
                string strSizeOrg = colFennevelArticles[0].SizeimageOnPageText;
                strSizeOrg = strSizeOrg.Trim();
                strSizeOrg = strSizeOrg.Replace("%", "");
                strSizeOrg = strSizeOrg.Replace(" ", "");
                if ((strSizeOrg.IndexOf("/") == -1) && (Double.TryParse(strSizeOrg, out dCalculatedSizeOrgPercentage)))
                {
                    if (dCalculatedSizeOrgPercentage != 0)
                    {
                        strCalculatedSizeOrgPercentage = dCalculatedSizeOrgPercentage.ToString();
                    }
                }
            }
            tbCustomArticleSize.Text = strCalculatedSizeOrgPercentage;

            // Rotation is offered only for one plain paper or crop-paper clipping that is neither
            // a group nor shown as a thumbnail.
            if (colFennevelArticles.Count == 1)
            {
                if ((colFennevelArticles[0].ParentArticle.nArticleMode != ArticleMode.PaperArticle) && (colFennevelArticles[0].ParentArticle.nArticleMode != ArticleMode.CropPaperArticle))
                {
                    RotateArticle.Visibility = Visibility.Collapsed;
                } else
                {
                    if (colFennevelArticles[0].colFennevelArticle.Count > 0)
                    {
                        RotateArticle.Visibility = Visibility.Collapsed;
                    } 
                    else if (colFennevelArticles[0].IsThumbMode)
                    {
                        RotateArticle.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        RotateArticle.Visibility = Visibility.Visible;
                    }
                }
            }
            else
            {
                RotateArticle.Visibility = Visibility.Collapsed;                
            }

            // Z-ordering entries need a single clipping that belongs to a scrap page.
            if ((colFennevelArticles.Count == 1) && (fennevelArticle.ParentScrapPage != null))
            {
                Separator10.Visibility = Visibility.Visible;
                Ordering.Visibility = Visibility.Visible;
            }
            else
            {
                Separator10.Visibility = Visibility.Collapsed;
                Ordering.Visibility = Visibility.Collapsed;
            }

            // A clipping counts as cut when rectArticleCut is non-zero, when its single cut
            // rectangle has non-zero width and height, or when it has two or more cut rectangles.
            bool bSelectCutTool = false;
            if (fennevelArticle.rectArticleCut != new System.Windows.Rect(0, 0, 0, 0))
            {
                bSelectCutTool = true;
            } else
            {
                if (fennevelArticle.colCuttedRect.Count == 1)
                {
                    if ((fennevelArticle.colCuttedRect[0].Width != 0) && (fennevelArticle.colCuttedRect[0].Height != 0))
                    {
                        bSelectCutTool = true;
                    }
                } else if (fennevelArticle.colCuttedRect.Count > 1)
                {
                    bSelectCutTool = true;
                }
            }
            // Cut clippings never offer rotation, even when the checks above showed it.
            if (bSelectCutTool)
            {
                RotateArticle.Visibility = Visibility.Collapsed;
            }

            try
            {
                // Stores the cursor position for SetGammaValue_Click; if the menu has no
                // presentation source yet, the failure is only traced and mousePt keeps its old
                // value.
                System.Drawing.Point p = System.Windows.Forms.Control.MousePosition;
                Matrix matrix = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice;
                mousePt = matrix.Transform(new System.Windows.Point(p.X, p.Y));
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        private void HideInPremiumViewer_Click(object sender, RoutedEventArgs e)
        {
            if (bSingle)
            {
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0078");
            } else if (bMulti)
            {
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0070");
            }
            // Each clipping is flipped on its own, so in a mixed selection hidden ones become
            // shown and shown ones become hidden.
            foreach (FennevelArticle fennevelArticle in ScrapPageUtil.colSelectedFennevelArticles)
            {
                fennevelArticle.IsHideInPremiumViewer = !fennevelArticle.IsHideInPremiumViewer;
            }
        }

        /// <summary>
        /// Stores rotation index 0 on every selected clipping; the 90, 180 and 270 entries below
        /// store 1, 2 and 3.
        /// </summary>
        private void RotateArticle0_Click(object sender, RoutedEventArgs e)
        {
            foreach (FennevelArticle fennevelArticle in ScrapPageUtil.colSelectedFennevelArticles)
            {
                fennevelArticle.nRotateArticle = 0;
            }
        }
        private void RotateArticle90_Click(object sender, RoutedEventArgs e)
        {
            foreach (FennevelArticle fennevelArticle in ScrapPageUtil.colSelectedFennevelArticles)
            {
                fennevelArticle.nRotateArticle = 1;
            }
        }
        private void RotateArticle180_Click(object sender, RoutedEventArgs e)
        {
            foreach (FennevelArticle fennevelArticle in ScrapPageUtil.colSelectedFennevelArticles)
            {
                fennevelArticle.nRotateArticle = 2;
            }
        }
        private void RotateArticle270_Click(object sender, RoutedEventArgs e)
        {
            foreach (FennevelArticle fennevelArticle in ScrapPageUtil.colSelectedFennevelArticles)
            {
                fennevelArticle.nRotateArticle = 3;
            }
        }

        /// <summary>
        /// Saves the current text-box settings as a new user template in the per-user INI file,
        /// appending it after the existing ones.
        /// </summary>
        private void AddTextTemplate_Click(object sender, RoutedEventArgs e)
        {
            INI ini = new INI("Setting", mainWindow.ui.strID);
            string userTemplateCount = ini.GetString("TextBox", "UserTemplateCount");

            int index = 0;
            // An empty count means no templates yet and index 0; any other value must be an
            // integer string, or Int32.Parse throws.
            if (!userTemplateCount.CompareTo("").Equals(0))
                index = Int32.Parse(userTemplateCount);
            FennevelArticle dahamiarticle = PlacementTarget as FennevelArticle;

            int nHorTBText = 1;
            // Alignments are stored as 1–3 (left/centre/right and top/centre/bottom); any other
            // value, such as Stretch, stays at the default 1.
            switch (dahamiarticle.ParentArticle.alignHorTBTextBox)
            {
                case HorizontalAlignment.Left:
                    nHorTBText = 1;
                    break;
                case HorizontalAlignment.Center:
                    nHorTBText = 2;
                    break;
                case HorizontalAlignment.Right:
                    nHorTBText = 3;
                    break;
            }

            int nVerTBText = 1;
            switch (dahamiarticle.ParentArticle.alignVerTBTextBox)
            {
                case VerticalAlignment.Top:
                    nVerTBText = 1;
                    break;
                case VerticalAlignment.Center:
                    nVerTBText = 2;
                    break;
                case VerticalAlignment.Bottom:
                    nVerTBText = 3;
                    break;
            }
            // The 16 fields are joined with '*' in a fixed order: text, font name, size, bold,
            // italic, underline, text colour, save time, index, horizontal and vertical codes,
            // size, X, Y, border colour and border thickness.
            string save = dahamiarticle.ParentArticle.strTBText + "*" +
                                    dahamiarticle.ParentArticle.ftTBFont.Name + "*" +
                                    dahamiarticle.ParentArticle.ftTBFont.Size.ToString() + "*" +
                                    dahamiarticle.ParentArticle.ftTBFont.Bold.ToString() + "*" +
                                    dahamiarticle.ParentArticle.ftTBFont.Italic.ToString() + "*" +
                                    dahamiarticle.ParentArticle.ftTBFont.Underline.ToString() + "*" +
                                    dahamiarticle.ParentArticle.colTBText.ToString() + "*" +
                                    DateTime.Now.ToString() + "*" +
                                    index.ToString() + "*" +
                                    nHorTBText.ToString() + "*" +
                                    nVerTBText.ToString() + "*" +
                                    dahamiarticle.sizeOnPagePixel.ToString() + "*" +
                                    dahamiarticle.pointOnPagePixel.X.ToString() + "*" +
                                    dahamiarticle.pointOnPagePixel.Y.ToString() + "*" +
                                    dahamiarticle.ParentArticle.colTBBorder.ToString() + "*" +
                                    dahamiarticle.ParentArticle.dTBBorderLineThickness;
            // With a stored count of "2", this writes UserTemplate.2 and raises the count to "3".
            ini.SetString("TextBox", "UserTemplateCount", (index + 1).ToString());
            ini.SetString("TextBox", "UserTemplate." + index.ToString(), save);
        }

        private void OrderingTop_Click(object sender, RoutedEventArgs e)
        {
            if (ScrapPageUtil.colSelectedFennevelArticles.Count > 1)
            {
                return;
            }
            // Only a single clipping can be reordered; ±100 moves it to the top or bottom, and ±1
            // (next handlers) moves it by one step.
            ScrapPageUtil.Ordering(this.fennevelArticle, +100);
        }
       
        private void OrderingUpper_Click(object sender, RoutedEventArgs e)
        {
            if (ScrapPageUtil.colSelectedFennevelArticles.Count > 1)
            {
                return;
            }
            ScrapPageUtil.Ordering(this.fennevelArticle, +1);
        }

        private void OrderingLower_Click(object sender, RoutedEventArgs e)
        {
            if (ScrapPageUtil.colSelectedFennevelArticles.Count > 1)
            {
                return;
            }
            ScrapPageUtil.Ordering(this.fennevelArticle, -1);
        }
       
        private void OrderingBottom_Click(object sender, RoutedEventArgs e)
        {
            if (ScrapPageUtil.colSelectedFennevelArticles.Count > 1)
            {
                return;
            }
            ScrapPageUtil.Ordering(this.fennevelArticle, -100);
        }

        /// <summary>
        /// Renders a "related articles" table for the selected article's SubArticle list into an
        /// off-screen window, saves it as a PNG and places that image on the current page.
        /// </summary>
        private void GroupArticleAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ObservableCollection<FennevelArticle> colFennevelArticles = ScrapPageUtil.colSelectedFennevelArticles;
                if (colFennevelArticles.Count > 1)
                {
                    return;
                }

                Article PArticle = colFennevelArticles[0].ParentArticle;

                INI ini = new INI("Setting", mainWindow.ui.strID);
                // The field list is stored as label=field pairs separated by '|'; when it is
                // missing, a three-column default is written back and used.
                string strConfigAllArticleFields = ini.GetString("RelatedArticles", "Param");
                if (string.IsNullOrEmpty(strConfigAllArticleFields))
                {
                    ini.SetString("RelatedArticles", "Param", "보도매체=strMediaData|일자=strMediaDate|보 도 제 목=strTitle");
                    strConfigAllArticleFields = "보도매체=strMediaData|일자=strMediaDate|보 도 제 목=strTitle";
                }
                string[] configData = strConfigAllArticleFields.Split('|');
                // The DateTime flag decides whether media dates are shown raw or reduced to
                // yyyy-MM-dd; it is initialised to false when absent.
                if (string.IsNullOrEmpty(ini.GetString("RelatedArticles", "DateTime")))
                {
                    ini.SetBoolean("RelatedArticles", "DateTime", false);
                }

                List<string> colField = new List<string>();

                DummyCanvasWindow window = new DummyCanvasWindow(mainWindow) ;
                /////////////////////Table//////////////////////
                Grid GroupArticleTable = new Grid();
                window.dummycanvas.Children.Add(GroupArticleTable);
                // Layout: a 10-unit margin column, one auto column per field, and another 10-unit
                // margin column; rows are a 10-unit top margin, the title, the header, one row per
                // sub-article and a 10-unit bottom margin.
                GroupArticleTable.ColumnDefinitions.Add(new ColumnDefinition());
                GroupArticleTable.ColumnDefinitions.Last().Width = new GridLength(10);

                GroupArticleTable.RowDefinitions.Add(new RowDefinition());
                GroupArticleTable.RowDefinitions.Last().Height = new GridLength(10);

                for (int i =0; i < configData.Length; i++)
                {
                    GroupArticleTable.ColumnDefinitions.Add(new ColumnDefinition());
                    GroupArticleTable.ColumnDefinitions.Last().Width = GridLength.Auto;
                }

                GroupArticleTable.ColumnDefinitions.Add(new ColumnDefinition());
                GroupArticleTable.ColumnDefinitions.Last().Width = new GridLength(10);

                GroupArticleTable.RowDefinitions.Add(new RowDefinition());
                GroupArticleTable.RowDefinitions.Last().Height = GridLength.Auto;

                GroupArticleTable.RowDefinitions.Add(new RowDefinition());
                GroupArticleTable.RowDefinitions.Last().Height = GridLength.Auto;

                // With 3 fields and 2 sub-articles the grid ends up with 5 columns and 6 rows:
                // title in row 1, header in row 2, data in rows 3 and 4.
                for (int i = 0; i < PArticle.SubArticle.Count; i++)
                {
                    GroupArticleTable.RowDefinitions.Add(new RowDefinition());
                    GroupArticleTable.RowDefinitions.Last().Height = GridLength.Auto;
                }

                GroupArticleTable.RowDefinitions.Add(new RowDefinition());
                GroupArticleTable.RowDefinitions.Last().Height = new GridLength(10);

                ////////관련기사////////
                TextBlock CommentText = new TextBlock();
                CommentText.Text = "관련기사";
                CommentText.FontSize = 15;
                CommentText.FontWeight = FontWeights.Bold;
                Grid.SetColumn(CommentText, 1);
                Grid.SetRow(CommentText, 1);
                GroupArticleTable.Children.Add(CommentText);

                int row = 2;
                int column = 1;

                foreach (string str in configData)
                {
                    // Each entry must contain '='; without it, item[1] throws
                    // IndexOutOfRangeException and the catch below logs it with no image created.
                    string[] item = str.Split('=');
                    colField.Add(item[1].Trim());

                    TextBlock TextBlockContent = new TextBlock();
                    TextBlockContent.HorizontalAlignment = HorizontalAlignment.Center;
                    TextBlockContent.VerticalAlignment = VerticalAlignment.Center;
                    TextBlockContent.Margin = new Thickness(5, 0, 5, 0);
                    TextBlockContent.Text = item[0].Trim();

                    Border border = new Border();
                    border.BorderBrush = Brushes.Black;

                    // Header cells get a 2-unit line above and below; every column after the first
                    // also gets a 1-unit left divider.
                    if (column == 1)
                    {
                        border.BorderThickness = new Thickness(0, 2, 0, 2);
                    }
                    else
                    {
                        border.BorderThickness = new Thickness(1, 2, 0, 2);
                    }
                    border.Child = TextBlockContent;
                    Grid.SetColumn(border, column++);
                    Grid.SetRow(border, row);
                    GroupArticleTable.Children.Add(border);
                }

                // Data rows start at row 3, because row is incremented before each sub-article is
                // written.
                foreach (Article item in PArticle.SubArticle)
                {
                    row++;
                    column = 1;
                    foreach (string str in configData)
                    {
                        string[] splitItem = str.Split('=');
                        TextBlock TextBlockContent = new TextBlock();
                        TextBlockContent.HorizontalAlignment = HorizontalAlignment.Left;
                        TextBlockContent.VerticalAlignment = VerticalAlignment.Center;
                        TextBlockContent.Margin = new Thickness(5, 0, 5, 0);

                        // Only six field names produce a cell; any other name produces no data
                        // cell for that row.
                        switch (splitItem[1].Trim())
                        {
                            case "strTitle":
                                {
                                    TextBlockContent.Text = item.strTitle;
                                    break;
                                }
                            case "strMediaData":
                                {
                                    TextBlockContent.Text = item.strMediaData;
                                    break;
                                }
                            case "strMediaDate":
                                {
                                    if (ini.GetBoolean("RelatedArticles", "DateTime", false))
                                    {
                                        TextBlockContent.Text = item.strMediaDate;
                                    }
                                    else
                                    {
                                        // DateTime.Parse uses the current culture; an unparsable
                                        // media date throws and aborts the whole table through the
                                        // catch below.
                                        TextBlockContent.Text = System.DateTime.Parse(item.strMediaDate).ToString("yyyy-MM-dd");

                                    }
                                    break;
                                }
                            case "strPageName":
                                {
                                    TextBlockContent.Text = item.strPageName;
                                    break;
                                }
                            case "strReporter":
                                {
                                    TextBlockContent.Text = item.strReporter;                                    
                                    break;
                                }
                            case "strCategory":
                                {
                                    TextBlockContent.Text = item.strCategory;
                                    break;
                                }
                            default:
                                continue;
                        }
                        Border border = new Border();
                        border.BorderBrush = Brushes.Black;
                        if (column == 1)
                        {
                            // RowDefinitions.Count - 2 is the last data row, because the final row
                            // is the bottom margin; that row gets a 2-unit bottom line to close
                            // the table.
                            if (row != GroupArticleTable.RowDefinitions.Count - 2)
                            {
                                border.BorderThickness = new Thickness(0, 0,0, 1);
                            } else
                            {
                                border.BorderThickness = new Thickness(0, 0, 0, 2);
                            }
                            
                        }
                        else
                        {
                            if (row != GroupArticleTable.RowDefinitions.Count - 2)
                            {
                                border.BorderThickness = new Thickness(1, 0, 0, 1);
                            } else
                            {
                                border.BorderThickness = new Thickness(1, 0, 0, 2);
                            }                            
                        }

                        border.Child = TextBlockContent;
                        Grid.SetColumn(border, column++);
                        Grid.SetRow(border, row);
                        GroupArticleTable.Children.Add(border);
                    }
                }

                // The window is placed far off-screen so it can be shown, which gives the grid
                // real layout sizes, without the user seeing it.
                window.Left = -4005;
                window.Top = -4005;

                window.Show();

                // The measured size is fixed onto the grid so the saved image and the height
                // passed to ScrapPageUtil agree.
                GroupArticleTable.Width = GroupArticleTable.ActualWidth;
                GroupArticleTable.Height = GroupArticleTable.ActualHeight;

                ///// 이미지 만들기
                string strExt = System.IO.Path.GetExtension(".png");
                // The image gets a new GUID file name with a .png extension inside the program's
                // temp folder, so repeated use does not overwrite earlier tables.
                string relatedArticleFileName = mainWindow.li.strTempPath + System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID() + strExt;
                window.SaveToImageFile(relatedArticleFileName, strExt, 192);

                // The article title and the table height go with the image when it is placed on
                // the page.
                ScrapPageUtil.AddRelatedArticleImageOnCurrentPage(relatedArticleFileName, PArticle.strTitle, GroupArticleTable.Height);
            }
            catch(Exception ex)
            {
                Trace.WriteLine(ex.Message);
                // The HResult is written as eight hex digits, so the error code keeps its leading
                // zeros.
                Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);
            }
        }

        /// <summary>
        /// Copies the title, the subtitle when present and the body text of the menu's clipping to
        /// the clipboard as plain text, with a blank line after the title and after the subtitle.
        /// </summary>
        private void CopyArticleText_Click(object sender, RoutedEventArgs e)
        {
            if (fennevelArticle == null)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(fennevelArticle.title_table);
            sb.AppendLine("");
            if (fennevelArticle.subtitle != "")
            {
                sb.AppendLine(fennevelArticle.subtitle);
                sb.AppendLine("");
            }
            // Empty contents are fetched from the server synchronously first; if that fetch
            // reports failure, a warning is shown and nothing is copied.
            if (fennevelArticle.ParentArticle.strContents == "")
            {
                if (!fennevelArticle.ParentArticle.GetPaperArticlesDataFromServerNoThread_V2(0))
                {
                    CustomMessageBox.Show("기사 제목 및 내용 복사 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning, true);
                    return;
                }
            }
            sb.AppendLine(fennevelArticle.ParentArticle.strContents);
            System.Windows.Clipboard.SetText(sb.ToString());
            sb.Clear();
            // The confirmation closes by itself; 2000 is passed as its last argument.
            AutoClosingMessageBox.Show("기사 제목 및 내용이 복사되었습니다.", Default.MESSAGEBOX_HEADER + " - 알림", 2000);
        }
    }
}
