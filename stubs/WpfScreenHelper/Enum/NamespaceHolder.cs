// Stand-in for the WpfScreenHelper.Enum namespace (WpfScreenHelper library, not served by a
// registry). TelriTix imports it in three files and uses nothing from it; this holder only
// makes the namespace exist.
namespace WpfScreenHelper.Enum
{
    internal static class NamespaceHolder
    {
    }
}
