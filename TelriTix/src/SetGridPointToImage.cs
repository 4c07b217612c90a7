/*
 * Renders a dot grid for the single editor into a frozen bitmap, or returns null when no grid is
 * drawn. The inputs are a zoom factor, the unscaled width and height as ints, two flags, and the
 * FennevelCanvasGrid. That grid supplies the main window whose PaperGridRefreshTimerEnable gates
 * drawing. Once drawing goes ahead the converter clears this flag, so a later call draws again
 * only after the flag is set back to true. Any exception is written to the trace and gives null.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Diagnostics;
using System.Windows.Media.Imaging;

namespace TelriTix
{
    public class SetGridPointToImage : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                double perspectiveValue = (double)values[0];
                int actualWidthByPerspective = (int)values[1];
                int actualHeightByPerspective = (int)values[2];
                bool bShowPrintRange = (bool)values[3];
                bool bDrawingByPrintRangeSetting = (bool)values[4];

                FennevelCanvasGrid fennevelCanvasGrid = (FennevelCanvasGrid)values[5];
                if (fennevelCanvasGrid == null)
                    return null;

                MainWindow mainWindow = fennevelCanvasGrid.window;

                // Both gates are checked before the flag is cleared. A call with the print range
                // hidden, or outside the single editor, therefore leaves the flag set.
                if (!bShowPrintRange || !mainWindow.PaperGridRefreshTimerEnable)
                {
                    return null;
                }
                if (!fennevelCanvasGrid.IsSingleEditor)
                {
                    return null;
                }

                mainWindow.PaperGridRefreshTimerEnable = false;

                // Dots are 20 units apart before scaling. Example: a zoom of 0.5 gives 10-pixel
                // spacing. Below a zoom of 0.4 the spacing falls under 8 and no grid is drawn,
                // although the refresh flag has already been cleared.
                double gridspacesize = perspectiveValue * 20;
                if (gridspacesize < 8)
                {
                    return null;
                }

                actualWidthByPerspective = (int)(actualWidthByPerspective * perspectiveValue);
                actualHeightByPerspective = (int)(actualHeightByPerspective * perspectiveValue);

                DrawingVisual drawVisual1 = new DrawingVisual();
                DrawingContext drawingContext1 = drawVisual1.RenderOpen();
                // At most 100 by 100 dots are drawn, so at a spacing of 10 the grid reaches at
                // most 990 pixels in each direction. Dots positioned beyond the scaled width or
                // height are skipped.
                for (int i = 0; i < 100; i++)
                {
                    for (int j = 0; j < 100; j++)
                    {
                        if (gridspacesize * i < actualWidthByPerspective && gridspacesize * j < actualHeightByPerspective)
                        {
                            drawingContext1.DrawEllipse(new SolidColorBrush(Color.FromRgb(100, 100, 130)), null, new Point(gridspacesize * i, gridspacesize * j), 1, 1);
                        }
                    }
                }

                drawingContext1.Close();
                // The bitmap is sized to the scaled width and height at 96 DPI, so one drawing
                // unit is one pixel. Freezing makes it read-only, so it can be shared across
                // threads.
                RenderTargetBitmap rtb = new RenderTargetBitmap(actualWidthByPerspective, actualHeightByPerspective, 96, 96, PixelFormats.Pbgra32);
                rtb.Render(drawVisual1);
                rtb.Freeze();

                return rtb;
            }
            catch(Exception ex)
            {
                // Failures land here, such as a binding value of an unexpected type in the
                // unboxing casts above.
                Trace.WriteLine(ex.Message);
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
