/*
 * Describes one press release category, made of an id, a display name and a color, each raising
 * PropertyChanged when set. Setting CategoryColorString parses a seven-character text into
 * CategoryColor, and any other length leaves the color as it was. PressRelease reads the name and
 * color to label and tint its category.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using System.Diagnostics;
namespace TelriTix
{
    public class PressReleaseCategory : INotifyPropertyChanged
    {
        // Property Changed EventHandler
        public event PropertyChangedEventHandler PropertyChanged;

        // notify the property was changed
        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        private string _CategoryID = "";
        private string _CategoryName = "";
        private string _CategoryColorString = "";
        /// <summary>
        /// Stays DarkGray until a color string parses successfully.
        /// </summary>
        private Color _CategoryColor = Colors.DarkGray;


        public PressReleaseCategory(string _id)
        {
            _CategoryID = _id;
        }

        public string CategoryID
        {
            get { return _CategoryID; }
            set
            {
                _CategoryID = value;
                OnPropertyChanged("CategoryID");
            }
        }
        public string CategoryName
        {
            get { return _CategoryName; }
            set
            {
                _CategoryName = value;
                OnPropertyChanged("CategoryName");
            }
        }

        public string CategoryColorString
        {
            get { return _CategoryColorString; }
            set
            {
                _CategoryColorString = value;
                string v = _CategoryColorString;
                // The first character is never checked, so any seven-character string whose last
                // six characters are hex parses; for example "#FF8000" gives red 255, green 128,
                // blue 0.
                if (v.Length == 7)
                {
                    try
                    {
                        byte rr = Convert.ToByte(v.Substring(1, 2), 16);
                        byte gg = Convert.ToByte(v.Substring(3, 2), 16);
                        byte bb = Convert.ToByte(v.Substring(5, 2), 16);
                        // Assigning through the property raises CategoryColor's notification
                        // before CategoryColorString's own.
                        CategoryColor = Color.FromRgb(rr, gg, bb);
                    }
                    catch (Exception ex)
                    {
                        // Text that is not hex throws FormatException here; the error is only
                        // traced and the previous color is kept.
                        Trace.WriteLine(ex.Message);
                    }
                }
                OnPropertyChanged("CategoryColorString");
            }
        }

        public Color CategoryColor
        {
            get { return _CategoryColor; }
            set
            {
                _CategoryColor = value;
                OnPropertyChanged("CategoryColor");
            }
        }
    }
}
