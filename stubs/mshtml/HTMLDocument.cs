// Stand-in for mshtml.HTMLDocument (the COM interop of Internet Explorer's document, which no
// package serves). A plain stand-in: the browser engine's document is not rebuilt. Only what
// TelriTix calls: focus(). A WebBrowser document that is not the engine's own does not
// implement it, so the caller's cast fails into its catch.
namespace mshtml
{
    public interface HTMLDocument
    {
        void focus();
    }
}
