// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
// TelriTix imports these namespaces without using a type from them. A namespace of a referenced
// assembly exists only through a type in it, so each gets one internal marker.
namespace Spire.Pdf.Barcode { internal static class NamespaceMarker { } }
namespace Spire.Pdf.Collections { internal static class NamespaceMarker { } }
namespace Spire.Pdf.Fields { internal static class NamespaceMarker { } }
namespace Spire.Pdf.HtmlConverter { internal static class NamespaceMarker { } }
namespace Spire.Pdf.Widget { internal static class NamespaceMarker { } }
