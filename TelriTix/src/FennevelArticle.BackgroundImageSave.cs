/*
 * Prints the article image scaled into the page, runs the scrap image save timer and background
 * worker, handles unloading of the article grid, and registers four pixel-size dependency
 * properties on FennevelArticle. The save path runs from the timer tick, which waits for the mouse
 * to be released, to StartSaveWorker, which starts the shared BackgroundWorker. Unloading reads
 * and clears the IsGroupProcessing and IsPageMoveProcessing flags to decide whether the article is
 * torn down.
 */
using log4net;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Printing;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;

namespace TelriTix
{
    public partial class FennevelArticle : System.Windows.Controls.Grid, INotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// Holds a cut region as a System.Drawing rectangle together with the color used to fill
        /// its marker.
        /// </summary>
        public class CuttedRect
        {
            public System.Drawing.Rectangle cutRect;
            /// <summary>
            /// Builds a new WPF brush on each read from colorMarkerFillColor, which defaults to
            /// opaque white, so changes to that field show on the next read.
            /// </summary>
            public System.Windows.Media.SolidColorBrush MarkerFillBrush
            {
                get
                {
                    return new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromArgb(
                                colorMarkerFillColor.A,
                                colorMarkerFillColor.R,
                                colorMarkerFillColor.G,
                                colorMarkerFillColor.B
                            )
                        );
                }
            }

            public int Top { get { return cutRect.Y; } }
            public int Left { get { return cutRect.X; } }
            public int Width { get { return cutRect.Width; } }
            public int Height { get { return cutRect.Height; } }

