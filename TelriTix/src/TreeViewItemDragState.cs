using System.Windows;
using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// Attached flags that the drag managers set on tree view items during a drag, for item styles
    /// to trigger on: the item being dragged and the item under the drag cursor.
    /// </summary>
    public static class TreeViewItemDragState
    {
        public static readonly DependencyProperty IsBeingDraggedProperty =
            DependencyProperty.RegisterAttached("IsBeingDragged", typeof(bool), typeof(TreeViewItemDragState), new UIPropertyMetadata(false));

        public static readonly DependencyProperty IsUnderDragCursorProperty =
            DependencyProperty.RegisterAttached("IsUnderDragCursor", typeof(bool), typeof(TreeViewItemDragState), new UIPropertyMetadata(false));

        public static bool GetIsBeingDragged(ItemsControl item)
        {
            return (bool)item.GetValue(IsBeingDraggedProperty);
        }

        public static void SetIsBeingDragged(ItemsControl item, bool value)
        {
            item.SetValue(IsBeingDraggedProperty, value);
        }

        public static bool GetIsUnderDragCursor(ItemsControl item)
        {
            return (bool)item.GetValue(IsUnderDragCursorProperty);
        }

        public static void SetIsUnderDragCursor(ItemsControl item, bool value)
        {
            item.SetValue(IsUnderDragCursorProperty, value);
        }
    }
}
