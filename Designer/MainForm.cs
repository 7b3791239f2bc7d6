/*
 * Builds the main window, owns every drawing part, and routes mouse, keyboard, command-line and
 * menu input to those parts. CreateParts builds the parts in dependency order on Setting and
 * Container. DisposeParts tears them down, and Rebuild runs both around FitCanvas whenever the
 * project, size or setting is replaced. The Mode string decides what a canvas click does: Draw
 * goes to DrawGuide, tool names go to ToolClick, and command texts sent by the select, text and
 * fill guides go to those guides. The History list mirrors the recorder's records, and clicking an
 * entry runs the recorder to it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

using BeldeMex.Drawing;
using BeldeMex.Drawing.Operation;
using BeldeMex.Drawing.Operation.CustomConcept;
using BeldeMex.Drawing.Tool;
using BeldeMex.Message;
using BeldeMex.Model;
using BeldeMex.Record;

namespace BeldeMex.Designer
{
    /// <summary>
    /// 双缓冲画布
    /// </summary>
    class DrawCanvas : Panel
    {
        public DrawCanvas()
        {
            // DoubleBuffered is a protected Control property, so a subclass is needed to set it.
            // It stops flicker when the canvas repaints on every mouse move.
            DoubleBuffered = true;
        }
    }

    /// <summary>
    /// 主窗口：创建各个部件并把画布、命令行和菜单接到它们上
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Replaced by OpenProject and set to null by NewProject. A null value makes CreateParts
        /// build a default setting.
        /// </summary>
        internal PaintSetting Setting;
        internal DrawContainer Container;
        internal DrawCoordinate Coordinate;
        internal AssistantLine Assistant;
        internal StaffGuage GuageX;
        internal StaffGuage GuageY;
        internal DrawUseObjects UseObject;
        internal ShapeDrawer Drawer;
        internal CustomDrawBankConcept CustomBank;
        internal DrawGuide Guide;
        internal SelectGuide Selector;
        internal TextWriter Writer;
        internal TextGuide Texter;
        internal FillDecorator Filler;
        internal PaintOpertation Painter;
        internal ClipboardPaster Paster;
        internal RecordOper Recorder;
        /// <summary>
        /// The pen for new shapes. SetPen replaces it, and CreateParts hands it to the Guide and
        /// Selector.
        /// </summary>
        internal Pen DrawPen = new Pen(Color.Black, 1);
        internal Font TextFont = new Font(FontFamily.GenericSansSerif, 12);
        internal Color TextColor = Color.Black;

        /// <summary>
        /// 画布上点击与拖动的作用：Draw，或选择、文字、填充命令的 CommandText
        /// </summary>
        internal string Mode = "Draw";
        /// <summary>
        /// The last canvas point after snapping, updated on mouse down and move. RunLine redraws
        /// the preview there and Paste drops at it.
        /// </summary>
        internal PointF LastPoint;
        internal DrawCanvas Canvas = new DrawCanvas();
        internal Label Prompt = new Label();
        internal TextBox CommandLine = new TextBox();
        internal TextBox TextInput = new TextBox();
        internal MenuStrip MainMenu = new MenuStrip();
        internal ListBox History = new ListBox();
        private Panel _area = new Panel();
        private DrawCanvas _rulerX = new DrawCanvas();
        private DrawCanvas _rulerY = new DrawCanvas();
        private CommandMessager _messager;
        private BufferedGraphicsContext _context;
        /// <summary>
        /// Made anew in each CreateParts from the canvas. It supplies the DPI and is shared with
        /// the parts that draw.
        /// </summary>
        private Graphics _canvasGraphics;
        /// <summary>
        /// True from a mouse down whose StartOper succeeded until the following mouse up.
        /// </summary>
        private bool _inOper;

        public MainForm()
        {
            Text = "BeldeMex";
            // Must run before BuildStyleMenus, which lists the banks this fills.
            FillBanks();
            Size = new Size(1000, 760);
            // With KeyPreview on, the form's KeyDown and KeyUp reach PressKey before the focused
            // control.
            KeyPreview = true;
            _area.Dock = DockStyle.Fill;
            _area.AutoScroll = true;
            // The rulers are 20-pixel strips above and to the left of the canvas. The canvas
            // starts at 800x600, which CreateParts copies into a new setting.
            _rulerX.SetBounds(20, 0, 800, 20);
            _rulerY.SetBounds(0, 20, 20, 600);
            Canvas.SetBounds(20, 20, 800, 600);
            Canvas.BackColor = Color.White;
            // The text box is a child of the canvas and is handed to TextGuide for typing text on
            // the drawing.
            Canvas.Controls.Add(TextInput);
            _area.Controls.AddRange(new Control[] { _rulerX, _rulerY, Canvas });
            Panel line = new Panel();
            line.Dock = DockStyle.Bottom;
            line.Height = 24;
            CommandLine.Dock = DockStyle.Fill;
            Prompt.Dock = DockStyle.Left;
            Prompt.AutoSize = true;
            Prompt.Text = "命令:";
            line.Controls.AddRange(new Control[] { CommandLine, Prompt });
            Controls.AddRange(new Control[] { _area, line, MainMenu });
            MainMenuStrip = MainMenu;
            // CreateParts appends the command menus first. The fixed menus inserted below at
            // indexes 0 to 5 then sit in front of them.
            CreateParts();
            ToolStripMenuItem edit = new ToolStripMenuItem("Edit");
            // Their keys are handled in PressKey, so that a text box being typed in keeps them.
            edit.DropDownItems.Add(new ToolStripMenuItem("Undo", null, (s, e) => Undo()) { ShortcutKeyDisplayString = "Ctrl+Z" });
            edit.DropDownItems.Add(new ToolStripMenuItem("Redo", null, (s, e) => StepHistory(1)) { ShortcutKeyDisplayString = "Ctrl+Y" });
            edit.DropDownItems.Add(new ToolStripMenuItem("Cut", null, (s, e) => Copy(true)) { ShortcutKeyDisplayString = "Ctrl+X" });
            edit.DropDownItems.Add(new ToolStripMenuItem("Copy", null, (s, e) => Copy(false)) { ShortcutKeyDisplayString = "Ctrl+C" });
            edit.DropDownItems.Add(new ToolStripMenuItem("Paste", null, (s, e) => Paste()) { ShortcutKeyDisplayString = "Ctrl+V" });
            edit.DropDownItems.Add("Restyle", null, (s, e) => { Selector.ChangeStyle(DrawPen); Canvas.Invalidate(); });
            MainMenu.Items.Insert(0, edit);
            ToolStripMenuItem format = new ToolStripMenuItem("Format");
            format.DropDownItems.Add("Font...", null, (s, e) =>
            {
                FontDialog dialog = new FontDialog();
                dialog.Font = TextFont;
                if (dialog.ShowDialog(this) == DialogResult.OK) ChangeTextStyle(dialog.Font, TextColor);
            });
            format.DropDownItems.Add("Colour...", null, (s, e) => ChangeTextStyle(TextFont, PickColor(TextColor)));
            MainMenu.Items.Insert(1, format);
            ToolStripMenuItem view = new ToolStripMenuItem("View");
            // Each step multiplies or divides the scale by 1.25, so scale 1 goes to 1.25 and then
            // 1.5625.
            view.DropDownItems.Add("Zoom in", null, (s, e) => Zoom(Setting.Scale * 1.25f));
            view.DropDownItems.Add("Zoom out", null, (s, e) => Zoom(Setting.Scale / 1.25f));
            view.DropDownItems.Add("Actual size", null, (s, e) => Zoom(1));
            foreach (int angle in new[] { 15, 45, 90, -90 })
            {
                int a = angle;
                // Rotates about the centre of the current canvas size, so 800x600 rotates about
                // (400, 300).
                view.DropDownItems.Add("Rotate " + a, null, (s, e) => { Painter.Rotate(new PointF(Setting.NowWidth / 2, Setting.NowHeight / 2), a); Canvas.Invalidate(); });
            }
            view.DropDownItems.Add("Undo rotation", null, (s, e) => { Painter.Rerotate(); Canvas.Invalidate(); });
            // Zoom(1) after the reset also refits the canvas and rulers.
            view.DropDownItems.Add("Reset all", null, (s, e) => { Painter.ResetAll(); Zoom(1); });
            view.DropDownItems.Add("Back colour...", null, (s, e) => { Painter.ChangeBackColor(PickColor(Setting.BackColor)); Canvas.Invalidate(); });
            foreach (Size size in new[] { new Size(640, 480), new Size(800, 600), new Size(1024, 768) })
            {
                Size z = size;
                view.DropDownItems.Add("Canvas " + z.Width + "x" + z.Height, null, (s, e) => ChangePaintSize(z.Width, z.Height));
            }
            foreach (AssistantLineType type in Enum.GetValues(typeof(AssistantLineType)))
            {
                AssistantLineType t = type;
                view.DropDownItems.Add("Assistant line " + t, null, (s, e) => { Assistant.LineType = t; Canvas.Invalidate(); });
            }
            foreach (int interval in new[] { 1, 2, 5 })
            {
                int i = interval;
                view.DropDownItems.Add("Assistant interval " + i, null, (s, e) => { Assistant.Interval = i; Canvas.Invalidate(); });
            }
            MainMenu.Items.Insert(2, view);
            BuildStyleMenus();
            BuildFileMenu();
            BuildToolsMenu();
            History.Dock = DockStyle.Right;
            History.Width = 160;
            // A click on an empty area gives index -1 and is ignored.
            History.Click += (s, e) => { if (History.SelectedIndex >= 0) RunTo(History.SelectedIndex); };
            Controls.Add(History);
            History.BringToFront();
            // Bringing the filled area to the front makes it dock last, so it takes only the space
            // left by History and the bottom line.
            _area.BringToFront();
            ShowHistory(true);
            Canvas.Paint += (s, e) => PaintCanvas(e.Graphics);
            _rulerX.Paint += (s, e) => PaintRuler(GuageX, e.Graphics);
            _rulerY.Paint += (s, e) => PaintRuler(GuageY, e.Graphics);
            // Focusing the canvas moves focus off the text boxes, so PressKey handles the next
            // shortcuts.
            Canvas.MouseDown += (s, e) => { Canvas.Focus(); CanvasDown(e.Location, e.Button); };
            Canvas.MouseMove += (s, e) => CanvasMove(e.Location);
            Canvas.MouseUp += (s, e) => CanvasUp(e.Location);
            CommandLine.KeyDown += (s, e) =>
            {
                // SuppressKeyPress keeps the Enter keystroke from reaching the box after the line
                // has run.
                if (e.KeyCode == Keys.Enter) { RunLine(CommandLine.Text); CommandLine.Clear(); e.SuppressKeyPress = true; }
            };
            TextInput.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter) { Texter.EndDraw(); Canvas.Invalidate(); e.SuppressKeyPress = true; }
            };
            // Key up is handled too, so releasing Shift or Ctrl clears the modifier flags.
            KeyDown += (s, e) => PressKey(e.KeyData, true);
            KeyUp += (s, e) => PressKey(e.KeyData, false);
            FormClosed += (s, e) => DisposeParts();
        }

        /// <summary>
        /// 按构造函数所需的顺序创建各部件，最后广播 "~Load" 让它们登记命令
        /// </summary>
        internal void CreateParts()
        {
            // A null setting means a new project, so defaults are taken from the canvas size.
            // Otherwise the loaded setting and container are reused.
            if (Setting == null)
            {
                Setting = new PaintSetting();
                Setting.Width = Setting.NowWidth = Canvas.Width;
                Setting.Height = Setting.NowHeight = Canvas.Height;
                Setting.Scale = 1;
                Setting.BackColor = Color.White;
                Setting.Unit = GraphicsUnit.Pixel;
                Setting.ProjectName = "NewProject";
                Setting.ScaleSelectType = ScaleSelectType.OneInSelect.ToString();
                Setting.AssistantLineType = AssistantLineType.None.ToString();
                Setting.SelectPenWidth = 6;
                Setting.Smooth = SmoothingMode.AntiAlias;
                Container = new DrawContainer();
            }
            // The DPI comes from a new canvas Graphics and is stored in the setting before the
            // coordinate object reads it.
            _canvasGraphics = Canvas.CreateGraphics();
            Setting.DpiX = _canvasGraphics.DpiX;
            Setting.DpiY = _canvasGraphics.DpiY;
            // Order matters here: Coordinate needs Setting; AssistantLine and the gauges need
            // Coordinate; UseObject takes all of them; everything after is built on UseObject.
            Coordinate = new DrawCoordinate(Setting);
            Assistant = new AssistantLine(_canvasGraphics, Setting, Coordinate);
            GuageX = new StaffGuage(_rulerX.CreateGraphics(), Setting, StaffGuageType.XAxis, Coordinate);
            GuageY = new StaffGuage(_rulerY.CreateGraphics(), Setting, StaffGuageType.YAxis, Coordinate);
            _context = new BufferedGraphicsContext();
            UseObject = new DrawUseObjects(Container, _canvasGraphics, Setting, Assistant, GuageX, GuageY, _context, Coordinate);
            Drawer = new ShapeDrawer(UseObject);
            CustomBank = new CustomDrawBankConcept();
            // The selection pen width comes from the setting, and a new project sets it to 6.
            Pen selectPen = new Pen(Color.Blue, Setting.SelectPenWidth);
            Guide = new DrawGuide(UseObject, new GraphicsPath(), Drawer, DrawPen, selectPen, CustomBank);
            Guide.Announce += text => Prompt.Text = text;
            Selector = new SelectGuide(UseObject, Drawer, new GraphicsPath(), DrawPen, selectPen);
            // The setting keeps the select type as a string, so it is parsed back to the enum
            // here.
            Selector.ScaleSelectType = (ScaleSelectType)Enum.Parse(typeof(ScaleSelectType), Setting.ScaleSelectType);
            Writer = new TextWriter(UseObject);
            Texter = new TextGuide(UseObject, Writer, TextInput);
            Filler = new FillDecorator(UseObject);
            Painter = new PaintOpertation(UseObject, Drawer, Filler, Writer);
            Paster = new ClipboardPaster(UseObject);
            CreateTools(selectPen);
            RecordMessage.Start();
            CallTraceSink.ProjectName = Setting.ProjectName;
            Recorder = new RecordOper(new RecordContext(), Setting.ProjectName, Container, Setting);
            // The history list is refreshed whenever the recorder reports an operation.
            Recorder.onRecordOper += ShowHistory;
            _messager = CommandFactory.GetInstance(CommandMember.MainForm);
            // The messager for MainForm routes commands from other parts to OnCommand.
            _messager.onReceived += OnCommand;
            CommandBank.LoadCommand();
            BuildCommandMenus();
            // Each rebuild starts in Draw mode.
            Mode = "Draw";
        }

        internal void DisposeParts()
        {
            // Unsubscribed first, so no command reaches the window while the parts are being
            // disposed.
            _messager.onReceived -= OnCommand;
            // Any drawing in progress is cancelled before the Guide is disposed.
            Guide.CancelOperation();
            Guide.Dispose();
            Selector.Dispose();
            Texter.Dispose();
            Filler.Dispose();
            CustomBank.Dispose();
            Recorder.onRecordOper -= ShowHistory;
            Recorder.Dispose();
            UseObject.Invalidata();
            CommandFactory.Terminate(CommandMember.MainForm);
        }

        /// <summary>
        /// 选择、文字、填充部件把命令转回窗口，窗口据此切换画布的作用
        /// </summary>
        private void OnCommand(Command command)
        {
            // Only commands addressed to the main window are handled.
            if (command.Receiver != CommandMember.MainForm)
            {
                return;
            }
            // Only these three senders switch the mode. Their CommandText becomes Mode, which
            // CanvasDown, CanvasMove and SelectOperationOf compare against.
            if (command.Sender == CommandMember.SelectGuide || command.Sender == CommandMember.TextGuide
                || command.Sender == CommandMember.FillOper)
            {
                Guide.CancelOperation();
                Mode = command.CommandText;
                Prompt.Text = command.CommandComment + DrawGuide.ANNOUNCE_SPLIT;
            }
        }

        /// <summary>
        /// 每个 CommandType 一个菜单，菜单项与命令行一样把命令交给消息器
        /// </summary>
        private void BuildCommandMenus()
        {
            // Tagged items are command menus from an earlier build, since the fixed menus have no
            // Tag. The loop runs backwards so RemoveAt does not shift items it has yet to visit.
            for (int i = MainMenu.Items.Count - 1; i >= 0; i--)
            {
                if (MainMenu.Items[i].Tag != null) MainMenu.Items.RemoveAt(i);
            }
            foreach (Command command in CommandBank.GetSimlarCommands(""))
            {
                ToolStripMenuItem menu = null;
                // Finds the menu already made for this CommandType through its Tag.
                foreach (ToolStripMenuItem item in MainMenu.Items)
                {
                    if ((string)item.Tag == command.CommandType) menu = item;
                }
                if (menu == null)
                {
                    menu = new ToolStripMenuItem(command.CommandType);
                    menu.Tag = command.CommandType;
                    MainMenu.Items.Add(menu);
                }
                Command c = command;
                // The item text is key, text and comment, and the click runs the captured command.
                menu.DropDownItems.Add(c.CommandKey + "  " + c.CommandText + "  " + c.CommandComment, null, (s, e) => Run(c));
            }
        }

        /// <summary>
        /// 执行命令库中的一条命令
        /// </summary>
        internal void Run(Command command)
        {
            // Drawing commands switch to Draw, so the following clicks feed the Guide.
            if (command.Receiver == CommandMember.DrawGuide || command.Receiver == CommandMember.CustomDraw)
            {
                Mode = "Draw";
                // For keys mm and mr, the current selection is copied into the Guide before the
                // command runs.
                if (command.CommandKey == "mm" || command.CommandKey == "mr")
                {
                    Guide.MirrorMember = new List<PathMember>(Selector.UnitMembers);
                }
            }
            _messager.Excute(command);
            Canvas.Invalidate();
        }

        /// <summary>
        /// 命令行：绘图进行中时输入交给 NextOne，否则按命令键执行
        /// </summary>
        internal void RunLine(string text)
        {
            text = text.Trim();
            if (text == "")
            {
                return;
            }
            // While a drawing is in progress, the typed text is its next input and not a command
            // key.
            if (Mode == "Draw" && Guide.isStart)
            {
                // The prompts name keys: a and b pick the arc's side, c turns the bisector.
                if (text == "a" || text == "b") Guide.Direction = text == "a" ? ArcDirection.Obtuse : ArcDirection.Shape;
                else if (text == "c") Guide.ChangeBisectorAngle();
                else Guide.NextOne(ParseInput(text));
                // Redraws the preview at the last mouse point, so the typed input shows at once.
                Guide.DrawNow(LastPoint);
                Canvas.Invalidate();
                return;
            }
            // Only an exact match of the lower-cased text runs, so "L" runs a command keyed "l".
            foreach (Command command in CommandBank.GetSimlarCommands(text))
            {
                if (command.CommandKey == text.ToLower())
                {
                    Run(command);
                    return;
                }
            }
            // No command matched, so the prompt reports the text.
            Prompt.Text = "未知命令 " + text + DrawGuide.ANNOUNCE_SPLIT;
        }

        /// <summary>
        /// "x,y" 为点，数字为数值，其余原样（如结束多边形的 "f"）
        /// </summary>
        internal static object ParseInput(string text)
        {
            // Parsing uses the invariant culture, so the decimal mark is always a dot. Two parts
            // that both parse give a PointF; for example, "10" and "20" give (10, 20).
            string[] parts = text.Split(DrawGuide.POINT_SPLIT);
            float x, y;
            decimal value;
            if (parts.Length == 2 && float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
            {
                return new PointF(x, y);
            }
            // NumberStyles.Float allows a sign, a decimal point and an exponent, so "12.5" gives
            // 12.5m and "1e2" gives 100m.
            if (decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            // Anything else, such as "f", is passed on unchanged as a string.
            return text;
        }

        internal void CancelDraw()
        {
            Guide.CancelOperation();
            Prompt.Text = "命令:";
            Canvas.Invalidate();
        }

        /// <summary>
        /// 绘图进行中撤消一步输入
        /// </summary>
        internal void UndoStep()
        {
            // Outside a drawing there is no input step to undo, so nothing happens.
            if (Guide.isStart)
            {
                Guide.UndoOne();
                Guide.DrawNow(LastPoint);
                Canvas.Invalidate();
            }
        }

        /// <summary>
        /// 绘图进行中撤消一步输入，否则退回历史的上一步
        /// </summary>
        internal void Undo()
        {
            // Ctrl+Z and Edit > Undo first remove drawing input, and only step back in the history
            // when no drawing is in progress.
            if (Guide.isStart) UndoStep();
            else StepHistory(-1);
        }

        /// <summary>
        /// 当前历史步骤：最后一个未被覆盖的记录
        /// </summary>
        internal int CurrentStep()
        {
            // The result is the index of the last UnCover record, or 0 when there is none.
            // Statuses [UnCover, UnCover, Cover] give 1.
            List<RecordItem> items = Recorder.Records.Operation;
            int index = 0;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Status == RecordStatus.UnCover) index = i;
            }
            return index;
        }

        internal void StepHistory(int offset)
        {
            // Steps outside the list are ignored. From step 0, an offset of -1 gives -1 and
            // nothing runs; with no records, an offset of +1 gives 1, which is not below 0.
            int index = CurrentStep() + offset;
            if (index >= 0 && index < Recorder.Records.Operation.Count) RunTo(index);
        }

        internal void RunTo(int index)
        {
            // The selections and the rotation reference point are reset after the jump, and the
            // canvas is refitted because the size may have changed.
            Recorder.RunTo(Recorder.Records.Operation[index].Key, true);
            Selector.UnitMembers.Clear();
            Texter.UnitMembers.Clear();
            UseObject.RotateRefPoint = PointF.Empty;
            FitCanvas();
        }

        private void ShowHistory(bool ifChangeStep)
        {
            History.BeginUpdate();
            History.Items.Clear();
            foreach (RecordItem item in Recorder.Records.Operation)
            {
                // Covered records are indented by two spaces in the list.
                History.Items.Add((item.Status == RecordStatus.Cover ? "  " : "") + item.Comment + " " + item.MethodName);
            }
            History.EndUpdate();
        }

        /// <summary>
        /// 缩放，画布与标尺随设置的 NowWidth x NowHeight
        /// </summary>
        internal void Zoom(float scale)
        {
            // FitCanvas resizes the canvas and rulers to the new NowWidth x NowHeight.
            Painter.Scale(scale);
            FitCanvas();
        }

        internal void ChangePaintSize(int width, int height)
        {
            Painter.ChangePaintSize(width, height);
            // The shown size is the paint size times the scale, so 640 at scale 1.25 gives a
            // NowWidth of 800.
            Setting.NowWidth = width * Setting.Scale;
            Setting.NowHeight = height * Setting.Scale;
            Rebuild();
        }

        private void FitCanvas()
        {
            // The sizes are truncated to whole pixels, and the rulers follow the canvas.
            Canvas.Size = new Size((int)Setting.NowWidth, (int)Setting.NowHeight);
            _rulerX.Width = Canvas.Width;
            _rulerY.Height = Canvas.Height;
            _rulerX.Invalidate();
            _rulerY.Invalidate();
            Canvas.Invalidate();
        }

        /// <summary>
        /// 在当前的设置与容器上重建各部件（画布缓冲随之重建）
        /// </summary>
        internal void Rebuild()
        {
            // The canvas is resized before CreateParts takes a new Graphics from it.
            DisposeParts();
            FitCanvas();
            CreateParts();
            ShowHistory(true);
        }

        /// <summary>
        /// 把选中的路径或文字放入剪贴板，剪切时从图中移去
        /// </summary>
        internal void Copy(bool cut)
        {
            // In the Text modes the selected text members are copied; otherwise the selected paths
            // are copied. Either way the clipboard gets a new list.
            object data = Mode.StartsWith("Text") ? (object)new List<TextMember>(Texter.UnitMembers) : new List<PathMember>(Selector.UnitMembers);
            SelfClipboard.SetData(data);
            if (cut)
            {
                Paster.Cut(data);
                Selector.UnitMembers.Clear();
                Texter.UnitMembers.Clear();
                Canvas.Invalidate();
            }
        }

        internal void Paste()
        {
            // Pastes the last clipboard data at the last mouse point.
            Paster.Paste(SelfClipboard.GetLastData(), LastPoint);
            Canvas.Invalidate();
        }

        /// <summary>
        /// 新文字与选中文字的字体和颜色
        /// </summary>
        internal void ChangeTextStyle(Font font, Color color)
        {
            TextFont = font;
            TextColor = color;
            // The Texter gets the style for new text, and each selected text is restyled through
            // the Writer by its key.
            Texter.ChangeStyle(font, color);
            foreach (TextMember member in Texter.UnitMembers)
            {
                Writer.ChangeStyleText(member.Key, color, font);
            }
            Canvas.Invalidate();
        }

        internal void CanvasDown(PointF point, MouseButtons button)
        {
            // The point is snapped before it is stored or used for any mode.
            point = Picked(point);
            LastPoint = point;
            // The right button cancels drawing in every mode.
            if (button == MouseButtons.Right)
            {
                CancelDraw();
                return;
            }
            switch (Mode)
            {
                case "Draw":
                    // A click in Draw mode counts only once a drawing command has started.
                    if (Guide.isStart)
                    {
                        Guide.NextOne(point);
                        Guide.DrawNow(point);
                    }
                    break;
                case "SelectShape":
                    Selector.SelectShape(point);
                    break;
                case "TextWrite":
                    // A click ends the text being typed, or starts new text at the point. Focus
                    // moves to the text box so keys go into it.
                    if (Texter.IsStart) Texter.EndDraw();
                    else Texter.Draw(point, TextFont, TextColor);
                    TextInput.Focus();
                    break;
                case "TextSelect":
                    Texter.SelectText(point);
                    break;
                case "TextChange":
                    // A click ends text being changed, opens the text under the point for change,
                    // or otherwise selects text there.
                    if (Texter.IsStart) Texter.EndDraw();
                    else if (Texter.WantChangeText(point)) Texter.Change();
                    else Texter.SelectText(point);
                    TextInput.Focus();
                    break;
                case "TextRotate":
                    // Mouse moves are routed only when StartOper accepts the point.
                    _inOper = Texter.StartOper(TextOperation.RotateText, point);
                    break;
                case "TextMove":
                    _inOper = Texter.StartOper(TextOperation.MoveText, point);
                    break;
                case "Fill":
                    // The brush is made at the click point, so gradients fit the shape clicked.
                    Filler.Fill(point, CurrentBrush(point));
                    break;
                case "DelFill":
                    Filler.DeleteFill(point);
                    break;
                default:
                    // Tool modes are handled by ToolClick. Any other mode starts a selection
                    // operation, which is NoOperaion for an unknown mode.
                    if (!ToolClick(point))
                    {
                        _inOper = Selector.StartOper(SelectOperationOf(Mode), point);
                        // StartOper clears SameScale: a Shift already held keeps the proportions.
                        Selector.SameScale = Guide.SpecialKeyPress;
                    }
                    break;
            }
            Canvas.Invalidate();
        }

        internal static SelectOperation SelectOperationOf(string mode)
        {
            switch (mode)
            {
                case "SelectScale": return SelectOperation.ScaleSelect;
                case "Move": return SelectOperation.MoveShape;
                case "Rotate": return SelectOperation.RotateShape;
                case "Change": return SelectOperation.ChangeShape;
                case "Scale": return SelectOperation.ChangeScale;
            }
            return SelectOperation.NoOperaion;
        }

        internal void CanvasMove(PointF point)
        {
            point = Picked(point);
            LastPoint = point;
            // The rulers follow the snapped point on every move.
            GuageX.PointNow = point;
            GuageY.PointNow = point;
            _rulerX.Invalidate();
            _rulerY.Invalidate();
            if (Mode == "Draw")
            {
                // The canvas is repainted only when DrawNow returns true.
                if (Guide.isStart && Guide.DrawNow(point)) Canvas.Invalidate();
                return;
            }
            if (Mode.StartsWith("Text"))
            {
                if (_inOper) { Texter.InOper(point); Canvas.Invalidate(); }
                return;
            }
            // Select and tool modes update the cursor for the point and drive any operation that
            // is running.
            if (Mode != "Fill" && Mode != "DelFill" && Mode != "SelectShape")
            {
                Canvas.Cursor = Selector.SmartChangeCursor(point);
                if (_inOper) { Selector.InOper(point); Canvas.Invalidate(); }
            }
        }

        internal void CanvasUp(PointF point)
        {
            // Ends only an operation that a mouse down started.
            if (!_inOper)
            {
                return;
            }
            _inOper = false;
            if (Mode.StartsWith("Text")) Texter.EndOper(point);
            else Selector.EndOper(point);
            Canvas.Invalidate();
        }

        internal void PressKey(Keys key, bool down)
        {
            // Modifier state is read from Control.ModifierKeys on each key down and up, so
            // releasing Shift clears SameScale.
            Guide.SpecialKeyPress = (Control.ModifierKeys & Keys.Shift) != 0;
            Selector.SameScale = Guide.SpecialKeyPress;
            Selector.SpecialKeyPress = (Control.ModifierKeys & Keys.Control) != 0;
            Texter.SpecialKeyPress = Selector.SpecialKeyPress;
            if (!down) return;
            // Escape always cancels. Other keys are left to CommandLine and TextInput while either
            // has focus.
            if (key == Keys.Escape) CancelDraw();
            else if (CommandLine.Focused || TextInput.Focused) return;
            else if (Guide.isStart && (key == Keys.A || key == Keys.B || key == Keys.C)) RunLine(key.ToString().ToLower());
            else if (key == (Keys.Control | Keys.Z)) Undo();
            else if (key == (Keys.Control | Keys.Y)) StepHistory(1);
            else if (key == (Keys.Control | Keys.X)) Copy(true);
            else if (key == (Keys.Control | Keys.C)) Copy(false);
            else if (key == (Keys.Control | Keys.V)) Paste();
            else if (key == (Keys.Control | Keys.A))
            {
                // In Text modes Ctrl+A and Delete act on text, otherwise on shapes.
                if (Mode.StartsWith("Text")) Texter.SelectAll(); else Selector.SelectAll();
                Canvas.Invalidate();
            }
            else if (key == Keys.Delete)
            {
                if (Mode.StartsWith("Text")) Texter.Delete(); else Selector.Delete();
                Canvas.Invalidate();
            }
        }

        /// <summary>
        /// 标尺：刻度按缩放画出，鼠标标记用画布像素，所以先去掉 Display 留下的缩放
        /// </summary>
        internal static void PaintRuler(StaffGuage guage, Graphics g)
        {
            guage.Display(g);
            g.ResetTransform();
            guage.DrawPointLine(g);
        }

        internal void PaintCanvas(Graphics g)
        {
            g.SmoothingMode = Setting.Smooth;
            // The canvas is cleared to the back colour, then the assistant lines are drawn, then
            // the drawing is drawn over them.
            g.Clear(Setting.BackColor);
            Assistant.InnerDisplay(g);
            UseObject.UpdataDisplay(g);
        }
    }
}