            public System.Drawing.Color colorMarkerFillColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            /// <summary>
            /// With fewer than four comma-separated parts the rectangle is left at its default, all
            /// zero, and the string is not parsed; "5,10,20" gives X=Y=Width=Height=0.
            /// </summary>
            public CuttedRect(string s)
            {
                if (s.Split(new[] { ',' }).Count() < 4)
                    return;

                Util util = new Util();
                cutRect = util.StringToRectangle(s);
            }
            public CuttedRect(System.Drawing.Rectangle rect)
            {
                cutRect.X = rect.X;
                cutRect.Y = rect.Y;
                cutRect.Width = rect.Width;
                cutRect.Height = rect.Height;
            }
            /// <summary>
            /// Writes the fields as "X,Y,Width,Height", so a rectangle at (5,10) sized 20 by 30
            /// gives "5,10,20,30".
            /// </summary>
            public override string ToString()
            {
                String str = "";
                str = str + Left.ToString() + "," + Top.ToString() + "," + Width.ToString() + "," + Height.ToString();

                return str;
            }
        }
        #endregion

        /// <summary>
        /// Saves the article image to a file, loads it back, and draws it centered inside a 5%
        /// margin on the chosen printer page; the routine stops quietly if no file path comes back
        /// or the file is missing.
        /// </summary>
        public void PrintSingleFennevelArticle()
        {
            string strArticleImageFilePath = MakeDefaultScrapImageFile(true, false, true, false, 90);

            if (strArticleImageFilePath == "")
                return;
            if (System.IO.File.Exists(strArticleImageFilePath) == false)
                return;

            BitmapImage bmpArticle = ImageTools.BitmapImageFromUri(new Uri(strArticleImageFilePath));
            PrintDialog dlg = new PrintDialog();

            // The flag stays set while the print dialog is open and is cleared afterwards, whether
            // the user printed or cancelled.
            mainWindow.bIsDialogOpened = true;
            if (dlg.ShowDialog() == true)
            {
                // Both margins come from the printable width, so a page 800 wide and 1000 high
                // gets 40 on every side and a usable area of 720 by 920.
                System.Windows.Size marginSize = new System.Windows.Size(dlg.PrintableAreaWidth * 0.05, dlg.PrintableAreaWidth * 0.05);
                System.Windows.Size newSize = new System.Windows.Size(dlg.PrintableAreaWidth - (marginSize.Width * 2), dlg.PrintableAreaHeight - (marginSize.Height * 2));

                // dScale converts the bitmap's size to the article's original pixel size, and
                // dPrintScale fits that size into the usable area while keeping its aspect ratio.
                // Example: original 1440 by 1840 and bitmap 720 wide give dScale 2 and dPrintScale
                // min(720/1440, 920/1840) = 0.5, so the image is drawn 720 wide at left 40.
                var dScale = ParentArticle.sizeOrgPixel.Width / bmpArticle.Width;
                double dPrintScale = Math.Min(newSize.Width / ParentArticle.sizeOrgPixel.Width, newSize.Height / ParentArticle.sizeOrgPixel.Height);

                double dLeftPos = (newSize.Width - (bmpArticle.Width * dScale * dPrintScale)) / 2 + marginSize.Width;
                double dTopPos = (newSize.Height - (bmpArticle.Height * dScale * dPrintScale)) / 2 + marginSize.Height;

                var drawingVisual = new System.Windows.Media.DrawingVisual();
                System.Windows.Media.DrawingContext dc = drawingVisual.RenderOpen();
                dc.DrawImage(bmpArticle, new Rect{ X=dLeftPos, Y=dTopPos, Width = bmpArticle.Width * dScale * dPrintScale, Height = bmpArticle.Height * dScale * dPrintScale });
                dc.Close();

                dlg.PrintVisual(drawingVisual, "기사 인쇄");
            }
            mainWindow.bIsDialogOpened = false;
        }

        #region Control Events and Functions
        private void ScaleGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        #endregion

        #region Scrap Article Image File Save
        public void StartScrapArticleImageSaveTimer()
        {
        }
        /// <summary>
        /// Deletes the ".set" flag file next to the scrap image. Nothing happens when no image path
        /// is set, and any file error is traced and swallowed, not thrown.
        /// </summary>
        public void ResetScrapImageFile()
        {
            try
            {
                if (strScrapImageFilePath != "")
                {
                    String flagFilePath = strScrapImageFilePath + ".set";

                    if (File.Exists(flagFilePath))
                    {
                        File.Delete(flagFilePath);
                    }
                }
            }
            catch(System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }
        public void StopScrapArticleImageSaveTimer()
        {
            if (ScrapArticleImageSaveTimer.IsEnabled)
                ScrapArticleImageSaveTimer.Stop();
        }
        /// <summary>
        /// Does nothing while the article is not initialised or the left mouse button is held, and
        /// the timer keeps running, so the save is retried on a later tick after a drag ends.
        /// </summary>
        private void ScrapArticleImageSaveTimer_Tick(object sender, EventArgs e)
        {
            if (!bInitFennevelArticle)
                return;

            if (System.Windows.Input.Mouse.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                return;

            // Stopping the timer before the worker starts makes each tick trigger at most one save
            // until the timer is started again.
            ScrapArticleImageSaveTimer.Stop();
            if (!bInitFennevelArticle)
                return;

            StartSaveWorker();  // start scrap image file worker
        }
        #endregion

        #region Unload
        /// <summary>
        /// A page move sets a flag that a single unload consumes, so the article keeps its state
        /// while it moves. For a scrap inside a parent article, group processing is cleared and the
        /// article is still torn down. For other scraps, either flag prevents teardown and both
        /// flags are cleared.
        /// </summary>
        private void Grid_Unloaded(object sender, RoutedEventArgs e)
        {
            if (ParentFennevelArticle != null && ParentScrapPage == null)           // Fennevel Scrap
            {
                if (IsGroupProcessing)
                    IsGroupProcessing = false;
                if (IsPageMoveProcessing)
                {
                    IsPageMoveProcessing = false;
                    return;
                }
                UnInitFennevelArticle();
            }
            else                    // Member Scrap
            {
                if (!IsGroupProcessing && !IsPageMoveProcessing)
                {
                    UnInitFennevelArticle();
                }
                else
                {
                    if (IsGroupProcessing)
                        IsGroupProcessing = false;
                    if (IsPageMoveProcessing)
                        IsPageMoveProcessing = false;
                }
            }

        }
        #endregion

        #region BackgroundWorker
        /// <summary>
        /// Creates the worker and attaches its handlers only once. A request made while the worker
        /// is busy is dropped instead of starting the worker a second time.
        /// </summary>
        void StartSaveWorker()
        {
            if (backgroundSaveWorker == null)
            {
                backgroundSaveWorker = new BackgroundWorker();
                backgroundSaveWorker.DoWork += BackgroundSaveWorker_DoWork;
                backgroundSaveWorker.RunWorkerCompleted += BackgroundSaveWorker_RunWorkerCompleted;
            }

            if (backgroundSaveWorker.IsBusy != true)
            {
                backgroundSaveWorker.RunWorkerAsync();
            }

        }

        private void BackgroundSaveWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }
        private void BackgroundSaveWorker_DoWork(object sender, DoWorkEventArgs e)
        {
        }
        #endregion

        #region Properties Change Section
        /// <summary>
        /// Only the head height has a change callback; the tail and side widths use default
        /// metadata and start at 0.
        /// </summary>
        public static readonly DependencyProperty dHeadHeightPixelProperty =
            DependencyProperty.Register("dHeadHeightPixel", typeof(double), typeof(FennevelArticle), new PropertyMetadata(OnHeadHeightPixelPropertyChanged));
        public static readonly DependencyProperty dTailHeightPixelProperty =
            DependencyProperty.Register("dTailHeightPixel", typeof(double), typeof(FennevelArticle));
        public static readonly DependencyProperty dLeftWidthPixelProperty =
            DependencyProperty.Register("dLeftWidthPixel", typeof(double), typeof(FennevelArticle));
        public static readonly DependencyProperty dRightWidthPixelProperty =
            DependencyProperty.Register("dRightWidthPixel", typeof(double), typeof(FennevelArticle));
        #endregion
    }
}
