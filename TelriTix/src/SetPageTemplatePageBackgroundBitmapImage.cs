/*
 * Loads or clears a page-template background image on the control passed first, and returns
 * whether it acted. The inputs are the control, a device path, a local path and an index. Index 0
 * takes the device path and any other index the local path, each only if the file exists. It uses
 * the same one-source-only rule as the cover-page converter. Reloading happens only when the
 * chosen path differs from the control's recorded file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace TelriTix
{
    public class SetPageTemplatePageBackgroundBitmapImage : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            ScrapEditPageBackgroundVisualBrush bitmapImagecontrol = values[0] as ScrapEditPageBackgroundVisualBrush;
            string articleDevicePath = (string)values[1];
            string localPath = (string)values[2];
            // Unboxing values[3] requires a boxed int, or the cast throws.
            int imageIndex = (int)values[3];
            string path = "";

            // With no fallback, index 0 with only a local file ends with an empty path.
            if (imageIndex == 0)
            {
                if (articleDevicePath != null && articleDevicePath != "" && File.Exists(articleDevicePath)) //장치에 이미지가 있으면
                {
                    path = articleDevicePath;
                }
            }
            else
            {
                if (localPath != null && localPath != "" && File.Exists(localPath))
                {
                    path = localPath;
                }
            }

            // An unchanged path returns false without touching the image, so a repeated binding
            // update does not rebuild the bitmap.
            if (bitmapImagecontrol.ScrapEditPageBackgroundBitmapImageFile != path)
            {
                if (path != "" && File.Exists(path))
                {
                    // new Uri(string) needs an absolute path and throws on a relative one.
                    bitmapImagecontrol.ScrapEditPageBackgroundBitmapImage = new BitmapImage(new Uri(path));
                }
                else
                {
                    bitmapImagecontrol.ScrapEditPageBackgroundBitmapImage = null;
                }
                return true;
            }
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
