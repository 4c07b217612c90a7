/*
 * Lets the user reorder articles in the on-page article list by drag and drop, and rebinds that
 * list when its data changes. Every drag handler first checks the drag manager's isDragInProgress
 * flag, so only drags started by that manager are acted on. PreviewDragEnter and GiveFeedback set
 * the Move effect and the cursor while the multi editor is visible, and DragOver refuses any other
 * drag. Drop reads the dragged articles from the drag data as a SortedDictionary and rearranges
 * scrapData's pages through ScrapPageUtil: one article is handled alone, and several are handled
 * page by page in sorted order. Any exception in Drop is only written to trace output.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriTix {
    public partial class MainWindow : Window , INotifyPropertyChanged {
        /// <summary>
        /// Setting ItemsSource to null and then back to the same collection makes the ListView
        /// rebuild its items. The previous selection is put back only if that article is still in
        /// colOnScrapPageArticle; otherwise the list is left with no selection.
        /// </summary>
        public void OnPageArticleListViewRefresh() {
            FennevelArticle selArticle = lvOnPageArticleListView.SelectedItem as FennevelArticle;
            lvOnPageArticleListView.ItemsSource = null;
            lvOnPageArticleListView.ItemsSource = scrapData.colOnScrapPageArticle;
            if (selArticle != null && scrapData.colOnScrapPageArticle.Contains(selArticle)) {
                // 선택된 아이템이 바뀌어버리지 않도록 이벤트 핸들러 제거
                lvOnPageArticleListView.SelectionChanged -= lvOnPageArticleListView_SelectionChanged;
                lvOnPageArticleListView.SelectedItem = selArticle;
                lvOnPageArticleListView.SelectionChanged += lvOnPageArticleListView_SelectionChanged;
            }
            // After rebinding, this raises a change notification for the article collection and
            // asks every page in colScrapPage to refresh its index.
            scrapData.OnPropertyChanged("colOnScrapPageArticle");
            foreach (var item in scrapData.colScrapPage) {
                item.RefreshIndex();
            }
        }
        private void lvOnPageArticleListView_PreviewDragEnter(object sender, DragEventArgs e) {
            // Drags not started by this list's drag manager keep whatever effect they already had.
            if (dragMgr_lvOnPageArticleListView.isDragInProgress) {
                // The Move effect and hand cursor are set only while the multi editor is visible.
                // The effect is only changed when it is not already Move.
                if (e.Effects != DragDropEffects.Move && ScrapPageUtil.IsVisibleMultiEditor) {
                    e.Effects = DragDropEffects.Move;
                    Mouse.OverrideCursor = Cursors.Hand;
                }
            }
        }              
        private void lvOnPageArticleListView_GiveFeedback(object sender, GiveFeedbackEventArgs e) {
            // Default drag cursors are turned off only during a Move in the multi editor while the
            // pointer is outside all four temp box list views. Over any of those views, or in any
            // other case, the system cursors are used. Handled is always set.
            if (e.Effects == DragDropEffects.Move && ScrapPageUtil.IsVisibleMultiEditor
                && !gridScrapTempBox.tempScrapArticleListView.IsMouseOver
                && !gridScrapTempBox.tempScrapArticleListViewL.IsMouseOver
                && !gridScrapTempBox.tempScrapArticleListViewS.IsMouseOver
                && !gridScrapTempBox.tempScrapArticleListViewXL.IsMouseOver
                ) {
                e.UseDefaultCursors = false;
            }
            else {
                e.UseDefaultCursors = true;
            }
            e.Handled = true;
        }
        private void lvOnPageArticleListView_DragOver(object sender, DragEventArgs e) {
            // 스크랩보드 온페이지 아티클리스트 드래그앤드랍 관리자가 드래그 진행중이 아니면 핸들러 탈출
            if (!dragMgr_lvOnPageArticleListView.isDragInProgress) {
                // Setting None makes the list refuse the drop. While a manager drag is in
                // progress, the effect set earlier is left unchanged.
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }
        }
        // Dragover에서 Move Effect를 활성화시키지 않으면 Drop핸들러가 동작하지 않음
        private void lvOnPageArticleListView_Drop(object sender, DragEventArgs e) {
            try {
                // 스크랩보드 온페이지 아티클리스트 드래그앤드랍 관리자가 드래그 진행중이 아니면 핸들러 탈출
                if (!dragMgr_lvOnPageArticleListView.isDragInProgress) {
                    return;
                }
                // A Count of 1 and a Count above 1 take separate paths. With a Count of 0 neither
                // path runs, and the code goes straight to clearing the guide canvas.
                SortedDictionary<int, FennevelArticle> selectedItems = e.Data.GetData(typeof(SortedDictionary<int, FennevelArticle>)) as SortedDictionary<int, FennevelArticle>;
                if (selectedItems.Count == 1) {
                    // 드래그되는 기사가 1개인 경우
                    var sourceFennevelArticle = selectedItems.Values.First();
                    // The effect is reset to None so that every early return below reports no
                    // drop. Move is set only after the articles have been rearranged.
                    e.Effects = DragDropEffects.None;

                    FennevelArticle targetFennevelArticle = null;
                    // The target article comes from the DataContext of the element under the
                    // pointer. GetType is compared exactly, so only a plain TextBlock or Border is
                    // recognised, and any other element ends handling.
                    if (e.OriginalSource.GetType() == typeof(TextBlock)) {
                        targetFennevelArticle = (e.OriginalSource as TextBlock).DataContext as FennevelArticle;
                    }
                    else if (e.OriginalSource.GetType() == typeof(Border)) {
                        targetFennevelArticle = (e.OriginalSource as Border).DataContext as FennevelArticle;
                    }
                    else { return; }

                    // 타겟 기사가 없거나 드래그 하는 기사와 동일하거나, 부제목 기사에 드랍하면 핸들러 탈출
                    if (targetFennevelArticle == null || targetFennevelArticle==sourceFennevelArticle || targetFennevelArticle.ParentArticle.nArticleMode == ArticleMode.SubTitle) { return; }

                    // 드래그하는 기사의 인덱스
                    int sIdx = scrapData.colOnScrapPageArticle.IndexOf(sourceFennevelArticle);
                    // 드롭 대상 기사의 인덱스
                    int tIdx = scrapData.colOnScrapPageArticle.IndexOf(targetFennevelArticle);
                    // The direction comes from positions in the flat article list. For example,
                    // with the source at 5 and the target at 2, 2 < 5, so the move is upward.
                    bool isMoveToUp = false;
                    // 대상 기사가 소스 기사보다 위에 있으면
                    if (tIdx < sIdx) {
                        isMoveToUp = true;
                    }
                    if (sourceFennevelArticle.ParentArticle.nArticleMode != ArticleMode.SubTitle) {
                        // IF : 대상 페이지에 기사가 1개 - 페이지그룹을 묶어서 이동
                        if (sourceFennevelArticle.ParentScrapPage.colScrapArticle.Count == 1) {
                            // The source page holds only this article, so the whole page moves
                            // next to the target's page, using the isMoveToUp direction.
                            ScrapPageUtil.MoveScrapPages(new List<ScrapPage>() { sourceFennevelArticle.ParentScrapPage }, targetFennevelArticle.ParentScrapPage, isMoveToUp); // 스크랩페이지 이동
                        }
                        // ELSE : 대상 페이지에 기사가 2개 이상 - 기사만 단독 이동
                        else {
                            // The page index is stored as a string. For a target page "3", an
                            // upward move inserts a new page at 2 and a downward move inserts it
                            // at 3. The article is then moved into that new page.
                            int targetInsPageInt = int.Parse(targetFennevelArticle.ParentScrapPage.index) - 1;
                            if (!isMoveToUp) { targetInsPageInt++; }
                            ScrapPage newScrapPage = ScrapPageUtil.InsertScrapPage(targetInsPageInt);
                            ScrapPageUtil.MovePageArticle(newScrapPage, sourceFennevelArticle); // 새로운 스크랩페이지에 드래그 기사 이동
                        }
                    }
                    else {
                        // A subtitle-mode source is not moved. It only records the target's
                        // strGUID in SubtitleChildGUID, and a change is raised for colScrapPage.
                        sourceFennevelArticle.SubtitleChildGUID = targetFennevelArticle.strGUID;
                        scrapData.OnPropertyChanged("colScrapPage");
                    }
                    e.Effects = DragDropEffects.Move;
                    e.Handled = true;
                }
                else if (selectedItems.Count > 1) {
                    // 부제목 기사를 제외한 기사 리스트
                    List<FennevelArticle> newSourceArticleColl = new List<FennevelArticle>();

                    // SortedDictionary 각각에 대한 핸들러 실행
                    foreach (FennevelArticle sourceArticle in selectedItems.Values) {
                        // Subtitle-mode articles and articles with no parent page are left out of
                        // a multi-article drop.
                        if (sourceArticle.ParentArticle.nArticleMode != ArticleMode.SubTitle && sourceArticle.ParentScrapPage!=null) {
                            newSourceArticleColl.Add(sourceArticle);
                        }
                    }

                    // The grouping below only merges consecutive articles that share the
                    // ParentScrapPage of the first collected article. This sort therefore decides
                    // which articles end up in a shared new page.
                    newSourceArticleColl.Sort(new FennevelArticleParentPageIndexComparer());

                    e.Effects = DragDropEffects.None;

                    FennevelArticle targetFennevelArticle = null;
                    if (e.OriginalSource.GetType() == typeof(TextBlock)) {
                        targetFennevelArticle = (e.OriginalSource as TextBlock).DataContext as FennevelArticle;
                    }
                    else if (e.OriginalSource.GetType() == typeof(Border)) {
                        targetFennevelArticle = (e.OriginalSource as Border).DataContext as FennevelArticle;
                    }
                    else { return; }

                    // 타겟 기사가 없거나 드래그 하는 기사 내에 드롭하면 핸들러 탈출
                    if (targetFennevelArticle == null || newSourceArticleColl.Contains(targetFennevelArticle) || targetFennevelArticle.ParentArticle.nArticleMode==ArticleMode.SubTitle) { return; }

                    // 대상 기사가 속한 페이지
                    ScrapPage targetPage = targetFennevelArticle.ParentScrapPage;

                    // singleInsertColl gathers consecutive articles taken from pages that hold
                    // several articles. The group is flushed into one newly inserted page when a
                    // single-article page or a different page comes up, and once more after the
                    // loop.
                    List<FennevelArticle> singleInsertColl = new List<FennevelArticle>();
                    // 페이지를 단위(단일, 멀티개)로 묶어 이동
                    for (int i = 0; i < newSourceArticleColl.Count; i++) {
                        FennevelArticle curArticle = newSourceArticleColl[i];
                        // IF : 스크랩페이지의 원소지 1개인 경우
                        if (curArticle.ParentScrapPage.colScrapArticle.Count == 1) {
                            // IF : 페이지에 넣을 기사가 쌓여있는 경우
                            if (singleInsertColl.Count > 0) {
                                // In the multi-article path the target page's index is compared
                                // with the page index of the first collected article to choose
                                // the up/down direction.
                                int targetPageInt = int.Parse(targetPage.index);
                                // Example: with target page "4" and group page "7", 4 < 7, so the
                                // move is upward and the insert goes at 3. With group page "2",
                                // the move is downward and the insert goes at 4.
                                int sIdx = int.Parse(singleInsertColl[0].ParentScrapPage.index);
                                bool isMoveToUp = false;
                                if (targetPageInt < sIdx) {
                                    isMoveToUp = true;
                                }
                                int targetInsPageInt = targetPageInt - 1;
                                if (!isMoveToUp) { targetInsPageInt++; }
                                ScrapPage newScrapPage = ScrapPageUtil.InsertScrapPage(targetInsPageInt);
                                foreach (FennevelArticle insertArticle in singleInsertColl) {
                                    ScrapPageUtil.MovePageArticle(newScrapPage, insertArticle);
                                }
                                if (!isMoveToUp) {
                                    // When moving down, the new page becomes the target, so later
                                    // items land after it and keep their sorted order.
                                    targetPage = newScrapPage;
                                }
                            }
                            // This runs even when nothing was collected, so the list is empty
                            // before the single page is moved.
                            singleInsertColl.Clear();

                            // Both indexes are read from the pages at this point, after any page
                            // insertion made earlier in this loop. For example, with target "3"
                            // and source page "8" the move is upward.
                            int pageInt = int.Parse(targetPage.index);
                            int instPageInt = int.Parse(curArticle.ParentScrapPage.index);
                            bool isMoveUp = false;
                            if(pageInt < instPageInt) {
                                isMoveUp = true;
                            }

                            ScrapPageUtil.MoveScrapPages(new List<ScrapPage>() { curArticle.ParentScrapPage }, targetPage, isMoveUp); // 스크랩페이지 이동
                            // 아래로 이동할 경우, 이동한 페이지가 다음 타겟이 되도록 함
                            if (!isMoveUp) {
                                targetPage = curArticle.ParentScrapPage; 
                            }
                        }
                        else {
                            // IF : 페이지에 넣을 기사가 0개인 경우
                            if (singleInsertColl.Count == 0) {
                                // The first article from a multi-article page starts a new group.
                                singleInsertColl.Add(curArticle);
                            }
                            else {
                                // IF : 모으고 있는 페이지와 현재 스크랩페이지가 같으면
                                if (singleInsertColl[0].ParentScrapPage == curArticle.ParentScrapPage) {
                                    // 모으는 페이지에 추가
                                    singleInsertColl.Add(curArticle);
                                }
                                // ELSE : 모으고 있는 페이지와 다른 스크랩 페이지가 나오면
                                else {
                                    // This is the same flush as the one above, here for a group
                                    // ended by an article from another page. The current article
                                    // then starts the next group.
                                    int targetPageInt = int.Parse(targetPage.index);
                                    int sIdx = int.Parse(singleInsertColl[0].ParentScrapPage.index);
                                    bool isMoveToUp = false;
                                    if (targetPageInt < sIdx) {
                                        isMoveToUp = true;
                                    }
                                    int targetInsPageInt = targetPageInt - 1;
                                    if (!isMoveToUp) { targetInsPageInt++; }
                                    ScrapPage newScrapPage = ScrapPageUtil.InsertScrapPage(targetInsPageInt);
                                    foreach (FennevelArticle insertArticle in singleInsertColl) {
                                        ScrapPageUtil.MovePageArticle(newScrapPage, insertArticle);
                                    }
                                    if (!isMoveToUp) {
                                        targetPage = newScrapPage;
                                    }
                                    singleInsertColl.Clear();
                                    // 해당 스크랩아티클 추가
                                    singleInsertColl.Add(curArticle);
                                }
                            }
                        }
                    }
                    // Final flush for a group still open after the last article. The target is not
                    // updated here because nothing else follows.
                    if (singleInsertColl.Count > 0) {
                        int targetPageInt = int.Parse(targetPage.index);
                        int sIdx = int.Parse(singleInsertColl[0].ParentScrapPage.index);
                        bool isMoveToUp = false;
                        if (targetPageInt < sIdx) {
                            isMoveToUp = true;
                        }
                        int targetInsPageInt = targetPageInt - 1;
                        if (!isMoveToUp) { targetInsPageInt++; }
                        ScrapPage newScrapPage = ScrapPageUtil.InsertScrapPage(targetInsPageInt);
                        foreach (FennevelArticle insertArticle in singleInsertColl) {
                            ScrapPageUtil.MovePageArticle(newScrapPage, insertArticle);
                        }
                        singleInsertColl.Clear();
                    }
                    // Move is reported only once every article in the filtered list has been
                    // processed.
                    e.Effects = DragDropEffects.Move;
                    e.Handled = true;
                }
                // The guide canvas is cleared only when handling reaches this point. The early
                // returns inside the try block leave it as it was.
                cv_guide.Children.Clear();
            }
            catch (Exception ex){
                // Only the exception message is written to trace output. The drop effect stays at
                // whatever it was last set to, and articles already moved are not put back.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }
        public bool bIsLoading { get; set; }
    }
}
