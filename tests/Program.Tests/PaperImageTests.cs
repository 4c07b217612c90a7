using System.Drawing;
using SM5UpdateProgram;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// TelriTix's paper view brightness (gamma) adjustment, as MainWindow.DrawPage and the article view
    /// make their ".gamma" images.
    /// </summary>
    public class PaperImageTests
    {
        [Fact]
        public void GammaDarkensTheMidTonesAndScalesThePage()
        {
            using (Bitmap page = new Bitmap(4, 4))
            {
                using (Graphics g = Graphics.FromImage(page))
                {
                    g.Clear(Color.FromArgb(128, 128, 128));
                }

                using (Bitmap same = ImageTools.AdjustGamma(page, 1f, 1))
                using (Bitmap adjusted = ImageTools.AdjustGamma(page, 2f, 2))
                {
                    Assert.InRange(same.GetPixel(1, 1).R, 127, 129);

                    Color c = adjusted.GetPixel(3, 3);
                    Assert.Equal(new Size(8, 8), adjusted.Size);
                    // 255 * (128 / 255)^2: a gamma above 1 darkens the mid-tones.
                    Assert.InRange(c.R, 63, 65);
                    Assert.True(c.R == c.G && c.G == c.B);
                }
            }
        }
    }
}
