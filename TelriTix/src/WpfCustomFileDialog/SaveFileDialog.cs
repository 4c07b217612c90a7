// Plain working form of the save dialog with an option add-on (the WpfCustomFileDialog library, which
// hosts the add-on inside the Win32 dialog, is not served): the add-on window is the dialog, and the
// system save dialog picks the file.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace TelriTix.WpfCustomFileDialog
{
    /// <summary>
    /// Save dialog with an option add-on T (ExcelSaveOptionControl, ScrapSaveOptionControl). The
    /// add-on window is shown as the dialog, with the file type list and the OK and cancel
    /// buttons placed above its options: picking another type tells the add-on at once
    /// (EventFilterChanged, 1-based index), and OK opens the system save dialog for the folder and
    /// name, with the settings below. The file list view of the system dialog is its own;
    /// FileDlgDefaultViewMode is kept for the callers but has no way into it.
    /// </summary>
    /// <typeparam name="T">The add-on window; it gets this dialog as ParentDlg and, as an
    /// ISaveDialog, PostInit with the constructor's arguments.</typeparam>
    public class SaveFileDialog<T> : IFileDlgExt where T : Window, IWindowExt, new()
    {
        private readonly bool bEnabled;
        private readonly int nParentType;

        public event FilterChangedEventHandler EventFilterChanged;

        public string Title { get; set; }
        public string Filter { get; set; }
        /// <summary>
        /// 1-based, as in the Win32 dialog.
        /// </summary>
        public int FilterIndex { get; set; }
        public string FileName { get; set; }
        public string DefaultExt { get; set; }
        public string InitialDirectory { get; set; }
        public bool CheckPathExists { get; set; }
        public bool ValidateNames { get; set; }
        public string FileDlgOkCaption { get; set; }
        public AddonWindowLocation FileDlgStartLocation { get; set; }
        public NativeMethods.FolderViewMode FileDlgDefaultViewMode { get; set; }
        /// <summary>
        /// True keeps the add-on window at its own size; false sizes the dialog to its content.
        /// </summary>
        public bool FixedSize { get; set; }

        public SaveFileDialog() : this(true, 0)
        {
        }

        /// <param name="_bEnabled">False shows the add-on's options greyed out.</param>
        /// <param name="_nParentType">Which save opened the add-on (0 for its full form).</param>
        public SaveFileDialog(bool _bEnabled, int _nParentType = 0)
        {
            bEnabled = _bEnabled;
            nParentType = _nParentType;
            FilterIndex = 1;
            FileName = "";
            CheckPathExists = true;
            ValidateNames = true;
            FileDlgOkCaption = "저장";
            FileDlgStartLocation = AddonWindowLocation.Bottom;
        }

        private void OnFilterChanged()
        {
            if (EventFilterChanged != null)
                EventFilterChanged(this, FilterIndex);
        }

        public bool? ShowDialog(Window owner)
        {
            T addOn = new T();
            ((IWindowExt)addOn).ParentDlg = this;
            if (addOn is ISaveDialog)
                ((ISaveDialog)addOn).PostInit(bEnabled, nParentType);

            // The type list holds the descriptions of the Filter pairs ("description|pattern|...").
            ComboBox cbFileType = new ComboBox();
            string[] filterParts = (Filter ?? "").Split('|');
            for (int i = 0; i + 1 < filterParts.Length; i += 2)
            {
                cbFileType.Items.Add(filterParts[i]);
            }
            cbFileType.SelectedIndex = Math.Min(Math.Max(FilterIndex, 1), cbFileType.Items.Count) - 1;
            cbFileType.Margin = new Thickness(4, 0, 4, 0);
            cbFileType.SelectionChanged += (s, e) =>
            {
                FilterIndex = cbFileType.SelectedIndex + 1;
                OnFilterChanged();
            };

            Button btnOk = new Button();
            btnOk.Content = FileDlgOkCaption;
            btnOk.IsDefault = true;
            btnOk.MinWidth = 70;
            btnOk.Margin = new Thickness(0, 0, 4, 0);
            btnOk.Click += (s, e) =>
            {
                if (ChooseFile(addOn))
                    addOn.DialogResult = true;
            };

            Button btnCancel = new Button();
            btnCancel.Content = "취소";
            btnCancel.IsCancel = true;
            btnCancel.MinWidth = 70;

            TextBlock tbFileType = new TextBlock();
            tbFileType.Text = "파일 형식:";
            tbFileType.VerticalAlignment = VerticalAlignment.Center;

            DockPanel filePanel = new DockPanel();
            filePanel.Margin = new Thickness(6);
            DockPanel.SetDock(tbFileType, Dock.Left);
            DockPanel.SetDock(btnCancel, Dock.Right);
            DockPanel.SetDock(btnOk, Dock.Right);
            filePanel.Children.Add(tbFileType);
            filePanel.Children.Add(btnCancel);
            filePanel.Children.Add(btnOk);
            filePanel.Children.Add(cbFileType);

            // The add-on's options move into a panel below (or, for another location, above) the
            // file part; they stay in the add-on window, its names and bindings with them.
            UIElement options = addOn.Content as UIElement;
            addOn.Content = null;
            DockPanel dialogPanel = new DockPanel();
            DockPanel.SetDock(filePanel, FileDlgStartLocation == AddonWindowLocation.Bottom ? Dock.Top : Dock.Bottom);
            dialogPanel.Children.Add(filePanel);
            if (options != null)
                dialogPanel.Children.Add(options);
            addOn.Content = dialogPanel;

            addOn.Title = Title;
            addOn.Owner = owner;
            addOn.WindowStyle = WindowStyle.SingleBorderWindow;
            addOn.WindowStartupLocation = (owner != null) ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
            if (!FixedSize)
            {
                addOn.Width = double.NaN;
                addOn.Height = double.NaN;
                addOn.SizeToContent = SizeToContent.WidthAndHeight;
            }

            // The add-on subscribes to EventFilterChanged in its own Loaded handler, which runs
            // before this one; the first event then sets its options for the preset type.
            addOn.Loaded += (s, e) =>
            {
                ((IWindowExt)addOn).Source = PresentationSource.FromVisual(addOn) as HwndSource;
                OnFilterChanged();
            };

            return addOn.ShowDialog();
        }

        /// <summary>
        /// The system save dialog picks the folder and name; a type changed there is passed on to
        /// the add-on. False when it was cancelled.
        /// </summary>
        private bool ChooseFile(Window owner)
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.Title = Title;
            dlg.Filter = Filter;
            dlg.FilterIndex = FilterIndex;
            dlg.FileName = FileName;
            dlg.DefaultExt = DefaultExt;
            dlg.InitialDirectory = InitialDirectory;
            dlg.CheckPathExists = CheckPathExists;
            dlg.ValidateNames = ValidateNames;

            if (dlg.ShowDialog(owner) != true)
                return false;

            FileName = dlg.FileName;
            if (dlg.FilterIndex != FilterIndex)
            {
                FilterIndex = dlg.FilterIndex;
                OnFilterChanged();
            }
            return true;
        }
    }
}
