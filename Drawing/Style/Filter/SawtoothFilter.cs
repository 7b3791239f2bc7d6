/*
 * Sharpens a bitmap in place with a 3×3 kernel that weights the centre 9 and each neighbour -1. It
 * reads from an unchanged copy and writes clamped, opaque results. Border pixels are left as they
 * were, and undoing is refused with an exception.
 */
using System.Drawing;

namespace BeldeMex.Drawing.Style.Filter
{
    /// <summary>
    /// 锐化滤波
    /// </summary>
    public class SawtoothFilter : Filter
    {
        /// <summary>
        /// 执行滤波操作
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public override Bitmap DoFilter(Bitmap image)
        {
            Color pixel = Color.Empty;
            // The weights sum to 1, so a flat area keeps its value: nine pixels of 100 give 900 −
            // 800 = 100. Only edges are amplified.
            int[] mask = new int[9] { -1, -1, -1, -1, 9, -1, -1, -1, -1 };
            // The windows read an unchanged copy, so each result lands on its own centre pixel.
            Bitmap source = new Bitmap(image);
            // i runs over columns and j over rows, skipping the outer one-pixel border because its
            // 3×3 window would fall outside the image.
            for (int i = 1, R, G, B; i < image.Width - 1; i++)
            {
                for (int j = 1; j < image.Height - 1; j++)
                {
                    R = G = B = 0;
                    int index = 0;
                    // a is the row offset and b the column offset, so index follows the mask row
                    // by row from the top-left neighbour.
                    for (int a = -1; a <= 1; a++)
                    {
                        for (int b = -1; b <= 1; b++)
                        {
                            pixel = source.GetPixel(i + b, j + a);
                            R += pixel.R * mask[index];
                            G += pixel.G * mask[index];
                            B += pixel.B * mask[index];
                            index++;
                        }
                    }
                    // Each sum is clamped to the 0–255 range: 300 becomes 255 and −40 becomes 0.
                    R = R > 255 ? 255 : R;
                    R = R < 0 ? 0 : R;
                    G = G > 255 ? 255 : G;
                    G = G < 0 ? 0 : G;
                    B = B > 255 ? 255 : B;
                    B = B < 0 ? 0 : B;
                    // Alpha is reset to opaque.
                    image.SetPixel(i, j, System.Drawing.Color.FromArgb(R, G, B));
                }
            }
            source.Dispose();
            return image;
        }

        /// <summary>
        /// 锐化滤镜无法进行撤销滤波
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public override Bitmap UndoFilter(Bitmap image)
        {
            // Sharpening loses information, so this filter always throws instead of restoring the
            // image.
            throw new FilterCannotUndoException();
        }
    }
}
