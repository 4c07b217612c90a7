/*
 * Context menu handlers that act on one Article, found from the element the menu was opened on.
 * Each handler looks up the article first and does nothing if none is found. Most handlers then
 * write an action log code chosen by the type of the placement target and hand the work to the
 * article or to its window. The two scrap handlers toggle the scrapped flag. When duplicate scraps
 * are disabled, unscrapping also takes the article out of its scrap group and repairs that group's
 * links.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace TelriTix {
    /// <summary>
    /// ArticleContextMenu.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ArticleContextMenu : ContextMenu {

        public ArticleContextMenu() {
            InitializeComponent();
        }

        private void ContextMenu_Loaded(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// Checks a TreeViewItem's DataContext first, then a Polygon's Tag, and returns null for
        /// any other target; every handler relies on that null to return early.
        /// </summary>
        private Article GetArticle() {
            if (this.PlacementTarget is TreeViewItem && ((TreeViewItem)this.PlacementTarget).DataContext is Article) {
                return (Article)((FrameworkElement)this.PlacementTarget).DataContext;
            } else if (this.PlacementTarget is Polygon && ((Polygon)this.PlacementTarget).Tag != null) {
                return (Article)((Polygon)this.PlacementTarget).Tag;
            } else {
                return null;
            }
        }

        private void ScrapArticle_Click(object sender, RoutedEventArgs e) {
            Article selectedArticle = this.GetArticle();

            if (selectedArticle == null)
                return;

            // An unscrapped article is only flagged here, with no group chosen.
            if (selectedArticle.bIsScrapped == false) {
                selectedArticle.bIsScrapped = true;
            } else {
                // With duplicate scraps enabled, clicking an already scrapped article changes
                // nothing, and only the log below is written.
                if (!selectedArticle.window.setting.ArticleDuplicateScrapEnable) {
                    // Switches to the article the scrap list returns for this serial, so the group
                    // links edited below and the flag cleared at the end belong to that instance.
                    selectedArticle = selectedArticle.window.ScrapListTreeViewGrid.GetScrapGroupArticle(selectedArticle.strSerial);

                    // A group member is detached from its head. A head whose last member leaves
                    // gets a null SubArticle, so null, not an empty list, means "no members",
                    // which is what the check below tests.
                    if (selectedArticle.TopArticle != null) {
                        Article TopArticle = selectedArticle.TopArticle;
                        TopArticle.SubArticle.Remove(selectedArticle);
                        if (TopArticle.SubArticle.Count == 0) {
                            TopArticle.SubArticle = null;
                        }
                        selectedArticle.TopArticle = null;
                        selectedArticle.strPrimaryArticleSerial = "";
                    } else if (selectedArticle.SubArticle != null) {
                        Article Temp_Article = selectedArticle.SubArticle[0];
                        selectedArticle.SubArticle.RemoveAt(0);
                        Temp_Article.TopArticle = null;
                        Temp_Article.strPrimaryArticleSerial = "";
                        // A takes over the same list object that H held; H's reference is cleared
                        // afterwards, so only the new head owns it.
                        Temp_Article.SubArticle = selectedArticle.SubArticle;
                        foreach (Article a in Temp_Article.SubArticle) {
                            a.TopArticle = Temp_Article;
                            a.strPrimaryArticleSerial = Temp_Article.strSerial;
                        }
                        if (Temp_Article.SubArticle.Count == 0) {
                            Temp_Article.SubArticle = null;
                        }
                        selectedArticle.SubArticle = null;
                        // The former head, now detached, is passed to the scrap list's sort
                        // routine after the group changes.
                        selectedArticle.window.ScrapListTreeViewGrid.TyeScrapArticleSort(selectedArticle);
                    }
                    selectedArticle.bIsScrapped = false;
                }
            }

            // Finds the target through the clicked item's parent menu, which assumes the item sits
            // directly in this menu. The log code depends on whether the target is a tree view
            // item or a polygon; any other target writes no log.
            FrameworkElement placementTarget = (FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget;
            if (placementTarget != null) {
                if (placementTarget is TreeViewItem) {
                    Log4NetUtil.ActionLogWriteToFile("N-001-C-0028");
                } else {
                    if (placementTarget is Polygon) {
                        Log4NetUtil.ActionLogWriteToFile("N-003-C-0010");
                    }
                }
            }
        }

        /// <summary>
        /// Does the same as the plain scrap handler, except that scrapping first asks for a group
        /// in a modal dialog owned by the article's window.
        /// </summary>
        private void ScrapArticleToGroup_Click(object sender, RoutedEventArgs e) {
            Article selectedArticle = this.GetArticle();
            if (selectedArticle == null)
                return;
            if (selectedArticle.bIsScrapped == false) {
                ScrapGroupSelectWindow wTempInput = new ScrapGroupSelectWindow(selectedArticle.window);
                wTempInput.Owner = selectedArticle.window;
                // If the dialog is cancelled or closed, the article stays unscrapped.
                if (wTempInput.ShowDialog() == true) {
                    // The group is stored before the flag is set, so it is already in place when
                    // the flag changes.
                    selectedArticle.Temp_ScrapGroup = wTempInput.SelectedGroup;
                    selectedArticle.bIsScrapped = true;
                }
            } else {
                // Unscrapping follows the same group repair as the plain scrap handler: a member
                // is detached, and a head gives way to its first member.
                if (!selectedArticle.window.setting.ArticleDuplicateScrapEnable) {
                    selectedArticle = selectedArticle.window.ScrapListTreeViewGrid.GetScrapGroupArticle(selectedArticle.strSerial);
                    if (selectedArticle.TopArticle != null) {
                        Article TopArticle = selectedArticle.TopArticle;
                        TopArticle.SubArticle.Remove(selectedArticle);
                        if (TopArticle.SubArticle.Count == 0) {
                            TopArticle.SubArticle = null;
                        }
                        selectedArticle.TopArticle = null;
                        selectedArticle.strPrimaryArticleSerial = "";
                    } else if (selectedArticle.SubArticle != null) {
                        Article Temp_Article = selectedArticle.SubArticle[0];
                        selectedArticle.SubArticle.RemoveAt(0);
                        Temp_Article.TopArticle = null;
                        Temp_Article.strPrimaryArticleSerial = "";
                        Temp_Article.SubArticle = selectedArticle.SubArticle;
                        foreach (Article a in Temp_Article.SubArticle) {
                            a.TopArticle = Temp_Article;
                            a.strPrimaryArticleSerial = Temp_Article.strSerial;
                        }
                        if (Temp_Article.SubArticle.Count == 0) {
                            Temp_Article.SubArticle = null;
                        }
                        selectedArticle.SubArticle = null;
                        selectedArticle.window.ScrapListTreeViewGrid.TyeScrapArticleSort(selectedArticle);
                    }
                    selectedArticle.bIsScrapped = false;
                }
            }
            FrameworkElement placementTarget = (FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget;
            if (placementTarget != null) {
                if (placementTarget is TreeViewItem) {
                    Log4NetUtil.ActionLogWriteToFile("N-001-C-0028");
                } else {
                    if (placementTarget is Polygon) {
                        Log4NetUtil.ActionLogWriteToFile("N-003-C-0010");
                    }
                }
            }
        }

        /// <summary>
        /// Logs first, then opens the article in the window's article view grid using the window's
        /// current mode.
        /// </summary>
        private void ViewArticle_Click(object sender, RoutedEventArgs e) {
            Article selectedArticle = this.GetArticle();
            if (selectedArticle == null)
                return;

            FrameworkElement placementTarget = (FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget;
            if (placementTarget != null) {
                if (placementTarget is TreeViewItem) {
                    Log4NetUtil.ActionLogWriteToFile("N-001-C-0029");
                } else {
                    if (placementTarget is Polygon) {
                        Log4NetUtil.ActionLogWriteToFile("N-003-C-0011");
                    }
                }
            }

            selectedArticle.window.articleViewGrid.OpenArticle(selectedArticle, selectedArticle.window.nMode, null, false);
        }

        /// <summary>
        /// Logs, then saves the article as an image through a save window.
        /// </summary>
        private void SaveArticle_Click(object sender, RoutedEventArgs e) {
            Article selectedArticle = this.GetArticle();
            if (selectedArticle == null)
                return;

            FrameworkElement placementTarget = (FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget;
            if (placementTarget != null) {
                if (placementTarget is TreeViewItem) {
                    Log4NetUtil.ActionLogWriteToFile("N-001-C-0030");
                } else {
                    if (placementTarget is Polygon) {
                        Log4NetUtil.ActionLogWriteToFile("N-003-C-0012");
                    }
                }
            }

            selectedArticle.SaveToImageFileWithSaveWindow();
        }

        /// <summary>
        /// Logs, then prints this single article.
        /// </summary>
        private void PrintArticle_Click(object sender, RoutedEventArgs e) {
            Article selectedArticle = this.GetArticle();
            if (selectedArticle == null)
                return;

            FrameworkElement placementTarget = (FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget;
            if (placementTarget != null) {
                if (placementTarget is TreeViewItem) {
                    Log4NetUtil.ActionLogWriteToFile("N-001-C-0031");
                } else {
                    if (placementTarget is Polygon) {
                        Log4NetUtil.ActionLogWriteToFile("N-003-C-0013");
                    }
                }
            }

            selectedArticle.PrintSingleArticle();
        }

        /// <summary>
        /// Copies the article image to the clipboard; this is the only handler that writes no
        /// action log.
        /// </summary>
        private void ImageCopyArticle_Click(object sender, RoutedEventArgs e) {
            Article selectedArticle = this.GetArticle();
            if (selectedArticle == null)
                return;
            selectedArticle.CopyImageToClipboard(true, false);
        }
    }
}
