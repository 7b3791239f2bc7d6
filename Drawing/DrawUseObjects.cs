/*
 * Draws the container's regions, paths and texts onto a GDI+ surface and overlays the current
 * editing state on top. The constructor stores the objects it shares with its caller. When a
 * buffer context is supplied, it also allocates an off-screen buffer the size of the paint
 * setting. The parameterless UpdataDisplay draws every layer, through that buffer when there is
 * one, and copies the result to the stored Graphics. UpdataDisplay(g) draws only the layers the
 * ImageDisplaySetting flags allow, then adds selection handles, the rotation centre, text-box
 * corners, the pick point, the reference path, the zoom rectangle and the ruler point lines. Other
 * code sets those internal selection fields between draws; a null list, pen or brush skips its
 * part of the overlay.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using BeldeMex.Drawing.Tool;
using BeldeMex.Model;
using System.Collections.Generic;

namespace BeldeMex.Drawing
{
    /// <summary>
    /// 界面显示处理
    /// </summary>
    public class DrawUseObjects
    {
        /// <summary>
        /// The constructor fills these from its arguments, and the class reads them on every draw,
        /// so the container, setting and coordinate objects can be swapped through their setters
        /// between redraws.
        /// </summary>
        DrawContainer _container;
        Graphics _graphics;
        PaintSetting _setting;
        AssistantLine _assistantLine;
        StaffGuage _staffGuageX;
        StaffGuage _staffGuageY;
        DrawCoordinate _coordinate;
        /// <summary>
        /// The context comes from the caller. _buffer exists only when a context was passed in, and
        /// the parameterless UpdataDisplay chooses its drawing path by testing _buffer for null.
        /// </summary>
        BufferedGraphicsContext _bufferContext;
        BufferedGraphics _buffer;
        /// <summary>
        /// 显示设置
        /// </summary>
        /// <param name="container"></param>
        /// <param name="graphics"></param>
        /// <param name="setting"></param>
        /// <param name="assistantLine"></param>
        /// <param name="staffGuageX"></param>
        /// <param name="staffGuageY"></param>
        /// <param name="context"></param>
        public DrawUseObjects(DrawContainer container, Graphics graphics, PaintSetting setting, AssistantLine assistantLine, StaffGuage staffGuageX, StaffGuage staffGuageY, BufferedGraphicsContext context, DrawCoordinate coordinate)
        {
            _container = container;
            _graphics = graphics;
            _setting = setting;
            _assistantLine = assistantLine;
            _staffGuageX = staffGuageX;
            _staffGuageY = staffGuageY;
            _bufferContext = context;
            _coordinate = coordinate;
            _displaySetting = new ImageDisplaySetting();
            // Without a context no buffer is made, and the parameterless UpdataDisplay draws
            // straight onto the stored Graphics.
            if (context != null)
            {
                // Width and Height are floats, cast here by truncation and below by
                // Convert.ToInt32, which rounds. The limit is one larger so the allocated area
                // fits within it: for Width 800.6 the limit is 801 and the allocation is 801, and
                // for 800.4 they are 801 and 800.
                _bufferContext.MaximumBuffer = new Size((int)(setting.Width + 1), (int)(setting.Height + 1));
                _buffer = _bufferContext.Allocate(_graphics, new Rectangle(0, 0, Convert.ToInt32(setting.Width), Convert.ToInt32(setting.Height)));
            }
        }

        /// <summary>
        /// Disposes the buffer, invalidates the context and forces a garbage collection. It does
        /// nothing when no buffer was allocated.
        /// </summary>
        public void Invalidata()
        {
            if(_buffer!=null)
            {
                _buffer.Dispose();
                _bufferContext.Invalidate();
                GC.Collect();
            }
            
        }

        /// <summary>
        /// 绘制的容器
        /// </summary>
        public DrawContainer Container
        {
            get { return _container; }
            set { _container = value; }
        }
        /// <summary>
        /// 绘图对象
        /// </summary>
        public System.Drawing.Graphics Graphics
        {
            get { return _graphics; }
        }
        /// <summary>
        /// 绘图设置
        /// </summary>
        public PaintSetting Setting
        {
            get { return _setting; }
            set { _setting = value; }
        }
        /// <summary>
        /// 辅助线
        /// </summary>
        public AssistantLine AssistantLine
        {
            get { return _assistantLine; }
        }
        /// <summary>
        /// 横向标尺
        /// </summary>
        public StaffGuage StaffGuageX
        {
            get { return _staffGuageX; }
        }
        /// <summary>
        /// 纵向标尺
        /// </summary>
        public StaffGuage StaffGuageY
        {
            get { return _staffGuageY; }
        }
        /// <summary>
        /// 图像显示设置
        /// 包含哪些类型的图像可显示
        /// </summary>
        public ImageDisplaySetting DisplaySetting
        {
            get { return _displaySetting; }
            set { _displaySetting = value; }
        }

        /// <summary>
        /// 坐标转换功能
        /// </summary>
        public DrawCoordinate Coordinate
        {
            get { return _coordinate; }
            set { _coordinate = value; }
        }
        #region
        /// <summary>
        /// Overlay state that the editing tools assign before a redraw. UpdataDisplay(g) reads
        /// these fields and draws nothing for any that is null or empty.
        /// </summary>
        List<PathMember> _selectRect;
        Pen _selectPointPen;
        Brush _selectPointBrush;
        Pen _rotatePointPen;
        Brush _rotatePointBrush;
        PointF _rotateRefPoint;
        List<TextMember> _textRect;
        PathMember _referencePath;
        Pen _pickPen;
        /// <summary>
        /// Starts as Empty so no pick marker is drawn until a point is assigned. A pick point at
        /// exactly (0,0) also counts as empty.
        /// </summary>
        PointF _pickPoint = PointF.Empty;
        RectangleF _selectScale;
        Pen _selectScalePen;
        /// <summary>
        /// Created in the constructor with default flags and replaceable through DisplaySetting.
        /// </summary>
        ImageDisplaySetting _displaySetting;
        /// <summary>
        /// 路径选择集合列表
        /// </summary>
        internal List<PathMember> SelectRect
        {
            get { return _selectRect; }
            set { _selectRect = value; }
        }
        /// <summary>
        /// 绘制选择点时使用的红线画笔
        /// </summary>
        internal Pen SelectPointPen
        {
            get { return _selectPointPen; }
            set { _selectPointPen = value; }
        }
        /// <summary>
        /// 绘制选中点时使用的笔刷
        /// </summary>
        internal Brush SelectPointBrush
        {
            get { return _selectPointBrush; }
            set { _selectPointBrush = value; }
        }
        /// <summary>
        /// 绘制旋转中心使用的线条画笔
        /// </summary>
        internal Pen RotatePointPen
        {
            get { return _rotatePointPen; }
            set { _rotatePointPen = value; }
        }
        /// <summary>
        /// 绘制旋转中心时使用的笔刷
        /// </summary>
        internal Brush RotatePointBrush
        {
            get { return _rotatePointBrush; }
            set { _rotatePointBrush = value; }
        }
        /// <summary>
        /// 旋转中心参考点
        /// </summary>
        internal PointF RotateRefPoint
        {
            get { return _rotateRefPoint; }
            set { _rotateRefPoint = value; }
        }
        /// <summary>
        /// 文字选择集合列表
        /// </summary>
        internal List<TextMember> TextRect
        {
            get { return _textRect; }
            set { _textRect = value; }
        }
        /// <summary>
        /// 绘制参考路径时使用的路径
        /// </summary>
        internal PathMember ReferencePath
        {
            get { return _referencePath; }
            set { _referencePath = value; }
        }
        /// <summary>
        /// 绘制点选征时使用的线条画笔
        /// </summary>
        internal Pen PickPen
        {
            get { return _pickPen; }
            set { _pickPen = value; }
        }
        /// <summary>
        /// 绘制点选征时使用的坐标点
        /// </summary>
        internal PointF PickPoint
        {
            get { return _pickPoint; }
            set { _pickPoint = value; }
        }
        /// <summary>
        /// 绘制图像缩放时框选区域
        /// </summary>
        internal RectangleF SelectScale
        {
            get { return _selectScale; }
            set { _selectScale = value; }
        }
        /// <summary>
        /// 绘制图像缩放时绘制框选区域使用的画笔
        /// </summary>
        internal Pen SelectScalePen
        {
            get { return _selectScalePen; }
            set { _selectScalePen = value; }
        }
        #endregion
        /// <summary>
        /// 更新图像显示
        /// 绘制辅助线、区域、路径与文字
        /// </summary>
        internal void UpdataDisplay()
        {
            // The target surface is cleared first in both branches. With a buffer, Render then
            // covers it with the finished image.
            _graphics.Clear(_setting.BackColor);
            Brush brush = null;
            if (_buffer != null)
            {
                _buffer.Graphics.Clear(_setting.BackColor);
                if (_assistantLine != null)
                {
                    // Layers are painted in this order: assistant lines, region fills, path
                    // outlines, then texts. Each later layer paints over the earlier ones.
                    _assistantLine.InnerDisplay(_buffer.Graphics);
                }
                for (int i = 0; i < _container.Regions.Count; i++)
                {
                    _buffer.Graphics.FillRegion(_container.Regions[i].Brush, _container.Regions[i].Region);
                }
                for (int i = 0; i < _container.Paths.Count; i++)
                {
                    _buffer.Graphics.DrawPath(_container.Paths[i].Pen, _container.Paths[i].Path);
                }
                for (int i = 0; i < _container.Texts.Count; i++)
                {
                    // A new brush is created for each text item and disposed once it is drawn.
                    brush = new SolidBrush(_container.Texts[i].Color);
                    // A rotated text is drawn at (0,0) after the origin is moved to its anchor and
                    // rotated, so it turns about its At point. ResetTransform returns to the
                    // identity, not to any transform set before, so the surface must carry no
                    // other transform.
                    if (_container.Texts[i].Angle != 0.0f)
                    {
                        _buffer.Graphics.TranslateTransform(_container.Texts[i].At.X, _container.Texts[i].At.Y);
                        _buffer.Graphics.RotateTransform(_container.Texts[i].Angle);
                        _buffer.Graphics.DrawString(_container.Texts[i].Text, _container.Texts[i].Font, brush, 0.0f, 0.0f);
                        _buffer.Graphics.ResetTransform();
                    }
                    else
                    {
                        _buffer.Graphics.DrawString(_container.Texts[i].Text, _container.Texts[i].Font, brush, _container.Texts[i].At);
                    }
                    brush.Dispose();
                }
                // The whole frame is built off screen and copied to the target in one step, so
                // partial layers are never shown.
                _buffer.Render(_graphics);
            }
            else
            {
                // Same layers in the same order, drawn directly when there is no buffer.
                if (_assistantLine != null)
                {
                    _assistantLine.InnerDisplay(_graphics);
                }
                for (int i = 0; i < _container.Regions.Count; i++)
                {
                    _graphics.FillRegion(_container.Regions[i].Brush, _container.Regions[i].Region);
                }
                for (int i = 0; i < _container.Paths.Count; i++)
                {
                    _graphics.DrawPath(_container.Paths[i].Pen, _container.Paths[i].Path);
                }
                for (int i = 0; i < _container.Texts.Count; i++)
                {
                    brush = new SolidBrush(_container.Texts[i].Color);
                    if (_container.Texts[i].Angle != 0.0f)
                    {
                        _graphics.TranslateTransform(_container.Texts[i].At.X, _container.Texts[i].At.Y);
                        _graphics.RotateTransform(_container.Texts[i].Angle);
                        _graphics.DrawString(_container.Texts[i].Text, _container.Texts[i].Font, brush, 0.0f, 0.0f);
                        _graphics.ResetTransform();
                    }
                    else
                    {
                        _graphics.DrawString(_container.Texts[i].Text, _container.Texts[i].Font, brush, _container.Texts[i].At);
                    }
                    brush.Dispose();
                }
            }

        }

        /// <summary>
        /// 按照图像的状态显示
        /// 包含 绘制选择点、选择框、选定 纵横标尺、辅助线、按图像设置确定图像显示
        /// 并处理图像的选择集部分 
        /// 包括旋转中心，路径选择集合，文字选择集合，绘制选征，绘制参考路径，绘制矩形选择框
        /// 绘制半径选择框
        /// </summary>
        public void UpdataDisplay(Graphics g)
        {
            Brush brush = null;
            // ToOriginal is called before any other flag is read, so whatever it changes applies
            // to this draw.
            if (_displaySetting.PrintOriginal)
            {
                _displaySetting.ToOriginal();
            }
            // Unlike the parameterless overload, regions are filled here before the assistant
            // lines, so those lines stay visible over filled areas.
            if (_displaySetting.PrintRegion)
            {
                for (int i = 0; i < _container.Regions.Count; i++)
                {
                    g.FillRegion(_container.Regions[i].Brush, _container.Regions[i].Region);
                }
            }
            if (_displaySetting.PrintAssistantLine && _assistantLine != null)
            {
                _assistantLine.InnerDisplay(g);
            }
            if (_displaySetting.PrintPath)
            {
                for (int i = 0; i < _container.Paths.Count; i++)
                {
                    // A stencil path is drawn only when PrintStencil is also set. Any other path
                    // is drawn whenever PrintPath is set.
                    if (_container.Paths[i].IfStencil)
                    {
                        if (_displaySetting.PrintStencil)
                        {
                            g.DrawPath(_container.Paths[i].Pen, _container.Paths[i].Path);
                        }
                    }
                    else
                    {
                        g.DrawPath(_container.Paths[i].Pen, _container.Paths[i].Path);
                    }
                }
            }
            if (_displaySetting.PrintText)
            {
                for (int i = 0; i < _container.Texts.Count; i++)
                {
                    brush = new SolidBrush(_container.Texts[i].Color);
                    if (_container.Texts[i].Angle != 0.0f)
                    {
                        g.TranslateTransform(_container.Texts[i].At.X, _container.Texts[i].At.Y);
                        g.RotateTransform(_container.Texts[i].Angle);
                        g.DrawString(_container.Texts[i].Text, _container.Texts[i].Font, brush, 0.0f, 0.0f);
                        g.ResetTransform();
                    }
                    else
                    {
                        g.DrawString(_container.Texts[i].Text, _container.Texts[i].Font, brush, _container.Texts[i].At);
                    }
                    brush.Dispose();
                }
            }
            // Each point of each selected path gets a 6×6 handle centred on it: a point at (10,20)
            // gives the square (7,17,6,6). All fills are drawn before all outlines. An exception
            // while reading one path's points skips the rest of that path and moves on to the
            // next.
            if (_selectRect != null)
            {
                if (_selectPointBrush != null)
                {
                    for (int i = 0; i < _selectRect.Count; i++)
                    {
                        try
                        {
                            for (int j = 0; j < _selectRect[i].Path.PathPoints.Length; j++)
                            {
                                g.FillRectangle(_selectPointBrush, new RectangleF(_selectRect[i].Path.PathPoints[j].X - 3.0f, _selectRect[i].Path.PathPoints[j].Y - 3.0f, 6.0f, 6.0f));
                            }
                        }
                        catch { }
                    }
                }
                if (_selectPointPen != null)
                {
                    for (int i = 0; i < _selectRect.Count; i++)
                    {
                        try
                        {
                            for (int j = 0; j < _selectRect[i].Path.PathPoints.Length; j++)
                            {
                                g.DrawRectangle(_selectPointPen, _selectRect[i].Path.PathPoints[j].X - 3.0f, _selectRect[i].Path.PathPoints[j].Y - 3.0f, 6.0f, 6.0f);
                            }
                        }
                        catch { }
                    }
                }
            }
            // The rotation centre is drawn as a circle 6 units across, filled and then outlined. A
            // centre at exactly (0,0) counts as empty and is not drawn.
            if (!_rotateRefPoint.IsEmpty)
            {
                GraphicsPath path = new GraphicsPath();
                path.AddArc(_rotateRefPoint.X - 3, _rotateRefPoint.Y - 3, 6, 6, 0.0f, 360.0f);
                if (_rotatePointBrush != null)
                {
                    g.FillPath(_rotatePointBrush, path);
                }
                if (_rotatePointPen != null)
                {
                    g.DrawPath(_rotatePointPen, path);
                }
                path.Dispose();
            }
            // Each selected text's box is built from At and Size and rotated about At by Angle,
            // the same pivot used to draw the text. Handles then mark the four corners of the
            // rotated rectangle.
            if (_textRect != null)
            {
                for (int i = 0; i < _textRect.Count; i++)
                {
                    RectangleF rect = RectangleF.Empty;
                    rect = new RectangleF(_textRect[i].At, _textRect[i].Size);
                    GraphicsPath path = new GraphicsPath();
                    path.AddRectangle(rect);
                    Matrix mt = new Matrix();
                    mt.RotateAt(_textRect[i].Angle, _textRect[i].At);
                    path.Transform(mt);
                    if (_selectPointBrush != null)
                    {
                        for (int j = 0; j < path.PathPoints.Length; j++)
                        {
                            g.FillRectangle(_selectPointBrush, new RectangleF(path.PathPoints[j].X - 3.0f, path.PathPoints[j].Y - 3.0f, 6.0f, 6.0f));
                        }
                    }
                    if (_selectPointPen != null)
                    {
                        for (int j = 0; j < path.PathPoints.Length; j++)
                        {
                            g.DrawRectangle(_selectPointPen, path.PathPoints[j].X - 3.0f, path.PathPoints[j].Y - 3.0f, 6.0f, 6.0f);
                        }
                    }
                    path.Dispose();
                    mt.Dispose();
                }
            }
            // Drawn with _pickPen without a null check, so a pen must be set whenever a pick point
            // is.
            if (!_pickPoint.IsEmpty)
            {
                g.DrawEllipse(_pickPen, _pickPoint.X - 3.0f, _pickPoint.Y - 3.0f, 6.0f, 6.0f);
            }
            if (_displaySetting.PrintReferencePath && _referencePath != null)
            {
                g.DrawPath(_referencePath.Pen, _referencePath.Path);
            }
            // RectangleF.IsEmpty is true when the width or height is zero or negative, so a
            // rectangle with a non-positive size is not outlined.
            if (!_selectScale.IsEmpty)
            {
                g.DrawRectangle(_selectScalePen, _selectScale.Location.X, _selectScale.Location.Y, _selectScale.Width, _selectScale.Height);
            }
            // Both rulers are dereferenced here, so both must be set when PrintPoint is on.
            if (_displaySetting.PrintPoint)
            {
                _staffGuageX.DrawPointLine(g);
                _staffGuageY.DrawPointLine(g);
            }
        }
    }
}
