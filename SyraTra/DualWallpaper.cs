using System;
using System.Drawing;

namespace SyraTra
{
    /// <summary>
    /// Puts two screens' pictures side by side in one bitmap for the whole desktop.
    /// </summary>
    public class DualWallpaper
    {
        /// <summary>
        /// The first picture goes at the left and the second beside it on the right. The result is
        /// as wide as both and as tall as the taller; a 1024x768 and an 800x600 picture give
        /// 1824x768.
        /// </summary>
        public Bitmap GetDualBackgrounds(Image first, Image second)
        {
            Bitmap both = new Bitmap(first.Width + second.Width, Math.Max(first.Height, second.Height));

            using (Graphics g = Graphics.FromImage(both))
            {
                g.DrawImage(first, 0, 0, first.Width, first.Height);
                g.DrawImage(second, first.Width, 0, second.Width, second.Height);
            }

            return both;
        }
    }
}
