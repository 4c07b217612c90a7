using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriTix
{
    /// <summary>
    /// TextBox for a signed number with decimals (the gamma value): its callers read Text with
    /// double.Parse and clamp the value themselves. Typing or pasting that would leave anything
    /// but a leading minus, digits and one decimal point in the box is refused.
    /// </summary>
    public class CustomDoubleTextbox : TextBox
    {
        public CustomDoubleTextbox()
        {
            DataObject.AddPastingHandler(this, CustomDoubleTextbox_Pasting);
            // Without the IME no Hangul composition can reach the box.
            InputMethod.SetIsInputMethodEnabled(this, false);
        }

        private static bool IsAllowed(string text)
        {
            return Regex.IsMatch(text, @"^-?[0-9]*\.?[0-9]*$");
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

        private void CustomDoubleTextbox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            string text = e.DataObject.GetData(DataFormats.UnicodeText) as string;
            if (text == null || !IsAllowed(TextAfterInput(text)))
                e.CancelCommand();
        }
    }
}
