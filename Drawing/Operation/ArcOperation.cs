/*
 * Declares two enums for drawing arcs: one with two direction values and one with a single step
 * value.
 */
#region
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BeldeMex.Mathematics;
using BeldeMex.Drawing.Style;
#endregion

namespace BeldeMex.Drawing.Operation
{
    public enum ArcDirection
    {
        Obtuse,
        Shape
    }


    public enum ArcStep
    {
        CenterPointPoint
    }
}
