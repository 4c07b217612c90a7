/*
 * Copies the command-line arguments into a public list at startup for the main window to read, and
 * shows the message of any unhandled UI-thread exception in a message box.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

namespace MergePDF_WPF
{
    /// <summary>
    /// App.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// MainWindow reads index 0 as the parent process id and index 1 as the file list name.
        /// </summary>
        public List<string> listCmdParams = new List<string>();

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            listCmdParams.Clear();
            foreach (var item in e.Args)
            {
                listCmdParams.Add(item);
            }
            
        }

        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }
    }
}
