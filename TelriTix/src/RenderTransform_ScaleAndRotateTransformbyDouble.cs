/*
 * Builds a TransformGroup that scales a page by its zoom and then rotates it by 90, 180 or 270
 * degrees for angle codes 1, 2 and 3; any other code gives scaling only. Children apply in order,
 * scale first, so the translation after each rotation multiplies the sizes by the zoom to match
 * the scaled page.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media;

namespace TelriTix
{
    public class RenderTransform_ScaleAndRotateTransformbyDouble : System.Windows.Data.IMultiValueConverter
    {

        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double imgPageZoom = (double)values[0];
            int imgPageAngle = (int)values[1];
            System.Windows.Size actualSize = (System.Windows.Size)values[2];
            double VisualValue = (double)values[3];

            TransformGroup tgp = new TransformGroup();
            ScaleTransform st = new ScaleTransform(imgPageZoom, imgPageZoom);
            tgp.Children.Add(st);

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
                // At 180 degrees both axes shift: width 300, height 400, VisualValue 0 and zoom
                // 0.5 give a translation of (150, 200).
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
