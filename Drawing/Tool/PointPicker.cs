/*
 * Snaps a cursor position to a feature of the shapes held in the shared drawing container: a
 * segment or curve middle, an end point, a crossing of two outlines, a division point, a polygon
 * barycentre or a triangle centre. Pick dispatches on PickType to one finder, which walks
 * Container.Paths, skips paths whose Key is listed in OperationKeys, and collects candidate points
 * from paths under the cursor. Every finder hands its candidates to FindNearestPoint, which writes
 * the closest one into the shared PickPoint and returns it. Outline picks hit-test with
 * SelectPen's width, while region picks test the filled interior.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using BeldeMex.Model;
using BeldeMex.Mathematics;

namespace BeldeMex.Drawing.Tool {
    /// <summary>
    /// Holds no geometry of its own; every pick reads the container's paths at call time, so a pick
    /// reflects edits made since the previous one.
    /// </summary>
    public class PointPicker {
        /// <summary>
        /// Shared drawing environment: this class reads its Container and Setting, writes PickPen
        /// once in the constructor, and writes PickPoint on every pick.
        /// </summary>
        private DrawUseObjects _useObject;
        private PickOperationType _pickType;
        private Pen _selectPen;
        /// <summary>
        /// Keys of paths that every finder ignores; it starts empty, so by default all paths take
        /// part.
        /// </summary>
        private List<int> _operKeys;
        /// <summary>
        /// Part count handed to GeometryTool.SplitOfLine for each segment or chord in split picks;
        /// it starts at 2.
        /// </summary>
        private int _splitPointNum = 2;

        /// <summary>
        /// 构造端点选择类
        /// </summary>
        /// <param name="useObject">绘图环境对象</param>
        /// <param name="selectPen">拾取pen</param>
        public PointPicker(DrawUseObjects useObject, Pen selectPen) {
            _useObject = useObject;
            // The pen is kept by reference, so later changes to its width change the hit tolerance
            // of outline picks.
            _selectPen = selectPen;
            // The pick colour keeps red at 255 and inverts green and blue against the background
            // so the pick mark stands out; on a white background this gives pure red.
            Color color = Color.FromArgb(255,//R
                255 - useObject.Setting.BackColor.G, //G
                255 - useObject.Setting.BackColor.B);//B
            // Replaces the shared PickPen each time a picker is built, with a fixed width of 2.
            _useObject.PickPen = new Pen(color, 2f);
            _operKeys = new List<int>();
        }
        /// <summary>
        /// 跳转类型
        /// </summary>
        public PickOperationType PickType {
            get {
                return _pickType;
            }
            set {
                _pickType = value;
            }
        }
        /// <summary>
        /// 选择拾取的pen
        /// </summary>
        public Pen SelectPen {
            get {
                return _selectPen;
            }
            set {
                _selectPen = value;
            }
        }
        /// <summary>
        /// 拾取点所用操作的键
        /// </summary>
        public List<int> OperationKeys {
            get {
                return _operKeys;
            }
            // Every finder calls Contains on this list, so it must not be set to null before a
            // pick.
            set {
                _operKeys = value;
            }
        }
        /// <summary>
        /// 线段中点数量
        /// </summary>
        public int SplitPointNum {
            get {
                return _splitPointNum;
            }
            set {
                // Values below 2 are ignored, since fewer than two parts gives no division points.
                if (value > 1) {
                    _splitPointNum = value;
                }
            }
        }
        /// <summary>
        /// 选择线
        /// </summary>
        /// <param name="pointNow">当前坐标点</param>
        /// <returns>抓取点</returns>
        public PointF Pick(PointF pointNow) {
            // A PickType with no matching case returns PointF.Empty and leaves PickPoint
            // untouched, because only FindNearestPoint writes it.
            PointF pointReturn = PointF.Empty;
            switch (_pickType) {
                case PickOperationType.CenterOfShape:
                    pointReturn = PointCenterOfShape(pointNow);
                    break;
                case PickOperationType.EndOfShape:
                    pointReturn = PointEndOfShape(pointNow);
                    break;
                case PickOperationType.IntersectionOfShape:
                    pointReturn = PointIntersectionOfShape(pointNow);
                    break;
                case PickOperationType.SplitOfShape:
                    pointReturn = PointSplitOfShape(pointNow);
                    break;
                case PickOperationType.BaryCenterOfRegion:
                    pointReturn = PointBaryCenterOfRegion(pointNow);
                    break;
                case PickOperationType.CenterOfRegion:
                    pointReturn = PointCenterOfRegion(pointNow);
                    break;
            }
            // PointF.Empty is (0,0), so a caller cannot tell "nothing found" apart from a real
            // pick at the origin.
            return pointReturn;
        }
        /// <summary>
        /// 清除抓取点
        /// </summary>
        public void ClearPick() {
            // Resets only the shared mark; PickType, SplitPointNum and OperationKeys stay as they
            // are.
            _useObject.PickPoint = PointF.Empty;
        }
        //获取图形中点
        private PointF PointCenterOfShape(PointF pointNow) {
            List<PathMember> shapes = new List<PathMember>();
            List<PointF> pointsNow = new List<PointF>();
            // Paths are scanned in container order, and that order decides which of two equally
            // near candidates FindNearestPoint keeps.
            for (int i = 0; i < _useObject.Container.Paths.Count; i++) {
                // Shapes whose key is in OperationKeys are left out so that the shape being edited
                // does not snap to itself.
                if (!_operKeys.Contains(_useObject.Container.Paths[i].Key)) {
                    // A path counts only if the cursor lies within the select pen's stroke of its
                    // outline, not merely inside the shape.
                    if (_useObject.Container.Paths[i].Path.IsOutlineVisible(pointNow, _selectPen)) {
                        shapes.Add(_useObject.Container.Paths[i]);
                    }
                }
            }
            for (int i = 0; i < shapes.Count; i++) {
                // A two-point path is one straight segment and yields a single candidate, whatever
                // its point types.
                if (shapes[i].Path.PointCount == 2) {
                    pointsNow.Add(GeometryTool.CenterPoint(shapes[i].Path.PathPoints[0], shapes[i].Path.PathPoints[1]));
                } else {
                    // A Bezier second point with an open end is handled as a curve: its middle is
                    // where the perpendicular bisector of the chord crosses the curve.
                    if (shapes[i].Path.PathTypes[1] == (byte)PathPointType.Bezier3 && shapes[i].Path.PathTypes[shapes[i].Path.PointCount - 1] < (byte)PathPointType.CloseSubpath) {
                        float slopeNow = GeometryTool.UprightnessSlope(shapes[i].Path.PathPoints[0], shapes[i].Path.PathPoints[shapes[i].Path.PointCount - 1]);
                        PointF centerPoint = GeometryTool.CenterPoint(shapes[i].Path.PathPoints[0], shapes[i].Path.PathPoints[shapes[i].Path.PointCount - 1]);
                        float stepNow = GeometryTool.CalLineStep(slopeNow, centerPoint);
                        // An infinite intercept marks a vertical line and is replaced by the X
                        // coordinate, as GeometryTool's line helpers expect.
                        if (float.IsInfinity(stepNow)) {
                            stepNow = centerPoint.X;
                        }
                        // The perpendicular line can meet the curve more than once, and every
                        // crossing becomes a candidate.
                        pointsNow.AddRange(GeometryTool.IntersectionInPath(shapes[i].Path, slopeNow, stepNow));
                    } else if (shapes[i].Path.PathTypes[1] == (byte)PathPointType.Line) {
                        // Consecutive point pairs give one candidate each, so a four-point
                        // polyline gives three before any closing edge.
                        for (int j = 0; j < shapes[i].Path.PointCount - 1; j++) {
                            pointsNow.Add(GeometryTool.CenterPoint(shapes[i].Path.PathPoints[j], shapes[i].Path.PathPoints[j + 1]));
                        }
                        // A closing flag (above 0x80) adds the midpoint of the closing edge from
                        // the last point to the first.
                        if (shapes[i].Path.PathTypes[shapes[i].Path.PointCount - 1] > (byte)PathPointType.CloseSubpath) {
                            pointsNow.Add(GeometryTool.CenterPoint(shapes[i].Path.PathPoints[0], shapes[i].Path.PathPoints[shapes[i].Path.PointCount - 1]));
                        }
                    }
                }
            }
            return FindNearestPoint(pointsNow, pointNow);
        }
        //获取端点
        private PointF PointEndOfShape(PointF pointNow) {
            List<PointF> pointsNow = new List<PointF>();
            for (int i = 0; i < _useObject.Container.Paths.Count; i++) {
                if (!_operKeys.Contains(_useObject.Container.Paths[i].Key)) {
                    if (_useObject.Container.Paths[i].Path.IsOutlineVisible(pointNow, _selectPen)) {
                        // An open curve offers only its two end points; polylines offer all their
                        // points.
                        if (_useObject.Container.Paths[i].Path.PathTypes[1] == (byte)PathPointType.Bezier3 && _useObject.Container.Paths[i].Path.PathTypes[_useObject.Container.Paths[i].Path.PointCount - 1] < (byte)PathPointType.CloseSubpath) {
                            pointsNow.Add(_useObject.Container.Paths[i].Path.PathPoints[0]);
                            pointsNow.Add(_useObject.Container.Paths[i].Path.PathPoints[_useObject.Container.Paths[i].Path.PointCount - 1]);
                            continue;
                        }
                        if (_useObject.Container.Paths[i].Path.PathTypes[1] == (byte)PathPointType.Line) {
                            // All points of a line path are candidates, so inner vertices snap as
                            // well as the two ends.
                            for (int j = 0; j < _useObject.Container.Paths[i].Path.PathPoints.Length; j++) {
                                pointsNow.Add(_useObject.Container.Paths[i].Path.PathPoints[j]);
                            }
                        }
                    }
                }
            }
            return FindNearestPoint(pointsNow, pointNow);
        }
        //获取交点
        private PointF PointIntersectionOfShape(PointF pointNow) {
            List<PathMember> shapes = new List<PathMember>();
            List<PointF> pointsIntersection = new List<PointF>();
            for (int i = 0; i < _useObject.Container.Paths.Count; i++) {
                if (!_operKeys.Contains(_useObject.Container.Paths[i].Key)) {
                    if (_useObject.Container.Paths[i].Path.IsOutlineVisible(pointNow, _selectPen)) {
                        shapes.Add(_useObject.Container.Paths[i]);
                    }
                }
            }
            // With fewer than two shapes under the cursor the list stays empty and the pick comes
            // back as PointF.Empty.
            for (int i = 0; i < shapes.Count; i++) {
                // Each pair of shapes is checked once, starting j at i + 1.
                for (int j = i + 1; j < shapes.Count; j++) {
                    if (i != j) {
                        // Only shapes that are both under the cursor are intersected, so a
                        // crossing is found only when the cursor is within pen width of both
                        // outlines.
                        pointsIntersection.AddRange(GeometryTool.IntersectionInPath(shapes[i].Path, shapes[j].Path));
                    }
                }
            }
            return FindNearestPoint(pointsIntersection, pointNow);
        }
        //获取重心
        private PointF PointBaryCenterOfRegion(PointF pointNow) {
            List<PointF> pointsNow = new List<PointF>();
            for (int i = 0; i < _useObject.Container.Paths.Count; i++) {
                if (!_operKeys.Contains(_useObject.Container.Paths[i].Key)) {
                    // Area picks test the filled region, not the outline, so the cursor has to be
                    // inside the shape.
                    if (_useObject.Container.Paths[i].Path.IsVisible(pointNow)) {
                        // A path needs more than two points to enclose an area; a single segment
                        // never gives a barycentre.
                        if (_useObject.Container.Paths[i].Path.PointCount > 2) {
                            // All path points go to the helper, and for curved paths these include
                            // Bezier control points.
                            pointsNow.Add(GeometryTool.BaryCenterOfPolygon(_useObject.Container.Paths[i].Path.PathPoints));
                        }
                    }
                }
            }
            return FindNearestPoint(pointsNow, pointNow);
        }
        //获取等分点
        private PointF PointSplitOfShape(PointF pointNow) {
            List<PointF> pointsNow = new List<PointF>();
            for (int i = 0; i < _useObject.Container.Paths.Count; i++) {
                if (!_operKeys.Contains(_useObject.Container.Paths[i].Key)) {
                    if (_useObject.Container.Paths[i].Path.IsOutlineVisible(pointNow, _selectPen)) {
                        // On an open curve the chord is split, and each division point is moved
                        // onto the curve along the chord's perpendicular.
                        if (_useObject.Container.Paths[i].Path.PathTypes[1] == (byte)PathPointType.Bezier3 && _useObject.Container.Paths[i].Path.PathTypes[_useObject.Container.Paths[i].Path.PointCount - 1] < (byte)PathPointType.CloseSubpath) {
                            float slopeNow = GeometryTool.LineSlope(_useObject.Container.Paths[i].Path.PathPoints[0], _useObject.Container.Paths[i].Path.PathPoints[_useObject.Container.Paths[i].Path.PointCount - 1]);
                            float stepNow = GeometryTool.CalLineStep(slopeNow, _useObject.Container.Paths[i].Path.PathPoints[0]);
                            if (float.IsInfinity(stepNow)) {
                                stepNow = _useObject.Container.Paths[i].Path.PathPoints[0].X;
                            }
                            // SplitOfLine can return null, so each result is checked before use.
                            List<PointF> pointsNowTemp = GeometryTool.SplitOfLine(_useObject.Container.Paths[i].Path.PathPoints[0], _useObject.Container.Paths[i].Path.PathPoints[_useObject.Container.Paths[i].Path.PointCount - 1], _splitPointNum);
                            if (pointsNowTemp != null) {
                                for (int j = 0; j < pointsNowTemp.Count; j++) {
                                    float UprightnessSlopeNow = GeometryTool.UprightnessSlope(_useObject.Container.Paths[i].Path.PathPoints[0], _useObject.Container.Paths[i].Path.PathPoints[_useObject.Container.Paths[i].Path.PointCount - 1]);
                                    float stepNowTemp = GeometryTool.CalLineStep(UprightnessSlopeNow, pointsNowTemp[j]);
                                    if (float.IsInfinity(stepNowTemp)) {
                                        stepNowTemp = pointsNowTemp[j].X;
                                    }
                                    // Each division point on the chord is carried to the curve
                                    // along the chord's perpendicular, and every crossing found is
                                    // added.
                                    pointsNow.AddRange(GeometryTool.IntersectionInPath(_useObject.Container.Paths[i].Path, UprightnessSlopeNow, stepNowTemp));
                                }
                            }
                        } else if (_useObject.Container.Paths[i].Path.PathTypes[1] == (byte)PathPointType.Line) {
                            for (int j = 0; j < _useObject.Container.Paths[i].Path.PointCount - 1; j++) {
                                float slopeNow = GeometryTool.LineSlope(_useObject.Container.Paths[i].Path.PathPoints[j], _useObject.Container.Paths[i].Path.PathPoints[j + 1]);
                                float stepNow = GeometryTool.CalLineStep(slopeNow, _useObject.Container.Paths[i].Path.PathPoints[j]);
                                if (float.IsInfinity(stepNow)) {
                                    stepNow = _useObject.Container.Paths[i].Path.PathPoints[j].X;
                                }
                                // Each segment is split on its own with the same part count, so a
                                // three-segment polyline gives candidates from all three.
                                List<PointF> pointsNowTemp = GeometryTool.SplitOfLine(_useObject.Container.Paths[i].Path.PathPoints[j], _useObject.Container.Paths[i].Path.PathPoints[j + 1], _splitPointNum);

                                if (pointsNowTemp != null) {
                                    pointsNow.AddRange(pointsNowTemp);
                                }
                            }
                            // Closed polylines also split the closing edge between the last and
                            // first points.
                            if (_useObject.Container.Paths[i].Path.PathTypes[_useObject.Container.Paths[i].Path.PointCount - 1] > (byte)PathPointType.CloseSubpath) {
                                // The closing edge is split from the first point to the last; the
                                // order does not matter because only the nearest candidate is
                                // kept.
                                List<PointF> pointsNowTemp = GeometryTool.SplitOfLine(_useObject.Container.Paths[i].Path.PathPoints[0], _useObject.Container.Paths[i].Path.PathPoints[_useObject.Container.Paths[i].Path.PointCount - 1], _splitPointNum);
                                if (pointsNowTemp != null) {
                                    pointsNow.AddRange(pointsNowTemp);
                                }

                            }
                        }
                    }
                }
            }
            return FindNearestPoint(pointsNow, pointNow);
        }
        //获取质点
        private PointF PointCenterOfRegion(PointF pointNow) {
            List<PointF> pointsNow = new List<PointF>();
            for (int i = 0; i < _useObject.Container.Paths.Count; i++) {
                if (!_operKeys.Contains(_useObject.Container.Paths[i].Key)) {
                    // Only three-point paths count as triangles for the triangle centre.
                    if (_useObject.Container.Paths[i].Path.PointCount == 3) {
                        if (_useObject.Container.Paths[i].Path.IsVisible(pointNow)) {
                            pointsNow.Add(GeometryTool.CenterOfTriangle(_useObject.Container.Paths[i].Path.PathPoints));
                        }
                    }
                }
            }
            return FindNearestPoint(pointsNow, pointNow);
        }

        //按照紧贴鼠标的原则查找最近的点
        private PointF FindNearestPoint(List<PointF> points, PointF pointNow) {
            // An empty candidate list returns PointF.Empty and also writes it into PickPoint,
            // which clears any earlier pick mark.
            PointF result = PointF.Empty;
            // -1 marks "no point seen yet", so a point exactly under the cursor (distance 0) is
            // kept.
            float distance = -1;
            for (int i = 0; i < points.Count; i++) {
                if (distance == -1) {
                    distance = GeometryTool.TwoPointDistance(points[i], pointNow);
                    result = points[i];
                } else {
                    // The strict comparison keeps the earliest of equally near points: with
                    // distances 5, 3 and 3 the second candidate wins and the third does not
                    // replace it.
                    if (distance > GeometryTool.TwoPointDistance(points[i], pointNow)) {
                        distance = GeometryTool.TwoPointDistance(points[i], pointNow);
                        result = points[i];
                    }
                }
            }
            // Every finder ends here, so every successful or empty pick updates the shared mark
            // that other drawing code reads.
            _useObject.PickPoint = result;
            return result;
        }
    }
}
