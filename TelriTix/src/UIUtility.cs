/*
 * Selects a nested item in an ItemsControl hierarchy, such as a TreeView, by following a path of
 * items one level at a time. At each level it waits until the item container generator has created
 * containers. It then finds the item that CompareMethod matches with the first remaining path
 * entry, drops that entry and recurses into the matched item's container. When the path is used
 * up, the final container goes to OnSelected. Between levels, OnNeedMoreItems receives the
 * container before its children are searched.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TelriTix
{
    public static class UIUtility
    {
        /// <summary>
        /// info is shared across the whole recursion. Its Items sequence is shortened as each level
        /// matches, and every callback receives this same object.
        /// </summary>
        public static void SetSelectedItem<T>(ItemsControl control, SetSelectedInfo<T> info)
        {
            // First throws InvalidOperationException when Items is empty, so the path needs at
            // least one entry.
            var firstItem = info.Items.First();

            if (control.ItemContainerGenerator.Status ==
                GeneratorStatus.ContainersGenerated)
            {
                foreach (object item in control.Items)
                {
                    T convertedItem = default(T);

                    if (info.ConvertMethod != null)
                    {
                        // ConvertMethod maps a raw item to T. Without it the raw item is cast
                        // directly, and an item of another type throws InvalidCastException.
                        convertedItem = info.ConvertMethod(item);
                    }
                    else
                    {
                        convertedItem = (T)item;
                    }

                    // Without CompareMethod no item can match, so the loop ends with no selection
                    // and no callback.
                    if (info.CompareMethod != null)
                    {
                        if (info.CompareMethod(convertedItem, firstItem))
                        {
                            // The cast needs the container to be an ItemsControl, as a
                            // TreeViewItem is. Any other container type throws
                            // InvalidCastException.
                            ItemsControl container = (ItemsControl)control.ItemContainerGenerator.
                                ContainerFromItem(item);

                            // When no container exists for the matched item, the walk stops
                            // without a callback.
                            if (container == null)
                            {
                                break;
                            }

                            // Skip wraps the previous sequence rather than copying it. For a path
                            // of three items, Items yields only the third after two matches.
                            info.Items = info.Items.Skip(1);

                            if (info.Items.Count() == 0)
                            {
                                if (info.OnSelected == null)
                                {
                                    break;
                                }
                                else
                                {
                                    info.OnSelected(container, info);
                                    break;
                                }
                            }
                            else
                            {
                                if (info.OnNeedMoreItems == null)
                                {
                                    break;
                                }
                                else
                                {
                                    info.OnNeedMoreItems(container, info);

                                    // Searches the next level inside the matched container. If
                                    // that container's children are not generated yet, the call
                                    // registers a handler and returns at once.
                                    SetSelectedItem(container, info);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Declared before it is assigned so the lambda can unsubscribe itself. It removes
                // itself only once containers are generated, then retries the same call with the
                // same info.
                EventHandler selectWhenReadyMethod = null;
                selectWhenReadyMethod = (object ds, EventArgs de) =>
                {
                    if (control.ItemContainerGenerator.Status ==
                    GeneratorStatus.ContainersGenerated)
                    {
                        control.ItemContainerGenerator.StatusChanged
                            -= selectWhenReadyMethod;

                        SetSelectedItem(control, info);
                    }
                };

                control.ItemContainerGenerator.StatusChanged
                    += selectWhenReadyMethod;
            }
        }
    }
}
