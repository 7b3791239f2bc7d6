using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using BeldeMex.Mathematics;
using BeldeMex.Drawing;

namespace BeldeMex.Drawing.Operation.CustomConcept
{
	///<summary>
	///LineTest 的编绎级说明
	///</summary>
	internal class LineTest: ICustomDraw
	{
		private const string MY_NAME = "LineTest";
		private Boolean _startOper = true;
		private Boolean _canDynaDraw = false;
		private Boolean _canNextStep = true;
		private Boolean _specialKeyPress = false;
		private GraphicsPath _path;
		private GraphicsPath _decoratePath;
		private Boolean _ifDeletePath = false;
		private PointF _linePoint1 = PointF.Empty;
		private PointF _linePoint2 = PointF.Empty;

		private Pen _selectPen;
		private UndoHandle _undoOne;

		#region 构造函数
		public LineTest()
		{
			_path = new GraphicsPath();
			_decoratePath = new GraphicsPath();
		}
		#endregion

		#region ICustomDraw 成员
		public string GetName()
		{
			return MY_NAME;
		}

		public void SetSpecialKeyPress(Boolean value)
		{
			this._specialKeyPress = value;
		}

		/// <summary>
		/// 通过设置Undo委托，将来具体图符绘制时出现错误撤消时调用主程序中的特定的方法
		/// </summary>
		/// <param name="undoMethod"></param>
		public void SetUndoHandle(UndoHandle undoMethod)
		{
			this._undoOne = undoMethod;
		}

		/// <summary>
		/// 通过设置选中笔的形式，让多步绘图时中需要出现浮动图形时，使用选中笔绘制出来
		/// </summary>
		/// <param name="selectPen"></param>
		public void SetSelectPen(Pen selectPen)
		{
			this._selectPen = selectPen;
		}


		///<summary>
		///获得路径
		///</summary>
		public GraphicsPath GetPath()
		{
			return _path;
		}

		/// <summary>
		/// 获得装饰图形的路径
		/// 这种路径主要指那些约束向图形，参考线等图素
		/// 当使用不同的颜色绘制主路径时，这种路径总要用到黑色笔来绘制
		/// </summary>
		/// <returns></returns>
		public GraphicsPath GetDecoratePath()
		{
			return _decoratePath;
		}

		/// <summary>
		///获得或设置是否是第一次动作
		///外部程序影响
		///影响绘制中的选中状态决定绘制是否要放置点
		///</summary>
		public Boolean GetStartOper()
		{
			return _startOper;
		}

		///<summary>
		///获得或设置是否可以像动态线条一样绘制
		///</summary>
		public Boolean GetCanDynaDraw()
		{
			return _canDynaDraw;
		}

		///<summary>
		///获得或设置是否能进入下一步
		///</summary>
		public Boolean GetCanNextStep()
		{
			return _canNextStep;
		}

		///<summary>
		///获得或设置是否使用其它特殊的键
		///如果设置为true表示将使用如上下左右的键盘
		///设置为false，则表示不使用
		///</summary>
		public Boolean GetIfUseOtherKeys()
		{
			return false;
		}

		public void SetKeyCode(System.Windows.Forms.Keys keyCode)
		{

		}

		///<summary>
		///获得或设置是否要删除次路径
		///有时需要临时路径，当要删除临时路径时，可以设置它
		///</summary>
		public Boolean GetIfDeletePath()
		{
			return _ifDeletePath;
		}

		///<summary>
		///获得路径绘制各个步骤
		///</summary>
		public List<NextStepHandle> GetSteps()
		{
			List<NextStepHandle> list = new List<NextStepHandle>();
			// Order must match GetAnnounceText and GetReturnType, which carry one extra trailing
			// entry for the finished state.
			list.Add(new NextStepHandle(DrawLinePoint1));
			list.Add(new NextStepHandle(DrawLinePoint2));
			return list;
		}

		///<summary>
		///获得每步要输出的文本
		///放在状态栏中显示
		///</summary>
		public List<string> GetAnnounceText()
		{
			List<string> list = new List<string>();
			list.Add("请选择点1" + ':');
			list.Add("请选择点2" + ':');
			list.Add("完成");
			return list;
		}

		///<summary>
		///获得每步的要选择的点的类型
		///这里有两种可能：直线类
		///多边形类
		///</summary>
		public List<Type> GetReturnType()
		{
			List<Type> list = new List<Type>();
			list.Add(typeof(PointF));
			list.Add(typeof(PointF));
			// Null marks the final state where no further point is picked.
			list.Add(null);
			return list;
		}

