/*
 * Holds one highlight marker: a word, a WPF Rect position, a System.Drawing rectangle, fill and
 * stroke colors, a stroke thickness and a mode. SetMarkerFromString and MarkerToString convert it
 * to and from a pipe-separated text form. The brush properties build new WPF brushes from the
 * System.Drawing colors on each read. Clone copies the word, positions, colors and thickness into
 * a new Marker, and mode is not among them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace TelriTix
{
    public class Marker : INotifyPropertyChanged
    {
        public string strWord;
        public Rect rtPosition;
        public System.Drawing.Rectangle markerRect;        

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }

        public System.Drawing.Color colorMarkerFillColor;        
        public enum MakerMode { FillMode, StrokeMode, LineMode }
        public MakerMode mode; //fill, border
        /// <summary>
        /// Each read creates a new brush, carrying the color's alpha over unchanged.
        /// </summary>
        public SolidColorBrush MarkerFillBrush
        {
            get
            {
                 return new SolidColorBrush(System.Windows.Media.Color.FromArgb(colorMarkerFillColor.A, colorMarkerFillColor.R, colorMarkerFillColor.G, colorMarkerFillColor.B));
            }                           
        }
        /// <summary>
        /// The field default is alpha 200 red, but SetMarkerFromString replaces it with alpha 0
        /// when the stroke field is absent.
        /// </summary>
        public System.Drawing.Color colorMarkerStrokeColor = System.Drawing.Color.FromArgb(200, 255, 0, 0);
        public SolidColorBrush MarkerStrokeBrush
        {
            get
            {
                return new SolidColorBrush(System.Windows.Media.Color.FromArgb(colorMarkerStrokeColor.A, colorMarkerStrokeColor.R, colorMarkerStrokeColor.G, colorMarkerStrokeColor.B));
            }
        }
        public double dMarkerStrokeThickness = 4;

        /// <summary>
        /// The thickness as text, formatted with the current culture.
        /// </summary>
        public string MarkerStrokeThickness
        {
            get
            {
                return dMarkerStrokeThickness.ToString();
            }
        }

        /// <summary>
        /// Top, Left, Width and Height come from markerRect, not from rtPosition.
        /// </summary>
        public int Top
        {
            get
            {
                return markerRect.Y;
            }
        }

        public int Left
        {
            get
            {
                return markerRect.X;
            }
        }

        public int Width
        {
            get
            {
                return markerRect.Width;
            }
        }
        public int Height
        {
            get
            {
                return markerRect.Height;
            }
        }                      

        /// <summary>
        /// Fields in order are word, Rect, rectangle, fill color, then optionally stroke color and
        /// thickness. With fewer than four fields the marker is left unchanged, and a word
        /// containing '|' shifts every later field.
        /// </summary>
        public void SetMarkerFromString(string s)
        {
            string[] strSplited = s.Split('|');

            if (strSplited.Count() < 4)
            {
                return;
            }

            Util util = new Util();

            strWord = strSplited[0];
            rtPosition = util.StringToRect(strSplited[1]);
            markerRect = util.StringToRectangle(strSplited[2]);            
            colorMarkerFillColor = util.StringToDColor(strSplited[3]);
           
            if (strSplited.Count() >= 5)
            {
                colorMarkerStrokeColor = util.StringToDColor(strSplited[4]);
            }
            else
                colorMarkerStrokeColor = System.Drawing.Color.FromArgb(0, 255, 0, 0);

            try
            {
                // An unparsable thickness throws inside the try; the error is traced and the
                // previous thickness is kept.
                if (strSplited.Count() >= 6)
                    dMarkerStrokeThickness = float.Parse(strSplited[5]);
                else
                    dMarkerStrokeThickness = 4;
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }



        }

        /// <summary>
        /// Always writes six fields in the order the parser reads them. For example, markerRect
        /// 10,20,30,40 is written as "10,20,30,40", a fill of A=128, R=255, G=255, B=0 as
        /// "128,255,255,0", and thickness 4 as "4". The mode is not written.
        /// </summary>
        public string MarkerToString()
        {
            string s = "";

            s += strWord + "|";
            s += rtPosition.ToString() + "|";
            s += markerRect.X.ToString() + "," + markerRect.Y.ToString() + "," + markerRect.Width.ToString() + "," + markerRect.Height.ToString() + "|";
            s += colorMarkerFillColor.A.ToString() + "," + colorMarkerFillColor.R.ToString() + "," + colorMarkerFillColor.G.ToString() + "," + colorMarkerFillColor.B.ToString() + "|";
            s += colorMarkerStrokeColor.A.ToString() + "," + colorMarkerStrokeColor.R.ToString() + "," + colorMarkerStrokeColor.G.ToString() + "," + colorMarkerStrokeColor.B.ToString() + "|";
            s += dMarkerStrokeThickness.ToString();
            
            return s;
        }

        /// <summary>
        /// Rect, Rectangle and Color are value types, so the clone's positions and colors are
        /// independent of the source.
        /// </summary>
        public Marker Clone()
        {
            Marker marker = new Marker();
            marker.strWord = this.strWord;
            marker.rtPosition = this.rtPosition;
            marker.markerRect = this.markerRect;
            marker.colorMarkerFillColor = this.colorMarkerFillColor;

            marker.colorMarkerStrokeColor = this.colorMarkerStrokeColor;
            marker.dMarkerStrokeThickness = this.dMarkerStrokeThickness;

            return marker;
        }

    }
}
