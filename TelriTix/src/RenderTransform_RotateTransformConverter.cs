/*
 * Builds a rotation TransformGroup for a page from a zoom, an angle code, the page's size and an
 * extra height value. Codes 1, 2 and 3 rotate by 90, 180 and 270 degrees, and any other code
 * returns an empty group, which leaves the page unchanged.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media;

namespace TelriTix
{
    public class RenderTransform_RotateTransformConverter : System.Windows.Data.IMultiValueConverter
    {

        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double imgPageZoom = (double)values[0];
            int imgPageAngle = (int)values[1];
            System.Windows.Size actualSize = (System.Windows.Size)values[2];
            double VisualValue = (double)values[3];
            TransformGroup tgp = new TransformGroup();
            // WPF rotates clockwise about the origin, so each rotation is followed by a
            // translation that moves the page back into positive coordinates, scaled by the zoom;
            // e.g. code 1 with height 100, VisualValue 20 and zoom 2 shifts X by 240.
            if (imgPageAngle == 1)
            {
                RotateTransform rt = new RotateTransform(90);
                tgp.Children.Add(rt);
                var angle_X = (actualSize.Height + VisualValue) * imgPageZoom;
                var angle_Y = 0d;
                tgp.Children.Add(new TranslateTransform(angle_X, angle_Y));
            }
            else if (imgPageAngle == 2)
            {
                RotateTransform rt = new RotateTransform(180);
                tgp.Children.Add(rt);
                var angle_X = actualSize.Width * imgPageZoom;
                var angle_Y = (actualSize.Height + VisualValue) * imgPageZoom;
                tgp.Children.Add(new TranslateTransform(angle_X, angle_Y));
            }
            else if (imgPageAngle == 3)
            {
                RotateTransform rt = new RotateTransform(270);
                tgp.Children.Add(rt);
                var angle_X = 0d;
                var angle_Y = actualSize.Width * imgPageZoom;
                tgp.Children.Add(new TranslateTransform(angle_X, angle_Y));
            }
            return tgp;
        }

        public object[] ConvertBack(object value, System.Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }



    }
}
