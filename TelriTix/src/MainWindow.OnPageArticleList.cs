/*
 * Handles the on-page list of articles and headings in the main window: dragging entries to merge
 * or reorder them across scrap pages, column setup, selection, key handling and opening the
 * heading dialog. Headings are entries with bIsSubtitle whose se_subtitle holds da_parent and
 * da_child links to neighbouring entries, forming a chain that the drop handler walks and
 * rewrites. The drop handler sorts the dragged entries into groups. It then either appends them
 * after the last page or splits and rearranges pages around the drop target through ScrapPageUtil,
 * with bIsLoading raised while it works. Oc_redata_CollectionChanged is attached only to a
 * temporary copy of the list and rebuilds heading links after a move in that copy.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using static TelriTix.ScrapPageUtil;

namespace TelriTix
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        #region 대제목 / 소제목[컨텍스트매뉴 컨트롤] 이벤트
        //컨텍스트 합치기 수직[하]
        private void lvOnPageArticleListView_Drop_1(object sender, DragEventArgs e)
        {
            // Any exception in the drop logic is written to Trace and swallowed, so page changes
            // made before the failure stay in place.
            try
            {
                // Declared as null first so that the lambda body can call itself recursively.
                Func<FennevelArticle, bool, FennevelArticle> navigate_action = null;
                // Walks from x through consecutive entries that have se_subtitle, following
                // da_parent when bUp is true and da_child otherwise. It returns the first entry
                // without se_subtitle or, if the chain ends, the last heading reached. Example:
                // A(heading) -> B(heading) -> C(article) walked downward from A gives C, from C
                // gives C itself, and null input gives null.
                navigate_action = (x, bUp) =>
                        {
                            FennevelArticle cy = null;
                            if (x != null)
                            {
                                if (x.se_subtitle != null)
                                {
                                    if (bUp)
                                    {
                                        cy = navigate_action(x.se_subtitle.da_parent, bUp);
                                    }
                                    else
                                    {
                                        cy = navigate_action(x.se_subtitle.da_child, bUp);
                                    }
                                }
                                if (cy == null)
                                {
                                    cy = x;
                                }
                            }
                            return cy;
                        };
                // Takes the upward and downward chain ends of x, dropping x itself and any entry
                // without a page. With bUp it picks the one whose page index sorts first,
                // otherwise the one that sorts last, and it returns null when neither side
                // qualifies.
                Func<FennevelArticle, bool, FennevelArticle> get_nearstarea = (x, bUp) =>
                {
                    //가장 가까운 구역 찾기
                    List<FennevelArticle> near = new List<FennevelArticle>();
                    var t_da_left = navigate_action(x, true);
                    if (t_da_left != null)
                    {
                        if (!x.Equals(t_da_left))
                        {
                            near.Add(t_da_left);
                        }
                    }
                    var t_da_right = navigate_action(x, false);
                    if (t_da_right != null)
                    {
                        if (!x.Equals(t_da_right))
                        {
                            near.Add(t_da_right);
                        }
                    }
                    FennevelArticle ret_da = null;
                    if (bUp)
                    {
                        ret_da = near.Where(z => z.ParentScrapPage != null).OrderBy(z => z.ParentScrapPage.index).FirstOrDefault();
                    }
                    else
                    {
                        ret_da = near.Where(z => z.ParentScrapPage != null).OrderBy(z => z.ParentScrapPage.index).LastOrDefault();
                    }
                    return ret_da;
                };
                // Returns the same two chain ends as get_nearstarea, upward first then downward,
                // keeping both; Last() on the result therefore picks the downward end when both
                // exist.
                Func<FennevelArticle, List<FennevelArticle>> get_cthrough_da = (x) =>
                {
                    List<FennevelArticle> lst_tda = new List<FennevelArticle>();
                    var t_da_left = navigate_action(x, true);
                    if (t_da_left != null)
                    {
                        if (!x.Equals(t_da_left))
                        {
                            lst_tda.Add(t_da_left);
                        }
                    }
                    var t_da_right = navigate_action(x, false);
                    if (t_da_right != null)
                    {
                        if (!x.Equals(t_da_right))
                        {
                            lst_tda.Add(t_da_right);
                        }
                    }
                    return lst_tda.Where(z => z.ParentScrapPage != null).ToList();
                };
                //아이템 이동, 통합.
                if (!dragMgr_lvOnPageArticleListView.isDragInProgress)
                {
                    // A drop not started by dragMgr_lvOnPageArticleListView is accepted as a move
                    // but changes nothing except clearing the guide canvas.
                    e.Effects = DragDropEffects.Move;
                    e.Handled = true;
                    cv_guide.Children.Clear();
                    return;
                }
                // Stays None only if an exception reaches the catch; each return path below sets
                // Move.
                e.Effects = DragDropEffects.None;
                //드롭한 위치 아이템
                FennevelArticle da_pos_item = (e.OriginalSource as FrameworkElement).DataContext as FennevelArticle;
                //드래그 아이템 수집
                SortedDictionary<int, FennevelArticle> inf = e.Data.GetData(typeof(SortedDictionary<int, FennevelArticle>)) as SortedDictionary<int, FennevelArticle>;
                // The dragged entries arrive as a SortedDictionary keyed by int, and its values
                // are copied in key order. da_pos_item is null when the drop lands on empty space,
                // which selects the append branch below.
                List<FennevelArticle> listMove = new List<FennevelArticle>();
                foreach (FennevelArticle da in inf.Values)
                {
                    listMove.Add(da);
                }
                if (da_pos_item != null)
                {
                    // Dropping onto one of the dragged entries does nothing.
                    if (listMove.Contains(da_pos_item))
                    {
                        e.Effects = DragDropEffects.Move;
                        e.Handled = true;
                        cv_guide.Children.Clear();
                        return;
                    }
                }
                //소제목 순서로 정렬하자.
                listMove.Sort(new FennevelArticleParentPageIndexComparer());
                // Suppresses handlers that check bIsLoading while pages are rebuilt. It is reset
                // before the returns below.
                bIsLoading = true;
                /// 아이템 리스트 정렬.
                List<KeyValuePair<FennevelArticle, bool>> k_v_pairs = listMove.Select(x => new KeyValuePair<FennevelArticle, bool>(x,
                 scrapData.colOnScrapPageArticle.Where(z =>
                   (!x.bIsSubtitle && !z.bIsSubtitle && z.ParentScrapPage.index.Equals(x.ParentScrapPage.index)) || (x.bIsSubtitle)
                 ).Count() == listMove.Where(z =>
                 (!x.bIsSubtitle && !z.bIsSubtitle && z.ParentScrapPage.index.Equals(x.ParentScrapPage.index)) || (x.bIsSubtitle)
                ).Count())).ToList();
                // k_v_pairs marks an article true when every on-page article of its page is being
                // dragged, meaning the whole page moves. For a heading the filters match
                // everything, so its flag is true only when the entire list is dragged, and the
                // numbering ignores it. The numbering gives headings -2 and articles of partly
                // dragged pages -1. The first article of each wholly dragged page gets 0 and later
                // ones 1, 2 and so on; the Where drops those because they travel with their page.
                int index = 0;
                FennevelArticle pre_da = null;
                // Example: page 3 fully dragged with a, b, c and page 5 partly dragged with d give
                // a=0, b=1, c=2, d=-1, so k_v_articles holds a(0) and d(-1). index and pre_da are
                // shared across calls, so articles of one page must be adjacent in listMove for
                // the reset on a page change to group them.
                List<KeyValuePair<FennevelArticle, int>> k_v_articles = k_v_pairs
                    .Select(x =>
                    {
                        // The post-increment turns -2 into -1, so the next article resets index to
                        // 0.
                        if (x.Key.bIsSubtitle)
                        {
                            index = -2;
                        }
                        else
                        {
                            if (index.Equals(-1))
                            {
                                index = 0;
                            }
                            // A partial-page article gets -1; after the increment index is 0, so
                            // the next article starts fresh.
                            if (!x.Value)
                            {
                                index = -1;
                            }
                            else if (pre_da != null)
                            {
                                if (!pre_da.ParentScrapPage.index.Equals(x.Key.ParentScrapPage.index))
                                {
                                    index = 0;
                                }
                            }
                            pre_da = x.Key;
                        }
                        return new KeyValuePair<FennevelArticle, int>(x.Key, index++);
                    })
                    .Where(x => x.Value <= 0).ToList();
                //합치기 시작
                //이동 대상이 여러 페이지에 걸쳐 있는지 확인
                bool bCountup = k_v_articles.Where(x => x.Key.ParentScrapPage != null).Select(x => x.Key.ParentScrapPage.index).Distinct().Count().Equals(1) ? false : true;
                // bCountup is false only when the kept entries that have a page all share one page
                // index; when it is true, each partly moved article is given a new page instead of
                // sharing one. listDas is a snapshot of the article list taken before any page
                // changes, and it is passed to every LinkingSubs call.
                List<FennevelArticle> listDas = scrapData.colOnScrapPageArticleWOSubtitle.ToList();
                // With no drop target, the entries are appended after the last page.
                if (da_pos_item == null)
                {
                    //대상
                    ScrapPage targetPage = scrapData.colScrapPage.LastOrDefault();
                    // A heading can be appended only on its own: one heading together with
                    // anything else, or more than one heading, cancels the drop before anything
                    // changes.
                    if ((k_v_articles.Count(x => x.Key.bIsSubtitle).Equals(1) && !k_v_articles.Count.Equals(1))
                        || k_v_articles.Count(x => x.Key.bIsSubtitle) > 1)
                    {
                        bIsLoading = false;
                        e.Effects = DragDropEffects.Move;
                        e.Handled = true;
                        cv_guide.Children.Clear();
                        return;
                    }
                   
                    foreach (var da_pair in k_v_articles)
                    {
                        // Headings and partial-page articles are unlinked one by one. For a whole
                        // page (Value 0), each of its articles in listDas is unlinked, last first,
                        // with link_da_list growing so that each call sees the articles already
                        // processed.
                        if (!da_pair.Value.Equals(0))
                        {
                            da_pair.Key.LinkingSubs(null, !dragMgr_lvOnPageArticleListView.bIsDown, listDas);
                        }
                        else
                        {
                            List<FennevelArticle> link_da_list = new List<FennevelArticle>();
                            foreach (var t_da in listDas.Intersect(da_pair.Key.ParentScrapPage.colScrapArticle).Reverse().ToList())
                            {
                                t_da.LinkingSubs(null, !dragMgr_lvOnPageArticleListView.bIsDown, listDas, link_da_list);
                                link_da_list.Add(t_da);
                            }
                        }
                        // Hooks the moved entry under the last heading that has no child yet, so
                        // the heading chain continues to it.
                        var dah_lst = scrapData.colOnScrapPageArticle.LastOrDefault(x => x.bIsSubtitle && x.se_subtitle.da_child == null);
                        if (dah_lst != null)
                        {
                            dah_lst.se_subtitle.da_child = da_pair.Key;
                        }
                        // A moved heading becomes the tail of the list. Its parent is the last
                        // other entry and it has no child.
                        if (da_pair.Key.bIsSubtitle)
                        {
                            da_pair.Key.se_subtitle.da_parent = scrapData.colOnScrapPageArticle.LastOrDefault(x => !x.Equals(da_pair.Key));
                            da_pair.Key.se_subtitle.da_child = null;
                        }
                        if (!da_pair.Key.bIsSubtitle)
                        {
                            // Recomputed for each entry as the last page other than the entry's
                            // own, so an entry already on the last page is moved to the page
                            // before it.
                            targetPage = scrapData.colScrapPage.Where(x => !x.Equals(da_pair.Key.ParentScrapPage)).LastOrDefault();
                            if (targetPage != null)
                            {
                                // A whole page moves as a unit. The first partial article, or
                                // every one when bCountup, gets a new page inserted at
                                // targetPage's index. Otherwise the article joins targetPage.
                                if (da_pair.Value.Equals(0))
                                {
                                    ScrapPageUtil.MoveScrapPages_Temp(new List<ScrapPage>() { da_pair.Key.ParentScrapPage }, targetPage, false, false, false);
                                }
                                else if (k_v_articles.IndexOf(da_pair).Equals(0) || bCountup)
                                {
                                    ScrapPage new_target_pg = ScrapPageUtil.InsertScrapPage(int.Parse(targetPage.index));
                                    ScrapPageUtil.MovePageArticle(new_target_pg, da_pair.Key);
                                    targetPage = new_target_pg;
                                }
                                else
                                {
                                    ScrapPageUtil.MovePageArticle(targetPage, da_pair.Key);
                                }
                            }
                        }
                    }
                    // Rebinds the list to the live collection before bIsLoading is cleared.
                    lvOnPageArticleListView.ItemsSource = scrapData.colOnScrapPageArticle;
                    bIsLoading = false;
                    e.Effects = DragDropEffects.Move;
                    e.Handled = true;
                    cv_guide.Children.Clear();
                    return;
                }
                else
                {
                    //대상
                    ScrapPage targetPage = da_pos_item.ParentScrapPage;
                    // True only for the first non-heading entry handled below; together with the
                    // drag direction it forms the first flag passed to MoveScrapPages_Temp.
                    bool bIsBreakLoop = true;
                    //가시 컬렉션
                    ObservableCollection<FennevelArticle> oc_redata = new ObservableCollection<FennevelArticle>(scrapData.colOnScrapPageArticle);
                    // The copy lets headings be reordered with ObservableCollection.Move without
                    // touching scrapData. The handler rewrites the se_subtitle links from the
                    // copy's new order, and only those links carry over.
                    oc_redata.CollectionChanged += Oc_redata_CollectionChanged;
                    //기존 대상 아이템기준 반대방향의 값을 갖는 아이템[예, 상이면 하를 대상 착출]
                    int idx_target = -1;
                    // 드롭 대상 기준 아이템(반대방향)을 찾아 드롭할것인지.
                    var target_barticle = get_nearstarea(da_pos_item, !dragMgr_lvOnPageArticleListView.bIsDown);
                    //드롭 대상 여부
                    //현재 드롭 대상이 없는경우에 드롭다운 대상 지역에 아이템이 있다면 드롭이동의 대상을 드롭다운에 할당
                    if (targetPage == null && target_barticle != null)
                    {
                        // Dropping onto an entry with no ParentScrapPage borrows the page and
                        // position of the nearest chain end opposite the drag direction.
                        targetPage = target_barticle.ParentScrapPage;
                        idx_target = scrapData.colOnScrapPageArticleWOSubtitle.IndexOf(target_barticle);
                    }
                    // Otherwise the drop item's own position among the articles is the reference;
                    // it stays -1 if the drop item is not in that list.
                    if (idx_target.Equals(-1))
                    {
                        idx_target = scrapData.colOnScrapPageArticleWOSubtitle.IndexOf(da_pos_item);
                    }
                    // Records each dragged article's position before anything moves, keyed by
                    // strGUID. Add throws on a repeated GUID, which ends in the catch.
                    Dictionary<string, int> dtin = new Dictionary<string, int>();
                    foreach (var val in k_v_articles)
                    {
                        if (!val.Key.bIsSubtitle)
                        {
                            dtin.Add(val.Key.strGUID, scrapData.colOnScrapPageArticleWOSubtitle.IndexOf(val.Key));
                        }
                    }
                    // Counts pages created by the split below; a nonzero value is passed as the
                    // second flag of MoveScrapPages_Temp.
                    int cntpage = 0;
                    if (targetPage != null)
                    {
                        // The target page is split only when it holds more than one article and no
                        // heading is being dragged.
                        if (targetPage.colScrapArticle.Count() > 1)
                        {
                            if (k_v_articles.Count(x => x.Key.bIsSubtitle).Equals(0))
                            {
                                List<KeyValuePair<FennevelArticle, int>> outs = new List<KeyValuePair<FennevelArticle, int>>();
                                FennevelArticle operationDa = da_pos_item;
                                if (target_barticle == null)
                                {
                                    // Collects the article at idx_target and every later article
                                    // on the same page.
                                    if (!idx_target.Equals(-1))
                                    {
                                        //기준 아래를 자른다.
                                        for (int i = idx_target; i < scrapData.colOnScrapPageArticleWOSubtitle.Count; i++)
                                        {
                                            if (scrapData.colOnScrapPageArticleWOSubtitle[idx_target].ParentScrapPage.index.Equals(scrapData.colOnScrapPageArticleWOSubtitle[i].ParentScrapPage.index))
                                            {
                                                outs.Add(new KeyValuePair<FennevelArticle, int>(scrapData.colOnScrapPageArticleWOSubtitle[i], i));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    //드롭 대상 기준 아이템(반대방향)의 하방 아이템에 합쳐야 합니다.
                                    operationDa = get_cthrough_da(da_pos_item).Last();
                                    // target_barticle came from the same chain ends, so
                                    // get_cthrough_da returns at least one entry here. The cut
                                    // starts at the position of that entry.
                                    int t_idx = scrapData.colOnScrapPageArticleWOSubtitle.IndexOf(operationDa);
                                    //기준 아래를 자른다.
                                    for (int i = t_idx; i < scrapData.colOnScrapPageArticleWOSubtitle.Count; i++)
                                    {
                                        if (operationDa.ParentScrapPage.index.Equals(scrapData.colOnScrapPageArticleWOSubtitle[i].ParentScrapPage.index))
                                        {
                                            outs.Add(new KeyValuePair<FennevelArticle, int>(scrapData.colOnScrapPageArticleWOSubtitle[i], i));
                                        }
                                    }
                                }
                                // Dragged articles are left out of the split, and the rest keep
                                // their list order.
                                outs = outs.Where(x => listMove.Count(z => z.Equals(x.Key)).Equals(0)).OrderBy(x => x.Value).ToList();
                                if (outs.Count != 0)
                                {
                                    //대상 페이지가 하나일경우는 분류 할 필요가 없습니다.
                                    if (outs.Select(x => x.Key.ParentScrapPage.index).Distinct().First().Equals(targetPage.index))
                                    {
                                        // Splits only when the cut rows belong to targetPage and
                                        // the drop item is a heading or not the first article of
                                        // its page. Example: page 4 holds a, b, c and the drop
                                        // lands on b, so b and c move to a page made by
                                        // InsertScrapPage(4); a drop on a leaves the page whole.
                                        if (da_pos_item.bIsSubtitle || listDas.Where(x => x.ParentScrapPage.index.Equals(targetPage.index)).ToList().IndexOf(da_pos_item) > 0)
                                        {
                                            ScrapPage new_target_pg = ScrapPageUtil.InsertScrapPage(int.Parse(targetPage.index));
                                            targetPage = new_target_pg;
                                            foreach (var ss in outs)
                                            {
                                                ScrapPageUtil.MovePageArticle(new_target_pg, ss.Key);
                                            }
                                            cntpage++;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The second pass applies the moves in k_v_articles order.
                    foreach (var ss in k_v_articles)
                    {
                        if (ss.Value.Equals(-2))
                        {
                            // A heading is moved within the copy to sit directly above the drop
                            // item, and the -1 covers the shift caused by removing it first.
                            // Example: [H, a, b, c] with the drop on c (index 3) calls Move(0, 2),
                            // giving [a, b, H, c], and the Move event relinks H between b and c.
                            int t_idx = oc_redata.IndexOf(da_pos_item);
                            oc_redata.Move(oc_redata.IndexOf(ss.Key), oc_redata.IndexOf(ss.Key) < t_idx ? t_idx - 1 : t_idx);
                        }
                        else
                        {
                            // Position and nearest chain end are recomputed for each entry,
                            // because earlier moves and relinks change both.
                            idx_target = scrapData.colOnScrapPageArticleWOSubtitle.IndexOf(da_pos_item);
                            target_barticle = get_nearstarea(da_pos_item, !dragMgr_lvOnPageArticleListView.bIsDown);
                            if (idx_target.Equals(-1))
                            {
                                idx_target = scrapData.colOnScrapPageArticleWOSubtitle.IndexOf(target_barticle);
                            }
                            // Largest distance from idx_target to any dragged article's original
                            // position. dtin has at least one entry here, since this branch
                            // handles a non-heading. When the drop item is a heading, a distance
                            // of 0 skips the page moves below.
                            int max_idx_args = dtin.Values.Max(x => Math.Abs(x - idx_target));
                            if (ss.Value.Equals(0))
                            {
                                // Chains the drop item to the page's articles taken last first.
                                // Each article is unlinked, then the previous entry is linked to
                                // it, so da_pos_item links to the last article, that one to the
                                // one before it, and so on.
                                FennevelArticle da = da_pos_item;
                                List<FennevelArticle> t_lst_da = new List<FennevelArticle>();
                                foreach (var t_da in listDas.Intersect(ss.Key.ParentScrapPage.colScrapArticle).Reverse().ToList())
                                {
                                    t_da.LinkingSubs(null, !dragMgr_lvOnPageArticleListView.bIsDown, listDas, t_lst_da);
                                    da.LinkingSubs(t_da, !dragMgr_lvOnPageArticleListView.bIsDown, listDas);
                                    da = t_da;
                                    t_lst_da.Add(t_da);
                                }
                                if (!da_pos_item.bIsSubtitle || max_idx_args > 0)
                                {
                                    // The first flag is set only for the first non-heading entry
                                    // of an upward drag, the second after a split, and the third
                                    // when the drop borrowed a chain end.
                                    List<ScrapPage> lsp = new List<ScrapPage>();
                                    lsp.Add(ss.Key.ParentScrapPage);
                                    //이동 요청
                                    ScrapPageUtil.MoveScrapPages_Temp(lsp, targetPage, !dragMgr_lvOnPageArticleListView.bIsDown && bIsBreakLoop, !cntpage.Equals(0), target_barticle != null);
                                }
                                // The next whole page is moved relative to this one.
                                targetPage = ss.Key.ParentScrapPage;
                            }
                            else
                            {
                                // The new page position is the borrowed chain end's page index,
                                // otherwise one below the drop item's page index (page "4" gives
                                // 3). Index "0" yields -1, which skips the page change, though the
                                // links are still updated.
                                int insert_idx = -1;
                                if (target_barticle != null)
                                {
                                    insert_idx = int.Parse(target_barticle.ParentScrapPage.index);
                                }
                                else
                                {
                                    insert_idx = int.Parse(da_pos_item.ParentScrapPage.index) - 1;
                                }
                                // The article is unlinked, then linked from the drop item.
                                ss.Key.LinkingSubs(null, !dragMgr_lvOnPageArticleListView.bIsDown, listDas);
                                da_pos_item.LinkingSubs(ss.Key, !dragMgr_lvOnPageArticleListView.bIsDown, listDas);
                                if (!insert_idx.Equals(-1) && (!da_pos_item.bIsSubtitle || max_idx_args > 0))
                                {
                                    // The first kept entry, or every one when bCountup, gets its
                                    // own inserted page; later ones join targetPage as set by the
                                    // earlier steps.
                                    if (k_v_articles.IndexOf(ss).Equals(0) || bCountup)
                                    {
                                        ScrapPage new_target_pg = ScrapPageUtil.InsertScrapPage(insert_idx);
                                        ScrapPageUtil.MovePageArticle(new_target_pg, ss.Key);
                                        targetPage = new_target_pg;
                                    }
                                    else
                                    {
                                        ScrapPageUtil.MovePageArticle(targetPage, ss.Key);
                                    }
                                }
                            }
                            // Cleared after the first non-heading entry, so only that entry can
                            // raise the first move flag.
                            bIsBreakLoop = false;
                        }
                    }
                    // Written only for drops onto an item.
                    Log4NetUtil.ActionLogWriteToFile("E-035-M-0011");
                    lvOnPageArticleListView.ItemsSource = scrapData.colOnScrapPageArticle;
                    bIsLoading = false;
                    e.Effects = DragDropEffects.Move;
                    e.Handled = true;
                    cv_guide.Children.Clear();
                    return;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds every heading's links from the order of the moved collection. The forward pass
        /// sets da_parent to the entry before it and the backward pass sets da_child to the entry
        /// after it, with null at either end. Example: [a, H, b] gives H parent a and child b. Add,
        /// Remove and other actions are ignored.
        /// </summary>
        private void Oc_redata_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action.Equals(NotifyCollectionChangedAction.Move))
            {
                //대제목 연계
                List<FennevelArticle> lst_da = (sender as ObservableCollection<FennevelArticle>).ToList();
                FennevelArticle pt = null;
                for (int i = 0; i < lst_da.Count; i++)
                {
                    if (lst_da[i].se_subtitle != null)
                    {
                        lst_da[i].se_subtitle.da_parent = pt;
                    }
                    pt = lst_da[i];
                }
                pt = null;
                for (int i = lst_da.Count - 1; i >= 0; i--)
                {
                    if (lst_da[i].se_subtitle != null)
                    {
                        lst_da[i].se_subtitle.da_child = pt;
                    }
                    pt = lst_da[i];
                }
            }
        }

        // 대제목 소제목 리스트 컬럼 초기화.
        private void lvOnPageArticleListView_Loaded(object sender, RoutedEventArgs e)
        {
            ListView lv = sender as System.Windows.Controls.ListView;
            if (lv != null)
            {
                GridView gv = lv.View as GridView;
                if (gv != null)
                {
                    // Both calls use the same column layout keys; only the last argument differs,
                    // depending on whether user media categories are enabled.
                    if (setting.bEnableUserMediaCategory)
                    {
                        ListViewColumnUtil.ColumnInit(gv, "lvScrapLayerFennevelArticleListColumn", "lvScrapLayerFennevelArticleListColumnWidth", "serial");
                    }
                    else
                    {
                        ListViewColumnUtil.ColumnInit(gv, "lvScrapLayerFennevelArticleListColumn", "lvScrapLayerFennevelArticleListColumnWidth", "매체구분◆serial");
                    }
                }
            }
        }

        // 대제목 소제목 선택된 아이템 변경시. 
        private void lvOnPageArticleListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only selections that add an item go on, and only for entries that belong to a page.
            if (e.AddedItems.Count == 0)
            {
                return;
            }
            FennevelArticle s_DA = lvOnPageArticleListView.SelectedItem as FennevelArticle;
            if (s_DA == null)
            {
                return;
            }
            if (s_DA.ParentScrapPage == null)
            {
                return;
            }
            Log4NetUtil.ActionLogWriteToFile("E-035-M-0008");
            // The edit page follows the selection only while one of the editors is visible, and
            // the article opens only when the article view is also shown.
            if (ScrapPageUtil.IsVisibleSingleEditor || ScrapPageUtil.IsVisibleMultiEditor)
            {
                //현재 페이지 단일편집 오픈
                ScrapPageUtil.CurrentEditPage = s_DA.ParentScrapPage;
                if (articleViewGrid.IsVisible)
                {
                    articleViewGrid.OpenArticle(s_DA.ParentArticle, nMode);
                }
            }
        }

        // 대제목 소제목 리스트에서 키눌림 처리
        private void lvOnPageArticleListView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter opens the selected entry's article when the article view is hidden and the
            // article mode is one of those listed; cover and page-template entries are marked
            // handled without opening. Other Enter cases go to base.OnKeyDown, and keys other than
            // Enter and Delete are not touched.
            if (e.Key == Key.Return)
            {
                if (lvOnPageArticleListView.SelectedItem != null)
                {
                    if (!articleViewGrid.IsVisible)
                    {
                        FennevelArticle da = lvOnPageArticleListView.SelectedItem as FennevelArticle;
                        if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle ||
                            da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle ||
                            da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle ||
                            da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle ||
                            da.ParentArticle.nArticleMode == ArticleMode.ImageArticle ||
                            da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle ||
                            da.ParentArticle.nArticleMode == ArticleMode.AefCompatibleArticle)
                        {
                            Article a = da.ParentArticle;
                            if (!da.IsCoverArticle && !da.IsPageTemplateArticle)
                            {
                                articleViewGrid.OpenArticle(a, nMode);
                            }
                            e.Handled = true;
                        }
                        else
                        {
                            base.OnKeyDown(e);
                        }
                    }
                    else
                    {
                        base.OnKeyDown(e);
                    }
                }
                else
                {
                    base.OnKeyDown(e);
                }
            }
            else if (e.Key == Key.Delete)
            {
                if (lvOnPageArticleListView.SelectedItems.Count > 0)
                {
                    // The selection is copied so the delete does not iterate SelectedItems while
                    // that collection may change.
                    List<FennevelArticle> lstGeted = new List<FennevelArticle>();
                    foreach (FennevelArticle da in lvOnPageArticleListView.SelectedItems)
                    {
                        lstGeted.Add(da);
                    }
                    ScrapPageUtil.OnPageFennevelArticleList_Delete(lstGeted);
                }
                base.OnKeyDown(e);
            }
        }

        // 대제목, 소제목 삽입
        public void AddSubtitle()
        {
            // The Windows Forms mouse position is in device pixels; TransformFromDevice converts
            // it to WPF units so that the dialog lands at the cursor under display scaling.
            System.Drawing.Point p = System.Windows.Forms.Control.MousePosition;

            System.Windows.Media.Matrix m = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice;
            Point wpfPoint = m.Transform(new Point(p.X, p.Y));
            SubtitleSetWindow_List sswl = new SubtitleSetWindow_List(this, lvOnPageArticleListView);
            // The dialog is placed 50 left of and 80 above the cursor. If its bottom plus a 50
            // margin passes the bottom of the virtual screen, it is lifted so its bottom sits 50
            // above that edge. Example: screen bottom 1080, Top 1000, Height 200 give 1000 - (1000
            // + 200 - 1080 + 50) = 830, with the bottom at 1030.
            sswl.Left = wpfPoint.X - 50;
            sswl.Top = wpfPoint.Y - 80;
            if (SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight < sswl.Top + sswl.Height + 50)
            {
                sswl.Top = sswl.Top - (sswl.Top + sswl.Height - (SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight) + 50);
            }
            // If a top-level window with this title already exists, the new dialog, which is
            // created before this check, is not shown.
            if (!WpfCustomFileDialog.NativeMethods.FindWindow(null, "대제목/소제목 설정").Equals(IntPtr.Zero))
            {
                return;
            }
            sswl.Show();
        }
        #endregion //대제목 / 소제목[컨텍스트매뉴 컨트롤] 이벤트
    }
}
