// Stand-in for DevExpress (XtraRichEdit.API.Native StrikeoutType): how text is struck out.
namespace DevExpress.XtraRichEdit.API.Native
{
    public enum StrikeoutType
    {
        None
    }
}
