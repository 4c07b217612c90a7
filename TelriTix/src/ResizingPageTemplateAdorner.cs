/*
 * Resizes or crops an article by dragging thumbs over a zoomed canvas. Each thumb's DragDelta
 * handler reads the article's on-page size at the current zoom and creates the preview rectangles
 * if they are missing. It then passes the drag offset to the SizeChange method for that edge or
 * corner and asks the adorner layer to arrange again. ArrangeOverride places the thumbs, the
 * outline and the previews around the article body, allowing for its head, tail and side margins.
 * With Shift held, the CheckMaxMinSizeby methods bound the crop; without Shift or Ctrl, corner
 * drags keep the aspect ratio except for text box and rect articles. DragCompleted converts the
 * preview from screen units, writes it back to the article and drops all three previews, so each
 * drag starts with new ones.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows;

namespace TelriTix
{
    /// <summary>
    /// Adorner that resizes or, while Shift is held, crops a FennevelArticle on a
    /// PageTemplateCanvas through eight Thumbs. Nothing on the article changes during a drag; the
    /// drag only moves preview rectangles, and DragCompleted writes the result back and records the
    /// old size, position or crop.
    /// </summary>
    public class ResizingPageTemplateAdorner : Adorner
    {
        #region Adorner Controll Var
        /// <summary>
        /// Each field is built once by BuildAdornerCorner and wired in the constructor to its own
        /// DragDelta handler and to the shared DragCompleted. Their positions come entirely from
        /// ArrangeOverride, so they stay put while a drag is in progress.
        /// </summary>
        Thumb topLeft, topRight, bottomLeft, bottomRight, Top, Left, Bottom, Right;
        /// <summary>
        /// Thin frame around the article body plus its head, tail and side margins. It ignores hit
        /// testing, so the mouse still reaches the thumbs and the article beneath it.
        /// </summary>
        public Rectangle OutLine;
        /// <summary>
        /// Backing list for VisualChildrenCount and GetVisualChild. Order of addition is drawing
        /// order, so previews added during a drag are drawn above the thumbs and the outline.
        /// </summary>
        private VisualCollection visualChildren;
        /// <summary>
        /// Adorned article: the source of every size, cut and margin read here, and the target of
        /// the writes in DragCompleted.
        /// </summary>
        FennevelArticle fennevelArticle;
        /// <summary>
        /// Must be a CoverCanvas or a PageTemplateCanvas for ScrapEditViewRatio to read a zoom; it
        /// is also the binding source for bKeyDownShift.
        /// </summary>
        Canvas fennevelCanvas;      
        #endregion

        /// <summary>
        /// Zoom of the canvas the article sits on: a page template canvas, or a cover canvas when
        /// this is a ResizingCoverAdorner.
        /// </summary>
        double ScrapEditViewRatio
        {
            get
            {
                // CoverCanvas is tested first; any canvas that is not a CoverCanvas is read as a
                // PageTemplateCanvas.
                if (fennevelCanvas is CoverCanvas)
                    return (fennevelCanvas as CoverCanvas).ScrapEditViewRatio;
                return (fennevelCanvas as PageTemplateCanvas).ScrapEditViewRatio;
            }
        }

        #region Size change Adorner Controll Var
        /// <summary>
        /// The three preview rectangles are null between drags. They are created on the first
        /// DragDelta of a drag and removed and nulled in DragCompleted. Because of the null checks,
        /// a drop with no preceding delta writes nothing.
        /// </summary>
        Rectangle SizeChangeObject=null;
        Rectangle SizeChangeRect = null;
        Rectangle SizeCutObject = null;

        /// <summary>
        /// The size is used only when a rectangle is created. Later calls in the same drag leave
        /// the sizes alone, because the SizeObject setters keep them current.
        /// </summary>
        private void CreateSizeChangeGrid(Size size)
        {
            if (SizeChangeObject == null)
            {
                // The VisualBrush paints a live image of gridOnPage. Using the brush's default
                // Fill stretch, the preview shows the article's content squeezed or stretched to
                // whatever size the drag gives it.
                VisualBrush sizeChangeFill = new VisualBrush(fennevelArticle.gridOnPage);

                SizeChangeObject = new Rectangle();
                SizeChangeObject.Fill = sizeChangeFill;
                SizeChangeObject.Width = size.Width;
                SizeChangeObject.Height = size.Height;
                // Not hit-testable, so the thumb under the pointer keeps receiving the drag even
                // though this rectangle is drawn on top.
                SizeChangeObject.IsHitTestVisible = false;
                SizeChangeObject.Opacity = 0.5;

                // Visibility follows the canvas's bKeyDownShift through
                // BoolToNoVisibilityConverter. SizeCutObject binds the same property through
                // BoolToVisibilityConverter, so the resize and crop previews switch with the
                // canvas's Shift state without being removed.
                var visibilitybinding = new System.Windows.Data.Binding("bKeyDownShift");
                visibilitybinding.Source = fennevelCanvas;
                visibilitybinding.Converter = new BoolToNoVisibilityConverter();
                SizeChangeObject.SetBinding(Rectangle.VisibilityProperty, visibilitybinding);

                visualChildren.Add(SizeChangeObject);
            }
            if (SizeChangeRect == null)
            {                            
                // No width or height is set here: ArrangeOverride sizes this frame on every pass
                // from SizeChangeObject plus the four margins.
                SizeChangeRect = new Rectangle();
                SizeChangeRect.Stroke = Brushes.Red;
                SizeChangeRect.StrokeThickness = 2;
                SizeChangeRect.IsHitTestVisible = false;

                var SizeChangeRectvisibilitybinding = new System.Windows.Data.Binding("bKeyDownShift");
                SizeChangeRectvisibilitybinding.Source = fennevelCanvas;
                SizeChangeRectvisibilitybinding.Converter = new BoolToNoVisibilityConverter();
                SizeChangeRect.SetBinding(Rectangle.VisibilityProperty, SizeChangeRectvisibilitybinding);

                visualChildren.Add(SizeChangeRect);
            }

            if (SizeCutObject == null)
            {
                // Gets the same size and translation as SizeChangeObject through the SizeObject
                // setters; only its stroke and visibility differ. DragCompleted reads it as the
                // crop area.
                SizeCutObject = new Rectangle();

                SizeCutObject.Opacity = 0.5;
                SizeCutObject.Stroke = Brushes.Blue;

                SizeCutObject.Width = size.Width;
                SizeCutObject.Height = size.Height;
                SizeCutObject.IsHitTestVisible = false;

                var SizeCutObjectvisibilitybinding = new System.Windows.Data.Binding("bKeyDownShift");
                SizeCutObjectvisibilitybinding.Source = fennevelCanvas;
                SizeCutObjectvisibilitybinding.Converter = new BoolToVisibilityConverter();
                SizeCutObject.SetBinding(Rectangle.VisibilityProperty, SizeCutObjectvisibilitybinding);

                visualChildren.Add(SizeCutObject);
            }
        }

        /// <summary>
        /// Write-only; sets the width on both previews so they stay identical. SizeChangeRect is
        /// not touched, because ArrangeOverride derives it.
        /// </summary>
        double SizeObjectWidth
        {
            set
            {

                if (SizeChangeObject != null)
                    SizeChangeObject.Width = value;
                if (SizeCutObject != null)
                    SizeCutObject.Width = value;
            }
        }
        double SizeObjectHeight
        {
            set
            {

                if (SizeChangeObject != null)
                    SizeChangeObject.Height = value;
                if (SizeCutObject != null)
                    SizeCutObject.Height = value;
            }
        }

        /// <summary>
        /// The translation is in screen units, relative to the body's top-left corner.
        /// DragCompleted passes its OffsetX and OffsetY on as the article's move.
        /// </summary>
        TranslateTransform SizeObjectRenderTransform
        {
            set
            {
                if (SizeChangeObject != null)
                    SizeChangeObject.RenderTransform = value;
                if (SizeCutObject != null)
                    SizeCutObject.RenderTransform = value;
            }
        }
        #endregion




        #region Page Template Scrap Adorner Ext Var
        //문서의 익스텐션 변수
        public double HeadHeightOnPage
        {
            // Article margin in pixels times the zoom gives a screen offset. ArrangeOverride
            // shifts thumbs and previews by the left and head values and grows the outline and
            // SizeChangeRect by all four.
            get { return (fennevelArticle.dHeadHeightPixel *  ScrapEditViewRatio); }
        }

        public double TailHeightOnPage
        {
            get { return (fennevelArticle.dTailHeightPixel * ScrapEditViewRatio); }
        }

        public double LeftWidthOnPage
        {
            get { return (fennevelArticle.dLeftWidthPixel * ScrapEditViewRatio); }
        }

        public double RightWidthOnPage
        {
            get { return (fennevelArticle.dRightWidthPixel * ScrapEditViewRatio); }
        }
        #endregion


        public ResizingPageTemplateAdorner(FennevelArticle adornedElement, Canvas _fennevelCanvas) : base(adornedElement)
        {
            // Must exist before BuildAdornerCorner runs, since that method adds each thumb to it.
            visualChildren = new VisualCollection(this);
            fennevelArticle = adornedElement;
            fennevelCanvas = _fennevelCanvas;



            // Every thumb field is still null here, so each call creates a thumb. They are added
            // before OutLine and therefore drawn beneath it.
            BuildAdornerCorner(ref topLeft, Cursors.SizeNWSE);
            BuildAdornerCorner(ref topRight, Cursors.SizeNESW);
            BuildAdornerCorner(ref bottomLeft, Cursors.SizeNESW);
            BuildAdornerCorner(ref bottomRight, Cursors.SizeNWSE);
            BuildAdornerCorner(ref Top, Cursors.SizeNS);
            BuildAdornerCorner(ref Left, Cursors.SizeWE);
            BuildAdornerCorner(ref Bottom, Cursors.SizeNS);
            BuildAdornerCorner(ref Right, Cursors.SizeWE);

            OutLine = new Rectangle();
            OutLine.Fill = null;
            OutLine.IsHitTestVisible = false;
            OutLine.StrokeThickness = 1;
            OutLine.Stroke = Brushes.DarkBlue;
            OutLine.VerticalAlignment = VerticalAlignment.Top;
            OutLine.HorizontalAlignment = HorizontalAlignment.Left;


            visualChildren.Add(OutLine);

            // All eight thumbs share DragCompleted, which tells crop from resize by the Shift
            // state and the preview fields rather than by sender.
            bottomRight.DragDelta += new DragDeltaEventHandler(HandleBottomRight);  bottomRight.DragCompleted += new DragCompletedEventHandler(DragCompleted);
            Left.DragDelta += new DragDeltaEventHandler(HandleLeft);                Left.DragCompleted += new DragCompletedEventHandler(DragCompleted);
            Right.DragDelta += new DragDeltaEventHandler(HandleRight);              Right.DragCompleted += new DragCompletedEventHandler(DragCompleted);
            Top.DragDelta += new DragDeltaEventHandler(HandleTop);                  Top.DragCompleted += new DragCompletedEventHandler(DragCompleted);
            Bottom.DragDelta += new DragDeltaEventHandler(HandleBottom);            Bottom.DragCompleted += new DragCompletedEventHandler(DragCompleted);
            topLeft.DragDelta += new DragDeltaEventHandler(HandleTopLeft);          topLeft.DragCompleted += new DragCompletedEventHandler(DragCompleted);
            topRight.DragDelta += new DragDeltaEventHandler(HandleTopRight);        topRight.DragCompleted += new DragCompletedEventHandler(DragCompleted);
            bottomLeft.DragDelta += new DragDeltaEventHandler(HandleBottomLeft);    bottomLeft.DragCompleted += new DragCompletedEventHandler(DragCompleted);
        }


        #region AdornerSizeChange
        /// <summary>
        /// Keeps the bottom edge fixed. ChangeSize is treated as the offset since the drag began,
        /// which holds because the thumb is not moved during the drag. With H=100: dy=-20 gives
        /// height 120 shifted up 20; dy=130 gives dHeight -30, so height becomes 30 at offset 100,
        /// spanning from the old bottom to the pointer.
        /// </summary>
        private void SizeChangeTop(Size ElementSize, Point ChangeSize)
        {
            // With Shift held this bounds dy so the crop stays in range; without Shift it returns
            // the delta unchanged.
            CheckMaxMinSizebyTopCut(ref ChangeSize);
            double dHeight = ElementSize.Height - ChangeSize.Y;
            if (dHeight < 0)
            {
                dHeight = -dHeight;
                ChangeSize.Y = ElementSize.Height;
            }

            SizeObjectHeight = dHeight;
            SizeObjectRenderTransform = new TranslateTransform(0, ChangeSize.Y);
        }

        /// <summary>
        /// Keeps the top edge fixed. With H=100: dy=30 gives height 130 at offset 0. dy=-130 gives
        /// -30, so the preview is 30 high, translated by -30, and sits above the original top.
        /// </summary>
        private void SizeChangeBottom(Size ElementSize, Point ChangeSize)
        {
            CheckMaxMinSizebyBottomCut(ref ChangeSize);
            double dHeight = ChangeSize.Y + ElementSize.Height;
            if (dHeight < 0)
            {
                ChangeSize.Y = dHeight;
                dHeight = -dHeight;                
            }
            else
            {
                ChangeSize.Y = 0;
            }
            SizeObjectHeight = dHeight;
            SizeObjectRenderTransform = new TranslateTransform(0, ChangeSize.Y);
        }

        /// <summary>
        /// Mirrors SizeChangeTop on the X axis. With W=200 and dx=250, the width becomes 50 at
        /// offset 200, past the old right edge.
        /// </summary>
        private void SizeChangeLeft(Size ElementSize, Point ChangeSize)
        {
            CheckMaxMinSizebyLeftCut(ref ChangeSize);
            double dWidth = ElementSize.Width - ChangeSize.X;
            if (dWidth < 0)
            {
                ChangeSize.X = ElementSize.Width;
                dWidth = -dWidth;                
            }

            SizeObjectRenderTransform = new TranslateTransform(ChangeSize.X, 0);

            SizeObjectWidth = dWidth;
        }

        /// <summary>
        /// Mirrors SizeChangeBottom on the X axis: the left edge stays, and a drag past it flips
        /// the preview to the left of the origin.
        /// </summary>
        private void SIzeChangeRight(Size ElementSize, Point ChangeSize)
        {
            CheckMaxMinSizebyRightCut(ref ChangeSize);
            double dWidth = ElementSize.Width + ChangeSize.X;
            if (dWidth < 0)
            {
                ChangeSize.X = dWidth;
                dWidth = -dWidth;                
            }
            else
            {
                ChangeSize.X = 0;
            }

            SizeObjectWidth = dWidth;
            SizeObjectRenderTransform = new TranslateTransform(ChangeSize.X, 0);
        }

        #region 모서리
        /// <summary>
        /// Clamps both axes, then applies the ratio lock when no modifier is held and the mode is
        /// not text box or rect, then flips each axis like the single-edge methods. Top=true and
        /// Left=true make CheckRatioAndChange rewrite ChangeSize as H-h and W-w, matching the
        /// formulas used here.
        /// </summary>
        private void SizeChangeTopLeft(Size ElementSize, Point ChangeSize)
        {
            CheckMaxMinSizebyLeftCut(ref ChangeSize);
            CheckMaxMinSizebyTopCut(ref ChangeSize);
            double dWidth = ElementSize.Width - ChangeSize.X;
            double dHeight = ElementSize.Height - ChangeSize.Y;


            //Shift 키가 눌러져 있지 않고, Ctrl이 눌러져 있지 않을 경우
            if ((fennevelArticle.ParentArticle.nArticleMode != ArticleMode.TextBoxArticle && fennevelArticle.ParentArticle.nArticleMode != ArticleMode.RectArticle) && ((Keyboard.Modifiers & ModifierKeys.Shift) == 0) && ((Keyboard.Modifiers & ModifierKeys.Control) == 0))
            {
                //비율 체크, 틀어진 것을 값을 바꿔줌
                CheckRatioAndChange(ref dWidth, ref dHeight, ref ChangeSize, ElementSize, true, true);
            }


            // Tests dWidth after any ratio lock, so the flip uses the adjusted size rather than
            // the raw drag.
            if (dWidth < 0)
            {
                ChangeSize.X = ElementSize.Width;
                dWidth = -dWidth;                
            }

            if (dHeight < 0)
            {
                dHeight = -dHeight;
                ChangeSize.Y = ElementSize.Height;                
            }

            SizeObjectRenderTransform = new TranslateTransform(ChangeSize.X, ChangeSize.Y);
            SizeObjectHeight = dHeight;
            SizeObjectWidth = dWidth;
        }

        /// <summary>
        /// Example with W=200, H=100, no modifiers and a delta of (40,40): w=240 and h=140. The
        /// ratio lock raises w to 280 and sets ChangeSize to (80,40). Both are positive, so the
        /// translation becomes (0,0) and the preview is 280x140.
        /// </summary>
        private void SizeChangeBottomRight(Size ElementSize, Point ChangeSize)
        {

            CheckMaxMinSizebyRightCut(ref ChangeSize);
            CheckMaxMinSizebyBottomCut(ref ChangeSize);
            double dWidth = ElementSize.Width + ChangeSize.X;
            double dHeight = ChangeSize.Y + ElementSize.Height;

            //Shift 키가 눌러져 있지 않고, Ctrl이 눌러져 있지 않을 경우
            if ((fennevelArticle.ParentArticle.nArticleMode != ArticleMode.TextBoxArticle && fennevelArticle.ParentArticle.nArticleMode != ArticleMode.RectArticle) && ( ( Keyboard.Modifiers & ModifierKeys.Shift) == 0) && ((Keyboard.Modifiers & ModifierKeys.Control) == 0))
            {
                //비율 체크, 틀어진 것을 값을 바꿔줌
                CheckRatioAndChange(ref dWidth, ref dHeight, ref ChangeSize, ElementSize, false,false);
            }
            if (dWidth < 0)
            {
                ChangeSize.X = dWidth;
                dWidth = -dWidth;                
            }
            else
            {
                ChangeSize.X = 0;
            }

            if (dHeight < 0)
            {
                ChangeSize.Y = dHeight;
                dHeight = -dHeight;               
            }
            else
            {
                ChangeSize.Y = 0;
            }
            SizeObjectRenderTransform = new TranslateTransform(ChangeSize.X, ChangeSize.Y);
            SizeObjectHeight = dHeight;
            SizeObjectWidth = dWidth;
        }

        /// <summary>
        /// Width grows leftwards and height grows downwards, hence the flags (false, true) passed
        /// to CheckRatioAndChange.
        /// </summary>
        private void SizeChangeBottomLeft(Size ElementSize, Point ChangeSize)
        {
            CheckMaxMinSizebyLeftCut(ref ChangeSize);
            CheckMaxMinSizebyBottomCut(ref ChangeSize);
            double dWidth = ElementSize.Width - ChangeSize.X;
            double dHeight = ChangeSize.Y + ElementSize.Height;

            //Shift 키가 눌러져 있지 않고, Ctrl이 눌러져 있지 않을 경우
            if ((fennevelArticle.ParentArticle.nArticleMode != ArticleMode.TextBoxArticle && fennevelArticle.ParentArticle.nArticleMode != ArticleMode.RectArticle) && ((Keyboard.Modifiers & ModifierKeys.Shift) == 0) && ((Keyboard.Modifiers & ModifierKeys.Control) == 0))
            {
                //비율 체크, 틀어진 것을 값을 바꿔줌
                CheckRatioAndChange(ref dWidth, ref dHeight, ref ChangeSize, ElementSize, false, true);
            }

            if (dWidth < 0)
            {
                ChangeSize.X = ElementSize.Width;
                dWidth = -dWidth;                
            }

            if (dHeight < 0)
            {
                ChangeSize.Y = dHeight;
                dHeight = -dHeight;                
            }
            else
            {
                ChangeSize.Y = 0;
            }

            SizeObjectRenderTransform = new TranslateTransform(ChangeSize.X, ChangeSize.Y);
            SizeObjectHeight = dHeight;
            SizeObjectWidth = dWidth;
        }


        /// <summary>
        /// Width grows rightwards and height grows upwards, hence the flags (true, false) passed to
        /// CheckRatioAndChange.
        /// </summary>
        private void SizeChangeTopRight(Size ElementSize, Point ChangeSize)
        {
            CheckMaxMinSizebyRightCut(ref ChangeSize);
            CheckMaxMinSizebyTopCut(ref ChangeSize);
            double dWidth = ElementSize.Width + ChangeSize.X;
            double dHeight = ElementSize.Height - ChangeSize.Y;

            //Shift 키가 눌러져 있지 않고, Ctrl이 눌러져 있지 않을 경우
            if ((fennevelArticle.ParentArticle.nArticleMode != ArticleMode.TextBoxArticle && fennevelArticle.ParentArticle.nArticleMode != ArticleMode.RectArticle) && ((Keyboard.Modifiers & ModifierKeys.Shift) == 0) && ((Keyboard.Modifiers & ModifierKeys.Control) == 0))
            {
                //비율 체크, 틀어진 것을 값을 바꿔줌
                CheckRatioAndChange(ref dWidth, ref dHeight, ref ChangeSize, ElementSize, true, false);
            }
            if (dWidth < 0)
            {
                ChangeSize.X = dWidth;
                dWidth = -dWidth;                
            }
            else
            {
                ChangeSize.X = 0;
            }

            if (dHeight < 0)
            {
                dHeight = -dHeight;
                ChangeSize.Y = ElementSize.Height;                
            }

            SizeObjectRenderTransform = new TranslateTransform(ChangeSize.X, ChangeSize.Y);
            SizeObjectHeight = dHeight;
            SizeObjectWidth = dWidth;
        }

        #endregion

        /// <summary>
        /// 마우스 드래그가 떨어진 경우 이벤트 핸들러 입니다.
        /// </summary>
        /// <param name="sender">이벤트를 보낸 조정 thumb입니다.</param>
        private void DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // The branch follows Shift at release time, so pressing or releasing Shift mid-drag
            // decides crop versus resize for the whole drag. Both previews exist or are missing
            // together.
            System.Diagnostics.Trace.WriteLine("DragCompleted");

            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0 && SizeCutObject != null)
            {
                // Prior position and cut are handed to ScrapWorkUtil before anything on the
                // article is written.
                ScrapWorkUtil.AddScrapFennevelArticleWork(fennevelArticle, null, null, fennevelArticle.pointOnPagePixel, fennevelArticle.rectArticleCut);

                fennevelArticle.bAddScrapPageWork = false;

                double w, h;

                // Converts from screen to page pixels by dividing by the zoom, then to original
                // pixels by multiplying by original/on-page size. Example: zoom 0.5, preview 150
                // wide, on-page 300 and original 600 give 150/0.5=300, then 300×2=600.
                w = SizeCutObject.Width;
                h = SizeCutObject.Height;

                w /= ScrapEditViewRatio;
                h /= ScrapEditViewRatio;
                double ratioWidth = fennevelArticle.ParentArticle.sizeOrgArticlePixel.Width/ fennevelArticle.sizeOnPagePixel.Width;
                double ratioHeight = fennevelArticle.ParentArticle.sizeOrgArticlePixel.Height / fennevelArticle.sizeOnPagePixel.Height;
                w *= ratioWidth;
                h *= ratioHeight;

                //실제 이미지의 크기 보다 작은 크기로 자르기를 할 경우 0.2 추가 증가 되는 문제
                fennevelArticle.MovePoint(new Point(SizeCutObject.RenderTransform.Value.OffsetX, SizeCutObject.RenderTransform.Value.OffsetY),false);
                Rect rArticleCut = fennevelArticle.rectArticleCut;
                // The new left cut is the old cut plus the translation in original pixels; right
                // and bottom are what remains after the kept size. Example: original 600, old X 0,
                // offset 20 at zoom 0.5 with ratio 2 gives left 80; with w=400, right becomes 120.
                double left = rArticleCut.X + (SizeCutObject.RenderTransform.Value.OffsetX / ScrapEditViewRatio * ratioWidth);
                double top = rArticleCut.Y + (SizeCutObject.RenderTransform.Value.OffsetY / ScrapEditViewRatio * ratioHeight);
                double right = fennevelArticle.ParentArticle.sizeOrgArticlePixel.Width - left - w;
                double bottom = fennevelArticle.ParentArticle.sizeOrgArticlePixel.Height - top - h;

                // Overshoot past one edge is moved to the opposite side so the kept width stays w.
                // With original 600, w 400 and left -50: right goes from 250 to 200 and left to 0,
                // and 0+400+200=600.
                if (left < 0)
                {
                    right = right +  left;
                    left = 0;
                }

                if (top < 0)
                {
                    bottom = bottom + top;
                    top = 0;
                }

                if (right < 0)
                {
                    left = left + right;
                    right = 0;
                }

                if (bottom < 0)
                {
                    top = top + bottom;
                    bottom = 0;
                }

                // Final clamps handle a kept size larger than the original, where neither side can
                // absorb the excess. Rect's constructor throws on a negative width or height, and
                // right and bottom are passed in those slots.
                if (left < 0) left = 0;
                if (top < 0) top = 0;
                if (right < 0) right = 0;
                if (bottom < 0) bottom = 0;

                // Stored as four cut amounts, not as position and size: Width holds the right cut
                // and Height the bottom cut.
                fennevelArticle.rectArticleCut = new Rect(left, top, right, bottom);

                fennevelArticle.bAddScrapPageWork = true;
            }
            else if (SizeChangeObject != null)
            {
                //следить за модификациями 
                ScrapWorkUtil.AddScrapFennevelArticleWork(fennevelArticle, null, fennevelArticle.sizeOnPagePixel, fennevelArticle.pointOnPagePixel);

                fennevelArticle.bAddScrapPageWork = false;

                // The rectangle's own size is divided in place to get page pixels, which is
                // harmless because it is discarded just below. Example: zoom 2 and preview width
                // 300 give 150.
                SizeChangeObject.Width /= ScrapEditViewRatio;
                SizeChangeObject.Height /= ScrapEditViewRatio;

                fennevelArticle.sizeArticleOnPagePixel = new Size(SizeChangeObject.Width, SizeChangeObject.Height);

                // Like the crop branch, this passes the preview translation exactly as it is
                // stored in the transform.
                fennevelArticle.MovePoint(new Point(SizeChangeObject.RenderTransform.Value.OffsetX, SizeChangeObject.RenderTransform.Value.OffsetY),false );

                fennevelArticle.bAddScrapPageWork = true;
            }

            // Cleanup runs after either branch, and also when nothing was written. Nulling the
            // fields makes CreateSizeChangeGrid build previews from the article's new size on the
            // next drag.
            if (SizeChangeObject != null)
            {
                visualChildren.Remove(SizeChangeObject);
                SizeChangeObject = null;
            }

            if (SizeChangeRect != null)
            {
                visualChildren.Remove(SizeChangeRect);
                SizeChangeRect = null;
            }

            if (SizeCutObject != null)
            {
                visualChildren.Remove(SizeCutObject);
                SizeCutObject = null;
            }
        }
        #endregion


        #region 8방향 Size Change Mouse Event
        /// <remarks>좌 변</remarks>
        private void HandleLeft(object sender, DragDeltaEventArgs args)
        {
            // Screen size of the article body. Every handler repeats these steps: compute the
            // size, ensure the previews exist, apply the delta and re-arrange.
            Size s = new Size(fennevelArticle.ArticleWidthOnPage * ScrapEditViewRatio,fennevelArticle.ArticleHeightOnPage * ScrapEditViewRatio);
            CreateSizeChangeGrid(s);

            // Both axes are passed, but SizeChangeLeft reads only X.
            Point r = new Point(args.HorizontalChange, args.VerticalChange);
            SizeChangeLeft(s, r);
            
            // Triggers a new arrange pass so ArrangeOverride places the previews with their new
            // size and translation.
            UpdateLocation();
        }

        /// <remarks>우 변</remarks>
        private void HandleRight(object sender, DragDeltaEventArgs args)
        {            
            Size s = new Size(fennevelArticle.ArticleWidthOnPage * ScrapEditViewRatio, fennevelArticle.ArticleHeightOnPage * ScrapEditViewRatio);
            CreateSizeChangeGrid(s);
            Point r = new Point(args.HorizontalChange, args.VerticalChange);

            SIzeChangeRight(s, r);

            UpdateLocation();
        }

        /// <remarks>상 변</remarks>
        private void HandleTop(object sender, DragDeltaEventArgs args)
        {

            Size s = new Size(fennevelArticle.ArticleWidthOnPage * ScrapEditViewRatio, fennevelArticle.ArticleHeightOnPage * ScrapEditViewRatio);
            CreateSizeChangeGrid(s);
            Point r = new Point(args.HorizontalChange, args.VerticalChange);

            // Only the Y component matters to SizeChangeTop.
            SizeChangeTop(s, r);

            UpdateLocation();
        }

        /// <remarks>하 변</remarks>
        private void HandleBottom(object sender, DragDeltaEventArgs args)
        {

            Size s = new Size(fennevelArticle.ArticleWidthOnPage * ScrapEditViewRatio, fennevelArticle.ArticleHeightOnPage * ScrapEditViewRatio);
            CreateSizeChangeGrid(s);
            Point r = new Point(args.HorizontalChange, args.VerticalChange);
            
            SizeChangeBottom(s, r);

            UpdateLocation();
        }

        /// <remarks>우하단 모서리</remarks>
        private void HandleBottomRight(object sender, DragDeltaEventArgs args)
        {
            Size s = new Size(fennevelArticle.ArticleWidthOnPage * ScrapEditViewRatio, fennevelArticle.ArticleHeightOnPage * ScrapEditViewRatio);
            CreateSizeChangeGrid(s);
            Point r = new Point(args.HorizontalChange, args.VerticalChange);

            // Corner handlers go through the same steps; the aspect-ratio lock lives in the
            // SizeChange method, not here.
            SizeChangeBottomRight(s, r);

            UpdateLocation();
        }

        /// <remarks>우상단 모서리</remarks>
        private void HandleTopRight(object sender, DragDeltaEventArgs args)
        {

            Size s = new Size(fennevelArticle.ArticleWidthOnPage * ScrapEditViewRatio, fennevelArticle.ArticleHeightOnPage * ScrapEditViewRatio);
            CreateSizeChangeGrid(s);
            Point r = new Point(args.HorizontalChange, args.VerticalChange);

            SizeChangeTopRight(s, r);

            UpdateLocation();
        }

        /// <remarks>좌상단 모서리</remarks>
        private void HandleTopLeft(object sender, DragDeltaEventArgs args)
        {

            Size s = new Size(fennevelArticle.ArticleWidthOnPage * ScrapEditViewRatio, fennevelArticle.ArticleHeightOnPage * ScrapEditViewRatio);
            CreateSizeChangeGrid(s);
            Point r = new Point(args.HorizontalChange, args.VerticalChange);

            SizeChangeTopLeft(s, r);

            UpdateLocation();
        }

        /// <remarks>좌하단 모서리</remarks>
        private void HandleBottomLeft(object sender, DragDeltaEventArgs args)
        {
            Size s = new Size(fennevelArticle.ArticleWidthOnPage * ScrapEditViewRatio, fennevelArticle.ArticleHeightOnPage * ScrapEditViewRatio);
            CreateSizeChangeGrid(s);
            Point r = new Point(args.HorizontalChange, args.VerticalChange);

            SizeChangeBottomLeft(s, r);

            UpdateLocation();
        }
        #endregion
               

        #region Check Size

        /// <summary>
        /// Only the horizontal cut is bounded here, measured as the combined left and right cut in
        /// page units. dx/zoom may not push that sum below zero or above the on-page width minus
        /// the scaled minimum. Example: zoom 2 with cuts 10 and 0 and dx=-40 gives 10-20&lt;0, so
        /// dx becomes -20 and the preview widens by only 10 page pixels.
        /// </summary>
        private void CheckMaxMinSizebyLeftCut(ref Point ChangeSize)
        {
            // Without Shift the drag is a plain resize and is not bounded by these checks.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) == 0) return;
            //ctrl + shift가 아닌 shift로 자르도록 변경

            if ((fennevelArticle.ArticleCutLeftOnPage + fennevelArticle.ArticleCutRightOnPage + ChangeSize.X / ScrapEditViewRatio) < 0)
            {
                ChangeSize.X = -(fennevelArticle.ArticleCutLeftOnPage + fennevelArticle.ArticleCutRightOnPage) * ScrapEditViewRatio;
            }

            if ((fennevelArticle.ArticleCutLeftOnPage + fennevelArticle.ArticleCutRightOnPage + ChangeSize.X / ScrapEditViewRatio) >
                (fennevelArticle.sizeOnPagePixel.Width - (Default.ARTICLE_CUTMINSIZE * fennevelArticle.ParentArticle.sizeOrgArticlePixel.Width / fennevelArticle.sizeOnPagePixel.Width)))
            {
                // Solves sum + dx/zoom = width - minimum for dx, so the preview stops at the
                // smallest allowed crop.
                ChangeSize.X = (fennevelArticle.sizeOnPagePixel.Width - (Default.ARTICLE_CUTMINSIZE * fennevelArticle.ParentArticle.sizeOrgArticlePixel.Width / fennevelArticle.sizeOnPagePixel.Width) - fennevelArticle.ArticleCutLeftOnPage - fennevelArticle.ArticleCutRightOnPage) * ScrapEditViewRatio;

            }
        }

        /// <summary>
        /// Dragging the right thumb leftwards (negative dx) increases the cut, so dx enters with a
        /// minus sign. Both bounds are solved for dx accordingly.
        /// </summary>
        private void CheckMaxMinSizebyRightCut(ref Point ChangeSize)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Shift) == 0) return;
            //ctrl + shift가 아닌 shift로 자르도록 변경
            if ((fennevelArticle.ArticleCutLeftOnPage + fennevelArticle.ArticleCutRightOnPage - ChangeSize.X / ScrapEditViewRatio) < 0)
                ChangeSize.X = (fennevelArticle.ArticleCutLeftOnPage + fennevelArticle.ArticleCutRightOnPage) * ScrapEditViewRatio;

            
            if ((fennevelArticle.ArticleCutLeftOnPage + fennevelArticle.ArticleCutRightOnPage - ChangeSize.X / ScrapEditViewRatio) > 
                fennevelArticle.sizeOnPagePixel.Width - (Default.ARTICLE_CUTMINSIZE * fennevelArticle.ParentArticle.sizeOrgArticlePixel.Width / fennevelArticle.sizeOnPagePixel.Width))
            {
                // Follows from sum - dx/zoom = width - minimum, which gives dx = (minimum + sum -
                // width) × zoom.
                ChangeSize.X = ((Default.ARTICLE_CUTMINSIZE * fennevelArticle.ParentArticle.sizeOrgArticlePixel.Width / fennevelArticle.sizeOnPagePixel.Width) + fennevelArticle.ArticleCutLeftOnPage + fennevelArticle.ArticleCutRightOnPage - fennevelArticle.sizeOnPagePixel.Width)
                    * ScrapEditViewRatio;
            }

        }

        /// <summary>
        /// Mirrors the left check on the Y axis, using the top and bottom cuts and the on-page
        /// height.
        /// </summary>
        private void CheckMaxMinSizebyTopCut(ref Point ChangeSize)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Shift) == 0) return;
            //ctrl + shift가 아닌 shift로 자르도록 변경
            if ((fennevelArticle.ArticleCutTopOnPage + fennevelArticle.ArticleCutBottomOnPage + ChangeSize.Y / ScrapEditViewRatio) < 0)
            {
                ChangeSize.Y = -(fennevelArticle.ArticleCutTopOnPage + fennevelArticle.ArticleCutBottomOnPage) * ScrapEditViewRatio;
            }

            if ((fennevelArticle.ArticleCutTopOnPage + fennevelArticle.ArticleCutBottomOnPage + ChangeSize.Y / ScrapEditViewRatio) >
    (fennevelArticle.sizeOnPagePixel.Height - (Default.ARTICLE_CUTMINSIZE * fennevelArticle.ParentArticle.sizeOrgArticlePixel.Height / fennevelArticle.sizeOnPagePixel.Height)))
            {
                ChangeSize.Y = (fennevelArticle.sizeOnPagePixel.Height - (Default.ARTICLE_CUTMINSIZE * fennevelArticle.ParentArticle.sizeOrgArticlePixel.Height / fennevelArticle.sizeOnPagePixel.Height) - fennevelArticle.ArticleCutTopOnPage - fennevelArticle.ArticleCutBottomOnPage) * ScrapEditViewRatio;

            }
        }

        /// <summary>
        /// Mirrors the right check on the Y axis: an upward drag of the bottom thumb adds to the
        /// cut.
        /// </summary>
        private void CheckMaxMinSizebyBottomCut(ref Point ChangeSize)
        {

            if ((Keyboard.Modifiers & ModifierKeys.Shift) == 0) return;
            //ctrl + shift가 아닌 shift로 자르도록 변경
            if ((fennevelArticle.ArticleCutTopOnPage + fennevelArticle.ArticleCutBottomOnPage - ChangeSize.Y / ScrapEditViewRatio) < 0)
            {
                ChangeSize.Y = (fennevelArticle.ArticleCutTopOnPage + fennevelArticle.ArticleCutBottomOnPage) * ScrapEditViewRatio;
            }

            if ((fennevelArticle.ArticleCutTopOnPage + fennevelArticle.ArticleCutBottomOnPage - ChangeSize.Y / ScrapEditViewRatio) >
    (fennevelArticle.sizeOnPagePixel.Height - (Default.ARTICLE_CUTMINSIZE * fennevelArticle.ParentArticle.sizeOrgArticlePixel.Height / fennevelArticle.sizeOnPagePixel.Height)))
            {
                ChangeSize.Y = ((Default.ARTICLE_CUTMINSIZE * fennevelArticle.ParentArticle.sizeOrgArticlePixel.Height / fennevelArticle.sizeOnPagePixel.Height) + fennevelArticle.ArticleCutTopOnPage + fennevelArticle.ArticleCutBottomOnPage - fennevelArticle.sizeOnPagePixel.Height)
                    * ScrapEditViewRatio;

            }
        }
        #endregion

        #region 모서리에서 자른 경우 비율 체크
        /// <summary>
        /// Works on magnitudes, then restores the signs. The side that lags behind the original
        /// ratio is grown to match, so the box always grows to contain the pointer. ChangeSize is
        /// then rewritten to fit the new w and h.
        /// </summary>
        private void CheckRatioAndChange(ref double w, ref double h, ref Point ChangeSize, Size ElementSize, bool Top, bool Left)
        {
            double orgRatio = ElementSize.Width / ElementSize.Height;

            bool wNegative = false;
            if (w < 0)
            {
                wNegative = true;
                w = -w;
            }

            
            bool hNegative = false;
            if(h < 0)
            {
                hNegative = true;
                h = -h;
            }
            // A zero h gives an infinite or NaN ratio; the comparison below then fails, so h is
            // recomputed from w.
            double changeRatio = w / h;

            if (orgRatio != changeRatio)
            {
                // Example with ratio 2 and w=240, h=140: 1.71 is below 2, so w becomes 280. With
                // w=300, h=100 the ratio is 3, so h becomes 150.
                if (orgRatio > changeRatio)
                {
                    w = h * orgRatio;
                }
                else
                {
                    h = w / orgRatio;
                }
            }

            if (hNegative)
                h = -h;

            

            if (wNegative)
                w = -w;
            // Inverts the caller's formulas: Top uses H - dy, so dy = H - h; otherwise H + dy, so
            // dy = h - H. The same holds for X with Left.
            if(Top == true)
                ChangeSize.Y = (ElementSize.Height - h);
            else
                ChangeSize.Y = (h - ElementSize.Height);

            if (Left == true)
                ChangeSize.X = (ElementSize.Width - w);
            else
                ChangeSize.X = (w - ElementSize.Width);
        }
        #endregion


        #region Arrange의 핵심 부분이 들어가 있음
        /// <summary>
        /// Arrange의 핵심 부분
        /// </summary>
        /// <param name="finalSize">Arrange 객체가 배치되는 최종 영역</param>
        /// <returns></returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // The adorner's DesiredSize serves as each thumb's slot, centred on its target point
            // by subtracting half of it. The 10-pixel thumb then sits in the middle of that slot.
            double desiredWidth = this.DesiredSize.Width;
            double desiredHeight = this.DesiredSize.Height;

            // Computed from the article each pass, so the thumbs stay on the unchanged article
            // throughout a drag.
            Size s = new Size(fennevelArticle.ArticleWidthOnPage * ScrapEditViewRatio, fennevelArticle.ArticleHeightOnPage * ScrapEditViewRatio);
            // Body corners are offset by the left margin and the head, because the adorner's
            // origin is the top-left of the whole article, margins included.
            topLeft.Arrange(new Rect(-desiredWidth / 2 + LeftWidthOnPage, -desiredHeight / 2 + HeadHeightOnPage, desiredWidth, desiredHeight));
            topRight.Arrange(new Rect(s.Width + LeftWidthOnPage - desiredWidth / 2, -desiredHeight / 2 + HeadHeightOnPage, desiredWidth, desiredHeight));
            bottomLeft.Arrange(new Rect(-desiredWidth / 2 + LeftWidthOnPage, s.Height + HeadHeightOnPage - desiredHeight / 2, desiredWidth, desiredHeight));
            bottomRight.Arrange(new Rect(s.Width + LeftWidthOnPage - desiredWidth / 2, s.Height + HeadHeightOnPage - desiredHeight / 2, desiredWidth, desiredHeight));

            Top.Arrange(new Rect(s.Width / 2 + LeftWidthOnPage - desiredWidth / 2, -desiredHeight / 2 + HeadHeightOnPage, desiredWidth, desiredHeight));
            Left.Arrange(new Rect(-desiredWidth / 2 + LeftWidthOnPage, s.Height / 2 + HeadHeightOnPage - desiredHeight / 2, desiredWidth, desiredHeight));
            Bottom.Arrange(new Rect(s.Width / 2 + LeftWidthOnPage - desiredWidth / 2, s.Height + HeadHeightOnPage - desiredHeight / 2, desiredWidth, desiredHeight));
            Right.Arrange(new Rect(s.Width + LeftWidthOnPage - desiredWidth / 2, s.Height / 2 + HeadHeightOnPage - desiredHeight / 2, desiredWidth, desiredHeight));


            // Covers the body plus all four margins, starting at the adorner origin.
            OutLine.Width = s.Width + LeftWidthOnPage + RightWidthOnPage;
            OutLine.Height = s.Height + HeadHeightOnPage + TailHeightOnPage;
            OutLine.Arrange(new Rect(0, 0, OutLine.Width, OutLine.Height));


            // Previews are laid out at the body origin; their RenderTransform then applies the
            // drag translation.
            if (SizeCutObject != null)
                SizeCutObject.Arrange(new Rect(LeftWidthOnPage, HeadHeightOnPage, SizeCutObject.Width, SizeCutObject.Height));

            if (SizeChangeObject != null)
            {


                SizeChangeObject.Arrange(new Rect(LeftWidthOnPage, HeadHeightOnPage, SizeChangeObject.Width, SizeChangeObject.Height));

                // Placed at the preview's translation without the margin offset and enlarged by
                // the margins, so it frames the previewed body together with the head, tail and
                // side areas.
                if (SizeChangeRect != null)
                    SizeChangeRect.Arrange(
                        new Rect(SizeChangeObject.RenderTransform.Value.OffsetX,
                        SizeChangeObject.RenderTransform.Value.OffsetY,
                        SizeChangeObject.Width + LeftWidthOnPage + RightWidthOnPage,
                        SizeChangeObject.Height + HeadHeightOnPage + TailHeightOnPage));
            }

            
            // Returns finalSize unchanged; the children are allowed to extend beyond it.
            return finalSize;
        }
        #endregion


        #region 한개의 방향 Thumb 생성
        /// <summary>
        /// 한개의 방향 Thumb 생성
        /// </summary>
        /// <param name="cornerThumb">생성할 Thumb</param>
        /// <param name="customizedCursor">Cursor Type GDI</param>
        private void BuildAdornerCorner(ref Thumb cornerThumb, Cursor customizedCursor)
        {
            // The ref parameter lets this assign the caller's field; the guard makes a second call
            // for the same field do nothing.
            if (cornerThumb != null)
                return;
            cornerThumb = new Thumb();
            cornerThumb.Cursor = customizedCursor;
            // A fixed 10x10 size inside the larger arrange slot keeps the thumb centred on its
            // target point.
            cornerThumb.Height = cornerThumb.Width = 10;
            cornerThumb.Opacity = 0.5;
            cornerThumb.Background = new SolidColorBrush(Colors.MediumBlue);
            visualChildren.Add(cornerThumb);

            // OverrideCursor applies to the whole application, so MouseLeave clears it when the
            // pointer moves off the thumb.
            cornerThumb.MouseEnter += (sender, e) => Mouse.OverrideCursor = customizedCursor;
            cornerThumb.MouseLeave += (sender, e) => Mouse.OverrideCursor = null;
        }
        #endregion


        #region Adorner 확장 함수
        /// <summary>
        /// Adorner의 변수
        /// </summary>
        protected override int VisualChildrenCount
        {
            // Count of all children, including previews while a drag is in progress.
            get { return visualChildren.Count; }
        }

        /// <summary>
        /// Adorner의 변수
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            // Index order is the order of addition, which is also the drawing order.
            return visualChildren[index];
        }

        public void UpdateLocation()
        {
            // Parent is an AdornerLayer only once this adorner has been added to one; before that
            // the call does nothing.
            AdornerLayer parentLayer = Parent as AdornerLayer;
            if (parentLayer != null)
                parentLayer.Update(AdornedElement);
        }
        #endregion
    }
}
