/*
 * Modal dialog for keeping a per-user list of subtitle strings and picking one of them. The list
 * lives in colSubtitle, which is bound to lbSubtitle. It is loaded once from an INI section keyed
 * by the main window's ui.strID, and RefreshList writes it back in full after every add, delete,
 * edit or reorder. Entries can be reordered by drag and drop or by context-menu commands, all of
 * which go through Move. Double-clicking an entry or using the add button stores it in
 * strSelectedSubtitle and closes the dialog with DialogResult true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Core;

namespace TelriTix
{
    /// <summary>
    /// SubtitleSetWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SubtitleSetWindow : Window
    {
        private MainWindow window;
        /// <summary>
        /// This collection is the single source of the list. ItemsSource points at it, so positions
        /// in lbSubtitle.Items and colSubtitle match.
        /// </summary>
        public ObservableCollection<string> colSubtitle = new ObservableCollection<string>();
        /// <summary>
        /// The caller reads this after DialogResult true; otherwise it stays empty.
        /// </summary>
        public string strSelectedSubtitle = "";
        /// <summary>
        /// Position of the last left-button press on an item, in window coordinates, used as the
        /// origin for the drag threshold.
        /// </summary>
        Point _dragStartPoint;
        ModifySubtitleWindow wndModiSubtitle = null;
        /// <summary>
        /// Text of the entry being edited, set before ModifySubtitleWindow opens; that window
        /// receives this window as its argument.
        /// </summary>
        public string strSelSubtitle;
                
        /// <summary>
        /// Walks up the visual tree from child until it finds an ancestor of type T and returns
        /// null at the root. It is used to get from the element under the mouse, such as a text
        /// block, to its ListBoxItem.
        /// </summary>
        T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            if (parentObject == null)
                return null;

            T parent = parentObject as T;
            if (parent != null)
            {
                return parent;
            }
            else
            {
                return FindVisualParent<T>(parentObject);
            }
        }

        public SubtitleSetWindow(MainWindow _window)
        {
            try
            {
                var themeProj = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1");
                themeProj.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, themeProj);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }

            InitializeComponent();
            this.window = _window;

            lbSubtitle.PreviewMouseMove += new MouseEventHandler(lbSubtitle_PreviewMouseMove);

            // Explicit style to set WPF `AllowDrop` property to true for all `ListBoxItem` elements.
            Style style = new Style(typeof(ListBoxItem));
            style.Setters.Add(new Setter(AllowDropProperty, true));
            // Item-level handlers: a press records the drag origin and detects double-clicks, and
            // a drop onto an item reorders the list.
            style.Setters.Add(new EventSetter(PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(s_PreviewMouseLeftButtonDown)));
            style.Setters.Add(new EventSetter(DropEvent, new DragEventHandler(lbSubtitle_Drop)));

            lbSubtitle.ItemContainerStyle = style;

            // Needs this.window, assigned above, to find the INI section.
            GetSubtitleList();

            lbSubtitle.ItemsSource = colSubtitle;
        }

        private void lbSubtitle_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Point mousePos = e.GetPosition(null);
            Vector diff = _dragStartPoint - mousePos;

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // A drag starts only after the pressed mouse has moved farther than the system
                // drag distance on either axis, so plain clicks still select.
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    // Get the dragged ListBoxItem
                    ListBoxItem listBoxItem =
                        FindVisualParent<ListBoxItem>(((DependencyObject)e.OriginalSource));


                    if (listBoxItem != null)
                    {
                        // The item's string is the drag payload; DoDragDrop does not return until
                        // the drop has finished.
                        DragDrop.DoDragDrop(listBoxItem, listBoxItem.DataContext, DragDropEffects.Move);
                    }
                }
            }
        }


        private void s_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The second click of a double-click with a selection picks that entry and closes the
            // dialog; the drag origin below is still recorded.
            if (e.ClickCount > 1 && lbSubtitle.SelectedValue != null)
            {
                strSelectedSubtitle = lbSubtitle.SelectedValue.ToString();
                this.DialogResult = true;
                this.Close();
            }

            _dragStartPoint = e.GetPosition(null);
        }

        private void lbSubtitle_Drop(object sender, DragEventArgs e)
        {
            if (sender is ListBoxItem)
            {
                string source = e.Data.GetData(typeof(string)) as string;
                string target = ((ListBoxItem)(sender)).DataContext as string;

                // IndexOf returns the first match; the add paths refuse exact duplicates. A
                // payload that is not in the list gives -1 and is ignored.
                int sourceIndex = lbSubtitle.Items.IndexOf(source);
                int targetIndex = lbSubtitle.Items.IndexOf(target);

                if (sourceIndex < 0)
                    return;

                Move(source, sourceIndex, targetIndex);
            }
        }

        /// <summary>
        /// Moves source from sourceIndex to targetIndex by inserting and then removing, then saves.
        /// Moving down, A from 0 to 2 in [A,B,C,D]: inserting at 3 gives [A,B,C,A,D], removing 0
        /// gives [B,C,A,D], and A is selected at 2. Moving up, D from 3 to 1: inserting at 1 gives
        /// [A,D,B,C,D], and the old copy now sits at sourceIndex + 1, so removing 4 gives
        /// [A,D,B,C]. Equal indices leave the list unchanged.
        /// </summary>
        private void Move(string source, int sourceIndex, int targetIndex)
        {
            if (sourceIndex < targetIndex)
            {
                colSubtitle.Insert(targetIndex + 1, source);
                colSubtitle.RemoveAt(sourceIndex);
                lbSubtitle.SelectedIndex = targetIndex;
            }
            else
            {
                int removeIndex = sourceIndex + 1;
                if (colSubtitle.Count + 1 > removeIndex)
                {
                    colSubtitle.Insert(targetIndex, source);
                    colSubtitle.RemoveAt(removeIndex);
                }
            }

            RefreshList();
        }

        private void GetSubtitleList()
        {
            INI _ini = new INI("Setting", window.ui.strID);
            // Entries are separated by '◈'. RemoveEmptyEntries drops the empty piece left by the
            // trailing separator that RefreshList writes, along with any blank entries.
            string[] colSubtitleList = _ini.GetString("Subtitle", "Data").Split(new string[] { "◈" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string strData in colSubtitleList)
                colSubtitle.Add(strData);
        }

        private void btnSubAdd_Click(object sender, RoutedEventArgs e)
        {
            // Blank input is ignored, but text is not trimmed, so " x" and "x" count as different
            // entries.
            if (tbNewSubtitle.Text == "")
                return;

            Boolean bExist = false;
            string strAddSubtitle = tbNewSubtitle.Text;

            foreach (string strSub in colSubtitle)
            {
                if (strAddSubtitle == strSub)
                {
                    bExist = true;
                    break;
                }
            }

            if (bExist == false)
            {
                Log4NetUtil.ActionLogWriteToFile("E-036-B-0002");
                colSubtitle.Add(strAddSubtitle);

                RefreshList();
                tbNewSubtitle.Text = "";
            }

            // After a duplicate the text stays selected so it can be retyped; after a successful
            // add the box is already empty.
            tbNewSubtitle.SelectAll();
        }

        /// <summary>
        /// Rebinds and lays out the list box, then rewrites the whole INI value with each entry
        /// followed by '◈'; for example [A,B] is stored as "A◈B◈".
        /// </summary>
        private void RefreshList()
        {
            lbSubtitle.ItemsSource = colSubtitle;
            lbSubtitle.UpdateLayout();

            INI _ini = new INI("Setting", window.ui.strID);
            string strData = "";
            foreach (string text in colSubtitle)
                strData += text + '◈';

            _ini.SetString("Subtitle", "Data", strData);
        }

        private void btnAddSubToList_Click(object sender, RoutedEventArgs e)
        {
            if (lbSubtitle.SelectedValue == null)
                return;
            
            Log4NetUtil.ActionLogWriteToFile("E-036-B-0003");
            strSelectedSubtitle = lbSubtitle.SelectedValue.ToString();
            this.DialogResult = true;
            this.Close();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void lbSubtitle_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete && lbSubtitle.SelectedIndex != -1)
            {
                // Remove drops the first entry equal to the selected string.
                colSubtitle.Remove((string)lbSubtitle.SelectedItem);
                RefreshList();
            }
        }

        private void tbNewSubtitle_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter runs the same duplicate check and add as the add button, but without the
            // action log entry.
            if (e.Key == Key.Return)
            {
                if (tbNewSubtitle.Text == "")
                    return;

                Boolean bExist = false;
                string strAddSubtitle = tbNewSubtitle.Text;

                foreach (string strSub in colSubtitle)
                {
                    if (strAddSubtitle == strSub)
                    {
                        bExist = true;
                        break;
                    }
                }

                if (bExist == false)
                {
                    colSubtitle.Add(strAddSubtitle);

                    RefreshList();
                    tbNewSubtitle.Text = "";
                }

                tbNewSubtitle.SelectAll();
            }

        }

        private void ctmModifySubtitle_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens only when an entry is selected; the edit window reports the new text
                // through OnSubtitleInputEvent.
                if (lbSubtitle.SelectedItem != null)
                {
                    strSelSubtitle = (string)lbSubtitle.SelectedItem;

                    wndModiSubtitle = new ModifySubtitleWindow(this);
                    wndModiSubtitle.Owner = this;

                    wndModiSubtitle.OnSubtitleInputEvent += new ModifySubtitleWindow.OnSubtitleInputHandler(SubtitleInputEvent);
                    wndModiSubtitle.ShowDialog();
                }
            }
            catch (Exception ess)
            {
            }
        }

        private void SubtitleInputEvent(string strModifySubtitle)
        {
            try
            {
                // Inserts the edited text at the selected position, removes at the list box's
                // SelectedIndex as it stands after the insert, and saves. The handler is then
                // detached, so the next edit attaches it again.
                colSubtitle.Insert(lbSubtitle.SelectedIndex, strModifySubtitle);
                colSubtitle.RemoveAt(lbSubtitle.SelectedIndex);
                RefreshList();

                if (wndModiSubtitle != null)
                {
                    wndModiSubtitle.OnSubtitleInputEvent -= new ModifySubtitleWindow.OnSubtitleInputHandler(SubtitleInputEvent);
                }
            }
            catch (Exception ess)
            {
            }
        }

        private void ctmDelSubtitle_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (lbSubtitle.SelectedIndex != -1)
                {
                    colSubtitle.Remove((string)lbSubtitle.SelectedItem);
                    RefreshList();
                }
            }
            catch (Exception ess)
            {
            }
        }

        private void ctmUpTo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (lbSubtitle.SelectedItem != null)
                {
                    if (lbSubtitle.SelectedItem as string != null)
                    {
                        // Target index 0 makes Move insert at the top and remove the old copy one
                        // place lower.
                        Move(lbSubtitle.SelectedItem as string, lbSubtitle.SelectedIndex, 0);
                        RefreshList();
                    }
                }
            }
            catch (Exception ess)
            {
            }
        }

        private void ctmUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (lbSubtitle.SelectedItem != null)
                {
                    if (lbSubtitle.SelectedItem as string != null)
                    {
                        // Nothing happens when the first entry is selected.
                        if (lbSubtitle.SelectedIndex > 0)
                        {
                            Move(lbSubtitle.SelectedItem as string, lbSubtitle.SelectedIndex, lbSubtitle.SelectedIndex - 1);
                            RefreshList();
                        }
                        
                    }
                }
            }
            catch (Exception ess)
            {
            }
        }

        private void ctmDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (lbSubtitle.SelectedItem != null)
                {
                    if (lbSubtitle.SelectedItem as string != null)
                    {
                        // Nothing happens when the last entry is selected; a target of index + 1
                        // takes Move's downward branch.
                        if (lbSubtitle.SelectedIndex < lbSubtitle.Items.Count - 1)
                        {
                            Move(lbSubtitle.SelectedItem as string, lbSubtitle.SelectedIndex, lbSubtitle.SelectedIndex + 1);
                            RefreshList();
                        }
                    }
                }
            }
            catch (Exception ess)
            {
            }
        }

        private void ctmDownTo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (lbSubtitle.SelectedItem != null)
                {
                    if (lbSubtitle.SelectedItem as string != null)
                    {
                        // The target is the last index, so if the selected entry is already last
                        // the indices are equal and the list is unchanged.
                        Move(lbSubtitle.SelectedItem as string, lbSubtitle.SelectedIndex, lbSubtitle.Items.Count - 1);
                        RefreshList();
                    }
                }
            }
            catch (Exception ess)
            {
            }
        }

        private void tbNewSubtitle_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Only writes an action code to the log when the input box gets focus.
            Log4NetUtil.ActionLogWriteToFile("E-036-M-0001");
        }
    }
}
