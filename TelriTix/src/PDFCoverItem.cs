/*
 * Holds an Article with its order, default position and page size.
 */
using System.Windows;

namespace TelriTix
{
  public class PDFCoverItem
  {
    public int order = -1;

    public Point defpos;
		public Size defPagePixel;
    public Article article;

    public PDFCoverItem()
    {
    }
  }
}
