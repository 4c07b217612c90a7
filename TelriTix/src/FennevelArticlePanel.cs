/*
 * Canvas that sizes itself to enclose its FennevelArticle children, which are positioned by
 * Canvas.Left/Top. Each child's box is its page size plus head, tail, left and right margins,
 * scaled by the main window's edit ratio, or by its thumbnail ratio in thumbnail mode. While
 * measuring, it also records per child index whether the child's box lies wholly inside a later
 * article's box. ArrangeOverride walks that per-index list, so measure must run before arrange.
 * Each child is placed at its canvas coordinates with its desired size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Diagnostics;

namespace TelriTix
{
    public class FennevelArticlePanel : Canvas
    {
        /// <summary>
        /// Found once in the constructor; if no MainWindow is open, it stays null and measuring
        /// throws, which returns a zero size.
        /// </summary>
        private MainWindow window;
        /// <summary>
        /// One entry per child, at the same index as Children; rebuilt on every measure pass.
        /// </summary>
        private List<bool> IsShowChildren = new List<bool>();
        /// <summary>
        /// Padding added to both the measured width and height of the panel.
        /// </summary>
        private static double dMerge = 10.0;

        public FennevelArticlePanel()
        {
            // MainWindow 여부 찾기
            foreach (Window subWindow in System.Windows.Application.Current.Windows)
            {
                // Takes the first MainWindow among the application's open windows.
                if (subWindow is MainWindow)
                {
                    window = subWindow as MainWindow;
                    return;
                }
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            //size of the panel
            double maxWidth = 0;
            double maxHeight = 0;

            // Cleared so that indexes line up with Children again in this pass.
            IsShowChildren.Clear();

            try
            {
                // now child measure
                for (int i = 0; i < this.Children.Count; i++)
                {
                    if (this.Children[i] is FennevelArticle)
                    {
                        FennevelArticle article = this.Children[i] as FennevelArticle;

                        // An infinite constraint lets each article report its natural size.
                        this.Children[i].Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

                        article.UpdateLayout();

                        IsShowChildren.Add(true);

                        // all child size
                        Rect childSize = new Rect(
                            Canvas.GetLeft(article), Canvas.GetTop(article)
                            , (article.dLeftWidthPixel + article.dRightWidthPixel + article.ArticleWidthOnPage) * window.ScrapEditViewRatio, (article.dHeadHeightPixel + article.dTailHeightPixel + article.ArticleHeightOnPage) * window.ScrapEditViewRatio);

                        // Thumbnail articles use ThumbnailViewRatio, e.g. left 20, widths 5 + 5 +
                        // 100 at ratio 0.5 give width 55 and right edge 75.
                        if (article.IsThumbMode)
                        {
                            childSize = new Rect(
                                Canvas.GetLeft(article), Canvas.GetTop(article)
                                , (article.dLeftWidthPixel + article.dRightWidthPixel + article.ArticleWidthOnPage) * window.ThumbnailViewRatio, (article.dHeadHeightPixel + article.dTailHeightPixel + article.ArticleHeightOnPage) * window.ThumbnailViewRatio);
                        }

                        // 조건 체크 : 현재 article의 오른쪽이 10보다 앞에 있다는건, page 정보 article일 가능성이 높아.
                        if ((childSize.Right < 10 || childSize.Bottom < 10))
                        {
                            // Returns at once with the unscaled page size, so later children get
                            // no list entry and the padding is not added.
                            return new Size(article.ArticleWidthOnPage, article.ArticleHeightOnPage);
                        }

                        // width, height 정보 기본 세팅.
                        if (maxWidth < childSize.Right)
                            maxWidth = childSize.Right;

                        // The panel's extent is the furthest right and bottom edge of any article
                        // box.
                        if (maxHeight < childSize.Bottom)
                            maxHeight = childSize.Bottom;

                        // 현재 위치와 이전 컨테이너 위치 비교해서, 현재 보이는 정보 기록하기.
                        for (int j = 0; j < i; j++)
                        {
                            // IsShowChildren의 각 인덱스는 Art/Pag 1 : 1 대응으로 매칭된다고 이해하면 돼!
                            if (!IsShowChildren[j])
                                continue;
                            // Only earlier children still marked visible are compared against the
                            // current box.
                            if (this.Children[j] is FennevelArticle)
                            {
                                // The variable now refers to the earlier child; the current
                                // child's box is already captured in childSize.
                                article = this.Children[j] as FennevelArticle;

                                // we got left, top, width, height
                                Rect preChildSize = new Rect(
                                    Canvas.GetLeft(article), Canvas.GetTop(article)
                                    , (article.dLeftWidthPixel + article.dRightWidthPixel + article.ArticleWidthOnPage) * window.ScrapEditViewRatio, (article.dHeadHeightPixel + article.dTailHeightPixel + article.ArticleHeightOnPage) * window.ScrapEditViewRatio);

                                if (article.IsThumbMode)
                                {
                                    preChildSize = new Rect(
                                    Canvas.GetLeft(article), Canvas.GetTop(article)
                                    , (article.dLeftWidthPixel + article.dRightWidthPixel + article.ArticleWidthOnPage) * window.ThumbnailViewRatio, (article.dHeadHeightPixel + article.dTailHeightPixel + article.ArticleHeightOnPage) * window.ThumbnailViewRatio);
                                }

                                // childSize에 그 순간 초점의 사이즈가 들어가고, preChildSize에는 이전 순서의 다른 요소가 들어간다
                                // 조건 체크 : 현재 페이지 사이즈가 다른 페이지 사이즈를 포함한다면 다른 페이지는 보이지 않게 된다.
                                if (childSize.Contains(preChildSize))
                                {
                                    // 이전 순서의 아이템을 보이지 않도록 기록.
                                    IsShowChildren[j] = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Non-article children always count as shown and do not widen the panel's
                        // extent.
                        IsShowChildren.Add(true);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                // On any failure the panel asks for no space; the list may hold fewer entries than
                // there are children.
                return new Size(0, 0);
            }

            // E.g. a furthest right edge of 75 gives a desired width of 85.
            return new Size(maxWidth + FennevelArticlePanel.dMerge, maxHeight + FennevelArticlePanel.dMerge);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The loop bound is the list from the last measure, which matches the child count only
            // when that pass finished every child.
            for (int i = 0; i < this.IsShowChildren.Count; i++)
            {
                if (this.Children[i] is FennevelArticle)
                {
                    FennevelArticle article = this.Children[i] as FennevelArticle;

                    // Arranged at the desired size from Measure, not at the scaled box computed
                    // during measuring.
                    this.Children[i].Arrange(new Rect(Canvas.GetLeft(this.Children[i]), Canvas.GetTop(this.Children[i]), article.DesiredSize.Width, article.DesiredSize.Height));
                }
                else
                {
                    this.Children[i].Arrange(new Rect(Canvas.GetLeft(this.Children[i]), Canvas.GetTop(this.Children[i]), this.Children[i].DesiredSize.Width, this.Children[i].DesiredSize.Height));
                }
            }

            // The panel keeps whatever size its parent offers.
            return finalSize;
        }
    }
}
