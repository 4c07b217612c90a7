/*
 * Holds the bindable properties of ArticleViewGrid. Each setter stores its backing field, and most
 * then raise PropertyChanged; several also drive the grid's controls directly. Assigning article
 * is the main entry point. It decides which panels show from four things: the article mode, the
 * window's view mode, whether the article image exists on disk, and whether the title looks like
 * an old newspaper code. It also resets any highlight editor and may point the external web view
 * at the article URL. The dahamiarticle setter re-checks the highlight panel against the current
 * article, so article should be set first. The two ratio setters rescale images from stored
 * original sizes and write to the same ratio text blocks.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Commands;
using log4net;
using Microsoft.Web.WebView2.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.TextFormatting;
using static TelriTix.MainWindow;

namespace TelriTix
{
    public partial class ArticleViewGrid : Grid, System.ComponentModel.INotifyPropertyChanged
    {
        public Article article
        {
            get
            {
                return _article; 
            }
            set
            {
                _article = value;

                // A null article is stored but returns here. The panels keep the state of the
                // previous article, and no PropertyChanged is raised.
                if (_article == null)
                    return;

                // Every non-null article starts with the custom cut reset to Scrap before any
                // panel is decided.
                nCustomCut = CustomCut.Scrap;

                bool bOldNewspaperArticle = false;
                string strChkTitle = _article.strTitle;
                // Only paper articles are checked. A title of exactly three characters whose
                // second and third are digits counts as old, for example "A12"; "A1B" and "12" do
                // not.
                if (_article.nArticleMode == ArticleMode.PaperArticle && strChkTitle.Length == 3 && char.IsDigit(strChkTitle[1]) && char.IsDigit(strChkTitle[2]))
                {
                    bOldNewspaperArticle = true;
                }

                // The left menu is hidden only for a paper article in search mode whose context
                // view flag is false. Every other combination shows it.
                if(_article.nArticleMode == ArticleMode.PaperArticle && _article.ShowPaperSearchArticleContextViewEnable == false && window.nMode == ViewMode.SearchMode)
                {
                    panelLeftMenu.Visibility = Visibility.Collapsed;
                }
                else
                {
                    panelLeftMenu.Visibility = Visibility.Visible;
                }                    

                if (bOldNewspaperArticle)
                {
                    ArticleCustomCutPanelSp.Visibility = Visibility.Visible;
                    ArticleCustomCutPanel.Visibility = Visibility.Visible;
                    // The custom cut grid may not exist yet. When it does, it is told the article
                    // changed so it can follow the new article.
                    if (CustomCutGrid != null)
                    {
                        CustomCutGrid.GridArticleChanged();
                    }
                }
                else
                {
                    ArticleCustomCutPanelSp.Visibility = Visibility.Collapsed;
                    ArticleCustomCutPanel.Visibility = Visibility.Collapsed;
                }

                bool bArticleImageFileExist = false;
                // The empty-path test comes first, so articles without a local image path never
                // reach File.Exists.
                if (_article.strArticleImageLocalPath != "" && File.Exists(_article.strArticleImageLocalPath) == true)
                {
                    bArticleImageFileExist = true;
                }                    

                // For a paper article this panel is always visible. For any other mode it shows
                // only when the image file exists and the window is not in search mode.
                if (bArticleImageFileExist == false && article.nArticleMode != ArticleMode.PaperArticle)
                {
                    PaperArticleControlPanel.Visibility = Visibility.Collapsed;
                }
                else
                {
                    if(window.nMode == ViewMode.SearchMode && article.nArticleMode != ArticleMode.PaperArticle)
                    {
                        PaperArticleControlPanel.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        PaperArticleControlPanel.Visibility = Visibility.Visible;
                    }                    
                }

                // Online tools appear only in search mode. Online articles show all four controls
                // when their context view flag is true. AirNews articles show only the style
                // panel. Every other case hides them all.
                if (window.nMode == ViewMode.SearchMode && article.nArticleMode == ArticleMode.OnlineArticle)
                {
                    if (article.ShowOnlineSearchArticleContextViewEnable == true)
                    {
                        OnlineSearchArticleReCrawlPanel.Visibility = Visibility.Visible;
                        OnlineSearchArticleAutoLineArrangePanel.Visibility = Visibility.Visible;
                        OnlineArticleStyleSetPanel.Visibility = Visibility.Visible;
                        btnErrorErrorCorrectionRequest.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        OnlineSearchArticleReCrawlPanel.Visibility = Visibility.Collapsed;
                        OnlineSearchArticleAutoLineArrangePanel.Visibility = Visibility.Collapsed;
                        OnlineArticleStyleSetPanel.Visibility = Visibility.Collapsed;
                        btnErrorErrorCorrectionRequest.Visibility = Visibility.Collapsed;
                    }
                }
                else if (window.nMode == ViewMode.SearchMode && article.nArticleMode == ArticleMode.AirNewsArticle)
                {
                    OnlineSearchArticleReCrawlPanel.Visibility = Visibility.Collapsed;
                    OnlineSearchArticleAutoLineArrangePanel.Visibility = Visibility.Collapsed;
                    OnlineArticleStyleSetPanel.Visibility = Visibility.Visible;
                    btnErrorErrorCorrectionRequest.Visibility = Visibility.Collapsed;
                }
                else
                {
                    OnlineSearchArticleReCrawlPanel.Visibility = Visibility.Collapsed;
                    OnlineSearchArticleAutoLineArrangePanel.Visibility = Visibility.Collapsed;
                    OnlineArticleStyleSetPanel.Visibility = Visibility.Collapsed;
                    btnErrorErrorCorrectionRequest.Visibility = Visibility.Collapsed;
                }

                if (_article.nArticleMode != ArticleMode.PaperArticle)
                {
                    ArticleToPagePanel.Visibility = Visibility.Collapsed;
                }
                else
                {
                    //기사 바로가기 기능 막음
                    ArticleToPagePanel.Visibility = Visibility.Collapsed;
                }

                // The highlight panel needs both scrap edit mode and an image on disk. A later
                // dahamiarticle assignment re-evaluates it without the mode check.
                if (window.nMode == ViewMode.ScrapEditMode)
                {
                    if (bArticleImageFileExist == true)
                    {
                        HighlightEditPanel.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        HighlightEditPanel.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    HighlightEditPanel.Visibility = Visibility.Collapsed;
                }

                // A highlight editor found among the visual children is uninitialised so it does
                // not carry state over from the previous article.
                ArticleEditHighlightGrid ahgrid = 
                    FennevelTools.FindVisualChild<ArticleEditHighlightGrid>(this);
                if (ahgrid != null)
                {
                    ahgrid.UnInitArticleEditHighlightGrid();
                }

                // The button label follows IsLineArranged, so on an arranged article the same
                // button reads as the undo action.
                if (_article.IsLineArranged == true)
                {
                    this.btnAutoLineArrange.Content = "줄바꿈 정리 취소";
                    this.btnAutoLineArrange.ToolTip = "줄바꿈 정리을 취소하고 원래대로 복구";
                }
                else
                {
                    this.btnAutoLineArrange.Content = "줄바꿈 정리";
                    this.btnAutoLineArrange.ToolTip = "불필요한 줄바꿈을 정리";
                }

                // The external web view is used only for online articles whose context view flag
                // is false, and only when the window's OnlineBlockOriginView setting is on.
                if (article.nArticleMode == ArticleMode.OnlineArticle && article.ShowOnlineSearchArticleContextViewEnable == false)
                {
                    if(window.ui.OnlineBlockOriginView == true)
                    {
                        // The external web view is created lazily, the first time it is needed.
                        if (OnlineArticleWBOut == null)
                        {
                            OnlineArticleWBOutInit();
                        }

                        // Swaps from the embedded OnlineArticleWB to the hosted view only when the
                        // host is collapsed. Later articles skip the swap.
                        if(wbFormHost.Visibility == Visibility.Collapsed)
                        {
                            this.OnlineArticleWB.Visibility = Visibility.Collapsed;
                            this.wbFormHost.Visibility = Visibility.Visible;
                        }

                        // An empty URL leaves both the address box and the web view showing
                        // whatever they had before.
                        if (article.strOnlineArticleURL != "")
                        {
                            string strURLstring = article.strOnlineArticleURL;
                            tbArticleURL.Text = strURLstring;
                            if(OnlineArticleWBOut != null)
                            {
                                // The Uri constructor throws UriFormatException for a relative or
                                // malformed address, which would stop the setter before
                                // PropertyChanged.
                                Uri urluri = new Uri(strURLstring);
                                OnlineArticleWBOut.Source = urluri;
                            }

                            // The articlechanged flag is set only when a URL was actually loaded.
                            articlechanged = true;
                        }                       
                    }                    
                }
                          
                // Raised last, so listeners see the panels already updated for the new article.
                OnPropertyChanged("article"); 
            }
        }

        public FennevelArticle dahamiarticle
        {
            get
            {
                return _dahamiarticle;
            }
            set
            {
                _dahamiarticle = value;

                // With no current article the highlight panel is left exactly as it was.
                if (_article != null)
                {
                    bool bArticleImageFileExist = false;
                    if (_article.strArticleImageLocalPath != "" && File.Exists(_article.strArticleImageLocalPath) == true)
                    {
                        bArticleImageFileExist = true;
                    }

                    // Unlike the article setter, this ignores the view mode. It requires the image
                    // on disk and a non-null dahamiarticle, so assigning null always collapses the
                    // panel.
                    if (bArticleImageFileExist == true && _dahamiarticle != null)
                    {
                        HighlightEditPanel.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        HighlightEditPanel.Visibility = Visibility.Collapsed;
                    }
                }

                OnPropertyChanged("dahamiarticle");
            }
        }

        public Page curPage
        {
            get
            {
                return _curPage; 
            }
            set
            {
                _curPage = value;
                OnPropertyChanged("curPage"); 
            }
        }

        public bool ParentChanged
        {
            get
            {
                return _ParentChanged; 
            }
            set
            {
                _ParentChanged = value;
                OnPropertyChanged("ParentChanged"); 
            }
        }

        /// <summary>
        /// The ratio setters switch this on the first time either ratio is assigned.
        /// </summary>
        public bool ArticleViewRatioVisible
        {
            get
            {
                return _ArticleViewRatioVisible;
            }
            set
            {
                _ArticleViewRatioVisible = value;
                OnPropertyChanged("ArticleViewRatioVisible");
            }
        }

        public double dArticleViewRatio
        {
            get
            {
                return _dArticleViewRatio;
            }
            set
            {
                // The image and its panel are both sized from the stored original size. Example:
                // an 800x600 original at ratio 0.5 becomes 400x300 and is shown as "50.0%".
                _dArticleViewRatio = value;                

                this.ArticleImage.Width = dArticleViewImageOgnWidth * _dArticleViewRatio;
                this.ArticleImage.Height = dArticleViewImageOgnHeight * _dArticleViewRatio;

                this.ArticleImagePanel.Width = dArticleViewImageOgnWidth * _dArticleViewRatio;
                this.ArticleImagePanel.Height = dArticleViewImageOgnHeight * _dArticleViewRatio;
                
                // F1 keeps one decimal place in the current culture, so 0.1234 is shown as
                // "12.3%".
                string strViewRatiostr = (_dArticleViewRatio * 100).ToString("F1") + "%";

                this.ArticleImageRate.Text = strViewRatiostr;

                // Goes through the property rather than the field so the visibility change reaches
                // bindings.
                if(this.ArticleViewRatioVisible == false)
                {
                    this.ArticleViewRatioVisible = true;
                }
                this.articleViewRatio.Text = strViewRatiostr;

                // Forces a layout pass so the scroll viewer's extent matches the new image size at
                // once.
                ArticleViewScroll.UpdateLayout();
            }
        }

        public double dArticlePageViewRatio
        {
            get
            {
                return _dArticlePageViewRatio;
            }
            set
            {
                _dArticlePageViewRatio = value;

                // Only the page image is resized here; there is no wrapping panel as in the
                // article ratio.
                this.PaperViewPageImage.Width = dArticlePageViewImageOgnWidth * _dArticlePageViewRatio;
                this.PaperViewPageImage.Height = dArticlePageViewImageOgnHeight * _dArticlePageViewRatio;

                string strViewRatiostr = (_dArticlePageViewRatio * 100).ToString("F1") + "%";

                // The page ratio writes to the same two text blocks as the article ratio, so
                // whichever ratio was set last is the one displayed.
                this.ArticleImageRate.Text = strViewRatiostr;
                if (this.ArticleViewRatioVisible == false)
                {
                    this.ArticleViewRatioVisible = true;
                }
                this.articleViewRatio.Text = strViewRatiostr;
                
                OnPropertyChanged("dArticlePageViewRatio"); 
            }
        }

        public SortedDictionary<int, double> colDoubleArticleViewRatio
        {
            get
            {
                return _colDoubleArticleViewRatio;
            }
            set
            {
                _colDoubleArticleViewRatio = value;
                OnPropertyChanged("colDoubleArticleViewRatio");
            }
        }

        public int nArticleViewMode
        {
            get
            {
                return _nArticleViewMode;
            }
            set
            {
                _nArticleViewMode = value;

                // Every assignment writes the mode through INI under section ArticleView, key
                // Mode, even when the value is unchanged. The write happens before listeners are
                // notified.
                INI ini2 = new INI("ExSetting");
                ini2.SetInteger("ArticleView", "Mode", _nArticleViewMode);

                OnPropertyChanged("nArticleViewMode");
            }
        }
    }
}
