// Stand-in for DevExpress (XtraRichEdit.API.Native SearchOptions): options of a text search (None: plain text, any letter case).
namespace DevExpress.XtraRichEdit.API.Native
{
    public enum SearchOptions
    {
        None
    }
}
