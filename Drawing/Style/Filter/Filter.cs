using System.Drawing;
using System.Drawing.Imaging;

namespace BeldeMex.Drawing.Style.Filter
{
    /// <summary>
    /// 操作接口
    /// </summary>
    public abstract class Filter
    {
        /// <summary>
        /// 执行操作
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public abstract Bitmap DoFilter(Bitmap image);


        /// <summary>
        /// 撤销操作
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public abstract Bitmap UndoFilter(Bitmap image);

    }
}
