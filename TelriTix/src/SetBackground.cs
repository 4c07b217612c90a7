/*
 * Acts only through side effects and returns false on every path. It wires page background fills
 * on the FennevelCanvasGrid passed as the first binding. The ScrapPage is the second binding and a
 * single-editor flag is the third. When the flag is set, the page background is applied to the
 * window's single editor first. It is then applied to the grid's visual brush. Finally
 * PageOffsetRect and PageBackgroundRect both get a Fill multi-binding through
 * scrapPageBackground_Rectangle. The two bindings differ only in a constant third input, and each
 * call replaces the previous bindings on both rectangles.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Shapes;

namespace TelriTix
{
    public class SetBackground : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            FennevelCanvasGrid fennevelCanvasGrid = (FennevelCanvasGrid)values[0];
            if (fennevelCanvasGrid == null)
                return false;

            ScrapPage scrapPage = values[1] as ScrapPage;
            bool IsSingleEditor = (bool)values[2];            

            if(scrapPage == null)
                return false;

            if (IsSingleEditor)
            {
                fennevelCanvasGrid.window.FennevelSingleEditor.scrapPageBackgroundGrid.SetScrapBackground(scrapPage.scrapPageBackground);
            }

            // The brush is set before the bindings are built. Both multi-bindings below read its
            // visualBrush property along with the background's bOffsetBackground.
            fennevelCanvasGrid.scrapEditPageBackgroundVisualBrush.SetScrapBackground(scrapPage.scrapPageBackground, scrapPage, 0);
            MultiBinding multiBinding = new MultiBinding();

            Binding bindingScrapEditPageBackgroundVisualBrush = new Binding("visualBrush");
            bindingScrapEditPageBackgroundVisualBrush.Source = fennevelCanvasGrid.scrapEditPageBackgroundVisualBrush;
            multiBinding.Bindings.Add(bindingScrapEditPageBackgroundVisualBrush);

            Binding bindingOffsetBackground = new Binding("bOffsetBackground");
            bindingOffsetBackground.Source = scrapPage.scrapPageBackground;
            multiBinding.Bindings.Add(bindingOffsetBackground);

            Boolean bIsOffsetRect = true;

            // An empty path binds to the source object itself, so this constant boolean reaches
            // the converter as its third value. It is the only input that differs between the two
            // rectangles.
            Binding bindingIsOffsetBackground = new Binding("");
            bindingIsOffsetBackground.Source = bIsOffsetRect;
            multiBinding.Bindings.Add(bindingIsOffsetBackground);
            multiBinding.Converter = new scrapPageBackground_Rectangle();

            fennevelCanvasGrid.PageOffsetRect.SetBinding(Rectangle.FillProperty, multiBinding);

            // A new MultiBinding is needed here, because one already attached through SetBinding
            // is sealed and cannot be changed or reused.
            multiBinding = new MultiBinding();

            bindingScrapEditPageBackgroundVisualBrush = new Binding("visualBrush");
            bindingScrapEditPageBackgroundVisualBrush.Source = fennevelCanvasGrid.scrapEditPageBackgroundVisualBrush;
            multiBinding.Bindings.Add(bindingScrapEditPageBackgroundVisualBrush);

            bindingOffsetBackground = new Binding("bOffsetBackground");
            bindingOffsetBackground.Source = scrapPage.scrapPageBackground;
            multiBinding.Bindings.Add(bindingOffsetBackground);

            bIsOffsetRect = false;

            bindingIsOffsetBackground = new Binding("");
            bindingIsOffsetBackground.Source = bIsOffsetRect;
            multiBinding.Bindings.Add(bindingIsOffsetBackground);
            multiBinding.Converter = new scrapPageBackground_Rectangle();

            fennevelCanvasGrid.PageBackgroundRect.SetBinding(Rectangle.FillProperty, multiBinding);

            // The returned value carries no data; the work is done by the steps above.
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
