// Stand-in for DevExpress (Xpf.Editors ComboBoxEdit): a WPF ComboBox under the DevExpress names that
// TelriTix uses. EditValue is the selected item, or the typed text when the text is editable;
// setting it selects the matching item or shows the value as text.
using System;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class ComboBoxEdit : ComboBox
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register("EditValue", typeof(object), typeof(ComboBoxEdit),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged));

        public static readonly RoutedEvent EditValueChangedEvent =
            EventManager.RegisterRoutedEvent("EditValueChanged", RoutingStrategy.Bubble, typeof(EditValueChangedEventHandler), typeof(ComboBoxEdit));

        public static readonly RoutedEvent SelectedIndexChangedEvent =
            EventManager.RegisterRoutedEvent("SelectedIndexChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ComboBoxEdit));

        public static readonly RoutedEvent PopupOpenedEvent =
            EventManager.RegisterRoutedEvent("PopupOpened", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ComboBoxEdit));

        public static readonly RoutedEvent PopupClosedEvent =
            EventManager.RegisterRoutedEvent("PopupClosed", RoutingStrategy.Bubble, typeof(ClosePopupEventHandler), typeof(ComboBoxEdit));

        private bool bSyncing = false;
        private bool bAutoComplete = false;
        private bool bIncrementalFiltering = true;

        public ComboBoxEdit()
        {
            IsEditable = true;
        }

        public event EditValueChangedEventHandler EditValueChanged
        {
            add { AddHandler(EditValueChangedEvent, value); }
            remove { RemoveHandler(EditValueChangedEvent, value); }
        }

        public event RoutedEventHandler SelectedIndexChanged
        {
            add { AddHandler(SelectedIndexChangedEvent, value); }
            remove { RemoveHandler(SelectedIndexChangedEvent, value); }
        }

        public event RoutedEventHandler PopupOpened
        {
            add { AddHandler(PopupOpenedEvent, value); }
            remove { RemoveHandler(PopupOpenedEvent, value); }
        }

        public event ClosePopupEventHandler PopupClosed
        {
            add { AddHandler(PopupClosedEvent, value); }
            remove { RemoveHandler(PopupClosedEvent, value); }
        }

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        /// <summary>
        /// Whether the user may type into the box; false makes it a pick-only list.
        /// </summary>
        public bool IsTextEditable
        {
            get { return IsEditable; }
            set { IsEditable = value; }
        }

        /// <summary>
        /// Name of the item property that is shown for each item.
        /// </summary>
        public string DisplayMember
        {
            get { return DisplayMemberPath; }
            set { DisplayMemberPath = value; }
        }

        /// <summary>
        /// Completes typed text to the first matching item.
        /// </summary>
        public bool AutoComplete
        {
            get { return bAutoComplete; }
            set
            {
                bAutoComplete = value;
                IsTextSearchEnabled = bAutoComplete || bIncrementalFiltering;
            }
        }

        /// <summary>
        /// Moves to the matching item while the user types.
        /// </summary>
        public bool IncrementalFiltering
        {
            get { return bIncrementalFiltering; }
            set
            {
                bIncrementalFiltering = value;
                IsTextSearchEnabled = bAutoComplete || bIncrementalFiltering;
            }
        }

        /// <summary>
        /// The selected part of the typed text; setting it replaces that part.
        /// </summary>
        public string SelectedText
        {
            get
            {
                TextBox box = EditableTextBox;
                return box == null ? "" : box.SelectedText;
            }
            set
            {
                TextBox box = EditableTextBox;
                if (box == null)
                    Text = value;
                else
                    box.SelectedText = value;
            }
        }

        private TextBox EditableTextBox
        {
            get { return GetTemplateChild("PART_EditableTextBox") as TextBox; }
        }

        public void SelectAll()
        {
            TextBox box = EditableTextBox;
            if (box != null)
            {
                box.SelectAll();
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // A typed text that matches no item keeps its own edit value.
            if (!bSyncing && (SelectedItem != null || !IsEditable))
            {
                SetEditValueFromControl(SelectedItem);
            }
            RaiseEvent(new RoutedEventArgs(SelectedIndexChangedEvent, this));
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == TextProperty && IsEditable && !bSyncing)
            {
                object item = SelectedItem;
                if (item != null && item.ToString() == Text)
                    SetEditValueFromControl(item);
                else
                    SetEditValueFromControl(Text);
            }
        }

        protected override void OnDropDownOpened(EventArgs e)
        {
            base.OnDropDownOpened(e);
            RaiseEvent(new RoutedEventArgs(PopupOpenedEvent, this));
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);
            RaiseEvent(new ClosePopupEventArgs(PopupClosedEvent));
        }

        private void SetEditValueFromControl(object value)
        {
            bSyncing = true;
            try
            {
                EditValue = value;
            }
            finally
            {
                bSyncing = false;
            }
        }

        /// <summary>
        /// Selects the item equal to the value; a value that is no item is shown as text, or
        /// clears the selection when the text is not editable.
        /// </summary>
        private void ShowEditValue(object value)
        {
            bSyncing = true;
            try
            {
                int index = value == null ? -1 : Items.IndexOf(value);
                SelectedIndex = index;
                if (index < 0 && IsEditable)
                {
                    Text = value == null ? "" : value.ToString();
                }
            }
            finally
            {
                bSyncing = false;
            }
        }

        private static void OnEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ComboBoxEdit edit = (ComboBoxEdit)d;
            if (!edit.bSyncing)
            {
                edit.ShowEditValue(e.NewValue);
            }
            edit.RaiseEvent(new EditValueChangedEventArgs(EditValueChangedEvent));
        }
    }
}
