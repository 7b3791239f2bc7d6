/*
 * Turns clicks, typed values and mouse movement into drawn shapes, one prompted step at a time. It
 * covers lines, rectangles, parallelograms, ellipses, arcs, pies, polylines, polygons, curves,
 * plane and rotated mirror copies, regular polygons and pluggable custom shapes. Each Draw method
 * resets shared state through _AllInitialize and fills three parallel lists: step handlers,
 * prompts and expected input types. It then registers an empty preview path and a dotted guide
 * path with the ShapeDrawer through _AllEndMethod. The caller feeds each input to NextOne, which
 * runs the current handler and returns the next expected type, or null when input is over. On each
 * mouse move the caller calls DrawNow, which redraws the preview for the current _nowStep and, at
 * the last step, commits the shape and records a save point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using BeldeMex.Drawing;
using BeldeMex.Mathematics;
using BeldeMex.Model;
using BeldeMex.Message;
using BeldeMex.Record;

namespace BeldeMex.Drawing.Operation
{
    #region 创建一个DrawGuide类
    /// <summary>
    /// 用来进行相应的点击分析
    /// </summary>
    public partial class DrawGuide : IDisposable
    {
        /// <summary>
        /// Appended to every prompt that waits for input. The completion text and the warning about
        /// reference objects carry no separator, so a listener can tell input prompts from the
        /// other messages by this trailing character.
        /// </summary>
        public const char ANNOUNCE_SPLIT = ':';
        public const char POINT_SPLIT = ',';

        /// <summary>
        /// Messenger that CommandFactory hands out for CommandMember.DrawGuide. The constructor
        /// subscribes to it and Dispose unsubscribes and ends it, so the two calls must pair up.
        /// </summary>
        private CommandMessager _commandMessage;
        /// <summary>
        /// These delegates back onStartDraw and onEndDraw. Keeping them as fields lets
        /// _AllEndMethod, NextOne and CancelOperation test them for null and invoke them directly.
        /// </summary>
        private DrawGuideHandle _startDrawHandle;
        private DrawGuideHandle _endDrawHandle;

        /// <summary>
        /// Receives each prompt and the completion text as the steps advance. It also receives a
        /// short warning when a reference step finds too few shapes in the container.
        /// </summary>
        public event GuideAnnounce Announce;

        /// <summary>
        /// Raised from _AllEndMethod once an operation's lists and paths are ready. The event
        /// arguments carry the operation type and the sizes of the three step lists.
        /// </summary>
        public event DrawGuideHandle onStartDraw
        {
            add { _startDrawHandle += value; }
            remove { _startDrawHandle -= value; }
        }

        /// <summary>
        /// Raised when NextOne reaches a null return type, and again from CancelOperation when an
        /// operation with a registered preview path is stopped.
        /// </summary>
        public event DrawGuideHandle onEndDraw
        {
            add { _endDrawHandle += value; }
            remove { _endDrawHandle -= value; }
        }

        /// <summary>
        /// Detaches the handler added in the constructor. Delegate removal compares target and
        /// method, so a new delegate built from the same method removes the original one. The
        /// messenger is then ended through CommandFactory, and no further commands arrive.
        /// </summary>
        public void Dispose()
        {
            _commandMessage.onReceived -= new ReceiveMessager(_commandMessage_onReceived);
            CommandFactory.Terminate(CommandMember.DrawGuide);
        }
    }
    #endregion

    #region 创建一个DrawGuide类
    /// <summary>
    /// 用来进行相应的点击分析
    /// </summary>
    public partial class DrawGuide : IDisposable
    {
        #region 创建类和资源分配
        /// <summary>
        /// Shared store holding the path container that the reference steps search. It also holds
        /// the settings whose background colour sets the guide pen.
        /// </summary>
        private DrawUseObjects _useObject;
        /// <summary>
        /// Owns every drawn shape. Preview, guide and final shapes are created, changed and deleted
        /// through it by integer key, and it records the save point when a shape is committed.
        /// </summary>
        private ShapeDrawer _drawer;
        /// <summary>
        /// Pen for the preview and the committed shape. It is registered together with the empty
        /// operation path in _AllEndMethod.
        /// </summary>
        private Pen _pen;
        /// <summary>
        /// Its width is the hit tolerance for IsOutlineVisible when a step picks a reference shape.
        /// It is also handed to custom shapes.
        /// </summary>
        private Pen _selectPen;
        /// <summary>
        /// A single GraphicsPath that is reset and rebuilt on every DrawNow call and then pushed to
        /// the drawer under _operKey.
        /// </summary>
        private GraphicsPath _path;//当前的操作
        /// <summary>
        /// Chooses the DrawNow branch. The commit code and CancelOperation put it back to NoDraw.
        /// </summary>
        private OperationType _operation;//当前的操作类型

        /// <summary>
        /// 创建一个DrawGuide类
        /// </summary>
        /// <param name="useObject">已经创建的存储对象</param>
        /// <param name="path">图形构造用的GraphicsPath</param>
        /// <param name="drawer">已经创建的图形加载器</param>
        /// <param name="drawPen">画图用的笔</param>
        /// <param name="selectPen">选择图形用的笔</param>
        public DrawGuide(DrawUseObjects useObject, GraphicsPath path, ShapeDrawer drawer, Pen drawPen, Pen selectPen, CustomDrawBank customBank) 
        {
            _useObject = useObject;
            _path = path;
            _drawer = drawer;
            _pen = drawPen;
            // The guide path and the point list are created here, so DrawNow and UndoOne never
            // meet null before the first shape starts.
            _decoratePath = new GraphicsPath();
            _polyPoints = new List<PointF>();
            _selectPen = selectPen;
            _customBank = customBank;

            // Subscribing in the constructor means this instance reacts to commands as soon as it
            // is built, and Dispose is needed to stop that.
            _commandMessage = CommandFactory.GetInstance(CommandMember.DrawGuide);
            _commandMessage.onReceived += new ReceiveMessager(_commandMessage_onReceived);
        }

        private void _commandMessage_onReceived(Command command)
        {
            // The DrawGuide messenger carries two kinds of message. The "~Load" message from the
            // command bank registers this class's commands, and messages addressed to DrawGuide
            // start a drawing.
            if (command.Receiver == CommandMember.All)
            {
                // Only the bank's "~Load" broadcast is handled among messages sent to everyone.
                // Any other broadcast key is ignored.
                if (command.CommandKey == "~Load")
                {
                    AddCommand();
                }
            }
            else if (command.Receiver == CommandMember.DrawGuide)
            {
                // The command's key and text choose the shape and its variant in ExcuteCommand.
                ExcuteCommand(command);
            }
        }

        /// <summary>
        /// Builds one Command per drawing tool and hands the whole list to CommandBank. Each entry
        /// names MainForm as sender and DrawGuide as receiver, and its CommandText must be a member
        /// name of the step enum that ExcuteCommand parses for that key.
        /// </summary>
        private void AddCommand()
        {
            List<Command> commands = new List<Command>();

            // lp parses as LineStep.PointToPoint, a line between two clicked points.
            Command commandLp = new Command();
            commandLp.Sender = CommandMember.MainForm;
            commandLp.Receiver = CommandMember.DrawGuide;
            commandLp.CommandKey = "lp";
            commandLp.CommandText = "PointToPoint";
            commandLp.CommandComment = "点到点的画线";
            commandLp.CommandType = "Draw";
            commands.Add(commandLp);

            // la parses as LineStep.AngleToPoint, which asks for an angle before the two points.
            Command commandLa = new Command();
            commandLa.Sender = CommandMember.MainForm;
            commandLa.Receiver = CommandMember.DrawGuide;
            commandLa.CommandKey = "la";
            commandLa.CommandText = "AngleToPoint";
            commandLa.CommandComment = "角度和点画线";
            commandLa.CommandType = "Draw";
            commands.Add(commandLa);

            // lu parses as LineStep.Uprightness. Its first click picks a segment of an existing
            // shape, and that segment sets the line's angle through GeometryTool.UprightnessSlope.
            Command commandlu = new Command();
            commandlu.Sender = CommandMember.MainForm;
            commandlu.Receiver = CommandMember.DrawGuide;
            commandlu.CommandKey = "lu";
            commandlu.CommandText = "Uprightness";
            commandlu.CommandComment = "画垂直线";
            commandlu.CommandType = "Draw";
            commands.Add(commandlu);

            // ll parses as LineStep.Parallel. It follows the same flow as lu, but the angle comes
            // from the picked segment's own slope.
            Command commandLl = new Command();
            commandLl.Sender = CommandMember.MainForm;
            commandLl.Receiver = CommandMember.DrawGuide;
            commandLl.CommandKey = "ll";
            commandLl.CommandText = "Parallel";
            commandLl.CommandComment = "画平行线";
            commandLl.CommandType = "Draw";
            commands.Add(commandLl);

            // lt parses as LineStep.Tangent. Its click on a shape sets both the angle and the
            // start point.
            Command commandLt = new Command();
            commandLt.Sender = CommandMember.MainForm;
            commandLt.Receiver = CommandMember.DrawGuide;
            commandLt.CommandKey = "lt";
            commandLt.CommandText = "Tangent";
            commandLt.CommandComment = "画切线";
            commandLt.CommandType = "Draw";
            commands.Add(commandLt);

            // lb parses as LineStep.Bisector. It takes two segments, and the line starts at their
            // intersection.
            Command commandLb = new Command();
            commandLb.Sender = CommandMember.MainForm;
            commandLb.Receiver = CommandMember.DrawGuide;
            commandLb.CommandKey = "lb";
            commandLb.CommandText = "Bisector";
            commandLb.CommandComment = "画角平分线";
            commandLb.CommandType = "Draw";
            commands.Add(commandLb);

            
            // re begins with r and is not rs, so ExcuteCommand parses its PointToPoint text as a
            // RectangleStep and not as a LineStep.
            Command commandrc = new Command();
            commandrc.Sender = CommandMember.MainForm;
            commandrc.Receiver = CommandMember.DrawGuide;
            commandrc.CommandKey = "re";
            commandrc.CommandText = "PointToPoint";
            commandrc.CommandComment = "点到点画长方行";
            commandrc.CommandType = "Draw";
            commands.Add(commandrc);

            // rp parses as RectangleStep.Parallelogram: a first side, then a point for the second
            // side.
            Command commandRp = new Command();
            commandRp.Sender = CommandMember.MainForm;
            commandRp.Receiver = CommandMember.DrawGuide;
            commandRp.CommandKey = "rp";
            commandRp.CommandText = "Parallelogram";
            commandRp.CommandComment = "画平行四边行";
            commandRp.CommandType = "Draw";
            commands.Add(commandRp);


            // ac begins with a, so CenterPointPoint is parsed as an ArcStep.
            Command commandAc = new Command();
            commandAc.Sender = CommandMember.MainForm;
            commandAc.Receiver = CommandMember.DrawGuide;
            commandAc.CommandKey = "ac";
            commandAc.CommandText = "CenterPointPoint";
            commandAc.CommandComment = "画圆弧";
            commandAc.CommandType = "Draw";
            commands.Add(commandAc);


            // pi is matched by its whole key, and CenterAndRadius is parsed as a PieStep.
            Command commandpi = new Command();
            commandpi.Sender = CommandMember.MainForm;
            commandpi.Receiver = CommandMember.DrawGuide;
            commandpi.CommandKey = "pi";
            commandpi.CommandText = "CenterAndRadius";
            commandpi.CommandComment = "画饼图";
            commandpi.CommandType = "Draw";
            commands.Add(commandpi);


            // ec, ep and et all begin with e, so their texts are parsed as EllipseStep members.
            Command commandEc = new Command();
            commandEc.Sender = CommandMember.MainForm;
            commandEc.Receiver = CommandMember.DrawGuide;
            commandEc.CommandKey = "ec";
            commandEc.CommandText = "CenterAndRadius";
            commandEc.CommandComment = "圆心和半径画圆";
            commandEc.CommandType = "Draw";
            commands.Add(commandEc);


            Command commandEp = new Command();
            commandEp.Sender = CommandMember.MainForm;
            commandEp.Receiver = CommandMember.DrawGuide;
            commandEp.CommandKey = "ep";
            commandEp.CommandText = "PointToPoint";
            commandEp.CommandComment = "点到点画圆";
            commandEp.CommandType = "Draw";
            commands.Add(commandEp);


            Command commandEt = new Command();
            commandEt.Sender = CommandMember.MainForm;
            commandEt.Receiver = CommandMember.DrawGuide;
            commandEt.CommandKey = "et";
            commandEt.CommandText = "CenterAndTangent";
            commandEt.CommandComment = "圆心和切点画圆";
            commandEt.CommandType = "Draw";
            commands.Add(commandEt);

            // pl, pg, cv and cc each run the DrawPolyPoint loop, which keeps asking for points
            // until the string f arrives.
            Command commandPl = new Command();
            commandPl.Sender = CommandMember.MainForm;
            commandPl.Receiver = CommandMember.DrawGuide;
            commandPl.CommandKey = "pl";
            commandPl.CommandText = "PointToPoint";
            commandPl.CommandComment = "画连续直线";
            commandPl.CommandType = "Draw";
            commands.Add(commandPl);

            Command commandPg = new Command();
            commandPg.Sender = CommandMember.MainForm;
            commandPg.Receiver = CommandMember.DrawGuide;
            commandPg.CommandKey = "pg";
            commandPg.CommandText = "PointToPoint";
            commandPg.CommandComment = "画多边形";
            commandPg.CommandType = "Draw";
            commands.Add(commandPg);

            Command commandCv = new Command();
            commandCv.Sender = CommandMember.MainForm;
            commandCv.Receiver = CommandMember.DrawGuide;
            commandCv.CommandKey = "cv";
            commandCv.CommandText = "PointToPoint";
            commandCv.CommandComment = "画连续曲线";
            commandCv.CommandType = "Draw";
            commands.Add(commandCv);

            Command commandCc = new Command();
            commandCc.Sender = CommandMember.MainForm;
            commandCc.Receiver = CommandMember.DrawGuide;
            commandCc.CommandKey = "cc";
            commandCc.CommandText = "PointToPoint";
            commandCc.CommandComment = "画封闭曲线";
            commandCc.CommandType = "Draw";
            commands.Add(commandCc);

            // mm and mr ignore CommandText. They use the list set earlier through MirrorMember and
            // start nothing when that list is null or empty.
            Command commandmm = new Command();
            commandmm.Sender = CommandMember.MainForm;
            commandmm.Receiver = CommandMember.DrawGuide;
            commandmm.CommandKey = "mm";
            commandmm.CommandText = "Mirror";
            commandmm.CommandComment = "平面镜像";
            commandmm.CommandType = "Draw";
            commands.Add(commandmm);

            Command commandmr = new Command();
            commandmr.Sender = CommandMember.MainForm;
            commandmr.Receiver = CommandMember.DrawGuide;
            commandmr.CommandKey = "mr";
            commandmr.CommandText = "RoundMirror";
            commandmr.CommandComment = "球形镜像";
            commandmr.CommandType = "Draw";
            commands.Add(commandmr);

            // rs is excluded from the r prefix test in ExcuteCommand and starts
            // DrawRegularPolygon, which takes no step text.
            Command commandRs = new Command();
            commandRs.Sender = CommandMember.MainForm;
            commandRs.Receiver = CommandMember.DrawGuide;
            commandRs.CommandKey = "rs";
            commandRs.CommandText = "RegularShape";
            commandRs.CommandComment = "画正多边行";
            commandRs.CommandType = "Draw";
            commands.Add(commandRs);
            // Every command is sent with DrawGuide as receiver, so choosing one of them later comes
            // back through _commandMessage_onReceived into ExcuteCommand. The first letters of
            // each key decide the branch there, and CommandText is parsed as the step enum name.
            CommandBank.AddCommandByOtherObject(commands);
        }

        /// <summary>
        /// Sends a command to its Draw method and passes _operKey by reference, so the new preview
        /// key is written straight into the field.
        /// </summary>
        private void ExcuteCommand(Command command)
        {
            // Any exception is caught and the command is dropped without a message. This includes
            // a CommandText that Enum.Parse does not recognise.
            try
            {
                // The prefix checks run before the exact-key checks, so any key that begins with
                // l, r (but "rs"), e or a is routed by its first letter. The CommandText must be the name of
                // a member of that shape's step enum.
                if (command.CommandKey.StartsWith("l"))
                {
                    LineStep Step = (LineStep)Enum.Parse(typeof(LineStep), command.CommandText);
                    DrawLine(Step, ref _operKey);
                }
                else if (command.CommandKey.StartsWith("r") && command.CommandKey != "rs")
                {
                    RectangleStep Step = (RectangleStep)Enum.Parse(typeof(RectangleStep), command.CommandText);
                    DrawRectangle(Step, ref _operKey);
                }
                else if (command.CommandKey.StartsWith("e"))
                {
                    EllipseStep Step = (EllipseStep)Enum.Parse(typeof(EllipseStep), command.CommandText);
                    DrawEllipse(Step, ref _operKey);
                }
                else if (command.CommandKey.StartsWith("a"))
                {
                    ArcStep Step = (ArcStep)Enum.Parse(typeof(ArcStep), command.CommandText);
                    DrawArc(Step, ref _operKey);

                }
                else if (command.CommandKey == "pi")
                {
                    PieStep Step = (PieStep)Enum.Parse(typeof(PieStep), command.CommandText);
                    DrawPie(Step, ref _operKey);

                }
                else if (command.CommandKey == "pl")
                {
                    PolylineStep Step = (PolylineStep)Enum.Parse(typeof(PolylineStep), command.CommandText);
                    DrawPolyline(Step, ref _operKey);
                }
                else if (command.CommandKey == "pg")
                {
                    PolygonStep Step = (PolygonStep)Enum.Parse(typeof(PolygonStep), command.CommandText);
                    DrawPolygon(Step, ref _operKey);
                }
                else if (command.CommandKey == "cv")
                {
                    CurveStep Step = (CurveStep)Enum.Parse(typeof(CurveStep), command.CommandText);
                    DrawCurve(Step, ref _operKey);
                }
                else if (command.CommandKey == "cc")
                {
                    CloseCurveStep Step = (CloseCurveStep)Enum.Parse(typeof(CloseCurveStep), command.CommandText);
                    DrawCloseCurve(Step, ref _operKey);
                }
                else if (command.CommandKey == "mm")
                {
                    // The list given here is whatever MirrorMember holds when the command arrives.
                    DrawMirror(_mirrorMember, ref _operKey);
                }
                else if (command.CommandKey == "mr")
                {
                    DrawRoundMirror(_mirrorMember, ref _operKey);
                }
                else if (command.CommandKey == "rs")
                {
                    DrawRegularPolygon(ref _operKey);
                }
                else if (command.CommandKey.StartsWith("u"))
                {
                    // A key beginning with u names a custom shape. Its CommandText is the name
                    // looked up in the CustomDrawBank.
                    DrawCustom(command.CommandText,ref _operKey);
                }
            }
            catch
            {
            }
        }

#region 一些相应的参数
        /// <summary>
        /// 画图用的笔
        /// </summary>
        public Pen DrawPen
        {
            get { return _pen; }
            set
            {
                // While an operation runs, the live preview path gets the new pen too. After a
                // commit _startOper is false and _operKey is -1, so finished shapes keep their
                // pen.
                _pen = value;
                if (_startOper)
                    _drawer.ChangeStyle(_operKey, _pen);
            }
        }

        /// <summary>
        /// 选择图形用的笔
        /// </summary>
        public Pen SelectPen
        {
            get { return _selectPen; }
            set
            {
                _selectPen = value;
            }
        }

        /// <summary>
        /// 一直就行操作的分布号
        /// </summary>
        public int UnitKey
        {
            // Drawer key of the current preview path, or -1 when none is registered.
            get { return _operKey; }
        }

        /// <summary>
        /// 得到或设置特殊键是否被按下
        /// </summary>
        public bool SpecialKeyPress
        {
            get { return _specialKeyPress; }
            // The modifier state snaps line previews to 45-degree steps or axes, rectangles to
            // squares and ellipses to circles. A running custom shape is told of the change as
            // well.
            set 
            {
                if (_operation == OperationType.Custom)
                {
                    _customShape.SetSpecialKeyPress(value);
                }
                _specialKeyPress = value;
            }
        }
        /// <summary>
        /// 得到或设置圆弧的方向
        /// </summary>
        public ArcDirection Direction
        {
            // Only CalSweepangle reads this value.
            get { return _direction; }
            set { _direction = value; }
        }
        public bool isStart
        {
            // True from _AllInitialize until the shape is committed in DrawNow or CancelOperation
            // runs to the end.
            get { return _startOper; }
        }

        /// <summary>
        /// 得到或设置是否为结束了生成多边行或曲线
        /// </summary>
        public bool FinishPoly
        {
            // Setting it to true before a point is sent makes DrawPolyPoint take that point as the
            // last one.
            get { return _finishPoly; }
            set { _finishPoly = value; }
        }
        /// <summary>
        /// 判断当前绘图是否可动态绘制
        /// </summary>
        public bool CanDynaDraw
        {
            // The value the last DrawNow call left: true when the preview follows the mouse at the
            // current step.
            get { return _canDynaDraw; }
        }

        //添加的参考线和参考辅助线
        /// <summary>
        /// 添加的参考线和参考辅助线 
        /// </summary>
        public int DecorateKey
        {
            // Drawer key of the dotted guide path, or -1 when none is registered.
            get { return _decorateKey; }
        }

        /// <summary>
        /// Passes the key only to a running custom shape that asks for extra keys. Every other
        /// operation ignores it.
        /// </summary>
        public void SetKeyCode(Keys value)
        {
            if (_operation == OperationType.Custom)
            {
                if (_customShape.GetIfUseOtherKeys())
                {
                    _customShape.SetKeyCode(value);
                }
            }
        }
        #endregion

        /// <summary>
        /// Step handlers in input order; NextOne runs _steps[n - 1] for the n-th accepted input.
        /// For the fixed shapes, _announceText and _returnType hold one more entry than this list:
        /// the completion text and a null type. That extra entry is what ends an operation.
        /// </summary>
        private List<NextStepHandle> _steps = new List<NextStepHandle>();
        /// <summary>
        /// 当前需要操作的步骤
        /// </summary>
        private int _nowStep = -1;
        /// <summary>
        /// Prompt shown at each value of _nowStep, including the trailing completion text.
        /// </summary>
        private List<string> _announceText = new List<string>();//得到或设置提示文字
        /// <summary>
        /// Type expected at each value of _nowStep; null marks completion.
        /// </summary>
        private List<Type> _returnType = new List<Type>();//得到或设置返回值的类型

        /// <summary>
        /// -1 means no preview path is registered. The commit code and CancelOperation reset it, so
        /// a committed shape is never touched again through this key.
        /// </summary>
        private int _operKey = -1;
        /// <summary>
        /// Modifier flag read by the previews; the ellipse tangent variant overrides it for the
        /// length of one DrawNow call.
        /// </summary>
        private bool _specialKeyPress;
        /// <summary>
        /// True while an operation is being built.
        /// </summary>
        private bool _startOper = false;
        /// <summary>
        /// A handler clears this when it refuses input, so NextOne skips the prompt that UndoOne
        /// has already sent. NextOne sets it back to true straight afterwards.
        /// </summary>
        private bool _canNextStep = true;//判断是否可以继续下一步操作

        /// <summary>
        /// Dotted pen in the inverse of the background colour. _AllInitialize rebuilds it for every
        /// operation.
        /// </summary>
        private Pen _decoratePen;
        /// <summary>
        /// Drawer key of the guide path.
        /// </summary>
        private int _decorateKey;
        private GraphicsPath _decoratePath;
        /// <summary>
        /// Container entry for the guide path. CancelOperation prefers this entry's current Key
        /// over the stored _decorateKey when the two differ.
        /// </summary>
        private PathMember _decorateMember;
        private CustomDrawBank _customBank;
        /// <summary>
        /// The custom shape in use, taken from _customBank by DrawCustom.
        /// </summary>
        private ICustomDraw _customShape;
        /// <summary>
        /// Set by each DrawNow_* method and returned from DrawNow.
        /// </summary>
        private bool _canDynaDraw;
        /// <summary>
        /// Only CalSweepangle reads this field. Obtuse turns the arc into the larger, complementary
        /// arc.
        /// </summary>
        private ArcDirection _direction = ArcDirection.Shape;

        /// <summary>
        /// Line angle in degrees. It comes from typed input or from a reference shape, and the
        /// previews turn it into a slope with CalPosSlope.
        /// </summary>
        private float _lineAngle1;
        /// <summary>
        /// Variant of the current or last line. DrawNow_Line and GetStepTypeText read it.
        /// </summary>
        private LineStep _lineStep;
        private PointF _linePoint1 = PointF.Empty;
        private PointF _linePoint2 = PointF.Empty;
        /// <summary>
        /// Endpoints of the first segment picked for a bisector; the next field holds the second.
        /// </summary>
        private PointF[] _lineRefPoints1 = new PointF[2];
        private PointF[] _lineRefPoints2 = new PointF[2];

        /// <summary>
        /// Variant of the current or last rectangle.
        /// </summary>
        private RectangleStep _recStep;
        private PointF _recPoint1 = PointF.Empty;
        private PointF _recPoint2 = PointF.Empty;
        /// <summary>
        /// Third vertex of a parallelogram; the fourth is always computed.
        /// </summary>
        private PointF _recPoint3 = PointF.Empty;

        /// <summary>
        /// Variant of the current or last ellipse.
        /// </summary>
        private EllipseStep _ellStep;
        private PointF _ellCenter = PointF.Empty;
        private PointF _ellPoint1 = PointF.Empty;
        private PointF _ellPoint2 = PointF.Empty;
        /// <summary>
        /// The two places where a line through the ellipse centre crosses a reference shape. The
        /// user then picks the nearer one.
        /// </summary>
        private PointF[] _ellRefPoints = new PointF[2];

        /// <summary>
        /// Arc centre; the other arc points are read relative to it.
        /// </summary>
        private PointF _arcCenter = PointF.Empty;
        /// <summary>
        /// _arcPoint1 carries the a half-axis along X and _arcPoint2 the b half-axis along Y.
        /// _arcPoint3 gives the start direction and _arcPoint4 the end direction.
        /// </summary>
        private PointF _arcPoint1 = PointF.Empty;
        private PointF _arcPoint2 = PointF.Empty;
        private PointF _arcPoint3 = PointF.Empty;
        private PointF _arcPoint4 = PointF.Empty;

        /// <summary>
        /// Clicked points for polylines, polygons and curves. A preview adds the mouse point and
        /// removes it again within the same call.
        /// </summary>
        private List<PointF> _polyPoints;
        /// <summary>
        /// True means the point list is closed. Each poly Draw method sets it to false, and the
        /// string f sets it back to true.
        /// </summary>
        private bool _finishPoly = true;

        /// <summary>
        /// Pie centre. The four pie points have the same roles as the arc points.
        /// </summary>
        private PointF _pieCenter = PointF.Empty;
        private PointF _piePoint1 = PointF.Empty;
        private PointF _piePoint2 = PointF.Empty;
        private PointF _piePoint3 = PointF.Empty;
        private PointF _piePoint4 = PointF.Empty;

        /// <summary>
        /// Shapes copied by the plane and round mirrors. The list must be set before DrawMirror or
        /// DrawRoundMirror is called.
        /// </summary>
        private List<PathMember> _mirrorMember;
        /// <summary>
        /// The two points that define the mirror line.
        /// </summary>
        private PointF _mirrorPoint1 = PointF.Empty;
        private PointF _mirrorPoint2 = PointF.Empty;

        /// <summary>
        /// Centre of the rotation for round-mirror copies.
        /// </summary>
        private PointF _rmrPoint1 = PointF.Empty;
        private PointF _rmrPoint2 = PointF.Empty;
        /// <summary>
        /// Number of rotated positions, counting the original. Copies are drawn for the other
        /// _rmrNum - 1 positions.
        /// </summary>
        private int _rmrNum = 1;

        /// <summary>
        /// Side count of the regular polygon.
        /// </summary>
        private int _rplNum = 3;
        /// <summary>
        /// Centre of the polygon; the next two fields are the radius point and the start-direction
        /// point.
        /// </summary>
        private PointF _rplPoint1 = PointF.Empty;
        private PointF _rplPoint2 = PointF.Empty;
        private PointF _rplPoint3 = PointF.Empty;

        /// <summary>
        /// Paths placed by DrawCustomShape. _customKeys holds the drawer key of each path in the
        /// same order.
        /// </summary>
        private GraphicsPath[] _customPath;
        private int[] _customKeys;
        private PointF _customPoint = PointF.Empty;
        /// <summary>
        /// Smallest X and Y over all custom path points. A value of -1 means not yet set while the
        /// points are scanned.
        /// </summary>
        private float _customMinX = -1f;
        private float _customMinY = -1f;
        #endregion
        #region 分析相应事件

        /// <summary>
        /// 删除所有操作相关
        /// </summary>
        private void _AllInitialize()
        {
            // A running operation is cancelled first, so its preview and guide paths are deleted
            // before new ones are registered.
            if (_startOper)
            {
                CancelOperation();
            }
            _steps.Clear();
            _announceText.Clear();
            _returnType.Clear();
            // Starting at 0 means the first NextOne call runs _steps[0].
            _nowStep = 0;
            _canDynaDraw = false;
            _operKey = -1;
            // Setting this before the paths exist lets DrawPen changes and a later CancelOperation
            // act on the operation being built.
            _startOper = true;
            // Each channel is inverted so the guide stands out on the background. For example, a
            // white background (255,255,255) gives black, and (30,30,30) gives (225,225,225).
            Color color = Color.FromArgb(255 - _useObject.Setting.BackColor.R,
                255 - _useObject.Setting.BackColor.G,
                255 - _useObject.Setting.BackColor.B);
            _decoratePen = new Pen(color, 1);
            _decoratePen.DashStyle = DashStyle.Dot;
            // The new guide path gets its key in _AllEndMethod; until then no key is held.
            _decorateKey = -1;
            _decorateMember = null;
        }

        /// <summary>
        /// 每个操作共有的结束方法
        /// </summary>
        private Type _AllEndMethod(ref int unitKey)
        {
            // Empty paths are registered first, so later DrawNow stages can update them through
            // ChangeShape using the keys kept here.
            _path.Reset();
            _operKey = _drawer.DrawShapePath(_path, _pen);
            // The ref argument receives the same key. Callers that pass _operKey store it twice,
            // and ChangeStepType collects it in a local.
            unitKey = _operKey;
            _decoratePath.Reset();
            _decorateKey = _drawer.DrawShapePath(_decoratePath, _decoratePen);
            // The guide member is fetched with its key used as the list index.
            _decorateMember = _useObject.Container.Paths[_decorateKey];
            
            if (_startDrawHandle != null)
            {
                DrawEventArgs eventArgs = new DrawEventArgs();
                eventArgs.Operation = _operation;
                // The listener learns the list sizes. For the fixed shapes, StepNum is one less
                // than the other two counts.
                eventArgs.StepNum = _steps.Count;
                eventArgs.ReturnNum = _returnType.Count;
                eventArgs.AnnounceNum = _announceText.Count;
                _startDrawHandle(eventArgs);
            }
            if (Announce != null)
            {
                // Reads index 0, so every Draw method must add at least one prompt and one return
                // type before calling this method.
                Announce(_announceText[0]);
            }
            // The type expected from the first input, which tells the caller what to ask for.
            return _returnType[0];
        }

        /// <summary>
        /// 点击下一个图像在绘图窗口中的绘制(针对选择法)
        /// </summary>
        /// <param name="pointNow">现在鼠标点击或在绘图窗口中的点</param>
        /// <returns>返回是否可以动态绘图（也即是否需要点击）</returns>
        public bool DrawNow(PointF pointNow)
        {
            // Both mouse moves and clicks land here. Each operation redraws from its stored points
            // and the current _nowStep, and the call that sees the final step commits the shape.
            switch (_operation)
            {
                case OperationType.Arc:
                    DrawNow_Arc(pointNow);
                    break;
                case OperationType.Line:
                    DrawNow_Line(pointNow);
                    break;
                case OperationType.Rectangle:
                    DrawNow_Rec(pointNow);
                    break;
                case OperationType.Ellipse:
                    DrawNow_Ell(pointNow);
                    break;
                case OperationType.Polyline:
                    DrawNow_Polyline(pointNow);
                    break;
                case OperationType.Polygon:
                    DrawNow_Polygon(pointNow);
                    break;
                case OperationType.Curve:
                    DrawNow_Curve(pointNow);
                    break;
                case OperationType.CloseCurve:
                    DrawNow_CloseCurve(pointNow);
                    break;
                case OperationType.Pie:
                    DrawNow_Pie(pointNow);
                    break;
                case OperationType.Mirror:
                    DrawNow_Mirror(pointNow);
                    break;
                case OperationType.RoundMirror:
                    DrawNow_RoundMirror(pointNow);
                    break;
                case OperationType.RegularPolygon:
                    DrawNow_RegularPolygon(pointNow);
                    break;
                case OperationType.CustomShape:
                    DrawNow_CustomShape(pointNow);
                    break;
                case OperationType.Custom:
                    DrawNow_Custom(pointNow);
                    break;
            }
            // False at stages where nothing follows the mouse, so the caller can skip redrawing
            // there.
            return _canDynaDraw;
        }

        /// <summary>
        /// 在当前操作中得到下一步点击操作
        /// </summary>
        /// <param name="data">初始化的方式，可float, PointF,decimal 等</param>
        /// <returns>返回下面操作点击需点击的类型。</returns>
        /// <example >返回为空，表示绘图完成，可调用CancelOperation（）终止绘图工具</example>
        public Type NextOne(object data)
        {
            // An empty step list means no operation is set up, because every Draw method fills the
            // list through _AllInitialize and then adds its steps. Null tells the caller there is
            // nothing to feed.
            if (_steps.Count <= 0)
            {
                return null;
            }
            // Once every handler has run, _nowStep equals the step count and any further input is
            // ignored.
            if (_nowStep >= _steps.Count)
            {
                return null;
            }
            if (_steps.Count <= _nowStep)
            {
                return null;
            }
            // The counter moves before the handler runs, so a refusing handler calls UndoOne to
            // move it back. For example, at step 1 a bad value makes NextOne set 2, UndoOne
            // returns it to 1, and the same prompt and type come back.
            _nowStep++;
            _steps[_nowStep - 1](data);
            // A reference handler that finds too few shapes calls CancelOperation, which leaves
            // _nowStep at -1.
            if (_nowStep == -1)
            {
                return null;
            }
            // A custom shape reports by itself whether its handler accepted the input.
            if (_operation == OperationType.Custom)
            {
                _canNextStep = _customShape.GetCanNextStep();
            }
            // After a refusal this is skipped, because UndoOne has already announced the repeated
            // prompt.
            if (_canNextStep)
            {
                if (Announce != null)
                {
                    Announce(_announceText[_nowStep]);
                }
            }
            else
            {
                _canNextStep = true;
            }
            // A null type is the completion entry, and listeners learn that input is over. The
            // shape itself is committed by the next DrawNow call.
            if (_returnType[_nowStep] == null)
            {
                if (_endDrawHandle != null)
                {
                    DrawEventArgs eventArgs = new DrawEventArgs();
                    eventArgs.Operation = _operation;
                    eventArgs.StepNum = _steps.Count;
                    eventArgs.ReturnNum = _returnType.Count;
                    eventArgs.AnnounceNum = _announceText.Count;
                    _endDrawHandle(eventArgs);
                }
            }
            return _returnType[_nowStep];
        }

        /// <summary>
        /// 终止图形的绘制
        /// </summary>
        public void CancelOperation()
        {
            // Returns at once when no operation runs, so Draw methods can call it through
            // _AllInitialize without checking.
            if (!_startOper)
            {
                return;
            }
            if (_operKey != -1)
            {
                _drawer.DeleteShapePath(_operKey);
            }
            // The guide member's current key is used when it differs from the stored one.
            if (_decorateMember != null)
            {
                if (_decorateMember.Key != _decorateKey)
                {
                    _decorateKey = _decorateMember.Key;
                }
            }
            if (_decorateKey != -1)
            {
                _drawer.DeleteShapePath(_decorateKey);
                _decorateKey = -1;
            }
            // An operation with no registered preview path ends here. The end event is raised only
            // for one that has such a path.
            if (_operKey == -1)
            {
                return;
            }
            if (_endDrawHandle != null)
            {
                DrawEventArgs eventArgs = new DrawEventArgs();
                eventArgs.Operation = _operation;
                eventArgs.StepNum = _steps.Count;
                eventArgs.ReturnNum = _returnType.Count;
                eventArgs.AnnounceNum = _announceText.Count;
                _endDrawHandle(eventArgs);
            }
            // Placement previews from DrawCustomShape are removed in reverse order. Clearing the
            // array keeps a later cancel from deleting them again.
            if (_customKeys != null)
            {
                for (int i = _customKeys.Length - 1; i >= 0; i--)
                {
                    _drawer.DeleteShape(_customKeys[i]);
                }
                _customKeys = null;
            }
            _operKey = -1;
            // From here DrawNow does nothing until another Draw method runs.
            _operation = OperationType.NoDraw;
            _nowStep = -1;
            _announceText.Clear();
            _returnType.Clear();
            _steps.Clear();
            _startOper = false;
        }

        /// <summary>
        /// 撤消最后一步操作
        /// </summary>
        /// <returns>操作结果，参考NextOne（）函数</returns>
        public Type UndoOne()
        {
            // Step 0 is the floor, so undoing at the first prompt only repeats that prompt.
            if (_nowStep == 0)
            {
                _nowStep = 0;
            }
            else
            {
                _nowStep--;
            }
            // The last collected poly point is dropped whenever the list holds one. This keeps the
            // point list in step with the counter for the poly operations.
            if (_polyPoints.Count > 0)
            {
                _polyPoints.RemoveAt(_polyPoints.Count - 1);
            }
            if (Announce != null)
            {
                Announce(_announceText[_nowStep]);
            }
            // Returns the type for the step that is now current, just as NextOne does.
            return _returnType[_nowStep];
        }
        #endregion
        #region 绘制图像信息
        #region 更改操作类型
        /// <summary>
        /// 更改当前操作图形的类型并重新绘制
        /// </summary>
        /// <param name="TypeCon">操作类型，参考对应的操作类型</param>
        public void ChangeStepType(string TypeCon)
        {
            // Nothing is running, so there is no variant to switch.
            if (!_startOper)
            {
                return;
            }
            int key = -1;
            // Only lines, rectangles, ellipses and custom shapes can switch variant. Every other
            // operation returns with nothing changed.
            switch (_operation)
            {
                case OperationType.Line:
                    // Asking for the variant already in use returns at once and keeps the points
                    // entered so far.
                    if (TypeCon == Enum.GetName(typeof(LineStep), _lineStep))
                    {
                        return;
                    }
                    LineStep toLine = (LineStep)Enum.Parse(typeof(LineStep), TypeCon);
                    // Switching drops the current preview and every entered point, then restarts
                    // at the first step of the new variant.
                    CancelOperation();
                    DrawLine(toLine, ref key);
                    _lineStep = toLine;
                    break;
                case OperationType.Rectangle:
                    if (TypeCon == Enum.GetName(typeof(RectangleStep), _recStep))
                    {
                        return;
                    }
                    RectangleStep toRec = (RectangleStep)Enum.Parse(typeof(RectangleStep), TypeCon);
                    CancelOperation();
                    DrawRectangle(toRec, ref key);
                    _recStep = toRec;
                    break;
                case OperationType.Ellipse:
                    if (TypeCon == Enum.GetName(typeof(EllipseStep), _ellStep))
                    {
                        return;
                    }
                    EllipseStep toEll = (EllipseStep)Enum.Parse(typeof(EllipseStep), TypeCon);
                    CancelOperation();
                    DrawEllipse(toEll, ref key);
                    _ellStep = toEll;
                    break;
                case OperationType.Custom:
                    // For a custom shape TypeCon is the bank name, and an empty name is ignored.
                    if (TypeCon == "")
                    {
                        return;
                    }
                    CancelOperation();
                    DrawCustom(TypeCon, ref key);
                    break;
                default:
                    return;
            }
            // The Draw methods write the new operation key into the local key through their ref
            // argument, and it is copied to _operKey only after the switch. A case with nothing to
            // change returns before this, so the live preview keeps its key.
            _operKey = key;
        }

        /// <summary>
        /// 改变角平分线的方向
        /// </summary>
        public void ChangeBisectorAngle()
        {
            // Each call turns the line a quarter turn; C# % keeps the sign of the left operand.
            // Starting at 0 the angle goes -90, -180, -270, then -360 % 360 = 0, so four presses
            // return to the start.
            _lineAngle1 = (_lineAngle1 - 90) % 360;
        }
        #endregion
        #region 获取相应的画图信息
        /// <summary>
        /// 获取当前画出图形的类型
        /// </summary>
        /// <returns>相应的类型名称</returns>
        public string GetStepTypeText()
        {
            // For lines, rectangles and ellipses the result is the current enum member name, the
            // same form ChangeStepType accepts. The fixed names match the CommandText values set
            // in AddCommand.
            switch (_operation)
            {
                case OperationType.NoDraw:
                    return "";
                case OperationType.Arc:
                    return "CenterPointPoint";
                case OperationType.Pie:
                    return "CenterAndRadius";
                case OperationType.Line:
                    return Enum.GetName(typeof(LineStep), _lineStep);
                case OperationType.Rectangle:
                    return Enum.GetName(typeof(RectangleStep), _recStep);
                case OperationType.Ellipse:
                    return Enum.GetName(typeof(EllipseStep), _ellStep);
                case OperationType.Polyline:
                    return "PointToPoint";
                case OperationType.Polygon:
                    return "PointToPoint";
                case OperationType.Curve:
                    return "PointToPoint";
                case OperationType.CloseCurve:
                    return "PointToPoint";
                case OperationType.Mirror:
                    return "";
                case OperationType.RoundMirror:
                    return "";
                case OperationType.RegularPolygon:
                    return "";
                case OperationType.Custom:
                    if (_customShape != null)
                    {
                        return _customShape.GetName();
                    }
                    return "";
                case OperationType.CustomShape:
                    return "";
                default:
                    return "";
            }
        }
        #endregion

        #region 属性
        /// <summary>
        /// 得到或设置平面镜像的对象
        /// </summary>
        public List<PathMember> MirrorMember
        {
            // Set by the caller before a mirror command, and read when the mirror operation
            // starts.
            get { return _mirrorMember; }
            set { _mirrorMember = value; }
        }
        public LineStep LineStep
        {
            // Variant of the last line started. It keeps its value after the line is committed.
            get { return _lineStep; }
        }
        public EllipseStep EllipseStep
        {
            get { return _ellStep; }
        }
        public RectangleStep RectangleStep
        {
            get { return _recStep; }
        }
        #endregion
        #endregion

        #region 绘制线
        public Type DrawLine(LineStep step, ref int unitKey)
        {
            _AllInitialize();/* 分别定义线
              1.到了点转到运动状态，从上一个定义的点到现在的点，此点为鼠标点（0）//发送实线渲染命令
              2.定义一个点1 */
            _operation = OperationType.Line;
            _linePoint1 = PointF.Empty;
            _linePoint2 = PointF.Empty;
            _lineAngle1 = 0;
            _lineStep = step;
            _lineRefPoints1 = new PointF[2];
            _lineRefPoints2 = new PointF[2];

            // Every variant ends with a completion prompt and a null type. The variants differ
            // only in the first steps, which set the angle or the start point.
            switch (step)
            {
                case LineStep.PointToPoint:
                    _steps.Add(DrawLinePoint1);
                    _announceText.Add("请选择点1" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _steps.Add(DrawLinePoint2);
                    _announceText.Add("请选择点2" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _announceText.Add("完成");
                    _returnType.Add(null);
                    break;
                // The angle comes first here. DrawLineAngle1 accepts any value that
                // Convert.ToDecimal can read.
                case LineStep.AngleToPoint:
                    _steps.Add(DrawLineAngle1);
                    _announceText.Add("请输入线的角度（顺时针转）" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(float));
                    _steps.Add(DrawLinePoint1);
                    _announceText.Add("请选择点1" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _steps.Add(DrawLinePoint2);
                    _announceText.Add("请选择点2" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _announceText.Add("完成");
                    _returnType.Add(null);
                    break;
                // The reference click sets only the angle, so two points follow it.
                case LineStep.Uprightness:
                    _steps.Add(DrawFindUprightnessRefLine);
                    _announceText.Add("请选择参考图形" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));
                    _steps.Add(DrawLinePoint1);
                    _announceText.Add("请选择点1" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _steps.Add(DrawLinePoint2);
                    _announceText.Add("请选择点2" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _announceText.Add("完成");
                    _returnType.Add(null);
                    break;
                case LineStep.Parallel:
                    _steps.Add(DrawFindParallelRefLine);
                    _announceText.Add("请选择参考图形" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));
                    _steps.Add(DrawLinePoint1);
                    _announceText.Add("请选择点1" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _steps.Add(DrawLinePoint2);
                    _announceText.Add("请选择点2" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _announceText.Add("完成");
                    _returnType.Add(null);
                    break;
                // Only two handlers are listed, because the reference click also sets the start
                // point.
                case LineStep.Tangent:
                    _steps.Add(DrawFindTangentRefLine);
                    _announceText.Add("请选择参考图形" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _steps.Add(DrawLinePoint2);
                    _announceText.Add("请选择点" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _announceText.Add("完成");
                    _returnType.Add(null);
                    break;
                // Two reference segments come first. The second sets both the angle and the start
                // point at their intersection, so only the end point follows.
                case LineStep.Bisector:
                    _steps.Add(DrawFindBisectorRef1Line);
                    _announceText.Add("请选择参考图形1" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _steps.Add(DrawFindBisectorRef2Line);
                    _announceText.Add("请选择参考图形2" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));
                    _steps.Add(DrawLinePoint2);
                    _announceText.Add("请选择点（c键进行角度切换）" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _announceText.Add("完成");
                    _returnType.Add(null);
                    break;
                default:
                    break;
            }
            return _AllEndMethod(ref unitKey);
        }
        private void DrawLinePoint1(object data)
        {
            try
            {
                // Unboxing fails for any value that is not a PointF, and the catch turns that
                // failure into a refused step.
                _linePoint1 = (PointF)data;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawLinePoint2(object data)
        {
            try
            {
                // The second click is stored only. DrawNow turns it into the final line.
                _linePoint2 = (PointF)data;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawLineAngle1(object data)
        {
            try
            {
                // Convert.ToDecimal reads both numbers and numeric strings. For example, the
                // string 30 gives an angle of 30.
                _lineAngle1 = (float)Convert.ToDecimal(data);
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        /// <summary>
        /// Finds the segment of an existing shape under the click and sets _lineAngle1 from
        /// GeometryTool.UprightnessSlope of that segment. A click that hits nothing is refused.
        /// </summary>
        private void DrawFindUprightnessRefLine(object data)
        {
            try
            {
                PointF pointNow = (PointF)data;
                // Two or fewer container paths count as no reference shape. The operation is then
                // cancelled instead of asking again.
                if (_useObject.Container.Paths.Count <= 2)
                {
                    if (Announce != null)
                    {
                        Announce("没有足够的参考对象");
                    }
                    CancelOperation();
                    return;
                }
                for (int i = 0; i < _useObject.Container.Paths.Count; i++)
                {
                    // The first path hit wins. The operation's own preview and guide are skipped
                    // by key, and the select pen's width is the hit tolerance.
                    if (_useObject.Container.Paths[i].Key != _operKey
                        && _useObject.Container.Paths[i].Key != _decorateKey
                        && _useObject.Container.Paths[i].Path.IsOutlineVisible(pointNow, _selectPen))
                    {
                        // A min of 0 stands for unset, so the first vertex starts the search and
                        // later vertices replace it only when nearer to the click.
                        float min = 0;
                        int minNum = -1;
                        for (int j = 0; j < _useObject.Container.Paths[i].Path.PointCount; j++)
                        {
                            if (min == 0)
                            {
                                min = GeometryTool.TwoPointDistance(_useObject.Container.Paths[i].Path.PathPoints[j], pointNow);
                                minNum = j;
                            }
                            else if (min > GeometryTool.TwoPointDistance(_useObject.Container.Paths[i].Path.PathPoints[j], pointNow))
                            {
                                min = GeometryTool.TwoPointDistance(_useObject.Container.Paths[i].Path.PathPoints[j], pointNow);
                                minNum = j;
                            }
                        }
                        float slope = 0;
                        // Neighbour indices wrap around the path. With 5 points, vertex 0 has
                        // neighbours 1 and 4, and vertex 4 has neighbours 0 and 3.
                        int n1 = minNum + 1;
                        int n2 = minNum - 1;
                        if (n1 == _useObject.Container.Paths[i].Path.PointCount)
                        {
                            n1 = 0;
                        }
                        if (n2 == -1)
                        {
                            n2 = _useObject.Container.Paths[i].Path.PointCount - 1;
                        }
                        // A temporary path holding the segment to the previous vertex shows which
                        // of the two segments at the nearest vertex was clicked. When the click is
                        // not on it, the segment to the next vertex is used.
                        GraphicsPath test = new GraphicsPath();
                        test.AddLine(_useObject.Container.Paths[i].Path.PathPoints[minNum],
                            _useObject.Container.Paths[i].Path.PathPoints[n2]);
                        if (test.IsOutlineVisible(pointNow, _selectPen))
                        {
                            slope = GeometryTool.UprightnessSlope(_useObject.Container.Paths[i].Path.PathPoints[minNum],
                                _useObject.Container.Paths[i].Path.PathPoints[n2]);
                        }
                        else
                        {
                            slope = GeometryTool.UprightnessSlope(_useObject.Container.Paths[i].Path.PathPoints[minNum],
                                _useObject.Container.Paths[i].Path.PathPoints[n1]);
                        }
                        // The slope becomes the angle in degrees that the previews read back.
                        _lineAngle1 = GeometryTool.CalPosAngle(slope);

                        return;
                    }
                }
                // No path lies under the click, so the step is refused and the same prompt
                // repeats.
                UndoOne();
                _canNextStep = false;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        /// <summary>
        /// Uses the same search as DrawFindUprightnessRefLine, but the angle comes from
        /// GeometryTool.LineSlope of the picked segment.
        /// </summary>
        private void DrawFindParallelRefLine(object data)
        {
            try
            {
                PointF pointNow = (PointF)data;
                // The same container-size rule as the perpendicular search applies: two paths or
                // fewer cancel the operation.
                if (_useObject.Container.Paths.Count <= 2)
                {
                    if (Announce != null)
                    {
                        Announce("没有足够的参考对象");
                    }
                    CancelOperation();
                    return;
                }
                for (int i = 0; i < _useObject.Container.Paths.Count; i++)
                {
                    if (_useObject.Container.Paths[i].Key != _operKey
                        && _useObject.Container.Paths[i].Key != _decorateKey
                        && _useObject.Container.Paths[i].Path.IsOutlineVisible(pointNow, _selectPen))
                    {
                        float min = 0;
                        int minNum = -1;
                        for (int j = 0; j < _useObject.Container.Paths[i].Path.PointCount; j++)
                        {
                            if (min == 0)
                            {
                                min = GeometryTool.TwoPointDistance(_useObject.Container.Paths[i].Path.PathPoints[j], pointNow);
                                minNum = j;
                            }
                            else if (min > GeometryTool.TwoPointDistance(_useObject.Container.Paths[i].Path.PathPoints[j], pointNow))
                            {
                                min = GeometryTool.TwoPointDistance(_useObject.Container.Paths[i].Path.PathPoints[j], pointNow);
                                minNum = j;
                            }
                        }
                        float slope = 0;
                        int n1 = minNum + 1;
                        int n2 = minNum - 1;
                        if (n1 == _useObject.Container.Paths[i].Path.PointCount)
                        {
                            n1 = 0;
                        }
                        if (n2 == -1)
                        {
                            n2 = _useObject.Container.Paths[i].Path.PointCount - 1;
                        }
                        GraphicsPath test = new GraphicsPath();
                        test.AddLine(_useObject.Container.Paths[i].Path.PathPoints[minNum],
                            _useObject.Container.Paths[i].Path.PathPoints[n2]);
                        if (test.IsOutlineVisible(pointNow, _selectPen))
                        {
                            slope = GeometryTool.LineSlope(_useObject.Container.Paths[i].Path.PathPoints[minNum],
                                _useObject.Container.Paths[i].Path.PathPoints[n2]);
                        }
                        else
                        {
                            slope = GeometryTool.LineSlope(_useObject.Container.Paths[i].Path.PathPoints[minNum],
                                _useObject.Container.Paths[i].Path.PathPoints[n1]);
                        }
                        // A line drawn from here copies the picked segment's direction.
                        _lineAngle1 = GeometryTool.CalPosAngle(slope);

                        return;
                    }
                }
                UndoOne();
                _canNextStep = false;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        /// <summary>
        /// Takes GeometryTool's tangent slope of the clicked shape near the click, within the
        /// select pen's width. The click also becomes the line's start point.
        /// </summary>
        private void DrawFindTangentRefLine(object data)
        {
            try
            {
                PointF pointNow = (PointF)data;
                if (_useObject.Container.Paths.Count <= 2)
                {
                    if (Announce != null)
                    {
                        Announce("没有足够的参考对象");
                    }
                    CancelOperation();
                    return;
                }
                for (int i = 0; i < _useObject.Container.Paths.Count; i++)
                {
                    if (_useObject.Container.Paths[i].Key != _operKey
                        && _useObject.Container.Paths[i].Key != _decorateKey
                        && _useObject.Container.Paths[i].Path.IsOutlineVisible(pointNow, _selectPen))
                    {
                        // Only the first path under the click is used, with no segment search.
                        _lineAngle1 = GeometryTool.CalPosAngle(GeometryTool.TangentSlopeCloseTo(_useObject.Container.Paths[i].Path, 
                            pointNow, _selectPen.Width));
                        // The start point is the click itself, so the next input is the end point.
                        _linePoint1 = pointNow;
                        return;
                    }
                }
                UndoOne();
                _canNextStep = false;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        /// <summary>
        /// Stores the two endpoints of the clicked segment in _lineRefPoints1 and computes nothing
        /// yet. The second reference step uses them.
        /// </summary>
        private void DrawFindBisectorRef1Line(object data)
        {
            try
            {
                PointF pointNow = (PointF)data;
                for (int i = 0; i < _useObject.Container.Paths.Count; i++)
                {
                    if (_useObject.Container.Paths[i].Path.IsOutlineVisible(pointNow, _selectPen)
                        && _useObject.Container.Paths[i].Key != _operKey
                        && _useObject.Container.Paths[i].Key != _decorateKey)
                    {
                        if (_useObject.Container.Paths[i].Path.IsOutlineVisible(pointNow, _selectPen))
                        {
                            // Uses the same nearest-vertex and wrap-around segment choice as the
                            // other reference searches.
                            float min = 0;
                            int minNum = -1;
                            for (int j = 0; j < _useObject.Container.Paths[i].Path.PointCount; j++)
                            {
                                if (min == 0)
                                {
                                    min = GeometryTool.TwoPointDistance(_useObject.Container.Paths[i].Path.PathPoints[j], pointNow);
                                    minNum = j;
                                }
                                else if (min > GeometryTool.TwoPointDistance(_useObject.Container.Paths[i].Path.PathPoints[j], pointNow))
                                {
                                    min = GeometryTool.TwoPointDistance(_useObject.Container.Paths[i].Path.PathPoints[j], pointNow);
                                    minNum = j;
                                }
                            }
                            int n1 = minNum + 1;
                            int n2 = minNum - 1;
                            if (n1 == _useObject.Container.Paths[i].Path.PointCount)
                            {
                                n1 = 0;
                            }
                            if (n2 == -1)
                            {
                                n2 = _useObject.Container.Paths[i].Path.PointCount - 1;
                            }
                            GraphicsPath test = new GraphicsPath();
                            test.AddLine(_useObject.Container.Paths[i].Path.PathPoints[minNum],
                                _useObject.Container.Paths[i].Path.PathPoints[n2]);
                            if (test.IsOutlineVisible(pointNow, _selectPen))
                            {
                                _lineRefPoints1[0] = _useObject.Container.Paths[i].Path.PathPoints[minNum];
                                _lineRefPoints1[1] = _useObject.Container.Paths[i].Path.PathPoints[n2];
                            }
                            else
                            {
                                _lineRefPoints1[0] = _useObject.Container.Paths[i].Path.PathPoints[minNum];
                                _lineRefPoints1[1] = _useObject.Container.Paths[i].Path.PathPoints[n1];
                            }
                        }
                        // Returns after the first path hit, whether or not a segment was stored.
                        return;
                    }
                }
                UndoOne();
                _canNextStep = false;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        /// <summary>
        /// Stores the second segment. It then intersects both segments' lines and sets the
        /// bisector's angle and start point from that intersection.
        /// </summary>
        private void DrawFindBisectorRef2Line(object data)
        {
            try
            {
                PointF pointNow = (PointF)data;
                for (int i = 0; i < _useObject.Container.Paths.Count; i++)
                {
                    if (_useObject.Container.Paths[i].Path.IsOutlineVisible(pointNow, _selectPen)
                        && _useObject.Container.Paths[i].Key != _operKey
                        && _useObject.Container.Paths[i].Key != _decorateKey)
                    {
                        if (_useObject.Container.Paths[i].Path.IsOutlineVisible(pointNow, _selectPen))
                        {
                            float min = 0;
                            int minNum = -1;
                            for (int j = 0; j < _useObject.Container.Paths[i].Path.PointCount; j++)
                            {
                                if (min == 0)
                                {
                                    min = GeometryTool.TwoPointDistance(_useObject.Container.Paths[i].Path.PathPoints[j], pointNow);
                                    minNum = j;
                                }
                                else if (min > GeometryTool.TwoPointDistance(_useObject.Container.Paths[i].Path.PathPoints[j], pointNow))
                                {
                                    min = GeometryTool.TwoPointDistance(_useObject.Container.Paths[i].Path.PathPoints[j], pointNow);
                                    minNum = j;
                                }
                            }
                            int n1 = minNum + 1;
                            int n2 = minNum - 1;
                            if (n1 == _useObject.Container.Paths[i].Path.PointCount)
                            {
                                n1 = 0;
                            }
                            if (n2 == -1)
                            {
                                n2 = _useObject.Container.Paths[i].Path.PointCount - 1;
                            }
                            GraphicsPath test = new GraphicsPath();
                            test.AddLine(_useObject.Container.Paths[i].Path.PathPoints[minNum],
                                _useObject.Container.Paths[i].Path.PathPoints[n2]);
                            if (test.IsOutlineVisible(pointNow, _selectPen))
                            {
                                _lineRefPoints2[0] = _useObject.Container.Paths[i].Path.PathPoints[minNum];
                                _lineRefPoints2[1] = _useObject.Container.Paths[i].Path.PathPoints[n2];
                            }
                            else
                            {
                                _lineRefPoints2[0] = _useObject.Container.Paths[i].Path.PathPoints[minNum];
                                _lineRefPoints2[1] = _useObject.Container.Paths[i].Path.PathPoints[n1];
                            }
                        }

                        // Each segment becomes a slope and an intercept. For a vertical segment
                        // the slope is infinite, so its X coordinate is passed in place of the
                        // intercept.
                        float slope_1 = GeometryTool.LineSlope(_lineRefPoints1[0], _lineRefPoints1[1]);
                        float slope_2 = GeometryTool.LineSlope(_lineRefPoints2[0], _lineRefPoints2[1]);
                        float slope_1_step = GeometryTool.CalLineStep(slope_1, _lineRefPoints1[0]);
                        if (float.IsInfinity(slope_1))
                        {
                            slope_1_step = _lineRefPoints1[0].X;
                        }
                        float slope_2_step = GeometryTool.CalLineStep(slope_2, _lineRefPoints2[0]);
                        if (float.IsInfinity(slope_2))
                        {
                            slope_2_step = _lineRefPoints2[0].X;
                        }
                        PointF origin = GeometryTool.TwoLineIntersectPoint(slope_1, slope_2, slope_1_step, slope_2_step);
                        // An empty point from TwoLineIntersectPoint is treated as no intersection,
                        // and the second segment must be picked again.
                        if (origin.IsEmpty)
                        {
                            UndoOne();
                            _canNextStep = false;
                            return;
                        }
                        // For each segment, the endpoint farther from the intersection gives that
                        // arm's direction, so the bisector splits the angle the arms actually
                        // open. For example, with origin (0,0) and segment (1,0)-(5,0), the far
                        // point is (5,0).
                        PointF far1 = GeometryTool.TwoPointDistance(origin, _lineRefPoints1[0]) > GeometryTool.TwoPointDistance(origin, _lineRefPoints1[1]) ? _lineRefPoints1[0] : _lineRefPoints1[1];
                        PointF far2 = GeometryTool.TwoPointDistance(origin, _lineRefPoints2[0]) > GeometryTool.TwoPointDistance(origin, _lineRefPoints2[1]) ? _lineRefPoints2[0] : _lineRefPoints2[1];
                        _lineAngle1 = GeometryTool.CalPosAngle(GeometryTool.SlopeOfAngleBisector(origin, far1, far2));
                        // The line starts at the intersection, so only the end point is asked for
                        // next.
                        _linePoint1 = origin;
                        return;
                    }
                }
                UndoOne();
                _canNextStep = false;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawNow_Line(PointF pointNow)
        {
            // Cleared on every call. Each branch either rebuilds the path from stored points or
            // pushes the empty path to hide the preview.
            _path.Reset();
            switch (_lineStep)
            {
                case LineStep.PointToPoint:
                    // PointToPoint has two stages: step 1 follows the mouse from point 1, and step
                    // 2 commits with the stored point 2.
                    switch (_nowStep)
                    {
                        case 1:
                            DrawNow_Line_PointToPoint1(pointNow);
                            break;
                        case 2:
                            DrawNow_Line_PointToPoint2(pointNow);
                            break;
                        default:
                            _drawer.ChangeShape(_operKey, _path);
                            _canDynaDraw = false;
                            break;
                    }
                    break;
                // The angle variants share three stages. After the angle or reference step nothing
                // is drawn, after point 1 the line follows the mouse along the set angle, and
                // after point 2 it is committed.
                case LineStep.AngleToPoint:
                    switch (_nowStep)
                    {
                        case 1:
                            DrawNow_Line_AngleToPoint1(pointNow);
                            break;
                        case 2:
                            DrawNow_Line_AngleToPoint2(pointNow);
                            break;
                        case 3:
                            DrawNow_Line_AngleToPoint3(pointNow);
                            break;
                        default:
                            _drawer.ChangeShape(_operKey, _path);
                            _canDynaDraw = false;
                            break;
                    }
                    break;
                case LineStep.Uprightness:
                    switch (_nowStep)
                    {
                        case 1:
                            DrawNow_Line_AngleToPoint1(pointNow);
                            break;
                        case 2:
                            DrawNow_Line_AngleToPoint2(pointNow);
                            break;
                        case 3:
                            DrawNow_Line_AngleToPoint3(pointNow);
                            break;
                        default:
                            _drawer.ChangeShape(_operKey, _path);
                            _canDynaDraw = false;
                            break;
                    }
                    break;
                case LineStep.Parallel:
                    switch (_nowStep)
                    {
                        case 1:
                            DrawNow_Line_AngleToPoint1(pointNow);
                            break;
                        case 2:
                            DrawNow_Line_AngleToPoint2(pointNow);
                            break;
                        case 3:
                            DrawNow_Line_AngleToPoint3(pointNow);
                            break;
                        default:
                            _drawer.ChangeShape(_operKey, _path);
                            _canDynaDraw = false;
                            break;
                    }
                    break;
                // Tangent has no blank stage, because its start point is already set by the
                // reference click.
                case LineStep.Tangent:
                    switch (_nowStep)
                    {
                        case 1:
                            DrawNow_Line_AngleToPoint2(pointNow);
                            break;
                        case 2:
                            DrawNow_Line_AngleToPoint3(pointNow);
                            break;
                        default:
                            _drawer.ChangeShape(_operKey, _path);
                            _canDynaDraw = false;
                            break;
                    }
                    break;
                case LineStep.Bisector:
                    switch (_nowStep)
                    {
                        case 1:
                            DrawNow_Line_AngleToPoint1(pointNow);
                            break;
                        case 2:
                            DrawNow_Line_AngleToPoint2(pointNow);
                            break;
                        case 3:
                            DrawNow_Line_AngleToPoint3(pointNow);
                            break;
                        default:
                            _drawer.ChangeShape(_operKey, _path);
                            _canDynaDraw = false;
                            break;
                    }
                    break;
            }
        }
        private void DrawNow_Line_PointToPoint1(PointF pointNow)
        {
            float drawPointNowX = 0; float drawPointNowY = 0;
            drawPointNowX = Math.Abs(pointNow.X - _linePoint1.X);
            drawPointNowY = Math.Abs(pointNow.Y - _linePoint1.Y);
            // With the modifier held the segment snaps. For example, from (0,0) a mouse at
            // (100,80) gives offsets differing by 20, so it snaps to 45 degrees at (90,90). A
            // mouse at (100,20) differs by 80 and snaps to the horizontal at (100,0).
            if (_specialKeyPress)
            {
                // Offsets within 50 units of each other count as diagonal. Each offset becomes
                // their mean, with the mouse's sign kept.
                if (Math.Abs(drawPointNowX - drawPointNowY) < 50)
                {
                    float addX = 0;
                    float addY = 0;
                    if (pointNow.X < _linePoint1.X) addX = -(drawPointNowX + drawPointNowY) / 2;
                    else addX = (drawPointNowX + drawPointNowY) / 2;
                    if (pointNow.Y < _linePoint1.Y) addY = -(drawPointNowX + drawPointNowY) / 2;
                    else addY = (drawPointNowX + drawPointNowY) / 2;
                    _path.AddLine(_linePoint1.X, _linePoint1.Y, _linePoint1.X + addX , _linePoint1.Y  + addY);
                }
                else if (drawPointNowX > drawPointNowY)
                {
                    _path.AddLine(_linePoint1.X, _linePoint1.Y, pointNow.X, _linePoint1.Y);
                }
                else
                    _path.AddLine(_linePoint1.X, _linePoint1.Y, _linePoint1.X, pointNow.Y);
            }
            else
                _path.AddLine(_linePoint1, pointNow);
            // The mouse is followed at this stage.
            _canDynaDraw = true;
            // The drawer is updated only when a segment was added.
            if (_path.PointCount > 0)
            {
                _drawer.ChangeShape(_operKey, _path);
            }
        }
        /// <summary>
        /// Repeats the snapping with the stored point 2 in place of the mouse, then commits. The
        /// guide is deleted, the preview path becomes the final shape, and a save point named Line
        /// is recorded.
        /// </summary>
        private void DrawNow_Line_PointToPoint2(PointF pointNow)
        {
            float drawPointNowX = 0; float drawPointNowY = 0;
            drawPointNowX = Math.Abs(_linePoint2.X - _linePoint1.X);
            drawPointNowY = Math.Abs(_linePoint2.Y - _linePoint1.Y);

            if (_specialKeyPress)
            {
                if (Math.Abs(drawPointNowX - drawPointNowY) < 50)
                {
                    float addX = 0;
                    float addY = 0;
                    if (_linePoint2.X < _linePoint1.X) addX = -(drawPointNowX + drawPointNowY) / 2;
                    else addX = (drawPointNowX + drawPointNowY) / 2;
                    if (_linePoint2.Y < _linePoint1.Y) addY = -(drawPointNowX + drawPointNowY) / 2;
                    else addY = (drawPointNowX + drawPointNowY) / 2;
                    _path.AddLine(_linePoint1.X, _linePoint1.Y, _linePoint1.X + addX, _linePoint1.Y + addY);
                }
                else if (drawPointNowX > drawPointNowY)
                {
                    _path.AddLine(_linePoint1.X, _linePoint1.Y, _linePoint2.X, _linePoint1.Y);
                }
                else
                    _path.AddLine(_linePoint1.X, _linePoint1.Y, _linePoint1.X, _linePoint2.Y);
            }
            else
                _path.AddLine(_linePoint1, _linePoint2);

            // The operation ends here, so a later CancelOperation returns at once.
            _startOper = false;
            _drawer.DeleteShapePath(_decorateKey);
            if (_path.PointCount > 0)
                _drawer.ChangeShape(_operKey, _path);
            _drawer.DrawSavePoint("Line");

            // Clearing the keys detaches the committed shape from this instance, so nothing here
            // changes or deletes it again.
            _operKey = -1;
            _decorateKey = -1;
            _canDynaDraw = true;
            _operation = OperationType.NoDraw;
        }
        /// <summary>
        /// Pushes the empty paths so no preview shows while the line has no start point yet.
        /// </summary>
        private void DrawNow_Line_AngleToPoint1(PointF pointNow)
        {
            _drawer.ChangeShape(_operKey, _path);
            _drawer.ChangeShape(_decorateKey, _decoratePath);
            _canDynaDraw = false;
        }
        private void DrawNow_Line_AngleToPoint2(PointF pointNow)
        {
            float drawPointNowX = 0; float drawPointNowY = 0;
            drawPointNowX = Math.Abs(pointNow.X - _linePoint1.X);
            drawPointNowY = Math.Abs(pointNow.Y - _linePoint1.Y);

            // Slope and intercept of the line through point 1 at _lineAngle1. The formula below
            // computes Y as slope times X plus this intercept.
            float slopeToPoint = GeometryTool.CalPosSlope(_lineAngle1);
            float stepToPoint = GeometryTool.CalLineStep(slopeToPoint, _linePoint1);
            // A vertical line keeps the mouse's Y and takes point 1's X.
            if (float.IsInfinity(slopeToPoint))
            {
                pointNow.X = _linePoint1.X;
            }
            else if (drawPointNowX > drawPointNowY)
            {
                // The mouse moved more across than down, so its X is kept and Y is placed on the
                // line. For example, slope 1 through (0,0) with the mouse at (10,4) gives (10,10).
                pointNow.Y = (slopeToPoint * pointNow.X) + stepToPoint;
            }
            else
            {
                if (slopeToPoint != 0)
                {
                    // Otherwise Y is kept and X is solved from it. A horizontal line cannot be
                    // solved for X, so Y is set to point 1's Y instead.
                    pointNow.X = (pointNow.Y - stepToPoint) / slopeToPoint;
                }
                else
                {
                    pointNow.Y = _linePoint1.Y;
                }
            }
            _path.AddLine(_linePoint1, pointNow);
            _drawer.ChangeShape(_operKey, _path);

            _canDynaDraw = true;
        }
        /// <summary>
        /// Applies the same projection to the stored point 2, then commits as
        /// DrawNow_Line_PointToPoint2 does.
        /// </summary>
        private void DrawNow_Line_AngleToPoint3(System.Drawing.PointF pointNow)
        {
            float drawPointNowX = 0; float drawPointNowY = 0;
            drawPointNowX = Math.Abs(_linePoint2.X - _linePoint1.X);
            drawPointNowY = Math.Abs(_linePoint2.Y - _linePoint1.Y);

            float slopeToPoint = GeometryTool.CalPosSlope(_lineAngle1);
            float stepToPoint = GeometryTool.CalLineStep(slopeToPoint, _linePoint1);
            if (float.IsInfinity(slopeToPoint))
            {
                _linePoint2.X = _linePoint1.X;
            }
            else if (drawPointNowX > drawPointNowY)
            {
                _linePoint2.Y = (slopeToPoint * _linePoint2.X) + stepToPoint;
            }
            else
            {
                if (slopeToPoint != 0)
                {
                    _linePoint2.X = (_linePoint2.Y - stepToPoint) / slopeToPoint;
                }
                else
                {
                    _linePoint2.Y = _linePoint1.Y;
                }
            }
            _path.AddLine(_linePoint1, _linePoint2);
            _drawer.ChangeShape(_operKey, _path);

            _canDynaDraw = true;
            _startOper = false;
            _drawer.DeleteShapePath(_decorateKey);
            _drawer.DrawSavePoint("Line");

            _operKey = -1;
            _decorateKey = -1;
            _operation = OperationType.NoDraw;
        }
        #endregion
        #region 绘制矩形
        public Type DrawRectangle(RectangleStep step, ref int unitKey)
        {
            _AllInitialize();
            _operation = OperationType.Rectangle;
            _recPoint1 = PointF.Empty;
            _recPoint2 = PointF.Empty;
            _recStep = step;
            // PointToPoint takes two opposite corners. Parallelogram takes a first side from point
            // 1 to point 2, then a point that sets the second side.
            switch (step)
            {
                case RectangleStep.PointToPoint:
                    _steps.Add(DrawRecPoint1);
                    _announceText.Add("请选择点1" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _steps.Add(DrawRecPoint2);
                    _announceText.Add("请选择点2" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));
                    _announceText.Add("完成");
                    _returnType.Add(null);
                    break;
                case RectangleStep.Parallelogram:
                    _steps.Add(DrawRecPoint1);
                    _announceText.Add("请选择点1" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));
                    _steps.Add(DrawRecPoint2);
                    // This step's click sets the direction of the first side.
                    _announceText.Add("请确定平行四边行斜率" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _steps.Add(DrawRecPoint3);
                    _announceText.Add("请选择点2" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));
                    _announceText.Add("完成");
                    _returnType.Add(null);
                    break;
                default:
                    break;
            }
            return _AllEndMethod(ref unitKey);
        }
        private void DrawRecPoint1(object data)
        {
            try
            {
                // Stores the first corner or vertex only; the previews read it.
                _recPoint1 = (PointF)data;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawRecPoint2(object data)
        {
            try
            {
                _recPoint2 = (PointF)data;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawRecPoint3(object data)
        {
            try
            {
                _recPoint3 = (PointF)data;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawNow_Rec(PointF pointNow)
        {
            _path.Reset();
            switch (_recStep)
            {
                case RectangleStep.PointToPoint:
                    // PointToPoint has two stages (follow the mouse, then commit). Parallelogram
                    // has three: first side, full figure, commit.
                    switch (_nowStep)
                    {
                        case 1:
                            DrawNow_Rec_PointToPoint1(pointNow);
                            break;
                        case 2:
                            DrawNow_Rec_PointToPoint2(pointNow);
                            break;
                        default:
                            _drawer.ChangeShape(_operKey, _path);
                            _canDynaDraw = false;
                            break;
                    }
                    break;
                case RectangleStep.Parallelogram:
                    switch (_nowStep)
                    {
                        case 1:
                            DrawNow_Rec_Parallelogram1(pointNow);
                            break;
                        case 2:
                            DrawNow_Rec_Parallelogram2(pointNow);
                            break;
                        case 3:
                            DrawNow_Rec_Parallelogram3(pointNow);
                            break;
                        default:
                            _drawer.ChangeShape(_operKey, _path);
                            _canDynaDraw = false;
                            break;
                    }
                    break;
            }
        }

        private void DrawNow_Rec_PointToPoint1(PointF pointNow)
        {
            float drawPointNowX = 0; float drawPointNowY = 0;
            PointF startPoint = PointF.Empty;
            // startPoint becomes the top-left corner whichever side of point 1 the mouse is on.
            // For example, point 1 (10,10) and mouse (4,30) give corner (4,10), width 6 and height
            // 20.
            startPoint = _recPoint1;
            drawPointNowX = Math.Abs(pointNow.X - _recPoint1.X);
            drawPointNowY = Math.Abs(pointNow.Y - _recPoint1.Y);
            // Replacing 0 with 1 affects only the comparison below; widths use the raw distances.
            if (drawPointNowX == 0)
            {
                drawPointNowX = 1;
            }
            if (drawPointNowY == 0)
            {
                drawPointNowY = 1;
            }
            if (pointNow.X < _recPoint1.X)
            {
                startPoint.X = pointNow.X;
            }
            if (pointNow.Y < _recPoint1.Y)
            {
                startPoint.Y = pointNow.Y;
            }
            // With the modifier the larger distance is used for both sides. In the example above
            // that gives a 20 by 20 square at (4,10).
            if (_specialKeyPress)
            {
                if (drawPointNowX > drawPointNowY)
                {
                    _path.AddRectangle(new RectangleF(startPoint.X, startPoint.Y,
                        Math.Abs(pointNow.X - _recPoint1.X),
                        Math.Abs(pointNow.X - _recPoint1.X)));
                }
                else
                {
                    _path.AddRectangle(new RectangleF(startPoint.X, startPoint.Y,
                        Math.Abs(pointNow.Y - _recPoint1.Y),
                        Math.Abs(pointNow.Y - _recPoint1.Y)));
                }
            }
            else
            {
                _path.AddRectangle(new RectangleF(startPoint.X, startPoint.Y,
                    Math.Abs(pointNow.X - _recPoint1.X),
                    Math.Abs(pointNow.Y - _recPoint1.Y)));
            }
            // The rectangle follows the mouse while the second corner is chosen.
            _canDynaDraw = true;
            _drawer.ChangeShape(_operKey, _path);
        }
        /// <summary>
        /// Builds the final rectangle from the stored corners the same way, then commits it under
        /// the save point name Rectangele.
        /// </summary>
        private void DrawNow_Rec_PointToPoint2(PointF pointNow)
        {
            float drawPointNowX = 0; float drawPointNowY = 0;
            PointF startPoint = PointF.Empty;
            startPoint = _recPoint1;
            drawPointNowX = Math.Abs(_recPoint2.X - _recPoint1.X);
            drawPointNowY = Math.Abs(_recPoint2.Y - _recPoint1.Y);
            if (drawPointNowX == 0)
            {
                drawPointNowX = 1;
            }
            if (drawPointNowY == 0)
            {
                drawPointNowY = 1;
            }
            // The corner side is chosen by comparing the stored point 2 with point 1, and point 2
            // also supplies the coordinates of the committed rectangle.
            if (_recPoint2.X < _recPoint1.X)
            {
                startPoint.X = _recPoint2.X;
            }
            if (_recPoint2.Y < _recPoint1.Y)
            {
                startPoint.Y = _recPoint2.Y;
            }
            if (_specialKeyPress)
            {
                if (drawPointNowX > drawPointNowY)
                {
                    _path.AddRectangle(new RectangleF(startPoint.X, startPoint.Y,
                        Math.Abs(_recPoint2.X - _recPoint1.X),
                        Math.Abs(_recPoint2.X - _recPoint1.X)));
                }
                else
                {
                    _path.AddRectangle(new RectangleF(startPoint.X, startPoint.Y,
                        Math.Abs(_recPoint2.Y - _recPoint1.Y),
                        Math.Abs(_recPoint2.Y - _recPoint1.Y)));
                }
            }
            else
            {
                _path.AddRectangle(new RectangleF(startPoint.X, startPoint.Y,
                    Math.Abs(_recPoint2.X - _recPoint1.X),
                    Math.Abs(_recPoint2.Y - _recPoint1.Y)));
            }
            // Ends the operation; the keys are cleared after the save point.
            _startOper = false;
            _drawer.DeleteShapePath(_decorateKey);
            _drawer.ChangeShape(_operKey, _path);
            _drawer.DrawSavePoint("Rectangele");

            _operKey = -1;
            _decorateKey = -1;
            _canDynaDraw = true;
            _operation = OperationType.NoDraw;
        }
        /// <summary>
        /// Before the second point the preview is only the first side, snapped like a line.
        /// </summary>
        private void DrawNow_Rec_Parallelogram1(System.Drawing.PointF pointNow)
        {
            float drawPointNowX = 0; float drawPointNowY = 0;
            drawPointNowX = Math.Abs(pointNow.X - _recPoint1.X);
            drawPointNowY = Math.Abs(pointNow.Y - _recPoint1.Y);

            if (_specialKeyPress)
            {
                if (Math.Abs(drawPointNowX - drawPointNowY) < 50)
                {
                    float addX = 0;
                    float addY = 0;
                    if (pointNow.X < _recPoint1.X) addX = -(drawPointNowX + drawPointNowY) / 2;
                    else addX = (drawPointNowX + drawPointNowY) / 2;
                    if (pointNow.Y < _recPoint1.Y) addY = -(drawPointNowX + drawPointNowY) / 2;
                    else addY = (drawPointNowX + drawPointNowY) / 2;

                    _path.AddLine(_recPoint1.X, _recPoint1.Y, _recPoint1.X + addX, _recPoint1.Y + addY);
                }
                else if (drawPointNowX > drawPointNowY)
                {
                    _path.AddLine(_recPoint1.X, _recPoint1.Y, pointNow.X, _recPoint1.Y);
                }
                else
                    _path.AddLine(_recPoint1.X, _recPoint1.Y, _recPoint1.X, pointNow.Y);
            }
            else
                _path.AddLine(_recPoint1, pointNow);
            _canDynaDraw = true;
            _drawer.ChangeShape(_operKey, _path);
        }
        /// <summary>
        /// The mouse is the third vertex. With the modifier, the second side snaps to 45 degrees or
        /// to an axis from point 2.
        /// </summary>
        private void DrawNow_Rec_Parallelogram2(System.Drawing.PointF pointNow)
        {
            if (_specialKeyPress)
            {
                float drawPointNowX = 0; float drawPointNowY = 0;
                drawPointNowX = Math.Abs(pointNow.X - _recPoint2.X);
                drawPointNowY = Math.Abs(pointNow.Y - _recPoint2.Y);
                if (Math.Abs(drawPointNowX - drawPointNowY) < 50)
                {
                    float addX = 0;
                    float addY = 0;
                    if (pointNow.X < _recPoint2.X) addX = -(drawPointNowX + drawPointNowY) / 2;
                    else addX = (drawPointNowX + drawPointNowY) / 2;
                    if (pointNow.Y < _recPoint2.Y) addY = -(drawPointNowX + drawPointNowY) / 2;
                    else addY = (drawPointNowX + drawPointNowY) / 2;

                    pointNow.X = _recPoint2.X + addX;
                    pointNow.Y = _recPoint2.Y + addY;
                }
                else if (drawPointNowX > drawPointNowY) pointNow.Y = _recPoint2.Y;
                else pointNow.X = _recPoint2.X;

            }
            // The fourth vertex lies where the line through the mouse with the first side's slope
            // meets the line through point 1 with the second side's slope. For example, points
            // (0,0) and (10,0) with the mouse at (13,5) give (3,5).
            float slope_1 = GeometryTool.LineSlope(_recPoint1, _recPoint2);
            float slope_1_step = GeometryTool.CalLineStep(slope_1, pointNow);
            // An infinite intercept means a vertical line, so its X coordinate is passed instead.
            if (float.IsInfinity(slope_1_step))
            {
                slope_1_step = pointNow.X;
            }
            float slope_2 = GeometryTool.LineSlope(_recPoint2, pointNow);
            float slope_2_step = GeometryTool.CalLineStep(slope_2, _recPoint1);
            if (float.IsInfinity(slope_2_step))
            {
                slope_2_step = _recPoint1.X;
            }
            PointF origin = GeometryTool.TwoLineIntersectPoint(slope_1, slope_2, slope_1_step, slope_2_step);
            // Vertices in drawing order: point 1, point 2, the third point and the computed
            // fourth.
            PointF[] pointRecs = new PointF[4];
            pointRecs[0] = _recPoint1;
            pointRecs[1] = _recPoint2;
            pointRecs[2] = pointNow;
            pointRecs[3] = origin;
            _path.AddPolygon(pointRecs);
            _canDynaDraw = true;
            _drawer.ChangeShape(_operKey, _path);
        }
        /// <summary>
        /// Builds the same construction from the stored third point, then commits under the save
        /// point name Parallelogam.
        /// </summary>
        private void DrawNow_Rec_Parallelogram3(System.Drawing.PointF pointNow)
        {
            if (_specialKeyPress)
            {
                float drawPointNowX = 0; float drawPointNowY = 0;
                drawPointNowX = Math.Abs(_recPoint3.X - _recPoint2.X);
                drawPointNowY = Math.Abs(_recPoint3.Y - _recPoint2.Y);
                if (Math.Abs(drawPointNowX - drawPointNowY) < 50)
                {
                    float addX = 0;
                    float addY = 0;
                    if (_recPoint3.X < _recPoint2.X) addX = -(drawPointNowX + drawPointNowY) / 2;
                    else addX = (drawPointNowX + drawPointNowY) / 2;
                    if (_recPoint3.Y < _recPoint2.Y) addY = -(drawPointNowX + drawPointNowY) / 2;
                    else addY = (drawPointNowX + drawPointNowY) / 2;

                    _recPoint3.X = _recPoint2.X + addX;
                    _recPoint3.Y = _recPoint2.Y + addY;
                }
                else if (drawPointNowX > drawPointNowY) _recPoint3.Y = _recPoint2.Y;
                else _recPoint3.X = _recPoint2.X;
            }
            float slope_1 = GeometryTool.LineSlope(_recPoint1, _recPoint2);
            float slope_1_step = GeometryTool.CalLineStep(slope_1, _recPoint3);
            if (float.IsInfinity(slope_1_step))
            {
                slope_1_step = _recPoint3.X;
            }
            float slope_2 = GeometryTool.LineSlope(_recPoint2, _recPoint3);
            float slope_2_step = GeometryTool.CalLineStep(slope_2, _recPoint1);
            if (float.IsInfinity(slope_2_step))
            {
                slope_2_step = _recPoint1.X;
            }
            PointF origin = GeometryTool.TwoLineIntersectPoint(slope_1, slope_2, slope_1_step, slope_2_step);
            PointF[] pointRecs = new PointF[4];
            pointRecs[0] = _recPoint1;
            pointRecs[1] = _recPoint2;
            pointRecs[2] = _recPoint3;
            pointRecs[3] = origin;
            _path.AddPolygon(pointRecs);
            _startOper = false;
            _drawer.DeleteShapePath(_decorateKey);
            _drawer.ChangeShape(_operKey, _path);
            _drawer.DrawSavePoint("Parallelogam");

            _operKey = -1;
            _decorateKey = -1;
            _canDynaDraw = true;
            _operation = OperationType.NoDraw;
        }

        #endregion
        #region 绘制椭圆圆
        /// <summary>
        /// 绘制椭圆，可根据步骤类型选择绘制方式
        /// </summary>
        /// <param name="step">CenterAndRadius-------圆心和半径；PointToPoint--------选择两点画椭圆；CenterAndTangent-------圆心和切点</param>
        public Type DrawEllipse(EllipseStep step, ref int unitKey)
        {
            _AllInitialize();
            _operation = OperationType.Ellipse;
            _ellCenter = PointF.Empty;
            _ellPoint1 = PointF.Empty;
            _ellPoint2 = PointF.Empty;
            _ellRefPoints = new PointF[2];
            _ellStep = step;
            // Each variant ends with a completion prompt and a null type, as the other fixed
            // shapes do.
            switch (step)
            {
                // The centre comes first, then a radius point or a number.
                case EllipseStep.CenterAndRadius:
                    _steps.Add(DrawEllCenter);
                    _announceText.Add("请选择圆心" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _steps.Add(DrawEllPoint1);
                    _announceText.Add("请选择半径" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _announceText.Add("完成");
                    _returnType.Add(null);
                    break;
                // The two clicks are opposite corners of the ellipse's bounding box.
                case EllipseStep.PointToPoint:
                    _steps.Add(DrawEllPoint1);
                    _announceText.Add("请选择点1" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _steps.Add(DrawEllPoint2);
                    _announceText.Add("请选择点2" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _announceText.Add("完成");
                    _returnType.Add(null);
                    break;
                // Three handlers are listed, but DrawFindTangentRefEll skips the last one by
                // itself when the reference is a two-point line.
                case EllipseStep.CenterAndTangent:
                    _steps.Add(DrawEllCenter);
                    _announceText.Add("请选择圆心" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _steps.Add(DrawFindTangentRefEll);
                    _announceText.Add("请选择参考对象" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _steps.Add(DrawChoseOneTangentFromTwo);
                    _announceText.Add("请选择是内切还是外切" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _announceText.Add("完成");
                    _returnType.Add(null);
                    break;
                default:
                    break;
            }
            return _AllEndMethod(ref unitKey);
        }
        private void DrawEllCenter(object data)
        {
            try
            {
                _ellCenter = (PointF)data;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawEllPoint1(object data)
        {
            try
            {
                // A point becomes the radius point as given.
                if (data is PointF)
                {
                    _ellPoint1 = (PointF)data;
                }
                else 
                {
                    // For CenterAndRadius a number r is read with Convert.ToInt32 and placed at
                    // (cx + r, cy + r). Without the modifier that gives half-axes r and r, so r =
                    // 10 at (0,0) draws a circle of diameter 20. Zero or a negative number leaves
                    // _ellPoint1 unchanged.
                    if (_ellStep == EllipseStep.CenterAndRadius)
                    {
                        float result = Convert.ToInt32(data);
                        if (result > 0)
                        {
                            _ellPoint1.X = _ellCenter.X + result;
                            _ellPoint1.Y = _ellCenter.Y + result;
                        }
                    }
                }
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawEllPoint2(object data)
        {
            try
            {
                // The second corner is stored only; DrawNow builds the ellipse from both corners.
                _ellPoint2 = (PointF)data;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        /// <summary>
        /// Picks a shape under the click and works out where a circle around _ellCenter would touch
        /// it. Too few shapes cancel the operation, and a click on nothing is refused.
        /// </summary>
        private void DrawFindTangentRefEll(object data)
        {
            try
            {
                PointF pointNow = (PointF)data;
                if (_useObject.Container.Paths.Count <= 2)
                {
                    if (Announce != null)
                    {
                        Announce("没有足够的参考对象");
                    }
                    CancelOperation();
                    return;
                }
                for (int i = 0; i < _useObject.Container.Paths.Count; i++)
                {
                    if (_useObject.Container.Paths[i].Key != _operKey
                        && _useObject.Container.Paths[i].Key != _decorateKey
                        && _useObject.Container.Paths[i].Path.IsOutlineVisible(pointNow, _selectPen))
                    {
                        // For a shape with more than two points, the line from its
                        // BaryCenterOfPolygon through the ellipse centre is crossed with its
                        // outline. The first two crossings become the candidates offered in the
                        // next step.
                        if (_useObject.Container.Paths[i].Path.PointCount > 2)
                        {
                            float slopeFromCenter = GeometryTool.LineSlope(
                                GeometryTool.BaryCenterOfPolygon(_useObject.Container.Paths[i].Path.PathPoints), _ellCenter);
                            // A vertical line has an infinite intercept, so the centre's X is
                            // passed instead.
                            float stepFromCenter = GeometryTool.CalLineStep(slopeFromCenter, _ellCenter);
                            if (float.IsInfinity(stepFromCenter))
                            {
                                stepFromCenter = _ellCenter.X;
                            }
                            List<PointF> result = GeometryTool.IntersectionInPath(_useObject.Container.Paths[i].Path,
                                slopeFromCenter, stepFromCenter);
                            System.Console.WriteLine("Have : " + result.Count.ToString());
                            // With fewer than two crossings the search goes on with the remaining
                            // paths.
                            if (result.Count > 1)
                            {
                                _ellRefPoints[0] = result[0];
                                _ellRefPoints[1] = result[1];
                                return;
                            }
                        }
                        else if (_useObject.Container.Paths[i].Path.PointCount == 2)
                        {
                            // A two-point path is a line. The perpendicular from the centre meets
                            // it in one point, which becomes the radius point at once.
                            float slopeVertical 
                                = GeometryTool.UprightnessSlope(_useObject.Container.Paths[i].Path.PathPoints[0],
                                _useObject.Container.Paths[i].Path.PathPoints[1]);
                            float stepVertical = GeometryTool.CalLineStep(slopeVertical, _ellCenter);
                            if (float.IsInfinity(stepVertical))
                            {
                                stepVertical = _ellCenter.X;
                            }
                            float slopeOnLine = GeometryTool.LineSlope(_useObject.Container.Paths[i].Path.PathPoints[0],
                                _useObject.Container.Paths[i].Path.PathPoints[1]);
                            float stepOnLine = GeometryTool.CalLineStep(slopeOnLine,
                                _useObject.Container.Paths[i].Path.PathPoints[0]);
                            PointF center = GeometryTool.TwoLineIntersectPoint(slopeVertical, slopeOnLine, stepVertical, stepOnLine);
                            _ellPoint1 = center;
                            // Advancing here skips the inner-or-outer choice. NextOne has already
                            // raised the counter to 2, this makes it 3, and NextOne then reads the
                            // completion entry and returns null.
                            _nowStep++;
                            return;
                        }
                    }
                }
                UndoOne();
                _canNextStep = false;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        /// <summary>
        /// The candidate nearer the click becomes the radius point.
        /// </summary>
        private void DrawChoseOneTangentFromTwo(object data)
        {
            try
            {
                PointF pointNow = (PointF)data;
                float lengthTo1 = GeometryTool.TwoPointDistance(_ellRefPoints[0], pointNow);
                if (lengthTo1 < GeometryTool.TwoPointDistance(_ellRefPoints[1], pointNow))
                {
                    _ellPoint1 = _ellRefPoints[0];
                }
                else
                {
                    _ellPoint1 = _ellRefPoints[1];
                }
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawNow_Ell(PointF pointNow)
        {
            _path.Reset();
            // Both paths are rebuilt on each call, because the ellipse previews draw guide boxes
            // and axis lines too.
            _decoratePath.Reset();
            switch (_ellStep)
            {
                case EllipseStep.CenterAndRadius:
                    switch (_nowStep)
                    {
                        case 1:
                            DrawNow_Ell_CenterAndRadius1(pointNow);
                            _canDynaDraw = true;
                            break;
                        case 2:
                            // Step 2 draws from the stored radius point, commits and records a
                            // save point named Ellipse.
                            DrawNow_Ell_CenterAndRadius2(_ellPoint1);
                            _startOper = false;
                            _drawer.DrawSavePoint("Ellipse");

                            _operKey = -1;
                            _decorateKey = -1;
                            _canDynaDraw = true;
                            _operation = OperationType.NoDraw;
                            break;
                        default:
                            _drawer.ChangeShape(_operKey, _path);
                            _drawer.ChangeShape(_decorateKey, _decoratePath);
                            _canDynaDraw = false;
                            break;
                    }
                    break;
                case EllipseStep.PointToPoint:
                    switch (_nowStep)
                    {
                        case 1:
                            DrawNow_Ell_PointToPoint1(pointNow);
                            _canDynaDraw = true;
                            break;
                        case 2:
                            // The stored second corner, not the mouse, sets the final shape.
                            DrawNow_Ell_PointToPoint2(_ellPoint2);
                            _startOper = false;
                            _drawer.DrawSavePoint("Ellipse");

                            _operKey = -1;
                            _decorateKey = -1;
                            _canDynaDraw = true;
                            _operation = OperationType.NoDraw;
                            break;
                        default:
                            _drawer.ChangeShape(_operKey, _path);
                            _drawer.ChangeShape(_decorateKey, _decoratePath);
                            _canDynaDraw = false;
                            break;
                    }
                    break;
                case EllipseStep.CenterAndTangent:
                    // The modifier is forced on, so the preview and the final shape are circles
                    // through the tangent point. The user's setting is restored after the switch.
                    bool oldSpecialKey = _specialKeyPress;
                    _specialKeyPress = true;
                    switch (_nowStep)
                    {
                        case 1:
                            DrawNow_Ell_CenterAndRadius1(pointNow);
                            _canDynaDraw = true;
                            break;
                        case 2:
                            // The preview follows whichever candidate is nearer the mouse, the
                            // same choice DrawChoseOneTangentFromTwo makes on the click.
                            float step1 = GeometryTool.TwoPointDistance(_ellRefPoints[0], pointNow);
                            if (step1 < GeometryTool.TwoPointDistance(_ellRefPoints[1], pointNow))
                            {
                                DrawNow_Ell_CenterAndRadius1(_ellRefPoints[0]);
                            }
                            else
                            {
                                DrawNow_Ell_CenterAndRadius1(_ellRefPoints[1]);
                            }
                            _canDynaDraw = true;
                            break;
                        case 3:
                            DrawNow_Ell_CenterAndRadius2(_ellPoint1);
                            _startOper = false;
                            _drawer.DrawSavePoint("Ellipse");

                            _operKey = -1;
                            _decorateKey = -1;
                            _canDynaDraw = true;
                            _operation = OperationType.NoDraw;
                            break;
                        default:
                            _drawer.ChangeShape(_operKey, _path);
                            _drawer.ChangeShape(_decorateKey, _decoratePath);
                            _canDynaDraw = false;
                            break;
                    }
                    _specialKeyPress = oldSpecialKey;
                    break;
            }
        }

        /// <summary>
        /// Previews an ellipse centred on _ellCenter, with a dotted bounding box and two axis lines
        /// in the guide path.
        /// </summary>
        private void DrawNow_Ell_CenterAndRadius1(PointF pointNow)
        {
            PointF startPoint = _ellCenter;
            if (_specialKeyPress)
            {
                // With the modifier the distance to the mouse is the radius of a circle.
                float Radius = GeometryTool.TwoPointDistance(pointNow, _ellCenter);

                startPoint.X = _ellCenter.X - Radius;
                startPoint.Y = _ellCenter.Y - Radius;

                _decoratePath.AddRectangle(new RectangleF(startPoint.X, startPoint.Y, Radius * 2, Radius * 2));
                _decoratePath.StartFigure();
                // The axis lines reach twice the radius on each side, so they stick out past the
                // box.
                _decoratePath.AddLine(_ellCenter.X - Radius * 2, _ellCenter.Y, _ellCenter.X + Radius * 2, _ellCenter.Y);
                _decoratePath.StartFigure();
                _decoratePath.AddLine(_ellCenter.X, _ellCenter.Y - Radius * 2, _ellCenter.X, _ellCenter.Y + Radius * 2);

                _path.AddEllipse(startPoint.X, startPoint.Y, Radius * 2, Radius * 2);
            }
            else
            {
                // Without the modifier the mouse's offsets are the half-axes. For example, centre
                // (50,50) and mouse (80,60) give a 60 by 20 ellipse from (20,40). An offset of 0
                // becomes 1, so the ellipse never collapses.
                float drawPointNowX = 0; float drawPointNowY = 0;
                drawPointNowX = Math.Abs(pointNow.X - _ellCenter.X);
                drawPointNowY = Math.Abs(pointNow.Y - _ellCenter.Y);

                if (drawPointNowX == 0)
                {
                    drawPointNowX = 1;
                }
                if (drawPointNowY == 0)
                {
                    drawPointNowY = 1;
                }

                startPoint.X = startPoint.X - drawPointNowX;
                startPoint.Y = startPoint.Y - drawPointNowY;

                _decoratePath.AddRectangle(new RectangleF(startPoint.X, startPoint.Y, drawPointNowX * 2, drawPointNowY * 2));
                _decoratePath.StartFigure();
                _decoratePath.AddLine(_ellCenter.X - drawPointNowX * 2, _ellCenter.Y, _ellCenter.X + drawPointNowX * 2, _ellCenter.Y);
                _decoratePath.StartFigure();
                _decoratePath.AddLine(_ellCenter.X, _ellCenter.Y - drawPointNowY * 2, _ellCenter.X, _ellCenter.Y + drawPointNowY * 2);

                _path.AddEllipse(startPoint.X, startPoint.Y, drawPointNowX * 2, drawPointNowY * 2);
            }
            _drawer.ChangeShape(_operKey, _path);
            _drawer.ChangeShape(_decorateKey, _decoratePath);
        }
        /// <summary>
        /// Final form of the centre-based ellipse, without guides. The guide path is deleted here.
        /// </summary>
        private void DrawNow_Ell_CenterAndRadius2(PointF pointNow)
        {
            PointF startPoint = _ellCenter;
            if (_specialKeyPress)
            {
                float Radius = GeometryTool.TwoPointDistance(pointNow, _ellCenter);

                startPoint.X = _ellCenter.X - Radius;
                startPoint.Y = _ellCenter.Y - Radius;

                _path.AddEllipse(startPoint.X, startPoint.Y, Radius * 2, Radius * 2);
            }
            else
            {
                float drawPointNowX = 0; float drawPointNowY = 0;
                drawPointNowX = Math.Abs(pointNow.X - _ellCenter.X);
                drawPointNowY = Math.Abs(pointNow.Y - _ellCenter.Y);

                if (drawPointNowX == 0)
                {
                    drawPointNowX = 1;
                }
                if (drawPointNowY == 0)
                {
                    drawPointNowY = 1;
                }

                startPoint.X = startPoint.X - drawPointNowX;
                startPoint.Y = startPoint.Y - drawPointNowY;

                _path.AddEllipse(startPoint.X, startPoint.Y, drawPointNowX * 2, drawPointNowY * 2);
            }
            _drawer.ChangeShape(_operKey, _path);
            _drawer.DeleteShapePath(_decorateKey);
        }
        /// <summary>
        /// The two points are opposite corners of the bounding box. With the modifier, a circle
        /// whose diameter is their distance is centred halfway between them.
        /// </summary>
        private void DrawNow_Ell_PointToPoint1(PointF pointNow)
        {
            PointF center = GeometryTool.CenterPoint(pointNow, _ellPoint1);
            if (_specialKeyPress)
            {
                float drawPointNow = GeometryTool.TwoPointDistance(pointNow, _ellPoint1);
                PointF startPoint = PointF.Empty;
                startPoint.X = center.X - drawPointNow / 2;
                startPoint.Y = center.Y - drawPointNow / 2;

                _decoratePath.AddRectangle(new RectangleF(startPoint.X, startPoint.Y, drawPointNow, drawPointNow));
                _decoratePath.StartFigure();
                _decoratePath.AddLine(center.X - drawPointNow, center.Y, center.X + drawPointNow, center.Y);
                _decoratePath.StartFigure();
                _decoratePath.AddLine(center.X, center.Y - drawPointNow, center.X, center.Y + drawPointNow);

                _path.AddEllipse(startPoint.X, startPoint.Y, drawPointNow, drawPointNow);
            }
            else
            {
                // Without the modifier the top-left corner is the smaller X and the smaller Y of
                // the two points.
                PointF startPoint = _ellPoint1;
                if (pointNow.X < _ellPoint1.X)
                {
                    startPoint.X = pointNow.X;
                }
                if (pointNow.Y < _ellPoint1.Y)
                {
                    startPoint.Y = pointNow.Y;
                }

                float drawPointNowX = 0; float drawPointNowY = 0;
                drawPointNowX = Math.Abs(pointNow.X - _ellPoint1.X);
                drawPointNowY = Math.Abs(pointNow.Y - _ellPoint1.Y);

                _decoratePath.AddRectangle(new RectangleF(startPoint.X, startPoint.Y, drawPointNowX, drawPointNowY));
                _decoratePath.StartFigure();
                _decoratePath.AddLine(center.X - drawPointNowX, center.Y, center.X + drawPointNowX, center.Y);
                _decoratePath.StartFigure();
                _decoratePath.AddLine(center.X, center.Y - drawPointNowY, center.X, center.Y + drawPointNowY);

                _path.AddEllipse(startPoint.X, startPoint.Y, drawPointNowX, drawPointNowY);
            }
            _drawer.ChangeShape(_operKey, _path);
            _drawer.ChangeShape(_decorateKey, _decoratePath);
        }
        /// <summary>
        /// Final form of the two-point ellipse. The guide path is deleted.
        /// </summary>
        private void DrawNow_Ell_PointToPoint2(PointF pointNow)
        {
            PointF center = GeometryTool.CenterPoint(pointNow, _ellPoint1);
            if (_specialKeyPress)
            {
                float drawPointNow = GeometryTool.TwoPointDistance(pointNow, _ellPoint1);
                PointF startPoint = PointF.Empty;
                startPoint.X = center.X - drawPointNow / 2;
                startPoint.Y = center.Y - drawPointNow / 2;
                _path.AddEllipse(startPoint.X, startPoint.Y, drawPointNow, drawPointNow);
            }
            else
            {
                PointF startPoint = _ellPoint1;
                if (pointNow.X < _ellPoint1.X)
                {
                    startPoint.X = pointNow.X;
                }
                if (pointNow.Y < _ellPoint1.Y)
                {
                    startPoint.Y = pointNow.Y;
                }

                float drawPointNowX = 0; float drawPointNowY = 0;
                drawPointNowX = Math.Abs(pointNow.X - _ellPoint1.X);
                drawPointNowY = Math.Abs(pointNow.Y - _ellPoint1.Y);

                _path.AddEllipse(startPoint.X, startPoint.Y, drawPointNowX, drawPointNowY);
            }
            _drawer.ChangeShape(_operKey, _path);
            _drawer.DeleteShapePath(_decorateKey);
        }
        #endregion
        #region 绘制弧形
        /// <summary>
        /// 绘制弧形，可根据编号选择绘制
        /// </summary>
        public Type DrawArc(ArcStep step, ref int unitKey)
        {
            _AllInitialize();/*分别定义圆弧
             1.圆心 三点定弧形的顶点确定大小和起始点(采用画椭圆的办法画出圆弧)*/
            _operation = OperationType.Arc;
            _arcCenter = PointF.Empty;
            _arcPoint1 = PointF.Empty;
            _arcPoint2 = PointF.Empty;
            _arcPoint3 = PointF.Empty;
            _arcPoint4 = PointF.Empty;
            switch (step)
            {
                case ArcStep.CenterPointPoint:
                    _steps.Add(DrawArcCenter);
                    _announceText.Add("请选择圆心" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    // The a and b steps each take a point or a positive number; see DrawArcPoint1.
                    _steps.Add(DrawArcPoint1);
                    _announceText.Add("请选择椭圆a值" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _steps.Add(DrawArcPoint2);
                    _announceText.Add("请选择椭圆b值" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _steps.Add(DrawArcPoint3);
                    _announceText.Add("请选择点1" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    // The a and b keys named in the prompt are read elsewhere; here they only
                    // appear in the text.
                    _steps.Add(DrawArcPoint4);
                    _announceText.Add("请选择点2（a键钝角，b键锐角）" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _announceText.Add("完成");
                    _returnType.Add(null);
                    break;
                default:
                    break;
            }

            return _AllEndMethod(ref unitKey);
        }

        private void DrawArcCenter(object data)
        {
            try
            {
                _arcCenter = (PointF)data;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawArcPoint1(object data)
        {
            try
            {
                // Convert.ToDecimal throws for a boxed PointF, so the inner catch takes the value
                // as a point. The outer catch refuses anything that is neither. For example, 25
                // with centre (100,100) gives an a point of (125,100).
                try
                {
                    float result = (float)Convert.ToDecimal(data);
                    // Zero or a negative half-axis is refused.
                    if (result <= 0)
                    {
                        UndoOne();
                        _canNextStep = false;
                    }
                    else
                    {
                        _arcPoint1.X = _arcCenter.X + result;
                        _arcPoint1.Y = _arcCenter.Y;
                    }
                }
                catch
                {
                    _arcPoint1 = (PointF)data;
                }
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawArcPoint2(object data)
        {
            try
            {
                try
                {
                    // A number puts the b point straight below the centre, since only its Y
                    // distance is used later.
                    float result = (float)Convert.ToDecimal(data);
                    if (result <= 0)
                    {
                        UndoOne();
                        _canDynaDraw = false;
                    }
                    else
                    {
                        _arcPoint2.X = _arcCenter.X;
                        _arcPoint2.Y = _arcCenter.Y + result;
                    }
                }
                catch
                {
                    _arcPoint2 = (PointF)data;
                }
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawArcPoint3(object data)
        {
            try
            {
                // Start direction of the arc; CalStartangle turns it into an angle.
                _arcPoint3 = (PointF)data;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawArcPoint4(object data)
        {
            try
            {
                // End direction; CalSweepangle turns it into a sweep.
                _arcPoint4 = (PointF)data;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }

        /// <summary>
        /// 绘制弧形
        /// </summary>
        /// <param name="pointNow">当前鼠标在图形编辑窗口中的位置</param>
        private void DrawNow_Arc(PointF pointNow)
        {
            _path.Reset();
            _decoratePath.Reset();
            #region 计算椭圆上需要的参数
            float _width = 0; float _height = 0;
            float _start = 0; float _sweep = 0;
            PointF startPoint = PointF.Empty;
            PointF endPoint = PointF.Empty;
            #endregion

            // The stages follow the inputs: 1 previews the a half-axis, 2 adds the b half-axis, 3
            // shows the full bounding box, 4 previews the arc to the mouse, and 5 commits.
            switch (_nowStep)
            {
                case 1:
                    #region 画椭圆的参考線
                    //构造水平其他切线
                    _width = Math.Abs(_arcCenter.X - pointNow.X);

                    startPoint.X = _arcCenter.X - _width;
                    startPoint.Y = _arcCenter.Y;
                    endPoint.X = _arcCenter.X + _width;
                    endPoint.Y = _arcCenter.Y;
                    _decoratePath.AddLine(startPoint, endPoint);
                    _drawer.ChangeShape(_decorateKey, _decoratePath);
                    #endregion
                    _canDynaDraw = true;

                    _drawer.ChangeShape(_operKey, _path);
                    break;
                case 2:
                    #region 画椭圆的参考線
                    // From stage 2 on the width comes from the stored a point, and only the height
                    // follows the mouse.
                    _width = Math.Abs(_arcCenter.X - _arcPoint1.X);

                    startPoint.X = _arcCenter.X - _width;
                    startPoint.Y = _arcCenter.Y;
                    endPoint.X = _arcCenter.X + _width;
                    endPoint.Y = _arcCenter.Y;
                    _decoratePath.AddLine(startPoint, endPoint);
                    _decoratePath.StartFigure();
                    //参考垂直线
                    _height = Math.Abs(_arcCenter.Y - pointNow.Y);

                    startPoint.X = _arcCenter.X;
                    startPoint.Y = _arcCenter.Y - _height;
                    endPoint.X = _arcCenter.X;
                    endPoint.Y = _arcCenter.Y + _height;
                    _decoratePath.AddLine(startPoint, endPoint);
                    _drawer.ChangeShape(_decorateKey, _decoratePath);
                    #endregion
                    _canDynaDraw = true;

                    _drawer.ChangeShape(_operKey, _path);
                    break;
                case 3:
                    #region 画椭圆的参考線
                    _width = Math.Abs(_arcCenter.X - _arcPoint1.X);

                    // From stage 3 the axis guides are drawn at twice the half-axes, so they cross
                    // the bounding box.
                    startPoint.X = _arcCenter.X - _width * 2;
                    startPoint.Y = _arcCenter.Y;
                    endPoint.X = _arcCenter.X + _width * 2;
                    endPoint.Y = _arcCenter.Y;
                    _decoratePath.AddLine(startPoint, endPoint);
                    _decoratePath.StartFigure();
                    //参考垂直线
                    _height = Math.Abs(_arcCenter.Y - _arcPoint2.Y);

                    startPoint.X = _arcCenter.X;
                    startPoint.Y = _arcCenter.Y - _height * 2;
                    endPoint.X = _arcCenter.X;
                    endPoint.Y = _arcCenter.Y + _height * 2;
                    _decoratePath.AddLine(startPoint, endPoint);
                    _decoratePath.StartFigure();

                    // Zero half-axes become 1 before doubling, which gives a 2-unit box rather
                    // than an empty one.
                    if (_height == 0)
                    {
                        _height = 1;
                    }
                    if (_width == 0)
                    {
                        _width = 1;
                    }
                    // For example, centre (100,100), a point (130,100) and b point (100,120) give
                    // half-axes 30 and 20 and a 60 by 40 box from (70,80).
                    _height *= 2; _width *= 2;
                    startPoint.X = _arcCenter.X - _width / 2;
                    startPoint.Y = _arcCenter.Y - _height / 2;
                    _decoratePath.AddRectangle(new RectangleF(startPoint.X, startPoint.Y, _width, _height));
                    _drawer.ChangeShape(_decorateKey, _decoratePath);
                    #endregion
                    _canDynaDraw = true;

                    _drawer.ChangeShape(_operKey, _path);
                    break;
                case 4:
                    #region 画椭圆的参考線
                    _width = Math.Abs(_arcCenter.X - _arcPoint1.X);

                    startPoint.X = _arcCenter.X - _width * 2;
                    startPoint.Y = _arcCenter.Y;
                    endPoint.X = _arcCenter.X + _width * 2;
                    endPoint.Y = _arcCenter.Y;
                    _decoratePath.AddLine(startPoint, endPoint);
                    _decoratePath.StartFigure();
                    //参考垂直线
                    _height = Math.Abs(_arcCenter.Y - _arcPoint2.Y);

                    startPoint.X = _arcCenter.X;
                    startPoint.Y = _arcCenter.Y - _height * 2;
                    endPoint.X = _arcCenter.X;
                    endPoint.Y = _arcCenter.Y + _height * 2;
                    _decoratePath.AddLine(startPoint, endPoint);
                    _decoratePath.StartFigure();
                    if (_height == 0)
                    {
                        _height = 1;
                    }
                    if (_width == 0)
                    {
                        _width = 1;
                    }
                    _height *= 2; _width *= 2;
                    startPoint.X = _arcCenter.X - _width / 2;
                    startPoint.Y = _arcCenter.Y - _height / 2;
                    _decoratePath.AddRectangle(new RectangleF(startPoint.X, startPoint.Y, _width, _height));
                    #endregion

                    #region 计算需要在椭圆上绘制的两个参数
                    // The start angle comes from the clicked start point and the sweep runs from
                    // there to the mouse. Both are in degrees, measured as AddArc does: clockwise
                    // from the positive x-axis, with y pointing down.
                    _start = CalStartangle();
                    _sweep = CalSweepangle(pointNow);
                    #endregion

                    _path.AddArc(startPoint.X, startPoint.Y, _width, _height, _start, _sweep);
                    _drawer.ChangeShape(_decorateKey, _decoratePath);
                    _canDynaDraw = true;

                    _drawer.ChangeShape(_operKey, _path);
                    break;
                // Stage 5 uses the stored end point, deletes the guide and records a save point
                // named Arc.
                case 5:
                    _width = Math.Abs(_arcCenter.X - _arcPoint1.X);

                    _height = Math.Abs(_arcCenter.Y - _arcPoint2.Y);
                    if (_height == 0)
                    {
                        _height = 1;
                    }
                    if (_width == 0)
                    {
                        _width = 1;
                    }
                    _height *= 2; _width *= 2;
                    startPoint.X = _arcCenter.X - _width / 2;
                    startPoint.Y = _arcCenter.Y - _height / 2;
                    #region 计算需要在椭圆上绘制的两个参数
                    _start = CalStartangle();
                    _sweep = CalSweepangle(_arcPoint4);
                    #endregion

                    _path.AddArc(startPoint.X, startPoint.Y, _width, _height, _start, _sweep);
                    _drawer.DeleteShapePath(_decorateKey);
                    _drawer.ChangeShape(_operKey, _path);
                    _startOper = false;
                    _drawer.DrawSavePoint("Arc");

                    _operKey = -1;
                    _decorateKey = -1;
                    _canDynaDraw = true;
                    _operation = OperationType.NoDraw;
                    break;
                default:
                    _drawer.ChangeShape(_decorateKey, _decoratePath);
                    _drawer.ChangeShape(_operKey, _path);
                    _canDynaDraw = false;
                    break;
            }
        }

        /// <summary>
        /// Finds the signed sweep from the start point _arcPoint3 to pointNow. GeometryTool's raw
        /// angle is corrected by splitting the bounding box along the line through _arcPoint3 and
        /// the centre, then checking which half holds pointNow. The Obtuse direction turns the
        /// result into the larger arc.
        /// </summary>
        private float CalSweepangle(PointF pointNow)
        {
            float sweepangle = 0;
            sweepangle = GeometryTool.IncludedAngleFromFourPoints(_arcPoint3, _arcCenter, pointNow, _arcCenter);
            // A NaN angle becomes a quarter turn, negative when the mouse is above the centre.
            if (float.IsNaN(sweepangle))
            {
                if (pointNow.Y < _arcCenter.Y)
                {
                    sweepangle = -90;
                }
                else
                {
                    sweepangle = 90;
                }
                return sweepangle;
            }
            else if (float.IsInfinity(sweepangle))
            {
                // An infinite angle gives no sweep at all.
                return 0;
            }


            // The point opposite _arcPoint3 across the centre. Together they give the diameter
            // that splits the box.
            PointF symPoint = GeometryTool.SymmetryPoint(_arcCenter, _arcPoint3);
            GraphicsPath op3Symmetry = new GraphicsPath();
            GraphicsPath op4Symmetry = new GraphicsPath();
            PointF[] refPoints = new PointF[4];
            PointF[] reverseSide = new PointF[4];
            PointF[] sameSide = new PointF[4];
            PointF intersect1 = PointF.Empty;
            PointF intersect2 = PointF.Empty;
            for (int i = 0; i < refPoints.Length; i++)
            {
                refPoints[i] = PointF.Empty;
                reverseSide[i] = PointF.Empty;
                sameSide[i] = PointF.Empty;
            }
            // These are the half-axes, not doubled, so refPoints are exactly the corners of the
            // ellipse's bounding box.
            float drawPointNowX = Math.Abs(_arcCenter.X - _arcPoint1.X);
            // The corners are set in the order top-right, top-left, bottom-left, bottom-right, and
            // the cases below use those indexes.
            float drawPointNowY = Math.Abs(_arcCenter.Y - _arcPoint2.Y);

            //順時針
            refPoints[0].X = _arcCenter.X + drawPointNowX;
            refPoints[0].Y = _arcCenter.Y - drawPointNowY;

            refPoints[1].X = _arcCenter.X - drawPointNowX;
            refPoints[1].Y = _arcCenter.Y - drawPointNowY;

            refPoints[2].X = _arcCenter.X - drawPointNowX;
            refPoints[2].Y = _arcCenter.Y + drawPointNowY;
            
            refPoints[3].X = _arcCenter.X + drawPointNowX;
            refPoints[3].Y = _arcCenter.Y + drawPointNowY;
            // Each quadrant case crosses the diameter with the two box edges beside _arcPoint3's
            // quadrant and picks one crossing. It then builds two four-point outlines from that
            // crossing, two corners and the crossing's opposite point.
            if (_arcPoint3.X > _arcCenter.X && _arcPoint3.Y < _arcCenter.Y)
            {
                intersect1 = GeometryTool.TwoLineIntersectPoint(_arcPoint3, symPoint, refPoints[0], refPoints[1]);
                intersect2 = GeometryTool.TwoLineIntersectPoint(_arcPoint3, symPoint, refPoints[0], refPoints[3]);
                if (intersect1.Y < refPoints[0].Y)
                {
                    reverseSide[0] = intersect1;
                    reverseSide[1] = refPoints[0];
                    reverseSide[2] = refPoints[3];
                    reverseSide[3] = GeometryTool.SymmetryPoint(_arcCenter, intersect1);

                    sameSide[0] = intersect1;
                    sameSide[1] = refPoints[1];
                    sameSide[2] = refPoints[2];
                    sameSide[3] = GeometryTool.SymmetryPoint(_arcCenter, intersect1);
                }
                else
                {
                    reverseSide[0] = intersect2;
                    reverseSide[1] = refPoints[3];
                    reverseSide[2] = refPoints[2];
                    reverseSide[3] = GeometryTool.SymmetryPoint(_arcCenter, intersect2);

                    sameSide[0] = intersect2;
                    sameSide[1] = refPoints[0];
                    sameSide[2] = refPoints[1];
                    sameSide[3] = GeometryTool.SymmetryPoint(_arcCenter, intersect2);
                }
            }
            else if (_arcPoint3.X < _arcCenter.X && _arcPoint3.Y  < _arcCenter.Y)
            {
                intersect1 = GeometryTool.TwoLineIntersectPoint(_arcPoint3, symPoint, refPoints[0], refPoints[1]);
                intersect2 = GeometryTool.TwoLineIntersectPoint(_arcPoint3, symPoint, refPoints[1], refPoints[2]);
                if (intersect1.Y  < refPoints[1].Y )
                {
                    reverseSide[0] = intersect1;
                    reverseSide[1] = refPoints[0];
                    reverseSide[2] = refPoints[3];
                    reverseSide[3] = GeometryTool.SymmetryPoint(_arcCenter, intersect1);

                    sameSide[0] = intersect1;
                    sameSide[1] = refPoints[1];
                    sameSide[2] = refPoints[2];
                    sameSide[3] = GeometryTool.SymmetryPoint(_arcCenter, intersect1);
                }
                else
                {
                    reverseSide[0] = intersect2;
                    reverseSide[1] = refPoints[1];
                    reverseSide[2] = refPoints[0];
                    reverseSide[3] = GeometryTool.SymmetryPoint(_arcCenter, intersect2);

                    sameSide[0] = intersect2;
                    sameSide[1] = refPoints[2];
                    sameSide[2] = refPoints[3];
                    sameSide[3] = GeometryTool.SymmetryPoint(_arcCenter, intersect2);
                }
            }
            else if (_arcPoint3.X < _arcCenter.X && _arcPoint3.Y > _arcCenter.Y)
            {
                intersect1 = GeometryTool.TwoLineIntersectPoint(_arcPoint3, symPoint, refPoints[2], refPoints[3]);
                intersect2 = GeometryTool.TwoLineIntersectPoint(_arcPoint3, symPoint, refPoints[1], refPoints[2]);
                if (intersect1.Y > refPoints[2].Y)
                {
                    reverseSide[0] = intersect1;
                    reverseSide[1] = refPoints[2];
                    reverseSide[2] = refPoints[1];
                    reverseSide[3] = GeometryTool.SymmetryPoint(_arcCenter, intersect1);

                    sameSide[0] = intersect1;
                    sameSide[1] = refPoints[0];
                    sameSide[2] = refPoints[3];
                    sameSide[3] = GeometryTool.SymmetryPoint(_arcCenter, intersect1);
                }
                else
                {
                    reverseSide[0] = intersect2;
                    reverseSide[1] = refPoints[1];
                    reverseSide[2] = refPoints[0];
                    reverseSide[3] = GeometryTool.SymmetryPoint(_arcCenter, intersect2);

                    sameSide[0] = intersect2;
                    sameSide[1] = refPoints[2];
                    sameSide[2] = refPoints[3];
                    sameSide[3] = GeometryTool.SymmetryPoint(_arcCenter, intersect2);
                }
            }
            else
            {
                intersect1 = GeometryTool.TwoLineIntersectPoint(_arcPoint3, symPoint, refPoints[2], refPoints[3]);
                intersect2 = GeometryTool.TwoLineIntersectPoint(_arcPoint3, symPoint, refPoints[0], refPoints[3]);
                if (intersect1.Y > refPoints[3].Y)
                {
                    reverseSide[0] = intersect1;
                    reverseSide[1] = refPoints[2];
                    reverseSide[2] = refPoints[1];
                    reverseSide[3] = GeometryTool.SymmetryPoint(_arcCenter, intersect1);

                    sameSide[0] = intersect1;
                    sameSide[1] = refPoints[3];
                    sameSide[2] = refPoints[0];
                    sameSide[3] = GeometryTool.SymmetryPoint(_arcCenter, intersect1);
                }
                else
                {
                    reverseSide[0] = intersect2;
                    reverseSide[1] = refPoints[3];
                    reverseSide[2] = refPoints[2];
                    reverseSide[3] = GeometryTool.SymmetryPoint(_arcCenter, intersect2);

                    sameSide[0] = intersect2;
                    sameSide[1] = refPoints[0];
                    sameSide[2] = refPoints[1];
                    sameSide[3] = GeometryTool.SymmetryPoint(_arcCenter, intersect2);
                }
            }
            // The outlines are open point lists. IsVisible tests the area they enclose.
            op3Symmetry.AddLines(reverseSide);
            op4Symmetry.AddLines(sameSide);
            // A negative sweep with the mouse in reverseSide moves by half a turn, and a positive
            // sweep in sameSide moves back by half a turn. For example, -30 becomes 150 and 30
            // becomes -150.
            if (sweepangle < 0 && op3Symmetry.IsVisible(pointNow))
            {
                sweepangle = 180 + sweepangle;
            }
            if (sweepangle > 0 && op4Symmetry.IsVisible(pointNow))
            {
                sweepangle = -(180 - sweepangle);
            }
            // Obtuse returns the complement: a sweep of 60 becomes 300 with the mouse in sameSide,
            // and -300 otherwise.
            if (_direction == ArcDirection.Obtuse)
            { 
                if (op4Symmetry.IsVisible(pointNow))
                {
                    sweepangle = 360 - Math.Abs(sweepangle);
                }
                else
                {
                    sweepangle = -(360 - Math.Abs(sweepangle));
                }
              
            }
       
            return sweepangle;
        }

        /// <summary>
        /// Angle in degrees from the positive x-axis to _arcPoint3, used as the start angle for
        /// AddArc.
        /// </summary>
        private float CalStartangle()
        {
            float startangle = 0;
            float width = 0, height = 0;
            PointF refPoint = PointF.Empty;
            width = Math.Abs(_arcCenter.X - _arcPoint1.X);

            height = Math.Abs(_arcCenter.Y - _arcPoint2.Y);
            // The clamp and doubling matter only for refPoint, which stays on the horizontal axis
            // whatever the size.
            if (height == 0)
            {
                height = 1;
            }
            if (width == 0)
            {
                width = 1;
            }
            height *= 2; width *= 2;
            
            // refPoint lies to the right of the centre, so the included angle is measured from the
            // 0-degree direction.
            refPoint.X = _arcCenter.X + width / 2;
            refPoint.Y = _arcCenter.Y;
            startangle = GeometryTool.IncludedAngleFromFourPoints(_arcCenter, refPoint, _arcCenter, _arcPoint3);
            // NaN becomes straight up (-90) or straight down (90), since y grows downward.
            if (float.IsNaN(startangle))
            {
                if (_arcPoint3.Y < _arcCenter.Y)
                {
                    startangle = -90;
                }
                else
                {
                    startangle = 90;
                }
            }
            // The raw angle is moved by half a turn according to which side of the centre the
            // point is on. For example, -45 with the point below becomes 135, and 45 with the
            // point above becomes -135.
            if (startangle < 0 && _arcPoint3.Y > _arcCenter.Y)
            {
                startangle = 180 + startangle;
            }
            if (startangle > 0 && _arcPoint3.Y < _arcCenter.Y)
            {
                startangle = -(180 - startangle);
            }
            return startangle;
        }
        #endregion
        #region 绘制折线
        /// <summary>
        /// 绘制折线
        /// </summary>
        public Type DrawPolyline(PolylineStep step, ref int unitKey)
        {
            // Starts with one point step. DrawPolyPoint appends another step for each point it
            // accepts, so the lists grow until f is sent.
            _AllInitialize();
            _operation = OperationType.Polyline;
            // A fresh list, so points from an earlier poly operation are not reused.
            _polyPoints = new List<PointF>();
            _finishPoly = false;

            _steps.Add(DrawPolyPoint);
            _announceText.Add("请选择点" + ANNOUNCE_SPLIT);
            _returnType.Add(typeof(PointF));
            return _AllEndMethod(ref unitKey);
        }
        /// <summary>
        /// Shared handler for every poly operation. It either accepts a point and grows the lists,
        /// or takes f as the end of input.
        /// </summary>
        private void DrawPolyPoint(object data)
        {
            try
            {
                if (data is string)
                {
                    string result = data as string;
                    // The string f, in any case, ends input. A completion entry is appended, so
                    // NextOne returns null on this call.
                    if (result.ToLower() == "f")
                    {
                        _finishPoly = true;
                        _announceText.Add("完成");
                        _returnType.Add(null);
                    }
                    else
                    {
                        // A refused entry goes back to this step; unlike UndoOne it leaves the
                        // collected points as they were.
                        _nowStep--;
                        _canNextStep = false;
                    }
                }
                else
                {
                    // Each accepted point appends the next point step with its prompt and type.
                    // All three lists stay the same length, so the entry NextOne reads after this
                    // handler always exists.
                    _polyPoints.Add((PointF)data);
                    if (!_finishPoly)
                    {
                        _steps.Add(DrawPolyPoint);
                        _announceText.Add("请选择点" + ANNOUNCE_SPLIT);
                        _returnType.Add(typeof(PointF));
                    }
                    else
                    {
                        // When the caller has set FinishPoly, this point is the last, and the
                        // completion entry is added instead.
                        _announceText.Add("完成");
                        _returnType.Add(null);
                    }
                }
            }
            catch
            {
                // Also covers a value that is neither a string nor a PointF. The step repeats and
                // the points stay as they are.
                _nowStep--;
                _canNextStep = false;
            }
        }

        /// <summary>
        /// Adds a point to the list directly, bypassing the step lists, and redraws. Polygons and
        /// closed curves fall back to open lines or curves until they have three points.
        /// </summary>
        public void ModifyLastPointForPoly(PointF pointLast)
        {
            _polyPoints.Add(pointLast);
            _path.Reset();
            switch (_operation)
            {
                case OperationType.Polyline:
                    _path.AddLines(_polyPoints.ToArray());
                    break;
                case OperationType.Polygon:
                    if (_polyPoints.Count > 2)
                    {
                        _path.AddPolygon(_polyPoints.ToArray());
                    }
                    else
                    {
                        _path.AddLines(_polyPoints.ToArray());
                    }
                    break;
                case OperationType.Curve:
                    _path.AddCurve(_polyPoints.ToArray());
                    break;
                case OperationType.CloseCurve:
                    if (_polyPoints.Count > 2)
                    {
                        _path.AddClosedCurve(_polyPoints.ToArray());
                    }
                    else
                    {
                        _path.AddCurve(_polyPoints.ToArray());
                    }
                    break;
            }
            _drawer.ChangeShape(_operKey, _path);
        }
        private void DrawNow_Polyline(PointF pointNow)
        {
            _path.Reset();
            // While collecting, the mouse point is added only for this redraw and removed straight
            // after, so the stored list holds clicked points only.
            if (!_finishPoly)
            {
                if (_polyPoints.Count > 0)
                {
                    _polyPoints.Add(pointNow);
                    _path.AddLines(_polyPoints.ToArray());
                    _drawer.ChangeShape(_operKey, _path);
                    _polyPoints.RemoveAt(_polyPoints.Count - 1);
                    _canDynaDraw = true;
                }
                else
                {
                    // With no point yet there is nothing to draw, and the mouse is not followed.
                    _drawer.ChangeShape(_operKey, _path);
                    _canDynaDraw = false;
                }
            }
            else
            {
                // After f the clicked points are committed when there are at least two. With
                // fewer, the empty path is committed and a save point named Polyline is still
                // recorded.
                if (_polyPoints.Count > 1)
                {
                    _path.AddLines(_polyPoints.ToArray());
                }
                _drawer.ChangeShape(_operKey, _path);
                _startOper = false;
                _drawer.DeleteShapePath(_decorateKey);
                _drawer.DrawSavePoint("Polyline");

                _operKey = -1;
                _decorateKey = -1;
                _canDynaDraw = true;
                _operation = OperationType.NoDraw;
            }
        }
        #endregion
        #region 绘制多边形
        /// <summary>
        /// Same single-step start as DrawPolyline; only the operation type differs.
        /// </summary>
        public Type DrawPolygon(PolygonStep step, ref int unitKey)
        {
            _AllInitialize();
            _operation = OperationType.Polygon;
            _polyPoints = new List<PointF>();
            _finishPoly = false;

            _steps.Add(DrawPolyPoint);
            _announceText.Add("请选择点" + ANNOUNCE_SPLIT);
            _returnType.Add(typeof(PointF));
            return _AllEndMethod(ref unitKey);
        }
        private void DrawNow_Polygon(PointF pointNow)
        {
            _path.Reset();
            Console.WriteLine("polyNum: " + _polyPoints.Count);
            if (!_finishPoly)
            {
                if (_polyPoints.Count > 0)
                {
                    _polyPoints.Add(pointNow);
                    // With two points or fewer an open line is drawn; from the third point on the
                    // figure is closed.
                    if (_polyPoints.Count <= 2)
                    {
                        _path.AddLines(_polyPoints.ToArray());
                    }
                    else
                    {
                        _path.AddPolygon(_polyPoints.ToArray());
                    }
                    _drawer.ChangeShape(_operKey, _path);
                    _polyPoints.RemoveAt(_polyPoints.Count - 1);
                    _canDynaDraw = true;
                }
                else
                {
                    _drawer.ChangeShape(_operKey, _path);
                    _canDynaDraw = false;
                }
            }
            else
            {
                // The final shape follows the same two-point rule, and a single point commits an
                // empty path.
                if (_polyPoints.Count <= 2)
                {
                    if (_polyPoints.Count > 1)
                    {
                        _path.AddLines(_polyPoints.ToArray());
                    }
                }
                else
                {
                    _path.AddPolygon(_polyPoints.ToArray());
                }
                _drawer.ChangeShape(_operKey, _path);
                _startOper = false;
                _drawer.DeleteShapePath(_decorateKey);
                _drawer.DrawSavePoint("Polygon");

                _operKey = -1;
                _decorateKey = -1;
                _canDynaDraw = true;
                _operation = OperationType.NoDraw;
            }
        }
        #endregion
        #region 绘制曲线
        /// <summary>
        /// Same single-step start as DrawPolyline, for a smooth open curve.
        /// </summary>
        public Type DrawCurve(CurveStep step, ref int unitKey)
        {
            _AllInitialize();
            _operation = OperationType.Curve;
            _polyPoints = new List<PointF>();
            _finishPoly = false;

            _steps.Add(DrawPolyPoint);
            _announceText.Add("请选择点" + ANNOUNCE_SPLIT);
            _returnType.Add(typeof(PointF));
            return _AllEndMethod(ref unitKey);
        }
        private void DrawNow_Curve(PointF pointNow)
        {
            _path.Reset();
            Console.WriteLine("polyNum: " + _polyPoints.Count);
            if (!_finishPoly)
            {
                if (_polyPoints.Count > 0)
                {
                    _polyPoints.Add(pointNow);
                    // The curve passes through the clicked points and the mouse point.
                    _path.AddCurve(_polyPoints.ToArray());
                    _drawer.ChangeShape(_operKey, _path);
                    _polyPoints.RemoveAt(_polyPoints.Count - 1);
                    _canDynaDraw = true;
                }
                else
                {
                    _drawer.ChangeShape(_operKey, _path);
                    _canDynaDraw = false;
                }
            }
            else
            {
                if (_polyPoints.Count > 1)
                {
                    _path.AddCurve(_polyPoints.ToArray());
                }
                _drawer.ChangeShape(_operKey, _path);
                _startOper = false;
                _drawer.DeleteShapePath(_decorateKey);
                _drawer.DrawSavePoint("Curve");

                _operKey = -1;
                _decorateKey = -1;
                _canDynaDraw = true;
                _operation = OperationType.NoDraw;
            }
        }
        #endregion
        #region 绘制闭合曲线
        /// <summary>
        /// Same single-step start as DrawPolyline, for a closed curve.
        /// </summary>
        public Type DrawCloseCurve(CloseCurveStep step, ref int unitKey)
        {
            _AllInitialize();
            _operation = OperationType.CloseCurve;
            _polyPoints = new List<PointF>();
            _finishPoly = false;

            _steps.Add(DrawPolyPoint);
            _announceText.Add("请选择点" + ANNOUNCE_SPLIT);
            _returnType.Add(typeof(PointF));
            return _AllEndMethod(ref unitKey);
        }
        private void DrawNow_CloseCurve(PointF pointNow)
        {
            _path.Reset();
            Console.WriteLine("polyNum: " + _polyPoints.Count);
            if (!_finishPoly)
            {
                if (_polyPoints.Count > 0)
                {
                    _polyPoints.Add(pointNow);
                    // AddClosedCurve is used from three points on. Two points give an open curve
                    // and one point gives nothing.
                    if (_polyPoints.Count < 3)
                    {
                        if (_polyPoints.Count > 1)
                        {
                            _path.AddCurve(_polyPoints.ToArray());
                        }
                    }
                    else
                    {
                        _path.AddClosedCurve(_polyPoints.ToArray());
                    }
                    _drawer.ChangeShape(_operKey, _path);
                    _polyPoints.RemoveAt(_polyPoints.Count - 1);
                    _canDynaDraw = true;
                }
                else
                {
                    _drawer.ChangeShape(_operKey, _path);
                    _canDynaDraw = false;
                }
            }
            else
            {
                if (_polyPoints.Count < 3)
                {
                    if (_polyPoints.Count > 1)
                    {
                        _path.AddCurve(_polyPoints.ToArray());
                    }
                }
                else
                {
                    _path.AddClosedCurve(_polyPoints.ToArray());
                }
                _drawer.ChangeShape(_operKey, _path);
                _startOper = false;
                _drawer.DeleteShapePath(_decorateKey);
                _drawer.DrawSavePoint("CloseCurve");

                _operKey = -1;
                _decorateKey = -1;
                _canDynaDraw = true;
                _operation = OperationType.NoDraw;
            }
        }
        #endregion

        #region 平面镜像
        public Type DrawMirror(List<PathMember> mirrorMember, ref int unitKey)
        {
            // Without shapes to mirror, nothing starts. Null is returned and any running operation
            // keeps going.
            if (mirrorMember == null)
            {
                return null;
            }

            if (mirrorMember.Count == 0)
            {
                return null;
            }

            _AllInitialize();

            _operation = OperationType.Mirror;
            _mirrorMember = mirrorMember;

            // Two points define the mirror line; the shapes come from the list passed in.
            _steps.Add(DrawMirrorLine1);
            _announceText.Add("请选择镜面点1" + ANNOUNCE_SPLIT);
            _returnType.Add(typeof(PointF));

            _steps.Add(DrawMirrorLine2);
            _announceText.Add("请选择镜面点2" + ANNOUNCE_SPLIT);
            _returnType.Add(typeof(PointF));

            _announceText.Add("完成");
            _returnType.Add(null);
            return _AllEndMethod(ref unitKey);
        }
        private void DrawMirrorLine1(object data)
        {
            try
            {
                _mirrorPoint1 = (PointF)data;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawMirrorLine2(object data)
        {
            try
            {
                _mirrorPoint2 = (PointF)data;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawNow_Mirror(PointF pointNow)
        {
            _path.Reset();
            _decoratePath.Reset();

            #region 计算图形位置的参数
            float slopeVertical = 0f, stepVertical = 0f;
            float slopeLine = 0f, stepLine = 0f;
            PointF center = PointF.Empty;
            #endregion
            // Step 1 previews the mirror line from the first point to the mouse, in the guide path
            // only. Step 2 makes the copies and commits.
            switch (_nowStep)
            {
                case 1:
                    #region 画镜面的参考線
                    float drawPointNowX = 0; float drawPointNowY = 0;
                    drawPointNowX = Math.Abs(pointNow.X - _mirrorPoint1.X);
                    drawPointNowY = Math.Abs(pointNow.Y - _mirrorPoint1.Y);
                    // The mirror line snaps as a line does, from the first mirror point.
                    if (_specialKeyPress)
                    {
                        if (Math.Abs(drawPointNowX - drawPointNowY) < 50)
                        {
                            float addX = 0;
                            float addY = 0;
                            if (pointNow.X < _mirrorPoint1.X) addX = -(drawPointNowX + drawPointNowY) / 2;
                            else addX = (drawPointNowX + drawPointNowY) / 2;
                            if (pointNow.Y < _mirrorPoint1.Y) addY = -(drawPointNowX + drawPointNowY) / 2;
                            else addY = (drawPointNowX + drawPointNowY) / 2;

                            _decoratePath.AddLine(_mirrorPoint1.X, _mirrorPoint1.Y, _mirrorPoint1.X + addX, _mirrorPoint1.Y + addY);
                        }
                        else if (drawPointNowX > drawPointNowY)
                        {
                            _decoratePath.AddLine(_mirrorPoint1.X, _mirrorPoint1.Y, pointNow.X, _mirrorPoint1.Y);
                        }
                        else _decoratePath.AddLine(_mirrorPoint1.X, _mirrorPoint1.Y, _mirrorPoint1.X, pointNow.Y);
                    }
                    else
                        _decoratePath.AddLine(_mirrorPoint1, pointNow);

                    _canDynaDraw = true;

                    if (_decoratePath.PointCount > 0)
                        _drawer.ChangeShape(_decorateKey, _decoratePath);

                    #endregion
                    break;
                case 2:
                    #region 计算平面镜像线
                    // Each member path is reflected point by point into a new path. The original
                    // paths are not changed.
                    for (int i = 0; i < _mirrorMember.Count; i++)
                    {
                        PointF[] mirrorPoints = new PointF[_mirrorMember[i].Path.PointCount];
                        byte[] tempType = new byte[_mirrorMember[i].Path.PointCount];
                        for (int j = 0; j < _mirrorMember[i].Path.PointCount; j++)
                        {
                            // The mirror line as slope and intercept, with the X coordinate
                            // standing in for a vertical line's intercept.
                            slopeVertical = GeometryTool.LineSlope(_mirrorPoint1, _mirrorPoint2);
                            stepVertical = GeometryTool.CalLineStep(slopeVertical, _mirrorPoint1);
                            if (float.IsInfinity(slopeVertical))
                            {
                                stepVertical = _mirrorPoint1.X;
                            }
                            center = _mirrorMember[i].Path.PathPoints[j];
                            // A line through the source point uses UprightnessSlope of the mirror
                            // line. Its crossing with the mirror line is the reference point, and
                            // SymmetryPoint about that point gives the copy's position.
                            slopeLine = GeometryTool.UprightnessSlope(_mirrorPoint1, _mirrorPoint2);
                            stepLine = GeometryTool.CalLineStep(slopeLine, center);
                            if (float.IsInfinity(stepLine))
                            {
                                stepLine = center.X;
                            }
                            PointF origin = GeometryTool.TwoLineIntersectPoint(slopeVertical, slopeLine, stepVertical, stepLine);
                            mirrorPoints[j] = GeometryTool.SymmetryPoint(origin, center);
                            // Point types are copied, so curve segments and figure starts of the
                            // source survive in the mirrored path.
                            tempType[j] = _mirrorMember[i].Path.PathTypes[j];
                        }
                        GraphicsPath mirrorPath = new GraphicsPath(mirrorPoints, tempType);
                        // Each copy is drawn as a new shape with the source member's pen.
                        _drawer.DrawShape(mirrorPath, _mirrorMember[i].Pen);
                    }
                    #endregion
                    _startOper = false;
                    _drawer.DeleteShapePath(_decorateKey);
                    // The plane mirror has no preview shape of its own, so its operation path is
                    // deleted rather than committed.
                    _drawer.DeleteShapePath(_operKey);
                    _drawer.DrawSavePoint("Mirror");

                    _operKey = -1;
                    _decorateKey = -1;
                    _canDynaDraw = true;
                    _operation = OperationType.NoDraw;
                    break;
            }
        
        }
        #endregion
        #region 球镜镜像
        public Type DrawRoundMirror(List<PathMember> mirrorMember, ref int unitKey)
        {
            if (mirrorMember == null)
            {
                return null;
            }

            if (mirrorMember.Count == 0)
            {
                return null;
            }

            _AllInitialize();

            _operation = OperationType.RoundMirror;
            _mirrorMember = mirrorMember;

            // Count first, then centre, then radius.
            _steps.Add(DrawRoundMirrorNum);
            _announceText.Add("请输入镜像的个数" + ANNOUNCE_SPLIT);
            _returnType.Add(typeof(int));

            _steps.Add(DrawRoundMirrorLine1);
            _announceText.Add("请选择球镜圆心" + ANNOUNCE_SPLIT);
            _returnType.Add(typeof(PointF));

            _steps.Add(DrawRoundMirrorLine2);
            _announceText.Add("请选择球镜半径" + ANNOUNCE_SPLIT);
            _returnType.Add(typeof(PointF));

            _announceText.Add("完成");
            _returnType.Add(null);
            return _AllEndMethod(ref unitKey);
        }
        private void DrawRoundMirrorNum(object data)
        {
            try
            {
                _rmrNum = Convert.ToInt32(data);
                // Zero or a negative count is refused, and _rmrNum goes back to 1.
                if (_rmrNum <= 0)
                {
                    _rmrNum = 1;
                    UndoOne();
                    _canNextStep = false;
                }
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawRoundMirrorLine1(object data)
        {
            try
            {
                _rmrPoint1 = (PointF)data;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawRoundMirrorLine2(object data)
        {
            try
            {
                // Takes a radius point or a positive number. The radius only sizes the guide
                // circle, because the copies depend on the centre and the count alone.
                try
                {
                    float result = (float)Convert.ToDecimal(data);
                    if (result > 0)
                    {
                        _rmrPoint2.X = _rmrPoint2.X + result;
                        _rmrPoint2.Y = _rmrPoint2.Y;
                    }
                    else
                    {
                        UndoOne();
                        _canNextStep = false;
                    }
                }
                catch
                {
                    _rmrPoint2 = (PointF)data;
                }
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawNow_RoundMirror(PointF pointNow)
        {
            _path.Reset();
            _decoratePath.Reset();
            
            // Step 1 (count entered) shows nothing. Step 2 shows a guide circle from the centre to
            // the mouse, and step 3 draws the copies and commits.
            switch (_nowStep)
            {
                case 1:
                    _drawer.ChangeShape(_decorateKey, _decoratePath);
                    _drawer.ChangeShape(_operKey, _path);
                    _canDynaDraw = false;
                    break;
                case 2:
                    #region 参考圆形
                    PointF startPoint = PointF.Empty;
                    float Radius = GeometryTool.TwoPointDistance(pointNow, _rmrPoint1);

                    startPoint.X = _rmrPoint1.X - Radius;
                    startPoint.Y = _rmrPoint1.Y - Radius;

                    _decoratePath.AddEllipse(startPoint.X, startPoint.Y, Radius * 2, Radius * 2);
                    _drawer.ChangeShape(_decorateKey, _decoratePath);
                    #endregion
                    _drawer.ChangeShape(_operKey, _path);
                    _canDynaDraw = true;
                    break;
                case 3:
                    #region 计算每次平面镜像后的镜像
                    // For example, a count of 4 gives 90 degrees and copies at 90, 180 and 270
                    // around the centre. A count of 1 draws no copies.
                    float angleOfCount = 360f / _rmrNum;
                    for (int i = 1; i < _rmrNum; i++)
                    {
                        Matrix rotateMatrix = new Matrix();
                        //右旋转
                        rotateMatrix.RotateAt(angleOfCount * i, _rmrPoint1);
                        for (int j = 0; j < _mirrorMember.Count; j++)
                        {
                            // Each copy is a clone, so the source path keeps its position.
                            GraphicsPath newPath = (GraphicsPath)_mirrorMember[j].Path.Clone();
                            newPath.Transform(rotateMatrix);
                            _drawer.DrawShape(newPath, _mirrorMember[j].Pen);
                        }
                    }
                    #endregion

                    _startOper = false;
                    _drawer.DeleteShapePath(_decorateKey);
                    // Only the copies remain as new shapes; the operation path is deleted.
                    _drawer.DeleteShapePath(_operKey);
                    _drawer.DrawSavePoint("RoundMirror");

                    _operKey = -1;
                    _decorateKey = -1;
                    _canDynaDraw = true;
                    _operation = OperationType.NoDraw;
                    break;
            }
        
        }
        #endregion
        #region 绘制正多边形
        public Type DrawRegularPolygon(ref int unitKey)
        {
            _AllInitialize();

            _operation = OperationType.RegularPolygon;
            _finishPoly = false;

            // Side count first, then centre, radius and a point that sets where the first vertex
            // lies.
            _steps.Add(DrawRegularPolygonNum);
            _announceText.Add("正多边行的边数" + ANNOUNCE_SPLIT);
            _returnType.Add(typeof(int));

            _steps.Add(DrawRegularPolyLine1);
            _announceText.Add("请选择圆心" + ANNOUNCE_SPLIT);
            _returnType.Add(typeof(PointF));

            _steps.Add(DrawRegularPolyLine2);
            _announceText.Add("请选择半径" + ANNOUNCE_SPLIT);
            _returnType.Add(typeof(PointF));

            _steps.Add(DrawRegularPolyLine3);
            _announceText.Add("选择起始的位置" + ANNOUNCE_SPLIT);
            _returnType.Add(typeof(PointF));
            _announceText.Add("完成");
            _returnType.Add(null);
            return _AllEndMethod(ref unitKey);
        }
        private void DrawRegularPolygonNum(object data)
        {
            try
            {
                _rplNum = Convert.ToInt32(data);
                // Zero or a negative side count is refused, and _rplNum goes back to 1.
                if (_rplNum <= 0)
                {
                    _rplNum = 1;
                    UndoOne();
                    _canNextStep = false;
                }
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawRegularPolyLine1(object data)
        {
            try
            {
                _rplPoint1 = (PointF)data;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawRegularPolyLine2(object data)
        {
            try
            {
                try
                {
                    // A positive number puts the radius point that far to the right of the centre.
                    // A point is used as given.
                    float result = (float)Convert.ToDecimal(data);
                    if (result > 0)
                    {
                        _rplPoint2.X = _rplPoint1.X + result;
                        _rplPoint2.Y = _rplPoint1.Y;
                    }
                    else
                    {
                        UndoOne();
                        _canNextStep = false;
                    }
                }
                catch
                {
                    _rplPoint2 = (PointF)data;
                }
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawRegularPolyLine3(object data)
        {
            try
            {
                _rplPoint3 = (PointF)data;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawNow_RegularPolygon(PointF pointNow)
        {
            _path.Reset();
            _decoratePath.Reset();
            #region 参数
            PointF startPoint = PointF.Empty;
            #endregion
            // The stages are: 1 nothing, 2 a guide circle to the mouse, 3 the polygon with its
            // first vertex toward the mouse inside the set guide circle, 4 the final polygon.
            switch (_nowStep)
            {
                case 1:
                    _drawer.ChangeShape(_operKey, _path);
                    _drawer.ChangeShape(_decorateKey, _decoratePath);
                    _canDynaDraw = true;
                    break;
                case 2:
                    #region 初始参考圆
                    startPoint = PointF.Empty;
                    float radius = GeometryTool.TwoPointDistance(pointNow, _rplPoint1);
                    startPoint.X = _rplPoint1.X - radius;
                    startPoint.Y = _rplPoint1.Y - radius;

                    _decoratePath.AddEllipse(startPoint.X, startPoint.Y, radius * 2, radius * 2);
                    _drawer.ChangeShape(_decorateKey, _decoratePath);
                    #endregion
                    _drawer.ChangeShape(_operKey, _path);
                    _canDynaDraw = true;
                    break;
                case 3:
                    #region 占位参考圆
                    startPoint = PointF.Empty;
                    // The radius is now set by the stored point, so only the start direction
                    // follows the mouse.
                    float drawPolygonRadius = GeometryTool.TwoPointDistance(_rplPoint2, _rplPoint1);
                    startPoint.X = _rplPoint1.X - drawPolygonRadius;
                    startPoint.Y = _rplPoint1.Y - drawPolygonRadius;
                    _decoratePath.AddEllipse(startPoint.X, startPoint.Y, drawPolygonRadius * 2, drawPolygonRadius * 2);
                    RegularPolygonArithmetic(_rplPoint1, drawPolygonRadius, pointNow);
                    _drawer.ChangeShape(_decorateKey, _decoratePath);

                    #endregion
                    _drawer.ChangeShape(_operKey, _path);
                    _canDynaDraw = true;
                    break;
                case 4:
                    #region 画图像
                    startPoint = PointF.Empty;
                    float radiusOfPolygon = GeometryTool.TwoPointDistance(_rplPoint2, _rplPoint1);
                    startPoint.X = _rplPoint1.X - radiusOfPolygon;
                    startPoint.Y = _rplPoint1.Y - radiusOfPolygon;

                    // The stored start point sets the final orientation.
                    RegularPolygonArithmetic(_rplPoint1, radiusOfPolygon, _rplPoint3);

                    _startOper = false;
                    _drawer.DeleteShapePath(_decorateKey);
                    _drawer.DrawSavePoint("RegularPolygon");

                    _drawer.ChangeShape(_operKey, _path);
                    _operKey = -1;
                    _decorateKey = -1;
                    _canDynaDraw = true;
                    _operation = OperationType.NoDraw;
                    #endregion
                    break;
            }
           
        }
        private void RegularPolygonArithmetic(PointF center, float radius, PointF topAt)
        {
            // The first vertex points at the chosen start position. The angle is moved into the
            // right half-turn for points above the centre, and the other vertices follow at steps
            // of 360/n. For example, n = 6 gives steps of 60 degrees.
            float slope = GeometryTool.CalPosAngle(GeometryTool.LineSlope(center, topAt));
            if (topAt.Y < center.Y)
            {
                slope = 180 + slope;
            }
            float angle = 360f / _rplNum;
            PointF[] pathPoints = new PointF[_rplNum];
            for (int i = 0; i < _rplNum; i++)
            {
                float result = (slope + angle * i) % 360;
                #region 计算半径线与外部圆的交点
                // A line through the centre at this vertex angle, in slope and intercept form. A
                // vertical line passes its X as the intercept.
                float midSlope = GeometryTool.CalPosSlope(result);
                float midStep = GeometryTool.CalLineStep(midSlope, center);
                if (float.IsInfinity(midStep))
                {
                    midStep = center.X;
                }
                // The line meets the circle twice, and the cases below keep the crossing on the
                // side the angle points to. With no crossing the method returns and _path stays as
                // the caller reset it.
                PointF[] crossPoints = GeometryTool.IntersectInLineAndRound(midSlope, midStep, radius, center);
                if (crossPoints == null)
                {
                    return;
                }
                // Angles above 180 take the crossing above the centre, 180 and 0 take the left and
                // the right one, and other angles take the one not above. Since y grows downward,
                // these follow the clockwise screen directions.
                if (result > 180)
                {
                    if (crossPoints[0].Y < center.Y)
                    {
                        pathPoints[i] = crossPoints[0];
                    }
                    else
                    {
                        pathPoints[i] = crossPoints[1];
                    }
                }
                else if (result == 180)
                {
                    if (crossPoints[0].X > center.X)
                    {
                        pathPoints[i] = crossPoints[1];
                    }
                    else
                    {
                        pathPoints[i] = crossPoints[0];
                    }
                }
                else if (result == 0)
                {
                    if (crossPoints[0].X > center.X)
                    {
                        pathPoints[i] = crossPoints[0];
                    }
                    else
                    {
                        pathPoints[i] = crossPoints[1];
                    }
                }
                else
                {
                    if (crossPoints[0].Y < center.Y)
                    {
                        pathPoints[i] = crossPoints[1];
                    }
                    else
                    {
                        pathPoints[i] = crossPoints[0];
                    }
                }
                #endregion
            }
            // The vertices are added as one closed polygon to the shared preview path.
            _path.AddPolygon(pathPoints);
        }
        #endregion

        /// <summary>
        /// Starts a shape supplied by the CustomDrawBank under the given name. When there is no
        /// bank or no shape of that name, null is returned and nothing is reset.
        /// </summary>
        public Type DrawCustom(string name, ref int unitKey)
        {
            if (_customBank == null)
            {
                return null;
            }
            _customShape = _customBank.GetObject(name);
            if (_customShape == null)
            {
                return null;
            }
            // The custom shape is set up before _AllInitialize, so it already has the pen, the undo
            // callback and the modifier state when the first step is announced.
            _customShape.SetSelectPen(_selectPen);
            _customShape.SetUndoHandle(UndoOne);
            _customShape.SetSpecialKeyPress(_specialKeyPress);

            _AllInitialize();

            _operation = OperationType.Custom;

            // The shape's own lists replace the step lists, so NextOne, UndoOne and the prompts
            // run its steps.
            _steps = _customShape.GetSteps();
            _announceText = _customShape.GetAnnounceText();
            _returnType = _customShape.GetReturnType();

            return _AllEndMethod(ref unitKey);
        }

        /// <summary>
        /// The shape draws for the current step and reports its state. Its paths are pushed to the
        /// drawer under this instance's keys.
        /// </summary>
        private void DrawNow_Custom(PointF pointNow)
        {
            _customShape.DrawNow(_nowStep, pointNow);
            _canDynaDraw = _customShape.GetCanDynaDraw();
            _canNextStep = _customShape.GetCanNextStep();
            // From here _path and _decoratePath refer to the objects the shape returned.
            _decoratePath = _customShape.GetDecoratePath();
            _path = _customShape.GetPath();
            _drawer.ChangeShape(_decorateKey, _decoratePath);
            _drawer.ChangeShape(_operKey, _path);

            _startOper = _customShape.GetStartOper();
            // A shape can ask for its preview to be removed, which also frees the key.
            if (_customShape.GetIfDeletePath())
            {
                _drawer.DeleteShapePath(_operKey);
                _operKey = -1;
            }
            // The shape ends the operation by reporting that it is no longer started. The commit
            // then matches the built-in shapes.
            if (!_startOper)
            {
                _drawer.DeleteShapePath(_decorateKey);
                _drawer.DrawSavePoint("Custom");

                _operKey = -1;
                _decorateKey = -1;
                _operation = OperationType.NoDraw;
            }
        }

        public Type DrawCustomShape(GraphicsPath[] paths, ref int unitKey)
        {
            if (paths == null)
            {
                return null;
            }
            _customPath = paths;
            _customPoint = PointF.Empty;
            _customMinX = -1;
            _customMinY = -1;
            // Finds the top-left extent of all the points together, so the whole group can be
            // placed by that corner.
            for (int i = 0; i < paths.Length; i++)
            {
                for (int j = 0; j < paths[i].PointCount; j++)
                {
                    // A value of -1 means not yet set, so the first point seeds each minimum.
                    if (_customMinX == -1)
                    {
                        _customMinX = paths[i].PathPoints[j].X;
                    }
                    else if (paths[i].PathPoints[j].X < _customMinX)
                    {
                        _customMinX = paths[i].PathPoints[j].X;
                    }
                    if (_customMinY == -1)
                    {
                        _customMinY = paths[i].PathPoints[j].Y;
                    }
                    else if (paths[i].PathPoints[j].Y < _customMinY)
                    {
                        _customMinY = paths[i].PathPoints[j].Y;
                    }
                }
            }

            _AllInitialize();

            _operation = OperationType.CustomShape;

            _steps.Add(DrawCustomShapePoint);
            _announceText.Add("请选择位置" + ANNOUNCE_SPLIT);
            _returnType.Add(typeof(PointF));
            _announceText.Add("完成");
            _returnType.Add(null);
            // Each path gets its own drawer key with pen _pen, and DrawNow_CustomShape moves them
            // as a group.
            _customKeys = new int[paths.Length];
            for (int i = 0; i < paths.Length; i++)
            {
                _customKeys[i] = _drawer.DrawShape(paths[i], _pen);
            }
            return _AllEndMethod(ref unitKey);
        }
        private void DrawCustomShapePoint(object data)
        {
            try
            {
                _customPoint = (PointF)data;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawNow_CustomShape(PointF pointNow)
        {
            _path.Reset();
            Matrix translate = new Matrix();
            switch (_nowStep)
            {
                // Before the click the group follows the mouse: the translation moves the top-left
                // extent onto the mouse. For example, extent (5,8) and mouse (100,50) translate by
                // (95,42).
                case 0:
                    translate.Translate(pointNow.X - _customMinX, pointNow.Y - _customMinY);
                    for (int i = 0; i < _customPath.Length; i++)
                    {
                        _path.Reset();
                        // Each source path is copied into _path before the transform, so the
                        // stored paths keep their original coordinates.
                        _path.AddPath(_customPath[i], false);
                        _path.Transform(translate);
                        _drawer.ChangeShape(_customKeys[i], _path);
                    }
                    _canDynaDraw = true;
                    break;
                // After the click the group is placed at the chosen point and the operation ends.
                case 1:
                    translate.Translate(_customPoint.X - _customMinX, _customPoint.Y - _customMinY);
                    for (int i = 0; i < _customPath.Length; i++)
                    {
                        _path.Reset();
                        _path.AddPath(_customPath[i], false);
                        _path.Transform(translate);
                        _drawer.ChangeShape(_customKeys[i], _path);
                    }
                    _canDynaDraw = true;

                    _startOper = false;
                    _drawer.DeleteShapePath(_decorateKey);
                    _drawer.DeleteShape(_operKey);
                    _operKey = -1;
                    _decorateKey = -1;
                    _operation = OperationType.NoDraw;
                    // Clearing the keys stops CancelOperation from deleting the placed shapes.
                    _customKeys = null;
                    _drawer.DrawSavePoint("CustomShape");
                    break;
            }
        }
    }
    #endregion
    #region 绘制饼图
    public partial class DrawGuide
    {
        public Type DrawPie(PieStep step, ref int unitKey)
        {
            _AllInitialize();

            _operation = OperationType.Pie;
            _pieCenter = PointF.Empty;
            _piePoint1 = PointF.Empty;
            _piePoint2 = PointF.Empty;
            _piePoint3 = PointF.Empty;
            _piePoint4 = PointF.Empty;
            // Same five inputs as the arc: centre, a, b, start point and end point.
            switch (step)
            {
                case PieStep.CenterAndRadius:
                    _steps.Add(DrawPieCenter);
                    _announceText.Add("请选择圆心" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _steps.Add(DrawPiePoint1);
                    _announceText.Add("请选择椭圆a值" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _steps.Add(DrawPiePoint2);
                    _announceText.Add("请选择椭圆b值" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _steps.Add(DrawPiePoint3);
                    _announceText.Add("请选择点1" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _steps.Add(DrawPiePoint4);
                    _announceText.Add("请选择点2" + ANNOUNCE_SPLIT);
                    _returnType.Add(typeof(PointF));

                    _announceText.Add("完成");
                    _returnType.Add(null);
                    break;
                default:
                    break;
            }

            return _AllEndMethod(ref unitKey);
        }

        private void DrawPieCenter(object data)
        {
            try
            {
                _pieCenter = (PointF)data;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawPiePoint1(object data)
        {
            try
            {
                try
                {
                    // A number puts the a point to the right of the centre; a boxed PointF falls
                    // through to the inner catch and is used as a point.
                    float result = (float)Convert.ToDecimal(data);
                    if (result <= 0)
                    {
                        UndoOne();
                        _canDynaDraw = false;
                    }
                    else
                    {
                        _piePoint1.X = _pieCenter.X + result;
                        _piePoint1.Y = _pieCenter.Y;
                    }
                }
                catch
                {
                    _piePoint1 = (PointF)data;
                }
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawPiePoint2(object data)
        {
            try
            {
                try
                {
                    // A number puts the b point below the centre, so only its Y distance counts.
                    float result = (float)Convert.ToDecimal(data);
                    if (result <= 0)
                    {
                        UndoOne();
                        _canDynaDraw = false;
                    }
                    else
                    {
                        _piePoint2.X = _pieCenter.X;
                        _piePoint2.Y = _pieCenter.Y + result;
                    }
                }
                catch
                {
                    _piePoint2 = (PointF)data;
                }
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawPiePoint3(object data)
        {
            try
            {
                _piePoint3 = (PointF)data;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }
        private void DrawPiePoint4(object data)
        {
            try
            {
                _piePoint4 = (PointF)data;
            }
            catch
            {
                UndoOne();
                _canNextStep = false;
            }
        }

        /// <summary>
        /// 绘制饼图
        /// </summary>
        /// <param name="pointNow">当前鼠标在图形编辑窗口中的位置</param>
        private void DrawNow_Pie(PointF pointNow)
        {
            _path.Reset();
            _decoratePath.Reset();
            #region 计算椭圆上需要的参数
            float _width = 0; float _height = 0;
            float _start = 0; float _sweep = 0;
            PointF startPoint = PointF.Empty;
            PointF endPoint = PointF.Empty;
            #endregion

            // Same stages and guides as DrawNow_Arc, but the shape comes from AddPie and the
            // angles from CalStartAnglePie and CalSweepAnglePie.
            switch (_nowStep)
            {
                case 1:
                    #region 画椭圆的参考線
                    //构造水平其他切线
                    _width = Math.Abs(_pieCenter.X - pointNow.X);

                    startPoint.X = _pieCenter.X - _width;
                    startPoint.Y = _pieCenter.Y;
                    endPoint.X = _pieCenter.X + _width;
                    endPoint.Y = _pieCenter.Y;
                    _decoratePath.AddLine(startPoint, endPoint);
                    _drawer.ChangeShape(_decorateKey, _decoratePath);
                    #endregion
                    _canDynaDraw = true;

                    _drawer.ChangeShape(_operKey, _path);
                    break;
                case 2:
                    #region 画椭圆的参考線
                    _width = Math.Abs(_pieCenter.X - _piePoint1.X);

                    startPoint.X = _pieCenter.X - _width;
                    startPoint.Y = _pieCenter.Y;
                    endPoint.X = _pieCenter.X + _width;
                    endPoint.Y = _pieCenter.Y;
                    _decoratePath.AddLine(startPoint, endPoint);
                    _decoratePath.StartFigure();
                    //参考垂直线
                    _height = Math.Abs(_pieCenter.Y - pointNow.Y);

                    startPoint.X = _pieCenter.X;
                    startPoint.Y = _pieCenter.Y - _height;
                    endPoint.X = _pieCenter.X;
                    endPoint.Y = _pieCenter.Y + _height;
                    _decoratePath.AddLine(startPoint, endPoint);
                    _drawer.ChangeShape(_decorateKey, _decoratePath);
                    #endregion
                    _canDynaDraw = true;

                    _drawer.ChangeShape(_operKey, _path);
                    break;
                case 3:
                    #region 画椭圆的参考線
                    _width = Math.Abs(_pieCenter.X - _piePoint1.X);

                    startPoint.X = _pieCenter.X - _width * 2;
                    startPoint.Y = _pieCenter.Y;
                    endPoint.X = _pieCenter.X + _width * 2;
                    endPoint.Y = _pieCenter.Y;
                    _decoratePath.AddLine(startPoint, endPoint);
                    _decoratePath.StartFigure();
                    //参考垂直线
                    _height = Math.Abs(_pieCenter.Y - _piePoint2.Y);

                    startPoint.X = _pieCenter.X;
                    startPoint.Y = _pieCenter.Y - _height * 2;
                    endPoint.X = _pieCenter.X;
                    endPoint.Y = _pieCenter.Y + _height * 2;
                    _decoratePath.AddLine(startPoint, endPoint);
                    _decoratePath.StartFigure();

                    if (_height == 0)
                    {
                        _height = 1;
                    }
                    if (_width == 0)
                    {
                        _width = 1;
                    }
                    // Zero half-axes become 1 before doubling, as for the arc.
                    _height *= 2; _width *= 2;
                    startPoint.X = _pieCenter.X - _width / 2;
                    startPoint.Y = _pieCenter.Y - _height / 2;
                    _decoratePath.AddRectangle(new RectangleF(startPoint.X, startPoint.Y, _width, _height));
                    _drawer.ChangeShape(_decorateKey, _decoratePath);
                    #endregion
                    _canDynaDraw = true;

                    _drawer.ChangeShape(_operKey, _path);
                    break;
                case 4:
                    #region 画椭圆的参考線
                    _width = Math.Abs(_pieCenter.X - _piePoint1.X);

                    startPoint.X = _pieCenter.X - _width * 2;
                    startPoint.Y = _pieCenter.Y;
                    endPoint.X = _pieCenter.X + _width * 2;
                    endPoint.Y = _pieCenter.Y;
                    _decoratePath.AddLine(startPoint, endPoint);
                    _decoratePath.StartFigure();
                    //参考垂直线
                    _height = Math.Abs(_pieCenter.Y - _piePoint2.Y);

                    startPoint.X = _pieCenter.X;
                    startPoint.Y = _pieCenter.Y - _height * 2;
                    endPoint.X = _pieCenter.X;
                    endPoint.Y = _pieCenter.Y + _height * 2;
                    _decoratePath.AddLine(startPoint, endPoint);
                    _decoratePath.StartFigure();
                    if (_height == 0)
                    {
                        _height = 1;
                    }
                    if (_width == 0)
                    {
                        _width = 1;
                    }
                    _height *= 2; _width *= 2;
                    startPoint.X = _pieCenter.X - _width / 2;
                    startPoint.Y = _pieCenter.Y - _height / 2;
                    _decoratePath.AddRectangle(new RectangleF(startPoint.X, startPoint.Y, _width, _height));
                    #endregion

                    #region 计算需要在椭圆上绘制的两个参数
                    _start = CalStartAnglePie();
                    _sweep = CalSweepAnglePie(pointNow);
                    #endregion

                    // The pie includes the two radii, so the preview shows a closed wedge.
                    _path.AddPie(startPoint.X, startPoint.Y, _width, _height, _start, _sweep);
                    _drawer.ChangeShape(_decorateKey, _decoratePath);
                    _canDynaDraw = true;

                    _drawer.ChangeShape(_operKey, _path);
                    break;
                case 5:
                    _width = Math.Abs(_pieCenter.X - _piePoint1.X);

                    _height = Math.Abs(_pieCenter.Y - _piePoint2.Y);
                    if (_height == 0)
                    {
                        _height = 1;
                    }
                    if (_width == 0)
                    {
                        _width = 1;
                    }
                    _height *= 2; _width *= 2;
                    startPoint.X = _pieCenter.X - _width / 2;
                    startPoint.Y = _pieCenter.Y - _height / 2;
                    #region 计算需要在椭圆上绘制的两个参数
                    _start = CalStartAnglePie();
                    _sweep = CalSweepAnglePie(_piePoint4);
                    #endregion

                    // Stage 5 uses the stored end point, deletes the guide and records a save
                    // point named Pie.
                    _path.AddPie(startPoint.X, startPoint.Y, _width, _height, _start, _sweep);
                    _drawer.DeleteShapePath(_decorateKey);
                    _drawer.ChangeShape(_operKey, _path);
                    _startOper = false;
                    _drawer.DrawSavePoint("Pie");

                    _operKey = -1;
                    _decorateKey = -1;
                    _canDynaDraw = true;
                    _operation = OperationType.NoDraw;
                    break;
                default:
                    _drawer.ChangeShape(_decorateKey, _decoratePath);
                    _drawer.ChangeShape(_operKey, _path);
                    _canDynaDraw = false;
                    break;
            }
        }

        /// <summary>
        /// The start angle comes from the slope of the line to _piePoint3 through CalPosAngle. It
        /// moves back half a turn when the point is above the centre, because a slope alone cannot
        /// tell two opposite directions apart.
        /// </summary>
        private float CalStartAnglePie()
        {
            float k = GeometryTool.LineSlope(_pieCenter, _piePoint3);
            float angle = GeometryTool.CalPosAngle(k);
            if (_piePoint3.Y < _pieCenter.Y)
            {
                angle -= 180;
            }
            
            return angle;
        }

        /// <summary>
        /// Sweep from the start to the mouse, kept between 0 and just under 360.
        /// </summary>
        private float CalSweepAnglePie(PointF pointNow)
        {
            float endAngle = GeometryTool.DeasilStartAngle(_pieCenter, pointNow);
            float startAngle = CalStartAnglePie();
            // C# % keeps the sign of the left operand, so a negative result needs the correction
            // below. For example, start -90 and end 0 give 90, while start 0 and end -90 give -90
            // % 360 = -90, then 270.
            endAngle = (endAngle - startAngle) % 360;
            if (endAngle < 0)
            {
                endAngle += 360;
            }
            return endAngle;
        }
    }
    #endregion
}
