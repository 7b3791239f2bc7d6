using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BeldeMex.Designer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BeldeMex.Tests
{
    /// <summary>
    /// The main window as the program builds it; its parts are disposed after each test.
    /// </summary>
    public abstract class Window : IDisposable
    {
        internal MainForm Form = new MainForm();

        internal ToolStripItem Item(string menu, string text)
        {
            ToolStripMenuItem m = Form.MainMenu.Items.Cast<ToolStripMenuItem>().First(i => i.Text == menu);
            return m.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == text);
        }

        /// <summary>
        /// A two-point shape from its key, as typed at the command line.
        /// </summary>
        internal void Shape(string key, float x1, float y1, float x2, float y2)
        {
            Form.RunLine(key);
            Click(x1, y1);
            Click(x2, y2);
        }

        internal void Click(float x, float y)
        {
            Form.CanvasMove(new PointF(x, y));
            Form.CanvasDown(new PointF(x, y), MouseButtons.Left);
            Form.CanvasUp(new PointF(x, y));
        }

        internal void Drag(float x1, float y1, float x2, float y2)
        {
            Form.CanvasDown(new PointF(x1, y1), MouseButtons.Left);
            Form.CanvasMove(new PointF((x1 + x2) / 2, (y1 + y2) / 2));
            Form.CanvasMove(new PointF(x2, y2));
            Form.CanvasUp(new PointF(x2, y2));
        }

        public void Dispose()
        {
            Form.DisposeParts();
            Form.Dispose();
        }
    }
}
