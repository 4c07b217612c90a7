// Stand-in for DevExpress (XtraRichEdit DocumentFormat): the format of a document to load.
namespace DevExpress.XtraRichEdit
{
    public enum DocumentFormat
    {
        Undefined,
        Html
    }
}
