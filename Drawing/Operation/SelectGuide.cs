/*
 * Selects drawn shapes by click, toggle, select-all or rubber-band rectangle, then moves, rotates
 * or scales them, or drags one vertex of a picked shape. The selection lives in _unitMembers,
 * drawn from _useObject.Container.Paths, and edits transform those members' GraphicsPath objects
 * directly. The pivot, rubber band and handle pens are published to _useObject. An edit runs as
 * StartOper, then any number of InOper calls, then EndOper, which records a save point through
 * _drawer for completed move, rotate, scale and vertex edits and resets the operation. A command
 * messenger registers six selection commands on load and forwards commands addressed here to the
 * main form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BeldeMex.Mathematics;
using BeldeMex.Model;
using BeldeMex.Message;
namespace BeldeMex.Drawing.Operation
{
    public class SelectGuide : IDisposable
    {

        #region 私有变量
        /// <summary>
        /// Shared drawing state: it supplies the shape container and receives the selection, rubber
        /// band, pivot, and the handle pens and brushes that this class computes.
        /// </summary>
        private DrawUseObjects _useObject;
        /// <summary>
        /// Used to push scaled paths back, delete shapes and record named save points after a
        /// finished edit.
        /// </summary>
        private ShapeDrawer _drawer;
        /// <summary>
        /// Current selection; every operation works on these members, and CheckValidate refuses to
        /// start when any of them has left the container.
        /// </summary>
        private List<PathMember> _unitMembers;
        private GraphicsPath _path;
        private Cursor _cursor;
        private Pen _pen;
        /// <summary>
        /// Its width is the hit tolerance: outline tests widen paths by it, and vertex tests accept
        /// points within this many units on each axis.
        /// </summary>
        private Pen _selectPen;
        private SelectOperation _operation;

        /// <summary>
        /// Last pointer position of the running operation. Move, rotate and scale reset it after
        /// each step, so every step applies only the change since the previous one; ScaleSelect
        /// keeps it as the fixed corner of the rubber band.
        /// </summary>
        private PointF _startPoint = PointF.Empty;
        /// <summary>
        /// Pivot for rotation, set to the shape's barycenter when rotation starts and movable
        /// through InChangeRotateRefPoint.
        /// </summary>
        private PointF _rotateRefPoint = PointF.Empty;

        private Brush _selectPointBrush;
        private Pen _selectPointPen;
        private Brush _rotatePointBrush;
        private Pen _rotatePointPen;
        private Pen _scaleSelectPen;
        /// <summary>
        /// Chooses how many of a path's points must fall inside the rubber band for EndOper to
        /// select that path.
        /// </summary>
        private ScaleSelectType _scaleSelectType;

        /// <summary>
        /// Index of the vertex that ChangeShape drags within _changeShapePointMember's points; -1
        /// means no vertex was found.
        /// </summary>
        private int _changeShapePointId;
        private PathMember _changeShapePointMember;
        /// <summary>
        /// Set by StartOper for MoveShape when the press hit a selected shape; InOper moves nothing
        /// while it is false.
        /// </summary>
        private bool _bInShape;
        /// <summary>
        /// Fixed anchor for ChangeScale: the point of the first selected member farthest from where
        /// the drag began, which stays in place while the shapes scale around it.
        /// </summary>
        private PointF _pointScaleOld = PointF.Empty;

        /// <summary>
        /// Working copies of the dragged member's points and point types; ChangeShape edits one
        /// point here and rebuilds the path from both arrays.
        /// </summary>
        private PointF[] _oldPoints;
        private byte[] _oldTypes;

        /// <summary>
        /// When true, scaling uses one factor for both axes; StartOper resets it to false for each
        /// ChangeScale, so it has to be set after the drag starts.
        /// </summary>
        private bool _sameScale;
        /// <summary>
        /// When true, SelectShape toggles hit shapes in and out of the selection instead of
        /// replacing it.
        /// </summary>
        private bool _specialKeyPress;

        /// <summary>
        /// Messenger for CommandMember.SelectGuide, subscribed in the constructor and released in
        /// Dispose.
        /// </summary>
        private CommandMessager _messager;
        #endregion
        #region 事件

        public event SelectGuideHandle onStartSelect;//选择器开始操作
        public event SelectGuideHandle onEndSelect;//选择器结束操作

        #endregion
        #region 构造函数
        public SelectGuide(DrawUseObjects useObject, ShapeDrawer drawer, GraphicsPath tempPath, Pen nowPen, Pen selectPen)
        {
            _useObject = useObject;
            _drawer = drawer;
            _path = tempPath;
            _pen = nowPen;
            _selectPen = selectPen;

            // Handle colours derive from the background: select points are filled with the
            // background colour and outlined in its inverse, so a white background gives black
            // outlines.
            _selectPointBrush = new SolidBrush(useObject.Setting.BackColor);
            _useObject.SelectPointBrush = _selectPointBrush;
            Color c = Color.FromArgb(255 - _useObject.Setting.BackColor.R, 255 - _useObject.Setting.BackColor.G, 255 - _useObject.Setting.BackColor.B);
            _selectPointPen = new Pen(c, 1);
            _useObject.SelectPointPen = _selectPointPen;

            // The rotation handle keeps the inverse colour's red and blue with full green; on a
            // white background c is black and c2 is pure green.
            Color c2 = Color.FromArgb(c.R, 255, c.B);
            _rotatePointBrush = new SolidBrush(c2);
            _rotatePointPen = new Pen(c, 1);

            _scaleSelectPen = new Pen(c, 1);
            _scaleSelectPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

            _useObject.RotatePointBrush = _rotatePointBrush;
            _useObject.RotatePointPen = _rotatePointPen;
            _useObject.SelectScalePen = _scaleSelectPen;

            _unitMembers = new List<PathMember>();

            // Gets the messenger for this member and listens for commands; Dispose removes this
            // handler and terminates the messenger.
            _messager = CommandFactory.GetInstance(CommandMember.SelectGuide);
            _messager.onReceived += new ReceiveMessager(_messager_onReceived);
        }

        /// <summary>
        /// A broadcast ~Load registers this class's commands, and a command addressed to
        /// SelectGuide is passed on to the main form; any other command is ignored.
        /// </summary>
        private void _messager_onReceived(Command command)
        {
            if (command.Receiver == CommandMember.All)
            {
                if (command.CommandKey == "~Load")
                {
                    AddCommand();
                }
            }
            else if (command.Receiver == CommandMember.SelectGuide)
            {
                ExcuteCommand(command);
            }

        }

        /// <summary>
        /// Builds the six Select-type commands this class answers to (SelectShape, SelectScale,
        /// Move, Rotate, Change, Scale), each from MainForm to SelectGuide, and hands them to
        /// CommandBank as one list.
        /// </summary>
        private void AddCommand()
        {
            List<Command> commandList = new List<Command>();

            Command c1 = new Command();
            c1.Sender = CommandMember.MainForm;
            c1.Receiver = CommandMember.SelectGuide;
            c1.CommandKey = "ss";
            c1.CommandText = "SelectShape";
            c1.CommandComment = "对象选择";
            c1.CommandType = "Select";
            commandList.Add(c1);

            Command c2 = new Command();
            c2.Sender = CommandMember.MainForm;
            c2.Receiver = CommandMember.SelectGuide;
            c2.CommandKey = "sd";
            c2.CommandText = "SelectScale";
            c2.CommandComment = "区域选择";
            c2.CommandType = "Select";
            commandList.Add(c2);

            Command c3 = new Command();
            c3.Sender = CommandMember.MainForm;
            c3.Receiver = CommandMember.SelectGuide;
            c3.CommandKey = "sq";
            c3.CommandText = "Move";
            c3.CommandComment = "移动对象";
            c3.CommandType = "Select";
            commandList.Add(c3);

            Command c4 = new Command();
            c4.Sender = CommandMember.MainForm;
            c4.Receiver = CommandMember.SelectGuide;
            c4.CommandKey = "sr";
            c4.CommandText = "Rotate";
            c4.CommandComment = "旋转对象";
            c4.CommandType = "Select";
            commandList.Add(c4);

            Command c5 = new Command();
            c5.Sender = CommandMember.MainForm;
            c5.Receiver = CommandMember.SelectGuide;
            c5.CommandKey = "sc";
            c5.CommandText = "Change";
            c5.CommandComment = "对象变形";
            c5.CommandType = "Select";
            commandList.Add(c5);

            Command c6 = new Command();
            c6.Sender = CommandMember.MainForm;
            c6.Receiver = CommandMember.SelectGuide;
            c6.CommandKey = "sw";
            c6.CommandText = "Scale";
            c6.CommandComment = "对象缩放";
            c6.CommandType = "Select";
            commandList.Add(c6);
           
            CommandBank.AddCommandByOtherObject(commandList);
        }

        /// <summary>
        /// Echoes the received command as a new Command with the same key, text, comment and type
        /// but with sender and receiver swapped to SelectGuide and MainForm, and sends it through
        /// the messenger.
        /// </summary>
        private void ExcuteCommand(Command command)
        {
            Command c = new Command();
            c.CommandKey = command.CommandKey;
            c.CommandText = command.CommandText;
            c.CommandComment = command.CommandComment;
            c.CommandType = command.CommandType;
            c.Receiver = CommandMember.MainForm;
            c.Sender = CommandMember.SelectGuide;

            _messager.Excute(c);
        }
        #endregion

        #region 公用属性
        /// <summary>
        /// Total number of path points over all selected members; 0 when nothing is selected.
        /// </summary>
        public int SelectPointNum
        {
            get
            {
                int num = 0;
                for (int i = 0; i < _unitMembers.Count; i++)
                {
                    num += _unitMembers[i].Path.PointCount;
                }
                return num;
            }
        }


        /// <summary>
        /// Setting this replaces the list that all operations read and modify in place.
        /// </summary>
        public List<PathMember> UnitMembers
        {
            get
            {
                return _unitMembers;
            }
            set
            {
                _unitMembers = value;
            }
        }

        public PointF RotateRefPoint
        {
            get
            {
                return _rotateRefPoint;
            }
            set
            {
                _rotateRefPoint = value;
            }
        }


        public Cursor Cursor
        {
            get
            {
                return _cursor;
            }
            set
            {
                _cursor = value;
            }
        }

        public bool SameScale
        {
            get
            {
                return _sameScale;
            }
            set
            {
                _sameScale = value;
            }
        }



        /// <summary>
        /// Set only when StartOper succeeds, and reset to NoOperaion by EndOper.
        /// </summary>
        public SelectOperation Operation
        {
            get
            {
                return _operation;
            }
        }

        public bool SpecialKeyPress
        {
            get
            {
                return _specialKeyPress;
            }
            set
            {
                _specialKeyPress = value;
            }
        }

        public ScaleSelectType ScaleSelectType
        {
            get { return _scaleSelectType; }
            set { _scaleSelectType = value; }
        }
        #endregion

        #region 公用方法
        /// <summary>
        /// Returns false when the operation cannot start, and in that case onStartSelect is not
        /// raised. _startPoint is set before any check, but _operation only once the operation
        /// has started, so a refused one leaves nothing for InOper and EndOper to apply.
        /// </summary>
        public bool StartOper(SelectOperation operation, PointF pointNow)
        {
            _startPoint = pointNow;
            switch (operation)
            {
                case SelectOperation.ChangeShape:
                    // Each geometric operation first requires a non-empty selection whose members
                    // are all still in the container.
                    if (!CheckValidate())
                    {
                        return false;
                    }
                    // Finds the first vertex of any selected member within the select pen's width
                    // of the press. IsNearPoint sets _cursor on each test, so the cursor ends as
                    // SizeAll on a hit and Default otherwise.
                    _changeShapePointId = -1;
                    _oldPoints = null;
                    _oldTypes = null;
                    for (int i = 0; i < _unitMembers.Count; i++)
                    {

                        for (int j = 0; j < _unitMembers[i].Path.PointCount; j++)
                        {
                            if (IsNearPoint(pointNow, _unitMembers[i].Path.PathPoints[j]))
                            {
                                _changeShapePointMember = _unitMembers[i];
                                _changeShapePointId = j;
                                // This break leaves only the inner loop; the check below ends the
                                // outer one as well.
                                break;
                            }
                        }
                        if (_changeShapePointId != -1)
                        {
                            break;
                        }
                    }
                    if (_changeShapePointId == -1)
                    {
                        return false;
                    }
                    // The cloned arrays become the working copies that InOper and EndOper edit and
                    // rebuild the path from.
                    _oldPoints = (PointF[])_changeShapePointMember.Path.PathPoints.Clone();
                    _oldTypes = (byte[])_changeShapePointMember.Path.PathTypes.Clone();

                    break;
                case SelectOperation.MoveShape:
                    if (!CheckValidate())
                    {
                        return false;
                    }
                    // The press must land inside a selected shape's fill or on its outline widened
                    // by _selectPen; the first hit is enough.
                    _bInShape = false;
                    for (int i = 0; i < _unitMembers.Count; i++)
                    {
                        if (_unitMembers[i].Path.PointCount == 2 && _unitMembers[i].Path.IsOutlineVisible(pointNow, _selectPen))
                        {
                            _bInShape = true;
                            break;
                        }
                        else
                        {
                            if (_unitMembers[i].Path.IsVisible(pointNow) || _unitMembers[i].Path.IsOutlineVisible(pointNow, _selectPen))
                            {
                                _bInShape = true;
                                break;
                            }

                        }
                    }
                    if (!_bInShape)
                    {
                        return false;
                    }
                    break;
                case SelectOperation.RotateShape:
                    if (!CheckValidate())
                    {
                        return false;
                    }
                    // Rotation works on one shape only; with two or more selected it refuses to
                    // start.
                    if (_unitMembers.Count != 1)
                    {
                        return false;
                    }

                    // The default pivot is the barycenter of the shape's points, published so it
                    // can be drawn.
                    _rotateRefPoint = GeometryTool.BaryCenterOfPolygon(_unitMembers[0].Path.PathPoints);
                    _useObject.RotateRefPoint = _rotateRefPoint;
                    break;
                case SelectOperation.ChangeScale:
                    if (!CheckValidate())
                    {
                        return false;
                    }

                    // Only the first selected member supplies the anchor, even when several
                    // members are scaled.
                    _sameScale = false;
                    _pointScaleOld = FindFarthestPointInPoints(_unitMembers[0].Path.PathPoints, pointNow);
                    break;

                // Rubber-band selection needs no prior selection and always starts; _startPoint
                // becomes its fixed corner.
                case SelectOperation.ScaleSelect:
                    break;
            }
            _operation = operation;

            #region 事件处理

            if (onStartSelect != null)
            {
                SelectEventArgs selectEvents = new SelectEventArgs();
                selectEvents.Operation = _operation;
                selectEvents.SelectNum = _unitMembers.Count;
                onStartSelect(selectEvents);
            }
            #endregion
            return true;
        }
        public void InOper(PointF pointNow)
        {
            // Each call builds a fresh transform for just this step. Because _startPoint moves to
            // pointNow afterward, the steps add up to the whole drag.
            Matrix matrix = new Matrix();
            switch (_operation)
            {
                case SelectOperation.MoveShape:
                    if (!CheckValidate())
                    {
                        return;
                    }
                    if (!_bInShape)
                    {
                        return;
                    }
                    // Example: last point (10,10) and current point (15,12) give a shift of (5,2),
                    // applied to every selected path.
                    matrix.Translate(pointNow.X - _startPoint.X, pointNow.Y - _startPoint.Y);
                    _startPoint = pointNow;
                    for (int i = 0; i < _unitMembers.Count; i++)
                    {
                        _unitMembers[i].Path.Transform(matrix);
                    }
                    break;


                case SelectOperation.ChangeScale:
                    if (!CheckValidate())
                    {
                        return;
                    }
                    // The cursor follows drag direction: both coordinates moving the same way
                    // shows the NW-SE resize cursor, and opposite ways show the NE-SW one.
                    if (_startPoint.X >= pointNow.X && _startPoint.Y >= pointNow.Y
                        || _startPoint.X <= pointNow.X && _startPoint.Y <= pointNow.Y)//左上或右下移动
                    {
                        _cursor = Cursors.SizeNWSE;
                    }
                    else if (_startPoint.X >= pointNow.X && _startPoint.Y <= pointNow.Y
                        || _startPoint.X <= pointNow.X && _startPoint.Y >= pointNow.Y)//左下，右上
                    {
                        _cursor = Cursors.SizeNESW;
                    }
                    else
                    {
                        _cursor = Cursors.SizeNESW;
                    }

                    // A pointer level with the anchor on either axis would give a zero factor and
                    // flatten the shapes, so that step is skipped and _startPoint stays put.
                    if (_pointScaleOld.X - pointNow.X == 0 || _pointScaleOld.Y - pointNow.Y == 0)
                    {
                        return;
                    }
                    // Scaling happens about the anchor: shift it to the origin, scale, then shift
                    // back. Each factor is (anchor − now)/(anchor − last); with anchor X 0, last X
                    // 100 and now X 150, the X factor is 1.5.
                    matrix.Translate(-_pointScaleOld.X, -_pointScaleOld.Y, MatrixOrder.Append);
                    if (_sameScale)
                    {
                        // Uniform mode averages the two axis factors, so 1.5 and 0.5 give 1.0 on
                        // both axes.
                        float xScale = (_pointScaleOld.X - pointNow.X) / (_pointScaleOld.X - _startPoint.X);
                        float yScale = (_pointScaleOld.Y - pointNow.Y) / (_pointScaleOld.Y - _startPoint.Y);
                        matrix.Scale((xScale + yScale) / 2, (xScale + yScale) / 2, MatrixOrder.Append);
                    }
                    else
                    {
                        matrix.Scale((_pointScaleOld.X - pointNow.X) / (_pointScaleOld.X - _startPoint.X),
                                     (_pointScaleOld.Y - pointNow.Y) / (_pointScaleOld.Y - _startPoint.Y), MatrixOrder.Append);
                    }
                    matrix.Translate(_pointScaleOld.X, _pointScaleOld.Y, MatrixOrder.Append);
                    for (int i = 0; i < _unitMembers.Count; i++)
                    {
                        _unitMembers[i].Path.Transform(matrix);
                        // Scaled paths are also handed to _drawer under each member's key.
                        _drawer.ChangeShape(_unitMembers[i].Key, _unitMembers[i].Path);
                    }
                    _startPoint = pointNow;
                    break;
                case SelectOperation.ChangeShape:
                    if (!CheckValidate())
                    {
                        return;
                    }
                    if (_changeShapePointId == -1)
                    {
                        return;
                    }
                    // Replaces only the dragged vertex in the working copy, then swaps in a new
                    // path built from all points and types, so the vertex follows the pointer.
                    _oldPoints[_changeShapePointId] = pointNow;
                    _changeShapePointMember.Path = new GraphicsPath(_oldPoints, _oldTypes);


                    break;

                case SelectOperation.RotateShape:
                    if (!CheckValidate())
                    {
                        return;
                    }
                    // Angle between the pivot-to-last and pivot-to-current rays. An infinite
                    // result counts as no rotation; NaN becomes -90 when the pointer is above the
                    // pivot, otherwise 90.
                    float angle = GeometryTool.IncludedAngleFromFourPoints(_rotateRefPoint, _startPoint, _rotateRefPoint, pointNow);
                    if (Single.IsInfinity(angle))
                    {
                        angle = 0;
                    }
                    if (Single.IsNaN(angle))
                    {
                        if (pointNow.Y < _rotateRefPoint.Y)
                        {
                            angle = -90;
                        }
                        else
                        {
                            angle = 90;

                        }
                    }

                    // Rotates the single selected path by this step's angle about the pivot and
                    // keeps the pivot published.
                    matrix.RotateAt(angle, _rotateRefPoint);
                    _startPoint = pointNow;
                    _unitMembers[0].Path.Transform(matrix);
                    _useObject.RotateRefPoint = _rotateRefPoint;
                    break;
                case SelectOperation.ScaleSelect:
                    // Normalises the two corners into a positive-size rectangle: start (50,40) and
                    // now (20,60) give location (20,40) and size 30×20, published as the rubber
                    // band.
                    float scaleSelectX = Math.Abs(pointNow.X - _startPoint.X);
                    float scaleSelectY = Math.Abs(pointNow.Y - _startPoint.Y);
                    PointF locationSelect = new PointF(Math.Min(pointNow.X, _startPoint.X), Math.Min(pointNow.Y, _startPoint.Y));
                    _useObject.SelectScale = new RectangleF(locationSelect.X, locationSelect.Y, scaleSelectX, scaleSelectY);
                    break;

            }


        }
        public void EndOper(PointF pointNow)
        {
            #region 事件处理

            // onEndSelect fires before the final step below is applied, so handlers see the
            // operation and selection count but not the last geometry change.
            if (onEndSelect != null)
            {
                SelectEventArgs e = new SelectEventArgs();
                e.Operation = _operation;
                e.SelectNum = _unitMembers.Count;
                onEndSelect(e);
            }

            #endregion
            Matrix matrix = new Matrix();
            switch (_operation)
            {
                case SelectOperation.ScaleSelect:
                    // Area selection replaces the current selection and hides the rubber band
                    // before testing shapes.
                    _unitMembers.Clear();
                    float scaleSelectX = Math.Abs(pointNow.X - _startPoint.X);
                    float scaleSelectY = Math.Abs(pointNow.Y - _startPoint.Y);
                    PointF locationSelect = new PointF(Math.Min(pointNow.X, _startPoint.X), Math.Min(pointNow.Y, _startPoint.Y));
                   

                    _useObject.SelectScale = RectangleF.Empty;

                    GraphicsPath selectGp = new GraphicsPath();
                    selectGp.AddRectangle(new RectangleF(locationSelect.X, locationSelect.Y, scaleSelectX, scaleSelectY));
                    // Stencil paths are never area-selected; each other path is judged only by its
                    // points, not by its outline between them.
                    for (int i = 0; i < _useObject.Container.Paths.Count; i++)
                    {
                        if (_useObject.Container.Paths[i].IfStencil)
                        {
                            continue;
                        }
                        bool hasInSelect = false;
                        int selectNum = 0;
				   		switch(_scaleSelectType)
							{
							// AllInSelect takes a path only when every point lies in the
							// rectangle; the loop stops at the first point outside.
							case ScaleSelectType.AllInSelect:
								for (int j = 0; j < _useObject.Container.Paths[i].Path.PointCount; j++)
				   				{
						   			if (!selectGp.IsVisible(_useObject.Container.Paths[i].Path.PathPoints[j]))
						   			{
						   				hasInSelect = false;
						   				break;
						   			}
						   			hasInSelect = true;
						   		}
						   		if (hasInSelect)
						   		{
						   		    _unitMembers.Add(_useObject.Container.Paths[i]);
						   		}
								break;
							case ScaleSelectType.HalfInSelect:
								selectNum=0;
								for (int j = 0; j < _useObject.Container.Paths[i].Path.PointCount; j++)
				   				{
						   			if (selectGp.IsVisible(_useObject.Container.Paths[i].Path.PathPoints[j]))
						   			{
						   				selectNum++;
						   			}
						   		}
						   		// Uses integer halving: a path with 5 points needs 2 inside, and
						   		// one with 4 points also needs 2.
						   		if(selectNum>=_useObject.Container.Paths[i].Path.PointCount/2)
						   		{
						   		    _unitMembers.Add(_useObject.Container.Paths[i]);
						   		}	
								break;
							// OneInSelect takes a path as soon as one point lies inside, adding it
							// once.
							case ScaleSelectType.OneInSelect:
								for (int j = 0; j < _useObject.Container.Paths[i].Path.PointCount; j++)
				   				{
						   			if (selectGp.IsVisible(_useObject.Container.Paths[i].Path.PathPoints[j]))
						   			{
						   				_unitMembers.Add(_useObject.Container.Paths[i]);
						   				break;
						   			}
						   		}
								break;
							}
                        	

                    }
                    _useObject.SelectRect = _unitMembers;
                    break;
                case SelectOperation.ChangeScale:
                    // Same anchor-based step as in InOper, from the last InOper point to the
                    // release point; if they match, both factors are 1. A zero distance to the
                    // anchor skips both the step and the save point.
                    if (_startPoint.X >= pointNow.X && _startPoint.Y >= pointNow.Y
                        || _startPoint.X <= pointNow.X && _startPoint.Y <= pointNow.Y)//左上或右下移动
                    {
                        _cursor = Cursors.SizeNWSE;
                    }
                    else if (_startPoint.X >= pointNow.X && _startPoint.Y <= pointNow.Y
                        || _startPoint.X <= pointNow.X && _startPoint.Y >= pointNow.Y)//左下，右上
                    {
                        _cursor = Cursors.SizeNESW;
                    }
                    else
                    {
                        _cursor = Cursors.SizeNESW;
                    }

                    if (_pointScaleOld.X - pointNow.X == 0 || _pointScaleOld.Y - pointNow.Y == 0)
                    {
                        break;
                    }
                    matrix.Translate(-_pointScaleOld.X, -_pointScaleOld.Y, MatrixOrder.Append);
                    if (_sameScale)
                    {
                        float xScale = (_pointScaleOld.X - pointNow.X) / (_pointScaleOld.X - _startPoint.X);
                        float yScale = (_pointScaleOld.Y - pointNow.Y) / (_pointScaleOld.Y - _startPoint.Y);
                        matrix.Scale((xScale + yScale) / 2, (xScale + yScale) / 2, MatrixOrder.Append);
                    }
                    else
                    {
						matrix.Scale ((_pointScaleOld.X - pointNow.X) / (_pointScaleOld.X - _startPoint.X),
                                     (_pointScaleOld.Y - pointNow.Y) / (_pointScaleOld.Y - _startPoint.Y), MatrixOrder.Append);
                    }
                    matrix.Translate(_pointScaleOld.X, _pointScaleOld.Y, MatrixOrder.Append);
                    for (int i = 0; i < _unitMembers.Count; i++)
                    {
                        _unitMembers[i].Path.Transform(matrix);
                        _drawer.ChangeShape(_unitMembers[i].Key, _unitMembers[i].Path);
                    }
                    // Records one save point for the finished operation, named after it.
                    _drawer.DrawSavePoint("ChangeScale");
                    break;
                case SelectOperation.MoveShape:

                    // Applies the remaining shift since the last InOper point; unlike InOper, this
                    // does not check the selection first.
                    matrix.Translate(pointNow.X - _startPoint.X, pointNow.Y - _startPoint.Y);
                    for (int i = 0; i < _unitMembers.Count; i++)
                    {
                        _unitMembers[i].Path.Transform(matrix);
                    }
                    _drawer.DrawSavePoint("MoveShape");
                    break;

                case SelectOperation.RotateShape:
                    float angle = GeometryTool.IncludedAngleFromFourPoints(_rotateRefPoint, _startPoint, _rotateRefPoint, pointNow);
                    if (Single.IsInfinity(angle))
                    {
                        angle = 0;
                    }
                    if (Single.IsNaN(angle))
                    {
                        if (pointNow.Y < _rotateRefPoint.Y)
                        {
                            angle = -90;
                        }
                        else
                        {
                            angle = 90;

                        }
                    }

                    matrix.RotateAt(angle, _rotateRefPoint);
                    _startPoint = pointNow;
                    // Any exception from the transform is discarded, so the pivot update, save
                    // point and reset still run.
                    try
                    {
                        _unitMembers[0].Path.Transform(matrix);
                    }
                    catch
                    {
                    }
                    _useObject.RotateRefPoint = _rotateRefPoint;
                    _drawer.DrawSavePoint("RotateShape");
                    break;
                case SelectOperation.ChangeShape:
                    // Commits the release position into the working copy and rebuilds the dragged
                    // member's path once more.
                    _oldPoints[_changeShapePointId] = pointNow;
                    _changeShapePointMember.Path = new GraphicsPath(_oldPoints, _oldTypes);
                    _drawer.DrawSavePoint("ChangeShape");
                    break;
            }
            // Clears the published pivot, the cursor and the operation whatever the operation was,
            // so the next edit must go through StartOper again.
            _useObject.RotateRefPoint = PointF.Empty;
            _cursor = Cursors.Default;
            _operation = SelectOperation.NoOperaion;
        }

        /// <summary>
        /// True when something is selected and every selected member is still in the container; a
        /// shape removed elsewhere stops all geometric operations until it is deselected.
        /// </summary>
        private bool CheckValidate()
        {
            if (_unitMembers.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < _unitMembers.Count; i++)
            {
                if (!_useObject.Container.Paths.Contains(_unitMembers[i]))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Hits every non-stencil path whose outline, widened by _selectPen, contains the point,
        /// not just the top one. With _specialKeyPress each hit toggles membership; otherwise the
        /// hits replace the selection, so a click on empty space clears it. Returns the new
        /// selection count.
        /// </summary>
        public int SelectShape(PointF pointAt)
        {
            if (_specialKeyPress)
            {
                for (int i = 0; i < _useObject.Container.Paths.Count; i++)
                {
                    if (_useObject.Container.Paths[i].IfStencil)
                    {
                        continue;
                    }
                    if (_useObject.Container.Paths[i].Path.IsOutlineVisible(pointAt, _selectPen))
                    {
                        if (!_unitMembers.Contains(_useObject.Container.Paths[i]))
                        {
                            _unitMembers.Add(_useObject.Container.Paths[i]);
                        }
                        else
                        {
                            _unitMembers.Remove(_useObject.Container.Paths[i]);
                        }
                    }
                }
            }
            else
            {
                _unitMembers.Clear();
                for (int i = 0; i < _useObject.Container.Paths.Count; i++)
                {
                    if (_useObject.Container.Paths[i].IfStencil)
                    {
                        continue;
                    }
                    if (_useObject.Container.Paths[i].Path.IsOutlineVisible(pointAt, _selectPen))
                    {
                        _unitMembers.Add(_useObject.Container.Paths[i]);
                    }
                }

            }
            _useObject.SelectRect = _unitMembers;
            return _unitMembers.Count;
        }

        /// <summary>
        /// Selects every non-stencil path, publishes the list and returns its size.
        /// </summary>
        public int SelectAll()
        {
            _unitMembers.Clear();
            for (int i = 0; i < _useObject.Container.Paths.Count; i++)
            {
                if (_useObject.Container.Paths[i].IfStencil)
                {
                    continue;
                }
                _unitMembers.Add(_useObject.Container.Paths[i]);
            }
            _useObject.SelectRect = _unitMembers;
            return _unitMembers.Count;
        }

        /// <summary>
        /// Same hit test as SelectShape, but it leaves the selection untouched and, unlike
        /// SelectShape, also returns stencil paths.
        /// </summary>
        public List<PathMember> OnlySelectShape(PointF pointAt)
        {
            List<PathMember> members = new List<PathMember>();
            for (int i = 0; i < _useObject.Container.Paths.Count; i++)
            {
                if (_useObject.Container.Paths[i].Path.IsOutlineVisible(pointAt, _selectPen))
                {
                    members.Add(_useObject.Container.Paths[i]);
                }
            }
            return members;
        }

        /// <summary>
        /// Moves the rotation pivot only while RotateShape is running; in any other state the call
        /// does nothing. StartOper resets the pivot to the barycenter at the next rotation.
        /// </summary>
        public void InChangeRotateRefPoint(PointF pointNow)
        {
            switch (_operation)
            {
                case SelectOperation.RotateShape:
                    _rotateRefPoint = pointNow;
                    _useObject.RotateRefPoint = _rotateRefPoint;
                    _cursor = Cursors.SizeAll;
                    break;
            }

        }

        /// <summary>
        /// Tolerance is checked per axis: with pen width 4, (10,10) and (13,6) count as near
        /// because each difference is at most 4. Also sets _cursor to SizeAll on a hit and Default
        /// otherwise.
        /// </summary>
        public bool IsNearPoint(PointF point1, PointF point2)
        {
            if (Math.Abs(point1.X - point2.X) <= _selectPen.Width && Math.Abs(point1.Y - point2.Y) <= _selectPen.Width)
            {
                _cursor = Cursors.SizeAll;
                return true;
            }
            else
            {
                _cursor = Cursors.Default;
                return false;
            }
        }
        /// <summary>
        /// Picks a hover cursor in priority order: Default with no selection, then Cross near any
        /// selected vertex. For a single two-point path it shows Hand on the outline; for other
        /// selections, SizeNWSE on an outline and Hand inside a fill. Anything else gets SizeWE.
        /// The result is stored in _cursor and returned.
        /// </summary>
        public Cursor SmartChangeCursor(PointF pointNow)
        {
            if (_unitMembers.Count == 0)
            {
                _cursor = Cursors.Default;
                return _cursor;
            }
            for (int i = 0; i < _unitMembers.Count; i++)
            {
                for (int j = 0; j < _unitMembers[i].Path.PointCount; j++)
                {
                    if (Math.Abs(pointNow.X - _unitMembers[i].Path.PathPoints[j].X) <= _selectPen.Width &&
                        Math.Abs(pointNow.Y - _unitMembers[i].Path.PathPoints[j].Y) <= _selectPen.Width)
                    {
                        _cursor = Cursors.Cross;
                        return _cursor;
                    }
                }
            }

            if (_unitMembers.Count == 1 && _unitMembers[0].Path.PointCount == 2)
            {

                if (_unitMembers[0].Path.IsOutlineVisible(pointNow, _selectPen))
                {
                    _cursor = Cursors.Hand;
                    return _cursor;
                }
            }
            else
            {
                for (int i = 0; i < _unitMembers.Count; i++)
                {
                    if (_unitMembers[i].Path.IsOutlineVisible(pointNow, _selectPen))
                    {
                        _cursor = Cursors.SizeNWSE;
                        return _cursor;
                    }
                }

                for (int i = 0; i < _unitMembers.Count; i++)
                {
                    if (_unitMembers[i].Path.IsVisible(pointNow))
                    {
                        _cursor = Cursors.Hand;
                        return _cursor;
                    }
                }
            }
            _cursor = Cursors.SizeWE;
            return _cursor;
        }

        /// <summary>
        /// Deletes each selected shape through _drawer, empties the selection and records one save
        /// point; with nothing selected, nothing happens.
        /// </summary>
        public void Delete()
        {
            if (_unitMembers.Count > 0)
            {
                for (int i = 0; i < _unitMembers.Count; i++)
                {
                    _drawer.DeleteShape(_unitMembers[i]);

                }
                _unitMembers.Clear();
                _drawer.DrawSavePoint("DelectShape");
            }
        }
        /// <summary>
        /// Each member gets its own clone of the pen, so later changes to the passed pen or to one
        /// member's pen do not spread. A save point is recorded even when the selection is empty.
        /// </summary>
        public void ChangeStyle(Pen pen)
        {

            for (int i = 0; i < _unitMembers.Count; i++)
            {
                _unitMembers[i].Pen = (Pen)pen.Clone();
            }
            _drawer.DrawSavePoint("ChangeStyle");
        }




        #region 基础方法
        /// <summary>
        /// Bounding extents of the points; null or empty input leaves all four values at 0.
        /// </summary>
        private void FindRectangleBorderInPoints(PointF[] points, out float maxX, out float minX, out float maxY, out float minY)
        {
            maxX = maxY = minX = minY = 0;
            if (points == null)
            {
                return;
            }
            if (points.Length == 0)
            {
                return;
            }
            maxX = minX = points[0].X;
            maxY = minY = points[0].Y;
            for (int i = 0; i < points.Length; i++)
            {
                if (points[i].X > maxX)
                {
                    maxX = points[i].X;
                }
                if (points[i].X < minX)
                {
                    minX = points[i].X;
                }
                if (points[i].Y > maxY)
                {
                    maxY = points[i].Y;
                }
                if (points[i].Y < minY)
                {
                    minY = points[i].Y;
                }

            }
        }

        /// <summary>
        /// Returns the point closest to pointNow, keeping the earliest on ties; null or empty input
        /// gives PointF.Empty.
        /// </summary>
        private PointF FindNearestPointInPoints(PointF[] points, PointF pointNow)
        {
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
            float minDis = GeometryTool.TwoPointDistance(points[0], pointNow);
            PointF nearestPoint = points[0];
            for (int i = 1; i < points.Length; i++)
            {
                if (GeometryTool.TwoPointDistance(points[i], pointNow) < minDis)
                {
                    minDis = GeometryTool.TwoPointDistance(points[i], pointNow);
                    nearestPoint = points[i];
                }

            }
            return nearestPoint;
        }

        /// <summary>
        /// Mirror of FindNearestPointInPoints for the greatest distance; ChangeScale uses it to
        /// choose the anchor.
        /// </summary>
        private PointF FindFarthestPointInPoints(PointF[] points, PointF pointNow)
        {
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
            float maxDis = GeometryTool.TwoPointDistance(points[0], pointNow);
            PointF farthestPoint = points[0];
            for (int i = 1; i < points.Length; i++)
            {
                if (GeometryTool.TwoPointDistance(points[i], pointNow) > maxDis)
                {
                    maxDis = GeometryTool.TwoPointDistance(points[i], pointNow);
                    farthestPoint = points[i];
                }

            }
            return farthestPoint;
        }


        #endregion


        #endregion


        /// <summary>
        /// Detaches the handler added in the constructor and terminates this member's messenger.
        /// Delegates compare by target and method, so the new instance matches the one added.
        /// </summary>
        public void Dispose()
        {
            _messager.onReceived -= new ReceiveMessager(_messager_onReceived);
            CommandFactory.Terminate(CommandMember.SelectGuide);
        }
    }


}
