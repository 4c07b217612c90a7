namespace TelriTix
{
    /// <summary>
    /// The PDF being saved: its path, the page being drawn and the pages of cover and table in
    /// front. MainWindow keeps it as a field that is never created, so it is a value type.
    /// </summary>
    public struct CurrentPDFState
    {
        public string PDFFilePath;
        public int PDFPageCount;
        public int PDFCoverTablePageCount;
    }
}
