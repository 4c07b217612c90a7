/*
 * Shows a themed busy window in one of three styles and updates its messages in response to window
 * messages sent to its handle. The constructor stores the mode and texts in a ProgressViewModel
 * and sets the window as its own DataContext, so bindings reach the model through the viewmodel
 * property. It then makes one busy indicator visible and busy. Once the handle exists,
 * OnSourceInitialized hooks WndProc, which sets status texts from counts or string pointers, hides
 * or shows the window, shuts down its dispatcher, or waits on and pulses the object in Tag. The
 * two Tag messages need Tag to hold a non-null object before they arrive.
 */
using DevExpress.Xpf.Core;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using MergePDF_WPF;

namespace TelriTix
{
    public partial class ProgressWindow : Window
    {
        MainWindow window;
        /// <summary>
        /// Holds the state the XAML binds to, since DataContext is the window itself.
        /// </summary>
        public ProgressViewModel viewmodel
        {
            get
            {
                return _viewmodel;
            }
            set
            {
                _viewmodel = value;
            }
        }
        private ProgressViewModel _viewmodel = new ProgressViewModel();

        public ProgressWindow(int _mode, String _msg1, String _msg2 = "", MainWindow _window = null)
        {
            try
            {
                var Themes1 = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1");
                Themes1.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, Themes1);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }

            InitializeComponent();
            DataContext = this;
            if (_window != null)
            {
                window = _window;
            }
            viewmodel.ProgressMode = _mode;
            viewmodel.WaitingMsg1 = _msg1;
            viewmodel.WaitingMsg2 = _msg2;
            
            // Each mode shows one indicator and sets only that one busy; any other value leaves
            // all three at their XAML settings.
            switch (viewmodel.ProgressMode)
            {
                case 0:
                    busyWaiting.Visibility = Visibility.Visible;
                    busyWaitingTwoLine.Visibility = Visibility.Hidden;
                    busyProgressWithButton.Visibility = Visibility.Hidden;

                    busyWaiting.IsBusy = true;
                    busyWaitingTwoLine.IsBusy = false;
                    busyProgressWithButton.IsBusy = false;
                    break;
                case 1:
                    busyWaiting.Visibility = Visibility.Hidden;
                    busyWaitingTwoLine.Visibility = Visibility.Visible;
                    busyProgressWithButton.Visibility = Visibility.Hidden;

                    busyWaiting.IsBusy = false;
                    busyWaitingTwoLine.IsBusy = true;
                    busyProgressWithButton.IsBusy = false;
                    break;
                case 2:
                    busyWaiting.Visibility = Visibility.Hidden;
                    busyWaitingTwoLine.Visibility = Visibility.Hidden;
                    busyProgressWithButton.Visibility = Visibility.Visible;

                    busyWaiting.IsBusy = false;
                    busyWaitingTwoLine.IsBusy = false;
                    busyProgressWithButton.IsBusy = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Some callers pass the mode as COUNTRY (NONE is mode 0) or as a bool (false is mode 0).
        /// </summary>
        public ProgressWindow(COUNTRY _mode, String _msg1, String _msg2) : this((int)_mode, _msg1, _msg2, null)
        {
        }

        /// <summary>
        /// true becomes mode 1, so the message appears on the two-line indicator with an empty
        /// second line.
        /// </summary>
        public ProgressWindow(bool _mode, String _msg1) : this(_mode ? 1 : 0, _msg1, "", null)
        {
        }

        /// <summary>
        /// The hook can only be attached once the window's HwndSource exists, which is why it is
        /// added here rather than in the constructor.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)

        { 
            base.OnSourceInitialized(e);
            (PresentationSource.FromVisual(this) as HwndSource).AddHook(this.WndProc);
        }

        /// <summary>
        /// Runs on the window's thread for each message it receives; it returns zero and never sets
        /// handled, so every message still goes on to normal processing.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case (int)UserWindowsMessages.MSG_FILE_SAVE_THREAD_CLOSE:
                    // Stops this window's dispatcher loop, which ends message handling for every
                    // window on that thread.
                    this.Dispatcher.InvokeShutdown();
                    break;
                case (int)UserWindowsMessages.MSG_FILE_SAVE_UPDATE_PROGRESSBAR:
                    // wParam is the current count and lParam the total, each read as a 32-bit int;
                    // for example 3 and 10 give "3 / 10".
                    viewmodel.WaitingMsg2 = wParam.ToInt32().ToString() + " / " + lParam.ToInt32().ToString();
                    break;
                case (int)UserWindowsMessages.MSG_FILE_SAVE_SHOW_WINDOW:
                    // Wakes one thread waiting on Tag; locking a null Tag throws, so the caller
                    // must set Tag first.
                    lock (this.Tag)
                    {
                        Monitor.Pulse(this.Tag);
                    }
                    break;
                case (int)UserWindowsMessages.MSG_FILE_SAVE_CHANGE_STATUS_MESSAGE:
                    // wParam must point to a null-terminated UTF-16 string that is still valid
                    // when this runs; the second line is cleared.
                    viewmodel.WaitingMsg1 = (Marshal.PtrToStringUni(wParam));
                    viewmodel.WaitingMsg2 = ("");
                    break;
                case (int)UserWindowsMessages.MSG_FILE_SAVE_PDF:
                    viewmodel.WaitingMsg1 = (Marshal.PtrToStringUni(wParam));
                    // Both lines are read from UTF-16 string pointers, wParam for the first line
                    // and lParam for the second.
                    viewmodel.WaitingMsg2 = (Marshal.PtrToStringUni(lParam));
                    break;
                case 0x0405:
                    lock (this.Tag)
                    {
                        // Releases Tag and waits up to 10 ms for a Pulse, blocking this window's
                        // thread for that time.
                        Monitor.Wait(this.Tag, 10);
                    }
                    break;
                case 0x409:
                    // Invoke called from the dispatcher's own thread runs the action at once, so
                    // the window is hidden before WndProc returns.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.Visibility = Visibility.Hidden;
                    }));
                    break;
                case 0x0410:
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.Visibility = Visibility.Visible;
                    }));
                    break;
                default:
                    break;
            }
            return IntPtr.Zero;
        }



        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user drag the window by this grid; marking the event handled stops it from
            // routing further.
            this.DragMove();
            e.Handled = true;
        }
    }
}
