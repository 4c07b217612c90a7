using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.IO;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Diagnostics;
using System.Web;
using System.Net.Http;
using System.Windows.Interop;
using WpfScreenHelper;
using WpfScreenHelper.Enum;
using System.Xml;



namespace TelriTix
{
    public static partial class FennevelTools
    {






        public static T FindVisualChild<T>(DependencyObject obj, DependencyObject curTartget) where T : DependencyObject
        {
            // 브라우처 번호를 가져오기 위해 따로 처리
            DependencyObject rt = curTartget;

            return FindVisualChild<T>(obj, ref rt);
        }

        /// <summary>
        /// Descendants of type T are skipped until curTartget has been passed in pre-order. Because
        /// it is passed by ref, once it is reached it stays null through the whole recursion. The
        /// target itself is never returned, but its own descendants can be.
        /// </summary>
        static T FindVisualChild<T>(DependencyObject obj, ref DependencyObject curTartget) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T && curTartget == null)
                    return child as T;
                else
                {
                    if (curTartget == child)
                        curTartget = null;

                    T childOfChild = FindVisualChild<T>(child, ref curTartget);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }

            return null;
        }




        /// <summary>
        /// Starts at the parent, so obj itself is never returned, unlike FindAncestor. It throws if
        /// obj is not a Visual.
        /// </summary>
        public static T FindVisualParent<T>(DependencyObject obj) where T : DependencyObject
        {
            DependencyObject parent = VisualTreeHelper.GetParent(obj);
            if (parent == null)
            {
                return null;
            }
            else if (parent is T)
            {
                return parent as T;
            }
            else
            {
                return FindVisualParent<T>(parent);
            }
        }


        /// <summary>
        /// Finds a parent of a given item on the visual tree.
        /// </summary>
        /// <typeparam name="T">The type of the queried item.</typeparam>
        /// <param name="obj">A direct or indirect child of the
        /// queried item.</param>
        /// <returns>The first parent item that matches the submitted
        /// type parameter. If not matching item can be found, a null
        /// reference is being returned.</returns>
        /// <see>
        /// https://www.wpftutorial.net/HowToFindVisualParent.html
        /// </see>
        public static T FindAncestor<T>(this UIElement obj)
            where T : UIElement
        {
            return FindAncestor<T>((DependencyObject)obj);
        }


        /// <summary>
        /// Finds a parent of a given item on the visual tree.
        /// </summary>
        /// <typeparam name="T">The type of the queried item.</typeparam>
        /// <param name="obj">A direct or indirect child of the
        /// queried item.</param>
        /// <returns>The first parent item that matches the submitted
        /// type parameter. If not matching item can be found, a null
        /// reference is being returned.</returns>
        /// <see>
        /// https://www.wpftutorial.net/HowToFindVisualParent.html
        /// </see>
        public static T FindAncestor<T>(DependencyObject obj)
            where T : DependencyObject
        {
            // obj itself is checked first, so it is returned when it is already a T.
            while (obj != null)
            {
                T target = obj as T;
                if (target != null)
                    return target;
                obj = VisualTreeHelper.GetParent(obj);
            }
            return null;
        }


        /// <summary>
        /// List<T>.FindIndex for the collections and arrays that lack it: the index of the first
        /// item that matches, or -1.
        /// </summary>
        public static int FindIndex<T>(this System.Collections.Generic.IList<T> list, Predicate<T> match)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (match(list[i]))
                    return i;
            }
            return -1;
        }




        // 지정된 리스트뷰에서 마우스가 커서가 스크롤바, 체크박스, 버튼, 텍스트박스 위에 있는 지를 알려줌 (마우스 클릭 이벤트시 해당 부분 클릭시 보도자료 창 열림 창 방지를 위해)
        public static Boolean IsMouseOverScrollbarOrCheckBox(System.Windows.Media.Visual listview)
        {
            System.Windows.Point position = MouseUtilities.GetMousePosition(listview);

            // The hit test is done at the cursor position relative to listview.
            HitTestResult result = VisualTreeHelper.HitTest(listview, position);

            if (result == null)
            {
                //don't know - assume not, though alternatively you could assume that it is
                return false;
            }

            DependencyObject hitObject = result.VisualHit;

            while (hitObject != null)
            {
                if (hitObject is ScrollBar)
                {
                    return true;
                }

                if (hitObject is Thumb)
                {
                    return true;
                }

                if (hitObject is CheckBox)
                {
                    return true;
                }

                if (hitObject is Button)
                {
                    return true;
                }

                if (hitObject is TextBox)
                {
                    return true;
                }

                // Content elements such as Run are not visuals, so the walk continues up through
                // the logical parent.
                if (hitObject is Visual || hitObject is System.Windows.Media.Media3D.Visual3D)
                {
                    hitObject = VisualTreeHelper.GetParent(hitObject);
                }
                else
                {
                    hitObject = LogicalTreeHelper.GetParent(hitObject);
                }
            }

            //didn't find a scrollbar anywhere up the tree
            return false;
        }

        public static UIElement CloneElement(UIElement orig)
        {
            if (orig == null)
                return null;

            // Copies through XAML text. Event handlers are not kept, and bindings are written out
            // as their current values.
            string s = System.Windows.Markup.XamlWriter.Save(orig);
            StringReader stringReader = new System.IO.StringReader(s);
            System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(stringReader, new XmlReaderSettings());
            return (UIElement)System.Windows.Markup.XamlReader.Load(xmlReader);
        }

    }
}
