/*
 * Builds a stencil of corner rectangles and edge triangles. A rectangle at the top-left corner, a
 * triangle on the top edge and a triangle on the left edge are each built once. Each is then
 * copied with MirrorPath, first with the pair p1 and center, and then both results are copied with
 * p3 and center, giving four of each and twelve paths in all. DrawStencil adds the paths through
 * AddMember, and GetExample repeats the same steps with the passed size to draw a preview.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using BeldeMex.Drawing;
using BeldeMex.Mathematics;
using BeldeMex.Model;

namespace BeldeMex.Drawing.Style.StencilConcept
{
    internal class StencilArtSquare : StencilPlate
    {
        private const string MY_NAME = "ArtSquare";

        public override string GetName()
        {
            return MY_NAME;
        }

        /// <summary>
        /// Fraction of each side used for the corner rectangle and the triangle start points. The
        /// value 0.25f puts them a quarter of the way along the width and height. It is a plain
        /// instance field read by both methods.
        /// </summary>
        float SPLIT_TRIANGLE = 0.25f;

        public override void DrawStencil(DrawUseObjects useObject)
        {
            ClearStencil(useObject);

            // p1 is the midpoint of the top edge and p3 is the midpoint of the left edge. The
            // triangle points are found on the line p1–p3.
            PointF p1 = new PointF(useObject.Setting.Width / 2, 0);
            PointF p3 = new PointF(0, useObject.Setting.Height / 2);
            PointF center = GetCenterPoint(useObject.Setting.Width, useObject.Setting.Height);

            // LineSlope and CalLineStep describe the p1–p3 line as a slope and a step, the form
            // TwoLineIntersectPoint takes for both of its lines.
            float line13Slope = GeometryTool.LineSlope(p1, p3);
            float line13Step = GeometryTool.CalLineStep(line13Slope, p1);

            // With Width 200 and Height 100, triangle1p1 is (50, 0) and triangle1p2 is (0, 25).
            PointF triangle1p1 = new PointF(useObject.Setting.Width * SPLIT_TRIANGLE, 0);
            PointF triangle1p2 = new PointF(0, useObject.Setting.Height * SPLIT_TRIANGLE);
            // triangle1p3 meets the p1–p3 line with a line given slope float.PositiveInfinity and
            // step Width * SPLIT_TRIANGLE. triangle1p4 uses a zero-slope line whose step
            // CalLineStep takes from triangle1p2.
            PointF triangle1p3 = GeometryTool.TwoLineIntersectPoint(line13Slope, float.PositiveInfinity, line13Step, useObject.Setting.Width * SPLIT_TRIANGLE);
            PointF triangle1p4 = GeometryTool.TwoLineIntersectPoint(line13Slope, 0, line13Step, GeometryTool.CalLineStep(0, triangle1p2));
            
            GraphicsPath p1ring = new GraphicsPath();
            // The rectangle starts at the origin and is SPLIT_TRIANGLE of the width and height in
            // size: 50 by 25 for a 200 by 100 drawing.
            p1ring.AddRectangle(new RectangleF(0, 0, useObject.Setting.Width * SPLIT_TRIANGLE, useObject.Setting.Height * SPLIT_TRIANGLE));
            AddMember(useObject, p1ring);

            // p2ring is kept because the (p3, center) pass below uses it as a source. p2triangle
            // and p4triangle follow the same pattern.
            GraphicsPath p2ring = MirrorPath(p1ring, p1, center);
            AddMember(useObject, p2ring);

            AddMember(useObject, MirrorPath(p1ring, p3, center));
            AddMember(useObject, MirrorPath(p2ring, p3, center));

            GraphicsPath p1triangle = new GraphicsPath();
            // Top-edge triangle from triangle1p1 to p1, closed through triangle1p3 on the p1–p3
            // line.
            p1triangle.AddPolygon(new PointF[3] { triangle1p1, triangle1p3, p1 });
            AddMember(useObject, p1triangle);

            GraphicsPath p2triangle = MirrorPath(p1triangle, p1, center);
            AddMember(useObject, p2triangle);

            AddMember(useObject, MirrorPath(p1triangle, p3, center));
            AddMember(useObject, MirrorPath(p2triangle, p3, center));

            GraphicsPath p3triangle = new GraphicsPath();
            // Left-edge triangle from triangle1p2 to p3, closed through triangle1p4 on the p1–p3
            // line.
            p3triangle.AddPolygon(new PointF[3] { triangle1p2, triangle1p4, p3 });
            AddMember(useObject, p3triangle);

            GraphicsPath p4triangle = MirrorPath(p3triangle, p1, center);
            AddMember(useObject, p4triangle);

            AddMember(useObject, MirrorPath(p3triangle, p3, center));
            AddMember(useObject, MirrorPath(p4triangle, p3, center));
        }

        public override Image GetExample(int width, int height)
        {
            Image img = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(img);

            // width / 2 and height / 2 are integer divisions here, so a width of 101 puts p1 at x
            // 50.
            PointF p1 = new PointF(width / 2, 0);
            PointF p3 = new PointF(0, height / 2);
            PointF center = GetCenterPoint(width, height);

            float line13Slope = GeometryTool.LineSlope(p1, p3);
            float line13Step = GeometryTool.CalLineStep(line13Slope, p1);

            PointF triangle1p1 = new PointF(width * SPLIT_TRIANGLE, 0);
            PointF triangle1p2 = new PointF(0, height * SPLIT_TRIANGLE);
            PointF triangle1p3 = GeometryTool.TwoLineIntersectPoint(line13Slope, float.PositiveInfinity, line13Step, width * SPLIT_TRIANGLE);
            PointF triangle1p4 = GeometryTool.TwoLineIntersectPoint(line13Slope, 0, line13Step, GeometryTool.CalLineStep(0, triangle1p2));

            GraphicsPath p1ring = new GraphicsPath();
            p1ring.AddRectangle(new RectangleF(0, 0, width * SPLIT_TRIANGLE, height * SPLIT_TRIANGLE));
            g.DrawPath(_drawPen, p1ring);

            GraphicsPath p2ring = MirrorPath(p1ring, p1, center);
            g.DrawPath(_drawPen, p2ring);

            g.DrawPath(_drawPen, MirrorPath(p1ring, p3, center));
            g.DrawPath(_drawPen, MirrorPath(p2ring, p3, center));

            GraphicsPath p1triangle = new GraphicsPath();
            p1triangle.AddPolygon(new PointF[3] { triangle1p1, triangle1p3, p1 });
            g.DrawPath(_drawPen, p1triangle);

            GraphicsPath p2triangle = MirrorPath(p1triangle, p1, center);
            g.DrawPath(_drawPen, p2triangle);

            g.DrawPath(_drawPen, MirrorPath(p1triangle, p3, center));
            g.DrawPath(_drawPen, MirrorPath(p2triangle, p3, center));

            GraphicsPath p3triangle = new GraphicsPath();
            p3triangle.AddPolygon(new PointF[3] { triangle1p2, triangle1p4, p3 });
            g.DrawPath(_drawPen, p3triangle);

            GraphicsPath p4triangle = MirrorPath(p3triangle, p1, center);
            g.DrawPath(_drawPen, p4triangle);

            g.DrawPath(_drawPen, MirrorPath(p3triangle, p3, center));
            g.DrawPath(_drawPen, MirrorPath(p4triangle, p3, center));

            g.Dispose();
            return img;
        }
    }
}
