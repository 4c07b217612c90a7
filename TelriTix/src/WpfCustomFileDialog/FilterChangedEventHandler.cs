namespace TelriTix.WpfCustomFileDialog
{
    /// <summary>
    /// The file type of the dialog changed; index is the chosen filter entry, counted from 1.
    /// </summary>
    public delegate void FilterChangedEventHandler(IFileDlgExt sender, int index);
}
