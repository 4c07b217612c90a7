// Stand-in for DevExpress (XtraRichEdit.API.Native ParagraphLineSpacing): how a paragraph's line height is set (Exactly uses LineSpacing).
namespace DevExpress.XtraRichEdit.API.Native
{
    public enum ParagraphLineSpacing
    {
        Single,
        Exactly
    }
}
