/*
 * Brings the tree item for CurScrapGroup into view, expands it and reveals its first child
 * article. If that item's container already exists, it is shown directly. Otherwise the viewer is
 * reset to the top and paged downward one viewport at a time, with the layout refreshed after each
 * page, until the container appears or scrolling stops moving.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;
using Spire.Pdf;
using Microsoft.Win32;
using System.Media;
using static TelriTix.MainWindow;
using System.Runtime;

namespace TelriTix
{
    public partial class ScrapListTreeViewGrid
    {
        /// <summary>
        /// Groups can nest through listGroup, so named, typed groups can form a tree with articles
        /// at any level.
        /// </summary>
        private class ArticleOrderGroup
        {
            public List<Article> listArticle = new List<Article>();
            public List<ArticleOrderGroup> listGroup = new List<ArticleOrderGroup> ();
            public string GroupName = "";
            public string OrderType = "";
            /// <summary>
            /// Both values are stored as given, and the two lists start empty rather than null.
            /// </summary>
            public ArticleOrderGroup(string _name, string _type)
            {
                this.GroupName = _name;
                this.OrderType = _type;
            }
        }

        /// <summary>
        /// ScrollFindCurViewItem calls these through Dispatcher.Invoke; the two layout helpers make
        /// the same UpdateLayout call.
        /// </summary>
        private void ScrollToTop() { scrollViewer.ScrollToVerticalOffset(0); }
        private void PrepareTreeLayout() { treeScrapArticleList.UpdateLayout(); }
        private void RefreshTreeLayout() { treeScrapArticleList.UpdateLayout(); }
        private async void ScrollFindCurViewItem()
        {
            try
            {
                    // The index is looked up once and reused on every pass of the search loop
                    // below.
                    int index = treeScrapArticleList.Items.IndexOf(CurScrapGroup);
                    TreeViewItem tvitem = treeScrapArticleList.ItemContainerGenerator.ContainerFromIndex(index) as TreeViewItem;

                    if (tvitem != null)
                    {   //xvitem가 이미 인스턴스화 되서 화면에 표시되어 있을 경우
                        Dispatcher.Invoke(() => { tvitem.BringIntoView(); });

                        if (tvitem.IsExpanded == false)
                        {
                            Dispatcher.Invoke(() => { tvitem.IsExpanded = true; });
                        }

                        // The first child container is looked up only when the group holds at
                        // least one article, and it is skipped if it has not been generated yet.
                        if (CurScrapGroup.colScrapArticle.Count > 0)
                        {
                            TreeViewItem subContainer = tvitem.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;
                            if (subContainer != null)
                                Dispatcher.Invoke(() => { subContainer.BringIntoView(); });
                        }

                        return;
                    }
                    else
                    {   //xvitem가 아직 인스턴스화 되지 않아 화면에 보이지 않을 경우
                        // Starting from the top lets the downward paging below pass over every
                        // row.
                        if (scrollViewer != null)
                            Dispatcher.Invoke(() => { ScrollToTop(); });

                        if (treeScrapArticleList != null)
                            Dispatcher.Invoke(() => { PrepareTreeLayout(); });
                    }

                    Thread.Sleep(1);
                    // bottom keeps the offset reached by the previous page; for example, from 0
                    // with a viewport of 400, the requests go to 400, then 800, and so on.
                    double bottom = scrollViewer.VerticalOffset;
                    while (true)
                    {

                        // Each pass first checks whether the previous page produced the container,
                        // then repeats the same steps as the direct case.
                        TreeViewItem curtvitem = treeScrapArticleList.ItemContainerGenerator.ContainerFromIndex(index) as TreeViewItem;
                        if (curtvitem != null)
                        {
                            Dispatcher.Invoke(() => { curtvitem.BringIntoView(); });

                            if (curtvitem.IsExpanded == false)
                            {
                                Dispatcher.Invoke(() => { curtvitem.IsExpanded = true; });
                            }


                            if (CurScrapGroup.colScrapArticle.Count > 0)
                            {
                                TreeViewItem subContainer = curtvitem.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;
                                if (subContainer != null)
                                    Dispatcher.Invoke(() => { subContainer.BringIntoView(); });
                            }

                            break;
                        }
                        else
                            Dispatcher.Invoke(() => { scrollViewer.ScrollToVerticalOffset(bottom + scrollViewer.ActualHeight); });

                        Dispatcher.Invoke(() => { RefreshTreeLayout(); });

                        Thread.Sleep(1);

                        // If a requested scroll leaves the offset unchanged, the end has been
                        // reached and the loop stops even if the group was never found; otherwise
                        // the new offset becomes the base for the next page.
                        if (bottom == scrollViewer.VerticalOffset)
                            break;
                        else
                            bottom = scrollViewer.VerticalOffset;
                    }

                    return;

            }
            catch (Exception e)
            {
                // Errors are only written to the trace output, so the caller is not told whether
                // the item was shown.
                Trace.WriteLine(e.Message);
            }
        }
    }
}
