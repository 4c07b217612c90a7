namespace SM5Cleaner
{
    using System.Windows;

    public partial class App : Application
    {
    }
}
