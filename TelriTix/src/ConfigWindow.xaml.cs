/*
 * Holds part of a WPF window's state: flags, references to a main window and a cover-edit window,
 * two dispatcher timers, and automatic-mail search and server data. It also raises PropertyChanged
 * so that bound views can refresh when a named property changes.
 */
using DevExpress.Office.Utils;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Ionic.Zip;
using Ionic.Zlib;
using log4net.Plugin;
using Microsoft.Win32;
using Spire.Pdf;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO.Compression;
using System.IO.Packaging;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.WebSockets;
using System.Security.Policy;
using System.Security.Principal;
using System.Web.Configuration;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Resources;
using System.Windows.Threading;
using System.Xml.Serialization;
using WpfScreenHelper.Enum;

namespace TelriTix {
    /// <summary>
    /// ConfigWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ConfigWindow : Window, INotifyPropertyChanged, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
        
        #region Common

        private MainWindow mainWindow;
        private bool isInit;

        public CoverEditWindow covEditDlg;

        public bool AllCleanTempFile;

        public bool bIsArticleInfoSetChanged;

        public bool bIsArticleInfoOptionChanged;

        public bool IsChangedArticleInfoFont;

        private DispatcherTimer PageGammaRefreshTimer;

        private bool IsChangedMarkerset;

        private DispatcherTimer PageMarkerRefreshTimer;

        public bool bIsSizeFormatChanged;

        public bool ChangeDefaultScrapPageBackground;

        public bool ResetAllSetting;

        /// <summary>
        /// 프로퍼티에 변화가 있을 시에 대한 이벤트
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes PropertyChanged with the given property name only when at least one handler is
        /// attached, so a call made before any binding subscribes does nothing.
        /// </summary>
        public void OnPropertyChanged(string info) {
            if (PropertyChanged != null) {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion

        #region "자동메일 설정"

        /// <summary>
        /// Both start at their type defaults, false and 0, written out explicitly.
        /// </summary>
        private bool initmailsetting = false;
        private int CurMailTabIndex = 0;

        /// <summary>
        /// These keyword and reporter group lists have no initializer, so they stay null until
        /// assigned and need a null check before use.
        /// </summary>
        public List<AutoMailSearchKeyGroup> listSearchKeyword;
        public List<AutoMailSearchKeyGroup> listSearchReporter;
        private ServerInfo si;
        public MailSetting mailsetting;

        #endregion
    }
}
