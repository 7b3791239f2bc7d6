/*
 * Lets the user build a heart outline in five input steps and shows a live preview while the
 * pointer moves. GetSteps, GetAnnounceText and GetReturnType hand out parallel lists: five step
 * handlers, six prompts, and five expected input types closed by null. Each handler stores one
 * point in a field. DrawNow(n, pointer) clears _path and _decoratePath and rebuilds them from the
 * fields filled so far plus the live pointer, so case n reads only values set by the first n
 * handlers. A handler that cannot use its input calls the undo delegate and clears _canNextStep,
 * and the next DrawNow call sets it back to true.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BeldeMex.Drawing.Operation.CustomConcept
{
    /// <summary>
    /// 绘制自定义心形
    /// </summary>
    class CustomDrawHeart : ICustomDraw
    {
        //********************************** 所需要的参数 ***************************************//

        //显示正在绘制的参数
        GraphicsPath _path;
        //显示特征的参数
        GraphicsPath _decoratePath;
        //只读属性该操作的名称
        const string MY_NAME = "Heart";
        //是否按下了特殊键
        bool _specialKeyPress;
        //心形的顶点
        PointF _pointHeart1 = PointF.Empty;
        //心形的半宽
        PointF _pointHeart2 = PointF.Empty;
        //心形的半高
        PointF _pointHeart3 = PointF.Empty;
        //心形的端点
        PointF _pointHeart4 = PointF.Empty;
        //中心点
        PointF _pointHeartCenter = PointF.Empty;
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
        /// 新建心形操作类
        /// </summary>
        public CustomDrawHeart()
        {
            // Both paths are created once and reused for the life of the object. DrawNow resets
            // and refills these same instances rather than replacing them, so the objects returned
            // by GetPath and GetDecoratePath keep showing the latest preview.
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
            // Every step handler invokes this delegate when it rejects its input, so it must be
            // set before any handler can receive input it refuses.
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
            // Returns the live object that DrawNow clears and refills on each call, not a snapshot
            // of the current outline.
            return _path;
        }

        /// <summary>
        /// 获取当前绘图的装饰路径
        /// </summary>
        /// <returns>装饰路径</returns>
        public GraphicsPath GetDecoratePath()
        {
            // Only cases 1 and 2 of DrawNow add guide lines here; from step 3 on it stays empty
            // after the reset at the top of DrawNow.
            return _decoratePath;
        }

        /// <summary>
        /// 获取该操作开始的一个流程是否已经进行
        /// </summary>
        /// <returns>True：经开始过了；False：还没有开始</returns>
        public bool GetStartOper()
        {
            // Starts true and turns false once DrawNow draws step 5, the finished heart; nothing
            // in this class sets it back to true.
            return _startOper;
        }

        /// <summary>
        /// 获取当前用户是否需要动态绘制
        /// </summary>
        /// <returns>值</returns>
        public bool GetCanDynaDraw()
        {
            // Set on every DrawNow call: true for steps 1 to 5, false for any other step number,
            // including 0.
            return _canDynaDraw;
        }

        /// <summary>
        /// 获取当前用户是否可以进入下一步流程
        /// </summary>
        /// <returns>值</returns>
        public bool GetCanNextStep()
        {
            // False only after a handler has rejected its input; the next DrawNow call resets it
            // to true before drawing.
            return _canNextStep;
        }

        /// <summary>
        /// 获取当前绘图是否利用其他键盘按钮
        /// </summary>
        /// <returns>值</returns>
        public bool GetIfUseOtherKeys()
        {
            // Returns false in every state of this class.
            return false;
        }

        /// <summary>
        /// 设置当前绘图的键盘按键值
        /// </summary>
        /// <param name="keyCode">键盘按键值</param>
        public void SetKeyCode(Keys keyCode)
        {
        }

        /// <summary>
        /// 获取当前操作是否需要删除之前绘制的路径
        /// </summary>
        /// <returns></returns>
        public bool GetIfDeletePath()
        {
            // DrawNow sets this to false on every call, before the step switch.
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
            //中心点
            moveList.Add(new NextStepHandle(DrawHeartPoint1));
            //宽度
            moveList.Add(new NextStepHandle(DrawHeartPoint2));
            //顶点
            moveList.Add(new NextStepHandle(DrawHeartPoint3));
            //端点
            moveList.Add(new NextStepHandle(DrawHeartPoint4));
            //调整中心点
            moveList.Add(new NextStepHandle(DrawHeartCenter));
            // The order here is the input order: center, width, top point, bottom tip, then the
            // adjusted center. Entry i lines up with entry i of GetAnnounceText and GetReturnType.
            return moveList;
        }

        /// <summary>
        /// 获取自定义的多个绘制步骤中，每一个步骤的文本提示
        /// </summary>
        /// <returns>文本队列</returns>
        public List<string> GetAnnounceText()
        {
            // Six prompts for five steps; the last entry follows the final handler.
            List<string> strList = new List<string>();
            strList.Add("请选择中心" + ':');
            strList.Add("请选择宽度" + ':');
            strList.Add("请选择心顶点" + ':');
            strList.Add("请选择心端点" + ':');
            strList.Add("对中心进行调整" + ':');
            strList.Add("完成");
            return strList;
        }

        /// <summary>
        /// 获取自定义的多个绘制步骤中，每一个的返回值类型
        /// </summary>
        /// <returns>返回值类型，类型队列，注意，最后一个绘制流程的返回值类型必须是NULL</returns>
        public List<Type> GetReturnType()
        {
            // Every step is declared as PointF, although DrawHeartPoint2 and DrawHeartPoint3 also
            // accept a number and turn it into a point themselves.
            List<Type> typeList = new List<Type>();
            //中心点
            typeList.Add(typeof(PointF));
            //宽度
            typeList.Add(typeof(PointF));
            //顶点
            typeList.Add(typeof(PointF));
            //端点
            typeList.Add(typeof(PointF));
            //调整中心点
            typeList.Add(typeof(PointF));
            //结尾
            typeList.Add(null);
            // The closing null makes this list one entry longer than the handler list from
            // GetSteps.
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
                // Only the center is known here. The guide is a horizontal line centered on it,
                // reaching as far to each side as the pointer is from the center in X. Example:
                // center (100,100) and pointer (130,70) give a line from (70,100) to (130,100).
                case 1: //第一步
                    float odd1 = Math.Abs(pointNow.X - this._pointHeart1.X);
                    _decoratePath.AddLine(new PointF(this._pointHeart1.X - odd1, this._pointHeart1.Y), new PointF(this._pointHeart1.X + odd1, this._pointHeart1.Y));
                    this._canDynaDraw = true;
                    break;
                case 2: //第二步
                    // wid2 is the fixed half-width taken from the stored width point. The pointer
                    // supplies hei2, the height of the top lobes above the center, and right2,
                    // their sideways offset from it.
                    float wid2 = Math.Abs(this._pointHeart2.X - this._pointHeart1.X);
                    float hei2 = Math.Abs(this._pointHeart1.Y - pointNow.Y);
                    float right2 = Math.Abs(this._pointHeart1.X - pointNow.X);
                    //绘制装饰线
                    _decoratePath.AddLine(new PointF(this._pointHeart1.X - wid2, this._pointHeart1.Y), new PointF(this._pointHeart1.X + wid2, this._pointHeart1.Y));
                    // Starting a new figure keeps each guide line separate; without it
                    // GraphicsPath would join the end of the previous line to the start of the
                    // next one with a connecting segment.
                    _decoratePath.StartFigure();
                    _decoratePath.AddLine(new PointF(this._pointHeart1.X - right2, this._pointHeart1.Y), new PointF(this._pointHeart1.X - right2, this._pointHeart1.Y - hei2));
                    _decoratePath.StartFigure();
                    _decoratePath.AddLine(new PointF(this._pointHeart1.X + right2, this._pointHeart1.Y), new PointF(this._pointHeart1.X + right2, this._pointHeart1.Y - hei2));
                    //绘制心实际路径
                    PointF[] pointList = new PointF[4];
                    // Each half is a cardinal spline that runs from the center up to a top lobe,
                    // out to the half-width on the center's row, and down to a tip wid2 below the
                    // center. Example: center (100,100), width point (140,100) and pointer
                    // (120,60) give wid2 = 40, hei2 = 40 and right2 = 20. The left half then runs
                    // (100,100), (80,60), (60,100), (100,140), and the right half runs (100,140),
                    // (140,100), (120,60), (100,100).
                    pointList[0] = this._pointHeart1;
                    pointList[1] = new PointF(this._pointHeart1.X - right2, this._pointHeart1.Y - hei2);
                    pointList[2] = new PointF(this._pointHeart1.X - wid2, this._pointHeart1.Y);
                    pointList[3] = new PointF(this._pointHeart1.X, this._pointHeart1.Y + wid2);
                    _path.AddCurve(pointList);
                    // The right half is a separate open figure that starts at the tip where the
                    // left half ends, so the two curves meet without being chained into one
                    // figure.
                    _path.StartFigure();
                    pointList[0] = new PointF(this._pointHeart1.X, this._pointHeart1.Y + wid2);
                    pointList[1] = new PointF(this._pointHeart1.X + wid2, this._pointHeart1.Y);
                    pointList[2] = new PointF(this._pointHeart1.X + right2, this._pointHeart1.Y - hei2);
                    pointList[3] = this._pointHeart1;
                    _path.AddCurve(pointList);
                    this._canDynaDraw = true;
                    break;
                case 3: //第三步
                    // Half-width, lobe height and lobe offset now come from stored points. Only
                    // right33, the depth of the bottom tip below the center, follows the pointer's
                    // Y.
                    float wid3 = Math.Abs(this._pointHeart1.X - this._pointHeart2.X);
                    float hei3 = Math.Abs(this._pointHeart3.Y - this._pointHeart1.Y);
                    float right3 = Math.Abs(this._pointHeart3.X - this._pointHeart1.X);
                    float right33 = Math.Abs(pointNow.Y - this._pointHeart1.Y);
                    //绘制心实际路径
                    pointList = new PointF[4];
                    pointList[0] = this._pointHeart1;
                    pointList[1] = new PointF(this._pointHeart1.X - right3, this._pointHeart1.Y - hei3);
                    pointList[2] = new PointF(this._pointHeart1.X - wid3, this._pointHeart1.Y);
                    pointList[3] = new PointF(this._pointHeart1.X, this._pointHeart1.Y + right33);
                    _path.AddCurve(pointList);
                    _path.StartFigure();
                    pointList[0] = new PointF(this._pointHeart1.X, this._pointHeart1.Y + right33);
                    pointList[1] = new PointF(this._pointHeart1.X + wid3, this._pointHeart1.Y);
                    pointList[2] = new PointF(this._pointHeart1.X + right3, this._pointHeart1.Y - hei3);
                    pointList[3] = this._pointHeart1;
                    _path.AddCurve(pointList);
                    this._canDynaDraw = true;
                    break;
                case 4: //第四步
                    // The bottom tip is now fixed by the stored end point at hei44 below the
                    // center. The pointer's Y moves the top meeting point of the two halves, while
                    // its X stays on the center's column.
                    float wid4 = Math.Abs(this._pointHeart1.X - this._pointHeart2.X);
                    float hei4 = Math.Abs(this._pointHeart3.Y - this._pointHeart1.Y);
                    float right4 = Math.Abs(this._pointHeart3.X - this._pointHeart1.X);
                    float hei44 = Math.Abs(this._pointHeart4.Y - this._pointHeart1.Y);
                    //绘制心实际路径
                    pointList = new PointF[4];
                    // Both curves start or end at this moved meeting point, so they stay joined at
                    // the top however far the pointer is from the center.
                    pointList[0] = new PointF(this._pointHeart1.X, pointNow.Y);
                    pointList[1] = new PointF(this._pointHeart1.X - right4, this._pointHeart1.Y - hei4);
                    pointList[2] = new PointF(this._pointHeart1.X - wid4, this._pointHeart1.Y);
                    pointList[3] = new PointF(this._pointHeart1.X, this._pointHeart1.Y + hei44);
                    _path.AddCurve(pointList);
                    _path.StartFigure();
                    pointList[0] = new PointF(this._pointHeart1.X, this._pointHeart1.Y + hei44);
                    pointList[1] = new PointF(this._pointHeart1.X + wid4, this._pointHeart1.Y);
                    pointList[2] = new PointF(this._pointHeart1.X + right4, this._pointHeart1.Y - hei4);
                    pointList[3] = new PointF(this._pointHeart1.X, pointNow.Y);
                    _path.AddCurve(pointList);
                    this._canDynaDraw = true;
                    break;
                case 5: //第五步
                    // Same outline as step 4, but the top meeting point takes its Y from the
                    // stored adjusted center instead of the pointer, so the shape no longer
                    // follows the pointer.
                    float wid5 = Math.Abs(this._pointHeart1.X - this._pointHeart2.X);
                    float hei5 = Math.Abs(this._pointHeart3.Y - this._pointHeart1.Y);
                    float right5 = Math.Abs(this._pointHeart3.X - this._pointHeart1.X);
                    float hei55 = Math.Abs(this._pointHeart4.Y - this._pointHeart1.Y);
                    //绘制心实际路径
                    pointList = new PointF[4];
                    pointList[0] = new PointF(this._pointHeart1.X, this._pointHeartCenter.Y);
                    pointList[1] = new PointF(this._pointHeart1.X - right5, this._pointHeart1.Y - hei5);
                    pointList[2] = new PointF(this._pointHeart1.X - wid5, this._pointHeart1.Y);
                    pointList[3] = new PointF(this._pointHeart1.X, this._pointHeart1.Y + hei55);
                    _path.AddCurve(pointList);
                    _path.StartFigure();
                    pointList[0] = new PointF(this._pointHeart1.X, this._pointHeart1.Y + hei55);
                    pointList[1] = new PointF(this._pointHeart1.X + wid5, this._pointHeart1.Y);
                    pointList[2] = new PointF(this._pointHeart1.X + right5, this._pointHeart1.Y - hei5);
                    pointList[3] = new PointF(this._pointHeart1.X, this._pointHeartCenter.Y);
                    _path.AddCurve(pointList);
                    // Drawing the final shape is the only place where _startOper becomes false.
                    this._startOper = false;
                    this._canDynaDraw = true;
                    break;
                // Any other step number leaves both paths empty after the resets above and
                // switches dynamic drawing off.
                default: //其余的
                    this._canDynaDraw = false;
                    break;
            }
        }

        //**********************************************************************************//
        // 下面几个方法负责存储绘制过程中得到的值
        /// <summary>
        /// 绘制心形步骤1：选择第一个中心点
        /// </summary>
        /// <param name="data">鼠标选择的中心点</param>
        void DrawHeartPoint1(object data)
        {
            // Takes the click as the heart center. Anything that is not a boxed PointF, null
            // included, fails the unboxing cast, so the step is undone and progress is blocked.
            try
            {
                // 存储
                this._pointHeart1 = (PointF)data;
            }
            catch
            {
                _undoOne();
                _canNextStep = false;
            }
        }

        /// <summary>
        /// 绘制心形步骤2：选择宽度
        /// </summary>
        /// <param name="data">宽度或者鼠标上的点</param>
        void DrawHeartPoint2(object data)
        {
            try
            {
                // Accepts either a typed length or a clicked point. Convert.ToDecimal succeeds for
                // numbers and numeric strings but throws for a boxed PointF, which sends it to the
                // inner catch to be stored. Input that is neither also fails the PointF cast there
                // and lands in the outer catch.
                try
                {
                    // 首先判断是否是浮点类型
                    float wid = (float)Convert.ToDecimal(data);
                    // Convert.ToDecimal turns null into 0, so null input is rejected here along
                    // with zero and negative lengths.
                    if (wid <= 0)
                    {
                        _undoOne();
                        _canNextStep = false;
                    }
                    else
                    {
                        // A typed length becomes a point to the right of the center on the same
                        // row. Example: center (100,100) and 40 give (140,100).
                        this._pointHeart2.X = this._pointHeart1.X + wid;
                        this._pointHeart2.Y = this._pointHeart1.Y;
                    }
                }
                catch
                {
                    // 存储
                    this._pointHeart2 = (PointF)data;
                }
            }
            catch
            {
                _undoOne();
                _canNextStep = false;
            }
        }

        /// <summary>
        /// 绘制心形步骤3：选择心顶点
        /// </summary>
        /// <param name="data">宽度或者鼠标上的点</param>
        void DrawHeartPoint3(object data)
        {
            try
            {
                // Uses the same number-or-point rule as DrawHeartPoint2. A typed value puts the
                // point on the center's row, so the lobe height that DrawNow derives from this
                // point's Y is 0.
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
                        // Example: center (100,100) and a typed 25 give (125,100).
                        this._pointHeart3.X = this._pointHeart1.X + wid;
                        this._pointHeart3.Y = this._pointHeart1.Y;
                    }
                }
                catch
                {
                    // 存储
                    this._pointHeart3 = (PointF)data;
                }
            }
            catch
            {
                _undoOne();
                _canNextStep = false;
            }
        }

        /// <summary>
        /// 绘制心形步骤4：选择心端点
        /// </summary>
        /// <param name="data">鼠标上的点</param>
        void DrawHeartPoint4(object data)
        {
            // Only a clicked point is accepted for the bottom tip. Its Y sets the tip depth that
            // steps 4 and 5 of DrawNow use.
            try
            {
                // 存储
                this._pointHeart4 = (PointF)data;
            }
            catch
            {
                _undoOne();
                _canNextStep = false;
            }
        }

        /// <summary>
        /// 绘制心形步骤5：选择心形的中心
        /// </summary>
        /// <param name="data">鼠标上的点</param>
        void DrawHeartCenter(object data)
        {
            // DrawNow reads only the Y of this point, as the height where the two halves meet in
            // step 5.
            try
            {
                // 存储
                this._pointHeartCenter = (PointF)data;
            }
            catch
            {
                _undoOne();
                _canNextStep = false;
            }
        }
    }
}
