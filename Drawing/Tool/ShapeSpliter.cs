/*
 * Edits the paths held in the shared DrawUseObjects container: SplitPath breaks one path into
 * pieces, MergePath joins several into one, and AddPoint and DeletePoint insert or remove one
 * anchor. Members leaving Container.Paths get Key -1, and new members take the current path count
 * as Key. When an edit goes through, a save point named after the operation is recorded on this
 * instance's own ShapeMonitorInternal. AddPoint and DeletePoint act only when the click lies on
 * the path outline as tested with a 4-pixel pen.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using BeldeMex.Mathematics;
using BeldeMex.Model;
using System.Drawing;

namespace BeldeMex.Drawing.Tool
{
    public class ShapeSpliter
    {
        /// <summary>
        /// 获取绘图参数
        /// </summary>
        private DrawUseObjects _useObject;

        /// <summary>
        /// 监视器
        /// </summary>
        private ShapeMonitorInternal _monitor;

        /// <summary>
        /// 构造方法
        /// </summary>
        public ShapeSpliter(DrawUseObjects useObject)
        {
            _useObject = useObject;
            _monitor = new ShapeMonitorInternal();
        }

        /// <summary>
        /// 打断路径
        /// </summary>
        /// <param name="member"></param>
        public void SplitPath(PathMember member)
        {
            // A null member returns at once with no save point.
            if (member == null) return;
            List<PointF> points = new List<PointF>();
            List<byte> types = new List<byte>();
            int i;
            for (i = 0; i < member.Path.PointCount; i++)
            {
                points.Add(member.Path.PathPoints[i]);
                types.Add(member.Path.PathTypes[i]);
            }
            List<GraphicsPath> graphPaths = new List<GraphicsPath>();
            i = -1;
            // i is shared by both loops and starts at -1 because the inner loop advances before
            // reading. When the inner loop breaks, i sits on the last point taken, so the next
            // piece starts after it.
            while (i < points.Count)
            {
                List<PointF> newPoints = new List<PointF>();
                List<byte> newTypes = new List<byte>();
                while (i < points.Count)
                {
                    i++;
                    if (i >= points.Count)
                    {
                        break;
                    }
                    newPoints.Add(member.Path.PathPoints[i]);
                    newTypes.Add(member.Path.PathTypes[i]);
                    // A Start met after other points begins another figure, so it is taken back
                    // off this piece, which ends here.
                    if (member.Path.PathTypes[i] == (byte)PathPointType.Start && newPoints.Count > 1)
                    {
                        newPoints.RemoveAt(newPoints.Count - 1);
                        newTypes.RemoveAt(newTypes.Count - 1);
                        break;
                    }
                    // A Line point that opens a new piece gets the point before it put in front,
                    // so the piece is exactly that segment. Example: Start P0, Line P1, Line P2
                    // gives P0–P1 and then P1–P2.
                    if (member.Path.PathTypes[i] == (byte)PathPointType.Line)
                    {
                        if (newPoints.Count != 1)
                        {
                            break;
                        }
                        newPoints.Insert(0, member.Path.PathPoints[i - 1]);
                        newTypes.Insert(0, member.Path.PathTypes[i - 1]);
                        break;
                    }
                    // A Line point with the close flag also yields a piece from it back to the
                    // nearest earlier Start, so the figure's closing edge becomes its own open
                    // path. Example: Start P0, Line P1, Line|Close P2 gives P0–P1, P2–P0 and
                    // P1–P2, in that order. In Start P0, Line|Close P1 the flagged point arrives
                    // with two points gathered, so no closing piece is made.
                    if (member.Path.PathTypes[i] == (byte)(PathPointType.Line | PathPointType.CloseSubpath))
                    {
                        if (newPoints.Count != 1)
                        {
                            break;
                        }
                        newPoints.Insert(0, member.Path.PathPoints[i - 1]);
                        newTypes.Insert(0, member.Path.PathTypes[i - 1]);
                        List<PointF> tempP = new List<PointF>();
                        List<byte> tempT = new List<byte>();
                        tempP.Add(member.Path.PathPoints[i]);
                        tempT.Add((byte)PathPointType.Start);
                        int k;
                        for (k = i; k >= 0; k--)
                        {
                            if (member.Path.PathTypes[k] == (byte)PathPointType.Start)
                            {
                                tempP.Add(member.Path.PathPoints[k]);
                                tempT.Add((byte)PathPointType.Line);
                                break;
                            }
                        }
                        // Without an earlier Start, tempP holds only one point and no closing
                        // piece is made; the segment in newPoints is still added after the loop.
                        if (tempP.Count <= 1)
                        {
                            break;
                        }
                        GraphicsPath gph = new GraphicsPath(tempP.ToArray(), tempT.ToArray());
                        graphPaths.Add(gph);
                        break;
                    }
                    // A closed Bezier point ends the piece with the curve points gathered so far,
                    // and no closing-edge piece is made for curves. Other Bezier points do not
                    // stop the loop, so a run of curve points stays in one piece.
                    if (member.Path.PathTypes[i] == (byte)(PathPointType.Bezier3 | PathPointType.CloseSubpath))
                    {
                        break;
                    }
                }
                // Pieces with fewer than two points, such as a lone trailing Start, are dropped.
                if (newPoints.Count > 1)
                {
                    GraphicsPath gp3 = new GraphicsPath(newPoints.ToArray(), newTypes.ToArray());
                    graphPaths.Add(gp3);
                }
            }
            // The original is removed only if it is still in the container, but the pieces are
            // appended either way.
            if (_useObject.Container.Paths.Contains(member))
            {
                _useObject.Container.Paths.Remove(member);
                member.Key = -1;
            }
            for (i = 0; i < graphPaths.Count; i++)
            {
                PathMember newMember = new PathMember();
                // Key is the count before the add; with five paths left, the pieces get 5, 6, 7
                // and so on.
                newMember.Key = _useObject.Container.Paths.Count;
                newMember.Path = graphPaths[i];
                // Every piece shares the original member's Pen object.
                newMember.Pen = member.Pen;
                _useObject.Container.Paths.Add(newMember);
            }
            _monitor.DrawSavePoint("SplitPath");
        }

        /// <summary>
        /// 路径合并
        /// </summary>
        /// <param name="members"></param>
        /// <param name="MergePen"></param>
        public void MergePath(List<PathMember> members, Pen MergePen)
        {
            // A null list returns with no save point, but an empty list still appends a member
            // holding an empty path.
            if (members == null) return;
            GraphicsPath newPath = new GraphicsPath();
            int i;
            for (i = 0; i < members.Count; i++)
            {
                // Only members still in the container add geometry, and AddPath with connect false
                // keeps each one as its own figure.
                if (_useObject.Container.Paths.Contains(members[i]))
                {
                    newPath.AddPath(members[i].Path, false);
                }
            }
            // Every listed member is removed and gets Key -1, including any that were not in the
            // container.
            for (i = 0; i < members.Count; i++)
            {
                _useObject.Container.Paths.Remove(members[i]);
                members[i].Key = -1;
            }
            PathMember member = new PathMember();
            member.Path = newPath;
            member.Pen = MergePen;
            // Key is read after the removals, so it equals the index the merged member is appended
            // at.
            member.Key = _useObject.Container.Paths.Count;
            _useObject.Container.Paths.Add(member);
            _monitor.DrawSavePoint("MergePath");
        }

        /// <summary>
        /// 添加路径锚点
        /// </summary>
        /// <param name="member"></param>
        /// <param name="pointAdd"></param>
        public void AddPoint(PathMember member, PointF pointAdd)
        {        
            if (member == null) return;
            if (member.Path == null) return;
            if (member.Path.PointCount == 0) return;
            // The original point and type arrays are kept so the path can be restored if the
            // rebuilt one fails.
            PointF[] points = member.Path.PathPoints;
            byte[] types = member.Path.PathTypes;
            // The pen width sets the hit tolerance for the outline test; its colour plays no part.
            Pen pen = new Pen(Color.White, 4);
            if (member.Path.IsOutlineVisible(pointAdd, pen))
            {
                int tempAdd = -1;
                float tempDistance = -1;
                int j;
                float thisDistance;
                // Picks the segment between consecutive points j and j+1 that is nearest the click
                // by GeometryTool.DistanceOfPointToLine. On equal distance, the segment whose
                // first point is closer to the click wins.
                for (j = 0; j < member.Path.PointCount-1; j++)
                {
                    thisDistance = GeometryTool.DistanceOfPointToLine(member.Path.PathPoints[j], member.Path.PathPoints[j + 1],
                        pointAdd);
                    if (tempDistance == -1)
                    {
                        tempDistance = thisDistance;
                        tempAdd = j;
                    }
                    else
                    {
                        if (tempDistance > thisDistance)
                        {
                            tempDistance = thisDistance;
                            tempAdd = j;
                        }
                        else if (tempDistance == thisDistance)
                        {
                            if (GeometryTool.TwoPointDistance(pointAdd, member.Path.PathPoints[tempAdd])
                                > GeometryTool.TwoPointDistance(pointAdd, member.Path.PathPoints[j]))
                            {
                                tempDistance = thisDistance;
                                tempAdd = j;
                            }
                        }
                    }
                }
                // A last type above CloseSubpath means the last point carries the close flag. In
                // that case the edge from it back to point 0 is a candidate too, indexed
                // PointCount-1, with the same tie rule.
                if (member.Path.PathTypes[member.Path.PointCount-1]>(byte)PathPointType.CloseSubpath)
                {
                    if (tempDistance>GeometryTool.DistanceOfPointToLine(member.Path.PathPoints[member.Path.PointCount-1],
                        member.Path.PathPoints[0],pointAdd))
                    {
                        tempDistance = GeometryTool.DistanceOfPointToLine(member.Path.PathPoints[member.Path.PointCount - 1], 
                            member.Path.PathPoints[0], pointAdd);
                        tempAdd = member.Path.PointCount - 1;
                    }
                    else if (tempDistance ==GeometryTool.DistanceOfPointToLine(member.Path.PathPoints[member.Path.PointCount - 1],
                        member.Path.PathPoints[0], pointAdd))
                    {
                        if (GeometryTool.TwoPointDistance(pointAdd, member.Path.PathPoints[tempAdd])
                            > GeometryTool.TwoPointDistance(pointAdd, member.Path.PathPoints[member.Path.PointCount-1]))
                        {
                            tempDistance = GeometryTool.DistanceOfPointToLine(member.Path.PathPoints[member.Path.PointCount - 1], 
                                member.Path.PathPoints[0], pointAdd);
                            tempAdd = member.Path.PointCount - 1;
                        }
                    }
                }
                // tempAdd stays -1 only when there is no segment, as with a single point.
                if (tempAdd == -1) return;
                // For the closing edge, the segment end wraps to point 0.
                int tempI = tempAdd + 1;
                if (tempI >= member.Path.PathPoints.Length)
                {
                    tempI = 0;
                }
                // The click is moved onto the line of the chosen segment before it is inserted.
                pointAdd = this.VerifyPoint(member.Path.PathPoints[tempAdd], member.Path.PathPoints[tempI], pointAdd);
                List<PointF> listPoint = new List<PointF>();
                List<byte> listType = new List<byte>();
                int i;
                for (i = 0; i < member.Path.PointCount; i++)
                {
                    listPoint.Add(member.Path.PathPoints[i]);
                    listType.Add(member.Path.PathTypes[i]);
                }
                // On an inner segment the point goes after tempAdd and takes that point's type,
                // unless that point is a Start. Then it takes the next point's type, since a
                // second Start would begin a new figure. Example: types Start, Line, Line|Close
                // with tempAdd 1 become Start, Line, Line, Line|Close, with the new point third.
                if (tempAdd != member.Path.PointCount-1)
                {
                    listPoint.Insert(tempAdd + 1, pointAdd);
                    if (listType[tempAdd] == (byte)PathPointType.Start)
                        listType.Insert(tempAdd + 1, listType[tempAdd + 1]);
                    else
                        listType.Insert(tempAdd, listType[tempAdd]);
                }
                else
                {
                    // On the closing edge the new point is appended last and takes over the last
                    // type with its close flag, while the old last point takes the type of the
                    // point before it. The figure therefore now closes from the new point.
                    // Example: Start, Line, Line|Close becomes Start, Line, Line, Line|Close.
                    byte last = listType[listType.Count - 1];
                    listType[listType.Count - 1] = listType[listType.Count - 2];

                    listPoint.Add(pointAdd);
                    listType.Add(last);
                }

                member.Path = new GraphicsPath(listPoint.ToArray(), listType.ToArray());
                // If reading PathPoints from the rebuilt path throws, the saved arrays are
                // restored and the method returns without a save point.
                try 
                {
                    int a=member.Path.PathPoints.Length;
                }
                catch
                {
                    member.Path = new GraphicsPath(points, types);
                    return;
                }

                _monitor.DrawSavePoint("AddPoint");
            }
        }

        /// <summary>
        /// 校正添加的坐标点位置的精确性
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="pointNow"></param>
        /// <returns></returns>
        private PointF VerifyPoint(PointF line1, PointF line2, PointF pointNow)
        {
            // Moves pointNow onto the infinite line through line1 and line2. An infinite slope is
            // handled as a vertical line: X becomes line1.X and Y is kept.
            float slope = GeometryTool.LineSlope(line1, line2);
            if (Single.IsInfinity(slope))
            {
                return new PointF(line1.X, pointNow.Y);
            }
            float C = 0;
            // C is the line's y-intercept. Example: with slope 2 and line1 at (0,1), C is 1. A
            // click at (3,4) gives tempX 1.5 and tempY 7; the X shift of 1.5 is smaller than the Y
            // shift of 3, so (1.5,4) is returned.
            C = line1.Y - slope * line1.X;
            float tempX = 0;
            if (slope != 0)
            {
                tempX = (pointNow.Y - C) / slope;
            }
            else
            {
                tempX = pointNow.X;
            }
            float tempY = 0;
            tempY = slope * pointNow.X + C;
            // Moves the point along whichever axis needs the smaller shift. Example: on y = x with
            // click (2,5), moving X gives (5,5) (shift 3) and moving Y gives (2,2) (shift 3); on a
            // tie the Y-moved point is returned. A horizontal segment is reached only by moving Y.
            if (slope != 0 && Math.Abs(pointNow.X - tempX) < Math.Abs(pointNow.Y - tempY))
            {
                return new PointF(tempX, pointNow.Y);
            }
            else
            {
                return new PointF(pointNow.X, tempY);
            }
        }

         /// <summary>
        /// 删除路径锚点
        /// </summary>
        /// <param name="member"></param>
        /// <param name="pointDel"></param>
        public void DeletePoint(BeldeMex.Model.PathMember member, PointF pointDel)
        {
            if (member == null) return;
            if (member.Path == null) return;
            // Paths with fewer than three points are left alone, so a deletion always leaves at
            // least two.
            if (member.Path.PointCount < 3) return;
            Pen pen = new Pen(Color.White, 4);
            // The click must lie on the outline within the 4-pixel pen; otherwise nothing changes
            // and no save point is recorded.
            if (!member.Path.IsOutlineVisible(pointDel, pen)) return;
            PointF[] oldP = member.Path.PathPoints;
            byte[] oldT = member.Path.PathTypes;
            float tempDis = -1;
            PointF tempP = new PointF();
            int i;
            // Finds the anchor nearest the click by straight distance; because the test is strict,
            // the earliest point wins a tie.
            for (i = 0; i < member.Path.PointCount; i++)
            {
                if (tempDis == -1)
                {
                    tempDis = GeometryTool.TwoPointDistance(pointDel, member.Path.PathPoints[i]);
                    tempP = member.Path.PathPoints[i];
                }
                else if (tempDis > GeometryTool.TwoPointDistance(pointDel, member.Path.PathPoints[i]))
                {
                    tempDis = GeometryTool.TwoPointDistance(pointDel, member.Path.PathPoints[i]);
                    tempP = member.Path.PathPoints[i];
                }
            }
            List<PointF> pts = new List<PointF>();
            List<byte> types = new List<byte>();
            // Points are dropped by value, so every point at exactly those coordinates goes, not
            // just one index. A figure that repeats its start point at the end loses both copies.
            for (i = 0; i < member.Path.PointCount; i++)
            {
                if (member.Path.PathPoints[i] != tempP)
                {
                    pts.Add(member.Path.PathPoints[i]);
                    types.Add(member.Path.PathTypes[i]);
                }
            }
            // With three points, exactly two survivors are redrawn as one open line in the same
            // GraphicsPath object. If more than one point matched, the path stays as it was.
            if (member.Path.PointCount == 3)
            {
                if (pts.Count == 2)
                {
                    member.Path.Reset();
                    member.Path.AddLine(pts[0], pts[1]);
                }
            }
            else
            {
                // IsClose is set when any type is above CloseSubpath, meaning a non-Start point
                // carries the close flag.
                bool IsClose = false;
                for (i = 0; i < member.Path.PointCount; i++)
                {
                    if (member.Path.PathTypes[i] > (byte)PathPointType.CloseSubpath)
                    {
                        IsClose = true;
                        break;
                    }
                }
                member.Path = new GraphicsPath(pts.ToArray(), types.ToArray());
                // The rebuilt path closes every figure when the original was closed, which keeps
                // the figure closed even when the deleted point held the flag.
                if (IsClose)
                    member.Path.CloseAllFigures();
                // If reading PathPoints from the rebuilt path throws, the saved arrays are
                // restored and the method returns before the save point.
                try
                {
                    int a = member.Path.PathPoints.Length;
                }
                catch
                {
                    member.Path = new GraphicsPath(oldP, oldT);
                    return;
                }
            }            
            // Both branches reach this line, so the three-point case records a save point even
            // when the path was left unchanged.
            _monitor.DrawSavePoint("DelPoint");
        }
    }
}
