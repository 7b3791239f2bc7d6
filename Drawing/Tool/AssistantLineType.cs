/*
 * Enumerates the styles for drawing assistant lines, including none.
 */
#region
#endregion

namespace BeldeMex.Drawing.Tool
{
    /// <summary>
    /// 辅助线类型枚举
    /// </summary>
    public enum AssistantLineType
    {
        Dot,
        SolidLine,
        DotLine,
        None
    }
}
