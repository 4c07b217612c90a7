using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TelriTix;

namespace TelriTix
{
    /// <summary>
    /// Defines the <see cref="ArticleImgDivideAuto" />
    /// </summary>
    public partial class ArticleImgDivideAuto : Window
    {
        /// <summary>
        /// Defines the window
        /// </summary>
        public MainWindow window;

        private string appPath = "";
        private string skinpath = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="ArticleImgDivideAuto"/> class.
        /// </summary>
        /// <param name="_mainWindow">The _mainWindow<see cref="MainWindow"/></param>
        public ArticleImgDivideAuto(MainWindow _mainWindow)
        {
            try
            {
                InitializeComponent();
                window = _mainWindow;
                // The Skin folder is resolved next to the running executable, not the working
                // directory.
                appPath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
                skinpath = appPath + Path.DirectorySeparatorChar + "Skin";
                btnClose.SetImage(0, 0, 27, 20, skinpath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "tools_btn_close.png", 3);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                // Failures during construction are logged only, so the window can still open
                // without the close button image.
                Log4NetUtil.LogMessageToFile(LogLevel.Error, e.Message + " (Error Code : 0x" + e.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite);
            }
        }

        #region "UI EVENTS"
        /// <summary>
        /// Defines the comboBox_MouseDown
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="MouseButtonEventArgs"/></param>
        private void comboBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            comboBox.IsDropDownOpen = true;
        }

        /// <summary>
        /// Defines the comboBox_IsMouseDirectlyOverChanged
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="DependencyPropertyChangedEventArgs"/></param>
        private void comboBox_IsMouseDirectlyOverChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (comboBox.IsDropDownOpen)
            {
                comboBox.IsDropDownOpen = false;
            }
        }

        /// <summary>
        /// Defines the TitleBarGrid_MouseLeftButtonDown
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="MouseButtonEventArgs"/></param>
        private void TitleBarGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
            e.Handled = true;
        }

        /// <summary>
        /// Defines the sendDivideNum_Click
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="RoutedEventArgs"/></param>
        private void sendDivideNum_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Item contents are the numbers 2 to 5, so int.Parse succeeds. SelectedIndex
                // starts at 0, so an item is selected initially.
                string strCurrentDivideCnt = ((ComboBoxItem)comboBox.SelectedItem).Content.ToString();

                // The caller reads these settings after the window closes. isDivideCalled marks
                // that the dialog was answered, and isDivideAuto requests automatic division into
                // divideCnt parts.
                window.setting.divideCnt = int.Parse(strCurrentDivideCnt);
                window.setting.isDivideAuto = true;
                window.setting.isDivideCalled = true;
                this.Close();

            }
            catch(Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);
            }
        }

        /// <summary>
        /// The btnClose_Click
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="RoutedEventArgs"/></param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Defines the btnDivideClose_Click
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="RoutedEventArgs"/></param>
        private void btnDivideClose_Click(object sender, RoutedEventArgs e)
        {
            window.setting.isDivideCalled = false;
            window.setting.isDivideAuto = false;
            window.setting.divideCnt = 0;
            this.Close();
        }
        #endregion
    }
}
