using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace TelriTix
{
	public static class TreeViewExtensions
	{
		/// <summary>
		/// TreeViewを指定したパスを選択状態にする処理
		/// </summary>
		/// <param name="treeView">TreeViewコントロール</param>
		/// <param name="path">選択する項目のパス（/で区切る必要あり）</param>
		public static void SetSelectedItem(this TreeView treeView, string path)
		{
			treeView.SetSelectedItem(path, (x) => x.ToString());
		}

		/// <summary>
		/// TreeViewを指定したパスを選択状態にする処理
		/// </summary>
		/// <param name="treeView">TreeViewコントロール</param>
		/// <param name="path">選択する項目のパス（/で区切る必要あり）</param>
		/// <param name="convertMethod">TreeViewのアイテムからパスに変換する処理</param>
		public static void SetSelectedItem(this TreeView treeView, string path, Func<object, string> convertMethod)
		{
			treeView.SetSelectedItem(path, convertMethod, '/');
		}

		/// <summary>
		/// TreeViewを指定したパスを選択状態にする処理
		/// </summary>
		/// <param name="treeView">TreeViewコントロール</param>
		/// <param name="path">選択する項目のパス</param>
		/// <param name="separatorChar">区切り文字</param>
		public static void SetSelectedItem(this TreeView treeView, string path, char separatorChar)
		{
			treeView.SetSelectedItem(path, x => x.ToString(), separatorChar);
		}

		/// <summary>
		/// TreeViewを指定したパスを選択状態にする処理
		/// </summary>
		/// <param name="treeView">TreeViewコントロール</param>
		/// <param name="path">選択する項目のパス</param>
		/// <param name="convertMethod">TreeViewのアイテムからパスに変換する処理</param>
		/// <param name="separatorChar">区切り文字</param>
		public static void SetSelectedItem(this TreeView treeView, string path, Func<object, string> convertMethod, char separatorChar)
		{
			treeView.SetSelectedItem<string>(
				path.Split(new char[] { separatorChar }, StringSplitOptions.RemoveEmptyEntries),
				(x, y) => x == y,
				convertMethod
				);
		}

		/// <summary>
		/// TreeViewを指定したパスを選択状態にする処理
		/// </summary>
		/// <typeparam name="T">アイテムコレクションの型</typeparam>
		/// <param name="treeView">TreeViewコントロール</param>
		/// <param name="items">選択するアイテムコレクション</param>
		public static void SetSelectedItem<T>(this TreeView treeView, IEnumerable<T> items) where T : class
		{
			treeView.SetSelectedItem(items, (x, y) => x == y);
		}

		/// <summary>
		/// TreeViewを指定したパスを選択状態にする処理
		/// </summary>
		/// <typeparam name="T">アイテムコレクションの型</typeparam>
		/// <param name="treeView">TreeViewコントロール</param>
		/// <param name="items">選択するアイテムコレクション</param>
		/// <param name="compareMethod">比較処理</param>
		public static void SetSelectedItem<T>(this TreeView treeView, IEnumerable<T> items, Func<T, T, bool> compareMethod)
		{
			treeView.SetSelectedItem(items, compareMethod, null);
		}

		/// <summary>
		/// TreeViewを指定したパスを選択状態にする処理
		/// </summary>
		/// <typeparam name="T">アイテムコレクションの型</typeparam>
		/// <param name="treeView">TreeViewコントロール</param>
		/// <param name="items">選択するアイテムコレクション</param>
		/// <param name="compareMethod">比較処理</param>
		/// <param name="convertMethod">TreeViewのアイテムから選択対象のアイテムへの変換処理</param>
		public static void SetSelectedItem<T>(this TreeView treeView, IEnumerable<T> items, Func<T, T, bool> compareMethod, Func<object, T> convertMethod)
		{
			UIUtility.SetSelectedItem(
				treeView,
				new SetSelectedInfo<T>
				{
					Items = items,
					CompareMethod = compareMethod,
					ConvertMethod = convertMethod,
					OnSelected = (container, info) => {
						var item = (TreeViewItem)container;
						item.IsSelected = true;
						item.BringIntoView();
					},
					OnNeedMoreItems = (container, info) => {
						((TreeViewItem)container).IsExpanded = true;
					}
				}
				);
		}
	}
}
