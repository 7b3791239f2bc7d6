#region 注释
/****
 * 文件名: StencilPlate.cs
 * 功能: 各种制图板
 * 说明: 所谓的制图板意思即我们日常所需要用的铅笔尺，而而这些铅笔尺具有很多形状如三角形，原型，矩形等。
 * 这个类型主要作为铅笔尺的一个基类，派生类主要要实现几个虚函数即可得到一种新的铅笔尺，可以叫做制图板。
 *  
 * 功能：为我们制图提供铅笔尺，更多定义
 *****/
#endregion
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using BeldeMex.Model;
using BeldeMex.Mathematics;
namespace BeldeMex.Drawing.Style
{
	/// <summary>
	/// 制图板的基类,抽象类,各种制图板必须从该类派生,该类主要定义了一些共用的变量，
	/// 以及一些可以重用的方法
	/// </summary>
	public abstract class StencilPlate
	{
		/// <summary>
		/// This pen is given to each stencil path that AddMember creates and is reapplied by
		/// ChangeStyle. Setting DrawPen alone doesn't reach paths already in the container.
		/// </summary>
		protected Pen _drawPen;		
		public Pen DrawPen
		{
			get{return _drawPen;}
			set{_drawPen = value;}
		}
		/// <summary>
		/// 虚函数，由具体的制图板派生类实现
		/// </summary>
		/// <returns></returns>
		public abstract string GetName();
        /// <summary>
        /// 虚函数，由具体的制图板派生类实现
        /// </summary>
        /// <param name="useObject"></param>
		public abstract void DrawStencil(DrawUseObjects useObject);
        /// <summary>
        /// 虚函数，由具体的制图板派生类实现
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public abstract Image GetExample(int width, int height);
        /// <summary>
        /// 制图板的风格发生了变化，没有从新得到制图板的图形
        /// </summary>
        public void ChangeStyle(DrawUseObjects useObject)
		{
			// Only paths flagged IfStencil get the current pen; other drawn paths keep theirs.
			for(int i = 0; i < useObject.Container.Paths.Count; i ++)
			{
				if(useObject.Container.Paths[i].IfStencil)
				{
					useObject.Container.Paths[i].Pen = _drawPen;
				}
			}
		}
        /// <summary>
        /// 清除当前选定的制图板
        /// </summary>
        public void ClearStencil(DrawUseObjects useObject)
		{
			// Stencil paths are collected first and removed afterwards, so the index loop isn't
			// disturbed by the list shrinking under it.
			List<PathMember> deletePath = new List<PathMember>();
			for(int i = 0; i < useObject.Container.Paths.Count; i ++)
			{
				if(useObject.Container.Paths[i].IfStencil)
				{
					deletePath.Add(useObject.Container.Paths[i]);
				}
			}
			for(int i = 0; i < deletePath.Count; i ++ )
			{
                // Removed entries get Key -1. The keys of the paths left behind are not renumbered
                // here.
                deletePath[i].Key = -1;
				useObject.Container.Paths.Remove(deletePath[i]);
			}
		}
         
        /// <summary>
        /// 将指定的图形元素添加到队列中
        /// </summary>
        /// <param name="path"></param>
		protected void AddMember(DrawUseObjects useObject,GraphicsPath path)
		{
			PathMember pathMember = new PathMember();
			// The key is the count before Add, so it equals the new entry's index. The path is
			// stored by reference, not cloned, and is flagged so that ChangeStyle and ClearStencil
			// can find it.
			pathMember.Key = useObject.Container.Paths.Count;
			pathMember.Path = path;
			pathMember.Pen = _drawPen;
			pathMember.IfStencil = true;
			useObject.Container.Paths.Add(pathMember);
		}
        /// <summary>
        /// 制图板的对称变换
        /// </summary>
        /// <param name="path"></param>
        /// <param name="pointMirror1"></param>
        /// <param name="pointMirror2"></param>
        /// <returns></returns>
		protected GraphicsPath MirrorPath(GraphicsPath path,PointF pointMirror1,PointF pointMirror2)
		{
			// For each point, the slope and step of the mirror line and of a perpendicular through
			// the point are computed. Their intersection and the point itself then go to
			// SymmetryPoint. The point types are copied, so the mirrored path keeps the same
			// figure and curve structure.
			PointF[] points = new PointF[path.PointCount];
			byte[] types = new byte[path.PointCount];
			for(int i = 0; i < path.PointCount; i ++)
			{
				float linearslope = GeometryTool.LineSlope(pointMirror1,pointMirror2);
				float linearDistance = GeometryTool.CalLineStep(linearslope,pointMirror1);

				// When the mirror line's slope is infinite, its step is replaced by
				// pointMirror1.X.
				if(float.IsInfinity(linearslope))
				{
					linearDistance = pointMirror1.X;
				}
				PointF pointTemp = path.PathPoints[i];
				float verticalslope = GeometryTool.UprightnessSlope(pointMirror1,pointMirror2);
				float verticalDistance= GeometryTool.CalLineStep(verticalslope,pointTemp);
				// Likewise, the perpendicular's step is replaced by the point's X when that step
				// comes out infinite.
				if(float.IsInfinity(verticalDistance))
				{
					verticalDistance = pointTemp.X;
				}
				PointF interset = GeometryTool.TwoLineIntersectPoint(linearslope,verticalslope,linearDistance,verticalDistance);
				points[i] = GeometryTool.SymmetryPoint(interset,pointTemp);
				types[i] = path.PathTypes[i];
			}

			GraphicsPath pathMirror = new GraphicsPath(points,types);
			return pathMirror;
		}
		protected PointF[] GetBoundPoints(float width,float height)
		{
			// The corners are in the order top-left, top-right, bottom-left, bottom-right, not
			// going around the rectangle: for 100 by 50 they are (0,0), (100,0), (0,50), (100,50).
			PointF[] points = new PointF[4];
			points[0].X = 0;points[0].Y = 0;
			points[1].X = width;points[1].Y = 0;
			points[2].X = 0;points[2].Y = height;
			points[3].X = width;points[3].Y = height;
			return points;
		}
		protected PointF GetCenterPoint(float width,float height)
		{
			PointF pointCenter = new PointF(width / 2f,height / 2f);
			return pointCenter;
		}
		protected PointF[,] GetSameSplitPointArray(float width,float height,int splitNum)
		{
			// This gives a splitNum by splitNum grid starting at the origin that never reaches the
			// far edges: width 90 and splitNum 3 give X values 0, 30 and 60. A splitNum of 0 gives
			// an empty array.
			float xStep = width / splitNum;
			float yStep = height / splitNum;
			PointF[,] points = new PointF[splitNum,splitNum];
			for(int i = 0; i < splitNum; i ++)
			{
				for(int j = 0;j < splitNum; j ++)
				{
					points[i,j].X = xStep * i;
					points[i,j].Y = yStep * j;
				}
			}
			return points;
		}
    }
}
