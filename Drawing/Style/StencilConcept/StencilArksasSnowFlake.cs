/*
 * Splits a width-by-height area into eight four-sided regions: four corner pieces and four
 * spike-shaped pieces that run from each edge midpoint to the center. DrawStencil clears the
 * stencil and then adds each region with AddMember. GetExample traces the outlines of the same
 * regions with _drawPen onto a new bitmap of the requested size. Both methods repeat the same
 * geometry: they find one inner point from two angled lines, then get the other three from it by
 * mirroring, so the four inner points stay symmetric.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using BeldeMex.Drawing.Style.StencilConcept;
using BeldeMex.Mathematics;

namespace BeldeMex.Drawing.Style.StencilConcept
{
    internal class StencilArksasSnowFlake : StencilPlate
    {
        /// <summary>
        /// Returned by GetName as this stencil's identifier.
        /// </summary>
        private const string MY_NAME = "ArksasSnowFlake";
        /// <summary>
        /// Angle in degrees; s1 and s2 both use half of it, so changing it moves all four inner
        /// points together.
        /// </summary>
        private const float INCLUDED_ANGLE = 45;

        public override string GetName()
        {
            return MY_NAME;
        }

        public override void DrawStencil(DrawUseObjects useObject)
        {
            // Clears first, then adds the eight regions below in clockwise order, starting at the
            // top-left corner.
            this.ClearStencil(useObject);
            PointF[] bound = GetBoundPoints(useObject.Setting.Width, useObject.Setting.Height);
            // The four edge midpoints are the spike tips; every region uses two of them.
            PointF topPt = new PointF(useObject.Setting.Width / 2, 0);
            PointF leftPt = new PointF(0, useObject.Setting.Height / 2);
            PointF rightPt = new PointF(useObject.Setting.Width, useObject.Setting.Height / 2);
            PointF bottomPt = new PointF(useObject.Setting.Width / 2, useObject.Setting.Height);
            PointF centerPt = GetCenterPoint(useObject.Setting.Width, useObject.Setting.Height);
            // The line through the top midpoint is tilted by half of INCLUDED_ANGLE from vertical.
            // With 45 that is 112.5 degrees, so the two inner edges of the top spike meet at 45
            // degrees.
            float s1 = GeometryTool.CalPosSlope(90 + INCLUDED_ANGLE / 2);
            float p1 = GeometryTool.CalLineStep(s1, topPt);
            // The line through the left midpoint is tilted by half of INCLUDED_ANGLE below
            // horizontal, at -22.5 degrees. Its crossing with the top line gives the upper-left
            // inner point.
            float s2 = GeometryTool.CalPosSlope(0 - INCLUDED_ANGLE / 2);
            float p2 = GeometryTool.CalLineStep(s2, leftPt);
            PointF midUpPt1 = GeometryTool.TwoLineIntersectPoint(s1, s2, p1, p2);
            // Mirrors midUpPt1 across the vertical line x = topPt.X at the same height. For
            // example, with width 200, topPt.X is 100, so an inner point at X 80 gives 120.
            PointF midUpPt2 = new PointF(topPt.X * 2 - midUpPt1.X, midUpPt1.Y);
            // The results are used with leftPt and bottomPt, and with bottomPt and rightPt. That
            // makes midDownPt1 the lower-left inner point and midDownPt2 the lower-right one.
            PointF midDownPt1 = GeometryTool.SymmetryPoint(centerPt, midUpPt2);
            PointF midDownPt2 = GeometryTool.SymmetryPoint(centerPt, midUpPt1);

            GraphicsPath polygonUpLeft = new GraphicsPath();
            // Corner region: bound[0] is the corner between the top and left tips, and the region
            // is closed by the upper-left inner point.
            polygonUpLeft.AddPolygon(new PointF[] { bound[0], topPt, midUpPt1, leftPt });
            this.AddMember(useObject, polygonUpLeft);
            GraphicsPath polygonUpMid = new GraphicsPath();
            // Top spike: its tip at topPt, the two upper inner points at its sides, and centerPt
            // as its base, where all four spikes meet.
            polygonUpMid.AddPolygon(new PointF[] { topPt, midUpPt1, centerPt, midUpPt2 });
            this.AddMember(useObject, polygonUpMid);
            GraphicsPath polygonUpRight = new GraphicsPath();
            polygonUpRight.AddPolygon(new PointF[] { bound[1], topPt, midUpPt2, rightPt });
            this.AddMember(useObject, polygonUpRight);
            GraphicsPath polygonRightMid = new GraphicsPath();
            polygonRightMid.AddPolygon(new PointF[] { rightPt, midUpPt2, centerPt, midDownPt2 });
            this.AddMember(useObject, polygonRightMid);

            GraphicsPath polygonDownRight = new GraphicsPath();
            // Lower-right corner: bound[3] sits between the bottom and right tips. bound[2] is
            // used below for the lower-left corner.
            polygonDownRight.AddPolygon(new PointF[] { bound[3], bottomPt, midDownPt2, rightPt });
            this.AddMember(useObject, polygonDownRight);
            GraphicsPath polygonDownMid = new GraphicsPath();
            polygonDownMid.AddPolygon(new PointF[] { bottomPt, midDownPt1, centerPt, midDownPt2 });
            this.AddMember(useObject, polygonDownMid);
            GraphicsPath polygonDownLeft = new GraphicsPath();
            polygonDownLeft.AddPolygon(new PointF[] { bound[2], leftPt, midDownPt1, bottomPt });
            this.AddMember(useObject, polygonDownLeft);
            GraphicsPath polygonLeftMid = new GraphicsPath();
            // Left spike, closing the ring. Each inner point is shared by one corner region and
            // two spikes, so adjacent regions share edges.
            polygonLeftMid.AddPolygon(new PointF[] { leftPt, midUpPt1, centerPt, midDownPt1 });
            this.AddMember(useObject, polygonLeftMid);
        }

        public override Image GetExample(int width, int height)
        {
            Image example = new Bitmap(width, height);
            Graphics gh = Graphics.FromImage(example);
            PointF[] bound = GetBoundPoints(width, height);
            // width is an int here, so width / 2 uses integer division; a width of 101 puts the
            // top and bottom tips at X 50.
            PointF topPt = new PointF(width / 2, 0);
            PointF leftPt = new PointF(0, height / 2);
            PointF rightPt = new PointF(width, height / 2);
            PointF bottomPt = new PointF(width / 2, height);
            PointF centerPt = GetCenterPoint(width, height);
            float s1 = GeometryTool.CalPosSlope(90 + INCLUDED_ANGLE / 2);
            float p1 = GeometryTool.CalLineStep(s1, topPt);
            float s2 = GeometryTool.CalPosSlope(0 - INCLUDED_ANGLE / 2);
            float p2 = GeometryTool.CalLineStep(s2, leftPt);
            PointF midUpPt1 = GeometryTool.TwoLineIntersectPoint(s1, s2, p1, p2);
            PointF midUpPt2 = new PointF(topPt.X * 2 - midUpPt1.X, midUpPt1.Y);
            PointF midDownPt1 = GeometryTool.SymmetryPoint(centerPt, midUpPt2);
            PointF midDownPt2 = GeometryTool.SymmetryPoint(centerPt, midUpPt1);

            GraphicsPath polygonUpLeft = new GraphicsPath();
            polygonUpLeft.AddPolygon(new PointF[] { bound[0], topPt, midUpPt1, leftPt });
            // Each path is drawn as an outline only, with the inherited _drawPen; nothing is
            // filled.
            gh.DrawPath(_drawPen, polygonUpLeft);
            GraphicsPath polygonUpMid = new GraphicsPath();
            polygonUpMid.AddPolygon(new PointF[] { topPt, midUpPt1, centerPt, midUpPt2 });
            gh.DrawPath(_drawPen, polygonUpMid);
            GraphicsPath polygonUpRight = new GraphicsPath();
            polygonUpRight.AddPolygon(new PointF[] { bound[1], topPt, midUpPt2, rightPt });
            gh.DrawPath(_drawPen, polygonUpRight);
            GraphicsPath polygonRightMid = new GraphicsPath();
            polygonRightMid.AddPolygon(new PointF[] { rightPt, midUpPt2, centerPt, midDownPt2 });
            gh.DrawPath(_drawPen, polygonRightMid);

            GraphicsPath polygonDownRight = new GraphicsPath();
            polygonDownRight.AddPolygon(new PointF[] { bound[3], bottomPt, midDownPt2, rightPt });
            gh.DrawPath(_drawPen, polygonDownRight);
            GraphicsPath polygonDownMid = new GraphicsPath();
            polygonDownMid.AddPolygon(new PointF[] { bottomPt, midDownPt1, centerPt, midDownPt2 });
            gh.DrawPath(_drawPen, polygonDownMid);
            GraphicsPath polygonDownLeft = new GraphicsPath();
            polygonDownLeft.AddPolygon(new PointF[] { bound[2], leftPt, midDownPt1, bottomPt });
            gh.DrawPath(_drawPen, polygonDownLeft);
            GraphicsPath polygonLeftMid = new GraphicsPath();
            polygonLeftMid.AddPolygon(new PointF[] { leftPt, midUpPt1, centerPt, midDownPt1 });
            gh.DrawPath(_drawPen, polygonLeftMid);

            // Only the Graphics is disposed here. The returned bitmap goes to the caller.
            gh.Dispose();
            return example;
        }
    }
}
