/*
 * Lays out fixed-size items in rows that wrap left to right, and creates containers only for the
 * rows near the viewport. CalculateChildrenPerRow turns a width into the column count that the
 * other methods divide item indexes by. GetVisibleRange rebuilds colLineHeight, the per-row
 * heights that GetChildRect, ShowChild and ArrangeChild add up to find a row's top, so a measure
 * pass has to run before arranging or scrolling to an item. GetInsertIndex maps a point to the
 * slot index where an item would go.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TelriTix
{
    class VirtualizingHorWrapPanel : VirtualizingTilePanel
    {
        /// <summary>
        /// Gives each item its height when measured and arranged, and sets the row pitch together
        /// with the margin; the default of positive infinity has to be replaced for rows to get
        /// finite positions.
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty =
                DependencyProperty.Register ( "ItemHeight", typeof ( double ), typeof ( VirtualizingHorWrapPanel ),
                    new FrameworkPropertyMetadata ( double.PositiveInfinity ) );

        public double ItemHeight
        {
            get
            {
                return (double)GetValue ( ItemHeightProperty );
            }
            set
            {
                SetValue ( ItemHeightProperty, value );
            }
        }

        /// <summary>
        /// Sets the gap in pixels between items and between rows (default 5), and the offset of the
        /// first row from the top.
        /// </summary>
        public static readonly DependencyProperty VirtualizingHorWrapPanel_MarginProperty =
                DependencyProperty.Register ( "VirtualizingHorWrapPanel_Margin", typeof ( int ), typeof ( VirtualizingHorWrapPanel ),
                    new FrameworkPropertyMetadata ( 5 ) );
        public int VirtualizingHorWrapPanel_Margin
        {
            get
            {
                return (int)GetValue ( VirtualizingHorWrapPanel_MarginProperty );
            }
            set
            {
                SetValue ( VirtualizingHorWrapPanel_MarginProperty, value );
            }
        }

        protected override int CalculateChildrenPerRow ( Size availableSize )
        {
            int childrenPerRow;

            // With unbounded width everything fits in one row, so the column count equals the
            // child count.
            if ( availableSize.Width == Double.PositiveInfinity )
            {
                childrenPerRow = this.Children.Count;
            }
            else
            {
                // One leading margin is removed and each item takes its width plus one margin:
                // width 500, ItemWidth 100 and margin 5 give floor(495 / 105) = 4.
                childrenPerRow = Math.Max ( 1, (int)Math.Floor ( ( availableSize.Width - VirtualizingHorWrapPanel_Margin) / ( ItemWidth + VirtualizingHorWrapPanel_Margin ) ) );
            }

            // Covers the unbounded case with no children, where Children.Count is 0, so the later
            // divisions by the column count never divide by zero.
            if (childrenPerRow <= 0)
            {
                childrenPerRow = 1;
            }

            return childrenPerRow;
        }

        protected override Size MeasureOverride ( Size availableSize )
        {
            // GetVisibleRange reads _extent, _offset and _viewport, so the scroll info is
            // refreshed before the range is computed.
            UpdateScrollInfo ( availableSize );
            var childrenPerRow = CalculateChildrenPerRow ( availableSize );

            int firstVisibleItemIndex, lastVisibleItemIndex;
            GetVisibleRange ( out firstVisibleItemIndex, out lastVisibleItemIndex );

            UIElementCollection children = this.InternalChildren;
            IItemContainerGenerator generator = this.ItemContainerGenerator;
            GeneratorPosition startPos = generator.GeneratorPositionFromIndex ( firstVisibleItemIndex );
            // An Offset of 0 means the first visible item already has a container at
            // startPos.Index; otherwise the position lies after that child, so new containers go
            // one slot further on.
            int childIndex = ( startPos.Offset == 0 ) ? startPos.Index : startPos.Index + 1;
            using ( generator.StartAt ( startPos, GeneratorDirection.Forward, true ) )
            {
                for ( int itemIndex = firstVisibleItemIndex; itemIndex <= lastVisibleItemIndex; ++itemIndex, ++childIndex )
                {
                    bool newlyRealized;
                    UIElement child = generator.GenerateNext ( out newlyRealized ) as UIElement;

                    if ( newlyRealized )
                    {
                        // New containers go in at childIndex so that the order of InternalChildren
                        // keeps matching the item order; PrepareItemContainer is called only after
                        // the child has been added.
                        if ( childIndex >= children.Count )
                        {
                            AddInternalChild ( child );
                        }
                        else
                        {
                            InsertInternalChild ( childIndex, child );
                        }

                        generator.PrepareItemContainer ( child );
                    }

                    child.Measure ( new Size ( ItemWidth, ItemHeight ) );
                }
            }

            UpdateScrollInfo ( availableSize );
            CleanUpItems ( firstVisibleItemIndex, lastVisibleItemIndex );
            return availableSize;
        }

        protected override void GetVisibleRange ( out int firstVisibleItemIndex, out int lastVisibleItemIndex )
        {
            var icColums = CalculateChildrenPerRow ( _extent );
            double prevLineHeight = VirtualizingHorWrapPanel_Margin;
            var flgFirstVisible = false;
            firstVisibleItemIndex = 0;
            var items = ItemsControl.GetItemsOwner ( this );
            var count = items.HasItems ? items.Items.Count : 0;
            lastVisibleItemIndex = count - 1;
            // colLineHeight gets one entry per row, each ItemHeight plus the margin, for
            // ceil(count / columns) rows.
            var lineCount = (int)Math.Ceiling ( (double)count / icColums );
            colLineHeight.Clear ();

            for ( var i = 0; i < lineCount; i++ )
            {
                colLineHeight.Add ( ItemHeight + VirtualizingHorWrapPanel_Margin );
            }
# region Left and top visible line search

            // Adds up the row bottoms; the first row whose bottom reaches _offset.Y sets the first
            // index, and the row whose bottom reaches the viewport's bottom sets the last index
            // one row further on, unless the items end sooner. Example: 4 columns, ItemHeight 100,
            // margin 5, offset 0, viewport 300 give bottoms of 110, 215 and 320, so the walk stops
            // at row 2 and the last index is (2 + 2) * 4 - 1 = 15.
            for ( var j = 0; j < colLineHeight.Count; j++ )
            {
                prevLineHeight += colLineHeight[ j ];

                if ( !flgFirstVisible && prevLineHeight >= _offset.Y )
                {
                    flgFirstVisible = true;
                    firstVisibleItemIndex = j * icColums;
                }

                if ( flgFirstVisible == false )
                {
                    continue;
                }

                if ( prevLineHeight < _offset.Y + _viewport.Height )
                {
                    continue;
                }

                if ( lastVisibleItemIndex <= ( j + 2 ) * icColums - 1 )
                {
                    break;
                }

                lastVisibleItemIndex = ( j + 2 ) * icColums - 1;
                break;
            }
# endregion

            // Runs when the rows end above the viewport's bottom; if no row reached _offset.Y, the
            // first index falls just past the last row. With no items, lineCount is 0 and the
            // range ends as 0 to -1, so no container is created.
            if ( prevLineHeight < _offset.Y + _viewport.Height )
            {
                do
                {
                    if ( colLineHeight.Count >= lineCount )
                    {
                        if ( !flgFirstVisible )
                        {
                            firstVisibleItemIndex = colLineHeight.Count * icColums;
                        }
                        break;
                    }

                    prevLineHeight = prevLineHeight + ItemHeight + VirtualizingHorWrapPanel_Margin;

                    if ( !flgFirstVisible && prevLineHeight >= _offset.Y )
                    {
                        firstVisibleItemIndex = colLineHeight.Count * icColums;
                    }
                } while ( prevLineHeight < _offset.Y + _viewport.Height );

                if ( lastVisibleItemIndex > ( colLineHeight.Count * icColums - 1 ) )
                {
                    lastVisibleItemIndex = colLineHeight.Count * icColums - 1;
                }
            }
        }

        protected override Rect GetChildRect ( int itemIndex, Size finalSize )
        {
            // Rows are stacked by adding the colLineHeight entries above the item's row to a top
            // margin; a column starts at column * (ItemWidth + margin), so column 2 with width 100
            // and margin 5 starts at 210.
            var icColumn = CalculateChildrenPerRow ( finalSize );
            var lineIndex = itemIndex / icColumn;
            var itemIndex_inLine = itemIndex % icColumn;
            double lineHeight = VirtualizingHorWrapPanel_Margin;

            for ( var index = 0; index < lineIndex; index++ )
                lineHeight = lineHeight + colLineHeight[ index ];

            var item_margin = VirtualizingHorWrapPanel_Margin;
            return new Rect ( itemIndex_inLine * ItemWidth + item_margin * itemIndex_inLine, lineHeight, ItemWidth, ItemHeight );
        }

        public bool ShowChild ( int itemIndex )
        {
            return ShowChild ( itemIndex, new Size ( this.ActualWidth, this.ActualHeight ) );
        }

        protected bool ShowChild ( int itemIndex, Size finalSize )
        {
            try
            {
                var icColum = CalculateChildrenPerRow ( finalSize );
                var lineIndex = itemIndex / icColum;
                double lineHeight = VirtualizingHorWrapPanel_Margin;

                for ( var index = 0; index < lineIndex; index++ )
                    lineHeight = lineHeight + colLineHeight[ index ];

                // The row counts as out of view when its top is more than ItemHeight above
                // _offset.Y or below the visible height; it is then scrolled to the top and true
                // is returned. A row index past colLineHeight throws, which is traced and gives
                // false.
                if ( _offset.Y - ItemHeight > lineHeight || ActualHeight + _offset.Y < lineHeight )
                {
                    SetVerticalOffset ( lineHeight );
                    return true;
                }
            }
            catch ( Exception err )
            {
                Trace.WriteLine ( err.Message );
            }
            return false;
        }

        /// <summary>
        /// Get insertIndex By TillPosition (Start:0)
        /// </summary>
        public int GetInsertIndex ( ref Point pt, int ItemCount )
        {
            var finalSize = new Size ( this.ActualWidth, this.ActualHeight );
            var icColum = CalculateChildrenPerRow ( finalSize );
            // Rows are found by truncating Y by the row pitch; adding half an item width to X
            // makes a point past an item's middle pick the next slot. Example: width and height
            // 100, margin 5, 4 columns and point (160, 230) give row 230 / 105 = 2, column 210 /
            // 105 = 2 and index 10.
            var intY = (int)( pt.Y / ( ItemHeight + VirtualizingHorWrapPanel_Margin ) );
            var intX = (int)( ( pt.X + ItemWidth / 2 ) / ( ItemWidth + VirtualizingHorWrapPanel_Margin ) );
            var insertIndex = intY * icColum + intX;
            // Indexes out of range are clamped to 0 or ItemCount, and pt is moved next to the
            // first or the last item; in range, pt is snapped to the slot's left edge and row top.
            if ( insertIndex < 0 )
            {
                insertIndex = 0;
                var rect = GetChildRect ( 0 );
                pt = new Point ( rect.Left, rect.Top + VirtualizingHorWrapPanel_Margin );
            }
            else if ( insertIndex > ItemCount )
            {
                insertIndex = ItemCount;
                var rect = GetChildRect ( ItemCount - 1 );
                pt = new Point ( rect.Right + VirtualizingHorWrapPanel_Margin, rect.Top );
            }
            else
            {
                pt = new Point ( intX * ( ItemWidth + VirtualizingHorWrapPanel_Margin ), intY * ( ItemHeight + VirtualizingHorWrapPanel_Margin ) + VirtualizingHorWrapPanel_Margin );
            }
            return insertIndex;
        }

        protected override void ArrangeChild ( int itemIndex, UIElement child, Size finalSize )
        {
            var icColum = CalculateChildrenPerRow ( finalSize );
            var lineIndex = itemIndex / icColum;
            var itemIndex_inLine = itemIndex % icColum;
            double lineHeight = VirtualizingHorWrapPanel_Margin;
            for ( var index = 0; index < lineIndex; index++ )
                lineHeight = lineHeight + colLineHeight[ index ];

            var item_margin = VirtualizingHorWrapPanel_Margin;
            // The arranged x adds one more margin than GetChildRect does, so column 0 starts at
            // the margin and column 2 with width 100 and margin 5 starts at 215.
            child.Arrange ( new Rect ( itemIndex_inLine * ItemWidth + item_margin * ( itemIndex_inLine + 1 ), lineHeight, ItemWidth, ItemHeight ) );
        }
    }
}
