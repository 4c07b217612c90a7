/*
 * Keeps the children of a FennevelArticlePanel in step with two bound article collections,
 * returning false in every case. The bindings are the panel, the main article list, a flag, and a
 * scrap list that is used only when the flag is true. If the panel already holds exactly the main
 * articles followed by the scrap articles, by reference and in order, nothing changes. Otherwise
 * every child is uninitialised and the panel is cleared. The main articles and then the scrap
 * articles are added back, each with its timer initialised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.ObjectModel;

namespace TelriTix
{
    public class SetFennevelArticleListItems : IMultiValueConverter 
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            FennevelArticlePanel fennevelArticlePanel = (FennevelArticlePanel)values[0];
            ObservableCollection<FennevelArticle> listFennevelArticle = values[1] as ObservableCollection<FennevelArticle>;
            ObservableCollection<FennevelArticle> listFennevelArticleScrap = null;
            // When the flag is false, or the fourth binding is not an ObservableCollection of
            // FennevelArticle, an empty list stands in for the scraps. Later counts and loops
            // therefore need no null checks.
            if ((bool)values[2])
            {
                listFennevelArticleScrap = values[3] as ObservableCollection<FennevelArticle> ?? new ObservableCollection<FennevelArticle>();
            }
            else
            {
                listFennevelArticleScrap = new ObservableCollection<FennevelArticle>();
            }
            
            // A null main list empties the panel after calling UnInitFennevelArticle on each
            // child; the scrap list is ignored in that case.
            if (listFennevelArticle == null)
            {
                if (fennevelArticlePanel.Children.Count > 0)
                {
                    foreach (FennevelArticle page in fennevelArticlePanel.Children)
                    {
                        if (page != null)
                            page.UnInitFennevelArticle();
                    }
                }
                fennevelArticlePanel.Children.Clear();
                return false;
            }

            // The quick check runs only when the counts match. Example: with 3 children, 2 main
            // articles and 1 scrap, children 0 and 1 are compared to the main list and child 2 to
            // the scrap entry. Any mismatch falls through to the full rebuild.
            if (fennevelArticlePanel.Children.Count == (listFennevelArticle.Count + listFennevelArticleScrap.Count))      //갯수 같음
            {
                bool bDiff = false;
                int i = 0;
                while (i < listFennevelArticle.Count)
                {
                    if (!object.ReferenceEquals(fennevelArticlePanel.Children[i], listFennevelArticle[i]))  //객체가 다름.
                    {
                        bDiff = true;
                        break;
                    }
                    else
                    {
                        i++;
                        continue;
                    }
                }

                if (!bDiff)
                {
                    int iScrap = 0;
                    while (iScrap < listFennevelArticleScrap.Count)
                    {
                        // i continues from the main-list loop, which ends with i equal to the main
                        // count when no difference was found. The scrap entries are therefore
                        // compared against the children that follow the main ones.
                        if (!object.ReferenceEquals(fennevelArticlePanel.Children[i], listFennevelArticleScrap[iScrap]))  //객체가 다름.
                        {
                            bDiff = true;
                            break;
                        }
                        else
                        {
                            iScrap++;
                            i++;
                            continue;
                        }
                    }
                }

                if (!bDiff)
                {
                    return false;
                }
            }

            // Every child is uninitialised before the clear, including articles that are about to
            // be added back. Each re-added article then gets InitFennevelArticleTimer again.
            if (fennevelArticlePanel.Children.Count > 0)
            {
                foreach (FennevelArticle page in fennevelArticlePanel.Children)
                {
                    if (page != null)
                        page.UnInitFennevelArticle();
                }
            }
            fennevelArticlePanel.Children.Clear();

            foreach (FennevelArticle page in listFennevelArticle)
            {
                // A WPF element can have only one logical parent, so an article still held by
                // another Canvas is removed from it before being added here.
                if (page.Parent == null)
                    fennevelArticlePanel.Children.Add(page);
                else if (!object.ReferenceEquals(page.Parent, fennevelArticlePanel))
                {
                    Canvas oldParent = page.Parent as Canvas;
                    oldParent.Children.Remove(page);
                    fennevelArticlePanel.Children.Add(page);
                }

                page.InitFennevelArticleTimer();

            }


            // Scrap articles are added after the main ones, which is the same order the quick
            // check compares against.
            foreach (FennevelArticle page in listFennevelArticleScrap)
            {
                if (page.Parent == null)
                    fennevelArticlePanel.Children.Add(page);
                else if (!object.ReferenceEquals(page.Parent, fennevelArticlePanel))
                {
                    Canvas oldParent = page.Parent as Canvas;
                    oldParent.Children.Remove(page);
                    fennevelArticlePanel.Children.Add(page);
                }

                page.InitFennevelArticleTimer();
            }


            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
