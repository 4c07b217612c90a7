using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriTix
{
    /// <summary>
    /// TextBox for whole numbers: its callers read Text with int.Parse. Typing or pasting that
    /// would leave anything but digits in the box is refused, so no sign, point or space gets in.
    /// </summary>
    public class IntTextbox : TextBox
    {
        public IntTextbox()
        {
            DataObject.AddPastingHandler(this, IntTextbox_Pasting);
            // Without the IME no Hangul composition can reach the box.
            InputMethod.SetIsInputMethodEnabled(this, false);
        }

        private static bool IsAllowed(string text)
        {
            return Regex.IsMatch(text, @"^[0-9]*$");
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

        private void IntTextbox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            string text = e.DataObject.GetData(DataFormats.UnicodeText) as string;
            if (text == null || !IsAllowed(TextAfterInput(text)))
                e.CancelCommand();
        }
    }
}
