namespace TelriTix.WpfCustomFileDialog
{
    /// <summary>
    /// A file dialog that hosts an add-on; it raises EventFilterChanged when the user picks
    /// another file type.
    /// </summary>
    public interface IFileDlgExt
    {
        event FilterChangedEventHandler EventFilterChanged;
    }
}
