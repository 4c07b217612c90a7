/*
 * Provides the on-screen handles for resizing and cropping one FennevelArticle: eight Thumb
 * handles and an outline are laid around the article, and dragging a handle shows a temporary
 * preview before anything on the article changes. Each DragDelta handler scales the article's page
 * size by the window's current view ratio and builds the preview rectangles if they don't exist
 * yet. It then turns the drag delta into the article's unrotated frame according to
 * nArticleRotateMode and passes it to a SizeChange method, which sizes and translates the previews
 * and records MoveOffset. DragCompleted either writes a new cut rectangle (Shift held, plus
 * further conditions) or writes the new page size and moves the article by MoveOffset, and then
 * discards all previews. The previews and MoveOffset are the only state carried from a drag's
 * DragDelta calls to its DragCompleted, and ArrangeOverride, re-run through UpdateLocation after
 * each delta, places handles and previews for each rotate mode.
 */
#region using
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Diagnostics;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
#endregion
namespace TelriTix
{
    /// <summary>
    /// FennevelArticleのサイズと位置変更用のアドーナー
    /// </summary>
    public class ResizingAdorner : Adorner
    {
        /// <summary>
        /// Offset produced by the most recent SizeChange call and read only in the resize branch of
        /// DragCompleted, where it is passed to MovePoint as it stands. It stays in the view-scaled
        /// units of the drag deltas, and for rotated modes its axes are already in page
        /// orientation, e.g. a local bottom-edge change of 20 in mode 2 stores (0, -20).
        /// </summary>
        Point MoveOffset = new Point(0, 0);

        #region プロパティ

        #region Thumbプロパティ
        /// <summary>
        /// Corner handles, each created once by BuildAdornerCorner in the constructor and
        /// positioned by ArrangeOverride; which SizeChange method a corner drives depends on
        /// nArticleRotateMode, so bottomRight drives SizeChangeTopLeft in mode 2.
        /// </summary>
        Thumb topLeft, topRight, bottomLeft, bottomRight;
        /// <summary>
        /// Edge-midpoint handles. Inside CheckRatioAndChange the bool parameters named Top and Left
        /// hide the Top and Left fields declared here.
        /// </summary>
        Thumb Top, Left, Bottom, Right;
        /// <summary>
        /// Dark blue one-pixel frame around the article body plus its head, tail, left and right
        /// margins; ArrangeOverride gives it the same unrotated size in every mode, and its
        /// RenderTransform comes only from the multi-binding set up in the constructor, which
        /// follows nRotateArticle rather than nArticleRotateMode.
        /// </summary>
        public Rectangle OutLine;
        #endregion

        /// <summary>
        /// Children drawn by this adorner through the VisualChildrenCount and GetVisualChild
        /// overrides; later additions draw over earlier ones, so the previews added during a drag
        /// sit above the handles and the outline.
        /// </summary>
        VisualCollection visualChildren;

        #region 親DahamiArticle
        /// <summary>
        /// The adorned article, held with its own type so page sizes, margins, cut amounts and the
        /// parent window's ratios can be read; the constructor assigns it before any handle is
        /// built because BuildAdornerCorner binds to its ParentArticle.window.
        /// </summary>
        FennevelArticle fennevelArticle;
        #endregion

        #region サイズ変更オブジェクト
        /// <summary>
        /// サイズ変更オブジェクト
        /// </summary>
        Rectangle SizeChangeObject;
        /// <summary>
        /// サイズ変更枠
        /// </summary>
        Rectangle SizeChangeRect;
        /// <summary>
        /// 切換えサイズ変更オブジェクト
        /// </summary>
        Rectangle SizeCutObject;
        /// <summary>
        /// サイズ変更オブジェクトのWidth
        /// </summary>
        double SizeObjectWidth
        {
            // Pushes one width to both previews without storing it. Either preview is null outside
            // a drag because DragCompleted clears them, so the setter skips missing ones.
            set
            {
                if (SizeChangeObject != null)
                {
                    this.SizeChangeObject.Width = value;
                }
                if (SizeCutObject != null)
                {
                    this.SizeCutObject.Width = value;
                }
            }
        }
        /// <summary>
        /// サイズ変更オブジェクトのHeight
        /// </summary>
        double SizeObjectHeight
        {
            // Same as the width setter but for height. The SizeChange methods set height and width
            // before the render transform, which matters because the rotation correction in
            // SizeObjectRenderTransform reads SizeChangeObject.Height and Width.
            set
            {
                if (SizeChangeObject != null)
                {
                    this.SizeChangeObject.Height = value;
                }
                if (SizeCutObject != null)
                {
                    this.SizeCutObject.Height = value;
                }
            }
        }

        /// <summary>
        /// Last translation handed to the setter below; both transform groups and SizeCutObject
        /// reference this same instance.
        /// </summary>
        TranslateTransform _SizeObjectRenderTransform = null;
        /// <summary>
        /// サイズ変更オブジェクトのRenderTransform
        /// </summary>
        public TranslateTransform SizeObjectRenderTransform
        {
            // Builds the transform for the resize preview and its red frame. It applies the drag
            // translation first; for modes 1 to 3 it then rotates 90, 180 or 270 degrees about the
            // origin and adds a translation that brings the rotated shape back into positive
            // coordinates. SizeChangeObject is arranged at the margin-offset body origin while
            // SizeChangeRect is arranged at (0,0) and includes the margins, so the two groups end
            // with different corrections.
            set
            {
                if (SizeChangeObject != null)
                {
                    _SizeObjectRenderTransform = value;
                    // Two separate groups are needed because the preview and the frame share the
                    // translation and rotation but end with different correcting translations.
                    TransformGroup transformGroup = new TransformGroup();
                    TransformGroup transformGroupRect = new TransformGroup();

                    transformGroup.Children.Add(_SizeObjectRenderTransform);
                    transformGroupRect.Children.Add(_SizeObjectRenderTransform);

                    #region RotateMode=1~3
                    // Mode 0 keeps only the drag translation; a value outside 0 to 3 also passes
                    // through here without any rotation, since none of the inner branches match.
                    if (nArticleRotateMode != 0)
                    {
                        if (nArticleRotateMode == 1)
                        {
                            // A 90-degree turn maps (x, y) to (-y, x), so a preview of width W and
                            // height H lands in x from -H to 0, and adding Height moves it back to
                            // 0..H.
                            RotateTransform _SR = new RotateTransform(90);
                            transformGroup.Children.Add(_SR);
                            transformGroupRect.Children.Add(_SR);

                            // Besides the Height shift, the preview moves up by HeadHeightOnPage
                            // and the frame right by it, e.g. height 80 and head 10 give (80, -10)
                            // for the preview and (90, 0) for the frame.
                            transformGroup.Children.Add(new TranslateTransform(this.SizeChangeObject.Height, -this.HeadHeightOnPage));
                            transformGroupRect.Children.Add(new TranslateTransform(this.SizeChangeObject.Height + this.HeadHeightOnPage, 0));
                        }
                        else if (nArticleRotateMode == 2)
                        {
                            // 180 degrees maps (x, y) to (-x, -y), so adding Width and Height
                            // restores the position.
                            RotateTransform _SR = new RotateTransform(180);

                            transformGroup.Children.Add(_SR);
                            transformGroupRect.Children.Add(_SR);

                            // The head margin is then subtracted for the preview and added for the
                            // frame, e.g. W 120, H 80 and head 10 give (120, 70) and (120, 90).
                            transformGroup.Children.Add(new TranslateTransform(this.SizeChangeObject.Width, this.SizeChangeObject.Height - this.HeadHeightOnPage));
                            transformGroupRect.Children.Add(new TranslateTransform(this.SizeChangeObject.Width, this.SizeChangeObject.Height + this.HeadHeightOnPage));
                        }
                        else if (nArticleRotateMode == 3)
                        {
                            // 270 degrees maps (x, y) to (y, -x), so the shape lies in y from -W
                            // to 0 and Width is added back on Y.
                            RotateTransform _SR = new RotateTransform(270);

                            transformGroup.Children.Add(_SR);
                            transformGroupRect.Children.Add(_SR);

                            // The preview also moves right by the head margin and up by it, while
                            // the frame only gets the Width shift.
                            transformGroup.Children.Add(new TranslateTransform(this.HeadHeightOnPage, this.SizeChangeObject.Width - this.HeadHeightOnPage));
                            transformGroupRect.Children.Add(new TranslateTransform(0, this.SizeChangeObject.Width));

                        }
                    }
                    #endregion

                    // The groups are rebuilt on every call, so the rotation correction always uses
                    // the current preview Width and Height.
                    this.SizeChangeObject.RenderTransform = transformGroup;
                    this.SizeChangeRect.RenderTransform = transformGroupRect;
                }
                if (SizeCutObject != null)
                {
                    _SizeObjectRenderTransform = value;
                    // The cut preview receives only the plain translation, with no rotation or
                    // margin correction; ArrangeOverride places it at the body origin.
                    this.SizeCutObject.RenderTransform = _SizeObjectRenderTransform;
                }
            }
        }

        /// <summary>
        /// Quarter-turn count read by every switch in this class: 0 to 3 select 0, 90, 180 or 270
        /// degrees in SizeObjectRenderTransform. In the Handle methods any other value reaches the
        /// default branch, so no SizeChange method runs for that drag.
        /// </summary>
        int _nArticleRotateMode = 0;
        /// <summary>
        /// 記事回転モード
        /// </summary>
        public int nArticleRotateMode
        {
            get
            {
                return _nArticleRotateMode;
            }
            set
            {
                _nArticleRotateMode = value;
                // UpdateLayout asks WPF to finish any pending layout immediately; ArrangeOverride
                // reads this value to choose where the handles go.
                UpdateLayout();
            }

        }
        #endregion

        TransformGroup _RotateRenderTransform = new TransformGroup();
        public TransformGroup RotateRenderTransform
        {
            set
            {
                _RotateRenderTransform = value;
            }
        }

        #region HeadHeightOnPage
        /// <summary>
        /// Head margin in view units: dHeadHeightPixel times the window's ScrapEditViewRatio, or
        /// ThumbnailViewRatio when the article is in thumb mode, e.g. 40 × 0.5 gives 20. It is
        /// recomputed on each read so it follows ratio changes; the Tail, Left and Right properties
        /// below apply the same rule to their own margins.
        /// </summary>
        public double HeadHeightOnPage
        {
            get
            {
                if (!this.fennevelArticle.IsThumbMode)
                {
                    return this.fennevelArticle.dHeadHeightPixel * this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio;
                }
                else
                {
                    return this.fennevelArticle.dHeadHeightPixel * this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio;
                }
            }
        }
        #endregion

        #region TailHeightOnPage
        /// <summary>
        /// Tail margin in view units; ArrangeOverride uses it to size the outline and the red
        /// frame, and in mode 1 to build the X positions of the left-side handles.
        /// </summary>
        public double TailHeightOnPage
        {
            get
            {
                if (!this.fennevelArticle.IsThumbMode)
                {
                    return this.fennevelArticle.dTailHeightPixel * this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio;
                }
                else
                {
                    return this.fennevelArticle.dTailHeightPixel * this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio;
                }
            }
        }
        #endregion

