/*
 * Applies an emboss effect to a bitmap in place and reverses it where it can. DoFilter sets each
 * pixel outside the last row and column to the absolute value of its difference from its
 * lower-right neighbour plus 128 per channel, capped at 255. UndoFilter walks back from the
 * bottom-right corner, rebuilding each upper-left pixel from its restored neighbour. Results are
 * opaque, since Color.FromArgb is given only red, green and blue.
 */
#region
using System;
using System.Drawing;
#endregion

namespace BeldeMex.Drawing.Style.Filter
{

    public class RelievoFilter : Filter
    {
        public override System.Drawing.Bitmap DoFilter(System.Drawing.Bitmap image)
        {
            Color color1, color2;

            // The scan moves column by column from the top-left, so the lower-right neighbour, in
            // a later column, is still unmodified when it is read.
            for (int x = 0; x < image.Width - 1; x++)
            {
                for (int y = 0; y < image.Height - 1; y++)
                {
                    int r = 0, g = 0, b = 0;
                    color1 = image.GetPixel(x, y);
                    color2 = image.GetPixel(x + 1, y + 1);
                    // Example for red: 200 and 50 give |200 - 50 + 128| = 278, capped to 255; 100
                    // and 60 give 168.
                    r = Math.Abs(color1.R - color2.R + 128);
                    g = Math.Abs(color1.G - color2.G + 128);
                    b = Math.Abs(color1.B - color2.B + 128);
                    if (r > 255)
                        r = 255;
                    if (r < 0)
                        r = 0;
                    if (g > 255)
                        g = 255;
                    if (g < 0)
                        g = 0;
                    if (b > 255)
                        b = 255;
                    if (b < 0)
                        b = 0;
                    image.SetPixel(x, y, Color.FromArgb(r, g, b));

                }
            }

            return image;
        }

        public override System.Drawing.Bitmap UndoFilter(System.Drawing.Bitmap image)
        {
            Color color1, color2;
            // Going backward, (x, y) has already been rebuilt by the step at (x + 1, y + 1), or
            // lies in the last row or column that DoFilter left alone.
            for (int x = image.Width - 1; x > 0; x--)
            {
                for (int y = image.Height - 1; y > 0; y--)
                {
                    int r = 0, g = 0, b = 0;
                    color1 = image.GetPixel(x, y);
                    color2 = image.GetPixel(x - 1, y - 1);
                    // Adds the embossed value to the restored neighbour and removes the 128
                    // offset: 168 with 60 gives 168 + 60 - 128 = 100, the original value, when no
                    // capping or sign flip happened.
                    r = Math.Abs(color1.R + color2.R - 128);
                    g = Math.Abs(color1.G + color2.G - 128);
                    b = Math.Abs(color1.B + color2.B - 128);
                    if (r > 255)
                        r = 255;
                    if (r < 0)
                        r = 0;
                    if (g > 255)
                        g = 255;
                    if (g < 0)
                        g = 0;
                    if (b > 255)
                        b = 255;
                    if (b < 0)
                        b = 0;
                    image.SetPixel(x - 1, y - 1, Color.FromArgb(r, g, b));

                }
            }

            return image;
        }

    }
}
