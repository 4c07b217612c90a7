using SM5Restore;

namespace TelriTix
{
    /// <summary>
    /// A notice that closes itself: Show waits, like CustomMessageBox.Show, until the box is
    /// closed by the user or timeout milliseconds have passed (the box's own AutoCloseTime).
    /// </summary>
    public static class AutoClosingMessageBox
    {
        public static void Show(string text, string caption, int timeout)
        {
            CustomMessageBoxWindow box = new CustomMessageBoxWindow(text, caption);
            box.AutoCloseTime = timeout;
            box.ShowDialog();
        }
    }
}
