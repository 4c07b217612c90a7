/*
 * Context menu for a column header in the table edit window: each item forwards the public header
 * field to the matching column method of the parent window passed to the constructor. The handlers
 * read that field at click time, so whoever opens the menu must first set it to the right-clicked
 * header.
 */
using System.Windows;
using System.Windows.Controls;
using log4net;

namespace TelriTix
{
	/// <summary>
	/// TableHeaderContextMenu.xaml の相互作用ロジック
	/// </summary>
	public partial class TableHeaderContextMenu : ContextMenu
	{
		// 親
		private ScrapContensTableEditWindow parent;

		// 右クリックしたヘッダー
		public GridViewColumnHeader header;

		public TableHeaderContextMenu(ScrapContensTableEditWindow _parent)
		{
			InitializeComponent();
			parent = _parent;
		}

		// 列の非表示
		private void HideHeader_Click(object sender, RoutedEventArgs e)
		{
			// Hiding is forwarded without writing an action log entry, unlike the delete, add and
			// modify items.
			parent.HideColumn(this.header);
		}

		// 列の削除
		private void DelHeader_Click(object sender, RoutedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-017-C-0005");
			parent.DelColumn(this.header);
		}

		// 列の追加
		private void AddHeader_Click(object sender, RoutedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-017-C-0003");
			parent.AddColumn(this.header);
		}

		// 列の修正
		private void ModifyHeader_Click(object sender, RoutedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-017-C-0004");
			parent.ModifyColumn(this.header);
		}
	}
}
