using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace TelriTix
{
    /// <summary>
    /// Undoes the zoom of the grid the canvas sits in. The nested articles on the canvas scale and
    /// place themselves by the zoom already, so without this they would be zoomed twice.
    /// </summary>
    public class CanvasRenderSize : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Transform transform = value as Transform;
            if (transform == null)
                return Transform.Identity;

            Matrix matrix = transform.Value;
            if (!matrix.HasInverse)
                return Transform.Identity;

            matrix.Invert();
            return new MatrixTransform(matrix);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
