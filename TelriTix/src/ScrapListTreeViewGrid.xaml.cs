/*
 * Hosts the scrap article list and switches it between two layouts on load. With cloud sync off it
 * shows a tree of scrap groups under a column header grid; with it on, a group combo box feeds a
 * list view. Grid_Loaded runs on every attach: it reapplies the docked or floating layout each
 * time, but builds item sources, bindings and scroll hooks only once, guarded by isInit. Tree
 * handlers change the per-article flag bIsScrapListSelected and TreeCurArticle against the main
 * window's scrapData, and the checkbox, selection and select-all handlers end with
 * ListChangedVisible. Column header clicks re-sort every group and rebuild the window's flat
 * article collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using static TelriTix.MainWindow;

namespace TelriTix
{
	/// <summary>
	/// ScrapListTreeViewGrid.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class ScrapListTreeViewGrid : Grid, INotifyPropertyChanged
	{
		/// <summary>
		/// WPF raises Loaded again whenever the control is re-attached, such as when it moves
		/// between the main window grid and a GridWindow. The part before the isInit check
		/// therefore reapplies the layout for the current host on every load, and everything after
		/// it runs only on the first load.
		/// </summary>
		private void Grid_Loaded(object sender, RoutedEventArgs e)
		{
			// Only a Grid parent is recorded in gridForMainWindow; when the parent is a window,
			// the earlier value is kept.
			if (this.Parent is Grid)
				gridForMainWindow = this.Parent as Grid;

			// Cloud sync off selects tree mode and cloud sync on selects list mode. The matching
			// drag-drop manager is created on the first load and reused on later ones.
			if (!window.setting.ScrapListCloudSyncEnable)
			{
				if (this.DragDropTreeViewManager == null)
				{
					// The lambda reads ScrapListSelected each time the manager invokes it, not
					// once here.
					this.DragDropTreeViewManager = new DragDropTreeViewManager<Article>(treeScrapArticleList, this, () => { return this.ScrapListSelected; });
				}


				busyScrapListGrid.IsBusy = false;
			}
			else
			{
				if (this.DragDropListViewManager == null)
				{
					this.DragDropListViewManager = new DragDropScrapArticleListViewManager<Article>(lvScrapArticleList, window, this);
				}

				// List mode hides the tree, its column header and the user-media-order sort
				// button, and shows the list view and the user-order sort button instead.
				this.gridTreeColumnHeader.Visibility = Visibility.Collapsed;
				this.treeScrapArticleList.Visibility = Visibility.Collapsed;
				this.buttonSortByUserMediaOrder.Visibility = Visibility.Collapsed;

				this.gridListView.Visibility = Visibility.Visible;
				this.buttonSortByUserOrder.Visibility = Visibility.Visible;


				// IsListViewMode steers the one-time setup below and which articles the select-all
				// handler touches.
				IsListViewMode = true;

				if (TopGrid != null)
				{
					// Collapses row 1 of TopGrid to zero height; this is skipped when TopGrid is
					// null.
					TopGrid.RowDefinitions[1].Height = new GridLength(0);
				}
			}

			// A Window parent means the list is floating. The three per-view scrap list flags are
			// saved into the prev fields and cleared. The main window's splitter and four
			// scrapbooks buttons are disabled, and its scrap list column shrinks to
			// ScrapGroupColumnMinWidth.
			if (this.Parent is System.Windows.Window)
			{
				this.prevScrapListModeInPaperView = TelriTix.Properties.Settings.Default.ScrapListModeInPaperView;
				this.prevScrapListModeInSearch = TelriTix.Properties.Settings.Default.ScrapListModeInSearch;
				this.prevScrapListModeInScrapEdit = TelriTix.Properties.Settings.Default.ScrapListModeInScrapEdit;

				TelriTix.Properties.Settings.Default.ScrapListModeInPaperView = false;
				TelriTix.Properties.Settings.Default.ScrapListModeInSearch = false;
				TelriTix.Properties.Settings.Default.ScrapListModeInScrapEdit = false;

				window.ScrapListSplitter.IsEnabled = false;
				window.scrapbooksButton.IsEnabled = false;
				window.scrapbooksCloseButton.IsEnabled = false;
				window.scrapbooksButtonE.IsEnabled = false;
				window.scrapbooksCloseButtonE.IsEnabled = false;

				window.ScrapListGridColumn.Width = new GridLength(window.ScrapGroupColumnMinWidth);
			}
			else
			{
				// When docked, the main window controls are re-enabled. For the current view mode,
				// the stored column width is applied only if that mode's flag is set at this
				// point, before the restore below. Example: in SearchMode with
				// ScrapListModeInSearch true, the column becomes ScrapListWidthInSearch wide; if
				// it is false, the width is left unchanged.
				window.ScrapListSplitter.IsEnabled = true;
				window.scrapbooksButton.IsEnabled = true;
				window.scrapbooksCloseButton.IsEnabled = true;
				window.scrapbooksButtonE.IsEnabled = true;
				window.scrapbooksCloseButtonE.IsEnabled = true;

				switch (window.nMode)
				{
					case ViewMode.PaperViewMode:
						if (TelriTix.Properties.Settings.Default.ScrapListModeInPaperView)
							window.ScrapListGridColumn.Width = new GridLength(TelriTix.Properties.Settings.Default.ScrapListWidthInPaperView);
						break;
					case ViewMode.SearchMode:
						if (TelriTix.Properties.Settings.Default.ScrapListModeInSearch)
							window.ScrapListGridColumn.Width = new GridLength(TelriTix.Properties.Settings.Default.ScrapListWidthInSearch);
						break;
					case ViewMode.ScrapEditMode:
						if (TelriTix.Properties.Settings.Default.ScrapListModeInScrapEdit)
							window.ScrapListGridColumn.Width = new GridLength(TelriTix.Properties.Settings.Default.ScrapListWidthInScrapEdit);
						break;
					case ViewMode.PressReleaseMode:
						if (TelriTix.Properties.Settings.Default.ScrapListModeInPressRelease)
							window.ScrapListGridColumn.Width = new GridLength(TelriTix.Properties.Settings.Default.ScrapListWidthInPressRelease);
						break;
				}

				// 위에 화면 설정시 아래 두개의 값에 영향 받는 코드 부분 있음.
				TelriTix.Properties.Settings.Default.ScrapListModeInPaperView = this.prevScrapListModeInPaperView;
				TelriTix.Properties.Settings.Default.ScrapListModeInSearch = this.prevScrapListModeInSearch;
				TelriTix.Properties.Settings.Default.ScrapListModeInScrapEdit = this.prevScrapListModeInScrapEdit;
				TelriTix.Properties.Settings.Default.ScrapListModeInPressRelease = this.prevScrapListModeInPressRelease;
			}

			// Everything below is one-time setup; later loads stop here.
			if (isInit) return;

			isInit = true;


			if (!IsListViewMode)
			{
				try
				{
					// The tree binds directly to the shared group collection. UpdateLayout forces
					// its containers to be generated now, so the visual-tree searches and
					// ContainerFromIndex(0) below can find them.
					this.treeScrapArticleList.ItemsSource = window.scrapData.colScrapGroup; // 기사 프레스 리스트
					this.treeScrapArticleList.UpdateLayout();

					// Scroll hooks are attached only if at least one TreeViewItem is already
					// realized, that is, the tree has visible content.
					if (FennevelTools.FindVisualChild<TreeViewItem>(treeScrapArticleList, 0) != null)
					{
						ScrollViewer treeScrollViewer = FennevelTools.FindVisualChild<ScrollViewer>(treeScrapArticleList, 0);
						if (treeScrollViewer != null)
						{
							ScrollBar verticalBar = FennevelTools.FindVisualChild<ScrollBar>(treeScrollViewer, 0);
							if (verticalBar != null)
							{
								// The second ScrollBar is found by searching past verticalBar, so
								// verticalBar is the first bar in visual order and horizontalBar is
								// the next one; the two handlers depend on that order being vertical
								// first, horizontal second.
								ScrollBar horizontalBar = FennevelTools.FindVisualChild<ScrollBar>(treeScrollViewer, verticalBar);
								if (horizontalBar != null)
								{
									horizontalBar.ValueChanged += delegate (object s, RoutedPropertyChangedEventArgs<double> e1) {
										// Shifts the column header grid left by the tree's
										// horizontal offset so headers stay over their scrolled
										// cells; an offset of 40 gives a left margin of -40.
										this.scraplistDataGrid.Margin = new Thickness(-treeScrollViewer.HorizontalOffset, 0, 0, 0);
									};

									verticalBar.ValueChanged += delegate (object s, RoutedPropertyChangedEventArgs<double> e1) {
										// Each search passes the previous panel to find the next
										// VirtualVerStackPanelForTreeView, so every such panel is
										// invalidated in turn until none is left.
										VirtualVerStackPanelForTreeView panel = FennevelTools.FindVisualChild<VirtualVerStackPanelForTreeView>(treeScrapArticleList, 0);
										// 스크롤이 될 때에, 모든 객체가 제대로 화면에 보이도록 Panel 을 강제로 업데이트 한다.
										while (panel != null)
										{
											panel.InvalidateMeasure();
											panel = FennevelTools.FindVisualChild<VirtualVerStackPanelForTreeView>(treeScrapArticleList, panel);
										}
									};
								}
							}
						}
					}

					// Marks the first group as highlighted and paints its container with a fixed
					// opaque color. With no groups, or no container generated for index 0, this
					// line throws and the exception is only traced.
					listHighlightedGroup.Add(window.scrapData.colScrapGroup[0]);
					(treeScrapArticleList.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem).Background
						= new SolidColorBrush(Color.FromArgb(255, (byte)6, (byte)133, (byte)244));
				}
				catch (Exception e1)
				{
					Trace.WriteLine(e1.Message);
				}


				try
				{
					// The user-media-order sort button's visibility follows
					// window.setting.bUserMediaOrderEnable through BoolToVisibilityConverter.
					Binding bindingUserMediaOrderVisible = new Binding("bUserMediaOrderEnable");
					bindingUserMediaOrderVisible.Source = window.setting;
					bindingUserMediaOrderVisible.Converter = new BoolToVisibilityConverter();
					this.buttonSortByUserMediaOrder.SetBinding(UIElement.VisibilityProperty, bindingUserMediaOrderVisible);
				}
				catch (Exception e2)
				{
					Trace.WriteLine(e2.Message);
				}
			}
			else
			{
				try
				{
					// List mode: the combo box lists the same groups. Its SelectedItem is bound
					// two-way to this control's CurScrapGroup, so picking a group writes
					// CurScrapGroup and CurScrapGroup drives the selection.
					this.cbScrapGroupList.ItemsSource = window.scrapData.colScrapGroup;

					Binding bindingSelected = new Binding("CurScrapGroup");
					bindingSelected.Source = this;
					bindingSelected.Mode = BindingMode.TwoWay;

					this.cbScrapGroupList.SetBinding(ComboBox.SelectedItemProperty, bindingSelected);
				}
				catch (Exception e1)
				{
					Trace.WriteLine(e1.Message);
				}


				try
				{
					// The list view's items are produced by ScrapGroupToScrapArticleList from two
					// inputs. The first is CurScrapGroup on this control, bound by path so a
					// notified change re-runs the converter. The second is colScrapArticle of
					// whichever group is current at the moment this runs.
					MultiBinding mb = new MultiBinding();
					Binding b1 = new Binding("CurScrapGroup");
					b1.Source = this;
					mb.Bindings.Add(b1);

					b1 = new Binding("colScrapArticle");
					b1.Source = this.CurScrapGroup;
					mb.Bindings.Add(b1);

					mb.Converter = new ScrapGroupToScrapArticleList();

					this.lvScrapArticleList.SetBinding(ListView.ItemsSourceProperty, mb);
				}
				catch (Exception e1)
				{
					Trace.WriteLine(e1.Message);
				}
			}

			// Exactly one of the icon and text button panels is made visible, chosen by
			// bScrapListIconButtonEnable.
			if (window.setting.bScrapListIconButtonEnable)
			{
				IconButtonPanel.Visibility = Visibility.Visible;
			}
			else
			{
				TextButtonPanel.Visibility = Visibility.Visible;
			}

			// Both word cloud buttons are shown or collapsed together according to
			// EnableArticleListToWordCloud.
			if (window.setting.EnableArticleListToWordCloud)
			{
				this.btnScrapList_MakeWordCloud.Visibility = Visibility.Visible;
				this.btnScrapList_MakeWordCloud_T.Visibility = Visibility.Visible;
			}
			else
			{
				this.btnScrapList_MakeWordCloud.Visibility = Visibility.Collapsed;
				this.btnScrapList_MakeWordCloud_T.Visibility = Visibility.Collapsed;
			}

			mainWnd = window;

			// With cloud sync, the media-order and scrapbook buttons are hidden and the sync and
			// reset buttons shown. The group list is then fetched synchronously on this UI thread,
			// with up to three attempts 100 ms apart; a final failure is not reported here.
			if (window.setting.ScrapListCloudSyncEnable)
			{
				this.buttonSortByUserMediaOrder.Visibility = Visibility.Collapsed;
				this.buttonOpenScrapBookWindow.Visibility = Visibility.Collapsed;
				this.buttonScrapListSyncToServer.Visibility = Visibility.Visible;
				this.btnScrapList_Reset.Visibility = Visibility.Visible;
				this.btnScrapList_Reset_T.Visibility = Visibility.Visible;

				bool bSucceed = GetScrapGroupListNoThread();
				if (!bSucceed)
				{
					System.Threading.Thread.Sleep(100);
					bSucceed = GetScrapGroupListNoThread();
				}

				if (!bSucceed)
				{
					System.Threading.Thread.Sleep(100);
					bSucceed = GetScrapGroupListNoThread();
				}

			}
		}



		/// <summary>
		/// Toggles between docked and floating. With no gridWindow, the control is handed to
		/// GridWindow.OpenWithSizeSetting with the ScrapListGridSize key; otherwise the open window
		/// is closed. Each direction writes its own action log code.
		/// </summary>
		private void buttonDocking_Click(object sender, RoutedEventArgs e)
		{
			if (gridWindow == null)
			{
				Log4NetUtil.ActionLogWriteToFile("E-040-B-0003");

				gridWindow = GridWindow.OpenWithSizeSetting(this, "ScrapListGridSize", true, window);
				buttonDocking.Visibility = Visibility.Visible;
				buttonUnDocking.Visibility = Visibility.Collapsed;
			}
			else
			{
				Log4NetUtil.ActionLogWriteToFile("E-040-B-0034");

				gridWindow.Close();
				buttonDocking.Visibility = Visibility.Collapsed;
				buttonUnDocking.Visibility = Visibility.Visible;
			}
		}

		private void buttonOpenScrapBookWindow_Click(object sender, RoutedEventArgs e)
		{
			window.OpenScrapBookWindow();
		}



		/// <summary>
		/// Restores column order and widths from the two named settings before ColumnInit is set.
		/// Resize and reorder events raised during that restore are therefore ignored by the save
		/// handlers below and do not overwrite the stored layout.
		/// </summary>
		private void scraplistDataGrid_Loaded(object sender, RoutedEventArgs e)
		{
			DataGridColumnUtil.ColumnInit(scraplistDataGrid, "lvScrapLayerScrapListColumnDisplayIndex", "lvScrapLayerScrapListColumnWidth");

			// 맨 처음 한 번만 실행 되어야 함.
			if (!ColumnInit)
			{
				ColumnInit = true;
			}
		}

		

		/// <summary>
		/// Persists the current column order and widths under the same settings keys, but does
		/// nothing until the first restore has finished.
		/// </summary>
		private void scraplistDataGrid_ColumnHeader_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (!ColumnInit)
				return;
			DataGridColumnUtil.SaveColumn(scraplistDataGrid, "lvScrapLayerScrapListColumnDisplayIndex", "lvScrapLayerScrapListColumnWidth");
		}

		private void scraplistDataGrid_ColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e)
		{
			if (!ColumnInit)
				return;
			DataGridColumnUtil.SaveColumn(scraplistDataGrid, "lvScrapLayerScrapListColumnDisplayIndex", "lvScrapLayerScrapListColumnWidth");
		}

		/// <summary>
		/// Sorts every scrap group by the clicked column. The header's Tag names the column, and
		/// the size column only shows a message.
		/// </summary>
		private void DataGridColumnHeader_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				DataGridColumnHeader columnHeader = sender as DataGridColumnHeader;
				string column = columnHeader.Tag.ToString();

				if (column == "크기")
				{
					CustomMessageBox.Show("크기 정보로는 정렬할 수 없습니다.", "스크랩 목록 정렬");
					return;
				}

				if (this.dataGridSortCol != null)
				{
					AdornerLayer.GetAdornerLayer(this.dataGridSortCol).Remove(this.dataGridSortAdorner);
				}

				// Clicking the header that is currently sorted ascending switches it to
				// descending; any other click sorts ascending. Example: three clicks on Title give
				// ascending, descending, ascending.
				ListSortDirection sortDirection = ListSortDirection.Ascending;
				if (this.dataGridSortCol == columnHeader && this.dataGridSortAdorner.Direction == sortDirection)
				{
					sortDirection = ListSortDirection.Descending;
				}

				// The previous adorner was removed above, so only the clicked header carries a
				// sort adorner.
				this.dataGridSortCol = columnHeader;
				this.dataGridSortAdorner = new SortAdorner(this.dataGridSortCol, sortDirection);
				AdornerLayer.GetAdornerLayer(this.dataGridSortCol).Add(this.dataGridSortAdorner);

				// Maps the column name to an Article property; an unmapped name returns without
				// sorting.
				var sortName = SortAdorner.GetSortValueNameByColumnName(column);
				Func<Article, object> orderBy = null;

				if (sortName == "strTitle")
					orderBy = (a) => a.strTitle;
				else if (sortName == "strMediaData")
					orderBy = (a) => a.strMediaData;
				else if (sortName == "strMediaDate")
					orderBy = (a) => a.strMediaDate;
				else if (sortName == "strPageName")
					orderBy = (a) => a.strPageName;
				else if (sortName == "strReporter")
					orderBy = (a) => a.strReporter;
				else if (sortName == "strCategory")
					orderBy = (a) => a.strCategory;
				else if (sortName == "strSerial")
					orderBy = (a) => a.strSerial;
				else
					return;

				List<Article> collectionList = new List<Article>(); // 스크랩데이터에 등록하는 리스트		

				// Each group is ordered, then rebuilt from top-level articles only (TopArticle
				// null), each followed directly by its own SubArticle children sorted the same
				// way. Example: parents B and A, where A has children A2 and A1, sort ascending to
				// A, A1, A2, B. The group's colScrapArticle is replaced, and the results in group
				// order become the window's new flat colScrapArticle.
				foreach (ScrapGroup group in window.scrapData.colScrapGroup)
				{
					if (this.dataGridSortAdorner.Direction == ListSortDirection.Ascending)
					{
						ObservableCollection<Article> tempCollection = new ObservableCollection<Article>(group.colScrapArticle.OrderBy(orderBy));
						ObservableCollection<Article> AscendingCollection = new ObservableCollection<Article>();

						foreach (Article article in tempCollection)
						{
							if (article.TopArticle == null)
							{
								if (article.SubArticle != null)
								{
									AscendingCollection.Add(article);

									article.SubArticle = new ObservableCollection<Article>(article.SubArticle.OrderBy(orderBy));
									foreach (Article subChild in article.SubArticle)
									{
										AscendingCollection.Add(subChild);
									}
								}
								else
								{
									AscendingCollection.Add(article);
								}
							}
						}

						group.colScrapArticle = AscendingCollection;
						collectionList.AddRange(AscendingCollection);
					}
					else
					{
						// Mirrors the ascending branch with OrderByDescending for both parents and
						// children.
						ObservableCollection<Article> tempCollection = new ObservableCollection<Article>(group.colScrapArticle.OrderByDescending(orderBy));
						ObservableCollection<Article> DescendingCollection = new ObservableCollection<Article>();

						foreach (Article article in tempCollection)
						{
							if (article.TopArticle == null)
							{
								if (article.SubArticle != null)
								{
									DescendingCollection.Add(article);

									article.SubArticle = new ObservableCollection<Article>(article.SubArticle.OrderByDescending(orderBy));
									foreach (Article subChild in article.SubArticle)
									{
										DescendingCollection.Add(subChild);
									}
								}
								else
								{
									DescendingCollection.Add(article);
								}
							}
						}

						group.colScrapArticle = DescendingCollection;
						collectionList.AddRange(DescendingCollection);
					}
				}

				window.scrapData.colScrapArticle = new ObservableCollection<Article>(collectionList);
			}
			catch (Exception e1)
			{
				Trace.WriteLine(e1.Message);
			}
		}

		#region "treeScrapArticleList_MouseDoubleClick" - "트리형 스크랩 목록 드래그드랍" - 2022.04.28
		/// <summary>
		/// Acts only in ScrapEditMode; a double-click that the drag-drop manager reports as over a
		/// scrollbar or checkbox is ignored.
		/// </summary>
		private void treeScrapArticleList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			try
			{
				if (window.nMode != ViewMode.ScrapEditMode)
					return;

				if (this.DragDropTreeViewManager.IsMouseOverScrollbarOrCheckBox)
					return;

				// 스크랩리스트 아이템을 더블 클릭하면, ScrapTempBox 로 추가 된다.
				// 스크랩리스트 아이템을 드래그해서 ScrapTemp 에 갖다 놓는 것도 가능하다.
				if (treeScrapArticleList.SelectedItem is Article item)
				{
					window.gridScrapTempBox.AddArticleToScrapTempBox(item, false, false);
				}
			}
			catch (Exception e1)
			{
				Trace.WriteLine(e1.Message);
			}
		}


		/// <summary>
		/// Delete, after confirmation, clears both the list selection and the scrapped flag of the
		/// selected article, and Space toggles its list selection. Return opens the article in
		/// articleViewGrid only while that grid is hidden, because while it is visible, selection
		/// changes already open articles there.
		/// </summary>
		private void treeScrapArticleList_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				// 아이템 삭제 처리(스크랩 목록에서 해당 기사만 제거한다. 원본이있는 스크랩에서는 제거하지 않는다.
				if (e.Key == Key.Delete && treeScrapArticleList.SelectedItem is Article)
				{
					if (CustomMessageBox.Show("선택된 기사를 스크랩에서 제거하시겠습니까?\r\n현재 편집중인 기사는 그대로 유지됩니다.", Properties.Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
					{
						// 스크랩리스트에서 제거한다고 해서, 화면상에서 캡쳐된 이미지가 사라지면 안된다.
						(treeScrapArticleList.SelectedItem as Article).bIsScrapListSelected = false;
						(treeScrapArticleList.SelectedItem as Article).bIsScrapped = false;
					}
				}
				else if (e.Key == Key.Space)
				{
					if (treeScrapArticleList.SelectedItem is Article)
					{
						if ((treeScrapArticleList.SelectedItem as Article).bIsScrapListSelected)
						{
							(treeScrapArticleList.SelectedItem as Article).bIsScrapListSelected = false;
						}
						else
						{
							(treeScrapArticleList.SelectedItem as Article).bIsScrapListSelected = true;
						}
					}
				}
				// 이 부분은 키보드로 내비게이이션을 하는 부분 - 2022.05.12 
				// 리스트에서 방향키 키다운 이벤트를 받으면 IsSelected는 변경되지만, AtriclViewGrid 에 표시해준다.
				else if (e.Key == System.Windows.Input.Key.Return)
				{
					if (window.articleViewGrid.IsVisible != false)
						return;
					else if (treeScrapArticleList.SelectedItem == null)
						return;
					else if (treeScrapArticleList.SelectedItem is Article)
						window.articleViewGrid.OpenArticle(
							treeScrapArticleList.SelectedItem as Article,
							window.nMode);
				}
			}
			catch (Exception e1)
			{
				Trace.WriteLine(e1.Message);
			}
		}

		/// <summary>
		/// Enables dropping on the tree. When the press lands on the bare ScrollViewer instead of
		/// an item, the current item is deselected, so clicking empty space clears the selection.
		/// </summary>
		private void treeScrapArticleList_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				treeScrapArticleList.AllowDrop = true;

				if (e.OriginalSource is ScrollViewer && treeScrapArticleList.SelectedItem != null)
				{
					(this.DragDropTreeViewManager.GetTreeViewItem(treeScrapArticleList.SelectedItem) as TreeViewItem).IsSelected = false;
				}
			}
			catch (Exception e1)
			{
				Trace.WriteLine(e1.Message);
			}
		}
		#endregion


		/// <summary>
		/// 스크랩 목록의 ArticleGroup 항목 하나에 대한 CheckBox 항목이 변경되었을 때, ScrapGroup 내부 기사들의 변경 작업을 처리해준다.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cbScrapTreeGroup_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// IsChecked already holds the new state when Click fires. That state is copied to
				// every top-level article of the group while child articles keep their own flags,
				// and GroupSelectCheck then runs for every group name.
				CheckBox cb = sender as CheckBox;
				bool selectAll = cb.IsChecked.Value; // 클릭되어서 변경된 상태임

				// 로그 저장 : 스크랩리스트에서 ArticleGroup 의 체크박스를 전체선택/해제 하였습니다.
				Log4NetUtil.ActionLogWriteToFile("E-040-B-0021");

				if (cb.DataContext is ScrapGroup)
				{
					foreach (Article a in ((cb.DataContext) as ScrapGroup).colScrapArticle)
					{
						if (a.TopArticle == null)
						{
							a.bIsScrapListSelected = selectAll;
						}
					}

					foreach (ScrapGroup sg in window.scrapData.colScrapGroup)
					{
						GroupSelectCheck(sg.strName);
					}
				}

				ListChangedVisible();
			}
			catch (Exception e1)
			{
				Trace.WriteLine(e1.Message);
			}
		}


		/// <summary>
		/// 트리뷰 Preview 문서 선택  //<< 이벤트 연쇄처리 문제 수정, oldValue SubTab -> colScrapArticle
		/// SelectedItem을 변경할 때의 이벤트
		/// 
		/// 여러항목 선택 시 ctrl 버튼과 shift 버튼에 대한 이벤트를 수동으로 처리해줌
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeScrapArticleList_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			try
			{
				// Only article selections get the modifier and preview handling; a group selection
				// syncs the tab, and anything else clears TreeCurArticle.
				if (treeScrapArticleList.SelectedItem is Article rArticle)
				{
					// Ctrl toggles a top-level article's list selection without changing
					// TreeCurArticle, Shift selects a range, and a plain selection only sets
					// TreeCurArticle.
					try
					{
						// 여러항목 선택 시 ctrl 버튼과 shift 버튼에 대한 이벤트를 수동으로 처리해줌
						if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
						{
							if (rArticle.TopArticle == null)
								rArticle.bIsScrapListSelected = !rArticle.bIsScrapListSelected;
						}
						// 문제 발생!! 스크랩 목록에서는 ctrl 버튼+ shift 버튼으로 한번에 다중 그룹 선택 기능이 없었으나 이벤트가 연쇄반응 하는것처럼 보이게 코드 작성
						// 1. 이전항목이 그룹인 경우 해결완료
						// 2. 다중선택 치환하여 항목 선택 문제 해결, 재선택해도 이전 선택이 취소되도록 코드 보완
						else if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
						{
							Article oldValue = e.OldValue as Article;
							Article newValue = e.NewValue as Article;

							// A range needs both ends to be articles; moving from or to a group
							// row selects nothing extra.
							if (oldValue != null && newValue != null)
							{
								// Finds each end's group index and its position within that
								// group's colScrapArticle; an article not found leaves its
								// position equal to the group's count.
								int oGroupIndex = -1, nGroupIndex = -1, oArticleIndex = -1, nArticleIndex = -1;
								for (int g = 0; g < window.scrapData.colScrapGroup.Count; g++)
								{
									ScrapGroup group = window.scrapData.colScrapGroup[g];
									if (group == oldValue.Parent_ScrapGroup)
									{
										oGroupIndex = g;
										int articleIndex = 0;
										foreach (Article article in group.colScrapArticle)
										{
											if (article == oldValue)
											{
												break;
											}
											articleIndex++;
										}
										oArticleIndex = articleIndex;
									}
									if (group == newValue.Parent_ScrapGroup)
									{
										nGroupIndex = g;
										int articleIndex = 0;
										foreach (Article article in group.colScrapArticle)
										{
											if (article == newValue)
											{
												break;
											}
											articleIndex++;
										}
										nArticleIndex = articleIndex;
									}
								}

								//이전선택 항목이 더 위에 있었을 경우도 치환 시켜서 정상적으로 선택되도록 보완 완료.
								if (oGroupIndex > nGroupIndex)
								{
									// Swaps the ends so the o values belong to the earlier group.
									// Example: old at group 2 position 1 and new at group 0
									// position 3 become o=(0,3) and n=(2,1).
									int tmp = nGroupIndex;
									nGroupIndex = oGroupIndex;
									oGroupIndex = tmp;
									int tmp2 = nArticleIndex;
									nArticleIndex = oArticleIndex;
									oArticleIndex = tmp2;
								}

								// 그룹 내에서 shift 선택
								if (oGroupIndex == nGroupIndex)
								{
									// Within one group the positions are ordered too, and every
									// top-level article from o to n inclusive is selected.
									if (oArticleIndex > nArticleIndex)
									{
										int tmp = nArticleIndex;
										nArticleIndex = oArticleIndex;
										oArticleIndex = tmp;
									}
									ScrapGroup group = window.scrapData.colScrapGroup[oGroupIndex];
									int articleIndex = 0;
									foreach (Article article in group.colScrapArticle)
									{
										// 속해있는 문서 내에서 시프트 다중 선택이 가능하도록 범위에 부합하도록 설정
										if (oArticleIndex <= articleIndex && articleIndex <= nArticleIndex)
										{
											if (article.TopArticle == null)
												article.bIsScrapListSelected = true;
										}
										articleIndex++;
									}
								}
								// 그룹이 다른경우 shift 선택
								else
								{
									// Across groups, the selection covers the first group from
									// oArticleIndex to its end, every group in between entirely,
									// and the last group up to nArticleIndex. In the earlier
									// example that is group 0 from position 3, all of group 1, and
									// positions 0 and 1 of group 2. Only top-level articles are
									// set, and nothing outside the range is cleared.
									int groupIndex = 0;
									foreach (ScrapGroup group in window.scrapData.colScrapGroup)
									{
										// 속해있는 그룹 내에서 다중 선택이 가능하도록 범위에 부합하도록 설정

										if (oGroupIndex <= groupIndex && groupIndex <= nGroupIndex)
										{
											int articleIndex = 0;
											foreach (Article article in group.colScrapArticle)
											{
												if (groupIndex == oGroupIndex)
												{
													if (articleIndex >= oArticleIndex)
													{
														if (article.TopArticle == null)
															article.bIsScrapListSelected = true;
													}
												}
												else if (groupIndex == nGroupIndex)
												{
													if (articleIndex <= nArticleIndex)
													{
														if (article.TopArticle == null)
															article.bIsScrapListSelected = true;
													}
												}
												else
												{
													if (article.TopArticle == null)
														article.bIsScrapListSelected = true;
												}
												articleIndex++;
											}
										}
										groupIndex++;
									}
								}
							}
						}

						else
						{
							TreeCurArticle = rArticle;
						}
					}
					catch (Exception e1)
					{
						Trace.WriteLine(e1.Message);
					}

					// Preview: an existing local image file is shown. Otherwise, if the online
					// contents are non-empty, the title and contents are shown as text; with
					// neither, the previous preview stays.
					bool isExists = false;
					if (rArticle.strArticleImageLocalPath != "")
						isExists = File.Exists(rArticle.strArticleImageLocalPath);

					if (isExists)
					{
						var articleImage = ImageTools.BitmapImageFromUri(new Uri(rArticle.strArticleImageLocalPath));
						imgArticleThmView.Source = null;
						imgArticleThmView.Source = articleImage;

						imgArticleThmView.Visibility = Visibility.Visible;
						tbgArticleTextView.Visibility = Visibility.Collapsed;

						imgArticleThmView.UpdateLayout();
					}
					else if (!isExists && rArticle.strOnlineArticleContents != "")
					{
						tbgArticleTextView.Text = rArticle.strTitle + "\n\n" + rArticle.strOnlineArticleContents;
						imgArticleThmView.Visibility = Visibility.Collapsed;
						tbgArticleTextView.Visibility = Visibility.Visible;
					}

					// While articleViewGrid is visible, it follows the selected article.
					if (window.articleViewGrid.IsVisible != false)
						window.articleViewGrid.OpenArticle(rArticle, window.nMode);
				}
				else if (treeScrapArticleList.SelectedItem is ScrapGroup sg)
				{
					// A group row clears TreeCurArticle and moves the main window's ScrapGroupTab
					// to that group's index, then passes the new index to ChangedScrapGroupIndex.
					TreeCurArticle = null;

					if (sg != null)
					{
						int idx = window.scrapData.colScrapGroup.IndexOf(sg);
						if (idx > -1)
						{
							window.ScrapGroupTab.SelectedIndex = idx;
							this.ChangedScrapGroupIndex(window.ScrapGroupTab.SelectedIndex);
						}
					}
				}
				else
				{
					TreeCurArticle = null;
				}

				// Runs after every selection change, whatever was selected, so dependent
				// visibility and each group's check state are refreshed.
				ListChangedVisible();

				foreach (ScrapGroup sg in window.scrapData.colScrapGroup)
				{
					GroupSelectCheck(sg.strName);
				}
			}
			catch (Exception e1)
			{
				Trace.WriteLine(e1.Message);
			}
		}

		#region "treeScrapArticleList_Article_PreviewMouseLeftButtonDown" - "기사 미리보기" - 2022.03.22
		/// <summary>
		/// Clicking an item that is already selected raises no SelectedItemChanged. This handler
		/// repeats the same preview and article view update for that case and leaves unselected
		/// items to the selection handler.
		/// </summary>
		private void treeScrapArticleList_Article_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				if (sender is TreeViewItem)
				{
					if (((TreeViewItem)sender).IsSelected == true && ((TreeViewItem)sender).DataContext is Article)
					{
						var rArticle = ((sender as TreeViewItem).DataContext as Article);

						bool isExists = false;
						if (rArticle.strArticleImageLocalPath != "")
							isExists = File.Exists(rArticle.strArticleImageLocalPath);

						if (isExists)
						{
							var articleImage = ImageTools.BitmapImageFromUri(new Uri(rArticle.strArticleImageLocalPath));
							imgArticleThmView.Source = null;
							imgArticleThmView.Source = articleImage;

							imgArticleThmView.Visibility = Visibility.Visible;
							tbgArticleTextView.Visibility = Visibility.Collapsed;

							imgArticleThmView.UpdateLayout();
						}
						else if (!isExists && rArticle.strOnlineArticleContents != "")
						{
							tbgArticleTextView.Text = rArticle.strTitle + "\n\n" + rArticle.strOnlineArticleContents;
							imgArticleThmView.Visibility = Visibility.Collapsed;
							tbgArticleTextView.Visibility = Visibility.Visible;
						}

						if (window.articleViewGrid.IsVisible != false)
							window.articleViewGrid.OpenArticle(rArticle, window.nMode);
					}
				}
			}
			catch (Exception e1)
			{
				Trace.WriteLine(e1.Message);
			}
		}
		#endregion

		#region "btnSeletAll Click" - "스크랩 트리리스트 항목 선택" - 2022.04.21
		private void btnScrapListSelectAll_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// The window-wide flag flips on each press, so the same button alternates between
				// selecting and clearing every article.
				window.AllSelectButtonPushed = !window.AllSelectButtonPushed;

				// 로그 저장 : 스크랩 목록에서 전체 선택하기를 눌렀습니다.
				Log4NetUtil.ActionLogWriteToFile("E-040-B-0023");

				#region TreeViewType code
				// Tree mode covers every group and list mode only CurScrapGroup; both skip child
				// articles.
				if (!IsListViewMode)
				{
					foreach (ScrapGroup group in window.scrapData.colScrapGroup)
					{
						foreach (Article aChild in group.colScrapArticle)
						{
							if (aChild.TopArticle == null)
							{
								aChild.bIsScrapListSelected = window.AllSelectButtonPushed;
							}
						}
					}
				}
				else     // 새롭게 추가된 도킹 리스트 컨트롤이 열려 있는 경우 - 2016-06-15
				{
					foreach (Article artChild in this.CurScrapGroup.colScrapArticle)
					{
						if (artChild.TopArticle == null)
						{
							artChild.bIsScrapListSelected = window.AllSelectButtonPushed;
						}
					}
				} 
				#endregion

				ListChangedVisible();
			}
			catch (Exception e1)
			{
				Trace.WriteLine(e1.Message);
			}
		}
		#endregion

		#region "btnScrapListDeSelect_Click" - "스크랩 트리리스트 항목 선택 해제" - 2022.04.21
		/// <summary>
		/// Logs the action, clears the selection through DeSelect_ScrapListSelected, then refreshes
		/// dependent visibility like the other selection handlers.
		/// </summary>
		private void btnScrapListDeSelect_Click(object sender, RoutedEventArgs e)
		{
			// 로그 저장 : 스크랩 목록에서 전체 해제하기를 눌렀습니다.
			Log4NetUtil.ActionLogWriteToFile("E-040-B-0024");

			DeSelect_ScrapListSelected();

			this.ListChangedVisible();
		}
		#endregion
	}
}