        #region LeftWidthOnPage
        /// <summary>
        /// Left margin in view units; in modes 0 and 2 it is the X position of the article body, so
        /// handles start after it, and both previews are arranged after it in every mode.
        /// </summary>
        public double LeftWidthOnPage
        {
            get
            {
                if (!this.fennevelArticle.IsThumbMode)
                {
                    return this.fennevelArticle.dLeftWidthPixel * this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio;
                }
                else
                {
                    return this.fennevelArticle.dLeftWidthPixel * this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio;
                }
            }
        }
        #endregion

        #region RightWidthOnPage
        /// <summary>
        /// Right margin in view units; it only enlarges the outline and the red frame and never
        /// moves a handle.
        /// </summary>
        public double RightWidthOnPage
        {
            get
            {
                if (!this.fennevelArticle.IsThumbMode)
                {
                    return this.fennevelArticle.dRightWidthPixel * this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio;
                }
                else
                {
                    return this.fennevelArticle.dRightWidthPixel * this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio;
                }
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="adornedElement"></param>
        public ResizingAdorner(FennevelArticle adornedElement)
            : base(adornedElement)
        {
            // Must exist before BuildAdornerCorner and the outline add to it below; passing this
            // makes the adorner the visual parent of everything it holds.
            visualChildren = new VisualCollection(this);

            #region FennevelArticle
            fennevelArticle = adornedElement;
            #endregion

            #region 各ボタン作成

            // Each call creates a handle only if the field is still null, so the field is passed
            // by ref for the method to fill; corners on the same diagonal share a cursor, e.g.
            // topLeft and bottomRight both use SizeNWSE.
            BuildAdornerCorner(ref topLeft, Cursors.SizeNWSE);
            BuildAdornerCorner(ref topRight, Cursors.SizeNESW);
            BuildAdornerCorner(ref bottomLeft, Cursors.SizeNESW);
            BuildAdornerCorner(ref bottomRight, Cursors.SizeNWSE);
            BuildAdornerCorner(ref Top, Cursors.SizeNS);
            BuildAdornerCorner(ref Left, Cursors.SizeWE);
            BuildAdornerCorner(ref Bottom, Cursors.SizeNS);
            BuildAdornerCorner(ref Right, Cursors.SizeWE);
            #endregion

            #region 枠作成
            // Added after the handles, so it draws above them; the hit-test setting below keeps it
            // from taking their mouse input.
            OutLine = new Rectangle();
            OutLine.Fill = null;
            // 描かれる四角形はマウスに反応しない
            OutLine.IsHitTestVisible = false;
            OutLine.StrokeThickness = 1;
            OutLine.Stroke = Brushes.DarkBlue;
            OutLine.VerticalAlignment = VerticalAlignment.Top;
            OutLine.HorizontalAlignment = HorizontalAlignment.Left;
            visualChildren.Add(OutLine);
            #endregion

            // The ratio property is chosen once here from IsThumbMode, so the binding follows
            // whichever ratio matched the mode when this adorner was built.
            string strBindingRatio = "ScrapEditViewRatio";
            if (this.fennevelArticle.IsThumbMode)
            {
                strBindingRatio = "ThumbnailViewRatio";
            }
            // Four values feed the outline's rotation converter in this order: view ratio,
            // nRotateArticle, sizeOnPagePixel and dHeadHeightPixel. A MultiBinding hands its
            // values to the converter in the order the bindings were added, so reordering these
            // Add calls changes the converter's inputs.
            MultiBinding multiBinding = new MultiBinding();
            Binding bindingRenderRatio = new Binding(strBindingRatio);
            bindingRenderRatio.Source = this.fennevelArticle.ParentArticle.window;
            multiBinding.Bindings.Add(bindingRenderRatio);
            Binding bindingDegree = new Binding("nRotateArticle");
            bindingDegree.Source = this.fennevelArticle;
            multiBinding.Bindings.Add(bindingDegree);
            Binding bindingOrgSize = new Binding("sizeOnPagePixel");
            bindingOrgSize.Source = this.fennevelArticle;
            multiBinding.Bindings.Add(bindingOrgSize);
            // The variable is reused but receives a new Binding, so the sizeOnPagePixel binding
            // already added stays as the third entry.
            bindingOrgSize = new Binding("dHeadHeightPixel");
            bindingOrgSize.Source = this.fennevelArticle;
            multiBinding.Bindings.Add(bindingOrgSize);
            multiBinding.Converter = new RenderTransform_RotateTransformConverter();
            // Binding RenderTransform means any later direct assignment to OutLine.RenderTransform
            // would replace this binding.
            OutLine.SetBinding(Rectangle.RenderTransformProperty, multiBinding);

            #region ハンドラー定義

            // Each handle has its own DragDelta handler, but all eight share DragCompleted. That
            // handler decides between cutting and resizing from keyboard and article state, not
            // from which handle moved.
            bottomRight.DragDelta += new DragDeltaEventHandler(this.HandleBottomRight);
            bottomRight.DragCompleted += new DragCompletedEventHandler(this.DragCompleted);
            Left.DragDelta += new DragDeltaEventHandler(this.HandleLeft);
            Left.DragCompleted += new DragCompletedEventHandler(this.DragCompleted);
            Right.DragDelta += new DragDeltaEventHandler(this.HandleRight);
            Right.DragCompleted += new DragCompletedEventHandler(this.DragCompleted);
            Top.DragDelta += new DragDeltaEventHandler(this.HandleTop);
            Top.DragCompleted += new DragCompletedEventHandler(this.DragCompleted);
            Bottom.DragDelta += new DragDeltaEventHandler(this.HandleBottom);
            Bottom.DragCompleted += new DragCompletedEventHandler(this.DragCompleted);
            topLeft.DragDelta += new DragDeltaEventHandler(this.HandleTopLeft);
            topLeft.DragCompleted += new DragCompletedEventHandler(this.DragCompleted);
            topRight.DragDelta += new DragDeltaEventHandler(this.HandleTopRight);
            topRight.DragCompleted += new DragCompletedEventHandler(this.DragCompleted);
            bottomLeft.DragDelta += new DragDeltaEventHandler(this.HandleBottomLeft);
            bottomLeft.DragCompleted += new DragCompletedEventHandler(this.DragCompleted);
            #endregion
        }

        #region CreateSizeChangeGrid
        /// <summary>
        /// サイズ変更時のイメージ作成
        /// </summary>
        /// <param name="size"></param>
        void CreateSizeChangeGrid(Size size)
        {
            // Called on every DragDelta; the null checks mean only the first delta of a drag
            // builds the previews and later deltas reuse them, so the size argument only sets the
            // starting width and height. DragCompleted clears all three so the next drag builds
            // new ones.
            if (this.SizeChangeObject == null)
            {
                // The fill is a VisualBrush of the article's gridOnPage, so the preview shows the
                // article's current content stretched to the preview size.
                VisualBrush vb = new VisualBrush(this.fennevelArticle.gridOnPage);
                SizeChangeObject = new Rectangle();
                SizeChangeObject.Fill = vb;
                SizeChangeObject.Width = size.Width;
                SizeChangeObject.Height = size.Height;
                // 描かれる四角形はマウスに反応しない
                SizeChangeObject.IsHitTestVisible = false;
                // サイズ変更ウインドウが隠れないように透明度設定
                if (this.fennevelArticle.mainWindow.setting.bShowResizingArticleContents)
                {
                    // Half opacity lets content under the preview stay visible when the setting
                    // asks to show the article content during resizing.
                    SizeChangeObject.Opacity = 0.5;
                }
                else
                {
                    // Opacity 0 hides only the content; the rectangle keeps its size and
                    // transform, and the red frame still shows the new bounds.
                    SizeChangeObject.Opacity = 0;
                }
                #region SizeCutObject表示はないように設定
                // Visibility follows the window's nCutFennevelArticleMode through
                // IntToNoVisibilityConverter. SizeCutObject binds the same value through
                // IntToVisibilityConverter, so that mode value decides which kind of preview is
                // shown.
                Binding binding = new Binding("nCutFennevelArticleMode");
                binding.Source = this.fennevelArticle.ParentArticle.window;
                binding.Converter = new IntToNoVisibilityConverter();
                SizeChangeObject.SetBinding(Rectangle.VisibilityProperty, binding);
                #endregion
                visualChildren.Add(SizeChangeObject);
            }
            if (this.SizeChangeRect == null)
            {
                // Red two-pixel frame with no fill and no size set here; ArrangeOverride sizes it
                // from SizeChangeObject plus all four margins, and only while SizeChangeObject
                // exists.
                SizeChangeRect = new Rectangle();
                SizeChangeRect.Stroke = Brushes.Red;
                SizeChangeRect.StrokeThickness = 2;
                // 描かれる四角形はマウスに反応しない
                SizeChangeRect.IsHitTestVisible = false;
                #region SizeCutObject表示はないように設定
                Binding binding = new Binding("nCutFennevelArticleMode");
                binding.Source = this.fennevelArticle.ParentArticle.window;
                binding.Converter = new IntToNoVisibilityConverter();
                SizeChangeRect.SetBinding(Rectangle.VisibilityProperty, binding);
                #endregion
                visualChildren.Add(SizeChangeRect);
            }
            if (this.SizeCutObject == null)
            {
                // Half-transparent, blue-outlined preview without a fill; it starts at the article
                // size and is resized by the same width and height setters as SizeChangeObject,
                // but receives only the unrotated translation.
                SizeCutObject = new Rectangle();
                // サイズ変更ウインドウが隠れないように透明度設定
                SizeCutObject.Opacity = 0.5;
                SizeCutObject.Stroke = Brushes.Blue;
                SizeCutObject.Width = size.Width;
                SizeCutObject.Height = size.Height;
                // 描かれる四角形はマウスに反応しない
                SizeCutObject.IsHitTestVisible = false;
                #region SizeCutObject表示は切換えを表示するように設定
                Binding binding = new Binding("nCutFennevelArticleMode");
                binding.Source = this.fennevelArticle.ParentArticle.window;
                binding.Converter = new IntToVisibilityConverter();
                SizeCutObject.SetBinding(Rectangle.VisibilityProperty, binding);
                #endregion
                visualChildren.Add(SizeCutObject);
            }
        }
        #endregion

        #region サイズ変更に対するオブジェクトの変形

        #region SizeChangeTop
        /// <summary>
        /// Top変更時の各要素の移動サイズ計算
        /// </summary>
        /// <param name="ElementSize"></param>
        /// <param name="ChangeSize"></param>
        void SizeChangeTop(Size ElementSize, Point ChangeSize)
        {
            // ChangeSize is the drag delta already turned into the article's unrotated frame; with
            // Shift held its Y part is first limited so the vertical cut stays in range.
            CheckMaxMinSizebyTopCut(ref ChangeSize);

            // The new height is the old one minus the downward move. If the top is dragged past
            // the bottom, the height is mirrored and the preview starts at the old bottom, e.g.
            // height 100 and delta 130 give height 30 starting at Y 100.
            double h = ElementSize.Height - ChangeSize.Y;
            // pos_y keeps the delta before the flip adjustment; mode 3 uses it for MoveOffset.
            double pos_y = ChangeSize.Y;
            if (h < 0)
            {
                h = -h;
                ChangeSize.Y = ElementSize.Height;
            }

            SizeObjectHeight = h;
            // The translation acts on the preview before its rotation, while MoveOffset is in page
            // axes. In mode 3 the local top edge becomes the page's left side, so the move goes to
            // X. In modes 1 and 2 it becomes the page's right or bottom side, which does not move
            // the article origin, so the offset is zero.
            switch (this.nArticleRotateMode)
            {
                case 0:
                    SizeObjectRenderTransform = new TranslateTransform(0, ChangeSize.Y);
                    MoveOffset = new Point(0, ChangeSize.Y);
                    break;
                case 1:
                    SizeObjectRenderTransform = new TranslateTransform(0, 0);
                    MoveOffset = new Point(0, 0);
                    break;
                case 2:
                    SizeObjectRenderTransform = new TranslateTransform(0, 0);
                    MoveOffset = new Point(0, 0);
                    break;
                case 3:
                    SizeObjectRenderTransform = new TranslateTransform(0, ChangeSize.Y);
                    MoveOffset = new Point(pos_y, 0);
                    break;
                default:
                    break;
            }

        }
        #endregion

        #region SizeChangeBottom
        /// <summary>
        /// Bottom変更時の各要素の移動サイズ計算
        /// </summary>
        /// <param name="ElementSize"></param>
        /// <param name="ChangeSize"></param>
        void SizeChangeBottom(Size ElementSize, Point ChangeSize)
        {
            // Growing from the bottom keeps the top in place, so the translation is zero unless
            // the bottom is dragged above the top; then the height is mirrored and the preview
            // starts at the negative height, e.g. height 100 and delta -130 give height 30 at Y
            // -30.
            CheckMaxMinSizebyBottomCut(ref ChangeSize);

            double h = ChangeSize.Y + ElementSize.Height;
            double pos_y = ChangeSize.Y;
            if (h < 0)
            {
                ChangeSize.Y = h;
                h = -h;
            }
            else
                ChangeSize.Y = 0;

            SizeObjectHeight = h;
            // The local bottom edge is the page's left side in mode 1, its top in mode 2 and its
            // right side in mode 3. Growing it by pos_y therefore moves the article left in mode 1
            // and up in mode 2, while mode 3 leaves the origin in place.
            switch (this.nArticleRotateMode)
            {
                case 0:
                    SizeObjectRenderTransform = new TranslateTransform(0, ChangeSize.Y);
                    MoveOffset = new Point(0, ChangeSize.Y);
                    break;
                case 1:
                    SizeObjectRenderTransform = new TranslateTransform(0, pos_y);
                    MoveOffset = new Point(-pos_y, 0);
                    break;
                case 2:
                    SizeObjectRenderTransform = new TranslateTransform(0, pos_y);
                    MoveOffset = new Point(0, -pos_y);
                    break;
                case 3:
                    SizeObjectRenderTransform = new TranslateTransform(0, 0);
                    MoveOffset = new Point(0, 0);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region SizeChangeLeft
        /// <summary>
        /// Left変更時の各要素の移動サイズ計算
        /// </summary>
        /// <param name="ElementSize"></param>
        /// <param name="ChangeSize"></param>
        void SizeChangeLeft(Size ElementSize, Point ChangeSize)
        {
            // Same pattern as SizeChangeTop on the X axis: the width is the old width minus the
            // rightward move, mirrored to start at the old right edge when the left edge crosses
            // it, e.g. width 200 and delta 250 give width 50 at X 200.
            CheckMaxMinSizebyLeftCut(ref ChangeSize);

            double w = ElementSize.Width - ChangeSize.X;
            if (w < 0)
            {
                ChangeSize.X = ElementSize.Width;
                w = -w;
            }
            SizeObjectWidth = w;
            SizeObjectRenderTransform = new TranslateTransform(ChangeSize.X, 0);

            // The local left edge maps to the page's top in mode 1, hence the Y offset; it maps to
            // the right side in mode 2 and the bottom in mode 3, where the article origin does not
            // move.
            switch (this.nArticleRotateMode)
            {
                case 0:
                    SizeObjectRenderTransform = new TranslateTransform(ChangeSize.X, 0);
                    MoveOffset = new Point(ChangeSize.X, 0);
                    break;
                case 1:
                    SizeObjectRenderTransform = new TranslateTransform(ChangeSize.X, 0);
                    MoveOffset = new Point(0, ChangeSize.X);
                    break;
                case 2:
                    SizeObjectRenderTransform = new TranslateTransform(0, 0);
                    MoveOffset = new Point(0, 0);
                    break;
                case 3:
                    SizeObjectRenderTransform = new TranslateTransform(0, 0);
                    MoveOffset = new Point(0, 0);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region SizeChangeRight
        /// <summary>
        /// Right変更時の各要素の移動サイズ計算
        /// </summary>
        /// <param name="ElementSize"></param>
        /// <param name="ChangeSize"></param>
        void SizeChangeRight(Size ElementSize, Point ChangeSize)
        {
            // The width grows by the rightward move. ChangeSize.X becomes zero unless the right
            // edge crosses the left, in which case it holds the negative width, e.g. width 200 and
            // delta -250 give width 50 at X -50.
            CheckMaxMinSizebyRightCut(ref ChangeSize);

            double w = ElementSize.Width + ChangeSize.X;
            double pos_x = ChangeSize.X;
            if (w < 0)
            {
                ChangeSize.X = w;
                w = -w;
            }
            else
            {
                // Rightを右方向に移動（サイズを大きくする）ときのオブジェクト位置オフセット調整
                ChangeSize.X = 0;
            }

            SizeObjectWidth = w;
            // The local right edge is the page's bottom in mode 1, its left side in mode 2 and its
            // top in mode 3. Modes 2 and 3 therefore move the article by the unadjusted pos_x in
            // the opposite direction along page X or Y.
            switch (this.nArticleRotateMode)
            {
                case 0:
                    SizeObjectRenderTransform = new TranslateTransform(ChangeSize.X, 0);
                    MoveOffset = new Point(ChangeSize.X, 0);
                    break;
                case 1:
                    SizeObjectRenderTransform = new TranslateTransform(ChangeSize.X, 0);
                    MoveOffset = new Point(0, 0);
                    break;
                case 2:
                    SizeObjectRenderTransform = new TranslateTransform(pos_x, 0);
                    MoveOffset = new Point(-pos_x, 0);
                    break;
                case 3:
                    SizeObjectRenderTransform = new TranslateTransform(pos_x, 0);
                    MoveOffset = new Point(0, -pos_x);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region SizeChangeTopLeft
        /// <summary>
        /// TopLeft変更時の各要素の移動サイズ計算
        /// </summary>
        /// <param name="ElementSize"></param>
        /// <param name="ChangeSize"></param>
        void SizeChangeTopLeft(Size ElementSize, Point ChangeSize)
        {
            // Both Shift-held cut limits run before the new width and height are derived, so the
            // aspect step below works on already limited deltas.
            CheckMaxMinSizebyLeftCut(ref ChangeSize);
            CheckMaxMinSizebyTopCut(ref ChangeSize);

            double w = ElementSize.Width - ChangeSize.X;
            double h = ElementSize.Height - ChangeSize.Y;

            // Unless Shift or Ctrl is held, articles other than TextBoxArticle and RectArticle
            // keep their aspect ratio: CheckRatioAndChange adjusts w and h and rewrites
            // ChangeSize; Top and Left are true because this corner moves both the top and left
            // edges.
            if ((this.fennevelArticle.ParentArticle.nArticleMode != ArticleMode.TextBoxArticle) &&
                (this.fennevelArticle.ParentArticle.nArticleMode != ArticleMode.RectArticle))
            {
                if (((Keyboard.Modifiers & ModifierKeys.Shift) == 0) &&
                    ((Keyboard.Modifiers & ModifierKeys.Control) == 0))
                {
                    CheckRatioAndChange(ref w, ref h, ref ChangeSize, ElementSize, true, true);
                }
            }

            // Mirroring is done per axis after the ratio step, so a corner dragged past the
            // opposite corner gives a positive preview starting at the old far edges.
            if (w < 0)
            {
                ChangeSize.X = ElementSize.Width;
                w = -w;
            }
            if (h < 0)
            {
                h = -h;
                ChangeSize.Y = ElementSize.Height;
            }
            SizeObjectHeight = h;
            SizeObjectWidth = w;
            // Mode 1 turns the local left edge into the page top, so the X change becomes
            // MoveOffset.Y; mode 3 turns the local top into the page left, so the Y change becomes
            // MoveOffset.X; in mode 2 the moved edges become the page's right and bottom and
            // nothing moves.
            switch (this.nArticleRotateMode)
            {
                case 0:
                    SizeObjectRenderTransform = new TranslateTransform(ChangeSize.X, ChangeSize.Y);
                    MoveOffset = new Point(ChangeSize.X, ChangeSize.Y);
                    break;
                case 1:
                    SizeObjectRenderTransform = new TranslateTransform(ChangeSize.X, 0);
                    MoveOffset = new Point(0, ChangeSize.X);
                    break;
                case 2:
                    SizeObjectRenderTransform = new TranslateTransform(0, 0);
                    MoveOffset = new Point(0, 0);
                    break;
                case 3:
                    SizeObjectRenderTransform = new TranslateTransform(0, ChangeSize.Y);
                    MoveOffset = new Point(ChangeSize.Y, 0);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region SizeChangeBottomRight
        /// <summary>
        /// BottomRight変更時の各要素の移動サイズ計算
        /// </summary>
        /// <param name="ElementSize"></param>
        /// <param name="ChangeSize"></param>
        void SizeChangeBottomRight(Size ElementSize, Point ChangeSize)
        {
            // Both limits apply before the sizes; with no modifiers the ratio step gets Top and
            // Left false, so it rebuilds ChangeSize as new size minus old size.
            CheckMaxMinSizebyRightCut(ref ChangeSize);
            CheckMaxMinSizebyBottomCut(ref ChangeSize);

            double w = ElementSize.Width + ChangeSize.X;
            double h = ChangeSize.Y + ElementSize.Height;

            if ((this.fennevelArticle.ParentArticle.nArticleMode != ArticleMode.TextBoxArticle) &&
                 (this.fennevelArticle.ParentArticle.nArticleMode != ArticleMode.RectArticle))
            {
                if (((Keyboard.Modifiers & ModifierKeys.Shift) == 0) &&
                    ((Keyboard.Modifiers & ModifierKeys.Control) == 0))
                {
                    CheckRatioAndChange(ref w, ref h, ref ChangeSize, ElementSize, false, false);
                }
            }

            // pos_x and pos_y are taken after the ratio step, so rotated modes move the article by
            // the ratio-adjusted deltas.
            double pos_x = ChangeSize.X;
            double pos_y = ChangeSize.Y;

            if (w < 0)
            {
                ChangeSize.X = w;
                w = -w;
            }
            else
            {
                ChangeSize.X = 0;
            }
            if (h < 0)
            {
                ChangeSize.Y = h;
                h = -h;
            }
            else
            {
                ChangeSize.Y = 0;
            }

            SizeObjectHeight = h;
            SizeObjectWidth = w;
            // The local right edge is the page bottom in mode 1, left in mode 2 and top in mode 3,
            // and the local bottom edge is the page left in mode 1 and top in mode 2. Each edge
            // growing toward page left or top moves the article by the negative of its delta.
            switch (this.nArticleRotateMode)
            {
                case 0:
                    SizeObjectRenderTransform = new TranslateTransform(ChangeSize.X, ChangeSize.Y);
                    MoveOffset = new Point(ChangeSize.X, ChangeSize.Y);
                    break;
                case 1:
                    SizeObjectRenderTransform = new TranslateTransform(ChangeSize.X, pos_y);
                    MoveOffset = new Point(-pos_y, ChangeSize.X);
                    break;
                case 2:
                    SizeObjectRenderTransform = new TranslateTransform(pos_x, pos_y);
                    MoveOffset = new Point(-pos_x, -pos_y);
                    break;
                case 3:
                    SizeObjectRenderTransform = new TranslateTransform(pos_x, ChangeSize.Y);
                    MoveOffset = new Point(0, -pos_x);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region SizeChangeBottomLeft
        /// <summary>
        /// BottomLeft変更時の各要素の移動サイズ計算
        /// </summary>
        /// <param name="ElementSize"></param>
        /// <param name="ChangeSize"></param>
        void SizeChangeBottomLeft(Size ElementSize, Point ChangeSize)
        {
            // Left and bottom limits apply first; the ratio step gets Top false and Left true,
            // matching this corner's moved edges.
            CheckMaxMinSizebyLeftCut(ref ChangeSize);
            CheckMaxMinSizebyBottomCut(ref ChangeSize);

            double w = ElementSize.Width - ChangeSize.X;
            double h = ChangeSize.Y + ElementSize.Height;

            if ((this.fennevelArticle.ParentArticle.nArticleMode != ArticleMode.TextBoxArticle) &&
                 (this.fennevelArticle.ParentArticle.nArticleMode != ArticleMode.RectArticle))
            {
                if (((Keyboard.Modifiers & ModifierKeys.Shift) == 0) &&
                    ((Keyboard.Modifiers & ModifierKeys.Control) == 0))
                {
                    CheckRatioAndChange(ref w, ref h, ref ChangeSize, ElementSize, false, true);
                }
            }

            // Only pos_y is kept because only the bottom delta is reused unadjusted in the rotated
            // modes.
            double pos_y = ChangeSize.Y;

            if (w < 0)
            {
                ChangeSize.X = ElementSize.Width;
                w = -w;
            }
            if (h < 0)
            {
                ChangeSize.Y = h;
                h = -h;
            }
            else
            {
                ChangeSize.Y = 0;
            }

            SizeObjectHeight = h;
            SizeObjectWidth = w;
            // Mode 1 maps the local left to the page top and the local bottom to the page left;
            // mode 2 maps the local bottom to the page top; in mode 3 both edges become the page's
            // bottom and right, so nothing moves.
            switch (this.nArticleRotateMode)
            {
                case 0:
                    SizeObjectRenderTransform = new TranslateTransform(ChangeSize.X, ChangeSize.Y);
                    MoveOffset = new Point(ChangeSize.X, ChangeSize.Y);
                    break;
                case 1:
                    SizeObjectRenderTransform = new TranslateTransform(ChangeSize.X, pos_y);
                    MoveOffset = new Point(-pos_y, ChangeSize.X);
                    break;
                case 2:
                    SizeObjectRenderTransform = new TranslateTransform(0, pos_y);
                    MoveOffset = new Point(0, -pos_y);
                    break;
                case 3:
                    SizeObjectRenderTransform = new TranslateTransform(0, 0);
                    MoveOffset = new Point(0, 0);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region SizeChangeTopRight
        /// <summary>
        /// TopRight変更時の各要素の移動サイズ計算
        /// </summary>
        /// <param name="ElementSize"></param>
        /// <param name="ChangeSize"></param>
        void SizeChangeTopRight(Size ElementSize, Point ChangeSize)
        {
            // Right and top limits apply first; the ratio step gets Top true and Left false for
            // this corner.
            CheckMaxMinSizebyRightCut(ref ChangeSize);
            CheckMaxMinSizebyTopCut(ref ChangeSize);

            double w = ElementSize.Width + ChangeSize.X;
            double h = ElementSize.Height - ChangeSize.Y;
            if ((this.fennevelArticle.ParentArticle.nArticleMode != ArticleMode.TextBoxArticle) &&
                 (this.fennevelArticle.ParentArticle.nArticleMode != ArticleMode.RectArticle))
            {
                if (((Keyboard.Modifiers & ModifierKeys.Shift) == 0) &&
                    ((Keyboard.Modifiers & ModifierKeys.Control) == 0))
                {
                    CheckRatioAndChange(ref w, ref h, ref ChangeSize, ElementSize, true, false);
                }
            }

            double pos_x = ChangeSize.X;
            double pos_y = ChangeSize.Y;

            if (w < 0)
            {
                ChangeSize.X = w;
                w = -w;
            }
            else
            {
                ChangeSize.X = 0;
            }
            if (h < 0)
            {
                h = -h;
                ChangeSize.Y = ElementSize.Height;
            }
            SizeObjectHeight = h;
            SizeObjectWidth = w;
            // Mode 1 maps the local top and right to the page right and bottom, so nothing moves.
            // Mode 2 maps the local right to the page left. Mode 3 maps the local top to the page
            // left and the local right to the page top, so both offsets are set.
            switch (this.nArticleRotateMode)
            {
                case 0:
                    SizeObjectRenderTransform = new TranslateTransform(ChangeSize.X, ChangeSize.Y);
                    MoveOffset = new Point(ChangeSize.X, ChangeSize.Y);
                    break;
                case 1:
                    SizeObjectRenderTransform = new TranslateTransform(ChangeSize.X, 0);
                    MoveOffset = new Point(0, 0);
                    break;
                case 2:
                    SizeObjectRenderTransform = new TranslateTransform(pos_x, 0);
                    MoveOffset = new Point(-pos_x, 0);
                    break;
                case 3:
                    SizeObjectRenderTransform = new TranslateTransform(pos_x, pos_y);
                    MoveOffset = new Point(ChangeSize.Y, -pos_x);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #endregion

        #region DragCompleted
        /// <summary>
        /// 記事のサイズ変更完了
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Written to whatever trace listeners are attached.
            Trace.WriteLine("DragCompleted");
            bool bIsSingleEditor = false;
            bool bIsMultiEditor = false;
            // Searches upward from the event source, the released handle, to find which editor
            // hosts this article; only the resize branch uses the result, to choose its log entry.
            bIsSingleEditor = FennevelTools.FindAncestor<FennevelSingleEditor>(e.Source as FrameworkElement) != null;
            bIsMultiEditor = FennevelTools.FindAncestor<FennevelMultiEditor>(e.Source as FrameworkElement) != null;

            // A cut is applied only when Shift is held at release, a drag built SizeCutObject, the
            // article is not TextBoxArticle, colFennevelArticle is empty, thumb mode is off and
            // nRotateArticle is 0. Otherwise a resize is applied if a preview exists. Both
            // previews are built together, so releasing Shift before the mouse button makes the
            // drag finish as a resize.
            if (((Keyboard.Modifiers & ModifierKeys.Shift) != 0) && (SizeCutObject != null) &&
                (this.fennevelArticle.ParentArticle.nArticleMode != ArticleMode.TextBoxArticle) &&
                (this.fennevelArticle.colFennevelArticle.Count == 0) &&
                !this.fennevelArticle.IsThumbMode &&
                (this.fennevelArticle.nRotateArticle == 0))//SizeChangeObjectが有効だと、記事の四隅の設定を行っているのでOKボタンを押した時の処理を行わない
            {
                Log4NetUtil.ActionLogWriteToFile("E-026-M-0027");

                //ドラッグで移動したサイズを記事のサイズに変換する
                double r_width = SizeCutObject.Width;
                // The cut preview size goes from view units to original-article pixels: divide by
                // the view ratio for page pixels, then multiply by original size over on-page
                // size. For example, width 300 at ratio 0.5 gives 600, and original 2000 over
                // on-page 1000 then gives 1200.
                double r_height = SizeCutObject.Height;

                if (!this.fennevelArticle.IsThumbMode)
                {
                    r_width = r_width / this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio;
                    r_height = r_height / this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio;
                }
                else
                {
                    r_width = r_width / this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio;
                    r_height = r_height / this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio;
                }

                double orgToPageRateX = this.fennevelArticle.ParentArticle.sizeOrgArticlePixel.Width / this.fennevelArticle.sizeOnPagePixel.Width;
                double orgToPageRateY = this.fennevelArticle.ParentArticle.sizeOrgArticlePixel.Height / this.fennevelArticle.sizeOnPagePixel.Height;

                r_width = r_width * orgToPageRateX;
                r_height = r_height * orgToPageRateY;

                //移動量から、記事の切取領域をオフセットさせる
                Point cutOffset = new Point(this.SizeCutObject.RenderTransform.Value.OffsetX, this.SizeCutObject.RenderTransform.Value.OffsetY);
                this.fennevelArticle.MovePoint(cutOffset, false);

                var org_rect = this.fennevelArticle.rectArticleCut;

                // New left and top cut amounts: the current cut origin plus the offset in original
                // pixels, truncated to int, e.g. cut X 100 and offset 50 at ratio 0.5 and rate 2
                // give 100 + 200 = 300.
                var _nOffsetX = (int)(org_rect.X + cutOffset.X / this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio * orgToPageRateX);
                var _nOffsetY = (int)(org_rect.Y + cutOffset.Y / this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio * orgToPageRateY);
                if (this.fennevelArticle.IsThumbMode)
                {
                    _nOffsetX = (int)(org_rect.X + cutOffset.X / this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio * orgToPageRateX);
                    _nOffsetY = (int)(org_rect.Y + cutOffset.Y / this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio * orgToPageRateY);
                }

                // What remains after subtracting the new left or top cut and the visible size from
                // the original size, e.g. 2000 - 300 - 1200 = 500, so these hold the amount beyond
                // the visible part on the right and bottom.
                var _nWidth = (int)(this.fennevelArticle.ParentArticle.sizeOrgArticlePixel.Width - _nOffsetX - r_width);
                var _nHeight = (int)(this.fennevelArticle.ParentArticle.sizeOrgArticlePixel.Height - _nOffsetY - r_height);

                // A negative offset is folded into the opposite amount and zeroed, then a negative
                // remainder is folded back into the offset. For example, offset -20 with width 50
                // becomes 0 and 30, and width -10 with offset 100 becomes 90 and 0.
                if (_nOffsetX < 0)
                {
                    _nWidth += _nOffsetX;
                    _nOffsetX = 0;
                }
                if (_nOffsetY < 0)
                {
                    _nHeight += _nOffsetY;
                    _nOffsetY = 0;
                }
                if (_nWidth < 0)
                {
                    _nOffsetX += _nWidth;
                    _nWidth = 0;
                }
                if (_nHeight < 0)
                {
                    _nOffsetY += _nHeight;
                    _nHeight = 0;
                }
                // A final pass forces all four values to at least zero in case the folding above
                // pushed one below.
                if (_nOffsetX < 0)
                {
                    _nOffsetX = 0;
                }
                if (_nOffsetY < 0)
                {
                    _nOffsetY = 0;
                }
                if (_nWidth < 0)
                {
                    _nWidth = 0;
                }
                if (_nHeight < 0)
                {
                    _nHeight = 0;
                }

                //記事の切取領域をセットしてオフセットさせる
                this.fennevelArticle.rectArticleCut = new Rect(_nOffsetX, _nOffsetY, _nWidth, _nHeight);

            }
            else if (this.SizeChangeObject != null)
            {
                // The log entry depends on whether the handle sits in a single or a multi editor;
                // if neither is found, nothing is logged.
                if (bIsSingleEditor)
                {
                    Log4NetUtil.ActionLogWriteToFile("E-026-M-0032");
                }
                else if (bIsMultiEditor)
                {
                    Log4NetUtil.ActionLogWriteToFile("E-033-M-0025");
                }

                #region ■■■リサイズイメージ位置補正■■■

                //ドラッグで移動したサイズを記事のサイズに変換する
                if (!this.fennevelArticle.IsThumbMode)
                {
                    // The preview size, in view units, is divided by the active ratio to get the
                    // article's new page-pixel size, e.g. 240 at ratio 0.8 gives 300; the
                    // preview's own Width and Height hold the result because the object is removed
                    // right after.
                    SizeChangeObject.Width = SizeChangeObject.Width /
                            this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio;
                    SizeChangeObject.Height = SizeChangeObject.Height /
                            this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio;
                }
                else
                {
                    SizeChangeObject.Width = SizeChangeObject.Width /
                            this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio;
                    SizeChangeObject.Height = SizeChangeObject.Height /
                            this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio;
                }
                this.fennevelArticle.sizeArticleOnPagePixel = new Size(SizeChangeObject.Width, SizeChangeObject.Height);

                // MoveOffset from the last DragDelta goes to MovePoint as stored, after the new
                // size has been written.
                this.fennevelArticle.MovePoint(new Point(MoveOffset.X, MoveOffset.Y), false);
                #endregion
            }

            // Cleanup runs whichever branch ran, including a release with no drag where nothing
            // was built. Clearing the fields makes the next CreateSizeChangeGrid build fresh
            // previews and makes the null-checked setters skip them.
            if (SizeChangeObject != null)
            {
                this.visualChildren.Remove(SizeChangeObject);
                SizeChangeObject = null;
            }
            if (SizeChangeRect != null)
            {
                this.visualChildren.Remove(SizeChangeRect);
                SizeChangeRect = null;
            }
            if (SizeCutObject != null)
            {
                this.visualChildren.Remove(SizeCutObject);
                SizeCutObject = null;
            }
        }
        #endregion

        #region サイズ変更Hendle関数実体
        /// <summary>
        /// Every Handle method follows the same steps. It computes the article's view size from its
        /// page size and the active ratio and makes sure the previews exist. It then maps the drag
        /// into the unrotated frame, picks the SizeChange method for the side this handle occupies
        /// after rotation, and finally calls UpdateLocation.
        /// </summary>
        void HandleLeft(object sender, DragDeltaEventArgs args)
        {
            // The SizeChange methods rebuild the preview from this unchanged size on every delta
            // instead of adding to the previous preview size.
            Size s = new Size(this.fennevelArticle.ArticleWidthOnPage * this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio,
                this.fennevelArticle.ArticleHeightOnPage * this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio);
            if (this.fennevelArticle.IsThumbMode)
            {
                s = new Size(this.fennevelArticle.ArticleWidthOnPage * this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio,
                    this.fennevelArticle.ArticleHeightOnPage * this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio);
            }
            // サイズ変更時のイメージ描画
            CreateSizeChangeGrid(s);

            // The page drag (dx, dy) becomes (dy, -dx) in mode 1, (-dx, -dy) in mode 2 and (-dy,
            // dx) in mode 3, undoing the quarter turns. A drag of (10, 0) on the left handle in
            // mode 1 becomes (0, -10) for SizeChangeBottom, which shrinks the local bottom as the
            // page's left side moves right.
            Point p;
            switch (this.nArticleRotateMode)
            {
                case 0:
                    p = new Point(args.HorizontalChange, args.VerticalChange);
                    SizeChangeLeft(s, p);
                    break;
                case 1:
                    p = new Point(args.VerticalChange, -args.HorizontalChange);
                    SizeChangeBottom(s, p);
                    break;
                case 2:
                    p = new Point(-args.HorizontalChange, -args.VerticalChange);
                    SizeChangeRight(s, p);
                    break;
                case 3:
                    p = new Point(-args.VerticalChange, args.HorizontalChange);
                    SizeChangeTop(s, p);
                    break;
                default:
                    break;
            }
            // Makes the adorner layer re-run ArrangeOverride so the previews appear at their new
            // size.
            UpdateLocation();
        }

        /// <summary>
        /// The right handle drives the local right edge in mode 0, the top in mode 1, the left in
        /// mode 2 and the bottom in mode 3.
        /// </summary>
        void HandleRight(object sender, DragDeltaEventArgs args)
        {
            Size s = new Size(this.fennevelArticle.ArticleWidthOnPage * this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio,
                this.fennevelArticle.ArticleHeightOnPage * this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio);
            if (this.fennevelArticle.IsThumbMode)
            {
                s = new Size(this.fennevelArticle.ArticleWidthOnPage * this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio,
                    this.fennevelArticle.ArticleHeightOnPage * this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio);
            }
            // サイズ変更時のイメージ描画
            CreateSizeChangeGrid(s);

            Point p;
            switch (this.nArticleRotateMode)
            {
                case 0:
                    p = new Point(args.HorizontalChange, args.VerticalChange);
                    SizeChangeRight(s, p);
                    break;
                case 1:
                    p = new Point(args.VerticalChange, -args.HorizontalChange);
                    SizeChangeTop(s, p);
                    break;
                case 2:
                    p = new Point(-args.HorizontalChange, -args.VerticalChange);
                    SizeChangeLeft(s, p);
                    break;
                case 3:
                    p = new Point(-args.VerticalChange, args.HorizontalChange);
                    SizeChangeBottom(s, p);
                    break;
                default:
                    break;
            }
            UpdateLocation();
        }

        /// <summary>
        /// The top handle drives the local top in mode 0, the left in mode 1, the bottom in mode 2
        /// and the right in mode 3.
        /// </summary>
        void HandleTop(object sender, DragDeltaEventArgs args)
        {
            Size s = new Size(this.fennevelArticle.ArticleWidthOnPage * this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio,
                this.fennevelArticle.ArticleHeightOnPage * this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio);
            if (this.fennevelArticle.IsThumbMode)
            {
                s = new Size(this.fennevelArticle.ArticleWidthOnPage * this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio,
                    this.fennevelArticle.ArticleHeightOnPage * this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio);
            }
            // サイズ変更時のイメージ描画
            CreateSizeChangeGrid(s);

            Point p;
            switch (this.nArticleRotateMode)
            {
                case 0:
                    p = new Point(args.HorizontalChange, args.VerticalChange);
                    SizeChangeTop(s, p);
                    break;
                case 1:
                    p = new Point(args.VerticalChange, -args.HorizontalChange);
                    SizeChangeLeft(s, p);
                    break;
                case 2:
                    p = new Point(-args.HorizontalChange, -args.VerticalChange);
                    SizeChangeBottom(s, p);
                    break;
                case 3:
                    p = new Point(-args.VerticalChange, args.HorizontalChange);
                    SizeChangeRight(s, p);
                    break;
                default:
                    break;
            }
            UpdateLocation();
        }
        /// <summary>
        /// The bottom handle drives the local bottom in mode 0, the right in mode 1, the top in
        /// mode 2 and the left in mode 3.
        /// </summary>
        void HandleBottom(object sender, DragDeltaEventArgs args)
        {
            Size s = new Size(this.fennevelArticle.ArticleWidthOnPage * this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio,
                this.fennevelArticle.ArticleHeightOnPage * this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio);
            if (this.fennevelArticle.IsThumbMode)
            {
                s = new Size(this.fennevelArticle.ArticleWidthOnPage * this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio,
                    this.fennevelArticle.ArticleHeightOnPage * this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio);
            }
            // サイズ変更時のイメージ描画
            CreateSizeChangeGrid(s);

            Point p;
            switch (this.nArticleRotateMode)
            {
                case 0:
                    p = new Point(args.HorizontalChange, args.VerticalChange);
                    SizeChangeBottom(s, p);
                    break;
                case 1:
                    p = new Point(args.VerticalChange, -args.HorizontalChange);
                    SizeChangeRight(s, p);
                    break;
                case 2:
                    p = new Point(-args.HorizontalChange, -args.VerticalChange);
                    SizeChangeTop(s, p);
                    break;
                case 3:
                    p = new Point(-args.VerticalChange, args.HorizontalChange);
                    SizeChangeLeft(s, p);
                    break;
                default:
                    break;
            }
            UpdateLocation();
        }

        /// <summary>
        /// The bottom-right handle drives the local corner that sits at the page's bottom right:
        /// top-right in mode 1, top-left in mode 2, bottom-left in mode 3.
        /// </summary>
        void HandleBottomRight(object sender, DragDeltaEventArgs args)
        {
            Size s = new Size(this.fennevelArticle.ArticleWidthOnPage * this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio,
                this.fennevelArticle.ArticleHeightOnPage * this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio);
            if (this.fennevelArticle.IsThumbMode)
            {
                s = new Size(this.fennevelArticle.ArticleWidthOnPage * this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio,
                    this.fennevelArticle.ArticleHeightOnPage * this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio);
            }
            // サイズ変更時のイメージ描画
            CreateSizeChangeGrid(s);

            Point p;
            switch (this.nArticleRotateMode)
            {
                case 0:
                    p = new Point(args.HorizontalChange, args.VerticalChange);
                    SizeChangeBottomRight(s, p);
                    break;
                case 1:
                    p = new Point(args.VerticalChange, -args.HorizontalChange);
                    SizeChangeTopRight(s, p);
                    break;
                case 2:
                    p = new Point(-args.HorizontalChange, -args.VerticalChange);
                    SizeChangeTopLeft(s, p);
                    break;
                case 3:
                    p = new Point(-args.VerticalChange, args.HorizontalChange);
                    SizeChangeBottomLeft(s, p);
                    break;
                default:
                    break;
            }
            UpdateLocation();
        }

        /// <summary>
        /// The top-right handle maps to local top-left in mode 1, bottom-left in mode 2 and
        /// bottom-right in mode 3.
        /// </summary>
        void HandleTopRight(object sender, DragDeltaEventArgs args)
        {
            Size s = new Size(this.fennevelArticle.ArticleWidthOnPage * this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio,
                this.fennevelArticle.ArticleHeightOnPage * this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio);
            if (this.fennevelArticle.IsThumbMode)
            {
                s = new Size(this.fennevelArticle.ArticleWidthOnPage * this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio,
                    this.fennevelArticle.ArticleHeightOnPage * this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio);
            }
            // サイズ変更時のイメージ描画
            CreateSizeChangeGrid(s);

            Point p;
            switch (this.nArticleRotateMode)
            {
                case 0:
                    p = new Point(args.HorizontalChange, args.VerticalChange);
                    SizeChangeTopRight(s, p);
                    break;
                case 1:
                    p = new Point(args.VerticalChange, -args.HorizontalChange);
                    SizeChangeTopLeft(s, p);
                    break;
                case 2:
                    p = new Point(-args.HorizontalChange, -args.VerticalChange);
                    SizeChangeBottomLeft(s, p);
                    break;
                case 3:
                    p = new Point(-args.VerticalChange, args.HorizontalChange);
                    SizeChangeBottomRight(s, p);
                    break;
                default:
                    break;
            }
            UpdateLocation();
        }

        /// <summary>
        /// The top-left handle maps to local bottom-left in mode 1, bottom-right in mode 2 and
        /// top-right in mode 3.
        /// </summary>
        void HandleTopLeft(object sender, DragDeltaEventArgs args)
        {
            Size s = new Size(this.fennevelArticle.ArticleWidthOnPage * this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio,
                this.fennevelArticle.ArticleHeightOnPage * this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio);
            if (this.fennevelArticle.IsThumbMode)
            {
                s = new Size(this.fennevelArticle.ArticleWidthOnPage * this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio,
                    this.fennevelArticle.ArticleHeightOnPage * this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio);
            }
            // サイズ変更時のイメージ描画
            CreateSizeChangeGrid(s);

            Point p;
            switch (this.nArticleRotateMode)
            {
                case 0:
                    p = new Point(args.HorizontalChange, args.VerticalChange);
                    SizeChangeTopLeft(s, p);
                    break;
                case 1:
                    p = new Point(args.VerticalChange, -args.HorizontalChange);
                    SizeChangeBottomLeft(s, p);
                    break;
                case 2:
                    p = new Point(-args.HorizontalChange, -args.VerticalChange);
                    SizeChangeBottomRight(s, p);
                    break;
                case 3:
                    p = new Point(-args.VerticalChange, args.HorizontalChange);
                    SizeChangeTopRight(s, p);
                    break;
                default:
                    break;
            }
            UpdateLocation();
        }

        /// <summary>
        /// The bottom-left handle maps to local bottom-right in mode 1, top-right in mode 2 and
        /// top-left in mode 3.
        /// </summary>
        void HandleBottomLeft(object sender, DragDeltaEventArgs args)
        {
            Size s = new Size(this.fennevelArticle.ArticleWidthOnPage * this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio,
                this.fennevelArticle.ArticleHeightOnPage * this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio);
            if (this.fennevelArticle.IsThumbMode)
            {
                s = new Size(this.fennevelArticle.ArticleWidthOnPage * this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio,
                    this.fennevelArticle.ArticleHeightOnPage * this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio);
            }
            // サイズ変更時のイメージ描画
            CreateSizeChangeGrid(s);

            Point p;
            switch (this.nArticleRotateMode)
            {
                case 0:
                    p = new Point(args.HorizontalChange, args.VerticalChange);
                    SizeChangeBottomLeft(s, p);
                    break;
                case 1:
                    p = new Point(args.VerticalChange, -args.HorizontalChange);
                    SizeChangeBottomRight(s, p);
                    break;
                case 2:
                    p = new Point(-args.HorizontalChange, -args.VerticalChange);
                    SizeChangeTopRight(s, p);
                    break;
                case 3:
                    p = new Point(-args.VerticalChange, args.HorizontalChange);
                    SizeChangeTopLeft(s, p);
                    break;
                default:
                    break;
            }
            UpdateLocation();
        }

        #endregion

        #region CheckMaxMinSizebyLeftCut
        /// <summary>
        /// Cutの縦横分割の幅のチェック
        /// </summary>
        /// <param name="ChangeSize">X方向の変更サイズ</param>
        void CheckMaxMinSizebyLeftCut(ref Point ChangeSize)
        {
            // Limits apply only with Shift held, an article that is not TextBoxArticle and no
            // child articles; otherwise ChangeSize passes through unchanged.
            if (((Keyboard.Modifiers & ModifierKeys.Shift) == 0) ||
                (this.fennevelArticle.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle) ||
                (this.fennevelArticle.colFennevelArticle.Count > 0))
            {
                return;
            }

            // With view ratio r, the new total horizontal cut is CutLeft + CutRight + dx / r. It
            // is kept at or above zero by setting dx to -(CutLeft + CutRight) × r; for example,
            // cuts of 30 with r 0.5 and dx -40 would give -50, so dx becomes -15.
            if (!this.fennevelArticle.IsThumbMode)
            {
                if (this.fennevelArticle.ArticleCutLeftOnPage + this.fennevelArticle.ArticleCutRightOnPage +
                    ChangeSize.X / this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio < 0)
                {
                    ChangeSize.X = -(this.fennevelArticle.ArticleCutLeftOnPage + this.fennevelArticle.ArticleCutRightOnPage) *
                        this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio;
                }
                // The upper limit is sizeOnPagePixel.Width minus ARTICLE_CUTMINSIZE scaled by
                // original width over on-page width; past it, dx is set so the total lands exactly
                // on that limit.
                if (this.fennevelArticle.ArticleCutLeftOnPage + this.fennevelArticle.ArticleCutRightOnPage +
                    ChangeSize.X / this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio >
                    this.fennevelArticle.sizeOnPagePixel.Width - Default.ARTICLE_CUTMINSIZE *
                    this.fennevelArticle.ParentArticle.sizeOrgArticlePixel.Width /
                    this.fennevelArticle.sizeOnPagePixel.Width)
                {
                    ChangeSize.X = (this.fennevelArticle.sizeOnPagePixel.Width - Default.ARTICLE_CUTMINSIZE *
                        this.fennevelArticle.ParentArticle.sizeOrgArticlePixel.Width /
                        this.fennevelArticle.sizeOnPagePixel.Width -
                        this.fennevelArticle.ArticleCutLeftOnPage - this.fennevelArticle.ArticleCutRightOnPage) *
                        this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio;
                }
            }
            else
            {
                // Thumb mode uses the same two limits with ThumbnailViewRatio as r.
                if (this.fennevelArticle.ArticleCutLeftOnPage + this.fennevelArticle.ArticleCutRightOnPage +
                    ChangeSize.X / this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio < 0)
                {
                    ChangeSize.X = -(this.fennevelArticle.ArticleCutLeftOnPage + this.fennevelArticle.ArticleCutRightOnPage) *
                        this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio;
                }
                if (this.fennevelArticle.ArticleCutLeftOnPage + this.fennevelArticle.ArticleCutRightOnPage +
                    ChangeSize.X / this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio >
                    this.fennevelArticle.sizeOnPagePixel.Width - Default.ARTICLE_CUTMINSIZE *
                    this.fennevelArticle.ParentArticle.sizeOrgArticlePixel.Width /
                    this.fennevelArticle.sizeOnPagePixel.Width)
                {
                    ChangeSize.X = (this.fennevelArticle.sizeOnPagePixel.Width - Default.ARTICLE_CUTMINSIZE *
                        this.fennevelArticle.ParentArticle.sizeOrgArticlePixel.Width /
                        this.fennevelArticle.sizeOnPagePixel.Width -
                        this.fennevelArticle.ArticleCutLeftOnPage - this.fennevelArticle.ArticleCutRightOnPage) *
                        this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio;
                }
            }
        }
        #endregion

        #region CheckMaxMinSizebyRightCut
        /// <summary>
        /// Cutの縦横分割の幅のチェック
        /// </summary>
        /// <param name="ChangeSize">X方向の変更サイズ</param>
        void CheckMaxMinSizebyRightCut(ref Point ChangeSize)
        {
            // For the right edge, moving left (negative dx) adds to the cut, so the total is
            // CutLeft + CutRight - dx / r and both bounds are solved with the sign reversed; for
            // example, cuts of 30 with r 0.5 and dx 40 give -50, so dx becomes 15.
            if (((Keyboard.Modifiers & ModifierKeys.Shift) == 0) ||
                (this.fennevelArticle.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle) ||
                (this.fennevelArticle.colFennevelArticle.Count > 0))
            {
                return;
            }

            if (!this.fennevelArticle.IsThumbMode)
            {
                if (this.fennevelArticle.ArticleCutLeftOnPage + this.fennevelArticle.ArticleCutRightOnPage -
                    ChangeSize.X / this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio < 0)
                {
                    ChangeSize.X = (this.fennevelArticle.ArticleCutLeftOnPage + this.fennevelArticle.ArticleCutRightOnPage) *
                        this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio;
                }
                if (this.fennevelArticle.ArticleCutLeftOnPage + this.fennevelArticle.ArticleCutRightOnPage -
                    ChangeSize.X / this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio >
                    this.fennevelArticle.sizeOnPagePixel.Width - Default.ARTICLE_CUTMINSIZE *
                    this.fennevelArticle.ParentArticle.sizeOrgArticlePixel.Width /
                    this.fennevelArticle.sizeOnPagePixel.Width)
                {
                    // Solving cuts - dx / r = limit gives dx = (ARTICLE_CUTMINSIZE scaled + cuts -
                    // width) × r, so the total lands on the same upper limit as the left-edge
                    // version.
                    ChangeSize.X = (Default.ARTICLE_CUTMINSIZE *
                        this.fennevelArticle.ParentArticle.sizeOrgArticlePixel.Width /
                        this.fennevelArticle.sizeOnPagePixel.Width +
                        this.fennevelArticle.ArticleCutLeftOnPage + this.fennevelArticle.ArticleCutRightOnPage -
                        this.fennevelArticle.sizeOnPagePixel.Width) *
                        this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio;
                }
            }
            else
            {
                if (this.fennevelArticle.ArticleCutLeftOnPage + this.fennevelArticle.ArticleCutRightOnPage -
                    ChangeSize.X / this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio < 0)
                {
                    ChangeSize.X = (this.fennevelArticle.ArticleCutLeftOnPage + this.fennevelArticle.ArticleCutRightOnPage) *
                        this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio;
                }
                if (this.fennevelArticle.ArticleCutLeftOnPage + this.fennevelArticle.ArticleCutRightOnPage -
                    ChangeSize.X / this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio >
                    this.fennevelArticle.sizeOnPagePixel.Width - Default.ARTICLE_CUTMINSIZE *
                    this.fennevelArticle.ParentArticle.sizeOrgArticlePixel.Width /
                    this.fennevelArticle.sizeOnPagePixel.Width)
                {
                    ChangeSize.X = (Default.ARTICLE_CUTMINSIZE *
                        this.fennevelArticle.ParentArticle.sizeOrgArticlePixel.Width /
                        this.fennevelArticle.sizeOnPagePixel.Width +
                        this.fennevelArticle.ArticleCutLeftOnPage + this.fennevelArticle.ArticleCutRightOnPage -
                        this.fennevelArticle.sizeOnPagePixel.Width) *
                        this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio;
                }
            }
        }
        #endregion

        #region CheckMaxMinSizebyTopCut
        /// <summary>
        /// Cutの縦横分割の幅のチェック
        /// </summary>
        /// <param name="ChangeSize">Y方向の変更サイズ</param>
        void CheckMaxMinSizebyTopCut(ref Point ChangeSize)
        {
            // Vertical counterpart of the left-edge limits, using the top and bottom cut amounts
            // and heights in place of widths.
            if (((Keyboard.Modifiers & ModifierKeys.Shift) == 0) ||
                (this.fennevelArticle.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle) ||
                (this.fennevelArticle.colFennevelArticle.Count > 0))
            {
                return;
            }
            if (!this.fennevelArticle.IsThumbMode)
            {
                if (this.fennevelArticle.ArticleCutTopOnPage + this.fennevelArticle.ArticleCutBottomOnPage +
                    ChangeSize.Y / this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio < 0)
                {
                    ChangeSize.Y = -(this.fennevelArticle.ArticleCutTopOnPage + this.fennevelArticle.ArticleCutBottomOnPage) *
                        this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio;
                }
                if (this.fennevelArticle.ArticleCutTopOnPage + this.fennevelArticle.ArticleCutBottomOnPage +
                    ChangeSize.Y / this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio >
                    this.fennevelArticle.sizeOnPagePixel.Height - Default.ARTICLE_CUTMINSIZE *
                    this.fennevelArticle.ParentArticle.sizeOrgArticlePixel.Height /
                    this.fennevelArticle.sizeOnPagePixel.Height)
                {
                    ChangeSize.Y = (this.fennevelArticle.sizeOnPagePixel.Height - Default.ARTICLE_CUTMINSIZE *
                        this.fennevelArticle.ParentArticle.sizeOrgArticlePixel.Height /
                        this.fennevelArticle.sizeOnPagePixel.Height -
                        this.fennevelArticle.ArticleCutTopOnPage - this.fennevelArticle.ArticleCutBottomOnPage) *
                        this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio;
                }
            }
            else
            {
                if (this.fennevelArticle.ArticleCutTopOnPage + this.fennevelArticle.ArticleCutBottomOnPage +
                    ChangeSize.Y / this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio < 0)
                {
                    ChangeSize.Y = -(this.fennevelArticle.ArticleCutTopOnPage + this.fennevelArticle.ArticleCutBottomOnPage) *
                        this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio;
                }
                if (this.fennevelArticle.ArticleCutTopOnPage + this.fennevelArticle.ArticleCutBottomOnPage +
                    ChangeSize.Y / this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio >
                    this.fennevelArticle.sizeOnPagePixel.Height - Default.ARTICLE_CUTMINSIZE *
                    this.fennevelArticle.ParentArticle.sizeOrgArticlePixel.Height /
                    this.fennevelArticle.sizeOnPagePixel.Height)
                {
                    ChangeSize.Y = (this.fennevelArticle.sizeOnPagePixel.Height - Default.ARTICLE_CUTMINSIZE *
                        this.fennevelArticle.ParentArticle.sizeOrgArticlePixel.Height /
                        this.fennevelArticle.sizeOnPagePixel.Height -
                        this.fennevelArticle.ArticleCutTopOnPage - this.fennevelArticle.ArticleCutBottomOnPage) *
                        this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio;
                }
            }
        }
        #endregion

        #region CheckMaxMinSizebyBottomCut
        /// <summary>
        /// Cutの縦横分割の幅のチェック
        /// </summary>
        /// <param name="ChangeSize">Y方向の変更サイズ</param>
        void CheckMaxMinSizebyBottomCut(ref Point ChangeSize)
        {
            // Vertical counterpart of the right-edge limits: moving the bottom edge up (negative
            // dy) adds to the cut, so dy is subtracted.
            if (((Keyboard.Modifiers & ModifierKeys.Shift) == 0) ||
                (this.fennevelArticle.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle) ||
                (this.fennevelArticle.colFennevelArticle.Count > 0))
            {
                return;
            }
            if (!this.fennevelArticle.IsThumbMode)
            {
                if (this.fennevelArticle.ArticleCutTopOnPage + this.fennevelArticle.ArticleCutBottomOnPage -
                    ChangeSize.Y / this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio < 0)
                {
                    ChangeSize.Y = (this.fennevelArticle.ArticleCutTopOnPage + this.fennevelArticle.ArticleCutBottomOnPage) *
                        this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio;
                }
                if (this.fennevelArticle.ArticleCutTopOnPage + this.fennevelArticle.ArticleCutBottomOnPage -
                    ChangeSize.Y / this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio >
                    this.fennevelArticle.sizeOnPagePixel.Height - Default.ARTICLE_CUTMINSIZE *
                    this.fennevelArticle.ParentArticle.sizeOrgArticlePixel.Height /
                    this.fennevelArticle.sizeOnPagePixel.Height)
                {
                    ChangeSize.Y = (Default.ARTICLE_CUTMINSIZE *
                        this.fennevelArticle.ParentArticle.sizeOrgArticlePixel.Height /
                        this.fennevelArticle.sizeOnPagePixel.Height +
                        this.fennevelArticle.ArticleCutTopOnPage + this.fennevelArticle.ArticleCutBottomOnPage -
                        this.fennevelArticle.sizeOnPagePixel.Height) *
                        this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio;
                }
            }
            else
            {
                if (this.fennevelArticle.ArticleCutTopOnPage + this.fennevelArticle.ArticleCutBottomOnPage -
                    ChangeSize.Y / this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio < 0)
                {
                    ChangeSize.Y = (this.fennevelArticle.ArticleCutTopOnPage + this.fennevelArticle.ArticleCutBottomOnPage) *
                        this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio;
                }
                if (this.fennevelArticle.ArticleCutTopOnPage + this.fennevelArticle.ArticleCutBottomOnPage -
                    ChangeSize.Y / this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio >
                    this.fennevelArticle.sizeOnPagePixel.Height - Default.ARTICLE_CUTMINSIZE *
                    this.fennevelArticle.ParentArticle.sizeOrgArticlePixel.Height /
                    this.fennevelArticle.sizeOnPagePixel.Height)
                {
                    ChangeSize.Y = (Default.ARTICLE_CUTMINSIZE *
                        this.fennevelArticle.ParentArticle.sizeOrgArticlePixel.Height /
                        this.fennevelArticle.sizeOnPagePixel.Height +
                        this.fennevelArticle.ArticleCutTopOnPage + this.fennevelArticle.ArticleCutBottomOnPage -
                        this.fennevelArticle.sizeOnPagePixel.Height) *
                        this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio;
                }
            }
        }
        #endregion

        #region CheckRatioAndChange
        /// <summary>
        /// Keeps the preview at the article's width-to-height ratio by growing one side until it
        /// matches: if the dragged box is narrower than the ratio w is widened, otherwise h is
        /// raised. For example, W 200, H 100, w 150 and h 100 give 1.5 &lt; 2, so w becomes 200.
        /// Signs are restored afterward, and ChangeSize is rebuilt from the final w and h.
        /// </summary>
        void CheckRatioAndChange(ref double w, ref double h, ref Point ChangeSize, Size ElementSize, bool Top = false, bool Left = false)
        {
            //比率を固定する
            double dTmpRatio = ElementSize.Width / ElementSize.Height;

            //負の数ならば正の数にする
            bool bMinusW = false;
            bool bMinusH = false;
            if (w < 0)
            {
                bMinusW = true;
                w = -w;
            }
            if (h < 0)
            {
                bMinusH = true;
                h = -h;
            }

            // If h is 0 and w positive, d1 is positive infinity and the else branch sets h to w /
            // ratio; if both are 0, d1 is NaN, the != test is true, the > test is false, and h
            // stays 0.
            double d1 = w / h;

            if (dTmpRatio != d1)
            {
                // Only one side ever changes, and only upward in absolute size, so the preview
                // always encloses the pointer position.
                if (dTmpRatio > d1)
                {
                    w = h * dTmpRatio;
                }
                else
                {
                    h = w / dTmpRatio;
                }
            }

            if (bMinusH)
            {
                h = -h;
            }
            if (bMinusW)
            {
                w = -w;
            }

            // Top or Left true means that edge moved, so the change is old minus new; for example,
            // old H 100 and final h 80 give ChangeSize.Y 20, read by the caller as the top edge
            // having moved down by 20.
            if (Top)
            {
                ChangeSize.Y = ElementSize.Height - h;
            }
            else
            {
                ChangeSize.Y = h - ElementSize.Height;
            }
            if (Left)
            {
                ChangeSize.X = ElementSize.Width - w;
            }
            else
            {
                ChangeSize.X = w - ElementSize.Width;
            }
        }

        #endregion

        #region ArrangeOverride
        // Arrange the Adorners.
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Exceptions raised while reading article properties during arrange are written to
            // Trace, and the method still returns finalSize.
            try
            {
                // desiredWidth and desiredHeight are the width and height of the element that's being adorned.  
                // These will be used to place the ResizingAdorner at the corners of the element.
                double desiredWidth = this.DesiredSize.Width;
                // Each handle gets this adorner's own DesiredSize as its layout rectangle and is
                // centred on its anchor point by subtracting half of it on each axis.
                double desiredHeight = this.DesiredSize.Height;

                // The body size in view units uses the same formula as the Handle methods, so
                // handles line up with where the previews start.
                Size orgSize = new Size(this.fennevelArticle.ArticleWidthOnPage * this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio,
                    this.fennevelArticle.ArticleHeightOnPage * this.fennevelArticle.ParentArticle.window.ScrapEditViewRatio);
                if (this.fennevelArticle.IsThumbMode)
                {
                    orgSize = new Size(this.fennevelArticle.ArticleWidthOnPage * this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio,
                        this.fennevelArticle.ArticleHeightOnPage * this.fennevelArticle.ParentArticle.window.ThumbnailViewRatio);
                }

                // In mode 0 the body origin is (LeftWidthOnPage, HeadHeightOnPage), corners sit on
                // body corners and edge handles on midpoints, e.g. width 200, left margin 10 and
                // handle width 10 put topRight at X 200 + 10 - 5 = 205.
                if (this.nArticleRotateMode == 0)
                {

                    topLeft.Arrange(new Rect(-desiredWidth / 2 + this.LeftWidthOnPage,
                        -desiredHeight / 2 + this.HeadHeightOnPage,
                       desiredWidth, desiredHeight));

                    topRight.Arrange(new Rect(orgSize.Width + this.LeftWidthOnPage - desiredWidth / 2,
                        -desiredHeight / 2 + this.HeadHeightOnPage,
                        desiredWidth, desiredHeight));
                    bottomLeft.Arrange(new Rect(-desiredWidth / 2 + this.LeftWidthOnPage,
                        orgSize.Height + this.HeadHeightOnPage - desiredHeight / 2,
                        desiredWidth, desiredHeight));
                    bottomRight.Arrange(new Rect(orgSize.Width + this.LeftWidthOnPage - desiredWidth / 2,
                        orgSize.Height + this.HeadHeightOnPage - desiredHeight / 2,
                        desiredWidth, desiredHeight));

                    Top.Arrange(new Rect(orgSize.Width / 2 + this.LeftWidthOnPage - desiredWidth / 2,
                        -desiredHeight / 2 + this.HeadHeightOnPage,
                       desiredWidth, desiredHeight));
                    Left.Arrange(new Rect(-desiredWidth / 2 + this.LeftWidthOnPage,
                        orgSize.Height / 2 + this.HeadHeightOnPage - desiredHeight / 2,
                        desiredWidth, desiredHeight));
                    Bottom.Arrange(new Rect(orgSize.Width / 2 + this.LeftWidthOnPage - desiredWidth / 2,
                        orgSize.Height + this.HeadHeightOnPage - desiredHeight / 2,
                        desiredWidth, desiredHeight));
                    Right.Arrange(new Rect(orgSize.Width + this.LeftWidthOnPage - desiredWidth / 2,
                        orgSize.Height / 2 + this.HeadHeightOnPage - desiredHeight / 2,
                        desiredWidth, desiredHeight));
                    // The outline size is the same in every mode: body plus both margin pairs,
                    // unrotated, at (0,0).
                    OutLine.Width = orgSize.Width + this.LeftWidthOnPage + this.RightWidthOnPage;
                    OutLine.Height = orgSize.Height + this.HeadHeightOnPage + this.TailHeightOnPage;
                    OutLine.Arrange(new Rect(0, 0, OutLine.Width, OutLine.Height));
                }
                else if (this.nArticleRotateMode == 1)
                {
                    // Mode 1 swaps axes, so the body spans orgSize.Height across and orgSize.Width
                    // down. The left-side X positions are built from TailHeightOnPage: half of it
                    // for topLeft and Left, and one and a half times it for bottomLeft.
                    topLeft.Arrange(new Rect(-(desiredWidth - this.TailHeightOnPage) / 2, -desiredHeight / 2, desiredWidth, desiredHeight));
                    topRight.Arrange(new Rect(orgSize.Height - desiredWidth / 2, -desiredHeight / 2, desiredWidth, desiredHeight));
                    bottomLeft.Arrange(new Rect(-(desiredWidth - this.TailHeightOnPage) / 2 + this.TailHeightOnPage, orgSize.Width - desiredHeight / 2,
                        desiredWidth, desiredHeight));
                    bottomRight.Arrange(new Rect(orgSize.Height - desiredWidth / 2, orgSize.Width - desiredHeight / 2,
                        desiredWidth, desiredHeight));

                    Top.Arrange(new Rect(orgSize.Height / 2 - desiredWidth / 2, -desiredHeight / 2, desiredWidth, desiredHeight));
                    Left.Arrange(new Rect(-(desiredWidth - this.TailHeightOnPage) / 2,
                        orgSize.Width / 2 - desiredHeight / 2,
                        desiredWidth, desiredHeight));
                    Bottom.Arrange(new Rect(orgSize.Height / 2 - desiredWidth / 2,
                        orgSize.Width - desiredHeight / 2,
                        desiredWidth, desiredHeight));
                    Right.Arrange(new Rect(orgSize.Height - desiredWidth / 2,
                        orgSize.Width / 2 - desiredHeight / 2,
                        desiredWidth, desiredHeight));
                    OutLine.Width = orgSize.Width + this.LeftWidthOnPage + this.RightWidthOnPage;
                    OutLine.Height = orgSize.Height + this.HeadHeightOnPage + this.TailHeightOnPage;
                    OutLine.Arrange(new Rect(0, 0, OutLine.Width, OutLine.Height));
                }
                else if (this.nArticleRotateMode == 2)
                {

                    // Mode 2 keeps the mode 0 X positions but drops the head margin from every Y
                    // position.
                    topLeft.Arrange(new Rect(-desiredWidth / 2 + this.LeftWidthOnPage, -desiredHeight / 2, desiredWidth, desiredHeight));
                    topRight.Arrange(new Rect(orgSize.Width + this.LeftWidthOnPage - desiredWidth / 2, -desiredHeight / 2,
                        desiredWidth, desiredHeight));
                    bottomLeft.Arrange(new Rect(-desiredWidth / 2 + this.LeftWidthOnPage, orgSize.Height - desiredHeight / 2,
                        desiredWidth, desiredHeight));
                    bottomRight.Arrange(new Rect(orgSize.Width + this.LeftWidthOnPage - desiredWidth / 2, orgSize.Height - desiredHeight / 2,
                        desiredWidth, desiredHeight));

                    Top.Arrange(new Rect(orgSize.Width / 2 + this.LeftWidthOnPage - desiredWidth / 2, -desiredHeight / 2, desiredWidth, desiredHeight));
                    Left.Arrange(new Rect(-desiredWidth / 2 + this.LeftWidthOnPage,
                        orgSize.Height / 2 - desiredHeight / 2,
                        desiredWidth, desiredHeight));
                    Bottom.Arrange(new Rect(orgSize.Width / 2 + this.LeftWidthOnPage - desiredWidth / 2,
                        orgSize.Height - desiredHeight / 2,
                        desiredWidth, desiredHeight));
                    Right.Arrange(new Rect(orgSize.Width + this.LeftWidthOnPage - desiredWidth / 2,
                        orgSize.Height / 2 - desiredHeight / 2,
                        desiredWidth, desiredHeight));
                    OutLine.Width = orgSize.Width + this.LeftWidthOnPage + this.RightWidthOnPage;
                    OutLine.Height = orgSize.Height + this.HeadHeightOnPage + this.TailHeightOnPage;
                    OutLine.Arrange(new Rect(0, 0, OutLine.Width, OutLine.Height));
                }
                else if (this.nArticleRotateMode == 3)
                {

                    // Mode 3 swaps axes like mode 1; the left-side handles are shifted right by
                    // HeadHeightOnPage, and the right-side handles get a layout rectangle wider by
                    // twice that margin.
                    topLeft.Arrange(new Rect(-desiredWidth / 2 + this.HeadHeightOnPage, -desiredHeight / 2, desiredWidth, desiredHeight));
                    topRight.Arrange(new Rect(orgSize.Height - desiredWidth / 2, -desiredHeight / 2,
                        desiredWidth + this.HeadHeightOnPage * 2, desiredHeight));
                    bottomLeft.Arrange(new Rect(-desiredWidth / 2 + this.HeadHeightOnPage, orgSize.Width - desiredHeight / 2,
                        desiredWidth, desiredHeight));
                    bottomRight.Arrange(new Rect(orgSize.Height - desiredWidth / 2, orgSize.Width - desiredHeight / 2,
                        desiredWidth + this.HeadHeightOnPage * 2, desiredHeight));

                    Top.Arrange(new Rect(orgSize.Height / 2 - desiredWidth / 2, -desiredHeight / 2, desiredWidth, desiredHeight));
                    Left.Arrange(new Rect(-desiredWidth / 2 + this.HeadHeightOnPage,
                        orgSize.Width / 2 - desiredHeight / 2,
                        desiredWidth, desiredHeight));
                    Bottom.Arrange(new Rect(orgSize.Height / 2 - desiredWidth / 2,
                        orgSize.Width - desiredHeight / 2,
                        desiredWidth, desiredHeight));
                    Right.Arrange(new Rect(orgSize.Height - desiredWidth / 2,
                        orgSize.Width / 2 - desiredHeight / 2,
                        desiredWidth + this.HeadHeightOnPage * 2, desiredHeight));
                    OutLine.Width = orgSize.Width + this.LeftWidthOnPage + this.RightWidthOnPage;
                    OutLine.Height = orgSize.Height + this.HeadHeightOnPage + this.TailHeightOnPage;
                    OutLine.Arrange(new Rect(0, 0, OutLine.Width, OutLine.Height));
                }
                // Previews are placed at the margin-offset body origin in every mode; their own
                // RenderTransform supplies the drag translation and rotation.
                if (this.SizeCutObject != null)
                {
                    this.SizeCutObject.Arrange(new Rect(this.LeftWidthOnPage, this.HeadHeightOnPage,
                        this.SizeCutObject.Width, this.SizeCutObject.Height));
                }
                if (this.SizeChangeObject != null)
                {
                    this.SizeChangeObject.Arrange(new Rect(this.LeftWidthOnPage, this.HeadHeightOnPage,
                        this.SizeChangeObject.Width, this.SizeChangeObject.Height));
                    if (this.SizeChangeRect != null)
                    {
                        // The frame spans the preview plus all margins from (0,0), matching the
                        // outline's layout, and is arranged only while SizeChangeObject exists.
                        this.SizeChangeRect.Arrange(new Rect(0, 0,
                            this.SizeChangeObject.Width + this.LeftWidthOnPage + this.RightWidthOnPage,
                            this.SizeChangeObject.Height + this.HeadHeightOnPage + this.TailHeightOnPage));
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is traced; layout carries on without rethrowing.
                Trace.WriteLine(ex.Message);
            }
            // Return the final size.
            return finalSize;
        }
        #endregion

        /// <summary>
        /// ボタン作成
        /// </summary>
        /// <param name="cornerThumb"></param>
        /// <param name="customizedCursor"></param>
        private void BuildAdornerCorner(ref Thumb cornerThumb, Cursor customizedCursor)
        {
            // Returns without change if the handle already exists, so repeated calls cannot add a
            // second visual for one field.
            if (cornerThumb != null)
                return;

            cornerThumb = new Thumb();

            //Cut Editのシフトキーを押して、サイズ変更アドーナーを表示した時のカーソル形状を設定
            MultiBinding multiBinding = new MultiBinding();
            // The cursor follows the window's nCutFennevelArticleMode together with this handle's
            // fixed cursor; ShiftCutCursorAndNoShiftCustomCursor picks the result from both.
            Binding bindingShiftCutKey = new Binding("nCutFennevelArticleMode");
            bindingShiftCutKey.Source = this.fennevelArticle.ParentArticle.window;
            multiBinding.Bindings.Add(bindingShiftCutKey);
            // A Binding with no path yields its Source itself, so the converter receives
            // customizedCursor as the second value.
            Binding bindingCursor = new Binding();
            bindingCursor.Source = customizedCursor;
            multiBinding.Bindings.Add(bindingCursor);
            multiBinding.Converter = new ShiftCutCursorAndNoShiftCustomCursor();
            cornerThumb.SetBinding(Thumb.CursorProperty, multiBinding);

            // Set some arbitrary visual characteristics.
            cornerThumb.Height = cornerThumb.Width = 10;
            // Handles are 10 × 10, half-transparent and medium blue.
            cornerThumb.Opacity = 0.5;
            cornerThumb.Background = new SolidColorBrush(Colors.MediumBlue);

            // Adding it here is what makes the handle rendered and hit-tested, through the
            // visual-child overrides below.
            visualChildren.Add(cornerThumb);

            #region ハンドラー
            // Handler for cursor entering corner adorner
            cornerThumb.MouseEnter +=
                new MouseEventHandler(
                    delegate(object sender, MouseEventArgs e)
                    {
                        // Mouse.OverrideCursor applies to the whole application and takes
                        // precedence over element Cursor values, including the bound one above,
                        // until MouseLeave clears it.
                        Mouse.OverrideCursor = customizedCursor;
                    }
                );
            // Handler for cursor leaving corner adorner
            cornerThumb.MouseLeave +=
                new MouseEventHandler(
                    delegate(object sender, MouseEventArgs e)
                    {
                        // Clearing the override hands control back to each element's own Cursor,
                        // including the bound one on this handle.
                        Mouse.OverrideCursor = null;
                    }
                );
            #endregion
        }

        #region 継承
        // Override the VisualChildrenCount and GetVisualChild properties to interface with 
        // the adorner's visual collection.
        protected override int VisualChildrenCount { get { return visualChildren.Count; } }
        /// <summary>
        /// WPF reaches an adorner's children only through these two members, so a visual that isn't
        /// in visualChildren is neither drawn nor hit-tested.
        /// </summary>
        protected override Visual GetVisualChild(int index) { return visualChildren[index]; }
        #endregion

        public void UpdateLocation()
        {
            // The parent is the AdornerLayer only while attached; otherwise the cast yields null
            // and nothing happens.
            var adornerLayer = this.Parent as AdornerLayer;
            if (adornerLayer != null)
            {
                // Update makes the layer refresh the adorners of this article, which runs
                // ArrangeOverride again with the current preview sizes.
                adornerLayer.Update(this.AdornedElement);
            }
        }
    }
}
