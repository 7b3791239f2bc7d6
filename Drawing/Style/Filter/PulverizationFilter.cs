/*
 * Scatters a bitmap's pixels in place: each pixel, leaving out the outer border, takes the colour
 * of a pixel picked at random further down and to the right. Reads clamp to the last row and
 * column. UndoFilter always throws FilterCannotUndoException.
 */
#region
using System;
using System.Drawing;
#endregion

namespace BeldeMex.Drawing.Style.Filter
{

    public class PulverizationFilter : Filter
    {
        public override System.Drawing.Bitmap DoFilter(System.Drawing.Bitmap image)
        {
            Color tColor = Color.Empty;

            Random MyRandom = new Random();

            for (int x = 1; x < image.Width - 1; x++)
            {
                for (int y = 1; y < image.Height - 1; y++)
                {
                    int k = MyRandom.Next(123456);

                    // Both axes use k % 19, so the source lies on the diagonal 0 to 18 steps away;
                    // k = 40 gives offset 2, so (5, 5) copies from (7, 7).
                    int Rx = x + (k % 19);

                    int Ry = y + (k % 19);

                    if (Rx >= image.Width)
                        Rx = image.Width - 1;

                    if (Ry >= image.Height)
                        Ry = image.Height - 1;

                    tColor = image.GetPixel(Rx, Ry);

                    image.SetPixel(x, y, tColor);
                }
            }

            return image;
        }

        public override System.Drawing.Bitmap UndoFilter(System.Drawing.Bitmap image)
        {
            throw new FilterCannotUndoException();
        }
    }
}
