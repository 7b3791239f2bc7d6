/*
 * Builds a star-like stencil from grid points. One block of nine paths (triangles, rectangles and
 * two lines) is laid out on the low grid indices. It is copied with MirrorPath using two points at
 * first index 4, and both blocks are then copied again using points at second index 4, for 36
 * paths in all. DrawStencil registers the paths through AddMember, and GetExample draws the same
 * geometry as a preview. The two methods share only SPLIT_INTERVAL and the grid helper, so a shape
 * changed in one must be changed in the other.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using BeldeMex.Drawing;
using BeldeMex.Mathematics;
using BeldeMex.Model;

namespace BeldeMex.Drawing.Style.StencilConcept
{
    internal class StencilArmyStar : StencilPlate
    {
        private const string MY_NAME = "ArmyStar";

        public override string GetName()
        {
            return MY_NAME;
        }

        /// <summary>
        /// Both methods turn this into a division count with Convert.ToInt32(1f / SPLIT_INTERVAL),
        /// which is exactly 8 here. Convert.ToInt32 rounds, so 0.3f would give 3. The hard-coded
        /// indices below, which reach 7, are laid out for the count of 8.
        /// </summary>
        const float SPLIT_INTERVAL = 0.125f;

        public override void DrawStencil(DrawUseObjects useObject)
        {
            // ClearStencil is called before any AddMember, so the new members are added after the
            // clear.
            ClearStencil(useObject);

            PointF[,] grid = GetSameSplitPointArray(useObject.Setting.Width, useObject.Setting.Height, Convert.ToInt32(1f / SPLIT_INTERVAL));

            // gp0 and gp1 split the cell from index 0 to 2 along its diagonal grid[0,2] to
            // grid[2,0]. gp0 holds the grid[0,0] corner and gp1 holds the grid[2,2] corner.
            GraphicsPath gp0 = new GraphicsPath();
            gp0.AddPolygon(new PointF[3] { grid[0, 0], grid[0, 2], grid[2, 0] });
            GraphicsPath gp1 = new GraphicsPath();
            gp1.AddPolygon(new PointF[3] { grid[2, 2], grid[0, 2], grid[2, 0] });

            // gp2 and gp3 are the strips between indices 2 and 3 on either side of that cell, and
            // gp4 is the cell between 2 and 3 where the strips meet.
            GraphicsPath gp2 = new GraphicsPath();
            gp2.AddPolygon(new PointF[4] { grid[0, 2], grid[2, 2], grid[2, 3], grid[0, 3] });
            GraphicsPath gp3 = new GraphicsPath();
            gp3.AddPolygon(new PointF[4] { grid[2, 0], grid[3, 0], grid[3, 2], grid[2, 2] });
            GraphicsPath gp4 = new GraphicsPath();
            gp4.AddPolygon(new PointF[4] { grid[2, 2], grid[3, 2], grid[3, 3], grid[2, 3] });

            // Small triangles on the corner grid[3,3]: gp5 reaches grid[4,3] and gp6 reaches
            // grid[3,4], so each touches index 4, where the mirror points lie.
            GraphicsPath gp5 = new GraphicsPath();
            gp5.AddPolygon(new PointF[3] { grid[3, 2], grid[4, 3], grid[3, 3] });
            GraphicsPath gp6 = new GraphicsPath();
            gp6.AddPolygon(new PointF[3] { grid[2, 3], grid[3, 3], grid[3, 4] });

            // Open lines at index 3, each running from 0 to 5 along the other index, which takes
            // them past index 4.
            GraphicsPath gp7 = new GraphicsPath();
            gp7.AddLine(grid[3, 0], grid[3, 5]);
            GraphicsPath gp8 = new GraphicsPath();
            gp8.AddLine(grid[0, 3], grid[5, 3]);

            // gp9 to gp17 are copies of gp0 to gp8 made with the pair grid[4,0] and grid[4,3],
            // which share first index 4. They are kept in variables because the second pass below
            // uses them as sources.
            GraphicsPath gp9 = MirrorPath(gp0, grid[4, 0], grid[4, 3]);
            GraphicsPath gp10 = MirrorPath(gp1, grid[4, 0], grid[4, 3]);
            GraphicsPath gp11 = MirrorPath(gp2, grid[4, 0], grid[4, 3]);
            GraphicsPath gp12 = MirrorPath(gp3, grid[4, 0], grid[4, 3]);
            GraphicsPath gp13 = MirrorPath(gp4, grid[4, 0], grid[4, 3]);
            GraphicsPath gp14 = MirrorPath(gp5, grid[4, 0], grid[4, 3]);
            GraphicsPath gp15 = MirrorPath(gp6, grid[4, 0], grid[4, 3]);
            GraphicsPath gp16 = MirrorPath(gp7, grid[4, 0], grid[4, 3]);
            GraphicsPath gp17 = MirrorPath(gp8, grid[4, 0], grid[4, 3]);

            AddMember(useObject, gp0);
            AddMember(useObject, gp1);
            AddMember(useObject, gp2);
            AddMember(useObject, gp3);
            AddMember(useObject, gp4);
            AddMember(useObject, gp5);
            AddMember(useObject, gp6);
            AddMember(useObject, gp7);
            AddMember(useObject, gp8);
            AddMember(useObject, gp9);
            AddMember(useObject, gp10);
            AddMember(useObject, gp11);
            AddMember(useObject, gp12);
            AddMember(useObject, gp13);
            AddMember(useObject, gp14);
            AddMember(useObject, gp15);
            AddMember(useObject, gp16);
            AddMember(useObject, gp17);

            // Second pass: gp0 to gp8 use grid[0,4] and grid[3,4], while gp9 to gp17 use grid[4,4]
            // and grid[7,4]. Both pairs share second index 4.
            AddMember(useObject, MirrorPath(gp0, grid[0, 4], grid[3, 4]));
            AddMember(useObject, MirrorPath(gp1, grid[0, 4], grid[3, 4]));
            AddMember(useObject, MirrorPath(gp2, grid[0, 4], grid[3, 4]));
            AddMember(useObject, MirrorPath(gp3, grid[0, 4], grid[3, 4]));
            AddMember(useObject, MirrorPath(gp4, grid[0, 4], grid[3, 4]));
            AddMember(useObject, MirrorPath(gp5, grid[0, 4], grid[3, 4]));
            AddMember(useObject, MirrorPath(gp6, grid[0, 4], grid[3, 4]));
            AddMember(useObject, MirrorPath(gp7, grid[0, 4], grid[3, 4]));
            AddMember(useObject, MirrorPath(gp8, grid[0, 4], grid[3, 4]));
            AddMember(useObject, MirrorPath(gp9, grid[4, 4], grid[7, 4]));
            AddMember(useObject, MirrorPath(gp10, grid[4, 4], grid[7, 4]));
            AddMember(useObject, MirrorPath(gp11, grid[4, 4], grid[7, 4]));
            AddMember(useObject, MirrorPath(gp12, grid[4, 4], grid[7, 4]));
            AddMember(useObject, MirrorPath(gp13, grid[4, 4], grid[7, 4]));
            AddMember(useObject, MirrorPath(gp14, grid[4, 4], grid[7, 4]));
            AddMember(useObject, MirrorPath(gp15, grid[4, 4], grid[7, 4]));
            AddMember(useObject, MirrorPath(gp16, grid[4, 4], grid[7, 4]));
            AddMember(useObject, MirrorPath(gp17, grid[4, 4], grid[7, 4]));

        }

        /// <summary>
        /// Draws the same 36 paths on a new width-by-height bitmap, using the passed size instead
        /// of the drawing settings. The Graphics is disposed, and the returned Image is left for
        /// the caller.
        /// </summary>
        public override Image GetExample(int width, int height)
        {
            Image img = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(img);

            // Uses the same 8-division grid, scaled to the preview size. Every index below must
            // match DrawStencil so the preview shows the stencil that is drawn.
            PointF[,] grid = GetSameSplitPointArray(width, height, Convert.ToInt32(1f / SPLIT_INTERVAL));

            GraphicsPath gp0 = new GraphicsPath();
            gp0.AddPolygon(new PointF[3] { grid[0, 0], grid[0, 2], grid[2, 0] });
            GraphicsPath gp1 = new GraphicsPath();
            gp1.AddPolygon(new PointF[3] { grid[2, 2], grid[0, 2], grid[2, 0] });

            GraphicsPath gp2 = new GraphicsPath();
            gp2.AddPolygon(new PointF[4] { grid[0, 2], grid[2, 2], grid[2, 3], grid[0, 3] });
            GraphicsPath gp3 = new GraphicsPath();
            gp3.AddPolygon(new PointF[4] { grid[2, 0], grid[3, 0], grid[3, 2], grid[2, 2] });
            GraphicsPath gp4 = new GraphicsPath();
            gp4.AddPolygon(new PointF[4] { grid[2, 2], grid[3, 2], grid[3, 3], grid[2, 3] });

            GraphicsPath gp5 = new GraphicsPath();
            gp5.AddPolygon(new PointF[3] { grid[3, 2], grid[4, 3], grid[3, 3] });
            GraphicsPath gp6 = new GraphicsPath();
            gp6.AddPolygon(new PointF[3] { grid[2, 3], grid[3, 3], grid[3, 4] });

            GraphicsPath gp7 = new GraphicsPath();
            gp7.AddLine(grid[3, 0], grid[3, 5]);
            GraphicsPath gp8 = new GraphicsPath();
            gp8.AddLine(grid[0, 3], grid[5, 3]);

            GraphicsPath gp9 = MirrorPath(gp0, grid[4, 0], grid[4, 3]);
            GraphicsPath gp10 = MirrorPath(gp1, grid[4, 0], grid[4, 3]);
            GraphicsPath gp11 = MirrorPath(gp2, grid[4, 0], grid[4, 3]);
            GraphicsPath gp12 = MirrorPath(gp3, grid[4, 0], grid[4, 3]);
            GraphicsPath gp13 = MirrorPath(gp4, grid[4, 0], grid[4, 3]);
            GraphicsPath gp14 = MirrorPath(gp5, grid[4, 0], grid[4, 3]);
            GraphicsPath gp15 = MirrorPath(gp6, grid[4, 0], grid[4, 3]);
            GraphicsPath gp16 = MirrorPath(gp7, grid[4, 0], grid[4, 3]);
            GraphicsPath gp17 = MirrorPath(gp8, grid[4, 0], grid[4, 3]);

            // DrawPath only strokes outlines, so the preview shows no fills. The order follows
            // DrawStencil's AddMember order.
            g.DrawPath(_drawPen, gp0);
            g.DrawPath(_drawPen, gp1);
            g.DrawPath(_drawPen, gp2);
            g.DrawPath(_drawPen, gp3);
            g.DrawPath(_drawPen, gp4);
            g.DrawPath(_drawPen, gp5);
            g.DrawPath(_drawPen, gp6);
            g.DrawPath(_drawPen, gp7);
            g.DrawPath(_drawPen, gp8);
            g.DrawPath(_drawPen, gp9);
            g.DrawPath(_drawPen, gp10);
            g.DrawPath(_drawPen, gp11);
            g.DrawPath(_drawPen, gp12);
            g.DrawPath(_drawPen, gp13);
            g.DrawPath(_drawPen, gp14);
            g.DrawPath(_drawPen, gp15);
            g.DrawPath(_drawPen, gp16);
            g.DrawPath(_drawPen, gp17);

            g.DrawPath(_drawPen, MirrorPath(gp0, grid[0, 4], grid[3, 4]));
            g.DrawPath(_drawPen, MirrorPath(gp1, grid[0, 4], grid[3, 4]));
            g.DrawPath(_drawPen, MirrorPath(gp2, grid[0, 4], grid[3, 4]));
            g.DrawPath(_drawPen, MirrorPath(gp3, grid[0, 4], grid[3, 4]));
            g.DrawPath(_drawPen, MirrorPath(gp4, grid[0, 4], grid[3, 4]));
            g.DrawPath(_drawPen, MirrorPath(gp5, grid[0, 4], grid[3, 4]));
            g.DrawPath(_drawPen, MirrorPath(gp6, grid[0, 4], grid[3, 4]));
            g.DrawPath(_drawPen, MirrorPath(gp7, grid[0, 4], grid[3, 4]));
            g.DrawPath(_drawPen, MirrorPath(gp8, grid[0, 4], grid[3, 4]));
            g.DrawPath(_drawPen, MirrorPath(gp9, grid[4, 4], grid[7, 4]));
            g.DrawPath(_drawPen, MirrorPath(gp10, grid[4, 4], grid[7, 4]));
            g.DrawPath(_drawPen, MirrorPath(gp11, grid[4, 4], grid[7, 4]));
            g.DrawPath(_drawPen, MirrorPath(gp12, grid[4, 4], grid[7, 4]));
            g.DrawPath(_drawPen, MirrorPath(gp13, grid[4, 4], grid[7, 4]));
            g.DrawPath(_drawPen, MirrorPath(gp14, grid[4, 4], grid[7, 4]));
            g.DrawPath(_drawPen, MirrorPath(gp15, grid[4, 4], grid[7, 4]));
            g.DrawPath(_drawPen, MirrorPath(gp16, grid[4, 4], grid[7, 4]));
            g.DrawPath(_drawPen, MirrorPath(gp17, grid[4, 4], grid[7, 4]));

            g.Dispose();

            return img;
        }
    }
}
