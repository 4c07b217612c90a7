/*
 * Canvas that switches its visual to high-quality bitmap scaling on each render, then draws
 * normally.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace TelriTix
{
    public class AntiAliasedCanvas : Canvas
    {
        protected override void OnRender(DrawingContext dc) {
            VisualBitmapScalingMode = BitmapScalingMode.HighQuality;
            base.OnRender(dc);
        }
    }
}
