/*
 * Draws shapes with the base class's Shape helper and drives the Tools menu through clicks on the
 * canvas. It checks snapping, corner rounding, merging and splitting, adding and deleting points,
 * and the statistics text. Each tool acts on whatever the next click hits, so its menu item is
 * picked before the click.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Xunit;

namespace BeldeMex.Tests
{
    public class ToolTests : Window
    {
        [Fact]
        public void SnappedPointsReachTheDrawing()
        {
            Shape("re", 10, 10, 100, 50);
            // With Snap EndOfShape on, the click at (12,11) must land on the shape's end (10,10).
            // After Snap off, the raw point (12,11) is kept.
            Item("Tools", "Snap EndOfShape").PerformClick();
            Form.RunLine("lp");
            Click(12, 11);
            Click(100, 50);
            Assert.Equal(new[] { new PointF(10, 10), new PointF(100, 50) }, Form.Container.Paths[1].Path.PathPoints);
            Item("Tools", "Snap off").PerformClick();
            Form.RunLine("lp");
            Click(12, 11);
            Click(200, 200);
            Assert.Equal(new PointF(12, 11), Form.Container.Paths[2].Path.PathPoints[0]);
        }

        [Fact]
        public void RoundOneCornerThenAll()
        {
            Shape("re", 10, 10, 100, 50);
            Shape("re", 200, 10, 300, 50);
            Item("Tools", "Corner value 10").PerformClick();
            Item("Tools", "CornerOne").PerformClick();
            // The first CornerOne click at (10,50) must keep the rectangle at four points.
            Click(10, 50);
            Assert.Equal(4, Form.Container.Paths[0].Path.PointCount);
            Item("Tools", "Corner Round").PerformClick();
            // After Corner Round, the click at (100,10) must add Bezier points, type 3, while the
            // bounds stay (10,10,90,40).
            Click(100, 10);
            Assert.Contains((byte)3, Form.Container.Paths[0].Path.PathTypes);
            Assert.Equal(new RectangleF(10, 10, 90, 40), Form.Container.Paths[0].Path.GetBounds());
            Item("Tools", "CornerAll").PerformClick();
            Click(250, 10);
            // CornerAll on the second shape must yield at least 8 points whose type bits mark a
            // Bezier.
            Assert.True(Form.Container.Paths[1].Path.PathTypes.Count(t => (t & 3) == 3) >= 8);
            // A pie's centre repeats its first point, which leaves no polygon to judge it by.
            Form.RunLine("pi");
            foreach (PointF p in new[] { new PointF(300, 100), new PointF(350, 100), new PointF(300, 150), new PointF(350, 100), new PointF(300, 150) }) Click(p.X, p.Y);
            PointF[] pie = Form.Container.Paths[2].Path.PathPoints;
            Item("Tools", "CornerOne").PerformClick();
            Click(300, 100);
            // CornerOne at the pie's first point must leave every point unchanged.
            Assert.Equal(pie, Form.Container.Paths[2].Path.PathPoints);
        }

        [Fact]
        public void MergeSplitAddAndDeletePoints()
        {
            Shape("re", 10, 10, 100, 50);
            Shape("re", 300, 80, 400, 120);
            Form.RunLine("ss");
            Form.Selector.SelectAll();
            Item("Tools", "Merge selection").PerformClick();
            // Merging two four-point rectangles gives one path of 8 points, and AddPoint on the
            // edge at (10,30) makes 9.
            Assert.Single(Form.Container.Paths);
            Item("Tools", "AddPoint").PerformClick();
            Click(10, 30);
            Assert.Equal(9, Form.Container.Paths[0].Path.PointCount);
            Click(10, 45);
            // The count is read after the second added point at (10,45), so the delete at the
            // corner (400,120) is judged from there.
            int count = Form.Container.Paths[0].Path.PointCount;
            Item("Tools", "DeletePoint").PerformClick();
            Click(400, 120);
            Assert.Equal(count - 1, Form.Container.Paths[0].Path.PointCount);
            Form.RunLine("ss");
            Form.Selector.SelectAll();
            Item("Tools", "Split selection").PerformClick();
            Assert.True(Form.Container.Paths.Count > 1);
            // On a steep segment the new point is the one reached by the smaller shift.
            Shape("lp", 500, 100, 510, 200);
            Item("Tools", "AddPoint").PerformClick();
            Click(506, 150);
            // The segment (500,100)-(510,200) runs x = 500 + (y−100)/10. From the click (506,150),
            // x=505 is 1 away, while reaching the segment vertically takes y=160, 10 away, so
            // (505,150) is expected.
            Assert.Equal(new PointF(505, 150), Form.Container.Paths.Last().Path.PathPoints[1]);
        }

        [Fact]
        public void StatisticsDescribeTheDrawingAndSelection()
        {
            Shape("re", 10, 10, 100, 50);
            Form.RunLine("ss");
            Click(10, 30);
            string text = Form.Statistics();
            Assert.Contains("Point(X:100,Y:50)", text);
            // The full text names the corner (100,50), and the part from the first blank line,
            // CRLF CRLF, on must name the selected shape's (10,10).
            Assert.Contains("Point(X:10,Y:10)", text.Substring(text.IndexOf("\r\n\r\n")));
            // A plain two-colour gradient has no interpolation colours to read.
            Form.Filler.Fill(new PointF(600, 400), new LinearGradientBrush(new RectangleF(0, 0, 10, 10), Color.Red, Color.Blue, 0f));
            // The fill at (600,400) lies outside the shape, and its two colours are listed as
            // alpha, red, green, blue.
            Assert.Contains("LinearGradientBrush: Color:(255,255,0,0)  Color:(255,0,0,255)", Form.Statistics());
        }

        [Fact]
        public void MergeOfNothingAddsNothing()
        {
            Shape("re", 10, 10, 100, 50);
            int steps = Form.History.Items.Count;
            Item("Tools", "Merge selection").PerformClick();
            Assert.Single(Form.Container.Paths);
            // Merge with nothing selected must leave both the paths and the history count
            // unchanged.
            Assert.Equal(steps, Form.History.Items.Count);
        }
    }
}
