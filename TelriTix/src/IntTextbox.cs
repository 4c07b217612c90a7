namespace TelriTix
{
    /// <summary>
    /// TextBox for whole numbers: its callers read Text with int.Parse. Typing or pasting that
    /// would leave anything but digits in the box is refused, so no sign, point or space gets in.
    /// </summary>
    public class IntTextbox : NumTextBox
    {
        protected override string AllowedPattern
        {
            get { return @"^[0-9]*$"; }
        }
    }
}
