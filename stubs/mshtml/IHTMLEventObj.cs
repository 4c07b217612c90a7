// Stand-in for mshtml.IHTMLEventObj (the COM interop of Internet Explorer's event object, which
// no package serves). A plain stand-in: TelriTix only names it as a handler's parameter type.
namespace mshtml
{
    public interface IHTMLEventObj
    {
    }
}
