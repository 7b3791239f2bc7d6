#region
using System;
using System.Drawing.Drawing2D;
#endregion

namespace BeldeMex.Drawing.Operation
{
    /// <summary>
    /// 文本置入时的操作命名
    /// </summary>
    public enum TextOperation
    {
        /// <summary>
        /// The default value, since it is the first member.
        /// </summary>
        NoOperation,
        RotateText,
        MoveText
    }

    /// <summary>
    /// 委托方法定义
    /// </summary>
    public delegate void TextGuideHandle(TextEventArgs e);


    /// <summary>
    /// 撤消并获得撤消图形类型的委托方法定义
    /// </summary>
    public delegate System.Type UndoHandle();
}
