/*
 * Opens an article or a newspaper page in the article view grid, and closes the view again.
 * OpenArticle and OpenArticleInPressReleaseMode do only quick work on the calling thread: they
 * reset scrolling and choose between article view and page view. They then queue the real work on
 * the window's dispatcher at ContextIdle priority, through OpenArticleAsync, OpenPageAsync or
 * OpenArticleAsyncInPressReleaseMode. These methods share state through the article, lastviewMode,
 * curPage, dahamiarticle and IsOpenArticle members, and a queued open gives up when window.nMode
 * no longer equals lastviewMode. The docking setting of the current mode decides whether the grid
 * is shown in a popup GridWindow or moved into that mode's view grid, and articleExit undoes this.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using TelriTix.Properties;
using System.Diagnostics;
using System.Text;
using static TelriTix.MainWindow;
using MultipeBindingConverters = TelriTix;

namespace TelriTix
{
	public partial class ArticleViewGrid: System.Windows.Controls.Grid, System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// In search mode the search docking setting is put back to Right before closing, so the
		/// next open in search mode reads Right instead of a stored Popup; the second exit button
		/// closes without touching this setting.
		/// </summary>
		private void articleExitButton_Click (Object sender, RoutedEventArgs e)
        {
            if (window.nMode == ViewMode.SearchMode)
            {
                Settings.Default.DockingModeSearch = DockingMode.Right;
            }
			articleExit ();
		}

		private void articleExit2Button_Click (Object sender, RoutedEventArgs e)
		{
			articleExit ();
		}

		/// <summary>
		/// Closes the view by undoing what the open methods did: press release mode only collapses
		/// the view's column, otherwise the popup window is closed or the grid is removed from its
		/// parent grid.
		/// </summary>
		public void articleExit ()
        {
            // With article cleared, the Equals check in the open methods fails for any article, so
            // reopening the same article assigns it and records it as read again.
            article = null;

            if (IsPressReleaseMode)
            {
                // The grid stays in the tree; column 1 of gridPressReleaseParent just gets zero
                // star width, which needs at least two column definitions there.
                gridPressReleaseParent.ColumnDefinitions[1].Width = new GridLength(0, GridUnitType.Star);
            }
            else 
            {
                SetRowHColWbyArticleViewGridValues();
                // Popup case: the reference is cleared after closing because the open methods
                // create a new GridWindow only when gridWindow is null.
                if (gridWindow != null)
                {
                    gridWindow.Close();
                    gridWindow = null;
                }
                else if (this.Parent != null)
                {
                    // Docked case: after removal the grid has no parent, so the next
                    // OpenArticleAsync or OpenPageAsync takes its Parent == null branch and adds
                    // it to the right view grid.
                    Grid gr = this.Parent as Grid;
                    if (gr != null)
                    {
                        gr.Children.Remove(this);
                        if (gr.Parent is Grid)
                        {
                            Grid g = gr.Parent as Grid;
                            // The grandparent's column 2 and row 2 hold the docked view; setting
                            // them to zero removes that space. Index 2 needs at least three column
                            // and row definitions, otherwise ArgumentOutOfRangeException is
                            // thrown.
                            g.ColumnDefinitions[2].Width = new GridLength(0);
                            g.RowDefinitions[2].Height = new GridLength(0);
                        }

                        ParentChanged = true;
                    }
                }
            }
        }

		/// <summary>
		/// Switches which content grid is shown: false shows MainGrid and collapses
		/// busyPaperViewMainGrid, true does the reverse. The change notification also feeds the
		/// IsPageViewMode binding of the image MultiBinding built in the open methods.
		/// </summary>
		public bool IsPageViewMode
        {
            get
            {
                return this._IsPageViewMode;
            }
            set
            {
                _IsPageViewMode = value;
                if (!_IsPageViewMode)
                {
					MainGrid.Visibility = Visibility.Visible;
					busyPaperViewMainGrid.Visibility = Visibility.Collapsed;
                }
                else
                {
                    busyPaperViewMainGrid.Visibility = Visibility.Visible;
                    MainGrid.Visibility = Visibility.Collapsed;
                }

                OnPropertyChanged("IsPageViewMode");
            }
        }

		/// <summary>
		/// _nMode is stored and compared later with window.nMode by the queued method, and
		/// _openpage asks for page view. The method returns before the article or page is actually
		/// shown.
		/// </summary>
		public void OpenArticle(Article _article, ViewMode _nMode, FennevelArticle _da = null, bool _openpage = false)
        {
            try
            {
                // This reset runs even when _article is null, so a null call still scrolls both
                // views to the top and clears the busy indicator; a failure here is only traced.
                ArticleViewScroll.ScrollToHorizontalOffset(0);
                ArticleViewScroll.ScrollToVerticalOffset(0);
                ArticleViewScroll.UpdateLayout();
                PaperViewPageScroll.ScrollToHorizontalOffset(0);
                PaperViewPageScroll.ScrollToVerticalOffset(0);
                busyPaperViewMainGrid.IsBusy = false;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            if (_article == null)
            {
                return;
            }

            // These members are read later by the dispatched methods and by the image binding
            // (dahamiarticle), so they are set before any work is queued.
            dahamiarticle = _da;
            lastviewMode = _nMode;
            curPage = null;

            // A page-number title is a paper article title of exactly three characters whose
            // second and third characters are digits; the first character is not checked. Example:
            // "A12" gives true and page view is refused, while "A1B" and "A123" give false.
            bool bPageNumberCases = false;

            string strTmpTitle = _article.strTitle;
            if (_article.nArticleMode == ArticleMode.PaperArticle && strTmpTitle.Length == 3 && char.IsDigit(strTmpTitle[1]) && char.IsDigit(strTmpTitle[2]))
            {
                bPageNumberCases = true;
            }

            // Page view is used only when all three hold: paper article, not a page-number title,
            // and the caller passed _openpage = true.
            if (_article.nArticleMode == ArticleMode.PaperArticle && !bPageNumberCases)
            {
                IsPageViewMode = _openpage;
            }
            else
            {
                IsPageViewMode = false;
            }

            if (IsPageViewMode)
            {
                // The serial is read by position: characters 0 to 7 give the date, 8 to 11 the
                // media code, and 0 to 14 the page serial. A serial shorter than 15 characters
                // throws ArgumentOutOfRangeException at one of these calls, outside any try block.
                string strFullDate = _article.strSerial.Substring(0, 8);
                string strMediaCode = _article.strSerial.Substring(8, 4);
                // The medium is looked up by code and date first; only on a miss is a new
                // PaperMedium filled by a download that runs synchronously on the calling thread.
                PaperMedium mpaper = window.MediaData.GetPaperMediumByCode(strMediaCode, strFullDate);
                if (mpaper == null)
                {
                    mpaper = new PaperMedium(window);
                    mpaper.si = window.si;
                    bool res = mpaper.DownLoadMediumDataNoThread(strMediaCode, strFullDate);
                    // On a failed download or an empty page list nothing is queued. IsPageViewMode
                    // is already true, so the page view grid stays visible with the busy indicator
                    // off.
                    if (res == false)
                    {
                        return;
                    }

                    if (mpaper.colPage.Count == 0)
                    {
                        return;
                    }
                }

                string strFullPageSerial = _article.strSerial.Substring(0, 15);
                Page pageOfArticle = null;

                // Linear search; the first page whose serial equals the 15-character prefix wins.
                foreach (Page m in mpaper.colPage)
                {
                    if (m.strSerial == strFullPageSerial)
                    {
                        pageOfArticle = m;
                        break;
                    }
                }

				// No matching page: return with curPage still null and nothing queued.
				if (pageOfArticle == null)
				{
					return;
				}
                curPage = pageOfArticle;

                // The busy indicator is turned on before the page loads; OpenPageAsync turns it
                // off on each of its early returns.
                busyPaperViewMainGrid.IsBusy = true;
            }

            // Task.Run only hands off to Dispatcher.Invoke, so the open runs on the UI thread at
            // ContextIdle priority, after pending work of higher priority, while OpenArticle
            // returns at once. IsPageViewMode is read when the task runs, not when it is queued.
            System.Threading.Tasks.Task.Run(() =>
            {
                if (!IsPageViewMode)
                {
					window.Dispatcher.Invoke(() =>
                    {
                        OpenArticleAsync(_article);
                    }, System.Windows.Threading.DispatcherPriority.ContextIdle);
                }
                else
                {
					window.Dispatcher.Invoke(() =>
                    {
                        OpenPageAsync(_article);
                    }, System.Windows.Threading.DispatcherPriority.ContextIdle);
                }
            });

            // The copy menu is built only when the hidden-function setting is on and the scroll
            // viewer has no context menu yet. OpenArticleAsync makes the same check, so whichever
            // runs first creates the single menu.
            if (window.setting.HiddenFunctionEnable && ArticleViewScroll.ContextMenu == null)
            {
                MenuItem copyinfoandtextContextMenu = new MenuItem();
                copyinfoandtextContextMenu.Header = "기사 정보 및 내용 복사";

                // The handler reads this.article at click time, so it copies the article shown
                // then, not the one open when the menu was made. Text layout: title, CRLF,
                // strMediaData | strMediaDate, then | strPageName if that is not empty, CRLF, then
                // the contents.
                copyinfoandtextContextMenu.Click += new System.Windows.RoutedEventHandler ((object sender, RoutedEventArgs e) =>
                {
                    if (this.article != null)
                    {
                        try
                        {
                            StringBuilder sb = new StringBuilder();

                            sb.Append(article.strTitle);
                            sb.Append("\r\n");
                            sb.Append(article.strMediaData);
                            sb.Append(" | ");
                            sb.Append(article.strMediaDate);
                            if (article.strPageName != "")
                            {
                                sb.Append(" | ");
                                sb.Append(article.strPageName);
                            }

                            sb.Append("\r\n");

                            // Empty contents are fetched from the server synchronously with
                            // argument 0; if that call returns false, the text is copied without a
                            // body. Clipboard.SetText can throw when the clipboard is unavailable,
                            // and that is caught and traced.
                            if (article.strContents == "")
                            {
                                if (article.GetPaperArticlesDataFromServerNoThread_V2(0))
                                {
                                    sb.Append(article.strContents);
                                }
                            }
                            else
                            {
                                sb.Append(article.strContents);
                            }

                            Clipboard.SetText(sb.ToString());
                        }
                        catch (Exception exc)
                        {
                            Trace.WriteLine(exc.Message);
                        }
                    }
                });

                ContextMenu cmenu = new ContextMenu();
                cmenu.Items.Add(copyinfoandtextContextMenu);
                ArticleViewScroll.ContextMenu = cmenu;
            }
        }

		/// <summary>
		/// Press release variant: never uses page view and does no docking or reparenting. It
		/// shares the scroll reset and the dispatcher hand-off with OpenArticle.
		/// </summary>
		public void OpenArticleInPressReleaseMode (Article _article )
		{
			try
			{
				ArticleViewScroll.ScrollToHorizontalOffset(0);
				ArticleViewScroll.ScrollToVerticalOffset(0);
				ArticleViewScroll.UpdateLayout();
				PaperViewPageScroll.ScrollToHorizontalOffset(0);
				PaperViewPageScroll.ScrollToVerticalOffset(0);
				busyPaperViewMainGrid.IsBusy = false;
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.Message);
			}


			if (_article == null)
			{
				return;
			}

			// The queued method continues only if window.nMode equals PressReleaseMode when it
			// runs, because it compares lastviewMode with window.nMode.
			lastviewMode = ViewMode.PressReleaseMode;

			curPage = null;

			IsPageViewMode = false;

			System.Threading.Tasks.Task.Run(() =>
			{
				window.Dispatcher.Invoke(() =>
				{
					OpenArticleAsyncInPressReleaseMode(_article);
				}, System.Windows.Threading.DispatcherPriority.ContextIdle);
			});
		}


        /// <summary>
        /// Runs on the UI thread through the dispatcher. Order of steps: check that the mode is
        /// unchanged, assign the article, choose the host (popup or the mode's view grid), then set
        /// alignment, the image binding, sentiment and the copy menu.
        /// </summary>
        private void OpenArticleAsync(Article _article)
        {
			gridTopSentiment.Visibility = Visibility.Collapsed;
			articleViewNegativeIcon.Visibility = Visibility.Collapsed;

			if (_article == null)
			{
				return;
			}

			// The body sets the condition false, so the loop runs at most once; it clears an
			// IsOpenArticle flag left set while the mode is unchanged.
			while (IsOpenArticle && lastviewMode == window.nMode)
			{
				IsOpenArticle = false;
			}

			// The mode changed after OpenArticle stored lastviewMode, so this queued open is
			// dropped.
			if (lastviewMode != window.nMode)
			{
				return;
			}

			// The image source and MarkerCount are reset before the new binding is attached below;
			// parentViewGrid is set back to this grid once that binding is built.
			ArticleImage.Source = null;

            _article.parentViewGrid = null;
			MarkerCount = 0;

            IsOpenArticle = true;

            // Only an article that differs by Article.Equals is assigned and passed to
            // searchData.AddReadArticle, so reopening the same article does not record it again.
            if (!_article.Equals(article))
			{
				article = _article;
				window.searchData.AddReadArticle(article);
			}

			// Newspaper mode uses its docking setting as stored, while search and scrap edit first
			// replace None with Right. In each mode a Popup setting opens a GridWindow only when
			// none exists.
			if (window.nMode == ViewMode.NewspaperMode)
			{
                if (Settings.Default.DockingModeNewspaper == DockingMode.Popup && gridWindow == null)
			    {
					gridWindow = GridWindow.OpenOnGridWindow(this, "ArticleViewGridSize", false, window);
				}

				DockingModeNewspaper = Settings.Default.DockingModeNewspaper;

			}
			else if (window.nMode == ViewMode.SearchMode)
			{
				if (Settings.Default.DockingModeSearch == DockingMode.None)
				{
					Settings.Default.DockingModeSearch = DockingMode.Right;
				}

				if (Settings.Default.DockingModeSearch == DockingMode.Popup && gridWindow == null)
				{
					gridWindow = GridWindow.OpenOnGridWindow(this, "ArticleViewGridSize", false, window);
				}

				DockingModeSearch = Settings.Default.DockingModeSearch;
			}
			else if (window.nMode == ViewMode.ScrapEditMode)
			{
				if (Settings.Default.DockingModeScrapEdit == DockingMode.None)
				{
					Settings.Default.DockingModeScrapEdit = DockingMode.Right;
				}

				if (Settings.Default.DockingModeScrapEdit == DockingMode.Popup && gridWindow == null)
				{
					gridWindow = GridWindow.OpenOnGridWindow(this, "ArticleViewGridSize", false, window);
				}

				DockingModeScrapEdit = Settings.Default.DockingModeScrapEdit;
			}
			else
			{
				// Any other view mode is not hosted here: the flag is cleared and nothing is
				// shown.
				IsOpenArticle = false;
				return;
			}

			// Docked case. A WPF element can have only one logical parent, so the GridWindow
			// content is cleared before the grid can be added to a view grid; adding it while
			// still attached throws InvalidOperationException.
			if (gridWindow == null)
			{
				if (this.Parent is GridWindow)
				{
					(this.Parent as GridWindow).Content = null;
				}

				if (this.Parent == null)
				{
					// Without a parent, the grid is added to the view grid of the current mode.
					if (window.nMode == ViewMode.NewspaperMode)
					{
						newspaperView.Children.Add((Grid)this);
						ParentChanged = true;
					}
					else if (window.nMode == ViewMode.SearchMode)
					{
						searchView.Children.Add((Grid)this);
						ParentChanged = true;
					}
					else if (window.nMode == ViewMode.ScrapEditMode)
					{
						scrapeditView.Children.Add((Grid)this);
						ParentChanged = true;
					}
				}
				else
				{
					// With a parent, the grid is moved only when its current parent is not the
					// target view grid, so reopening in the same mode leaves the layout alone.
					Grid parentGrid = this.Parent as Grid;
					if (window.nMode == ViewMode.NewspaperMode)
					{

						if (!newspaperView.Equals(parentGrid))
						{
							parentGrid.Children.Remove((Grid)this);
							newspaperView.Children.Add((Grid)this);
							ParentChanged = true;
						}

					}
					else if (window.nMode == ViewMode.SearchMode)
					{
						if (!searchView.Equals(parentGrid))
						{
							parentGrid.Children.Remove((Grid)this);
							searchView.Children.Add((Grid)this);
							ParentChanged = true;
						}

					}
					else if (window.nMode == ViewMode.ScrapEditMode)
					{
						if (!scrapeditView.Equals(parentGrid))
						{
							parentGrid.Children.Remove((Grid)this);
							scrapeditView.Children.Add((Grid)this);
							ParentChanged = true;
						}
					}
				}
			}

			// Hosting is done; everything below only sets up visuals.
			IsOpenArticle = false;

            try
            {
                // With the center-align setting on, the image panel, the image and ScrapRect all
                // stretch; otherwise all three are pinned to the left and top. They always get the
                // same alignment.
                if (window.setting.bArticleViewAlignCenterEnable)
				{
					ArticleImagePanel.HorizontalAlignment = HorizontalAlignment.Stretch;
					ArticleImagePanel.VerticalAlignment = VerticalAlignment.Stretch;
					ArticleImage.HorizontalAlignment = HorizontalAlignment.Stretch;
					ArticleImage.VerticalAlignment = VerticalAlignment.Stretch;
					ScrapRect.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
					ScrapRect.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
				}
				else
				{
					ArticleImagePanel.HorizontalAlignment = HorizontalAlignment.Left;
					ArticleImagePanel.VerticalAlignment = VerticalAlignment.Top;
					ArticleImage.HorizontalAlignment = HorizontalAlignment.Left;
					ArticleImage.VerticalAlignment = VerticalAlignment.Top;
					ScrapRect.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
					ScrapRect.VerticalAlignment = System.Windows.VerticalAlignment.Top;
				}

                ArticleViewScroll.ScrollToHorizontalOffset(0);
                ArticleViewScroll.ScrollToVerticalOffset(0);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            try
            {
                    // parentViewGrid links the article back to this grid after the earlier reset
                    // to null.
                    article.parentViewGrid = this;
                    // The MultiBinding passes five values to the converter in this order: article,
                    // article.strArticleImageLocalPath, this grid itself (a Binding with no path),
                    // dahamiarticle and IsPageViewMode. The converter gets them as an array in
                    // that order, and a change to any bound property that raises a notification
                    // recomputes the image source.
                    MultiBinding imageSourceMultiBinding = new MultiBinding();
                    Binding articleSource = new Binding("article");
                    articleSource.Source = this;
                    imageSourceMultiBinding.Bindings.Add(articleSource);

                    articleSource = new Binding("article.strArticleImageLocalPath");
                    articleSource.Source = this;
                    imageSourceMultiBinding.Bindings.Add(articleSource);

                    articleSource = new Binding();
                    articleSource.Source = this;
                    imageSourceMultiBinding.Bindings.Add(articleSource);

                    articleSource = new Binding("dahamiarticle");
                    articleSource.Source = this;
                    imageSourceMultiBinding.Bindings.Add(articleSource);

                    articleSource = new Binding("IsPageViewMode");
                    articleSource.Source = this;
                    imageSourceMultiBinding.Bindings.Add(articleSource);

                    imageSourceMultiBinding.Converter = new MultipeBindingConverters.ArticleViewGridImageSource();

                    // SetBinding replaces the null Source set earlier.
                    ArticleImage.SetBinding(Image.SourceProperty, imageSourceMultiBinding);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

			// Sentiment mapping: a Sentiment above 0 other than 99 selects the positive icon, 0
			// the neutral icon and -1 the negative icon. Any other value, such as 99 or -2, leaves
			// the Source null, but the icon element is still made visible.
			if( article.IsSentimentRateInfoExist)
			{
				gridTopSentiment.SetData( article.SentimentRatePos, article.SentimentRateNeu, article.SentimentRateNeg);
				gridTopSentiment.Visibility = Visibility.Visible;

				Uri iconfilepath = null;
				if( article.Sentiment > 0 && article.Sentiment != 99) 
				{
					iconfilepath = new Uri("pack://application:,,,/skin/SentPos_icon.png");
				}
				else if( article.Sentiment == 0) 
				{
					iconfilepath = new Uri("pack://application:,,,/skin/SentNeu_icon.png");
				}
				else if( article.Sentiment == -1) 
				{
					iconfilepath = new Uri("pack://application:,,,/skin/SentNeg_icon.png");
				}

				if( iconfilepath == null)
				{
					articleViewNegativeIcon.Source = null;
				}
				else
				{
					articleViewNegativeIcon.Source = new BitmapImage( iconfilepath );
				}
				articleViewNegativeIcon.Visibility = Visibility.Visible;
			}

            // This is the same copy menu as in OpenArticle, created only if neither path has built
            // it yet.
            if (window.setting.HiddenFunctionEnable && ArticleViewScroll.ContextMenu == null)
            {

                MenuItem copyinfoandtextContextMenu = new MenuItem();
                copyinfoandtextContextMenu.Header = "기사 정보 및 내용 복사";

                copyinfoandtextContextMenu.Click += new System.Windows.RoutedEventHandler((object sender, RoutedEventArgs e) =>
                {
                    if (this.article != null)
                    {
                        try
                        {
                            StringBuilder sb = new StringBuilder();

                            sb.Append(article.strTitle);
                            sb.Append("\r\n");
                            sb.Append(article.strMediaData);
                            sb.Append(" | ");
                            sb.Append(article.strMediaDate);
                            if (article.strPageName != "")
                            {
                                sb.Append(" | ");
                                sb.Append(article.strPageName);
                            }

                            sb.Append("\r\n");

                            if (article.strContents == "")
                            {
                                if (article.GetPaperArticlesDataFromServerNoThread_V2(0))
                                {
                                    sb.Append(article.strContents);
                                }
                            }
                            else
                            {
                                sb.Append(article.strContents);
                            }

                            Clipboard.SetText(sb.ToString());
                        }
                        catch (Exception exc)
                        {
                            Trace.WriteLine(exc.Message);
                        }
                    }
                });

                ContextMenu cmenu = new ContextMenu();
                cmenu.Items.Add(copyinfoandtextContextMenu);
                ArticleViewScroll.ContextMenu = cmenu;
            }
        }

		/// <summary>
		/// Same opening steps as OpenArticleAsync without docking or reparenting, plus setting the
		/// panel visibility for each article type.
		/// </summary>
		private void OpenArticleAsyncInPressReleaseMode(Article _article)
		{
			gridTopSentiment.Visibility = Visibility.Collapsed;
			articleViewNegativeIcon.Visibility = Visibility.Collapsed;
			if (_article == null)
			{
				return;
			}

            // Because lastviewMode is PressReleaseMode here, the method proceeds only when
            // window.nMode is PressReleaseMode.
            while (IsOpenArticle && lastviewMode == window.nMode)
            {
                IsOpenArticle = false;
            }

            if (lastviewMode != window.nMode)
            {
                return;
            }

			ArticleImage.Source = null;

			_article.parentViewGrid = null;
			MarkerCount = 0;

			IsOpenArticle = true;

			if (!_article.Equals(article))
			{
				article = _article;
				window.searchData.AddReadArticle(article);
			}

			// No hosting step follows, so the flag is cleared at once.
			IsOpenArticle = false;

			try
			{
				if (window.setting.bArticleViewAlignCenterEnable)
				{
					ArticleImagePanel.HorizontalAlignment = HorizontalAlignment.Stretch;
					ArticleImagePanel.VerticalAlignment = VerticalAlignment.Stretch;
					ArticleImage.HorizontalAlignment = HorizontalAlignment.Stretch;
					ArticleImage.VerticalAlignment = VerticalAlignment.Stretch;
					ScrapRect.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
					ScrapRect.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
				}
				else
				{
					ArticleImagePanel.HorizontalAlignment = HorizontalAlignment.Left;
					ArticleImagePanel.VerticalAlignment = VerticalAlignment.Top;
					ArticleImage.HorizontalAlignment = HorizontalAlignment.Left;
					ArticleImage.VerticalAlignment = VerticalAlignment.Top;
					ScrapRect.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
					ScrapRect.VerticalAlignment = System.Windows.VerticalAlignment.Top;
				}

				ArticleViewScroll.ScrollToHorizontalOffset(0);
				ArticleViewScroll.ScrollToVerticalOffset(0);
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.Message);
			}

			try
			{
				article.parentViewGrid = this;
				MultiBinding imageSourceMultiBinding = new MultiBinding();
				Binding articleSource = new Binding("article");
				articleSource.Source = this;
				imageSourceMultiBinding.Bindings.Add(articleSource);

				articleSource = new Binding("article.strArticleImageLocalPath");
				articleSource.Source = this;
				imageSourceMultiBinding.Bindings.Add(articleSource);

				articleSource = new Binding();
				articleSource.Source = this;
				imageSourceMultiBinding.Bindings.Add(articleSource);

				articleSource = new Binding("dahamiarticle");
				articleSource.Source = this;
				imageSourceMultiBinding.Bindings.Add(articleSource);

				articleSource = new Binding("IsPageViewMode");
				articleSource.Source = this;
				imageSourceMultiBinding.Bindings.Add(articleSource);

				imageSourceMultiBinding.Converter = new MultipeBindingConverters.ArticleViewGridImageSource();

				ArticleImage.SetBinding(Image.SourceProperty, imageSourceMultiBinding);

                if (article.IsSentimentRateInfoExist)
                {
                    gridTopSentiment.SetData(article.SentimentRatePos, article.SentimentRateNeu, article.SentimentRateNeg);
                    gridTopSentiment.Visibility = Visibility.Visible;

                    Uri iconfilepath = null;
                    if (article.Sentiment > 0 && article.Sentiment != 99)
                    {
                        iconfilepath = new Uri("pack://application:,,,/skin/SentPos_icon.png");
                    }
                    else if (article.Sentiment == 0)
                    {
                        iconfilepath = new Uri("pack://application:,,,/skin/SentNeu_icon.png");
                    }
                    else if (article.Sentiment == -1)
                    {
                        iconfilepath = new Uri("pack://application:,,,/skin/SentNeg_icon.png");
                    }

                    if (iconfilepath == null)
                    {
                        articleViewNegativeIcon.Source = null;
                    }
                    else
                    {
                        articleViewNegativeIcon.Source = new BitmapImage(iconfilepath);
                    }
                    articleViewNegativeIcon.Visibility = Visibility.Visible;
                }

                //PressReleaseMode
                ScrapButtonGrid.Visibility = Visibility.Visible;
				// The panel that leads from article to page is shown only for paper articles.
				if( article.nArticleMode == ArticleMode.PaperArticle) //신문일때
				{
					ArticleToPagePanel.Visibility = Visibility.Visible;
				}	
				else	// 온라인과 에어뉴스 등 
				{
					ArticleToPagePanel.Visibility = Visibility.Collapsed;
				}

				// Online articles show the re-crawl, line-arrange, style and error-request
				// controls according to ShowOnlineSearchArticleContextViewEnable, and show the
				// summary button according to the hidden-function setting. Air news shows only the
				// style panel. Paper and other articles hide all five.
				if (article.nArticleMode == ArticleMode.OnlineArticle)
				{
                    if (article.ShowOnlineSearchArticleContextViewEnable)
                    {
                        OnlineSearchArticleReCrawlPanel.Visibility = Visibility.Visible;
                        OnlineSearchArticleAutoLineArrangePanel.Visibility = Visibility.Visible;
                        OnlineArticleStyleSetPanel.Visibility = Visibility.Visible;
                        btnErrorErrorCorrectionRequest.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        OnlineSearchArticleReCrawlPanel.Visibility = Visibility.Collapsed;
                        OnlineSearchArticleAutoLineArrangePanel.Visibility = Visibility.Collapsed;
                        OnlineArticleStyleSetPanel.Visibility = Visibility.Collapsed;
                        btnErrorErrorCorrectionRequest.Visibility = Visibility.Collapsed;
                    }

                    if (window.setting.HiddenFunctionEnable)
                    {
                        btnSummaryView.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        btnSummaryView.Visibility = Visibility.Collapsed;
                    }
                }
                else if (article.nArticleMode == ArticleMode.AirNewsArticle)
				{
                    OnlineSearchArticleReCrawlPanel.Visibility = Visibility.Collapsed;
                    OnlineSearchArticleAutoLineArrangePanel.Visibility = Visibility.Collapsed;
                    OnlineArticleStyleSetPanel.Visibility = Visibility.Visible;
                    btnSummaryView.Visibility = Visibility.Collapsed;
                    btnErrorErrorCorrectionRequest.Visibility = Visibility.Collapsed;
                }
                else
				{
                    OnlineSearchArticleReCrawlPanel.Visibility = Visibility.Collapsed;
                    OnlineSearchArticleAutoLineArrangePanel.Visibility = Visibility.Collapsed;
                    OnlineArticleStyleSetPanel.Visibility = Visibility.Collapsed;
                    btnSummaryView.Visibility = Visibility.Collapsed;
                    btnErrorErrorCorrectionRequest.Visibility = Visibility.Collapsed;
                }


                // <!-- 원문임터넷링크 있으면 -->
                if (article.strOnlineArticleURL != "" || article.OnlineRefLink != "")
                {
                    // The URL panel appears when either the article URL or the reference link is
                    // not empty.
                    ArticleURLPanel.Visibility = Visibility.Visible;
                    ArticleURLPanelSp.Visibility = Visibility.Visible;

                    // The direct open button needs a non-empty strOnlineArticleURL and an
                    // OnlineRefName different from the value that selects the first reference
                    // button below.
                    if (article.strOnlineArticleURL != "" && article.OnlineRefName != "daum")
                    {
                        articleURLLinkOpenButton.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        articleURLLinkOpenButton.Visibility = Visibility.Collapsed;
                    }

                    // At most one reference button is shown, and only when the media setting is on
                    // and OnlineRefLink is not empty. The first button shows when OnlineRefName
                    // matches its value. The second shows when OnlineRefName matches its own value
                    // or the link contains the domain string tested here. Otherwise neither shows.
                    if (window.setting.NaverMediaEnable && article.OnlineRefLink != "")
                    {
                        if (article.OnlineRefName == "daum")
                        {
                            articleDaumURLLinkOpenButton.Visibility = Visibility.Visible;
                            articleNaverURLLinkOpenButton.Visibility = Visibility.Collapsed;
                        }
                        else if (article.OnlineRefName == "naver" || article.OnlineRefLink.IndexOf("naver.com") != -1)
                        {
                            articleDaumURLLinkOpenButton.Visibility = Visibility.Collapsed;
                            articleNaverURLLinkOpenButton.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            articleDaumURLLinkOpenButton.Visibility = Visibility.Collapsed;
                            articleNaverURLLinkOpenButton.Visibility = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        articleDaumURLLinkOpenButton.Visibility = Visibility.Collapsed;
                        articleNaverURLLinkOpenButton.Visibility = Visibility.Collapsed;
                    }

                    if (window.setting.HiddenFunctionEnable)
                    {
                        articleURLnTitleCopyButton.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        articleURLnTitleCopyButton.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    ArticleURLPanel.Visibility = Visibility.Collapsed;
                    ArticleURLPanelSp.Visibility = Visibility.Collapsed;
                }


                // A local image counts only when the path is not empty and the file exists.
                bool  _arimgexistloacl = false;
                if (_article.strArticleImageLocalPath != "" && File.Exists ( _article.strArticleImageLocalPath ) ) {
                    _arimgexistloacl = true;
                }

				// Paper articles always get the control panel. Other articles lose it when there
				// is no local image or the window is in search mode. Example: an online article
				// with a local image shows it in press release mode and hides it in search mode.
				if ( !_arimgexistloacl && article.nArticleMode != ArticleMode.PaperArticle)
                {
                    PaperArticleControlPanel.Visibility = Visibility.Collapsed;
                }
				else if ( window.nMode == ViewMode.SearchMode && article.nArticleMode != ArticleMode.PaperArticle )
				{
					PaperArticleControlPanel.Visibility = Visibility.Collapsed;
				}
				else
				{
					PaperArticleControlPanel.Visibility = Visibility.Visible;
				}

				// The highlight panel needs a local image and a non-null dahamiarticle. This path
				// never sets dahamiarticle, so the value left by the last OpenArticle call
				// decides.
				if (_arimgexistloacl && dahamiarticle != null)
				{
					HighlightEditPanel.Visibility = Visibility.Visible;
				}
				else
				{
					HighlightEditPanel.Visibility = Visibility.Collapsed;
				}
			}
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Runs on the UI thread through the dispatcher when OpenArticle chose page view. Only
        /// search mode can host the page view, and every early return turns the busy indicator off
        /// again.
        /// </summary>
        private void OpenPageAsync (Article _article )
        {
            // curPage can be null here when a later OpenArticle call cleared it before this queued
            // call ran.
            if (_article == null || curPage == null)
            {
                busyPaperViewMainGrid.IsBusy = false;
                return;
            }


            while (IsOpenArticle && lastviewMode == window.nMode)
            {
                IsOpenArticle = false;
            }

            if (lastviewMode != window.nMode)
            {
                busyPaperViewMainGrid.IsBusy = false;
                return;
            }

            IsOpenArticle = true;

            if (!_article.Equals(article))
            {
                article = _article;
                window.searchData.AddReadArticle(article);
            }
             
			// Search mode docking is handled as in OpenArticleAsync: None becomes Right, and Popup
			// opens a GridWindow only if none exists.
			if (window.nMode == ViewMode.SearchMode)
			{
                if (Settings.Default.DockingModeSearch == DockingMode.None)
                {
                    Settings.Default.DockingModeSearch = DockingMode.Right;
                }

                if (Settings.Default.DockingModeSearch == DockingMode.Popup && gridWindow ==null)
				{
					gridWindow = GridWindow.OpenOnGridWindow(this, "ArticleViewGridSize", false, window);
				}

				DockingModeSearch = Settings.Default.DockingModeSearch;
			}
			else
			{
				// In any other mode the page is not shown and the busy indicator is turned off.
				IsOpenArticle = false;
				busyPaperViewMainGrid.IsBusy = false;
				return;
			}

			// Same reparenting as OpenArticleAsync, limited to the search view grid.
			if (gridWindow == null)
			{
				if (this.Parent is GridWindow)
				{
					(this.Parent as GridWindow).Content = null;
				}

				if (this.Parent == null)
				{
					if (window.nMode == ViewMode.SearchMode)
					{
						searchView.Children.Add((Grid)this);
						ParentChanged = true;
					}
				}
				else
				{
					Grid parentGrid = this.Parent as Grid;
					if (window.nMode == ViewMode.SearchMode)
					{
						if (!searchView.Equals(parentGrid))
						{
							parentGrid.Children.Remove((Grid)this);
							searchView.Children.Add((Grid)this);
							ParentChanged = true;
						}

					}
				}
			}

			IsOpenArticle = false;

			try
			{
				PaperViewPageScroll.ScrollToHorizontalOffset(0);
				PaperViewPageScroll.ScrollToVerticalOffset(0);
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.Message);
			}

            // A page file counts as present only if it exists and is larger than 1000 bytes, so an
            // empty or short file leads to a download. Example: an 800-byte file counts as absent.
            bool orgExistLocal = false;
            if (File.Exists(curPage.strLocalOgnPathTemp) && new FileInfo(curPage.strLocalOgnPathTemp).Length > 1000)
            {
                orgExistLocal = true;
            }

            // When the P70 temp file qualifies, strLocalOgnPath is pointed at it, even if the
            // original temp file also qualifies.
            bool p70ExistLocal = false;
            if (File.Exists(curPage.strLocalP70PathTemp) && new FileInfo(curPage.strLocalP70PathTemp).Length > 1000)
            {
                p70ExistLocal = true;
                curPage.strLocalOgnPath = curPage.strLocalP70PathTemp;
            }

            // When neither file is present, the page download starts and RefreshPage is subscribed
            // to the page's PropertyChanged; the busy indicator is left on at this point. When a
            // file is present, the page is drawn at once. In both cases old polygons are cleared
            // first.
            if (!p70ExistLocal && !orgExistLocal ) {

                PaperViewPagePolygon.Children.Clear();

                curPage.DownloadPageFileEvent();
				curPage.PropertyChanged += RefreshPage;
            }
            else
            {
                PaperViewPagePolygon.Children.Clear();
                DrawPage(curPage);
            }
            
        }
	}


}
