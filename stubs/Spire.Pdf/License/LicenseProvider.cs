// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
// PDFsharp needs no licence, so this stand-in has no licence of its own to check: the key that
// the callers pass is neither checked nor kept, and no key is made here.
namespace Spire.License
{
    public static class LicenseProvider
    {
        public static void SetLicenseKey(string key)
        {
        }
    }
}
