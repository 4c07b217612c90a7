using System.Windows;
using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// Attached flags that the drag managers set on data grid rows during a drag, for item styles
    /// to trigger on: the item being dragged and the item under the drag cursor.
    /// </summary>
    public static class DataGridRowDragState
    {
        public static readonly DependencyProperty IsBeingDraggedProperty =
            DependencyProperty.RegisterAttached("IsBeingDragged", typeof(bool), typeof(DataGridRowDragState), new UIPropertyMetadata(false));

        public static readonly DependencyProperty IsUnderDragCursorProperty =
            DependencyProperty.RegisterAttached("IsUnderDragCursor", typeof(bool), typeof(DataGridRowDragState), new UIPropertyMetadata(false));

        public static bool GetIsBeingDragged(DataGridRow item)
        {
            return (bool)item.GetValue(IsBeingDraggedProperty);
        }

        public static void SetIsBeingDragged(DataGridRow item, bool value)
        {
            item.SetValue(IsBeingDraggedProperty, value);
        }

        public static bool GetIsUnderDragCursor(DataGridRow item)
        {
            return (bool)item.GetValue(IsUnderDragCursorProperty);
        }

        public static void SetIsUnderDragCursor(DataGridRow item, bool value)
        {
            item.SetValue(IsUnderDragCursorProperty, value);
        }
    }
}
