/*
 * Builds an open polyline PathGeometry from point strings in values[2] onward and scales it to a
 * target element. The parameter "width*height" gives the coordinate space of the points, and this
 * space is stretched onto the size of the element in values[1]. The Path in values[0] gets a
 * stroke thickness scaled the same way. It returns null when the Path is missing, the parameter is
 * absent, fewer than three values are given, or the parameter does not have two parts.
 */
using System;
using System.Text;
using System.Windows.Data;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows;

namespace TelriTix
{
    public class PathScaleConverter : IMultiValueConverter
    {
        object IMultiValueConverter.Convert(
            object[] values,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            Path p = values[0] as Path;
            PathGeometry path = null;

            if (p != null && parameter != null && values.Length >= 3)
            {
                string[] strlist = parameter.ToString().Split(new string[] { "*" }, StringSplitOptions.None);
                if (!strlist.Length.Equals(2))
                {
                    return path;
                }

                double[] coorNumber = { double.Parse(strlist[0]), double.Parse(strlist[1])};

                FrameworkElement line = values[1] as FrameworkElement;

                // Example: an element 200 wide and 100 high with parameter "100*50" gives scale
                // factors 2 and 2.
                double[] lineScale = { line.Width / coorNumber[0], line.Height / coorNumber[1]};

                path = new PathGeometry();

                PathFigure lineFigure = new PathFigure();
                lineFigure.IsClosed = false;
                // Point.Parse reads strings such as "10,20", so each value's ToString must have
                // that form.
                lineFigure.StartPoint = Point.Parse(values[2].ToString());

                for (int index = 3; index < values.Length; index++)
                {
                    // Each further point adds a stroked straight segment from the previous point.
                    lineFigure.Segments.Add(new LineSegment(Point.Parse(values[index].ToString()), true));
                }

                path.Figures.Add(lineFigure);
                path.Transform = new ScaleTransform(lineScale[0], lineScale[1]);
                // Example: scale factors 2 and 1.5 give a thickness of 2 × 2 = 4.
                p.StrokeThickness = 2 * (lineScale[0] >= lineScale[1] ? lineScale[0] : lineScale[1]); //기본 2 Thick가 선으로 되었는데 그 값에 (배/곱)을 한값으로 설정.
            }

            return path;
        }
        object[] IMultiValueConverter.ConvertBack(
            object value,
            Type[] targetTypes,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
