/*
 * Context menu for articles in the main window's temporary scrap box. The constructor finds an
 * open MainWindow, and every handler works through it. IsTempBoxMode is read on load to switch
 * between the paste, delete and view items and the re-make and modify items. The paste handlers
 * pick the list view that matches the thumbnail size mode, copy its selection and hand it to
 * ScrapPageUtil.AddFennevelArticle with an add mode.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace TelriTix
{
	/// <summary>
	/// TempScrapArticleContextMenu.xaml の相互作用ロジック
	/// </summary>
	public partial class TempScrapArticleContextMenu : ContextMenu
	{
		// メインウィンドウ
		MainWindow window;

		public TempScrapArticleContextMenu()
		{
			this.InitializeComponent();

			// MainWindowを取得
			foreach (Window wnd in Application.Current.Windows)
			{
				// The first MainWindow found is kept; if none is open, window stays null.
				if (wnd is MainWindow)
				{
					window = wnd as MainWindow;
					break;
				}
			}
		}

		private void ContextMenu_Loaded(object sender, RoutedEventArgs e)
		{
			// 貼付モードでない場合
			if (!this.IsTempBoxMode)
			{
				// Only the non-paste case changes visibility here, so in paste mode the
				// visibilities declared in the markup apply.
				menuNArticleToOnePage.Visibility = Visibility.Collapsed;
				menuOneArticleToOnePage.Visibility = Visibility.Collapsed;
				menuScrapListDelete.Visibility = Visibility.Collapsed;
				ShowArticle.Visibility = Visibility.Collapsed;
				ReMakeArticleFile.Visibility = Visibility.Visible;
				ModifyArticleInfo.Visibility = Visibility.Visible;
			}
		}

		// 選択したペーパーを「Ｎ記事 1Pにまとめる」で貼付け
		private void btnScrapList_NArticleToOnePage_Click(object sender, RoutedEventArgs e)
		{
			ListView visibleListView = null;

			// Modes 0 to 3 map to the S, normal, L and XL list views; for example, mode 2 selects
			// the L list view. Any other value leaves visibleListView null.
			switch (window.gridScrapTempBox.ThumbnailSizeMode)
			{
				case 0:
					visibleListView = window.gridScrapTempBox.tempScrapArticleListViewS;
					break;
				case 1:
					visibleListView = window.gridScrapTempBox.tempScrapArticleListView;
					break;
				case 2:
					visibleListView = window.gridScrapTempBox.tempScrapArticleListViewL;
					break;
				case 3:
					visibleListView = window.gridScrapTempBox.tempScrapArticleListViewXL;
					break;
			}

			Log4NetUtil.ActionLogWriteToFile("E-039-C-0012");

			// The selection is copied into a new collection, so the utility receives its own list
			// rather than the list view's live SelectedItems.
			var items = new ObservableCollection<Article>();

			// 最初に選択してある記事を抽出
			// 記事を添付の対象にしておく
			foreach (Article a in visibleListView.SelectedItems)
			{
				items.Add(a);
			}

			// ここで酪農だみーの選択した記事添付（N記事）
			ScrapPageUtil.AddFennevelArticle(items, AddArticleMode.NArticleToOnePage, false);
		}

		// 選択したペーパーを「1記事 1Pにまとめる」で貼付け
		private void btnScrapList_OneArticleToOnePage_Click(object sender, RoutedEventArgs e)
		{
			// Uses the same size-mode mapping as the N-article handler; only the add mode passed
			// below differs.
			ListView visibleListView = null;
			switch (window.gridScrapTempBox.ThumbnailSizeMode)
			{
				case 0:
					visibleListView = window.gridScrapTempBox.tempScrapArticleListViewS;
					break;
				case 1:
					visibleListView = window.gridScrapTempBox.tempScrapArticleListView;
					break;
				case 2:
					visibleListView = window.gridScrapTempBox.tempScrapArticleListViewL;
					break;
				case 3:
					visibleListView = window.gridScrapTempBox.tempScrapArticleListViewXL;
					break;
			}

			Log4NetUtil.ActionLogWriteToFile("E-039-C-0013");

			var items = new ObservableCollection<Article>();

			// 最初に選択してある記事を抽出
			// 記事を添付の対象にしておく
			foreach (Article a in visibleListView.SelectedItems)
			{
				items.Add(a);
			}

			// ここで酪農だみーの選択した記事添付（1記事）
			ScrapPageUtil.AddFennevelArticle(items, AddArticleMode.OneArticleToOnePage, false);
		}

		// 記事を削除
		private void btnScrapList_Delete_Click(object sender, RoutedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-039-C-0014");
			// The menu passes no article itself; the temp box grid deletes based on its own
			// selection.
			window.gridScrapTempBox.tempScrapArticleListView_SelectedItems_Delete();
		}

		// 記事を参照
		private void btnScrapList_Show_Click(object sender, RoutedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-039-C-0015");
			// The article is the DataContext of the clicked item, opened with the main window's
			// current nMode.
			window.articleViewGrid.OpenArticle((sender as MenuItem).DataContext as Article, window.nMode, null, false);
		}

		// 記事データ（.pk3）を再作成
		private void ReMakeArticleFile_Click(object sender, RoutedEventArgs e)
		{
			var menu = sender as MenuItem;
			// Returns silently if the sender is not a MenuItem; a DataContext that is not an
			// Article is also skipped.
			if (menu == null)
			{
				return;
			}

			var article = menu.DataContext as Article;
			if (article != null)
			{
				window.ReMakeServerArticleFile(article);
			}
		}


		/// <summary>
		/// Defaults to false, so unless it is set, the menu shows the non-paste layout when it
		/// loads.
		/// </summary>
		public bool IsTempBoxMode
		{
			get { return (bool)GetValue(IsTempBoxModeProperty); }
			set { SetValue(IsTempBoxModeProperty, value); }
		}

		// Using a DependencyProperty as the backing store for IsTempBoxMode.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty IsTempBoxModeProperty =
				DependencyProperty.Register("IsTempBoxMode", typeof(bool), typeof(TempScrapArticleContextMenu), new PropertyMetadata(false));

		private void ModifyArticleInfo_Click(object sender, RoutedEventArgs e)
		{
			// Uses the same guard pattern as ReMakeArticleFile_Click before forwarding the article
			// to the main window.
			var menu = sender as MenuItem;
			if (menu == null)
			{
				return;
			}

			var article = menu.DataContext as Article;
			if (article != null)
			{
				window.ModifyArticleInfo(article);
			}
		}
	}
}
