/*
 * Declares the six ways a line can be constructed, and NextStepHandle, the step delegate that
 * ICustomDraw.GetSteps returns in a list, each taking one untyped object.
 */
#region
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BeldeMex.Mathematics;
using BeldeMex.Drawing.Style;
using BeldeMex.Drawing.Operation;
#endregion

namespace BeldeMex.Drawing.Operation
{
    public enum LineStep
    {
        PointToPoint,
        AngleToPoint,
        Uprightness,
        Parallel,
        Tangent,
        Bisector
    }

    public delegate void NextStepHandle(object data);
}
