/*
 * Lays out children in columns (horizontal orientation) or rows (vertical), each with up to three
 * slots across the stacking axis: start, centre and end. Each child's slot comes from its
 * FennevelPanelPosition attached value. Children are taken in collection order: a child joins the
 * current column or row when its slot is free and it fits beside the slots already taken, and
 * otherwise that column or row closes and the child opens the next one. MeasureOverride and
 * ArrangeOverride run the same slot tests separately and share no state, so the arranged columns
 * match the measured ones only when both passes see the same cross-axis size. Each child is
 * arranged at its desired size and never stretched.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace TelriTix
{
	public class FennevelPanel : Panel, IAddChild
	{
		/// <summary>
		/// Because no metadata is given, a child that never had the value set reads back the enum's
		/// zero value. A value that matches none of the three positions is still measured but takes
		/// no slot. In ArrangeOverride such a child is placed at the current column offset, with
		/// the offset left by the previous child.
		/// </summary>
		public static readonly DependencyProperty FennevelPanelPositionProperty = DependencyProperty.Register("FennevelPanelPosition", typeof(FennevelPanelPosition), typeof(UIElement), null);

		/// <summary>
		/// With no metadata, the default is Orientation.Horizontal and no layout flags are set, so
		/// a change does not by itself start a new measure or arrange pass.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(FennevelPanel), null);

		public static void SetFennevelPanelPosition(UIElement element, FennevelPanelPosition value)
		{
			element.SetValue(FennevelPanelPositionProperty, value);
		}

		/// <summary>
		/// StackPanel is a UIElement, so this overload stores the same value as the one above;
		/// overload resolution picks it for StackPanel arguments.
		/// </summary>
		public static void SetFennevelPanelPosition(StackPanel element, FennevelPanelPosition value)
		{
			element.SetValue(FennevelPanelPositionProperty, value);
		}

		[AttachedPropertyBrowsableForChildren]
		public static FennevelPanelPosition GetFennevelPanelPosition(UIElement element)
		{
			return (FennevelPanelPosition) element.GetValue(FennevelPanelPositionProperty);
		}

		public Orientation Orientation
		{
			get { return (Orientation) GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		/// <summary>
		/// Measures every child with the full available size and returns the panel's extent. Along
		/// the stacking axis that extent is the sum of each column's or row's widest slot. Across
		/// it the size is the available size or, when that size is infinite, the most that any
		/// column or row needs for its slots to pass the tests below.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			Orientation 기준 = Orientation;
			double x = availableSize.Width;
			double y = availableSize.Height;
			// These three hold the desired sizes of the children in the start, centre and end
			// slots of the current column or row. A slot counts as free while its extent across
			// the stacking axis is 0, so a child of zero extent leaves its slot open for the next
			// child with the same position.
			Size 좌측또는상단 = new Size(0.0, 0.0);
			Size 가운데 = new Size(0.0, 0.0);
			Size 우측또는하단 = new Size(0.0, 0.0);
			// Across the panel, a column or row needs its centre plus twice its larger side slot,
			// or both side slots when it has no centre: a start of 20, a centre of 10 and an end
			// of 30 need 10 + 2 * 30 = 70.
			double 교차축 = 0.0;

			if (기준 == Orientation.Horizontal)
			{
				// For a horizontal panel, the width builds up column by column, so it starts at
				// zero. The height stays the available height because the slot tests below divide
				// it. An infinite height fits every slot, so a column closes only on a taken slot.
				x = 0.0;
			}
			else
			{
				y = 0.0;
			}

			// Order matters: a child can join only the column that the children before it have
			// filled, so reordering Children can change how many columns form.
			foreach (UIElement child in Children)
			{
				FennevelPanelPosition position = GetFennevelPanelPosition(child);

				// Each child is measured against the whole available size, not against the space
				// left in its column. Its DesiredSize feeds every test below and the later arrange
				// pass.
				child.Measure(availableSize);
				if (기준 == Orientation.Horizontal)
				{
					if (position == FennevelPanelPosition.LeftORTop)
					{
						if (좌측또는상단.Height == 0.0)
						{
							// For a start child, the first test requires it to fit in half of what
							// the centre leaves and beside the end slot. With a height of 100 and
							// a centre of 40, (100 - 40) / 2 = 30, so a child up to 30 high fits.
							if ((y - 가운데.Height) / 2.0 >= child.DesiredSize.Height && y - 우측또는하단.Height >= child.DesiredSize.Height)
							{
								좌측또는상단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
								continue;
							}
						}

						// When there is no centre, a start child may use everything the end slot
						// leaves: with a height of 100 and an end of 30, a child up to 70 high
						// fits.
						if (좌측또는상단.Height == 0.0 && 가운데.Height == 0.0)
						{
							if (y - 우측또는하단.Height >= child.DesiredSize.Height)
							{
								좌측또는상단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
								continue;
							}
						}

						// The child does not fit, so the column closes: the widest of its three
						// slots is added to x, and the child opens a new column in its own slot. A
						// start slot that is already taken always ends up here.
						double max = 좌측또는상단.Width;
						if (max < 가운데.Width)
						{
							max = 가운데.Width;
						}

						if (max < 우측또는하단.Width)
						{
							max = 우측또는하단.Width;
						}

						x += max;
						교차축 = Math.Max(교차축, 가운데.Height > 0.0 ? 가운데.Height + 2.0 * Math.Max(좌측또는상단.Height, 우측또는하단.Height) : 좌측또는상단.Height + 우측또는하단.Height);
						좌측또는상단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
						가운데 = new Size(0.0, 0.0);
						우측또는하단 = new Size(0.0, 0.0);
					}
					else if (position == FennevelPanelPosition.Center)
					{
						if (가운데.Height == 0.0)
						{
							// A centre child needs half its height on each side of the middle.
							// With a height of 100 and a start of 30, 50 - 30 = 20, so a centre
							// child up to 40 high fits if the end slot also leaves 20.
							if (y / 2.0 - 좌측또는상단.Height >= child.DesiredSize.Height / 2.0)
							{
								if (y / 2.0 - 우측또는하단.Height >= child.DesiredSize.Height / 2.0)
								{
									가운데 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
									continue;
								}
							}
						}

						double max = 좌측또는상단.Width;
						if (max < 가운데.Width)
						{
							max = 가운데.Width;
						}

						if (max < 우측또는하단.Width)
						{
							max = 우측또는하단.Width;
						}

						x += max;
						교차축 = Math.Max(교차축, 가운데.Height > 0.0 ? 가운데.Height + 2.0 * Math.Max(좌측또는상단.Height, 우측또는하단.Height) : 좌측또는상단.Height + 우측또는하단.Height);
						좌측또는상단 = new Size(0.0, 0.0);
						가운데 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
						우측또는하단 = new Size(0.0, 0.0);
					}
					else if (position == FennevelPanelPosition.RightORBottom)
					{
						if (우측또는하단.Height == 0.0)
						{
							// This mirrors the start-slot tests with the start and end slots
							// swapped.
							if ((y - 가운데.Height) / 2.0 >= child.DesiredSize.Height && y - 좌측또는상단.Height >= child.DesiredSize.Height)
							{
								우측또는하단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
								continue;
							}
						}

						if (우측또는하단.Height == 0.0 && 가운데.Height == 0.0)
						{
							if (y - 좌측또는상단.Height >= child.DesiredSize.Height)
							{
								우측또는하단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
								continue;
							}
						}

						double max = 좌측또는상단.Width;
						if (max < 가운데.Width)
						{
							max = 가운데.Width;
						}

						if (max < 우측또는하단.Width)
						{
							max = 우측또는하단.Width;
						}

						x += max;
						교차축 = Math.Max(교차축, 가운데.Height > 0.0 ? 가운데.Height + 2.0 * Math.Max(좌측또는상단.Height, 우측또는하단.Height) : 좌측또는상단.Height + 우측또는하단.Height);
						좌측또는상단 = new Size(0.0, 0.0);
						가운데 = new Size(0.0, 0.0);
						우측또는하단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
					}
				}
				else
				{
					// For vertical orientation, the same tests run on widths, and rows advance y
					// downward in place of columns advancing x.
					if (position == FennevelPanelPosition.LeftORTop)
					{
						if (좌측또는상단.Width == 0.0)
						{
							if ((x - 가운데.Width) / 2.0 >= child.DesiredSize.Width && x - 우측또는하단.Width >= child.DesiredSize.Width)
							{
								좌측또는상단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
								continue;
							}
						}

						if (좌측또는상단.Width == 0.0 && 가운데.Width == 0.0)
						{
							if (x - 우측또는하단.Width >= child.DesiredSize.Width)
							{
								좌측또는상단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
								continue;
							}
						}

						double max = 좌측또는상단.Height;
						if (max < 가운데.Height)
						{
							max = 가운데.Height;
						}

						if (max < 우측또는하단.Height)
						{
							max = 우측또는하단.Height;
						}

						y += max;
						교차축 = Math.Max(교차축, 가운데.Width > 0.0 ? 가운데.Width + 2.0 * Math.Max(좌측또는상단.Width, 우측또는하단.Width) : 좌측또는상단.Width + 우측또는하단.Width);
						좌측또는상단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
						가운데 = new Size(0.0, 0.0);
						우측또는하단 = new Size(0.0, 0.0);
					}
					else if (position == FennevelPanelPosition.Center)
					{
						if (가운데.Width == 0.0)
						{
							if (x / 2.0 - 좌측또는상단.Width >= child.DesiredSize.Width / 2.0)
							{
								if (x / 2.0 - 우측또는하단.Width >= child.DesiredSize.Width / 2.0)
								{
									가운데 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
									continue;
								}
							}
						}

						double max = 좌측또는상단.Height;
						if (max < 가운데.Height)
						{
							max = 가운데.Height;
						}

						if (max < 우측또는하단.Height)
						{
							max = 우측또는하단.Height;
						}

						y += max;
						교차축 = Math.Max(교차축, 가운데.Width > 0.0 ? 가운데.Width + 2.0 * Math.Max(좌측또는상단.Width, 우측또는하단.Width) : 좌측또는상단.Width + 우측또는하단.Width);
						좌측또는상단 = new Size(0.0, 0.0);
						가운데 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
						우측또는하단 = new Size(0.0, 0.0);
					}
					else if (position == FennevelPanelPosition.RightORBottom)
					{
						if (우측또는하단.Width == 0.0)
						{
							if ((x - 가운데.Width) / 2.0 >= child.DesiredSize.Width && x - 좌측또는상단.Width >= child.DesiredSize.Width)
							{
								우측또는하단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
								continue;
							}
						}

						if (우측또는하단.Width == 0.0 && 가운데.Width == 0.0)
						{
							if (x - 좌측또는상단.Width >= child.DesiredSize.Width)
							{
								우측또는하단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
								continue;
							}
						}

						double max = 좌측또는상단.Height;
						if (max < 가운데.Height)
						{
							max = 가운데.Height;
						}

						if (max < 우측또는하단.Height)
						{
							max = 우측또는하단.Height;
						}

						y += max;
						교차축 = Math.Max(교차축, 가운데.Width > 0.0 ? 가운데.Width + 2.0 * Math.Max(좌측또는상단.Width, 우측또는하단.Width) : 좌측또는상단.Width + 우측또는하단.Width);
						좌측또는상단 = new Size(0.0, 0.0);
						가운데 = new Size(0.0, 0.0);
						우측또는하단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
					}
				}
			}

			// The last column or row never closes inside the loop, so its extent is added here.
			// With no children, the stacking extent stays 0.
			if (기준 == Orientation.Horizontal)
			{
				double max = 좌측또는상단.Width;
				if (max < 가운데.Width)
				{
					max = 가운데.Width;
				}

				if (max < 우측또는하단.Width)
				{
					max = 우측또는하단.Width;
				}

				x += max;
				교차축 = Math.Max(교차축, 가운데.Height > 0.0 ? 가운데.Height + 2.0 * Math.Max(좌측또는상단.Height, 우측또는하단.Height) : 좌측또는상단.Height + 우측또는하단.Height);
			}
			else
			{
				double max = 좌측또는상단.Height;
				if (max < 가운데.Height)
				{
					max = 가운데.Height;
				}

				if (max < 우측또는하단.Height)
				{
					max = 우측또는하단.Height;
				}

				y += max;
				교차축 = Math.Max(교차축, 가운데.Width > 0.0 ? 가운데.Width + 2.0 * Math.Max(좌측또는상단.Width, 우측또는하단.Width) : 좌측또는상단.Width + 우측또는하단.Width);
			}

			// Each infinite axis is replaced by the largest cross-axis need. For a horizontal
			// panel, the width is the finite sum of column widths. The height is the available
			// height, or 교차축 when that is infinite, so with a finite height the panel asks for all
			// of it even when its columns are shorter.
			return new Size(double.IsInfinity(x) ? 교차축 : x, double.IsInfinity(y) ? 교차축 : y);
		}

		/// <summary>
		/// Repeats the slot tests of MeasureOverride against finalSize and places each child at its
		/// desired size. x, or y when vertical, is the leading edge of the current column or row,
		/// and the other offset comes from the child's position alone.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			Orientation 기준 = Orientation;
			double x = 0.0;
			double y = 0.0;
			Size 좌측또는상단 = new Size(0.0, 0.0);
			Size 가운데 = new Size(0.0, 0.0);
			Size 우측또는하단 = new Size(0.0, 0.0);

			foreach (UIElement child in Children)
			{
				FennevelPanelPosition position = GetFennevelPanelPosition(child);

				if (기준 == Orientation.Horizontal)
				{
					if (position == FennevelPanelPosition.LeftORTop)
					{
						// Each combined condition is equivalent to the two tests in
						// MeasureOverride, with finalSize.Height in place of the available height.
						// A different height can split children into different columns than were
						// measured.
						if (좌측또는상단.Height == 0.0 && (finalSize.Height - 가운데.Height) / 2.0 >= child.DesiredSize.Height && finalSize.Height - 우측또는하단.Height >= child.DesiredSize.Height)
						{
							좌측또는상단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
						}
						else if (좌측또는상단.Height == 0.0 && 가운데.Height == 0.0 && finalSize.Height - 우측또는하단.Height >= child.DesiredSize.Height)
						{
							좌측또는상단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
						}
						else
						{
							double max = 좌측또는상단.Width;
							if (max < 가운데.Width)
							{
								max = 가운데.Width;
							}

							if (max < 우측또는하단.Width)
							{
								max = 우측또는하단.Width;
							}

							// Closing a column moves x past its widest slot, so the child starts
							// the next column at that offset.
							x += max;
							좌측또는상단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
							가운데 = new Size(0.0, 0.0);
							우측또는하단 = new Size(0.0, 0.0);
						}
					}
					else if (position == FennevelPanelPosition.Center)
					{
						if (가운데.Height == 0.0
							&& finalSize.Height / 2.0 - 좌측또는상단.Height >= child.DesiredSize.Height / 2.0
							&& finalSize.Height / 2.0 - 우측또는하단.Height >= child.DesiredSize.Height / 2.0)
						{
							가운데 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
						}
						else
						{
							double max = 좌측또는상단.Width;
							if (max < 가운데.Width)
							{
								max = 가운데.Width;
							}

							if (max < 우측또는하단.Width)
							{
								max = 우측또는하단.Width;
							}

							x += max;
							좌측또는상단 = new Size(0.0, 0.0);
							가운데 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
							우측또는하단 = new Size(0.0, 0.0);
						}
					}
					else if (position == FennevelPanelPosition.RightORBottom)
					{
						if (우측또는하단.Height == 0.0 && (finalSize.Height - 가운데.Height) / 2.0 >= child.DesiredSize.Height && finalSize.Height - 좌측또는상단.Height >= child.DesiredSize.Height)
						{
							우측또는하단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
						}
						else if (우측또는하단.Height == 0.0 && 가운데.Height == 0.0 && finalSize.Height - 좌측또는상단.Height >= child.DesiredSize.Height)
						{
							우측또는하단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
						}
						else
						{
							double max = 좌측또는상단.Width;
							if (max < 가운데.Width)
							{
								max = 가운데.Width;
							}

							if (max < 우측또는하단.Width)
							{
								max = 우측또는하단.Width;
							}

							x += max;
							좌측또는상단 = new Size(0.0, 0.0);
							가운데 = new Size(0.0, 0.0);
							우측또는하단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
						}
					}

					// The offset is taken against the whole panel height, not the column. Start
					// children sit at the top and end children flush at the bottom. With a height
					// of 100, a centre child 40 high gets y = (100 - 40) / 2 = 30.
					if (position == FennevelPanelPosition.LeftORTop)
					{
						y = 0.0;
					}
					else if (position == FennevelPanelPosition.Center)
					{
						y = (finalSize.Height - child.DesiredSize.Height) / 2.0;
					}
					else if (position == FennevelPanelPosition.RightORBottom)
					{
						y = finalSize.Height - child.DesiredSize.Height;
					}

					// Every child in a column shares the same x, so narrower children line up on
					// the column's left edge.
					child.Arrange(new Rect(x, y, child.DesiredSize.Width, child.DesiredSize.Height));
				}
				else
				{
					if (position == FennevelPanelPosition.LeftORTop)
					{
						if (좌측또는상단.Width == 0.0 && (finalSize.Width - 가운데.Width) / 2.0 >= child.DesiredSize.Width && finalSize.Width - 우측또는하단.Width >= child.DesiredSize.Width)
						{
							좌측또는상단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
						}
						else if (좌측또는상단.Width == 0.0 && 가운데.Width == 0.0 && finalSize.Width - 우측또는하단.Width >= child.DesiredSize.Width)
						{
							좌측또는상단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
						}
						else
						{
							double max = 좌측또는상단.Height;
							if (max < 가운데.Height)
							{
								max = 가운데.Height;
							}

							if (max < 우측또는하단.Height)
							{
								max = 우측또는하단.Height;
							}

							y += max;
							좌측또는상단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
							가운데 = new Size(0.0, 0.0);
							우측또는하단 = new Size(0.0, 0.0);
						}
					}
					else if (position == FennevelPanelPosition.Center)
					{
						if (가운데.Width == 0.0
							&& finalSize.Width / 2.0 - 좌측또는상단.Width >= child.DesiredSize.Width / 2.0
							&& finalSize.Width / 2.0 - 우측또는하단.Width >= child.DesiredSize.Width / 2.0)
						{
							가운데 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
						}
						else
						{
							double max = 좌측또는상단.Height;
							if (max < 가운데.Height)
							{
								max = 가운데.Height;
							}

							if (max < 우측또는하단.Height)
							{
								max = 우측또는하단.Height;
							}

							y += max;
							좌측또는상단 = new Size(0.0, 0.0);
							가운데 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
							우측또는하단 = new Size(0.0, 0.0);
						}
					}
					else if (position == FennevelPanelPosition.RightORBottom)
					{
						if (우측또는하단.Width == 0.0 && (finalSize.Width - 가운데.Width) / 2.0 >= child.DesiredSize.Width && finalSize.Width - 좌측또는상단.Width >= child.DesiredSize.Width)
						{
							우측또는하단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
						}
						else if (우측또는하단.Width == 0.0 && 가운데.Width == 0.0 && finalSize.Width - 좌측또는상단.Width >= child.DesiredSize.Width)
						{
							우측또는하단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
						}
						else
						{
							double max = 좌측또는상단.Height;
							if (max < 가운데.Height)
							{
								max = 가운데.Height;
							}

							if (max < 우측또는하단.Height)
							{
								max = 우측또는하단.Height;
							}

							y += max;
							좌측또는상단 = new Size(0.0, 0.0);
							가운데 = new Size(0.0, 0.0);
							우측또는하단 = new Size(child.DesiredSize.Width, child.DesiredSize.Height);
						}
					}

					// Rows work the same way across the width: centre children sit at
					// (finalSize.Width - width) / 2 and end children sit flush right.
					if (position == FennevelPanelPosition.LeftORTop)
					{
						x = 0.0;
					}
					else if (position == FennevelPanelPosition.Center)
					{
						x = (finalSize.Width - child.DesiredSize.Width) / 2.0;
					}
					else if (position == FennevelPanelPosition.RightORBottom)
					{
						x = finalSize.Width - child.DesiredSize.Width;
					}

					child.Arrange(new Rect(x, y, child.DesiredSize.Width, child.DesiredSize.Height));
				}
			}

			// The result is finalSize whatever the children use, so the panel claims all the space
			// it is given.
			return finalSize;
		}
	}
}
