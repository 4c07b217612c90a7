// Stand-in for DevExpress (Xpf.Editors DateEdit): a WPF DatePicker whose EditValue is the picked date
// (a DateTime, or null), shown in the Mask format when MaskUseAsDisplayFormat is set.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DevExpress.Xpf.Editors
{
    public class DateEdit : DatePicker
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register("EditValue", typeof(object), typeof(DateEdit),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged));

        public static readonly RoutedEvent EditValueChangedEvent =
            EventManager.RegisterRoutedEvent("EditValueChanged", RoutingStrategy.Bubble, typeof(EditValueChangedEventHandler), typeof(DateEdit));

        public static readonly RoutedEvent PopupClosedEvent =
            EventManager.RegisterRoutedEvent("PopupClosed", RoutingStrategy.Bubble, typeof(ClosePopupEventHandler), typeof(DateEdit));

        private bool bSyncing = false;

        public event EditValueChangedEventHandler EditValueChanged
        {
            add { AddHandler(EditValueChangedEvent, value); }
            remove { RemoveHandler(EditValueChangedEvent, value); }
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

        public System.DateTime DateTime
        {
            get { return SelectedDate.HasValue ? SelectedDate.Value : System.DateTime.MinValue; }
            set { EditValue = value; }
        }

        /// <summary>
        /// Date format, e.g. "yyyy.MM.dd", that typed text is read in and, with
        /// MaskUseAsDisplayFormat, the date is shown in.
        /// </summary>
        public string Mask { get; set; }

        /// <summary>
        /// Unlike DevExpress, Mask and MaskUseAsDisplayFormat are plain properties here, not
        /// dependency properties, so they cannot be bound or styled, and changing them after the
        /// template is applied does not redraw the shown text.
        /// </summary>
        public bool MaskUseAsDisplayFormat { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ShowMaskedText();
        }

        protected override void OnSelectedDateChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectedDateChanged(e);
            if (!bSyncing)
            {
                bSyncing = true;
                try
                {
                    EditValue = SelectedDate.HasValue ? (object)SelectedDate.Value : null;
                }
                finally
                {
                    bSyncing = false;
                }
            }
            ShowMaskedText();
        }

        /// <summary>
        /// Unlike DevExpress, the mask does not guide or restrict keystrokes here; it is only used
        /// to read typed text that the culture rejects when the picker validates it.
        /// </summary>
        protected override void OnDateValidationError(DatePickerDateValidationErrorEventArgs e)
        {
            // Text the culture cannot read is tried once more in the mask format.
            System.DateTime date;
            if (!string.IsNullOrEmpty(Mask) &&
                System.DateTime.TryParseExact(e.Text, Mask, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
            {
                e.ThrowException = false;
                SelectedDate = date;
            }
            base.OnDateValidationError(e);
        }

        protected override void OnCalendarClosed(RoutedEventArgs e)
        {
            base.OnCalendarClosed(e);
            RaiseEvent(new ClosePopupEventArgs(PopupClosedEvent));
        }

        private void ShowMaskedText()
        {
            TextBox box = GetTemplateChild("PART_TextBox") as TextBox;
            if (box == null || string.IsNullOrEmpty(Mask) || !MaskUseAsDisplayFormat || !SelectedDate.HasValue)
            {
                return;
            }
            string text = SelectedDate.Value.ToString(Mask);
            // The picker writes its own short-date text first; the masked text replaces it afterwards.
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => box.Text = text));
        }

        private static void OnEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DateEdit edit = (DateEdit)d;
            if (!edit.bSyncing)
            {
                edit.bSyncing = true;
                try
                {
                    edit.SelectedDate = e.NewValue is System.DateTime ? (System.DateTime?)e.NewValue : null;
                }
                finally
                {
                    edit.bSyncing = false;
                }
            }
            edit.RaiseEvent(new EditValueChangedEventArgs(EditValueChangedEvent));
        }
    }
}
