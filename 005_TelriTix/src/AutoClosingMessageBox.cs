using System;
using System.Windows.Threading;
using SM5Restore;

namespace TelriTix
{
    /// <summary>
    /// A notice that closes itself: Show waits, like CustomMessageBox.Show, until the box is
    /// closed by the user or timeout milliseconds have passed.
    /// </summary>
    public static class AutoClosingMessageBox
    {
        public static void Show(string text, string caption, int timeout)
        {
            CustomMessageBoxWindow box = new CustomMessageBoxWindow(text, caption);
            // The timer runs on this thread's dispatcher, which keeps pumping while ShowDialog waits.
            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(timeout) };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                box.Close();
            };
            timer.Start();
            box.ShowDialog();
            timer.Stop();
        }
    }
}
