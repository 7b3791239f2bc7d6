/*
 * Turns a bitmap grey in place, pixel by pixel, and refuses to be undone.
 */
using System.Drawing;
namespace BeldeMex.Drawing.Style.Filter
{
    public class MonochromeFilter : Filter
    {
        public override Bitmap DoFilter(Bitmap image)
        {
            Color c = Color.Empty;
            for (int i = 0; i < image.Width; i++)
            {
                for (int j = 0; j < image.Height; j++)
                {
                    c = image.GetPixel(i, j);
                    int r, g, b;
                    int end = 0;
                    r = c.R;
                    g = c.G;
                    b = c.B;
                    // Each weight's share is truncated separately: (200,100,50) gives 140+20+5 =
                    // 165. The maximum is 254, so the value stays in range.
                    end = (int)(0.7 * r) + (int)(0.2 * g) + (int)(0.1 * b);
                    image.SetPixel(i, j, Color.FromArgb(end, end, end));

                }
            }
            return image;
        }

        public override Bitmap UndoFilter(Bitmap image)
        {
            throw new FilterCannotUndoException();
        }
    }
}
