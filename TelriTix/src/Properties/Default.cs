// The callers reach these values as Default.X, Properties.Default.X and TelriTix.Properties.Default.X;
// this alias makes the bare spelling work in every file.
global using Default = TelriTix.Properties.Default;

namespace TelriTix.Properties
{
    /// <summary>
    /// Fixed values of the program: the message-box caption, the default scrap group, the
    /// smallest article cut and the messages that drive a ProgressWindow.
    /// </summary>
    public static class Default
    {
        /// <summary>
        /// Caption of the program's message boxes.
        /// </summary>
        public const string MESSAGEBOX_HEADER = "TelriTix";

        /// <summary>
        /// Name of the scrap group every scrap has.
        /// </summary>
        public const string GROUP_NAME = "기본 그룹";

        /// <summary>
        /// Width and height in original article pixels that a Shift-crop leaves at least
        /// visible; the same as the smallest article (FennevelArticle.MinWidth).
        /// </summary>
        public const double ARTICLE_CUTMINSIZE = 10;

        /// <summary>
        /// ProgressWindow messages: START pulses its Tag so the waiting thread goes on, STOP
        /// shuts the window's dispatcher down.
        /// </summary>
        public const int WM_THREAD_START = (int)UserWindowsMessages.MSG_FILE_SAVE_SHOW_WINDOW;
        public const int WM_THREAD_STOP = (int)UserWindowsMessages.MSG_FILE_SAVE_THREAD_CLOSE;
    }
}
