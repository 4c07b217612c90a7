namespace TelriTix
{
    /// <summary>
    /// TextBox for a signed number with decimals (the gamma value): its callers read Text with
    /// double.Parse and clamp the value themselves. Typing or pasting that would leave anything
    /// but a leading minus, digits and one decimal point in the box is refused.
    /// </summary>
    public class CustomDoubleTextbox : NumTextBox
    {
        protected override string AllowedPattern
        {
            get { return @"^-?[0-9]*\.?[0-9]*$"; }
        }
    }
}
