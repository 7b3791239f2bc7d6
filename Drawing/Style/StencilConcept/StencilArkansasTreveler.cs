/*
 * Divides a rectangle into sixteen triangles and quadrilaterals, either as stencil paths for a
 * drawing container or as a preview bitmap. DrawStencil and GetExample both start from the four
 * corners, the four edge midpoints and the centre. They find two points, L1 and L2, on the line
 * from the top midpoint to the left midpoint, then derive six more points by mirroring across the
 * vertical centre line and through GeometryTool.SymmetryPoint about the centre. DrawStencil clears
 * the stencil and then appends each polygon to useObject.Container.Paths with the shared _drawPen.
 * GetExample strokes the same polygons, in the same order, directly onto a new image with that
 * pen.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using BeldeMex.Drawing;
using BeldeMex.Model;
using BeldeMex.Mathematics;
using BeldeMex.Drawing.Style;
namespace BeldeMex.Drawing.Style.StencilConcept
{
	/// <summary>
	/// 天方夜旅
	/// </summary>
	class StencilArkansasTreveler : StencilPlate
	{
		/// <summary>
		/// 样式名称
		/// </summary>
		private const string MY_NAME="ArkansasTreveler";
		/// <summary>
		/// 夹角大小
		/// </summary>
		private const float INCLUDED_ANGLE=30;
		/// <summary>
		/// Returns the fixed MY_NAME constant, so every instance reports the same style name.
		/// </summary>
		public override String GetName()
		{
			return MY_NAME;
		}
		/// <summary>
		/// 绘制具体模样
		/// </summary>
		public override void DrawStencil(DrawUseObjects useObject)
		{
			// Runs before any path is appended; the sixteen paths below are added after whatever
			// ClearStencil leaves in the container.
			base.ClearStencil(useObject);
			// Points are in the setting's coordinate space with the origin at the top-left corner.
			// The /2f divisions keep fractional midpoints, so a width of 101 puts Tmid at 50.5.
			PointF LT=new PointF(0,0);
			PointF RT=new PointF(useObject.Setting.Width,0);
			PointF LB=new PointF(0,useObject.Setting.Height);
			PointF RB=new PointF(useObject.Setting.Width,useObject.Setting.Height);
			PointF Tmid=new PointF(useObject.Setting.Width/2f,0);
			PointF Lmid=new PointF(0,useObject.Setting.Height/2f);
			PointF Rmid=new PointF(useObject.Setting.Width,useObject.Setting.Height/2f);
			PointF Bmid=new PointF(useObject.Setting.Width/2f,useObject.Setting.Height);
			PointF Con=new PointF(useObject.Setting.Width/2f,useObject.Setting.Height/2f);
			// The slope of the Tmid–Lmid line and the value CalLineStep derives from it with Tmid
			// together describe that line for TwoLineIntersectPoint. The two LT pairs below
			// describe the lines through the top-left corner in the same way.
			float con_Tmid_Lmid=GeometryTool.LineSlope(Tmid,Lmid);
			float con_Tmid_Lmid_step=GeometryTool.CalLineStep(con_Tmid_Lmid,Tmid);
			float LT_conangle=GeometryTool.CalPosSlope(INCLUDED_ANGLE);
			float LT_conangle_step=GeometryTool.CalLineStep(LT_conangle,LT);
			// The second angle is the literal 60 rather than a constant, so changing
			// INCLUDED_ANGLE moves only L1.
			float LT_conangle2=GeometryTool.CalPosSlope(60);
			float LT_conangle2_step=GeometryTool.CalLineStep(LT_conangle2,LT);
			
			// L1 and L2 are where the Tmid–Lmid line meets two lines through LT. Those lines use
			// the slopes for INCLUDED_ANGLE and 60, so the two points differ only by the angle used.
			PointF L1=GeometryTool.TwoLineIntersectPoint(con_Tmid_Lmid,LT_conangle,con_Tmid_Lmid_step,LT_conangle_step);
			PointF L2=GeometryTool.TwoLineIntersectPoint(con_Tmid_Lmid,LT_conangle2,con_Tmid_Lmid_step,LT_conangle2_step);
			// R1 and R2 mirror L1 and L2 across the vertical line through the centre. With a width
			// of 200, Con.X is 100, so an L1.X of 40 gives an R1.X of 160 at the same Y.
			PointF R1=new PointF(Con.X*2-L1.X,L1.Y);
			PointF R2=new PointF(Con.X*2-L2.X,L2.Y);
			// These four points come from GeometryTool.SymmetryPoint with Con as the first
			// argument. The bottom-right polygons use Y1 and Y2, and the bottom-left ones use X1
			// and X2.
			PointF Y1=GeometryTool.SymmetryPoint(Con,L1);
			PointF Y2=GeometryTool.SymmetryPoint(Con,L2);
			PointF X1=GeometryTool.SymmetryPoint(Con,R1);
			PointF X2=GeometryTool.SymmetryPoint(Con,R2);
			//绘制中心
			GraphicsPath path=new GraphicsPath();
				// Each of the sixteen blocks below follows one pattern: a closed polygon in a new
				// GraphicsPath, wrapped in a PathMember that uses _drawPen and is flagged as a
				// stencil path, then appended to the container.
				path.AddPolygon(new PointF[]{LT,L1,Con,L2});
				PathMember path0=new PathMember();
				// Key is read from the container count just before Add, so the keys run
				// consecutively from the starting count. With five existing paths, the sixteen new
				// ones get keys 5 through 20.
				path0.Key=useObject.Container.Paths.Count;
				path0.Path=path;
				path0.Pen=_drawPen;
				path0.IfStencil=true;
				useObject.Container.Paths.Add(path0);
			//绘制左顶
			GraphicsPath path1=new GraphicsPath();
				path1.AddPolygon(new PointF[]{LT,Tmid,L1});
				PathMember path2=new PathMember();
				path2.Key=useObject.Container.Paths.Count;
				path2.Path=path1;
				path2.Pen=_drawPen;
				path2.IfStencil=true;
				useObject.Container.Paths.Add(path2);
			//绘制左中
			GraphicsPath path3=new GraphicsPath();
				path3.AddPolygon(new PointF[]{LT,Lmid,L2});
				PathMember path4=new PathMember();
				path4.Key=useObject.Container.Paths.Count;
				path4.Path=path3;
				path4.Pen=_drawPen;
				path4.IfStencil=true;
				useObject.Container.Paths.Add(path4);
			//绘制右顶
			GraphicsPath path5=new GraphicsPath();
				// The quadrilaterals all meet at Con, and neighbouring ones share an edge. This
				// one shares L1–Con with the first polygon (LT, L1, Con, L2).
				path5.AddPolygon(new PointF[]{Tmid,R1,Con,L1});
				PathMember path6=new PathMember();
				path6.Key=useObject.Container.Paths.Count;
				path6.Path=path5;
				path6.Pen=_drawPen;
				path6.IfStencil=true;
				useObject.Container.Paths.Add(path6);
			//绘制右底
				GraphicsPath path7=new GraphicsPath();
				path7.AddPolygon(new PointF[]{RT,R1,Con,R2});
				PathMember path8=new PathMember();
				path8.Key=useObject.Container.Paths.Count;
				path8.Path=path7;
				path8.Pen=_drawPen;
				path8.IfStencil=true;
				useObject.Container.Paths.Add(path8);
			//绘制右中
				GraphicsPath path9=new GraphicsPath();
				path9.AddPolygon(new PointF[]{RT,Rmid,R2});
				PathMember path10=new PathMember();
				path10.Key=useObject.Container.Paths.Count;
				path10.Path=path9;
				path10.Pen=_drawPen;
				path10.IfStencil=true;
				useObject.Container.Paths.Add(path10);

			//绘制右上
				GraphicsPath paths0=new GraphicsPath();
				paths0.AddPolygon(new PointF[]{RT,Tmid,R1});
				PathMember Pathe0=new PathMember();
				Pathe0.Key=useObject.Container.Paths.Count;
				Pathe0.Path=paths0;
				Pathe0.Pen=_drawPen;
				Pathe0.IfStencil=true;
				useObject.Container.Paths.Add(Pathe0);
			//绘制右下1
				GraphicsPath paths1=new GraphicsPath();
				// Shares the R2–Con edge with the RT, R1, Con, R2 polygon, carrying the ring of
				// quadrilaterals around the centre from the right side into the bottom-right
				// quarter.
				paths1.AddPolygon(new PointF[]{Rmid,R2,Con,Y2});
				PathMember Pathe1=new PathMember();
				Pathe1.Key=useObject.Container.Paths.Count;
				Pathe1.Path=paths1;
				Pathe1.Pen=_drawPen;
				Pathe1.IfStencil=true;
				useObject.Container.Paths.Add(Pathe1);
			//绘制右下2
				GraphicsPath paths2=new GraphicsPath();
				paths2.AddPolygon(new PointF[]{RB,Y1,Con,Y2});
				PathMember Pathe2=new PathMember();
				Pathe2.Key=useObject.Container.Paths.Count;
				Pathe2.Path=paths2;
				Pathe2.Pen=_drawPen;
				Pathe2.IfStencil=true;
				useObject.Container.Paths.Add(Pathe2);
			//绘制右下3
				GraphicsPath paths3=new GraphicsPath();
				paths3.AddPolygon(new PointF[]{RB,Rmid,Y2});
				PathMember Pathe3=new PathMember();
				Pathe3.Key=useObject.Container.Paths.Count;
				Pathe3.Path=paths3;
				Pathe3.Pen=_drawPen;
				Pathe3.IfStencil=true;
				useObject.Container.Paths.Add(Pathe3);
			//绘制下1
				GraphicsPath paths4=new GraphicsPath();
				paths4.AddPolygon(new PointF[]{RB,Bmid,Y1});
				PathMember Pathe4=new PathMember();
				Pathe4.Key=useObject.Container.Paths.Count;
				Pathe4.Path=paths4;
				Pathe4.Pen=_drawPen;
				Pathe4.IfStencil=true;
				useObject.Container.Paths.Add(Pathe4);
			//绘制下2
				GraphicsPath paths5=new GraphicsPath();
				paths5.AddPolygon(new PointF[]{Bmid,X1,Con,Y1});
				PathMember Pathe5=new PathMember();
				Pathe5.Key=useObject.Container.Paths.Count;
				Pathe5.Path=paths5;
				Pathe5.Pen=_drawPen;
				Pathe5.IfStencil=true;
				useObject.Container.Paths.Add(Pathe5);
			//绘制左下1
				GraphicsPath paths6=new GraphicsPath();
				paths6.AddPolygon(new PointF[]{LB,X2,Con,X1});
				PathMember Pathe6=new PathMember();
				Pathe6.Key=useObject.Container.Paths.Count;
				Pathe6.Path=paths6;
				Pathe6.Pen=_drawPen;
				Pathe6.IfStencil=true;
				useObject.Container.Paths.Add(Pathe6);
				//绘制左下2
				GraphicsPath paths7=new GraphicsPath();
				paths7.AddPolygon(new PointF[]{LB,Lmid,X2});
				PathMember Pathe7=new PathMember();
				Pathe7.Key=useObject.Container.Paths.Count;
				Pathe7.Path=paths7;
				Pathe7.Pen=_drawPen;
				Pathe7.IfStencil=true;
				useObject.Container.Paths.Add(Pathe7);

				//绘制下3
				GraphicsPath paths8=new GraphicsPath();
				paths8.AddPolygon(new PointF[]{LB,Bmid,X1});
				PathMember Pathe8=new PathMember();
				Pathe8.Key=useObject.Container.Paths.Count;
				Pathe8.Path=paths8;
				Pathe8.Pen=_drawPen;
				Pathe8.IfStencil=true;
				useObject.Container.Paths.Add(Pathe8);
				//绘制左下3
				GraphicsPath paths9=new GraphicsPath();
				// The last quadrilateral closes the ring around Con. It shares Con–L2 with the
				// first polygon and Con–X2 with the LB, X2, Con, X1 polygon.
				paths9.AddPolygon(new PointF[]{Lmid,L2,Con,X2});
				PathMember Pathe9=new PathMember();
				Pathe9.Key=useObject.Container.Paths.Count;
				Pathe9.Path=paths9;
				Pathe9.Pen=_drawPen;
				Pathe9.IfStencil=true;
				useObject.Container.Paths.Add(Pathe9);
		}
		/// <summary>
		/// 获取例图
		/// </summary>
		public override Image GetExample(int width,int height)
		{
			// The caller receives the bitmap; only the Graphics object created from it is disposed
			// in this method.
			Image image=new Bitmap(width,height);
			Graphics graphic=Graphics.FromImage(image);
			PointF LT=new PointF(0,0);
			PointF RT=new PointF(width,0);
			PointF LB=new PointF(0,height);
			PointF RB=new PointF(width,height);
			// width/2 and height/2 are integer divisions, so odd sizes are truncated. A width of
			// 101 puts Tmid at 50, half a pixel left of the 50.5 that DrawStencil's /2f would
			// give.
			PointF Tmid=new PointF(width/2,0);
			PointF Lmid=new PointF(0,height/2);
			PointF Rmid=new PointF(width,height/2);
			PointF Bmid=new PointF(width/2,height);
			PointF Con=new PointF(width/2,height/2);
			float con_Tmid_Lmid=GeometryTool.LineSlope(Tmid,Lmid);
			float con_Tmid_Lmid_step=GeometryTool.CalLineStep(con_Tmid_Lmid,Tmid);
			// The preview angles come from the Con–LT line plus and minus 15, not from INCLUDED_ANGLE
			// and 60. The preview therefore matches the stencil only when those angles agree.
			float pos_con_sl=GeometryTool.CalPosAngle(GeometryTool.LineSlope(Con,LT));
			float LT_conangle=GeometryTool.CalPosSlope(pos_con_sl-15f);
			float LT_conangle_step=GeometryTool.CalLineStep(LT_conangle,LT);
			float LT_conangle2=GeometryTool.CalPosSlope(pos_con_sl+15f);
			float LT_conangle2_step=GeometryTool.CalLineStep(LT_conangle2,LT);
			
			// These are the same intersection and mirroring steps as in DrawStencil, fed with the
			// preview angles computed above.
			PointF L1=GeometryTool.TwoLineIntersectPoint(con_Tmid_Lmid,LT_conangle,con_Tmid_Lmid_step,LT_conangle_step);
			PointF L2=GeometryTool.TwoLineIntersectPoint(con_Tmid_Lmid,LT_conangle2,con_Tmid_Lmid_step,LT_conangle2_step);
			PointF R1=new PointF(Con.X*2-L1.X,L1.Y);
			PointF R2=new PointF(Con.X*2-L2.X,L2.Y);
			PointF Y1=GeometryTool.SymmetryPoint(Con,L1);
			PointF Y2=GeometryTool.SymmetryPoint(Con,L2);
			PointF X1=GeometryTool.SymmetryPoint(Con,R1);
			PointF X2=GeometryTool.SymmetryPoint(Con,R2);
			//绘制中心
			GraphicsPath path=new GraphicsPath();
				path.AddPolygon(new PointF[]{LT,L1,Con,L2});
				// Strokes only the outline; nothing is filled, and nothing is added to any
				// container.
				graphic.DrawPath(_drawPen,path);
			//绘制左顶
			GraphicsPath path1=new GraphicsPath();
				path1.AddPolygon(new PointF[]{LT,Tmid,L1});
				graphic.DrawPath(_drawPen,path1);
			//绘制左中
			GraphicsPath path3=new GraphicsPath();
				path3.AddPolygon(new PointF[]{LT,Lmid,L2});
				graphic.DrawPath(_drawPen,path3);

			//绘制右顶
			GraphicsPath path5=new GraphicsPath();
				path5.AddPolygon(new PointF[]{Tmid,R1,Con,L1});
				graphic.DrawPath(_drawPen,path5);
			//绘制右底
				GraphicsPath path7=new GraphicsPath();
				path7.AddPolygon(new PointF[]{RT,R1,Con,R2});
				graphic.DrawPath(_drawPen,path7);
			//绘制右中
				GraphicsPath path9=new GraphicsPath();
				path9.AddPolygon(new PointF[]{RT,Rmid,R2});
				graphic.DrawPath(_drawPen,path9);

			//绘制右上
				GraphicsPath paths0=new GraphicsPath();
				paths0.AddPolygon(new PointF[]{RT,Tmid,R1});
				graphic.DrawPath(_drawPen,paths0);
			//绘制右下1
				GraphicsPath paths1=new GraphicsPath();
				paths1.AddPolygon(new PointF[]{Rmid,R2,Con,Y2});
				graphic.DrawPath(_drawPen,paths1);
			//绘制右下2
				GraphicsPath paths2=new GraphicsPath();
				paths2.AddPolygon(new PointF[]{RB,Y1,Con,Y2});
				graphic.DrawPath(_drawPen,paths2);
			//绘制右下3
				GraphicsPath paths3=new GraphicsPath();
				paths3.AddPolygon(new PointF[]{RB,Rmid,Y2});
				graphic.DrawPath(_drawPen,paths3);
			//绘制下1
				GraphicsPath paths4=new GraphicsPath();
				paths4.AddPolygon(new PointF[]{RB,Bmid,Y1});
				graphic.DrawPath(_drawPen,paths4);
			//绘制下2
				GraphicsPath paths5=new GraphicsPath();
				paths5.AddPolygon(new PointF[]{Bmid,X1,Con,Y1});
				graphic.DrawPath(_drawPen,paths5);
			//绘制左下1
				GraphicsPath paths6=new GraphicsPath();
				paths6.AddPolygon(new PointF[]{LB,X2,Con,X1});
				graphic.DrawPath(_drawPen,paths6);
			//绘制左下2
				GraphicsPath paths7=new GraphicsPath();
				paths7.AddPolygon(new PointF[]{LB,Lmid,X2});
				graphic.DrawPath(_drawPen,paths7);
			//绘制下3
				GraphicsPath paths8=new GraphicsPath();
				paths8.AddPolygon(new PointF[]{LB,Bmid,X1});
				graphic.DrawPath(_drawPen,paths8);
			//绘制左下3
				GraphicsPath paths9=new GraphicsPath();
				paths9.AddPolygon(new PointF[]{Lmid,L2,Con,X2});
				graphic.DrawPath(_drawPen,paths9);

				// Releases the drawing surface after all sixteen outlines have been drawn, so the
				// returned image already holds the finished preview.
				graphic.Dispose();
				return image;
		}
	}
}
