/*
 * Lays out one equally sized container per item in rows that wrap at the available width.
 * MeasureOverride has the generator realize and measure a container for every item, then returns
 * the size of the full grid. ArrangeOverride places each child in the cell given by its item
 * index. Both passes get the column count from ItemsPerRow, so the measured size and the placement
 * agree.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TelriTix
{
    /// <summary>
    /// Items panel that wraps items of one size (ItemWidth by ItemHeight) left to right, then
    /// down. It makes a container for every item and leaves scrolling to the ScrollViewer around
    /// it; unlike VirtualizingTilePanel it keeps no child rectangles of its own, so the drag
    /// managers hit-test its containers, sized to ItemWidth by ItemHeight.
    /// </summary>
    public class VirtualizingWrapPanel : VirtualizingPanel
    {
        public static readonly DependencyProperty ItemWidthProperty =
                DependencyProperty.Register("ItemWidth", typeof(double), typeof(VirtualizingWrapPanel),
                    new FrameworkPropertyMetadata(100.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty ItemHeightProperty =
                DependencyProperty.Register("ItemHeight", typeof(double), typeof(VirtualizingWrapPanel),
                    new FrameworkPropertyMetadata(100.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        /// <summary>
        /// The number of columns that fit, never fewer than one. For example, a width of 350 with
        /// ItemWidth 100 gives 3. An unbounded width puts every item in a single row.
        /// </summary>
        private int ItemsPerRow(double width, int itemCount)
        {
            if (double.IsPositiveInfinity(width))
                return Math.Max(1, itemCount);
            return Math.Max(1, (int)Math.Floor(width / ItemWidth));
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            ItemsControl itemsControl = ItemsControl.GetItemsOwner(this);
            int itemCount = (itemsControl != null && itemsControl.HasItems) ? itemsControl.Items.Count : 0;

            // Reading InternalChildren first makes the panel's generator exist.
            UIElementCollection children = this.InternalChildren;
            IItemContainerGenerator generator = this.ItemContainerGenerator;
            GeneratorPosition startPos = generator.GeneratorPositionFromIndex(0);
            // Offset 0 means item 0 already has a container at Index. Otherwise the position is
            // relative to the last realized child before it, so new containers start one slot
            // after Index.
            int childIndex = (startPos.Offset == 0) ? startPos.Index : startPos.Index + 1;
            using (generator.StartAt(startPos, GeneratorDirection.Forward, true))
            {
                for (int itemIndex = 0; itemIndex < itemCount; ++itemIndex, ++childIndex)
                {
                    bool newlyRealized;
                    UIElement child = generator.GenerateNext(out newlyRealized) as UIElement;
                    // A reused container only needs measuring. A new one is inserted at
                    // childIndex, which keeps the children in item order.
                    if (newlyRealized)
                    {
                        if (childIndex >= children.Count)
                            AddInternalChild(child);
                        else
                            InsertInternalChild(childIndex, child);
                        // Preparing the container after it joins the panel applies the owner's
                        // container setup to it.
                        generator.PrepareItemContainer(child);
                    }
                    child.Measure(new Size(ItemWidth, ItemHeight));
                }
            }

            int itemsPerRow = ItemsPerRow(availableSize.Width, itemCount);
            // Ceiling division. For example, 7 items at 3 per row give 3 rows, and the width is
            // min(7, 3) × ItemWidth.
            int rowCount = (itemCount + itemsPerRow - 1) / itemsPerRow;
            return new Size(Math.Min(itemCount, itemsPerRow) * ItemWidth, rowCount * ItemHeight);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The child count stands in for the item count here; it only matters when the width is
            // unbounded.
            int itemsPerRow = ItemsPerRow(finalSize.Width, this.InternalChildren.Count);
            for (int i = 0; i < this.InternalChildren.Count; i++)
            {
                // The cell comes from the item index, not the child index. With 3 per row and
                // 100-pixel items, item 4 sits at column 1, row 1, which is (100, 100).
                int itemIndex = this.ItemContainerGenerator.IndexFromGeneratorPosition(new GeneratorPosition(i, 0));
                this.InternalChildren[i].Arrange(new Rect((itemIndex % itemsPerRow) * ItemWidth, (itemIndex / itemsPerRow) * ItemHeight, ItemWidth, ItemHeight));
            }
            return finalSize;
        }

        /// <summary>
        /// Containers of removed, replaced or moved items leave the panel with their items.
        /// </summary>
        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    // The position and ItemUICount give the first child and the number of
                    // containers to drop. Other actions remove nothing here; the next measure
                    // generates the containers for added items.
                    RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
                    break;
            }
        }
    }
}
