// Stand-in for DevExpress (XtraRichEdit.API.Native ParagraphAlignment): how a paragraph's lines are aligned.
namespace DevExpress.XtraRichEdit.API.Native
{
    public enum ParagraphAlignment
    {
        Left,
        Center,
        Right
    }
}
