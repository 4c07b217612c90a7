/*
 * Lets the user pick a save type (the table, custom and custom-format radios, or CSV) and the
 * columns to export, writing the choices straight into the main window's setting object. The
 * constructor finds the MainWindow, and the host then calls PostInit and sets ParentDlg. ParentDlg
 * must be set before the window loads, because Loaded subscribes to the parent dialog's filter
 * changes and then restores the saved checkboxes. Filter changes and radio clicks show, hide and
 * enable the option groups. Checkbox clicks rebuild the "|"-separated "name◆content" column
 * strings that CheckItems reads back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System;
using System.ComponentModel;

namespace TelriTix.WpfCustomFileDialog
{
    /// <summary>
    /// ExcelSaveOptionControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ExcelSaveOptionControl : Window,ISaveDialog, IWindowExt, INotifyPropertyChanged
    {
        /// <summary>
        /// First MainWindow found in the application's window list at construction; every handler
        /// reads and writes its setting through this reference.
        /// </summary>
        MainWindow window;

        bool _bEnabled = false;
        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged, so bindings
        /// resolved through DataContext refresh.
        /// </summary>
        public bool bEnabled
        {
            get { return _bEnabled; }
            set { _bEnabled = value; OnPropertyChanged("bEnabled"); }
        }

        bool _bEnableCustomExcelFormat = false;
        public bool bEnableCustomExcelFormat
        {
            get { return _bEnableCustomExcelFormat; }
            set { _bEnableCustomExcelFormat = value; OnPropertyChanged("bEnableCustomExcelFormat"); }
        }

        HwndSource _source;
        public HwndSource Source
        {
            set
            {
                _source = value;
            }
        }
        IFileDlgExt _parentDlg;
        public IFileDlgExt ParentDlg
        {
            set { _parentDlg = value; }
        }

        /// <summary>
        /// Stored through ISaveDialog.nParentType; it selects which action-log code the column
        /// handlers write.
        /// </summary>
        int _nParentType;

        /// <summary>
        /// Copy of the parent type taken in PostInit; the filter handler shows the save-type radios
        /// only when it is 0.
        /// </summary>
        public int parentExcelDlg;
                
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string id)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(id));
        }

        /// <summary>
        /// Height and Width are NaN when not set, so the comparison fails and the offered bounds
        /// are used; only explicit positive sizes override them.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            if (this.Height > 0 && this.Width > 0)
            {
                arrangeBounds.Height = this.Height;
                arrangeBounds.Width = this.Width;
            }
            return base.ArrangeOverride(arrangeBounds);
        }

        public ExcelSaveOptionControl()
        {
            InitializeComponent();
            // Bindings resolve against this window's own properties, such as bEnabled and nType.
            DataContext = this;

            // If no MainWindow is open, window stays null and the setting read below throws
            // NullReferenceException.
            foreach (Window wd in Application.Current.Windows)
            {
                if (wd is MainWindow)
                {
                    window = wd as MainWindow;
                    break;
                }
            }

            if (window.setting.bEnableExSubTitleMode == true)
            {
                cbSubTitle.Content = "대제목/소제목 포함";
            }
        }

        /// <summary>
        /// Starts at 1, matching the table radio; the radio handlers set it to 1, 2 or 3 together
        /// with setting.nExcelSaveType.
        /// </summary>
        int _nType = 1;
        public int nType
        {
            get
            {
                return _nType;
            }
            set
            {
                _nType = value;
                OnPropertyChanged("nType");
            }
        }

        public int ExcelFilter = 1;
        Grid ISaveDialog.gridOption { get { return gridOption; } }
        int ISaveDialog.nParentType { get { return _nParentType; } set { _nParentType = value; } }

        /// <summary>
        /// When parentExcelDlg is 0, this first resets to a baseline: all save-type radios shown,
        /// table checked, gb_user1 shown and gb_user2 hidden. Index 1 then clears isCSVSave and
        /// restores the stored save type, index 2 sets isCSVSave and leaves only gb_user2 of the
        /// column groups, and any other index hides the whole option grid. For other parent types
        /// the radios stay hidden, and index 1 versus any other index picks gb_user1 or gb_user2.
        /// </summary>
        private void _parentDlg_EventFilterChanged(IFileDlgExt sender, int index)
        {
            if (parentExcelDlg == 0)
            {
                // Casts Application.Current.MainWindow instead of using window, so the
                // application's main window must itself be a MainWindow or the cast throws; this
                // path only shows the custom-format radio and never hides it.
                if (((MainWindow)Application.Current.MainWindow).setting.bEnableCustomExcelFormat == true)
                {
                    this.rbSaveCustomExcelFormat.Visibility = Visibility.Visible;
                    rbSaveCustomExcelFormat.IsEnabled = true;
                }
                this.rbSaveTable.Visibility = Visibility.Visible;
                this.rbCustom.Visibility = Visibility.Visible;
                this.spSubTitle.Visibility = Visibility.Visible;
                this.gb_user1.Visibility = Visibility.Visible;
                this.gb_user2.Visibility = Visibility.Collapsed;
                rbSaveTable.IsEnabled = true;
                rbCustom.IsEnabled = true;
                rbSaveTable.IsChecked = true;

                if (index == 1)
                {
                    window.setting.isCSVSave = false;
                    gridOption.Visibility = Visibility.Visible;
                    // A stored save type outside 1..3, such as 4, matches no branch and keeps the
                    // baseline with the table radio checked.
                    if (window.setting.nExcelSaveType == 1)
                    {
                        rbSaveTable.IsChecked = true;
                        rbCustom.IsEnabled = true;
                        cbSubTitle.IsEnabled = false;
                        gb_user1.IsEnabled = false;
                        this.cbStatistic.Visibility = Visibility.Collapsed;
                    }
                    else if (window.setting.nExcelSaveType == 2)
                    {
                        rbSaveTable.IsEnabled = true;
                        rbCustom.IsChecked = true;
                        rbCustom.IsEnabled = true;
                        rbSaveTable.Visibility = Visibility.Visible;
                        rbCustom.Visibility = Visibility.Visible;
                        cbSubTitle.IsEnabled = true;
                        gb_user1.Visibility = Visibility.Visible;
                        gb_user2.Visibility = Visibility.Collapsed;
                        this.cbStatistic.Visibility = Visibility.Visible;

                    }
                    else if (window.setting.nExcelSaveType == 3)
                    {
                        rbSaveCustomExcelFormat.IsChecked = true;
                        rbSaveTable.IsEnabled = true;
                        rbCustom.IsEnabled = true;
                        cbSubTitle.IsEnabled = false;
                        gb_user1.IsEnabled = false;
                        this.cbStatistic.Visibility = Visibility.Collapsed;
                    }
                }
                else if (index == 2)
                {
                    window.setting.isCSVSave = true;
                    gridOption.Visibility = Visibility.Visible;
                    rbCustom.IsChecked = true;
                    rbSaveTable.Visibility = Visibility.Collapsed;
                    rbCustom.Visibility = Visibility.Collapsed;
                    rbSaveCustomExcelFormat.Visibility = Visibility.Collapsed;
                    spSubTitle.Visibility = Visibility.Collapsed;
                    gb_user1.Visibility = Visibility.Collapsed;
                    gb_user2.IsEnabled = true;
                    gb_user2.Visibility = Visibility.Visible;
                    this.cbStatistic.Visibility = Visibility.Collapsed;
                }
                else
                {
                    gridOption.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                // isCSVSave is not written on this path.
                this.rbSaveTable.Visibility = Visibility.Collapsed;
                this.rbCustom.Visibility = Visibility.Collapsed;
                this.rbSaveCustomExcelFormat.Visibility = Visibility.Collapsed;
                this.spSubTitle.Visibility = Visibility.Collapsed;
                if (index == 1)
                {
                    gb_user1.Visibility = Visibility.Visible;
                    gb_user1.IsEnabled = true;
                    this.gb_user2.Visibility = Visibility.Collapsed;
                    this.cbStatistic.Visibility = Visibility.Visible;

                }
                else
                {
                    this.rbCustom.IsChecked = true;
                    gb_user1.Visibility = Visibility.Collapsed;
                    this.gb_user2.Visibility = Visibility.Visible;
                    this.gb_user2.IsEnabled = true;
                    this.cbStatistic.Visibility = Visibility.Collapsed;
                }

            }
        }
            
        void CheckItems()
        {
            // Both strings hold "name◆content" entries joined by "|", as built by ckbTitle_Click
            // and ckbTitle1_Click; RemoveEmptyEntries drops the empty pieces left by doubled or
            // trailing separators.
            string[] sarry= window.setting.strColumnsXLSX.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
            string[] scsvarry = window.setting.strColumnsCSV.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
            bool bSubTitle = window.setting.bExcelIncludeSubArticle;
            bool bStatistic = window.setting.bExcelIncludeStatistic;
            if (sarry != null)
            {
                for(int i = 0; i < sarry.Length; i++)
                {
                    if (!sarry[i].Equals(""))
                    {
                        string[] sarry2 = sarry[i].Split(new string[] { "◆" }, StringSplitOptions.None);
                        // Example: "ckbcol3◆A|ckbcol0◆B" checks ckbcol3 and ckbcol0. Content that
                        // itself contains ◆ yields more than two parts, so that entry is skipped.
                        // A name with no matching element makes FindName return null, and the
                        // cast-and-set then throws. Boxes that are not listed keep the state they
                        // already had.
                        if (sarry2.Length.Equals(2))
                        {
                            ((CheckBox)this.FindName(sarry2[0])).IsChecked = true;
                        }
                    }
                }
                // Runs after the restore, so these two settings override whatever the saved string
                // selected for ckbcol8 and ckbcol9.
                if (window.setting.bOnlieArticleSaveExcelUrlInTitle) {
                    this.ckbcol8.IsChecked = false;
                }

                if (!window.setting.NaverMediaEnable)
                {
                    ckbcol9.IsChecked = false;
                }
            }
            if (scsvarry != null)
            {
                for (int i = 0; i < scsvarry.Length; i++)
                {
                    if (!scsvarry[i].Equals(""))
                    {
                        string[] sarry2 = scsvarry[i].Split(new string[] { "◆" }, StringSplitOptions.None);
                        if (sarry2.Length.Equals(2))
                        {
                            ((CheckBox)this.FindName(sarry2[0])).IsChecked = true;
                        }
                    }
                }
            }
            // The two extra options come from their own settings, independent of the column
            // strings.
            cbSubTitle.IsChecked = bSubTitle;
            cbStatistic.IsChecked = bStatistic;
        }
       
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // _parentDlg is null here unless ParentDlg was assigned before loading, and the
            // subscription would then throw.
            _parentDlg.EventFilterChanged += new FilterChangedEventHandler(_parentDlg_EventFilterChanged);
            if (window.setting.bEnableShortLinkOnExcel)
            {
                // Labels change before CheckItems runs. Restoring matches only the name part, but
                // the next column click saves the new label text as the content part.
                ckbcol8.Content = "기사URL 링크";
            }
            if (window.setting.NaverMediaEnable)
            {
                if (window.setting.bEnableShortLinkOnExcel)
                {
                    ckbcol9.Content = "Naver수집 링크";
                }
            }
            else
            {
                // Hidden and unchecked so this column cannot be saved while the media-enable flag
                // is off.
                ckbcol9.Visibility = Visibility.Collapsed;
                ckbcol9.IsChecked = false;
            }
            CheckItems();
        }

        /// <summary>
        /// Each radio handler records its save type in both nType and setting.nExcelSaveType, which
        /// PostInit and the filter handler read later, and then sets the whole option panel. The
        /// table type leaves gb_user1 visible but disabled and hides the statistic option.
        /// </summary>
        private void rbSaveTable_Click(object sender, RoutedEventArgs e)
        {
            this.nType = 1;
            window.setting.nExcelSaveType = 1;
            if (((MainWindow)Application.Current.MainWindow).setting.bEnableCustomExcelFormat == true)
            {
                rbSaveCustomExcelFormat.Visibility = Visibility.Visible;
                rbSaveCustomExcelFormat.IsEnabled = true;
                rbSaveCustomExcelFormat.IsChecked = false;
            }
            else
            {
                rbSaveCustomExcelFormat.Visibility = Visibility.Collapsed;
            }
            this.gridOption.Visibility = Visibility.Visible;
            rbSaveTable.Visibility = Visibility.Visible;
            rbCustom.Visibility = Visibility.Visible;
            rbSaveTable.IsChecked = true;
            rbSaveTable.IsEnabled = true;
            rbCustom.IsEnabled = true;
            this.cbSubTitle.Visibility = Visibility.Visible;
            this.gb_user1.Visibility = Visibility.Visible;
            this.gb_user2.Visibility = Visibility.Collapsed;
            this.gb_user1.IsEnabled = false;
            cbSubTitle.IsEnabled = false;
            this.cbStatistic.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Among the radio handlers, only the custom type enables gb_user1 and the sub-title box
        /// and shows the statistic option.
        /// </summary>
        private void rbCustom_Click(object sender, RoutedEventArgs e)
        {
            this.nType = 2;
            window.setting.nExcelSaveType = 2;
            if (((MainWindow)Application.Current.MainWindow).setting.bEnableCustomExcelFormat == true)
            {
                rbSaveCustomExcelFormat.Visibility = Visibility.Visible;
                rbSaveCustomExcelFormat.IsEnabled = true;
                rbSaveCustomExcelFormat.IsChecked = false;
            }
            else
            {
                rbSaveCustomExcelFormat.Visibility = Visibility.Collapsed;
            }
            this.gridOption.Visibility = Visibility.Visible;
            rbSaveTable.Visibility = Visibility.Visible;
            rbCustom.Visibility = Visibility.Visible;
            rbSaveTable.IsEnabled = true;
            rbCustom.IsEnabled = true;
            this.cbSubTitle.Visibility = Visibility.Visible;
            this.gb_user2.Visibility = Visibility.Collapsed;
            this.gb_user1.Visibility = Visibility.Visible;
            this.gb_user1.IsEnabled = true;
            rbSaveTable.IsEnabled = true;
            cbSubTitle.IsEnabled = true;
            rbCustom.Visibility = Visibility.Visible;
            this.cbStatistic.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The later lines override the earlier branch, so the radio ends visible and checked
        /// whatever the custom-format setting is.
        /// </summary>
        private void rbSaveCustomExcelFormat_Click(object sender, RoutedEventArgs e)
        {
            this.nType = 3;
            window.setting.nExcelSaveType = 3;
            if (((MainWindow)Application.Current.MainWindow).setting.bEnableCustomExcelFormat == true)
            {
                rbSaveCustomExcelFormat.Visibility = Visibility.Visible;
                rbSaveCustomExcelFormat.IsEnabled = true;
                rbSaveCustomExcelFormat.IsChecked = false;
            }
            else
            {
                rbSaveCustomExcelFormat.Visibility = Visibility.Collapsed;
            }
            this.gridOption.Visibility = Visibility.Visible;
            rbSaveTable.Visibility = Visibility.Visible;
            rbCustom.Visibility = Visibility.Visible;
            rbSaveTable.IsEnabled = true;
            rbCustom.IsEnabled = true;
            this.gb_user1.Visibility = Visibility.Visible;
            this.gb_user2.Visibility = Visibility.Collapsed;
            this.gb_user1.IsEnabled = false;
            cbSubTitle.IsEnabled = false;
            this.cbSubTitle.Visibility = Visibility.Visible;
            rbSaveCustomExcelFormat.IsChecked = true;
            rbSaveCustomExcelFormat.Visibility = Visibility.Visible;
            this.cbStatistic.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Rebuilds strColumnsXLSX from ckbcol0 through ckbcol16; each of those names must exist,
        /// and a null IsChecked from a three-state box would make the bool cast throw.
        /// </summary>
        private void ckbTitle_Click(object sender, RoutedEventArgs e)
        {
            string str = "";
            for (int i = 0; i < 17; i++)
            {
                CheckBox ck = (CheckBox)this.FindName("ckbcol" + i);
                if ((bool)ck.IsChecked)
                {
                    // Prepending reverses the order. With ckbcol0 and ckbcol3 checked, i=0 gives
                    // "|ckbcol0◆A", i=3 gives "|ckbcol3◆D|ckbcol0◆A", and Substring(1) then drops
                    // the leading "|".
                    str = "|" + ck.Name + "◆" + ck.Content + str;
                }
            }
            int nLen = str.Length;
            // With nothing checked, the click is undone by re-checking the sender and returning
            // before the setting is written, so at least one column stays selected.
            if (!nLen.Equals(0))
            {
                str = str.Substring(1);
            }
            else
            {
                ((CheckBox)sender).IsChecked = true;
                return;
            }
            window.setting.strColumnsXLSX = str;

            // Parent types other than 0, 1 and 2 write no log entry.
            switch (_nParentType)
            {
                case 0:
                    Log4NetUtil.ActionLogWriteToFile("E-044-M-0003");
                    break;
                case 1:
                    Log4NetUtil.ActionLogWriteToFile("E-045-M-0003");
                    break;
                case 2:
                    Log4NetUtil.ActionLogWriteToFile("S-013-M-0003");
                    break;
            }

        }
        /// <summary>
        /// Same scheme for ckbcolcsv1 through ckbcolcsv8, stored in strColumnsCSV; the empty case
        /// and the log codes behave as in ckbTitle_Click.
        /// </summary>
        private void ckbTitle1_Click(object sender, RoutedEventArgs e)
        {
            string str = "";
            for (int i = 1; i < 9; i++)
            {
                CheckBox ck = (CheckBox)this.FindName("ckbcolcsv" + i);
                if ((bool)ck.IsChecked)
                {
                    str = "|" + ck.Name + "◆" + ck.Content + str;
                }
            }
            int nLen = str.Length;
            if (!nLen.Equals(0))
            {
                str = str.Substring(1);
            }
            else
            {
                ((CheckBox)sender).IsChecked = true;
                return;
            }
            window.setting.strColumnsCSV = str;

            switch (_nParentType)
            {
                case 0:
                    Log4NetUtil.ActionLogWriteToFile("E-044-M-0003");
                    break;
                case 1:
                    Log4NetUtil.ActionLogWriteToFile("E-045-M-0003");
                    break;
                case 2:
                    Log4NetUtil.ActionLogWriteToFile("S-013-M-0003");
                    break;
            }

        }

        void ISaveDialog.PostInit(bool _bEnabled, int _nParentType)
        {
            // The parameters hide the fields of the same names, so the field behind nParentType is
            // reached through the interface property; parentExcelDlg gets the same value for the
            // filter handler.
            bEnabled = _bEnabled;
            ((ISaveDialog)this).nParentType = _nParentType;
            int nExcelSaveType = window.setting.nExcelSaveType;
            parentExcelDlg = _nParentType;

            // For parent type 0, the stored save type picks the checked radio: 1 table, 2 custom,
            // 3 custom format, and 4 CSV, which checks custom and enables gb_user2. Other values
            // change nothing.
            if (_nParentType == 0)
            {
                switch (nExcelSaveType)
                {
                    case 1: //표
                        rbSaveTable.IsChecked = true;
                        rbCustom.IsEnabled = true;
                        gb_user1.IsEnabled = false;
                        gb_user2.IsEnabled = false;
                        cbSubTitle.IsEnabled = false;
                        this.cbStatistic.Visibility = Visibility.Collapsed;
                        if (((MainWindow)Application.Current.MainWindow).setting.bEnableCustomExcelFormat == true)
                        {
                            this.rbSaveCustomExcelFormat.Visibility = Visibility.Visible;
                        }
                        break;
                    case 2: // 사용자
                        rbCustom.IsChecked = true;
                        this.cbStatistic.Visibility = Visibility.Visible;
                        if (((MainWindow)Application.Current.MainWindow).setting.bEnableCustomExcelFormat == true)
                        {
                            this.rbSaveCustomExcelFormat.Visibility = Visibility.Visible;
                        }
                        break;
                    case 3:
                        rbSaveCustomExcelFormat.IsChecked = true;
                        rbCustom.IsEnabled = true;
                        gb_user1.IsEnabled = false;
                        gb_user2.IsEnabled = false;
                        cbSubTitle.IsEnabled = false;
                        this.cbStatistic.Visibility = Visibility.Collapsed;
                        if (((MainWindow)Application.Current.MainWindow).setting.bEnableCustomExcelFormat == true)
                        {
                            this.rbSaveCustomExcelFormat.Visibility = Visibility.Visible;
                        }
                        break;
                    case 4: // CSV
                        rbCustom.IsChecked = true;
                        gb_user2.IsEnabled = true;
                        this.cbStatistic.Visibility = Visibility.Collapsed;
                        break;
                }
            }
            else
            {
                // Non-zero parent types get no save-type choice: the radios and the sub-title
                // panel are hidden, and gb_user1 and the statistic option are shown.
                this.rbSaveTable.Visibility = Visibility.Collapsed;
                this.rbCustom.Visibility = Visibility.Collapsed;
                this.rbSaveCustomExcelFormat.Visibility = Visibility.Collapsed;
                this.spSubTitle.Visibility = Visibility.Collapsed;
                this.gb_user1.Visibility = Visibility.Visible;
                this.cbStatistic.Visibility = Visibility.Visible;
            }
        }
        private void cbSubTitle_Click(object sender, RoutedEventArgs e)
        {
            // Written on each click, and CheckItems reads it back on the next load; a null
            // IsChecked would make the bool cast throw.
            window.setting.bExcelIncludeSubArticle = (bool)cbSubTitle.IsChecked;
        }

        private void cbStatistic_Click(object sender, RoutedEventArgs e)
        {
            // Stored the same way as the sub-title option.
            window.setting.bExcelIncludeStatistic = (bool)cbStatistic.IsChecked;
        }
        
        
    }

}
