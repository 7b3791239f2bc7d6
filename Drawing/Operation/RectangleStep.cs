#region
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BeldeMex.Mathematics;
using BeldeMex.Drawing.Style;
using BeldeMex.Drawing.Operation;
#endregion

namespace BeldeMex.Drawing.Operation
{
    /// <summary>
    /// 矩形步骤
    /// </summary>
    public enum RectangleStep
    {
        /// <summary>
        /// 从点到点
        /// </summary>
        PointToPoint,

        /// <summary>
        /// 平行四边形
        /// </summary>
        Parallelogram
    }
}