		///<summary>
		///返回路径绘制的动态路径
		///</summary>
		public void DrawNow(Int32 nowStep, PointF pointNow)
		{
			// Each call rebuilds the preview from scratch, so the path only ever holds the current
			// segment; flags are re-armed here before a step handler can clear them.
			_path.Reset();
			_decoratePath.Reset();
			_canNextStep = true;
			_ifDeletePath = false;
			switch (nowStep)
			{
				case 1:
					DrawNow_Line_PointToPoint1(pointNow);
					break;
				case 2:
					DrawNow_Line_PointToPoint2(pointNow);
					break;
				default:
					_canDynaDraw = false;
					break;
			}
		}
		#endregion


		private void DrawNow_Line_PointToPoint1(PointF pointNow)
		{
			float disX = 0;
			float disY = 0;
			// Measured from the first point, so this preview is only meaningful once
			// DrawLinePoint1 has stored it; before that it is measured from the origin.
			disX = System.Math.Abs(pointNow.X - _linePoint1.X);
			disY = System.Math.Abs(pointNow.Y - _linePoint1.Y);
			if (this._specialKeyPress)
			{
				//在ShiftKey按动下
				if (System.Math.Abs(disX - disY) < 50)
				{
					//极平的对角线
					float dis_X = 0;
					float dis_Y = 0;
					if (pointNow.X < this._linePoint1.X)
					{
						dis_X = -((disX + disY) / 2);
					}
					else
					{
						dis_X = (disX + disY) / 2;
					}
					if (pointNow.Y < this._linePoint1.Y)
					{
						dis_Y = -((disX + disY) / 2);
					}
					else
					{
						dis_Y = (disX + disY) / 2;
					}
					_path.AddLine(_linePoint1.X, _linePoint1.Y,
									_linePoint1.X + dis_X,
									_linePoint1.Y + dis_Y);
				}
				else
				{
					// Outside the diagonal band the longer axis wins; a tie counts as vertical.
					if (disX > disY)
					{
						//平
						_path.AddLine(_linePoint1.X, _linePoint1.Y,
										pointNow.X,
										_linePoint1.Y);
					}
					else
					{
						//垂
						_path.AddLine(_linePoint1.X, _linePoint1.Y,
										_linePoint1.X,
										pointNow.Y);
					}
				}
			}
			else
			{
				//自由线
				_path.AddLine(_linePoint1, pointNow);
			}
			_canDynaDraw = true;
		}

		/// <summary>
		/// Builds the final segment from the two stored points, ignoring the pointer; with the
		/// modifier held it snaps as the preview does, to the diagonal near 45 degrees and else to
		/// horizontal or vertical.
		/// </summary>
		private void DrawNow_Line_PointToPoint2(PointF pointNow)
		{
			float disX = 0;
			float disY = 0;
			disX = System.Math.Abs(_linePoint2.X - _linePoint1.X);
			disY = System.Math.Abs(_linePoint2.Y - _linePoint1.Y);
			if (this._specialKeyPress)
			{
				//在ShiftKey按动下
				if (System.Math.Abs(disX - disY) < 50)
				{
					// The diagonal band is built by the preview's own rule.
					DrawNow_Line_PointToPoint1(_linePoint2);
				}
				else if (disX > disY)
				{
					//平
					_path.AddLine(_linePoint1.X, _linePoint1.Y,
									_linePoint2.X,
									_linePoint1.Y);
				}
				else
				{
					//垂
					_path.AddLine(_linePoint1.X, _linePoint1.Y,
									_linePoint1.X,
									_linePoint2.Y);

				}
			}
			else
			{
				//自由线
				_path.AddLine(_linePoint1, _linePoint2);
			}
			// Clearing this marks the first action as finished for the host.
			this._startOper = false;
			this._canDynaDraw = true;
		}

		/// <summary>
		/// Step callbacks run in the order returned by GetSteps; a non-PointF payload makes the
		/// cast throw, which rolls back one step through the undo delegate and blocks advancing.
		/// </summary>
		private void DrawLinePoint1(object data)
		{
			//物理上的实际结点
			try
			{
				_linePoint1 = (PointF)data;
			}
			catch
			{
				//撤消一步
				_undoOne();
				//不允许进入下一个动作
				_canNextStep = false;
			}
		}

		private void DrawLinePoint2(object data)
		{
			//物理上的实际结点
			try
			{
				_linePoint2 = (PointF)data;
			}
			catch
			{
				//撤消一步
				_undoOne();
				//不允许进入下一个动作
				_canNextStep = false;
			}
		}
	}
}
