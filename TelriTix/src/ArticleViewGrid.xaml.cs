/*
 * A WPF grid that shows one article and can sit docked in a main window's layout or float in its
 * own window. Each view mode (newspaper, search, scrap edit) keeps its own docking choice in
 * application settings. Setting one of the three docking properties calls
 * SetButtonUIbyDockingMode. That method shows or hides toolbar panels for the current article,
 * moves this control into the target host grid through ChangeParent, and places that host in a row
 * and column. SetRowHColWbyArticleViewGridValues then resizes the main window's side rows and
 * columns from stored ratios. gridWindow holds the popup window while the control is floated out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using DevExpress.Office.Utils;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Spire.Pdf;
using Spire.Pdf.Graphics;
using Size = System.Windows.Size;
using static TelriTix.MainWindow;

namespace TelriTix
{
    public partial class ArticleViewGrid : Grid, INotifyPropertyChanged
    {
        /// <summary>
        /// Host grids that the control is moved into, one per view mode. DockingModeNewspaper,
        /// DockingModeSearch and DockingModeScrapEdit each pass their own host to
        /// SetButtonUIbyDockingMode as the new parent.
        /// </summary>
        private Grid newspaperView;
        private Grid searchView;
        private Grid scrapeditView;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given property name. If no handler is attached, nothing
        /// happens, and that includes the image refresh below.
        /// </summary>
        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                // A "Marker" change does not change the image source itself, so the converter has
                // to be forced to run again before listeners are told.
                if (info == "Marker")
                {
                    //MultiBinding의 Converter 갱신
                    try
                    {
                        // GetMultiBindingExpression returns null when the image has no
                        // MultiBinding. The resulting exception, like any other failure here, is
                        // caught so the notification below still goes out.
                        BindingOperations.GetMultiBindingExpression(ArticleImage, Image.SourceProperty).UpdateTarget();
                    }
                    catch (Exception exe)
                    {
                        exe.Message.ToString();
                    }
                }
                // Runs for every name, including "Marker", once the refresh attempt has finished.
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }


        /// <summary>
        /// Moves this control from its current parent to moveParent, closing or keeping a popup
        /// window according to mode. Any exception is written to Trace and does not propagate, so a
        /// failed move leaves the control where it was.
        /// </summary>
        private void ChangeParent(FrameworkElement parent, Grid moveParent, DockingMode mode)
        {
            try
            {
                // A WPF element can have only one logical parent. Adding it again to the grid that
                // already holds it would throw, so the same-parent case returns early.
                if (parent == moveParent)
                {
                    return;
                }

                // When the control is currently floating in a window, the target mode decides
                // whether the window is dismissed or kept.
                if (parent is Window)
                {
                    // Leaving popup mode: the window's Content is cleared first, which frees this
                    // control so it can be added to moveParent. Clearing gridWindow through its
                    // setter raises a change notification.
                    if (mode != DockingMode.Popup)
                    {
                        (parent as Window).Content = null;
                        (parent as Window).Close();
                        gridWindow = null;
                    }
                    else
                    {
                        // Staying in popup mode: the existing window is reused. It is closed and
                        // forgotten only when it is no longer visible. Either way the control is
                        // not re-added to a grid.
                        if (gridWindow != null && gridWindow.IsVisible == false)
                        {
                            gridWindow.Close();
                            gridWindow = null;
                        }
                        // Returning here skips the Children.Add below, so in popup mode the
                        // control stays inside its window.
                        return;
                    }
                }
                else if (parent is Grid)
                {
                    (parent as Grid).Children.Remove(this);
                }
                // A parent that is neither a Window nor a Grid, such as null for a control never
                // attached, gets no detach step before this add.
                moveParent.Children.Add(this);
            }
            catch (Exception exe)
            {
                // Failures are only logged, and execution continues in the caller.
                Trace.WriteLine(exe.Message);
            }
        }
        /// <summary>
        /// Updates the toolbar for the current article and view mode, then docks the control in
        /// parent at the position given by value, and finally resizes the window's layout. The
        /// caller has already stored value in settings. Panels are set to Hidden rather than
        /// Collapsed, so they keep their layout slots.
        /// </summary>
        private void SetButtonUIbyDockingMode(Grid parent, DockingMode value)
        {
            // With no article loaded nothing is updated, and the control is not moved either. The
            // docking setters still store the new mode before calling this.
            if (_article == null)
                return;

            // These four start visible on every call, and the checks below may hide them again.
            ScrapButtonGrid.Visibility = Visibility.Visible;
            articleMaximizeButton.Visibility = Visibility.Visible;
            articleExitButton.Visibility = Visibility.Visible;
            DockingPanal.Visibility = Visibility.Visible;

            // Scrap buttons are hidden while already in scrap edit mode.
            if (window.nMode == ViewMode.ScrapEditMode)
            {
                ScrapButtonGrid.Visibility = Visibility.Hidden;
            }
            // The page jump panel applies to paper articles and to any article linked to a paper
            // article by a non-empty matching serial.
            if (article.nArticleMode == ArticleMode.PaperArticle || article.strMatchingPaperArticleSerial != "")
            {
                ArticleToPagePanel.Visibility = Visibility.Visible;
            }
            else
            {
                ArticleToPagePanel.Visibility = Visibility.Hidden;
            }
            // The three branches cover online, air news and all other article modes. Each one sets
            // the online-only panels, so none keeps a state from an earlier article.
            if (article.nArticleMode == ArticleMode.OnlineArticle)
            {
                // The re-crawl, auto line arrange, style and correction controls appear only when
                // the article allows the online context view.
                if (article.ShowOnlineSearchArticleContextViewEnable)
                {
                    OnlineSearchArticleReCrawlPanel.Visibility = Visibility.Visible;
                    OnlineSearchArticleAutoLineArrangePanel.Visibility = Visibility.Visible;
                    OnlineArticleStyleSetPanel.Visibility = Visibility.Visible;
                    btnErrorErrorCorrectionRequest.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    OnlineSearchArticleReCrawlPanel.Visibility = Visibility.Hidden;
                    OnlineSearchArticleAutoLineArrangePanel.Visibility = Visibility.Hidden;
                    OnlineArticleStyleSetPanel.Visibility = Visibility.Hidden;
                    btnErrorErrorCorrectionRequest.Visibility = System.Windows.Visibility.Hidden;
                }

                // The summary view button needs both an online article and the
                // HiddenFunctionEnable setting.
                if (window.setting.HiddenFunctionEnable)
                {
                    btnSummaryView.Visibility = Visibility.Visible;
                }
                else
                {
                    btnSummaryView.Visibility = Visibility.Hidden;
                }
            }
            else if (article.nArticleMode == ArticleMode.AirNewsArticle)
            {
                // Air news articles keep only the style panel from the online controls.
                OnlineSearchArticleReCrawlPanel.Visibility = Visibility.Hidden;
                OnlineSearchArticleAutoLineArrangePanel.Visibility = Visibility.Hidden;
                OnlineArticleStyleSetPanel.Visibility = Visibility.Visible;
                btnSummaryView.Visibility = Visibility.Hidden;
                btnErrorErrorCorrectionRequest.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                // Paper and any other modes hide every online-only control.
                OnlineSearchArticleReCrawlPanel.Visibility = Visibility.Hidden;
                OnlineSearchArticleAutoLineArrangePanel.Visibility = Visibility.Hidden;
                OnlineArticleStyleSetPanel.Visibility = Visibility.Hidden;
                btnSummaryView.Visibility = Visibility.Hidden;
                btnErrorErrorCorrectionRequest.Visibility = System.Windows.Visibility.Hidden;
            }
            // An article with its own URL or a reference link gets either the full URL panel or
            // the compact link menu, depending on the next check.
            if (article.strOnlineArticleURL != "" || article.OnlineRefLink != "")
            {
                // The full panel shows when the context view is allowed or original-view blocking
                // is off. Otherwise the compact URLLinkMenuPanel replaces it.
                if (article.ShowOnlineSearchArticleContextViewEnable || !window.ui.OnlineBlockOriginView)
                {
                    ArticleURLPanel.Visibility = Visibility.Visible;
                    ArticleURLPanelSp.Visibility = Visibility.Visible;
                    URLLinkMenuPanel.Visibility = Visibility.Hidden;

                    // The generic open button needs a URL of the article's own, and it is hidden
                    // when the reference name is "daum".
                    if (article.strOnlineArticleURL != "" && article.OnlineRefName != "daum")
                    {
                        articleURLLinkOpenButton.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        articleURLLinkOpenButton.Visibility = System.Windows.Visibility.Hidden;
                    }

                    // The portal-specific buttons need the NaverMediaEnable setting and a
                    // reference link. For example, a reference link containing "naver.com" with an
                    // empty OnlineRefName still shows articleNaverURLLinkOpenButton.
                    if (window.setting.NaverMediaEnable && article.OnlineRefLink != "")
                    {
                        // The "daum" name is tested first, so it wins even if the link text
                        // contains "naver.com".
                        if (article.OnlineRefName == "daum")
                        {
                            articleDaumURLLinkOpenButton.Visibility = System.Windows.Visibility.Visible;
                            articleNaverURLLinkOpenButton.Visibility = System.Windows.Visibility.Hidden;
                        }
                        else if (article.OnlineRefName == "naver" || article.OnlineRefLink.IndexOf("naver.com") != -1)
                        {
                            articleDaumURLLinkOpenButton.Visibility = System.Windows.Visibility.Hidden;
                            articleNaverURLLinkOpenButton.Visibility = System.Windows.Visibility.Visible;
                        }
                        else
                        {
                            articleDaumURLLinkOpenButton.Visibility = System.Windows.Visibility.Hidden;
                            articleNaverURLLinkOpenButton.Visibility = System.Windows.Visibility.Hidden;
                        }
                    }
                    else
                    {
                        articleDaumURLLinkOpenButton.Visibility = System.Windows.Visibility.Hidden;
                        articleNaverURLLinkOpenButton.Visibility = System.Windows.Visibility.Hidden;
                    }

                    if (window.setting.HiddenFunctionEnable)
                    {
                        articleURLnTitleCopyButton.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        articleURLnTitleCopyButton.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
                else
                {
                    // The compact menu has its own copy button, articleURLnTitleCopyButton_1, with
                    // the same HiddenFunctionEnable rule as the full panel.
                    URLLinkMenuPanel.Visibility = Visibility.Visible;
                    ArticleURLPanel.Visibility = Visibility.Hidden;
                    ArticleURLPanelSp.Visibility = Visibility.Hidden;
                    btnSummaryView.Visibility = System.Windows.Visibility.Hidden;
                    if (window.setting.HiddenFunctionEnable)
                    {
                        articleURLnTitleCopyButton_1.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        articleURLnTitleCopyButton_1.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
            }
            else
            {
                // An article with no link of its own can still show the URL panel through a
                // matched online article. In that case only the generic open button is shown.
                if (article.strMatchingOnlineArticleURL != "")
                {
                    ArticleURLPanel.Visibility = Visibility.Visible;
                    ArticleURLPanelSp.Visibility = Visibility.Visible;
                    articleURLLinkOpenButton.Visibility = System.Windows.Visibility.Visible;
                    articleNaverURLLinkOpenButton.Visibility = System.Windows.Visibility.Hidden;
                    articleDaumURLLinkOpenButton.Visibility = System.Windows.Visibility.Hidden;
                    if (window.setting.HiddenFunctionEnable)
                    {
                        articleURLnTitleCopyButton.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        articleURLnTitleCopyButton.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
                else
                {
                    ArticleURLPanel.Visibility = Visibility.Hidden;
                    ArticleURLPanelSp.Visibility = Visibility.Hidden;
                }
            }

            // The image counts as usable only when a path is set and the file exists on disk right
            // now.
            bool IsValidImage = false;
            if (_article.strArticleImageLocalPath != "" && File.Exists(_article.strArticleImageLocalPath))
            {
                IsValidImage = true;
            }

            // Outcome: paper articles always show the control panel. Other articles show it only
            // with a usable image and outside search mode. For example, an online article with a
            // valid image is hidden in search mode but visible in newspaper mode.
            if (IsValidImage == false && article.nArticleMode != ArticleMode.PaperArticle)
            {
                PaperArticleControlPanel.Visibility = Visibility.Hidden;
            }
            else
            {
                if (window.nMode == ViewMode.SearchMode && article.nArticleMode != ArticleMode.PaperArticle)
                {
                    PaperArticleControlPanel.Visibility = Visibility.Hidden;
                }
                else
                {
                    PaperArticleControlPanel.Visibility = Visibility.Visible;
                }
            }

            // Highlight editing needs both a readable image and a loaded FennevelArticle.
            if (IsValidImage && dahamiarticle != null)
            {
                HighlightEditPanel.Visibility = Visibility.Visible;
            }
            else
            {
                HighlightEditPanel.Visibility = Visibility.Hidden;
            }

            // Both dock buttons and the maximize button are re-enabled here, and the branch for
            // the current mode then disables the button for the position already in use.
            articleDockingBottom.IsEnabled = true;
            articleDockingRight.IsEnabled = true;
            articleMaximizeButton.IsEnabled = true;
            // Reparenting must happen before the row and column of parent are set and before the
            // layout is sized, because SetRowHColWbyArticleViewGridValues checks this.Parent.
            ChangeParent(this.Parent as FrameworkElement, parent, value);
            // The host grid is placed in a 3x3 layout. Row and column 1 are the center, 0 is top
            // or left, and 2 is bottom or right. NULL puts the host in the center cell.
            if (value == DockingMode.NULL)
            {
                Grid.SetRow(parent, 1);
                Grid.SetColumn(parent, 1);
                MainGrid.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
                TopGrid.Margin = new Thickness(0, 0, 0, 0);
                MenuGrid.Margin = new Thickness(0, 0, 0, 0);
                articleViewNegativeIcon.Margin = new Thickness(1.0, 2.0, 5, 0.0);
            }
            else if (value == DockingMode.Left)
            {
                Grid.SetRow(parent, 1);
                Grid.SetColumn(parent, 0);
                TopGrid.Margin = new Thickness(0, 0, 0, 0);
                MenuGrid.Margin = new Thickness(0, 0, 0, 0);
                articleViewNegativeIcon.Margin = new Thickness(1.0, 2.0, 5, 0.0);
            }
            else if (value == DockingMode.Right)
            {
                Grid.SetRow(parent, 1);
                Grid.SetColumn(parent, 2);
                // Docked right, the view gets a small left margin and shifts its header and menu
                // by half a pixel, unlike the other positions.
                MainGrid.Margin = new Thickness(4.0, 0.0, 0.0, 0.0);
                TopGrid.Margin = new Thickness(-0.5, 0, 0, 0);
                MenuGrid.Margin = new Thickness(-0.5, 0, 0, 0);
                articleViewNegativeIcon.Margin = new Thickness(.5, 2.0, 5, 0.0);
                // The dock-right button is disabled because the control is already docked right.
                articleDockingRight.IsEnabled = false;
            }
            else if (value == DockingMode.Top)
            {
                Grid.SetRow(parent, 0);
                Grid.SetColumn(parent, 1);
                TopGrid.Margin = new Thickness(0, 0, 0, 0);
                MenuGrid.Margin = new Thickness(0, 0, 0, 0);
                articleViewNegativeIcon.Margin = new Thickness(1.0, 2.0, 5, 0.0);
            }
            else if (value == DockingMode.Bottom)
            {
                Grid.SetRow(parent, 2);
                Grid.SetColumn(parent, 1);
                MainGrid.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
                TopGrid.Margin = new Thickness(0, 0, 0, 0);
                MenuGrid.Margin = new Thickness(0, 0, 0, 0);
                articleViewNegativeIcon.Margin = new Thickness(1.0, 2.0, 5, 0.0);
                // The dock-bottom button is disabled because the control is already docked bottom.
                articleDockingBottom.IsEnabled = false;
            }
            else if (value == DockingMode.Popup)
            {
                // A popup window is created only once. A later call while it exists reuses it, and
                // ChangeParent has already kept the control inside it.
                if (gridWindow == null)
                {
                    gridWindow = GridWindow.OpenOnGridWindow(this, "ArticleViewGridSize", false, window);
                }

                MainGrid.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
                TopGrid.Margin = new Thickness(0, 0, 0, 0);
                MenuGrid.Margin = new Thickness(0, 0, 0, 0);
                articleViewNegativeIcon.Margin = new Thickness(1.0, 2.0, 5, 0.0);
            }
            // Runs after the parent and gridWindow are final, so the sizing sees the new docking
            // state.
            SetRowHColWbyArticleViewGridValues();
        }
        /// <summary>
        /// Docking position in newspaper mode, stored in application settings. Unlike the other two
        /// modes, a stored NULL is returned as is.
        /// </summary>
        public DockingMode DockingModeNewspaper
        {
            get
            {
                return Properties.Settings.Default.DockingModeNewspaper;
            }
            set
            {
                // The setting is written before the UI update, so any code that reads the getter
                // during the update sees the new mode.
                Properties.Settings.Default.DockingModeNewspaper = value;
                OnPropertyChanged("DockingModeNewspaper");
                SetButtonUIbyDockingMode(newspaperView, value);
                // The new-window button is offered only in search mode.
                articleNewWindowViewButton.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Docking position in search mode. A stored NULL is replaced with Right in settings the
        /// first time it is read.
        /// </summary>
        public DockingMode DockingModeSearch
        {
            get
            {
                if (Properties.Settings.Default.DockingModeSearch == DockingMode.NULL)
                {
                    Properties.Settings.Default.DockingModeSearch = DockingMode.Right;
                }
                return Properties.Settings.Default.DockingModeSearch;
            }
            set
            {
                Properties.Settings.Default.DockingModeSearch = value;
                SetButtonUIbyDockingMode(searchView, value);
                OnPropertyChanged("DockingModeSearch");
                // The new-window button is shown unless the view is already a popup.
                if (value != DockingMode.Popup)
                {
                    articleNewWindowViewButton.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    articleNewWindowViewButton.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }
        /// <summary>
        /// Docking position in scrap edit mode. It defaults to Right the same way as
        /// DockingModeSearch and never offers the new-window button.
        /// </summary>
        public DockingMode DockingModeScrapEdit
        {
            get
            {
                if (Properties.Settings.Default.DockingModeScrapEdit == DockingMode.NULL)
                {
                    Properties.Settings.Default.DockingModeScrapEdit = DockingMode.Right;
                }
                return Properties.Settings.Default.DockingModeScrapEdit;
            }
            set
            {
                Properties.Settings.Default.DockingModeScrapEdit = value;
                SetButtonUIbyDockingMode(scrapeditView, value);
                OnPropertyChanged("DockingModeScrapEdit");
                articleNewWindowViewButton.Visibility = System.Windows.Visibility.Hidden;
            }
        }
        /// <summary>
        /// Sizes the main window's side rows and columns for the current view mode, so that only
        /// the side matching the docking mode has a non-zero star value. A side of size s next to a
        /// center of c stars gets the share f = s/(s+c), so s = c*f/(1-f). For example, center 3
        /// and f 0.25 give 3*0.25/0.75 = 1 star, which is a quarter of the space.
        /// </summary>
        private void SetRowHColWbyArticleViewGridValues()
        {
            RowDefinition Top;
            RowDefinition Bottom;
            RowDefinition Center;
            ColumnDefinition Left;
            ColumnDefinition Right;
            ColumnDefinition ColumnCenter;
            DockingMode _mode;
            BindDouble RowRatio;
            BindDouble ColumnRatio;
            // Each view mode has its own set of row and column definitions on the window and its
            // own stored ratios. All of them are picked here so the branches below can share one
            // code path.
            if (window.nMode == ViewMode.NewspaperMode)
            {
                Top = window.NewspaperViewTop;
                Bottom = window.NewspaperViewBottom;
                Center = window.NewspaperViewRowCenter;
                Left = window.NewspaperViewLeft;
                Right = window.NewspaperViewRight;
                ColumnCenter = window.NewspaperViewColumnCenter;
                _mode = DockingModeNewspaper;
                RowRatio = DockingNewspaperRowRatio;
                ColumnRatio = DockingNewspaperColumnRatio;
            }
            else if (window.nMode == ViewMode.SearchMode)
            {
                Top = window.SearchViewTop;
                Bottom = window.SearchViewBottom;
                Center = window.SearchViewRowCenter;
                Left = window.SearchViewLeft;
                Right = window.SearchViewRight;
                ColumnCenter = window.SearchViewColumnCenter;
                _mode = DockingModeSearch;
                RowRatio = DockingSearchRowRatio;
                ColumnRatio = DockingSearchColumnRatio;
            }
            else if (window.nMode == ViewMode.ScrapEditMode)
            {
                Top = window.ScrapEditViewTop;
                Bottom = window.ScrapEditViewBottom;
                Center = window.ScrapEditViewRowCenter;
                Left = window.ScrapEditViewLeft;
                Right = window.ScrapEditViewRight;
                ColumnCenter = window.ScrapEditViewColumnCenter;
                _mode = DockingModeScrapEdit;
                RowRatio = DockingScrapEditRowRatio;
                ColumnRatio = DockingScrapEditColumnRatio;
            }
            else
            {
                // Any other view mode leaves the layout untouched.
                return;
            }

            // When the view is floating, detached or set to NULL, every side track is zeroed so
            // the center takes all the space.
            if (gridWindow != null || this.Parent == null || _mode == DockingMode.NULL)
            {
                Top.Height = new GridLength(0, GridUnitType.Star);
                Bottom.Height = new GridLength(0, GridUnitType.Star);
                Left.Width = new GridLength(0, GridUnitType.Star);
                Right.Width = new GridLength(0, GridUnitType.Star);
            }
            else if (_mode == DockingMode.Top)
            {
                Bottom.Height = new GridLength(0, GridUnitType.Star);
                Left.Width = new GridLength(0, GridUnitType.Star);
                Right.Width = new GridLength(0, GridUnitType.Star);

                // The ratio is clamped before use. A value of 0 or below becomes 0.5 (an equal
                // split), and anything else is kept within 0.1..0.9. The upper bound also keeps 1
                // - f away from zero. For example, 0.95 becomes 0.9, which gives the side 9 times
                // the center's stars.
                double f = RowRatio.value;
                if (f <= 0)
                    f = 0.5;
                if (f > 0.9)
                    f = 0.9;
                if (f < 0.1)
                    f = 0.1;

                // Only the side matching the mode gets a size. The other three were zeroed above,
                // so leftover sizes from an earlier mode do not stay.
                Top.Height = new
                            GridLength(
                            Center.Height.Value * f / (1.0 - f), GridUnitType.Star
                            );
            }
            else if (_mode == DockingMode.Bottom)
            {
                Top.Height = new GridLength(0, GridUnitType.Star);
                Left.Width = new GridLength(0, GridUnitType.Star);
                Right.Width = new GridLength(0, GridUnitType.Star);
                double f = RowRatio.value;
                if (f <= 0)
                    f = 0.5;
                if (f > 0.9)
                    f = 0.9;
                if (f < 0.1)
                    f = 0.1;

                Bottom.Height = new
                        GridLength(
                        Center.Height.Value * f / (1.0 - f), GridUnitType.Star
                        );
            }
            else if (_mode == DockingMode.Left)
            {
                Top.Height = new GridLength(0, GridUnitType.Star);
                Bottom.Height = new GridLength(0, GridUnitType.Star);
                Right.Width = new GridLength(0, GridUnitType.Star);
                double f = ColumnRatio.value;
                if (f <= 0)
                    f = 0.5;
                if (f > 0.9)
                    f = 0.9;
                if (f < 0.1)
                    f = 0.1;

                Left.Width = new
                        GridLength(
                        ColumnCenter.Width.Value * f / (1.0 - f), GridUnitType.Star
                        );
            }
            else if (_mode == DockingMode.Right)
            {
                Top.Height = new GridLength(0, GridUnitType.Star);
                Bottom.Height = new GridLength(0, GridUnitType.Star);
                Left.Width = new GridLength(0, GridUnitType.Star);
                double f = ColumnRatio.value;

                if (f <= 0)
                    f = 0.5;
                if (f > 0.9)
                    f = 0.9;
                if (f < 0.1)
                    f = 0.1;

                Right.Width = new
                            GridLength(
                            ColumnCenter.Width.Value * f / (1.0 - f), GridUnitType.Star
                            );

                // Only the Right branch rounds the center star value to a whole number. The right
                // width is then recomputed from the rounded center with the clamped fraction, so
                // the pane keeps its share. This branch also overwrites the center width, which
                // feeds the next calculation.
                double _centerWidth = ColumnCenter.Width.Value;
                // Math.Round uses banker's rounding by default, so 2.5 becomes 2 and 3.5 becomes
                // 4. For example, center 2.6 becomes 3, and with f 0.25 the right column becomes
                // 3*0.25/0.75 = 1.
                _centerWidth = Math.Round(_centerWidth);
                ColumnCenter.Width = new GridLength(_centerWidth, GridUnitType.Star);

                double _rightWidth = Right.Width.Value;
                _rightWidth = _centerWidth * f / (1.0 - f);
                Right.Width = new GridLength(_rightWidth, GridUnitType.Star);
            }
        }


        private bool articlechanged;

        public int MarkerCount;

        private GridWindow _gridWindow;
        /// <summary>
        /// The window that holds the control while docking is Popup. It is null when the control is
        /// docked in a grid.
        /// </summary>
        public GridWindow gridWindow
        {
            get
            {
                return _gridWindow;
            }
            set
            {
                // Assigning the same window again is ignored and raises no notification.
                if (value == _gridWindow)
                    return;

                _gridWindow = value;
                OnPropertyChanged("gridWindow");
                // A new window marks the parent as changed. Setting null raises the notification
                // but leaves ParentChanged as it was.
                if (value != null)
                {
                    ParentChanged = true;
                }
            }
        }


        private Article _article;

        private FennevelArticle _dahamiarticle;

        private Page _curPage;

        private bool _ParentChanged;

        public MainWindow window { get; set; }

        public bool bArticleView;
        public double dArticleViewImageOgnWidth;
        public double dArticleViewImageOgnHeight;
        public double dArticlePageViewImageOgnWidth;
        public double dArticlePageViewImageOgnHeight;

        private int nWidthAdjust_colDoubleArticleViewRatioKey;
        private int nHeightAdjust_colDoubleArticleViewRatioKey;
        private bool _ArticleViewRatioVisible;
        private ServerInfo si;
        private WebView2 OnlineArticleWBOut;
        private NewspaperCustomCutGrid CustomCutGrid;
        private Grid gridPressReleaseParent;
        private bool IsOpenArticle = false;
        private ViewMode lastviewMode;
        /// <summary>
        /// InitializeComponent loads the XAML. Every named element used above, such as
        /// ScrapButtonGrid or MainGrid, exists only after this call.
        /// </summary>
        public ArticleViewGrid()
            : base()
        {
            this.InitializeComponent();
        }

        private bool _IsPageViewMode = false;
        public bool IsPressReleaseMode = false;

        bool bReadyDrag_TopGrid = false;
        bool bDragMove = false;
        private Point? lastDragPoint;

        private DispatcherTimer LeftClickTimer;
        private int ClickCount;

        private bool IsSummaryViewMode = false;

        private CustomCut _nCustomCut;
    }
}
