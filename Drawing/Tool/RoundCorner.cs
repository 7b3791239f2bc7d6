/*
 * Replaces one sharp vertex of a drawn path with a circular arc or a straight cut, editing the
 * GraphicsPath objects held in the shared drawing container in place. CornerOne and CornerAll take
 * a pointer position, and CornerOneInner turns it into a target path. CornerInPath picks the
 * vertex nearest the pointer, finds its straight neighbours and may reverse the path's direction.
 * It then hands off to DealRound or DealBevel according to CornerType; these build a replacement
 * path that is written back into the container. CornerValue sets the arc radius or the cut
 * distance, and a save point goes to the monitor only after a corner actually changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using BeldeMex.Message;
using BeldeMex.Mathematics;
using BeldeMex.Model;

namespace BeldeMex.Drawing.Tool {
    /// <summary>
    /// Holds the drawing environment, the pick pen and the two corner settings; each instance
    /// creates its own monitor, so save points from separate instances go to separate monitors.
    /// </summary>
    public class RoundCorner {
        private DrawUseObjects _useObject;
        private Pen _selectPen;
        /// <summary>
        /// With the default Normal a request still counts as done and may reverse the path's
        /// direction, but adds no arc or cut.
        /// </summary>
        private CornerType _cornerType = CornerType.Normal;
        /// <summary>
        /// Radius of the arc for Round corners and the distance cut back along each edge for Bevel
        /// corners, in path units.
        /// </summary>
        private float _cornerValue = 10;
        private ShapeMonitorInternal _monitor;

        /// <summary>
        /// 构造倒角类
        /// </summary>
        /// <param name="useObject">绘图环境对象</param>
        /// <param name="selectPen">拾取pen</param>
        public RoundCorner(DrawUseObjects useObject, Pen selectPen) {
            _useObject = useObject;
            _selectPen = selectPen;
            _monitor = new ShapeMonitorInternal();
        }
        /// <summary>
        /// 角类型
        /// </summary>
        public CornerType CornerType {
            get {
                return _cornerType;
            }
            set {
                _cornerType = value;
            }
        }
        /// <summary>
        /// 角值
        /// </summary>
        public float CornerValue {
            get {
                return _cornerValue;
            }
            set {
                // Zero and negative values are ignored, so the value stays positive; setting -5
                // keeps the previous value, 10 by default.
                if (value > 0) {
                    _cornerValue = value;
                }
            }
        }

        /// <summary>
        /// 角处理，全部图形
        /// </summary>
        /// <param name="pointNow">当前坐标点</param>
        public void CornerAll(PointF pointNow) {
            // Set once any vertex of any hit path was changed, so the whole batch produces a
            // single save point.
            bool ifCorner = false;
            for (int i = 0; i < _useObject.Container.Paths.Count; i++) {
                if (_useObject.Container.Paths[i].Path.IsOutlineVisible(pointNow, _selectPen)) {
                    if (_useObject.Container.Paths[i].Path.PointCount > 2) {
                        // The vertices are copied first because each successful corner replaces
                        // the container's path, and later reads of the live path would return the
                        // new arc or cut points instead of the original vertices.
                        List<PointF> points = new List<PointF>();//图形顶点
                        for (int j = 0; j < _useObject.Container.Paths[i].Path.PointCount; j++) {
                            points.Add(_useObject.Container.Paths[i].Path.PathPoints[j]);
                        }
                        for (int j = 0; j < points.Count; j++) {
                            // Each vertex is fed back in as if it were a pick position, so the
                            // path actually edited is the first non-stencil path whose outline
                            // passes that vertex, which is path i unless shapes overlap there.
                            if (CornerOneInner(points[j])) {
                                ifCorner = true;
                            }
                        }
                    }
                }
            }
            if (ifCorner) {
                _monitor.DrawSavePoint("CornerAll");
            }
        }
        /// <summary>
        /// Stops at the first path that accepts a corner; paths further down the list under the
        /// same point are left alone, and a path that rejects the corner lets the search move on.
        /// </summary>
        private bool CornerOneInner(PointF pointNow) {
            //查找相应待处理图形
            for (int i = 0; i < _useObject.Container.Paths.Count; i++) {
                if (!_useObject.Container.Paths[i].IfStencil) {//非模板图形
                    if (_useObject.Container.Paths[i].Path.IsOutlineVisible(pointNow, _selectPen)) {//图形可见
                        // Two-point paths are plain segments with no corner to treat.
                        if (_useObject.Container.Paths[i].Path.PointCount > 2) {//不是直线
                            if (CornerInPath(i, pointNow)) {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 角处理，选中图形
        /// </summary>
        /// <param name="pointNow">当前坐标点</param>
        public void CornerOne(PointF pointNow) {
            if (CornerOneInner(pointNow)) {
                _monitor.DrawSavePoint("CornerOne");
            }
        }
        //路径处理成角
        private bool CornerInPath(int index, PointF pointNow) {
            //查找最近角顶点
            float min = -1;//最小距离
            // Linear search for the vertex nearest the pointer; the -1 value of min marks the
            // first pass, and because the comparison is strict a tie keeps the earlier index.
            int pointIndex = -1;//引用序号
            for (int i = 0; i < _useObject.Container.Paths[index].Path.PointCount; i++) {
                if (min == -1) {
                    min = GeometryTool.TwoPointDistance(pointNow, _useObject.Container.Paths[index].Path.PathPoints[i]);
                    pointIndex = i;
                } else {
                    if (min > GeometryTool.TwoPointDistance(pointNow, _useObject.Container.Paths[index].Path.PathPoints[i])) {
                        min = GeometryTool.TwoPointDistance(pointNow, _useObject.Container.Paths[index].Path.PathPoints[i]);
                        pointIndex = i;
                    }
                }
            }
            // PathTypes value 3 marks a Bezier point and 131 (0x83) is a Bezier point that also
            // closes the figure; a curve vertex has no straight corner, so it is left alone.
            if (_useObject.Container.Paths[index].Path.PathTypes[pointIndex] == (byte)PathPointType.Bezier3 ||
                _useObject.Container.Paths[index].Path.PathTypes[pointIndex] == (byte)(PathPointType.Bezier3 | PathPointType.CloseSubpath)) {
                return false;
            }

            //三角形，返回倒角播放路径
            int limitLeft = pointIndex - 1;
            int limitRight = pointIndex + 1;
            for (; limitLeft != pointIndex; limitLeft--) {
                if (limitLeft == -1) {
                    limitLeft = _useObject.Container.Paths[index].Path.PointCount - 1;
                }
                if (_useObject.Container.Paths[index].Path.PathPoints[limitLeft] != _useObject.Container.Paths[index].Path.PathPoints[pointIndex] &&
                    (_useObject.Container.Paths[index].Path.PathTypes[limitLeft] == (byte)PathPointType.Line ||
                    _useObject.Container.Paths[index].Path.PathTypes[limitLeft] == (byte)(PathPointType.Line | PathPointType.CloseSubpath) ||
                        (_useObject.Container.Paths[index].Path.PathTypes[limitLeft] == (byte)PathPointType.Start &&
                        _useObject.Container.Paths[index].Path.PathTypes[limitLeft + 1] == (byte)PathPointType.Line))) {
                    break;
                }
            }
            // Coming all the way round to the vertex means no usable neighbour exists on that
            // side.
            if (limitLeft == pointIndex) {
                return false;
            }
            // Mirror walk forwards, wrapping from PointCount to 0; in the same square with
            // pointIndex 3 it lands on index 0, a start point followed by a line.
            for (; limitRight != pointIndex; limitRight++) {
                if (limitRight == _useObject.Container.Paths[index].Path.PointCount) {
                    limitRight = 0;
                }
                if (_useObject.Container.Paths[index].Path.PathPoints[limitRight] != _useObject.Container.Paths[index].Path.PathPoints[pointIndex] &&
                    (_useObject.Container.Paths[index].Path.PathTypes[limitRight] == (byte)PathPointType.Line ||
                    _useObject.Container.Paths[index].Path.PathTypes[limitRight] == (byte)(PathPointType.Line | PathPointType.CloseSubpath) ||
                        (_useObject.Container.Paths[index].Path.PathTypes[limitRight] == (byte)PathPointType.Start &&
                        _useObject.Container.Paths[index].Path.PathTypes[limitRight + 1] == (byte)PathPointType.Line))) {
                    break;
                }
            }
            if (limitRight == pointIndex) {
                return false;
            }
            PointF pointFind = _useObject.Container.Paths[index].Path.PathPoints[pointIndex];
            PointF pointLast = _useObject.Container.Paths[index].Path.PathPoints[limitLeft];
            PointF pointNext = _useObject.Container.Paths[index].Path.PathPoints[limitRight];
            // Convexity is judged on a polygon made of the vertices only, so arcs from earlier
            // corners do not disturb the test.
            GraphicsPath beforePath = FindOriginalPath(_useObject.Container.Paths[index].Path);
            bool byPoints = true;//凸点
            if (GeometryTool.ConfirmKnaggy(beforePath, pointFind) == KnaggyType.Nook) {
                byPoints = false;
            }
            // After this step convex vertices lie on a Deasil path and concave ones on an
            // Anticlochwise path, the orientation DealBevel and DealRound rely on. The reversal
            // acts on the container's path itself and stays even if the corner is later rejected.
            DeasilOrAnticlockwise balanceWise = GeometryTool.DeasilOrAnticlockwiseOfPath(_useObject.Container.Paths[index].Path);//路径顺逆类型
            if (((balanceWise == DeasilOrAnticlockwise.Deasil && byPoints == false) ||
                (balanceWise == DeasilOrAnticlockwise.Anticlochwise && byPoints == true))) {
                _useObject.Container.Paths[index].Path.Reverse();
            }

            bool result = false;
            GraphicsPath pathReturn = new GraphicsPath();

            switch (_cornerType) {
                case CornerType.Round:
                    result = DealRound(pointFind, pointLast, pointNext, _useObject.Container.Paths[index].Path, out pathReturn);
                    break;
                case CornerType.Bevel:
                    result = DealBevel(pointFind, pointLast, pointNext, _useObject.Container.Paths[index].Path, out pathReturn);
                    break;
                case CornerType.Normal:
                    result = true;
                    pathReturn = _useObject.Container.Paths[index].Path;
                    break;
            }
            // On failure the container keeps its path, apart from any reversal already made.
            if (result) {
                _useObject.Container.Paths[index].Path = pathReturn;
            }
            return result;
        }
        //处理斜角
        private bool DealBevel(PointF pointFind, PointF pointLast, PointF pointNext, GraphicsPath path, out GraphicsPath pathReturn) {
            // Slope of each edge leaving the vertex; an infinite step is replaced by the vertex's
            // X coordinate before the intersection call.
            float lastSlope = GeometryTool.LineSlope(pointFind, pointLast);
            float lastYStep = GeometryTool.CalLineStep(lastSlope, pointFind);
            if (float.IsInfinity(lastYStep)) {
                lastYStep = pointFind.X;
            }
            float nextSlope = GeometryTool.LineSlope(pointFind, pointNext);
            float nextYStep = GeometryTool.CalLineStep(nextSlope, pointFind);
            if (float.IsInfinity(nextYStep)) {
                nextYStep = pointFind.X;
            }
            // Each edge line is cut by a circle of radius CornerValue around the vertex, and
            // IfPointAtLine keeps the point lying on the segment toward the neighbour. Vertex
            // (0,0), neighbour (20,0), CornerValue 10: of (10,0) and (-10,0), (10,0) is kept.
            PointF[] lastPoints = GeometryTool.IntersectInLineAndRound(lastSlope, lastYStep, _cornerValue, pointFind);
            PointF[] nextPoints = GeometryTool.IntersectInLineAndRound(nextSlope, nextYStep, _cornerValue, pointFind);
            PointF[] usefulInfo = new PointF[] { PointF.Empty, PointF.Empty };//第一序号是上一个边线所用交点，第二序号是下一个边线所用交点
            if (GeometryTool.IfPointAtLine(pointFind, pointLast, lastPoints[0])) {
                usefulInfo[0] = lastPoints[0];
            } else {
                usefulInfo[0] = lastPoints[1];
            }
            if (GeometryTool.IfPointAtLine(pointFind, pointNext, nextPoints[0])) {
                usefulInfo[1] = nextPoints[0];
            } else {
                usefulInfo[1] = nextPoints[1];
            }
            // Tested here on the path as passed in, which may already be reversed, rather than on
            // the vertex-only polygon.
            bool byPoints = true;//凸点
            if (GeometryTool.ConfirmKnaggy(path, pointFind) == KnaggyType.Nook) {
                byPoints = false;
            }
            PointF transit1 = PointF.Empty;
            PointF transit2 = PointF.Empty;
            // Decides which cut point comes first along the path; the other one becomes transit2,
            // and the pair replaces the vertex in that order.
            if (byPoints) {
                transit1 = GeometryTool.FindDeasilPointSalient(path, usefulInfo[0], usefulInfo[1]);
            } else {
                transit1 = GeometryTool.FindDeasilPointNook(path, usefulInfo[0], usefulInfo[1]);
            }
            if (transit1 == usefulInfo[0]) {
                transit2 = usefulInfo[1];
            } else {
                transit2 = usefulInfo[0];
            }
            List<PointF> points = new List<PointF>();
            List<byte> types = new List<byte>();
            // Every point equal to the vertex is swapped for the two cut points, including a
            // repeated copy of it elsewhere in the path.
            for (int i = 0; i < path.PointCount; i++) {
                if (path.PathPoints[i] == pointFind) {
                    // A vertex that starts the figure hands its start type on to the first cut
                    // point.
                    points.Add(transit1); types.Add(path.PathTypes[i] == (byte)PathPointType.Start ? (byte)PathPointType.Start : (byte)PathPointType.Line);
                    points.Add(transit2); types.Add((byte)PathPointType.Line);
                    // When the vertex was the final point, the close flag moves to the second cut
                    // point so the figure stays closed.
                    if (i == path.PointCount - 1) {
                        types[types.Count - 1] = (byte)(PathPointType.Line | PathPointType.CloseSubpath);
                    }
                } else {
                    points.Add(path.PathPoints[i]);
                    types.Add(path.PathTypes[i]);
                }
            }
            pathReturn = new GraphicsPath(points.ToArray(), types.ToArray());
            return true;
        }
        //处理圆角
        private bool DealRound(PointF pointFind, PointF pointLast, PointF pointNext, GraphicsPath path, out GraphicsPath pathReturn) {
            pathReturn = new GraphicsPath();
            // Temporarily holds the triangle of the vertex and its two neighbours, used only as a
            // hit region to choose the arc centre; it is reset before the real result is built.
            pathReturn.AddPolygon(new PointF[] { pointFind, pointLast, pointNext });

            bool byPoints = true;//判断是否为凸点

            //确定并获取基础路径
            GraphicsPath beforePath = FindOriginalPath(path);
            // A straight or undecidable vertex gets no arc and the method reports failure.
            KnaggyType knaggyType = GeometryTool.ConfirmKnaggy(beforePath, pointFind);
            if (knaggyType == KnaggyType.Line || knaggyType == KnaggyType.Error) {
                return false;
            }
            if (knaggyType == KnaggyType.Nook) {//凹点
                byPoints = false;
            }

            // An obtuse corner's angle is replaced by 180 minus its absolute value; half of the
            // result gives the centre distance r / sin(half). A 90-degree corner with r 10 gives
            // 10 / sin 45° ≈ 14.14, the distance from the vertex to the centre of a radius-10
            // circle touching both edges.
            float angleCenter = GeometryTool.IncludedAngleFromFourPoints(pointFind, pointLast, pointFind, pointNext);//计算角平分角
            if (GeometryTool.AngleType(pointFind, pointLast, pointNext) == TriangleType.Obtuse) {//钝角补角
                angleCenter = 180f - Math.Abs(angleCenter);
            }
            float angleThirdly = angleCenter / 2f;//三角函数计算角
            float hypotenuseNow = Math.Abs((float)(_cornerValue / Math.Sin((double)(angleThirdly * Math.PI / 180d))));//斜边当前
            float slopeCenter = GeometryTool.SlopeOfAngleBisector(pointFind, pointLast, pointNext);//角平分线斜率
            float yStepCenter = GeometryTool.CalLineStep(slopeCenter, pointFind);//角平分线起始点至算线平分y轴交点

            //计算与角平分圆交点
            PointF[] intersectPoints = GeometryTool.IntersectInLineAndRound(slopeCenter, yStepCenter, hypotenuseNow, pointFind);
            if (intersectPoints == null) {//无交点
                return false;
            }

            //根据交点类型获取角平分圆中心点
            PointF pointIntersect = PointF.Empty;
            // The candidate inside the triangle is taken as the centre. If neither lies inside,
            // the line at 90 degrees to the computed bisector is tried the same way, and failure
            // there rejects the corner. Convex and concave vertices follow the same steps.
            if (byPoints) {
                if (pathReturn.IsVisible(intersectPoints[0])) {
                    pointIntersect = intersectPoints[0];
                } else if (pathReturn.IsVisible(intersectPoints[1])) {
                    pointIntersect = intersectPoints[1];
                } else {
                    slopeCenter = GeometryTool.CalPosSlope(GeometryTool.CalPosAngle(slopeCenter) + 90f);
                    yStepCenter = GeometryTool.CalLineStep(slopeCenter, pointFind);
                    intersectPoints = null;
                    intersectPoints = GeometryTool.IntersectInLineAndRound(slopeCenter, yStepCenter, hypotenuseNow, pointFind);
                    if (intersectPoints == null) {
                        return false;
                    }

                    if (pathReturn.IsVisible(intersectPoints[0])) {
                        pointIntersect = intersectPoints[0];
                    } else if (pathReturn.IsVisible(intersectPoints[1])) {
                        pointIntersect = intersectPoints[1];
                    } else {
                        return false;
                    }
                }
            } else {
                if (pathReturn.IsVisible(intersectPoints[0])) {
                    pointIntersect = intersectPoints[0];
                } else if (pathReturn.IsVisible(intersectPoints[1])) {
                    pointIntersect = intersectPoints[1];
                } else {
                    slopeCenter = GeometryTool.CalPosSlope(GeometryTool.CalPosAngle(slopeCenter) + 90f);
                    yStepCenter = GeometryTool.CalLineStep(slopeCenter, pointFind);
                    intersectPoints = null;
                    intersectPoints = GeometryTool.IntersectInLineAndRound(slopeCenter, yStepCenter, hypotenuseNow, pointFind);
                    if (intersectPoints == null) {
                        return false;
                    }
                    if (pathReturn.IsVisible(intersectPoints[0])) {
                        pointIntersect = intersectPoints[0];
                    } else if (pathReturn.IsVisible(intersectPoints[1])) {
                        pointIntersect = intersectPoints[1];
                    } else {
                        return false;
                    }
                }
            }
            pathReturn.Reset();//清空类内存
            //获取垂线基础参数
            float lastSlope = GeometryTool.UprightnessSlope(pointFind, pointLast);
            float lastYStep = GeometryTool.CalLineStep(lastSlope, pointIntersect);
            if (float.IsInfinity(lastYStep)) {
                lastYStep = pointIntersect.X;
            }
            float nextSlope = GeometryTool.UprightnessSlope(pointFind, pointNext);
            float nextYStep = GeometryTool.CalLineStep(nextSlope, pointIntersect);
            if (float.IsInfinity(nextYStep)) {
                nextYStep = pointIntersect.X;
            }
            PointF lastIntersectPoint = GeometryTool.LineAndLimitLineIntersectPoint(lastSlope, lastYStep, pointFind, pointLast);//垂线与线交点原点
            PointF nextIntersectPoint = GeometryTool.LineAndLimitLineIntersectPoint(nextSlope, nextYStep, pointFind, pointNext);
            //获取混合点
            PointF transitPoint = PointF.Empty;
            float transitStart = 0f;
            // Gives the sweep angle, its start angle and the tangent point where the clockwise
            // sweep begins, which decides the order of the pieces below.
            float transitAngle = GeometryTool.DeasilIncludedAngle(pointIntersect, lastIntersectPoint, nextIntersectPoint, out transitStart, out transitPoint);//角度弧度顺时针方向，正式
            //转化路径
            path.StartFigure();
            // Bounding square of the radius-CornerValue circle around the chosen centre, as AddArc
            // expects.
            float arcLeft = pointIntersect.X - _cornerValue;
            float arcTop = pointIntersect.Y - _cornerValue;
            // beforePath is a new polygon or a clone, so it is reused here as scratch without
            // touching the container's path. It is filled with edge piece, arc and edge piece as
            // separate figures, ordered so the arc runs from transitPoint. The extra Start points
            // this produces are removed further down.
            if (transitPoint == lastIntersectPoint) {
                beforePath.Reset();
                beforePath.AddLine(pointLast, lastIntersectPoint);
                beforePath.StartFigure();
                beforePath.AddArc(arcLeft, arcTop, 2f * _cornerValue, 2f * _cornerValue, transitStart, transitAngle);
                beforePath.StartFigure();
                beforePath.AddLine(nextIntersectPoint, pointNext);
                beforePath.StartFigure();
            } else {
                beforePath.Reset();
                beforePath.AddLine(pointNext, nextIntersectPoint);
                beforePath.StartFigure();
                beforePath.AddArc(arcLeft, arcTop, 2f * _cornerValue, 2f * _cornerValue, transitStart, transitAngle);
                beforePath.StartFigure();
                beforePath.AddLine(pointLast, lastIntersectPoint);
                beforePath.StartFigure();
            }

            // Copies the path with close flags turned into plain line flags; the first occurrence
            // of the vertex is replaced by the scratch pieces and any later copy of it is dropped.
            List<PointF> pointList = new List<PointF>();
            List<byte> typeList = new List<byte>();
            bool ifPointFind = false;//角处理点开始是否过了
            int tempIX = -1;//临时保存（替换用）
            for (int i = 0; i < path.PointCount; i++) {
                if (path.PathPoints[i] != pointFind) {
                    if (path.PathTypes[i] == (byte)(PathPointType.Line | PathPointType.CloseSubpath)) {
                        typeList.Add((byte)PathPointType.Line);
                        pointList.Add(path.PathPoints[i]);
                    } else {
                        pointList.Add(path.PathPoints[i]);
                        typeList.Add(path.PathTypes[i]);
                    }
                } else {
                    if (!ifPointFind) {
                        for (int j = 0; j < beforePath.PointCount; j++) {
                            pointList.Add(beforePath.PathPoints[j]);
                            typeList.Add(beforePath.PathTypes[j]);
                        }
                        tempIX = i;//临时保存（替换用）
                        ifPointFind = true;
                    }
                }
            }
            // With the close flag stripped, a closed figure whose vertex was neither first nor
            // last gets its start point appended as a line point so the outline still returns to
            // it.
            if (tempIX != 0 && tempIX != path.PointCount - 1 && path.PathTypes[path.PointCount - 1] == (byte)(PathPointType.Line | PathPointType.CloseSubpath)) {
                typeList.Add((byte)PathPointType.Line);
                pointList.Add(path.PathPoints[0]);
            }

            // Two leading Start entries mean the first point starts nothing; it is removed and,
            // for a closed figure, re-added at the end as a line point.
            if (typeList[0] == (byte)PathPointType.Start && typeList[1] == (byte)PathPointType.Start) {
                typeList.RemoveAt(0);
                PointF pointAdd = pointList[0];
                pointList.Remove(pointAdd);
                if (path.PathTypes[path.PointCount - 1] == (byte)(PathPointType.Line | PathPointType.CloseSubpath)) {
                    typeList.Add((byte)PathPointType.Line);
                    pointList.Add(pointAdd);
                }
            }
            // Removes every Start immediately followed by another Start, restarting from the front
            // after each removal, until the scan reaches the last index. For types Start, Line,
            // Start, Start, the entry at index 2 goes.
            int count = 0;
            while (true) {
                if (typeList[count] == (byte)PathPointType.Start && typeList[count + 1] == (byte)PathPointType.Start) {
                    pointList.RemoveAt(count);
                    typeList.RemoveAt(count);
                    count = 0;
                    continue;
                } else {
                    count++;
                }
                if (count == pointList.Count - 1) {
                    break;
                }
            }
            // A trailing Start would open an empty figure, so it is dropped.
            if (typeList[typeList.Count - 1] == (byte)PathPointType.Start) {
                pointList.RemoveAt(pointList.Count - 1);
                typeList.RemoveAt(typeList.Count - 1);
            }
            pathReturn = new GraphicsPath(pointList.ToArray(), typeList.ToArray());
            return true;
        }

        //查找原始路径（仅包含顶点的路径）
        private GraphicsPath FindOriginalPath(GraphicsPath path) {
            // Keeps line points, closing line points and start points that begin a straight
            // segment, so Bezier arc points are skipped, and joins them into one closed polygon.
            List<PointF> listPoints = new List<PointF>();
            for (int i = 0; i < path.PointCount; i++) {
                if (path.PathTypes[i] == (byte)PathPointType.Line) {
                    listPoints.Add(path.PathPoints[i]);
                    continue;
                }
                if (path.PathTypes[i] == (byte)(PathPointType.Line | PathPointType.CloseSubpath)) {
                    listPoints.Add(path.PathPoints[i]);
                    continue;
                }
                if (path.PathTypes[i] == (byte)PathPointType.Start && path.PathTypes[i + 1] == (byte)PathPointType.Line) {
                    listPoints.Add(path.PathPoints[i]);
                }
            }
            // If building the polygon throws, the input path is returned instead as the convexity
            // reference.
            try {
                GraphicsPath result = new GraphicsPath();
                result.AddPolygon(listPoints.ToArray());
                return result;
            } catch {
                // A copy, since callers reset the path they get back.
                return (GraphicsPath)path.Clone();
            }
        }
    }
}
