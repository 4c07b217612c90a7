/*
 * Edits the contents-table templates. It lists the built-in templates from a shared INI and the
 * user's own templates from a per-user INI, previews the selected one page by page on a canvas,
 * and lets the user change its columns, margins, title, date, subtitle, article and logo settings.
 * Most edits follow one pattern: a user template is changed and saved in place, while a built-in
 * template is first copied into a new user template named "사용자 목차양식 N". That copy becomes the only
 * default and is appended to colTable, then RefreshINI rewrites the per-user INI and the copy is
 * selected. Each save is followed by UpdateTableToServer, which zips the user's template folder
 * and uploads it while a progress window runs on its own thread. LoadTables turns CurTable into
 * pages and, on a full load, rebuilds the header strip, whose columns mirror the colHeader,
 * colArticleCell and colArticleCell2nd lists by index; the bIsLoading flag keeps the column
 * handlers quiet during rebuilds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Threading;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using System.Text;

using Ionic.Zip;

namespace TelriTix
{
	public partial class ScrapContensTableEditWindow : Window
	{
		/// <summary>
		/// These message IDs are sent with Util.SendMessage to the progress window's handle in
		/// send_param. OPEN is sent right after that window is shown on its own thread, and CLOSE
		/// after the upload finishes or the wait times out.
		/// </summary>
		private const uint WM_LAYER_PROGRESS_BAR_OPEN = 1026;
		private const uint WM_LAYER_PROGRESS_BAR_CLOSE = 1024;

		/// <summary>
		/// The main window supplies several things. Its user ID (ui.strID) names the per-user INI
		/// folder and the zip, li.strTablePath gives the local table path, and si is the server
		/// helper used for the upload. It is also handed to every ContentsTable and child dialog
		/// created here.
		/// </summary>
		private MainWindow window;

		/// <summary>
		/// Backs lbTable, so a position here is also the ListBox index. The constructor fills it
		/// with built-in templates first and user templates after, in INI order. Every fork, copy
		/// or new table is appended at the end, which is why the fork paths select colTable.Count -
		/// 1.
		/// </summary>
		private ObservableCollection<ContentsTable> colTable = new ObservableCollection<ContentsTable>();
		/// <summary>
		/// Pixel widths of the visible header columns. LoadTables fills it in step with
		/// gvHeaderEdit.Columns, and borderHeaderEdit_SizeChanged overwrites it when the strip is
		/// rescaled.
		/// </summary>
		private List<double> listColWidth = new List<double>();

		/// <summary>
		/// 1-based position of the current table in colTable, or -1 until the constructor picks the
		/// default. Code that indexes colTable or lbTable subtracts 1 from it.
		/// </summary>
		public int CurTableIndex = -1;
		/// <summary>
		/// The table being previewed and edited. It is set from the list selection and by the fork
		/// paths; handlers that may run before a selection exists check it for null.
		/// </summary>
		private ContentsTable CurTable;
		/// <summary>
		/// The text editor dialog opened with Ctrl+E. While it is non-null, LoadTables pushes the
		/// reloaded table into it, or disables its text box and save button when loading fails. The
		/// public setter lets outside code clear it.
		/// </summary>
		private ContentsTableEditDialog tableEdit;
		public ContentsTableEditDialog TableEdit
		{
			get { return tableEdit; }
			set { tableEdit = value; }
		}

		/// <summary>
		/// 0-based index into CurTable.colTablePage of the page on the canvas, or -1 when the table
		/// produced no pages.
		/// </summary>
		private int CurTablePageIndex = -1;
		/// <summary>
		/// colHeader index of the column picked from the header menu. btnAddColumn_Click reads it,
		/// and it is put back to -1 after a save or a cancel.
		/// </summary>
		private int CurColIndex = -1;
		/// <summary>
		/// True when the column panel adds a new column to the right of CurColIndex; false when it
		/// renames that column and changes its format.
		/// </summary>
		private bool IsColAddMode = true;
		/// <summary>
		/// Debounce timer that every width change of a header column restarts; its Tick handler is
		/// set in the constructor.
		/// </summary>
		private DispatcherTimer ReloadTimer;
		/// <summary>
		/// One context menu shared by all headers except the two title headers; its header field is
		/// set to the header that was right-clicked.
		/// </summary>
		private TableHeaderContextMenu menu;
		/// <summary>
		/// Window handle of the progress window. It is written on the progress thread and read on
		/// the UI thread when the open and close messages are sent.
		/// </summary>
		public IntPtr send_param = IntPtr.Zero;

		/// <summary>
		/// The order of steps matters. The theme and XAML come first, then the header style and
		/// handlers, then the two INI files are read to fill colTable and pick the default, and
		/// only then is the ListBox bound and a row selected. For example, with three built-in
		/// entries, two user entries and a saved default equal to the second user entry's ID,
		/// CurTableIndex becomes 2 + 3 = 5 and row 4 is selected.
		/// </summary>
		public ScrapContensTableEditWindow(MainWindow _window)
		{
			// A theme failure is only traced, and the window is still built with whatever theme is
			// already in effect.
			try
			{
				Theme MyTheme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes");
				MyTheme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
				ThemeManager.SetTheme(this, MyTheme);
			}
			catch (Exception e) { Trace.WriteLine(e.Message); }

			InitializeComponent();

			window = _window;

			// GridViewColumnHeader 폰트 크기 지정
			Style st = new Style(typeof(GridViewColumnHeader));
			// Header text is set to size 8 for every header container in the grid view.
			st.Setters.Add(new Setter(GridViewColumnHeader.FontSizeProperty, 8.0));
			// The EventSetter attaches the right-click handler to every header container, so
			// Columns_MouseRightButtonUp receives the clicked GridViewColumnHeader as its sender.
			st.Setters.Add(new EventSetter(GridViewColumnHeader.MouseRightButtonUpEvent, new MouseButtonEventHandler(Columns_MouseRightButtonUp)));
			gvHeaderEdit.ColumnHeaderContainerStyle = st;

			// Dragging a header reorders the GridView columns, and that arrives here as a Move
			// action; the handler mirrors it into the table's lists.
			gvHeaderEdit.Columns.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Columns_CollectionChanged);

			ReloadTimer = new DispatcherTimer();
			// Each ActualWidth change stops and restarts the timer. A drag that changes the width
			// many times therefore saves once, 500 ms after the last change.
			ReloadTimer.Interval = TimeSpan.FromMilliseconds(500);

			// The timer is a debounce for column-width drags. When it fires, a built-in template
			// is never changed. Instead it is copied into a new user template, which becomes the
			// only default, and the copy is saved and selected. A user template is saved in place.
			// Either way, the archive is uploaded and the preview is redrawn.
			ReloadTimer.Tick += new EventHandler((s, args) =>
			{
				// Stopping first makes the tick run once per burst instead of repeating every 500
				// ms.
				ReloadTimer.Stop();

				// In this branch CurTable is a built-in template. The width handler has already
				// written the dragged widths into its in-memory lists, so the copy made below
				// carries them, while the built-in file itself is not saved here.
				if (!CurTable.IsUserMakeTable)
				{
					int MaxCount = 1;
					foreach (ContentsTable table in colTable)
					{
						// Every table loses its default flag here so that the copy added below is
						// the single default that RefreshINI writes out.
						table.IsDefaultTable = false;

						// New names are numbered one above the highest existing "사용자 목차양식 N",
						// starting at 1. For example, if names 1 and 3 exist, the next name is 4.
						// Names whose tail after the prefix is not an integer are ignored.
						if (table.Name.IndexOf("사용자 목차양식") == 0)
						{
							string tableno = table.Name.Replace("사용자 목차양식", "");
							tableno = tableno.Trim();

							int tablenum;
							if (int.TryParse(tableno, out tablenum) && MaxCount <= tablenum)
								MaxCount = tablenum + 1;
						}
					}

					string newName = "사용자 목차양식 " + MaxCount.ToString();
					// A fresh GUID gives the copy its own TableID and so its own file, separate
					// from the built-in template it came from.
					ContentsTable newtable = new ContentsTable(window, new Util().MakeGUID(), newName);

					CurTable.CopyToNewTable(newtable);
					// The copy is flagged as default after CopyToNewTable runs, so it ends up as
					// the default whatever the copy step set.
					newtable.IsDefaultTable = true;

					colTable.Add(newtable);

					// CurTableIndex is 1-based throughout this class, and the ListBox index is
					// CurTableIndex - 1.
					CurTableIndex = colTable.Count;
					CurTable = colTable[CurTableIndex - 1];
					// The copy's file is written before RefreshINI lists its ID in the per-user
					// INI and before its row is selected.
					CurTable.SaveToFile();

					RefreshINI();
					lbTable.SelectedIndex = CurTableIndex - 1;
				}
				else
					CurTable.SaveToFile();

				// The upload runs after the local save in both branches.
				UpdateTableToServer();
				// True redraws only the preview. Rebuilding the header columns would replace the
				// columns the user is dragging.
				LoadTables(true);
			});

			menu = new TableHeaderContextMenu(this);

			colTable.Clear();

			// 제공되는 목차양식 목록 읽기
			INI ini = new INI("Table" + Path.DirectorySeparatorChar + "[Template]" + Path.DirectorySeparatorChar + "Table");
			// The shared list of built-in templates. A missing Count key gives 0, so no built-in
			// entries are read.
			int Count = ini.GetInteger("Table", "Count", 0);

			// 사용자 제작 목차양식 목록 읽기
			INI ini2 = new INI("Table" + Path.DirectorySeparatorChar + window.ui.strID + Path.DirectorySeparatorChar + "Table");
			// The per-user list lives under a folder named after the user ID and also stores the
			// Default table ID.
			int Count2 = ini2.GetInteger("Table", "Count", 0);

			// 기본 설정 목차양식 읽기
			string DefaultID = ini2.GetString("Table", "Default");

			// Built-in templates come from the shared [Template] INI, and user templates from the
			// per-user INI. Sections are numbered Table01 and up. Entries with an empty name or ID
			// are skipped.
			for (int i = 1; i <= Count; i++)
			{
				// Section names are zero-padded to two digits: i = 1 reads Table01 and i = 12
				// reads Table12. RefreshINI writes them the same way.
				string name = ini.GetString("Table" + i.ToString("D2"), "Name");
				string tableid = ini.GetString("Table" + i.ToString("D2"), "TableID");

				if (name != "" && tableid != "")
				{
					// Only the default table's file is read here, through LoadTableFile; the other
					// tables are only named in the list.
					ContentsTable table = new ContentsTable(window, tableid, name);
					table.IsUserMakeTable = false;

					colTable.Add(table);

					// With no saved default, the first built-in template becomes the default and
					// is written back to the user INI.
					if (DefaultID == "" && i == 1)
					{
						DefaultID = tableid;
						ini2.SetString("Table", "Default", DefaultID);
					}

					if (DefaultID == tableid)
					{
						CurTableIndex = i;
						table.IsDefaultTable = true;
						// The argument is true for built-in tables and false for user tables, so
						// LoadTableFile is told which kind it is loading.
						table.LoadTableFile(!table.IsUserMakeTable);
					}
				}
			}

			// User templates follow the built-ins in colTable, so their list positions continue
			// after the built-in entries.
			for (int i = 1; i <= Count2; i++)
			{
				string name = ini2.GetString("Table" + i.ToString("D2"), "Name");
				string tableid = ini2.GetString("Table" + i.ToString("D2"), "TableID");

				if (name != "" && tableid != "")
				{
					ContentsTable table = new ContentsTable(window, tableid, name);
					table.IsUserMakeTable = true;

					colTable.Add(table);

					if (DefaultID == tableid)
					{
						// The user-table index is offset by the built-in count. This matches the
						// list position only when no built-in entry was skipped.
						CurTableIndex = i + Count;
						table.IsDefaultTable = true;
						table.LoadTableFile(!table.IsUserMakeTable);
					}
				}
			}

			// With no templates at all, a blank one is created, saved and registered as the only,
			// default user template.
			if (colTable.Count == 0)
			{
				ContentsTable table = new ContentsTable(window, new Util().MakeGUID(), "새 목차 양식");
				table.IsDefaultTable = true;

				// InitNewTable fills in the blank template's content before the first SaveToFile,
				// so the file exists before the INI names it.
				table.InitNewTable();
				table.SaveToFile();

				colTable.Add(table);
				// The INI entries are written directly, in the same Table01 layout that RefreshINI
				// produces.
				ini2.SetInteger("Table", "Count", 1);
				ini2.SetString("Table01", "Name", table.Name);
				ini2.SetString("Table01", "TableID", table.TableID);
				ini2.SetString("Table", "Default", table.TableID);

				CurTableIndex = 1;
			}

			// If the saved default ID matches nothing, the first listed table becomes the default.
			if (CurTableIndex == -1)
			{
				ini2.SetString("Table", "Default", colTable[0].TableID);
				CurTableIndex = 1;
			}

			// Binding to the ObservableCollection makes later Add and Remove calls show up in the
			// list without a reset.
			lbTable.ItemsSource = colTable;
			// CurTableIndex - 1 converts to the ListBox's 0-based index; for CurTableIndex 1, the
			// first row is selected.
			lbTable.SelectedIndex = CurTableIndex - 1;

			var TableEditWindow_Open = new RoutedCommand();
			// The gesture is bound through the window's CommandBindings, so Ctrl+E works wherever
			// focus is inside this window.
			TableEditWindow_Open.InputGestures.Add(new KeyGesture(Key.E, ModifierKeys.Control));
			// Ctrl+E opens the text editor dialog. Only one instance is opened while tableEdit
			// holds a reference.
			CommandBindings.Add(new CommandBinding(TableEditWindow_Open, TableEditDialogEventHandler));
		}

		void TableEditDialogEventHandler(object sender, ExecutedRoutedEventArgs e)
		{
			// Only one editor dialog is opened at a time; its constructor receives the current
			// table and this window.
			if (tableEdit == null)
			{
				tableEdit = new ContentsTableEditDialog(window, CurTable, this);
				tableEdit.Show();
			}
		}

		/// <summary>
		/// Returns the next free "사용자 목차양식 N" name, numbered the same way as the fork paths. It
		/// also clears IsDefaultTable on every table as it scans, so a caller must flag a new
		/// default afterwards.
		/// </summary>
		public string NewUserMakeTableName()
		{
			int MaxCount = 1;
			foreach (ContentsTable table in colTable)
			{
				table.IsDefaultTable = false;

				if (table.Name.IndexOf("사용자 목차양식") == 0)
				{
					string tableno = table.Name.Replace("사용자 목차양식", "");
					tableno = tableno.Trim();

					int tablenum;
					if (int.TryParse(tableno, out tablenum) && MaxCount <= tablenum)
						MaxCount = tablenum + 1;
				}
			}

			string newName = "사용자 목차양식 " + MaxCount.ToString();
			return newName;
		}

		/// <summary>
		/// Called by the editor dialog after a save. A new table is appended and selected;
		/// otherwise the current item is scrolled into view.
		/// </summary>
		public void EditSaveRefreshFunc(ContentsTable newTable = null, bool isNew = false)
		{
			// When isNew is true, newTable must be non-null. It is appended, the per-user INI is
			// rewritten and the last row is selected.
			if (isNew)
			{
				colTable.Add(newTable);
				RefreshINI();
				lbTable.SelectedIndex = colTable.Count - 1;
			}
			else
				lbTable.ScrollIntoView(lbTable.SelectedItem);
		}

		public void EditTableUpdateToServer()
		{
			// Lets other windows trigger the same zip-and-upload that the edits in this window
			// use.
			UpdateTableToServer();
		}

		private void Columns_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			// The as-cast gives null for any sender that is not a GridViewColumnHeader. The two
			// title headers are recognised only by their text, so any column whose header reads
			// exactly "대제목" or "소제목" also gets no menu.
			GridViewColumnHeader header = sender as GridViewColumnHeader;

			// The main-title and subtitle headers get no context menu, so they can't be hidden,
			// deleted or edited from here.
			if (!header.Column.Header.ToString().Equals("대제목") && !header.Column.Header.ToString().Equals("소제목"))
			{
				menu.PlacementTarget = header;
				menu.IsOpen = true;
				// menu.header records the clicked header, so a menu action works on the column
				// that was right-clicked.
				menu.header = header;
			}
		}

		/// <summary>
		/// Hides a column by giving its width to another column and setting its own width to 0 in
		/// all three lists, so the total table width stays the same. colIndex stays -1 if no
		/// visible column has the header's text.
		/// </summary>
		public void HideColumn(GridViewColumnHeader header)
		{
			int colIndex = -1;
			double Width = 0;

			for (int i = 0; i < gvHeaderEdit.Columns.Count; i++)
			{
				GridViewColumn column = gvHeaderEdit.Columns[i];

				// Headers are matched by text. btnAddColumn_Click refuses duplicate names, so the
				// first match is the intended column.
				if ((string)header.Content == (string)column.Header)
				{
					colIndex = i;
					// Width lookup relies on visible column index matching colHeader index, as in
					// the width handler.
					Width = CurTable.colHeader[i].HeaderWidth;
					// The zero widths are written into CurTable even when it is built-in, so the
					// fork below copies a table whose hidden column is already 0 wide.
					CurTable.colHeader[i].HeaderWidth = 0;
					CurTable.colArticleCell[i].CellWidth = 0;
					CurTable.colArticleCell2nd[i].CellWidth = 0;
					break;
				}
			}

			// The hidden column's width moves to another column so the total stays constant. If
			// the hidden column is the last one, its width goes to the column before it; otherwise
			// it goes to the last column. For example, hiding a 100-unit middle column adds 100 to
			// the last column.
			if (CurTable.IsUserMakeTable)
			{
				// If there is only one column, colIndex - 1 is -1 here, so at least two columns
				// are needed.
				if (colIndex == CurTable.colHeader.Count - 1)
				{
					CurTable.colHeader[colIndex - 1].HeaderWidth += Width;
					CurTable.colArticleCell[colIndex - 1].CellWidth += Width;
					CurTable.colArticleCell2nd[colIndex - 1].CellWidth += Width;
				}
				else
				{
					int index = CurTable.colHeader.Count - 1;

					CurTable.colHeader[index].HeaderWidth += Width;
					CurTable.colArticleCell[index].CellWidth += Width;
					CurTable.colArticleCell2nd[index].CellWidth += Width;
				}

				// The change is saved, uploaded and then fully reloaded, which rebuilds the header
				// strip with the new widths.
				CurTable.SaveToFile();
				UpdateTableToServer();
				LoadTables();
			}
			else
			{
				// A built-in table is forked as in the other edit paths, and the copy is named
				// after the highest existing user number.
				int MaxCount = 1;
				foreach (ContentsTable table in colTable)
				{
					table.IsDefaultTable = false;

					if (table.Name.IndexOf("사용자 목차양식") == 0)
					{
						string tableno = table.Name.Replace("사용자 목차양식", "");
						tableno = tableno.Trim();

						int tablenum;
						if (int.TryParse(tableno, out tablenum) && MaxCount <= tablenum)
							MaxCount = tablenum + 1;
					}
				}

				string newName = "사용자 목차양식 " + MaxCount.ToString();
				ContentsTable newTable = new ContentsTable(window, new Util().MakeGUID(), newName);

				// The copy already holds the zeroed column, because its widths were cleared on
				// CurTable before copying.
				CurTable.CopyToNewTable(newTable);
				newTable.IsDefaultTable = true;

				colTable.Add(newTable);

				// This uses CurTable's column count before CurTable is switched, which equals the
				// copy's count because it was just copied.
				if (colIndex == CurTable.colHeader.Count - 1)
				{
					newTable.colHeader[colIndex - 1].HeaderWidth += Width;
					newTable.colArticleCell[colIndex - 1].CellWidth += Width;
					newTable.colArticleCell2nd[colIndex - 1].CellWidth += Width;
				}
				else
				{
					int index = newTable.colHeader.Count - 1;

					newTable.colHeader[index].HeaderWidth += Width;
					newTable.colArticleCell[index].CellWidth += Width;
					newTable.colArticleCell2nd[index].CellWidth += Width;
				}

				// CurTable moves to the copy before the reload, so LoadTables shows the new table
				// and later edits apply to it.
				CurTableIndex = colTable.Count;
				CurTable = colTable[CurTableIndex - 1];
				newTable.SaveToFile();

				RefreshINI();
				lbTable.SelectedIndex = colTable.Count - 1;
				UpdateTableToServer();
				LoadTables();
			}
		}

		/// <summary>
		/// Deletes a column. It matches the column and moves its width the same way HideColumn
		/// does, then removes the entry.
		/// </summary>
		public void DelColumn(GridViewColumnHeader header)
		{
			int colIndex = -1;
			double Width = 0;

			for (int i = 0; i < gvHeaderEdit.Columns.Count; i++)
			{
				GridViewColumn column = gvHeaderEdit.Columns[i];

				if ((string)header.Content == (string)column.Header)
				{
					colIndex = i;
					// The width is read before it is zeroed, so it can be handed to another
					// column.
					Width = CurTable.colHeader[colIndex].HeaderWidth;
					CurTable.colHeader[colIndex].HeaderWidth = 0;
					CurTable.colArticleCell[colIndex].CellWidth = 0;
					CurTable.colArticleCell2nd[colIndex].CellWidth = 0;
					break;
				}
			}

			// This works like HideColumn, but after moving the width the entry is also removed
			// from all three lists, which keeps them the same length.
			if (CurTable.IsUserMakeTable)
			{
				// For example, take widths 200, 300 and 500 and delete the middle one. The 300 is
				// added to the last column, giving 200, 0 and 800, and RemoveAt(1) then leaves 200
				// and 800, still 1000 in total.
				if (colIndex == CurTable.colHeader.Count - 1)
				{
					CurTable.colHeader[colIndex - 1].HeaderWidth += Width;
					CurTable.colArticleCell[colIndex - 1].CellWidth += Width;
					CurTable.colArticleCell2nd[colIndex - 1].CellWidth += Width;
				}
				else
				{
					int index = CurTable.colHeader.Count - 1;

					CurTable.colHeader[index].HeaderWidth += Width;
					CurTable.colArticleCell[index].CellWidth += Width;
					CurTable.colArticleCell2nd[index].CellWidth += Width;
				}

				CurTable.colHeader.RemoveAt(colIndex);
				CurTable.colArticleCell.RemoveAt(colIndex);
				CurTable.colArticleCell2nd.RemoveAt(colIndex);
				CurTable.SaveToFile();
				UpdateTableToServer();
				LoadTables();
			}
			else
			{
				int MaxCount = 1;
				foreach (ContentsTable table in colTable)
				{
					table.IsDefaultTable = false;

					if (table.Name.IndexOf("사용자 목차양식") == 0)
					{
						string tableno = table.Name.Replace("사용자 목차양식", "");
						tableno = tableno.Trim();

						int tablenum;
						if (int.TryParse(tableno, out tablenum) && MaxCount <= tablenum)
							MaxCount = tablenum + 1;
					}
				}

				string newName = "사용자 목차양식 " + MaxCount.ToString();
				ContentsTable newTable = new ContentsTable(window, new Util().MakeGUID(), newName);

				CurTable.CopyToNewTable(newTable);
				newTable.IsDefaultTable = true;

				colTable.Add(newTable);

				if (colIndex == CurTable.colHeader.Count - 1)
				{
					newTable.colHeader[colIndex - 1].HeaderWidth += Width;
					newTable.colArticleCell[colIndex - 1].CellWidth += Width;
					newTable.colArticleCell2nd[colIndex - 1].CellWidth += Width;
				}
				else
				{
					int index = newTable.colHeader.Count - 1;

					newTable.colHeader[index].HeaderWidth += Width;
					newTable.colArticleCell[index].CellWidth += Width;
					newTable.colArticleCell2nd[index].CellWidth += Width;
				}

				// The width is moved before RemoveAt so the target index still points at the
				// intended column.
				newTable.colHeader.RemoveAt(colIndex);
				newTable.colArticleCell.RemoveAt(colIndex);
				newTable.colArticleCell2nd.RemoveAt(colIndex);

				CurTableIndex = colTable.Count;
				CurTable = colTable[CurTableIndex - 1];
				newTable.SaveToFile();

				RefreshINI();
				lbTable.SelectedIndex = colTable.Count - 1;
				UpdateTableToServer();
				LoadTables();
			}
		}

		public void AddColumn(GridViewColumnHeader header)
		{
			// CurColIndex is reset first, so a header that matches no visible column leaves
			// nothing chosen.
			CurColIndex = -1;
			for (int i = 0; i < gvHeaderEdit.Columns.Count; i++)
			{
				GridViewColumn column = gvHeaderEdit.Columns[i];

				if ((string)header.Content == (string)column.Header)
				{
					CurColIndex = i;
					break;
				}
			}

			if (CurColIndex == -1)
				return;

			// Columns narrower than 5 units can't be split or edited. This also filters out
			// columns hidden to width 0.
			if (CurTable.colHeader[CurColIndex].HeaderWidth < 5)
				return;

			// The panel opens empty in add mode. Nothing in the table changes until
			// btnAddColumn_Click runs.
			tbColumnName.Text = "";
			tbColumnContent.Text = "";
			labelColumnModify.Content = "목차 항목 추가";
			btnAddColumn.Content = "추가";
			IsColAddMode = true;
			ColumnAddnModifyGrid.Visibility = Visibility.Visible;
		}

		public void ModifyColumn(GridViewColumnHeader header)
		{
			CurColIndex = -1;
			for (int i = 0; i < gvHeaderEdit.Columns.Count; i++)
			{
				GridViewColumn column = gvHeaderEdit.Columns[i];

				if ((string)header.Content == (string)column.Header)
				{
					CurColIndex = i;
					break;
				}
			}

			if (CurColIndex == -1)
				return;

			if (CurTable.colHeader[CurColIndex].HeaderWidth < 5)
				return;

			// An out-of-range index or a missing cell is traced, and the panel stays closed.
			try
			{
				// The panel is filled in from the header text and the first-row cell format. These
				// are the only two values edited in modify mode.
				tbColumnName.Text = CurTable.colHeader[CurColIndex].HeaderText;
				tbColumnContent.Text = CurTable.colArticleCell[CurColIndex].CellTextFormat;
				labelColumnModify.Content = "목차 항목 수정";
				btnAddColumn.Content = "수정";

				IsColAddMode = false;
				ColumnAddnModifyGrid.Visibility = Visibility.Visible;
			}
			catch (Exception e) { Trace.WriteLine(e.Message); }
		}

		private void Columns_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// bIsLoading is set while LoadTables rebuilds the columns. Without this check, the
			// Clear and Add calls would be handled as user edits.
			if (bIsLoading)
				return;

			// Only Move is handled, when the user drags a header to reorder it. The same move is
			// applied to all three lists so their indexes stay aligned.
			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Move)
			{
				if (CurTable.IsUserMakeTable)
				{
					// ObservableCollection.Move takes the item out at the old index and puts it
					// back at the new one. For example, moving 0 to 2 turns A, B, C into B, C, A.
					CurTable.colHeader.Move(e.OldStartingIndex, e.NewStartingIndex);
					CurTable.colArticleCell.Move(e.OldStartingIndex, e.NewStartingIndex);
					CurTable.colArticleCell2nd.Move(e.OldStartingIndex, e.NewStartingIndex);

					// With true, the canvas is redrawn but the header columns are left alone,
					// because the user has already rearranged them.
					LoadTables(true);

					// The file is saved after the redraw and then uploaded. No INI change is
					// needed, because the table's name and ID stay the same.
					CurTable.SaveToFile();
					UpdateTableToServer();
				}
				else
				{
					int MaxCount = 1;
					foreach (ContentsTable table in colTable)
					{
						table.IsDefaultTable = false;

						if (table.Name.IndexOf("사용자 목차양식") == 0)
						{
							string tableno = table.Name.Replace("사용자 목차양식", "");
							tableno = tableno.Trim();

							int tablenum;
							if (int.TryParse(tableno, out tablenum) && MaxCount <= tablenum)
								MaxCount = tablenum + 1;
						}
					}

					string newName = "사용자 목차양식 " + MaxCount.ToString();
					ContentsTable newTable = new ContentsTable(window, new Util().MakeGUID(), newName);

					// The GridView already shows the new order, but the built-in lists keep their
					// old order; only the copy receives the move.
					CurTable.CopyToNewTable(newTable);
					newTable.IsDefaultTable = true;

					colTable.Add(newTable);

					newTable.colHeader.Move(e.OldStartingIndex, e.NewStartingIndex);
					newTable.colArticleCell.Move(e.OldStartingIndex, e.NewStartingIndex);
					newTable.colArticleCell2nd.Move(e.OldStartingIndex, e.NewStartingIndex);

					CurTableIndex = colTable.Count;
					CurTable = colTable[CurTableIndex - 1];

					// The preview is redrawn from the copy, while the header strip keeps the order
					// the user dragged.
					LoadTables(true);

					newTable.SaveToFile();

					RefreshINI();
					// The selection moves to the copy after RefreshINI has rebuilt the list.
					lbTable.SelectedIndex = CurTableIndex - 1;
					UpdateTableToServer();
				}
			}
		}

		/// <summary>
		/// Shows one page of the current table. index is 0-based and is not range-checked here;
		/// btnPrev_Click and btnNext_Click keep it between 0 and the last page.
		/// </summary>
		public void LoadPage(int index)
		{
			bIsLoading = true;

			canvasTablePreview.Children.Clear();

			CurTablePageIndex = index;
			ContentsTablePage page = CurTable.colTablePage[CurTablePageIndex];

			// Canvas children added later draw on top, so the optional background canvas goes in
			// first and the page grid over it.
			if (page.backCanvas != null)
				canvasTablePreview.Children.Add(page.backCanvas);

			canvasTablePreview.Children.Add(page.mainGrid);

			// The counter is 1-based: index 1 of five pages shows "2 / 5".
			tbPageNumber.Text = (CurTablePageIndex + 1).ToString() + " / " + CurTable.colTablePage.Count.ToString();

			bIsLoading = false;
		}

		/// <summary>
		/// Set by LoadTables, LoadPage and borderHeaderEdit_SizeChanged while they change columns
		/// or the canvas. The collection, width and size handlers then ignore those changes.
		/// </summary>
		bool bIsLoading = false;
		/// <summary>
		/// Becomes true in Window_Loaded; Grid_SizeChanged does nothing before that.
		/// </summary>
		bool bIsInit = false;

		/// <summary>
		/// Builds the pages of CurTable and shows the first one. MakePages is given the page size
		/// used throughout this window and a flag that is true only for a full reload. On a full
		/// reload the method also rebuilds the header strip and syncs the logo and media controls;
		/// the open editor dialog, if any, is reloaded last.
		/// </summary>
		public void LoadTables(bool bCanvasOnly = false)
		{
			// bIsLoading blocks the column, collection and border-size handlers during the
			// rebuild. It is cleared on every return path.
			bIsLoading = true;

			// 양식 로딩
			if (!CurTable.MakePages(793, 1122, !bCanvasOnly))
			{
				// On failure the old preview is left on the canvas, and the editor dialog, if
				// open, shows an error text and is disabled.
				bIsLoading = false;
				if (tableEdit != null)
				{
					tableEdit.tbEdit.Text = "불러오기 실패 - xml 파일 내용 오류";
					tableEdit.tbEdit.IsEnabled = false;
					tableEdit.btnSave.IsEnabled = false;
				}
				return;
			}

			// The index is reset before the page check, so an empty result leaves no stale page
			// index for the paging buttons.
			CurTablePageIndex = -1;

			// A template that yields no pages leaves CurTablePageIndex at -1. The paging buttons
			// check for an empty page list before using it.
			if (CurTable.colTablePage.Count == 0)
			{
				bIsLoading = false;
				if (tableEdit != null)
				{
					tableEdit.tbEdit.Text = "";
					tableEdit.tbEdit.IsEnabled = false;
					tableEdit.btnSave.IsEnabled = false;
				}
				return;
			}

			// The canvas is cleared only once a first page exists, so a table with no pages keeps
			// the previous preview.
			canvasTablePreview.Children.Clear();

			CurTablePageIndex = 0;
			ContentsTablePage page = CurTable.colTablePage[CurTablePageIndex];

			if (page.backCanvas != null)
				canvasTablePreview.Children.Add(page.backCanvas);

			canvasTablePreview.Children.Add(page.mainGrid);

			if (!bCanvasOnly)
			{
				// The header strip is made as wide as the preview, so the column pixels line up
				// with the drawn table.
				borderHeaderEdit.Width = viewboxCanvas.Width;

				// rate converts the template's 1000-unit page width into screen pixels for the
				// header strip. For example, a border 500 px wide gives a rate of 0.5, so a header
				// 200 units wide is drawn 100 px wide.
				double rate = borderHeaderEdit.Width / 1000;

				// The margins are in the same 1000-unit space as the columns, so they are scaled
				// by the same rate to line the header up with the printed table.
				lvHeaderEdit.Margin = new Thickness(CurTable.TableMargin.Left * rate, 0, CurTable.TableMargin.Right * rate, 0);

				// Clearing and adding columns raises CollectionChanged, which the handler ignores
				// while bIsLoading is set.
				gvHeaderEdit.Columns.Clear();
				listColWidth.Clear();

				// 필드 헤더 로딩
				foreach (ContentsTableColumnHeader header in CurTable.colHeader)
				{
					// Hidden headers get no GridView column. From then on, GridView indexes match
					// colHeader only when nothing is hidden.
					if (header.HeaderHide)
						continue;

					GridViewColumn column = new GridViewColumn();
					column.Header = header.HeaderText;
					// The stored width is in page units; for example, 250 units at a rate of 0.6
					// gives 150 px.
					column.Width = header.HeaderWidth * rate;
					listColWidth.Add(column.Width);

					gvHeaderEdit.Columns.Add(column);

					((System.ComponentModel.INotifyPropertyChanged)column).PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler((sender, e) =>
					{
						try
						{
							// Widths set while loading or rescaling are ignored here, so only user
							// drags reach the calculation.
							if (bIsLoading) return;

							if (e.PropertyName == "ActualWidth")
							{
								// The timer is stopped while the widths are recalculated and
								// started again at the end, so the save waits until the drag is
								// over.
								ReloadTimer.Stop();

								GridViewColumn col = sender as GridViewColumn;
								// colIndex is a visible-column index, and the code then uses it
								// against colHeader as well.
								int colIndex = gvHeaderEdit.Columns.IndexOf(col);

								// TableMargin 영향도 고려
								double tableMarginWidth = 0;
								double tableRemainWidth = 1000;
								// tableRewind is the inverse of rate and turns pixels back into
								// page units. For example, a 500 px border gives 2.0 units per
								// pixel.
								double tableRewind = (1000 / borderHeaderEdit.Width);

								// Example: with margins of 50 units each and a 500 px border, each
								// margin is 25 px. These turn back into 50 + 50 = 100 units, so
								// 900 units remain for the columns.
								tableMarginWidth += (lvHeaderEdit.Margin.Left * tableRewind);
								tableMarginWidth += (lvHeaderEdit.Margin.Right * tableRewind);

								tableRemainWidth = tableRemainWidth - tableMarginWidth;

								// 1. 열 폭 조정된 후 전체 유효 면적
								double totalUsedArea = 0;
								// totalUsedArea is the sum of the visible columns in page units.
								// The diff below is positive when the columns now take less than
								// the space left, and negative when they take more. For example,
								// 900 units available and columns summing to 920 give diff = -20.
								for (int i = 0; i < gvHeaderEdit.Columns.Count; i++)
								{
									GridViewColumn gvColumn = gvHeaderEdit.Columns[i];
									totalUsedArea += (gvColumn.ActualWidth * tableRewind);
								}

								// 2. 남은 영역
								double diff = tableRemainWidth - totalUsedArea;

								// Only the last column can absorb slack, and only when the slack
								// is more than 1 px. This stops tiny rounding leftovers from
								// retriggering ActualWidth changes over and over.
								if (colIndex == gvHeaderEdit.Columns.Count - 1)
								{
									if ((diff / tableRewind) > 1)
										gvHeaderEdit.Columns[colIndex].Width = Math.Round(gvHeaderEdit.Columns[colIndex].ActualWidth + (diff / tableRewind), 2);
								}
								else
								{
									// The column to the right gives or takes the difference.
									// Continuing the example, if the next column is 100 px (200
									// units), it becomes 180 units, or 90 px.
									double remainWidth = (gvHeaderEdit.Columns[colIndex + 1].ActualWidth * tableRewind) + diff;

									// If the right neighbour can't give up enough, it drops to 0
									// and the dragged column is trimmed by the rest. Example: a
									// 10-unit neighbour with diff = -30 gives remainWidth = -20,
									// so the neighbour becomes 0 and the dragged column loses 20
									// units, which is 10 px at 2.0 units per pixel.
									if (remainWidth >= 0)
										gvHeaderEdit.Columns[colIndex + 1].Width = Math.Round(remainWidth / tableRewind, 2);
									else
									{
										gvHeaderEdit.Columns[colIndex + 1].Width = 0;
										gvHeaderEdit.Columns[colIndex].Width = Math.Round(gvHeaderEdit.Columns[colIndex].ActualWidth + (remainWidth / tableRewind), 2);
									}
								}

								// 현재 스크랩 목차양식 정보 갱신
								for (int i = 0; i < gvHeaderEdit.Columns.Count; i++)
								{
									// Each visible width is converted back to page units, rounded
									// to two decimals and written to the same position in all
									// three lists.
									double columnWidth = Math.Round(gvHeaderEdit.Columns[i].ActualWidth * tableRewind, 2);

									CurTable.colHeader[i].HeaderWidth = columnWidth;
									CurTable.colArticleCell[i].CellWidth = columnWidth;
									CurTable.colArticleCell2nd[i].CellWidth = columnWidth;
								}

								ReloadTimer.Start();
							}
						}
						catch (Exception exc)
						{
							Trace.WriteLine(exc.Message);
						}
					});
				}

				// Setting IsChecked in code doesn't raise the Click event, so syncing the box here
				// doesn't trigger a save.
				chkUseLogo.IsChecked = CurTable.UseMediaLogo;
				// The handler is detached while the combo box is synced to the table, so the
				// programmatic selection doesn't save or fork a template.
				cbLogoFitMode.SelectionChanged -= cbLogoFitMode_SelectionChanged;
				// Fill maps to the first item. Every other stored mode shows as the second item,
				// which the handler reads back as Uniform.
				if (CurTable.LogoFillMode == Stretch.Fill)
					cbLogoFitMode.SelectedIndex = 0;
				else
					cbLogoFitMode.SelectedIndex = 1;
				cbLogoFitMode.SelectionChanged += cbLogoFitMode_SelectionChanged;

				// The boxes show the stored numbers. The LostFocus and Enter handlers compare
				// against these to decide whether anything changed.
				tbLogoHeight.Text = CurTable.MediaLogoHeight.ToString();
				tbLogoWidth.Text = CurTable.MediaLogoWidth.ToString();

				chkEnableMediaSort.IsChecked = CurTable.EnableMediaSort;
				chkEnableSameMediaHide.IsChecked = CurTable.EnableSameMediaHide;
			}

			// UpdateLayout measures and arranges the preview right away, before the page counter
			// and the editor are updated.
			canvasTablePreview.UpdateLayout();

			tbPageNumber.Text = (CurTablePageIndex + 1).ToString() + " / " + CurTable.colTablePage.Count.ToString();

			bIsLoading = false;

			// The editor is reloaded after bIsLoading is cleared, with the table that is now
			// shown.
			if (tableEdit != null)
				tableEdit.Load(CurTable);
		}

		private void Header_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
		}

		private void Header_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
		}

		private void btnLoad_Click(object sender, RoutedEventArgs e)
		{
			// Rebuilds the preview and the header strip from CurTable in full.
			LoadTables();
		}

		private void btnSave_Click(object sender, RoutedEventArgs e)
		{
			// The user must confirm with Yes; No leaves everything unchanged.
			if (CustomMessageBox.Show("목차 목록을 저장하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Warning, true) == MessageBoxResult.Yes)
			{
				// A built-in table is saved as a new user copy. Unlike the other fork paths,
				// CurTable is not reassigned here; only the last row is selected.
				if (!CurTable.IsUserMakeTable)
				{
					int MaxCount = 1;
					foreach (ContentsTable table in colTable)
					{
						table.IsDefaultTable = false;

						if (table.Name.IndexOf("사용자 목차양식") == 0)
						{
							string tableno = table.Name.Replace("사용자 목차양식", "");
							tableno = tableno.Trim();

							int tablenum;
							if (int.TryParse(tableno, out tablenum) && MaxCount <= tablenum)
								MaxCount = tablenum + 1;
						}
					}

					string newName = "사용자 목차양식 " + MaxCount.ToString();
					ContentsTable newTable = new ContentsTable(window, new Util().MakeGUID(), newName);

					CurTable.CopyToNewTable(newTable);
					newTable.IsDefaultTable = true;

					colTable.Add(newTable);

					newTable.SaveToFile();

					RefreshINI();
					lbTable.SelectedIndex = colTable.Count - 1;
				}
				else
					CurTable.SaveToFile();

				// The upload runs after either kind of save.
				UpdateTableToServer();
			}
		}

		/// <summary>
		/// Packs the user's template folder into a zip and uploads it, showing a progress window
		/// while it runs. Every exception, from zipping, setting up the progress thread or the
		/// upload, is caught and only traced.
		/// </summary>
		private void UpdateTableToServer()
		{
			try
			{
				// Example: user ID "u1" gives "<table path>/u1_table.zip". The zip sits next to
				// the folder it archives, not inside it, so it never packs itself.
				string strFilePath = window.li.strTablePath + Path.DirectorySeparatorChar + window.ui.strID + "_table.zip";
				string strFilePathWithoutPath = System.IO.Path.GetFileName(strFilePath);

				// Any old archive is deleted first so that the upload always reflects the current
				// folder contents.
				if (File.Exists(strFilePath))
					File.Delete(strFilePath);

				// The zip is built with an explicit code-page encoding so that non-ASCII file
				// names inside the archive are written in that code page.
				Encoding enc = Encoding.GetEncoding(51949);
				// The zip is named with the bare file name and written to the full path by Save;
				// the using block disposes it once it is saved.
				using (ZipFile zip = new ZipFile(strFilePathWithoutPath, enc))
				{
					// The whole per-user template folder is archived, not just the table that
					// changed.
					zip.AddDirectory(window.li.strTablePath + Path.DirectorySeparatorChar + window.ui.strID);
					zip.Save(strFilePath);
				}

				// With no zip on disk, nothing is shown or uploaded.
				if (File.Exists(strFilePath))
				{
					RECT rt_window;
					// The main window's screen rectangle is used to centre the progress window
					// over it.
					Util.GetWindowRect(new WindowInteropHelper(window).Handle, out rt_window);

					string msg = "표지를 서버에 전송중입니다.";
					// pt is the centre of the main window, measured from its own corner. Example:
					// a 1200 x 800 window at (100, 50) and a 300 x 100 progress window give Left =
					// 100 + 600 - 150 = 550 and Top = 50 + 400 - 50 = 400.
					Point pt = new System.Windows.Point((window.ActualWidth) / 2, (window.ActualHeight) / 2);

					// RECT is a struct, so this boxes it once. That single boxed object is both
					// the lock target and the window's Tag, which lets the progress window signal
					// this thread.
					object _lockobj = rt_window;
					// The progress window runs on its own STA thread with its own Dispatcher loop,
					// so it stays responsive while the UI thread is blocked zipping and uploading.
					System.Threading.Thread thread = new System.Threading.Thread(() =>
					{
						ProgressWindow pw = null;
						pw = new ProgressWindow(0, msg, "");
						pw.Left = rt_window.Left + (pt.X - (pw.Width / 2));
						pw.Top = rt_window.Top + (pt.Y - (pw.Height / 2));
						pw.WindowStartupLocation = WindowStartupLocation.Manual;
						// The progress window gets the boxed lock object, so it can pulse the UI
						// thread that is waiting below.
						pw.Tag = _lockobj;
						pw.Show();

						// The handle is read later on the UI thread for the close message.
						send_param = new WindowInteropHelper(pw).Handle;
						Util.SendMessage(send_param, WM_LAYER_PROGRESS_BAR_OPEN, IntPtr.Zero, IntPtr.Zero);

						// Dispatcher.Run runs the message loop for the progress window on this
						// thread.
						System.Windows.Threading.Dispatcher.Run();
					});
					// WPF windows need a thread in a single-threaded apartment.
					thread.SetApartmentState(System.Threading.ApartmentState.STA);
					thread.Start();

					// Monitor.Wait releases the lock while it waits. It returns true if the object
					// is pulsed within 2000 ms, and false otherwise.
					lock (_lockobj)
					{
						// The wait gives up after 2 seconds. It logs a timeout and sends the close
						// message, then the upload goes ahead anyway.
						if (!System.Threading.Monitor.Wait(_lockobj, 2000))
						{
							Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
							Util.SendMessage(send_param, WM_LAYER_PROGRESS_BAR_CLOSE, IntPtr.Zero, IntPtr.Zero);
						}
					}

					// The upload runs on the UI thread, and its result is not checked.
					UploadTableFile(strFilePath);

					// The close message is sent after the upload, even when the timeout has
					// already sent one.
					Util.SendMessage(send_param, WM_LAYER_PROGRESS_BAR_CLOSE, IntPtr.Zero, IntPtr.Zero);
				}
			}
			catch (Exception e) { Trace.WriteLine(e.Message); }
		}

		/// <summary>
		/// Posts the zip with the user ID, a random dummy value and a checksum. The server's reply
		/// is only traced.
		/// </summary>
		private bool UploadTableFile(string strFilePath)
		{
			// The flag is read from the ExSetting INI and defaults to false.
			INI ex_ini = new INI("ExSetting");
			// Uploading is skipped entirely when ExSetting's Option/SettingUploadDisable is true.
			// The local archive is still built.
			if (ex_ini.GetBoolean("Option", "SettingUploadDisable", false))
				return false;

			// 목차양식 정보 서버 전송
			bool bResult = false;

			Util util = new Util();

			// dummy is a fresh GUID on each call, so every request differs. chksum is computed
			// over the zip that is sent.
			string nvc = "sm_id=" + window.ui.strID + "&dummy=" + util.MakeGUID() + "&chksum=" + util.CalculateChecksum(strFilePath);

			try
			{
				// The URL uses the address looked up under "SM5_SERVICE_SERVER", and the file goes
				// in the "file" form field.
				string response = window.si.UploadFile("http://" + window.si.GetServerAddress("SM5_SERVICE_SERVER") + "/Lable/settingSave.php", nvc, strFilePath, "file");

				Trace.WriteLine(response);
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.ToString());
			}
			return bResult;
		}

		/// <summary>
		/// The per-user INI is rewritten from colTable. Only user tables are stored, renumbered
		/// without gaps as Table01, Table02 and so on, and Count is set to how many were written.
		/// Built-in tables only contribute the Default ID.
		/// </summary>
		private void RefreshINI()
		{
			// Opens the same per-user INI that the constructor reads.
			INI ini2 = new INI("Table" + Path.DirectorySeparatorChar + window.ui.strID + Path.DirectorySeparatorChar + "Table");

			int MaxCount2 = 0;

			for (int i = 1; i <= colTable.Count; i++)
			{
				ContentsTable table = colTable[i - 1];
				// If more than one table is flagged, the last flagged one in list order is stored
				// as Default.
				if (table.IsDefaultTable)
					ini2.SetString("Table", "Default", table.TableID);

				if (table.IsUserMakeTable)
				{
					MaxCount2++;
					ini2.SetString("Table" + MaxCount2.ToString("D2"), "Name", table.Name);
					ini2.SetString("Table" + MaxCount2.ToString("D2"), "TableID", table.TableID);
				}
			}

			// Sections numbered above the new Count are not removed, but the constructor reads
			// only up to Count, so they are ignored. For example, after one of three user tables
			// is deleted, Count becomes 2 and Table03 is no longer read.
			ini2.SetInteger("Table", "Count", MaxCount2);

			// The ItemsSource is reset to force the list to pick up renamed items and changed
			// default check boxes.
			lbTable.ItemsSource = null;
			lbTable.ItemsSource = colTable;
		}

		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			// The editor dialog is closed first, so it doesn't stay open after this window closes.
			if (tableEdit != null)
				tableEdit.Close();

			// The window reports false as its dialog result.
			this.DialogResult = false;
			Close();
		}

		private void btnPrev_Click(object sender, RoutedEventArgs e)
		{
			if (CurTable == null)
				return;

			if (CurTable.colTablePage.Count == 0)
				return;

			// Going back does nothing on the first page.
			if (CurTablePageIndex > 0)
			{
				Log4NetUtil.ActionLogWriteToFile("E-017-B-0001");
				LoadPage(CurTablePageIndex - 1);
			}
		}

		private void btnNext_Click(object sender, RoutedEventArgs e)
		{
			if (CurTable == null)
				return;

			if (CurTable.colTablePage.Count == 0)
				return;

			// Going forward does nothing on the last page, so LoadPage is never given an index
			// past the end.
			if (CurTablePageIndex < CurTable.colTablePage.Count - 1)
			{
				Log4NetUtil.ActionLogWriteToFile("E-017-B-0002");
				LoadPage(CurTablePageIndex + 1);
			}
		}

		private void Grid_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Sizing waits for Window_Loaded so that the row heights are measured.
			if (!bIsInit)
				return;

			Grid parent = sender as Grid;

			if (parent == null)
				return;

			// Only a two-row grid is handled; the height of the second row limits the preview.
			if (parent.RowDefinitions.Count != 2)
				return;

			// The preview is fitted to the page's 793:1122 aspect ratio inside the available area,
			// minus padding. For example, with 600 x 1000 available, w_rate is 0.757 and h_rate is
			// 0.891. Width is the limit, so the result is 600 x 848.8.
			double height = parent.RowDefinitions[1].ActualHeight - 10;
			// 10 px of height and 20 px of width are kept free as padding.
			double width = parent.ActualWidth - 20;

			double w_rate = width / 793;
			double h_rate = height / 1122;
			double pageAspectRatio = 793.0 / 1122.0;

			double canvasWidth = 0;
			double canvasHeight = 0;

			// w_rate > h_rate means height is the limiting side, so the full height is used and
			// the width follows from the ratio.
			if (w_rate > h_rate)
			{
				canvasHeight = height;
				canvasWidth = canvasHeight * pageAspectRatio;
			}
			else
			{
				canvasWidth = width;
				canvasHeight = canvasWidth / pageAspectRatio;
			}

			viewboxCanvas.Width = canvasWidth;
			viewboxCanvas.Height = canvasHeight;
			// The header strip takes the canvas width, which triggers borderHeaderEdit_SizeChanged
			// to rescale the columns.
			borderHeaderEdit.Width = canvasWidth;
		}

		private void borderHeaderEdit_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// This runs only when every header is visible, because it indexes colHeader and the
			// GridView columns in parallel.
			if (CurTable == null || bIsLoading)
				return;

			if (gvHeaderEdit.Columns.Count != CurTable.colHeader.Count)
				return;

			// Setting column widths here would otherwise fire the ActualWidth handler and restart
			// the save timer.
			bIsLoading = true;

			double rate = borderHeaderEdit.Width / 1000;

			lvHeaderEdit.Margin = new Thickness(CurTable.TableMargin.Left * rate, 0, CurTable.TableMargin.Right * rate, 0);

			for (int i = 0; i < CurTable.colHeader.Count; i++)
			{
				ContentsTableColumnHeader colHeader = CurTable.colHeader[i];
				gvHeaderEdit.Columns[i].Width = colHeader.HeaderWidth * rate;
				// listColWidth is kept equal to the new pixel widths; the counts match because
				// every header is visible here.
				listColWidth[i] = colHeader.HeaderWidth * rate;
			}

			bIsLoading = false;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			bIsInit = true;
		}

		private void SetDefaultTable_MenuItem_Click(object sender, RoutedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-015-C-0002");
			SetDefaultTable();
		}

		private void SetDefaultTable()
		{
			foreach (ContentsTable table in colTable)
				table.IsDefaultTable = false;

			// This assumes a row is selected. The selected table becomes the sole default, and the
			// change is persisted and uploaded.
			colTable[lbTable.SelectedIndex].IsDefaultTable = true;

			RefreshINI();
			UpdateTableToServer();
		}

		private void cbDefaultTable_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// This handles the per-row default check box. Its DataContext is the table of that
				// row.
				CheckBox senderButton = sender as CheckBox;

				if (senderButton == null)
				{
					// Every path marks the event as handled, so the click is not routed further.
					e.Handled = true;
					return;
				}

				ContentsTable table = senderButton.DataContext as ContentsTable;

				if (table == null)
				{
					e.Handled = true;
					return;
				}
				Log4NetUtil.ActionLogWriteToFile("E-015-B-0001");
				// The clicked table becomes the only default, then the INI is rewritten and the
				// change uploaded.
				foreach (ContentsTable _table in colTable)
					_table.IsDefaultTable = false;

				table.IsDefaultTable = true;

				RefreshINI();
				UpdateTableToServer();

				// Clicking a row's check box also selects that row, which loads the table.
				if (lbTable.SelectedItem != table)
					lbTable.SelectedItem = table;
			}
			catch (Exception exc) { Trace.WriteLine(exc.Message); }
			e.Handled = true;
		}

		private void ModifyTableName_MenuItem_Click(object sender, RoutedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-015-C-0003");
			ModifyTableName();
		}

		private void CopyTable_MenuItem_Click(object sender, RoutedEventArgs e)
		{
			// Nothing happens when no table is selected.
			ContentsTable selTable = lbTable.SelectedItem as ContentsTable;

			if (selTable == null)
				return;

			// The proposed name is the source name with "_복사본" added, and the user can change it
			// in the dialog.
			string name = selTable.Name + "_복사본";

			TextValueChangeWindow wndText = new TextValueChangeWindow("목차 양식명 입력", name, "추가");
			wndText.Owner = this;
			var retDlg = wndText.ShowDialog();
			if (retDlg == true)
			{
				name = wndText.ResultText;

				// Names are compared exactly, so a name that differs only in case or spacing is
				// accepted.
				foreach (ContentsTable table in colTable)
				{
					if (table.Name == name)
					{
						CustomMessageBox.Show("같은 이름의 목차양식이 존재합니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning, true);
						return;
					}
				}

				Log4NetUtil.ActionLogWriteToFile("E-015-C-0004");
				CopyTable(selTable, name);
			}
		}

		/// <summary>
		/// Copies any table, built-in or user, under the given name and makes the copy the default
		/// and the selected row.
		/// </summary>
		private void CopyTable(ContentsTable _table, string _newname)
		{
			try
			{
				// The copy becomes the sole default.
				foreach (ContentsTable table in colTable)
					table.IsDefaultTable = false;

				// The copy takes the media-sort setting shown in the check box, not the one stored
				// in the source table.
				bool _EnableMediaSort = chkEnableMediaSort.IsChecked.Value;

				string name = _newname;
				ContentsTable newTable = new ContentsTable(window, new Util().MakeGUID(), name);

				_table.CopyToNewTable(newTable);
				newTable.IsDefaultTable = true;

				colTable.Add(newTable);
				// Set after CopyToNewTable, so the check box value overrides the copied one.
				newTable.EnableMediaSort = _EnableMediaSort;
				newTable.SaveToFile();

				RefreshINI();
				lbTable.SelectedIndex = colTable.Count - 1;
				UpdateTableToServer();
				// Only the canvas is redrawn.
				LoadTables(true);
			}
			catch (Exception e) { Trace.WriteLine(e.Message); }
		}

		/// <summary>
		/// Removes the selected user table without asking for confirmation, reading the row by
		/// index, so a row must be selected.
		/// </summary>
		private void DelTable_MenuItem_Click(object sender, RoutedEventArgs e)
		{
			ContentsTable selTable = colTable[lbTable.SelectedIndex];
			// Built-in templates can't be deleted. If the deleted table was the default, the first
			// entry takes over.
			if (!selTable.IsUserMakeTable)
				return;

			Log4NetUtil.ActionLogWriteToFile("E-015-C-0005");
			if (selTable.IsDefaultTable)
				colTable[0].IsDefaultTable = true;

			// Only the list and the INI change here. The table's file is not deleted, and the next
			// upload zips the folder as it is.
			colTable.Remove(selTable);
			RefreshINI();
			// Row 0 is selected after the removal, and the canvas is redrawn.
			lbTable.SelectedIndex = 0;
			UpdateTableToServer();
			LoadTables(true);
		}

		/// <summary>
		/// Asks before deleting the selected table and keeps at least one table in the list.
		/// </summary>
		private void DelTable()
		{
			if (CustomMessageBox.Show("선택한 목차양식을 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Warning, true) == MessageBoxResult.Yes)
			{
				// Matches are collected first, because colTable can't be changed while a foreach
				// is running over it.
				ObservableCollection<ContentsTable> lst = new ObservableCollection<ContentsTable>();

				ContentsTable SelTable = lbTable.SelectedItem as ContentsTable;
				foreach (ContentsTable table in colTable)
				{
					if (SelTable == table)
						lst.Add(table);
				}

				foreach (ContentsTable table in lst)
				{
					// At least one table must remain; the message is shown and nothing is removed.
					if (colTable.Count <= 1)
					{
						CustomMessageBox.Show("적어도 하나의 표지는 존재해야 합니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning, true);
						return;
					}

					colTable.Remove(table);

					if (SelTable.IsDefaultTable)
						colTable[0].IsDefaultTable = true;
				}

				lbTable.ItemsSource = colTable;
				// CurTableIndex moves back one and is clamped to the list. Example: removing a
				// table from a list of five with the index at 3 gives 2; with the index at 1 it
				// gives 0, which becomes 1.
				CurTableIndex--;
				if (CurTableIndex <= 0)
					CurTableIndex = 1;
				else if (CurTableIndex >= colTable.Count)
					CurTableIndex = colTable.Count;

				lbTable.SelectedItem = colTable[CurTableIndex - 1];
			}
		}

		private void ModifyTableName_MouseDoubleClick(object sender, RoutedEventArgs e)
		{
			ModifyTableName();
		}

		private void ModifyTableName()
		{
			// Only user templates can be renamed. The row swaps its TextBlock for the TextBox in
			// place.
			if (!colTable[lbTable.SelectedIndex].IsUserMakeTable)
				return;

			// ContainerFromItem returns null for a row that has no generated container, and then
			// nothing changes.
			ListBoxItem container = lbTable.ItemContainerGenerator.ContainerFromItem(lbTable.SelectedItem) as ListBoxItem;

			if (container != null)
			{
				// The row template is searched for its first TextBlock and its first TextBox, so
				// the name display and the edit box must be those two.
				TextBlock tb = FindVisualChild<TextBlock>(container);
				tb.Visibility = Visibility.Collapsed;

				TextBox tbEdit = FindVisualChild<TextBox>(container);
				tbEdit.Visibility = Visibility.Visible;
				tbEdit.Focusable = true;
				tbEdit.Focus();
				tbEdit.SelectAll();
			}
		}

		private void tbTableName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{

		}

		private void lbTable_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// Any mouse press in the list puts rows that are being edited back into display mode.
			TableNameModifyInit();
		}

		private void tbTableName_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Right-clicking a name also closes any open name edit before the context menu is
			// used.
			TableNameModifyInit();
		}

		/// <summary>
		/// Every realized row is put back in display mode. Rows that are not realized have no
		/// container and are skipped.
		/// </summary>
		private void TableNameModifyInit(TextBlock tb = null, bool updateCurrentIndex = false)
		{
			for (int i = 0; i < lbTable.Items.Count; i++)
			{
				ListBoxItem container = lbTable.ItemContainerGenerator.ContainerFromItem(lbTable.Items[i]) as ListBoxItem;
				if (container != null)
				{
					var nameBlock = FindVisualChild<TextBlock>(container);
					nameBlock.Visibility = Visibility.Visible;

					var nameBox = FindVisualChild<TextBox>(container);
					nameBox.Visibility = Visibility.Collapsed;

					// tb is read only when updateCurrentIndex is true, so it must be passed then.
					// The row whose text equals tb's text sets CurTableIndex to i + 1.
					if (updateCurrentIndex == true)
						if (tb.Text == nameBlock.Text)
							CurTableIndex = i + 1;
				}
			}
		}

		private void tbEditTableName_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			// Only Enter commits; other keys go to the text box as usual.
			if (e.Key == System.Windows.Input.Key.Return)
			{
				ListBoxItem container2 = lbTable.ItemContainerGenerator.ContainerFromItem(lbTable.SelectedItem) as ListBoxItem;

				if (container2 != null)
				{
					TextBox tb = FindVisualChild<TextBox>(container2);
					tb.Visibility = Visibility.Collapsed;

					TextBlock tbName = FindVisualChild<TextBlock>(container2);


					// The entered name is trimmed before the duplicate check.
					string Name = tb.Text.Trim();

					foreach (ContentsTable table in colTable)
					{
						// Renaming to a name another table already uses is refused, and both
						// controls are reset to the stored name.
						if (table != colTable[lbTable.SelectedIndex] && table.Name == Name)
						{
							CustomMessageBox.Show("같은 이름의 목차양식이 존재합니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning, true);

							tbName.Text = tb.Text = colTable[lbTable.SelectedIndex].Name;

							tb.Visibility = Visibility.Collapsed;
							tbName.Visibility = Visibility.Visible;

							return;
						}
					}


					// Both the stored name and the display text take the box's text.
					colTable[lbTable.SelectedIndex].Name = tbName.Text = tb.Text;

					tbName.Visibility = Visibility.Visible;

					// The table file is saved, then the INI is rewritten with the new name, then
					// the folder is uploaded.
					colTable[lbTable.SelectedIndex].SaveToFile();
					RefreshINI();
					UpdateTableToServer();
				}
			}
		}

		/// <summary>
		/// This is a depth-first search that returns the first descendant of type T, or null.
		/// </summary>
		public static T FindVisualChild<T>(DependencyObject depObj) where T : DependencyObject
		{
			if (depObj != null)
			{
				for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
				{
					DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
					// Each child is tested before its own subtree is searched, so the first match
					// in a pre-order walk is returned.
					if (child != null && child is T)
					{
						return (T)child;
					}

					T childItem = FindVisualChild<T>(child);
					if (childItem != null) return childItem;
				}
			}
			return null;
		}

		private void lbTable_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// An index of -1, as when RefreshINI resets ItemsSource, changes nothing.
			if (lbTable.SelectedIndex == -1)
				return;

			// Selection drives CurTable. Each change rebuilds both the header columns and the
			// preview.
			CurTableIndex = lbTable.SelectedIndex + 1;

			CurTable = colTable[CurTableIndex - 1];
			LoadTables();

			if (lbTable.SelectedIndex >= 0)
				lbTable.ScrollIntoView(lbTable.SelectedItem);
		}

		/// <summary>
		/// Opens the settings dialog in mode 0 for the main title, filled in from the current
		/// table.
		/// </summary>
		private void btnMainTitleSet_Click(object sender, RoutedEventArgs e)
		{
			if (CurTable == null)
				return;
			Log4NetUtil.ActionLogWriteToFile("E-015-B-0006");
			ContentsTableDetailSetWindow wnd = new ContentsTableDetailSetWindow(window, 0);
			wnd.Owner = this;

			wnd.TextFormat = CurTable.MainTitleText;
			wnd.FontName = CurTable.MainTitleFont.FontFamily.Name;
			wnd.FontBold = CurTable.MainTitleFont.Bold;
			wnd.TextFontSize = CurTable.MainTitleFont.Size;
			wnd.ColumnWidth = CurTable.MainTitleSize.Width;
			wnd.RowHeight = CurTable.MainTitleSize.Height;
			wnd.TextColor = CurTable.MainTitleFontColor;

			// Only an OK result changes anything.
			if (wnd.ShowDialog() == true)
			{
				if (CurTable.IsUserMakeTable)
				{
					CurTable.MainTitleText = wnd.TextFormat;
					// The font is rebuilt from the family name and size, with Bold or Regular
					// only, so other styles are not kept.
					if (wnd.FontBold)
						CurTable.MainTitleFont = new System.Drawing.Font(new System.Drawing.FontFamily(wnd.FontName), wnd.TextFontSize, System.Drawing.FontStyle.Bold);
					else
						CurTable.MainTitleFont = new System.Drawing.Font(new System.Drawing.FontFamily(wnd.FontName), wnd.TextFontSize, System.Drawing.FontStyle.Regular);

					CurTable.MainTitleFontColor = wnd.TextColor;
					CurTable.MainTitleSize = new Size(wnd.ColumnWidth, wnd.RowHeight);
					// The stored height includes the top and bottom title margins as well as the
					// row height.
					CurTable.MainTitleHeight = wnd.RowHeight + CurTable.MainTitleMargin.Top + CurTable.MainTitleMargin.Bottom;
					CurTable.SaveToFile();
					UpdateTableToServer();
				}
				else
				{
					// For a built-in table, the user must agree to save it as a user template. No
					// returns and drops the dialog's values.
					if (CustomMessageBox.Show("사용자 목차양식으로 저장하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
					{
						if (!CurTable.IsUserMakeTable)
						{
							int MaxCount = 1;
							foreach (ContentsTable table in colTable)
							{
								table.IsDefaultTable = false;

								if (table.Name.IndexOf("사용자 목차양식") == 0)
								{
									string tableno = table.Name.Replace("사용자 목차양식", "");
									tableno = tableno.Trim();

									int tablenum;
									if (int.TryParse(tableno, out tablenum) && MaxCount <= tablenum)
										MaxCount = tablenum + 1;
								}
							}

							string newName = "사용자 목차양식 " + MaxCount.ToString();
							ContentsTable newTable = new ContentsTable(window, new Util().MakeGUID(), newName);

							CurTable.CopyToNewTable(newTable);
							newTable.IsDefaultTable = true;

							colTable.Add(newTable);

							newTable.MainTitleText = wnd.TextFormat;
							if (wnd.FontBold)
								newTable.MainTitleFont = new System.Drawing.Font(new System.Drawing.FontFamily(wnd.FontName), wnd.TextFontSize, System.Drawing.FontStyle.Bold);
							else
								newTable.MainTitleFont = new System.Drawing.Font(new System.Drawing.FontFamily(wnd.FontName), wnd.TextFontSize, System.Drawing.FontStyle.Regular);

							newTable.MainTitleFontColor = wnd.TextColor;
							newTable.MainTitleSize = new Size(wnd.ColumnWidth, wnd.RowHeight);
							// Same height rule as the user-table branch, using the copy's own
							// margins.
							newTable.MainTitleHeight = wnd.RowHeight + newTable.MainTitleMargin.Top + newTable.MainTitleMargin.Bottom;
							newTable.SaveToFile();

							RefreshINI();
							lbTable.SelectedIndex = colTable.Count - 1;
						}

						UpdateTableToServer();
					}
					else
						return;
				}

				// Both branches end with a canvas-only redraw.
				LoadTables(true);
			}
		}

		private void btnDateSet_Click(object sender, RoutedEventArgs e)
		{
			if (CurTable == null)
				return;
			Log4NetUtil.ActionLogWriteToFile("E-015-B-0007");
			// Mode 1 is the date section.
			ContentsTableDetailSetWindow wnd = new ContentsTableDetailSetWindow(window, 1);
			wnd.Owner = this;

			wnd.TextFormat = CurTable.DateFormat;
			wnd.FontName = CurTable.DateFont.FontFamily.Name;
			wnd.FontBold = CurTable.DateFont.Bold;
			wnd.TextFontSize = CurTable.DateFont.Size;
			// -1 is passed as the width for every section except the main title. Only the main
			// title carries a fixed width.
			wnd.ColumnWidth = -1;
			wnd.RowHeight = CurTable.DateHeight;
			wnd.TextColor = CurTable.DateFontColor;

			if (wnd.ShowDialog() == true)
			{
				if (CurTable.IsUserMakeTable)
				{
					CurTable.DateFormat = wnd.TextFormat;
					if (wnd.FontBold)
						CurTable.DateFont = new System.Drawing.Font(new System.Drawing.FontFamily(wnd.FontName), wnd.TextFontSize, System.Drawing.FontStyle.Bold);
					else
						CurTable.DateFont = new System.Drawing.Font(new System.Drawing.FontFamily(wnd.FontName), wnd.TextFontSize, System.Drawing.FontStyle.Regular);

					CurTable.DateFontColor = wnd.TextColor;
					// DateHeight takes the row height as it is, without margins.
					CurTable.DateHeight = wnd.RowHeight;
					CurTable.SaveToFile();
					UpdateTableToServer();
				}
				else
				{
					if (CustomMessageBox.Show("사용자 목차양식으로 저장하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
					{
						if (!CurTable.IsUserMakeTable)
						{
							int MaxCount = 1;
							foreach (ContentsTable table in colTable)
							{
								table.IsDefaultTable = false;

								if (table.Name.IndexOf("사용자 목차양식") == 0)
								{
									string tableno = table.Name.Replace("사용자 목차양식", "");
									tableno = tableno.Trim();

									int tablenum;
									if (int.TryParse(tableno, out tablenum) && MaxCount <= tablenum)
										MaxCount = tablenum + 1;
								}
							}

							string newName = "사용자 목차양식 " + MaxCount.ToString();
							ContentsTable newTable = new ContentsTable(window, new Util().MakeGUID(), newName);

							CurTable.CopyToNewTable(newTable);
							newTable.IsDefaultTable = true;

							colTable.Add(newTable);

							newTable.DateFormat = wnd.TextFormat;
							if (wnd.FontBold)
								newTable.DateFont = new System.Drawing.Font(new System.Drawing.FontFamily(wnd.FontName), wnd.TextFontSize, System.Drawing.FontStyle.Bold);
							else
								newTable.DateFont = new System.Drawing.Font(new System.Drawing.FontFamily(wnd.FontName), wnd.TextFontSize, System.Drawing.FontStyle.Regular);

							newTable.DateFontColor = wnd.TextColor;
							newTable.DateHeight = wnd.RowHeight;
							newTable.SaveToFile();

							RefreshINI();
							lbTable.SelectedIndex = colTable.Count - 1;
						}

						UpdateTableToServer();
					}
					else
						return;
				}

				LoadTables(true);
			}
		}

		private void btnSubtitleSet_Click(object sender, RoutedEventArgs e)
		{
			if (CurTable == null)
				return;

			// The button's Tag picks the level to edit: 2 is the subtitle and 4 is the subtitle
			// group. The same value is passed to the settings window as its mode.
			int subtitleDepth = int.Parse((sender as Button).Tag.ToString());

			// int.Parse above throws if the Tag isn't an integer. Any value other than 2 or 4
			// skips both switches, so the dialog opens without the settings filled in and a save
			// changes no property.
			switch (subtitleDepth)
			{
				case 2:
					Log4NetUtil.ActionLogWriteToFile("E-015-B-0008");
					break;
				case 4:
					Log4NetUtil.ActionLogWriteToFile("E-015-B-0016");
					break;
			}

			ContentsTableDetailSetWindow wnd = new ContentsTableDetailSetWindow(window, subtitleDepth);
			wnd.Owner = this;

			switch (subtitleDepth)
			{
				case 2:
					wnd.TextFormat = CurTable.SubtitleFormat;
					wnd.FontName = CurTable.SubtitleFont.FontFamily.Name;
					wnd.FontBold = CurTable.SubtitleFont.Bold;
					wnd.TextFontSize = CurTable.SubtitleFont.Size;
					wnd.ColumnWidth = -1;
					wnd.RowHeight = CurTable.SubtitleHeight;
					wnd.TextColor = CurTable.SubtitleFontColor;
					wnd.EnableSpanSubtitle = CurTable.EnableSpanSubtitle;
					break;
				case 4:
					wnd.TextFormat = CurTable.SubtitleGroupFormat;
					wnd.FontName = CurTable.SubtitleGroupFont.FontFamily.Name;
					wnd.FontBold = CurTable.SubtitleGroupFont.Bold;
					wnd.TextFontSize = CurTable.SubtitleGroupFont.Size;
					wnd.ColumnWidth = -1;
					wnd.RowHeight = CurTable.SubtitleGroupHeight;
					wnd.TextColor = CurTable.SubtitleGroupFontColor;
					wnd.EnableSpanSubtitle = CurTable.EnableSpanSubtitleGroup;
					break;
			}

			if (wnd.ShowDialog() == true)
			{
				if (CurTable.IsUserMakeTable)
				{
					switch (subtitleDepth)
					{
						case 2:
							CurTable.SubtitleFormat = wnd.TextFormat;
							if (wnd.FontBold)
								CurTable.SubtitleFont = new System.Drawing.Font(new System.Drawing.FontFamily(wnd.FontName), wnd.TextFontSize, System.Drawing.FontStyle.Bold);
							else
								CurTable.SubtitleFont = new System.Drawing.Font(new System.Drawing.FontFamily(wnd.FontName), wnd.TextFontSize, System.Drawing.FontStyle.Regular);

							CurTable.SubtitleFontColor = wnd.TextColor;
							CurTable.SubtitleHeight = wnd.RowHeight;
							CurTable.EnableSpanSubtitle = wnd.EnableSpanSubtitle;
							break;
						case 4:
							CurTable.SubtitleGroupFormat = wnd.TextFormat;
							if (wnd.FontBold)
								CurTable.SubtitleGroupFont = new System.Drawing.Font(new System.Drawing.FontFamily(wnd.FontName), wnd.TextFontSize, System.Drawing.FontStyle.Bold);
							else
								CurTable.SubtitleGroupFont = new System.Drawing.Font(new System.Drawing.FontFamily(wnd.FontName), wnd.TextFontSize, System.Drawing.FontStyle.Regular);

							CurTable.SubtitleGroupFontColor = wnd.TextColor;
							CurTable.SubtitleGroupHeight = wnd.RowHeight;
							CurTable.EnableSpanSubtitleGroup = wnd.EnableSpanSubtitle;
							break;
					}
					CurTable.SaveToFile();
					UpdateTableToServer();
				}
				else
				{
					if (CustomMessageBox.Show("사용자 목차양식으로 저장하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
					{
						if (!CurTable.IsUserMakeTable)
						{
							int MaxCount = 1;
							foreach (ContentsTable table in colTable)
							{
								table.IsDefaultTable = false;

								if (table.Name.IndexOf("사용자 목차양식") == 0)
								{
									string tableno = table.Name.Replace("사용자 목차양식", "");
									tableno = tableno.Trim();

									int tablenum;
									if (int.TryParse(tableno, out tablenum) && MaxCount <= tablenum)
										MaxCount = tablenum + 1;
								}
							}

							string newName = "사용자 목차양식 " + MaxCount.ToString();
							ContentsTable newTable = new ContentsTable(window, new Util().MakeGUID(), newName);

							CurTable.CopyToNewTable(newTable);
							newTable.IsDefaultTable = true;

							colTable.Add(newTable);

							switch (subtitleDepth)
							{
								case 2:
									newTable.SubtitleFormat = wnd.TextFormat;
									if (wnd.FontBold)
										newTable.SubtitleFont = new System.Drawing.Font(new System.Drawing.FontFamily(wnd.FontName), wnd.TextFontSize, System.Drawing.FontStyle.Bold);
									else
										newTable.SubtitleFont = new System.Drawing.Font(new System.Drawing.FontFamily(wnd.FontName), wnd.TextFontSize, System.Drawing.FontStyle.Regular);

									newTable.SubtitleFontColor = wnd.TextColor;
									newTable.SubtitleHeight = wnd.RowHeight;
									newTable.EnableSpanSubtitle = wnd.EnableSpanSubtitle;
									break;
								case 4:
									newTable.SubtitleGroupFormat = wnd.TextFormat;
									if (wnd.FontBold)
										newTable.SubtitleGroupFont = new System.Drawing.Font(new System.Drawing.FontFamily(wnd.FontName), wnd.TextFontSize, System.Drawing.FontStyle.Bold);
									else
										newTable.SubtitleGroupFont = new System.Drawing.Font(new System.Drawing.FontFamily(wnd.FontName), wnd.TextFontSize, System.Drawing.FontStyle.Regular);

									newTable.SubtitleGroupFontColor = wnd.TextColor;
									newTable.SubtitleGroupHeight = wnd.RowHeight;
									newTable.EnableSpanSubtitleGroup = wnd.EnableSpanSubtitle;
									break;
							}

							newTable.SaveToFile();

							RefreshINI();
							lbTable.SelectedIndex = colTable.Count - 1;
						}

						UpdateTableToServer();
					}
					else
						return;
				}

				// A full reload here also rebuilds the header strip, unlike the canvas-only redraw
				// after the other section edits.
				LoadTables();
			}
		}

		private void btnArticleSet_Click(object sender, RoutedEventArgs e)
		{
			if (CurTable == null)
				return;

			Log4NetUtil.ActionLogWriteToFile("E-015-B-0009");
			// Mode 3 edits the article rows.
			ContentsTableDetailSetWindow wnd = new ContentsTableDetailSetWindow(window, 3);
			wnd.Owner = this;

			wnd.TextFormat = "";
			// The first article cell stands in for all cells when the dialog is filled. On save,
			// the font and colour are applied to every cell.
			wnd.FontName = CurTable.colArticleCell[0].CellFont.FontFamily.Name;
			wnd.FontBold = CurTable.colArticleCell[0].CellFont.Bold;
			wnd.TextFontSize = CurTable.colArticleCell[0].CellFont.Size;
			wnd.ColumnWidth = -1;
			wnd.RowHeight = CurTable.ContentsHeight;
			wnd.TextColor = CurTable.colArticleCell[0].CellTextColor;

			if (wnd.ShowDialog() == true)
			{
				if (CurTable.IsUserMakeTable)
				{
					// Only the first-row cells in colArticleCell get the new font and colour;
					// colArticleCell2nd is not changed.
					foreach (ContentsTableArticleCell cell in CurTable.colArticleCell)
					{
						if (wnd.FontBold)
							cell.CellFont = new System.Drawing.Font(new System.Drawing.FontFamily(wnd.FontName), wnd.TextFontSize, System.Drawing.FontStyle.Bold);
						else
							cell.CellFont = new System.Drawing.Font(new System.Drawing.FontFamily(wnd.FontName), wnd.TextFontSize, System.Drawing.FontStyle.Regular);

						cell.CellTextColor = wnd.TextColor;
					}
					// ContentsHeight is the article row height for the whole table.
					CurTable.ContentsHeight = wnd.RowHeight;
					CurTable.SaveToFile();
					UpdateTableToServer();
				}
				else
				{
					if (CustomMessageBox.Show("사용자 목차양식으로 저장하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
					{
						if (!CurTable.IsUserMakeTable)
						{
							int MaxCount = 1;
							foreach (ContentsTable table in colTable)
							{
								table.IsDefaultTable = false;

								if (table.Name.IndexOf("사용자 목차양식") == 0)
								{
									string tableno = table.Name.Replace("사용자 목차양식", "");
									tableno = tableno.Trim();

									int tablenum;
									if (int.TryParse(tableno, out tablenum) && MaxCount <= tablenum)
										MaxCount = tablenum + 1;
								}
							}

							string newName = "사용자 목차양식 " + MaxCount.ToString();
							ContentsTable newTable = new ContentsTable(window, new Util().MakeGUID(), newName);

							CurTable.CopyToNewTable(newTable);
							newTable.IsDefaultTable = true;

							colTable.Add(newTable);

							foreach (ContentsTableArticleCell cell in newTable.colArticleCell)
							{
								if (wnd.FontBold)
									cell.CellFont = new System.Drawing.Font(new System.Drawing.FontFamily(wnd.FontName), wnd.TextFontSize, System.Drawing.FontStyle.Bold);
								else
									cell.CellFont = new System.Drawing.Font(new System.Drawing.FontFamily(wnd.FontName), wnd.TextFontSize, System.Drawing.FontStyle.Regular);

								cell.CellTextColor = wnd.TextColor;
							}
							newTable.ContentsHeight = wnd.RowHeight;
							newTable.SaveToFile();

							RefreshINI();
							lbTable.SelectedIndex = colTable.Count - 1;
						}

						UpdateTableToServer();
					}
					else
						return;
				}

				LoadTables(true);
			}
		}

		private void chkUseLogo_Click(object sender, RoutedEventArgs e)
		{
			if (CurTable == null)
				return;

			// The check box state is read before any prompt, so the value saved is the one the
			// user clicked to.
			bool useMediaLogo = (bool)chkUseLogo.IsChecked;
			Log4NetUtil.ActionLogWriteToFile("E-015-B-0010");
			if (CurTable.IsUserMakeTable)
			{
				CurTable.UseMediaLogo = useMediaLogo;
				CurTable.SaveToFile();
				UpdateTableToServer();
			}
			else
			{
				if (CustomMessageBox.Show("사용자 목차양식으로 저장하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
				{
					if (!CurTable.IsUserMakeTable)
					{
						int MaxCount = 1;
						foreach (ContentsTable table in colTable)
						{
							table.IsDefaultTable = false;

							if (table.Name.IndexOf("사용자 목차양식") == 0)
							{
								string tableno = table.Name.Replace("사용자 목차양식", "");
								tableno = tableno.Trim();

								int tablenum;
								if (int.TryParse(tableno, out tablenum) && MaxCount <= tablenum)
									MaxCount = tablenum + 1;
							}
						}

						string newName = "사용자 목차양식 " + MaxCount.ToString();
						ContentsTable newTable = new ContentsTable(window, new Util().MakeGUID(), newName);

						CurTable.CopyToNewTable(newTable);
						newTable.IsDefaultTable = true;

						colTable.Add(newTable);
						newTable.UseMediaLogo = useMediaLogo;
						newTable.SaveToFile();

						RefreshINI();
						lbTable.SelectedIndex = colTable.Count - 1;
					}

					UpdateTableToServer();
				}
				else
					return;
			}

			LoadTables(true);
		}

		private void chkUseLogo_Checked(object sender, RoutedEventArgs e)
		{
			// Checking the logo box makes its fit mode and size fields editable; unchecking it
			// disables them.
			cbLogoFitMode.IsEnabled = true;
			tbLogoHeight.IsEnabled = true;
			tbLogoWidth.IsEnabled = true;
		}

		private void chkUseLogo_Unchecked(object sender, RoutedEventArgs e)
		{
			cbLogoFitMode.IsEnabled = false;
			tbLogoHeight.IsEnabled = false;
			tbLogoWidth.IsEnabled = false;
		}

		private void cbLogoFitMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (CurTable == null)
				return;

			// Index 0 is Fill and 1 is Uniform. With no selection (-1), nothing is saved.
			Stretch fillmod = Stretch.Fill;
			if (cbLogoFitMode.SelectedIndex == 0)
				fillmod = Stretch.Fill;
			else if (cbLogoFitMode.SelectedIndex == 1)
				fillmod = Stretch.Uniform;
			else
				return;

			Log4NetUtil.ActionLogWriteToFile("E-015-M-0011");
			if (CurTable.IsUserMakeTable)
			{
				CurTable.LogoFillMode = fillmod;
				CurTable.SaveToFile();
				UpdateTableToServer();
			}
			else
			{
				if (CustomMessageBox.Show("사용자 목차양식으로 저장하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
				{
					if (!CurTable.IsUserMakeTable)
					{
						int MaxCount = 1;
						foreach (ContentsTable table in colTable)
						{
							table.IsDefaultTable = false;

							if (table.Name.IndexOf("사용자 목차양식") == 0)
							{
								string tableno = table.Name.Replace("사용자 목차양식", "");
								tableno = tableno.Trim();

								int tablenum;
								if (int.TryParse(tableno, out tablenum) && MaxCount <= tablenum)
									MaxCount = tablenum + 1;
							}
						}

						string newName = "사용자 목차양식 " + MaxCount.ToString();
						ContentsTable newTable = new ContentsTable(window, new Util().MakeGUID(), newName);

						CurTable.CopyToNewTable(newTable);
						newTable.IsDefaultTable = true;

						colTable.Add(newTable);
						newTable.LogoFillMode = fillmod;
						newTable.SaveToFile();

						RefreshINI();
						lbTable.SelectedIndex = colTable.Count - 1;
					}

					UpdateTableToServer();
				}
				else
					return;
			}

			LoadTables(true);
		}

		private void tbLogoHeight_LostFocus(object sender, RoutedEventArgs e)
		{
			// Empty text restores the stored height. Text that isn't an integer stays in the box
			// as typed and changes nothing.
			string height = tbLogoHeight.Text.Trim();

			if (height == null || height == "")
			{
				tbLogoHeight.Text = CurTable.MediaLogoHeight.ToString();
				return;
			}

			int nHeight = 0;
			if (int.TryParse(height, out nHeight))
			{
				// An unchanged value returns before any save or template fork.
				if (CurTable.MediaLogoHeight == nHeight)
					return;

				// Logo height must be between 5 and 100. Anything outside is reverted to the
				// stored value.
				if (nHeight < 5 || nHeight > 100)
				{
					tbLogoHeight.Text = CurTable.MediaLogoHeight.ToString();
					return;
				}

				if (CurTable.IsUserMakeTable)
				{
					CurTable.MediaLogoHeight = nHeight;
					CurTable.SaveToFile();
					UpdateTableToServer();
				}
				else
				{
					if (CustomMessageBox.Show("사용자 목차양식으로 저장하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
					{
						if (!CurTable.IsUserMakeTable)
						{
							int MaxCount = 1;
							foreach (ContentsTable table in colTable)
							{
								table.IsDefaultTable = false;

								if (table.Name.IndexOf("사용자 목차양식") == 0)
								{
									string tableno = table.Name.Replace("사용자 목차양식", "");
									tableno = tableno.Trim();

									int tablenum;
									if (int.TryParse(tableno, out tablenum) && MaxCount <= tablenum)
										MaxCount = tablenum + 1;
								}
							}

							string newName = "사용자 목차양식 " + MaxCount.ToString();
							ContentsTable newTable = new ContentsTable(window, new Util().MakeGUID(), newName);

							CurTable.CopyToNewTable(newTable);
							newTable.IsDefaultTable = true;

							colTable.Add(newTable);
							newTable.MediaLogoHeight = nHeight;
							newTable.SaveToFile();

							RefreshINI();
							lbTable.SelectedIndex = colTable.Count - 1;
						}

						UpdateTableToServer();
					}
					else
						return;
				}

				LoadTables(true);
			}
		}

		private void tbLogoHeight_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{

		}

		private void tbLogoHeight_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter runs the same checks as leaving the box. For a user table, a value saved on
			// Enter equals the stored one when focus later leaves, so the LostFocus handler
			// returns without saving again.
			if (e.Key == Key.Return)
			{
				string height = tbLogoHeight.Text.Trim();

				if (height == null || height == "")
				{
					tbLogoHeight.Text = CurTable.MediaLogoHeight.ToString();
					return;
				}

				int nHeight = 0;
				if (int.TryParse(height, out nHeight))
				{
					if (CurTable.MediaLogoHeight == nHeight)
						return;

					if (nHeight < 5 || nHeight > 100)
					{
						tbLogoHeight.Text = CurTable.MediaLogoHeight.ToString();
						return;
					}

					if (CurTable.IsUserMakeTable)
					{
						CurTable.MediaLogoHeight = nHeight;
						CurTable.SaveToFile();
						UpdateTableToServer();
					}
					else
					{
						if (CustomMessageBox.Show("사용자 목차양식으로 저장하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
						{
							if (!CurTable.IsUserMakeTable)
							{
								int MaxCount = 1;
								foreach (ContentsTable table in colTable)
								{
									table.IsDefaultTable = false;

									if (table.Name.IndexOf("사용자 목차양식") == 0)
									{
										string tableno = table.Name.Replace("사용자 목차양식", "");
										tableno = tableno.Trim();

										int tablenum;
										if (int.TryParse(tableno, out tablenum) && MaxCount <= tablenum)
											MaxCount = tablenum + 1;
									}
								}

								string newName = "사용자 목차양식 " + MaxCount.ToString();
								ContentsTable newTable = new ContentsTable(window, new Util().MakeGUID(), newName);

								CurTable.CopyToNewTable(newTable);
								newTable.IsDefaultTable = true;

								colTable.Add(newTable);
								newTable.MediaLogoHeight = nHeight;
								newTable.SaveToFile();

								RefreshINI();
								lbTable.SelectedIndex = colTable.Count - 1;
							}

							UpdateTableToServer();
						}
						else
							return;
					}

					LoadTables(true);
				}
			}
		}

		/// <summary>
		/// The width box follows the same rules as the height box, with a range of 5 to 300.
		/// </summary>
		private void tbLogoWidth_LostFocus(object sender, RoutedEventArgs e)
		{
			string width = tbLogoWidth.Text.Trim();

			if (width == null || width == "")
			{
				tbLogoWidth.Text = CurTable.MediaLogoWidth.ToString();
				return;
			}

			int nWidth = 0;
			if (int.TryParse(width, out nWidth))
			{
				if (CurTable.MediaLogoWidth == nWidth)
					return;

				// Logo width must be between 5 and 300. Anything outside is reverted to the stored
				// value.
				if (nWidth < 5 || nWidth > 300)
				{
					tbLogoWidth.Text = CurTable.MediaLogoWidth.ToString();
					return;
				}

				if (CurTable.IsUserMakeTable)
				{
					CurTable.MediaLogoWidth = nWidth;
					CurTable.SaveToFile();
					UpdateTableToServer();
				}
				else
				{
					if (CustomMessageBox.Show("사용자 목차양식으로 저장하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
					{
						if (!CurTable.IsUserMakeTable)
						{
							int MaxCount = 1;
							foreach (ContentsTable table in colTable)
							{
								table.IsDefaultTable = false;

								if (table.Name.IndexOf("사용자 목차양식") == 0)
								{
									string tableno = table.Name.Replace("사용자 목차양식", "");
									tableno = tableno.Trim();

									int tablenum;
									if (int.TryParse(tableno, out tablenum) && MaxCount <= tablenum)
										MaxCount = tablenum + 1;
								}
							}

							string newName = "사용자 목차양식 " + MaxCount.ToString();
							ContentsTable newTable = new ContentsTable(window, new Util().MakeGUID(), newName);

							CurTable.CopyToNewTable(newTable);
							newTable.IsDefaultTable = true;

							colTable.Add(newTable);
							newTable.MediaLogoWidth = nWidth;
							newTable.SaveToFile();

							RefreshINI();
							lbTable.SelectedIndex = colTable.Count - 1;
						}

						UpdateTableToServer();
					}
					else
						return;
				}

				LoadTables(true);
			}
		}

		private void tbLogoWidth_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{

		}

		/// <summary>
		/// Enter applies the width with the same checks as leaving the box.
		/// </summary>
		private void tbLogoWidth_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				string width = tbLogoWidth.Text.Trim();

				if (width == null || width == "")
				{
					tbLogoWidth.Text = CurTable.MediaLogoWidth.ToString();
					return;
				}

				int nWidth = 0;
				if (int.TryParse(width, out nWidth))
				{
					if (CurTable.MediaLogoWidth == nWidth)
						return;

					if (nWidth < 5 || nWidth > 300)
					{
						tbLogoWidth.Text = CurTable.MediaLogoWidth.ToString();
						return;
					}

					if (CurTable.IsUserMakeTable)
					{
						CurTable.MediaLogoWidth = nWidth;
						CurTable.SaveToFile();
						UpdateTableToServer();
					}
					else
					{
						if (CustomMessageBox.Show("사용자 목차양식으로 저장하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
						{
							if (!CurTable.IsUserMakeTable)
							{
								int MaxCount = 1;
								foreach (ContentsTable table in colTable)
								{
									table.IsDefaultTable = false;

									if (table.Name.IndexOf("사용자 목차양식") == 0)
									{
										string tableno = table.Name.Replace("사용자 목차양식", "");
										tableno = tableno.Trim();

										int tablenum;
										if (int.TryParse(tableno, out tablenum) && MaxCount <= tablenum)
											MaxCount = tablenum + 1;
									}
								}

								string newName = "사용자 목차양식 " + MaxCount.ToString();
								ContentsTable newTable = new ContentsTable(window, new Util().MakeGUID(), newName);

								CurTable.CopyToNewTable(newTable);
								newTable.IsDefaultTable = true;

								colTable.Add(newTable);
								newTable.MediaLogoWidth = nWidth;
								newTable.SaveToFile();

								RefreshINI();
								lbTable.SelectedIndex = colTable.Count - 1;
							}

							UpdateTableToServer();
						}
						else
							return;
					}

					LoadTables(true);
				}
			}
		}

		private void btnIndexCol_Click(object sender, RoutedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-018-B-0001");
			// The presets only fill the panel's two text boxes with a header name and a field
			// token such as "%%INDEX%%". Nothing is saved until the add or modify button is
			// pressed.
			tbColumnName.Text = "순서";
			tbColumnContent.Text = "%%INDEX%%";
		}

		private void btnTitleCol_Click(object sender, RoutedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-018-B-0002");
			tbColumnName.Text = "기사 제목";
			tbColumnContent.Text = "%%TITLE%%";
		}

		private void btnDateCol_Click(object sender, RoutedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-018-B-0003");
			tbColumnName.Text = "발행일";
			tbColumnContent.Text = "%%DATE%%";
		}

		private void btnMediaNameCol_Click(object sender, RoutedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-018-B-0004");
			tbColumnName.Text = "매체명";
			tbColumnContent.Text = "%%MEDIA%%";
		}

		private void btnCategoryCol_Click(object sender, RoutedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-018-B-0005");
			tbColumnName.Text = "카테고리";
			tbColumnContent.Text = "%%CATEGORY%%";
		}

		private void btnPageNameCol_Click(object sender, RoutedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-018-B-0006");
			tbColumnName.Text = "지면";
			tbColumnContent.Text = "%%PAGE%%";
		}

		private void btnPageIndexCol_Click(object sender, RoutedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-018-B-0007");
			tbColumnName.Text = "용지";
			tbColumnContent.Text = "%%PAPERPAGE%%";
		}

		private void btnReporterCol_Click(object sender, RoutedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-018-B-0008");
			tbColumnName.Text = "기자명";
			tbColumnContent.Text = "%%REPORTER%%";
		}

		private void btnMediaTypeCol_Click(object sender, RoutedEventArgs e)
		{
			tbColumnName.Text = "매체 구분";
			tbColumnContent.Text = "%%MEDIA_TYPE%%";
		}

		/// <summary>
		/// Applies the column panel. In add mode it splits the chosen column in two; in modify mode
		/// it renames the column and changes its first-row format. Empty name or content returns
		/// with the panel still open.
		/// </summary>
		private void btnAddColumn_Click(object sender, RoutedEventArgs e)
		{
			string Name = tbColumnName.Text;
			string Content = tbColumnContent.Text;

			if (Name == "" || Content == "")
				return;

			// Duplicate header names are rejected. In modify mode, the column being edited may
			// keep its own name, which is why the index is compared against CurColIndex.
			int index2 = 0;
			foreach (ContentsTableColumnHeader header in CurTable.colHeader)
			{
				if (header.HeaderText == Name)
				{
					if (IsColAddMode)
					{
						CustomMessageBox.Show("이미 같은 이름의 항목이 존재합니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Information, true);
						return;
					}
					else if (index2 != CurColIndex)
					{
						CustomMessageBox.Show("이미 같은 이름의 항목이 존재합니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Information, true);
						return;
					}
				}

				index2++;
			}

			// The panel closes only after the name has passed the duplicate check.
			ColumnAddnModifyGrid.Visibility = Visibility.Collapsed;

			Log4NetUtil.ActionLogWriteToFile("E-018-B-0011");
			if (IsColAddMode)
			{
				ContentsTableColumnHeader header = CurTable.colHeader[CurColIndex];
				// A new column takes half of the chosen column's width, so the total width doesn't
				// change. For example, a 300-unit column becomes two columns of 150.
				double width = header.HeaderWidth / 2;
				// The new header takes its font, colour, alignments and margin from the column
				// being split.
				ContentsTableColumnHeader newHeader = new ContentsTableColumnHeader(Name, width, header.HeaderFont, 0);
				// 폰트 색상
				newHeader.HeaderFontColor = header.HeaderFontColor;
				//가로 정렬
				newHeader.HeaderHAlign = header.HeaderHAlign;
				//여백
				newHeader.HeaderMargin = header.HeaderMargin;
				//세로 정렬
				newHeader.HeaderVAlign = header.HeaderVAlign;

				ContentsTableArticleCell cell = CurTable.colArticleCell[CurColIndex];
				// The new first-row cell takes the source cell's font, vertical alignment and text
				// colour.
				ContentsTableArticleCell newCell = new ContentsTableArticleCell(Content, width, cell.CellFont);

				newCell.CellVAlign = cell.CellVAlign;
				newCell.CellTextColor = cell.CellTextColor;

				// colArticleCell2nd must mirror colArticleCell one-to-one for indexed inserts.
				// When it is empty or out of step, it is rebuilt from the first-row cells, which
				// are shared references.
				if (CurTable.colArticleCell2nd.Count == 0 || CurTable.colArticleCell2nd.Count != CurTable.colArticleCell.Count)
				{
					CurTable.colArticleCell2nd.Clear();
					foreach (var _cell in CurTable.colArticleCell)
						CurTable.colArticleCell2nd.Add(_cell);
				}

				ContentsTableArticleCell cell2 = CurTable.colArticleCell2nd[CurColIndex];
				// The new second-row cell uses the first-row font but the second-row alignment and
				// colour.
				ContentsTableArticleCell newCell2 = new ContentsTableArticleCell(Content, width, cell.CellFont);

				newCell2.CellVAlign = cell2.CellVAlign;
				newCell2.CellTextColor = cell2.CellTextColor;

				if (CurTable.IsUserMakeTable)
				{
					// The chosen column is halved in all three lists before the new column is
					// inserted after it.
					CurTable.colHeader[CurColIndex].HeaderWidth = width;
					CurTable.colArticleCell[CurColIndex].CellWidth = width;
					CurTable.colArticleCell2nd[CurColIndex].CellWidth = width;

					// The three lists are inserted at the same index to keep header, first-row and
					// second-row cells aligned.
					CurTable.colHeader.Insert(CurColIndex + 1, newHeader);
					CurTable.colArticleCell.Insert(CurColIndex + 1, newCell);
					CurTable.colArticleCell2nd.Insert(CurColIndex + 1, newCell2);

					CurTable.SaveToFile();

					UpdateTableToServer();
					// A full reload shows the new column in the header strip.
					LoadTables();
				}
				else
				{
					int MaxCount = 1;
					foreach (ContentsTable table in colTable)
					{
						table.IsDefaultTable = false;

						if (table.Name.IndexOf("사용자 목차양식") == 0)
						{
							string tableno = table.Name.Replace("사용자 목차양식", "");
							tableno = tableno.Trim();

							int tablenum;
							if (int.TryParse(tableno, out tablenum) && MaxCount <= tablenum)
								MaxCount = tablenum + 1;
						}
					}

					string newName = "사용자 목차양식 " + MaxCount.ToString();
					ContentsTable newTable = new ContentsTable(window, new Util().MakeGUID(), newName);

					CurTable.CopyToNewTable(newTable);
					newTable.IsDefaultTable = true;

					colTable.Add(newTable);

					if (CurTable.colArticleCell2nd.Count == 0 || CurTable.colArticleCell2nd.Count != CurTable.colArticleCell.Count)
					{
						CurTable.colArticleCell2nd.Clear();
						foreach (var _cell in CurTable.colArticleCell)
							newTable.colArticleCell2nd.Add(_cell);
					}

					// The same split is applied to the copy at the same index, and the built-in
					// column keeps its width.
					newTable.colHeader[CurColIndex].HeaderWidth = width;
					newTable.colArticleCell[CurColIndex].CellWidth = width;
					newTable.colArticleCell2nd[CurColIndex].CellWidth = width;

					newTable.colHeader.Insert(CurColIndex + 1, newHeader);
					newTable.colArticleCell.Insert(CurColIndex + 1, newCell);
					newTable.colArticleCell2nd.Insert(CurColIndex + 1, newCell2);

					CurTableIndex = colTable.Count;
					CurTable = colTable[CurTableIndex - 1];
					newTable.SaveToFile();

					RefreshINI();
					lbTable.SelectedIndex = colTable.Count - 1;
					UpdateTableToServer();
					LoadTables();
				}
			}
			else
			{
				if (CurTable.IsUserMakeTable)
				{
					// Modify mode changes only the header text and the first-row format.
					CurTable.colHeader[CurColIndex].HeaderText = Name;
					CurTable.colArticleCell[CurColIndex].CellTextFormat = Content;

					CurTable.SaveToFile();

					UpdateTableToServer();
					LoadTables();
				}
				else
				{
					int MaxCount = 1;
					foreach (ContentsTable table in colTable)
					{
						table.IsDefaultTable = false;

						if (table.Name.IndexOf("사용자 목차양식") == 0)
						{
							string tableno = table.Name.Replace("사용자 목차양식", "");
							tableno = tableno.Trim();

							int tablenum;
							if (int.TryParse(tableno, out tablenum) && MaxCount <= tablenum)
								MaxCount = tablenum + 1;
						}
					}

					string newName = "사용자 목차양식 " + MaxCount.ToString();
					ContentsTable newTable = new ContentsTable(window, new Util().MakeGUID(), newName);

					CurTable.CopyToNewTable(newTable);
					newTable.IsDefaultTable = true;

					colTable.Add(newTable);

					if (CurTable.colArticleCell2nd.Count == 0 || CurTable.colArticleCell2nd.Count != CurTable.colArticleCell.Count)
					{
						CurTable.colArticleCell2nd.Clear();
						foreach (var _cell in CurTable.colArticleCell)
							newTable.colArticleCell2nd.Add(_cell);
					}

					// The copy receives the new name and format at the same index.
					newTable.colHeader[CurColIndex].HeaderText = Name;
					newTable.colArticleCell[CurColIndex].CellTextFormat = Content;

					CurTableIndex = colTable.Count;
					CurTable = colTable[CurTableIndex - 1];
					newTable.SaveToFile();

					RefreshINI();
					lbTable.SelectedIndex = colTable.Count - 1;
					UpdateTableToServer();
					LoadTables();
				}
			}

			// Cleared so a later save can't reuse the old column.
			CurColIndex = -1;
		}

		private void btnCancelColumn_Click(object sender, RoutedEventArgs e)
		{
			// Cancel discards the panel's text and the chosen column.
			ColumnAddnModifyGrid.Visibility = Visibility.Collapsed;
			CurColIndex = -1;
		}

		private void chkEnableMediaSort_Click(object sender, RoutedEventArgs e)
		{
			if (CurTable == null)
				return;

			bool enableMediaSort = (bool)chkEnableMediaSort.IsChecked;
			Log4NetUtil.ActionLogWriteToFile("E-015-B-0014");
			if (CurTable.IsUserMakeTable)
			{
				CurTable.EnableMediaSort = enableMediaSort;
				CurTable.SaveToFile();
				UpdateTableToServer();
			}
			else
			{
				if (CustomMessageBox.Show("사용자 목차양식으로 저장하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
				{
					if (!CurTable.IsUserMakeTable)
					{
						int MaxCount = 1;
						foreach (ContentsTable table in colTable)
						{
							table.IsDefaultTable = false;

							if (table.Name.IndexOf("사용자 목차양식") == 0)
							{
								string tableno = table.Name.Replace("사용자 목차양식", "");
								tableno = tableno.Trim();

								int tablenum;
								if (int.TryParse(tableno, out tablenum) && MaxCount <= tablenum)
									MaxCount = tablenum + 1;
							}
						}

						string newName = "사용자 목차양식 " + MaxCount.ToString();
						ContentsTable newTable = new ContentsTable(window, new Util().MakeGUID(), newName);

						CurTable.CopyToNewTable(newTable);
						newTable.IsDefaultTable = true;

						colTable.Add(newTable);
						newTable.EnableMediaSort = enableMediaSort;
						newTable.SaveToFile();

						RefreshINI();
						lbTable.SelectedIndex = colTable.Count - 1;
					}

					UpdateTableToServer();
				}
				else
					return;
			}

			LoadTables(true);
		}

		private void chkEnableSameMediaHide_Click(object sender, RoutedEventArgs e)
		{
			if (CurTable == null)
				return;

			bool enableSameMediaHide = (bool)chkEnableSameMediaHide.IsChecked;
			Log4NetUtil.ActionLogWriteToFile("E-015-B-0015");
			if (CurTable.IsUserMakeTable)
			{
				CurTable.EnableSameMediaHide = enableSameMediaHide;
				CurTable.SaveToFile();
				UpdateTableToServer();
			}
			else
			{
				if (CustomMessageBox.Show("사용자 목차양식으로 저장하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
				{
					if (!CurTable.IsUserMakeTable)
					{
						int MaxCount = 1;
						foreach (ContentsTable table in colTable)
						{
							table.IsDefaultTable = false;

							if (table.Name.IndexOf("사용자 목차양식") == 0)
							{
								string tableno = table.Name.Replace("사용자 목차양식", "");
								tableno = tableno.Trim();

								int tablenum;
								if (int.TryParse(tableno, out tablenum) && MaxCount <= tablenum)
									MaxCount = tablenum + 1;
							}
						}

						string newName = "사용자 목차양식 " + MaxCount.ToString();
						ContentsTable newTable = new ContentsTable(window, new Util().MakeGUID(), newName);

						CurTable.CopyToNewTable(newTable);
						newTable.IsDefaultTable = true;

						colTable.Add(newTable);
						newTable.EnableSameMediaHide = enableSameMediaHide;
						newTable.SaveToFile();

						RefreshINI();
						lbTable.SelectedIndex = colTable.Count - 1;
					}

					UpdateTableToServer();
				}
				else
					return;
			}

			LoadTables(true);
		}

		private void tbLogoHeight_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-015-M-0012");
		}

		private void tbLogoWidth_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-015-M-0013");
		}

		private void tbColumnName_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-018-M-0009");
		}

		private void tbColumnContent_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			Log4NetUtil.ActionLogWriteToFile("E-018-M-0010");
		}

		/// <summary>
		/// Opens the margin dialog with the current margins and applies any change, rescaling the
		/// columns when the left or right margin changed.
		/// </summary>
		private void btnTableMarginSet_Click(object sender, RoutedEventArgs e)
		{
			if (CurTable == null)
				return;

			// Casting to int drops any fraction; for example, 50.7 becomes 50.
			int left = (int)CurTable.TableMargin.Left;
			int top = (int)CurTable.TableMargin.Top;
			int right = (int)CurTable.TableMargin.Right;
			int bottom = (int)CurTable.TableMargin.Bottom;

			ScrapContentsTableMarginSetWindow wnd = new ScrapContentsTableMarginSetWindow(left, top, right, bottom);
			wnd.Owner = this;

			if (wnd.ShowDialog() == true)
			{
				int newLeft = wnd.left;
				int newTop = wnd.top;
				int newRight = wnd.right;
				int newBottom = wnd.bottom;

				// Nothing is saved if all four values are unchanged.
				if (left != newLeft || top != newTop || right != newRight || bottom != newBottom)
				{
					int alter = 0;

					if (left != newLeft || right != newRight)
					{
						// alter is non-zero only when the horizontal margins change. Top and
						// bottom margins don't affect column widths.
						alter = newLeft - left + (newRight - right);
					}

					if (CurTable.IsUserMakeTable)
					{
						CurTable.TableMargin = new Thickness(newLeft, newTop, newRight, newBottom);

						if (alter != 0)
						{
							// Column widths are rescaled to the new content width and rounded to
							// 0.1. Any rounding remainder goes to the first column. For example,
							// margins 50/50 give 900; changing to 100/100 gives 800, a rate of
							// 0.889. Three columns of 300 become 266.7 each, totalling 800.1, so
							// the first column becomes 266.6.
							int oldContentWidth = 1000 - left - right;
							int newContentWidth = 1000 - newLeft - newRight;

							double rate = (double)newContentWidth / (double)oldContentWidth;

							double totalWidth = 0;
							foreach (ContentsTableColumnHeader colHeader in CurTable.colHeader)
							{
								colHeader.HeaderWidth = Math.Round(colHeader.HeaderWidth * rate, 1);
								totalWidth += colHeader.HeaderWidth;
							}

							if (totalWidth != newContentWidth)
							{
								CurTable.colHeader[0].HeaderWidth += (newContentWidth - totalWidth);
							}

							// The cell widths are copied from the headers so all three lists
							// agree.
							for (int i = 0; i < CurTable.colHeader.Count; i++)
							{
								// For this loop, the cell lists must be at least as long as
								// colHeader.
								CurTable.colArticleCell[i].CellWidth = CurTable.colHeader[i].HeaderWidth;
								CurTable.colArticleCell2nd[i].CellWidth = CurTable.colHeader[i].HeaderWidth;
							}
						}

						CurTable.SaveToFile();
						UpdateTableToServer();
					}
					else
					{
						if (CustomMessageBox.Show("사용자 목차양식으로 저장하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
						{
							if (!CurTable.IsUserMakeTable)
							{
								int MaxCount = 1;
								foreach (ContentsTable table in colTable)
								{
									table.IsDefaultTable = false;

									if (table.Name.IndexOf("사용자 목차양식") == 0)
									{
										string tableno = table.Name.Replace("사용자 목차양식", "");
										tableno = tableno.Trim();

										int tablenum;
										if (int.TryParse(tableno, out tablenum) && MaxCount <= tablenum)
											MaxCount = tablenum + 1;
									}
								}

								string newName = "사용자 목차양식 " + MaxCount.ToString();
								ContentsTable newTable = new ContentsTable(window, new Util().MakeGUID(), newName);

								CurTable.CopyToNewTable(newTable);
								newTable.IsDefaultTable = true;

								colTable.Add(newTable);

								// The copy receives the new margins and the same rescaling, while
								// the built-in table keeps its values.
								newTable.TableMargin = new Thickness(newLeft, newTop, newRight, newBottom);

								if (alter != 0)
								{
									int oldContentWidth = 1000 - left - right;
									int newContentWidth = 1000 - newLeft - newRight;

									double rate = (double)newContentWidth / (double)oldContentWidth;

									double totalWidth = 0;
									foreach (ContentsTableColumnHeader colHeader in newTable.colHeader)
									{
										colHeader.HeaderWidth = Math.Round(colHeader.HeaderWidth * rate, 1);
										totalWidth += colHeader.HeaderWidth;
									}

									if (totalWidth != newContentWidth)
									{
										newTable.colHeader[0].HeaderWidth += (newContentWidth - totalWidth);
									}

									for (int i = 0; i < newTable.colHeader.Count; i++)
									{
										newTable.colArticleCell[i].CellWidth = newTable.colHeader[i].HeaderWidth;
										newTable.colArticleCell2nd[i].CellWidth = newTable.colHeader[i].HeaderWidth;
									}
								}

								newTable.SaveToFile();

								RefreshINI();
								lbTable.SelectedIndex = colTable.Count - 1;
							}

							UpdateTableToServer();
						}
						else
							return;
					}

					// Only the canvas is redrawn, so the header strip's margins and widths follow
					// at the next full reload or size change.
					LoadTables(true);
				}
			}
		}
	}
}
