/*
 * Drives the View and Edit menus and checks the canvas size, the path coordinates, the painted
 * pixels and the history. Zooming scales the stored paths with the canvas, and Reset all must
 * bring points and bounds back after zoom and rotation. Pixel counts from PaintCanvas and
 * PaintRuler are compared to judge the assistant lines and the ruler mark.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BeldeMex.Designer;
using BeldeMex.Drawing.Tool;
using Xunit;

namespace BeldeMex.Tests
{
    public class ViewTests : Window
    {
        [Fact]
        public void ZoomRotateAndResetFromTheViewMenu()
        {
            Shape("lp", 100, 100, 200, 100);
            // Zoom in widens the canvas from 800 to 1000, a factor of 1.25, so the point (100,100)
            // must move to (125,125).
            Item("View", "Zoom in").PerformClick();
            Assert.Equal(1000, Form.Canvas.Width);
            Assert.Equal(new PointF(125, 125), Form.Container.Paths[0].Path.PathPoints[0]);
            Item("View", "Actual size").PerformClick();
            Assert.Equal(800, Form.Canvas.Width);
            Item("View", "Rotate 90").PerformClick();
            PointF p = Form.Container.Paths[0].Path.PathPoints[1];
            Assert.True(System.Math.Abs(p.X - 600) < 0.01 && System.Math.Abs(p.Y - 100) < 0.01, p.ToString());
            // Rotate 45 followed by its undo, then Reset all, must bring the point back to
            // (200,100) and empty Angles.
            Item("View", "Rotate 45").PerformClick();
            Item("View", "Undo rotation").PerformClick();
            Item("View", "Reset all").PerformClick();
            p = Form.Container.Paths[0].Path.PathPoints[1];
            Assert.True(System.Math.Abs(p.X - 200) < 0.01 && System.Math.Abs(p.Y - 100) < 0.01, p.ToString());
            Assert.Empty(Form.Setting.Angles);
        }

        [Fact]
        public void CanvasSizeRebuildsTheCanvasAndKeepsDrawing()
        {
            Shape("lp", 10, 10, 50, 50);
            // The new size must reach both the canvas and the settings, and drawing must still add
            // paths afterwards.
            Item("View", "Canvas 640x480").PerformClick();
            Assert.Equal(new Size(640, 480), Form.Canvas.Size);
            Assert.Equal(640, Form.Setting.Width);
            Shape("lp", 60, 60, 90, 90);
            Assert.Equal(2, Form.Container.Paths.Count);
        }

        /// <summary>
        /// Sets the assistant to the given line type at width 4, paints the canvas into a 100x100
        /// bitmap and counts the pixels that are not white.
        /// </summary>
        int Inked(AssistantLineType type)
        {
            Form.Assistant.LineType = type;
            Form.Assistant.Width = 4;
            using (Bitmap bitmap = new Bitmap(100, 100))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                Form.PaintCanvas(g);
                int count = 0;
                for (int x = 0; x < 100; x++)
                    for (int y = 0; y < 100; y++)
                        if (bitmap.GetPixel(x, y).ToArgb() != Color.White.ToArgb()) count++;
                return count;
            }
        }

        [Fact]
        public void SolidAssistantLinesStaySolidAfterDotted()
        {
            int solid = Inked(AssistantLineType.SolidLine);
            Assert.True(solid > 0);
            Assert.True(Inked(AssistantLineType.DotLine) < solid);
            // A solid line drawn after the dotted one must paint the same count as the first solid
            // line, so the dotted state must not carry over.
            Assert.Equal(solid, Inked(AssistantLineType.SolidLine));
            Assert.Equal(0, Inked(AssistantLineType.None));
        }

        [Fact]
        public void UndoAndRedoWalkTheHistory()
        {
            Shape("lp", 10, 10, 50, 50);
            Shape("lp", 60, 10, 90, 50);
            Shape("lp", 100, 10, 150, 50);
            // Three shapes give four history items. Three undos count the paths down 2, 1, 0, two
            // redos bring back 2, and RunTo(3) must restore the third line.
            Assert.Equal(4, Form.History.Items.Count);
            for (int i = 2; i >= 0; i--)
            {
                Item("Edit", "Undo").PerformClick();
                Assert.Equal(i, Form.Container.Paths.Count);
            }
            Item("Edit", "Redo").PerformClick();
            Item("Edit", "Redo").PerformClick();
            Assert.Equal(2, Form.Container.Paths.Count);
            Form.RunTo(3);
            Assert.Equal(new PointF(150, 50), Form.Container.Paths[2].Path.PathPoints[1]);
        }

        [Fact]
        public void RulerMarkFollowsTheMouseWhenZoomed()
        {
            Item("View", "Zoom in").PerformClick();
            Form.CanvasMove(new PointF(311, 211));
            using (Bitmap bitmap = new Bitmap(1000, 100))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                MainForm.PaintRuler(Form.GuageX, g);
                // Each column's ink is the count of pixels with nonzero alpha. The column with the
                // most ink must be 311, the pointer's x.
                int[] ink = Enumerable.Range(0, 1000).Select(x => Enumerable.Range(0, 100).Count(y => bitmap.GetPixel(x, y).A != 0)).ToArray();
                Assert.Equal(311, System.Array.IndexOf(ink, ink.Max()));
            }
        }

        [Fact]
        public void ResetAllAfterAZoomPutsTheShapesBack()
        {
            Shape("re", 100, 100, 200, 200);
            Item("View", "Zoom in").PerformClick();
            Item("View", "Rotate 45").PerformClick();
            Item("View", "Reset all").PerformClick();
            RectangleF bounds = Form.Container.Paths[0].Path.GetBounds();
            // After zoom, rotation and Reset all, the shape's left edge must be back at 100 and
            // its bottom at 200.
            Assert.True(System.Math.Abs(bounds.X - 100) < 0.01 && System.Math.Abs(bounds.Bottom - 200) < 0.01, bounds.ToString());
        }
    }
}
