using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// Moves the full article image so the cut part lands in the visible grid: each side's cut
    /// (rectArticleCut: X left, Y top, Width right, Height bottom, in original pixels) becomes a
    /// negative margin at on-page scale.
    /// </summary>
    public class ImageOnPageMarginbySizes : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(values[0] is Size) || !(values[1] is Size) || !(values[2] is Rect))
                return new Thickness(0);

            Size sizeOnPage = (Size)values[0];
            Size sizeOrg = (Size)values[1];
            Rect rectCut = (Rect)values[2];
            if (sizeOrg.Width == 0 || sizeOrg.Height == 0)
                return new Thickness(0);

            double dRatioW = sizeOnPage.Width / sizeOrg.Width;
            double dRatioH = sizeOnPage.Height / sizeOrg.Height;
            return new Thickness(-rectCut.X * dRatioW, -rectCut.Y * dRatioH, -rectCut.Width * dRatioW, -rectCut.Height * dRatioH);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
