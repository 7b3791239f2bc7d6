/*
 * Lets the user draw a star polygon with a chosen number of points in five input steps: point
 * count, center, first radius point, a point that fixes one tip's direction, and a second radius
 * point. GetSteps, GetAnnounceText and GetReturnType return matching lists, with the count typed
 * as int, the rest as PointF, and a closing null. Each handler stores one value. DrawNow(n,
 * pointer) resets both paths and redraws guides or a preview from the stored values plus the live
 * pointer. For steps 3 to 5 it calls DrawNow_Star, which uses GeometryTool to place one ring of
 * points on each radius and joins them alternately into a single polygon.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BeldeMex.Mathematics;

namespace BeldeMex.Drawing.Operation.CustomConcept
{
    /// <summary>
    /// 绘制自定义星形
    /// </summary>
    class CustomDrawStar : ICustomDraw
    {
        //********************************** 所需要的参数 ***************************************//

        //显示正在绘制的参数
        GraphicsPath _path;
        //显示特征的参数
        GraphicsPath _decoratePath;
        //只读属性该操作的名称
        const string MY_NAME = "Star";
        //是否按下了特殊键
        bool _specialKeyPress;
        //角的个数
        int _starNum = 5;
        //星形中心
        PointF _pointStarCenter = PointF.Empty;
        //第一个半径上的点
        PointF _pointStarPoint1 = PointF.Empty;
        //起始角所在的点
        PointF _pointStarPoint2 = PointF.Empty;
        //第二个半径上的点
        PointF _pointStarPoint3 = PointF.Empty;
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
        /// 新建星形绘图的构造函数
        /// </summary>
        public CustomDrawStar()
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
            // True until DrawNow draws step 5, the finished star; nothing in this class sets it
            // back to true.
            return _startOper;
        }

        /// <summary>
        /// 获取当前用户是否需要动态绘制
        /// </summary>
        /// <returns>值</returns>
        public bool GetCanDynaDraw()
        {
            return _canDynaDraw;
        }

        /// <summary>
        /// 获取当前用户是否可以进入下一步流程
        /// </summary>
        /// <returns>值</returns>
        public bool GetCanNextStep()
        {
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
        }

        /// <summary>
        /// 获取当前操作是否需要删除之前绘制的路径
        /// </summary>
        /// <returns></returns>
        public bool GetIfDeletePath()
        {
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
            //角数
            moveList.Add(new NextStepHandle(DrawStarNum));
            //中心点
            moveList.Add(new NextStepHandle(DrawStarCenter));
            //第一个半径
            moveList.Add(new NextStepHandle(DrawStarPoint1));
            //起始点
            moveList.Add(new NextStepHandle(DrawStarPoint2));
            //第二个半径
            moveList.Add(new NextStepHandle(DrawStarPoint3));
            // Input order: count, center, first radius point, start point, second radius point.
            // Entry i matches the same entry in GetAnnounceText and GetReturnType.
            return moveList;
        }

        /// <summary>
        /// 获取自定义的多个绘制步骤中，每一个步骤的文本提示
        /// </summary>
        /// <returns>文本队列</returns>
        public List<string> GetAnnounceText()
        {
            List<string> strList = new List<string>();
            // The point-count prompt states the minimum of 5 that DrawStarNum enforces.
            strList.Add("请输入角的个数（>=5）" + ':');
            // The five input prompts follow the handler order; the sixth entry follows the final
            // handler.
            strList.Add("请选择圆心" + ':');
            strList.Add("请选择半径1" + ':');
            strList.Add("请选择起始点" + ':');
            strList.Add("请选择半径2" + ':');
            strList.Add("完成");
            return strList;
        }

        /// <summary>
        /// 获取自定义的多个绘制步骤中，每一个的返回值类型
        /// </summary>
        /// <returns>返回值类型，类型队列，注意，最后一个绘制流程的返回值类型必须是NULL</returns>
        public List<Type> GetReturnType()
        {
            // The count step is declared as int, and DrawStarNum converts it with Convert.ToInt32.
            List<Type> typeList = new List<Type>();
            //角数
            typeList.Add(typeof(int));
            //中心点
            typeList.Add(typeof(PointF));
            //第一个半径
            typeList.Add(typeof(PointF));
            //起始点
            typeList.Add(typeof(PointF));
            //第二个半径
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
                // The count is typed rather than pointed, so there is nothing to preview and
                // dynamic drawing is off.
                case 1: //第一步
                    this._canDynaDraw = false;
                    break;
                case 2: //第二步
                    // Only the center is known here. The guide is a circle through the pointer,
                    // and a zero distance is skipped so no circle of size 0 is added.
                    float rad = GeometryTool.TwoPointDistance(pointNow, this._pointStarCenter);
                    if (rad > 0)
                    {
                        _decoratePath.AddEllipse(this._pointStarCenter.X - rad, this._pointStarCenter.Y - rad, rad * 2, rad * 2);
                    }
                    this._canDynaDraw = true;
                    break;
                case 3: //第三步
                    // The pointer fixes the direction of one tip on the first radius. Until a
                    // second radius is chosen, the point GeometryTool.CenterPoint returns for the
                    // center and the first radius point is used as the second radius point.
                    PointF pointR2 = GeometryTool.CenterPoint(this._pointStarCenter, this._pointStarPoint1);
                    DrawNow_Star(pointNow, this._pointStarPoint1, pointR2);
                    this._canDynaDraw = true;
                    break;
                case 4: //第四步
                    // The tip direction now comes from the stored start point. The pointer sets
                    // the second radius, shown also as a guide circle through it.
                    float rad2 = GeometryTool.TwoPointDistance(pointNow, this._pointStarCenter);
                    if (rad2 > 0)
                    {
                        _decoratePath.AddEllipse(this._pointStarCenter.X - rad2, this._pointStarCenter.Y - rad2, rad2 * 2, rad2 * 2);
                    }
                    DrawNow_Star(this._pointStarPoint2, this._pointStarPoint1, pointNow);
                    this._canDynaDraw = true;
                    break;
                case 5: //第五步
                    // Every input is stored by now, so the finished star is drawn without the
                    // pointer; this is the only place _startOper becomes false.
                    DrawNow_Star(this._pointStarPoint2, this._pointStarPoint1, this._pointStarPoint3);
                    this._canDynaDraw = true;
                    this._startOper = false;
                    break;
                // Any other step number leaves both paths empty and turns dynamic drawing off.
                default: //其余的
                    this._canDynaDraw = false;
                    break;
            }
        }

        /// <summary>
        /// 实时绘制星形
        /// </summary>
        /// <param name="pointAt">角度位于该点</param>
        /// <param name="pointR1">第一个半径</param>
        /// <param name="pointR2">第二个半径</param>
        void DrawNow_Star(PointF pointAt, PointF pointR1, PointF pointR2)
        {
            //计算起始角（点），保证某一个角必定位于pointAt
            float startAngle = GeometryTool.CalPosAngle(GeometryTool.LineSlope(this._pointStarCenter, pointAt));
            // The slope-based angle cannot tell opposite directions apart and points below the
            // centre in screen coordinates, so a point above it has its angle turned by 180 degrees.
            if (pointAt.Y < this._pointStarCenter.Y)
            {
                // Example: a slope-based angle of 60 for a point above the center becomes 240.
                startAngle = 180 + startAngle;
            }
            //角2计算，因为是星形，所以角2 = (角1 + 360/(2*角数))
            float startAngle2 = startAngle + 360f / (2 * _starNum);
            //角1到角2的角度是
            float step = 360 / (float)_starNum;
            //所有角1和角2的点
            PointF[] pointStarList1 = new PointF[_starNum];
            // Two rings of _starNum points each. With 5 points, step is 72 and the second ring
            // sits 36 degrees further on. A start angle of 90 then puts the first ring at 90, 162,
            // 234, 306 and 18 (378 mod 360), and the second ring at 126, 198, 270, 342 and 54.
            PointF[] pointStarList2 = new PointF[_starNum];
            //获取半径
            float rad = GeometryTool.TwoPointDistance(_pointStarCenter, pointR1);
            // pointR2 differs by step: it is the derived point in step 3, the pointer in step 4,
            // and the stored second radius point in step 5.
            float rad2 = GeometryTool.TwoPointDistance(_pointStarCenter, pointR2);
            //循环创建第一个半径上的点
            for (int i = 0; i < _starNum; i++)
            {
                //获取当前角
                float angle = (startAngle + step * i) % 360;
                //判断具体角的斜率
                float slope = GeometryTool.CalPosSlope(angle);
                //获取该角的方向线的截距
                float intercept = GeometryTool.CalLineStep(slope, this._pointStarCenter);
                // When CalLineStep returns an infinite intercept, the center's X is passed in its
                // place to the intersection call.
                if (float.IsInfinity(intercept))
                {
                    intercept = this._pointStarCenter.X;
                }
                //计算交点
                PointF[] pointCheck;
                pointCheck = GeometryTool.IntersectInLineAndRound(slope, intercept, rad, this._pointStarCenter);
                // If no intersection comes back, the method returns before AddPolygon. _path then
                // stays empty after the reset in DrawNow, and nothing is shown for this pointer
                // position.
                if (pointCheck == null)
                {
                    return;
                }
                //保存起始点
                if (angle > 180)
                {
                    // A line through the center meets the circle twice, and the code reads both
                    // entries; the angle decides which one to keep. With Y growing downward,
                    // angles above 180 point up, so the intersection above the center is kept.
                    if (pointCheck[0].Y < this._pointStarCenter.Y)
                    {
                        pointStarList1[i] = pointCheck[0];
                    }
                    else
                    {
                        pointStarList1[i] = pointCheck[1];
                    }
                }
                else if (angle == 180)
                {
                    // At exactly 180 the direction points left, so the intersection left of the
                    // center is kept.
                    if (pointCheck[0].X > this._pointStarCenter.X)
                    {
                        pointStarList1[i] = pointCheck[1];
                    }
                    else
                    {
                        pointStarList1[i] = pointCheck[0];
                    }
                }
                else if (angle == 0)
                {
                    // At exactly 0 the direction points right, so the intersection right of the
                    // center is kept.
                    if (pointCheck[0].X > this._pointStarCenter.X)
                    {
                        pointStarList1[i] = pointCheck[0];
                    }
                    else
                    {
                        pointStarList1[i] = pointCheck[1];
                    }
                }
                else
                {
                    // Angles between 0 and 180 point downward, so the intersection that is not
                    // above the center is kept.
                    if (pointCheck[0].Y < this._pointStarCenter.Y)
                    {
                        pointStarList1[i] = pointCheck[1];
                    }
                    else
                    {
                        pointStarList1[i] = pointCheck[0];
                    }
                }
            }
            //循环创建第二个半径上的点
            for (int i = 0; i < _starNum; i++)
            {
                //获取当前角
                float angle = (startAngle2 + step * i) % 360;
                //判断具体角的斜率
                float slope = GeometryTool.CalPosSlope(angle);
                //获取该角的方向线的截距
                float intercept = GeometryTool.CalLineStep(slope, this._pointStarCenter);
                // The second ring repeats the first loop's rules, only with the half-step offset
                // angles and the radius rad2.
                if (float.IsInfinity(intercept))
                {
                    intercept = this._pointStarCenter.X;
                }
                //计算交点
                PointF[] pointCheck;
                // The same side rules as the first loop pick one of the two intersections with the
                // second circle.
                pointCheck = GeometryTool.IntersectInLineAndRound(slope, intercept, rad2, this._pointStarCenter);
                if (pointCheck == null)
                {
                    // Same early exit as the first ring: _path is left empty.
                    return;
                }
                //保存起始点
                if (angle > 180)
                {
                    if (pointCheck[0].Y < this._pointStarCenter.Y)
                    {
                        pointStarList2[i] = pointCheck[0];
                    }
                    else
                    {
                        pointStarList2[i] = pointCheck[1];
                    }
                }
                else if (angle == 180)
                {
                    if (pointCheck[0].X > this._pointStarCenter.X)
                    {
                        pointStarList2[i] = pointCheck[1];
                    }
                    else
                    {
                        pointStarList2[i] = pointCheck[0];
                    }
                }
                else if (angle == 0)
                {
                    if (pointCheck[0].X > this._pointStarCenter.X)
                    {
                        pointStarList2[i] = pointCheck[0];
                    }
                    else
                    {
                        pointStarList2[i] = pointCheck[1];
                    }
                }
                else
                {
                    if (pointCheck[0].Y < this._pointStarCenter.Y)
                    {
                        pointStarList2[i] = pointCheck[1];
                    }
                    else
                    {
                        pointStarList2[i] = pointCheck[0];
                    }
                }
            }
            //绘图多边
            List<PointF> listPoint = new List<PointF>();
            // Points from the two rings alternate, giving 2 × _starNum vertices; 5 points give 10.
            // AddPolygon closes the outline back to the first point of the first ring.
            for (int i = 0; i < _starNum; i++)
            {
                listPoint.Add(pointStarList1[i]);
                listPoint.Add(pointStarList2[i]);
            }
            _path.AddPolygon(listPoint.ToArray());
        }

        //**********************************************************************************//
        // 下面几个方法负责存储绘制过程中得到的值
        /// <summary>
        /// 绘制星形步骤1：选择个数
        /// </summary>
        /// <param name="data">数据</param>
        void DrawStarNum(object data)
        {
            try
            {
                // Convert.ToInt32 rounds a fractional number to the nearest integer with ties to
                // even, so a boxed 7.6 becomes 8. A non-numeric string throws and is undone in the
                // catch, leaving the previous count in place.
                this._starNum = Convert.ToInt32(data);
                // Counts below 5 are reset to 5 and the step is undone. Null converts to 0 and
                // takes this path too. Because _starNum starts at 5 and every assignment passes
                // this check, it stays at least 5, so DrawNow_Star never divides by zero or builds
                // empty arrays. Example: input 3 leaves the count at 5.
                if (this._starNum < 5)
                {
                    this._starNum = 5;
                    _undoOne();
                    _canNextStep = false;
                }
            }
            catch
            {
                _undoOne();
                _canNextStep = false;
            }
        }

        /// <summary>
        /// 绘制星形步骤2：选择星形中心
        /// </summary>
        /// <param name="data">鼠标上的点</param>
        void DrawStarCenter(object data)
        {
            try
            {
                // Anything other than a boxed PointF, null included, fails the unboxing cast, so
                // the step is undone and progress is blocked.
                this._pointStarCenter = (PointF)data;
            }
            catch
            {
                _undoOne();
                _canNextStep = false;
            }
        }

        /// <summary>
        /// 绘制星形步骤3：选择星形第一个半径
        /// </summary>
        /// <param name="data">鼠标上的点</param>
        void DrawStarPoint1(object data)
        {
            try
            {
                // The distance from this point to the center becomes the radius of the first ring,
                // the one that DrawNow_Star aims at the start direction.
                this._pointStarPoint1 = (PointF)data;
            }
            catch
            {
                _undoOne();
                _canNextStep = false;
            }
        }

        /// <summary>
        /// 绘制星形步骤4：选择星形起始点
        /// </summary>
        /// <param name="data">鼠标上的点</param>
        void DrawStarPoint2(object data)
        {
            try
            {
                // Only its direction from the center matters: DrawNow_Star places one point of the
                // first ring on the line from the center through it.
                this._pointStarPoint2 = (PointF)data;
            }
            catch
            {
                _undoOne();
                _canNextStep = false;
            }
        }

        /// <summary>
        /// 绘制星形步骤5：选择星形第二个半径
        /// </summary>
        /// <param name="data">鼠标上的点</param>
        void DrawStarPoint3(object data)
        {
            try
            {
                // The distance from this point to the center becomes the radius of the second
                // ring, whose points fall halfway between those of the first ring.
                this._pointStarPoint3 = (PointF)data;
            }
            catch
            {
                _undoOne();
                _canNextStep = false;
            }
        }
    }
}
