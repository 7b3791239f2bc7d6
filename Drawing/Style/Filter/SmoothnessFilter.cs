/*
 * Blurs a bitmap in place with a 3×3 weighted average over each inner pixel's neighbourhood and
 * returns the same bitmap; UndoFilter always throws FilterCannotUndoException.
 */
using System.Drawing;
using BeldeMex.Record;

namespace BeldeMex.Drawing.Style.Filter
{
    /// <summary>
    /// 平滑处理     
    /// </summary>
    public class SmoothnessFilter : Filter
    {
        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public override Bitmap DoFilter(Bitmap image)
        {
            Color nowColor = Color.Empty;
            // The weights sum to 16, hence the divide by 16: the centre counts 4/16, side
            // neighbours 2/16 and corners 1/16. A flat area keeps its colour; for example, R = 100
            // everywhere gives 1600 / 16 = 100.
            int[] matrix = new int[] { 1, 2, 1, 2, 4, 2, 1, 2, 1 };
            // The windows read an unchanged copy, so each result lands on its own centre pixel.
            Bitmap source = new Bitmap(image);
            // Only pixels at least one step from every edge are visited, so the border keeps its
            // colour. An image under 3 pixels wide or high is returned unchanged.
            for (int i = 1; i < image.Width - 1; i++)
                for (int j = 1; j < image.Height - 1; j++)
                {
                    int r = 0, g = 0, b = 0;
                    int index = 0;
                    for (int c = -1; c <= 1; c++)
                        for (int m = -1; m <= 1; m++)
                        {
                            nowColor = source.GetPixel(i + m, j + c);
                            r += nowColor.R * matrix[index];
                            g += nowColor.G * matrix[index];
                            b += nowColor.B * matrix[index];
                            ++index;
                        }
                    r /= 16;
                    g /= 16;
                    b /= 16;
                    r = r > 255 ? 255 : r;
                    r = r < 0 ? 0 : r;
                    g = g > 255 ? 255 : g;
                    g = g < 0 ? 0 : g;
                    b = b > 255 ? 255 : b;
                    b = b < 0 ? 0 : b;
                    // FromArgb with three channels gives full alpha, so transparency in the source
                    // is not kept.
                    image.SetPixel(i, j, Color.FromArgb(r, g, b));
                }
            source.Dispose();
            return image;

        }

        /// <summary>
        /// 不支持撤销操作
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public override Bitmap UndoFilter(Bitmap image)
        {
            throw new FilterCannotUndoException();
        }
    }
}
