/*
 * A dialog that lists the saved text box templates it is given, lets the user pick one, delete one
 * or clear them all, and reports the choice through Tag, DialogResult and IsCancel. Templates are
 * stored in a per-user INI "Setting" file, keyed by the ID taken from the owning MainWindow, as
 * numbered "UserTemplate.N" entries plus a "UserTemplateCount" entry. Deleting rewrites every
 * entry from the remaining collection, so indices stay contiguous from 0. Picking a template
 * stores it in Tag with DialogResult true. "New text box" and cancel both set DialogResult false
 * and differ only in IsCancel.
 */
namespace TelriTix {
    using System;

    using System.Collections.Generic;

    using DevExpress.Xpf.Core;

    using System.Collections.ObjectModel;
    using System.Data;

    using System.Windows;
    using System.Windows.Controls;

    using System.Windows.Input;
    using System.Windows.Media;

    using System.ComponentModel;

    /// <summary>
    /// EditorTextblockTemplate.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EditorTextblockTemplate : System.Windows.Window, INotifyPropertyChanged {
        /// <summary>
        /// Supplies ui.strID, which selects the user's INI file in the delete and reset handlers.
        /// </summary>
        private MainWindow window = null;
        private ObservableCollection<TemplateTextboxInfo> _colTemplate = new ObservableCollection<TemplateTextboxInfo>();
        /// <summary>
        /// Starts true, so closing the window any other way reads as a cancel. The caller needs
        /// this flag to tell cancel apart from "new text box", because both leave DialogResult
        /// false.
        /// </summary>
        public bool IsCancel = true;

        public EditorTextblockTemplate(ObservableCollection<TemplateTextboxInfo> _data, MainWindow _window) {
            try {
                Theme theme16_1 = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1");
                theme16_1.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, theme16_1);
            } catch(Exception ex) {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            // Set before InitializeComponent so the XAML bindings resolve against this window's
            // properties.
            this.DataContext = this;
            InitializeComponent( );

            // Assigns the caller's collection instance rather than a copy, so removals and clears
            // made here are visible to the caller too.
            colTemplate = _data;
            window = _window;
        }

