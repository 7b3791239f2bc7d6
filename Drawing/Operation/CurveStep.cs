/*
 * Declares a one-value enum naming the point-to-point way of building a curve.
 */
#region
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BeldeMex.Drawing.Style;
using BeldeMex.Drawing.Operation;
#endregion

namespace BeldeMex.Drawing.Operation
{
    public enum CurveStep
    {
        PointToPoint
    }
}
