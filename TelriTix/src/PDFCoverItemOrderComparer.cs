using System.Collections.Generic;

namespace TelriTix
{
  /// <summary>
  /// Orders cover items by their order number, lowest first. Items with no order (-1) come first.
  /// </summary>
  public class PDFCoverItemOrderComparer : IComparer<PDFCoverItem>
  {
    public int Compare(PDFCoverItem x, PDFCoverItem y)
    {
      return x.order.CompareTo(y.order);
    }
  }
}
