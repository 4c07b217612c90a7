/*
 * Produces a VisualBrush that paints a scrap edit page's canvas as a background, centred and
 * stretched to fill, with its opacity taken from a brightness percentage. It returns null until
 * values[1] holds a BitmapImage.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Media;

namespace TelriTix
{
    public class ScrapEditPageBackgroundVisualBrushbyScrapBackground : System.Windows.Data.IMultiValueConverter
    {

        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ScrapEditPageBackgroundVisualBrush sepbvb = values[0] as ScrapEditPageBackgroundVisualBrush;
            var source_ = values[1] as BitmapImage;
            if (source_ == null)
            {
                return null;
            }

            // Each remaining value is cast to its expected type, so a value of any other type
            // throws InvalidCastException.
            int nCutPage = (int)values[2];
            int nPageZoom = (int)values[3];
            int nPageBrightness = (int)values[4];
            bool isAlreadyGetImage = (bool)values[5];
            var imgPageZoom = System.Convert.ToDouble((int)values[6]);
            var imgPageAngle = System.Convert.ToDouble((int)values[7]);
            var actualSize = (System.Windows.Size)values[8];
            var VisualValue = (System.Windows.Size)values[9];

            // Opacity is nPageBrightness * 0.01, so 80 gives 0.8 and 100 gives full opacity.
            System.Windows.Media.VisualBrush vb = new System.Windows.Media.VisualBrush
            {
                Visual = sepbvb.canvas,
                AlignmentX = AlignmentX.Center,
                AlignmentY = AlignmentY.Center,
                TileMode = System.Windows.Media.TileMode.None,
                Opacity = nPageBrightness * 0.01,
                Stretch = Stretch.Fill
            };

            return vb;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }



    }
}
