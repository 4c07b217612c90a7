namespace TelriTix
{
    /// <summary>
    /// SM5UpdateProgram's ImageButton under the name the XAML uses (local:ImageButton in clr-namespace:TelriTix).
    /// </summary>
    public class ImageButton : SM5UpdateProgram.ImageButton
    {
        public void SetToolTip(string text)
        {
            ToolTip = text;
        }
    }
}
