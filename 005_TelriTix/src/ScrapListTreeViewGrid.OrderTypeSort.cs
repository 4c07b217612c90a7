using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TelriTix{
    
    
    /// <summary>
    /// ScrapListTreeViewGrid
    /// </summary>
    public partial class ScrapListTreeViewGrid : System.Windows.Controls.Grid, System.ComponentModel.INotifyPropertyChanged, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
        
        private void ArticleListSortByOrderType(string type1, int mode1, string type2, int mode2, string type3, int mode3) {
            List<ArticleOrderGroup> listGroup = new List<ArticleOrderGroup>();
            
            if (type1 == "사용자 매체 순서") {
                INI iniWS = new INI("Setting", window.ui.strID);
                string[] median = iniWS.GetString("Media", "Order").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                
                ObservableCollection<string> pressList = new ObservableCollection<string>();
                foreach (string median1 in median) {
                    string pressed = mainWnd.MediaData.dicCodeMediaName[median1];
                    pressList.Add(pressed);
                }
                
                ObservableCollection<Article> sample = new ObservableCollection<Article>();
                foreach (string pressed2 in pressList) {
                    foreach (Article sample1 in CurScrapGroup.colScrapArticle) {
                        if (sample1.strMediaData == pressed2) {
                            sample.Add(sample1);
                            bool flag = false;
                            foreach (ArticleOrderGroup listGroup1 in listGroup) {
                                if (listGroup1.GroupName == pressed2) {
                                    listGroup1.listArticle.Add(sample1);
                                    flag = true;
                                    break;
                                }
                            }
                            if (flag == false) {
                                ArticleOrderGroup gr = new ArticleOrderGroup(pressed2, type1);
                                gr.listArticle.Add(sample1);
                                listGroup.Add(gr);
                            }
                        }
                    }
                }

                List<Article> notInPressList = new List<Article>();
                foreach (Article sample1 in CurScrapGroup.colScrapArticle) {
                    if (sample.IndexOf(sample1) == -1) {
                        notInPressList.Add(sample1);
                    }
                }

                notInPressList = notInPressList.OrderBy(a => a.strMediaData).ToList();

                foreach (Article sample1 in notInPressList) {
                    bool flag = false;
                    foreach (ArticleOrderGroup listGroup1 in listGroup) {
                        if (listGroup1.GroupName == sample1.strMediaData) {
                            listGroup1.listArticle.Add(sample1);
                            flag = true;
                            break;
                        }
                    }
                    if (flag == false) {
                        ArticleOrderGroup gr = new ArticleOrderGroup(sample1.strMediaData, type1);
                        gr.listArticle.Add(sample1);
                        listGroup.Add(gr);
                    }
                }
            } else if (type1 == "제목") {
                List<Article> sample = new List<Article>();
                foreach (Article sample1 in CurScrapGroup.colScrapArticle) {
                    sample.Add(sample1);
                }

                if (mode1 == 0) {
                    sample = sample.OrderBy(a => a.strTitle).ToList();
                } else {
                    sample = sample.OrderByDescending(a => a.strTitle).ToList();
                }

                foreach (Article sample1 in sample) {
                    bool flag = false;
                    foreach (ArticleOrderGroup listGroup1 in listGroup) {
                        if (listGroup1.GroupName == sample1.strTitle) {
                            listGroup1.listArticle.Add(sample1);
                            flag = true;
                            break;
                        }
                    }
                    if (flag == false) {
                        ArticleOrderGroup gr = new ArticleOrderGroup(sample1.strTitle, type1);

                        gr.listArticle.Add(sample1);
                        listGroup.Add(gr);
                    }
                }
            } else if (type1 == "발행일시") {
                List<Article> sample = new List<Article>();
                foreach (Article sample1 in CurScrapGroup.colScrapArticle) {
                    sample.Add(sample1);
                }

                if (mode1 == 0) {
                    sample = sample.OrderBy(a => a.strMediaDate).ToList();
                } else {
                    sample = sample.OrderByDescending(a => a.strMediaDate).ToList();
                }

                foreach (Article sample1 in sample) {
                    bool flag = false;
                    foreach (ArticleOrderGroup listGroup1 in listGroup) {
                        if (listGroup1.GroupName == sample1.strMediaDate) {
                            listGroup1.listArticle.Add(sample1);
                            flag = true;
                            break;
                        }
                    }
                    if (flag == false) {
                        ArticleOrderGroup gr = new ArticleOrderGroup(sample1.strMediaDate, type1);

                        gr.listArticle.Add(sample1);
                        listGroup.Add(gr);
                    }
                }
            } else if (type1 == "매체명") {
                List<Article> sample = new List<Article>();
                foreach (Article sample1 in CurScrapGroup.colScrapArticle) {
                    sample.Add(sample1);
                }

                if (mode1 == 0) {
                    sample = sample.OrderBy(a => a.strMediaData).ToList();
                } else {
                    sample = sample.OrderByDescending(a => a.strMediaData).ToList();
                }

                foreach (Article sample1 in sample) {
                    bool flag = false;
                    foreach (ArticleOrderGroup listGroup1 in listGroup) {
                        if (listGroup1.GroupName == sample1.strMediaData) {
                            listGroup1.listArticle.Add(sample1);
                            flag = true;
                            break;
                        }
                    }
                    if (flag == false) {
                        ArticleOrderGroup gr = new ArticleOrderGroup(sample1.strMediaData, type1);

                        gr.listArticle.Add(sample1);
                        listGroup.Add(gr);
                    }
                }
            } else if (type1 == "지면정보") {
                List<Article> sample = new List<Article>();
                foreach (Article sample1 in CurScrapGroup.colScrapArticle) {
                    sample.Add(sample1);
                }

                if (mode1 == 0) {
                    sample = sample.OrderBy(a => a.strPageName).ToList();
                } else {
                    sample = sample.OrderByDescending(a => a.strPageName).ToList();
                }

                foreach (Article sample1 in sample) {
                    bool flag = false;
                    foreach (ArticleOrderGroup listGroup1 in listGroup) {
                        if (listGroup1.GroupName == sample1.strPageName) {
                            listGroup1.listArticle.Add(sample1);
                            flag = true;
                            break;
                        }
                    }
                    if (flag == false) {
                        ArticleOrderGroup gr = new ArticleOrderGroup(sample1.strPageName, type1);

                        gr.listArticle.Add(sample1);
                        listGroup.Add(gr);
                    }
                }
            } else if (type1 == "카테고리") {
                List<Article> sample = new List<Article>();
                foreach (Article sample1 in CurScrapGroup.colScrapArticle) {
                    sample.Add(sample1);
                }

                if (mode1 == 0) {
                    sample = sample.OrderBy(a => a.strCategory).ToList();
                } else {
                    sample = sample.OrderByDescending(a => a.strCategory).ToList();
                }

                foreach (Article sample1 in sample) {
                    bool flag = false;
                    foreach (ArticleOrderGroup listGroup1 in listGroup) {
                        if (listGroup1.GroupName == sample1.strCategory) {
                            listGroup1.listArticle.Add(sample1);
                            flag = true;
                            break;
                        }
                    }
                    if (flag == false) {
                        ArticleOrderGroup gr = new ArticleOrderGroup(sample1.strCategory, type1);

                        gr.listArticle.Add(sample1);
                        listGroup.Add(gr);
                    }
                }
            } else if (type1 == "기자명") {
                List<Article> sample = new List<Article>();
                foreach (Article sample1 in CurScrapGroup.colScrapArticle) {
                    sample.Add(sample1);
                }

                if (mode1 == 0) {
                    sample = sample.OrderBy(a => a.strReporter).ToList();
                } else {
                    sample = sample.OrderByDescending(a => a.strReporter).ToList();
                }

                foreach (Article sample1 in sample) {
                    bool flag = false;
                    foreach (ArticleOrderGroup listGroup1 in listGroup) {
                        if (listGroup1.GroupName == sample1.strReporter) {
                            listGroup1.listArticle.Add(sample1);
                            flag = true;
                            break;
                        }
                    }
                    if (flag == false) {
                        ArticleOrderGroup gr = new ArticleOrderGroup(sample1.strReporter, type1);

                        gr.listArticle.Add(sample1);
                        listGroup.Add(gr);
                    }
                }
            }
            if (type2 == "") {   // 정렬 종료
                ObservableCollection<Article> finallySortList = new ObservableCollection<Article>();                
                foreach (ArticleOrderGroup gr in listGroup) {
                    foreach (Article sample1 in gr.listArticle) {
                        finallySortList.Add(sample1);
                    }
                }
                
                this.CurScrapGroup.colScrapArticle.Clear();
                this.CurScrapGroup.colScrapArticle = finallySortList;
                
                return;
            }
            
            // 2차 정렬
            if (type2 == "사용자 매체 순서") {
                INI iniWS = new INI("Setting", window.ui.strID);
                string[] median = iniWS.GetString("Media", "Order").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                ObservableCollection<string> pressList = new ObservableCollection<string>();
                foreach (string median1 in median) {
                    string pressed = mainWnd.MediaData.dicCodeMediaName[median1];
                    pressList.Add(pressed);
                }

                foreach (ArticleOrderGroup group in listGroup) {
                    ObservableCollection<Article> sample = new ObservableCollection<Article>();
                    foreach (string pressed in pressList) {
                        foreach (Article sample1 in group.listArticle) {
                            if (sample1.strMediaData == pressed) {
                                sample.Add(sample1);
                                bool flag = false;
                                foreach (ArticleOrderGroup group1 in group.listGroup) {
                                    if (group1.GroupName == pressed) {
                                        group1.listArticle.Add(sample1);
                                        flag = true;
                                        break;
                                    }
                                }
                                if (flag == false) {
                                    ArticleOrderGroup gr = new ArticleOrderGroup(pressed, type2);
                                    gr.listArticle.Add(sample1);
                                    group.listGroup.Add(gr);
                                }
                            }
                        }
                    }

                    List<Article> notInPress = new List<Article>();
                    foreach (Article sample1 in group.listArticle) {
                        if (sample.IndexOf(sample1) == -1) {
                            notInPress.Add(sample1);
                        }
                    }

                    notInPress = notInPress.OrderBy(a => a.strMediaData).ToList();

                    foreach (Article sample1 in notInPress) {
                        bool flag = false;
                        foreach (ArticleOrderGroup group1 in group.listGroup) {
                            if (group1.GroupName == sample1.strMediaData) {
                                group1.listArticle.Add(sample1);
                                flag = true;
                                break;
                            }
                        }
                        if (flag == false) {
                            ArticleOrderGroup gr = new ArticleOrderGroup(sample1.strMediaData, type2);
                            gr.listArticle.Add(sample1);
                            group.listGroup.Add(gr);
                        }
                    }
                }
            } else {
                foreach (ArticleOrderGroup group in listGroup) {
                    if (type2 == "제목") {
                        List<Article> sample = new List<Article>();
                        foreach (Article sample1 in group.listArticle) {
                            sample.Add(sample1);
                        }

                        if (mode2 == 0) {
                            sample = sample.OrderBy(a => a.strTitle).ToList();
                        } else {
                            sample = sample.OrderByDescending(a => a.strTitle).ToList();
                        }

                        foreach (Article sample1 in sample) {
                            bool flag = false;
                            foreach (ArticleOrderGroup group1 in group.listGroup) {
                                if (group1.GroupName == sample1.strTitle) {
                                    group1.listArticle.Add(sample1);
                                    flag = true;
                                    break;
                                }
                            }
                            if (flag == false) {
                                ArticleOrderGroup gr = new ArticleOrderGroup(sample1.strTitle, type2);

                                gr.listArticle.Add(sample1);
                                group.listGroup.Add(gr);
                            }
                        }
                    } else if (type2 == "발행일시") {
                        List<Article> sample = new List<Article>();
                        foreach (Article sample1 in group.listArticle) {
                            sample.Add(sample1);
                        }

                        if (mode2 == 0) {
                            sample = sample.OrderBy(a => a.strMediaDate).ToList();
                        } else {
                            sample = sample.OrderByDescending(a => a.strMediaDate).ToList();
                        }

                        foreach (Article sample1 in sample) {
                            bool flag = false;
                            foreach (ArticleOrderGroup group1 in group.listGroup) {
                                if (group1.GroupName == sample1.strMediaDate) {
                                    group1.listArticle.Add(sample1);
                                    flag = true;
                                    break;
                                }
                            }
                            if (flag == false) {
                                ArticleOrderGroup gr = new ArticleOrderGroup(sample1.strMediaDate, type2);

                                gr.listArticle.Add(sample1);
                                group.listGroup.Add(gr);
                            }
                        }
                    } else if (type2 == "매체명") {
                        List<Article> sample = new List<Article>();
                        foreach (Article sample1 in group.listArticle) {
                            sample.Add(sample1);
                        }

                        if (mode2 == 0) {
                            sample = sample.OrderBy(a => a.strMediaData).ToList();
                        } else {
                            sample = sample.OrderByDescending(a => a.strMediaData).ToList();
                        }

                        foreach (Article sample1 in sample) {
                            bool flag = false;
                            foreach (ArticleOrderGroup group1 in group.listGroup) {
                                if (group1.GroupName == sample1.strMediaData) {
                                    group1.listArticle.Add(sample1);
                                    flag = true;
                                    break;
                                }
                            }
                            if (flag == false) {
                                ArticleOrderGroup gr = new ArticleOrderGroup(sample1.strMediaData, type2);

                                gr.listArticle.Add(sample1);
                                group.listGroup.Add(gr);
                            }
                        }
                    } else if (type2 == "지면정보") {
                        List<Article> sample = new List<Article>();
                        foreach (Article sample1 in group.listArticle) {
                            sample.Add(sample1);
                        }

                        if (mode2 == 0) {
                            sample = sample.OrderBy(a => a.strPageName).ToList();
                        } else {
                            sample = sample.OrderByDescending(a => a.strPageName).ToList();
                        }

                        foreach (Article sample1 in sample) {
                            bool flag = false;
                            foreach (ArticleOrderGroup group1 in group.listGroup) {
                                if (group1.GroupName == sample1.strPageName) {
                                    group1.listArticle.Add(sample1);
                                    flag = true;
                                    break;
                                }
                            }
                            if (flag == false) {
                                ArticleOrderGroup gr = new ArticleOrderGroup(sample1.strPageName, type2);

                                gr.listArticle.Add(sample1);
                                group.listGroup.Add(gr);
                            }
                        }
                    } else if (type2 == "카테고리") {
                        List<Article> sample = new List<Article>();
                        foreach (Article sample1 in group.listArticle) {
                            sample.Add(sample1);
                        }

                        if (mode2 == 0) {
                            sample = sample.OrderBy(a => a.strCategory).ToList();
                        } else {
                            sample = sample.OrderByDescending(a => a.strCategory).ToList();
                        }

                        foreach (Article sample1 in sample) {
                            bool flag = false;
                            foreach (ArticleOrderGroup group1 in group.listGroup) {
                                if (group1.GroupName == sample1.strCategory) {
                                    group1.listArticle.Add(sample1);
                                    flag = true;
                                    break;
                                }
                            }
                            if (flag == false) {
                                ArticleOrderGroup gr = new ArticleOrderGroup(sample1.strCategory, type2);

                                gr.listArticle.Add(sample1);
                                group.listGroup.Add(gr);
                            }
                        }
                    } else if (type2 == "기자명") {
                        List<Article> sample = new List<Article>();
                        foreach (Article sample1 in group.listArticle) {
                            sample.Add(sample1);
                        }

                        if (mode2 == 0) {
                            sample = sample.OrderBy(a => a.strReporter).ToList();
                        } else {
                            sample = sample.OrderByDescending(a => a.strReporter).ToList();
                        }

                        foreach (Article sample1 in sample) {
                            bool flag = false;
                            foreach (ArticleOrderGroup group1 in group.listGroup) {
                                if (group1.GroupName == sample1.strReporter) {
                                    group1.listArticle.Add(sample1);
                                    flag = true;
                                    break;
                                }
                            }
                            if (flag == false) {
                                ArticleOrderGroup gr = new ArticleOrderGroup(sample1.strReporter, type2);

                                gr.listArticle.Add(sample1);
                                group.listGroup.Add(gr);
                            }
                        }
                    }
                }
            }


            if (type3 == "") {   // 정렬 종료
                ObservableCollection<Article> finallySortList = new ObservableCollection<Article>();
                foreach (ArticleOrderGroup group in listGroup) {
                    foreach (ArticleOrderGroup group1 in group.listGroup) {
                        foreach (Article sample1 in group1.listArticle) {
                            finallySortList.Add(sample1);
                        }
                    }
                }

                this.CurScrapGroup.colScrapArticle.Clear();
                this.CurScrapGroup.colScrapArticle = finallySortList;
                
                return;
            }
            
            // 3차 정렬
            if (type3 == "사용자 매체 순서") {
                INI iniWS = new INI("Setting", window.ui.strID);
                string[] median = iniWS.GetString("Media", "Order").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                ObservableCollection<string> pressList = new ObservableCollection<string>();
                foreach (string median1 in median) {
                    string pressed = mainWnd.MediaData.dicCodeMediaName[median1];
                    pressList.Add(pressed);
                }

                foreach (ArticleOrderGroup group in listGroup) {
                    foreach (ArticleOrderGroup group1 in group.listGroup) {
                        ObservableCollection<Article> sample = new ObservableCollection<Article>();
                        foreach (string pressed in pressList) {
                            foreach (Article sample1 in group1.listArticle) {
                                if (sample1.strMediaData == pressed) {
                                    sample.Add(sample1);
                                    bool flag = false;
                                    foreach (ArticleOrderGroup group2 in group1.listGroup) {
                                        if (group2.GroupName == pressed) {
                                            group2.listArticle.Add(sample1);
                                            flag = true;
                                            break;
                                        }
                                    }
                                    if (flag == false) {
                                        ArticleOrderGroup gr = new ArticleOrderGroup(pressed, type2);
                                        gr.listArticle.Add(sample1);
                                        group1.listGroup.Add(gr);
                                    }
                                }
                            }
                        }

                        List<Article> notInPress = new List<Article>();
                        foreach (Article sample1 in group1.listArticle) {
                            if (sample.IndexOf(sample1) == -1) {
                                notInPress.Add(sample1);
                            }
                        }

                        notInPress = notInPress.OrderBy(a => a.strMediaData).ToList();

                        foreach (Article sample1 in notInPress) {
                            bool flag = false;
                            foreach (ArticleOrderGroup group2 in group1.listGroup) {
                                if (group2.GroupName == sample1.strMediaData) {
                                    group2.listArticle.Add(sample1);
                                    flag = true;
                                    break;
                                }
                            }
                            if (flag == false) {
                                ArticleOrderGroup gr = new ArticleOrderGroup(sample1.strMediaData, type2);
                                gr.listArticle.Add(sample1);
                                group1.listGroup.Add(gr);
                            }
                        }
                    }
                }
            } else {
                foreach (ArticleOrderGroup group in listGroup) {
                    foreach (ArticleOrderGroup group1 in group.listGroup) {
                        if (type3 == "제목") {
                            List<Article> sample = new List<Article>();
                            foreach (Article sample1 in group1.listArticle) {
                                sample.Add(sample1);
                            }

                            if (mode3 == 0) {
                                sample = sample.OrderBy(a => a.strTitle).ToList();
                            } else {
                                sample = sample.OrderByDescending(a => a.strTitle).ToList();
                            }

                            foreach (Article sample1 in sample) {
                                bool flag = false;
                                foreach (ArticleOrderGroup group2 in group1.listGroup) {
                                    if (group2.GroupName == sample1.strTitle) {
                                        group2.listArticle.Add(sample1);
                                        flag = true;
                                        break;
                                    }
                                }
                                if (flag == false) {
                                    ArticleOrderGroup gr = new ArticleOrderGroup(sample1.strTitle, type2);

                                    gr.listArticle.Add(sample1);
                                    group1.listGroup.Add(gr);
                                }
                            }
                        } else if (type3 == "발행일시") {
                            List<Article> sample = new List<Article>();
                            foreach (Article sample1 in group1.listArticle) {
                                sample.Add(sample1);
                            }

                            if (mode3 == 0) {
                                sample = sample.OrderBy(a => a.strMediaDate).ToList();
                            } else {
                                sample = sample.OrderByDescending(a => a.strMediaDate).ToList();
                            }

                            foreach (Article sample1 in sample) {
                                bool flag = false;
                                foreach (ArticleOrderGroup group2 in group1.listGroup) {
                                    if (group2.GroupName == sample1.strMediaDate) {
                                        group2.listArticle.Add(sample1);
                                        flag = true;
                                        break;
                                    }
                                }
                                if (flag == false) {
                                    ArticleOrderGroup gr = new ArticleOrderGroup(sample1.strMediaDate, type2);

                                    gr.listArticle.Add(sample1);
                                    group1.listGroup.Add(gr);
                                }
                            }
                        } else if (type3 == "매체명") {
                            List<Article> sample = new List<Article>();
                            foreach (Article sample1 in group1.listArticle) {
                                sample.Add(sample1);
                            }

                            if (mode3 == 0) {
                                sample = sample.OrderBy(a => a.strMediaData).ToList();
                            } else {
                                sample = sample.OrderByDescending(a => a.strMediaData).ToList();
                            }

                            foreach (Article sample1 in sample) {
                                bool flag = false;
                                foreach (ArticleOrderGroup group2 in group1.listGroup) {
                                    if (group2.GroupName == sample1.strMediaData) {
                                        group2.listArticle.Add(sample1);
                                        flag = true;
                                        break;
                                    }
                                }
                                if (flag == false) {
                                    ArticleOrderGroup gr = new ArticleOrderGroup(sample1.strMediaData, type2);

                                    gr.listArticle.Add(sample1);
                                    group1.listGroup.Add(gr);
                                }
                            }
                        } else if (type3 == "지면정보") {
                            List<Article> sample = new List<Article>();
                            foreach (Article sample1 in group1.listArticle) {
                                sample.Add(sample1);
                            }

                            if (mode3 == 0) {
                                sample = sample.OrderBy(a => a.strPageName).ToList();
                            } else {
                                sample = sample.OrderByDescending(a => a.strPageName).ToList();
                            }

                            foreach (Article sample1 in sample) {
                                bool flag = false;
                                foreach (ArticleOrderGroup group2 in group1.listGroup) {
                                    if (group2.GroupName == sample1.strPageName) {
                                        group2.listArticle.Add(sample1);
                                        flag = true;
                                        break;
                                    }
                                }
                                if (flag == false) {
                                    ArticleOrderGroup gr = new ArticleOrderGroup(sample1.strPageName, type2);

                                    gr.listArticle.Add(sample1);
                                    group1.listGroup.Add(gr);
                                }
                            }
                        } else if (type3 == "카테고리") {
                            List<Article> sample = new List<Article>();
                            foreach (Article sample1 in group1.listArticle) {
                                sample.Add(sample1);
                            }

                            if (mode3 == 0) {
                                sample = sample.OrderBy(a => a.strCategory).ToList();
                            } else {
                                sample = sample.OrderByDescending(a => a.strCategory).ToList();
                            }

                            foreach (Article sample1 in sample) {
                                bool flag = false;
                                foreach (ArticleOrderGroup group2 in group1.listGroup) {
                                    if (group2.GroupName == sample1.strCategory) {
                                        group2.listArticle.Add(sample1);
                                        flag = true;
                                        break;
                                    }
                                }
                                if (flag == false) {
                                    ArticleOrderGroup gr = new ArticleOrderGroup(sample1.strCategory, type2);

                                    gr.listArticle.Add(sample1);
                                    group1.listGroup.Add(gr);
                                }
                            }
                        } else if (type3 == "기자명") {
                            List<Article> sample = new List<Article>();
                            foreach (Article sample1 in group1.listArticle) {
                                sample.Add(sample1);
                            }

                            if (mode3 == 0) {
                                sample = sample.OrderBy(a => a.strReporter).ToList();
                            } else {
                                sample = sample.OrderByDescending(a => a.strReporter).ToList();
                            }

                            foreach (Article sample1 in sample) {
                                bool flag = false;
                                foreach (ArticleOrderGroup group2 in group1.listGroup) {
                                    if (group2.GroupName == sample1.strReporter) {
                                        group2.listArticle.Add(sample1);
                                        flag = true;
                                        break;
                                    }
                                }
                                if (flag == false) {
                                    ArticleOrderGroup gr = new ArticleOrderGroup(sample1.strReporter, type2);

                                    gr.listArticle.Add(sample1);
                                    group1.listGroup.Add(gr);
                                }
                            }
                        }
                    }
                }
            }
            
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

            this.CurScrapGroup.colScrapArticle.Clear();
            this.CurScrapGroup.colScrapArticle = sortedList;
        }
    }
}
