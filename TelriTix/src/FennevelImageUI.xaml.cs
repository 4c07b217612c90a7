/*
 * A Grid-derived control whose constructor only loads its XAML layout, adding no behavior of its
 * own.
 */
using DevExpress.Xpf.Core;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace TelriTix
{
    /// <summary>
    /// FennevelImageGrid.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FennevelImageGrid : Grid
    {
        public FennevelImageGrid()
        {
            InitializeComponent();
        }
    }
}
