using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// Indeterminate busy indicator: an arc that turns once a second from the moment the control
    /// is loaded. The views show it while an article image loads and hide it when it is there.
    /// </summary>
    public partial class CircularProgressBar : UserControl
    {
        public CircularProgressBar()
        {
            InitializeComponent();
        }
    }
}
