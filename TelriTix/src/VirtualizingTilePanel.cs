/*
 * Items panel whose measure pass runs in a fixed order. It updates the scroll info, asks
 * GetVisibleRange for the range of items to show, and creates and measures containers for that
 * range. Then it updates the scroll info again and removes the containers outside the range.
 * Arrange places each realized container at GetChildRect for its item index. colLineHeight links
 * GetVisibleRange, which fills it, to UpdateScrollInfo, which sums it into the extent height. For
 * that reason, the first UpdateScrollInfo of a measure uses the previous pass's rows. Vertical
 * scrolling triggers a new measure so the range follows the viewport, while horizontal scrolling
 * only moves the transform.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace TelriTix
{
    /// <summary>
    /// Items panel that lays out tiles in wrapping rows and scrolls them itself (IScrollInfo), so
    /// only the rows near the viewport get item containers. Its own layout is square tiles of
    /// ItemWidth; a derived panel (VirtualizingHorWrapPanel) overrides the layout methods. The
    /// panel scrolls by moving its children with a transform, so child rectangles and mouse
    /// positions on the panel are in unscrolled coordinates.
    /// </summary>
    public class VirtualizingTilePanel : VirtualizingPanel, IScrollInfo, IChildInfo
    {
        /// <summary>
        /// Scroll step of one line, in pixels; a wheel notch scrolls the system's wheel lines.
        /// </summary>
        private const double LineSize = 16;

        /// <summary>
        /// Changing ItemWidth triggers a new measure and arrange, so tile size, rows and extent are
        /// recomputed together.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty =
                DependencyProperty.Register("ItemWidth", typeof(double), typeof(VirtualizingTilePanel),
                    new FrameworkPropertyMetadata(100.0, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        /// <summary>
        /// Shared render transform; the set-offset methods store the negated offset in it, which
        /// shifts every child at once.
        /// </summary>
        private TranslateTransform _trans = new TranslateTransform();
        private ScrollViewer _owner;
        private bool _canHScroll = false;
        private bool _canVScroll = false;
        /// <summary>
        /// The scroll extent, read by derived panels and kept up to date by UpdateScrollInfo.
        /// </summary>
        protected Size _extent = new Size(0, 0);
        protected Size _viewport = new Size(0, 0);
        protected Point _offset;

        /// <summary>
        /// Height of each row, filled by GetVisibleRange; the scroll extent is their sum.
        /// </summary>
        protected List<double> colLineHeight = new List<double>();

        /// <summary>
        /// Installed once here, so every later scroll only needs to change the transform's X or Y.
        /// </summary>
        public VirtualizingTilePanel()
        {
            this.RenderTransform = _trans;
        }

        #region Layout
        protected override Size MeasureOverride(Size availableSize)
        {
            // Also sets _viewport to the offered size, which GetVisibleRange reads next; the
            // extent height here still comes from the previous pass's rows.
            UpdateScrollInfo(availableSize);

            int firstVisibleItemIndex, lastVisibleItemIndex;
            GetVisibleRange(out firstVisibleItemIndex, out lastVisibleItemIndex);

            UIElementCollection children = this.InternalChildren;
            IItemContainerGenerator generator = this.ItemContainerGenerator;
            // An Offset of 0 means the item already has a container at child Index. Otherwise, the
            // position lies Offset items past child Index, so a new container goes at Index + 1.
            // For example, with items 0 to 9 realized, item 12 gives (9, 3), and insertion starts
            // at child 10.
            GeneratorPosition startPos = generator.GeneratorPositionFromIndex(firstVisibleItemIndex);
            int childIndex = (startPos.Offset == 0) ? startPos.Index : startPos.Index + 1;
            // Allowing a start at a realized item lets one forward walk both reuse existing
            // containers and create missing ones.
            using (generator.StartAt(startPos, GeneratorDirection.Forward, true))
            {
                for (int itemIndex = firstVisibleItemIndex; itemIndex <= lastVisibleItemIndex; ++itemIndex, ++childIndex)
                {
                    bool newlyRealized;
                    UIElement child = generator.GenerateNext(out newlyRealized) as UIElement;
                    // Only new containers are inserted and prepared; ones that already exist keep
                    // their place and are just measured again.
                    if (newlyRealized)
                    {
                        if (childIndex >= children.Count)
                            AddInternalChild(child);
                        else
                            InsertInternalChild(childIndex, child);
                        generator.PrepareItemContainer(child);
                    }
                    // Every realized child is measured as an ItemWidth square.
                    child.Measure(new Size(ItemWidth, ItemWidth));
                }
            }

            // The second update sums the row heights just filled by GetVisibleRange, so the extent
            // matches this pass.
            UpdateScrollInfo(availableSize);
            // Runs after generation, so only containers outside the new range are removed.
            CleanUpItems(firstVisibleItemIndex, lastVisibleItemIndex);
            // With unlimited space, the panel asks for its extent; otherwise it takes all the
            // space offered.
            return new Size(double.IsInfinity(availableSize.Width) ? _extent.Width : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? _extent.Height : availableSize.Height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            IItemContainerGenerator generator = this.ItemContainerGenerator;
            UpdateScrollInfo(finalSize);
            for (int i = 0; i < this.InternalChildren.Count; i++)
            {
                // Child i's item index comes from generator position (i, 0), so children are
                // arranged by item, not by child order.
                int itemIndex = generator.IndexFromGeneratorPosition(new GeneratorPosition(i, 0));
                ArrangeChild(itemIndex, this.InternalChildren[i], finalSize);
            }
            return finalSize;
        }

        /// <summary>
        /// Removes the containers of items outside the given range.
        /// </summary>
        protected void CleanUpItems(int minDesiredGenerated, int maxDesiredGenerated)
        {
            UIElementCollection children = this.InternalChildren;
            IItemContainerGenerator generator = this.ItemContainerGenerator;
            // Walks backwards, so removing child i does not shift the indices still to be visited.
            for (int i = children.Count - 1; i >= 0; i--)
            {
                GeneratorPosition childGeneratorPos = new GeneratorPosition(i, 0);
                int itemIndex = generator.IndexFromGeneratorPosition(childGeneratorPos);
                if (itemIndex < minDesiredGenerated || itemIndex > maxDesiredGenerated)
                {
                    // The generator and the children collection are shrunk together, so their
                    // positions stay in step.
                    generator.Remove(childGeneratorPos, 1);
                    RemoveInternalChildRange(i, 1);
                }
            }
        }

        /// <summary>
        /// Containers of removed, replaced or moved items leave the panel with their items.
        /// </summary>
        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            // Only these three actions drop the affected containers, starting at the position of
            // the first one.
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
                    break;
            }
        }

        protected virtual int CalculateChildrenPerRow(Size availableSize)
        {
            // With unlimited width, every realized container goes in one row; this counts
            // containers, not items.
            if (double.IsPositiveInfinity(availableSize.Width))
                return Math.Max(1, this.Children.Count);
            // For example, 350 / 100 gives 3 tiles per row; a width under one tile still gives 1.
            return Math.Max(1, (int)Math.Floor(availableSize.Width / ItemWidth));
        }

        /// <summary>
        /// The items whose rows meet the viewport; fills colLineHeight with every row's height.
        /// </summary>
        protected virtual void GetVisibleRange(out int firstVisibleItemIndex, out int lastVisibleItemIndex)
        {
            // Uses the extent width (the offered width, unless that is infinite), the same width
            // MakeVisible uses.
            int childrenPerRow = CalculateChildrenPerRow(_extent);
            int itemCount = ItemCount;
            // For example, 10 items at 3 per row give 4 rows; 0 items give no rows.
            int lineCount = (int)Math.Ceiling((double)itemCount / childrenPerRow);

            colLineHeight.Clear();
            for (int i = 0; i < lineCount; i++)
                colLineHeight.Add(ItemWidth);

            // With offset 250, viewport 300, ItemWidth 100 and 3 per row, first is 2 × 3 = 6 and
            // last is 6 × 3 − 1 = 17, clamped to the last item. With no items, last becomes -1, so
            // nothing is generated.
            firstVisibleItemIndex = (int)Math.Floor(_offset.Y / ItemWidth) * childrenPerRow;
            lastVisibleItemIndex = (int)Math.Ceiling((_offset.Y + _viewport.Height) / ItemWidth) * childrenPerRow - 1;
            if (lastVisibleItemIndex >= itemCount)
                lastVisibleItemIndex = itemCount - 1;
        }

        protected virtual Rect GetChildRect(int itemIndex, Size finalSize)
        {
            int childrenPerRow = CalculateChildrenPerRow(finalSize);
            // For example, item 7 at 3 per row lands in column 1, row 2, so at (100, 200).
            return new Rect((itemIndex % childrenPerRow) * ItemWidth, (itemIndex / childrenPerRow) * ItemWidth, ItemWidth, ItemWidth);
        }

        protected virtual void ArrangeChild(int itemIndex, UIElement child, Size finalSize)
        {
            child.Arrange(GetChildRect(itemIndex, finalSize));
        }

        /// <summary>
        /// Where the item at itemIndex is placed in the panel as it is now sized, whether or not
        /// it has a container.
        /// </summary>
        public Rect GetChildRect(int itemIndex)
        {
            // Before the first layout ActualWidth is 0, so this places every item in its own row.
            return GetChildRect(itemIndex, new Size(this.ActualWidth, this.ActualHeight));
        }

        private int ItemCount
        {
            get
            {
                ItemsControl itemsControl = ItemsControl.GetItemsOwner(this);
                // Without an owning ItemsControl, or with no items, the count is 0.
                return (itemsControl != null && itemsControl.HasItems) ? itemsControl.Items.Count : 0;
            }
        }
        #endregion

        #region IScrollInfo
        /// <summary>
        /// The extent is as wide as the space offered and as high as the rows.
        /// </summary>
        protected void UpdateScrollInfo(Size availableSize)
        {
            int childrenPerRow = CalculateChildrenPerRow(availableSize);
            int lineCount = (int)Math.Ceiling((double)ItemCount / childrenPerRow);
            double dHeight = 0;
            // Sums only the rows that colLineHeight already holds; rows beyond that add nothing
            // until the next GetVisibleRange.
            for (int i = 0; i < lineCount && i < colLineHeight.Count; i++)
                dHeight += colLineHeight[i];
            // An infinite width is replaced by the row's tile width; otherwise the extent is
            // exactly as wide as offered.
            Size extent = new Size(double.IsInfinity(availableSize.Width) ? childrenPerRow * ItemWidth : availableSize.Width, dHeight);

            // The owner is told only on a real change, so its scroll bars are not refreshed on
            // every pass.
            if (extent != _extent)
            {
                _extent = extent;
                if (_owner != null)
                    _owner.InvalidateScrollInfo();
            }
            if (availableSize != _viewport)
            {
                _viewport = availableSize;
                if (_owner != null)
                    _owner.InvalidateScrollInfo();
            }
        }

        public ScrollViewer ScrollOwner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        public bool CanHorizontallyScroll
        {
            get { return _canHScroll; }
            set { _canHScroll = value; }
        }

        public bool CanVerticallyScroll
        {
            get { return _canVScroll; }
            set { _canVScroll = value; }
        }

        public double HorizontalOffset
        {
            get { return _offset.X; }
        }

        public double VerticalOffset
        {
            get { return _offset.Y; }
        }

        public double ExtentHeight
        {
            get { return _extent.Height; }
        }

        public double ExtentWidth
        {
            get { return _extent.Width; }
        }

        public double ViewportHeight
        {
            get { return _viewport.Height; }
        }

        public double ViewportWidth
        {
            get { return _viewport.Width; }
        }

        public void LineUp()
        {
            SetVerticalOffset(this.VerticalOffset - LineSize);
        }

        public void LineDown()
        {
            SetVerticalOffset(this.VerticalOffset + LineSize);
        }

        public void PageUp()
        {
            SetVerticalOffset(this.VerticalOffset - _viewport.Height);
        }

        public void PageDown()
        {
            SetVerticalOffset(this.VerticalOffset + _viewport.Height);
        }

        public void MouseWheelUp()
        {
            // Every scroll method goes through the set-offset methods, which clamp the value. With
            // 3 wheel lines, a notch moves 48 pixels.
            SetVerticalOffset(this.VerticalOffset - LineSize * SystemParameters.WheelScrollLines);
        }

        public void MouseWheelDown()
        {
            SetVerticalOffset(this.VerticalOffset + LineSize * SystemParameters.WheelScrollLines);
        }

        public void LineLeft()
        {
            SetHorizontalOffset(this.HorizontalOffset - LineSize);
        }

        public void LineRight()
        {
            SetHorizontalOffset(this.HorizontalOffset + LineSize);
        }

        public void PageLeft()
        {
            SetHorizontalOffset(this.HorizontalOffset - _viewport.Width);
        }

        public void PageRight()
        {
            SetHorizontalOffset(this.HorizontalOffset + _viewport.Width);
        }

        public void MouseWheelLeft()
        {
            SetHorizontalOffset(this.HorizontalOffset - LineSize * SystemParameters.WheelScrollLines);
        }

        public void MouseWheelRight()
        {
            SetHorizontalOffset(this.HorizontalOffset + LineSize * SystemParameters.WheelScrollLines);
        }

        /// <summary>
        /// Scrolls the row of the given container into view (keyboard moves, BringIntoView).
        /// </summary>
        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            int childIndex = this.InternalChildren.IndexOf(visual as UIElement);
            // A visual that is not one of this panel's containers returns the rectangle unchanged,
            // without scrolling.
            if (childIndex < 0)
                return rectangle;

            int itemIndex = this.ItemContainerGenerator.IndexFromGeneratorPosition(new GeneratorPosition(childIndex, 0));
            // Computed with the extent width, so rows match the ones GetVisibleRange produces.
            Rect rect = GetChildRect(itemIndex, _extent);
            // Scrolls only vertically and only as far as needed. A tile at 500–600 with offset 0
            // and viewport 300 scrolls to 300, which aligns its bottom with the viewport's bottom.
            if (rect.Top < _offset.Y)
                SetVerticalOffset(rect.Top);
            else if (rect.Bottom > _offset.Y + _viewport.Height)
                SetVerticalOffset(rect.Bottom - _viewport.Height);
            return rect;
        }

        public void SetHorizontalOffset(double offset)
        {
            // When the content fits, the offset stays 0; otherwise it is kept between 0 and extent
            // minus viewport.
            if (offset < 0 || _viewport.Width >= _extent.Width)
                offset = 0;
            else if (offset + _viewport.Width >= _extent.Width)
                offset = _extent.Width - _viewport.Width;

            _offset.X = offset;
            if (_owner != null)
                _owner.InvalidateScrollInfo();
            // No new measure is started, because containers are realized by row and a horizontal
            // move does not change the visible rows.
            _trans.X = -offset;
        }

        /// <summary>
        /// Scrolls to offset, kept within the extent, and realizes the rows that come into view.
        /// </summary>
        public void SetVerticalOffset(double offset)
        {
            // With extent 1000 and viewport 300, a request for 800 becomes 700, and a negative
            // request becomes 0.
            if (offset < 0 || _viewport.Height >= _extent.Height)
                offset = 0;
            else if (offset + _viewport.Height >= _extent.Height)
                offset = _extent.Height - _viewport.Height;

            _offset.Y = offset;
            if (_owner != null)
                _owner.InvalidateScrollInfo();
            _trans.Y = -offset;
            // The new measure creates containers for rows scrolled into view and removes the ones
            // scrolled out.
            InvalidateMeasure();
        }
        #endregion
    }
}
