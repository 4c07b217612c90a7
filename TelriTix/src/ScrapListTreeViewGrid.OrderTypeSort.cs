using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TelriTix{
    
    
    /// <summary>
    /// ScrapListTreeViewGrid
    /// </summary>
    public partial class ScrapListTreeViewGrid : System.Windows.Controls.Grid, System.ComponentModel.INotifyPropertyChanged, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
        
        /// <summary>
        /// Regroups CurScrapGroup.colScrapArticle by up to three keys, then flattens the groups
        /// into a new collection that replaces it. For each level, type names the key and mode 0
        /// means ascending; any other mode means descending. Passing "" as type2 stops after one
        /// level, and "" as type3 stops after two. Example: type1 "매체명" with mode1 0, type2 "발행일시"
        /// with mode2 1, type3 "". Articles (X, d1), (Y, d2), (X, d3) with d3 &gt; d1 come out as
        /// X-d3, X-d1, Y-d2.
        /// </summary>
        private void ArticleListSortByOrderType(string type1, int mode1, string type2, int mode2, string type3, int mode3) {
            // Top-level groups in output order. Each group keeps all its articles in listArticle,
            // and the lower levels are built into its listGroup.
            List<ArticleOrderGroup> listGroup = new List<ArticleOrderGroup>();
            
            // Orders by the user's saved media list rather than by a sort key, so mode1 is not
            // used in this branch.
            if (type1 == "사용자 매체 순서") {
                // The setting is read again on every call, so a changed media order applies to the
                // next sort.
                INI iniWS = new INI("Setting", window.ui.strID);
                // The value is a '|'-separated list of media codes. Empty segments are dropped, so
                // "a||b" yields two codes. An empty setting yields none, and every article then
                // falls through to the ascending-by-name tail below.
                string[] mediaCodes = iniWS.GetString("Media", "Order").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                
                ObservableCollection<string> pressList = new ObservableCollection<string>();
                foreach (string mediaCode in mediaCodes) {
                    // Every listed code is looked up. Nothing here skips a code the lookup does
                    // not know, so the sort stops before the collection is touched.
                    string mediaName = mainWnd.MediaData.dicCodeMediaName[mediaCode];
                    pressList.Add(mediaName);
                }
                
                ObservableCollection<Article> articles = new ObservableCollection<Article>();
                // The outer loop over the saved list sets the group order; the inner loop keeps
                // the current collection order within one media. A name that appears twice in the
                // list adds its articles once per appearance.
                foreach (string mediaName in pressList) {
                    foreach (Article article in CurScrapGroup.colScrapArticle) {
                        if (article.strMediaData == mediaName) {
                            articles.Add(article);
                            bool found = false;
                            // Linear search for an existing group with the same name. Names are
                            // matched with ordinal string equality.
                            foreach (ArticleOrderGroup existingGroup in listGroup) {
                                if (existingGroup.GroupName == mediaName) {
                                    existingGroup.listArticle.Add(article);
                                    found = true;
                                    break;
                                }
                            }
                            if (found == false) {
                                ArticleOrderGroup gr = new ArticleOrderGroup(mediaName, type1);
                                gr.listArticle.Add(article);
                                listGroup.Add(gr);
                            }
                        }
                    }
                }

                // These are articles whose media matched no saved name. They are found through
                // IndexOf, which relies on Article's equality.
                List<Article> notInPressList = new List<Article>();
                foreach (Article article in CurScrapGroup.colScrapArticle) {
                    if (articles.IndexOf(article) == -1) {
                        notInPressList.Add(article);
                    }
                }

                // Unlisted media follow the listed ones, always in ascending name order whatever
                // mode1 says. OrderBy is stable, so articles with equal media keep their
                // collection order.
                notInPressList = notInPressList.OrderBy(a => a.strMediaData).ToList();

                foreach (Article article in notInPressList) {
                    bool found = false;
                    foreach (ArticleOrderGroup existingGroup in listGroup) {
                        if (existingGroup.GroupName == article.strMediaData) {
                            existingGroup.listArticle.Add(article);
                            found = true;
                            break;
                        }
                    }
                    if (found == false) {
                        ArticleOrderGroup gr = new ArticleOrderGroup(article.strMediaData, type1);
                        gr.listArticle.Add(article);
                        listGroup.Add(gr);
                    }
                }
            } else if (type1 == "제목") {
                // Sorts a copy and leaves colScrapArticle untouched until the final replacement.
                List<Article> articles = new List<Article>();
                foreach (Article article in CurScrapGroup.colScrapArticle) {
                    articles.Add(article);
                }

                // Mode 0 is ascending and any other value is descending. OrderBy and
                // OrderByDescending are stable, so equal titles keep their current collection
                // order.
                if (mode1 == 0) {
                    articles = articles.OrderBy(a => a.strTitle).ToList();
                } else {
                    articles = articles.OrderByDescending(a => a.strTitle).ToList();
                }

                // One group per distinct key. After the sort, equal keys are adjacent, so each
                // group collects one consecutive run. Example: sorted titles A, A, B give groups A
                // (2 articles) and B (1).
                foreach (Article article in articles) {
                    bool found = false;
                    foreach (ArticleOrderGroup existingGroup in listGroup) {
                        if (existingGroup.GroupName == article.strTitle) {
                            existingGroup.listArticle.Add(article);
                            found = true;
                            break;
                        }
                    }
                    if (found == false) {
                        ArticleOrderGroup gr = new ArticleOrderGroup(article.strTitle, type1);

                        gr.listArticle.Add(article);
                        listGroup.Add(gr);
                    }
                }
            } else if (type1 == "발행일시") {
                List<Article> articles = new List<Article>();
                foreach (Article article in CurScrapGroup.colScrapArticle) {
                    articles.Add(article);
                }

                // Dates are compared as text with the default string comparer. The result is
                // chronological only if strMediaDate uses a fixed-width, most-significant-first
                // format.
                if (mode1 == 0) {
                    articles = articles.OrderBy(a => a.strMediaDate).ToList();
                } else {
                    articles = articles.OrderByDescending(a => a.strMediaDate).ToList();
                }

                foreach (Article article in articles) {
                    bool found = false;
                    foreach (ArticleOrderGroup existingGroup in listGroup) {
                        if (existingGroup.GroupName == article.strMediaDate) {
                            existingGroup.listArticle.Add(article);
                            found = true;
                            break;
                        }
                    }
                    if (found == false) {
                        ArticleOrderGroup gr = new ArticleOrderGroup(article.strMediaDate, type1);

                        gr.listArticle.Add(article);
                        listGroup.Add(gr);
                    }
                }
            } else if (type1 == "매체명") {
                List<Article> articles = new List<Article>();
                foreach (Article article in CurScrapGroup.colScrapArticle) {
                    articles.Add(article);
                }

                if (mode1 == 0) {
                    articles = articles.OrderBy(a => a.strMediaData).ToList();
                } else {
                    articles = articles.OrderByDescending(a => a.strMediaData).ToList();
                }

                foreach (Article article in articles) {
                    bool found = false;
                    foreach (ArticleOrderGroup existingGroup in listGroup) {
                        if (existingGroup.GroupName == article.strMediaData) {
                            existingGroup.listArticle.Add(article);
                            found = true;
                            break;
                        }
                    }
                    if (found == false) {
                        ArticleOrderGroup gr = new ArticleOrderGroup(article.strMediaData, type1);

                        gr.listArticle.Add(article);
                        listGroup.Add(gr);
                    }
                }
            } else if (type1 == "지면정보") {
                List<Article> articles = new List<Article>();
                foreach (Article article in CurScrapGroup.colScrapArticle) {
                    articles.Add(article);
                }

                if (mode1 == 0) {
                    articles = articles.OrderBy(a => a.strPageName).ToList();
                } else {
                    articles = articles.OrderByDescending(a => a.strPageName).ToList();
                }

                foreach (Article article in articles) {
                    bool found = false;
                    foreach (ArticleOrderGroup existingGroup in listGroup) {
                        if (existingGroup.GroupName == article.strPageName) {
                            existingGroup.listArticle.Add(article);
                            found = true;
                            break;
                        }
                    }
                    if (found == false) {
                        ArticleOrderGroup gr = new ArticleOrderGroup(article.strPageName, type1);

                        gr.listArticle.Add(article);
                        listGroup.Add(gr);
                    }
                }
            } else if (type1 == "카테고리") {
                List<Article> articles = new List<Article>();
                foreach (Article article in CurScrapGroup.colScrapArticle) {
                    articles.Add(article);
                }

                if (mode1 == 0) {
                    articles = articles.OrderBy(a => a.strCategory).ToList();
                } else {
                    articles = articles.OrderByDescending(a => a.strCategory).ToList();
                }

                foreach (Article article in articles) {
                    bool found = false;
                    foreach (ArticleOrderGroup existingGroup in listGroup) {
                        if (existingGroup.GroupName == article.strCategory) {
                            existingGroup.listArticle.Add(article);
                            found = true;
                            break;
                        }
                    }
                    if (found == false) {
                        ArticleOrderGroup gr = new ArticleOrderGroup(article.strCategory, type1);

                        gr.listArticle.Add(article);
                        listGroup.Add(gr);
                    }
                }
            } else if (type1 == "기자명") {
                List<Article> articles = new List<Article>();
                foreach (Article article in CurScrapGroup.colScrapArticle) {
                    articles.Add(article);
                }

                if (mode1 == 0) {
                    articles = articles.OrderBy(a => a.strReporter).ToList();
                } else {
                    articles = articles.OrderByDescending(a => a.strReporter).ToList();
                }

                foreach (Article article in articles) {
                    bool found = false;
                    foreach (ArticleOrderGroup existingGroup in listGroup) {
                        if (existingGroup.GroupName == article.strReporter) {
                            existingGroup.listArticle.Add(article);
                            found = true;
                            break;
                        }
                    }
                    if (found == false) {
                        ArticleOrderGroup gr = new ArticleOrderGroup(article.strReporter, type1);

                        gr.listArticle.Add(article);
                        listGroup.Add(gr);
                    }
                }
            }
            // If type1 matches none of the names above, listGroup stays empty, and every exit
            // below then replaces the collection with an empty one. With type2 empty, the output
            // is the top-level groups concatenated in order.
            if (type2 == "") {   // 정렬 종료
                ObservableCollection<Article> finallySortList = new ObservableCollection<Article>();                
                foreach (ArticleOrderGroup gr in listGroup) {
                    foreach (Article article in gr.listArticle) {
                        finallySortList.Add(article);
                    }
                }
                
                // Clearing empties the old instance for anything still holding it. It does not
                // affect finallySortList, which is a separate collection that already holds every
                // article.
                this.CurScrapGroup.colScrapArticle.Clear();
                this.CurScrapGroup.colScrapArticle = finallySortList;
                
                return;
            }
            
            // 2차 정렬
            if (type2 == "사용자 매체 순서") {
                INI iniWS = new INI("Setting", window.ui.strID);
                string[] mediaCodes = iniWS.GetString("Media", "Order").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                ObservableCollection<string> pressList = new ObservableCollection<string>();
                foreach (string mediaCode in mediaCodes) {
                    string mediaName = mainWnd.MediaData.dicCodeMediaName[mediaCode];
                    pressList.Add(mediaName);
                }

                // The saved list is read once and reused for every top-level group. Each group
                // only regroups its own articles, so top-level order is kept.
                foreach (ArticleOrderGroup group in listGroup) {
                    ObservableCollection<Article> articles = new ObservableCollection<Article>();
                    foreach (string mediaName in pressList) {
                        foreach (Article article in group.listArticle) {
                            if (article.strMediaData == mediaName) {
                                articles.Add(article);
                                bool found = false;
                                foreach (ArticleOrderGroup group1 in group.listGroup) {
                                    if (group1.GroupName == mediaName) {
                                        group1.listArticle.Add(article);
                                        found = true;
                                        break;
                                    }
                                }
                                if (found == false) {
                                    ArticleOrderGroup gr = new ArticleOrderGroup(mediaName, type2);
                                    gr.listArticle.Add(article);
                                    group.listGroup.Add(gr);
                                }
                            }
                        }
                    }

                    // Computed per top-level group: these are the articles of this group whose
                    // media is not in the saved list.
                    List<Article> notInPress = new List<Article>();
                    foreach (Article article in group.listArticle) {
                        if (articles.IndexOf(article) == -1) {
                            notInPress.Add(article);
                        }
                    }

                    // Ascending by media name regardless of mode2, and stable for ties.
                    notInPress = notInPress.OrderBy(a => a.strMediaData).ToList();

                    foreach (Article article in notInPress) {
                        bool found = false;
                        foreach (ArticleOrderGroup group1 in group.listGroup) {
                            if (group1.GroupName == article.strMediaData) {
                                group1.listArticle.Add(article);
                                found = true;
                                break;
                            }
                        }
                        if (found == false) {
                            ArticleOrderGroup gr = new ArticleOrderGroup(article.strMediaData, type2);
                            gr.listArticle.Add(article);
                            group.listGroup.Add(gr);
                        }
                    }
                }
            } else {
                // The key is checked inside the loop per group. If type2 matches no name, every
                // group.listGroup stays empty, and the flatten below then produces an empty
                // collection.
                foreach (ArticleOrderGroup group in listGroup) {
                    if (type2 == "제목") {
                        List<Article> articles = new List<Article>();
                        foreach (Article article in group.listArticle) {
                            articles.Add(article);
                        }

                        if (mode2 == 0) {
                            articles = articles.OrderBy(a => a.strTitle).ToList();
                        } else {
                            articles = articles.OrderByDescending(a => a.strTitle).ToList();
                        }

                        foreach (Article article in articles) {
                            bool found = false;
                            foreach (ArticleOrderGroup group1 in group.listGroup) {
                                if (group1.GroupName == article.strTitle) {
                                    group1.listArticle.Add(article);
                                    found = true;
                                    break;
                                }
                            }
                            if (found == false) {
                                ArticleOrderGroup gr = new ArticleOrderGroup(article.strTitle, type2);

                                gr.listArticle.Add(article);
                                group.listGroup.Add(gr);
                            }
                        }
                    } else if (type2 == "발행일시") {
                        List<Article> articles = new List<Article>();
                        foreach (Article article in group.listArticle) {
                            articles.Add(article);
                        }

                        if (mode2 == 0) {
                            articles = articles.OrderBy(a => a.strMediaDate).ToList();
                        } else {
                            articles = articles.OrderByDescending(a => a.strMediaDate).ToList();
                        }

                        foreach (Article article in articles) {
                            bool found = false;
                            foreach (ArticleOrderGroup group1 in group.listGroup) {
                                if (group1.GroupName == article.strMediaDate) {
                                    group1.listArticle.Add(article);
                                    found = true;
                                    break;
                                }
                            }
                            if (found == false) {
                                ArticleOrderGroup gr = new ArticleOrderGroup(article.strMediaDate, type2);

                                gr.listArticle.Add(article);
                                group.listGroup.Add(gr);
                            }
                        }
                    } else if (type2 == "매체명") {
                        List<Article> articles = new List<Article>();
                        foreach (Article article in group.listArticle) {
                            articles.Add(article);
                        }

                        if (mode2 == 0) {
                            articles = articles.OrderBy(a => a.strMediaData).ToList();
                        } else {
                            articles = articles.OrderByDescending(a => a.strMediaData).ToList();
                        }

                        foreach (Article article in articles) {
                            bool found = false;
                            foreach (ArticleOrderGroup group1 in group.listGroup) {
                                if (group1.GroupName == article.strMediaData) {
                                    group1.listArticle.Add(article);
                                    found = true;
                                    break;
                                }
                            }
                            if (found == false) {
                                ArticleOrderGroup gr = new ArticleOrderGroup(article.strMediaData, type2);

                                gr.listArticle.Add(article);
                                group.listGroup.Add(gr);
                            }
                        }
                    } else if (type2 == "지면정보") {
                        List<Article> articles = new List<Article>();
                        foreach (Article article in group.listArticle) {
                            articles.Add(article);
                        }

                        if (mode2 == 0) {
                            articles = articles.OrderBy(a => a.strPageName).ToList();
                        } else {
                            articles = articles.OrderByDescending(a => a.strPageName).ToList();
                        }

                        foreach (Article article in articles) {
                            bool found = false;
                            foreach (ArticleOrderGroup group1 in group.listGroup) {
                                if (group1.GroupName == article.strPageName) {
                                    group1.listArticle.Add(article);
                                    found = true;
                                    break;
                                }
                            }
                            if (found == false) {
                                ArticleOrderGroup gr = new ArticleOrderGroup(article.strPageName, type2);

                                gr.listArticle.Add(article);
                                group.listGroup.Add(gr);
                            }
                        }
                    } else if (type2 == "카테고리") {
                        List<Article> articles = new List<Article>();
                        foreach (Article article in group.listArticle) {
                            articles.Add(article);
                        }

                        if (mode2 == 0) {
                            articles = articles.OrderBy(a => a.strCategory).ToList();
                        } else {
                            articles = articles.OrderByDescending(a => a.strCategory).ToList();
                        }

                        foreach (Article article in articles) {
                            bool found = false;
                            foreach (ArticleOrderGroup group1 in group.listGroup) {
                                if (group1.GroupName == article.strCategory) {
                                    group1.listArticle.Add(article);
                                    found = true;
                                    break;
                                }
                            }
                            if (found == false) {
                                ArticleOrderGroup gr = new ArticleOrderGroup(article.strCategory, type2);

                                gr.listArticle.Add(article);
                                group.listGroup.Add(gr);
                            }
                        }
                    } else if (type2 == "기자명") {
                        List<Article> articles = new List<Article>();
                        foreach (Article article in group.listArticle) {
                            articles.Add(article);
                        }

                        if (mode2 == 0) {
                            articles = articles.OrderBy(a => a.strReporter).ToList();
                        } else {
                            articles = articles.OrderByDescending(a => a.strReporter).ToList();
                        }

                        foreach (Article article in articles) {
                            bool found = false;
                            foreach (ArticleOrderGroup group1 in group.listGroup) {
                                if (group1.GroupName == article.strReporter) {
                                    group1.listArticle.Add(article);
                                    found = true;
                                    break;
                                }
                            }
                            if (found == false) {
                                ArticleOrderGroup gr = new ArticleOrderGroup(article.strReporter, type2);

                                gr.listArticle.Add(article);
                                group.listGroup.Add(gr);
                            }
                        }
                    }
                }
            }


            // Reads only group.listGroup, so an article reaches the output only through a
            // second-level group. With type3 empty, the output is the second-level groups in
            // order, inside their top-level groups.
            if (type3 == "") {   // 정렬 종료
                ObservableCollection<Article> finallySortList = new ObservableCollection<Article>();
                foreach (ArticleOrderGroup group in listGroup) {
                    foreach (ArticleOrderGroup group1 in group.listGroup) {
                        foreach (Article article in group1.listArticle) {
                            finallySortList.Add(article);
                        }
                    }
                }

                // The old instance is emptied before the new collection is assigned. This is the
                // same as the single-level exit.
                this.CurScrapGroup.colScrapArticle.Clear();
                this.CurScrapGroup.colScrapArticle = finallySortList;
                
                return;
            }
            
            // 3차 정렬
            if (type3 == "사용자 매체 순서") {
                INI iniWS = new INI("Setting", window.ui.strID);
                string[] mediaCodes = iniWS.GetString("Media", "Order").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                ObservableCollection<string> pressList = new ObservableCollection<string>();
                foreach (string mediaCode in mediaCodes) {
                    string mediaName = mainWnd.MediaData.dicCodeMediaName[mediaCode];
                    pressList.Add(mediaName);
                }

                // The saved media list is read once and shared by all second-level groups.
                // Articles never move across a higher-level boundary.
                foreach (ArticleOrderGroup group in listGroup) {
                    foreach (ArticleOrderGroup group1 in group.listGroup) {
                        ObservableCollection<Article> articles = new ObservableCollection<Article>();
                        foreach (string mediaName in pressList) {
                            foreach (Article article in group1.listArticle) {
                                if (article.strMediaData == mediaName) {
                                    articles.Add(article);
                                    bool found = false;
                                    foreach (ArticleOrderGroup group2 in group1.listGroup) {
                                        if (group2.GroupName == mediaName) {
                                            group2.listArticle.Add(article);
                                            found = true;
                                            break;
                                        }
                                    }
                                    if (found == false) {
                                        ArticleOrderGroup gr = new ArticleOrderGroup(mediaName, type2);
                                        gr.listArticle.Add(article);
                                        group1.listGroup.Add(gr);
                                    }
                                }
                            }
                        }

                        List<Article> notInPress = new List<Article>();
                        foreach (Article article in group1.listArticle) {
                            if (articles.IndexOf(article) == -1) {
                                notInPress.Add(article);
                            }
                        }

                        // Unlisted media at this level are also always ascending by name, whatever
                        // mode3 says.
                        notInPress = notInPress.OrderBy(a => a.strMediaData).ToList();

                        foreach (Article article in notInPress) {
                            bool found = false;
                            foreach (ArticleOrderGroup group2 in group1.listGroup) {
                                if (group2.GroupName == article.strMediaData) {
                                    group2.listArticle.Add(article);
                                    found = true;
                                    break;
                                }
                            }
                            if (found == false) {
                                ArticleOrderGroup gr = new ArticleOrderGroup(article.strMediaData, type2);
                                gr.listArticle.Add(article);
                                group1.listGroup.Add(gr);
                            }
                        }
                    }
                }
            } else {
                // If type3 matches no name, every group1.listGroup stays empty, and the final
                // flatten produces an empty collection.
                foreach (ArticleOrderGroup group in listGroup) {
                    foreach (ArticleOrderGroup group1 in group.listGroup) {
                        if (type3 == "제목") {
                            List<Article> articles = new List<Article>();
                            foreach (Article article in group1.listArticle) {
                                articles.Add(article);
                            }

                            // Mode 0 is ascending and any other value is descending. The sort is
                            // stable within the second-level group.
                            if (mode3 == 0) {
                                articles = articles.OrderBy(a => a.strTitle).ToList();
                            } else {
                                articles = articles.OrderByDescending(a => a.strTitle).ToList();
                            }

                            foreach (Article article in articles) {
                                bool found = false;
                                foreach (ArticleOrderGroup group2 in group1.listGroup) {
                                    if (group2.GroupName == article.strTitle) {
                                        group2.listArticle.Add(article);
                                        found = true;
                                        break;
                                    }
                                }
                                if (found == false) {
                                    ArticleOrderGroup gr = new ArticleOrderGroup(article.strTitle, type2);

                                    gr.listArticle.Add(article);
                                    group1.listGroup.Add(gr);
                                }
                            }
                        } else if (type3 == "발행일시") {
                            List<Article> articles = new List<Article>();
                            foreach (Article article in group1.listArticle) {
                                articles.Add(article);
                            }

                            if (mode3 == 0) {
                                articles = articles.OrderBy(a => a.strMediaDate).ToList();
                            } else {
                                articles = articles.OrderByDescending(a => a.strMediaDate).ToList();
                            }

                            foreach (Article article in articles) {
                                bool found = false;
                                foreach (ArticleOrderGroup group2 in group1.listGroup) {
                                    if (group2.GroupName == article.strMediaDate) {
                                        group2.listArticle.Add(article);
                                        found = true;
                                        break;
                                    }
                                }
                                if (found == false) {
                                    ArticleOrderGroup gr = new ArticleOrderGroup(article.strMediaDate, type2);

                                    gr.listArticle.Add(article);
                                    group1.listGroup.Add(gr);
                                }
                            }
                        } else if (type3 == "매체명") {
                            List<Article> articles = new List<Article>();
                            foreach (Article article in group1.listArticle) {
                                articles.Add(article);
                            }

                            if (mode3 == 0) {
                                articles = articles.OrderBy(a => a.strMediaData).ToList();
                            } else {
                                articles = articles.OrderByDescending(a => a.strMediaData).ToList();
                            }

                            foreach (Article article in articles) {
                                bool found = false;
                                foreach (ArticleOrderGroup group2 in group1.listGroup) {
                                    if (group2.GroupName == article.strMediaData) {
                                        group2.listArticle.Add(article);
                                        found = true;
                                        break;
                                    }
                                }
                                if (found == false) {
                                    ArticleOrderGroup gr = new ArticleOrderGroup(article.strMediaData, type2);

                                    gr.listArticle.Add(article);
                                    group1.listGroup.Add(gr);
                                }
                            }
                        } else if (type3 == "지면정보") {
                            List<Article> articles = new List<Article>();
                            foreach (Article article in group1.listArticle) {
                                articles.Add(article);
                            }

                            if (mode3 == 0) {
                                articles = articles.OrderBy(a => a.strPageName).ToList();
                            } else {
                                articles = articles.OrderByDescending(a => a.strPageName).ToList();
                            }

                            foreach (Article article in articles) {
                                bool found = false;
                                foreach (ArticleOrderGroup group2 in group1.listGroup) {
                                    if (group2.GroupName == article.strPageName) {
                                        group2.listArticle.Add(article);
                                        found = true;
                                        break;
                                    }
                                }
                                if (found == false) {
                                    ArticleOrderGroup gr = new ArticleOrderGroup(article.strPageName, type2);

                                    gr.listArticle.Add(article);
                                    group1.listGroup.Add(gr);
                                }
                            }
                        } else if (type3 == "카테고리") {
                            List<Article> articles = new List<Article>();
                            foreach (Article article in group1.listArticle) {
                                articles.Add(article);
                            }

                            if (mode3 == 0) {
                                articles = articles.OrderBy(a => a.strCategory).ToList();
                            } else {
                                articles = articles.OrderByDescending(a => a.strCategory).ToList();
                            }

                            foreach (Article article in articles) {
                                bool found = false;
                                foreach (ArticleOrderGroup group2 in group1.listGroup) {
                                    if (group2.GroupName == article.strCategory) {
                                        group2.listArticle.Add(article);
                                        found = true;
                                        break;
                                    }
                                }
                                if (found == false) {
                                    ArticleOrderGroup gr = new ArticleOrderGroup(article.strCategory, type2);

                                    gr.listArticle.Add(article);
                                    group1.listGroup.Add(gr);
                                }
                            }
                        } else if (type3 == "기자명") {
                            List<Article> articles = new List<Article>();
                            foreach (Article article in group1.listArticle) {
                                articles.Add(article);
                            }

                            if (mode3 == 0) {
                                articles = articles.OrderBy(a => a.strReporter).ToList();
                            } else {
                                articles = articles.OrderByDescending(a => a.strReporter).ToList();
                            }

                            foreach (Article article in articles) {
                                bool found = false;
                                foreach (ArticleOrderGroup group2 in group1.listGroup) {
                                    if (group2.GroupName == article.strReporter) {
                                        group2.listArticle.Add(article);
                                        found = true;
                                        break;
                                    }
                                }
                                if (found == false) {
                                    ArticleOrderGroup gr = new ArticleOrderGroup(article.strReporter, type2);

                                    gr.listArticle.Add(article);
                                    group1.listGroup.Add(gr);
                                }
                            }
                        }
                    }
                }
            }
            
            // Only the innermost groups' listArticle is read. The articles also held in the outer
            // groups' listArticle are not added again, so each article appears once.
            ObservableCollection<Article> sortedList = new ObservableCollection<Article>();
            foreach (ArticleOrderGroup group in listGroup) {
                foreach (ArticleOrderGroup group1 in group.listGroup) {
                    foreach (ArticleOrderGroup group2 in group1.listGroup) {
                        foreach (Article article in group2.listArticle) {
                            sortedList.Add(article);
                        }
                    }
                }
            }

            // Replaced with a new collection rather than reordered in place. Anything holding the
            // old instance sees it emptied.
            this.CurScrapGroup.colScrapArticle.Clear();
            this.CurScrapGroup.colScrapArticle = sortedList;
        }
    }
}
