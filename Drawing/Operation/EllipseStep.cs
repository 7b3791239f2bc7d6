/*
 * Declares the three ways an ellipse can be set out: centre and radius, point to point, or centre
 * and tangent.
 */
#region
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BeldeMex.Drawing.Style;
using BeldeMex.Mathematics;
using BeldeMex.Drawing.Operation;
#endregion

namespace BeldeMex.Drawing.Operation
{
    public enum EllipseStep
    {
        CenterAndRadius,
        PointToPoint,
        CenterAndTangent
    }
}
