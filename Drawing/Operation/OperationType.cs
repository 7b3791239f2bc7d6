/*
 * Lists the drawing modes, from NoDraw through arcs, lines and closed shapes to mirroring, regular
 * polygons and custom operations or shapes.
 */
namespace BeldeMex.Drawing.Operation
{
    /// <summary>
    /// 方法描述：操作类型枚举
    /// </summary>
    public enum OperationType
    {
        NoDraw,

        Arc,

        Line,

        Rectangle,
        Ellipse,

        Polyline,
        Polygon,

        Curve,
        CloseCurve,

        Pie,

        Mirror,
        RoundMirror,

        RegularPolygon,

        Custom,
        CustomShape
    }
}
