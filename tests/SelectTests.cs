/*
 * Drives the main window through the ss, sd, sq, sc, sw and sr commands with simulated clicks and
 * drags over two shapes drawn with re, then checks which shapes are selected and where their
 * bounds end up. xUnit builds a new instance for every test, so the constructor runs each time.
 * Every test therefore starts with shape 0 at (50,80)-(150,120) and shape 1 at (300,80)-(400,120).
 * Each point goes through the base class, so the form receives CanvasMove, CanvasDown and CanvasUp
 * in that order.
 */
using System.Drawing;
using System.Windows.Forms;
using BeldeMex.Drawing.Tool;
using Xunit;

namespace BeldeMex.Tests
{
    public class SelectTests : Window
    {
        public SelectTests()
        {
            Form.RunLine("re");
            Click(50, 80);
            Click(150, 120);
            Form.RunLine("re");
            Click(300, 80);
            Click(400, 120);
        }

        /// <summary>
        /// Indexes the container's path list by position, so key is a list index and not the path's
        /// Key property.
        /// </summary>
        RectangleF Bounds(int key) { return Form.Container.Paths[key].Path.GetBounds(); }

        [Fact]
        public void SelectByOutlineAddWithCtrlAndByArea()
        {
            Form.RunLine("ss");
            // The point (50,100) lies on the left edge x=50 of shape 0.
            Click(50, 100);
            Assert.Equal(new[] { Form.Container.Paths[0] }, Form.Selector.UnitMembers);
            // With SpecialKeyPress set, the next click adds to the selection instead of replacing
            // it, which is why the count becomes 2.
            Form.Selector.SpecialKeyPress = true;
            Click(300, 100);
            Assert.Equal(2, Form.Selector.UnitMembers.Count);
            Form.RunLine("sd");
            // The area (280,60)-(420,140) encloses only shape 1's bounds (300,80)-(400,120).
            Drag(280, 60, 420, 140);
            Assert.Equal(new[] { Form.Container.Paths[1] }, Form.Selector.UnitMembers);
        }

        [Fact]
        public void MoveScaleAndChangeAVertexByDragging()
        {
            Form.RunLine("ss");
            Click(50, 100);
            Form.RunLine("sq");
            // A drag that starts at (600,300), away from the selected shape, must leave its bounds
            // as they were.
            Drag(600, 300, 650, 300);
            Assert.Equal(new RectangleF(50, 80, 100, 40), Bounds(0));
            // A drag starting on the shape moves it by the drag's offset (10,20), so (50,80)
            // becomes (60,100).
            Drag(100, 100, 110, 120);
            Assert.Equal(new RectangleF(60, 100, 100, 40), Bounds(0));
            Form.RunLine("sc");
            // The bottom right corner (160,140) is pulled to (200,160) while the top left stays
            // put, so the width grows from 100 to 140 and the height from 40 to 60.
            Drag(160, 140, 200, 160);
            Assert.Equal(new RectangleF(60, 100, 140, 60), Bounds(0));
            Form.RunLine("sw");
            Drag(200, 160, 340, 220);
            Assert.Equal(60, Bounds(0).Left, 1);
            Assert.True(Bounds(0).Width > 140 && Bounds(0).Height > 60);
        }

        [Fact]
        public void RotationFollowsTheCursorPastStraightAbove()
        {
            Form.RunLine("ss");
            Click(50, 100);
            Form.RunLine("sr");
            // The expected point is the corner (150,80) turned about the centre (100,100) by
            // atan(10/50), about 11.3 degrees: 100+50cos+20sin ≈ 152.9 and 100+50sin−20cos ≈ 90.2.
            Drag(100, 50, 110, 50);
            PointF corner = Form.Container.Paths[0].Path.PathPoints[1];
            Assert.True(System.Math.Abs(corner.X - 152.9) < 0.2 && System.Math.Abs(corner.Y - 90.2) < 0.2, corner.ToString());
        }

        [Fact]
        public void DeleteAndRestyleTheSelection()
        {
            Form.RunLine("ss");
            Click(50, 100);
            // Colours are compared by ARGB, because Color equality also compares whether a colour
            // is named.
            Form.DrawPen = new Pen(Color.Red, 3);
            Item("Edit", "Restyle").PerformClick();
            Assert.Equal(Color.Red.ToArgb(), Form.Container.Paths[0].Pen.Color.ToArgb());
            // Delete removes shape 0, so the path left at index 0 is the former shape 1.
            Form.PressKey(Keys.Delete, true);
            Assert.Single(Form.Container.Paths);
            Assert.Equal(new RectangleF(300, 80, 100, 40), Bounds(0));
        }

        [Fact]
        public void CopyPasteGivesShapesThatMoveApartAndCutRemoves()
        {
            SelfClipboard.Clear();
            Form.RunLine("ss");
            Form.PressKey(Keys.Control | Keys.A, true);
            Form.PressKey(Keys.Control | Keys.C, true);
            // The pointer sits at (50,300) when pasting, and the copy of shape 0 lands with its
            // top left there.
            Form.CanvasMove(new PointF(50, 300));
            Form.PressKey(Keys.Control | Keys.V, true);
            Assert.Equal(new[] { 0, 1, 2, 3 }, Form.Container.Paths.ConvertAll(p => p.Key));
            Assert.Equal(new RectangleF(50, 300, 100, 40), Bounds(2));
            // Clearing the selection first lets the click at (50,320) pick only the pasted copy.
            Form.Selector.UnitMembers.Clear();
            Click(50, 320);
            Form.RunLine("sw");
            // Scaling that copy must leave the other copy at (300,300), which shows the pasted
            // shapes are separate.
            Drag(150, 340, 250, 380);
            Assert.Equal(new RectangleF(300, 300, 100, 40), Bounds(3));
            Form.RunLine("ss");
            Click(50, 100);
            Form.PressKey(Keys.Control | Keys.X, true);
            Assert.Equal(3, Form.Container.Paths.Count);
        }

        [Fact]
        public void ShiftHeldBeforeTheScaleKeepsTheProportions()
        {
            Form.RunLine("ss");
            Click(50, 100);
            Form.RunLine("sw");
            // The key flag is set before the drag, so the 100:40 ratio holds and width/height
            // stays 2.5 even though the drag moves 100 by 80.
            Form.Guide.SpecialKeyPress = true;
            Drag(150, 120, 250, 200);
            Assert.Equal(2.5, Bounds(0).Width / Bounds(0).Height, 2);
        }
    }
}
