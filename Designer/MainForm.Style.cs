/*
 * Holds the fill and line state used for new drawing, builds the Style and Stencil menus, and
 * draws or clears stencil plates. FillBanks fills the static texture, line and shape banks from
 * the Resources folders under the program directory. The constructor calls it before
 * BuildStyleMenus, which lists those banks' keys. Fill items go through SetFill, which records the
 * fill kind and runs the setup for it. CurrentBrush then makes the brush at click time, and it
 * sizes gradient brushes to the clicked shape. Line items change LineManager, and SetPen passes
 * the resulting pen to DrawPen and the Guide.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

using BeldeMex.Drawing.Style;
using BeldeMex.Drawing.Style.Filter;
using BeldeMex.Drawing.Style.StencilConcept;
using BeldeMex.Model;

namespace BeldeMex.Designer
{
    /// <summary>
    /// 填充样式、线条样式与模板
    /// </summary>
    public partial class MainForm
    {
        /// <summary>
        /// The default fill is solid SkyBlue, matching FillKind and FillColor1 below.
        /// </summary>
        internal FillStyleManager FillManager = new FillStyleManager().SetSolid(Color.SkyBlue);
        internal LineStyleManager LineManager = new LineStyleManager();
        internal FillStyle FillKind = FillStyle.Solid;
        /// <summary>
        /// Solid, hatch and filter brushes read these colours only when their menu item is chosen,
        /// so a new colour needs that item again. Gradients read them on every fill in
        /// CurrentBrush.
        /// </summary>
        internal Color FillColor1 = Color.SkyBlue;
        internal Color FillColor2 = Color.White;
        internal StencilPlateBankConcept Stencils = new StencilPlateBankConcept();
        /// <summary>
        /// Null while no stencil is drawn. ClearStencil checks this before removing one.
        /// </summary>
        internal StencilPlate Stencil;

        /// <summary>
        /// 各样式库的目录：程序目录下 Resources 中随程序发布的文件
        /// </summary>
        internal static void FillBanks()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // All three banks share the program directory as root and store their paths relative
            // to it.
            TextureStyleBank.StartUpPath = LineStyleBank.StartUpPath = CustomShapeBank.StartUpPath = root;
            // Directory.GetFiles throws when a folder is absent, so the Textures and Lines folders
            // have to exist. Every file in them is taken, whatever its extension.
            foreach (string file in Directory.GetFiles(Path.Combine(root, "Resources", "Textures")))
            {
                // The key is the file name without its extension, and the value is the relative
                // path. For example, wood.png becomes key wood with value
                // Resources\Textures\wood.png, and a later file with the same base name replaces
                // it.
                TextureStyleBank.CustomTexture[Path.GetFileNameWithoutExtension(file)] = Path.Combine("Resources", "Textures", Path.GetFileName(file));
            }
            foreach (string file in Directory.GetFiles(Path.Combine(root, "Resources", "Lines")))
            {
                LineStyleBank.CustomLine[Path.GetFileNameWithoutExtension(file)] = Path.Combine("Resources", "Lines", Path.GetFileName(file));
            }
            // Created first because SaveShape writes here. CreateDirectory does nothing when the
            // folder already exists.
            Directory.CreateDirectory(Path.Combine(root, "Resources", "Shapes"));
            foreach (string file in Directory.GetFiles(Path.Combine(root, "Resources", "Shapes"), "*.shape"))
            {
                CustomShapeBank.CustomShape[Path.GetFileNameWithoutExtension(file)] = Path.Combine("Resources", "Shapes", Path.GetFileName(file));
            }
        }

        private void BuildStyleMenus()
        {
            ToolStripMenuItem style = new ToolStripMenuItem("Style");
            // Cancelling the colour dialog returns the old colour, so the field keeps its value.
            style.DropDownItems.Add("Fill colour 1...", null, (s, e) => FillColor1 = PickColor(FillColor1));
            style.DropDownItems.Add("Fill colour 2...", null, (s, e) => FillColor2 = PickColor(FillColor2));
            style.DropDownItems.Add("Fill Solid", null, (s, e) => SetFill(FillStyle.Solid, () => FillManager.SetSolid(FillColor1)));
            ToolStripMenuItem hatch = new ToolStripMenuItem("Fill Hatch");
            // Min, Max and LargeGrid are other names of Horizontal and Cross. The styles are split
            // in two submenus, since one list of them is taller than the screen.
            string[] hatches = Array.FindAll(Enum.GetNames(typeof(HatchStyle)), n => n != "Min" && n != "Max" && n != "LargeGrid");
            // Styles are grouped 27 to a submenu. Each index where i % 27 == 0 opens a group
            // titled with its first and last names, and item i goes into group i / 27. With 53
            // names, group 0 holds 0 to 26 and group 1 holds 27 to 52.
            for (int i = 0; i < hatches.Length; i++)
            {
                if (i % 27 == 0) hatch.DropDownItems.Add(new ToolStripMenuItem(hatches[i] + " - " + hatches[Math.Min(i + 26, hatches.Length - 1)]));
                // Parsed from the name string. The loop-local v gives each lambda its own style.
                HatchStyle v = (HatchStyle)Enum.Parse(typeof(HatchStyle), hatches[i]);
                ((ToolStripMenuItem)hatch.DropDownItems[i / 27]).DropDownItems.Add(hatches[i], null, (s, e) => SetFill(FillStyle.Hatch, () => FillManager.SetHatch(v, FillColor1, FillColor2)));
            }
            style.DropDownItems.Add(hatch);
            foreach (LinearGradientMode m in Enum.GetValues(typeof(LinearGradientMode)))
            {
                LinearGradientMode v = m;
                // This only stores the gradient mode. CurrentBrush builds the brush from the
                // bounds of the clicked shape.
                style.DropDownItems.Add("Fill LinearGradual " + v, null, (s, e) => SetFill(FillStyle.LinearGradual, () => Filler.LinearGradientMode = v));
            }
            // The setup is empty because the path gradient is built entirely in CurrentBrush at
            // each fill.
            style.DropDownItems.Add("Fill PathGradient", null, (s, e) => SetFill(FillStyle.PathGradient, () => { }));
            foreach (string key in TextureStyleBank.CustomTexture.Keys)
            {
                string k = key;
                style.DropDownItems.Add("Fill Texture " + k, null, (s, e) => SetFill(FillStyle.Texture, () => FillManager.SetTexture(k, WrapMode.Tile)));
                // Each texture gets one item per FilterType value, so 3 textures and 4 filter
                // types add 3 + 12 items.
                foreach (FilterType f in Enum.GetValues(typeof(FilterType)))
                {
                    FilterType v = f;
                    style.DropDownItems.Add("Fill Filter " + v + " " + k, null, (s, e) => SetFill(FillStyle.Filter, () => FillManager.SetFilters(new[] { v }, k, WrapMode.Tile)));
                }
            }
            style.DropDownItems.Add(new ToolStripSeparator());
            // The LineManager setters return the manager, so SetPen can take its pen. The colour
            // dialog starts from the current pen colour.
            style.DropDownItems.Add("Line colour...", null, (s, e) => SetPen(LineManager.SetColor(PickColor(DrawPen.Color))));
            foreach (int width in new[] { 1, 2, 4, 8 })
            {
                int w = width;
                style.DropDownItems.Add("Line width " + w, null, (s, e) => SetPen(LineManager.SetWidth(w)));
            }
            foreach (DashStyle d in new[] { DashStyle.Solid, DashStyle.Dash, DashStyle.Dot, DashStyle.DashDot, DashStyle.DashDotDot })
            {
                DashStyle v = d;
                style.DropDownItems.Add("Line System " + v, null, (s, e) => SetPen(LineManager.SetPattern(LinePattern.System).SetSystemLineStyle(v)));
            }
            foreach (LineCap c in new[] { LineCap.Flat, LineCap.Round, LineCap.Triangle, LineCap.ArrowAnchor })
            {
                LineCap v = c;
                // The same cap is set at both ends of the line.
                style.DropDownItems.Add("Line caps " + v, null, (s, e) => SetPen(LineManager.SetStartCap(v).SetEndCap(v)));
            }
            // A fixed four-entry pattern is handed to the custom-line pattern.
            style.DropDownItems.Add("Line CustomLine", null, (s, e) => SetPen(LineManager.SetPattern(LinePattern.CustomLine).SetCustomLinePattern(new float[] { 1, 0.5f, 0.25f, 0.5f })));
            foreach (string key in LineStyleBank.CustomLine.Keys)
            {
                string k = key;
                style.DropDownItems.Add("Line CustomTexture " + k, null, (s, e) => SetPen(LineManager.SetPattern(LinePattern.CustomTexture).SetTexture(k)));
                // Merge sets both a bank texture and a fixed two-entry pattern.
                style.DropDownItems.Add("Line Merge " + k, null, (s, e) => SetPen(LineManager.SetPattern(LinePattern.Merge).SetTexture(k).SetCustomLinePattern(new float[] { 1, 0.5f })));
            }
            // Index 3 puts Style after Edit, Format and View. File is inserted in front later.
            MainMenu.Items.Insert(3, style);

            ToolStripMenuItem stencil = new ToolStripMenuItem("Stencil");
            // The name and comment lists are read by the same index, so they must be the same
            // length and in the same order.
            for (int i = 0; i < Stencils.GetAllName().Count; i++)
            {
                string name = Stencils.GetAllName()[i];
                // name is declared inside the loop, so each item draws its own stencil.
                stencil.DropDownItems.Add(name + "  " + Stencils.GetAllComment()[i], null, (s, e) => DrawStencil(name));
            }
            stencil.DropDownItems.Add("Clear", null, (s, e) => ClearStencil());
            MainMenu.Items.Insert(4, stencil);
        }

        internal void SetFill(FillStyle kind, Action set)
        {
            // The kind is recorded before the setup runs. For gradients the setup does little or
            // nothing, and CurrentBrush does the work.
            FillKind = kind;
            set();
        }

        private Color PickColor(Color color)
        {
            ColorDialog dialog = new ColorDialog();
            dialog.Color = color;
            // Cancelling returns the colour passed in unchanged.
            return dialog.ShowDialog(this) == DialogResult.OK ? dialog.Color : color;
        }

        /// <summary>
        /// 当前画笔来自线条样式管理器
        /// </summary>
        internal void SetPen(LineStyleManager manager)
        {
            DrawPen = manager.GetPen();
            // The Guide holds its own pen reference, so it must be given the new pen as well as
            // DrawPen.
            Guide.DrawPen = DrawPen;
        }

        /// <summary>
        /// 当前画刷；渐变的矩形与路径取自被填充的图形
        /// </summary>
        internal Brush CurrentBrush(PointF point)
        {
            GraphicsPath shape = new GraphicsPath();
            // If the click is inside no path, gradients span the whole canvas rectangle NowWidth x
            // NowHeight.
            shape.AddRectangle(new RectangleF(0, 0, Setting.NowWidth, Setting.NowHeight));
            // There is no break, so the last path in Container.Paths that contains the point wins.
            // A click inside paths 0 and 2 uses path 2.
            foreach (PathMember member in Container.Paths)
            {
                if (member.Path.IsVisible(point)) shape = member.Path;
            }
            // A two-colour blend running from FillColor1 at 0 to FillColor2 at 1.
            ColorBlend blend = new ColorBlend();
            blend.Colors = new[] { FillColor1, FillColor2 };
            blend.Positions = new[] { 0f, 1f };
            // Only the two gradient kinds are rebuilt here. Every other kind uses the manager
            // state left by its menu item.
            if (FillKind == FillStyle.LinearGradual)
            {
                FillManager.SetLinearGradual(shape.GetBounds(), blend, Filler.LinearGradientMode);
            }
            else if (FillKind == FillStyle.PathGradient)
            {
                // FillColor1 is given as the centre colour and FillColor2 as the one surround
                // colour, with Clamp wrapping.
                FillManager.SetPathGradient(shape, FillColor1, new[] { FillColor2 }, 0.5f, WrapMode.Clamp);
            }
            return FillManager.GetBrush();
        }

        internal void DrawStencil(string name)
        {
            // Clearing first leaves at most one stencil on the canvas.
            ClearStencil();
            Stencil = Stencils.GetObject(name);
            Stencil.DrawPen = DrawPen;
            Stencil.DrawStencil(UseObject);
            // The name is stored in the setting, so it is saved with the project.
            Setting.StencilPlate = name;
            Canvas.Invalidate();
        }

        internal void ClearStencil()
        {
            if (Stencil != null)
            {
                Stencil.ClearStencil(UseObject);
                Stencil = null;
            }
            // The setting is cleared and the canvas repainted even when no stencil was drawn.
            Setting.StencilPlate = null;
            Canvas.Invalidate();
        }
    }
}
