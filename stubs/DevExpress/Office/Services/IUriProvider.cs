// Stand-in for DevExpress (Office.Services IUriProvider): gives the addresses that exported HTML uses
// for style sheets and images.
using DevExpress.Office.Utils;

namespace DevExpress.Office.Services
{
    public interface IUriProvider
    {
        string CreateCssUri(string rootUri, string styleText, string relativeUri);
        string CreateImageUri(string rootUri, OfficeImage image, string relativeUri);
    }
}
