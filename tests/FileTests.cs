/*
 * Round-trips projects and other files through MainForm and checks what survives. Reopen saves to
 * a temp file, discards the form, builds a fresh MainForm, loads the file and paints it once, so
 * later assertions read the loaded state. Other cases cover saving under a culture with a comma
 * decimal separator, loading a pen from its XML brush element, New, image export, saved shapes,
 * print preview, and a project file that fails to open.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BeldeMex.Model;
using BeldeMex.Designer;
using BeldeMex.IO;
using Xunit;

namespace BeldeMex.Tests
{
    public class FileTests : Window
    {
        /// <summary>
        /// Puts each file in the system temp folder; every run reuses the same names.
        /// </summary>
        string File(string name) { return Path.Combine(Path.GetTempPath(), name); }

        /// <summary>
        /// Replaces the test's Form with the reopened one and also returns it; the old form's parts
        /// are disposed before the new form is created.
        /// </summary>
        MainForm Reopen(string file)
        {
            Form.SaveProject(file);
            Form.DisposeParts();
            Form = new MainForm();
            Form.OpenProject(file);
            // Forces a collection and waits for finalizers, so anything the disposed form released
            // is finalized before the new form paints. The paint into an 800×600 bitmap then uses
            // only what loading produced.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            using (Bitmap bitmap = new Bitmap(800, 600))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                Form.PaintCanvas(g);
            }
            return Form;
        }

        [Fact]
        public void SaveThenOpenKeepsShapesFillsTextsAndRotation()
        {
            // Four rectangles side by side, each 90 wide; the points at x 50, 150, 250 and 350, y
            // = 30, inside them are the fill clicks below.
            Shape("re", 10, 10, 100, 60);
            Shape("re", 110, 10, 200, 60);
            Shape("re", 210, 10, 300, 60);
            Shape("re", 310, 10, 400, 60);
            Form.RunLine("ff");
            Click(50, 30);
            // A style item chosen after a click sets the fill for the next click. So the first
            // region keeps a solid brush and the second gets the vertical gradient.
            Item("Style", "Fill LinearGradual Vertical").PerformClick();
            Click(150, 30);
            Item("Style", "Fill PathGradient").PerformClick();
            Click(250, 30);
            Item("Style", "Fill Texture bricks").PerformClick();
            Click(350, 30);
            // The fifth region comes from calling Filler.Fill directly with a horizontal mode and
            // a gradient brush, at a point outside all four rectangles.
            Form.Filler.LinearGradientMode = LinearGradientMode.Horizontal;
            Form.Filler.Fill(new PointF(600, 400), new LinearGradientBrush(new RectangleF(0, 0, 10, 10), Color.Red, Color.Blue, 0f));
            // The custom line style gives the next line the dash pattern that is checked on path 4
            // after reopening.
            Item("Style", "Line CustomLine").PerformClick();
            Form.RunLine("lp");
            Click(10, 100);
            Click(100, 100);
            // Text is placed by clicking, typing into TextInput and clicking elsewhere. The later
            // 15 degree view rotation is stored both on the text and in Setting.Angles.
            Form.RunLine("tt");
            Click(10, 200);
            Form.TextInput.Text = "Hello";
            Click(10, 300);
            Item("View", "Rotate 15").PerformClick();
            ((PathGradientBrush)Form.Container.Regions[2].Brush).FocusScales = new PointF(0.25f, 0.5f);

            // The focus scales set just before saving must come back unchanged with the path
            // gradient brush.
            Reopen(File("roundtrip.bdm"));
            Assert.Equal(5, Form.Container.Paths.Count);
            Assert.Equal(new[] { "Hello" }, Form.Container.Texts.Select(t => t.Text));
            Assert.Equal(15, Form.Container.Texts[0].Angle);
            Assert.Equal(new float[] { 15 }, Form.Setting.Angles);
            Assert.Equal(new[] { typeof(SolidBrush), typeof(LinearGradientBrush), typeof(PathGradientBrush), typeof(TextureBrush), typeof(LinearGradientBrush) },
                Form.Container.Regions.Select(r => r.Brush.GetType()));
            Assert.Equal(LinearGradientMode.Vertical, Form.Container.Regions[1].LinearGradientMode);
            Assert.Equal(new PointF(0.25f, 0.5f), ((PathGradientBrush)Form.Container.Regions[2].Brush).FocusScales);
            Assert.Equal(new float[] { 1, 0.5f, 0.25f, 0.5f }, Form.Container.Paths[4].Pen.DashPattern);
            // An assistant line colour that was never set stays empty. The white background is
            // compared by ARGB, because Color equality also compares whether a colour is named.
            Assert.True(Form.Setting.AssistantLineColor.IsEmpty);
            Assert.Equal(Color.White.ToArgb(), Form.Setting.BackColor.ToArgb());
            // The title shows the default project name with the full path, and the path is added
            // to the recent-project list.
            Assert.Equal("BeldeMex - NewProject (" + File("roundtrip.bdm") + ")", Form.Text);
            Assert.Contains(File("roundtrip.bdm"), RecentlyProject.Recently.Values);
        }

        [Fact]
        public void SavedUnderACommaCultureOpensTheSame()
        {
            CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // de-DE writes 0.5 as 0,5, so saving and loading must not depend on the current
            // culture's number format. The finally block restores the thread's culture for the
            // other tests.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Shape("ep", 100, 100, 250, 180);
                Item("Style", "Line CustomLine").PerformClick();
                Shape("lp", 10, 300, 200, 300);
                Form.RunLine("ss");
                Click(175, 100);
                // The selected ellipse is saved as "oval" and placed again at (400,400), keeping
                // its 150 by 80 size.
                Form.SaveShape("oval");
                Form.PlaceShape("oval");
                Click(400, 400);
                Assert.Equal(new SizeF(150, 80), Form.Container.Paths[2].Path.GetBounds().Size);
                Item("View", "Zoom in").PerformClick();
                Item("View", "Zoom in").PerformClick();
                Item("View", "Rotate 15").PerformClick();
                RectangleF oval = Form.Container.Paths[0].Path.GetBounds();

                Reopen(File("comma.bdm"));
                RectangleF opened = Form.Container.Paths[0].Path.GetBounds();
                // The ellipse's X and Bottom must match within 0.01 after reopening, despite two
                // zooms and a view rotation.
                Assert.True(Math.Abs(oval.X - opened.X) + Math.Abs(oval.Bottom - opened.Bottom) < 0.01, oval + " " + opened);
                Assert.Equal(new float[] { 1, 0.5f, 0.25f, 0.5f }, Form.Container.Paths[1].Pen.DashPattern);
                Assert.Equal(new PointF(625, 468.75f), Form.Setting.RotatePoints[0]);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ATexturePenLoadsFromItsBrush()
        {
            // Builds a container by hand: one line with a red pen, and one region with a texture
            // brush.
            DrawContainer container = new DrawContainer();
            GraphicsPath path = new GraphicsPath();
            path.AddLine(0, 0, 10, 10);
            container.Paths.Add(new PathMember { Key = 0, Path = path, Pen = new Pen(Color.Red) });
            container.Regions.Add(new RegionMember { Key = 0, PathKey = -1, Region = new Region(path), Brush = new TextureBrush(new Bitmap(4, 4)) });
            // Saves to XML, rewinds the stream and reads it back as text.
            string xml = new StreamReader(Rewound(new ContainerSaver().Save(container))).ReadToEnd();
            // Takes the texture brush element written for the region.
            string texture = Regex.Match(xml, "<Brush BrushType=\"TextureBrush\"[^>]*/>").Value;
            // Removing each Pen Color attribute and swapping each SolidBrush element for the
            // texture element leaves the pen described only by a texture brush. That pen must load
            // as a TextureFill pen.
            xml = Regex.Replace(xml, "(<Pen[^>]*) Color=\"[^\"]*\"", "$1");
            xml = Regex.Replace(xml, "<Brush BrushType=\"SolidBrush\"[^>]*/>", texture);
            DrawContainer loaded = (DrawContainer)new ContainerLoader().Load(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
            Assert.Equal(PenType.TextureFill, loaded.Paths[0].Pen.PenType);
        }

        [Fact]
        public void NewStartsAnEmptyDrawing()
        {
            Shape("re", 10, 10, 60, 40);
            Item("View", "Zoom in").PerformClick();
            // New clears the paths and resets the zoom scale to 1 and the title, and drawing still
            // works afterwards.
            Item("File", "New").PerformClick();
            Assert.Empty(Form.Container.Paths);
            Assert.Equal(1, Form.Setting.Scale);
            Assert.Equal("BeldeMex", Form.Text);
            Shape("re", 10, 10, 60, 40);
            Assert.Single(Form.Container.Paths);
        }

        [Fact]
        public void ExportedImageShowsTheDrawingWithRotatedText()
        {
            Form.RunLine("tt");
            Click(100, 100);
            Form.TextInput.Text = "WWWWWWWW";
            Click(10, 300);
            Form.Container.Texts[0].Angle = 90;
            Form.RunLine("re");
            Click(300, 300);
            Click(400, 400);
            Form.Export(File("export.png"));
            using (Bitmap bitmap = new Bitmap(File("export.png")))
            {
                // The export keeps the 800×600 canvas size, and (300,350) lies on the rectangle's
                // left edge, which is drawn black.
                Assert.Equal(new Size(800, 600), bitmap.Size);
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(300, 350).ToArgb());
                int inkBelow = 0, inkRight = 0;
                // Counts dark pixels in a strip under the text's start (x 80..99, y 120..159) and
                // in a strip to its right (x 120..159, y 100..119). At 90 degrees the letters run
                // downward, so only the first strip has ink.
                for (int i = 20; i < 60; i++)
                    for (int j = 0; j < 20; j++)
                    {
                        if (bitmap.GetPixel(80 + j, 100 + i).GetBrightness() < 0.5) inkBelow++;
                        if (bitmap.GetPixel(100 + i, 100 + j).GetBrightness() < 0.5) inkRight++;
                    }
                Assert.True(inkBelow > 20 && inkRight == 0, inkBelow + " " + inkRight);
            }
            // Two view rotations are both undone for the text, as for the shapes.
            Form.Container.Texts[0].Angle = 0;
            Item("View", "Rotate 90").PerformClick();
            Item("View", "Rotate 90").PerformClick();
            Form.Export(File("export.png"));
            using (Bitmap bitmap = new Bitmap(File("export.png")))
            {
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(300, 350).ToArgb());
                int inkRight = 0;
                for (int i = 20; i < 60; i++)
                    for (int j = 0; j < 20; j++)
                        if (bitmap.GetPixel(100 + i, 100 + j).GetBrightness() < 0.5) inkRight++;
                Assert.True(inkRight > 20, inkRight.ToString());
            }
            // The export format follows the extension: a JPEG starts with FF D8 and a BMP with the
            // bytes "BM".
            Form.Export(File("export.jpg"));
            Form.Export(File("export.bmp"));
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, System.IO.File.ReadAllBytes(File("export.jpg")).Take(2));
            Assert.Equal(new byte[] { 0x42, 0x4D }, System.IO.File.ReadAllBytes(File("export.bmp")).Take(2));
        }

        [Fact]
        public void SavedShapeIsPlacedWithOneClick()
        {
            Shape("re", 10, 10, 60, 40);
            Form.RunLine("ss");
            Click(10, 20);
            Form.SaveShape("box");
            Form.PlaceShape("box");
            Click(200, 200);
            Assert.Equal(2, Form.Container.Paths.Count);
            // Placing needs one click and keeps the 50 by 30 size of the saved rectangle.
            Assert.Equal(new SizeF(50, 30), Form.Container.Paths[1].Path.GetBounds().Size);
        }

        [Fact]
        public void PrintPreviewRendersThePage()
        {
            Shape("re", 10, 10, 60, 40);
            // The preview controller collects pages in memory instead of sending them to a
            // printer; this drawing yields exactly one page.
            var preview = new System.Drawing.Printing.PreviewPrintController();
            var document = Form.PrintDocument();
            document.PrintController = preview;
            document.Print();
            Assert.Single(preview.GetPreviewPageInfo());
        }

        [Fact]
        public void OpenOfAWrongFileIsToldAndKeepsTheDrawing()
        {
            Shape("re", 10, 10, 60, 40);
            System.IO.File.WriteAllText(File("junk.bdm"), "not a project");
            int told = 0;
            // A Windows Forms timer ticks on the UI thread's message loop, which keeps running
            // while a box opened during OpenProject is up. Each tick closes and counts every open
            // form other than the main one.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != Form).ToList())
                {
                    told++;
                    box.Close();
                }
            };
            timer.Start();
            Form.OpenProject(File("junk.bdm"));
            timer.Dispose();
            // Exactly one box was shown, and the existing rectangle is still there.
            Assert.Equal(1, told);
            Assert.Single(Form.Container.Paths);
        }

        /// <summary>
        /// Moves a stream back to its start so it can be read after being written; the same stream
        /// is returned.
        /// </summary>
        static Stream Rewound(Stream stream)
        {
            stream.Position = 0;
            return stream;
        }
    }
}
