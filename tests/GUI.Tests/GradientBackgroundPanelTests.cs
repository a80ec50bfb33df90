/*
 * Renders the gradient panel to a bitmap and checks two pixels: a far corner is near black, and a
 * glow spot is clearly blue.
 */
using System.Drawing;
using Xunit;

namespace GUI.Tests
{
    public class GradientBackgroundPanelTests
    {
        [Fact]
        public void Paint_IsNearBlackFarFromTheGlowsAndBlueAtAGlowCentre()
        {
            using (var panel = new GradientBackgroundPanel { Size = new Size(2000, 1000) })
            using (var bitmap = new Bitmap(2000, 1000))
            {
                panel.DrawToBitmap(bitmap, new Rectangle(0, 0, 2000, 1000));

                Color corner = bitmap.GetPixel(1990, 990);
                // Dark limits, with blue allowed slightly more.
                Assert.True(corner.R < 20 && corner.G < 20 && corner.B < 30, corner.ToString());

                Color glow = bitmap.GetPixel(300, 200);
                // Blue must be above 60 and exceed red by over 40.
                Assert.True(glow.B > 60 && glow.B > glow.R + 40, glow.ToString());
            }
        }
    }
}
