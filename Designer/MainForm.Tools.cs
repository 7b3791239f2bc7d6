/*
 * Provides point snapping, corner rounding, path splitting and merging, point adding and deleting,
 * and drawing statistics. CreateTools builds the three tool objects on the current UseObject.
 * CreateParts calls it, so the tools are replaced on every rebuild. Corner and point menu items
 * set Mode to a name that ToolClick recognises. CanvasDown tries ToolClick before falling back to
 * a selection operation. Picked filters every canvas point through PointPicker while Snap is on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using BeldeMex.Drawing.Operation;
using BeldeMex.Drawing.Tool;
using BeldeMex.Model;

namespace BeldeMex.Designer
{
    /// <summary>
    /// 工具：点的捕捉、倒角、拆分与合并、加点与删点、统计
    /// </summary>
    public partial class MainForm
    {
        internal PointPicker Picker;
        internal RoundCorner Corner;
        internal ShapeSpliter Spliter;
        /// <summary>
        /// Off by default. It is turned on by choosing a snap type and off by Snap off.
        /// </summary>
        internal bool Snap;

        /// <summary>
        /// 各工具建在当前的绘图对象上（打开工程后随之重建）
        /// </summary>
        private void CreateTools(Pen selectPen)
        {
            Picker = new PointPicker(UseObject, selectPen);
            Corner = new RoundCorner(UseObject, selectPen);
            Spliter = new ShapeSpliter(UseObject);
        }

        private void BuildToolsMenu()
        {
            ToolStripMenuItem tools = new ToolStripMenuItem("Tools");
            // Turning snap off also clears the pick marks and repaints the canvas.
            tools.DropDownItems.Add("Snap off", null, (s, e) => { Snap = false; Picker.ClearPick(); Canvas.Invalidate(); });
            foreach (PickOperationType type in Enum.GetValues(typeof(PickOperationType)))
            {
                PickOperationType t = type;
                // Choosing a snap type also switches snapping on.
                tools.DropDownItems.Add("Snap " + t, null, (s, e) => { Picker.PickType = t; Snap = true; });
            }
            foreach (CornerType type in Enum.GetValues(typeof(CornerType)))
            {
                CornerType t = type;
                tools.DropDownItems.Add("Corner " + t, null, (s, e) => Corner.CornerType = t);
            }
            foreach (int value in new[] { 5, 10, 20 })
            {
                int v = value;
                tools.DropDownItems.Add("Corner value " + v, null, (s, e) => Corner.CornerValue = v);
            }
            foreach (string mode in new[] { "CornerOne", "CornerAll", "AddPoint", "DeletePoint" })
            {
                string m = mode;
                // Any drawing in progress is cancelled before the mode switches, and the prompt
                // shows the mode name.
                tools.DropDownItems.Add(m, null, (s, e) => { Guide.CancelOperation(); Mode = m; Prompt.Text = m + DrawGuide.ANNOUNCE_SPLIT; });
            }
            tools.DropDownItems.Add("Split selection", null, (s, e) =>
            {
                // The loop runs over a copy, so changes SplitPath makes to the selection list do
                // not affect it.
                foreach (PathMember member in new List<PathMember>(Selector.UnitMembers)) Spliter.SplitPath(member);
                // The selection is emptied after splitting, then the canvas is repainted.
                Selector.UnitMembers.Clear();
                Canvas.Invalidate();
            });
            tools.DropDownItems.Add("Merge selection", null, (s, e) =>
            {
                // Merging needs a selection. It gets a copy of the list and the current pen.
                if (Selector.UnitMembers.Count > 0) Spliter.MergePath(new List<PathMember>(Selector.UnitMembers), DrawPen);
                Selector.UnitMembers.Clear();
                Canvas.Invalidate();
            });
            tools.DropDownItems.Add("Statistics...", null, (s, e) =>
            {
                Form dialog = new Form();
                dialog.Text = "Statistics";
                dialog.Size = new Size(600, 400);
                TextBox text = new TextBox();
                text.Multiline = true;
                text.ScrollBars = ScrollBars.Both;
                text.ReadOnly = true;
                text.Dock = DockStyle.Fill;
                // The text is produced once when the dialog opens, as a read-only snapshot.
                text.Text = Statistics();
                dialog.Controls.Add(text);
                dialog.ShowDialog(this);
            });
            // Index 5 lands after File, Edit, Format, View and Style, so Tools comes before
            // Stencil.
            MainMenu.Items.Insert(5, tools);
        }

        /// <summary>
        /// 整个图形与选中部分的统计文字
        /// </summary>
        internal string Statistics()
        {
            // A new StatisticDrawInfo is made per call, so the numbers reflect the current
            // UseObject and setting.
            StatisticDrawInfo info = new StatisticDrawInfo(UseObject, Setting);
            return info.GetAllInfo() + "\r\n\r\n" + info.GetSelectPathInfo(Selector.UnitMembers) + "\r\n" + info.GetSelectTextInfo(Texter.UnitMembers);
        }

        /// <summary>
        /// 捕捉打开时画布上的点先经 PointPicker 取得
        /// </summary>
        internal PointF Picked(PointF point)
        {
            if (!Snap)
            {
                return point;
            }
            // The Guide's current unit and decorate keys are passed on every pick.
            Picker.OperationKeys = new List<int> { Guide.UnitKey, Guide.DecorateKey };
            PointF picked = Picker.Pick(point);
            // An empty result from Pick means nothing was caught, so the raw point is used.
            return picked.IsEmpty ? point : picked;
        }

        /// <summary>
        /// 工具模式下的点击
        /// </summary>
        private bool ToolClick(PointF point)
        {
            // Computed for every mode, but only AddPoint and DeletePoint use it, taking the first
            // shape found.
            List<PathMember> shapes = Selector.OnlySelectShape(point);
            switch (Mode)
            {
                case "CornerOne":
                    Corner.CornerOne(point);
                    return true;
                case "CornerAll":
                    Corner.CornerAll(point);
                    return true;
                case "AddPoint":
                    if (shapes.Count > 0) Spliter.AddPoint(shapes[0], point);
                    return true;
                case "DeletePoint":
                    if (shapes.Count > 0) Spliter.DeletePoint(shapes[0], point);
                    return true;
            }
            // False tells CanvasDown that Mode is not a tool, so it starts a selection operation
            // instead.
            return false;
        }
    }
}
