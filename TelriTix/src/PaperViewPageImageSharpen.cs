using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace TelriTix
{
    /// <summary>
    /// Sharpens the page image by the sharpen level (nPageSharpen; 0 is off, each step adds 0.1 of
    /// a 4-neighbour sharpening kernel). WPF has no sharpening effect, so the image is given a
    /// sharpened copy of its picture and no effect is returned. Values: the level, the image's
    /// source and the image itself. A copy made here is recognised when it comes back as the
    /// source, so the original is kept and a new level is applied to it, not to the copy.
    /// </summary>
    public class PaperViewPageImageSharpen : IMultiValueConverter
    {
        private class SharpenInfo
        {
            public BitmapSource original;
            public int nLevel;
        }

        private static ConditionalWeakTable<BitmapSource, SharpenInfo> tableSharpened = new ConditionalWeakTable<BitmapSource, SharpenInfo>();

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Image image = values[2] as Image;
            BitmapSource source = values[1] as BitmapSource;
            if (image == null || source == null)
                return null;

            int nLevel = 0;
            try
            {
                nLevel = System.Convert.ToInt32(values[0]);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }

            BitmapSource original = source;
            SharpenInfo info;
            if (tableSharpened.TryGetValue(source, out info))
            {
                if (info.nLevel == nLevel)
                    return null;
                original = info.original;
            }
            else if (nLevel <= 0)
            {
                return null;
            }

            try
            {
                BitmapSource result = original;
                if (nLevel > 0)
                {
                    result = Sharpen(original, nLevel / 10.0);
                    tableSharpened.Add(result, new SharpenInfo() { original = original, nLevel = nLevel });
                }

                // The picture is replaced after this binding pass, and only if the image still
                // shows the picture that was sharpened.
                image.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    if (image.Source == source)
                        image.SetCurrentValue(Image.SourceProperty, result);
                }));
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Each inner pixel becomes (1 + 4a) × itself − a × its four neighbours, per colour channel;
        /// the border pixels and the alpha stay as they are.
        /// </summary>
        private static BitmapSource Sharpen(BitmapSource source, double a)
        {
            FormatConvertedBitmap bgra = new FormatConvertedBitmap(source, PixelFormats.Bgra32, null, 0);
            int w = bgra.PixelWidth;
            int h = bgra.PixelHeight;
            int stride = w * 4;
            byte[] pixels = new byte[stride * h];
            bgra.CopyPixels(pixels, stride, 0);
            byte[] result = (byte[])pixels.Clone();

            double center = 1 + 4 * a;
            for (int y = 1; y < h - 1; y++)
            {
                for (int x = 1; x < w - 1; x++)
                {
                    int i = y * stride + x * 4;
                    for (int c = 0; c < 3; c++)
                    {
                        double v = center * pixels[i + c]
                            - a * (pixels[i + c - 4] + pixels[i + c + 4] + pixels[i + c - stride] + pixels[i + c + stride]);
                        result[i + c] = (byte)(v < 0 ? 0 : (v > 255 ? 255 : v));
                    }
                }
            }

            BitmapSource sharpened = BitmapSource.Create(w, h, source.DpiX, source.DpiY, PixelFormats.Bgra32, null, result, stride);
            sharpened.Freeze();
            return sharpened;
        }
    }
}
