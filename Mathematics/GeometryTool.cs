/*
 * Static 2D geometry helpers over System.Drawing points and GDI+ paths. They cover slopes and
 * intercepts, distances, triangle centres, crossings of lines, segments, circles and flattened
 * paths, and vertex convexity and clockwise angles. A line is carried as a slope plus a "step",
 * which is the y-intercept, or for a vertical line (slope +Infinity) its X coordinate. Points are
 * rounded to 0.1 before slopes and intercepts are taken, and several crossing routines round
 * results to whole units. PointF.Empty, the point (0,0), serves as "no result", so the
 * line-crossing routines move a real crossing at the origin to (0.1, 0.1). Path methods flatten
 * clones of the paths into segments, and the clockwise helpers use the sign of a cross product
 * about the polygon's centroid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace BeldeMex.Mathematics
{
    /// <summary>
    /// 几何工具箱，直线斜率、两点距离、计算点是否位于直线、三角形面积、多边形重心、求直线与多边形交点
    /// 斜率、直线与折线交点
    /// </summary>
    public class GeometryTool
    {
        /// <summary>
        /// Rounds to one decimal place, e.g. 2.46 becomes 2.5; slopes and intercepts are computed
        /// from values snapped this way.
        /// </summary>
        private static float PrecisionControl(float value)
        {
            return (float)Math.Round(value, 1);
        }
        /// <summary>
        /// PointF is a struct, so rounding the parameters does not reach the caller. X values that
        /// round alike (3.02 and 2.98 both give 3.0) make the line vertical, and vertical is always
        /// reported as float.PositiveInfinity, which is what the rest of the class tests with
        /// IsInfinity.
        /// </summary>
        public static float LineSlope(PointF point1, PointF point2)
        {
            point1.X = PrecisionControl(point1.X);
            point1.Y = PrecisionControl(point1.Y);
            point2.X = PrecisionControl(point2.X);
            point2.Y = PrecisionControl(point2.Y);
            return MathTool.Slope(point1.X, point1.Y, point2.X, point2.Y);
        }
        /// <summary>
        /// An infinite coordinate makes that axis +Infinity through MathTool.Center.
        /// </summary>
        public static System.Drawing.PointF CenterPoint(PointF point1, PointF point2)
        {
            PointF pointout = PointF.Empty;
            pointout.X = MathTool.Center(point1.X, point2.X);
            pointout.Y = MathTool.Center(point1.Y, point2.Y);
            return pointout;
        }
        public static float TwoPointDistance(PointF point1, PointF point2)
        {
            return MathTool.Distance(point1.X, point1.Y, point2.X, point2.Y);
        }
        /// <summary>
        /// Perpendicular slope -1/k: a horizontal line (k = 0) gives -Infinity, and a vertical line
        /// (k = +Infinity) gives -0, which compares equal to 0.
        /// </summary>
        public static float UprightnessSlope(PointF point1, PointF point2)
        {
            float slope = LineSlope(point1, point2);
            return -MathTool.Reciprocal(slope);
        }
        //求三角形的外心
        public static PointF CircumCenterOfThreePoint(PointF point1, PointF point2, PointF point3)//求三角形的外心
        {
            // Circumcentre as the crossing of the perpendicular bisectors of sides 1–2 and 1–3;
            // each bisector passes through the midpoint of its side with slope from
            // UprightnessSlope.
            PointF pointTriCenter = PointF.Empty;
            float UpSlope1 = UprightnessSlope(point1, point2);
            float UpSlope2 = UprightnessSlope(point1, point3);
            // Equal perpendicular slopes mean parallel sides, which here share point1, so the
            // three points are collinear and no circumcentre exists.
            if (UpSlope1 == UpSlope2)
            {
                return PointF.Empty;
            }
            //中点
            PointF point12 = CenterPoint(point1, point2);
            PointF point13 = CenterPoint(point1, point3);
            float step1, step2;
            // Side 1–2 is horizontal, so its bisector is the vertical x = midpoint X. E.g.
            // (0,0),(2,0),(0,2): x = 1; side 1–3 is vertical, its bisector has slope -0 through
            // (0,1), so step2 = 1 and the result is (1,1).
            if (float.IsInfinity(UpSlope1))
            {               
                step1 = MathTool.Center(point1.X, point2.X);
                step2 = point13.Y - UpSlope2 * point13.X;
                pointTriCenter.X = step1;
                pointTriCenter.Y = UpSlope2 * step1 + step2;
                return pointTriCenter;
            }
            // Mirror case: side 1–3 is horizontal, so x is its midpoint X and y comes from
            // bisector 1–2.
            if (float.IsInfinity(UpSlope2))
            {
                step1 = point12.Y - UpSlope1 * point12.X;
                step2 = MathTool.Center(point1.X, point3.X);
                pointTriCenter.X = step2;
                pointTriCenter.Y = UpSlope1 * step2 + step1;
                return pointTriCenter;
            }
            step1 = point12.Y - UpSlope1 * point12.X;
            step2 = point13.Y - UpSlope2 * point13.X;
            // MathTool.Slope(k1, k2, b1, b2) yields (b2 - b1)/(k2 - k1); negated, this is x = (b2
            // - b1)/(k1 - k2), where k1·x + b1 = k2·x + b2. Slope cannot hit its equal-X case,
            // since equal slopes returned above.
            pointTriCenter.X = -MathTool.Slope(UpSlope1, UpSlope2, step1, step2);
            pointTriCenter.Y = UpSlope1 * pointTriCenter.X + step1;
            return pointTriCenter;
        }
        /// <summary>
        /// Vertical and horizontal lines give plain coordinate differences. Other lines use |k·x -
        /// y + b| / √(k² + 1), rounded to 0.1: line (0,0)–(1,1) and point (1,0) give 1/√2 ≈ 0.707,
        /// returned as 0.7.
        /// </summary>
        public static float DistanceOfPointToLine(PointF line1, PointF line2, PointF point)
        {
            float slope = LineSlope(line1, line2);
            float step = 0;
            if (float.IsInfinity(slope))
            {
                return Math.Abs(point.X - line1.X);
            }
            if (slope == 0)
            {
                return Math.Abs(point.Y - line1.Y);
            }
            else
            {
                step = line1.Y - slope * line1.X;
                return PrecisionControl((float)Math.Abs((slope * point.X - point.Y + step) / Math.Sqrt(slope * slope + 1)));
            }
        }
        /// <summary>
        /// Same distance for a line given as slope and step; for a vertical line step is its X, for
        /// a horizontal one its Y, and this result is not rounded.
        /// </summary>
        public static float DistanceOfPointToLine(float slope, float step, PointF point)
        {
            if (float.IsInfinity(slope))
            {
                return Math.Abs(point.X - step);
            }//垂直
            if (slope == 0)
            {
                return Math.Abs(point.Y - step);
            }//水平
            else
            {
                return (float)Math.Abs((slope * point.X - point.Y + step) / Math.Sqrt(slope * slope + 1));
            }
        }

        public static PointF BaryCenterOfThreePoint(PointF point1, PointF point2, PointF point3)//求三角形的重心
        {
            PointF pointTriCenter = PointF.Empty;
            pointTriCenter.X = (point1.X + point2.X + point3.X) / 3;
            pointTriCenter.Y = (point1.Y + point2.Y + point3.Y) / 3;
            return pointTriCenter;
        }
        //计算两条直线交叉角度的正切值
        public static float IncludedAngleFromFourPoints(PointF point1, PointF point2, PointF point3, PointF point4)
        {
            //计算直线1的斜率
            float slope1 = LineSlope(point1, point2);
            //计算直线2的斜率
            float slope2 = LineSlope(point3, point4);
            float angle = 0;//角度计算值
            //两直线都垂直
            if (float.IsInfinity(slope1) && float.IsInfinity(slope2))
            {
                // Two vertical lines are parallel; both slopes are +Infinity.
                return 0;
            }
            //直线1垂直
            if (float.IsInfinity(slope1) && !float.IsInfinity(slope2))
            {
                angle = CalPosAngle(slope2) - 90;
                return angle;
            }
            //直线2垂直
            if (!float.IsInfinity(slope1) && float.IsInfinity(slope2))
            {
                angle = 90 - CalPosAngle(slope1);
                return angle;
            }
            //两直线平行
            if (slope1 == slope2)
            {
                return 0;
            }
            angle = MathTool.IncludedAngle(slope1, slope2);
            return angle;
        }
        //求以某点为对称中心的另外一点的坐标
        public static PointF SymmetryPoint(PointF pointRef, PointF point1)
        {
            // Reflects point1 through pointRef: ref (1,1) and point (0,3) give (2,-1).
            PointF pointAfterSymmetry = PointF.Empty;
            pointAfterSymmetry.X = 2 * pointRef.X - point1.X;
            pointAfterSymmetry.Y = 2 * pointRef.Y - point1.Y;
            return pointAfterSymmetry;
        }
        //求两条直线的交点
        public static PointF TwoLineIntersectPoint(PointF point11, PointF point12, PointF point21, PointF point22)
        {
            // Crossing of the infinite lines through each pair of points, using rounded slopes and
            // intercepts from the first point of each pair.
            float slope1 = LineSlope(point11, point12);
            float slope2 = LineSlope(point21, point22);
            float step1, step2;
            PointF pointRes = PointF.Empty;

            // Parallel lines, including two verticals (both +Infinity), have no single crossing
            // and return Empty.
            if (slope1 == slope2){ return PointF.Empty;}
            if (float.IsInfinity(slope1) && !float.IsInfinity(slope2))
            {
                step2 = point21.Y - point21.X * slope2;
                pointRes.X = point11.X;
                pointRes.Y = slope2 * pointRes.X + step2;
            }
            else if (!float.IsInfinity(slope1) && float.IsInfinity(slope2))
            {
                step1 = point11.Y - point11.X * slope1;
                pointRes.X = point21.X;
                pointRes.Y = slope1 * pointRes.X + step1; ;
            }
            else
            {
                if (float.IsInfinity(slope1) || float.IsInfinity(slope2))
                {
                    return PointF.Empty;
                }
                step1 = point11.Y - point11.X * slope1;
                step2 = point21.Y - point21.X * slope2;
                // x = (b2 - b1)/(k1 - k2): y = x and y = -x + 4 give x = 4/2 = 2, y = 2.
                pointRes.X = -(step1 - step2) / (slope1 - slope2);
                pointRes.Y = slope1 * pointRes.X + step1;
            }
            // A real crossing at the origin would equal PointF.Empty, the "no crossing" value, so
            // it is returned as (0.1, 0.1).
            if (pointRes.IsEmpty)
            {
                pointRes.X = 0.1f;
                pointRes.Y = 0.1f;
            }
            return pointRes;            
        }
        /// <summary>
        /// Parameters are both slopes, then both steps; a vertical line's step must be its X, which
        /// becomes the crossing's X. Results follow the same Empty and (0.1, 0.1) rules as the
        /// point overload.
        /// </summary>
        public static PointF TwoLineIntersectPoint(float slope1, float slope2, float step1, float step2)
        {            
            PointF pointRes = PointF.Empty;

            if (slope1 == slope2) { return PointF.Empty; }
            if (float.IsInfinity(slope1) && !float.IsInfinity(slope2))
            {
                pointRes.X = step1;
                pointRes.Y = slope2 * pointRes.X + step2;
            }
            else if (!float.IsInfinity(slope1) && float.IsInfinity(slope2))
            {                
                pointRes.X = step2;
                pointRes.Y = slope1 * pointRes.X + step1; ;
            }
            else
            {
                if (float.IsInfinity(slope1) || float.IsInfinity(slope2))
                {
                    return PointF.Empty;
                }                
                pointRes.X = -(step1 - step2) / (slope1 - slope2);
                pointRes.Y = slope1 * pointRes.X + step1;
            }
            if (pointRes.IsEmpty)
            {
                pointRes.X = 0.1f;
                pointRes.Y = 0.1f;
            }
            return pointRes;
        }

        /// <summary>
        /// Cross product (p1 - p0) × (p2 - p0): zero when the three points are collinear, and its
        /// sign tells on which side of line p0–p1 the point p2 lies.
        /// </summary>
        private static float multiply(PointF p1, PointF p2, PointF p0)
        {
            return ((p1.X - p0.X) * (p2.Y - p0.Y) - (p2.X - p0.X) * (p1.Y - p0.Y));
        }
        /// <summary>
        /// Bounded-segment test: the bounding boxes must overlap, and each segment's endpoints must
        /// lie on opposite sides of the other's line. The &gt;= comparisons count touching at an
        /// endpoint or a collinear overlap as crossing.
        /// </summary>
        private static bool intersect(PointF point11, PointF point12, PointF point21, PointF point22)
        {
            return (Math.Max(point11.X, point12.X) >= Math.Min(point21.X, point22.X) &&
                    Math.Max(point21.X, point22.X) >= Math.Min(point11.X, point12.X) &&
                    Math.Max(point11.Y, point12.Y) >= Math.Min(point21.Y, point22.Y) &&
                    Math.Max(point21.Y, point22.Y) >= Math.Min(point11.Y, point12.Y) &&
                    multiply(point21, point12, point11) * multiply(point12, point22, point11) >= 0 &&
                    multiply(point11, point22, point21) * multiply(point22, point12, point21) >= 0);
        }

        /// <summary>
        /// Crossing of two bounded segments, rounded to whole pixels. Collinear overlapping
        /// segments pass the test, but TwoLineIntersectPoint then returns Empty for equal slopes.
        /// </summary>
        public static PointF TwoLimitLineIntersectPoint(PointF point11, PointF point12, PointF point21, PointF point22)
        {
            if (intersect(point11, point12, point21, point22))
            {
                PointF pointInter = TwoLineIntersectPoint(point11, point12, point21, point22);
                // A crossing that rounds to the origin keeps the (0.1, 0.1) mark, so that it is
                // not taken for "no crossing".
                if (!pointInter.IsEmpty && Convert.ToInt32(pointInter.X) == 0 && Convert.ToInt32(pointInter.Y) == 0)
                {
                    return new PointF(0.1f, 0.1f);
                }
                // Convert.ToInt32 rounds to the nearest integer with ties to even (2.5 gives 2),
                // and it throws OverflowException for NaN or values beyond Int32.
                pointInter.X = Convert.ToInt32(pointInter.X);
                pointInter.Y = Convert.ToInt32(pointInter.Y);
                return pointInter;
            }
            return PointF.Empty;
        }
        //求有线与线段的交点
        public static PointF LineAndLimitLineIntersectPoint(PointF pointNormal1, PointF pointNormal2, PointF pointLimit1, PointF pointLimit2)
        {
            // Crosses the infinite line through pointNormal1–pointNormal2 with the bounded segment
            // pointLimit1–pointLimit2.
            PointF pointInter = TwoLineIntersectPoint(pointNormal1, pointNormal2, pointLimit1, pointLimit2);
            //对坐标取整
            pointInter.X = Convert.ToInt32(pointInter.X);
            // The crossing is rounded before the box test, so one up to half a unit past the
            // segment still passes: for a segment spanning X 0..10, a crossing at X 10.4 rounds to
            // 10 and is kept.
            pointInter.Y = Convert.ToInt32(pointInter.Y);
            //如果交点位于两个点的两个端点，说明不相交            
            if (pointInter.X > Math.Max(pointLimit1.X, pointLimit2.X)
                || pointInter.X < Math.Min(pointLimit1.X, pointLimit2.X)
                || pointInter.Y > Math.Max(pointLimit1.Y, pointLimit2.Y)
                || pointInter.Y < Math.Min(pointLimit1.Y, pointLimit2.Y))
            {
                return PointF.Empty;
            }
            return pointInter;
        }
        public static PointF LineAndLimitLineIntersectPoint(float normalSlope, float normalStep, PointF pointLimit1, PointF pointLimit2)
        {
            //计算出两条线的斜率
            float slopeLimit = LineSlope(pointLimit1, pointLimit2);

            // CalLineStep gives +Infinity for a vertical segment; the slope-and-step overload of
            // TwoLineIntersectPoint expects that line's X instead.
            float stepLimit = CalLineStep(slopeLimit, pointLimit1);
            if (float.IsInfinity(stepLimit))
            {
                stepLimit = pointLimit1.X;
            }
            PointF pointInter = TwoLineIntersectPoint(normalSlope, slopeLimit, normalStep, stepLimit);
            //对坐标取整
            pointInter.X = Convert.ToInt32(pointInter.X);
            pointInter.Y = Convert.ToInt32(pointInter.Y);
            //如果交点位于两个点的两个端点，说明不相交            
            if (pointInter.X > Math.Max(pointLimit1.X, pointLimit2.X)
                || pointInter.X < Math.Min(pointLimit1.X, pointLimit2.X)
                || pointInter.Y > Math.Max(pointLimit1.Y, pointLimit2.Y)
                || pointInter.Y < Math.Min(pointLimit1.Y, pointLimit2.Y))
            {
                return PointF.Empty;
            }
            return pointInter;
        }
        //求通过三点构成的三角形的面积
        public static float AreaOfTriangle(Point point1, Point point2, Point point3)
        {
            // Half of base times height, with base point1–point2 and height the distance of point3
            // to that line; (0,0),(4,0),(0,3) give 3 · 4 / 2 = 6. The result is never negative.
            float distance = DistanceOfPointToLine(point1, point2, point3);
            float distance1 = TwoPointDistance(point1, point2);
            return distance * distance1 / 2;
        }
        //求多边形的重心,传入的是按照顺序距离的坐标值
        public static PointF BaryCenterOfPolygon(PointF[] points)
        {
            // Centroid of the polygon whose vertices are given in order around the outline, with
            // the last joined back to the first. One point returns itself and two return their
            // midpoint.
            PointF point = PointF.Empty;
            if (points == null)
            {
                return PointF.Empty;
            }
            if (points.Length == 0)
            {
                return PointF.Empty;
            }
            if (points.Length == 1)
            {
                return points[0];
            }
            if (points.Length == 2)
            {
                return CenterPoint(points[0], points[1]);
            }
            // Signed shoelace area; its sign cancels against the signed terms below, so either
            // vertex order gives the same centroid.
            float area = AreaOfPolygon(points);
            point.X = 0;
            point.Y = 0;
            for (int i = 0; i < points.Length; i++)
            {
                if (i + 1 < points.Length)
                {
                    // Each edge adds (xi + xi+1) times the signed area of the triangle it forms
                    // with the origin, the centroid formula Σ(xi + xi+1)·cross / (6A) with the 1/2
                    // already in that area.
                    point.X += (points[i].X + points[i + 1].X) * DirectionAreaRefCenterPoint(points[i], points[i + 1]);
                    point.Y += (points[i].Y + points[i + 1].Y) * DirectionAreaRefCenterPoint(points[i], points[i + 1]);

                }
                else
                {
                    point.X += (points[i].X + points[0].X) * DirectionAreaRefCenterPoint(points[i], points[0]);
                    point.Y += (points[i].Y + points[0].Y) * DirectionAreaRefCenterPoint(points[i], points[0]);
                }
            }
            // Square (0,0),(2,0),(2,2),(0,2): area 4, X sum 12, so X = 12 / 12 = 1. Collinear
            // vertices give zero area, and float division then yields Infinity or NaN.
            point.X = point.X / (3 * area);
            point.Y = point.Y / (3 * area);
            return point;

        }
        //求通过相邻的两个顶点顺序与原点形成三角形的有向面积
        private static float DirectionAreaRefCenterPoint(PointF point1, PointF point2)
        {
            // Signed area of the triangle origin–point1–point2; the sign follows the order of the
            // two points.
            return (point1.X * point2.Y - point2.X * point1.Y) / 2;
        }
        //求多边形的面积
        public static float AreaOfPolygon(PointF[] points)
        {
            // Shoelace sum of signed edge triangles, left signed: the square above gives 4 in one
            // order and -4 reversed. An empty array gives 0.
            float areaCount = 0;
            for (int i = 0; i < points.Length; i++)
            {
                if (i + 1 < points.Length)
                {
                    areaCount += (DirectionAreaRefCenterPoint(points[i], points[i + 1]));
                }
                else
                {
                    areaCount += (DirectionAreaRefCenterPoint(points[i], points[0]));
                }
            }
            return areaCount;
        }
        public static List<PointF> IntersectionInPath(GraphicsPath path1, GraphicsPath path2)
        {
            // Flatten alters the path it runs on, so it works on clones and the caller's paths
            // stay unchanged.
            GraphicsPath path11 = (GraphicsPath)path1.Clone();
            GraphicsPath path22 = (GraphicsPath)path2.Clone();
            path11.Flatten(); path22.Flatten();//将曲线离散化

            PointF pointA = PointF.Empty, pointB = PointF.Empty;
            PointF pointC = PointF.Empty, pointD = PointF.Empty;
            PointF pointE = PointF.Empty;
            List<PointF> pointLst = new List<PointF>();
            for (int i = 0; i < path11.PointCount; i++)
            {
                //取得直线1上的一个离散点
                pointA = path11.PathPoints[i];
                // At the last point, a type byte above CloseSubpath (0x80) carries the close flag,
                // so a closing edge back to the first point is tested. An open path stops here
                // instead.
                if (i == path11.PointCount - 1 && path11.PathTypes[path11.PointCount - 1] > (byte)PathPointType.CloseSubpath)
                {
                    pointB = path11.PathPoints[0];
                }
                else if (i == path11.PointCount - 1 && path11.PathTypes[path11.PointCount - 1] <= (byte)PathPointType.CloseSubpath)
                {
                    break;
                }
                else
                {
                    pointB = path11.PathPoints[i + 1];
                }
                for (int j = 0; j < path22.PointCount; j++)
                { 
                    //取得折线上的一个离散点
                    pointC = path22.PathPoints[j];
                    if (j == path22.PointCount - 1 && path22.PathTypes[path22.PointCount - 1] > (byte)PathPointType.CloseSubpath)
                    {
                        pointD = path22.PathPoints[0];
                    }
                    else if (j == path22.PointCount - 1 && path22.PathTypes[path22.PointCount - 1] <= (byte)PathPointType.CloseSubpath)
                    {
                        break;
                    }
                    else
                    {
                        pointD = path22.PathPoints[j + 1];
                    }                                 
                    //验证两个直线是否相交                  
                    pointE = GeometryTool.TwoLimitLineIntersectPoint(pointA, pointB, pointC, pointD);
                    // Every crossing of every segment pair is kept with no removal of repeats, so
                    // a crossing at a shared vertex can appear once for each segment meeting
                    // there.
                    if (!pointE.IsEmpty)
                    {
                        pointLst.Add(pointE);
                    }               
                    
                }
            }
            return pointLst;
        }

        /// <summary>
        /// 求直线和多边形相交的点
        /// </summary>
        /// <param name="path"></param>
        /// <param name="slope"></param>
        /// <param name="step"></param>
        /// <returns></returns>
        public static List<PointF> IntersectionInPath(GraphicsPath path, float slope, float step)
        {
            // Flattens a clone of the path and tests the infinite line y = slope·x + step (x =
            // step when vertical) against each segment, closing the figure as in the two-path
            // overload.
            GraphicsPath path11 = (GraphicsPath)path.Clone();
            path11.Flatten();//将曲线离散化

            PointF pointA = PointF.Empty, pointB = PointF.Empty;
            PointF pointE = PointF.Empty;
            List<PointF> pointLst = new List<PointF>();
            for (int i = 0; i < path11.PointCount; i++)
            {
                //取得直线1上的一个离散点
                pointA = path11.PathPoints[i];
                if (i == path11.PointCount - 1 && path11.PathTypes[path11.PointCount - 1] > (byte)PathPointType.CloseSubpath)
                {
                    pointB = path11.PathPoints[0];
                }
                else if (i == path11.PointCount - 1 && path11.PathTypes[path11.PointCount - 1] <= (byte)PathPointType.CloseSubpath)
                {
                    break;
                }
                else
                {
                    pointB = path11.PathPoints[i + 1];
                }

                float slopeAL = LineSlope(pointA, pointB);
                float stepAL = CalLineStep(slopeAL, pointA);
                if (float.IsInfinity(slopeAL))
                {
                    // A vertical segment's step is replaced by its X, matching the slope-and-step
                    // convention of TwoLineIntersectPoint.
                    stepAL = pointA.X;
                }
                //验证两个直线是否相交                  
                pointE = GeometryTool.TwoLineIntersectPoint(slope, slopeAL, step, stepAL);
                // The crossing and the segment ends are rounded to whole units for the box test
                // only, giving half a unit of tolerance. The unrounded crossing is what gets
                // added.
                PointF pointE11 = PointF.Empty;
                pointE11.X = (float)Math.Round(pointE.X,0);
                pointE11.Y = (float)Math.Round(pointE.Y,0);

                PointF pointA11 = PointF.Empty;
                pointA11.X = (float)Math.Round(pointA.X,0);
                pointA11.Y = (float)Math.Round(pointA.Y,0);
                PointF pointB11 = PointF.Empty;
                pointB11.X = (float)Math.Round(pointB.X,0);
                pointB11.Y = (float)Math.Round(pointB.Y,0);

                // !IsEmpty drops segments parallel to the line, where TwoLineIntersectPoint
                // returns Empty.
                if (!pointE.IsEmpty
                    && (pointE11.X <= Math.Max(pointA11.X, pointB11.X))
                    && pointE11.X >= Math.Min(pointA11.X, pointB11.X)
                    && pointE11.Y <= Math.Max(pointA11.Y, pointB11.Y)
                    && pointE11.Y >= Math.Min(pointA11.Y, pointB11.Y))
                {
                    pointLst.Add(pointE); 
                } 
            }
            return pointLst;
        }
        public static bool IfPointAtLine(PointF line1,PointF line2,PointF pointNow)
        {
            // Only the tested point is rounded to whole units for the box check; the segment's own
            // ends stay unrounded.
            PointF pointTest = PointF.Empty;
            pointTest.X = (float)Math.Round(pointNow.X, 0);
            pointTest.Y = (float)Math.Round(pointNow.Y, 0);

            if (pointTest.X > Math.Max(line1.X, line2.X)
                || pointTest.X < Math.Min(line1.X, line2.X)
                || pointTest.Y > Math.Max(line1.Y, line2.Y)
                || pointTest.Y < Math.Min(line1.Y, line2.Y))
            {
                return false;
            }
            float slopeAL = LineSlope(line1, line2);
            if (float.IsInfinity(slopeAL))
            { 
                // A vertical segment demands an exact match of the unrounded X.
                if (pointNow.X == line1.X)
                {
                    return true;
                }
                return false;
            }
            float stepAL = 0;
            stepAL = line1.Y - slopeAL  * line1.X;
            // The vertical gap between the point and the line must round to 0, i.e. be within
            // about half a unit. For line (0,0)–(10,10), the point (5, 5.4) leaves -0.4 and counts
            // as on the line.
            if (Convert.ToInt32(slopeAL * pointNow.X + stepAL - pointNow.Y) == 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 计算出直线与X轴正方向相交的角度
        /// </summary>
        /// <param name="slope"></param>
        /// <returns></returns>
        public static float CalPosAngle(float slope)
        {
            // Direction angle of a line in degrees, in [0, 180). Any infinite slope gives 90, and
            // negative slopes fold to 180 minus their acute angle, so slope -1 gives 135.
            float angle = 0;
            if (float.IsInfinity(slope))
            {
                return 90;
            }
            if (slope < 0)
            {
                angle = (float)(180 - Math.Atan(Math.Abs(slope)) * 180 / Math.PI);
            }
            else
            {
                angle = (float)(Math.Atan(slope) * 180 / Math.PI);
            }
            return angle;
        }
        public static float CalPosSlope(float angle)
        {
            // Inverse of CalPosAngle: odd multiples of 90 give +Infinity, multiples of 180 give 0,
            // and others give the tangent, so 135 gives about -1.
            if (angle % 90 == 0 && angle % 180 != 0)
            {
                return float.PositiveInfinity;
            }
            else if(angle %180 == 0)
            {
                return 0;
            }
            return (float)(Math.Tan(angle * Math.PI / 180));
        }
        public static float CalLineStep(float slope, PointF point)
        {
            // Vertical lines have no intercept and return +Infinity. Callers that need a step then
            // substitute the line's X.
            if (float.IsInfinity(slope))
            {
                return float.PositiveInfinity;
            }
            return PrecisionControl(point.Y - point.X * slope);
        }
        public static PointF EqualdistancePointAfterRotateAngle(PointF rotatepoint,PointF refpoint,float angle)
        {
            // AddLine stores exactly two points, so PathPoints[1] is refpoint after rotating by
            // angle degrees about rotatepoint; its distance to rotatepoint is unchanged.
            GraphicsPath path = new GraphicsPath();
            path.AddLine(rotatepoint, refpoint);
            Matrix trans = new Matrix();
            trans.RotateAt(angle, rotatepoint);
            path.Transform(trans);
            return path.PathPoints[1];             
        }

        /// <summary>
        /// 求当前点指向另外两个点的夹角角平分线的斜率
        /// </summary>
        /// <param name="pointAngle">当前点</param>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <returns></returns>
        public static float SlopeOfAngleBisector(PointF pointAngle,PointF point1,PointF point2) 
        {
            // Both ray directions are folded into [0, 180) by CalPosAngle and averaged, then
            // turned back into a slope. Rays of slope 0 and +Infinity give (0 + 90) / 2 = 45, a
            // slope of about 1.
            float slope1 = LineSlope(pointAngle, point1);
            float slope2 = LineSlope(pointAngle, point2);
            float angle1 = CalPosAngle(slope1);
            float angle2 = CalPosAngle(slope2);
            if (angle1 == angle2)
            {
                return slope1;
            }
            if (float.IsInfinity(angle1) && float.IsInfinity(slope2))
            {
                return slope1;
            }
            return CalPosSlope((angle1 + angle2) / 2);
        }

        public static PointF CenterOfTriangle(PointF[] points)
        {
            if (points.Length != 3)
            {
                return PointF.Empty;
            }
            // Incentre: each vertex weighted by the length of the opposite side. (0,0),(4,0),(0,3)
            // give weights 5, 3 and 4 over a perimeter of 12, so the incentre is (1, 1).
            float distance1 = TwoPointDistance(points[0], points[1]);
            float distance2 = TwoPointDistance(points[1], points[2]);
            float distance3 = TwoPointDistance(points[2], points[0]);
            PointF center = PointF.Empty;
            center.X = (distance1 * points[2].X + distance2 * points[0].X + distance3 * points[1].X) / (distance1 + distance2 + distance3);
            center.Y = (distance1 * points[2].Y + distance2 * points[0].Y + distance3 * points[1].Y) / (distance1 + distance2 + distance3);
            return center;
        }

        public static List<PointF> SplitOfLine(PointF point1, PointF point2, int splitNum)
        {
            // Returns splitNum - 1 points that cut segment point1–point2 into equal parts, or null
            // when splitNum is below 2.
            if (splitNum < 2)
            {
                return null;
            }
            float slope = LineSlope(point1, point2);
            float step = CalLineStep(slope, point2);
            List<PointF> pointRes = new List<PointF>();
            // Vertical segment: the same construction uses points spaced 10 apart horizontally
            // from point1.
            if (float.IsInfinity(step))
            {
                step = point1.X;
                float slopex = LineSlope(point2, new PointF(point1.X + 10*splitNum, point1.Y));
                for (int i = 1; i < splitNum; i++)
                {
                    float nv = CalLineStep(slopex, new PointF(point1.X + 10 * i, point1.Y));                    
                    pointRes.Add(TwoLineIntersectPoint(slope, slopex, step, nv));
                }
                return pointRes;
            }
            // Parallel lines pass through (point1.X, point1.Y + 10·i); the line for i = splitNum
            // meets point2, so equal spacing carries over to the segment. For (0,0)–(4,4) with 2
            // parts, the slope is -4, line i = 1 is y = -4x + 10, and it meets y = x at (2, 2).
            float slopey = LineSlope(point2, new PointF(point1.X, point1.Y + 10 * splitNum));
            for (int i = 1; i < splitNum; i++)
            {
                float nv = CalLineStep(slopey, new PointF(point1.X, point1.Y + 10 * i));
                pointRes.Add(TwoLineIntersectPoint(slope,slopey,step, nv));
            }
            return pointRes;
        }
        /// <summary>
        /// 求曲线上某点的斜率
        /// </summary>
        /// <param name="path"></param>
        /// <param name="pointNow"></param>
        /// <param name="closeWidth"></param>
        /// <returns></returns>
        public static float TangentSlopeCloseTo(GraphicsPath path, PointF pointNow, float closeWidth)
        {
            // Approximates the tangent slope near pointNow as the chord between the first two
            // crossings of the path with a circle of radius closeWidth around it. With fewer than
            // two crossings it returns 0, the same value a horizontal tangent gives.
            GraphicsPath pathIn = new GraphicsPath();
            pathIn.AddEllipse(pointNow.X - closeWidth, pointNow.Y - closeWidth
                , closeWidth * 2, closeWidth * 2);

            List<PointF> res = IntersectionInPath(pathIn, path);
            if (res.Count <2)
            {
                return 0;
            } 
            return LineSlope(res[0], res[1]);
            
        }

        /// <summary>
        /// 计算出直线与圆相交的两个点
        /// </summary>
        /// <param name="lineSlope"></param>
        /// <param name="lineStep"></param>
        /// <param name="radius"></param>
        /// <param name="center"></param>
        /// <returns></returns>
        public static PointF[] IntersectInLineAndRound(float lineSlope, float lineStep, float radius, PointF center)
        {
            // A distance equal to the radius, a touching line, also returns null.
            float DisTestLineRound = DistanceOfPointToLine(lineSlope, lineStep, center);
            if (DisTestLineRound >= radius)
            {
                return null;
            }
            PointF[] pointRes = new PointF[2];
            if (float.IsInfinity(lineSlope))
            {
                pointRes[0].X = lineStep;
                pointRes[1].X = lineStep;

                // Vertical line x = step: y = cy ± √(r² - (step - cx)²).
                pointRes[0].Y = (float)Math.Sqrt(radius * radius - Math.Pow((lineStep - center.X), 2)) + center.Y;
                pointRes[1].Y = (float)(-Math.Sqrt(radius * radius - Math.Pow((lineStep - center.X), 2)))+ center.Y;
            }
            else
            { 
                // Substituting y = kx + b into (x - cx)² + (y - cy)² = r² gives this quadratic in
                // x. With k = 0, b = 0, r = 5 and centre (0,0): a = 1, b = 0, c = -25, roots ±5,
                // so (5,0) and (-5,0).
                float a = 1 + lineSlope * lineSlope;
                float b = -2 * center.X + 2 * lineSlope * lineStep - 2 * lineSlope * center.Y;
                float c = -2 * lineStep * center.Y + center.Y * center.Y + lineStep * lineStep
                    + center.X * center.X - radius * radius;
                float[] res = MathTool.QuadraticEquation(a, b, c);
                if (res == null)
                {
                    return null;
                }
                pointRes[0].X = res[0];
                pointRes[1].X = res[1];
                pointRes[0].Y = lineSlope * pointRes[0].X + lineStep;
                pointRes[1].Y = lineSlope * pointRes[1].X + lineStep;
            }
            return pointRes;
        }

        //角度类型
        public static TriangleType AngleType(PointF pointTop, PointF point1, PointF point2)
        {
            // Classifies the angle at pointTop by comparing the opposite side squared with the sum
            // of the other two squared. Line is returned when pointTop lies on the segment
            // point1–point2.
            if (IfPointAtLine(point1, point2, pointTop))
            {
                return TriangleType.Line;
            }
            float distance1 = TwoPointDistance(pointTop, point1);
            float distance2 = TwoPointDistance(pointTop, point2);
            float distance3 = TwoPointDistance(point1, point2);
            // Exact float equality: the top (0,0) with points (3,0) and (0,4) gives 25 = 9 + 16,
            // so Right. Sides whose squares differ by rounding fall to Shape or Obtuse.
            if (distance3 * distance3 == (distance1 * distance1 + distance2 * distance2))
            {
                return TriangleType.Right;
            }
            if (distance3 * distance3 < (distance1 * distance1 + distance2 * distance2))
            {
                return TriangleType.Shape;
            }
            return TriangleType.Obtuse;
        }


        public static KnaggyType ConfirmKnaggy(GraphicsPath path,PointF point)
        {
            // A three-point path is judged by whether its third point lies on the segment of the
            // first two, and the given point is not used.
            if (path.PointCount == 3)
            {
                if (IfPointAtLine(path.PathPoints[0], path.PathPoints[1], path.PathPoints[2]))
                {
                    return KnaggyType.Line;
                }
                else
                {
                    return KnaggyType.Salient;
                }
            }
            if (path.PointCount < 4)
            {
                return KnaggyType.Error;
            }
            List<PointF> pointList = new List<PointF>();
            bool IfFind = false;
            for (int i = 0; i < path.PointCount; i++)
            {
                // Every point exactly equal to the vertex is dropped, so repeated copies of it are
                // all removed.
                if (path.PathPoints[i] == point)
                {
                    IfFind = true;
                    continue;
                }
                else
                {
                    pointList.Add(path.PathPoints[i]);
                }
            }
            // Without the vertex, fewer than three points (a repeated vertex, as at a pie's centre)
            // make no polygon to test against.
            if (!IfFind || pointList.Count < 3)
            {
                return KnaggyType.Error;
            }
            GraphicsPath pathRes = new GraphicsPath();
            pathRes.AddPolygon(pointList.ToArray());
            Pen penDraw = new Pen(Color.White, 1);
            // The polygon without the vertex is tested: a vertex on its outline, within the
            // 1-pixel pen, lies on a straight run.
            if (pathRes.IsOutlineVisible(point, penDraw))
            {
                return KnaggyType.Line;
            }
            // Removing a concave vertex grows the polygon over it, so the vertex falls inside and
            // is a Nook. Removing a convex one cuts off its corner, leaving the vertex outside,
            // which is Salient.
            if (pathRes.IsVisible(point))
            {
                return KnaggyType.Nook;
            }
            return KnaggyType.Salient;
        }
        //计算出相对于起始位置的顺时针旋转的起始角度
        public static float DeasilStartAngle(PointF center, PointF pointAt)
        {
            // Angle of pointAt around center measured clockwise from +X on a y-down screen, as
            // GDI+ arcs use. Down-right points keep their CalPosAngle value, and horizontal or
            // vertical rays get 0, 180, 90 or 270.
            float angle = CalPosAngle(LineSlope(center, pointAt));
            if (pointAt.X < center.X && pointAt.Y < center.Y)
            {
                // Up-left, (-1,-1) from center: slope 1 gives 45, plus 180 makes 225.
                angle = angle + 180;
            }
            else if (pointAt.X > center.X && pointAt.Y < center.Y)
            {
                // Up-right, (1,-1): slope -1 gives 135, minus 180 makes -45. This quadrant yields
                // values in (-90, 0) instead of the equal angles above 270.
                angle = angle - 180;
            }
            else if (pointAt.X < center.X && pointAt.Y > center.Y)
            {
                // Below and to the left of the centre the angle stands as it is.
            }
            else if (angle % 180 == 0)
            {
                if (pointAt.X < center.X)
                {
                    angle = 180;
                }
                else
                {
                    angle = 0;
                }
            }
            else if (angle % 90 == 0 && angle % 180 != 0)
            {
                if (pointAt.Y < center.Y)
                {
                    angle = 270;
                }
                else
                {
                    angle = 90;
                }
            }
            return angle;
        }
        //计算出顺时针旋转的角度
        public static float DeasilIncludedAngle(PointF center,PointF point1
            ,PointF point2,out float startAngle,out PointF pointUse)
        {
            pointUse = PointF.Empty;
            // A positive cross product means point2 lies clockwise from point1 around center on a
            // y-down screen, so a clockwise sweep starts at point1.
            if (multiply(point1, point2, center) > 0)
            {
                pointUse = point1;
            }
            else
            {
                pointUse = point2;
            }
            startAngle = DeasilStartAngle(center, pointUse);
            
            // A signed acute angle between the two lines in (-90, 90]; the obtuse check below
            // turns it into the angle at center. Center (0,0) with (1,0) and (-1,1) gives -45, and
            // that angle is obtuse, so 180 - 45 = 135.
            float angle = IncludedAngleFromFourPoints(center, point1, center, point2);
            if (GeometryTool.AngleType(center, point1, point2) == TriangleType.Obtuse )
            {
                angle = 180 - Math.Abs(angle); 
            }
            else
            {
                angle = Math.Abs(angle); 
            }
            return angle; 
        }
        //判断多边形是顺时针还是逆时针
        public static DeasilOrAnticlockwise DeasilOrAnticlockwiseOfPath(GraphicsPath path)
        {
            // Fewer than three points have no orientation and default to Deasil.
            if (path.PointCount < 3)
            {
                return DeasilOrAnticlockwise.Deasil;
            }
            PointF pointCenter = BaryCenterOfPolygon(path.PathPoints);
            // Only the first edge is tested, by the sign of its cross product about the polygon
            // centroid; positive is clockwise on a y-down screen.
            if (multiply(path.PathPoints[0], path.PathPoints[1], pointCenter) > 0)
            {
                return DeasilOrAnticlockwise.Deasil;
            }
            else
            {
                return DeasilOrAnticlockwise.Anticlochwise;
            }   
        }
        //计算出顺时针旋转的那个点
        public static PointF FindDeasilPointSalient(GraphicsPath path, PointF point1, PointF point2)
        {           
            // Returns point1 when point2 follows it clockwise about the polygon's centroid
            // (positive cross product), otherwise point2, including when the cross product is
            // zero.
            PointF pointCenter = BaryCenterOfPolygon(path.PathPoints);
            if (multiply(point1, point2, pointCenter) > 0)
            {
                return point1;
            }
            else
            {
                return point2;
            } 
        }
        //计算出逆时针旋转的那个点
        public static PointF FindDeasilPointNook(GraphicsPath path, PointF point1, PointF point2)
        {
            // Opposite choice to FindDeasilPointSalient: point1 only when the cross product about
            // the centroid is negative, point2 otherwise, including zero.
            PointF pointCenter = BaryCenterOfPolygon(path.PathPoints);
            if (multiply(point1, point2, pointCenter) < 0)
            {
                return point1;
            }
            else
            {
                return point2;
            }
        }
    }
    /// <summary>
    /// Vertex kinds from ConfirmKnaggy: Salient is convex, Nook is concave, Line is on a straight
    /// run, and Error is returned for too few points or a vertex not on the path.
    /// </summary>
    public enum KnaggyType
    {
        Salient,Nook,Line,Error
    }
    /// <summary>
    /// Results of AngleType: Shape is returned for an acute angle, and Line when the top point lies
    /// on the segment between the others.
    /// </summary>
    public enum TriangleType
    {
        Right, Shape, Obtuse, Line
    }
    //顺时针或逆时针
    public enum DeasilOrAnticlockwise
    {
        /// <summary>
        /// Deasil is clockwise as seen on a y-down screen.
        /// </summary>
        Deasil, Anticlochwise
    }
}
