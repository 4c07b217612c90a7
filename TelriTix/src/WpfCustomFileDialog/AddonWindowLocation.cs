namespace TelriTix.WpfCustomFileDialog
{
    /// <summary>
    /// Where an add-on control is placed in the file dialog.
    /// </summary>
    public enum AddonWindowLocation
    {
        Bottom
    }
}
