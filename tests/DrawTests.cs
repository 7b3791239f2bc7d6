/*
 * Drives drawing commands the way a user would, through Do, and checks the geometry that ends up
 * in the form's container. Each step string is either a canvas click, written with a leading @, or
 * text passed to the form's command line, so a test reads as the exact sequence of inputs. Paths
 * are looked up by their position in Container.Paths, so each assertion depends on how many shapes
 * the earlier steps created.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BeldeMex.Tests
{
    public class DrawTests : Window
    {
        void Do(params string[] steps)
        {
            foreach (string s in steps)
            {
                if (s.StartsWith("@"))
                {
                    string[] a = s.Substring(1).Split(',');
                    Click(float.Parse(a[0]), float.Parse(a[1]));
                }
                else Form.RunLine(s);
            }
        }

        /// <summary>
        /// Returns the point list of the path at that position in Container.Paths; key 0 is the
        /// first shape committed in the test.
        /// </summary>
        PointF[] Points(int key) { return Form.Container.Paths[key].Path.PathPoints; }

        /// <summary>
        /// Accepts a point within 0.6 on both axes, for results that come from trigonometry and are
        /// not whole numbers; on failure the message shows the actual point.
        /// </summary>
        static void Near(float x, float y, PointF p)
        {
            Assert.True(System.Math.Abs(p.X - x) < 0.6 && System.Math.Abs(p.Y - y) < 0.6, p + " is not " + x + "," + y);
        }

        [Fact]
        public void LinesAtAnAngleAndAgainstEdges()
        {
            // The line keeps the clicked x of 100 and gets its y from the 30 degree angle: 10 + 90
            // × tan 30° ≈ 61.96.
            Do("la", "30", "@10,10", "@100,50");
            Near(100, 61.96f, Points(0)[1]);
            // Path 1 is the rectangle and path 2 the "lu" line, whose end keeps y = 200 from its
            // start while taking x from the last click.
            Do("re", "@10,200", "@100,240", "lu", "@10,220", "@200,200", "@250,250");
            Assert.Equal(new[] { new PointF(200, 200), new PointF(250, 200) }, Points(2));
            // The "ll" line instead keeps its start x of 300 and takes y from the last click.
            Do("ll", "@10,220", "@300,200", "@350,250");
            Assert.Equal(new[] { new PointF(300, 200), new PointF(300, 250) }, Points(3));
            // The circle's rightmost point is (550,100); the "lt" line, path 5, starts there and
            // runs straight down to the last click.
            Do("ec", "@500,100", "50", "lt", "@550,100", "@550,300");
            Assert.Equal(new[] { new PointF(550, 100), new PointF(550, 300) }, Points(5));
        }

        [Fact]
        public void BisectorDoesNotDependOnWhereTheEdgesAreClicked()
        {
            // The first two "lb" clicks hit the rectangle's left edge (x = 10) and top edge (y =
            // 10); the second bisector clicks the same edges at different spots.
            Do("re", "@10,10", "@100,50", "lb", "@10,45", "@90,10", "@200,100");
            Do("lb", "@10,15", "@15,10", "@200,100");
            // Both bisectors are identical and start at the shared corner (10,10). They run at 45
            // degrees, so the end point has equal x and y offsets from that corner.
            Assert.Equal(Points(1), Points(2));
            Near(10, 10, Points(1)[0]);
            Assert.Equal(Points(1)[1].X - 10, Points(1)[1].Y - 10, 1);
            // Adding the "c" step before the end click changes where the bisector ends.
            Do("lb", "@10,15", "@15,10", "c", "@200,100");
            Assert.NotEqual(Points(1)[1], Points(3)[1]);
        }

        [Fact]
        public void RectanglesAndEllipses()
        {
            Do("re", "@10,10", "@100,50", "rp", "@10,100", "@100,100", "@120,150", "ec", "@300,100", "30", "ep", "@400,100", "@450,150");
            // The corners come back starting at the first click and going along the top edge
            // first.
            Assert.Equal(new[] { new PointF(10, 10), new PointF(100, 10), new PointF(100, 50), new PointF(10, 50) }, Points(0));
            // The fourth corner of the "rp" shape is first + (third − second) = (10 + 20, 100 +
            // 50) = (30,150).
            Assert.Equal(new PointF(30, 150), Points(1)[3]);
            RectangleF circle = Form.Container.Paths[2].Path.GetBounds();
            // A centre of (300,100) and a typed 30 give a 60 by 60 box from (270,70); the "ep"
            // shape instead fills the box between its two clicks.
            Assert.Equal(new RectangleF(270, 70, 60, 60), circle);
            Assert.Equal(new RectangleF(400, 100, 50, 50), Form.Container.Paths[3].Path.GetBounds());
        }

        [Fact]
        public void TypedCornerIsCommittedWhereverTheCursorIs()
        {
            // The cursor is moved to (5,5) before typing, yet the rectangle ends at the typed
            // 100,50 and not at the cursor.
            Do("re", "@10,10");
            Form.CanvasMove(new PointF(5, 5));
            Do("100,50");
            Assert.Equal(new RectangleF(10, 10, 90, 40), Form.Container.Paths[0].Path.GetBounds());
            Do("lp", "@10,10");
            // With SpecialKeyPress set, the typed entry commits (90,90) as the line's end rather
            // than the typed point itself.
            Form.Guide.SpecialKeyPress = true;
            Form.CanvasMove(new PointF(0, 0));
            Do("100,80");
            Assert.Equal(new PointF(90, 90), Points(1)[1]);
        }

        [Fact]
        public void CircleTangentToAShapeStraightAboveTheCentre()
        {
            // From centre (100,300) through (100,150) there are two tangent circles. One touches
            // the first circle from below (radius 150, top 150); the other encloses it and touches
            // it at (100,50) (radius 250, top 50). Either is accepted.
            Do("ec", "@100,100", "50", "et", "@100,300", "@100,150", "@100,150");
            Assert.False(Form.Guide.isStart);
            Assert.Equal(2, Form.Container.Paths.Count);
            float top = Form.Container.Paths[1].Path.GetBounds().Top;
            Assert.True(System.Math.Abs(top - 150) < 0.5 || System.Math.Abs(top - 50) < 0.5, "top " + top);
        }

        [Fact]
        public void ArcAndPie()
        {
            // The arc's path begins at the fourth click (150,100) and ends at the fifth (100,150).
            // The pie's path begins at its centre click, and its second-to-last point is its last
            // click.
            Do("ac", "@100,100", "@150,100", "@100,150", "@150,100", "@100,150");
            Do("pi", "@300,100", "@350,100", "@300,150", "@350,100", "@300,150");
            Assert.Equal(new PointF(150, 100), Points(0)[0]);
            Assert.Equal(new PointF(100, 150), Points(0).Last());
            Assert.Equal(new PointF(300, 100), Points(1)[0]);
            Assert.Equal(new PointF(300, 150), Points(1)[Points(1).Length - 2]);
            // Inserting "a" before the last click yields more path points than the same clicks
            // gave for path 0.
            Do("ac", "@100,300", "@150,300", "@100,350", "@150,300", "a", "@100,350");
            Assert.True(Points(2).Length > Points(0).Length);
        }

        [Fact]
        public void PolyShapesEndWithF()
        {
            foreach (string key in new[] { "pl", "pg", "cv", "cc" })
            {
                // Each key gets the same three clicks and "f", which finishes the shape and leaves
                // the guide out of its start state.
                Do(key, "@10,10", "@50,50", "@90,10", "f");
            }
            Assert.Equal(new[] { new PointF(10, 10), new PointF(50, 50), new PointF(90, 10) }, Points(0));
            // 129 is 0x81, a line point flagged CloseSubpath, so the "pg" shape is closed. 131 is
            // 0x83, a Bézier point with the same flag, for the "cc" shape.
            Assert.Equal(129, Form.Container.Paths[1].Path.PathTypes.Last());
            // An open curve through 3 points is stored as 1 + 3 × 2 = 7 Bézier points.
            Assert.Equal(7, Points(2).Length);
            Assert.Equal(131, Form.Container.Paths[3].Path.PathTypes.Last());
            Assert.False(Form.Guide.isStart);
        }

        [Fact]
        public void MirrorsOfTheSelection()
        {
            // Clicking (10,30) on the left edge selects the rectangle before the "mm" command.
            Do("re", "@10,10", "@100,50", "ss", "@10,30", "mm");
            Do("@200,0");
            Assert.Equal("请选择镜面点2:", Form.Prompt.Text);
            // Mirroring across x = 200 maps x 10..100 to 390..300, so the copy spans 300 to 390
            // with the same y range.
            Do("@200,100");
            Assert.Equal(new RectangleF(300, 10, 90, 40), Form.Container.Paths[1].Path.GetBounds());
            Do("ss", "@10,30", "mr");
            // UndoOne reports int as what the "mr" command now expects. The typed 4 with two
            // clicks then brings the count from 2 to 5 paths.
            Assert.Equal(typeof(int), Form.Guide.UndoOne());
            Do("4", "@200,200", "@200,250");
            Assert.Equal(5, Form.Container.Paths.Count);
        }

        [Fact]
        public void RegularPolygonStartsAtTheChosenVertex()
        {
            // Centre (200,200) and point (300,200) give radius 100; the third click sets where the
            // first vertex goes, here straight at (200,300).
            Do("rs", "4", "@200,200", "@300,200", "@200,300");
            Assert.False(Form.Guide.isStart);
            Assert.Equal(new PointF(200, 300), Points(0)[0]);
            // Aiming at (300,100), 45 degrees up-right of the centre, puts the first vertex at 200
            // + 100 · cos 45° ≈ 270.7 and 200 − 70.7 ≈ 129.3.
            Do("rs", "4", "@200,200", "@300,200", "@300,100");
            Near(270.7f, 129.3f, Points(1)[0]);
        }

        [Fact]
        public void CustomShapesFromTheCustomMenu()
        {
            // The custom shapes are reached by position in the Custom menu's drop-down, so
            // reordering that menu changes which shape each part checks.
            ToolStripMenuItem custom = Form.MainMenu.Items.Cast<ToolStripMenuItem>().First(m => m.Text == "Custom");
            custom.DropDownItems[0].PerformClick();
            Do("@100,100", "@100,50", "@150,60");
            // As with rectangles, the typed point is used even though the cursor was moved to
            // (50,60) first.
            Form.CanvasMove(new PointF(50, 60));
            Do("130,60");
            Assert.Equal(new RectangleF(100, 50, 50, 100), Form.Container.Paths[0].Path.GetBounds());
            custom.DropDownItems[1].PerformClick();
            Do("5", "@300,100", "@350,100", "@300,160", "@320,100");
            Assert.Equal(new PointF(300, 150), Points(1)[0]);
            custom.DropDownItems[2].PerformClick();
            Do("@500,100", "@550,100", "@500,60", "@500,160", "@500,100");
            Assert.Equal(new RectangleF(450, 60, 100, 100), Form.Container.Paths[2].Path.GetBounds());
        }

        [Fact]
        public void UndoOneStepsBackAnInput()
        {
            Do("re", "@10,10");
            // UndoStep drops the first corner, so the rectangle starts at the next click, (20,20).
            Form.UndoStep();
            Do("@20,20", "@100,50");
            Assert.Equal(new RectangleF(20, 20, 80, 30), Form.Container.Paths[0].Path.GetBounds());
        }

        [Fact]
        public void PolyPointsKeepTheirOrderAndARefusedEntryKeepsThem()
        {
            // The fourth click repeats the start point. After it and one UndoStep, the first three
            // points are still there in order, and the next click adds the fourth.
            Do("pl", "@600,200", "@700,200", "@700,300", "@600,200");
            Form.UndoStep();
            Do("@600,300", "f");
            Assert.Equal(new[] { new PointF(600, 200), new PointF(700, 200), new PointF(700, 300), new PointF(600, 300) }, Points(0));
            // The "g" entry between clicks adds no point.
            Do("pl", "@20,400", "@120,480", "g", "@220,400", "f");
            Assert.Equal(new[] { new PointF(20, 400), new PointF(120, 480), new PointF(220, 400) }, Points(1));
        }
    }
}
