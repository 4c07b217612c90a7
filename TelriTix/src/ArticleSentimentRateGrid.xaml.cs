/*
 * Draws three percentages as arcs on a small ring centred at (15,15) with radius 12, and labels
 * each arc with its rounded value. The constructor applies the theme before building the XAML
 * tree. SetData then turns each value into an arc end point through GetArcEndPoint, sets the
 * large-arc flag and writes the labels.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;


namespace TelriTix
{
    /// <summary>
    /// ArticleSentimentRateGrid.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ArticleSentimentRateGrid : Grid
    {

        public ArticleSentimentRateGrid()
        {
            try
            {
                // A theme failure is only traced, so the grid still builds with its default look.
                DevExpress.Xpf.Core.Theme th = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes");
                th.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, th);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            InitializeComponent();
        }

        /// <summary>
        /// Data를 그림.
        /// </summary>
        public void SetData(float _value1, float _value2, float _value3)
        {
            Point point1 = GetArcEndPoint(_value1);
            Point point2 = GetArcEndPoint(_value2);
            Point point3 = GetArcEndPoint(_value3);

            // A value over 50 sweeps more than 180 degrees, which an arc can only draw in its
            // large form; for example, 75 gives 270 degrees.
            arc1.IsLargeArc = _value1 > 50;
            arc2.IsLargeArc = _value2 > 50;
            arc3.IsLargeArc = _value3 > 50;

            arc1.Point = point1;
            arc2.Point = point2;
            arc3.Point = point3;

            // Math.Round rounds halves to even by default, so 42.5 shows as "42%" and 43.5 as
            // "44%".
            lbRate1.Content = Math.Round((double)_value1).ToString("F0") + "%";
            lbRate2.Content = Math.Round((double)_value2).ToString("F0") + "%";
            lbRate3.Content = Math.Round((double)_value3).ToString("F0") + "%";
        }

        /// <summary>
        /// 비율(%)에 해당하는 원호의 끝점을 구함. (중심 15,15 / 반지름 12)
        /// </summary>
        private static Point GetArcEndPoint(float _value)
        {
            double degree = _value * 3.6;
            // At 100 the end point would equal the start at the top, and an arc whose ends
            // coincide draws nothing, so it stops just short.
            if (degree == 360)
            {
                degree = 359.8;
            }

            double rad = 0;
            double x;
            double y;

            // Angles run from the top toward the left: 0 gives (15,3), 90 gives (3,15), 180 gives
            // (15,27) and 270 gives (27,15). For 80, 288 degrees leaves 18 in this quarter, which
            // gives about (26.41, 11.29).
            if (degree > 270)
            {
                rad = Math.PI * (degree - 270) / 180;
                x = 15 + Math.Cos(rad) * 12;
                y = 15 - Math.Sin(rad) * 12;
            }
            else if (degree > 180)
            {
                rad = Math.PI * (degree - 180) / 180;
                x = 15 + Math.Sin(rad) * 12;
                y = 15 + Math.Cos(rad) * 12;
            }
            else if (degree > 90)
            {
                rad = Math.PI * (degree - 90) / 180;
                x = 15 - Math.Cos(rad) * 12;
                y = 15 + Math.Sin(rad) * 12;
            }
            else
            {
                rad = Math.PI * degree / 180;
                x = 15 - Math.Sin(rad) * 12;
                y = 15 - Math.Cos(rad) * 12;
            }

            return new Point(x, y);
        }

    }
}
