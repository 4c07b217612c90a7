namespace TelriTix
{
    /// <summary>
    /// Topic list of the main window. The program only creates it, with or without its window.
    /// </summary>
    public class Topic
    {
        MainWindow window;

        public Topic()
        {
        }

        public Topic(MainWindow _window)
        {
            window = _window;
        }
    }
}
