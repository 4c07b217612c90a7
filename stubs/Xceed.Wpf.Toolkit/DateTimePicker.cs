// Stand-in for Xceed.Wpf.Toolkit (Extended WPF Toolkit; no package registry serves it), built on WPF controls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// A text box for a date and time. It shows Value in the general date/time form of the
    /// current culture; what is typed becomes Value on Enter or when the box loses focus (empty
    /// text gives null, text that is not a date puts the old value back).
    /// </summary>
    public class DateTimePicker : TextBox
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(DateTime?), typeof(DateTimePicker),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public DateTime? Value
        {
            get { return (DateTime?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DateTimePicker)d).ShowValue();
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            TakeText();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                TakeText();
            base.OnKeyDown(e);
        }

        private void TakeText()
        {
            DateTime value;
            if (Text.Trim().Length == 0)
                Value = null;
            else if (DateTime.TryParse(Text, out value))
                Value = value;
            ShowValue();
        }

        private void ShowValue()
        {
            Text = Value.HasValue ? Value.Value.ToString("G") : "";
        }
    }
}
