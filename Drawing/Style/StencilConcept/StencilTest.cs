/*
 * Draws a cross stencil: one vertical and one horizontal line through the middle of the drawing.
 * DrawStencil builds PathMember objects by hand, appends them to useObject.Container.Paths and
 * sizes them from NowWidth and NowHeight. GetExample draws the same cross directly on a bitmap.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using BeldeMex.Drawing;
using BeldeMex.Mathematics;
using BeldeMex.Model;

namespace BeldeMex.Drawing.Style.StencilConcept
{
    internal class StencilTest : StencilPlate
    {
        private const string MY_NAME = "StencilTest";

        public override string GetName()
        {
            return MY_NAME;
        }

        public override void DrawStencil(DrawUseObjects useObject)
        {
            ClearStencil(useObject);

            PathMember verticalLine = new PathMember();
            verticalLine.Path = new GraphicsPath();
            verticalLine.Path.AddLine(new PointF(useObject.Setting.NowWidth / 2, 0), new PointF(useObject.Setting.NowWidth / 2, useObject.Setting.NowHeight));
            // Key is the count taken before Add, so it equals the member's index. With 3 paths
            // already present, the vertical line gets key 3 and the horizontal line gets key 4.
            verticalLine.Key = useObject.Container.Paths.Count;
            verticalLine.IfStencil = true;
            // The member holds a reference to the shared _drawPen, not a pen of its own.
            verticalLine.Pen = _drawPen;
            useObject.Container.Paths.Add(verticalLine);

            PathMember horizontalLine = new PathMember();
            horizontalLine.Path = new GraphicsPath();
            horizontalLine.Path.AddLine(new PointF(0, useObject.Setting.NowHeight / 2), new PointF(useObject.Setting.NowWidth, useObject.Setting.NowHeight / 2));
            horizontalLine.Key = useObject.Container.Paths.Count;
            horizontalLine.IfStencil = true;
            horizontalLine.Pen = _drawPen;
            useObject.Container.Paths.Add(horizontalLine);
        }

        public override Image GetExample(int width, int height)
        {
            Image img = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(img);
            // width / 2 and height / 2 are integer divisions, so a width of 101 puts the vertical
            // line at x 50.
            g.DrawLine(_drawPen, new PointF(width / 2, 0), new PointF(width / 2, height));
            g.DrawLine(_drawPen, new PointF(0, height / 2), new PointF(width, height / 2));
            g.Dispose();
            return img;
        }
    }
}
