/*
 * Shows an article image in mainGrid and lets the user cut it vertically into numbered sections
 * before handing the grid to ScrapPageUtil. Rows alternate between content sections at even
 * indexes and 15-pixel splitter rows at odd indexes. Each splitter row holds a thin red
 * GridSplitter in column 0 and a draggable handle in column 1. Manual splits come from
 * right-clicks, which record the click position or the clicked handle before the add or delete
 * command runs. Four dictionaries track the splitters by row index and by a name ending in that
 * index, so every insert or delete must shift names, keys and Grid.Row together. Auto division
 * rebuilds the whole grid from a count in window.setting on the next mouse move, and a live
 * VisualBrush thumbnail mirrors the grid and is rescaled after resizes.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

#endregion

namespace TelriTix
{
    public partial class EditArticleImgWindow
    {
        /// <summary>
        /// Owning window whose setting object holds the divide flags; this class reads them and
        /// resets them, but never sets isDivideCalled true or divideCnt nonzero.
        /// </summary>
        public MainWindow window;
        /// <summary>
        /// Article passed on unchanged to ScrapPageUtil when the division is confirmed.
        /// </summary>
        private FennevelArticle da;
        /// <summary>
        /// Handle splitter last right-clicked; deleteRow parses the row index out of its name. Only
        /// handles created by addRow get the right-click handler that sets it.
        /// </summary>
        private GridSplitter clickSplitter;
        /// <summary>
        /// Set once sampleImg has loaded and mainGrid.Height is known; divideRowAuto divides that
        /// height and does nothing before then.
        /// </summary>
        private bool isLoaded;
        /// <summary>
        /// True after the grid was rebuilt around changeImg (auto divide or reset), which removes
        /// sampleImg; it picks which image gets its RowSpan stretched over new rows.
        /// </summary>
        public bool isSetImg;
        /// <summary>
        /// Y position of the last right-click in mainGrid coordinates; addRow uses it to choose the
        /// row to split and where to cut it.
        /// </summary>
        private double clickedY;
        /// <summary>
        /// Load-time scroll viewer height, compared with the current viewport to decide whether the
        /// thumbnail must shrink.
        /// </summary>
        private double originalHeight;
        /// <summary>
        /// Thumbnail size fixed at load; the resize timer scales from these values, so repeated
        /// resizes don't compound.
        /// </summary>
        private double thumbWidth;
        private double thumbHeight;
        /// <summary>
        /// Viewport height below which the thumbnail is scaled down, computed once at load.
        /// </summary>
        private double viewHeight;

        /// <summary>
        /// Replacement image added whenever mainGrid's children are cleared and rebuilt, since that
        /// removes sampleImg.
        /// </summary>
        public Image changeImg = new Image();

        /// <summary>
        /// Image path kept for reloading into changeImg and for ScrapPageUtil.
        /// </summary>
        public string imgSrc = "";
        /// <summary>
        /// Row index to splitter name for the red lines; the name is always "splitterL" plus the
        /// key, and splitterRDic mirrors it for the handles.
        /// </summary>
        private Dictionary<int, string> splitterLDic = new Dictionary<int, string>();
        private Dictionary<int, string> splitterRDic = new Dictionary<int, string>();
        /// <summary>
        /// Splitter name to splitter object; entries are re-keyed as rows shift, so the key, not
        /// the object's stored Name, is what lookups rely on.
        /// </summary>
        private Dictionary<string, GridSplitter> splitterLDic2 = new Dictionary<string, GridSplitter>();
        private Dictionary<string, GridSplitter> splitterRDic2 = new Dictionary<string, GridSplitter>();
        /// <summary>
        /// Section number overlays added by addText, kept so deleteText can remove exactly those
        /// before renumbering.
        /// </summary>
        private Dictionary<string, TextBlock> txtBlockDic = new Dictionary<string, TextBlock>();
        private string appPath = "";
        private string skinpath = "";
        /// <summary>
        /// Passed with Constants.WM_USER to Util.SendMessage when the window closes.
        /// </summary>
        public IntPtr send_param = IntPtr.Zero;

        /// <summary>
        /// Debounce timer for resizing: each SizeChanged restarts the 10 ms interval, so the
        /// thumbnail is recomputed once after the resize events stop.
        /// </summary>
        private DispatcherTimer _resizeTimer = new DispatcherTimer
        {Interval = new TimeSpan(0, 0, 0, 0, 10), IsEnabled = false};

        /// <summary>
        /// An empty image path skips InitializeComponent and all setup except the timer hook, and
        /// shows a message instead.
        /// </summary>
        public EditArticleImgWindow(MainWindow _mainWindow, string imgPath, FennevelArticle da_)
        {
            try
            {
                if (imgPath != "")
                {
                    InitializeComponent();
                    window = _mainWindow;
                    da = da_;
                    // Clears shared divide flags so values left in window.setting cannot trigger
                    // an auto divide on the first mouse move here.
                    window.setting.isDivideCalled = false;
                    window.setting.isDivideAuto = false;
                    window.setting.divideCnt = 0;
                    // Skin images are resolved under a Skin folder next to the running executable.
                    appPath = System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
                    skinpath = appPath + System.IO.Path.DirectorySeparatorChar + "Skin";
                    btnClose.SetImage(0, 0, 27, 20,
                        skinpath + System.IO.Path.DirectorySeparatorChar + "button" +
                        System.IO.Path.DirectorySeparatorChar + "tools_btn_close.png", 3);
                    // Preview handler so the click position is recorded even when the click lands
                    // on a child element such as the image.
                    mainGrid.PreviewMouseRightButtonDown += Grid_MouseRightButtonDown;
                    sampleImg.Source = new BitmapImage(new Uri(imgPath, UriKind.RelativeOrAbsolute));
                    imgSrc = imgPath;
                }
                else
                {
                    MessageBox.Show("가공기사가 존재하지 않습니다");
                }

                // Hooked outside the path check, so it is attached even when the path is empty.
                _resizeTimer.Tick += _resizeTimer_Tick;
            }
            catch (Exception err)
            {
                // Exceptions are logged and swallowed, so the window object is still created after
                // a failure.
                Trace.WriteLine(err.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error,
                    err.Message + " (Error Code : 0x" + err.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + err.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + err.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + err.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + err.TargetSite);
            }
        }

        /// <summary>
        /// Rows alternate content and splitter, so (Count + 1) / 2 is the section count: 1 row
        /// gives 1, 3 rows give 2, 5 give 3. Number i goes into row (i - 1) * 2. Callers must run
        /// deleteText or clear txtBlockDic first, because Dictionary.Add throws on a name already
        /// present.
        /// </summary>
        public void addText()
        {
            var cnt = (mainGrid.RowDefinitions.Count + 1) / 2;
            for (var i = 1; i <= cnt; i++)
            {
                var txtBlock = new TextBlock
                {
                    Padding = new Thickness(0), Margin = new Thickness(0),
                    HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center,
                    Opacity = 0.3,
                    FontSize = 150, FontWeight = FontWeights.Bold, Text = i.ToString(), Name = "txtBlock" + i.ToString()
                };
                txtBlockDic.Add(txtBlock.Name, txtBlock);
                mainGrid.Children.Add(txtBlock);
                Grid.SetRow(txtBlock, (i - 1) * 2);
            }
        }

        /// <summary>
        /// Only overlays tracked in txtBlockDic are removed; the numbers divideRowAuto adds are not
        /// tracked and stay.
        /// </summary>
        public void deleteText()
        {
            foreach (var txtBlock in txtBlockDic.Values)
            {
                mainGrid.Children.Remove(txtBlock);
            }

            txtBlockDic.Clear();
        }

        /// <summary>
        /// RowDefinition 추가
        /// </summary>
        public void addRow()
        {
            // Manual splits are refused while auto division is active.
            if (window.setting.isDivideAuto)
            {
                return;
            }

            try
            {
                // First split of an undivided image: row 0 becomes the top section, row 1 the
                // splitter row and row 2 the bottom section.
                if (mainGrid.RowDefinitions.Count == 1)
                {
                    deleteText();
                    // Subtracting 7 lifts the top section by about half of the 15-pixel splitter
                    // row. MinHeight 30 keeps a drag from collapsing the section.
                    mainGrid.RowDefinitions[0].Height = new GridLength(clickedY - 7.0, GridUnitType.Star);
                    mainGrid.RowDefinitions[0].MinHeight = 30.0;
                    var newRow = new RowDefinition
                    {
                        Height = new GridLength(15), MaxHeight = 15, MinHeight = 15, Name = "row1"
                    };
                    // PreviousAndNext makes dragging resize the content rows directly above and
                    // below the splitter row.
                    var newSpliterL = new GridSplitter
                    {
                        VerticalAlignment = VerticalAlignment.Center,
                        HorizontalAlignment = HorizontalAlignment.Stretch,
                        ResizeBehavior = GridResizeBehavior.PreviousAndNext, Background = new SolidColorBrush(
                            Colors.Red),
                        IsEnabled = true, IsManipulationEnabled = true, Height = 2, Name = "splitterL1"
                    };

                    var newSpliterR = new GridSplitter
                    {
                        VerticalAlignment = VerticalAlignment.Center,
                        HorizontalAlignment = HorizontalAlignment.Stretch,
                        ResizeBehavior = GridResizeBehavior.PreviousAndNext, Background = new SolidColorBrush(
                            Colors.LightGray),
                        IsEnabled = true, IsManipulationEnabled = true, Height = 15, Name = "splitterR1"
                    };

                    // The handle is drawn with a skin image and is the only part wired for
                    // right-click deletion.
                    ImageBrush ib = new ImageBrush();
                    ib.ImageSource = new BitmapImage(new Uri(skinpath +
                                                             System.IO.Path.DirectorySeparatorChar + @"button" +
                                                             System.IO.Path.DirectorySeparatorChar + "btn_scroll.png"));
                    newSpliterR.Background = ib;
                    newSpliterR.PreviewMouseRightButtonDown += GridSplitter_MouseRightButtonDown;

                    mainGrid.RowDefinitions.Add(newRow);

                    mainGrid.Children.Add(newSpliterL);
                    mainGrid.Children.Add(newSpliterR);
                    Grid.SetRow(newSpliterL, 1);
                    Grid.SetColumn(newSpliterL, 0);
                    Grid.SetRow(newSpliterR, 1);
                    Grid.SetColumn(newSpliterR, 1);

                    // newRow's index is 1 here, so both maps get key 1, matching the names
                    // splitterL1 and splitterR1.
                    splitterLDic.Add(mainGrid.RowDefinitions.IndexOf(newRow), newSpliterL.Name);
                    splitterRDic.Add(mainGrid.RowDefinitions.IndexOf(newRow), newSpliterR.Name);
                    splitterLDic2.Add(newSpliterL.Name, newSpliterL);
                    splitterRDic2.Add(newSpliterR.Name, newSpliterR);

                    // Example: Height 1000, clickedY 400 gives row 0 weight 393 and row 2 weight
                    // 1000 - 393 - 7.5 = 599.5; as stars they share the space left after the
                    // 15-pixel row.
                    var newRow2 = new RowDefinition
                    {
                        Height = new GridLength(mainGrid.Height - mainGrid.RowDefinitions[0].Height.Value -
                                                mainGrid.RowDefinitions[1].Height.Value / 2.0,
                            GridUnitType.Star),
                        MinHeight = 30.0,
                        Name = "row2"
                    };
                    mainGrid.RowDefinitions.Add(newRow2);
                    // The image spans every row so it stays one continuous picture behind the
                    // splitters.
                    if (isSetImg)
                    {
                        Grid.SetRowSpan(changeImg, mainGrid.RowDefinitions.Count);
                    }
                    else
                    {
                        Grid.SetRowSpan(sampleImg, mainGrid.RowDefinitions.Count);
                    }

                    // Caps the grid at the image's rendered height so the star rows cannot stretch
                    // it past the picture.
                    mainGrid.MaxHeight = sampleImg.ActualHeight;
                    addText();
                }
                else
                {
                    // Later splits: row heights are summed from the top until the total passes
                    // clickedY, which finds the row under the click. Height.Value is pixels for
                    // the splitter rows and the star weight for content rows, which this class
                    // sets from pixel heights.
                    deleteText();
                    var rowsBottom = 0.0;
                    for (var i = 0; i < mainGrid.RowDefinitions.Count; i++)
                    {
                        rowsBottom += mainGrid.RowDefinitions[i].Height.Value;
                        if (clickedY < rowsBottom)
                        {
                            Boolean isAddInMiddle = false;
                            // A click on a 15-pixel splitter row also fails this test, so splits
                            // are only made inside content rows at least 200 pixels tall; the
                            // numbers removed above are restored before returning.
                            if (mainGrid.RowDefinitions[i].ActualHeight < 200.0)
                            {
                                MessageBox.Show("추가할 여백의 높이 간격이 너무 좁습니다.", "스크랩마스터5");
                                addText();
                                return;
                            }

                            //row height 계산
                            var bottomRowHeight = rowsBottom - (clickedY + mainGrid.RowDefinitions[1].ActualHeight);
                            var topRowHeight = mainGrid.RowDefinitions[i].ActualHeight -
                                               (bottomRowHeight + mainGrid.RowDefinitions[1].ActualHeight);
                            var row1 = new RowDefinition
                            {
                                Height = new GridLength(15), MinHeight = 15, MaxHeight = 15, Name = "row" + (i + 1)
                            };
                            var row2 = new RowDefinition
                            {
                                Height = new GridLength(bottomRowHeight, GridUnitType.Star),
                                MinHeight = 30, Name = "row" + (i + 2)
                            };
                            // Inserting two rows after i shifts every later row index by 2, so
                            // splitters below must be moved and renamed to match.
                            mainGrid.RowDefinitions.Insert(i + 1, row1);
                            mainGrid.RowDefinitions.Insert(i + 2, row2);
                            var rowIndex = 0;
                            // The split was in the last section, so no splitter lies below; i + 1
                            // equals Count - 2 here, and that key goes to the new splitter.
                            if (i + 2 == mainGrid.RowDefinitions.Count - 1)
                            {
                                splitterLDic.Add(mainGrid.RowDefinitions.Count - 2,
                                    "splitterL" + (mainGrid.RowDefinitions.Count - 2));
                                splitterRDic.Add(mainGrid.RowDefinitions.Count - 2,
                                    "splitterR" + (mainGrid.RowDefinitions.Count - 2));
                            }
                            else
                            {
                                // Reverse buffers the entries first, so the map can be added to
                                // while looping. Each splitter below i moves down two rows and
                                // takes the name for its new index. Every old key stays, because
                                // the new splitter or a shifted one reuses it, and one new highest
                                // key is added.
                                var splitterL = splitterLDic.Reverse();
                                foreach (var id in splitterL)
                                {
                                    if (i < id.Key)
                                    {
                                        isAddInMiddle = true;
                                        var idValue = id.Value;
                                        var spliter = splitterLDic2[idValue];
                                        spliter.Name = "splitterL" + (id.Key + 2);
                                        Grid.SetRow(spliter, id.Key + 2);
                                        rowIndex = id.Key + 2;
                                        if (!splitterLDic.ContainsKey(rowIndex))
                                        {
                                            splitterLDic.Add(rowIndex, "splitterL" + rowIndex);
                                        }
                                    }
                                }

                                var splitterR = splitterRDic.Reverse();
                                foreach (var id in splitterR)
                                {
                                    if (i < id.Key)
                                    {
                                        var idValue = id.Value;
                                        var spliter = splitterRDic2[idValue];
                                        spliter.Name = "splitterR" + (id.Key + 2);
                                        Grid.SetRow(spliter, id.Key + 2);
                                        rowIndex = id.Key + 2;
                                        if (!splitterRDic.ContainsKey(rowIndex))
                                        {
                                            splitterRDic.Add(rowIndex, "splitterR" + rowIndex);
                                        }
                                    }
                                }
                            }

                            var newSpliterL = new GridSplitter
                            {
                                VerticalAlignment = VerticalAlignment.Center,
                                HorizontalAlignment = HorizontalAlignment.Stretch,
                                ResizeBehavior = GridResizeBehavior.PreviousAndNext, Background = new SolidColorBrush(
                                    Colors.Red),
                                Height = 2, Name = "splitterL" + (i + 1)
                            };
                            var newSpliterR = new GridSplitter
                            {
                                VerticalAlignment = VerticalAlignment.Center,
                                HorizontalAlignment = HorizontalAlignment.Stretch,
                                ResizeBehavior = GridResizeBehavior.PreviousAndNext, Background = new SolidColorBrush(
                                    Colors.LightGray),
                                Height = 15, Name = "splitterR" + (i + 1)
                            };
                            ImageBrush ib = new ImageBrush();
                            ib.ImageSource = new BitmapImage(new Uri(skinpath +
                                                                     System.IO.Path.DirectorySeparatorChar + @"button" +
                                                                     System.IO.Path.DirectorySeparatorChar +
                                                                     "btn_scroll.png"));
                            newSpliterR.Background = ib;
                            newSpliterR.PreviewMouseRightButtonDown += GridSplitter_MouseRightButtonDown;

                            var editRow = mainGrid.RowDefinitions.IndexOf(row1);
                            mainGrid.Children.Add(newSpliterL);
                            mainGrid.Children.Add(newSpliterR);
                            Grid.SetRow(newSpliterL, editRow);
                            Grid.SetColumn(newSpliterL, 0);
                            Grid.SetRow(newSpliterR, editRow);
                            Grid.SetColumn(newSpliterR, 1);
                            // Re-keys the name maps to match: the new highest key first gets an
                            // entry, then each object under key id moves to key id + 2 from the
                            // bottom up, and key i + 1 gets the new splitter. Example with keys 1,
                            // 3, 5 and i = 2: 7 takes old 5, 5 takes old 3, 3 takes the new
                            // splitter.
                            if (isAddInMiddle)
                            {
                                var lastSplitterLEntry = splitterLDic.Last();
                                foreach (var splitterEntry in splitterLDic2.Reverse())
                                {
                                    var id = Int32.Parse(splitterEntry.Key.Split(new[] {@"splitterL"}, StringSplitOptions.None)[1]);
                                    if (i < id)
                                    {
                                        if (!splitterLDic2.ContainsKey("splitterL" + lastSplitterLEntry.Key))
                                        {
                                            splitterLDic2.Add("splitterL" + lastSplitterLEntry.Key,
                                                splitterLDic2["splitterL" + (lastSplitterLEntry.Key - 2)]);
                                        }

                                        splitterLDic2["splitterL" + (id + 2)] = splitterLDic2[splitterLDic[id]];
                                    }
                                }

                                foreach (var splitterEntry in splitterRDic2.Reverse())
                                {
                                    var id = Int32.Parse(splitterEntry.Key.Split(new[] {@"splitterR"}, StringSplitOptions.None)[1]);
                                    if (i < id)
                                    {
                                        // The handle map is keyed with the red-line map's last
                                        // key, since both maps always hold the same indexes.
                                        if (!splitterRDic2.ContainsKey("splitterR" + lastSplitterLEntry.Key))
                                        {
                                            splitterRDic2.Add("splitterR" + lastSplitterLEntry.Key,
                                                splitterRDic2["splitterR" + (lastSplitterLEntry.Key - 2)]);
                                        }

                                        splitterRDic2["splitterR" + (id + 2)] = splitterRDic2[splitterRDic[id]];
                                    }
                                }

                                splitterLDic2["splitterL" + (i + 1)] = newSpliterL;
                                splitterRDic2["splitterR" + (i + 1)] = newSpliterR;
                            }
                            else
                            {
                                // A bottom split adds no shift; the new splitters simply take key
                                // i + 1.
                                splitterLDic2.Add("splitterL" + (mainGrid.RowDefinitions.Count - 2), newSpliterL);
                                splitterRDic2.Add("splitterR" + (mainGrid.RowDefinitions.Count - 2), newSpliterR);
                            }

                            // The top section's star weight is set last; the bottom one got its
                            // weight when it was created.
                            mainGrid.RowDefinitions[i].Height =
                                new GridLength(topRowHeight, GridUnitType.Star);
                            if (isSetImg)
                            {
                                Grid.SetRowSpan(changeImg, mainGrid.RowDefinitions.Count);
                            }
                            else
                            {
                                Grid.SetRowSpan(sampleImg, mainGrid.RowDefinitions.Count);
                            }

                            addText();

                            break;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Trace.WriteLine(err.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error,
                    err.Message + " (Error Code : 0x" + err.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + err.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + err.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + err.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + err.TargetSite);
            }
        }

        /// <summary>
        /// 기존 row 삭제
        /// </summary>
        public void deleteRow()
        {
            // Removes the clicked splitter row and merges the section below into the one above. If
            // no handle was right-clicked, clickSplitter is null and the catch logs the failure.
            try
            {
                deleteText();

                // The row index is read from the handle's name, so names must stay equal to the
                // splitter's Grid.Row.
                var row = Int32.Parse(clickSplitter.Name.Split(new[] {@"splitterR"}, StringSplitOptions.None)[1]);
                var splitterRowHeight = mainGrid.RowDefinitions[row].ActualHeight;
                var bottomRowHeight = mainGrid.RowDefinitions[row + 1].ActualHeight;
                // Example: sections 300 and 285 around a 15-pixel splitter give one section of
                // weight 600.
                mainGrid.RowDefinitions[row - 1].Height =
                    new GridLength(mainGrid.RowDefinitions[row - 1].ActualHeight + splitterRowHeight +
                                   bottomRowHeight, GridUnitType.Star);
                // Removing row + 1 before row keeps the index row pointing at the splitter row for
                // the second removal.
                mainGrid.RowDefinitions.RemoveAt(row + 1);
                mainGrid.RowDefinitions.RemoveAt(row);
                addText();
                // ToList takes a snapshot so the map can be written during the loop. The deleted
                // key's splitter leaves the grid; each splitter below moves up two rows and
                // overwrites the entry two keys lower. This leaves the old highest key as a
                // duplicate.
                foreach (var splitterEntry in splitterLDic2.ToList())
                {
                    var key = Int32.Parse(splitterEntry.Key.Split(new[] {@"splitterL"}, StringSplitOptions.None)[1]);
                    if (row == key)
                    {
                        mainGrid.Children.Remove(splitterEntry.Value);
                    }
                    else if (row < key)
                    {
                        var spliter = splitterEntry.Value;
                        var spliterKey = "splitterL" + (key - 2);
                        spliter.Name = spliterKey;
                        splitterLDic2[spliterKey] = spliter;
                        Grid.SetRow(spliter, key - 2);
                    }
                }

                foreach (var splitterEntry in splitterRDic2.ToList())
                {
                    var key = Int32.Parse(splitterEntry.Key.Split(new[] {@"splitterR"}, StringSplitOptions.None)[1]);
                    if (row == key)
                    {
                        mainGrid.Children.Remove(splitterEntry.Value);
                    }
                    else if (row < key)
                    {
                        var spliter = splitterEntry.Value;
                        var spliterKey = "splitterR" + (key - 2);
                        spliter.Name = spliterKey;
                        splitterRDic2[spliterKey] = spliter;
                        Grid.SetRow(spliter, key - 2);
                    }
                }

                // Last() is taken to be that highest, now stale key; the index maps only need
                // their top key dropped, because their names follow from the keys.
                splitterLDic.Remove(splitterLDic.Last().Key);
                splitterRDic.Remove(splitterRDic.Last().Key);
                splitterLDic2.Remove(splitterLDic2.Last().Key);
                splitterRDic2.Remove(splitterRDic2.Last().Key);
            }
            catch (Exception err)
            {
                Trace.WriteLine(err.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error,
                    err.Message + " (Error Code : 0x" + err.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + err.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + err.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + err.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + err.TargetSite);
            }
        }

        /// <summary>
        /// The handler on the grid sees the click before any child does, so on a handle this runs
        /// first and GridSplitter_MouseRightButtonDown then switches the commands to delete.
        /// </summary>
        private void Grid_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var point = e.GetPosition(mainGrid);
            var clickeY = point.Y;
            clickedY = clickeY;
            if (window.setting.isDivideAuto)
            {
                cm.Visibility = Visibility.Collapsed;
            }
            else
            {
                cm.Visibility = Visibility.Visible;
                gs_add.Visibility = Visibility.Visible;
                gs_delete.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Runs after the grid's preview handler, so for a handle click the delete command wins.
        /// </summary>
        private void GridSplitter_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            clickSplitter = sender as GridSplitter;
            if (window.setting.isDivideAuto)
            {
                cm.Visibility = Visibility.Collapsed;
            }
            else
            {
                cm.Visibility = Visibility.Visible;
                gs_add.Visibility = Visibility.Collapsed;
                gs_delete.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 자동으로 ROW 분할
        /// </summary>
        public void divideRowAuto()
        {
            // Replaces the whole layout with divideCnt equal sections. Example: Height 1200 and
            // count 3 give pageHeight 400, and the loop runs for i = 1 and 3, building rows 400,
            // 15, 400, 15, 400 numbered 1 to 3.
            try
            {
                if (isLoaded)
                {
                    if (window.setting.isDivideCalled)
                    {
                        cm.Visibility = Visibility.Collapsed;

                        var dividePage = window.setting.divideCnt;
                        if (dividePage == 0)
                        {
                            return;
                        }

                        scrollViewer.ScrollToVerticalOffset(0.0);
                        var pageHeight = mainGrid.Height / dividePage;
                        // Clearing all children drops sampleImg, the overlays and any manual
                        // splitters, so changeImg is added back as the picture.
                        mainGrid.RowDefinitions.Clear();
                        mainGrid.Children.Clear();
                        isSetImg = true;

                        mainGrid.Children.Clear();
                        changeImg.Source = new BitmapImage(new Uri(imgSrc, UriKind.RelativeOrAbsolute));
                        mainGrid.Children.Add(changeImg);

                        Grid.SetRow(changeImg, 0);
                        Grid.SetColumn(changeImg, 0);
                        Grid.SetColumnSpan(changeImg, 3);

                        var newRow = new RowDefinition
                        {
                            Height = new GridLength(pageHeight, GridUnitType.Star), MinHeight = 30.0
                        };
                        mainGrid.RowDefinitions.Add(newRow);

                        var cnt = 1;
                        var txtBlock = new TextBlock
                        {
                            HorizontalAlignment = HorizontalAlignment.Center,
                            VerticalAlignment = VerticalAlignment.Center,
                            Opacity = 0.3,
                            FontSize = 150,
                            FontWeight = FontWeights.Bold, Text = cnt.ToString()
                        };
                        mainGrid.Children.Add(txtBlock);
                        Grid.SetRow(txtBlock, 0);
                        for (var i = 1; i <= (dividePage - 1) * 2; i += 2)
                        {
                            var newRow1 = new RowDefinition
                            {
                                Height = new GridLength(15), MaxHeight = 15, MinHeight = 15
                            };
                            // These splitters get no names, no dictionary entries and no
                            // right-click handler, so deleteRow cannot remove them.
                            var childLGridSplitter = new GridSplitter
                            {
                                VerticalAlignment = VerticalAlignment.Center,
                                HorizontalAlignment = HorizontalAlignment.Stretch,
                                ResizeBehavior = GridResizeBehavior.PreviousAndNext,
                                Background = new SolidColorBrush(
                                    Colors.Red),
                                Height = 2
                            };
                            var childRGridSplitter = new GridSplitter
                            {
                                VerticalAlignment = VerticalAlignment.Center,
                                HorizontalAlignment = HorizontalAlignment.Stretch,
                                ResizeBehavior = GridResizeBehavior.PreviousAndNext,
                                Background = new SolidColorBrush(
                                    Colors.LightGray),
                                Height = 15
                            };
                            ImageBrush ib = new ImageBrush();
                            ib.ImageSource = new BitmapImage(new Uri(skinpath +
                                                                     System.IO.Path.DirectorySeparatorChar + @"button" +
                                                                     System.IO.Path.DirectorySeparatorChar + "btn_scroll.png"
                            ));
                            childRGridSplitter.Background = ib;
                            mainGrid.RowDefinitions.Add(newRow1);
                            mainGrid.Children.Add(childLGridSplitter);
                            mainGrid.Children.Add(childRGridSplitter);
                            Grid.SetRow(childLGridSplitter, i);
                            Grid.SetColumn(childLGridSplitter, 0);
                            Grid.SetRow(childRGridSplitter, i);
                            Grid.SetColumn(childRGridSplitter, 1);

                            var newRow2 = new RowDefinition
                            {
                                Height = new GridLength(pageHeight, GridUnitType.Star), MinHeight = 30.0
                            };
                            mainGrid.RowDefinitions.Add(newRow2);
                            cnt = cnt + 1;
                            var txtBlockCount = new TextBlock
                            {
                                HorizontalAlignment = HorizontalAlignment.Center,
                                VerticalAlignment = VerticalAlignment.Center,
                                Opacity = 0.3,
                                FontSize = 150,
                                FontWeight = FontWeights.Bold, Text = cnt.ToString()
                            };
                            mainGrid.Children.Add(txtBlockCount);
                            Grid.SetRow(txtBlockCount, i + 1);
                        }

                        if (isSetImg)
                        {
                            Grid.SetRowSpan(changeImg, mainGrid.RowDefinitions.Count);
                        }
                        else
                        {
                            Grid.SetRowSpan(sampleImg, mainGrid.RowDefinitions.Count);
                        }

                        // Clearing the flags makes the mouse-move trigger fire once per request.
                        window.setting.isDivideCalled = false;
                        window.setting.divideCnt = 0;
                    }
                }
            }
            catch (Exception err)
            {
                Trace.WriteLine(err.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error,
                    err.Message + " (Error Code : 0x" + err.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + err.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + err.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + err.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + err.TargetSite);
            }
        }

        /// <summary>
        /// Sizes the scroll viewer and grid to the rendered image, then fits the thumbnail into
        /// gridPrev using the smaller of the two ratios. Example: gridPrev 300x700 and grid
        /// 800x2400 give ratios 0.375 and 0.292, so the thumbnail is 233x700; at a width of 230 or
        /// more it shrinks by 0.8 to about 187x560.
        /// </summary>
        private void sampleImg_Loaded(object sender, RoutedEventArgs e)
        {
            this.scrollViewer.MaxHeight = this.sampleImg.ActualHeight;
            this.mainGrid.Height = this.sampleImg.ActualHeight;
            this.isLoaded = true;
            Grid.SetRow(this.sampleImg, 0);
            this.addText();
            var widthRatio = this.gridPrev.ActualWidth / this.mainGrid.ActualWidth;
            var heightRatio = this.gridPrev.ActualHeight / this.mainGrid.ActualHeight;
            if (heightRatio < widthRatio)
            {
                this.thumbPrev.Height = heightRatio * this.mainGrid.ActualHeight;
                this.thumbPrev.Width = heightRatio * this.mainGrid.ActualWidth;
            }
            else
            {
                this.thumbPrev.Height = widthRatio * this.mainGrid.ActualHeight;
                this.thumbPrev.Width = widthRatio * this.mainGrid.ActualWidth;
            }

            if (230 <= this.thumbPrev.Width)
            {
                thumbPrev.Width *= 0.8;
                thumbPrev.Height *= 0.8;
            }

            // A VisualBrush of mainGrid keeps the thumbnail in step with splitters and numbers as
            // they change.
            VisualBrush v = new VisualBrush();
            v.Visual = this.mainGrid;
            RenderOptions.SetBitmapScalingMode(v.Visual, BitmapScalingMode.HighQuality);
            this.thumbPrev.Fill = v;
            this.thumbWidth = thumbPrev.Width;
            this.thumbHeight = thumbPrev.Height;
            this.originalHeight = this.scrollViewer.ActualHeight;
            // Used by the resize timer as the viewport height below which the thumbnail shrinks.
            this.viewHeight = this.originalHeight - 700.0 + this.thumbHeight;
        }

        /// <summary>
        /// Guards the menu command as well as addRow itself.
        /// </summary>
        private void addRow_OnClick(object sender, RoutedEventArgs e)
        {
            if (window.setting.isDivideAuto)
            {
                return;
            }

            addRow();
        }

        private void deleteRow_OnClick(object sender, RoutedEventArgs e)
        {
            if (window.setting.isDivideAuto)
            {
                return;
            }

            deleteRow();
        }

        #region 창 드래그 및 창 제어

        private void TitleBarGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user drag the window by its title bar; marking the event handled stops it
            // from going further.
            DragMove();
            e.Handled = true;
        }

        #endregion

        #region 버튼 이벤트

        /// <summary>
        /// 가공기사 분할 버튼 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void divideStart_Click(object sender, RoutedEventArgs e)
        {
            // The third argument tells ScrapPageUtil whether the grid was divided: false for a
            // single row, true otherwise.
            window.setting.isMultiEditDivided = true;
            if (mainGrid.RowDefinitions.Count == 1)
            {
                ScrapPageUtil.EditExtendedArticleImgCustomOnScrapPage(imgSrc, da, false, mainGrid);
            }
            else
            {
                ScrapPageUtil.EditExtendedArticleImgCustomOnScrapPage(imgSrc, da, true, mainGrid);
            }

            Close();
        }

        /// <summary>
        /// Runs on every close path, so the shared flags are always reset and the WM_USER message
        /// is always sent.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            window.setting.isDivideCalled = false;
            window.setting.isDivideAuto = false;
            window.setting.divideCnt = 0;
            Util.SendMessage(send_param, Constants.WM_USER, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// 닫기버튼 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void closeWindow_Click(object sender, RoutedEventArgs e)
        {
            window.setting.isDivideCalled = false;
            window.setting.isDivideAuto = false;
            window.setting.divideCnt = 0;
            Close();
        }

        /// <summary>
        /// 닫기버튼 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog, which then reaches
            // Window_Closed.
            window.setting.isDivideCalled = false;
            window.setting.isDivideAuto = false;
            window.setting.divideCnt = 0;
            DialogResult = false;
        }

        /// <summary>
        /// 수동분할 초기화
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void resetBtn_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilds the undivided layout: one Auto row sized by changeImg, empty splitter maps,
            // and a single number 1. The grid handler is attached again because the mouse-move
            // trigger removes it.
            var rbt = MessageBox.Show("분할한 모든 내용이 초기화 됩니다.", "가공기사 수동 분할 초기화", MessageBoxButton.YesNo,
                MessageBoxImage.Asterisk, MessageBoxResult.Yes);
            if (rbt == MessageBoxResult.Yes)
            {
                mainGrid.PreviewMouseRightButtonDown += Grid_MouseRightButtonDown;
                this.mainGrid.RowDefinitions.Clear();
                this.mainGrid.Children.Clear();
                isSetImg = true;
                window.setting.isDivideAuto = false;
                window.setting.isDivideCalled = false;
                window.setting.divideCnt = 0;

                mainGrid.Children.Clear();
                changeImg.Source = new BitmapImage(new Uri(imgSrc, UriKind.RelativeOrAbsolute));
                mainGrid.Children.Add(changeImg);

                Grid.SetRow(changeImg, 0);
                Grid.SetColumn(changeImg, 0);
                Grid.SetColumnSpan(changeImg, 2);

                //RowDefinition
                var newRow = new RowDefinition
                    {Height = new GridLength(1.0, GridUnitType.Auto)};
                this.mainGrid.RowDefinitions.Add(newRow);

                scrollViewer.ScrollToVerticalOffset(0.0);
                splitterLDic.Clear();
                splitterLDic2.Clear();
                splitterRDic.Clear();
                splitterRDic2.Clear();
                txtBlockDic.Clear();
                addText();
            }
        }


        /// <summary>
        /// 자동 분할 창 열기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void divideAutoBtn_Click(object sender, RoutedEventArgs e)
        {
            // Auto division isn't run here; the mouse-move handler runs it once isDivideCalled is
            // true and divideCnt is nonzero.
            var popup = new ArticleImgDivideAuto(window)
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = this
            };
            popup.ShowDialog();
        }

        #endregion


        #region Window event

        /// <summary>
        /// Mouse movement is the trigger for auto division. Right-click splitting is turned off for
        /// the rebuilt layout; removing a handler that isn't attached has no effect, so repeats are
        /// harmless.
        /// </summary>
        private void EditArImgWindow_MouseMove(object sender, MouseEventArgs e)
        {
            if (window.setting.isDivideCalled)
            {
                if (0 != window.setting.divideCnt)
                {
                    mainGrid.PreviewMouseRightButtonDown -= Grid_MouseRightButtonDown;
                    divideRowAuto();
                }
            }
        }

        private void EditArImgWindow_StateChanged(object sender, EventArgs e)
        {
            // Maximizing is undone: the window moves to the top of the virtual screen and returns
            // to Normal state.
            if (EditArImgWindow.WindowState == WindowState.Maximized)
            {
                EditArImgWindow.Top = SystemParameters.VirtualScreenTop;
                EditArImgWindow.WindowState = WindowState.Normal;
            }
        }

        private void EditArImgWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Setting IsEnabled starts the timer; Stop then Start restarts the interval if it was
            // already running.
            this._resizeTimer.IsEnabled = true;
            this._resizeTimer.Stop();
            this._resizeTimer.Start();
        }

        /// <summary>
        /// One-shot tick. The test is the same as ViewportHeight &lt; viewHeight, so the ratio is
        /// always below 1 and the thumbnail only shrinks. Example: originalHeight 900 and
        /// thumbHeight 560 give viewHeight 760, so a 600 viewport scales the thumbnail by 0.79 to a
        /// height of about 442.
        /// </summary>
        private void _resizeTimer_Tick(object sender, EventArgs e)
        {
            this._resizeTimer.IsEnabled = false;
            if (700.0 - this.thumbHeight < this.originalHeight - this.scrollViewer.ViewportHeight)
            {
                var ratio = this.scrollViewer.ViewportHeight / this.viewHeight;
                this.thumbPrev.Width = this.thumbWidth * ratio;
                this.thumbPrev.Height = this.thumbHeight * ratio;
            }
            else
            {
                this.thumbPrev.Height = this.thumbHeight;
                this.thumbPrev.Width = this.thumbWidth;
            }
        }

        #endregion
    }
}
