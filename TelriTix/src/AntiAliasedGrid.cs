/*
 * Grid that, on each render, sets high-quality bitmap scaling but aliased edges, keeping shapes
 * pixel-sharp.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace TelriTix
{
    public class AntiAliasedGrid : Grid
    {
        protected override void OnRender(DrawingContext dc) {
            VisualBitmapScalingMode = BitmapScalingMode.HighQuality;
            VisualEdgeMode = EdgeMode.Aliased;
            base.OnRender(dc);
        }
    }
}
