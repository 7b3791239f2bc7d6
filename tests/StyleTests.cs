/*
 * Tests the Style and Stencil menus and the Relievo filter on a window that starts with one re
 * shape from (10,10) to (200,100). Fill items followed by the ff command must add regions whose
 * brush type matches the chosen style. Line items must change the guide's pen, and the shape drawn
 * next must use it. A stencil must add marked paths that Clear removes again. The Hatch submenu
 * must offer every HatchStyle exactly once, grouped into submenus.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BeldeMex.Drawing.Style.Filter;
using BeldeMex.Model;
using Xunit;

namespace BeldeMex.Tests
{
    public class StyleTests : Window
    {
        public StyleTests()
        {
            Form.RunLine("re");
            Click(10, 10);
            Click(200, 100);
        }

        /// <summary>
        /// Optionally picks a Style item, then fills at (50,50), inside the shape, and returns the
        /// brush of the newest region, which is last in the list.
        /// </summary>
        Brush FillWith(string item)
        {
            if (item != null) Item("Style", item).PerformClick();
            Form.RunLine("ff");
            Click(50, 50);
            return Form.Container.Regions[Form.Container.Regions.Count - 1].Brush;
        }

        [Fact]
        public void EachFillStyleLandsAsARegionAndDeleteFillRemovesIt()
        {
            // The working directory moves to the temp folder for the fills. The finally block
            // restores it even when an assert fails, so later tests see the old directory.
            string cwd = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(Path.GetTempPath());
            try
            {
                Assert.IsType<SolidBrush>(FillWith(null));
                ((ToolStripMenuItem)((ToolStripMenuItem)Item("Style", "Fill Hatch")).DropDownItems[0]).DropDownItems[0].PerformClick();
                // The item clicked just above, the first item of the first Hatch group, stays in
                // force, so the next fill without a named item uses a HatchBrush.
                Assert.IsType<HatchBrush>(FillWith(null));
                Assert.IsType<LinearGradientBrush>(FillWith("Fill LinearGradual Horizontal"));
                Assert.IsType<PathGradientBrush>(FillWith("Fill PathGradient"));
                Assert.IsType<TextureBrush>(FillWith("Fill Texture bricks"));
                Assert.IsType<TextureBrush>(FillWith("Fill Filter Monochrome checker"));
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
            }
            // Six regions are stacked at (50,50), and a single fd click there must remove them
            // all.
            Form.RunLine("fd");
            Click(50, 50);
            Assert.Empty(Form.Container.Regions);
        }

        [Fact]
        public void LinePatternsMakeTheDrawingPen()
        {
            // Each item changes Guide.DrawPen. Merge rope must end with a TextureFill pen whose
            // DashStyle is Custom.
            Item("Style", "Line System Dash").PerformClick();
            Assert.Equal(DashStyle.Dash, Form.Guide.DrawPen.DashStyle);
            Item("Style", "Line caps Round").PerformClick();
            Assert.Equal(LineCap.Round, Form.Guide.DrawPen.EndCap);
            Item("Style", "Line CustomLine").PerformClick();
            Assert.Equal(new float[] { 1, 0.5f, 0.25f, 0.5f }, Form.Guide.DrawPen.DashPattern);
            Item("Style", "Line CustomTexture rope").PerformClick();
            Assert.Equal(PenType.TextureFill, Form.Guide.DrawPen.PenType);
            Item("Style", "Line Merge rope").PerformClick();
            Assert.Equal(PenType.TextureFill, Form.Guide.DrawPen.PenType);
            Assert.Equal(DashStyle.Custom, Form.Guide.DrawPen.DashStyle);
            // The new line is path 1, after the re shape, and it must carry the texture pen.
            Form.RunLine("lp");
            Click(10, 150);
            Click(100, 150);
            Assert.Equal(PenType.TextureFill, Form.Container.Paths[1].Pen.PenType);
        }

        [Fact]
        public void StencilIsDrawnAndCleared()
        {
            // The stencil adds paths marked IfStencil. Clear removes only those, so the re shape
            // is the one path left.
            Form.DrawStencil("ArmyStar");
            Assert.Equal("ArmyStar", Form.Setting.StencilPlate);
            Assert.Contains(Form.Container.Paths, p => p.IfStencil);
            Item("Stencil", "Clear").PerformClick();
            Assert.DoesNotContain(Form.Container.Paths, p => p.IfStencil);
            Assert.Single(Form.Container.Paths);
        }

        [Fact]
        public void RelievoUndoTreatsRedAsTheOtherChannels()
        {
            // A uniform 100,100,100 grey bitmap goes through Relievo and back through its undo,
            // and red must come out equal to green.
            Bitmap bitmap = new Bitmap(4, 4);
            for (int x = 0; x < 4; x++)
                for (int y = 0; y < 4; y++)
                    bitmap.SetPixel(x, y, Color.FromArgb(100, 100, 100));
            Filter filter = FilterManager.GetFilter(FilterType.Relievo);
            Color color = filter.UndoFilter(filter.DoFilter(bitmap)).GetPixel(1, 1);
            Assert.Equal(color.G, color.R);
        }

        [Fact]
        public void EveryHatchStyleOnceByNameAndOnTheScreen()
        {
            ToolStripMenuItem hatch = (ToolStripMenuItem)Item("Style", "Fill Hatch");
            // Hatch items sit one submenu deeper. The list flattens every group's items so each
            // can be clicked and checked against the HatchStyle named by its text.
            var items = hatch.DropDownItems.Cast<ToolStripMenuItem>().SelectMany(part => part.DropDownItems.Cast<ToolStripItem>()).ToList();
            // Each group must hold fewer than 1024/22 items, so at most 46.
            Assert.All(hatch.DropDownItems.Cast<ToolStripMenuItem>(), part => Assert.True(part.DropDownItems.Count * 22 < 1024));
            foreach (ToolStripItem item in items)
            {
                item.PerformClick();
                Assert.Equal(Enum.Parse(typeof(HatchStyle), item.Text), ((HatchBrush)Form.FillManager.GetBrush()).HatchStyle);
            }
            // No item may be named Min or Max. The 53 items must parse to 53 distinct styles, so
            // no style appears twice.
            Assert.DoesNotContain(items, i => i.Text == "Min" || i.Text == "Max");
            Assert.Equal(53, items.Select(i => Enum.Parse(typeof(HatchStyle), i.Text)).Distinct().Count());
            Assert.Equal(53, items.Count);
        }
    }
}
