/*
 * Enumerates the three rules a box selection can use to pick shapes.
 */
namespace BeldeMex.Drawing.Operation
{
    /// <summary>
    /// 框选类型
    /// </summary>
    public enum ScaleSelectType
    {
        OneInSelect,
        AllInSelect,
        HalfInSelect
    }
}
