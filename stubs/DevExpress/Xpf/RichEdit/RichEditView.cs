// Stand-in for DevExpress (Xpf.RichEdit active view): the zoom of the rich-text editor's page.
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.RichEdit
{
    public class RichEditView
    {
        private readonly TextBox textBox;
        private float fZoomFactor = 1;

        internal RichEditView(TextBox textBox)
        {
            this.textBox = textBox;
        }

        public float ZoomFactor
        {
            get { return fZoomFactor; }
            set
            {
                fZoomFactor = value;
                textBox.LayoutTransform = new ScaleTransform(value, value);
            }
        }
    }
}
