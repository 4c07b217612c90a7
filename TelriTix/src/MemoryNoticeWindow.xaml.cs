/*
 * Shows a low-resource warning using images from the main window's skin folder and adapts its
 * layout to whether free memory, free drive space or both are passed in. The close button can
 * store today's date in the ExSetting INI file when its check box is ticked. The top grid lets the
 * user drag the window.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;


namespace TelriTix
{
    public partial class MemoryNoticeWindow : Window
    {
        /// <summary>
        /// Set on a left-button press over moveGrid and cleared on release or at the first mouse
        /// move, so one press starts at most one DragMove.
        /// </summary>
        private bool bReadyDrag_TopGrid = false;
        /// <summary>
        /// Screen coordinates of the last press, converted from moveGrid-relative coordinates.
        /// </summary>
        private Point point_TopGrid = new Point(0, 0);
        private bool bDragMove = false;

        /// <summary>
        /// A zero in either argument means that resource is not reported; with both zero, no branch
        /// runs and the XAML text and layout stay as defined.
        /// </summary>
        public MemoryNoticeWindow(MainWindow _window, double freespace = 0, int free_physical_memeory = 0)
        {

            InitializeComponent();

            string imageUri = _window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "WarningImg.PNG";
            BitmapImage bitmapImage = ImageTools.BitmapImageFromUri(new System.Uri(imageUri));
            noticeImage.Source = bitmapImage;

            exitButton.SetImage(0, 0, 27, 27,
                 _window.li.strSkinPath +
                 System.IO.Path.DirectorySeparatorChar +
                 "button" +
                 System.IO.Path.DirectorySeparatorChar +
                 "btn_memory_close.png");

            btnOK.SetImage(0, 0, 200, 30,
                 _window.li.strSkinPath +
                 System.IO.Path.DirectorySeparatorChar +
                 "button" +
                 System.IO.Path.DirectorySeparatorChar +
                 "btn_memory_ok.png");

            if (free_physical_memeory != 0 && freespace != 0)
            {
                // The number is put before the existing XAML text, e.g. 512 and 12.5 give "512 MB
                // " and "12.5 GB " followed by that text.
                tbMemory.Text = free_physical_memeory.ToString() + " MB " + tbMemory.Text;
                tbDrive.Text = freespace.ToString() + " GB " + tbDrive.Text;
            }
            else if (free_physical_memeory != 0)
            {
                tbMemory.Text = free_physical_memeory.ToString() + " MB " + tbMemory.Text;
                // With only memory to report, the drive panel is hidden and the memory panel is
                // stacked vertically and centred, with memory-specific title and subtitle.
                spDrive.Visibility = Visibility.Collapsed;
                spMemory.Orientation = System.Windows.Controls.Orientation.Vertical;
                spMemory.HorizontalAlignment = HorizontalAlignment.Center;
                spMemory.Margin = new Thickness(0);
                tbAvailableMemory.HorizontalAlignment = HorizontalAlignment.Center;
                tbMemory.TextAlignment = TextAlignment.Center;
                strTitle.Text = "사용 가능한 메모리가 부족합니다.";
                tbSubTitle.Text = "대용량 작업 시 저장공간 및 메모리가" + System.Environment.NewLine + "부족할 수 있습니다. 발생할 오류 방지를 위해" + System.Environment.NewLine + "사용 가능한 메모리 확보를 권장합니다.";
            }
            else if (freespace != 0)
            {
                tbDrive.Text = freespace.ToString() + " GB " + tbDrive.Text;
                // Mirror of the memory-only branch: the memory panel is hidden and the drive panel
                // centred, with a drive-space title and subtitle.
                spMemory.Visibility = Visibility.Collapsed;
                spDrive.Orientation = System.Windows.Controls.Orientation.Vertical;
                spDrive.HorizontalAlignment = HorizontalAlignment.Center;
                spDrive.Margin = new Thickness(0);
                tbAvailableDrive.HorizontalAlignment = HorizontalAlignment.Center;
                tbDrive.TextAlignment = TextAlignment.Center;
                strTitle.Text = "C 드라이브의 저장공간이 부족합니다.";
                tbSubTitle.Text = "대용량 작업 시 저장공간이 부족할 수 있습니다." + System.Environment.NewLine + "발생할 오류 방지를 위해 저장공간 확보를 권장합니다.";
            }
        }

        private void exitButton_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so comparing with true treats an indeterminate box as
            // unchecked.
            if (cbShowCk.IsChecked == true)
            {
                INI ini = new INI("ExSetting");

                // The day is stored as yyyyMMdd, for example 20240105, which hides the warning for
                // the rest of that calendar day. It is saved only when the window is closed (close or
                // OK button) with the box checked.
                ini.SetString("Infomation", "NotShowDate", System.DateTime.Today.ToString("yyyyMMdd"));
            }
            this.Close();
        }

        private void moveGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only arms the drag, since DragMove starts on the next MouseMove; Handled stops the
            // press from bubbling further.
            this.bReadyDrag_TopGrid = true;
            this.point_TopGrid = Mouse.GetPosition(this.moveGrid);
            this.point_TopGrid = this.moveGrid.PointToScreen(this.point_TopGrid);
            e.Handled = true;
        }

        private void moveGrid_MouseMove(object sender, MouseEventArgs e)
        {
            if (bReadyDrag_TopGrid)
            {
                bReadyDrag_TopGrid = false;
                try
                {
                    // DragMove throws InvalidOperationException when the left button is not
                    // pressed, and the empty catch ignores that case.
                    this.MemoryNotice.DragMove();
                }
                catch
                {
                }
            }
            else
                return;
        }

        private void moveGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.bReadyDrag_TopGrid = false;
        }

        /// <summary>
        /// 하이퍼링크 이벤트 처리
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Starts a process from the link's URI string; the event is not marked handled here.
            System.Diagnostics.Process.Start(e.Uri.ToString());
        }
    }
}
