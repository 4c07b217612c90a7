/*
 * Context menu for a ScrapPage that keeps the page passed to its constructor.
 */
using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// ScrapPageContextMenu.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ScrapPageContextMenu : ContextMenu
    {
        private ScrapPage ScrapPage;
        public ScrapPageContextMenu(ScrapPage _ScrapPage)
        {
            this.ScrapPage = _ScrapPage;
            InitializeComponent();
        }
    }
}
