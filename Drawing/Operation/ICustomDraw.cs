#region
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
#endregion

namespace BeldeMex.Drawing.Operation
{
    /// <summary>
    /// The lists from GetSteps, GetAnnounceText and GetReturnType are read together as one step
    /// sequence, and DrawNow is called with nowStep as the index into that sequence.
    /// </summary>
    public interface ICustomDraw
    {
        /// <summary>
        /// 自定义操作的名字
        /// </summary>
        string GetName();

        /// <summary>
        /// 是否是按下了事件的快捷键
        /// </summary>
        void SetSpecialKeyPress(bool value);

        /// <summary>
        /// 退回一步的方法
        /// </summary>
        void SetUndoHandle(UndoHandle undoMethod);

        /// <summary>
        /// 设置自定义操作中根据用户选择需要动态画的选择画笔
        /// 在利用自定义操作绘图之前先进行这一步设置
        /// </summary>
        void SetSelectPen(Pen selectPen);

        /// <summary>
        /// 获取自定义操作生成的路径
        /// </summary>
        GraphicsPath GetPath();

        /// <summary>
        /// 获取自定义操作生成的装饰路径
        /// </summary>
        GraphicsPath GetDecoratePath();

        /// <summary>
        /// 获取当前是不是开始的运算
        /// </summary>
        bool GetStartOper();

        /// <summary>
        /// 获取是否可以动态绘图
        /// </summary>
        bool GetCanDynaDraw();

        /// <summary>
        /// 是否可以进入下一步计算
        /// </summary>
        bool GetCanNextStep();

        /// <summary>
        /// 是否使用其他按键
        /// </summary>
        bool GetIfUseOtherKeys();

        /// <summary>
        /// 设置按下的键
        /// </summary>
        void SetKeyCode(Keys keyCode);

        /// <summary>
        /// 获取是否需要立即删除
        /// </summary>
        bool GetIfDeletePath();

        /// <summary>
        /// 获取步骤定义委托集合
        /// </summary>
        List<NextStepHandle> GetSteps();

        /// <summary>
        /// 获取步骤提示文本集合
        /// </summary>
        List<string> GetAnnounceText();

        /// <summary>
        /// 获取步骤返回值类型集合
        /// </summary>
        List<System.Type> GetReturnType();

        /// <summary>
        /// 方法描述：自定义操作，根据当前步骤进行下一步的操作
        /// </summary>
        /// <param name="nowStep">当前步骤</param>
        /// <param name="pointNow">测试数据点</param>
        void DrawNow(int nowStep, PointF pointNow);

    }



}
