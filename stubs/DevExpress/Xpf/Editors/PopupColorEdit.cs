// Stand-in for DevExpress (Xpf.Editors PopupColorEdit): a colour picker built on a WPF ComboBox whose
// drop-down lists the named WPF colours as swatches. Color is the picked colour; a colour that is not
// in the list is added to it when set.
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// PopupColorEdit derives from a WPF ComboBox in this stub, unlike DevExpress, whose
    /// PopupColorEdit derives from PopupBaseEdit and has its own colour palette popup.
    /// </summary>
    public class PopupColorEdit : ComboBox
    {
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(PopupColorEdit),
                new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnColorChanged));

        public static readonly RoutedEvent ColorChangedEvent =
            EventManager.RegisterRoutedEvent("ColorChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PopupColorEdit));

        public static readonly RoutedEvent PopupClosedEvent =
            EventManager.RegisterRoutedEvent("PopupClosed", RoutingStrategy.Bubble, typeof(ClosePopupEventHandler), typeof(PopupColorEdit));

        private bool bSyncing = false;

        public PopupColorEdit()
        {
            IsEditable = false;
            ItemTemplate = CreateSwatchTemplate();
            foreach (PropertyInfo prop in typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                Items.Add(CreateBrush((Color)prop.GetValue(null, null)));
            }
            ShowColor(Color);
        }

        public event RoutedEventHandler ColorChanged
        {
            add { AddHandler(ColorChangedEvent, value); }
            remove { RemoveHandler(ColorChangedEvent, value); }
        }

        public event ClosePopupEventHandler PopupClosed
        {
            add { AddHandler(PopupClosedEvent, value); }
            remove { RemoveHandler(PopupClosedEvent, value); }
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            SolidColorBrush brush = SelectedItem as SolidColorBrush;
            if (!bSyncing && brush != null)
            {
                Color = brush.Color;
            }
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);
            RaiseEvent(new ClosePopupEventArgs(PopupClosedEvent));
        }

        private void ShowColor(Color color)
        {
            bSyncing = true;
            try
            {
                foreach (object item in Items)
                {
                    if (((SolidColorBrush)item).Color == color)
                    {
                        SelectedItem = item;
                        return;
                    }
                }
                SelectedIndex = Items.Add(CreateBrush(color));
            }
            finally
            {
                bSyncing = false;
            }
        }

        private static SolidColorBrush CreateBrush(Color color)
        {
            SolidColorBrush brush = new SolidColorBrush(color);
            brush.Freeze();
            return brush;
        }

        /// <summary>
        /// Each entry shows a swatch of the colour and its #AARRGGBB value.
        /// </summary>
        private static DataTemplate CreateSwatchTemplate()
        {
            FrameworkElementFactory swatch = new FrameworkElementFactory(typeof(Border));
            swatch.SetValue(FrameworkElement.WidthProperty, 16.0);
            swatch.SetValue(FrameworkElement.HeightProperty, 12.0);
            swatch.SetValue(Border.BorderBrushProperty, Brushes.Gray);
            swatch.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            swatch.SetBinding(Border.BackgroundProperty, new Binding());

            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetValue(FrameworkElement.MarginProperty, new Thickness(4, 0, 0, 0));
            text.SetBinding(TextBlock.TextProperty, new Binding("Color"));

            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            panel.AppendChild(swatch);
            panel.AppendChild(text);

            DataTemplate template = new DataTemplate();
            template.VisualTree = panel;
            template.Seal();
            return template;
        }

        private static void OnColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PopupColorEdit edit = (PopupColorEdit)d;
            edit.ShowColor((Color)e.NewValue);
            edit.RaiseEvent(new RoutedEventArgs(ColorChangedEvent, edit));
        }
    }
}
