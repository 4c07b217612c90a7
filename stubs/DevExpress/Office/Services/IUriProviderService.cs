// Stand-in for DevExpress (Office.Services IUriProviderService): the editor service that HTML export
// asks for image addresses.
namespace DevExpress.Office.Services
{
    public interface IUriProviderService
    {
        void RegisterProvider(IUriProvider provider);
    }
}
