namespace TelriTix
{
    /// <summary>
    /// NumTextBox under the name some views use: its callers (article size in percent, table
    /// column width and row height) read a number with decimals, the input NumTextBox takes.
    /// </summary>
    public class NumberTextbox : NumTextBox
    {
    }
}
