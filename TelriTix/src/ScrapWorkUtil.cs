/*
 * Keeps an undo/redo history of edits to scrap pages and to the articles placed on them. Callers
 * report each change through AddScrapFennevelArticleWork or AddScrapPageWork, passing values from
 * before the change. Those methods push a ScrapWork record on the undo list, empty the redo list
 * and take a backup. Undo and Redo hand the newest record of one list to ScrapWork_Work, which
 * swaps each stored value with the live one and moves the record to the other list, so one record
 * serves both directions. While a replay runs, bAddScrapWork is false and nothing new is recorded.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace TelriTix
{
    public static class ScrapWorkUtil
    {
        /// <summary>
        /// Scans the application's open windows on every access and returns the first MainWindow,
        /// or null when none is open; every member below reaches the editors and the page list
        /// through it.
        /// </summary>
        private static MainWindow window
        {
            get
            {
                foreach(var a in Application.Current.Windows)
                {
                    if(a is MainWindow)
                    {
                        return (MainWindow)a;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Empties both history lists, dropping all undo and redo steps; the buttons are not
        /// refreshed here, so they keep their state until the next recorded or replayed step calls
        /// ButtonCheck.
        /// </summary>
        public static void InitValues()
        {
            ScrapWorkUtil.colScrapWork_Cancel.Clear();
            ScrapWorkUtil.colScrapWork.Clear();
        }

        /// <summary>
        /// Undo is enabled while the undo list holds a record and Redo while the redo list does.
        /// Both editors are updated only when loaded; the V buttons are touched only while visible,
        /// so a hidden one keeps whatever state it had.
        /// </summary>
        private static void ButtonCheck()
        {
            bool bUndoEnable = false;
            bool bRedoEnable = false;
            if (ScrapWorkUtil.colScrapWork.Count > 0)
            {
                bUndoEnable = true;
            }
            if(ScrapWorkUtil.colScrapWork_Cancel.Count > 0)
            {
                bRedoEnable = true;
            }
            if (window.FennevelSingleEditor != null && window.FennevelSingleEditor.IsLoaded)
            {
                window.FennevelSingleEditor.ScrapEditWorkUndoButton.IsEnabled = bUndoEnable;
                window.FennevelSingleEditor.ScrapEditWorkRedoButton.IsEnabled = bRedoEnable;
                if (window.FennevelSingleEditor.ScrapEditWorkUndoButtonV.Visibility == Visibility.Visible)
                {
                    window.FennevelSingleEditor.ScrapEditWorkUndoButtonV.IsEnabled = bUndoEnable;
                }
                if (window.FennevelSingleEditor.ScrapEditWorkRedoButtonV.Visibility == Visibility.Visible)
                {
                    window.FennevelSingleEditor.ScrapEditWorkRedoButtonV.IsEnabled = bRedoEnable;
                }
            }
            if (window.FennevelMultiEditor != null && window.FennevelMultiEditor.IsLoaded)
            {
                window.FennevelMultiEditor.ScrapEditWorkUndoButton.IsEnabled = bUndoEnable;
                window.FennevelMultiEditor.ScrapEditWorkRedoButton.IsEnabled = bRedoEnable;
                if (window.FennevelMultiEditor.ScrapEditWorkUndoButtonV.Visibility == Visibility.Visible)
                {
                    window.FennevelMultiEditor.ScrapEditWorkUndoButtonV.IsEnabled = bUndoEnable;
                }
                if (window.FennevelMultiEditor.ScrapEditWorkRedoButtonV.Visibility == Visibility.Visible)
                {
                    window.FennevelMultiEditor.ScrapEditWorkRedoButtonV.IsEnabled = bRedoEnable;
                }
            }
        }

        /// <summary>
        /// Replays the newest undo record: colScrapWork is the list it is taken from and
        /// colScrapWork_Cancel the list it lands on, so the same record becomes the next redo.
        /// </summary>
        public static void Undo_CurScrapPageWork()
        {
            if (ScrapWorkUtil.colScrapWork.Count == 0)
                return;

            ScrapWorkUtil.ScrapWork_Work(ScrapWorkUtil.colScrapWork.Last(), ref ScrapWorkUtil.colScrapWork_Cancel, ref ScrapWorkUtil.colScrapWork);
            ButtonCheck();
        }
        /// <summary>
        /// Mirror of Undo: the newest redo record is replayed and moved back onto the undo list.
        /// Both methods return at once on an empty list.
        /// </summary>
        public static void Redo_CurScrapPageWork()
        {
            if (ScrapWorkUtil.colScrapWork_Cancel.Count == 0)
                return;

            ScrapWorkUtil.ScrapWork_Work(ScrapWorkUtil.colScrapWork_Cancel.Last(), ref ScrapWorkUtil.colScrapWork, ref ScrapWorkUtil.colScrapWork_Cancel);
            ButtonCheck();
        }

        /// <summary>
        /// Applies one record in either direction; remove is the list the record comes from and add
        /// the list it goes to. Every stored value is swapped with the live one, so replaying a
        /// record twice restores its starting state. bAddScrapWork is held false throughout, so Add
        /// calls made during the replay record nothing, and it is set true again on every exit.
        /// </summary>
        private static void ScrapWork_Work(ScrapWorkUtil.ScrapWork work, ref ObservableCollection<ScrapWork> add, ref ObservableCollection<ScrapWork> remove)
        {
            // A null article marks a page record, built by the ScrapWork(ScrapPage) constructor.
            if (work.fennevelArticle == null)
            {
                remove.Remove(work);
                ScrapWorkUtil.bAddScrapWork = false;
                // An added page is undone by removing it. Its current index is saved first so a
                // later reinsert puts it back in the same place, and the flags flip so the next
                // replay reinserts it.
                if (work.bAdd)
                {
                    work.bDelete = true;
                    work.bAdd = false;
                    work.ScrapPageIndex_Prev = window.scrapData.colScrapPage.IndexOf(work.scrapPage);
                    ScrapPageUtil.RemoveScrapPages(new List<ScrapPage> { work.scrapPage });
                }
                else if(work.bDelete)
                {
                    work.bAdd = true;
                    work.bDelete = false;
                    // The new page is inserted at the index saved when the page was removed.
                    ScrapPage page = ScrapPageUtil.InsertScrapPage(work.ScrapPageIndex_Prev);
                    // The reinserted page is a new object, so this entry and any other entries that
                    // pointed at the old page are repointed at it; later steps act on the new page.
                    ScrapPage oldPage = work.scrapPage;
                    foreach (var a in remove.Concat(add))
                    {
                        if (a.scrapPage == oldPage)
                        {
                            a.scrapPage = page;
                        }
                    }
                    work.scrapPage = page;
                }
                else if(work.bRotatePage)
                {
                    // Page rotation keeps no previous value; the same rotation call is made in
                    // both directions.
                    ScrapPageUtil.RotateScrapPages(new List<ScrapPage> { work.scrapPage });
                }
                else if(work.bMovePage)
                {
                    // The two indexes swap before the move. With ScrapPageIndex 2 and
                    // MovePage_Prev 5, the swap gives ScrapPageIndex 5 and MovePage_Prev 2, and
                    // the page at index 5 moves to where the page at index 2 sits; the next replay
                    // swaps back.
                    int temp = work.MovePage_Prev;
                    work.MovePage_Prev = work.ScrapPageIndex;
                    work.ScrapPageIndex = temp;
                    ScrapPageUtil.MoveScrapPages(new List<ScrapPage> { window.scrapData.colScrapPage[work.ScrapPageIndex] }, window.scrapData.colScrapPage[work.MovePage_Prev], false);
                }
                // In the page branch the record always reaches the target list, followed by a
                // backup.
                add.Add(work);
                ScrapWorkUtil.bAddScrapWork = true;
                ScrapBackUpUtil.AddBackup();
            }
            else
            {
                ScrapWorkUtil.bAddScrapWork = false;
                ScrapPage page = null;
                // If the article's page is not the page being edited, that page becomes the edited
                // one. When the single editor is visible, the method returns there with the record
                // still on its source list, so a second Undo or Redo applies the change on the
                // page now shown.
                if (work.ScrapPageIndex != -1)
                {
                    page = window.scrapData.colScrapPage[work.ScrapPageIndex];
                    if (ScrapPageUtil.CurrentEditPage != page)
                    {
                        ScrapPageUtil.CurrentEditPage = page;
                        if (window.FennevelSingleEditor.IsVisible)
                        {
                            ScrapWorkUtil.bAddScrapWork = true;
                            return;
                        }
                    }
                }
                // A page index of -1 means the article's page was not in the page list when
                // recorded; only a position change is replayed in that case.
                if (page == null)
                {
                    if (work.bpointOnPagePixel)
                    {
                        remove.Remove(work);
                        Point temp = work.fennevelArticle.pointOnPagePixel;
                        work.fennevelArticle.pointOnPagePixel = work.pointOnPagePixel_Prev;
                        work.pointOnPagePixel_Prev = temp;
                        add.Add(work);
                    }
                    ScrapWorkUtil.bAddScrapWork = true;
                    return;
                }
                // From here the record leaves its source list, and each flagged property swaps its
                // live value with the stored one. Example: a position stored as (10,20) while the
                // article sits at (40,50) restores (10,20) and keeps (40,50) for the opposite
                // step.
                remove.Remove(work);
                if (work.bShowFennevelArticleData)
                {
                    bool temp = work.fennevelArticle.bShowFennevelArticleData;
                    work.fennevelArticle.bShowFennevelArticleData = work.bShowFennevelArticleData_Prev;
                    work.bShowFennevelArticleData_Prev = temp;
                }
                if (work.bShowHighlight)
                {
                    bool temp = work.fennevelArticle.bShowHighlight;
                    work.fennevelArticle.bShowHighlight = work.bShowHighlight_Prev;
                    work.bShowHighlight_Prev = temp;
                }
                if (work.bsizeOnPagePixel)
                {
                    Size temp = work.fennevelArticle.sizeOnPagePixel;
                    work.fennevelArticle.sizeOnPagePixel = work.sizeOnPagePixel_Prev;
                    work.sizeOnPagePixel_Prev = temp;
                }
                if (work.bpointOnPagePixel)
                {
                    Point temp = work.fennevelArticle.pointOnPagePixel;
                    work.fennevelArticle.pointOnPagePixel = work.pointOnPagePixel_Prev;
                    work.pointOnPagePixel_Prev = temp;
                }
                if (work.brectArticleCut)
                {
                    Rect temp = work.fennevelArticle.rectArticleCut;
                    work.fennevelArticle.rectArticleCut = work.rectArticleCut_Prev;
                    work.rectArticleCut_Prev = temp;
                }
                // bCuttedRectAdd is flipped before use. A record made with true turns false on
                // undo and DeleteColCuttedRect runs; redo turns it true and re-adds
                // CuttedRect_Prev.cutRect.
                if (work.CuttedRect_Prev != null)
                {
                    work.bCuttedRectAdd = !work.bCuttedRectAdd;
                    if (work.bCuttedRectAdd)
                    {
                        work.fennevelArticle.AddColCuttedRect(work.CuttedRect_Prev.cutRect);
                    }
                    else
                    {
                        work.fennevelArticle.DeleteColCuttedRect();
                    }
                }
                // Add and delete mirror each other: undoing an add removes the article through its
                // parent, and undoing a delete re-adds it at its z-order on the page found above.
                // A false or null result ends the replay with recording back on and without
                // putting the record on the target list.
                if (work.bAdd)
                {
                    work.bDelete = true;
                    work.bAdd = false;
                    if (!work.fennevelArticle.ParentArticle.RemoveFennevelAritcleAndPage(work.fennevelArticle, true, true))
                    {
                        ScrapWorkUtil.bAddScrapWork = true;
                        return;
                    }
                }
                else if (work.bDelete)
                {
                    work.bAdd = true;
                    work.bDelete = false;
                    if (work.fennevelArticle.ParentArticle.AddFennevelAritcleAndPage(page, work.fennevelArticle.nZOrder, work.fennevelArticle) == null)
                    {
                        ScrapWorkUtil.bAddScrapWork = true;
                        return;
                    }
                }
                // Example: recorded with ScrapPageIndex 3 and MovePage_Prev 1, the swap gives
                // ScrapPageIndex 1 and MovePage_Prev 3, and the article is moved to the page at
                // index 3; the next replay swaps back and moves it to index 1.
                if (work.bMovePage)
                {
                    int temp = work.ScrapPageIndex;
                    work.ScrapPageIndex = work.MovePage_Prev;
                    work.MovePage_Prev = temp;
                    ScrapPageUtil.MovePageArticle(work.MovePage_Prev, work.fennevelArticle);
                }
                // A grouping is undone by ungrouping the group article. The returned members are
                // kept, so the opposite step can group them again; a null result stops the replay
                // as above.
                if (work.bGrouping)
                {
                    work.bGroupingCancel = true;
                    work.bGrouping = false;

                    ICollection<FennevelArticle> ungroupedArticles = ScrapPageUtil.GroupingCancelFennevelArticle(work.GroupingCancel_FennevelArticle);
                    if (ungroupedArticles == null)
                    {
                        ScrapWorkUtil.bAddScrapWork = true;
                        return;
                    }
                    work.Grouping_colFennevelArticle = ungroupedArticles;
                }
                else if(work.bGroupingCancel)
                {
                    work.bGrouping = true;
                    work.bGroupingCancel = false;

                    FennevelArticle groupArticle = ScrapPageUtil.GroupingFennevelArticle(work.Grouping_colFennevelArticle, false);
                    if (groupArticle == null)
                    {
                        ScrapWorkUtil.bAddScrapWork = true;
                        return;
                    }
                    // Regrouping yields a new group article, so records still on the source list
                    // that pointed at the old one are repointed to it. Only the source list is
                    // scanned.
                    foreach(var a in remove)
                    {
                        if(a.fennevelArticle == work.GroupingCancel_FennevelArticle)
                        {
                            a.fennevelArticle = groupArticle;
                        }
                    }
                    work.GroupingCancel_FennevelArticle = groupArticle;
                }
                else if(work.ArticleRotateMode_Prev != -1)
                {
                    int temp = work.fennevelArticle.nRotateArticle;
                    work.fennevelArticle.nRotateArticle = work.ArticleRotateMode_Prev;
                    work.ArticleRotateMode_Prev = temp;
                }
                add.Add(work);
                ScrapWorkUtil.bAddScrapWork = true;
                ScrapBackUpUtil.AddBackup();
            }
            // Early returns skip this call, but Undo and Redo also call ButtonCheck after each
            // replay.
            ButtonCheck();
        }

        /// <summary>
        /// Redo list: records moved here by Undo. Any newly recorded step empties it.
        /// </summary>
        private static ObservableCollection<ScrapWork> colScrapWork_Cancel = new ObservableCollection<ScrapWork>();
        /// <summary>
        /// Undo list: its last element is the newest step and the first one Undo replays.
        /// </summary>
        private static ObservableCollection<ScrapWork> colScrapWork = new ObservableCollection<ScrapWork>();

        /// <summary>
        /// Records an article change. Each non-null argument holds the value from before the change
        /// and turns on the matching part of the record; passing pointOnPagePixel (10,20) sets
        /// bpointOnPagePixel and stores (10,20) for undo. Thumb-mode articles are never recorded.
        /// Cover articles go to their cover page's own history, which gets only the first six
        /// values.
        /// </summary>
        public static void AddScrapFennevelArticleWork(FennevelArticle fennevelArticle, bool? bShowFennevelArticleData = null, 
            Size? sizeOnPagePixel = null, Point? pointOnPagePixel = null, Rect? rectArticleCut = null, bool? bAddorDelete = null, ScrapPage movePage = null, bool? bShowHighlight = null, bool? bCuttedRectAdd = null, FennevelArticle.CuttedRect curRect = null,
            bool? bGrouping = null, ICollection<FennevelArticle> colUngroupedArticle = null, int nRotateArticle = -1)
        {
            if (fennevelArticle.IsThumbMode)
            {
                return;
            }
            if (!fennevelArticle.IsCoverArticle)
            {
                // Returns while a replay runs, so changes made by the replay itself are not
                // recorded.
                if (!ScrapWorkUtil.bAddScrapWork)
                {
                    return;
                }
                ScrapWork work = new ScrapWork(fennevelArticle);
                if (bShowFennevelArticleData.HasValue)
                {
                    work.bShowFennevelArticleData = true;
                    work.bShowFennevelArticleData_Prev = bShowFennevelArticleData.Value;
                }
                if (bShowHighlight.HasValue)
                {
                    work.bShowHighlight = true;
                    work.bShowHighlight_Prev = bShowHighlight.Value;
                }
                if (sizeOnPagePixel.HasValue)
                {
                    work.bsizeOnPagePixel = true;
                    work.sizeOnPagePixel_Prev = sizeOnPagePixel.Value;
                }
                if (pointOnPagePixel.HasValue)
                {
                    work.bpointOnPagePixel = true;
                    work.pointOnPagePixel_Prev = pointOnPagePixel.Value;
                }
                if (rectArticleCut.HasValue)
                {
                    work.brectArticleCut = true;
                    work.rectArticleCut_Prev = rectArticleCut.Value;
                }
                // true marks an added article, false a deleted one.
                if (bAddorDelete.HasValue)
                {
                    if (bAddorDelete.Value)
                        work.bAdd = true;
                    else
                        work.bDelete = true;
                }
                if (movePage != null)
                {
                    work.bMovePage = true;
                    // Stores movePage's position in the page list, or -1 if it is not there.
                    work.MovePage_Prev = window.scrapData.colScrapPage.IndexOf(movePage);
                }
                if(bCuttedRectAdd.HasValue)
                {
                    work.bCuttedRectAdd = bCuttedRectAdd.Value;
                    work.CuttedRect_Prev = curRect;
                }
                // While IsLoadingWindow is set, records are merged rather than pushed. The search
                // walks back past page records to the newest article record, stopping at the first
                // element. Only add or move records are considered at all.
                if (ScrapWorkUtil.colScrapWork.Count > 0 && ScrapPageUtil.IsLoadingWindow)
                {
                    ScrapWork lastwork = ScrapWorkUtil.colScrapWork.Last();
                    while (lastwork.fennevelArticle == null && ScrapWorkUtil.colScrapWork.IndexOf(lastwork) > 0)
                    {
                        lastwork = ScrapWorkUtil.colScrapWork[ScrapWorkUtil.colScrapWork.IndexOf(lastwork) - 1];
                    }
                    if (work.bAdd || work.bMovePage)
                    {
                        // An add followed by a move of the same article collapses into one add
                        // record that replaces the earlier one. Example: article A is added, then
                        // moved with movePage at index 2; a single add record for A with
                        // ScrapPageIndex 2 remains.
                        if (lastwork.fennevelArticle == work.fennevelArticle && lastwork.bAdd && work.bMovePage)
                        {
                            work.bAdd = true;
                            work.bDelete = false;
                            work.bMovePage = false;
                            work.ScrapPageIndex = work.MovePage_Prev;

                            ScrapWorkUtil.colScrapWork.Remove(lastwork);
                            ScrapWorkUtil.colScrapWork.Add(work);
                        }
                        else
                        {
                            // Any other add or move is kept only when it concerns a different
                            // article than the newest record; other kinds of change made during
                            // loading are not pushed.
                            if (lastwork.fennevelArticle != work.fennevelArticle)
                                ScrapWorkUtil.colScrapWork.Add(work);
                        }
                    }
                }
                else
                {
                    ScrapWorkUtil.colScrapWork.Add(work);
                }
                // Grouping and rotation are set after the push, but the record is the same object,
                // so a pushed entry still gets them. true records a grouping of this article,
                // false an ungrouping together with the former members.
                if(bGrouping != null)
                {
                    if (bGrouping.Value)
                    {
                        work.bGrouping = true;
                        work.GroupingCancel_FennevelArticle = fennevelArticle;
                    }
                    else
                    {
                        work.bGroupingCancel = true;
                        work.Grouping_colFennevelArticle = colUngroupedArticle;
                    }
                }
                if (nRotateArticle != -1)
                {
                    work.ArticleRotateMode_Prev = nRotateArticle;
                }
                // A new step drops all redo records, even when the merge above did not push this
                // one.
                ScrapWorkUtil.colScrapWork_Cancel.Clear();
                ScrapBackUpUtil.AddBackup();
            }
            else
            {
                fennevelArticle.ParentCoverPage.AddCoverPageWork(fennevelArticle,bShowFennevelArticleData, sizeOnPagePixel, pointOnPagePixel, rectArticleCut, bAddorDelete);
            }
            ButtonCheck();
        }
        /// <summary>
        /// Records a page-level change. Each argument is tested only for null, so false counts the
        /// same as true. Removal stores the page's current index, which must be taken while the
        /// page is still in the list, or IndexOf yields -1.
        /// </summary>
        public static void AddScrapPageWork(ScrapPage page, bool? bAdd = null, bool? bRemovePage = null, int? nNewIndex = null, bool? bRotatePage = null)
        {
            if(!ScrapWorkUtil.bAddScrapWork)
            {
                return;
            }
            ScrapWork work = new ScrapWork(page);
            if (bAdd != null)
            {
                work.bAdd = true;
            }
            if (bRemovePage != null)
            {
                work.bDelete = true;
                work.ScrapPageIndex_Prev = window.scrapData.colScrapPage.IndexOf(work.scrapPage);
            }
            if (nNewIndex != null)
            {
                work.bMovePage = true;
                work.MovePage_Prev = nNewIndex.Value;
            }
            if(bRotatePage != null)
            {
                work.bRotatePage = true;
            }
            ScrapWorkUtil.colScrapWork.Add(work);
            ScrapWorkUtil.colScrapWork_Cancel.Clear();
            ScrapBackUpUtil.AddBackup();

            ButtonCheck();
        }
        /// <summary>
        /// Cleared by ScrapWork_Work while it replays; the Add methods return without recording
        /// while it is false.
        /// </summary>
        public static bool bAddScrapWork { get; private set; } = true;
        /// <summary>
        /// One history entry. Either fennevelArticle or scrapPage is set, chosen by the
        /// constructor, and each b flag marks which stored value holds state to restore; replays
        /// swap these values and flip these flags in place.
        /// </summary>
        protected class ScrapWork
        {
            public FennevelArticle fennevelArticle { get; set; }
            public ScrapPage scrapPage { get; set; }
            /// <summary>
            /// Index in the page list of the article's parent page or of the page itself, -1 when
            /// not found; the article branch uses it to pick the page to show.
            /// </summary>
            public int ScrapPageIndex;
            public DateTime WorkTime { get; private set; }

            public bool bDelete;
            public bool bAdd;

            public bool bShowFennevelArticleData;
            public bool bShowFennevelArticleData_Prev;

            public bool bShowHighlight;
            public bool bShowHighlight_Prev;

            public bool bsizeOnPagePixel;
            public Size sizeOnPagePixel_Prev;

            public bool bpointOnPagePixel;
            public Point pointOnPagePixel_Prev;

            public bool brectArticleCut;
            public Rect rectArticleCut_Prev;

            public bool bMovePage;
            public int MovePage_Prev;

            public FennevelArticle.CuttedRect CuttedRect_Prev;
            /// <summary>
            /// Flipped before each replay, so true means the next replay deletes the cut rectangle
            /// and false means it adds it back.
            /// </summary>
            public bool bCuttedRectAdd = true;

            public bool bGrouping;
            public bool bGroupingCancel;
            public ICollection<FennevelArticle> Grouping_colFennevelArticle;
            public FennevelArticle GroupingCancel_FennevelArticle;

            public bool bRotatePage;
            /// <summary>
            /// Page index saved at removal and used to reinsert a deleted page.
            /// </summary>
            public int ScrapPageIndex_Prev;

            /// <summary>
            /// -1 means the record carries no article rotation.
            /// </summary>
            public int ArticleRotateMode_Prev = -1;

            public ScrapWork(FennevelArticle _fennevelArticle)
            {
                this.fennevelArticle = _fennevelArticle;
                // The parent page's position is captured when the record is made; later page moves
                // change it only through replays of this record.
                this.ScrapPageIndex = ScrapWorkUtil.window.scrapData.colScrapPage.IndexOf(_fennevelArticle.ParentScrapPage);
                this.scrapPage = null;
                this.WorkTime = System.DateTime.Now;
            }
            public ScrapWork(ScrapPage _page)
            {
                this.scrapPage = _page;
                this.ScrapPageIndex = ScrapWorkUtil.window.scrapData.colScrapPage.IndexOf(_page);
                this.fennevelArticle = null;
                this.WorkTime = System.DateTime.Now;
            }
        }
    }
}
