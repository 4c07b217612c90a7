using System;
using System.Diagnostics;
using System.Windows;
using DevExpress.Xpf.Core;

namespace TelriTix
{
    /// <summary>
    /// 작업 중 안내 창. 호출한 쪽이 작업이 끝나면 Close 한다.
    /// 떠 있는 동안 ScrapPageUtil.IsLoadingWindow 가 true 가 된다.
    /// </summary>
    public partial class LoadingWindow : Window
    {
        public LoadingWindow(string strMessage, string strSubMessage = "")
        {
            try
            {
                var theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            InitializeComponent();

            // 빈 문구면 기본 문구를 그대로 둔다.
            if (!string.IsNullOrEmpty(strMessage))
                tbMessage.Text = strMessage;

            if (!string.IsNullOrEmpty(strSubMessage))
            {
                tbSubMessage.Text = strSubMessage;
                tbSubMessage.Visibility = Visibility.Visible;
            }
        }
    }
}
