// Part of the stand-in for DevExpress Spreadsheet (not served by a registry): one hyperlink of a
// worksheet, as HyperlinkCollection.Add records it.
namespace DevExpress.Spreadsheet
{
    internal class HyperlinkData
    {
        public readonly Range Range;
        public readonly string Uri;
        public readonly bool IsExternal;

        public HyperlinkData(Range range, string uri, bool isExternal)
        {
            Range = range;
            Uri = uri;
            IsExternal = isExternal;
        }
    }
}
