/*
 * Describes the background images and drawing options for a scrap's pages and covers, as a
 * bindable object. An instance built with the default flag set keeps no values of its own for most
 * options: page image paths and the four drawing options read and write the main window's setting
 * object or the application's Properties.Settings, so the instance is a live view of those
 * defaults. Page image paths can also be overridden by page template output files held on the main
 * window's scrapData when template mode is switched on. Cover and template image setters re-root
 * any given path into the main window's scrap article folder, keeping only the file name.
 */
using DevExpress.Xpf.Core;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Windows;
using System.Windows.Shapes;
using System.Net.NetworkInformation;
using System.Windows.Media.Media3D;
using System.Windows.Controls;
using System.Windows.Shell;
using System.Security.Cryptography;
using System.Web;
using System.Net.Sockets;
using System.Windows.Controls.Primitives;
using System.Printing;
using System.Windows.Media.Animation;
using System.Windows.Interop;

namespace TelriTix
{
    public class ScrapBackground : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Chosen once in the constructor; when true, the getters and setters below route through
        /// shared settings instead of the private fields.
        /// </summary>
        private bool bDefault = false;
        void OnPropertyChanged(String info)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        public ScrapBackground(bool _bDefault)
        {
            bDefault = _bDefault;
        }
        private string _strPageVerImagePath = "";
        private bool _bPageTemplateApply;
        /// <summary>
        /// Write-only switch; it raises change for both page paths because their getters consult it
        /// first, so bindings must re-read them when it flips.
        /// </summary>
        public bool bPageTemplateApply
        {
            set
            {
                _bPageTemplateApply = value;
                OnPropertyChanged("strPageVerImagePath");
                OnPropertyChanged("strPageHorImagePath");
            }
        }
        public string strPageVerImagePath
        {
            get
            {
                // Precedence in this getter is template output file, then default setting, then
                // the private field; a template file wins only if the main window is found and its
                // portrait template name is not empty.
                if(_bPageTemplateApply)
                {
                    MainWindow win = null;
                    // Scans the open application windows until the first MainWindow; if none is
                    // open the template branch is skipped.
                    foreach (var item in System.Windows.Application.Current.Windows)  // 메인윈도우 까지 돌아서 마남
                    {
                        if (item is MainWindow)
                        {
                            win = (item as MainWindow);
                            break;
                        }
                    }
                    if (win != null)
                    {
                        if (win.scrapData.PageTemplateOutFileName_P != "")
                        {
                            return win.scrapData.PageTemplateOutFileName_P;
                        }
                    }
                }
                // Reached when template mode is off or produced no file name; returns empty if no
                // MainWindow is open.
                if (bDefault)
                {
                    MainWindow win = null;
                    foreach (var item in System.Windows.Application.Current.Windows)  // 메인윈도우 까지 돌아서 마남
                    {
                        if (item is MainWindow)
                        {
                            win = (item as MainWindow);
                            break;
                        }
                    }
                    if (win == null)
                        return "";
                    return win.setting.DefaultScrapPageVerBackgroundImagePath;
                }
                else
                {
                    return _strPageVerImagePath;
                }

            }
            set
            {
                // In default mode the value is written to the window setting first; if no
                // MainWindow exists the whole assignment is dropped, including the private field.
                if (bDefault)
                {
                    MainWindow win = null;
                    foreach (var item in System.Windows.Application.Current.Windows)  // 메인윈도우 까지 돌아서 마남
                    {
                        if (item is MainWindow)
                        {
                            win = (item as MainWindow);
                            break;
                        }
                    }
                    if (win == null)
                        return;

                    win.setting.DefaultScrapPageVerBackgroundImagePath = value;
                }
                // Change is detected against the private field, not the setting, so in default
                // mode a setting write can happen without a notification when the field already
                // held that value.
                if (value == _strPageVerImagePath)
                    return;
                _strPageVerImagePath = value;
                OnPropertyChanged("strPageVerImagePath");
            }
        }
        private string _strPageHorImagePath = "";
        /// <summary>
        /// Landscape counterpart of strPageVerImagePath, with the same precedence order, using
        /// PageTemplateOutFileName_L and the horizontal default setting.
        /// </summary>
        public string strPageHorImagePath
        {
            get
            {
                if (_bPageTemplateApply)
                {
                    MainWindow win = null;
                    foreach (var item in System.Windows.Application.Current.Windows)  // 메인윈도우 까지 돌아서 마남
                    {
                        if (item is MainWindow)
                        {
                            win = (item as MainWindow);
                            break;
                        }
                    }
                    if (win != null)
                    {
                        if (win.scrapData.PageTemplateOutFileName_L != "")
                        {
                            return win.scrapData.PageTemplateOutFileName_L;
                        }
                    }
                }
                if (bDefault)
                {
                    MainWindow win = null;
                    foreach (var item in System.Windows.Application.Current.Windows)  // 메인윈도우 까지 돌아서 마남
                    {
                        if (item is MainWindow)
                        {
                            win = (item as MainWindow);
                            break;
                        }
                    }
                    if (win == null)
                        return "";
                    return win.setting.DefaultScrapPageHorBackgroundImagePath;
                }
                else
                {
                    return _strPageHorImagePath;
                }
            }
            set
            {
                if (bDefault)
                {
                    MainWindow win = null;
                    foreach (var item in System.Windows.Application.Current.Windows)  // 메인윈도우 까지 돌아서 마남
                    {
                        if (item is MainWindow)
                        {
                            win = (item as MainWindow);
                            break;
                        }
                    }
                    if (win == null)
                        return;

                    win.setting.DefaultScrapPageHorBackgroundImagePath = value;
                }
                if (value == _strPageHorImagePath)
                    return;
                _strPageHorImagePath = value;
                OnPropertyChanged("strPageHorImagePath");
            }
        }
        private string _strCoverVerImagePath = "";
        public string strCoverVerImagePath
        {
            get
            {
                return _strCoverVerImagePath;
            }
            set
            {
                _strCoverVerImagePath = value;
                // Non-empty paths are re-rooted: for "D:\pics\bg.png" only "bg.png" is kept and
                // joined to the main window's strScrapArticlePath with the platform separator. An
                // empty string is stored as is.
                if(_strCoverVerImagePath!="")
                {
                    MainWindow win = null;
                    foreach (var item in System.Windows.Application.Current.Windows)  // 메인윈도우 까지 돌아서 마남
                    {
                        if (item is MainWindow)
                        {
                            win = (item as MainWindow);
                            break;
                        }
                    }

                    string strNm = System.IO.Path.GetFileName(_strCoverVerImagePath);
                    // Relies on a MainWindow being open, since the result dereferences it
                    // directly.
                    _strCoverVerImagePath = win.li.strScrapArticlePath + System.IO.Path.DirectorySeparatorChar + strNm;
                }
                OnPropertyChanged("strCoverVerImagePath");
            }
        }
        private string _strCoverHorImagePath = "";
        /// <summary>
        /// Same re-rooting as strCoverVerImagePath, for the landscape cover image.
        /// </summary>
        public string strCoverHorImagePath
        {
            get
            {
                return _strCoverHorImagePath;
            }
            set
            {
                _strCoverHorImagePath = value;
                if (_strCoverHorImagePath != "")
                {
                    MainWindow win = null;
                    foreach (var item in System.Windows.Application.Current.Windows)  // 메인윈도우 까지 돌아서 마남
                    {
                        if (item is MainWindow)
                        {
                            win = (item as MainWindow);
                            break;
                        }
                    }
                    string strNm = System.IO.Path.GetFileName(_strCoverHorImagePath);
                    _strCoverHorImagePath = win.li.strScrapArticlePath + System.IO.Path.DirectorySeparatorChar + strNm;

                }
                OnPropertyChanged("strCoverHorImagePath");
            }
        }

