// Stand-in for DevExpress (Office.Services): the rich-text editor's own IUriProviderService. The
// provider registered last is the one HTML export asks.
namespace DevExpress.Office.Services
{
    internal class UriProviderService : IUriProviderService
    {
        internal IUriProvider Provider { get; private set; }

        public void RegisterProvider(IUriProvider provider)
        {
            Provider = provider;
        }
    }
}
