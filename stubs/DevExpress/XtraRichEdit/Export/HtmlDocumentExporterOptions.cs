// Stand-in for DevExpress (XtraRichEdit.Export HtmlDocumentExporterOptions): how GetHtmlText writes HTML.
namespace DevExpress.XtraRichEdit.Export
{
    public class HtmlDocumentExporterOptions
    {
        /// <summary>
        /// Writes pictures into the HTML as data: addresses instead of asking the URI provider.
        /// </summary>
        public bool EmbedImages { get; set; }
    }
}
