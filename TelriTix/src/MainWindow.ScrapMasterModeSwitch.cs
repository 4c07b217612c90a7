/*
 * Switches the main window between seven view modes and runs a custom title bar that drags,
 * maximizes and restores the window itself. OpenScrapMasterMode records the new mode in nMode and
 * notifies the article view and scrap temp box. It then disables the toolbar button of the new
 * mode, enables the other six, and shows that mode's layer while collapsing the rest. For most
 * modes it also sizes the scrap list column from per-mode settings, and in three modes it hides
 * that column. The title bar handlers share bReadyDrag_TopMainGrid and IsMaximized, and
 * MaximizeWindow stores the old bounds in _restoreLocation for Restore to put back. The remaining
 * handlers toggle paper view panels and raise PropertyChanged for the bound title.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Shapes;
using System.IO;
using System.Drawing;
using Microsoft.Web.WebView2.Wpf;
using Microsoft.Web.WebView2.Core;
using System.Drawing.Printing;
using log4net.Plugin;
using System.Runtime.Remoting.Messaging;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using Application = System.Windows.Application;
using FlowDirection = System.Windows.FlowDirection;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;

namespace TelriTix
{
	public partial class MainWindow : Window, INotifyPropertyChanged
	{
        /// <summary>
        /// Passing init as true forces a full rebuild even when mode equals nMode. In the paper
        /// view, AI analysis and press release branches it also redoes the layer layout when that
        /// layer is already visible; the other branches ignore init there. A mode that matches none
        /// of the seven branches still updates nMode, ends the article view and notifies
        /// gridScrapTempBox, but changes no layer.
        /// </summary>
        public void OpenScrapMasterMode(ViewMode mode, bool init = false)
		{
			// Repeated requests for the current mode do nothing, so clicking the button of the
			// active mode has no effect.
			if (this.nMode == mode && !init) {
				return;
			}
			// This runs before nMode is overwritten because it tests the mode being left. It saves
			// the search layout's right-to-center width ratio when search mode is left, for
			// example center 2* and right 1* gives 0.5. If the right column is not star sized, or
			// either width is zero, the ratio stays 1.0.
			if (mode != ViewMode.SearchMode && this.nMode == ViewMode.SearchMode) {
				double gridRatio = 1.0;
				if (this.SearchViewRight.Width.IsStar) {
					double centerWidth = this.SearchViewColumnCenter.Width.Value;
					double rightWidth = this.SearchViewRight.Width.Value;
					if (centerWidth != 0.0 && rightWidth != 0.0) {
						gridRatio = rightWidth / centerWidth;
					}
				}
				// The setting is written only when the value differs. Nothing here saves the
				// settings store.
				if (Properties.Settings.Default.ArticleViewGridRatioSearch != gridRatio) {
					Properties.Settings.Default.ArticleViewGridRatioSearch = gridRatio;
				}
			}
			// gridScrapTempBox below receives the new mode, so nMode must be set first.
			this.nMode = mode;
			// Both collaborators may not exist yet, for example during the first init call, so
			// each is checked for null.
			if (this.articleViewGrid != null) {
				this.articleViewGrid.articleExit();
			}
			if (this.gridScrapTempBox != null) {
				this.gridScrapTempBox.MainWindowModeChange(this.nMode);
			}
			if (this.nMode == ViewMode.PaperViewMode) {
				// In every branch the new mode's own button is disabled and the six others are
				// enabled. Each enable is guarded so a button that is already enabled is not set
				// again.
				this.newspaperButton.SetValue(UIElement.IsEnabledProperty, false);
				if (!this.newssearchButton.IsEnabled) {
					this.newssearchButton.SetValue(UIElement.IsEnabledProperty, true);
				}
				if (!this.newseditButton.IsEnabled) {
					this.newseditButton.SetValue(UIElement.IsEnabledProperty, true);
				}
				if (!this.dnaiviewButton.IsEnabled) {
					this.dnaiviewButton.SetValue(UIElement.IsEnabledProperty, true);
				}
				if (!this.assessmentButton.IsEnabled) {
					this.assessmentButton.SetValue(UIElement.IsEnabledProperty, true);
				}
				if (!this.premiumButton.IsEnabled) {
					this.premiumButton.SetValue(UIElement.IsEnabledProperty, true);
				}
				if (!this.pressreleaseButton.IsEnabled) {
					this.pressreleaseButton.SetValue(UIElement.IsEnabledProperty, true);
				}
				// The layer swap and column sizing run only when the paper layer is hidden or init
				// is set. Only the paper view and press release branches leave
				// gridPaperViewDateSet as it is.
				if (this.LayerPaperView.Visibility != Visibility.Visible || init) {
					this.LayerPaperView.Visibility = Visibility.Visible;
					this.LayerSearch.Visibility = Visibility.Collapsed;
					this.LayerScrapEdit.Visibility = Visibility.Collapsed;
					this.LayerDNAiView.Visibility = Visibility.Collapsed;
					this.LayerAssessmentWebView.Visibility = Visibility.Collapsed;
					this.LayerPremiumWebView.Visibility = Visibility.Collapsed;
					this.LayerPressRelease.Visibility = Visibility.Collapsed;
					// Column 1 is set to a fixed 10 units. Column 2 gets a minimum width, so the
					// splitter cannot drag the scrap list below ScrapGroupColumnMinWidth.
					this.MainLayerGrid.ColumnDefinitions[1].Width = new GridLength(10.0);
					this.MainLayerGrid.ColumnDefinitions[2].MinWidth = this.ScrapGroupColumnMinWidth;
					this.ScrapListSplitter.SetValue(UIElement.IsEnabledProperty, true);
					// When the scrap list is open in this mode, a stored width below the minimum
					// is raised and written back. For example, a stored 120 with a minimum of 200
					// becomes 200 in the settings and in the column.
					if (Properties.Settings.Default.ScrapListModeInPaperView) {
						if (Properties.Settings.Default.ScrapListWidthInPaperView < this.ScrapGroupColumnMinWidth) {
							Properties.Settings.Default.ScrapListWidthInPaperView = this.ScrapGroupColumnMinWidth;
						}
						this.MainLayerGrid.ColumnDefinitions[2].Width = new GridLength(Properties.Settings.Default.ScrapListWidthInPaperView);
						// The plain and E-suffixed scrapbook buttons are switched in pairs,
						// showing the close variants while the list is open.
						this.scrapbooksButton.Visibility = Visibility.Collapsed;
						this.scrapbooksCloseButton.Visibility = Visibility.Visible;
						this.scrapbooksButtonE.Visibility = Visibility.Collapsed;
						this.scrapbooksCloseButtonE.Visibility = Visibility.Visible;
					} else {
						// When the list is closed, the column keeps just its minimum width and the
						// open buttons are shown.
						this.MainLayerGrid.ColumnDefinitions[2].Width = new GridLength(this.ScrapGroupColumnMinWidth);
						this.scrapbooksButton.Visibility = Visibility.Visible;
						this.scrapbooksCloseButton.Visibility = Visibility.Collapsed;
						this.scrapbooksButtonE.Visibility = Visibility.Visible;
						this.scrapbooksCloseButtonE.Visibility = Visibility.Collapsed;
					}
				}
				// A zero star size gives the right column and bottom row no share of the free
				// space. This runs on every entry to the mode, outside the visibility guard.
				this.NewspaperViewRight.Width = new GridLength(0.0, GridUnitType.Star);
				this.NewspaperViewBottom.Height = new GridLength(0.0, GridUnitType.Star);
				// The page downloads that the other modes stop start again for the shown medium.
				if (this.CurrentViewPage != null && this.CurrentViewPage.Parent_medium != null) {
					this.CurrentViewPage.Parent_medium.DownloadAllPageFile();
				}
			} else {
				// The search branch follows the paper view pattern. It also collapses the date set
				// panel, and its layer guard does not look at init.
				if (this.nMode == ViewMode.SearchMode) {
					this.newssearchButton.SetValue(UIElement.IsEnabledProperty, false);
					if (!this.newspaperButton.IsEnabled) {
						this.newspaperButton.SetValue(UIElement.IsEnabledProperty, true);
					}
					if (!this.newseditButton.IsEnabled) {
						this.newseditButton.SetValue(UIElement.IsEnabledProperty, true);
					}
					if (!this.dnaiviewButton.IsEnabled) {
						this.dnaiviewButton.SetValue(UIElement.IsEnabledProperty, true);
					}
					if (!this.assessmentButton.IsEnabled) {
						this.assessmentButton.SetValue(UIElement.IsEnabledProperty, true);
					}
					if (!this.premiumButton.IsEnabled) {
						this.premiumButton.SetValue(UIElement.IsEnabledProperty, true);
					}
					if (!this.pressreleaseButton.IsEnabled) {
						this.pressreleaseButton.SetValue(UIElement.IsEnabledProperty, true);
					}
					if (this.LayerSearch.Visibility != Visibility.Visible) {
						this.LayerSearch.Visibility = Visibility.Visible;
						this.LayerPaperView.Visibility = Visibility.Collapsed;
						this.LayerScrapEdit.Visibility = Visibility.Collapsed;
						this.LayerDNAiView.Visibility = Visibility.Collapsed;
						this.LayerAssessmentWebView.Visibility = Visibility.Collapsed;
						this.LayerPremiumWebView.Visibility = Visibility.Collapsed;
						this.LayerPressRelease.Visibility = Visibility.Collapsed;
						if (this.gridPaperViewDateSet.Visibility == Visibility.Visible) {
							this.gridPaperViewDateSet.Visibility = Visibility.Collapsed;
						}
						this.MainLayerGrid.ColumnDefinitions[1].Width = new GridLength(10.0);
						this.MainLayerGrid.ColumnDefinitions[2].MinWidth = this.ScrapGroupColumnMinWidth;
						this.ScrapListSplitter.SetValue(UIElement.IsEnabledProperty, true);
						if (Properties.Settings.Default.ScrapListModeInSearch) {
							if (Properties.Settings.Default.ScrapListWidthInSearch < this.ScrapGroupColumnMinWidth) {
								Properties.Settings.Default.ScrapListWidthInSearch = this.ScrapGroupColumnMinWidth;
							}
							this.MainLayerGrid.ColumnDefinitions[2].Width = new GridLength(Properties.Settings.Default.ScrapListWidthInSearch);
							this.scrapbooksButton.Visibility = Visibility.Collapsed;
							this.scrapbooksCloseButton.Visibility = Visibility.Visible;
							this.scrapbooksButtonE.Visibility = Visibility.Collapsed;
							this.scrapbooksCloseButtonE.Visibility = Visibility.Visible;
						} else {
							this.MainLayerGrid.ColumnDefinitions[2].Width = new GridLength(this.ScrapGroupColumnMinWidth);
							this.scrapbooksButton.Visibility = Visibility.Visible;
							this.scrapbooksCloseButton.Visibility = Visibility.Collapsed;
							this.scrapbooksButtonE.Visibility = Visibility.Visible;
							this.scrapbooksCloseButtonE.Visibility = Visibility.Collapsed;
						}
					}
					// The right column and bottom row of the search layout are set to zero star
					// here. The ratio saved above is computed from this same column when search
					// mode is later left.
					this.SearchViewRight.Width = new GridLength(0.0, GridUnitType.Star);
					this.SearchViewBottom.Height = new GridLength(0.0, GridUnitType.Star);
					// StopAllMediumDownloadThread is called on every entry to search mode, whether
					// or not the layer was already visible.
					this.StopAllMediumDownloadThread();
				} else {
					// Scrap edit mode repeats the search pattern, using its own
					// ScrapListModeInScrapEdit and ScrapListWidthInScrapEdit settings.
					if (this.nMode == ViewMode.ScrapEditMode) {
						this.newseditButton.SetValue(UIElement.IsEnabledProperty, false);
						if (!this.newssearchButton.IsEnabled) {
							this.newssearchButton.SetValue(UIElement.IsEnabledProperty, true);
						}
						if (!this.newspaperButton.IsEnabled) {
							this.newspaperButton.SetValue(UIElement.IsEnabledProperty, true);
						}
						if (!this.dnaiviewButton.IsEnabled) {
							this.dnaiviewButton.SetValue(UIElement.IsEnabledProperty, true);
						}
						if (!this.assessmentButton.IsEnabled) {
							this.assessmentButton.SetValue(UIElement.IsEnabledProperty, true);
						}
						if (!this.premiumButton.IsEnabled) {
							this.premiumButton.SetValue(UIElement.IsEnabledProperty, true);
						}
						if (!this.pressreleaseButton.IsEnabled) {
							this.pressreleaseButton.SetValue(UIElement.IsEnabledProperty, true);
						}
						if (this.LayerScrapEdit.Visibility != Visibility.Visible) {
							this.LayerScrapEdit.Visibility = Visibility.Visible;
							this.LayerPaperView.Visibility = Visibility.Collapsed;
							this.LayerSearch.Visibility = Visibility.Collapsed;
							this.LayerDNAiView.Visibility = Visibility.Collapsed;
							this.LayerAssessmentWebView.Visibility = Visibility.Collapsed;
							this.LayerPremiumWebView.Visibility = Visibility.Collapsed;
							this.LayerPressRelease.Visibility = Visibility.Collapsed;
							if (this.gridPaperViewDateSet.Visibility == Visibility.Visible) {
								this.gridPaperViewDateSet.Visibility = Visibility.Collapsed;
							}
							this.MainLayerGrid.ColumnDefinitions[1].Width = new GridLength(10.0);
							this.MainLayerGrid.ColumnDefinitions[2].MinWidth = this.ScrapGroupColumnMinWidth;
							this.ScrapListSplitter.SetValue(UIElement.IsEnabledProperty, true);
							if (Properties.Settings.Default.ScrapListModeInScrapEdit) {
								if (Properties.Settings.Default.ScrapListWidthInScrapEdit < this.ScrapGroupColumnMinWidth) {
									Properties.Settings.Default.ScrapListWidthInScrapEdit = this.ScrapGroupColumnMinWidth;
								}
								this.MainLayerGrid.ColumnDefinitions[2].Width = new GridLength(Properties.Settings.Default.ScrapListWidthInScrapEdit);
								this.scrapbooksButton.Visibility = Visibility.Collapsed;
								this.scrapbooksCloseButton.Visibility = Visibility.Visible;
								this.scrapbooksButtonE.Visibility = Visibility.Collapsed;
								this.scrapbooksCloseButtonE.Visibility = Visibility.Visible;
							} else {
								this.MainLayerGrid.ColumnDefinitions[2].Width = new GridLength(this.ScrapGroupColumnMinWidth);
								this.scrapbooksButton.Visibility = Visibility.Visible;
								this.scrapbooksCloseButton.Visibility = Visibility.Collapsed;
								this.scrapbooksButtonE.Visibility = Visibility.Visible;
								this.scrapbooksCloseButtonE.Visibility = Visibility.Collapsed;
							}
						}
						// The scrap edit layout's right column and bottom row are set to zero star
						// on each entry, as in the other list-showing modes.
						this.ScrapEditViewRight.Width = new GridLength(0.0, GridUnitType.Star);
						this.ScrapEditViewBottom.Height = new GridLength(0.0, GridUnitType.Star);
						this.StopAllMediumDownloadThread();
					} else {
						// The assessment web view has no scrap list. Both side columns go to zero,
						// and the scrapbook button visibility is left as it was.
						if (this.nMode == ViewMode.AssementMode) {
							this.assessmentButton.SetValue(UIElement.IsEnabledProperty, false);
							if (!this.newssearchButton.IsEnabled) {
								this.newssearchButton.SetValue(UIElement.IsEnabledProperty, true);
							}
							if (!this.newspaperButton.IsEnabled) {
								this.newspaperButton.SetValue(UIElement.IsEnabledProperty, true);
							}
							if (!this.newseditButton.IsEnabled) {
								this.newseditButton.SetValue(UIElement.IsEnabledProperty, true);
							}
							if (!this.premiumButton.IsEnabled) {
								this.premiumButton.SetValue(UIElement.IsEnabledProperty, true);
							}
							if (!this.dnaiviewButton.IsEnabled) {
								this.dnaiviewButton.SetValue(UIElement.IsEnabledProperty, true);
							}
							if (!this.pressreleaseButton.IsEnabled) {
								this.pressreleaseButton.SetValue(UIElement.IsEnabledProperty, true);
							}
							if (this.LayerAssessmentWebView.Visibility != Visibility.Visible) {
								// The scrapbook button image is reset to the open icon. Its path
								// is built from li.strSkinPath, a "button" folder and the file
								// name, joined with the platform directory separator.
								this.scrapbooksButton.SetImage(0, 0, 32, 32, li.strSkinPath + System.IO.Path.DirectorySeparatorChar.ToString() + "button" + System.IO.Path.DirectorySeparatorChar.ToString() + "btn_scraplist_open.png", 4);
								this.MainLayerGrid.ColumnDefinitions[1].Width = new GridLength(0.0);
								// MinWidth is cleared because a WPF column never renders narrower
								// than its MinWidth. Without this, the zero Width on the next line
								// would still leave the list ScrapGroupColumnMinWidth wide.
								this.MainLayerGrid.ColumnDefinitions[2].MinWidth = 0.0;
								this.MainLayerGrid.ColumnDefinitions[2].Width = new GridLength(0.0);
								this.LayerAssessmentWebView.Visibility = Visibility.Visible;
								this.LayerScrapEdit.Visibility = Visibility.Collapsed;
								this.LayerPaperView.Visibility = Visibility.Collapsed;
								this.LayerSearch.Visibility = Visibility.Collapsed;
								this.LayerPremiumWebView.Visibility = Visibility.Collapsed;
								this.LayerDNAiView.Visibility = Visibility.Collapsed;
								this.LayerPressRelease.Visibility = Visibility.Collapsed;
								if (this.gridPaperViewDateSet.Visibility == Visibility.Visible) {
									this.gridPaperViewDateSet.Visibility = Visibility.Collapsed;
								}
							}
							// Unlike the paper view, this branch calls StopAllMediumDownloadThread
							// on every entry.
							this.StopAllMediumDownloadThread();
						} else {
							// Premium mode handles its layout the same way as assessment mode: the
							// scrap list is hidden, the icon is reset and
							// StopAllMediumDownloadThread is called.
							if (this.nMode == ViewMode.PremiumMode) {
								this.premiumButton.SetValue(UIElement.IsEnabledProperty, false);
								if (!this.newssearchButton.IsEnabled) {
									this.newssearchButton.SetValue(UIElement.IsEnabledProperty, true);
								}
								if (!this.newspaperButton.IsEnabled) {
									this.newspaperButton.SetValue(UIElement.IsEnabledProperty, true);
								}
								if (!this.newseditButton.IsEnabled) {
									this.newseditButton.SetValue(UIElement.IsEnabledProperty, true);
								}
								if (!this.assessmentButton.IsEnabled) {
									this.assessmentButton.SetValue(UIElement.IsEnabledProperty, true);
								}
								if (!this.dnaiviewButton.IsEnabled) {
									this.dnaiviewButton.SetValue(UIElement.IsEnabledProperty, true);
								}
								if (!this.pressreleaseButton.IsEnabled) {
									this.pressreleaseButton.SetValue(UIElement.IsEnabledProperty, true);
								}
								if (this.LayerPremiumWebView.Visibility != Visibility.Visible) {
									this.scrapbooksButton.SetImage(0, 0, 32, 32, li.strSkinPath + System.IO.Path.DirectorySeparatorChar.ToString() + "button" + System.IO.Path.DirectorySeparatorChar.ToString() + "btn_scraplist_open.png", 4);
									this.MainLayerGrid.ColumnDefinitions[1].Width = new GridLength(0.0);
									this.MainLayerGrid.ColumnDefinitions[2].MinWidth = 0.0;
									this.MainLayerGrid.ColumnDefinitions[2].Width = new GridLength(0.0);
									this.LayerPremiumWebView.Visibility = Visibility.Visible;
									this.LayerScrapEdit.Visibility = Visibility.Collapsed;
									this.LayerPaperView.Visibility = Visibility.Collapsed;
									this.LayerSearch.Visibility = Visibility.Collapsed;
									this.LayerAssessmentWebView.Visibility = Visibility.Collapsed;
									this.LayerDNAiView.Visibility = Visibility.Collapsed;
									this.LayerPressRelease.Visibility = Visibility.Collapsed;
									if (this.gridPaperViewDateSet.Visibility == Visibility.Visible) {
										this.gridPaperViewDateSet.Visibility = Visibility.Collapsed;
									}
								}
								this.StopAllMediumDownloadThread();
							} else {
								// AI analysis mode uses the hidden-list layout of assessment mode,
								// honors init for the layer swap, and may also reload its web
								// view.
								if (this.nMode == ViewMode.AIAnalysisMode) {
									this.dnaiviewButton.SetValue(UIElement.IsEnabledProperty, false);
									if (!this.newssearchButton.IsEnabled) {
										this.newssearchButton.SetValue(UIElement.IsEnabledProperty, true);
									}
									if (!this.newspaperButton.IsEnabled) {
										this.newspaperButton.SetValue(UIElement.IsEnabledProperty, true);
									}
									if (!this.newseditButton.IsEnabled) {
										this.newseditButton.SetValue(UIElement.IsEnabledProperty, true);
									}
									if (!this.assessmentButton.IsEnabled) {
										this.assessmentButton.SetValue(UIElement.IsEnabledProperty, true);
									}
									if (!this.premiumButton.IsEnabled) {
										this.premiumButton.SetValue(UIElement.IsEnabledProperty, true);
									}
									if (!this.pressreleaseButton.IsEnabled) {
										this.pressreleaseButton.SetValue(UIElement.IsEnabledProperty, true);
									}
									if (this.LayerDNAiView.Visibility != Visibility.Visible || init) {
										this.scrapbooksButton.SetImage(0, 0, 32, 32, li.strSkinPath + System.IO.Path.DirectorySeparatorChar.ToString() + "button" + System.IO.Path.DirectorySeparatorChar.ToString() + "btn_scraplist_open.png", 4);
										this.MainLayerGrid.ColumnDefinitions[1].Width = new GridLength(0.0);
										this.MainLayerGrid.ColumnDefinitions[2].MinWidth = 0.0;
										this.MainLayerGrid.ColumnDefinitions[2].Width = new GridLength(0.0);
										this.LayerDNAiView.Visibility = Visibility.Visible;
										this.LayerScrapEdit.Visibility = Visibility.Collapsed;
										this.LayerPaperView.Visibility = Visibility.Collapsed;
										this.LayerSearch.Visibility = Visibility.Collapsed;
										this.LayerAssessmentWebView.Visibility = Visibility.Collapsed;
										this.LayerPremiumWebView.Visibility = Visibility.Collapsed;
										this.LayerPressRelease.Visibility = Visibility.Collapsed;
										if (this.gridPaperViewDateSet.Visibility == Visibility.Visible) {
											this.gridPaperViewDateSet.Visibility = Visibility.Collapsed;
										}
									}
									// When CheckWebView is set, the reload timer is stopped first
									// so it cannot fire during a manual reload. The page is
									// reloaded only if more than 30 minutes have passed since
									// dtLastDNAiPageLoaded and both initialization flags are true.
									// For example, a page loaded 31 minutes ago reloads, while one
									// loaded 20 minutes ago does not. The timer is restarted
									// afterwards in every case, even when the reload throws.
									if (this.CheckWebView) {
										this.DNAiWBReloadTimerStop();
										if (DateTime.Now > this.dtLastDNAiPageLoaded + new TimeSpan(0, 30, 0) && this.DNAiWB.IsInitialized && this.isDNAiWBInit) {
											try {
												this.DNAiWB.Reload();
											} catch (Exception ex) {
												// A failed reload is logged and not rethrown, so the
												// mode switch still completes. HResult is written as
												// eight uppercase hex digits, so 255 becomes
												// 000000FF.
												Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
												Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
												Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
												Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
												Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);
											}
										}
										this.DNAiWBReloadTimerStart();
									}
								} else {
									// Press release mode shows the scrap list using its own
									// settings, like paper view. It does not call
									// StopAllMediumDownloadThread, does not collapse the date set
									// panel, and resets no right or bottom sizes.
									if (this.nMode == ViewMode.PressReleaseMode) {
										this.pressreleaseButton.SetValue(UIElement.IsEnabledProperty, false);
										if (!this.newspaperButton.IsEnabled) {
											this.newspaperButton.SetValue(UIElement.IsEnabledProperty, true);
										}
										if (!this.newssearchButton.IsEnabled) {
											this.newssearchButton.SetValue(UIElement.IsEnabledProperty, true);
										}
										if (!this.newseditButton.IsEnabled) {
											this.newseditButton.SetValue(UIElement.IsEnabledProperty, true);
										}
										if (!this.dnaiviewButton.IsEnabled) {
											this.dnaiviewButton.SetValue(UIElement.IsEnabledProperty, true);
										}
										if (!this.assessmentButton.IsEnabled) {
											this.assessmentButton.SetValue(UIElement.IsEnabledProperty, true);
										}
										if (!this.premiumButton.IsEnabled) {
											this.premiumButton.SetValue(UIElement.IsEnabledProperty, true);
										}
										// The layer swap runs when this layer is hidden or init is
										// set. The width clamping below writes back to
										// ScrapListWidthInPressRelease, as in the other list
										// modes.
										if (this.LayerPressRelease.Visibility != Visibility.Visible || init) {
											this.LayerPressRelease.Visibility = Visibility.Visible;
											this.LayerPaperView.Visibility = Visibility.Collapsed;
											this.LayerSearch.Visibility = Visibility.Collapsed;
											this.LayerScrapEdit.Visibility = Visibility.Collapsed;
											this.LayerDNAiView.Visibility = Visibility.Collapsed;
											this.LayerAssessmentWebView.Visibility = Visibility.Collapsed;
											this.LayerPremiumWebView.Visibility = Visibility.Collapsed;
											this.MainLayerGrid.ColumnDefinitions[1].Width = new GridLength(10.0);
											this.MainLayerGrid.ColumnDefinitions[2].MinWidth = this.ScrapGroupColumnMinWidth;
											this.ScrapListSplitter.SetValue(UIElement.IsEnabledProperty, true);
											if (Properties.Settings.Default.ScrapListModeInPressRelease) {
												if (Properties.Settings.Default.ScrapListWidthInPressRelease < this.ScrapGroupColumnMinWidth) {
													Properties.Settings.Default.ScrapListWidthInPressRelease = this.ScrapGroupColumnMinWidth;
												}
												this.MainLayerGrid.ColumnDefinitions[2].Width = new GridLength(Properties.Settings.Default.ScrapListWidthInPressRelease);
												this.scrapbooksButton.Visibility = Visibility.Collapsed;
												this.scrapbooksCloseButton.Visibility = Visibility.Visible;
												this.scrapbooksButtonE.Visibility = Visibility.Collapsed;
												this.scrapbooksCloseButtonE.Visibility = Visibility.Visible;
											} else {
												this.MainLayerGrid.ColumnDefinitions[2].Width = new GridLength(this.ScrapGroupColumnMinWidth);
												this.scrapbooksButton.Visibility = Visibility.Visible;
												this.scrapbooksCloseButton.Visibility = Visibility.Collapsed;
												this.scrapbooksButtonE.Visibility = Visibility.Visible;
												this.scrapbooksCloseButtonE.Visibility = Visibility.Collapsed;
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
		{
			base.WindowState = WindowState.Minimized;
		}

		private void MaximizeButton_Click(object sender, RoutedEventArgs e)
		{
			this.OnMaximizeButton();
		}

		/// <summary>
		/// The window counts as maximized if either the system state or the manual IsMaximized flag
		/// says so. Each path swaps the visible maximize and restore buttons before resizing.
		/// </summary>
		private void OnMaximizeButton()
		{
			if (base.WindowState == WindowState.Maximized || this.IsMaximized)
			{
				this.MaximizeButton.Visibility = Visibility.Visible;
				this.RestoreButton.Visibility = Visibility.Collapsed;
				this.Restore();
			}
			else
			{
				this.MaximizeButton.Visibility = Visibility.Collapsed;
				this.RestoreButton.Visibility = Visibility.Visible;
				this.MaximizeWindow();
			}
		}

		/// <summary>
		/// Restore puts back the bounds that MaximizeWindow stored, so this button only gives a
		/// sensible result after a maximize.
		/// </summary>
		private void RestoreButton_Click(object sender, RoutedEventArgs e)
		{
			this.RestoreButton.Visibility = Visibility.Collapsed;
			this.MaximizeButton.Visibility = Visibility.Visible;
			this.Restore();
		}

		/// <summary>
		/// The flag is set before Close, so it is already true while the closing events raised by
		/// Close run.
		/// </summary>
		private void CloseButton_Click(object sender, RoutedEventArgs e)
		{
			this.bCloseButtonClicked = true;
			base.Close();
		}

		/// <summary>
		/// A drag starts only on the first mouse move after a left press, because the flag is
		/// cleared right away. If the window is maximized, it first switches to normal and is
		/// repositioned under the cursor. The X shift is position.X minus ActualWidth times the
		/// ratio taken before the state change. For example, a cursor at 300 in a 1200-wide window
		/// gives 0.25, and if ActualWidth then reads 800 the window moves 100 so the cursor stays a
		/// quarter of the way across. Top becomes the cursor's screen Y minus its Y inside the
		/// window.
		/// </summary>
		private void TitleBarGrid_MouseMove(object sender, global::System.Windows.Input.MouseEventArgs e)
		{
			if (this.bReadyDrag_TopMainGrid)
			{
				this.bReadyDrag_TopMainGrid = false;
				if (base.WindowState == WindowState.Maximized || this.IsMaximized)
				{
					System.Windows.Point position = global::System.Windows.Input.Mouse.GetPosition(this);
					System.Windows.Point cursorOnScreen = base.PointToScreen(position);
					System.Windows.Point windowOrigin = base.PointToScreen(new System.Windows.Point(0.0, 0.0));
					double cursorRatioX = position.X / base.ActualWidth;
					base.WindowState = WindowState.Normal;
					windowOrigin.X += position.X - base.ActualWidth * cursorRatioX;
					cursorOnScreen.Y -= position.Y;
					base.Top = cursorOnScreen.Y;
					base.Left = windowOrigin.X;
					this.MaximizeButton.Visibility = Visibility.Visible;
					this.RestoreButton.Visibility = Visibility.Collapsed;
					this.IsMaximized = false;
					base.ResizeMode = ResizeMode.CanResize;
				}
				// DragMove throws when the left mouse button is no longer down, and such an
				// exception is ignored here.
				try
				{
					base.DragMove();
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// On a double click, the second press toggles maximize and clears the drag flag so the
		/// following mouse move does not start a drag. Marking the event handled stops it from
		/// reaching other handlers.
		/// </summary>
		private void TitleBarGrid_MouseLeftButtonDown(object sender, global::System.Windows.Input.MouseButtonEventArgs e)
		{
			this.bReadyDrag_TopMainGrid = true;
			if (e.ClickCount > 1)
			{
				this.OnMaximizeButton();
				this.bReadyDrag_TopMainGrid = false;
			}
			e.Handled = true;
		}

		/// <summary>
		/// If the window ended up maximized while the restore button is hidden, the buttons are
		/// brought back in line with that state.
		/// </summary>
		private void TitleBarGrid_MouseLeftButtonUp(object sender, global::System.Windows.Input.MouseButtonEventArgs e)
		{
			this.bReadyDrag_TopMainGrid = false;
			if (!this.RestoreButton.Visibility.Equals(Visibility.Visible))
			{
				if (base.WindowState == WindowState.Maximized || this.IsMaximized)
				{
					this.MaximizeButton.Visibility = Visibility.Collapsed;
					this.RestoreButton.Visibility = Visibility.Visible;
				}
			}
		}
        /// <summary>
        /// The window is maximized by hand: it is sized to the working area of the screen under the
        /// cursor rather than the screen the window is on. The area is in System.Windows.Forms
        /// units and is scaled by the ratios from ScreenInfoTools. For example, a 1920 by 1040 area
        /// with ratios of 0.8 gives 1536 by 832. The previous bounds are stored first so Restore
        /// can return to them, and resizing is turned off while maximized.
        /// </summary>
        private void MaximizeWindow()
		{
			double dpiRatioX = 1.0;
			double dpiRatioY = 1.0;
			ScreenInfoTools.GetScreenDpiRatio(this, out dpiRatioX, out dpiRatioY);
			this._restoreLocation = new Rect
			{
				Width = base.Width,
				Height = base.Height,
				X = base.Left,
				Y = base.Top
			};
			Screen screen = Screen.FromPoint(System.Windows.Forms.Cursor.Position);
			base.Height = (double)screen.WorkingArea.Height * dpiRatioY;
			base.Width = (double)screen.WorkingArea.Width * dpiRatioX;
			base.Left = (double)screen.WorkingArea.X * dpiRatioX;
			base.Top = (double)screen.WorkingArea.Y * dpiRatioY;
			this.IsMaximized = true;
			base.ResizeMode = ResizeMode.NoResize;
		}

		/// <summary>
		/// The bounds saved by the last MaximizeWindow call are put back, and resizing is turned on
		/// again.
		/// </summary>
		private void Restore()
		{
			base.Height = this._restoreLocation.Height;
			base.Width = this._restoreLocation.Width;
			base.Left = this._restoreLocation.X;
			base.Top = this._restoreLocation.Y;
			this.IsMaximized = false;
			base.ResizeMode = ResizeMode.CanResize;
		}
        /// <summary>
        /// A system maximize is turned back into Normal and then passed to OnMaximizeButton.
        /// Because WindowState is then Normal, the result depends on IsMaximized: when it is false
        /// the window is maximized by hand, and when it is true the saved bounds are restored.
        /// </summary>
        private void Window_SizeChanged(object sender, RoutedEventArgs e)
		{
			if (base.WindowState == WindowState.Maximized)
			{
				base.WindowState = WindowState.Normal;
				this.OnMaximizeButton();
			}
		}
        private string GetTopicData(string strDate)
		{
			return "";
		}
        /// <summary>
        /// Each click toggles the date set panel and writes a different action log code for opening
        /// and for closing.
        /// </summary>
        private void btnSetDate_Click(object sender, RoutedEventArgs e)
		{
			if (this.gridPaperViewDateSet.Visibility == Visibility.Collapsed)
			{
				Log4NetUtil.ActionLogWriteToFile("N-001-B-0001");
				this.gridPaperViewDateSet.Visibility = Visibility.Visible;
			}
			else
			{
				Log4NetUtil.ActionLogWriteToFile("N-001-B-0032");
				this.gridPaperViewDateSet.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// The cover and thumbnail views are exclusive: showing one collapses the other.
		/// </summary>
		private void btnPaperViewCover_Click(object sender, RoutedEventArgs e)
		{
			this.PaperViewCover.Visibility = Visibility.Visible;
			this.PaperViewThumb.Visibility = Visibility.Collapsed;
		}

		private void btnPaperViewThumbnail_Click(object sender, RoutedEventArgs e)
		{
			this.PaperViewThumb.Visibility = Visibility.Visible;
			this.PaperViewCover.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Every set raises PropertyChanged for BindingTitle, even when the new value equals the
		/// old one.
		/// </summary>
		public string BindingTitle
		{
			get
			{
				return this._bindingTitle;
			}
			set
			{
				this._bindingTitle = value;
				this.OnPropertyChanged("BindingTitle");
			}
		}
    }
}
