/*
 * Dialog that edits a contents table's raw definition text and saves it back into the table's
 * archive. Load unpacks the table's .taz archive into the table's working folder, shows its .tab
 * file in the editor and keeps the original text. Save rewrites the .tab, zips the whole working
 * folder into the save folder, and asks the parent window to upload and reload its tables. A
 * user-made table is edited in place, while a stock template is cloned into a new user table under
 * a fresh GUID. The path fields that Load sets are reused by Save, which redirects them for stock
 * tables.
 */
using DevExpress.Xpf.Core;
using Ionic.Zip;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Xml;

namespace TelriTix
{
    /// <summary>
    /// ContentsTableEditDialog.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ContentsTableEditDialog : Window
    {
        private MainWindow _window;
        private ScrapContensTableEditWindow _parent;
        private ContentsTable _curTable;

        private string strFileName = "";
        private string strTableFileName = "";
        private string strSaveFolder = "";
        private string strTempFolder = "";
        private string strOldTableContent = "";

        public ContentsTableEditDialog(MainWindow window, ContentsTable curTable, ScrapContensTableEditWindow parent)
        {
            try
            {
                // A failure here is only traced, and the dialog still opens.
                ThemeManager.SetTheme(this, new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null) { AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1" });
            }
            catch (Exception err)
            {
                Trace.WriteLine(err.Message);
            }
            InitializeComponent();
            _window = window;
            _parent = parent;

            // Load needs _window for its paths and LocationChange reads _parent's size, so both
            // fields are set before these calls.
            Load(curTable);
            LocationChange();
        }

        public void LocationChange()
        {
            // Places the dialog at the parent's right edge, pulled left by half of the parent's
            // width beyond its minimum. For example, Left 100, ActualWidth 800, Width 800 and
            // MinWidth 600 give 100 + 800 - 100 = 800.
            Left = _parent.Left + _parent.ActualWidth - ((_parent.Width - _parent.MinWidth)/2);
            Top = _parent.Top;
        }

        public void Load(ContentsTable curTable)
        {
            _curTable = curTable;
            strFileName = _curTable.TableID + ".taz";
            strTableFileName = _curTable.TableID + ".tab";
            strSaveFolder = _window.li.strTablePath + Path.DirectorySeparatorChar + _window.ui.strID;
            strTempFolder = _curTable.CurTableFolder;

            // A stock table is read from the shared template folder, and Save later points its
            // output at the per-user folder instead.
            if (!_curTable.IsUserMakeTable)
            {
                strSaveFolder = _window.li.strTableTemplatePath;
            }

            if(File.Exists(strSaveFolder + Path.DirectorySeparatorChar + strFileName))
            {
                using (ZipFile zip = ZipFile.Read(strSaveFolder + Path.DirectorySeparatorChar + strFileName))
                {
                    foreach (ZipEntry e in zip)
                    {
                        // Every entry is extracted over any file of the same name already in the
                        // working folder.
                        e.ExtractWithPassword(strTempFolder, ExtractExistingFileAction.OverwriteSilently, "TABLE_ARCHIVE_PASSWORD");
                    }
                }

                if (File.Exists(strTempFolder + Path.DirectorySeparatorChar + strTableFileName))
                {
                    FileStream f = new FileStream(strTempFolder + Path.DirectorySeparatorChar + strTableFileName, FileMode.OpenOrCreate, FileAccess.Read);
                    StreamReader sr = new StreamReader(f);
                    tbEdit.Text = sr.ReadToEnd();
                    f.Close();
                    sr.Close();

                    // Kept so btnSave_Click can tell whether the text was edited. If the archive
                    // exists but yields no .tab file, the editor and the save button keep their
                    // current state.
                    strOldTableContent = tbEdit.Text;

                    tbEdit.IsEnabled = true;
                    btnSave.IsEnabled = true;
                }
            }
            else
            {
                tbEdit.Text = "불러오기 실패 - 파일이 존재하지 않습니다. (파일 이름 매칭 실패)";
                tbEdit.IsEnabled = false;
                btnSave.IsEnabled = false;
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // A user table is saved only when its text has changed. A stock table is always
            // cloned, even when it is unedited.
            if (!strOldTableContent.Equals(tbEdit.Text) || !_curTable.IsUserMakeTable)//사용자텍스트가 있으면서 편집이 안된 템플릿사용시 복제로 덮어쓰기
            {
                try
                {
                    // The text is cut at the Name and TableID tags so that those two values can be
                    // replaced by the table's own. With
                    // "<T><Name>A</Name>\n<TableID>B</TableID></T>" the pieces are "<T>", "A",
                    // "\n", "B" and "</T>", and pieces 0, 2 and 4 are kept around the new values.
                    // Text that yields fewer than five pieces throws and ends in the generic
                    // failure message.
                    string[] split_str = { "<Name>", "</Name>", "<TableID>", "</TableID>" };
                    var split_data = tbEdit.Text.Split(split_str, StringSplitOptions.RemoveEmptyEntries);

                    if (_curTable.IsUserMakeTable)
                    {
                        // The table's working folder may have changed since Load, so the current
                        // one is used.
                        if (!strTempFolder.Equals(_curTable.CurTableFolder))
                        {
                            strTempFolder = _curTable.CurTableFolder;
                        }

                        if (!Directory.Exists(strTempFolder))
                        {
                            Directory.CreateDirectory(strTempFolder);
                        }
                        if (!Directory.Exists(strTempFolder + Path.DirectorySeparatorChar + "Image"))
                        {
                            Directory.CreateDirectory(strTempFolder + Path.DirectorySeparatorChar + "Image");
                        }

                        if (!Directory.Exists(strSaveFolder))
                        {
                            Directory.CreateDirectory(strSaveFolder);
                        }

                        StreamWriter sw = new StreamWriter(strTempFolder + Path.DirectorySeparatorChar + strTableFileName, false, Encoding.UTF8);
                        // Any Name or TableID typed into the editor is discarded here, because the
                        // written file always carries _curTable's current values.
                        string str = split_data[0] + split_str[0] + _curTable.Name + split_str[1] + split_data[2] + split_str[2] + _curTable.TableID + split_str[3] + split_data[4];
                        sw.WriteLine(str);
                        sw.Flush();
                        sw.Close();

                        // The table is reloaded from the written file and the parent is refreshed,
                        // so both show the edit.
                        _curTable.LoadFromXML(strTempFolder + Path.DirectorySeparatorChar + strTableFileName);
                        _parent.EditSaveRefreshFunc();
                    }
                    else//스톡인 경우 STOCK+ # 테이블로 복제및 리프레시
                    {
                        // The path fields are redirected to the new GUID so that the zip step
                        // after the try block packs the new table's folder into the per-user save
                        // folder, not into the template folder.
                        string newUserTableName = _parent.NewUserMakeTableName();
                        string tacGUID = new Util().MakeGUID();
                        strTempFolder = _window.li.strTempPath + Path.DirectorySeparatorChar + tacGUID;
                        strSaveFolder = _window.li.strTablePath + Path.DirectorySeparatorChar + _window.ui.strID;
                        strFileName = tacGUID + ".taz";
                        strTableFileName = tacGUID + ".tab";

                        ContentsTable newTable = new ContentsTable(_window, tacGUID, newUserTableName);
                        _curTable.CopyToNewTable(newTable);
                        newTable.IsDefaultTable = true;
                        newTable.SaveToFile();

                        _parent.EditSaveRefreshFunc(newTable, true);
                        // The editor text is rebuilt with the new name and GUID and written as the
                        // new table's .tab file, and _curTable is then reloaded from that file.
                        tbEdit.Text = split_data[0] + split_str[0] + newUserTableName + split_str[1] + split_data[2] + split_str[2] + tacGUID + split_str[3] + split_data[4];

                        StreamWriter sw = new StreamWriter(strTempFolder + Path.DirectorySeparatorChar + strTableFileName, false, Encoding.UTF8);
                        sw.WriteLine(tbEdit.Text);
                        sw.Flush();
                        sw.Close();

                        _curTable.LoadFromXML(strTempFolder + Path.DirectorySeparatorChar + strTableFileName);
                    }
                }
                catch (XmlException)
                {
                    // Each handler returns when the box answers OK, which skips the zip step and
                    // the server update below.
                    if (CustomMessageBox.Show("저장에 실패하였습니다. - 형식 오류 -", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error, true) == MessageBoxResult.OK)
                    {
                        return;
                    }
                }
                catch (IOException)
                {
                    if (CustomMessageBox.Show("저장에 실패하였습니다. - 파일 오류 -", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error, true) == MessageBoxResult.OK)
                    {
                        return;
                    }
                }
                catch (Exception)
                {
                    if (CustomMessageBox.Show("저장에 실패하였습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error, true) == MessageBoxResult.OK)
                    {
                        return;
                    }
                }

                // The whole working folder, including the Image subfolder, goes into the archive.
                // Nothing is zipped when the .tab file is absent, but the upload and reload below
                // still run.
                if (File.Exists(strTempFolder + Path.DirectorySeparatorChar + strTableFileName))
                {
                    using (ZipFile zip = new ZipFile())
                    {
                        zip.AddDirectory(strTempFolder);
                        zip.Save(strSaveFolder + Path.DirectorySeparatorChar + strFileName);
                    }
                }

                _parent.EditTableUpdateToServer();
                _parent.LoadTables();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Clearing _parent.TableEdit lets the parent see that no edit dialog is open. The
            // other fields are set to null so the closed dialog holds no references.
            _window = null;
            _parent.TableEdit = null;
            _parent = null;
            _curTable = null;
        }
    }
}
