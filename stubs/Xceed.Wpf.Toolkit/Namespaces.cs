// Stand-in for Xceed.Wpf.Toolkit (Extended WPF Toolkit; no package registry serves it), built on WPF controls.
// TelriTix imports these namespaces without using a type from them. A namespace of a referenced
// assembly exists only through a type in it, so each gets one internal marker.
namespace Xceed.Wpf.Toolkit.Primitives { internal static class NamespaceMarker { } }
namespace Xceed.Wpf.Toolkit.Core { internal static class NamespaceMarker { } }
namespace Xceed.Wpf.Toolkit.Core.Input { internal static class NamespaceMarker { } }
