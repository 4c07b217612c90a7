// Stand-in for DevExpress (XtraRichEdit RichEditFormattingMarkVisibility): whether the editor shows a
// formatting mark.
namespace DevExpress.XtraRichEdit
{
    public enum RichEditFormattingMarkVisibility
    {
        Auto,
        Visible
    }
}
