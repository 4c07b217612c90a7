/*
 * Draws a drag-selection rectangle or a thin band over an element, styled by the current mode.
 * InitSelectionAdorner adds the adorner to the element's adorner layer, records the mouse position
 * as StartPosition and captures the mouse. UnInitSelectionAdorner removes it, resets both
 * positions and releases capture. EndPosition is a public field that nothing here fills from the
 * mouse, so it must be written before UpdateLocation asks the layer to redraw. OnRender draws only
 * while IsSelecting is true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace TelriTix
{
    public class SelectionAdorner : Adorner, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises change notices for IsSelecting, fillColor and strokeColor; the mode and both
        /// positions give no notice.
        /// </summary>
        public void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        public enum SelectionAdornerType
        {
            Select,
            Cut,
            FillRect,
            StrokeRect,
            Line,
            MarkerSelectFillRect,
            MarkerSelectStrokeRect,
            MarkerSelectLine
        }

        private bool _IsSelecting;
        public bool IsSelecting
        {
            get
            {
                return _IsSelecting;
            }
            set
            {
                _IsSelecting = value;
                OnPropertyChanged("IsSelecting");
            }
        }
        private SelectionAdornerType _SelectionAdornerType;
        /// <summary>
        /// Only stores the mode, without a notice or redraw, so the new style shows on the next
        /// render.
        /// </summary>
        public void SetMode(SelectionAdornerType type)
        {
            _SelectionAdornerType = type;
        }
        /// <summary>
        /// Fields, not properties, so callers can set X and Y directly; Rect(StartPosition,
        /// EndPosition) orders the corners, so a drag in any direction gives a positive size.
        /// </summary>
        public Point StartPosition = new Point(0, 0);
        public Point EndPosition = new Point(0, 0);

        private Color _fillColor = Colors.Transparent;
        private Color _strokeColor = Colors.Transparent;
        /// <summary>
        /// The 0.5 opacity applies on top of every brush's alpha, so even opaque pens appear half
        /// transparent.
        /// </summary>
        public SelectionAdorner(UIElement adornedElement, SelectionAdornerType type= SelectionAdornerType.Select) : base(adornedElement)
        {
            Opacity = 0.5;
            _SelectionAdornerType = type;
        }

        public Color fillColor
        {
            get
            {
                return _fillColor;
            }
            set
            {
                _fillColor = value;
                OnPropertyChanged("fillColor");
            }
        }
        public Color strokeColor
        {
            get
            {
                return _strokeColor;
            }
            set
            {
                _strokeColor = value;
                OnPropertyChanged("strokeColor");
            }
        }
        /// <summary>
        /// Every mode draws one rectangle. Select uses system highlight colors, Cut, FillRect,
        /// StrokeRect and Line use fixed reds, and the marker modes take fillColor or strokeColor,
        /// which are transparent until set.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            if (IsSelecting)
            {
                if (_SelectionAdornerType == SelectionAdornerType.Select)
                {
                    drawingContext.DrawRectangle(SystemColors.HighlightBrush, new Pen(SystemColors.HotTrackBrush, 1), new Rect(StartPosition, EndPosition));
                }
                else if (_SelectionAdornerType == SelectionAdornerType.Cut)
                {
                    SolidColorBrush brush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(40, 255, 0, 0));
                    Pen pen = new Pen(new SolidColorBrush(System.Windows.Media.Colors.Red), 1);

                    drawingContext.DrawRectangle(brush, pen, new Rect(StartPosition, EndPosition));

                }
                else if (_SelectionAdornerType == SelectionAdornerType.FillRect)
                {
                    SolidColorBrush brush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(100, 255, 0, 0));
                    Pen pen = new Pen(new SolidColorBrush(System.Windows.Media.Colors.Red), 1);
                    drawingContext.DrawRectangle(brush, pen, new Rect(StartPosition, EndPosition));
                }
                else if (_SelectionAdornerType == SelectionAdornerType.StrokeRect)
                {
                    SolidColorBrush brush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 255, 0, 0));
                    Pen pen = new Pen(new SolidColorBrush(System.Windows.Media.Color.FromArgb(200, 255, 0, 0)), 2);
                    drawingContext.DrawRectangle(brush, pen, new Rect(StartPosition, EndPosition));
                }
                else if (_SelectionAdornerType == SelectionAdornerType.Line)
                {
                    SolidColorBrush brush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(200, 255, 0, 0));
                    Pen pen = new Pen(new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 255, 0, 0)), 1);

                    // Writes the end Y back into the field, so the line modes ignore vertical
                    // mouse movement and draw a band 3 high: start (10,50) and end (80,90) draw
                    // the rectangle (10,50,70,3).
                    EndPosition.Y = StartPosition.Y + 3;
                    drawingContext.DrawRectangle(brush, pen, new Rect(StartPosition, EndPosition));
                }
                else if (_SelectionAdornerType == SelectionAdornerType.MarkerSelectFillRect)
                {
                    SolidColorBrush brush = new SolidColorBrush(fillColor);
                    Pen pen = new Pen(new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 7, 255, 102)), 1);
                    drawingContext.DrawRectangle(brush, pen, new Rect(StartPosition, EndPosition));
                }
                else if (_SelectionAdornerType == SelectionAdornerType.MarkerSelectStrokeRect)
                {
                    SolidColorBrush brush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(60, 7, 255, 102));
                    // Stroke color comes from strokeColor, while the translucent green fill is
                    // fixed.
                    Pen pen = new Pen(new SolidColorBrush(strokeColor), 2);

                    // The rectangle is moved in by 2 on the top-left side and shrunk by 2 so the
                    // 2-pixel pen sits inside the selection. The size is kept at zero or more for
                    // drags shorter than 2 pixels or made up or left.
                    Rect markerRect = new Rect(StartPosition, EndPosition);
                    drawingContext.DrawRectangle(brush, pen, new Rect(markerRect.X+2, markerRect.Y+2, Math.Max(0, markerRect.Width -2), Math.Max(0, markerRect.Height -2)));
                }
                else if (_SelectionAdornerType == SelectionAdornerType.MarkerSelectLine)
                {
                    SolidColorBrush brush = new SolidColorBrush(fillColor);
                    Pen pen = new Pen(new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 7, 255, 102)), 1);

                    // Same 3-high band as Line, but filled with fillColor under a green outline.
                    EndPosition.Y = StartPosition.Y + 3;
                    drawingContext.DrawRectangle(brush, pen, new Rect(StartPosition, EndPosition));
                }
            }
            base.OnRender(drawingContext);
        }

        
        /// <summary>
        /// Does nothing until the adorner has been added to a layer.
        /// </summary>
        public void UpdateLocation()
        {
            var layer = Parent as AdornerLayer;
            if (layer != null)
            {
                layer.Update(AdornedElement);
            }
        }

        /// <summary>
        /// Works only when no selection is in progress, so a second press during a drag keeps the
        /// first StartPosition. The adorner is added only if the layer does not already hold it, so
        /// repeated drags reuse one adorner.
        /// </summary>
        public static void InitSelectionAdorner(SelectionAdorner adorner, UIElement visual)
        {
            if (adorner == null)
                return;

            if (!adorner.IsSelecting)
            {
                AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(visual);
                if (adornerLayer == null)
                    return;

                Adorner[] adorners = adornerLayer.GetAdorners(visual);
                if (adorners == null || !adorners.Contains(adorner))
                {
                    adornerLayer.Add(adorner);
                }
                adorner.IsSelecting = true;
                adorner.StartPosition = Mouse.GetPosition(visual);
                visual.CaptureMouse();
            }
        }
        /// <summary>
        /// Returns before clearing IsSelecting or releasing capture if the element has no adorner
        /// layer. Otherwise it removes the adorner, resets both positions to (0,0) and releases the
        /// mouse.
        /// </summary>
        public static void UnInitSelectionAdorner(SelectionAdorner adorner, UIElement visual)
        {
            if (adorner == null)
                return;

            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(visual);
            if (adornerLayer == null)
                return;

            Adorner[] adorners = adornerLayer.GetAdorners(visual);
            if (adorners != null)
            {
                if (adorners.Contains(adorner))
                {
                    adornerLayer.Remove(adorner);
                }
            }

            adorner.IsSelecting = false;
            adorner.StartPosition = new Point(0, 0);
            adorner.EndPosition = new Point(0, 0);
            visual.ReleaseMouseCapture();
        }
    }
}
