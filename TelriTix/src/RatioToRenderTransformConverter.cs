/*
 * Holds three converters for the zoomable paper view. The first is a uniform scale transform built
 * from a zoom ratio. The second is a fill brush for article polygons, chosen from pointer and
 * keyword-highlight flags. The third is a marker margin that places a marker at article
 * coordinates scaled by zoom and page size. The transform and margin converters log exceptions
 * with Trace and fall back to an empty transform group or a margin of (-100, -100).
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;
using System.Globalization;

namespace TelriTix
{
    public class RatioToRenderTransformConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TransformGroup tfg = new TransformGroup();
            try
            {
                if (value == null)
                {
                    // A null ratio means no zoom, so a 1:1 scale is used.
                    ScaleTransform st = new ScaleTransform(1, 1);
                    tfg.Children.Add(st);
                }
                else
                {
                    // The value must be a boxed double; an int or another type makes the cast
                    // throw and ends in the catch.
                    double ratio = (double)value;
                    ScaleTransform st = new ScaleTransform(ratio, ratio);
                    tfg.Children.Add(st);
                }
            }
            catch (Exception e)
            {
                // On failure an empty TransformGroup is returned, which applies no scaling.
                tfg.Children.Clear();
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
            return tfg;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class ArticlePolygonFillSolidColorBrush : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both values must be boxed bools; there is no try block here, so a wrong type throws
            // out of Convert.
            bool IsPointer = (bool)values[0];
            bool IsHighlightWord = (bool)values[1];

            // The pointer state takes priority over keyword highlighting.
            if (IsPointer == true)
            {
                return new SolidColorBrush() { Color = Color.FromArgb(50, 0, 255, 0) };
            }
            else if (IsHighlightWord == true)
            {
                // The highlight colour comes from the main window's settings as a
                // System.Drawing.Color and is copied channel by channel into a WPF Color.
                MainWindow main = Application.Current.MainWindow as MainWindow;
                SolidColorBrush sb = new SolidColorBrush();
                System.Drawing.Color color = main.setting.PaperViewHighlightKeywordMarkFillColor;
                sb.Color = Color.FromArgb(color.A, color.R, color.G, color.B);
                return sb;
            }
            else
            {
                // An alpha of 0 gives a fully transparent fill, so only the outline stays visible.
                return new SolidColorBrush() { Color = Color.FromArgb(0, 255, 255, 255) };
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// 신문 확대 축소 모드에서 확대 축소에 따른 마커 여백 설정
    /// </summary>
    public class PaperViewMarkerMarginConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // This margin is returned if any input is missing or of the wrong type and the cast
            // below throws.
            Thickness th = new Thickness(-100, -100, 0, 0);
            try
            {
                // The values must arrive as int, int, double and string in this order.
                int WidthX = (int)values[0];
                int HeightY = (int)values[1];
                double ratio = (double)values[2];
                string strPaperRatio = (string)values[3];
                double PaperR = 1;
                if (strPaperRatio.IndexOf("p70") > -1)
                    PaperR = 0.7;

                // For example, WidthX 500 at zoom 1.5 on a "p70" page gives a left margin of 500 ×
                // 1.5 × 0.7 = 525.
                double x = WidthX * ratio * PaperR;
                double y = HeightY * ratio * PaperR;

                th = new Thickness(x, y, 0, 0);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
            return th;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
