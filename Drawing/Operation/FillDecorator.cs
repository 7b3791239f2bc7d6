/*
 * Fills enclosed areas of a drawing with a brush and stores each result as a RegionMember in
 * _useObject.Container.Regions. A fill can wrap one stored path by its key, or it can start from a
 * clicked point. In that case the closed paths around the point are intersected, the other paths
 * are cut away, and two-point paths trim the area to the point's side through CloseLineAndBounds.
 * Region keys are kept equal to list positions, because new regions take the current count and
 * deletions renumber the rest. The point Fill and both DeleteFill overloads record a save point on
 * _monitor when they change the list. Other entry points try the same click by casting rays, by
 * narrowing an outline band or by flooding a rendered bitmap, and a FillOper command channel
 * relays the "ff" and "fd" commands to the main form.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing;
using BeldeMex.Model;
using BeldeMex.Message;
using BeldeMex.Mathematics;
using System.Windows.Forms;

namespace BeldeMex.Drawing.Operation
{
    /// <summary>
    /// The fields from _pathImage down are working state that FillByPixelBorder sets up and
    /// releases within a single call.
    /// </summary>
    public class FillDecorator:IDisposable
    {
        /// <summary>
        /// Shared drawing state: Container supplies Paths and Regions, Graphics is used to measure
        /// region bounds, and Setting with Coordinate give the canvas size.
        /// </summary>
        private DrawUseObjects _useObject;
        /// <summary>
        /// Copied into each region that Fill creates, and into the gradient that the point Fill
        /// rebuilds.
        /// </summary>
        private  LinearGradientMode _linearGradientMode;
        /// <summary>
        /// Written by the point Fill with the closed copies of the paths that contain the click.
        /// </summary>
        private List<PathMember> _inShapeMember;
        private CommandMessager _messager;
        /// <summary>
        /// Degrees between rays in FillByRays. The ray count is 360 divided by this value, so zero
        /// would throw on the division.
        /// </summary>
        private int _scanInterval=1;
        /// <summary>
        /// Receives a named save point after each point fill and after each deletion that removed
        /// something.
        /// </summary>
        private FillMonitorInternal _monitor;
        /// <summary>
        /// Canvas-sized rendering of all paths. _checkMatrix marks visited pixels with 1,
        /// _pathPoint collects the black pixels the flood meets, and the two borders are the bitmap
        /// size in pixels.
        /// </summary>
        private Bitmap _pathImage;
        private List<Point> _pathPoint;
        private byte[,] _checkMatrix;
        private int _borderX;
        private int _borderY;
        public FillDecorator(DrawUseObjects useObject)
        {
            _useObject = useObject;
            // The messager is taken per CommandMember.FillOper, and Dispose terminates it. A
            // second live instance would share and then end the same channel.
            _messager = CommandFactory.GetInstance(CommandMember.FillOper);
            _messager.onReceived+=new ReceiveMessager(_messager_onReceived);
            _monitor=new FillMonitorInternal();
        }

        #region CommandMessager
        /// <summary>
        /// A "~Load" broadcast to All registers this tool's commands. Anything addressed to
        /// FillOper is passed on. Every other command is ignored.
        /// </summary>
        void _messager_onReceived(Command command)
        {
            if(command.Receiver==CommandMember.All&&command.CommandKey=="~Load")
            {
                AddCommand(); 
            }
            else if(command.Receiver==CommandMember.FillOper)
            {
                ExcuteCommand(command);
            }
        }
        /// <summary>
        /// Registers two commands, "ff" (Fill) and "fd" (DelFill). The sender is MainForm and the
        /// receiver is this tool, so the UI issues them back to this handler.
        /// </summary>
        private void AddCommand()
        {
            List<Command> commands = new List<Command>();          
            Command temp = new Command();
            temp.Sender = CommandMember.MainForm;
            temp.Receiver = CommandMember.FillOper;
            temp.CommandKey = "ff";
            temp.CommandText = "Fill";
            temp.CommandComment = "进行填充";
            temp.CommandType = "Fill";
            commands.Add(temp);
            Command temp2 = new Command();
            temp2.Sender = CommandMember.MainForm;
            temp2.Receiver = CommandMember.FillOper;
            temp2.CommandKey = "fd";
            temp2.CommandText = "DelFill";
            temp2.CommandComment = "删除填充";
            temp2.CommandType = "DelFill";
            commands.Add(temp2);
            CommandBank.AddCommandByOtherObject(commands);
        }
        /// <summary>
        /// Sends a copy of the command with the receiver set to MainForm and this tool as
        /// sender. The drawing side, not this handler, then acts on it. Only key, text, comment and
        /// type are carried over.
        /// </summary>
        private void ExcuteCommand(Command command)
        {
            Command temp = new Command();
            temp.CommandKey = command.CommandKey;
            temp.CommandText = command.CommandText;
            temp.CommandComment = command.CommandComment;
            temp.CommandType = command.CommandType;
            temp.Receiver = CommandMember.MainForm;
            temp.Sender = CommandMember.FillOper;
            _messager.Excute(temp);
        }
        #endregion
       
        /// <summary>
        /// 设置填充的线性渐变的方向
        /// </summary>
        public LinearGradientMode LinearGradientMode
        {
            // Read only when a region is created or a gradient is rebuilt, so changing it later
            // leaves existing regions as they are.
            get { return _linearGradientMode; }
            set { _linearGradientMode = value; }
        }
        /// <summary>
        /// 删去一个填充区域
        /// </summary>
        /// <param name="pointNow">点亮的点,在单击中获得</param>
        /// <returns>删去的填充区域的图形编号</returns>
        public int DeleteFill(PointF pointNow)
        {
            //找到所有的包含点,并删除,对所有的区域更新下标
            List<RegionMember> lstRegion = new List<RegionMember>();
            // Every region whose area contains the click is collected, so stacked fills under one
            // point are all removed together.
            for (int i = 0; i < _useObject.Container.Regions.Count; i++)
            {
                if (_useObject.Container.Regions[i].Region.IsVisible(pointNow))
                {
                    lstRegion.Add(_useObject.Container.Regions[i]);
                }
            }
            // The returned key belongs to the first hit in list order and is read before
            // renumbering. It is -1 when the click hits no region.
            int key = -1;
            if(lstRegion.Count>0)
            {
                key = lstRegion[0].Key;
            }
            for (int i = 0; i < lstRegion.Count; i++)
            {
                _useObject.Container.Regions.Remove(lstRegion[i]);
            }
            // Renumbering keeps each Key equal to its index, which DeleteFill(int) relies on when
            // it indexes the list by key.
            for (int i = 0; i < _useObject.Container.Regions.Count; i++)
            {
                _useObject.Container.Regions[i].Key = i;
            }
            // A save point is recorded only when something was removed.
            if(lstRegion.Count>0)
            {
                _monitor.RegionSavePoint("FillDelete");
            }
            return key;
        }
        /// <summary>
        /// The key is used as a list index, and anything outside 0..Count-1 returns -1. As in the
        /// point overload, the remaining keys are renumbered to match their positions.
        /// </summary>
        public int DeleteFill(int key)
        {
            if (_useObject.Container.Regions.Count > key && key >= 0)
            {
                RegionMember member = _useObject.Container.Regions[key];
                _useObject.Container.Regions.Remove(member);
                for (int i = 0; i < _useObject.Container.Regions.Count; i++)
                {
                    _useObject.Container.Regions[i].Key = i;
                }
                // The removed member is not renumbered, so its Key keeps its old value, which
                // equals the argument. With keys 0, 1, 2, deleting 1 leaves keys 0, 1 and returns
                // 1.
                int delKey = member.Key;
                _monitor.RegionSavePoint("FillDelete");
                return delKey;
            }
            return -1;
        }
        /// <summary>
        /// Fills exactly the area of one stored path. pathKey is used as an index into Paths, and
        /// the result is the region key, or -1 when the index is out of range.
        /// </summary>
        public int Fill(int pathKey,Brush brush)
        {
            if (pathKey >= _useObject.Container.Paths.Count||pathKey<0)
                return -1;
            PathMember pathMember = _useObject.Container.Paths[pathKey];
            RegionMember regionMember = null;
            // A region already tied to this path is reused, so filling the same path again
            // replaces its area and brush instead of adding a second region.
            for (int i = 0; i < _useObject.Container.Regions.Count; i++)
            {
                if (_useObject.Container.Regions[i].PathKey == pathKey)
                {
                    regionMember = _useObject.Container.Regions[i];
                    break;
                }
            }
            // A new region takes Key equal to the current count, which is its index after Add, and
            // takes the current gradient mode. A reused region keeps its old mode.
            if(regionMember==null)
            {
                regionMember = new RegionMember();
                regionMember.Key = _useObject.Container.Regions.Count;
                regionMember.PathKey = pathKey;
                regionMember.Relation = "";
                regionMember.LinearGradientMode = _linearGradientMode;
                _useObject.Container.Regions.Add(regionMember);
            }
            // The area is rebuilt from the path on each call, so later edits to the path show up
            // on refill. Unlike the point overload, no save point is recorded here.
            regionMember.Region = new Region(pathMember.Path);
            regionMember.Brush = brush;
            regionMember.Bounds = regionMember.Region.GetBounds(_useObject.Graphics);
            return regionMember.Key;
        }
        /// <summary>
        /// 进行填充
        /// </summary>
        /// <param name="pointNow">填充的目标点</param>
        public int Fill(PointF pointNow, Brush brush)
        {
            //先确定在路径内,且能围成一个区域的路径集合
            List<PathMember> lstPath = new List<PathMember>();
            Region lstRegion = null;
            GraphicsPath tempPath = new GraphicsPath();
            // Each non-empty path is first tested against its bounding rectangle, which is cheap.
            // Only a path that passes is closed by CloseAllFiguresSmart and tested exactly against
            // the click.
            for (int i = 0; i < _useObject.Container.Paths.Count; i++)
            {
                if(_useObject.Container.Paths[i].Path.PointCount!=0)
                {
                    tempPath.Reset();
                    tempPath.AddRectangle(_useObject.Container.Paths[i].Path.GetBounds());
                     
                    if (tempPath.IsVisible(pointNow))
                    {
                        GraphicsPath path = CloseAllFiguresSmart(_useObject.Container.Paths[i].Path);
                        if (path.IsVisible(pointNow))
                        {
                            // The copy keeps the source key and pen. The key is what the exclusion
                            // step below matches on.
                            PathMember pathm = new PathMember();
                            pathm.Path = (GraphicsPath)path.Clone();
                            pathm.Key = _useObject.Container.Paths[i].Key;
                            pathm.Pen = _useObject.Container.Paths[i].Pen;
                            lstPath.Add(pathm);
                        }
                    } 
                }
            }
            _inShapeMember = lstPath; 
           
            //接着,进行区域填充
            if (lstPath.Count == 0)//目标点至在所有封闭图形外,则围成的区域为除整个画板外的所有路径以外的大矩形
            {
                //先获得矩形
                GraphicsPath bordPath = new GraphicsPath();
                // The click lies inside no closed path, so the starting area is the whole canvas,
                // its size converted to pixels from NowWidth and NowHeight with the DPI settings.
                bordPath.AddRectangle(new RectangleF(0, 0,  _useObject.Coordinate.ChangeValueToWantPixel(_useObject.Setting.DpiX,_useObject.Setting.NowWidth),
                    _useObject.Coordinate.ChangeValueToWantPixel(_useObject.Setting.DpiY, _useObject.Setting.NowHeight)));
                lstRegion = new Region(bordPath);
                //将其余封闭图形以外的路径在矩形区域中排除掉
                for (int i = 0; i < _useObject.Container.Paths.Count; i++)
                {
                    // A two-point path is a straight segment with no area to exclude. When it
                    // reaches into the area, CloseLineAndBounds returns the part of the area's
                    // bounding rectangle on the click's side, and intersecting with that part cuts
                    // the area along the line. A null result leaves the area uncut.
                    if (_useObject.Container.Paths[i].Path.PointCount == 2)
                    {
                        if (IfLineInRegion(lstRegion, _useObject.Container.Paths[i].Path))
                        {
                            GraphicsPath cut = CloseLineAndBounds(_useObject.Container.Paths[i].Path, pointNow,
                                lstRegion.GetBounds(_useObject.Graphics), lstRegion);
                            if (cut != null)
                            {
                                lstRegion.Intersect(cut);
                            }   
                        }
                    }
                    else
                    {
                        // Every other path, open or closed, is removed from the area.
                        lstRegion.Exclude(_useObject.Container.Paths[i].Path);
                    }    
                }
            }
            else//否则,用包含目标点的所有封闭路径的交区域减中间路径进行填充
            {
                // Intersecting all closed paths that contain the click gives the area common to
                // all of them.
                lstRegion = new Region(lstPath[0].Path);
                for (int i = 1; i < lstPath.Count; i++)
                {
                    lstRegion.Intersect(lstPath[i].Path);
                }
                // Paths not matched by key are cut out, so shapes drawn inside the area leave
                // holes. What gets excluded is the stored path, not a closed copy.
                for (int i = 0; i < _useObject.Container.Paths.Count; i++)
                {
                    if (!lstPath.Exists(p => p.Key == _useObject.Container.Paths[i].Key))
                    {
                        lstRegion.Exclude(_useObject.Container.Paths[i].Path);
                    }
                }
                //进行补充
                for (int i = 0; i < _useObject.Container.Paths.Count; i++)
                {
                    // The same line cut as in the canvas case, applied to the area left after
                    // exclusion. Each cut uses the current bounds, so the rectangle narrows as
                    // lines are applied.
                    if (_useObject.Container.Paths[i].Path.PointCount == 2&&IfLineInRegion(lstRegion,_useObject.Container.Paths[i].Path))
                    {                        
                        GraphicsPath cut = CloseLineAndBounds(_useObject.Container.Paths[i].Path, pointNow,
                            lstRegion.GetBounds(_useObject.Graphics), lstRegion);
                        if (cut != null)
                        {
                            lstRegion.Intersect(cut);
                        }
                    }
                }
                if (brush is LinearGradientBrush)
                {
                    // The gradient is rebuilt to span the new area's bounds with the current mode,
                    // keeping the first two of the caller's LinearColors. The caller's brush is
                    // disposed, so the caller must not use it after this call. Only this branch
                    // does this; the canvas branch keeps the brush as passed.
                    LinearGradientBrush lineGradient= brush as LinearGradientBrush;
                    //颜色不应该使用反色
                    LinearGradientBrush lgb = new LinearGradientBrush(lstRegion.GetBounds(_useObject.Graphics),
                            lineGradient.LinearColors[0],
                            lineGradient.LinearColors[1], _linearGradientMode);
                    // Any exception from copying the preset colours is dropped, leaving the plain
                    // two-colour gradient.
                    try
                    {
                        lgb.InterpolationColors = lineGradient.InterpolationColors;
                    }
                    catch
                    { }
                    lineGradient.Dispose();
                    brush = lgb;
                }
            }

            if (lstRegion == null)
                return -1;
            
            //得到区域，返回区域编号
            RegionMember region = null;
            // region is always null here, so each point fill appends a new region. It has PathKey
            // -1, tying it to no single path, and a Key equal to its index.
            if (region == null)
            {
                region = new RegionMember();
                region.Key = _useObject.Container.Regions.Count;
                region.PathKey = -1;
                region.Relation = "";
                region.LinearGradientMode = _linearGradientMode;
                _useObject.Container.Regions.Add(region);
            } 
            region.Brush = brush;
            region.Region = lstRegion;
            region.Bounds = lstRegion.GetBounds(_useObject.Graphics);             
            // The save point is taken after the region is already in the list.
            _monitor.RegionSavePoint("FillRegion");

            return region.Key;
        }
        /// <summary>
        /// 为路径显式闭合，满足画封闭图形面需要
        /// </summary>
        private GraphicsPath CloseAllFiguresSmart(GraphicsPath path)
        {
            // Rebuilds the path in two passes, Bezier points first and then the remaining points
            // as straight segments, and closes every figure of the result. The caller's path is
            // not changed; a new path is returned.
            List<PointF> pos = new List<PointF>();
            List<byte> types = new List<byte>();
            // The first pass keeps each Bezier point, and each start point that opens a Bezier,
            // with its original type byte, so curves stay curves.
            for (int i = 0; i < path.PointCount; i++)
            {
                //封闭图形有哪些线段已经被封闭，满足直接取出点，构建新路径后，进行封闭操作，会出现问题
                if ((path.PathTypes[i] == (byte)PathPointType.Start && path.PathTypes[i + 1] == (byte)PathPointType.Bezier3)
                    || (path.PathTypes[i] == (byte)PathPointType.Bezier3 || path.PathTypes[i] == (byte)(PathPointType.Bezier3 | PathPointType.CloseSubpath)))
                {
                    pos.Add(path.PathPoints[i]);
                    types.Add(path.PathTypes[i]);
                }
            }
            // lastIndex marks where the Bezier points end inside pos.
            int lastIndex = pos.Count;
            for (int i = 0; i < path.PointCount; i++)
            {
                // The second pass appends the other points in order, each typed Line. A point is
                // skipped when its coordinates equal a straight point already added in this pass.
                // Matching a Bezier point does not skip it, because that match has an index below
                // lastIndex.
                if (!pos.Contains(path.PathPoints[i]) || pos.IndexOf(path.PathPoints[i]) <= lastIndex - 1)
                {
                    if (path.PathTypes[i] != (byte)PathPointType.Bezier3 && path.PathTypes[i] != (byte)(PathPointType.Bezier3 | PathPointType.CloseSubpath))
                    {
                        if (!(path.PathTypes[i] == (byte)PathPointType.Start && path.PathTypes[i + 1] == (byte)PathPointType.Bezier3))
                        {
                            pos.Add(path.PathPoints[i]);
                            types.Add((byte)PathPointType.Line);//因为只有1是line类型的曲线
                        }
                    }
                }
            }
            GraphicsPath temp = new GraphicsPath(pos.ToArray(), types.ToArray());
            // When no points were collected, a clone of the source is closed instead, so the
            // caller still gets a path.
            if (temp.PointCount == 0)
            {
                temp = (GraphicsPath)path.Clone();
            }
            temp.CloseAllFigures();
            return temp;
        }
        /// <summary>
        /// 判断直线是否在区域内
        /// </summary>
        private bool IfLineInRegion(Region region,GraphicsPath path)
        {
            // Decides whether a two-point segment reaches into region. The caller cuts along the
            // line only when this returns true.
            RectangleF bound = region.GetBounds(_useObject.Graphics);
            Point topPoint = Point.Truncate(path.PathPoints[0].Y >= path.PathPoints[1].Y ? path.PathPoints[0] : path.PathPoints[1]);
            Point btmPoint = Point.Truncate(path.PathPoints[0].Y < path.PathPoints[1].Y ? path.PathPoints[0] : path.PathPoints[1]);
            // If any part of the segment's bounding rectangle lies inside the region, the answer
            // is true at once.
            if(region.IsVisible(path.GetBounds()))
            {
                return true;
            }
            RectangleF rect = path.GetBounds();
            // A horizontal or vertical segment has a bounding rectangle with no area, so its two
            // endpoints are tested instead.
            if (rect.Height == 0 || path.GetBounds().Width == 0)
            {
                if (region.IsVisible(path.PathPoints[0]) || region.IsVisible(path.PathPoints[1]))
                {
                    return true;
                }
            }
            GraphicsPath rectPath = new GraphicsPath();
            rectPath.AddRectangle(bound);
            // Otherwise the segment is crossed with the region's bounding rectangle. A single
            // crossing that equals an endpoint after rounding means the segment only touches at
            // its end, which gives false; for example, a crossing at (99.6, 40.2) matches an
            // endpoint at (100, 40). A single crossing elsewhere, or two or more, gives true. No
            // crossings, or a null list, gives false.
            List<PointF> poss = GeometryTool.IntersectionInPath(rectPath, path);
            if (poss != null)
            {
                if(poss.Count>0)
                {
                    if(poss.Count==1)
                    {
                        if ((Convert.ToInt32(poss[0].X) == Convert.ToInt32(path.PathPoints[0].X) && Convert.ToInt32(poss[0].Y) == Convert.ToInt32(path.PathPoints[0].Y)) ||
                    (Convert.ToInt32(poss[0].X) == Convert.ToInt32(path.PathPoints[1].X) && Convert.ToInt32(poss[0].Y) == Convert.ToInt32(path.PathPoints[1].Y))) 
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }                    
                }
                else
                {
                    return false;
                }                   
            }
            return false;
        }
        /// <summary>
        /// 组合线和边
        /// </summary>
        private GraphicsPath CloseLineAndBounds(GraphicsPath path,PointF pointNow,RectangleF bound,Region region)
        {
            // Splits the bound rectangle along the infinite line through a two-point path. It
            // returns the piece that contains pointNow, or the other piece when the first does
            // not. Null means no split could be made.
            if (path.PointCount != 2)
                return null;
            PointF[] points=path.PathPoints;
            PointF topLeft = new PointF(bound.X, bound.Y);
            PointF topRight = new PointF(bound.Width + bound.X, bound.Y);
            PointF lowLeft = new PointF(bound.X, bound.Height + bound.Y);
            PointF lowRight = new PointF(bound.X + bound.Width, bound.Y + bound.Height);
            // sPath first holds the rectangle so the line can be crossed with its edges. It is
            // then reset and reused for the returned piece.
            GraphicsPath sPath = new GraphicsPath();
            sPath.AddPolygon(new PointF[] { topLeft, topRight, lowRight, lowLeft});
            // The line is passed as slope and intercept. When the intercept is infinite, b carries
            // the X of the first point instead.
            float k = GeometryTool.LineSlope(points[0], points[1]);
            float b = GeometryTool.CalLineStep(k, points[0]);
            if (float.IsInfinity(b))
            {
                b = points[0].X;
            }            
            List<PointF> poss = GeometryTool.IntersectionInPath(sPath, k, b);
            if (poss == null)
            {
                return null;
            }
            // A crossing count other than two, such as two edges reporting the same corner, is
            // reduced by dropping each crossing whose rounded X or rounded Y matches one already
            // kept. Anything but exactly two survivors gives null.
            if (poss.Count != 2)
            {
                List<PointF> tempPoss = new List<PointF>();
                for (int i = 0; i < poss.Count; i++)
                {
                    bool same = false;
                    for (int j = 0; j < tempPoss.Count; j++)
                    {
                        if (i != j)
                        {
                            if (Convert.ToInt32(poss[i].X) != Convert.ToInt32(tempPoss[j].X)
                                && Convert.ToInt32(poss[i].Y) != Convert.ToInt32(tempPoss[j].Y))

                                continue;
                            same = true;
                            break;
                        }
                    }
                    if (!same)
                    {
                        tempPoss.Add(poss[i]);
                    }
                }
                if (tempPoss.Count != 2)
                {
                    return null;
                }
                poss.Clear();
                poss.AddRange(tempPoss.ToArray());
            }
            sPath.Reset();

            PointF temp = PointF.Empty;
            PointF sTemp = PointF.Empty;
            // temp is the lower crossing on screen (larger Y) and sTemp the upper one. The
            // branches below find which edges they lie on by comparing rounded coordinates with
            // the bound's edges.
            temp= poss[0].Y >= poss[1].Y ? poss[0] : poss[1];
            sTemp = poss[0].Y < poss[1].Y ? poss[0] : poss[1];
            // sTemp on the top edge and temp on the bottom edge split the rectangle into left and
            // right pieces. For bound (0,0,100,100) with crossings (30,0) and (70,100), the first
            // polygon is (0,0), (30,0), (70,100), (0,100). A click at (10,50) returns it, and a
            // click at (90,50) gets (100,0), (100,100), (70,100), (30,0).
            if (Convert.ToInt32(sTemp.Y) == Convert.ToInt32(bound.Y))
            {
                if (Convert.ToInt32(temp.Y) == Convert.ToInt32(bound.Y + bound.Height))
                {
                    sPath.AddPolygon(new PointF[] { topLeft, sTemp, temp, lowLeft });
                    if (sPath.IsVisible( pointNow))
                    {
                        return sPath;
                    }
                    else
                    {
                        sPath.Reset();
                        sPath.AddPolygon(new PointF[] { topRight, lowRight, temp, sTemp });
                        return sPath;
                    }
                }
                else if (Convert.ToInt32(temp.X) == Convert.ToInt32(bound.X))
                {
                    // temp on the left edge cuts off the top-left corner as a triangle, and the
                    // other piece is the rest of the rectangle.
                    sPath.AddPolygon(new PointF[] { topLeft, sTemp, temp});
                    if (sPath.IsVisible(pointNow))
                    {
                        return sPath;
                    }
                    else
                    {
                        sPath.Reset();
                        sPath.AddPolygon(new PointF[] { sTemp, topRight, lowRight, lowLeft, temp });
                        return sPath;
                    }
                }
                else
                {
                    // Otherwise temp is taken to lie on the right edge, and the triangle is the
                    // top-right corner.
                    sPath.AddPolygon(new PointF[] { sTemp, topRight, temp});
                    if (sPath.IsVisible(pointNow))
                    {
                        return sPath;
                    }
                    else
                    {
                        sPath.Reset();
                        sPath.AddPolygon(new PointF[] { topLeft, sTemp, temp, lowRight, lowLeft });
                        return sPath;
                    }
                }
            }
            else
            {
                // sTemp lies below the top edge. If temp is also off the bottom edge, the line
                // runs side to side and splits the rectangle into upper and lower pieces, with the
                // vertex order set by the side sTemp is on.
                if (Convert.ToInt32(temp.Y) != Convert.ToInt32(bound.Y + bound.Height))
                {
                    if (Convert.ToInt32(sTemp.X) == Convert.ToInt32(bound.X))
                    {
                        sPath.AddPolygon(new PointF[] { topLeft, topRight, temp, sTemp }); 
                        if (sPath.IsVisible(pointNow))
                        {
                            return sPath;
                        }
                        else
                        {
                            sPath.Reset();
                            sPath.AddPolygon(new PointF[] { sTemp, temp, lowRight, lowLeft });
                            return sPath;
                        }                            
                    }
                    else
                    {
                        sPath.AddPolygon(new PointF[] { topLeft, topRight, sTemp, temp });
                        if (sPath.IsVisible(pointNow))
                        {
                            return sPath;
                        }
                        else
                        {
                            sPath.Reset();
                            sPath.AddPolygon(new PointF[] { temp, sTemp, lowRight, lowLeft });
                            return sPath;
                        }
                    }
                }
                else
                {
                    // temp on the bottom edge cuts off a bottom corner as a triangle: bottom-left
                    // when sTemp is on the left edge, otherwise bottom-right.
                    if (Convert.ToInt32(sTemp.X) == Convert.ToInt32(bound.X))
                    {
                        sPath.AddPolygon(new PointF[] { lowLeft, sTemp, temp});
                        if (sPath.IsVisible(pointNow))
                        {
                            return sPath;
                        }
                        else
                        {
                            sPath.Reset();
                            sPath.AddPolygon(new PointF[] { sTemp, topLeft, topRight, lowRight, temp });
                            return sPath;
                        }
                    }
                    else
                    {
                        sPath.AddPolygon(new PointF[] { lowRight, temp, sTemp });
                        if (sPath.IsVisible(pointNow))
                        {
                            return sPath;
                        }
                        else
                        {
                            sPath.Reset();
                            sPath.AddPolygon(new PointF[] { topLeft, topRight, sTemp, temp, lowLeft });
                            return sPath;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks for the paths whose outlines pass within half a pen width of the click. The pen
        /// starts as wide as the larger canvas side and narrows, and the method keeps the last set
        /// that passed the closure check for BecomeCloseRegion.
        /// </summary>
        internal int FillByOutlineBand(PointF pointNow, Brush brush)
        {
            Region cRegion=null;
            string relation = "";
            List<PathMember> lstMembers = new List<PathMember>();
            List<PathMember> lstNoChangeMembers = new List<PathMember>();
            Pen pen = new Pen(Color.White);
            float width = Math.Max(_useObject.Setting.Width, _useObject.Setting.Height);
            // The width shrinks by countIndex times dec each round, so the amount taken grows by
            // dec each time. Starting at 800 with dec 100, the widths tried are 800, 700, 500 and
            // 200.
            float dec = 100;
            float countIndex = 0;
            float noChangeIndex = 0;
            while(width>0)
            {
                width -= (countIndex * dec);
                pen.Width = width;
                lstMembers.Clear();
                for (int i = 0; i < _useObject.Container.Paths.Count; i++)
                {
                    //isVisbility包括了内外两边，所以应加判断
                    if (_useObject.Container.Paths[i].Path.IsOutlineVisible(pointNow,pen))
                    {
                            lstMembers.Add(_useObject.Container.Paths[i]);
                    }
                }    
                // A qualifying set is copied to lstNoChangeMembers, the last set known to qualify.
                if(IfCanFormCloseShape(lstMembers))
                {
                    lstNoChangeMembers.Clear();
                    for (int i = 0; i < lstMembers.Count; i++)
                    {
                        lstNoChangeMembers.Add(lstMembers[i]);
                    }
                    countIndex ++;
                    // The search ends when the next width would equal noChangeIndex, the target
                    // recorded at the last failure.
                    if ((width - (countIndex * dec)) == noChangeIndex)
                    {
                        cRegion = BecomeCloseRegion(lstNoChangeMembers, out relation);
                        break;
                    }
                }
                else 
                {
                    // After a failure with an earlier qualifying set, the target is set one step
                    // below the current width and the step is cut tenfold, so the search refines.
                    // Once the step drops below 1, the last qualifying set is used. With no
                    // qualifying set yet, the call returns -1.
                    if (IfCanFormCloseShape(lstNoChangeMembers))
                    {
                        noChangeIndex = width - dec; 

                        dec /= 10;
                        if (dec < 1)
                        {
                            cRegion = BecomeCloseRegion(lstNoChangeMembers, out relation);
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    return -1;     
                }
            }
            // As in Fill, no region means nothing is filled.
            if (cRegion == null)
                return -1;
            
            // An existing region with the same Relation string is reused rather than appended. An
            // empty Relation, which every point fill carries, ties the region to nothing.
            RegionMember region = null;
            for (int i = 0; i < _useObject.Container.Regions.Count; i++)
            {
                if (relation != "" && _useObject.Container.Regions[i].Relation == relation)
                {
                    region = _useObject.Container.Regions[i];
                    break;
                }
            }
            if(region==null)
            {
                region = new RegionMember();
                region.Key = _useObject.Container.Regions.Count;
                region.Relation = relation ;
                region.PathKey = -1;
                _useObject.Container.Regions.Add(region);
            }
            // Unlike Fill, this region gets no Bounds or gradient mode, and no save point is
            // recorded.
            region.Region = cRegion;
            region.Brush = brush;
            return region.Key;
        }
        /// <summary>
        /// 判断已确定的路径列表是否有闭合可能
        /// </summary>
        private bool IfCanFormCloseShape(List<PathMember> lstPath)
        {
            return true;
        }
        private Region BecomeCloseRegion(List<PathMember> lstPath,out string cRelation)
        {
            cRelation = "";
            return null;
        }
        #region 根据角度区间进行确定(同时可与其他两种方法结合,用以确定区域在abs侧(左上\右下)
        /// <summary>
        /// 扫描的分辨率
        /// </summary>
        public int FillScanInterval
        {
            // Integer division sets the ray count, so 7 gives 51 rays, the last at 350 degrees.
            // Values above 360 give none, and the fill returns -1.
            get
            {
                return _scanInterval;
            }
            set
            {
                _scanInterval = value;
            }
        }
        /// <summary>
        /// Casts rays from the click at each multiple of FillScanInterval and clips each ray to the
        /// canvas edge. The nearest crossing with any path becomes a polygon vertex, and the
        /// polygon of those vertices, in ray order, becomes a new region.
        /// </summary>
        internal int FillByRays(PointF pointNow, Brush brush)
        {
            //对角度进行分隔扫描
            int Times = 360 / _scanInterval;
            PointF sPoint = PointF.Empty;
            PointF ePoint = PointF.Empty;
            float k;
            float angle;
            GraphicsPath linepath = new GraphicsPath();
            List<PointF> vPath = new List<PointF>();
            List<PointF> vPath2 = new List<PointF>();
            PointF[] points = new PointF[4];
            float[] ks = new float[4];
            float[] angles = new float[4];
            // Canvas corners in the order bottom-right, bottom-left, top-left, top-right, with Y
            // growing downward.
            points[0] = new PointF(_useObject.Setting.Width, _useObject.Setting.Height);
            points[1] = new PointF(0, _useObject.Setting.Height);
            points[2] = new PointF(0, 0);
            points[3] = new PointF(_useObject.Setting.Width, 0);            
            for (int i = 0; i < 4; i++)
            {
                ks[i] = GeometryTool.LineSlope(pointNow, points[i]);
            }
            // The angles to these corners sort the rays by exit edge: up to angles[0] a ray leaves
            // through the right edge, then through the bottom (Y = Height), then the left, then
            // the top.
            angles[0] = GeometryTool.CalPosAngle(ks[0]);
            angles[1] = GeometryTool.CalPosAngle(ks[1]);
            angles[2] = GeometryTool.CalPosAngle(ks[2])+180;
            angles[3]=GeometryTool.CalPosAngle(ks[3])+180;
            for (int i = 0; i < Times; i++)
            {
                angle = i * _scanInterval;
                // Tangent is undefined at 90 and 270 degrees, so those rays are set straight down
                // and straight up. With interval 90, a click at (400,300) and an 800 by 600
                // canvas, the 90-degree ray ends at (400,600) and the 270-degree ray at (400,0).
                if (i*_scanInterval == 90)
                {
                    sPoint.X = pointNow.X;
                    sPoint.Y = _useObject.Setting.Height;
                }
                else if (i * _scanInterval == 270)
                {
                    sPoint.X = pointNow.X;
                    sPoint.Y = 0;
                }
                else
                {
                    // Opposite angles share one slope, so the edge picked by angle decides which
                    // way the ray points. At 0 degrees, k is 0 and b is the click's Y, so the ray
                    // ends on the right edge at that same Y.
                    k = (float)Math.Tan(i * _scanInterval * Math.PI / 180);
                    float b = pointNow.Y - pointNow.X * k;
                    if (angle >= 0 && angle <= angles[0])
                    {
                        sPoint.X = _useObject.Setting.Width;
                        sPoint.Y = k * sPoint.X + b;
                    }
                    else if (angle > angles[0] && angle <= angles[1])
                    {
                        sPoint.Y = _useObject.Setting.Height;
                        sPoint.X = (sPoint.Y - b) / k;
                    }
                    else if (angle > angles[1] && angle <= angles[2])
                    {
                        sPoint.X = 0;
                        sPoint.Y = b;
                    }
                    else
                    {
                        sPoint.Y = 0;
                        sPoint.X = -b / k;
                    }                    
                }  

                // The segment runs from the edge point back to the click. A ray that crosses no
                // path adds no vertex.
                linepath.Reset();
                linepath.AddLine(sPoint, pointNow);
                ePoint = FindShortestPoint(linepath, pointNow);
                if (!ePoint.IsEmpty)
                {
                    vPath.Add(ePoint);
                }
            }
            // A polygon needs three vertices, so fewer hits make no region.
            if (vPath.Count < 3)
                return -1;

            GraphicsPath path = new GraphicsPath();
            path.AddPolygon(vPath.ToArray());
            Region region = new Region(path);
            // Unlike Fill, no bounds, gradient mode or save point are set here, and the key is the
            // region's index.
            RegionMember member = new RegionMember();
            member.Key = _useObject.Container.Regions.Count;
            member.PathKey = -1;
            member.Relation = "";
            member.Brush = brush;
            member.Region = region;
            _useObject.Container.Regions.Add(member);
            return member.Key;
        }
        /// <summary>
        /// Returns the crossing of the segment with any stored path that lies nearest the click, or
        /// Empty when nothing crosses. On equal distances, the first crossing found is kept.
        /// </summary>
        private PointF FindShortestPoint(GraphicsPath linepath, PointF pointNow)
        {
            float dis = 0;
            PointF most = PointF.Empty;
            List<PointF> poss = new List<PointF>();
            for (int i = 0; i < _useObject.Container.Paths.Count; i++)
            {
                poss = GeometryTool.IntersectionInPath(linepath, _useObject.Container.Paths[i].Path);
                for (int j = 0; j < poss.Count; j++)
                {
                    if (most.IsEmpty)
                    {
                        most = poss[j];
                        dis = GeometryTool.TwoPointDistance(pointNow, most);
                    }
                    else
                    {
                        if (dis > GeometryTool.TwoPointDistance(pointNow, poss[j]))
                        {
                            dis = GeometryTool.TwoPointDistance(pointNow, poss[j]);
                            most = poss[j];
                        }
                    }
                }
            }
            return most;
        }
            #endregion
        #region 像素边界检测方法
        /// <summary>
        /// Renders every path in black onto a canvas-sized bitmap, each with its own pen width. It
        /// then floods outward from the click across non-black pixels, listing the black pixels it
        /// meets in _pathPoint.
        /// </summary>
        internal int FillByPixelBorder(PointF pointNow, Brush brush)
        {
            _borderX = Convert.ToInt32(_useObject.Setting.Width);
            _borderY = Convert.ToInt32(_useObject.Setting.Height); 
            _pathImage = new Bitmap(_borderX, _borderY);
            Graphics g = Graphics.FromImage(_pathImage);
            _checkMatrix = new byte[_borderX, _borderY];
            _pathPoint = new List<System.Drawing.Point>();
            Pen pen = new Pen(Color.Black);
            // Only pixels equal to opaque black under ToArgb count as border, so alpha is part of
            // the match.
            for (int i = 0; i < _useObject.Container.Paths.Count; i++)
            {
                pen.Width = _useObject.Container.Paths[i].Pen.Width;
                g.DrawPath(pen, _useObject.Container.Paths[i].Path);
            }
            // FindPath goes one call deeper for each pixel it reaches, so it runs on a thread whose
            // stack has room for a whole canvas.
            System.Threading.Thread finder = new System.Threading.Thread(() => FindPath(Convert.ToInt32(pointNow.X), Convert.ToInt32(pointNow.Y)), 1 << 30);
            finder.Start();
            finder.Join();
            // Join blocks until the flood has finished, so _pathPoint is complete before
            // ExplainPath runs.
            ExplainPath();
            // The graphics, bitmap and pixel lists are released here and are built anew on the
            // next call.
            g.Dispose();
            _pathImage.Dispose();
            _pathPoint = null;
            _checkMatrix = null;
            return -1;
        }
        /// <summary>
        /// 寻找路径
        /// 进入点未超出边界
        /// </summary>
        private void FindPath(int x, int y)
        {
            // Coordinates outside the bitmap are ignored, including a click beyond the canvas.
            if (x >= 0 && x < _borderX && y >= 0 && y < _borderY)
            {
                // The current pixel is marked visited and recorded if it is black. The flood still
                // goes on from a black start pixel.
                if (_checkMatrix[x, y] == 0)
                {
                    Color color = _pathImage.GetPixel(x, y);
                    if (color.ToArgb() == Color.Black.ToArgb())
                    {
                        _pathPoint.Add(new Point(x, y));
                    }
                    _checkMatrix[x, y] = 1;
                }    
                // A neighbour not yet visited is recorded and not entered when it is black, so
                // drawn outlines stop the flood. Otherwise the call recurses into it.
                if(x-1>0)
                {
                    if (_checkMatrix[x - 1, y] == 0)
                    {
                        Color color = _pathImage.GetPixel(x - 1, y);
                        if (color.ToArgb() == Color.Black.ToArgb())
                        {
                            _pathPoint.Add(new Point(x - 1, y));
                        }
                        else
                        {
                            FindPath(x - 1, y);
                        }
                        _checkMatrix[x - 1, y] = 1;
                    } 
                }
                if(y-1>0)
                {
                    if (_checkMatrix[x, y - 1] == 0)
                    {
                        Color color = _pathImage.GetPixel(x, y - 1);
                        if (color.ToArgb() == Color.Black.ToArgb())
                        {
                            _pathPoint.Add(new Point(x, y - 1));
                        }
                        else
                        {
                            FindPath(x, y - 1);
                        }
                        _checkMatrix[x, y - 1] = 1;
                    }
                }               
                if(x+1<_borderX)
                {
                    if (_checkMatrix[x + 1, y] == 0)
                    {
                        Color color = _pathImage.GetPixel(x + 1, y);
                        if (color.ToArgb() == Color.Black.ToArgb())
                        {
                            _pathPoint.Add(new Point(x + 1, y));
                        }
                        else
                        {
                            FindPath(x + 1, y);
                        }
                        _checkMatrix[x + 1, y] = 1;
                    }
                }
                if(y+1<_borderY)
                {
                    if (_checkMatrix[x, y + 1] == 0)
                    {
                        Color color = _pathImage.GetPixel(x, y + 1);
                        if (color.ToArgb() == Color.Black.ToArgb())
                        {
                            _pathPoint.Add(new Point(x, y + 1));
                        }
                        else
                        {
                            FindPath(x, y + 1);
                        }
                        _checkMatrix[x, y + 1] = 1;
                    }
                }
            }
        }
        /// <summary>
        /// 解释路径，形成图像
        /// </summary>
        private void ExplainPath()
        {

        }
        #endregion

        #region IDisposable 成员

        public void Dispose()
        {
            // Removing a new delegate works because delegates compare equal by target and method.
            // The constructor's handler is therefore detached before the channel is terminated.
            _messager.onReceived -= new ReceiveMessager(_messager_onReceived);
            CommandFactory.Terminate(CommandMember.FillOper);
        }

        #endregion
    }
}
