/*
 * Inverts the red, green and blue channels of every pixel in the given bitmap, working in place,
 * and returns that same bitmap rather than a copy. Color.FromArgb with three channels sets alpha
 * to 255, so every pixel comes out opaque. UndoFilter repeats the same per-pixel step, because
 * inverting twice gives back the channel values.
 */
using System.Drawing;
namespace BeldeMex.Drawing.Style.Filter
{
	/// <summary>
	/// 反色过滤器
	/// </summary>
	public class AnticolorFilter : Filter
	{
        /// <summary>
        /// 实现效果
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public override Bitmap DoFilter(Bitmap image)
        {
            Color color = Color.Empty;
            for (int i = 0; i < image.Height; i++)
            {
                for (int j = 0; j < image.Width; j++)
                {
                    color = image.GetPixel(j, i);
                    // Each channel maps v to 255 - v: (200, 30, 0) becomes (55, 225, 255), and a
                    // second pass turns it back into (200, 30, 0).
                    int r = 255 - color.R;
                    int g = 255 - color.G;
                    int b = 255 - color.B;
                    image.SetPixel(j, i, Color.FromArgb(r, g, b));
                }
            }
            return image;
        }
        /// <summary>
        /// 逆转过滤
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public override Bitmap UndoFilter(Bitmap image)
        {
            Color color = Color.Empty;
            for (int i = 0; i < image.Height; i++)
            {
                for (int j = 0; j < image.Width; j++)
                {
                    color = image.GetPixel(j, i);
                    int r = 255 - color.R;
                    int g = 255 - color.G;
                    int b = 255 - color.B;
                    image.SetPixel(j,i,Color.FromArgb(r,g,b));
                }
            }
            return image;
        }

	}
}
