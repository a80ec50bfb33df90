/*
 * A WinForms panel that fills its parent and paints a dark vertical gradient, then three soft
 * radial glows over it. OnPaint fills the background first and then calls DrawGlow three times, so
 * each glow blends over what is already drawn. Two glows sit at fixed pixel positions that do not
 * scale; the right one at x 1500 with radius 600 spans x 900 to 2100. The third glow follows the
 * panel's centre.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GUI
{
    public class GradientBackgroundPanel : Panel
    {
        public GradientBackgroundPanel()
        {
            DoubleBuffered = true;
            // The gradient and the centre glow follow the size, so a resize repaints it all.
            ResizeRedraw = true;
            Dock = DockStyle.Fill;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            var g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;

            Rectangle rect = this.ClientRectangle;

            using (var backgroundBrush = new LinearGradientBrush(
                rect,
                Color.FromArgb(5, 10, 25),  // đen xanh sâu hơn
                Color.Black,
                90f)) // 90f = gradient dọc
            {
                g.FillRectangle(backgroundBrush, rect);
            }


            // Ánh sáng bên trái
            DrawGlow(g, new Point(300, 200), 500, Color.FromArgb(80, 0, 150, 255));

            // Ánh sáng bên phải
            DrawGlow(g, new Point(1500, 300), 600, Color.FromArgb(80, 0, 190, 220));

            // Vệt sáng giữa
            DrawGlow(g, new Point(this.Width / 2, this.Height / 2), 800, Color.FromArgb(40, 0, 180, 255));
        }

        private void DrawGlow(Graphics g, Point center, int radius, Color color)
        {
            // The circle's bounding square. Example: centre (300, 200) and radius 500 give x -200,
            // y -300, width and height 1000.
            Rectangle glowRect = new Rectangle(center.X - radius, center.Y - radius, radius * 2, radius * 2);
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddEllipse(glowRect);
                using (PathGradientBrush brush = new PathGradientBrush(path))
                {
                    brush.CenterColor = color;
                    // A single surround colour covers the whole rim, so the glow fades from the
                    // centre colour, at its own alpha, to transparent at the edge.
                    brush.SurroundColors = new Color[] { Color.Transparent };
                    g.FillEllipse(brush, glowRect);
                }
            }
        }
    }
}
