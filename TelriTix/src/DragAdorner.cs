using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace TelriTix
{
    /// <summary>
    /// Drag preview drawn over the adorned element: a rectangle of the given size painted with
    /// the given brush (a picture of what is dragged, or an insert marker). It starts at the given
    /// point of the adorned element and is moved with SetOffsets. It takes no mouse hits, so the
    /// drop targets under it keep receiving the drag.
    /// </summary>
    public class DragAdorner : Adorner
    {
        private Rectangle child;
        private double offsetLeft;
        private double offsetTop;

        public DragAdorner(UIElement adornedElement, Size size, Point offset, Brush brush) : base(adornedElement)
        {
            child = new Rectangle();
            child.Fill = brush;
            child.Width = size.Width;
            child.Height = size.Height;
            child.IsHitTestVisible = false;
            AddVisualChild(child);

            offsetLeft = offset.X;
            offsetTop = offset.Y;
            IsHitTestVisible = false;
        }

        /// <summary>
        /// Places the preview at left, top of the adorned element.
        /// </summary>
        public void SetOffsets(double left, double top)
        {
            offsetLeft = left;
            offsetTop = top;
            AdornerLayer layer = this.Parent as AdornerLayer;
            if (layer != null)
            {
                layer.Update(this.AdornedElement);
            }
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            GeneralTransformGroup result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            result.Children.Add(new TranslateTransform(offsetLeft, offsetTop));
            return result;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            child.Measure(constraint);
            return child.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            child.Arrange(new Rect(finalSize));
            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            return child;
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }
    }
}