        #region PROPERTY
        public ObservableCollection<TemplateTextboxInfo> colTemplate {
            get { return _colTemplate; }
            set {
                _colTemplate = value;
                OnPropertyChanged("colTemplate");
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propName) {
            if(PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
        #region EVENT

        private void btn_delete_Click(object sender, RoutedEventArgs e) {
            if(CustomMessageBox.Show("삭제 하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes) {
                // Expects the delete button's Tag to hold its ListViewItem, whose DataContext is
                // the template to remove; any other Tag makes this cast fail.
                TemplateTextboxInfo _info = (TemplateTextboxInfo)((sender as Button).Tag as ListViewItem).DataContext;

                INI iniEditor = new INI("Setting", window.ui.strID);
                string strCount = iniEditor.GetString("TextBox", "UserTemplateCount");

                // Runs only when the count entry is non-empty; otherwise neither the INI nor the
                // list is touched.
                if(!strCount.CompareTo("").Equals(0)) {
                    Log4NetUtil.ActionLogWriteToFile("E-021-B-0002");

                    int nCount = int.Parse(strCount);

                    // Every old entry is deleted before rewriting, because removing one template
                    // shifts the positions of those after it. Example: with 3 templates, deleting
                    // the second removes keys 0 to 2, then writes the remaining two as keys 0 and
                    // 1 with a count of 2.
                    for(int i = 0; i < nCount; i++) {
                        iniEditor.DelString("TextBox", "UserTemplate." + i.ToString( ));
                    }

                    colTemplate.Remove(_info);

                    for(int i = 0; i < colTemplate.Count; i++) {
                        string strData = "";

                        // Sixteen fields joined by '*'. The template's new position i is written
                        // as the ninth field, between dtCreate and nHorAlignMode.
                        strData = colTemplate[i].strText + "*"
                            + colTemplate[i].strFont + "*"
                            + colTemplate[i].dFontSize.ToString( ) + "*"
                            + colTemplate[i].bBold.ToString( ) + "*"
                            + colTemplate[i].bItalic.ToString( ) + "*"
                            + colTemplate[i].bUnderline.ToString( ) + "*"
                            + colTemplate[i].fontColor.ToString( ) + "*"
                            + colTemplate[i].dtCreate.ToString( ) + "*"
                            + i.ToString( ) + "*"
                            + colTemplate[i].nHorAlignMode.ToString( ) + "*"
                            + colTemplate[i].nVerAlignMode.ToString( ) + "*"
                            + colTemplate[i].Bound.ToString( ) + "*"
                            + colTemplate[i].dTextBoxPositionX.ToString( ) + "*"
                            + colTemplate[i].dTextBoxPositionY.ToString( ) + "*"
                            + colTemplate[i].borderColor.ToString( ) + "*"
                            + colTemplate[i].dBorderThickness.ToString( );

                        iniEditor.SetString("TextBox", "UserTemplate." + i.ToString( ), strData);
                    }

                    iniEditor.SetString("TextBox", "UserTemplateCount", colTemplate.Count.ToString( ));
                }
            }
        }

        private void ListViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
            // A double-click with nothing selected does nothing.
            if(!lvTemplate.SelectedIndex.Equals(-1)) {
                Log4NetUtil.ActionLogWriteToFile("E-021-M-0005");
                // Tag carries the chosen TemplateTextboxInfo back to the caller, which reads it
                // after ShowDialog returns true.
                this.Tag = lvTemplate.SelectedItem;
                this.DialogResult = true;

                IsCancel = false;

                Close( );
            }
        }

        private void btnAddTemplate_Click(object sender, RoutedEventArgs e) {

            if(lvTemplate.SelectedIndex.Equals(-1)) {
                CustomMessageBox.Show("용지에 적용할 템플릿을 선택해야 합니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Exclamation, true);
                return;
            }

            Log4NetUtil.ActionLogWriteToFile("E-021-B-0004");
            this.Tag = lvTemplate.SelectedItem;
            this.DialogResult = true;

            IsCancel = false;

            Close( );
        }

        private void btnNewTextBox_Click(object sender, RoutedEventArgs e) {
            Log4NetUtil.ActionLogWriteToFile("E-021-B-0006");
            // DialogResult false with IsCancel false means "create a new text box" rather than
            // "cancel".
            this.DialogResult = false;

            IsCancel = false;

            Close( );
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            this.DialogResult = false;

            IsCancel = true;

            Close( );

        }

        private void btnReset_Click(object sender, RoutedEventArgs e) {
            if(CustomMessageBox.Show("초기화 하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes) {
                INI iniEditor = new INI("Setting", window.ui.strID);
                string strCount = iniEditor.GetString("TextBox", "UserTemplateCount");

                // As with delete, an empty count entry leaves everything unchanged and keeps the
                // dialog open.
                if(!strCount.CompareTo("").Equals(0)) {
                    Log4NetUtil.ActionLogWriteToFile("E-021-B-0003");
                    int nCount = int.Parse(strCount);

                    for(int i = 0; i < nCount; i++) {
                        iniEditor.DelString("TextBox", "UserTemplate." + i.ToString( ));
                    }

                    iniEditor.SetString("TextBox", "UserTemplateCount", "0");
                    // Clears the shared collection as well, so the caller's list empties together
                    // with the INI entries.
                    colTemplate.Clear( );

                    this.DialogResult = false;

                    IsCancel = true;

                    Close( );
                }
            }
        }
        #endregion

        private void lvTemplate_Loaded(object sender, RoutedEventArgs e) {
            if(colTemplate.Count > 0) {
                // Preselects the first template so the add button works without an explicit click;
                // an empty list leaves the selection at -1.
                lvTemplate.SelectedIndex = 0;
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e) {
            if(e.Key == Key.Escape) {
                // Escape behaves exactly like the cancel button.
                this.DialogResult = false;

                IsCancel = true;

                Close( );
            }

        }
    }

    /// <summary>
    /// A plain data holder with no change notification, so editing a property after the item is
    /// shown does not refresh its bindings.
    /// </summary>
    public class TemplateTextboxInfo {
        public TemplateTextboxInfo() {
        }

        private double _dTextBoxPositionX = 0;
        private double _dTextBoxPositionY = 0;

        public string uniqueKey { get; set; }
        public string strText { get; set; }
        public string strFont { get; set; }
        public double dFontSize { get; set; }
        public bool bBold { get; set; }
        public bool bItalic { get; set; }
        public bool bUnderline { get; set; }

        public int nHorAlignMode { get; set; }

        public int nVerAlignMode { get; set; }

        public Size Bound { get; set; }
        public DateTime dtCreate { get; set; }
        /// <summary>
        /// A read-only display form of dtCreate with a fixed year-month-day pattern and a 24-hour
        /// clock.
        /// </summary>
        public string strCreateDateTime { get { return dtCreate.ToString("yyyy-MM-dd HH:mm:ss"); } }
        public Color fontColor { get; set; }
        public Color borderColor { get; set; }
        public double dBorderThickness { get; set; }
        public double dTextBoxPositionX {
            get { return _dTextBoxPositionX; }
            set {
                _dTextBoxPositionX = value;
            }
        }
        public double dTextBoxPositionY {
            get { return _dTextBoxPositionY; }
            set {
                _dTextBoxPositionY = value;
            }
        }
    }
}
