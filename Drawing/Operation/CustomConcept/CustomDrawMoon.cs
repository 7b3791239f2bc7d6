/*
 * Lets the user build a crescent from two half-ellipse arcs in four input steps and shows a live
 * preview while the pointer moves. GetSteps, GetAnnounceText and GetReturnType return matching
 * lists: four handlers, five prompts, and four PointF types closed by null. The handlers store the
 * center, a height point and two width points. DrawNow(n, pointer) resets both paths and rebuilds
 * them from what the first n handlers stored plus the live pointer. Both arcs share the center and
 * the height; each arc's width and side, left or right of the center, come from its own point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BeldeMex.Drawing.Operation.CustomConcept
{
    /// <summary>
    /// 绘制自定义月牙
    /// </summary>
    class CustomDrawMoon : ICustomDraw
    {
        //********************************** 所需要的参数 ***************************************//

        //显示正在绘制的参数
        GraphicsPath _path;
        //显示特征的参数
        GraphicsPath _decoratePath;
        //只读属性该操作的名称
        const string MY_NAME = "Moon";
        //是否按下了特殊键
        bool _specialKeyPress;
        //月牙的中心点
        PointF _pointCenter = PointF.Empty;
        //月牙的端点（x为0）
        PointF _pointMoon1 = PointF.Empty;
        //月牙的第二个点（y为0）
        PointF _pointMoon2 = PointF.Empty;
        //月牙切角
        PointF _pointMoon3 = PointF.Empty;
        //流程是否可以进行下去
        bool _canNextStep = true;
        //判断是否该动态绘制
        bool _canDynaDraw;
        //自定义绘图的选中样式
        Pen _selectPen;
        //撤销代理
        UndoHandle _undoOne;
        //每个流程的通知信息
        bool _startOper = true;
        //是否删除路径
        bool _ifDeletePath;

        //****************************************************************************************//

        /// <summary>
        /// 新建月牙操作类
        /// </summary>
        public CustomDrawMoon()
        {
            // Created once. DrawNow resets and refills these same instances, which are the objects
            // GetPath and GetDecoratePath return.
            _path = new GraphicsPath();
            _decoratePath = new GraphicsPath();
        }

        //****************************** 所需要的方法 ***********************************************//

        #region 外部方法

        /// <summary>
        /// 获取自定义名称
        /// </summary>
        /// <returns>这个自定义操作的名称</returns>
        public string GetName()
        {
            return MY_NAME;
        }

        /// <summary>
        /// 设置是否按下了特殊按键（比如键盘右键等等）
        /// </summary>
        /// <param name="value">值</param>
        public void SetSpecialKeyPress(bool value)
        {
            this._specialKeyPress = value;
        }

        /// <summary>
        /// 设置撤销代理
        /// </summary>
        /// <param name="undoMethod">代理</param>
        public void SetUndoHandle(UndoHandle undoMethod)
        {
            // Every step handler invokes this delegate when it rejects input, so it must be set
            // before any handler can receive input it refuses.
            this._undoOne = undoMethod;
        }

        /// <summary>
        /// 设置自定义绘图选中对象路径的样式
        /// </summary>
        /// <param name="selectPen">对象路径样式</param>
        public void SetSelectPen(Pen selectPen)
        {
            this._selectPen = selectPen;
        }

        /// <summary>
        /// 获取当前绘制的图形路径
        /// </summary>
        /// <returns>路径</returns>
        public GraphicsPath GetPath()
        {
            return _path;
        }

        /// <summary>
        /// 获取当前绘图的装饰路径
        /// </summary>
        /// <returns>装饰路径</returns>
        public GraphicsPath GetDecoratePath()
        {
            return _decoratePath;
        }

        /// <summary>
        /// 获取该操作开始的一个流程是否已经进行
        /// </summary>
        /// <returns>True：经开始过了；False：还没有开始</returns>
        public bool GetStartOper()
        {
            // True until DrawNow draws step 4, the finished crescent; nothing in this class sets
            // it back to true.
            return _startOper;
        }

        /// <summary>
        /// 获取当前用户是否需要动态绘制
        /// </summary>
        /// <returns>值</returns>
        public bool GetCanDynaDraw()
        {
            // True for steps 1 to 4 of DrawNow and false for any other step number.
            return _canDynaDraw;
        }

        /// <summary>
        /// 获取当前用户是否可以进入下一步流程
        /// </summary>
        /// <returns>值</returns>
        public bool GetCanNextStep()
        {
            // Cleared by a handler that rejects its input, and reset to true at the start of every
            // DrawNow call.
            return _canNextStep;
        }

        /// <summary>
        /// 获取当前绘图是否利用其他键盘按钮
        /// </summary>
        /// <returns>值</returns>
        public bool GetIfUseOtherKeys()
        {
            return false;
        }

        /// <summary>
        /// 设置当前绘图的键盘按键值
        /// </summary>
        /// <param name="keyCode">键盘按键值</param>
        public void SetKeyCode(Keys keyCode)
        {
            // 无特殊动作
        }

        /// <summary>
        /// 获取当前操作是否需要删除之前绘制的路径
        /// </summary>
        /// <returns></returns>
        public bool GetIfDeletePath()
        {
            // DrawNow sets this to false on every call.
            return this._ifDeletePath;
        }

        #endregion

        #region 获取绘制流程的定制方法

        /// <summary>
        /// 获取自定义的多个绘制步骤代理
        /// </summary>
        /// <returns>获取绘制步骤代理队列，按顺序</returns>
        public List<NextStepHandle> GetSteps()
        {
            //自定义操作的绘制流程
            List<NextStepHandle> moveList = new List<NextStepHandle>();
            //特征点的中心
            moveList.Add(new NextStepHandle(DrawMoonPointCenter));
            //特殊点1
            moveList.Add(new NextStepHandle(DrawMoonPoint1));
            //调整点2
            moveList.Add(new NextStepHandle(DrawMoonPoint2));
            //调整点3
            moveList.Add(new NextStepHandle(DrawMoonPoint3));
            // Input order: center, height point, first width point, second width point. Entry i
            // matches the same entry in GetAnnounceText and GetReturnType.
            return moveList;
        }

        /// <summary>
        /// 获取自定义的多个绘制步骤中，每一个步骤的文本提示
        /// </summary>
        /// <returns>文本队列</returns>
        public List<string> GetAnnounceText()
        {
            // Five prompts for four steps; the last entry follows the final handler.
            List<string> strList = new List<string>();
            strList.Add("请选择中心" + ':');
            strList.Add("请选择高度" + ':');
            strList.Add("请选择宽度1" + ':');
            strList.Add("请选择宽度2" + ':');
            strList.Add("完成");
            return strList;
        }

        /// <summary>
        /// 获取自定义的多个绘制步骤中，每一个的返回值类型
        /// </summary>
        /// <returns>返回值类型，类型队列，注意，最后一个绘制流程的返回值类型必须是NULL</returns>
        public List<Type> GetReturnType()
        {
            // Declared as PointF, although DrawMoonPoint1 and DrawMoonPoint2 also accept a typed
            // number.
            List<Type> typeList = new List<Type>();
            //特征点的中心
            typeList.Add(typeof(PointF));
            //特殊点1
            typeList.Add(typeof(PointF));
            //调整点2
            typeList.Add(typeof(PointF));
            //调整点3
            typeList.Add(typeof(PointF));
            //结尾
            typeList.Add(null);
            // The closing null makes this list one entry longer than the handler list.
            return typeList;
        }

        #endregion

        /// <summary>
        /// 随着用户鼠标移动而重新绘图
        /// </summary>
        /// <param name="nowStep">现在正在进行的步骤</param>
        /// <param name="pointNow">现在的点</param>
        public void DrawNow(int nowStep, PointF pointNow)
        {
            //清除上一步鼠标点的路径
            _path.Reset();
            //清除装饰路径
            _decoratePath.Reset();
            //允许进行下一步绘图
            this._canNextStep = true;
            //不删除当前路径
            this._ifDeletePath = false;
            //选择当前步骤
            switch (nowStep)
            {
                // Only the center is known here. The guide is a vertical line centered on it,
                // reaching as far above and below as the pointer is from the center in Y.
                case 1: //第一步
                    float hei1 = Math.Abs(pointNow.Y - this._pointCenter.Y);
                    _decoratePath.AddLine(new PointF(this._pointCenter.X, this._pointCenter.Y - hei1), new PointF(this._pointCenter.X, this._pointCenter.Y + hei1));
                    this._canDynaDraw = true;
                    break;
                case 2: //第二步
                    // The pointer sets the half-width, drawn as a horizontal guide. The stored
                    // height point sets the half-height off2, drawn as a vertical guide in its own
                    // figure.
                    float wid2 = Math.Abs(pointNow.X - this._pointCenter.X);
                    _decoratePath.AddLine(new PointF(this._pointCenter.X - wid2, this._pointCenter.Y), new PointF(this._pointCenter.X + wid2, this._pointCenter.Y));
                    _decoratePath.StartFigure();
                    float off2 = Math.Abs(this._pointMoon1.Y - this._pointCenter.Y);
                    _decoratePath.AddLine(new PointF(this._pointCenter.X, this._pointCenter.Y - off2), new PointF(this._pointCenter.X, this._pointCenter.Y + off2));
                    //月牙的路径
                    if (pointNow.X > this._pointCenter.X)
                    {
                        // AddArc measures angles clockwise from the positive X axis with Y growing
                        // downward. Starting at -90 (the top) and sweeping +180 therefore passes
                        // through 0 and draws the right half of the ellipse. Example: center
                        // (200,200), height point (200,260) and pointer (250,230) give off2 = 60
                        // and wid2 = 50, so the bounds are (150,140,100,120) and the arc runs from
                        // (200,140) around the right side to (200,260).
                        _path.AddArc(this._pointCenter.X - wid2, this._pointCenter.Y - off2, wid2 * 2, off2 * 2, -90, 180);
                    }
                    else if (pointNow.X < this._pointCenter.X)
                    {
                        // Sweeping -180 from the top goes counterclockwise through 180 degrees and
                        // gives the left half. When the pointer sits exactly on the center's X,
                        // neither branch adds an arc.
                        _path.AddArc(this._pointCenter.X - wid2, this._pointCenter.Y - off2, wid2 * 2, off2 * 2, -90, -180);
                    }
                    this._canDynaDraw = true;
                    break;
                case 3: //第三步
                    //绘制第一个半月牙路径
                    float wid3 = Math.Abs(this._pointMoon2.X - this._pointCenter.X);
                    // The first arc is now fixed by the stored first width point. Unlike step 2,
                    // its side test has no equal case, so a point on the center's X goes to the
                    // left branch.
                    float off3 = Math.Abs(this._pointMoon1.Y - this._pointCenter.Y);
                    if (this._pointMoon2.X > this._pointCenter.X)
                    {
                        _path.AddArc(this._pointCenter.X - wid3, this._pointCenter.Y - off3, wid3 * 2, off3 * 2, -90, 180);
                    }
                    else
                    {
                        _path.AddArc(this._pointCenter.X - wid3, this._pointCenter.Y - off3, wid3 * 2, off3 * 2, -90, -180);
                    }
                    //绘制第二个路径
                    wid3 = Math.Abs(pointNow.X - this._pointCenter.X);
                    // The second arc becomes a new figure so it is not joined to the end of the
                    // first arc by a straight line. It reuses off3 but takes its half-width and
                    // side from the pointer.
                    _path.StartFigure();
                    if (pointNow.X > this._pointCenter.X)
                    {
                        _path.AddArc(this._pointCenter.X - wid3, this._pointCenter.Y - off3, wid3 * 2, off3 * 2, -90, 180);
                    }
                    else if (pointNow.X < this._pointCenter.X)
                    {
                        _path.AddArc(this._pointCenter.X - wid3, this._pointCenter.Y - off3, wid3 * 2, off3 * 2, -90, -180);
                    }
                    this._canDynaDraw = true;
                    break;
                case 4: //第四步
                    //绘制第一个半月牙路径
                    float wid4 = Math.Abs(this._pointMoon2.X - this._pointCenter.X);
                    // Both arcs now come from stored points, so this preview no longer depends on
                    // the pointer.
                    float off4 = Math.Abs(this._pointMoon1.Y - this._pointCenter.Y);
                    if (this._pointMoon2.X > this._pointCenter.X)
                    {
                        _path.AddArc(this._pointCenter.X - wid4, this._pointCenter.Y - off4, wid4 * 2, off4 * 2, -90, 180);
                    }
                    else
                    {
                        _path.AddArc(this._pointCenter.X - wid4, this._pointCenter.Y - off4, wid4 * 2, off4 * 2, -90, -180);
                    }
                    //绘制第二个路径
                    float wid44 = Math.Abs(this._pointMoon3.X - this._pointCenter.X);
                    _path.StartFigure();
                    // The side and the width of the second arc come from the stored third point.
                    if (this._pointMoon3.X > this._pointCenter.X)
                    {
                        _path.AddArc(this._pointCenter.X - wid44, this._pointCenter.Y - off4, wid44 * 2, off4 * 2, -90, 180);
                    }
                    else if (this._pointMoon3.X < this._pointCenter.X)
                    {
                        _path.AddArc(this._pointCenter.X - wid44, this._pointCenter.Y - off4, wid44 * 2, off4 * 2, -90, -180);
                    }
                    // Reached only when the final step is drawn.
                    this._startOper = false;
                    this._canDynaDraw = true;
                    break;
                // Any other step number leaves both paths empty after the resets and turns dynamic
                // drawing off.
                default: //其余的
                    this._canDynaDraw = false;
                    break;
            }
        }

        //**********************************************************************************//
        // 下面几个方法负责存储绘制过程中得到的值
        /// <summary>
        /// 绘制月牙步骤1：选择月牙的中心点
        /// </summary>
        /// <param name="data">鼠标选择的中心点</param>
        void DrawMoonPointCenter(object data)
        {
            // Anything other than a boxed PointF, null included, fails the unboxing cast, so the
            // step is undone and progress is blocked.
            try
            {
                // 存储
                _pointCenter = (PointF)data;
            }
            catch
            {
                _undoOne();
                _canNextStep = false;
            }
        }

        /// <summary>
        /// 绘制月牙步骤2：选择调整点1
        /// </summary>
        /// <param name="data">鼠标选择的长度或者调整点1</param>
        void DrawMoonPoint1(object data)
        {
            try
            {
                // Accepts a typed height or a clicked point. Convert.ToDecimal throws for a boxed
                // PointF, which the inner catch then stores. Input that is neither also fails the
                // cast there and reaches the outer catch.
                try
                {
                    // 首先判断是否是浮点类型
                    float hei = (float)Convert.ToDecimal(data);
                    // Convert.ToDecimal turns null into 0, so null input is rejected here along
                    // with zero and negative heights.
                    if (hei <= 0)
                    {
                        _undoOne();
                        _canNextStep = false;
                    }
                    else
                    {
                        // A typed height becomes a point straight below the center. Example:
                        // center (200,200) and 60 give (200,260), so off = 60 in later steps.
                        this._pointMoon1.X = this._pointCenter.X;
                        this._pointMoon1.Y = this._pointCenter.Y + hei;
                    }
                }
                catch
                {
                    // 存储
                    _pointMoon1 = (PointF)data;
                }
            }
            catch
            {
                _undoOne();
                _canNextStep = false;
            }
        }

        /// <summary>
        /// 绘制月牙步骤3：选择调整点2
        /// </summary>
        /// <param name="data">鼠标选择的长度或者调整点2</param>
        void DrawMoonPoint2(object data)
        {
            try
            {
                // Uses the same number-or-point rule for the first arc's width.
                try
                {
                    // 首先判断是否是浮点类型
                    float wid = (float)Convert.ToDecimal(data);
                    if (wid <= 0)
                    {
                        _undoOne();
                        _canNextStep = false;
                    }
                    else
                    {
                        // A typed width is always positive here, so the point lies right of the
                        // center and steps 3 and 4 draw the first arc on the right side.
                        this._pointMoon2.X = this._pointCenter.X + wid;
                        this._pointMoon2.Y = this._pointCenter.Y;
                    }
                }
                catch
                {
                    // 存储
                    _pointMoon2 = (PointF)data;
                }
            }
            catch
            {
                _undoOne();
                _canNextStep = false;
            }
        }


        /// <summary>
        /// 绘制月牙步骤4：选择调整点3
        /// </summary>
        /// <param name="data">调整点3</param>
        void DrawMoonPoint3(object data)
        {
            // Only a clicked point is accepted. Its X sets both the half-width and the side of the
            // second arc in step 4.
            try
            {
                // 存储
                _pointMoon3 = (PointF)data;
            }
            catch
            {
                _undoOne();
                _canNextStep = false;
            }
        }
    }
}
