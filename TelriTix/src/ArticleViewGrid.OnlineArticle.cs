/*
 * Event handlers for the online-article part of ArticleViewGrid. They toggle line arrangement and
 * a summary view, open the style and error-correction dialogs, copy or open the article's URLs,
 * and host a WebView2 for the original page. Most handlers first check that an article is loaded,
 * and the two toggles act only in search mode on an online article. The summary path blocks the UI
 * thread while it downloads, so a progress window runs on its own STA thread and is closed by
 * window message. The nCustomCut property holds the current cut mode and notifies bindings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Shapes;
using System.Windows.Documents;
using System.Diagnostics;
using System.Windows.Threading;
using System.Data.OleDb;
using System.Printing;
using System.Windows.Media;
using System.Threading;
using System.Web;
using Xceed.Wpf.Toolkit;
using Microsoft.Web.WebView2.Core;
using static TelriTix.MainWindow;

///
/// ScrapMaster - 기사 정보 뷰어
///
namespace TelriTix
{
	public partial class ArticleViewGrid : Grid, INotifyPropertyChanged
	{
		private void btnAutoLineArrange_Click(object sender, RoutedEventArgs e)
		{
			if (article == null)
				return;

			if (window.nMode != ViewMode.SearchMode || article.nArticleMode != ArticleMode.OnlineArticle)
				return;

			try
			{
				article.bWorkingDownloadOnlineArticleData = false;
				article.DownloadOnlineSearchArticleDataNoThread(false, true);

				// The check runs after the synchronous download, so the caption and tooltip show
				// the state IsLineArranged has after this click. Note that this reads _article,
				// while the rest of the method uses article.
				if (_article.IsLineArranged)
				{
					btnAutoLineArrange.Content = "줄바꿈 정리 취소";
					btnAutoLineArrange.ToolTip = "줄바꿈 정리을 취소하고 원래대로 복구";
				}
				else
				{
					btnAutoLineArrange.Content = "줄바꿈 정리";
					btnAutoLineArrange.ToolTip = "불필요한 줄바꿈을 정리";
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// The method has three branches. In summary mode it returns to the full article. If a
		/// summary is already cached it shows that without downloading. Otherwise it downloads the
		/// summary while a progress window is on screen.
		/// </summary>
		private void btnSummaryView_Click(object sender, RoutedEventArgs e)
		{
			if (article == null)
				return;

			if (window.nMode != ViewMode.SearchMode || article.nArticleMode != ArticleMode.OnlineArticle)
				return;

			try
			{
				// 이미 요약모드 이면 전문모드로 복귀
				if(IsSummaryViewMode)
				{
					IsSummaryViewMode = false;
					btnSummaryView.Content = "요약 보기";

					OnlineArticleWB.Visibility = Visibility.Visible;
					wbFormHost.Visibility = Visibility.Hidden;
					progressWebBrowser.Visibility = Visibility.Hidden;
					URLLinkMenuPanel.Visibility = Visibility.Hidden;

					tbOnlineArticleSummary.Visibility = Visibility.Hidden;
					return;
				}

				// Article의 strOnlineArticleSummaryContents에 값이 있을때
				else if(article.strOnlineArticleSummaryContents != "")
				{
					// Scroll resets to the top before the text is replaced, so a new summary never
					// opens at an old offset.
					tbOnlineArticleSummary.ScrollToHome();
					tbOnlineArticleSummary.ScrollToVerticalOffset(0);
					tbOnlineArticleSummary.Text = article.strOnlineArticleSummaryContents;
					tbOnlineArticleSummary.Visibility = Visibility.Visible;

					OnlineArticleWB.Visibility = Visibility.Hidden;
					wbFormHost.Visibility = Visibility.Hidden;
					progressWebBrowser.Visibility = Visibility.Hidden;
					URLLinkMenuPanel.Visibility = Visibility.Hidden;

					IsSummaryViewMode = true;
					btnSummaryView.Content = "전문 보기";
					return;
				}
				// Article의 strOnlineArticleSummaryContents에 값이 없을때
				else 
				{
					// The wait cursor stays until it is cleared after the download and the close
					// message, including when the download fails.
					Mouse.OverrideCursor = Cursors.Wait;

					// The window rectangle and centre point are read on the UI thread, because the
					// worker thread cannot touch window. For example, Left 100 and ActualWidth 800
					// give p.X 400, and a progress window 300 wide then gets Left = 100 + 400 -
					// 150 = 350.
					RECT rt_window;
					Util.GetWindowRect(new System.Windows.Interop.WindowInteropHelper(window).Handle, out rt_window);
					send_param = IntPtr.Zero;
					Point p = new Point(window.ActualWidth / 2, window.ActualHeight / 2);
					// This boxes the RECT once, so the closure, the progress window's Tag and the
					// lock below all share one object to wait and pulse on.
					object _lockobj = rt_window;
					// The progress window gets its own thread and Dispatcher.Run loop, so it keeps
					// painting while the UI thread is blocked in the synchronous download.
					Thread t = new Thread(() =>
					{
						ProgressWindow win = new ProgressWindow(0, "요약 처리중...", "", null);
						win.Left = rt_window.Left + (p.X - (win.Width / 2));
						win.Top = rt_window.Top + (p.Y - (win.Height / 2));
						win.WindowStartupLocation = WindowStartupLocation.Manual;
						win.Tag = _lockobj;
						win.Show();

						// send_param is a field written here and read by the UI thread to send
						// CLOSE_WINODOW. If the thread has not set it yet, the handle is still
						// IntPtr.Zero.
						send_param = new System.Windows.Interop.WindowInteropHelper(win).Handle;

						Util.SendMessage(send_param, (uint)E_MESSAGE.MOVE_WINODOW_CENTER, IntPtr.Zero, IntPtr.Zero);

						Dispatcher.Run();
					});
					// WPF windows need an STA thread.
					t.SetApartmentState(ApartmentState.STA);
					t.Start();

					// The wait returns early only if something holding the Tag pulses this object.
					// Otherwise it gives up after 2000 ms, logs a timeout and sends a close, and
					// the download goes ahead either way.
					lock (_lockobj)
					{
						if (!Monitor.Wait(_lockobj, 2000))
						{
							Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
							Util.SendMessage(send_param, (uint)E_MESSAGE.CLOSE_WINODOW, IntPtr.Zero, IntPtr.Zero);
						}
					}

					// 요약문 다운로드
					try
					{
						// If the download returns false, the view and IsSummaryViewMode stay as
						// they were and only the progress window is closed.
						if(article.DownloadOnlineArticleSummaryData())
						{
							tbOnlineArticleSummary.ScrollToHome();
							tbOnlineArticleSummary.ScrollToVerticalOffset(0);
							tbOnlineArticleSummary.Text = article.strOnlineArticleSummaryContents;
							tbOnlineArticleSummary.Visibility = Visibility.Visible;

							OnlineArticleWB.Visibility = Visibility.Hidden;
							wbFormHost.Visibility = Visibility.Hidden;
							progressWebBrowser.Visibility = Visibility.Hidden;
							URLLinkMenuPanel.Visibility = Visibility.Hidden;

							IsSummaryViewMode = true;
							btnSummaryView.Content = "전문 보기";
						}
					}
					catch (Exception ex)
					{
						Trace.WriteLine(ex.Message);
					}

					Util.SendMessage(send_param, (uint)E_MESSAGE.CLOSE_WINODOW, IntPtr.Zero, IntPtr.Zero);
					Mouse.OverrideCursor = null;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// The dialog is owned by gridWindow when the grid sits in its own window, otherwise by the
		/// main window. It is placed by transforming the owner's Left/Top through the button into
		/// owner coordinates, then moving it 195 left and 40 down.
		/// </summary>
		private void btnOnlineArticleStyleSet_Click(object sender, RoutedEventArgs e)
		{
			OnlineArticleStyleSetWindow dlg = new OnlineArticleStyleSetWindow(window, this);
			if (gridWindow == null)
			{
				dlg.Owner = window;
				Point pt_relative = btnOnlineArticleStyleSet.TransformToAncestor(window).Transform(new Point(window.Left, window.Top));
				dlg.Left = (pt_relative.X - 195);
				dlg.Top = (pt_relative.Y + 40);
			}
			else
			{
				dlg.Owner = gridWindow;
				Point pt_relative = btnOnlineArticleStyleSet.TransformToAncestor(gridWindow).Transform(new Point(gridWindow.Left, gridWindow.Top));
				dlg.Left = (pt_relative.X - 195);
				dlg.Top = (pt_relative.Y + 40);
			}
			
			dlg.ShowDialog();
		}

		/// <summary>
		/// This hands the restyle entirely to the article.
		/// </summary>
		public void ChangeOnlineArticleStyle()
		{
			article.OnlineArticleStyleChange();
		}

		/// <summary>
		/// The URLs are tried in order: strOnlineArticleURL, then OnlineRefLink, then
		/// strMatchingOnlineArticleURL. If all are empty a warning is shown. If Clipboard.SetText
		/// throws, the error is only traced and no confirmation appears.
		/// </summary>
		private void articleURLLinkCopyButton_Click(object sender, RoutedEventArgs e)
		{
			if (article == null)
				return;

			if (article.strOnlineArticleURL != "")
			{
				try
				{
					Clipboard.SetText(article.strOnlineArticleURL);
					CustomMessageBox.Show("기사의 URL 주소가 복사되었습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Information);
				}
				catch(Exception ex)
				{
					Trace.WriteLine(ex.Message);
				}
			}
			else if (article.OnlineRefLink != "")
			{
				try
				{
					Clipboard.SetText(article.OnlineRefLink);
					CustomMessageBox.Show("기사의 URL 주소가 복사되었습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Information);
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.Message);
				}
			}
			else if (article.strMatchingOnlineArticleURL != "")
			{
				try
				{
					Clipboard.SetText(article.strMatchingOnlineArticleURL);
					CustomMessageBox.Show("기사의 URL 주소가 복사되었습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Information);
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.Message);
				}
			}
			else
			{
				CustomMessageBox.Show("기사의 URL 정보가 없습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}

		/// <summary>
		/// The opening order differs from copying: OnlineRefLink is skipped, and nothing happens
		/// when both checked URLs are empty. Process.Start hands the URL to the shell.
		/// </summary>
		private void articleURLLinkOpenButton_Click(object sender, RoutedEventArgs e)
		{
			if (article == null)
				return;

			try
			{
				if (article.strOnlineArticleURL != "")
				{
					System.Diagnostics.Process.Start(article.strOnlineArticleURL);
				}
				else if (article.strMatchingOnlineArticleURL != "")
				{
					System.Diagnostics.Process.Start(article.strMatchingOnlineArticleURL);
				}
			}
			catch(Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// OnlineRefLink is opened without an empty check, so a failed start only reaches the
		/// trace.
		/// </summary>
		private void articleNaverURLLinkOpenButton_Click(object sender, RoutedEventArgs e)
		{
			if (article == null)
				return;

			try
			{
				System.Diagnostics.Process.Start(article.OnlineRefLink);
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}
		}

		private void articleURLnTitleCopyButton_Click(object sender, RoutedEventArgs e)
		{
			if (article == null)
				return;

			if (article.strOnlineArticleURL != "")
			{
				try
				{
					Clipboard.SetText(article.strMediaData + ", " + article.strTitle + "\r\n" + article.strOnlineArticleURL);
					CustomMessageBox.Show("기사 제목 및 URL 주소가 복사되었습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Information);
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.Message);
				}
			}
			else if (article.OnlineRefLink != "")
			{
				try
				{
					Clipboard.SetText(article.strMediaData + ", " + article.strTitle + "\r\n"  + article.OnlineRefLink);
					CustomMessageBox.Show("기사 제목 및 URL 주소가 복사되었습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Information);
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.Message);
				}
			}
			else if (article.strMatchingOnlineArticleURL != "")
			{
				try
				{
					Clipboard.SetText(article.strMediaData + ", " + article.strTitle + "\r\n" + article.strMatchingOnlineArticleURL);
					CustomMessageBox.Show("기사 제목 및 URL 주소가 복사되었습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Information);
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.Message);
				}
			}
			else
			{
				CustomMessageBox.Show("기사의 URL 정보가 없습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}

		/// <summary>
		/// The success message appears only when the dialog returns true. Cancel or close shows
		/// nothing.
		/// </summary>
		private void btnErrorErrorCorrectionRequest_Click(object sender, RoutedEventArgs e)
		{
			OnlineArticleErrorCorrectionWindow dlg = new OnlineArticleErrorCorrectionWindow(window, article);
			dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			dlg.Owner = window;

			if (dlg.ShowDialog() == true)
			{
				CustomMessageBox.Show("요청 성공", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Information);
			}
		}

		/// <summary>
		/// 원문 보기 브라우저(WebView2)를 wbFormHost 안에 만든다.
		/// </summary>
		private void OnlineArticleWBOutInit()
		{
			try
			{
				// CoreWebView2 exists only after initialization, so NewWindowRequested is attached
				// in the completion handler, and only when initialization succeeded.
				OnlineArticleWBOut = new Microsoft.Web.WebView2.Wpf.WebView2();
				OnlineArticleWBOut.CoreWebView2InitializationCompleted += (s, e) =>
				{
					if (e.IsSuccess)
						OnlineArticleWBOut.CoreWebView2.NewWindowRequested += OnlineArticleWBOut_NewWindow;
				};
				OnlineArticleWBOut.NavigationCompleted += OnlineArticleWBOut_DocumentCompleted;
				wbFormHost.Children.Add(OnlineArticleWBOut);
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}
		}

		void OnlineArticleWBOut_NewWindow(object sender, CoreWebView2NewWindowRequestedEventArgs e)
		{
			// Marking the request handled stops the page from opening a new window or popup.
			e.Handled = true;
		}

		private void OnlineArticleWBOut_ProgressChanged(object sender, System.Windows.Forms.WebBrowserProgressChangedEventArgs e)
		{
			// Updates with zero progress are ignored, which leaves the bar at its last value.
			if (e.CurrentProgress > 0)
			{
				progressWebBrowser.Maximum = e.MaximumProgress;
				progressWebBrowser.Value = e.CurrentProgress;
			}
		}

		private void articleURLReload_Click(object sender, RoutedEventArgs e)
		{
			if (article == null)
				return;

			if (article.strOnlineArticleURL == "")
				return;

			if (OnlineArticleWBOut == null)
				return;

			OnlineArticleWBOut.CoreWebView2.Navigate(article.strOnlineArticleURL);
		}

		private void OnlineArticleWBOut_DocumentCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
		{
			// The first completed navigation after an article change clears articlechanged.
			if (articlechanged)
			{
				articlechanged = false;
			}
		}

		/// <summary>
		/// Every assignment raises PropertyChanged, even when the value is the same, so bound
		/// cut-mode controls refresh.
		/// </summary>
		public CustomCut nCustomCut
		{
			get { return _nCustomCut; }
			set
			{
				_nCustomCut = value;
				OnPropertyChanged("nCustomCut");
			}
		}

		/// <summary>
		/// Each newspaper button sets nCustomCut to its own cut mode.
		/// </summary>
		private void newspaperScrapButton_Click(object sender, RoutedEventArgs e)
		{
			nCustomCut = CustomCut.Scrap;
		}

		private void newspaperLineButton_Click(object sender, RoutedEventArgs e)
		{
			nCustomCut = CustomCut.Line;
		}
		
		private void newspaperSideButton_Click(object sender, RoutedEventArgs e)
		{
			nCustomCut = CustomCut.Side;
		}
		private void newspaperLayerButton_Click(object sender, RoutedEventArgs e)
		{
			nCustomCut = CustomCut.Layer;
		}
	}
}
