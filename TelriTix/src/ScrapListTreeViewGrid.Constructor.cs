/*
 * Declares the shared state for a WPF Grid that shows scrap articles, and builds the control when
 * it is created. The state includes drag-and-drop managers, list/tree mode flags, sort adorners,
 * background workers, the focused and current article and group, and ordering lists. Construction
 * runs in a fixed order: apply a DevExpress theme, load the XAML content, bind the DataContext to
 * the application's main window, load each toolbar button's image from that window's skin folder,
 * and finally switch the busy indicator on. Change notification goes through a single
 * PropertyChanged event raised by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using Xceed.Wpf.Toolkit;

// ReSharper disable once CheckNamespace
namespace TelriTix
{
	#region ScrapListTreeViewGrid
	public partial class ScrapListTreeViewGrid : Grid, INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler? PropertyChanged;

		/// <summary>
		/// Raises PropertyChanged with the given property name and the grid itself as sender;
		/// nothing happens when there are no subscribers.
		/// </summary>
		public void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Scans every open window on each access and returns the first MainWindow, or null if none
		/// is open. The constructor reads this property once per button, so each read repeats the
		/// scan.
		/// </summary>
		private static MainWindow? window
		{
			get
			{
				foreach (Window window in Application.Current.Windows)
				{
					if (window is MainWindow)
					{
						return (MainWindow)window;
					}
				}
				return null;
			}
		}

		private MainWindow mainWnd;

		public DragDropScrapArticleListViewManager<Article> DragDropListViewManager;

		public DragDropTreeViewManager<Article> DragDropTreeViewManager { get; private set; }
		/// <summary>
		/// Like the other bool fields here, starts false because it has no initializer.
		/// </summary>
		private bool isInit;
		private bool IsListViewMode;
		private bool ColumnInit;
		private DataGridColumnHeader? dataGridSortCol;
		private SortAdorner? dataGridSortAdorner;
		/// <summary>
		/// These four field initializers copy the current settings values when the grid is created,
		/// before the constructor body runs, so later changes to the settings do not alter these
		/// copies.
		/// </summary>
		private bool prevScrapListModeInPaperView = Properties.Settings.Default.ScrapListModeInPaperView;
		private bool prevScrapListModeInSearch = Properties.Settings.Default.ScrapListModeInSearch;
		private bool prevScrapListModeInScrapEdit = Properties.Settings.Default.ScrapListModeInScrapEdit;
		private bool prevScrapListModeInPressRelease = Properties.Settings.Default.ScrapListModeInPressRelease;

		private Article? TreeCurArticle;

		public bool scrapGroupToExcel;

		private BackgroundWorker? syncResetWorker;

		private bool bResetResult;
		private bool _bIsShowScrapArticleThm;

		private bool bReadyDrag_TopGrid;
		private bool bDragMove;
		/// <summary>
		/// The drag start point begins at the origin until a drag records a real position.
		/// </summary>
		private Point point_TopGrid = new(0, 0);
		private Grid? gridForMainWindow;

		private BackgroundWorker? worker;

		private ScrollViewer? scrollViewer;

		private ScrapGroup? _CurScrapGroup;

		public bool ScrapGroupWait;

		private BackgroundWorker? syncWorker;

		private BackgroundWorker? syncWorkerArticleList;
		private Article? ListFocusedArticle;
		private DispatcherTimer FocusedArticleChangeTimer;

		private BackgroundWorker? syncWorkerBack;

		private SortAdorner? sortAdorner;

		/// <summary>
		/// Both lists start empty rather than null, so code can add to them or loop over them
		/// without a null check.
		/// </summary>
		private List<ScrapGroup> listHighlightedGroup = new List<ScrapGroup>();

		private List<string> listOrder = new List<string>();
		public ScrapListTreeViewGrid()
		{
			try
			{
				// Theme name and assembly name both refer to the same theme assembly. Any
				// exception from creating or setting the theme is written to Trace as its message
				// only, and construction then goes on without the theme.
				Theme theme = new("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null)
				{
					AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1"
				};
				ThemeManager.SetTheme(this, theme);
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}
			// Must come before the SetImage calls, because it creates the named buttons and
			// indicator they use.
			InitializeComponent();
			// Bindings inside the grid resolve against the main window, or against null if no
			// MainWindow is open at this point.
			this.DataContext = window;
			// The null-forgiving read means a MainWindow must already be open; later lines reuse
			// window without it. Each path is the skin folder, then "button", then the file name,
			// joined by the platform separator, so a skin path S gives
			// S\button\btn_server_updown.png on Windows.
			buttonOpenScrapBookWindow.SetImage(0, 0, 30, 28, window!.li.strSkinPath + Path.DirectorySeparatorChar + @"button" + Path.DirectorySeparatorChar + @"btn_server_updown.png",3);
			buttonScrapListSyncToServer.SetImage(0, 0, 30, 28, window.li.strSkinPath + Path.DirectorySeparatorChar + @"button" + Path.DirectorySeparatorChar + @"btn_server_sync.png",3);
			btnScrapListSelectAll.SetImage(0, 0, 40, 28, window.li.strSkinPath + Path.DirectorySeparatorChar + @"button" + Path.DirectorySeparatorChar + @"btn_scrap_list_check.png",4);
			btnScrapListDeSelect.SetImage(0, 0, 40, 28, window.li.strSkinPath + Path.DirectorySeparatorChar + @"button" + Path.DirectorySeparatorChar + @"btn_scrap_list_uncheck.png",4);
			btnScrapListSelectedDel.SetImage(0, 0, 40, 28, window.li.strSkinPath + Path.DirectorySeparatorChar + @"button" + Path.DirectorySeparatorChar + @"btn_scrap_list_del.png",4);
			btnScrapListSelectedTempBox.SetImage(0, 0, 40, 28, window.li.strSkinPath + Path.DirectorySeparatorChar + @"button" + Path.DirectorySeparatorChar + @"btn_scrap_list_box.png",4);
			btnScrapList_NArticleToOnePage.SetImage(0, 0, 40, 28, window.li.strSkinPath + Path.DirectorySeparatorChar + @"button" + Path.DirectorySeparatorChar + @"btn_scrap_list_place.png",4);
			btnScrapList_OneArticleToOnePage.SetImage(0, 0, 40, 28, window.li.strSkinPath + Path.DirectorySeparatorChar + @"button" + Path.DirectorySeparatorChar + @"btn_scrap_list_auto.png",4);
			btnScrapList_SaveToExcelFile.SetImage(0, 0, 40, 28, window.li.strSkinPath + Path.DirectorySeparatorChar + @"button" + Path.DirectorySeparatorChar + @"btn_scrap_list_excel.png",4);
			btnScrapList_Reset.SetImage(0, 0, 40, 28, window.li.strSkinPath + Path.DirectorySeparatorChar + @"button" + Path.DirectorySeparatorChar + @"btn_scrap_list_reset.png",4);
			btnScrapListSelectAll2.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + @"button" + Path.DirectorySeparatorChar + @"btn_checkbox_all.png",4);
			btnScrapListDeSelect2.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + @"button" + Path.DirectorySeparatorChar + @"btn_checkbox_indeterminate.png",4);
			btnScrapListSelectedDel2.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + @"button" + Path.DirectorySeparatorChar + @"btn_trash.png",4);
			btnScrapListSelectedTop.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + @"button" + Path.DirectorySeparatorChar + @"btn_to_top.png",4);
			btnScrapListSelectedUp.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + @"button" + Path.DirectorySeparatorChar + @"btn_up.png",4);
			btnScrapListSelectedDown.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + @"button" + Path.DirectorySeparatorChar + @"btn_down.png",4);
			btnScrapListSelectedBottom.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + @"button" + Path.DirectorySeparatorChar + @"btn_to_bottom.png",4);
			btnScrapList_SaveToExcelFile2.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + @"button" + Path.DirectorySeparatorChar + @"btn_excel.png",4);
			btnShowHideThm.SetImage(0, 0, 30, 28, window.li.strSkinPath + Path.DirectorySeparatorChar + @"button" + Path.DirectorySeparatorChar + @"btn_thumbnail.png",3);

			// The dock and undock buttons use a smaller 24 by 22 size than the other toolbar
			// buttons.
			buttonDocking.SetImage(0, 0, 24, 22, window.li.strSkinPath + Path.DirectorySeparatorChar + @"button" + Path.DirectorySeparatorChar + @"btn_docking.png",3);
			buttonUnDocking.SetImage(0, 0, 24, 22, window.li.strSkinPath + Path.DirectorySeparatorChar + @"button" + Path.DirectorySeparatorChar + @"btn_undocking.png",3);
			btnScrapList_MakeWordCloud.SetImage(0, 0, 40, 28, window.li.strSkinPath + Path.DirectorySeparatorChar + @"button" + Path.DirectorySeparatorChar + @"btn_scrap_list_cloud.png",4);
			// The null-conditional call skips setting the value when the indicator is null;
			// otherwise the grid starts out showing as busy.
			busyScrapListGrid?.SetValue(BusyIndicator.IsBusyProperty, true);
		}
	}
	#endregion
}
