/*
 * Enumerates what a selection is doing, from no operation to moving, reshaping, scaling, rotating
 * or box selecting.
 */
namespace BeldeMex.Drawing.Operation
{
    /// <summary>
    /// 选择时进行的操作
    /// </summary>
    public enum SelectOperation
    {
        NoOperaion,
        MoveShape,
        ChangeShape,
        ChangeScale,
        RotateShape,
        ScaleSelect
    }
}
