/*
 * Drives on-canvas text work: typing new text or editing one text through a hidden TextBox,
 * selecting texts by hit tests on their rotated boxes, moving, rotating and deleting them, and
 * exposing its commands through the command messager. One flag, _isStart, marks both an open edit
 * box and a running move or rotate. Draw or Change opens a session that EndDraw closes, while
 * StartOper, InOper and EndOper run a drag in that order. SelectText and SelectAll hand the
 * selection list itself to the shared draw objects as TextRect. Finished edits, moves, rotations
 * and deletions are written through the TextWriter together with an undo save point.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using BeldeMex.Mathematics;
using BeldeMex.Model;
using BeldeMex.Message;

namespace BeldeMex.Drawing.Operation
{
    /// <summary>
    /// 文字指南
    /// </summary>
    public class TextGuide : IDisposable
    {
        #region 事件
        /// <summary>
        /// Raised by StartOper once an operation has started, and carries the chosen operation.
        /// </summary>
        public event TextGuideHandle onStartText;
        /// <summary>
        /// Raised by EndDraw before anything is committed. It carries whatever _operation holds at
        /// that moment, which EndOper resets to NoOperation.
        /// </summary>
        public event TextGuideHandle onEndText;
        #endregion
        private DrawUseObjects _useObject;
        private TextBox _textInput;
        private TextWriter _writer;
        /// <summary>
        /// True while the edit box is open or while a move or rotate is running. Draw, EndDraw,
        /// StartOper, InOper, EndOper, Change and ChangeStyle all branch on it.
        /// </summary>
        private bool _isStart;
        /// <summary>
        /// Holds the current selection. Editing, the rotation pivot and the return value of Delete
        /// use only its first element.
        /// </summary>
        private List<TextMember> _unitMembers;
        private Brush _selectPointBrush;
        private Pen _selectPointPen;
        /// <summary>
        /// Holds the pivot during a rotation, or the last pointer position during a move.
        /// </summary>
        private PointF _startPoint = PointF.Empty;
        private TextOperation _operation;
        private Cursor _cursor;
        /// <summary>
        /// Set by Change and cleared by Draw. It tells EndDraw to rewrite the selected text instead
        /// of adding a new one.
        /// </summary>
        private bool _isInChange;
        /// <summary>
        /// When true, a click in SelectText toggles the texts it hits instead of replacing the
        /// selection.
        /// </summary>
        private bool _specialKeyPress;
        private CommandMessager _messager;

        public TextGuide(DrawUseObjects useObject, TextWriter writer, TextBox textInput)
        {
            _useObject = useObject;
            _writer = writer;
            _textInput = textInput;
            _textInput.Visible = false;
            _textInput.TextChanged += new EventHandler(_textInput_TextChanged);
            _unitMembers = new List<TextMember>();
            _selectPointBrush =new SolidBrush(Color.White);
            // The pen takes the inverse of the background colour channel by channel. For example,
            // a white background (255,255,255) gives black (0,0,0).
            Color backColor = Color.FromArgb(255 - _useObject.Setting.BackColor.R, 255 - _useObject.Setting.BackColor.G, 255 - _useObject.Setting.BackColor.B);
            _selectPointPen = new Pen(backColor, 1);
            // Dispose removes this subscription and terminates the TextGuide messager.
            _messager = CommandFactory.GetInstance(CommandMember.TextGuide);
            _messager.onReceived += _messager_onReceived;
        }

        void _messager_onReceived(Command command)
        {
            // When the command bank broadcasts "~Load", the text commands are registered; commands
            // addressed to this guide are forwarded to the main window.
            if (command.Receiver == CommandMember.All)
            {
                if (command.CommandKey == "~Load")
                {
                    AddCommand();
                }
            }
            else if (command.Receiver == CommandMember.TextGuide)
            {
                ExcuteCommand(command);
            }
        }
        /// <summary>
        /// Registers five text commands with the keys tt, ts, tc, tr and tq, each sent from the
        /// main window to this guide. The key tq is the one for moving text.
        /// </summary>
        private void AddCommand()
        {
            List<Command> commands = new List<Command>();
            Command tw = new Command();
            tw.Sender = CommandMember.MainForm;
            tw.Receiver = CommandMember.TextGuide;
            tw.CommandKey = "tt";
            tw.CommandText = "TextWrite";
            tw.CommandComment = "写入文字";
            tw.CommandType = "Text";
            commands.Add(tw);

            Command ts = new Command();
            ts.Sender = CommandMember.MainForm;
            ts.Receiver = CommandMember.TextGuide;
            ts.CommandKey = "ts";
            ts.CommandText = "TextSelect";
            ts.CommandComment = "选择文字";
            ts.CommandType = "Text";
            commands.Add(ts);

            Command tc = new Command();
            tc.Sender = CommandMember.MainForm;
            tc.Receiver = CommandMember.TextGuide;
            tc.CommandKey = "tc";
            tc.CommandText = "TextChange";
            tc.CommandComment = "修改文字";
            tc.CommandType = "Text";
            commands.Add(tc);

            Command tr = new Command();
            tr.Sender = CommandMember.MainForm;
            tr.Receiver = CommandMember.TextGuide;
            tr.CommandKey = "tr";
            tr.CommandText = "TextRotate";
            tr.CommandComment = "旋转文字";
            tr.CommandType = "Text";
            commands.Add(tr);

            Command tm = new Command();
            tm.Sender = CommandMember.MainForm;
            tm.Receiver = CommandMember.TextGuide;
            tm.CommandKey = "tq";
            tm.CommandText = "TextMove";
            tm.CommandComment = "移动文字";
            tm.CommandType = "Text";
            commands.Add(tm);

            CommandBank.AddCommandByOtherObject(commands);
        }
        /// <summary>
        /// A new command is built with sender and receiver swapped, so the main window receives the
        /// text action. The received command is left unchanged.
        /// </summary>
        private void ExcuteCommand(Command command)
        {
            Command com = new Command();
            com.CommandKey = command.CommandKey;
            com.CommandText = command.CommandText;
            com.CommandComment = command.CommandComment;
            com.CommandType = command.CommandType;
            com.Receiver = CommandMember.MainForm;
            com.Sender = CommandMember.TextGuide;
            _messager.Excute(com);
        }
        #region 属性
        /// <summary>
        /// 获取文字成员
        /// </summary>
        public List<TextMember> UnitMembers
        {
            get
            {
                return _unitMembers;
            }
            set
            {
                _unitMembers = value;
            }
        }
        /// <summary>
        /// 文字编辑框是否激发
        /// </summary>
        public bool IsStart
        {
            get
            {
                return _isStart;
            }
        }
        /// <summary>
        /// 是否处于修改状态
        /// </summary>
        public bool IsInChange
        {
            get { return _isInChange; }
        }
        public Cursor Cursor
        {
            get
            {
                return _cursor;
            }
            set
            {
                _cursor = value;
            }
        }
        /// <summary>
        /// 是否按下了特殊的键
        /// </summary>
        public bool SpecialKeyPress
        {
            get
            {
                return _specialKeyPress;
            }
            set
            {
                _specialKeyPress = value;
            }
        }
        #endregion
        private void _textInput_TextChanged(object sender, EventArgs e)
        {
            // This handler is skipped while the box is hidden. Draw and Change set the text before
            // showing the box, so they size it themselves.
            if (_textInput.Visible)
            {
                // One extra wide character is measured after the text, which leaves room for the
                // next typed character. Both dimensions are rounded to whole pixels by
                // Convert.ToInt32.
                _textInput.Size = new Size(Convert.ToInt32(_useObject.Graphics.MeasureString(_textInput.Text + "你", _textInput.Font).Width), Convert.ToInt32(_useObject.Graphics.MeasureString(_textInput.Text + "你", _textInput.Font).Height));
            }
        }
        /// <summary>
        /// 文字编辑框绘制
        /// </summary>
        /// <param name="pointNow">当前点</param>
        /// <param name="font">字体</param>
        public void Draw(PointF pointNow, Font font, Color color)
        {
            // Only the first call of a session clears the box and fixes its font and colour. Later
            // calls during the same session just move the box to the pointer.
            if (!_isStart)
            {
                _textInput.Text = "";
                _textInput.Location = Point.Ceiling(pointNow);
                _textInput.Font = font;
                _textInput.ForeColor = color;
                // An empty box is sized to one wide character so that it is visible before
                // anything is typed.
                _textInput.Size = new Size(Convert.ToInt32(_useObject.Graphics.MeasureString("你", font).Width), Convert.ToInt32(_useObject.Graphics.MeasureString("你", font).Height));
                _textInput.Visible = true;
                _isStart = true;
                _isInChange = false;
            }
            else
            {
                _textInput.Location = Point.Ceiling(pointNow);
            }
        }
        /// <summary>
        /// 文字编辑框结束绘制
        /// </summary>
        public void EndDraw()
        {
            if (!_isStart)
            {
                return;
            }

            // The event fires before the commit and is raised even when the method then commits
            // nothing.
            if (onEndText != null)
            {
                TextEventArgs tArgs = new TextEventArgs();
                tArgs.Operation = _operation;
                this.onEndText(tArgs);
            }
            if (_isInChange)
            {
                // With no selected text there is nothing to write back, so the method returns
                // before the box is hidden or the session flags are cleared.
                if (_unitMembers.Count == 0)
                {
                    return;
                }
                // Surrounding white space is trimmed before the text is stored. The writer then
                // gets the member's key with the new text, followed by the box's colour and font.
                _unitMembers[0].Text = _textInput.Text.Trim();

                _textInput.Visible = false;
                _isStart = false;
                _isInChange = false;
                this._writer.ChangeText(_unitMembers[0].Key, _unitMembers[0].Text);
                this._writer.ChangeStyleText(_unitMembers[0].Key, _textInput.ForeColor,_textInput.Font);
                // TextRect is usually the selection list itself, so the text is kept before the
                // list is cleared.
                TextMember changed = _unitMembers[0];
                _useObject.TextRect.Clear();
                _useObject.TextRect.Add(changed);
                this._writer.TextSavePoint("TextChange");
            }
            else
            {
                _textInput.Visible = false;
                _isStart = false;
                _isInChange = false;
                
                    // Blank or white-space-only input is dropped with no save point. Otherwise the
                    // untrimmed text is drawn at the box's top-left corner.
                    if (_textInput.Text.Trim() == "")
                    {
                        return;
                    }
                    this._writer.DrawText(_textInput.Text,_textInput.Font,_textInput.ForeColor, new PointF(this._textInput.Location.X,Convert.ToSingle(this._textInput.Location.Y)));
                    this._writer.TextSavePoint("TextInput");
            }
        }
        /// <summary>
        /// 选择文字
        /// </summary>
        /// <param name="pointNow"></param>
        /// <returns></returns>
        public int SelectText(PointF pointNow)
        {
            RectangleF rect = RectangleF.Empty;
            GraphicsPath path = new GraphicsPath();
            // Without the special key, each click starts a new selection. With it, hits are
            // toggled, so a second click on a selected text removes it.
            if (!_specialKeyPress)
            {
                _unitMembers.Clear();
            }
            Matrix matrix = new Matrix();
            for (int i = 0; i < _useObject.Container.Texts.Count; i++)
            {
                matrix.Reset();
                // Each text's box is the rectangle of its Size placed at At and turned by Angle
                // degrees around At, so rotated texts are hit where they appear. Every text under
                // the point is taken, not only the topmost one.
                matrix.RotateAt(_useObject.Container.Texts[i].Angle, _useObject.Container.Texts[i].At);
                rect = new RectangleF(_useObject.Container.Texts[i].At, _useObject.Container.Texts[i].Size);
                path.Reset();
                path.AddRectangle(rect);
                path.Transform(matrix);
                if (path.IsVisible(pointNow))
                {
                    //筛选集合中已存在的成员
                    if (_specialKeyPress)
                    {
                        if (_unitMembers.Contains(_useObject.Container.Texts[i]))
                        {
                            _unitMembers.Remove(_useObject.Container.Texts[i]);
                        }
                        else
                        {
                            _unitMembers.Add(_useObject.Container.Texts[i]);
                        }
                    }
                    else
                    {
                        _unitMembers.Add(_useObject.Container.Texts[i]);
                    }
                }
            }
            // The shared draw objects receive this same list instance, so later changes to the
            // selection show through TextRect.
            _useObject.TextRect = this._unitMembers;
            return _unitMembers.Count;
        }
        /// <summary>
        /// 全选文本
        /// </summary>
        /// <returns></returns>
        public int SelectAll()
        {
            _unitMembers.Clear();
            // The list is refilled in place rather than replaced, so anything already holding this
            // list sees every text.
            _unitMembers.AddRange(_useObject.Container.Texts);
            _useObject.TextRect = this._unitMembers;
            return _unitMembers.Count;
        }
        /// <summary>
        /// 判断是否是想修改文本
        /// </summary>
        /// <param name="pointNow"></param>
        /// <returns></returns>
        public bool WantChangeText(PointF pointNow)
        {
            // Uses the same rotated-box hit test as SelectText, but only over the current
            // selection. A click on an unselected text therefore returns false.
            RectangleF rect = RectangleF.Empty;
            GraphicsPath path = new GraphicsPath();
            Matrix matrix = new Matrix();
            for (int i = 0; i < _unitMembers.Count; i++)
            {
                matrix.Reset();
                matrix.RotateAt(_unitMembers[i].Angle, _unitMembers[i].At);
                rect = new RectangleF(_unitMembers[i].At, _unitMembers[i].Size);
                path.Reset();
                path.AddRectangle(rect);
                path.Transform(matrix);
                if (path.IsVisible(pointNow))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <returns>第一个被删除成员的键，-1没有文字成员</returns>
        public int Delete()
        {
            
            if (_unitMembers.Count == 0)
            {
                return -1;
            }
            int result = -1;
            // The key is read before removal, because removed members are then given key -1.
            result = _unitMembers[0].Key;
            for (int i = 0; i < _unitMembers.Count; i++)
            {
                _useObject.Container.Texts.Remove(_unitMembers[i]);
                _unitMembers[i].Key = -1;
            }
            // The remaining texts are renumbered so that each key is again its index.
            for (int i = 0; i < _useObject.Container.Texts.Count; i++)
            {
                _useObject.Container.Texts[i].Key = i;
            }
            _unitMembers.Clear();
            _writer.TextSavePoint("TextDelete");
            return result;
        }
        /// <summary>
        /// 对文字进行操作
        /// </summary>
        /// <param name="operation">操作类型</param>
        /// <param name="pointNow">起点</param>
        /// <returns>是否成功开始操作</returns>
        public bool StartOper(TextOperation operation, PointF pointNow)
        {
            if (_isStart)
            {
                // An open edit box is committed first, because the same _isStart flag is about to
                // mark the operation.
                this.EndDraw();
            }
            // These fields are set before the checks below, so even a refused call replaces the
            // stored operation and point.
            _operation = operation;
            _startPoint = pointNow;
            switch (operation)
            {
                case TextOperation.MoveText:
                    // Moving needs at least one selected text.
                    if (_unitMembers.Count == 0)
                    {
                        return false;
                    }
                    _cursor = Cursors.SizeAll;
                    break;
                case TextOperation.RotateText:
                    // Rotation needs exactly one selected text, and its pivot becomes that text's
                    // anchor point instead of the pointer.
                    if (_unitMembers.Count != 1)
                    {
                        return false;
                    }
                    _startPoint = _unitMembers[0].At;
                    break;
            }
            // Only an operation that could start is marked as started, so a refused one leaves
            // nothing for the next press to end.
            _isStart = true;
            if (onStartText != null)
            {
                TextEventArgs tArgs = new TextEventArgs();
                tArgs.Operation = _operation;
                this.onStartText(tArgs);
            }
            return true;
        }
        /// <summary>
        /// 进行操作
        /// </summary>
        /// <param name="pointNow"></param>
        public void InOper(PointF pointNow)
        {
            if (!_isStart)
            {
                return;
            }
            switch (_operation)
            {
                case TextOperation.RotateText:
                    // The angle is absolute, measured from the pivot to the pointer. It replaces
                    // each selected text's angle rather than adding to it.
                    float val = GeometryTool.LineSlope(_startPoint, pointNow);
                    float startAngle = 0f;
                    // A NaN slope is treated as horizontal: 180 degrees when the pointer is left
                    // of the pivot, otherwise 0.
                    if (float.IsNaN(val))
                    {
                        if (pointNow.X < _startPoint.X)
                        {
                            startAngle = 180;
                        }
                        else
                        {
                            startAngle = 0;
                        }
                    }
                    else if (float.IsInfinity(val))
                    {

                        // An infinite slope is treated as vertical. Screen Y grows downward, so a
                        // pointer below the pivot gives 90 degrees and one above gives -90.
                        if (pointNow.Y > _startPoint.Y)
                        {
                            startAngle = 90;
                        }
                        else
                        {
                            startAngle = -90;
                        }
                    }
                    else
                    {
                        startAngle = GeometryTool.CalPosAngle(val);
                        // A slope is the same for both directions along a line, so the pointer's
                        // side picks the half: above the pivot, the angle is lowered by 180
                        // degrees.
                        if (pointNow.Y < _startPoint.Y)
                        {
                            startAngle = startAngle - 180;
                        }
                        // A flat line to the left has the same slope as one to the right, so this
                        // case is set to 180 degrees explicitly.
                        if (_startPoint.Y == pointNow.Y && pointNow.X < _startPoint.X)
                        {
                            startAngle = 180;
                        }
                    }
                    for (int i = 0; i < _unitMembers.Count; i++)
                    {
                        _unitMembers[i].Angle = startAngle;
                    }
                    break;
                case TextOperation.MoveText:
                    // Movement is incremental: the delta from the last pointer position is
                    // applied, and then the start point advances. For example, moving from (10,10)
                    // to (15,12) moves each text by (5,2).
                    float x = _startPoint.X - pointNow.X;
                    float y = _startPoint.Y - pointNow.Y;
                    _startPoint = pointNow;
                    for (int i = 0; i < _unitMembers.Count; i++)
                    {
                        _unitMembers[i].At = new PointF(_unitMembers[i].At.X - x, _unitMembers[i].At.Y - y);
                    }
                    _cursor = Cursors.SizeAll;
                    break;
            }
        }
        /// <summary>
        /// 结束操作
        /// </summary>
        /// <param name="pointNow"></param>
        public void EndOper(PointF pointNow)
        {
            // Only a move or a rotate records a save point. Whenever a session was running, the
            // operation is reset to NoOperation and the flag is cleared.
            if (_isStart)
            {
                switch (_operation)
                {
                    case TextOperation.RotateText:
                        this._writer.TextSavePoint("TextRotate");
                        break;
                    case TextOperation.MoveText:
                        this._writer.TextSavePoint("TextMove");
                        break;
                    case TextOperation.NoOperation:
                        break;
                }
                _operation = TextOperation.NoOperation;
                _isStart = false;
            }
        }
        /// <summary>
        /// 修改
        /// </summary>
        public void Change()
        {
            // Editing needs exactly one selected text and no open session; otherwise the call does
            // nothing.
            if (_unitMembers.Count != 1)
            {
                return;
            }
            if (!_isStart)
            {
                _textInput.Text = _unitMembers[0].Text;
                _textInput.Location = Point.Ceiling(_unitMembers[0].At);
                _textInput.Font = _unitMembers[0].Font;
                _textInput.ForeColor = _unitMembers[0].Color;
                // Here the extra wide character is measured in front of the text, whereas
                // TextChanged measures it after. Both leave one character of spare width.
                _textInput.Size = new Size(Convert.ToInt32(_useObject.Graphics.MeasureString("你" + _unitMembers[0].Text, _unitMembers[0].Font).Width), Convert.ToInt32(_useObject.Graphics.MeasureString("你" + _unitMembers[0].Text, _unitMembers[0].Font).Height));
                _textInput.Visible = true;
                _isStart = true;
                // Marks the session as an edit, so EndDraw writes the box back into this member.
                _isInChange = true;
            }
        }
        /// <summary>
        /// 修改编辑框字体通过用户外部输入
        /// </summary>
        /// <param name="font">字体</param>
        /// <param name="color">字体颜色</param>
        public void ChangeStyle(Font font, Color color)
        {
            // Only an open session is restyled. A null font or Color.Empty leaves that part
            // unchanged, so either one can be changed without the other.
            if (_isStart)
            {
                if (font!=null)
                {
                    _textInput.Font = font;
                }
                if (color != Color.Empty)
                {
                    _textInput.ForeColor = color;
                }
            }
        }
        /// <summary>
        /// 智能更改鼠标样式
        /// </summary>
        /// <param name="pointNow"></param>
        /// <returns></returns>
        public Cursor SmartChangeCursor(PointF pointNow)
        {
            // Shows the hand cursor over any selected text under the pointer, using the same
            // rotated-box test as selection. The result is also stored for the Cursor property.
            if (_unitMembers.Count == 0)
            {
                return Cursors.Default;
            }
            for (int i = 0; i < _unitMembers.Count; i++)
            {
                RectangleF rect = RectangleF.Empty;
                rect = new RectangleF(_unitMembers[i].At, _unitMembers[i].Size);
                GraphicsPath path = new GraphicsPath();
                path.AddRectangle(rect);
                Matrix matrix = new Matrix();
                matrix.RotateAt(_unitMembers[i].Angle, _unitMembers[i].At);
                path.Transform(matrix);
                if (path.IsVisible(pointNow))
                {
                    _cursor = Cursors.Hand;
                    return _cursor;
                }
            }
            _cursor = Cursors.Default;
            return _cursor;
            
        }

        #region IDisposable 成员

        public void Dispose()
        {
            _messager.onReceived -= this._messager_onReceived;
            CommandFactory.Terminate(CommandMember.TextGuide);
        }

        #endregion
    }
}
