/*
 * Divides a rectangle into 27 polygons whose corners are set by ratios of the width and height
 * built on the square root of two. DrawStencil builds the points in stages, moving from one corner
 * across the rectangle, and passes each polygon to AddMember on the given DrawUseObjects once
 * ClearStencil has run. GetExample repeats the same point construction for a given size but
 * strokes each outline with _drawPen on a new Bitmap and returns it. Both methods repeat every
 * coordinate formula, so a layout change must be made in both for the preview to match the
 * stencil.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using BeldeMex.Drawing;
using BeldeMex.Mathematics;

namespace BeldeMex.Drawing.Style.StencilConcept
{
    /// <summary>
    /// StencilPlate subclass with no state of its own; all geometry is recomputed on each call from
    /// the size it receives.
    /// </summary>
    class StencilIceCream : StencilPlate
    {
        /// <summary>
        /// Name string handed back by GetName.
        /// </summary>
        const string MY_NAME = "IceCream";
        public override string GetName()
        {
            return MY_NAME;
        }
        /// <summary>
        /// Later stages read points from earlier ones. First come edge points near one corner, then
        /// the diagonal through point5SA and point5SB, then the cells around its middle, and last
        /// the region beyond it. Members are added in the order the AddMember calls appear.
        /// </summary>
        public override void DrawStencil(DrawUseObjects useObject)
        {
            // Runs before the first AddMember call, so clearing never removes the shapes this call
            // adds.
            ClearStencil(useObject);
            // Only indices 0 to 3 are read. The polygons below pair index 0 with points on the top
            // and left edges, 1 with points at y 0 and x Width, 2 with points at x 0 and y Height,
            // and 3 with the points on the right and bottom edges.
            PointF[] boundPoints = GetBoundPoints(useObject.Setting.Width, useObject.Setting.Height);
            // The factor 1/(2 + 2√2) is about 0.2071. For a 100 by 100 stencil, pointA is (20.71,
            // 0) and pointB is (0, 20.71). Width and height are scaled separately, so a non-square
            // size stretches the whole pattern.
            PointF pointA = new PointF((float)(useObject.Setting.Width / (2 + 2 * Math.Sqrt(2))), 0);
            PointF pointB = new PointF(0, (float)(useObject.Setting.Height / (2 + 2 * Math.Sqrt(2))));
            PointF pointC = new PointF(pointA.X, pointB.Y);

            // The first triangle runs from boundPoints[0] to pointA and pointB. The second
            // completes the small rectangle up to pointC.
            GraphicsPath path1 = new GraphicsPath();
            path1.AddPolygon(new PointF[] { boundPoints[0], pointA, pointB });
            AddMember(useObject, path1);
            GraphicsPath path2 = new GraphicsPath();
            path2.AddPolygon(new PointF[] { pointA, pointC, pointB });
            AddMember(useObject, path2);
            // Doubling gives the next ring. For 100 by 100, pointA4 is (41.42, 0), pointB4 is (0,
            // 41.42), pointC4 is (20.71, 41.42) and pointD4 is (41.42, 20.71). The four triangles
            // that follow fan out from pointC to these points.
            PointF pointA4 = new PointF(pointA.X * 2, 0);
            PointF pointB4 = new PointF(0, pointB.Y * 2);
            PointF pointC4 = new PointF(pointA.X, pointB4.Y);
            PointF pointD4 = new PointF(pointA4.X, pointB.Y);
            GraphicsPath path3 = new GraphicsPath();
            path3.AddPolygon(new PointF[] { pointB, pointC, pointB4 });
            AddMember(useObject, path3);
            GraphicsPath path4 = new GraphicsPath();
            path4.AddPolygon(new PointF[] { pointA, pointC, pointA4 });
            AddMember(useObject, path4);
            GraphicsPath path5 = new GraphicsPath();
            path5.AddPolygon(new PointF[] { pointB4, pointC, pointC4 });
            AddMember(useObject, path5);
            GraphicsPath path6 = new GraphicsPath();
            path6.AddPolygon(new PointF[] { pointA4, pointC, pointD4 });
            AddMember(useObject, path6);
            // pointA.X times (2 + √2) reduces to Width times √2/2. So point5SA sits at about 70.71
            // percent of the width on the top edge, and point5SB at about 70.71 percent of the
            // height on the left edge. The segment between them is the diagonal the next shapes
            // are cut against.
            PointF point5SA = new PointF((float)(pointA.X * (2 + Math.Sqrt(2))), 0);
            PointF point5SB = new PointF(0, (float)(pointB.Y * (2 + Math.Sqrt(2))));
            // This overload takes two points per line. For 100 by 100 the diagonal is x + y =
            // 70.71 and the line through pointB4 and pointC4 is y = 41.42, so point5B is about
            // (29.29, 41.42). point5D is the mirror point (41.42, 29.29) on the vertical line
            // through pointA4 and pointD4.
            PointF point5B = GeometryTool.TwoLineIntersectPoint(point5SA, point5SB, pointB4, pointC4);
            PointF point5D = GeometryTool.TwoLineIntersectPoint(point5SA, point5SB, pointA4, pointD4);
            GraphicsPath path7 = new GraphicsPath();
            // This five-point polygon is bounded by pointC, the two ring points and the diagonal.
            // It closes the gap between the first six triangles and the diagonal.
            path7.AddPolygon(new PointF[] { pointC, pointD4, point5D, point5B, pointC4 });
            AddMember(useObject, path7);
            // pointO, pointE and pointF come from CenterPoint and lie along the diagonal. pointE
            // is derived from point5SB and pointO, and pointF from point5SA and pointO. pointA5
            // lies on the horizontal through point5SB and pointE5 on the vertical through
            // point5SA; these two lines later bound the square ending at point5SE.
            PointF pointO = GeometryTool.CenterPoint(point5SA, point5SB);
            PointF pointE = GeometryTool.CenterPoint(point5SB, pointO);
            PointF pointF = GeometryTool.CenterPoint(point5SA, pointO);
            PointF pointA5 = new PointF(pointO.X, point5SB.Y);
            PointF pointE5 = new PointF(point5SA.X, pointO.Y);
            GraphicsPath path8 = new GraphicsPath();
            // These four triangles fill the space between the ring points, the diagonal and the
            // left and top edges. Each meets an edge at pointB4 or point5SB on the left, or at
            // pointA4 or point5SA on the top.
            path8.AddPolygon(new PointF[] { pointB4, pointE, point5B });
            AddMember(useObject, path8);
            GraphicsPath path9 = new GraphicsPath();
            path9.AddPolygon(new PointF[] { pointA4, pointF, point5D });
            AddMember(useObject, path9);
            GraphicsPath path10 = new GraphicsPath();
            path10.AddPolygon(new PointF[] { pointB4, pointE, point5SB });
            AddMember(useObject, path10);
            GraphicsPath path11 = new GraphicsPath();
            path11.AddPolygon(new PointF[] { pointA4, point5SA, pointF });
            AddMember(useObject, path11);
            // point5SE is where the vertical through point5SA meets the horizontal through
            // point5SB, about (70.71, 70.71) for 100 by 100. The next four triangles split the
            // area between pointO and this corner.
            PointF point5SE = new PointF(point5SA.X, point5SB.Y);
            GraphicsPath path12 = new GraphicsPath();
            path12.AddPolygon(new PointF[] { point5SB, pointO, pointA5 });
            AddMember(useObject, path12);
            GraphicsPath path13 = new GraphicsPath();
            path13.AddPolygon(new PointF[] { pointO, pointE5, point5SA });
            AddMember(useObject, path13);
            GraphicsPath path14 = new GraphicsPath();
            path14.AddPolygon(new PointF[] { pointO, pointA5, pointE5 });
            AddMember(useObject, path14);
            GraphicsPath path15 = new GraphicsPath();
            path15.AddPolygon(new PointF[] { pointA5, pointE5, point5SE });
            AddMember(useObject, path15);
            // point6A5 sits on the right edge level with point5SB, and point6B4 on the bottom edge
            // below point5SA. The lines from point5SB to point6B4 and from point5SA to point6A5
            // cross the rest of the rectangle. pointS and pointG are where those lines meet the
            // line through pointA5 and pointE5.
            PointF point6A5 = new PointF(useObject.Setting.Width, point5SB.Y);
            PointF point6B4 = new PointF(point5SA.X, useObject.Setting.Height);
            PointF pointS = GeometryTool.TwoLineIntersectPoint(point5SB, point6B4, pointA5, pointE5);
            PointF pointG = GeometryTool.TwoLineIntersectPoint(point5SA, point6A5, pointA5, pointE5);
            float slope1 = GeometryTool.LineSlope(pointA5, pointE5);
            float step1 = GeometryTool.CalLineStep(slope1, point5SE);
            float slope2 = GeometryTool.LineSlope(point5SB, point6B4);
            float step2 = GeometryTool.CalLineStep(slope2, point6B4);
            float slope3 = GeometryTool.LineSlope(point5SA, point6A5);
            float step3 = GeometryTool.CalLineStep(slope3, point6A5);
            PointF pointO2 = GeometryTool.TwoLineIntersectPoint(slope1, slope2, step1, step2);
            PointF pointS2 = GeometryTool.TwoLineIntersectPoint(slope1, slope3, step1, step3);
            GraphicsPath path16 = new GraphicsPath();
            // These two triangles sit at the corners boundPoints[2] and boundPoints[1], each
            // bounded by one of the crossing lines.
            path16.AddPolygon(new PointF[] { boundPoints[2], point5SB, point6B4 });
            AddMember(useObject, path16);
            GraphicsPath path17 = new GraphicsPath();
            path17.AddPolygon(new PointF[] { boundPoints[1], point5SA, point6A5 });
            AddMember(useObject, path17);
            GraphicsPath path18 = new GraphicsPath();
            path18.AddPolygon(new PointF[] { point5SB, pointA5, pointS });
            AddMember(useObject, path18);
            GraphicsPath path19 = new GraphicsPath();
            path19.AddPolygon(new PointF[] { point5SA, pointE5, pointG });
            AddMember(useObject, path19);
            GraphicsPath path20 = new GraphicsPath();
            path20.AddPolygon(new PointF[] { pointS, pointA5, pointO2 });
            AddMember(useObject, path20);
            GraphicsPath path21 = new GraphicsPath();
            path21.AddPolygon(new PointF[] { pointE5, pointG, pointS2 });
            AddMember(useObject, path21);
            GraphicsPath path22 = new GraphicsPath();
            path22.AddPolygon(new PointF[] { pointO2, pointA5, point5SE });
            AddMember(useObject, path22);
            GraphicsPath path23 = new GraphicsPath();
            path23.AddPolygon(new PointF[] { pointE5, point5SE, pointS2 });
            AddMember(useObject, path23);
            GraphicsPath path24 = new GraphicsPath();
            path24.AddPolygon(new PointF[] { pointO2, point5SE, point6B4 });
            AddMember(useObject, path24);
            GraphicsPath path25 = new GraphicsPath();
            path25.AddPolygon(new PointF[] { point6A5, point5SE, pointS2 });
            AddMember(useObject, path25);
            GraphicsPath path26 = new GraphicsPath();
            // The last two triangles split the quadrilateral point5SE, point6A5, boundPoints[3],
            // point6B4 along the segment from point6A5 to point6B4.
            path26.AddPolygon(new PointF[] { point5SE, point6A5, point6B4 });
            AddMember(useObject, path26);
            GraphicsPath path27 = new GraphicsPath();
            path27.AddPolygon(new PointF[] { point6A5, point6B4, boundPoints[3] });
            AddMember(useObject, path27);
        }
        /// <summary>
        /// Matches DrawStencil point for point; only the output differs, since each polygon is
        /// stroked with _drawPen instead of passed to AddMember. Its path variables are numbered
        /// from path0, one lower than in DrawStencil. The returned Bitmap is not disposed here, so
        /// the caller owns it.
        /// </summary>
        public override Image GetExample(int width, int height)
        {
            // width and height size both the bitmap and the geometry, so the pattern fills the
            // whole image.
            Image returnImage = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(returnImage);

            PointF[] boundPoints = GetBoundPoints(width, height);
            // Same formulas as in DrawStencil, with Setting.Width and Setting.Height replaced by
            // the parameters.
            PointF pointA = new PointF((float)(width / (2 + 2 * Math.Sqrt(2))), 0),
                pointB = new PointF(0, (float)(height / (2 + 2 * Math.Sqrt(2)))),
                pointC = new PointF(pointA.X, pointB.Y);

            GraphicsPath path0 = new GraphicsPath();
            path0.AddPolygon(new PointF[] { boundPoints[0], pointA, pointB });
            g.DrawPath(_drawPen, path0);
            GraphicsPath path1 = new GraphicsPath();
            path1.AddPolygon(new PointF[] { pointA, pointC, pointB });
            g.DrawPath(_drawPen, path1);
            PointF pointA4 = new PointF(pointA.X * 2, 0),
                pointB4 = new PointF(0, pointB.Y * 2),
                pointC4 = new PointF(pointA.X, pointB4.Y),
                pointD4 = new PointF(pointA4.X, pointB.Y);

            GraphicsPath path2 = new GraphicsPath();
            path2.AddPolygon(new PointF[] { pointB, pointC, pointB4 });
            g.DrawPath(_drawPen, path2);
            GraphicsPath path3 = new GraphicsPath();
            path3.AddPolygon(new PointF[] { pointA, pointC, pointA4 });
            g.DrawPath(_drawPen, path3);
            GraphicsPath path4 = new GraphicsPath();
            path4.AddPolygon(new PointF[] { pointB4, pointC, pointC4 });
            g.DrawPath(_drawPen, path4);
            GraphicsPath path5 = new GraphicsPath();
            path5.AddPolygon(new PointF[] { pointA4, pointC, pointD4 });
            g.DrawPath(_drawPen, path5);

            // Same √2/2 placement of the diagonal ends as in DrawStencil.
            PointF point5SA = new PointF((float)(pointA.X * (2 + Math.Sqrt(2))), 0);
            PointF point5SB = new PointF(0, (float)(pointB.Y * (2 + Math.Sqrt(2))));
            PointF point5B = GeometryTool.TwoLineIntersectPoint(point5SA, point5SB, pointB4, pointC4);
            PointF point5D = GeometryTool.TwoLineIntersectPoint(point5SA, point5SB, pointA4, pointD4);

            GraphicsPath path6 = new GraphicsPath();
            path6.AddPolygon(new PointF[] { pointC, pointD4, point5D, point5B, pointC4 });
            g.DrawPath(_drawPen, path6);
            PointF pointO = GeometryTool.CenterPoint(point5SA, point5SB);
            PointF pointE = GeometryTool.CenterPoint(point5SB, pointO);
            PointF pointF = GeometryTool.CenterPoint(point5SA, pointO);
            PointF pointA5 = new PointF(pointO.X, point5SB.Y),
                pointE5 = new PointF(point5SA.X, pointO.Y);

            GraphicsPath path7 = new GraphicsPath();
            path7.AddPolygon(new PointF[] { pointB4, pointE, point5B });
            g.DrawPath(_drawPen, path7);
            GraphicsPath path8 = new GraphicsPath();
            path8.AddPolygon(new PointF[] { pointA4, pointF, point5D });
            g.DrawPath(_drawPen, path8);
            GraphicsPath path9 = new GraphicsPath();
            path9.AddPolygon(new PointF[] { pointB4, pointE, point5SB });
            g.DrawPath(_drawPen, path9);
            GraphicsPath path10 = new GraphicsPath();
            path10.AddPolygon(new PointF[] { pointA4, point5SA, pointF });
            g.DrawPath(_drawPen, path10);

            PointF point5SE = new PointF(point5SA.X, point5SB.Y);
            GraphicsPath path11 = new GraphicsPath();
            path11.AddPolygon(new PointF[] { point5SB, pointO, pointA5 });
            g.DrawPath(_drawPen, path11);
            GraphicsPath path12 = new GraphicsPath();
            path12.AddPolygon(new PointF[] { pointO, pointE5, point5SA });
            g.DrawPath(_drawPen, path12);
            GraphicsPath path13 = new GraphicsPath();
            path13.AddPolygon(new PointF[] { pointO, pointA5, pointE5 });
            g.DrawPath(_drawPen, path13);
            GraphicsPath path14 = new GraphicsPath();
            path14.AddPolygon(new PointF[] { pointA5, pointE5, point5SE });
            g.DrawPath(_drawPen, path14);

            // point6A5 and point6B4 take the width and height parameters for the right and bottom
            // edges.
            PointF point6A5 = new PointF(width, point5SB.Y), point6B4 = new PointF(point5SA.X, height);
            PointF pointS = GeometryTool.TwoLineIntersectPoint(point5SB, point6B4, pointA5, pointE5);
            PointF pointG = GeometryTool.TwoLineIntersectPoint(point5SA, point6A5, pointA5, pointE5);

            // Same parallel-line construction as in DrawStencil, yielding pointO2 and pointS2.
            float slope1 = GeometryTool.LineSlope(pointA5, pointE5);
            float step1 = GeometryTool.CalLineStep(slope1, point5SE);
            float slope2 = GeometryTool.LineSlope(point5SB, point6B4);
            float step2 = GeometryTool.CalLineStep(slope2, point6B4);
            float slope3 = GeometryTool.LineSlope(point5SA, point6A5);
            float step3 = GeometryTool.CalLineStep(slope3, point6A5);
            PointF pointO2 = GeometryTool.TwoLineIntersectPoint(slope1, slope2, step1, step2);
            PointF pointS2 = GeometryTool.TwoLineIntersectPoint(slope1, slope3, step1, step3);
            GraphicsPath path15 = new GraphicsPath();
            path15.AddPolygon(new PointF[] { boundPoints[2], point5SB, point6B4 });
            g.DrawPath(_drawPen, path15);
            GraphicsPath path16 = new GraphicsPath();
            path16.AddPolygon(new PointF[] { boundPoints[1], point5SA, point6A5 });
            g.DrawPath(_drawPen, path16);
            GraphicsPath path17 = new GraphicsPath();
            path17.AddPolygon(new PointF[] { point5SB, pointA5, pointS });
            g.DrawPath(_drawPen, path17);
            GraphicsPath path18 = new GraphicsPath();
            path18.AddPolygon(new PointF[] { point5SA, pointE5, pointG });
            g.DrawPath(_drawPen, path18);
            GraphicsPath path19 = new GraphicsPath();
            path19.AddPolygon(new PointF[] { pointS, pointA5, pointO2 });
            g.DrawPath(_drawPen, path19);
            GraphicsPath path20 = new GraphicsPath();
            path20.AddPolygon(new PointF[] { pointE5, pointG, pointS2 });
            g.DrawPath(_drawPen, path20);
            GraphicsPath path21 = new GraphicsPath();
            path21.AddPolygon(new PointF[] { pointO2, pointA5, point5SE });
            g.DrawPath(_drawPen, path21);
            GraphicsPath path22 = new GraphicsPath();
            path22.AddPolygon(new PointF[] { pointE5, point5SE, pointS2 });
            g.DrawPath(_drawPen, path22);
            GraphicsPath path23 = new GraphicsPath();
            path23.AddPolygon(new PointF[] { pointO2, point5SE, point6B4 });
            g.DrawPath(_drawPen, path23);
            GraphicsPath path24 = new GraphicsPath();
            path24.AddPolygon(new PointF[] { point6A5, point5SE, pointS2 });
            g.DrawPath(_drawPen, path24);
            GraphicsPath path25 = new GraphicsPath();
            path25.AddPolygon(new PointF[] { point5SE, point6A5, point6B4 });
            g.DrawPath(_drawPen, path25);
            GraphicsPath path26 = new GraphicsPath();
            path26.AddPolygon(new PointF[] { point6A5, point6B4, boundPoints[3] });
            g.DrawPath(_drawPen, path26);
            // The Graphics is disposed after all 27 outlines are drawn. The bitmap it drew on
            // stays valid and is returned.
            g.Dispose();
            return returnImage;
        }
    }
}
