using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Threading;

namespace TelriTix
{
    /// <summary>
    /// Redraws the page's preview thumbnail whenever a background fill, the page, the canvas or the
    /// background size changes. The drawing waits until the changed fill has been rendered. Values:
    /// offset fill, page fill, the page, the canvas, the image size ratio. Returns whether a redraw
    /// was queued; the bound property only carries it.
    /// </summary>
    public class DrawPreviewPageTemplatebyFill : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            PageTemplatePage page = values[2] as PageTemplatePage;
            PageTemplateCanvas canvas = values[3] as PageTemplateCanvas;
            if (page == null || canvas == null)
                return false;

            canvas.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => page.DrawPreview(null)));
            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
