using System.Runtime.InteropServices;

namespace TelriTix
{
    /// <summary>
    /// The state of an interrupted PDF save, passed to the main window in unmanaged memory with
    /// message 1092 (retry) and 1093 (merge). Sequential layout and a pointer string keep it
    /// marshalable inside the process.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct PDFInfo
    {
        public string PDFFilePath;
        public int PDFpagecount;
        public int nAttempt;
        public int PDFCoverTablePageCount;
    }
}
