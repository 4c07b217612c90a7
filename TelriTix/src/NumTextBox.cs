using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriTix
{
    /// <summary>
    /// TextBox for numbers with decimals (a line thickness such as 2.5, a size ratio): its
    /// callers read Text with float.TryParse. Typing or pasting that would leave anything but
    /// digits and one decimal point in the box is refused.
    /// </summary>
    public class NumTextBox : TextBox
    {
        public NumTextBox()
        {
            DataObject.AddPastingHandler(this, NumTextBox_Pasting);
            // Without the IME no Hangul composition can reach the box.
            InputMethod.SetIsInputMethodEnabled(this, false);
        }

        /// <summary>
        /// What the whole box may hold; the whole-number and signed boxes narrow or widen it.
        /// </summary>
        protected virtual string AllowedPattern
        {
            get { return @"^[0-9]*\.?[0-9]*$"; }
        }

        private bool IsAllowed(string text)
        {
            return Regex.IsMatch(text, AllowedPattern);
        }

        /// <summary>
        /// The box text as it would read once the input replaces the current selection.
        /// </summary>
        private string TextAfterInput(string input)
        {
            return Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, input);
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (!IsAllowed(TextAfterInput(e.Text)))
                e.Handled = true;
            base.OnPreviewTextInput(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // The space bar is not raised as text input, so it is refused here.
            if (e.Key == Key.Space)
                e.Handled = true;
            base.OnPreviewKeyDown(e);
        }

        private void NumTextBox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            string text = e.DataObject.GetData(DataFormats.UnicodeText) as string;
            if (text == null || !IsAllowed(TextAfterInput(text)))
                e.CancelCommand();
        }
    }
}
