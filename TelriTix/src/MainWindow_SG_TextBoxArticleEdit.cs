using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Forms;


namespace TelriTix
{
    public partial class MainWindow : Window
    {
    }

}
