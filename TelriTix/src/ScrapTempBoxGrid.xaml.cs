/*
 * Runs the scrap temp box, a panel of held articles that sits docked below or to the right of the
 * scrap page editor or floats in a separate GridWindow. When IsTempBoxGridMode is false, it
 * instead lists the current view page's articles for inspection. Articles enter through drops from
 * lists or scrap pages and through the Add methods, which write
 * mainWindow.scrapData.colScrapTempBoxArticle and, for cut pieces, colScrapTempBoxFennevelArticle,
 * linked through strTempBoxGUID; the remove paths undo both. Four ListViews share that collection
 * and ThumbnailSizeMode picks which one is shown. When docked and not pinned, a 500 ms open timer
 * and a 2000 ms close timer, started by mouse enter and leave, grow or shrink row or column 2 of
 * mainWindow.ScrapPageEditCenterGrid.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.RichEdit;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using static TelriTix.MainWindow;
using FennevelClass = TelriTix;

namespace TelriTix
{
	/// <summary>
	/// ScrapTempBoxGrid.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class ScrapTempBoxGrid : Grid, System.ComponentModel.INotifyPropertyChanged
	{
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		public void OnPropertyChanged(String propertyName)
		{
			if(PropertyChanged != null)
			{
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		#region ItemSizeMode
		/// <summary>
		/// Index of the visible thumbnail list: 0 is tempScrapArticleListViewS, 1
		/// tempScrapArticleListView, 2 tempScrapArticleListViewL and 3 tempScrapArticleListViewXL.
		/// Every switch on it in this class handles only 0 to 3, and the plus and minus key
		/// handlers step it only inside that range.
		/// </summary>
		public int ThumbnailSizeMode = 1;

		#endregion
		/// <summary>
		/// Registered with null metadata, so it defaults to false. Init reads it once, on the first
		/// Loaded. Most handlers return at once when it is false, because in that mode Init sets
		/// the drag managers to null and the four box lists are collapsed.
		/// </summary>
		public static readonly DependencyProperty IsTempBoxGridModeProperty =
			  DependencyProperty.Register("IsTempBoxGridMode", typeof(bool), typeof(ScrapTempBoxGrid), null);



		/// <summary>
		/// One drag manager per thumbnail list, created by Init only in box mode. DragOver and Drop
		/// read all four isDragInProgress flags, so a drag that began inside the box neither
		/// reopens it nor adds to it again.
		/// </summary>
		public DragDropAndDragSelectionManager<FennevelClass.Article> dragMgr_tempScrapArticleListViewS;
		public DragDropAndDragSelectionManager<FennevelClass.Article> dragMgr_tempScrapArticleListView;
		public DragDropAndDragSelectionManager<FennevelClass.Article> dragMgr_tempScrapArticleListViewL;
		public DragDropAndDragSelectionManager<FennevelClass.Article> dragMgr_tempScrapArticleListViewXL;

		/// <summary>
		/// Set by the list Drop handler. The next DragOver on this grid clears it and returns
		/// without opening the box.
		/// </summary>
		public bool IsDragInTempBoxListView = false;
		/// <summary>
		/// Found once in the constructor and used for every layout, settings and data access below.
		/// </summary>
		private MainWindow mainWindow;
		/// <summary>
		/// Set after the first Init, so the drag managers and layout changes are made on the first
		/// Loaded only.
		/// </summary>
		private bool IsInit = false;

		/// <summary>
		/// Armed by a single left press on the top or side bar. The next MouseMove turns it into an
		/// undock and window drag, and button up disarms it.
		/// </summary>
		private bool bReadyDrag_TopGrid = false;
		private bool bDragMove = false;
		/// <summary>
		/// Pointer position at the last press on the bar, kept in screen coordinates.
		/// </summary>
		private Point point_TopGrid = new Point(0, 0);

		/// <summary>
		/// The open timer ticks every 500 ms and the close timer after 2000 ms. Each Tick checks
		/// again whether the pointer is over this grid, so a brief pass over the box, or a brief
		/// exit from it, changes nothing.
		/// </summary>
		private DispatcherTimer TempBoxOpenTimer;
		private DispatcherTimer TempBoxCloseTimer;

		/// <summary>
		/// Loads skin images for all buttons from the MainWindow's skin path and wires the two
		/// hover timers, whose Tick handlers read mainWindow.tempBoxMode to pick the row or the
		/// column of ScrapPageEditCenterGrid to resize.
		/// </summary>
		public ScrapTempBoxGrid()
		{
			InitializeComponent();

			// Takes the first MainWindow among the application's open windows. One must already be
			// open, since the image paths just below read from mainWindow directly.
			foreach (var window in App.Current.Windows)
			{
				if (window is MainWindow)
				{
					mainWindow = window as MainWindow;
					break;
				}
			}

			// The pin buttons start with the unpinned images. MainWindowModeChange and ModeChange
			// swap them to the pinned ones when ScrapTempBoxDefaultOpenMode is true.
			this.btnTempBoxOpenB.SetImage(0, 0, 87, 20, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin_off.png");
			this.btnTempBoxOpenR.SetImage(0, 0, 20, 87, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin_h_off.png");

			this.btnTempBoxRightBarMode.SetImage(0,0,24,22, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_width_h.png");
			// Each bar-mode button has a disabled twin showing the other orientation. ModeChange
			// enables btnTempBoxRightBarModeDummy only in Window mode.
			this.btnTempBoxRightBarModeDummy.SetImage(0, 0, 24, 22, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_height_h.png");
			this.btnTempBoxRightBarModeDummy.IsEnabled = false;

			this.btnTempBoxBottomBarMode.SetImage(0, 0, 24, 22, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_height_h.png");
			this.btnTempBoxBottomBarModeDummy.SetImage(0, 0, 24, 22, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_width_h.png");
			this.btnTempBoxBottomBarModeDummy.IsEnabled = false;

			this.buttonUnDocking.SetImage(0, 0, 24, 22, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_undocking.png", 3);
			this.buttonUnDockingR.SetImage(0, 0, 24, 22, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_undocking.png", 3);

			this.btnSelectedArticle_AllSelect.SetImage(0, 0, 60, 23, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_select.png");
			this.btnSelectedArticle_NArticleToOnePage.SetImage(0, 0, 60, 23, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_auto.png");
			this.btnSelectedArticle_OneArticleToOnePage.SetImage(0, 0, 60, 23, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_place.png");
			this.btnSelectedArticleDelete.SetImage(0, 0, 60, 23, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_del.png");

			if (TempBoxOpenTimer == null)
			{
				TempBoxOpenTimer = new DispatcherTimer();
				TempBoxOpenTimer.Interval = TimeSpan.FromMilliseconds(500);
			}
			// Opens the docked box if the pointer is still over it when the tick arrives. The
			// timer does not stop after opening, so it keeps ticking every 500 ms while the
			// pointer stays. Those later ticks find the size at 60 or more and leave it. In Window
			// mode, or once the pointer has left, it stops itself.
			TempBoxOpenTimer.Tick += new EventHandler((s, args) =>
			{
				if (mainWindow.tempBoxMode == TempBoxMode.Window)
				{
					TempBoxOpenTimer.Stop();
					return;
				}
				if (!this.IsMouseOver)
				{
					TempBoxOpenTimer.Stop();
					return;
				}

				// A width or height under 60 counts as collapsed. Example: in Right mode the
				// column is set to 0 with MinWidth 30, so Width.Value is 0. That is below 60, so
				// the column grows to the saved ScrapTempBoxSizeX.
				if (mainWindow.tempBoxMode == TempBoxMode.Right)
				{
					ColumnDefinition centerGridDefinition = mainWindow.ScrapPageEditCenterGrid.ColumnDefinitions[2];
					if (centerGridDefinition.Width.Value < 60)
					{
						centerGridDefinition.Width = new GridLength(TelriTix.Properties.Settings.Default.ScrapTempBoxSizeX);
					}
				}
				else
				{
					RowDefinition centerGridDefinition = mainWindow.ScrapPageEditCenterGrid.RowDefinitions[2];
					if (centerGridDefinition.Height.Value < 60)
					{
						centerGridDefinition.Height = new GridLength(TelriTix.Properties.Settings.Default.ScrapTempBoxSizeY);
					}
				}
			});

			if (TempBoxCloseTimer == null)
			{
				TempBoxCloseTimer = new DispatcherTimer();
				TempBoxCloseTimer.Interval = TimeSpan.FromMilliseconds(2000);
			}
			// Collapses the docked box two seconds after the pointer leaves, unless it has come
			// back. Sizes above 60 are set to 0, and the MinWidth or MinHeight of 30 that
			// ModeChange sets keeps a bar of that size on screen.
			TempBoxCloseTimer.Tick += new EventHandler((s, args) =>
			{
				if (mainWindow.tempBoxMode == TempBoxMode.Window)
				{
					TempBoxOpenTimer.Stop();
					return;
				}
				// The pointer is back over the box: the close is cancelled and the size left as
				// is.
				if (this.IsMouseOver)
				{
					TempBoxCloseTimer.Stop();
					return;
				}

				if (mainWindow.tempBoxMode == TempBoxMode.Right)
				{
					ColumnDefinition centerGridDefinition = mainWindow.ScrapPageEditCenterGrid.ColumnDefinitions[2];
					if (centerGridDefinition.Width.Value > 60)
					{
						centerGridDefinition.Width = new GridLength(0);
					}
				}
				else
				{
					RowDefinition centerGridDefinition = mainWindow.ScrapPageEditCenterGrid.RowDefinitions[2];
					if (centerGridDefinition.Height.Value > 60)
					{
						centerGridDefinition.Height = new GridLength(0);
					}
				}

				// Unlike the open timer, this one fires once. It stops after a single collapse
				// attempt and is restarted by the next MouseLeave or add.
				TempBoxCloseTimer.Stop();
			});
		}

		/// <summary>
		/// Runs on the first Loaded. In box mode it gives each of the four lists a drag manager.
		/// Otherwise the grid serves as the inspection list: it drops the managers, zeroes the
		/// top-bar row and the side-bar column, hides the four box action buttons and shows the
		/// inspection controls.
		/// </summary>
		private void Init()
		{
			if (IsInit)
				return;

			if (IsTempBoxGridMode)
			{
				dragMgr_tempScrapArticleListView = new DragDropAndDragSelectionManager<Article>(tempScrapArticleListView, mainWindow, true, true);
				dragMgr_tempScrapArticleListViewL = new DragDropAndDragSelectionManager<Article>(tempScrapArticleListViewL, mainWindow, true, true);
				dragMgr_tempScrapArticleListViewS = new DragDropAndDragSelectionManager<Article>(tempScrapArticleListViewS, mainWindow, true, true);
				dragMgr_tempScrapArticleListViewXL = new DragDropAndDragSelectionManager<Article>(tempScrapArticleListViewXL, mainWindow, true, true);
			}
			else
			{
				dragMgr_tempScrapArticleListView = null;
				dragMgr_tempScrapArticleListViewL = null;
				dragMgr_tempScrapArticleListViewS = null;
				dragMgr_tempScrapArticleListViewXL = null;

				// Row 0 and column 0 hold the top and side bars. At size 0 they take no space.
				this.RowDefinitions[0].Height = new GridLength(0);
				this.ColumnDefinitions[0].Width = new GridLength(0);

				btnSelectedArticle_AllSelect.Visibility = Visibility.Hidden;
				btnSelectedArticle_NArticleToOnePage.Visibility = Visibility.Hidden;
				btnSelectedArticle_OneArticleToOnePage.Visibility = Visibility.Hidden;
				btnSelectedArticleDelete.Visibility = Visibility.Hidden;

				btnSendInspectionData.Visibility = Visibility.Visible;
				cbAutoSendInspectionDataEnable.Visibility = Visibility.Visible;
				btnRefreshInspectionArticles.Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// Called with the main window's new view mode. In scrap edit mode, a floating box is shown
		/// again. A docked box is opened to its saved size only when pinned; an unpinned one is
		/// left as it is for the hover timers. The other listed modes hide a floating window and
		/// leave a docked box untouched.
		/// </summary>
		public void MainWindowModeChange(ViewMode mainmode)
		{
			switch (mainmode)
			{
				case ViewMode.ScrapEditMode:
					{
						if (mainWindow.tempBoxMode == TempBoxMode.Window)
						{
							if (gridWindow != null) gridWindow.Visibility = Visibility.Visible;
						}
						else
						{
							// This branch follows the saved ScrapTempBoxPositionMode rather than
							// mainWindow.tempBoxMode. ModeChange writes that setting on every
							// docked change, so within this class the two agree once a docked mode
							// has been set.
							if (TelriTix.Properties.Settings.Default.ScrapTempBoxDefaultOpenMode == true)
							{
								if (TelriTix.Properties.Settings.Default.ScrapTempBoxPositionMode == TempBoxMode.Bottom)
								{
									this.mainWindow.ScrapPageEditCenterGrid.RowDefinitions[2].Height = new GridLength(TelriTix.Properties.Settings.Default.ScrapTempBoxSizeY);
									this.btnTempBoxOpenB.SetToolTip("보관함 고정하기");
									this.btnTempBoxOpenR.SetToolTip("보관함 고정하기");
									this.btnTempBoxOpenB.Content = "보관함 ▼";
									this.btnTempBoxOpenB.SetImage(0, 0, 87, 20, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin.png");
									this.btnTempBoxOpenR.SetImage(0, 0, 20, 87, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin_h.png");
								}
								else if (TelriTix.Properties.Settings.Default.ScrapTempBoxPositionMode == TempBoxMode.Right)
								{
									this.mainWindow.ScrapPageEditCenterGrid.ColumnDefinitions[2].Width = new GridLength(TelriTix.Properties.Settings.Default.ScrapTempBoxSizeX);
									this.btnTempBoxOpenB.SetToolTip("보관함 고정하기");
									this.btnTempBoxOpenR.SetToolTip("보관함 고정하기");
									this.btnTempBoxOpenR.Content = new TextBlock { Inlines = { "보", new LineBreak(), "관", new LineBreak(), "함", new LineBreak(), new LineBreak(), "▶" } };
									this.btnTempBoxOpenB.SetImage(0, 0, 87, 20, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin.png");
									this.btnTempBoxOpenR.SetImage(0, 0, 20, 87, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin_h.png");
								}
							}

						}
					}
					break;
				case ViewMode.SearchMode:
				case ViewMode.AssementMode:
				case ViewMode.PaperViewMode:
				case ViewMode.PremiumMode:
					{
						if (mainWindow.tempBoxMode == TempBoxMode.Window)
						{
							if (gridWindow != null) gridWindow.Visibility = Visibility.Collapsed;
						}
					}
					break;
				case ViewMode.AIAnalysisMode:
					{
						if (mainWindow.tempBoxMode == TempBoxMode.Window)
						{
							if (gridWindow != null) gridWindow.Visibility = Visibility.Collapsed;
						}
					}
					break;
			}
		}

		/// <summary>
		/// Moves the box between floating window, bottom row and right column. It returns at once
		/// when the mode is unchanged, unless isInit forces a full pass. For Window it collapses
		/// both splitters and, unless wait is true, places this grid and zeroes both docking slots;
		/// with wait true only the buttons change. Docked modes close any floating window, place
		/// this grid, open the slot or leave it by the pin setting, and save the position.
		/// </summary>
		public void ModeChange(TempBoxMode mode, bool isInit = false, bool wait = false)
		{
			if (mainWindow.tempBoxMode == mode && !isInit)
				return;
			// The mode is stored before the branches, so every later check here and in the timers
			// sees the new value.
			mainWindow.tempBoxMode = mode;

			if (mainWindow.tempBoxMode == TempBoxMode.Window)
			{
				mainWindow.GSTempBoxBottom.Visibility = Visibility.Collapsed;
				mainWindow.GSTempBoxRight.Visibility = Visibility.Collapsed;

				this.btnTempBoxRightBarModeDummy.IsEnabled = true;
				this.btnTempBoxRightBarModeDummy.SetToolTip("보관함을 하단에 붙임");
				this.buttonUnDocking.Visibility = Visibility.Collapsed;
				
				if (wait == false)
				{
					this.SetValue(Grid.RowProperty, 2);
					this.SetValue(Grid.ColumnProperty, 1);

					btnTempBoxBottomBarMode.Visibility = Visibility.Collapsed;
					btnTempBoxRightBarMode.Visibility = Visibility.Visible;

					RowDefinitions[0].Height = new GridLength(30);
					this.ColumnDefinitions[0].Width = new GridLength(0);

					// Both docking slots of ScrapPageEditCenterGrid drop to zero size and zero
					// minimum, so the editor takes their space while the box floats.
					this.mainWindow.ScrapPageEditCenterGrid.ColumnDefinitions[2].MinWidth = 0;
					this.mainWindow.ScrapPageEditCenterGrid.ColumnDefinitions[2].Width = new GridLength(0);

					this.mainWindow.ScrapPageEditCenterGrid.RowDefinitions[2].MinHeight = 0;
					this.mainWindow.ScrapPageEditCenterGrid.RowDefinitions[2].Height = new GridLength(0);
					this.btnTempBoxOpenB.SetImage(0, 0, 87, 20, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin.png");
					this.btnTempBoxOpenR.SetImage(0, 0, 20, 87, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin_h.png");

					tempScrapArticleListView.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);
					tempScrapArticleListViewL.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);
					tempScrapArticleListViewS.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);
					tempScrapArticleListViewXL.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);
				}
			}
			else if (mainWindow.tempBoxMode == TempBoxMode.Bottom)
			{
				if (gridWindow != null)
				{
					gridWindow.Close();
				}

				this.SetValue(Grid.RowProperty, 2);
				this.SetValue(Grid.ColumnProperty, 1);

				btnTempBoxBottomBarMode.Visibility = Visibility.Collapsed;
				btnTempBoxRightBarMode.Visibility = Visibility.Visible;

				RowDefinitions[0].Height = new GridLength(30);
				this.ColumnDefinitions[0].Width = new GridLength(0);

				double gridSizeY = TelriTix.Properties.Settings.Default.ScrapTempBoxSizeY;

				this.mainWindow.ScrapPageEditCenterGrid.ColumnDefinitions[2].MinWidth = 0;
				this.mainWindow.ScrapPageEditCenterGrid.ColumnDefinitions[2].Width = new GridLength(0);

				// MinHeight 30 keeps this grid's 30-high top bar showing even when the row is
				// collapsed to 0. The bar stays clickable and can still raise MouseEnter.
				this.mainWindow.ScrapPageEditCenterGrid.RowDefinitions[2].MinHeight = 30;
				// Pinned: open to the saved height with the pinned images and ▼. Unpinned: keep
				// the current height, show ▽ and the off images, and leave sizing to the hover
				// timers.
				if (TelriTix.Properties.Settings.Default.ScrapTempBoxDefaultOpenMode == true)
				{
					this.mainWindow.ScrapPageEditCenterGrid.RowDefinitions[2].Height = new GridLength(gridSizeY);
					this.btnTempBoxOpenB.SetToolTip("보관함 고정 해제하기");
					this.btnTempBoxOpenR.SetToolTip("보관함 고정 해제하기");
					this.btnTempBoxOpenB.Content = "보관함 ▼";
					this.btnTempBoxOpenB.SetImage(0, 0, 87, 20, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin.png");
					this.btnTempBoxOpenR.SetImage(0, 0, 20, 87, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin_h.png");
				}
				else
				{
					this.btnTempBoxOpenB.SetToolTip("보관함 고정하기");
					this.btnTempBoxOpenR.SetToolTip("보관함 고정하기");
					this.btnTempBoxOpenB.Content = "보관함 ▽";
					this.btnTempBoxOpenB.SetImage(0, 0, 87, 20, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin_off.png");
					this.btnTempBoxOpenR.SetImage(0, 0, 20, 87, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin_h_off.png");
				}

				// Only the splitter of the active slot is visible.
				mainWindow.GSTempBoxBottom.Visibility = Visibility.Visible;
				mainWindow.GSTempBoxRight.Visibility = Visibility.Collapsed;

				tempScrapArticleListView.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);
				tempScrapArticleListViewL.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);
				tempScrapArticleListViewS.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);
				tempScrapArticleListViewXL.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);

				this.btnTempBoxRightBarModeDummy.IsEnabled = false;
				this.btnTempBoxRightBarModeDummy.SetToolTip("");

				// Bottom shows buttonUnDocking again after Window hid it. The Right branch leaves
				// its visibility as it was.
				this.buttonUnDocking.Visibility = Visibility.Visible;
			}
			else if (mainWindow.tempBoxMode == TempBoxMode.Right)
			{
				if (gridWindow != null)
				{
					gridWindow.Close();
				}

				// In Right mode the grid moves to row 1, column 2 and swaps its bars: the top row
				// shrinks to 0 and the 30-wide side column appears.
				this.SetValue(Grid.RowProperty, 1);
				this.SetValue(Grid.ColumnProperty, 2);

				btnTempBoxRightBarMode.Visibility = Visibility.Collapsed;
				btnTempBoxBottomBarMode.Visibility = Visibility.Visible;

				RowDefinitions[0].Height = new GridLength(0);
				this.ColumnDefinitions[0].Width = new GridLength(30);

				this.mainWindow.ScrapPageEditCenterGrid.RowDefinitions[2].MinHeight = 0;
				this.mainWindow.ScrapPageEditCenterGrid.RowDefinitions[2].Height = new GridLength(0);

				double gridSizeX = TelriTix.Properties.Settings.Default.ScrapTempBoxSizeX;

				// MinWidth 30 keeps the side bar visible when the close timer or the toggle
				// handlers set the column to 0.
				this.mainWindow.ScrapPageEditCenterGrid.ColumnDefinitions[2].MinWidth = 30;
				if (TelriTix.Properties.Settings.Default.ScrapTempBoxDefaultOpenMode == true)
				{
					this.mainWindow.ScrapPageEditCenterGrid.ColumnDefinitions[2].Width = new GridLength(gridSizeX);
					// The vertical label is a TextBlock with one character per line. ▶ marks
					// pinned and ▷ unpinned, matching ▼ and ▽ on the bottom button.
					this.btnTempBoxOpenR.Content = new TextBlock { Inlines = { "보", new LineBreak(), "관", new LineBreak(), "함", new LineBreak(), new LineBreak(), "▶" } };
					this.btnTempBoxOpenB.SetImage(0, 0, 87, 20, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin.png");
					this.btnTempBoxOpenR.SetImage(0, 0, 20, 87, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin_h.png");
				}
				else
				{
					this.btnTempBoxOpenR.Content = new TextBlock { Inlines = { "보", new LineBreak(), "관", new LineBreak(), "함", new LineBreak(), new LineBreak(), "▷" } };
					this.btnTempBoxOpenB.SetImage(0, 0, 87, 20, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin_off.png");
					this.btnTempBoxOpenR.SetImage(0, 0, 20, 87, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin_h_off.png");
				}

				mainWindow.GSTempBoxBottom.Visibility = Visibility.Collapsed;
				mainWindow.GSTempBoxRight.Visibility = Visibility.Visible;

				this.btnTempBoxRightBarModeDummy.IsEnabled = false;
				this.btnTempBoxRightBarModeDummy.SetToolTip("");
			}

			// This method never writes Window as the position, so ScrapTempBoxPositionMode keeps
			// Bottom or Right for MainWindowModeChange and for later sessions.
			if(mainWindow.tempBoxMode != TempBoxMode.Window)
			{
				TelriTix.Properties.Settings.Default.ScrapTempBoxPositionMode = mainWindow.tempBoxMode;
				TelriTix.Properties.Settings.Default.Save();
			}
		}

		/// <summary>
		/// Floating host for this grid. It is null until the top bar, a double click or the dock
		/// button creates it.
		/// </summary>
		public GridWindow gridWindow { get; set; }
		/// <summary>
		/// A single press arms a drag and records the press point in screen coordinates. In Window
		/// mode, a double press opens the window if needed and toggles it between maximized and
		/// normal. It then disarms the drag so the second click does not start a move. When docked,
		/// a double press returns before e.Handled is set, so the event keeps routing.
		/// </summary>
		private void TopGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				if(mainWindow.tempBoxMode == TempBoxMode.Window)
				{
					if(e.ClickCount == 1)
					{
						bReadyDrag_TopGrid = true;
						point_TopGrid = Mouse.GetPosition(this.TopGrid);
						point_TopGrid = this.TopGrid.PointToScreen(point_TopGrid);
					}
					else if(e.ClickCount >= 2)
					{
						bReadyDrag_TopGrid = true;
						point_TopGrid = Mouse.GetPosition(this.TopGrid);
						point_TopGrid = this.TopGrid.PointToScreen(point_TopGrid);

						if ( gridWindow == null)
						{
							gridWindow = GridWindow.OpenOnGridWindow(this, "ScrapTempBoxGridSize", true, mainWindow);
						}
						gridWindow.OnMaximizeOrNormalOfGridWindow();
						bReadyDrag_TopGrid = false;
					}
				}
				else
				{
					if(e.ClickCount == 1)
					{
						bReadyDrag_TopGrid = true;
						point_TopGrid = Mouse.GetPosition(this.TopGrid);
						point_TopGrid = this.TopGrid.PointToScreen(point_TopGrid);
					}
					else if(e.ClickCount >= 2)
					{
						return;
					}
				}

			}
			catch(Exception ex) {
				Trace.WriteLine(ex.Message);
			}
			e.Handled = true;
		}

		/// <summary>
		/// The first move after an armed press undocks. With no window yet, it opens a GridWindow
		/// around this grid and switches to Window mode. It then restores the window to normal size
		/// and hands the move to DragMove, which returns only when the button is released.
		/// </summary>
		private void TopGrid_MouseMove(object sender, MouseEventArgs e)
		{
			try
			{
				if (bReadyDrag_TopGrid == true)
				{
					if ( gridWindow == null)
					{
						gridWindow = GridWindow.OpenOnGridWindow(this, "ScrapListGridSize", true, mainWindow);
						ModeChange(TempBoxMode.Window);
					}
					// The flag is disarmed before DragMove, so moves arriving after the drag ends
					// do not start another one.
					bReadyDrag_TopGrid = false;
					gridWindow.OnWindowStateNormal(true);
					// Window.DragMove throws InvalidOperationException when the left button is no
					// longer down. The empty catch drops that case.
					try
					{
						gridWindow.DragMove();
					}
					catch { }
					return;
				}
				if (bDragMove == true)
				{
					Point pointTmp = Mouse.GetPosition(this.TopGrid);
					pointTmp = this.TopGrid.PointToScreen(pointTmp);
					pointTmp.X -= point_TopGrid.X;
					pointTmp.Y -= point_TopGrid.Y;

					gridWindow.Left += pointTmp.X;
					gridWindow.Top += pointTmp.Y;

					point_TopGrid = Mouse.GetPosition(this.TopGrid);
					point_TopGrid = this.TopGrid.PointToScreen(point_TopGrid);
				}
			}
			catch ( Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// Disarms the drag, so a press and release with no move in between leaves the box where it
		/// is.
		/// </summary>
		private void TopGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
				bReadyDrag_TopGrid = false;
				if (bDragMove == true)
				{
					this.TopGrid.ReleaseMouseCapture();
				}
				bDragMove = false;
			}
			catch ( Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// In Right mode the side bar forwards to the top-bar handlers, so both bars undock and
		/// toggle the same way.
		/// </summary>
		private void RightGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			TopGrid_MouseLeftButtonDown(sender, e);
		}

		private void RightGrid_MouseMove(object sender, MouseEventArgs e)
		{
			TopGrid_MouseMove(sender, e);
		}

		private void RightGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			TopGrid_MouseLeftButtonUp(sender, e);
		}

		/// <summary>
		/// Finds the held article by strSerial, not by reference, so another Article object with
		/// the same serial removes it. When the held article carries a strTempBoxGUID, the linked
		/// FennevelArticle is removed first. Then the article itself is removed and its
		/// colMarkerTempBox cleared. An article not in the box is ignored.
		/// </summary>
		public void RemoveArticleFromScrapTempBox(Article article)
		{
			foreach(Article a in mainWindow.scrapData.colScrapTempBoxArticle)
			{
				if (article.strSerial == a.strSerial)
				{
					if (a.strTempBoxGUID != "")
					{
						foreach (FennevelArticle da in mainWindow.scrapData.colScrapTempBoxFennevelArticle)
						{
							if (da.strGUID == a.strTempBoxGUID)
							{
								// The removal inside the foreach is followed at once by break, so
								// the enumerator never advances over the changed collection.
								mainWindow.scrapData.colScrapTempBoxFennevelArticle.Remove(da);
								break;
							}
						}
					}
					mainWindow.scrapData.colScrapTempBoxArticle.Remove(a);
					mainWindow.scrapData.OnPropertyChanged("colScrapTempBoxArticle");
					a.colMarkerTempBox = null;
					// A second scan for the same GUID. It also clears strTempBoxGUID when a match
					// is found, and any exception is only traced.
					try
					{
						foreach (FennevelArticle da in mainWindow.scrapData.colScrapTempBoxFennevelArticle)
						{
							if (da.strGUID == a.strTempBoxGUID)
							{
								mainWindow.scrapData.colScrapTempBoxFennevelArticle.Remove(da);
								a.strTempBoxGUID = "";
								break;
							}
						}
					}
					catch (Exception e)
					{
						System.Diagnostics.Trace.WriteLine(e.Message);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Bulk form of AddArticleToScrapTempBox. It shows one notice and asks one question for the
		/// whole batch instead of one per article, and it has no related-article expansion and no
		/// FennevelArticle link. Null or empty input does nothing.
		/// </summary>
		public void AddArticlesToScrapTempBox(ICollection<Article> Articles, bool bIsOnPageArticle, bool noMsgBox = false)
		{
			if (Articles == null || Articles.Count == 0)
			{
				return;
			}
			List<Article> listExistsInTempBox = new List<Article>();
			// Collects input articles already held, by serial. Rect and line articles skip only
			// this check; the adding loop below does not filter them. A match whose input article
			// has an empty strArticleImageLocalPath is not collected, so it is not skipped later.
			foreach (Article article in Articles)
			{
				if (article.nArticleMode == ArticleMode.RectArticle || article.nArticleMode == ArticleMode.LineArticle)
				{
					continue;
				}
				foreach (Article a in mainWindow.scrapData.colScrapTempBoxArticle)
				{
					if (article.strSerial == a.strSerial)
					{
						if (article.strArticleImageLocalPath != "")
						{
							listExistsInTempBox.Add(article);
						}
						break;
					}
				}
			}
			if (listExistsInTempBox.Count > 0)
			{
				if(noMsgBox==false)
				CustomMessageBox.Show("이미 보관함에 있는 기사를 제외하고 추가됩니다.", Properties.Default.MESSAGEBOX_HEADER, true);
			}

			List<Article> existsArticle = new List<Article>();
			bool addAbsArticle = false;

			// From outside a page, any article whose serial is on some scrap page is held back
			// unless the user confirms. With noMsgBox true nobody is asked, addAbsArticle stays
			// false, and those articles are left out. From a page, every article passes.
			if (bIsOnPageArticle == false)
			{
				foreach (Article article in Articles)
				{
					// isSearched breaks the page loop at the first match, so each article is
					// recorded at most once.
					bool isSearched = false;
					foreach (ScrapPage pg in mainWindow.scrapData.colScrapPage)
					{
						foreach (FennevelArticle da in pg.colScrapArticle)
						{
							if (article.strSerial == da.ParentArticle.strSerial)
							{
								existsArticle.Add(article);
								isSearched = true;
								break;
							}
						}
						if (isSearched)
							break;
					}
				}
				if(existsArticle.Count > 0 && noMsgBox==false)
				{
					if (CustomMessageBox.Show("스크랩 용지에 있는 기사를 보관함에 추가하시겠습니까?", Properties.Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true) == MessageBoxResult.OK)
					{
						addAbsArticle = true;
					}
				}
			}
			else
			{
				addAbsArticle = true;
			}

			foreach (Article article in Articles)
			{
				if (listExistsInTempBox.Contains(article))
					continue;

				if (addAbsArticle == true || !existsArticle.Contains(article))
				{
					// Online and AirNews articles need a local image file before entering the box.
					// ImageTools.ArticleHtmlToImageFile returning NO_DATA skips the article, and a
					// path is used as is. An empty string runs ExtendedArticleImageMakeWindow
					// modally at left 0, top 5000. The path is checked again afterwards, so the
					// article is added only if one of the two produced it. An exception also skips
					// it.
					if (article.nArticleMode == ArticleMode.OnlineArticle || article.nArticleMode == ArticleMode.AirNewsArticle)
					{
						if (article.strArticleImageLocalPath == "")
						{
							try
							{
								String imageFile = ImageTools.ArticleHtmlToImageFile(article);
								if (imageFile == "NO_DATA")
								{
									continue;
								}
								if (imageFile != "")
								{
									article.strArticleImageLocalPath = imageFile;
								}
								else
								{
									ExtendedArticleImageMakeWindow extendedArticleImageMakeWindow = new ExtendedArticleImageMakeWindow(mainWindow, article);
									extendedArticleImageMakeWindow.WindowStartupLocation = WindowStartupLocation.Manual;
									extendedArticleImageMakeWindow.Left = 0;
									extendedArticleImageMakeWindow.Top = 5000;
									extendedArticleImageMakeWindow.ShowDialog();
								}
							}
							catch (Exception ex)
							{
								System.Diagnostics.Trace.WriteLine(ex.Message);
								continue;
							}
							if (article.strArticleImageLocalPath == "")
								continue;
						}
					}

					mainWindow.scrapData.colScrapTempBoxArticle.Add(article);
				}
			}
			// One change notice for the whole batch, sent after the loop.
			mainWindow.scrapData.OnPropertyChanged("colScrapTempBoxArticle");

			// In scrap edit mode, an unpinned docked box pops open to show the new items. The
			// close timer is stopped, the slot expanded if under 60, and the timer restarted, so
			// the box collapses two seconds later unless the pointer is over it.
			if (mainWindow.nMode == ViewMode.ScrapEditMode && mainWindow.tempBoxMode != TempBoxMode.Window && TelriTix.Properties.Settings.Default.ScrapTempBoxDefaultOpenMode == false)
			{
				if (TempBoxCloseTimer != null)
					TempBoxCloseTimer.Stop();

				if (mainWindow.tempBoxMode == TempBoxMode.Right)
				{
					ColumnDefinition centerGridDefinition = mainWindow.ScrapPageEditCenterGrid.ColumnDefinitions[2];
					if (centerGridDefinition.Width.Value < 60)
					{
						centerGridDefinition.Width = new GridLength(TelriTix.Properties.Settings.Default.ScrapTempBoxSizeX);
					}
				}
				else
				{
					RowDefinition centerGridDefinition = mainWindow.ScrapPageEditCenterGrid.RowDefinitions[2];
					if (centerGridDefinition.Height.Value < 60)
					{
						centerGridDefinition.Height = new GridLength(TelriTix.Properties.Settings.Default.ScrapTempBoxSizeY);
					}
				}

				TempBoxCloseTimer.Start();
			}
		}

		#region Public Methods
		/// <summary>
		/// Same removal as RemoveArticleFromScrapTempBox for each input article, matched by serial.
		/// One change notice follows the whole loop instead of one per article. Inputs that are not
		/// in the box are ignored.
		/// </summary>
		public void RemoveArticlesToScrapTempBox(ICollection<Article> Articles)
		{
			foreach (Article article in Articles)
			{
				foreach (Article a in mainWindow.scrapData.colScrapTempBoxArticle)
				{
					if (article.strSerial == a.strSerial)
					{
						if (a.strTempBoxGUID != "")
						{
							foreach (FennevelArticle da in mainWindow.scrapData.colScrapTempBoxFennevelArticle)
							{
								if (da.strGUID == a.strTempBoxGUID)
								{
									mainWindow.scrapData.colScrapTempBoxFennevelArticle.Remove(da);
									break;
								}
							}
						}
						mainWindow.scrapData.colScrapTempBoxArticle.Remove(a);
						a.colMarkerTempBox = null;
						try
						{
							foreach (FennevelArticle da in mainWindow.scrapData.colScrapTempBoxFennevelArticle)
							{
								if (da.strGUID == a.strTempBoxGUID)
								{
									mainWindow.scrapData.colScrapTempBoxFennevelArticle.Remove(da);
									a.strTempBoxGUID = "";
									break;
								}
							}
						}
						catch (Exception e)
						{
							System.Diagnostics.Trace.WriteLine(e.Message);
						}
						break;
					}
				}
			}

			mainWindow.scrapData.OnPropertyChanged("colScrapTempBoxArticle");
		}

		/// <summary>
		/// Adds one article. It returns early, with an optional notice, when the article's serial
		/// is already held. Online and AirNews articles first get a local image as in the bulk
		/// method and are dropped if none results. _da, when given, is stored in
		/// colScrapTempBoxFennevelArticle with its rotation reset to 0, and its strGUID becomes the
		/// article's strTempBoxGUID, which the remove paths use to drop it again.
		/// </summary>
		public void AddArticleToScrapTempBox(Article article, bool bIsOnPageArticle, bool noMsgBox = false, FennevelArticle _da = null)
		{
			#region Check AleadyTempBoxListView
			bool existsInTempBox = false;
			foreach (Article a in mainWindow.scrapData.colScrapTempBoxArticle)
			{
				if (article.strSerial == a.strSerial)
				{
					existsInTempBox = true;
					break;
				}
			}
			if (existsInTempBox == true)
			{
				if (noMsgBox == false)
					CustomMessageBox.Show("이미 보관함에 있는 기사입니다.", Properties.Default.MESSAGEBOX_HEADER, true);
				return;
			}
			#endregion

			#region Check Online Image File
			if (article.nArticleMode == ArticleMode.OnlineArticle || article.nArticleMode == ArticleMode.AirNewsArticle)
			{
				if (article.strArticleImageLocalPath == "")
				{
					try
					{
						string imageFile = ImageTools.ArticleHtmlToImageFile(article);
						if (imageFile == "NO_DATA")
						{
							return;
						}
						if (imageFile != "")
						{
							article.strArticleImageLocalPath = imageFile;
						}
						else
						{
							ExtendedArticleImageMakeWindow extendedArticleImageMakeWindow = new ExtendedArticleImageMakeWindow(mainWindow, article);
							extendedArticleImageMakeWindow.WindowStartupLocation = WindowStartupLocation.Manual;
							extendedArticleImageMakeWindow.Left = 0;
							extendedArticleImageMakeWindow.Top = 5000;
							extendedArticleImageMakeWindow.ShowDialog();
						}
					}
					catch (Exception ex)
					{
						System.Diagnostics.Trace.WriteLine(ex.Message);
						return;
					}
					if (article.strArticleImageLocalPath == "")
						return;
				}
			}
			#endregion

			// Looks for the serial on every scrap page. The result matters only when
			// bIsOnPageArticle is false.
			bool existsInAnotherPage = false;
			foreach (ScrapPage pg in mainWindow.scrapData.colScrapPage)
			{
				foreach (FennevelArticle da in pg.colScrapArticle)
				{
					if (article.strSerial == da.ParentArticle.strSerial)
					{
						existsInAnotherPage = true;
						break;
					}
				}
				if (existsInAnotherPage)
					break;
			}


			// Only a Cancel answer stops the add. With noMsgBox true no question is asked, and the
			// article is added even when it is already on a page.
			if (bIsOnPageArticle == false)
			{
				if (existsInAnotherPage == true)
				{
					if (noMsgBox == false)
						if (CustomMessageBox.Show("스크랩 용지에 있는 기사를 보관함에 추가하시겠습니까?", Properties.Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true) == MessageBoxResult.Cancel)
						{
							return;
						}
				}
			}

			// With related placement on, the article's SubArticle entries come along. Each is
			// added unless that same object is already in the box; Contains tests by reference
			// here, not by serial. The notice about related articles already held appears whenever
			// one was found.
			if (mainWindow.setting.RelatedArticlePlacementEnable == true && article.SubArticle != null && bIsOnPageArticle == false)
			{
				bool haveSubArticle = false;
				mainWindow.scrapData.colScrapTempBoxArticle.Add(article);
				foreach (Article subArticle in article.SubArticle)
				{
					if (mainWindow.scrapData.colScrapTempBoxArticle.Contains(subArticle))
					{
						haveSubArticle = true;
					}
					else
					{
						mainWindow.scrapData.colScrapTempBoxArticle.Add(subArticle);
					}
				}
				if (haveSubArticle == true)
				{
					CustomMessageBox.Show("일부 관련 기사는 이미 보관함에 있습니다.", Properties.Default.MESSAGEBOX_HEADER, true);
				}
			}
			else
			{
				mainWindow.scrapData.colScrapTempBoxArticle.Add(article);
			}

			mainWindow.scrapData.OnPropertyChanged("colScrapTempBoxArticle");
			try
			{
				// Linking happens after the change notice. Any exception is only traced, and the
				// add is not undone.
				if (_da != null)
				{
					if(_da.nRotateArticle !=0)
					{
						_da.nRotateArticle = 0;
					}
					mainWindow.scrapData.colScrapTempBoxFennevelArticle.Add(_da);
					article.strTempBoxGUID = _da.strGUID;
				}
			}
			catch(Exception e)
			{
				Trace.WriteLine(e.Message);
			}
			// UpdateLayout forces a synchronous layout pass on the lists and on
			// ScrapTempBoxListGrid before the box is expanded below.
			tempScrapArticleListView.UpdateLayout();
			tempScrapArticleListViewL.UpdateLayout();
			tempScrapArticleListViewS.UpdateLayout();
			tempScrapArticleListViewXL.UpdateLayout();
			ScrapTempBoxListGrid.UpdateLayout();

			// Same pop-open-then-auto-close step as in AddArticlesToScrapTempBox.
			if (mainWindow.nMode == ViewMode.ScrapEditMode && mainWindow.tempBoxMode != TempBoxMode.Window && TelriTix.Properties.Settings.Default.ScrapTempBoxDefaultOpenMode == false)
			{
				if (TempBoxCloseTimer != null)
					TempBoxCloseTimer.Stop();

				if (mainWindow.tempBoxMode == TempBoxMode.Right)
				{
					ColumnDefinition centerGridDefinition = mainWindow.ScrapPageEditCenterGrid.ColumnDefinitions[2];
					if (centerGridDefinition.Width.Value < 60)
					{
						centerGridDefinition.Width = new GridLength(TelriTix.Properties.Settings.Default.ScrapTempBoxSizeX);
					}
				}
				else
				{
					RowDefinition centerGridDefinition = mainWindow.ScrapPageEditCenterGrid.RowDefinitions[2];
					if (centerGridDefinition.Height.Value < 60)
					{
						centerGridDefinition.Height = new GridLength(TelriTix.Properties.Settings.Default.ScrapTempBoxSizeY);
					}
				}

				TempBoxCloseTimer.Start();
			}
		}
		#endregion

		/// <summary>
		/// Clicking the bar toggles a docked box. Both timers are stopped first, so a pending tick
		/// cannot undo the click. A slot under 60 then opens to its saved size, and an open one
		/// collapses unless pinned. Example: pinned and open at 250 in Right mode, a click leaves
		/// it at 250.
		/// </summary>
		private void TempBoxBottomOpenGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (!IsTempBoxGridMode)
				return;
			if (TempBoxCloseTimer != null)
				TempBoxCloseTimer.Stop();
			if (TempBoxOpenTimer != null)
				TempBoxOpenTimer.Stop();

			if (mainWindow.tempBoxMode == TempBoxMode.Window)
				return;

			if (mainWindow.tempBoxMode == TempBoxMode.Right)
			{
				ColumnDefinition centerGridDefinition = mainWindow.ScrapPageEditCenterGrid.ColumnDefinitions[2];
				if (centerGridDefinition.Width.Value < 60)
				{
					centerGridDefinition.Width = new GridLength(TelriTix.Properties.Settings.Default.ScrapTempBoxSizeX);
				}
				else
				{
					if (TelriTix.Properties.Settings.Default.ScrapTempBoxDefaultOpenMode == false)
						centerGridDefinition.Width = new GridLength(0);
				}
			}
			else
			{
				RowDefinition centerGridDefinition = mainWindow.ScrapPageEditCenterGrid.RowDefinitions[2];
				if (centerGridDefinition.Height.Value < 60)
				{
					centerGridDefinition.Height = new GridLength(TelriTix.Properties.Settings.Default.ScrapTempBoxSizeY);
				}
				else
				{
					if (TelriTix.Properties.Settings.Default.ScrapTempBoxDefaultOpenMode == false)
						centerGridDefinition.Height = new GridLength(0);
				}
			}
		}

		/// <summary>
		/// Same toggle for the side bar. Both handlers branch on tempBoxMode, not on which bar was
		/// clicked.
		/// </summary>
		private void TempBoxRightOpenGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (!IsTempBoxGridMode)
				return;
			if (TempBoxCloseTimer != null) TempBoxCloseTimer.Stop();
			if (TempBoxOpenTimer != null) TempBoxOpenTimer.Stop();

			if (mainWindow.tempBoxMode == TempBoxMode.Window)
				return;

			if (mainWindow.tempBoxMode == TempBoxMode.Right)
			{
				ColumnDefinition centerGridDefinition = mainWindow.ScrapPageEditCenterGrid.ColumnDefinitions[2];
				if (centerGridDefinition.Width.Value < 60)
				{
					centerGridDefinition.Width = new GridLength(TelriTix.Properties.Settings.Default.ScrapTempBoxSizeX);
				}
				else
				{
					if (TelriTix.Properties.Settings.Default.ScrapTempBoxDefaultOpenMode == false)
						centerGridDefinition.Width = new GridLength(0);
				}
			}
			else
			{
				RowDefinition centerGridDefinition = mainWindow.ScrapPageEditCenterGrid.RowDefinitions[2];
				if (centerGridDefinition.Height.Value < 60)
				{
					centerGridDefinition.Height = new GridLength(TelriTix.Properties.Settings.Default.ScrapTempBoxSizeY);
				}
				else
				{
					if (TelriTix.Properties.Settings.Default.ScrapTempBoxDefaultOpenMode == false)
						centerGridDefinition.Height = new GridLength(0);
				}
			}
		}

		/// <summary>
		/// Numpad plus and minus step the thumbnail size by one, staying within 0 to 3. The two ifs
		/// are independent, but a key matches only one of them.
		/// </summary>
		private void RightGrid_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (!IsTempBoxGridMode)
				return;
			if (e.Key == Key.Add && this.ThumbnailSizeMode < 3)
			{
				ThumbnailSizeChange(ThumbnailSizeMode + 1);
				e.Handled = true;
			}
			if (e.Key == Key.Subtract && this.ThumbnailSizeMode > 0)
			{
				ThumbnailSizeChange(ThumbnailSizeMode - 1);
				e.Handled = true;
			}         
		}

		/// <summary>
		/// Focuses the visible list so the plus, minus and Delete keys reach it. When unpinned, a
		/// pending close is cancelled and the open timer started, so the box opens only if the
		/// pointer is still over it 500 ms later. That branch also clears Mouse.OverrideCursor,
		/// which PreviewDragEnter may have set to a hand.
		/// </summary>
		private void ScrapTempBoxGrid_MouseEnter(object sender, MouseEventArgs e)
		{
			if (!IsTempBoxGridMode)
				return;
			switch(ThumbnailSizeMode)
			{
				case 0:
					tempScrapArticleListViewS.Focus(); Keyboard.Focus(tempScrapArticleListViewS);
					break;
				case 1:
					tempScrapArticleListView.Focus(); Keyboard.Focus(tempScrapArticleListView);
					break;
				case 2:
					tempScrapArticleListViewL.Focus(); Keyboard.Focus(tempScrapArticleListViewL);
					break;
				case 3:
					tempScrapArticleListViewXL.Focus(); Keyboard.Focus(tempScrapArticleListViewXL);
					break;
			}
			if (TelriTix.Properties.Settings.Default.ScrapTempBoxDefaultOpenMode == false)
			{
				if (TempBoxCloseTimer != null)
					TempBoxCloseTimer.Stop();
				if (TempBoxOpenTimer != null)
					TempBoxOpenTimer.Start();
				Log4NetUtil.ActionLogWriteToFile("E-039-M-0001");
				Mouse.OverrideCursor = null;
			}
		}
		/// <summary>
		/// When unpinned, cancels a pending open and starts the 2000 ms close. The close Tick
		/// checks IsMouseOver again before collapsing.
		/// </summary>
		private void ScrapTempBoxGrid_MouseLeave(object sender, MouseEventArgs e)
		{
			if (!IsTempBoxGridMode)
				return;
			if (TelriTix.Properties.Settings.Default.ScrapTempBoxDefaultOpenMode == false)
			{
				if (TempBoxOpenTimer != null)
					TempBoxOpenTimer.Stop();
				Log4NetUtil.ActionLogWriteToFile("E-039-M-0002");
				TempBoxCloseTimer.Start();
			}
		}

		/// <summary>
		/// While something dragged from outside moves over an unpinned docked box, the box opens to
		/// its saved size. It stops early for a floating or pinned box and for drags that began in
		/// one of the box's own lists. Once after a drop onto a list, it only clears
		/// IsDragInTempBoxListView.
		/// </summary>
		private void ScrapTempBoxGrid_DragOver(object sender, DragEventArgs e)
		{
			if (!IsTempBoxGridMode)
				return;
			if (mainWindow.tempBoxMode == TempBoxMode.Window)
				return;
			if (TelriTix.Properties.Settings.Default.ScrapTempBoxDefaultOpenMode == true)
				return;

			// The IsTempBoxGridMode guard above means Init created these four managers, so none is
			// null here.
			if (dragMgr_tempScrapArticleListView.isDragInProgress ||
				dragMgr_tempScrapArticleListViewL.isDragInProgress ||
				dragMgr_tempScrapArticleListViewS.isDragInProgress ||
				dragMgr_tempScrapArticleListViewXL.isDragInProgress)
				return;


			if (IsDragInTempBoxListView)
			{
				IsDragInTempBoxListView = false;
				return;
			}

			if (TempBoxCloseTimer != null)
				TempBoxCloseTimer.Stop();

			if (mainWindow.tempBoxMode == TempBoxMode.Right)
			{
				ColumnDefinition centerGridDefinition = mainWindow.ScrapPageEditCenterGrid.ColumnDefinitions[2];
				if (centerGridDefinition.Width.Value < 60)
				{
					centerGridDefinition.Width = new GridLength(TelriTix.Properties.Settings.Default.ScrapTempBoxSizeX);
				}
			}
			else
			{
				RowDefinition centerGridDefinition = mainWindow.ScrapPageEditCenterGrid.RowDefinitions[2];
				if (centerGridDefinition.Height.Value < 60)
				{
					centerGridDefinition.Height = new GridLength(TelriTix.Properties.Settings.Default.ScrapTempBoxSizeY);
				}
			}
		}

		/// <summary>
		/// Accepts two payloads. A SortedDictionary of Article is added item by item as off-page
		/// articles, which are then marked unselected through bIsScrapListSelected. A
		/// SortedDictionary of FennevelArticle comes from scrap pages: each piece leaves its page
		/// and its parent article is added as on-page. Drags from the box's own lists are ignored.
		/// e.Effects is set to None, so the drag source sees no effect.
		/// </summary>
		private void tempScrapArticleListView_Drop(object sender, DragEventArgs e)
		{
			if (!IsTempBoxGridMode)
				return;
			if (dragMgr_tempScrapArticleListView.isDragInProgress ||
				dragMgr_tempScrapArticleListViewL.isDragInProgress ||
				dragMgr_tempScrapArticleListViewS.isDragInProgress ||
				dragMgr_tempScrapArticleListViewXL.isDragInProgress)
			{
				Log4NetUtil.ActionLogWriteToFile("E-039-M-0004");
				return;
			}

			IsDragInTempBoxListView = true;
			e.Effects = DragDropEffects.None;
			if (e.Data.GetDataPresent(typeof(SortedDictionary<int, Article>)))
			{
				SortedDictionary<int, Article> sorted = e.Data.GetData(typeof(SortedDictionary<int, Article>))
					as SortedDictionary<int, Article>;
				foreach (Article article in sorted.Values)
				{
					AddArticleToScrapTempBox(article, false);
				}
				foreach (Article article in sorted.Values)
				{
					article.bIsScrapListSelected = false;
				}
			}
			else if (e.Data.GetDataPresent(typeof(SortedDictionary<int, FennevelArticle>)))
			{
				SortedDictionary<int, FennevelArticle> sortedPaper = e.Data.GetData(typeof(SortedDictionary<int, FennevelArticle>))
					as SortedDictionary<int, FennevelArticle>;

				List<FennevelArticle> listSplitDaGUID = new List<FennevelArticle>();
				foreach (FennevelArticle da2 in sortedPaper.Values)
				{
					// Text box pieces call MakeScrapImageFile while they are still placed, before
					// the removal below.
					if (da2.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
					{
						da2.MakeScrapImageFile(true, true);
					}
					// A piece with nSplitIndex -1 is removed now. The others are collected and
					// removed below, together with every sibling that shares their strSplitGUID.
					if (da2.nSplitIndex == -1)
					{
						da2.ParentArticle.RemoveFennevelAritcleAndPage(da2, true, true);
					}
					else
					{
						listSplitDaGUID.Add(da2);
					}

					if (da2.ParentArticle.nArticleMode == ArticleMode.ImageArticle || da2.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
					{
						// A cut or cropped piece keeps its FennevelArticle so the cut state
						// travels into the box; an uncut one (all four cut offsets zero and no cut
						// rects) is added as the bare article with no FennevelArticle attached.
						if (da2.ArticleCutLeftOnPage + da2.ArticleCutTopOnPage + da2.ArticleCutRightOnPage + da2.ArticleCutBottomOnPage + da2.colCuttedRect.Count == 0)
						{
							AddArticleToScrapTempBox(da2.ParentArticle, true, false, null);
						}
						else
						{
							AddArticleToScrapTempBox(da2.ParentArticle, true, false, da2);
						}
					}
					else
					{
						AddArticleToScrapTempBox(da2.ParentArticle, true, false, null);
					}
					// The parent gets a reference to the piece's markers for the box. The remove
					// paths set colMarkerTempBox back to null.
					da2.ParentArticle.colMarkerTempBox = da2.colMarker;
				}

				// 기사 이미지 편집에서 이미지를 잘라냈을 시
				foreach (FennevelArticle eachSplitSub in listSplitDaGUID)
				{
					// Walks backwards because RemoveFennevelAritcleAndPage removes from
					// colFennevelArticle, and a forward index would skip the element shifted into
					// the removed slot.
					for (int nSplitRemoveBack = eachSplitSub.ParentArticle.colFennevelArticle.Count - 1; nSplitRemoveBack >= 0; nSplitRemoveBack--)
					{
						Article ar = eachSplitSub.ParentArticle;
						FennevelArticle daCheck = ar.colFennevelArticle[nSplitRemoveBack];
						if (daCheck.strSplitGUID != "" && daCheck.strSplitGUID == eachSplitSub.strSplitGUID)
						{
							ar.RemoveFennevelAritcleAndPage(daCheck, true, true);
						}
					}
				}
			}

			e.Handled = true;
		}

		/// <summary>
		/// While ScrapPageUtil.IsVisibleMultiEditor is true, an entering drag is forced to Move and
		/// the cursor to a hand through Mouse.OverrideCursor. That cursor stays until something
		/// clears it, such as MouseEnter on an unpinned box.
		/// </summary>
		private void tempScrapArticleListView_PreviewDragEnter(object sender, DragEventArgs e)
		{
			if (!IsTempBoxGridMode)
				return;
			if (e.Effects != DragDropEffects.Move && ScrapPageUtil.IsVisibleMultiEditor)
			{
				e.Effects = DragDropEffects.Move;
				Mouse.OverrideCursor = Cursors.Hand;
			}
		}

		/// <summary>
		/// During a Move drag with the multi editor visible and the pointer over none of the four
		/// lists, the default drag cursors are turned off. In every other case they are on.
		/// </summary>
		private void tempScrapArticleListView_GiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			if (!IsTempBoxGridMode)
				return;
			if (e.Effects == DragDropEffects.Move && ScrapPageUtil.IsVisibleMultiEditor &&
				!this.tempScrapArticleListView.IsMouseOver && !this.tempScrapArticleListViewL.IsMouseOver &&
				!this.tempScrapArticleListViewS.IsMouseOver && !this.tempScrapArticleListViewXL.IsMouseOver)
			{
				e.UseDefaultCursors = false;
			}
			else
			{
				e.UseDefaultCursors = true;
			}
			e.Handled = true;
		}

		/// <summary>
		/// Logs the action code, then docks to the right. ModeChange returns at once if the box is
		/// already there.
		/// </summary>
		private void btnTempBoxRightBarMode_Click(object sender, RoutedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-039-B-0022");
			ModeChange(TempBoxMode.Right);
		}

		private void btnTempBoxBottomBarMode_Click(object sender, RoutedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-039-B-0021");
			ModeChange(TempBoxMode.Bottom);
		}

		/// <summary>
		/// Undocks only when no floating window exists. The GridWindow is opened around this grid
		/// first, then ModeChange switches to Window. When gridWindow is already set, the click
		/// does nothing.
		/// </summary>
		private void buttonDocking_Click(object sender, RoutedEventArgs e)
		{
			if (gridWindow == null)
			{
				gridWindow = GridWindow.OpenOnGridWindow(this, "ScrapListGridSize", true, mainWindow);
				Log4NetUtil.ActionLogWriteToFile("E-039-B-0020");
				ModeChange(TempBoxMode.Window);
			}
		}

		/// <summary>
		/// Pin toggle for the bottom button; it does nothing in Right or Window mode. It flips
		/// ScrapTempBoxDefaultOpenMode, updates tooltips and images on both pin buttons but the
		/// text only here, and saves settings. The size is untouched: after unpinning, the box
		/// stays open until the next MouseLeave starts the close timer. After pinning, a collapsed
		/// box stays closed until the bar is clicked or scrap edit mode is entered again.
		/// </summary>
		private void btnTempBoxOpenB_Click(object sender, RoutedEventArgs e)
		{
			if (this.mainWindow.tempBoxMode == TempBoxMode.Right || this.mainWindow.tempBoxMode == TempBoxMode.Window)
				return;
			if (TelriTix.Properties.Settings.Default.ScrapTempBoxDefaultOpenMode == true)
			{
				Log4NetUtil.ActionLogWriteToFile("E-039-B-0003");
				TelriTix.Properties.Settings.Default.ScrapTempBoxDefaultOpenMode = false;
				this.btnTempBoxOpenB.SetToolTip("보관함 고정하기");
				this.btnTempBoxOpenR.SetToolTip("보관함 고정하기");
				this.btnTempBoxOpenB.Content = "보관함 ▽";
				this.btnTempBoxOpenB.SetImage(0, 0, 87, 20, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin_off.png");
				this.btnTempBoxOpenR.SetImage(0, 0, 20, 87, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin_h_off.png");
			}
			else
			{
				Log4NetUtil.ActionLogWriteToFile("E-039-B-0024");
				TelriTix.Properties.Settings.Default.ScrapTempBoxDefaultOpenMode = true;
				this.btnTempBoxOpenB.SetToolTip("보관함 고정 해제하기");
				this.btnTempBoxOpenR.SetToolTip("보관함 고정 해제하기");
				this.btnTempBoxOpenB.Content = "보관함 ▼";
				this.btnTempBoxOpenB.SetImage(0, 0, 87, 20, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin.png");
				this.btnTempBoxOpenR.SetImage(0, 0, 20, 87, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin_h.png");
			}
			TelriTix.Properties.Settings.Default.Save();
		}

		/// <summary>
		/// Mirror of the bottom toggle for Right mode. It changes the arrow of the vertical label
		/// instead of the bottom text.
		/// </summary>
		private void btnTempBoxOpenR_Click(object sender, RoutedEventArgs e)
		{
			if (this.mainWindow.tempBoxMode == TempBoxMode.Bottom || this.mainWindow.tempBoxMode == TempBoxMode.Window)
				return;
			if (TelriTix.Properties.Settings.Default.ScrapTempBoxDefaultOpenMode == true)
			{
				Log4NetUtil.ActionLogWriteToFile("E-039-B-0003");
				TelriTix.Properties.Settings.Default.ScrapTempBoxDefaultOpenMode = false;
				this.btnTempBoxOpenB.SetToolTip("보관함 고정하기");
				this.btnTempBoxOpenR.SetToolTip("보관함 고정하기");
				this.btnTempBoxOpenR.Content = new TextBlock { Inlines = { "보", new LineBreak(), "관", new LineBreak(), "함", new LineBreak(), new LineBreak(), "▷" } };
				this.btnTempBoxOpenB.SetImage(0, 0, 87, 20, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin_off.png");
				this.btnTempBoxOpenR.SetImage(0, 0, 20, 87, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin_h_off.png");
			}
			else
			{
				Log4NetUtil.ActionLogWriteToFile("E-039-B-0024");
				TelriTix.Properties.Settings.Default.ScrapTempBoxDefaultOpenMode = true;
				this.btnTempBoxOpenB.SetToolTip("보관함 고정 해제하기");
				this.btnTempBoxOpenR.SetToolTip("보관함 고정 해제하기");
				this.btnTempBoxOpenR.Content = new TextBlock { Inlines = { "보", new LineBreak(), "관", new LineBreak(), "함", new LineBreak(), new LineBreak(), "▶" } };
				this.btnTempBoxOpenB.SetImage(0, 0, 87, 20, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin.png");
				this.btnTempBoxOpenR.SetImage(0, 0, 20, 87, mainWindow.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_box_pin_h.png");
			}
			TelriTix.Properties.Settings.Default.Save();
		}



		/// <summary>
		/// Sends the selected item of the visible list to ScrapPageUtil.AddFennevelArticle with
		/// OneArticleToOnePage. Nothing happens when there is no selection.
		/// </summary>
		private void tempScrapArticleListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			ListView visibleListView = null;
			switch (ThumbnailSizeMode)
			{
				case 0:
					visibleListView = tempScrapArticleListViewS;
					break;
				case 1:
					visibleListView = tempScrapArticleListView;
					break;
				case 2:
					visibleListView = tempScrapArticleListViewL;
					break;
				case 3:
					visibleListView = tempScrapArticleListViewXL;
					break;
			}

			// If ThumbnailSizeMode is outside 0 to 3, visibleListView stays null here; Grid_Loaded
			// clamps the loaded value to that range.
			Article article = visibleListView.SelectedItem as Article;
			if (article == null)
			{
				return;
			}
			Log4NetUtil.ActionLogWriteToFile("E-039-M-0005");
			ScrapPageUtil.AddFennevelArticle(new List<Article>() { article }, AddArticleMode.OneArticleToOnePage, false);
		}

		/// <summary>
		/// Asks once, then removes every selected article of the visible list together with its
		/// linked FennevelArticle and markers, as RemoveArticleFromScrapTempBox does. One change
		/// notice follows. With nothing selected it returns before asking.
		/// </summary>
		public void tempScrapArticleListView_SelectedItems_Delete()
		{
			ListView visibleListView = null;
			switch (ThumbnailSizeMode)
			{
				case 0:
					visibleListView = tempScrapArticleListViewS;
					break;
				case 1:
					visibleListView = tempScrapArticleListView;
					break;
				case 2:
					visibleListView = tempScrapArticleListViewL;
					break;
				case 3:
					visibleListView = tempScrapArticleListViewXL;
					break;
			}

			if (visibleListView.SelectedItems.Count == 0)
			{
				return;
			}
			if (CustomMessageBox.Show("선택한 기사를 보관함에서 삭제하시겠습니까?", Properties.Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Warning, true) == MessageBoxResult.Yes)
			{
				// The selection is copied first. Removing from colScrapTempBoxArticle also takes
				// the item out of SelectedItems, which would break a foreach over it.
				ObservableCollection<FennevelClass.Article> listrToDelete = new ObservableCollection<Article>();
				foreach (Article article in visibleListView.SelectedItems)
				{
					listrToDelete.Add(article);
				}

				foreach (Article article in listrToDelete)
				{
					if (article.strTempBoxGUID != "")
					{
						foreach (FennevelArticle da in mainWindow.scrapData.colScrapTempBoxFennevelArticle)
						{
							if (da.strGUID == article.strTempBoxGUID)
							{
								mainWindow.scrapData.colScrapTempBoxFennevelArticle.Remove(da);
								break;
							}
						}
					}
					mainWindow.scrapData.colScrapTempBoxArticle.Remove(article);
					article.colMarkerTempBox = null;
					try
					{
						foreach (FennevelArticle da in mainWindow.scrapData.colScrapTempBoxFennevelArticle)
						{
							if (da.strGUID == article.strTempBoxGUID)
							{
								mainWindow.scrapData.colScrapTempBoxFennevelArticle.Remove(da);
								article.strTempBoxGUID = "";
								break;
							}
						}
					}
					catch (Exception ex)
					{
						System.Diagnostics.Trace.WriteLine(ex.Message);
					}
				}
				mainWindow.scrapData.OnPropertyChanged("colScrapTempBoxArticle");
			}
		}

		/// <summary>
		/// Delete removes the selection after confirmation. Plus and minus resize the thumbnails as
		/// the preview key handlers do.
		/// </summary>
		private void tempScrapArticleListView_KeyDown(object sender, KeyEventArgs e)
		{
			if (!IsTempBoxGridMode)
				return;
			if (e.Key == Key.Delete)
			{
				tempScrapArticleListView_SelectedItems_Delete();
			}

			else if (e.Key == Key.Add && this.ThumbnailSizeMode < 3)
			{
				ThumbnailSizeChange(ThumbnailSizeMode + 1);
				e.Handled = true;
			}
			else if (e.Key == Key.Subtract && this.ThumbnailSizeMode > 0)
			{
				ThumbnailSizeChange(ThumbnailSizeMode - 1);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Same size stepping as RightGrid_PreviewKeyDown, applied to keys tunnelling through the
		/// whole box.
		/// </summary>
		private void ScrapTempBoxGrid_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (!IsTempBoxGridMode)
				return;
			if (e.Key == Key.Add && this.ThumbnailSizeMode < 3)
			{
				ThumbnailSizeChange(ThumbnailSizeMode + 1);
				e.Handled = true;
			}
			if (e.Key == Key.Subtract && this.ThumbnailSizeMode > 0)
			{
				ThumbnailSizeChange(ThumbnailSizeMode - 1);
				e.Handled = true;
			}
		}

		private void ScrapTempBoxListGrid_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (!IsTempBoxGridMode)
				return;
			if (e.Key == Key.Add && this.ThumbnailSizeMode < 3)
			{
				ThumbnailSizeChange(ThumbnailSizeMode + 1);
				e.Handled = true;
			}
			if (e.Key == Key.Subtract && this.ThumbnailSizeMode >1)
			{
				ThumbnailSizeChange(ThumbnailSizeMode - 1);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Logs the action code, then deletes the visible list's selection after the same
		/// confirmation as the Delete key.
		/// </summary>
		private void btnSelectedArticleDelete_Click(object sender, RoutedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-039-B-0011");
			tempScrapArticleListView_SelectedItems_Delete();
		}

		/// <summary>
		/// Adds every held article to the visible list's SelectedItems.
		/// </summary>
		private void btnSelectedArticle_AllSelect_Click(object sender, RoutedEventArgs e)
		{
			ListView visibleListView = null;
			switch (ThumbnailSizeMode)
			{
				case 0:
					visibleListView = tempScrapArticleListViewS;
					break;
				case 1:
					visibleListView = tempScrapArticleListView;
					break;
				case 2:
					visibleListView = tempScrapArticleListViewL;
					break;
				case 3:
					visibleListView = tempScrapArticleListViewXL;
					break;
			}

			Log4NetUtil.ActionLogWriteToFile("E-039-B-0008");
			foreach (Article article in mainWindow.scrapData.colScrapTempBoxArticle)
			{
				visibleListView.SelectedItems.Add(article);
			}
		}

		/// <summary>
		/// Passes the visible list's selected articles, in SelectedItems order, to
		/// ScrapPageUtil.AddFennevelArticle with NArticleToOnePage. They are copied into a new
		/// collection rather than passing the live SelectedItems.
		/// </summary>
		private void btnSelectedArticle_NArticleToOnePage_Click(object sender, RoutedEventArgs e)
		{
			ListView visibleListView = null;
			switch (ThumbnailSizeMode)
			{
				case 0:
					visibleListView = tempScrapArticleListViewS;
					break;
				case 1:
					visibleListView = tempScrapArticleListView;
					break;
				case 2:
					visibleListView = tempScrapArticleListViewL;
					break;
				case 3:
					visibleListView = tempScrapArticleListViewXL;
					break;
			}

			Log4NetUtil.ActionLogWriteToFile("E-039-B-0009");
			ObservableCollection<FennevelClass.Article> listToPlace = new ObservableCollection<Article>();
			foreach (Article article in visibleListView.SelectedItems)
			{
				listToPlace.Add(article);
			}
			ScrapPageUtil.AddFennevelArticle(listToPlace, AddArticleMode.NArticleToOnePage, false);
		}

		/// <summary>
		/// Same as the N-per-page button, but with OneArticleToOnePage.
		/// </summary>
		private void btnSelectedArticle_OneArticleToOnePage_Click(object sender, RoutedEventArgs e)
		{
			ListView visibleListView = null;
			switch (ThumbnailSizeMode)
			{
				case 0:
					visibleListView = tempScrapArticleListViewS;
					break;
				case 1:
					visibleListView = tempScrapArticleListView;
					break;
				case 2:
					visibleListView = tempScrapArticleListViewL;
					break;
				case 3:
					visibleListView = tempScrapArticleListViewXL;
					break;
			}
			Log4NetUtil.ActionLogWriteToFile("E-039-B-0010");
			ObservableCollection<FennevelClass.Article> listToPlace = new ObservableCollection<Article>();
			foreach (Article article in visibleListView.SelectedItems)
			{
				listToPlace.Add(article);
			}

			ScrapPageUtil.AddFennevelArticle(listToPlace, AddArticleMode.OneArticleToOnePage, false);
		}

		/// <summary>
		/// Loaded fires each time the grid joins a loaded visual tree. Init is therefore guarded by
		/// IsInit, while the rest runs on every load.
		/// </summary>
		private void Grid_Loaded(object sender, RoutedEventArgs e)
		{
			if (!IsInit)
			{
				Init();
				this.IsInit = true;
			}

			if (IsTempBoxGridMode)
			{
				// All four lists show the same colScrapTempBoxArticle, and ThumbnailSizeChange
				// keeps only one of them visible.
				tempScrapArticleListView.ItemsSource = mainWindow.scrapData.colScrapTempBoxArticle;
				tempScrapArticleListViewL.ItemsSource = mainWindow.scrapData.colScrapTempBoxArticle;
				tempScrapArticleListViewS.ItemsSource = mainWindow.scrapData.colScrapTempBoxArticle;
				tempScrapArticleListViewXL.ItemsSource = mainWindow.scrapData.colScrapTempBoxArticle;

				// The size is read from the INI keyed by mainWindow.ui.strID under Option and
				// TempScrapListViewSize, defaulting to 1. A stored 5 or -1 falls back to 1, and
				// ThumbnailSizeChange writes the value back at once.
				INI ini = new INI("Setting", mainWindow.ui.strID);
				ThumbnailSizeMode = ini.GetInteger("Option", "TempScrapListViewSize", 1);
				if(ThumbnailSizeMode >3 || ThumbnailSizeMode < 0)
				{
					ThumbnailSizeMode = 1;
				}
				ThumbnailSizeChange(ThumbnailSizeMode);
				
			}
			else
			{
				// The inspection list binds to mainWindow.CurrentViewPage.colArticle, so it
				// follows page changes. NotifyOnTargetUpdated raises TargetUpdated, where the list
				// scrolls back to the top.
				Binding Binding_mainWindow_CurrentViewPage = new Binding("CurrentViewPage.colArticle");
				Binding_mainWindow_CurrentViewPage.Source = mainWindow;
				Binding_mainWindow_CurrentViewPage.NotifyOnTargetUpdated = true;
				tempPaperArticleInspectionListView.SetBinding(ListView.ItemsSourceProperty, Binding_mainWindow_CurrentViewPage);
				tempPaperArticleInspectionListView.Visibility = Visibility.Visible;

				tempScrapArticleListView.Visibility = Visibility.Collapsed;
				tempScrapArticleListViewL.Visibility = Visibility.Collapsed;
				tempScrapArticleListViewS.Visibility = Visibility.Collapsed;
				tempScrapArticleListViewXL.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Assigning null as a local value replaces the binding, so the list stops following the
		/// current page. Enabling builds the same binding as Grid_Loaded again, and Items.Refresh
		/// makes the list re-read its source in both cases.
		/// </summary>
		public void InspectionListViewBindingEnable(bool enable)
		{
			if (!enable)
			{
				tempPaperArticleInspectionListView.ItemsSource = null;
				tempPaperArticleInspectionListView.UpdateLayout();
				tempPaperArticleInspectionListView.Items.Refresh();
			}
			else
			{
				Binding Binding_mainWindow_CurrentViewPage = new Binding("CurrentViewPage.colArticle");
				Binding_mainWindow_CurrentViewPage.Source = mainWindow;
				Binding_mainWindow_CurrentViewPage.NotifyOnTargetUpdated = true;
				tempPaperArticleInspectionListView.SetBinding(ListView.ItemsSourceProperty, Binding_mainWindow_CurrentViewPage);
				tempPaperArticleInspectionListView.UpdateLayout();
				tempPaperArticleInspectionListView.Items.Refresh();
			}
		}

		#region ItemThumbnail Size

		/// <summary>
		/// Shows the list for the given size and hides the other three. It disables the matching
		/// button in both button sets so the current size cannot be chosen again, focuses the shown
		/// list for keyboard input, and saves the size to the INI. A value outside 0 to 3 matches
		/// no case: the lists stay as they were, but the value is still stored and saved.
		/// </summary>
		private void ThumbnailSizeChange(int _mode)
		{
			switch (_mode)
			{
				case 0:
					tempScrapArticleListViewS.Visibility = Visibility.Visible;
					tempScrapArticleListView.Visibility = Visibility.Collapsed;
					tempScrapArticleListViewL.Visibility = Visibility.Collapsed;
					tempScrapArticleListViewXL.Visibility = Visibility.Collapsed;
					btnSmall.IsEnabled = false;
					btnNormal.IsEnabled = true;
					btnLarge.IsEnabled = true;
					btnExtraLarge.IsEnabled = true;

					btnSmallL.IsEnabled = false;
					btnNormalL.IsEnabled = true;
					btnLargeL.IsEnabled = true;
					btnExtraLargeL.IsEnabled = true;

					tempScrapArticleListViewS.Focus();
					Keyboard.Focus(tempScrapArticleListViewS);
					break;
				case 1:
					tempScrapArticleListViewS.Visibility = Visibility.Collapsed;
					tempScrapArticleListView.Visibility = Visibility.Visible;
					tempScrapArticleListViewL.Visibility = Visibility.Collapsed;
					tempScrapArticleListViewXL.Visibility = Visibility.Collapsed;
					btnSmall.IsEnabled = true;
					btnNormal.IsEnabled = false;
					btnLarge.IsEnabled = true;
					btnExtraLarge.IsEnabled = true;

					btnSmallL.IsEnabled = true;
					btnNormalL.IsEnabled = false;
					btnLargeL.IsEnabled = true;
					btnExtraLargeL.IsEnabled = true;

					tempScrapArticleListView.Focus();
					Keyboard.Focus(tempScrapArticleListView);
					break;
				case 2:
					tempScrapArticleListViewS.Visibility = Visibility.Collapsed;
					tempScrapArticleListView.Visibility = Visibility.Collapsed;
					tempScrapArticleListViewL.Visibility = Visibility.Visible;
					tempScrapArticleListViewXL.Visibility = Visibility.Collapsed;

					btnSmall.IsEnabled = true;
					btnNormal.IsEnabled = true;
					btnLarge.IsEnabled = false;
					btnExtraLarge.IsEnabled = true;

					btnSmallL.IsEnabled = true;
					btnNormalL.IsEnabled = true;
					btnLargeL.IsEnabled = false;
					btnExtraLargeL.IsEnabled = true;

					tempScrapArticleListViewL.Focus();
					Keyboard.Focus(tempScrapArticleListViewL);
					break;
				case 3:
					tempScrapArticleListViewS.Visibility = Visibility.Collapsed;
					tempScrapArticleListView.Visibility = Visibility.Collapsed;
					tempScrapArticleListViewL.Visibility = Visibility.Collapsed;
					tempScrapArticleListViewXL.Visibility = Visibility.Visible;

					btnSmall.IsEnabled = true;
					btnNormal.IsEnabled = true;
					btnLarge.IsEnabled = true;
					btnExtraLarge.IsEnabled = false;

					btnSmallL.IsEnabled = true;
					btnNormalL.IsEnabled = true;
					btnLargeL.IsEnabled = true;
					btnExtraLargeL.IsEnabled = false;

					tempScrapArticleListViewXL.Focus();
					Keyboard.Focus(tempScrapArticleListViewXL);
					break;
			}
			ThumbnailSizeMode = _mode;
			INI ini = new INI("Setting", mainWindow.ui.strID);
			ini.SetInteger("Option", "TempScrapListViewSize", ThumbnailSizeMode);
		}
		/// <summary>
		/// Each size button logs its action code and passes a fixed size from 0 to 3.
		/// </summary>
		private void btnSmall_Click(object sender, RoutedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-039-B-0016");
			ThumbnailSizeChange(0);
		}

		private void btnNormal_Click(object sender, RoutedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-039-B-0017");
			ThumbnailSizeChange(1);
		}

		private void btnLarge_Click(object sender, RoutedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-039-B-0018");
			ThumbnailSizeChange(2);
		}

		private void btnExtraLarge_Click(object sender, RoutedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-039-B-0019");
			ThumbnailSizeChange(3);
		}

		/// <summary>
		/// Wrapper over IsTempBoxGridModeProperty. Init reads it only on the first Loaded, so a
		/// value set after that does not rebuild the drag managers or the layout.
		/// </summary>
		public bool IsTempBoxGridMode
		{
			set
			{
				this.SetValue(IsTempBoxGridModeProperty, value);
			}
			get
			{
				return (bool)this.GetValue(IsTempBoxGridModeProperty);
			}
		}
		#endregion

		/// <summary>
		/// The inspection controls only forward to mainWindow.
		/// </summary>
		private void btnSendInspectionData_Click(object sender, RoutedEventArgs e)
		{
			mainWindow.SendInspectionData();
		}

		private void cbAutoSendInspectionDataEnable_Click(object sender, RoutedEventArgs e)
		{
			mainWindow.AutoSendInspectionDataEnable = cbAutoSendInspectionDataEnable.IsChecked.Value;
		}

		/// <summary>
		/// Runs when the bound page collection changes and scrolls the list's ScrollViewer back to
		/// the top, so a new page starts at its first article.
		/// </summary>
		private void tempPaperArticleInspectionListView_TargetUpdated(object sender, DataTransferEventArgs e)
		{
			if (tempPaperArticleInspectionListView == null)
			{
				return;
			}
			try
			{
				ScrollViewer scroll = FennevelTools.FindVisualChild<ScrollViewer>(this.tempPaperArticleInspectionListView, 0);
				if (scroll != null)
				{
					scroll.ScrollToTop();
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// Opens mainWindow.ModifyArticleInfo for the selected article. Nothing happens when there
		/// is no selection.
		/// </summary>
		private void tempPaperArticleInspectionListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			Article article = tempPaperArticleInspectionListView.SelectedItem as Article;
			if (article == null)
			{
				return;
			}
			mainWindow.ModifyArticleInfo(article);
		}

		private void btnRefreshInspectionArticles_Click(object sender, RoutedEventArgs e)
		{
			mainWindow.RefreshMedium();
		}

		/// <summary>
		/// Scrolls the list by the raw wheel Delta, and e.Handled stops the ListView's own wheel
		/// handling, so only this offset change applies. Down scrolls (negative Delta) are capped
		/// at ScrollableHeight: offset 100, Delta -120 and ScrollableHeight 180 give 220, so the
		/// list stops at 180. Up scrolls pass offset minus Delta straight through.
		/// </summary>
		private void tempScrapArticleListView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			try
			{
				if (sender is ListView)
				{
					ScrollViewer scroll = FennevelTools.FindVisualChild<ScrollViewer>(sender as ListView, 0);
					if (e.Delta < 0)
					{
						if (scroll.VerticalOffset < scroll.ScrollableHeight)
						{
							if (scroll.VerticalOffset - e.Delta > scroll.ScrollableHeight)
							{
								scroll.ScrollToVerticalOffset(scroll.ScrollableHeight);
							}
							else
							{
								scroll.ScrollToVerticalOffset(scroll.VerticalOffset - e.Delta);
							}
						}
					}
					else
					{
						if (scroll.VerticalOffset > 0)
						{
							scroll.ScrollToVerticalOffset(scroll.VerticalOffset - e.Delta);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}
			e.Handled = true;
		}

		/// <summary>
		/// Only logs which kind of press started on an item: Ctrl, Shift or plain, with Ctrl taking
		/// precedence when both are held. e is not handled, so selection stays with the ListView.
		/// </summary>
		private void tempScrapArticleListItemStyle_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed && (Keyboard.Modifiers & ModifierKeys.Control) != 0)
			{
				Log4NetUtil.ActionLogWriteToFile("E-039-M-0007");
			}
			else if (e.LeftButton == MouseButtonState.Pressed && ((Keyboard.Modifiers & ModifierKeys.Shift) != 0))
			{
				Log4NetUtil.ActionLogWriteToFile("E-039-M-0006");
			}
			else
			{
				Log4NetUtil.ActionLogWriteToFile("E-039-M-0025");
			}
		}
	}
}