        private string _strPageTemplateVerImagePath = "";
        /// <summary>
        /// Same re-rooting rule as the cover setters, applied to the portrait page template image;
        /// this value is not read by the page path getters, which use scrapData instead.
        /// </summary>
        public string strPageTemplateVerImagePath
        {
            get
            {
                return _strPageTemplateVerImagePath;
            }
            set
            {
                _strPageTemplateVerImagePath = value;
                if (_strPageTemplateVerImagePath != "")
                {
                    MainWindow win = null;
                    foreach (var item in System.Windows.Application.Current.Windows)  // 메인윈도우 까지 돌아서 마남
                    {
                        if (item is MainWindow)
                        {
                            win = (item as MainWindow);
                            break;
                        }
                    }

                    string strNm = System.IO.Path.GetFileName(_strPageTemplateVerImagePath);
                    _strPageTemplateVerImagePath = win.li.strScrapArticlePath + System.IO.Path.DirectorySeparatorChar + strNm;
                }
                OnPropertyChanged("strPageTemplateVerImagePath");
            }
        }
        private string _strPageTemplateHorImagePath = "";
        /// <summary>
        /// Landscape page template image, re-rooted into the scrap article folder like the other
        /// image setters.
        /// </summary>
        public string strPageTemplateHorImagePath
        {
            get
            {
                return _strPageTemplateHorImagePath;
            }
            set
            {
                _strPageTemplateHorImagePath = value;
                if (_strPageTemplateHorImagePath != "")
                {
                    MainWindow win = null;
                    foreach (var item in System.Windows.Application.Current.Windows)  // 메인윈도우 까지 돌아서 마남
                    {
                        if (item is MainWindow)
                        {
                            win = (item as MainWindow);
                            break;
                        }
                    }
                    string strNm = System.IO.Path.GetFileName(_strPageTemplateHorImagePath);
                    _strPageTemplateHorImagePath = win.li.strScrapArticlePath + System.IO.Path.DirectorySeparatorChar + strNm;

                }
                OnPropertyChanged("strPageTemplateHorImagePath");
            }
        }
        private int _ImageSizeRatio = 100;
        /// <summary>
        /// Starts at 100 for non-default instances; in default mode the value lives in the
        /// application settings and the field is only used for change detection.
        /// </summary>
        public int ImageSizeRatio
        {
            get
            {
                if(bDefault)
                {
                    return TelriTix.Properties.Settings.Default.ScrapBackgroundDefault_ImageSizeRatio;
                }
                else
                {
                    return _ImageSizeRatio;
                }
            }
            set
            {
                // The settings value is assigned but not saved here; persisting
                // Properties.Settings happens elsewhere or not at all.
                if (bDefault)
                {
                    TelriTix.Properties.Settings.Default.ScrapBackgroundDefault_ImageSizeRatio = value;
                }
                if (value == _ImageSizeRatio)
                    return;
                _ImageSizeRatio = value;
                OnPropertyChanged("ImageSizeRatio");
            }
        }
        private int _ImageAlphaRatio = 100;
        /// <summary>
        /// Follows the same default routing and field-based change check as ImageSizeRatio, with a
        /// starting value of 100.
        /// </summary>
        public int ImageAlphaRatio
        {
            get
            {
                if (bDefault)
                {
                    return TelriTix.Properties.Settings.Default.ScrapBackgroundDefault_ImageAlphaRatio;
                }
                else
                {
                    return _ImageAlphaRatio;
                }
            }
            set
            {
                if (bDefault)
                {
                    TelriTix.Properties.Settings.Default.ScrapBackgroundDefault_ImageAlphaRatio = value;
                }
                if (value == _ImageAlphaRatio)
                    return;
                _ImageAlphaRatio = value;
                OnPropertyChanged("ImageAlphaRatio");
            }
        }
        private int _ImageDrawType;
        /// <summary>
        /// Integer draw mode; the meaning of each value is decided by the code that renders the
        /// background, not here.
        /// </summary>
        public int ImageDrawType
        {
            get
            {
                if (bDefault)
                {
                    return TelriTix.Properties.Settings.Default.ScrapBackgroundDefault_ImageDrawType;
                }
                else
                {
                    return _ImageDrawType;
                }
            }
            set
            {
                if (bDefault)
                {
                    TelriTix.Properties.Settings.Default.ScrapBackgroundDefault_ImageDrawType = value;
                }
                if (value == _ImageDrawType)
                    return;
                _ImageDrawType = value;
                OnPropertyChanged("ImageDrawType");
            }
        }
        private bool _bOffsetBackground;
        /// <summary>
        /// Same default routing as the other options; the flag is copied by CopyBackground but not
        /// compared by EqualsBackground.
        /// </summary>
        public bool bOffsetBackground
        {
            get
            {
                if (bDefault)
                {
                    return TelriTix.Properties.Settings.Default.ScrapBackgroundDefault_bOffsetBackground;
                }
                else
                {
                    return _bOffsetBackground;
                }
            }
            set
            {
                if (bDefault)
                {
                    TelriTix.Properties.Settings.Default.ScrapBackgroundDefault_bOffsetBackground = value;
                }
                if (value == _bOffsetBackground)
                    return;
                _bOffsetBackground = value;
                OnPropertyChanged("bOffsetBackground");
            }
        }
        /// <summary>
        /// Copies through the public setters, so the source's effective values are taken: its
        /// template file names when template mode is on, its shared defaults when it is a default
        /// instance. Cover paths are re-rooted again into the current article folder. When this
        /// instance is a default one, every copied option is written through to the shared
        /// settings. Template image paths and the template mode flag are not copied.
        /// </summary>
        public void CopyBackground(ScrapBackground bg)
        {
            strPageVerImagePath = bg.strPageVerImagePath;
            strPageHorImagePath = bg.strPageHorImagePath;
            strCoverVerImagePath = bg.strCoverVerImagePath;
            strCoverHorImagePath = bg.strCoverHorImagePath;
            ImageSizeRatio = bg.ImageSizeRatio;
            ImageAlphaRatio = bg.ImageAlphaRatio;
            ImageDrawType = bg.ImageDrawType;
            bOffsetBackground = bg.bOffsetBackground;
        }
        public bool EqualsBackground(ScrapBackground bg)
        {
            if (bg == null)
                return true;
            // Compares the effective page paths, size ratio, alpha ratio and draw type with
            // ordinal string and value equality; cover paths and the offset flag play no part, so
            // backgrounds differing only there compare as equal.
            if (strPageVerImagePath.Equals(bg.strPageVerImagePath) &&
                strPageHorImagePath.Equals(bg.strPageHorImagePath))
                if (ImageSizeRatio.Equals(bg.ImageSizeRatio))
                    if(ImageAlphaRatio.Equals(bg.ImageAlphaRatio))
                        if(ImageDrawType.Equals(bg.ImageDrawType))
                            return true;

            return false;
        }
    }
}
