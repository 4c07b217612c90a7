// Stand-in for DevExpress (XtraRichEdit.API.Native UnderlineType): how text is underlined.
namespace DevExpress.XtraRichEdit.API.Native
{
    public enum UnderlineType
    {
        None,
        Single
    }
}
