/*
 * Edits one reporter-name auto-search key in a dialog. The constructor takes an existing
 * AutoSearchKey, or builds a default one, and copies its media lists and disable flags into the
 * window's fields. The media picker's callback later replaces those fields and refreshes the count
 * button. The confirm button cleans the typed name, checks it, writes everything into the key and
 * closes with DialogResult true. The key is changed only on confirm, so cancelling leaves a
 * passed-in key untouched.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriTix
{
	/// <summary>
	/// AutoSearchReporterSetWindow.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class AutoSearchReporterSetWindow : Window, INotifyPropertyChanged
	{
		private INI ini;
		private Media mediaData;

		/// <summary>
		/// Pending values shown in the dialog. The media lists are '_'-separated, and confirm
		/// copies them into ask.
		/// </summary>
		public string strKeyword;
		public string strAutoMediaCount;
		public string strAutoPaperMedia;
		public string strAutoOnlineMedia;
		public string strAutoAirNewsMedia;
		public bool bPaperMediaDisable;
		public bool bOnlineMediaDisable;
		public bool bAirNewsMediaDisable;
		public bool bAllSearchOnline;

		private bool bEnableGroup;
		/// <summary>
		/// Source of the group names in the combo box, and used on confirm to turn the chosen name
		/// back into a group index.
		/// </summary>
		private AutoSearchGroup asg;
		public int nGroupID = -1;
		public int SearchIndex = -1;

		/// <summary>
		/// The key this dialog fills in. It is either the caller's instance or a fresh default, and
		/// confirm overwrites its fields in place.
		/// </summary>
		public AutoSearchKey ask;

		public event PropertyChangedEventHandler PropertyChanged;
		public void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public AutoSearchReporterSetWindow(Media _mediaData, bool _bEnableGroup, AutoSearchGroup _asg, int _curGroupID, AutoSearchKey _ask)
		{
			// A theme that fails to load is only traced, so the window still opens with the
			// default look.
			try
			{
				DevExpress.Xpf.Core.ThemeManager.SetTheme(this, new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes") { AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1" });
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.Message);
			}

			InitializeComponent();

			mediaData = _mediaData;
			bEnableGroup = _bEnableGroup;
			asg = _asg;

			// A new key starts with paper media enabled and online and air-news media disabled, so
			// those two show "-" on the button.
			if (_ask == null)
			{
				ask = new AutoSearchKey(asg);
				ask.Keyword = "";
				ask.Option = "AND";
				ask.Media = "";
				ask.MediaOnline = "";
				ask.MediaAirNews = "";
				ask.Checked = true;

				ask.GroupID = _curGroupID;
				ask.ListIndex = -1;
				ask.PaperDisable = false;
				ask.OnlineDisable = true;
				ask.AirNewsDisable = true;
				ask.bAllSearchOnline = false;
			}
			else
			{
				ask = _ask;
			}

			nGroupID = ask.GroupID;
            tb_keyword.Text = strKeyword = ask.Keyword;
			strAutoPaperMedia = ask.Media;
			strAutoOnlineMedia = ask.MediaOnline;
			strAutoAirNewsMedia = ask.MediaAirNews;
			bPaperMediaDisable = ask.PaperDisable;
			bOnlineMediaDisable = ask.OnlineDisable;
			bAirNewsMediaDisable = ask.AirNewsDisable;
			bAllSearchOnline = ask.bAllSearchOnline;

			foreach (Window window in App.Current.Windows)
			{
				if (window is MainWindow)
				{
					var main = (MainWindow)window;
					break;
				}
			}

			string PaperMediaInputUI = "0";
			if(bPaperMediaDisable)
			{
				PaperMediaInputUI = "-";
			}
			else
			{
				// RemoveEmptyEntries skips stray separators, so "A_B__C" counts 3 and an empty
				// list counts 0.
				int cntP = strAutoPaperMedia.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries).Count();
				PaperMediaInputUI = cntP.ToString();
			}
			
			string OnlineMediaInputUI = "0";
			if ( bOnlineMediaDisable)
			{

				OnlineMediaInputUI = "-";
			}
			else
			{
				int cntO = strAutoOnlineMedia.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries).Count();
				OnlineMediaInputUI = cntO.ToString();
			}

			string AirNewsMediaInputUI = "0";
			if (bAirNewsMediaDisable)
			{
				AirNewsMediaInputUI = "-";
			}
			else
			{
				int cntA = strAutoAirNewsMedia.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries).Count();
				AirNewsMediaInputUI = cntA.ToString();
			}

			// Builds the button label from the per-category counts; a disabled category shows "-"
			// instead of a number.
			strAutoMediaCount = "신문 " + PaperMediaInputUI + " | 온라인 " + OnlineMediaInputUI;
			// The air-news count is appended only when the media data enables that category.
			if (mediaData.AirNewsEnable)
			{
				strAutoMediaCount += " | 방송 " + AirNewsMediaInputUI;
			}
			this.bt_select_target.Content = strAutoMediaCount;

			if (asg != null)
			{
				int count = asg.GetGroupCount();
				for (int i = 0; i < count; i++)
				{
					cb_select_group.Items.Add(asg.GetGroupName(i));
				}
			}
			cb_select_group.Text = asg.GetGroupName(nGroupID);


			// Hidden rather than Collapsed, so the group controls keep their layout space.
			if (bEnableGroup)
			{
				lb_select_group.Visibility = cb_select_group.Visibility = Visibility.Visible;
			}
			else
			{
				lb_select_group.Visibility = cb_select_group.Visibility = Visibility.Hidden;
			}
		}
		private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Enter in the keyword box acts like the confirm button. Marking it handled stops the
			// key from being processed any further.
			if (e.Key == Key.Return && tb_keyword.IsKeyboardFocusWithin)
			{
				bt_confirm.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
				e.Handled = true;
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
        }

		private void bt_confirm_Click(object sender, RoutedEventArgs e)
		{
			if (tb_keyword.Text.Trim() == "")
			{
				CustomMessageBox.Show("기자명을 입력해 주세요", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			// A key cannot be saved without at least one non-empty paper media entry, whatever the
			// disable flags say.
			if (strAutoPaperMedia.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries).Length == 0)
			{
				CustomMessageBox.Show("지면 매체를 1개 이상 선택해 주세요.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}

			string strReporter = tb_keyword.Text.Trim();
			strReporter = strReporter.Replace("\t", " ");
			// Hyphens are swapped for 〓 before the regex and swapped back after. This keeps them,
			// while every other character outside letters, digits, Hangul, the CJK range, &,
			// period and · becomes a space. For example "홍길동-기자 (사진)" becomes "홍길동-기자 사진" after
			// collapsing and trimming.
			strReporter = strReporter.Replace("-", "〓");
            strReporter = Regex.Replace(strReporter, @"[^a-zA-Z0-9가-힣一-龥&〓.·]", " ", RegexOptions.Singleline);
			strReporter = strReporter.Replace("〓", "-");
			while (strReporter.IndexOf("  ") != -1)
			{
				strReporter = strReporter.Replace("  ", " ");
			}
			strReporter = strReporter.TrimStart();
			strReporter = strReporter.TrimEnd();

			// Rejoins the words with single spaces.
			string[] arrWords = strReporter.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string result = "";
			for (int i = 0; i < arrWords.Length; i++)
			{
				if (arrWords[i] != "")
					result += arrWords[i] + " ";
			}
			strReporter = result.Trim();

            tb_keyword.Text = strReporter;
            // If cleanup leaves nothing, the dialog stays open with the box cleared and shows no
            // message.
            if (strReporter == "")
			{
				return;
			}

			// An empty group selection falls back to group 0. Otherwise the typed or selected name
			// is looked up in asg.
			if (cb_select_group.Text == "")
			{
				nGroupID = 0;
			}
			else
			{
				nGroupID = asg.FindGroupIndex(cb_select_group.Text);
			}


			// Sets the key up as a reporter-field-only search. The option is fixed to AND, and
			// exclusions, morphological mode and custom queries are cleared, which overwrites
			// whatever the passed-in key held.
			ask.Keyword = strReporter;
			ask.ExKeyword = "";
			ask.Option = "AND";
            ask.OptionRM = "";
			ask.Media = strAutoPaperMedia;
			ask.MediaOnline = strAutoOnlineMedia;
			ask.MediaAirNews = strAutoAirNewsMedia;
			ask.Checked = true;

            ask.GroupID = nGroupID;
			ask.ListIndex = -1;
			ask.PaperDisable = bPaperMediaDisable;
			ask.OnlineDisable = bOnlineMediaDisable;
			ask.AirNewsDisable = bAirNewsMediaDisable;
			ask.bAllSearchOnline = bAllSearchOnline;
			ask.CheckFieldTitle = false;
			ask.CheckFieldContents = false;
			ask.CheckFieldReporter = true;
            ask.CheckFieldExceptTitleAd = false;
            ask.CheckFieldExceptPageAd = false;
			ask.IsMorpMode = false;

            ask.IsCustomQueryMode = false;
            ask.CustomQuery = "";

			this.DialogResult = true;
			this.Close();
		}

		private void bt_select_target_Click(object sender, RoutedEventArgs e)
		{
			// Opens modally. This window's fields change only through the selection event, not by
			// reading the picker after it closes.
			MediaSelectWindow wndMediaSelect = new MediaSelectWindow(mediaData, ask);
			wndMediaSelect.Topmost = true;
            wndMediaSelect.Owner = this;
            wndMediaSelect.OnSelMediaInputEvent += KeywordSelMediaInputEvent;
			wndMediaSelect.ShowDialog();
		}

		/// <summary>
		/// Stores the picker's lists and flags as the new pending selection. It uses the counts the
		/// picker passes rather than re-splitting the lists.
		/// </summary>
		private void KeywordSelMediaInputEvent(string mediaList, int mediaCnt, bool paperMediaDisable, string onlinemediaList, int onlinemediaCnt, bool onlineMediaDisable, string airmediaList, int airmediaCnt, bool airMediaDisable, bool onlineAllSearch  )
		{
			strAutoPaperMedia = mediaList;
			strAutoOnlineMedia = onlinemediaList;
			strAutoAirNewsMedia = airmediaList;
			bPaperMediaDisable = paperMediaDisable;
			bOnlineMediaDisable = onlineMediaDisable;
			bAirNewsMediaDisable = airMediaDisable;
			bAllSearchOnline = onlineAllSearch;
            
            string PaperMediaInputUI = mediaCnt.ToString();
			if (bPaperMediaDisable)
			{
				PaperMediaInputUI = "-";
			}

			string OnlineMediaInputUI = onlinemediaCnt.ToString();
			if (bOnlineMediaDisable)
			{
				OnlineMediaInputUI = "-";
			}
			string AirNewsMediaInputUI = airmediaCnt.ToString();
			if (bAirNewsMediaDisable)
			{
				AirNewsMediaInputUI = "-";
			}
			// Same label format as the constructor, with the air-news part only when the category
			// is enabled.
			if (!mediaData.AirNewsEnable)
			{
				strAutoMediaCount = "신문 " + PaperMediaInputUI + " | 온라인 " + OnlineMediaInputUI;
			}
			else
			{
				strAutoMediaCount = "신문 " + PaperMediaInputUI + " | 온라인 " + OnlineMediaInputUI + " | 방송 " + AirNewsMediaInputUI;
			}
            
			this.bt_select_target.Content = strAutoMediaCount;
		}

		private void lb_mouseup(object sender, MouseButtonEventArgs e)
		{
			// A clickable element whose Tag points at a toggle button. Clicking checks a radio
			// button, because clicking it again must not uncheck it, and flips any other toggle.
			FrameworkElement element = sender as FrameworkElement;
			var button = element.Tag as System.Windows.Controls.Primitives.ToggleButton;
			if (button == null)
			{
				return;
			}
			if (element.Tag is RadioButton)
			{
				button.IsChecked = true;
			}
			else
			{
				button.IsChecked = !button.IsChecked.Value;
			}
		}
		private void lb_erase_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			FrameworkElement element = sender as FrameworkElement;
			// The erase element sits inside a text box's template, so the text box is found by
			// walking up from the clicked element; nothing happens if there is none.
			TextBox textBox = FennevelTools.FindAncestor<TextBox>(element);
			if (textBox == null)
			{
				return;
			}
			textBox.Text = "";
		}
	}
}
