/*
 * Shows one press release as a title line, an info line and a body in a rich text box. Buttons
 * copy or open its outside link and open a text style dialog. OpenPressRelease stores the record
 * in the pressrelease field, which the link buttons then read. SetFont applies the fontsize field
 * to the text box.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace TelriTix
{
    /// <summary>
    /// PressReleaseViewGrid.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PressReleaseViewGrid : Grid
    {
        public MainWindow window;
        public PressRelease pressrelease;
        /// <summary>
        /// Text size applied by SetFont; it stays 14 until it is changed.
        /// </summary>
        public double fontsize = 14;
        public PressReleaseViewGrid(MainWindow _window)
        {
            InitializeComponent();
            window = _window;
            articleViewNewsName.Text = "";
            articleViewNewsInfo.Text = "";
            // The three button icons come from the button folder under the main window's skin
            // path.
            articleURLLinkCopyButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_link_copy.png", 4);
            articleURLLinkOpenButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_link_open.png", 4);
            btnOnlineArticleStyleSet.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_txt_view.png", 4);
        }

        public void OpenPressRelease(PressRelease _pressrelease)
        {
            // The body is cleared first, so a null record leaves an empty view. In that case the
            // pressrelease field keeps its previous value.
            PressReleaseTB.Document.Blocks.Clear();
            if(_pressrelease == null)
            {
                articleViewNewsName.Text = "";
                articleViewNewsInfo.Text = "";
                return;
            }

            pressrelease = _pressrelease;
            articleViewNewsName.Text = pressrelease.Title.Trim();
            articleViewNewsInfo.Text = pressrelease.PubDate + " | " + pressrelease.Department + " | " + pressrelease.CategoryName;

            // Contents is appended as plain text into the emptied document.
            PressReleaseTB.AppendText(pressrelease.Contents);
        }

       

     private void articleExitButton_Click(object sender, RoutedEventArgs e)
		{
		}

        private void articleURLLinkCopyButton_Click(object sender, RoutedEventArgs e)
        {
            if (pressrelease == null)
                return;
            // An empty OutLink skips the copy. The confirmation box appears only if
            // Clipboard.SetText succeeds; otherwise the error is only traced.
            if (pressrelease.OutLink != "")
            {
                try
                {
                    Clipboard.SetText(pressrelease.OutLink);
                    CustomMessageBox.Show("보도자료의 기사 URL 주소가 복사되었습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Information, true);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
        }

        private void articleURLLinkOpenButton_Click(object sender, RoutedEventArgs e)
        {
            if (pressrelease == null)
                return;
            if (pressrelease.OutLink != "")
            {
                try
                {
                    // The link is handed to Process.Start. Any exception is traced and otherwise
                    // ignored.
                    System.Diagnostics.Process.Start(pressrelease.OutLink);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
        }

        private void btnOnlineArticleStyleSet_Click(object sender, RoutedEventArgs e)
        {
            OnlineArticleStyleSetWindow setartStyle_window = new OnlineArticleStyleSetWindow(window, this);
            setartStyle_window.Owner = window;
            // The window's Left and Top are passed through the button-to-window transform, which
            // adds the button's offset inside the window to the window position. The dialog is
            // then placed 195 to the left of that spot and 40 below it.
            Point pointTopLeft = btnOnlineArticleStyleSet.TransformToAncestor(window).Transform(new Point(window.Left, window.Top));
            setartStyle_window.Left = pointTopLeft.X - 195;
            setartStyle_window.Top = pointTopLeft.Y + 40;
            // ShowDialog is modal, so this handler waits until the style window closes.
            setartStyle_window.ShowDialog();

        }

        private void OnlineSearchArticleReCrawlButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void MainGrid_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {


        }

        private void PressReleaseTB_Loaded(object sender, RoutedEventArgs e)
        {
            SetFont();
        }
        public void SetFont()
        {
            PressReleaseTB.FontSize = fontsize;
            // Besides the box-wide FontSize, the size is also applied to the range between the
            // selection start and end.
            TextRange tr = new TextRange(PressReleaseTB.Selection.Start, PressReleaseTB.Selection.End);
            tr.ApplyPropertyValue(TextElement.FontSizeProperty, fontsize);
        }

        private void MainGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
