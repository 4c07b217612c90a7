/*
 * Converts between System.Drawing colours and WPF solid brushes both ways, copying the four ARGB
 * bytes unchanged; a value of the wrong type gives null one way and Color.Empty the other.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace TelriTix
{
    /// <summary>
    /// Turns a System.Drawing colour from the settings into a WPF brush of the same colour, alpha
    /// included.
    /// </summary>
    public class DrawingColorToSolidColorBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-colour value yields null, so the binding gets no brush.
            if (!(value is System.Drawing.Color))
                return null;

            System.Drawing.Color color = (System.Drawing.Color)value;
            return new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            SolidColorBrush brush = value as SolidColorBrush;
            // Any other brush, gradients included, falls back to Color.Empty.
            if (brush == null)
                return System.Drawing.Color.Empty;

            // For example, brush #80FF0000 gives A 128, R 255, G 0, B 0.
            return System.Drawing.Color.FromArgb(brush.Color.A, brush.Color.R, brush.Color.G, brush.Color.B);
        }
    }
}
