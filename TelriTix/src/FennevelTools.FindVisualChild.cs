/*
 * Finds the first element of type T below obj in the WPF visual tree, depth-first: each child is
 * tested before its own children are searched, and the search gives up about a hundred levels
 * down.
 */
using System.Windows;
using System.Windows.Media;

namespace TelriTix
{
    /// <summary>
    /// FindVisualChild stands in a file of its own so that SM5UpdateProgram's ImageButton can link it without the
    /// rest of FennevelTools.
    /// </summary>
    public static partial class FennevelTools
    {
        public static T FindVisualChild<T>(this DependencyObject obj, int count = 0) where T : DependencyObject
        {
            if (obj == null)
            {
                return null;
            }

            // Each level of recursion adds one to count, so a branch deeper than this yields null.
            if(count > 100)
            {
                return null;
            }

            try
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                    if (child != null && child is T)
                    {
                        return (T)child;
                    }
                    else
                    {
                        // A later sibling is tried only after this child's whole subtree has no
                        // match.
                        T childOfChild = FindVisualChild<T>(child, count + 1);
                        if (childOfChild != null)
                            return childOfChild;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // If the tree walk throws, the message is traced and the method returns null.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            return null;
        }
    }
}
