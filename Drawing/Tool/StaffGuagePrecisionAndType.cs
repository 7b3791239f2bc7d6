/*
 * Declares two two-valued enums for the ruler: high or low precision, and X or Y axis.
 */
#region
using System.Drawing.Drawing2D;
using System.Windows.Forms;
#endregion

namespace BeldeMex.Drawing.Tool
{
    /// <summary>
    /// 规尺精度枚举
    /// </summary>
    public enum StaffGuagePrecision
    {
        High,
        Low
    }

    /// <summary>
    /// 规尺类别枚举
    /// </summary>
    public enum StaffGuageType
    {
        XAxis,
        YAxis
    }

}
