using System.Runtime.Remoting.Contexts;
using System.Windows;
using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// CalendarWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CalendarWindow : Window
    {
        /// <summary>
        /// A window that only hosts a single Calendar control.
        /// </summary>
        public CalendarWindow()
        {
            InitializeComponent();
        }
    }
}
