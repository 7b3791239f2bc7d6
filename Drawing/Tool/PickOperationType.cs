/*
 * Enumerates six pick targets: shape centres, ends, intersections, splits and two region centres.
 */
namespace BeldeMex.Drawing.Tool
{
    //拾取坐标点时选择的类型
    public enum PickOperationType
    {
        CenterOfShape,
        EndOfShape,
        IntersectionOfShape,
        SplitOfShape,
        BaryCenterOfRegion,
        CenterOfRegion
    }
}
