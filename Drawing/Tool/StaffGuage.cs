/*
 * Draws a ruler along the X or Y edge of the drawing: long major ticks with number labels, shorter
 * minor ticks between them, and a dotted marker line at the pointer position. The constructor
 * reads colours, label spacing, marker width and precision from the shared paint settings, keeping
 * its own defaults where a setting is empty or not positive. Each property setter writes its value
 * back to those settings. Display picks the tick spacing through CalcInterval, converts it to
 * pixels through the coordinate helper and draws with the Graphics it is given, whereas Scale acts
 * on the Graphics stored at construction.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using BeldeMex.Model;

namespace BeldeMex.Drawing.Tool
{
    public class StaffGuage
    {
        private Graphics _graphic;
        private PaintSetting _paintSetting;
        private StaffGuageType _staffGuageType;
        private StaffGuagePrecision _precision;
        private Color _scaleColor = Color.Black;
        private Color _fontColor = Color.Black;
        private Color _backColor = Color.White;
        private Color _pointColor = Color.Black;
        private Pen _pointPen;
        private float _pointWidth = 1f;
        /// <summary>
        /// Labels go on every major tick whose index is a multiple of this value; for example, 2
        /// labels ticks 2, 4, 6 and so on.
        /// </summary>
        private int _intervalBetween = 2;
        private PointF _pointNow = PointF.Empty;
        private StringFormat _drawFormat;
        private DrawCoordinate _coordinate;
        public StaffGuage(Graphics graphics, PaintSetting paintSetting, StaffGuageType staffGuageType, DrawCoordinate coordinate)
        {
            _graphic = graphics;
            _paintSetting = paintSetting;
            _staffGuageType = staffGuageType;
            _coordinate = coordinate;
            if (!_paintSetting.StaffGuageBackColor.IsEmpty)
            {
                _backColor = _paintSetting.StaffGuageBackColor;
            }
            if (!_paintSetting.StaffGuageFontColor.IsEmpty)
            {
                _fontColor = _paintSetting.StaffGuageFontColor;
            }
            if (!_paintSetting.StaffGuagePointColor.IsEmpty)
            {
                _pointColor = _paintSetting.StaffGuagePointColor;
            }
            if (!_paintSetting.StaffGuageScaleColor.IsEmpty)
            {
                _scaleColor = _paintSetting.StaffGuageScaleColor;
            }
            if (_paintSetting.StaffGuageIntervalBetween > 0)
            {
                _intervalBetween = _paintSetting.StaffGuageIntervalBetween;
            }
            if (_paintSetting.StaffGuagePointWidth > 0f)
            {
                this._pointWidth = _paintSetting.StaffGuagePointWidth;
            }
            if (_paintSetting.StaffGuagePrecisionType != null)
            {
                // The precision is kept in the settings as the enum member's name, written by the
                // Precision setter with Enum.GetName and read back here with Enum.Parse.
                _precision = ((StaffGuagePrecision)Enum.Parse(typeof(StaffGuagePrecision),_paintSetting.StaffGuagePrecisionType));
            }
            _pointPen = new Pen(_pointColor, _pointWidth);
            _pointPen.Alignment = PenAlignment.Center;
            _pointPen.DashStyle = DashStyle.Dot;
            _drawFormat = new StringFormat();
            // The vertical direction serves the Y ruler's labels and is passed only in that branch
            // of Display.
            _drawFormat.FormatFlags = StringFormatFlags.DirectionVertical | StringFormatFlags.FitBlackBox;
        }
        /// <summary>
        /// 获取或者设置标尺上的记点点
        /// </summary>
        public PointF PointNow
        {
            get { return _pointNow; }
            set { _pointNow = value; }
        }
        /// <summary>
        /// 获取或者设置刻度颜色
        /// </summary>
        public Color ScaleColor
        {
            get
            {
                return _scaleColor;
            }
            set
            {
                _scaleColor = value;
                _paintSetting.StaffGuageScaleColor = value;
            }
        }
        /// <summary>
        /// 获取或者设置字体颜色
        /// </summary>
        public Color FontColor
        {
            get
            {
                return _fontColor;
            }
            set
            {
                _fontColor = value;
                _paintSetting.StaffGuageFontColor = value;
            }
        }
        /// <summary>
        /// 获取或者设置标尺的刻度精度
        /// </summary>
        public StaffGuagePrecision Precision
        {
            get
            {
                return _precision;
            }
            set
            {
                _precision=value;
                _paintSetting.StaffGuagePrecisionType = Enum.GetName(typeof(StaffGuagePrecision), value);
            }
        }
        /// <summary>
        /// 获取或者设置背景色
        /// </summary>
        public Color BackColor
        {
            get
            {
                return _backColor;
            }
            set
            {
                _backColor = value;
                _paintSetting.StaffGuageBackColor = value;
            }
        }
        /// <summary>
        /// 获取或者设置间隔
        /// </summary>
        public int IntervalBetween
        {
            get
            {
                return _intervalBetween;
            }
            set
            {
                _intervalBetween = value;
                _paintSetting.StaffGuageIntervalBetween = this._intervalBetween;
            }
        }
        /// <summary>
        /// 获取或者设置标尺的记点颜色
        /// </summary>
        public Color PointColor
        {
            get
            {
                return _pointColor;
            }
            set
            {
                _pointColor = value;
                _paintSetting.StaffGuagePointColor = value;
                // The marker pen is updated at once, so the next DrawPointLine uses the new
                // colour.
                _pointPen.Color = value;
            }
        }
        /// <summary>
        /// 获取或者设置标尺的记点宽度
        /// </summary>
        public float PointWidth
        {
            get
            {
                return _pointWidth;
            }
            set
            {
                _pointWidth = value;
                _paintSetting.StaffGuagePointWidth = value;
                _pointPen.Width = _pointWidth;
                _pointPen.DashStyle = DashStyle.Dot;
            }
        }
        /// <summary>
        /// 显示
        /// </summary>
        public void Display(Graphics g)
        {
            float interval1;
            float interval2;
            int inNumber;
            // The brush, pen and label font are created on every call and disposed after the ticks
            // are drawn.
            Brush fontBrush = new SolidBrush(_fontColor);
            Pen scalerPen = new Pen(_scaleColor, 0.1f);
            // Size 24 in document units, which are 1/300 inch each, gives labels 0.08 inch high.
            Font labelFont = new Font("Arial", 24, FontStyle.Regular, GraphicsUnit.Document);
            if (_staffGuageType == StaffGuageType.XAxis)
            {
                CalcInterval(_paintSetting.Width, g.DpiX, out interval1, out interval2, out inNumber);
                // When both spacings are zero there is nothing to draw, so the method returns
                // here.
                if (interval1 == 0 && interval2 == 0)
                {
                    return;
                }
                int maxNumber = 0;
                if (interval1 != 0)
                {
                    // This is the number of major ticks, rounded by Convert.ToInt32. For example,
                    // a width of 210 with a major spacing of 10 gives 21 ticks, with indices 0 to
                    // 20.
                    maxNumber = Convert.ToInt32(_paintSetting.Width / interval1);
                }
                int preNumber = 0;
                if (interval2 != 0)
                {
                    preNumber = Convert.ToInt32(_paintSetting.Width / interval2);
                }
                // The spacings are converted to pixels only after the counts are taken, so the
                // counts stay in the settings' own units.
                interval1 = _coordinate.ChangeValueToWantPixel(_paintSetting.DpiX, interval1);
                interval2 = _coordinate.ChangeValueToWantPixel(_paintSetting.DpiX, interval2);
                for (int i = 0; i < maxNumber; i++)
                {
                    // A label is drawn in untransformed space at the tick's scaled position,
                    // nudged left by 4 for two-digit numbers and by 3 for one-digit ones, so the
                    // text itself is not stretched. The horizontal scale is then reapplied for the
                    // tick lines.
                    if (i % _intervalBetween == 0 && i != 0)
                    {
                        g.ResetTransform();
                        if (i >= 10)
                        {
                            g.DrawString(i.ToString(), labelFont, fontBrush, new PointF((interval1 * i - 4) * _paintSetting.Scale, 1));
                        }
                        else
                        {
                            if (i != 0)
                            {
                                g.DrawString(i.ToString(), labelFont, fontBrush, new PointF((interval1 * i - 3) * _paintSetting.Scale, 1));
                            }
                        }
                        g.ScaleTransform(_paintSetting.Scale, 1);
                    }
                    // Major ticks run from 10 to 20 across the ruler, and minor ticks from 15 to
                    // 20.
                    g.DrawLine(scalerPen, new PointF(interval1 * i, 10), new PointF(interval1 * i, 20));
                    // Minor tick j sits j minor spacings past the major tick. For inches at high
                    // precision, 12 ticks of 1/12 put the last one on the next major position.
                    // With a minor spacing of 0, every minor tick falls on the major tick.
                    for (int j = 1; j <= inNumber; j++)
                    {
                        // Index 0 never takes the label branch, so the scale is set here instead.
                        // The major tick at index 0 has already been drawn with whatever transform
                        // g had before.
                        if (i == 0)
                        {
                            g.ResetTransform();
                            g.ScaleTransform(_paintSetting.Scale, 1);
                        }
                        g.DrawLine(scalerPen, new PointF(interval1 * i + j * interval2, 15), new PointF(interval1 * i + j * interval2, 20));
                    }
                }
            }
            else
            {
                // Follows the same steps as the X ruler, using the height, the vertical DPI and a
                // vertical scale, with labels drawn in the vertical format.
                CalcInterval(_paintSetting.Height, g.DpiY, out interval1, out interval2, out inNumber);
                if (interval1 == 0 && interval2 == 0)
                {
                    return;
                }
                int maxNumber = 0;
                if (interval1 != 0)
                {
                    maxNumber = Convert.ToInt32(_paintSetting.Height / interval1);
                }
                int preNumber = 0;
                if (interval2 != 0)
                {
                    preNumber = Convert.ToInt32(_paintSetting.Height / interval2);
                }
                interval1 = _coordinate.ChangeValueToWantPixel(_paintSetting.DpiY, interval1);
                interval2 = _coordinate.ChangeValueToWantPixel(_paintSetting.DpiY, interval2);
                for (int i = 0; i < maxNumber; i++)
                {
                    if (i % _intervalBetween == 0 && i != 0)
                    {
                        g.ResetTransform();
                        if (i >= 10)
                        {
                            g.DrawString(i.ToString(), labelFont, fontBrush, new PointF(0, (interval1 * i - 4) * _paintSetting.Scale), _drawFormat);
                        }
                        else
                        {
                            if (i != 0)
                            {
                                g.DrawString(i.ToString(), labelFont, fontBrush, new PointF(0, (interval1 * i - 3) * _paintSetting.Scale), _drawFormat);
                            }
                        }
                        g.ScaleTransform(1, _paintSetting.Scale);
                    }
                    g.DrawLine(scalerPen, new PointF(10, interval1 * i), new PointF(20, interval1 * i));
                    for (int j = 1; j <= inNumber; j++)
                    {
                        if (i == 0)
                        {
                            g.ResetTransform();
                            g.ScaleTransform(1, _paintSetting.Scale);
                        }
                        g.DrawLine(scalerPen, new PointF(15, interval1 * i + j * interval2), new PointF(20, interval1 * i + j * interval2));
                    }
                }
            }
            fontBrush.Dispose();
            scalerPen.Dispose();
            labelFont.Dispose();
        }
        /// <summary>
        /// 计算刻度之间的区间
        /// </summary>
        /// <param name="length">绘图区域长度</param>
        /// <param name="interval1">之间刻度间隔</param>
        /// <param name="interval2">之中刻度间隔</param>
        /// <param name="inNumber">之中刻度个数</param>
        private void CalcInterval(float length, float dpi, out float interval1, out float interval2, out int inNumber)
        {
            // Returns the major spacing, minor spacing and minor count in the settings' units.
            // High precision gives 1, 1/12 and 12 for inches, or 10, 5 and 1 otherwise. Low
            // precision keeps the same major spacing and count but sets the minor spacing to 0.
            // Any other precision gives 10, 1 and 10.
            if (_precision == StaffGuagePrecision.High)
            {
                if (_paintSetting.Unit == GraphicsUnit.Inch)
                {
                    interval1 = 1;
                    interval2 = 1 / 12f;
                    inNumber = 12;
                }
                else
                {
                    interval1 = 10;
                    interval2 = 5;
                    inNumber = 1;
                }
            }
            else if (_precision == StaffGuagePrecision.Low)
            {
                if (_paintSetting.Unit == GraphicsUnit.Inch)
                {
                    interval1 = 1;
                    inNumber = 12;
                }
                else
                {
                    interval1 = 10;
                    inNumber = 1;
                }
                interval2 = 0;
            }
            else
            {
                interval1 = 10;
                interval2 = 1;
                inNumber = 10;
            }
        }
        /// <summary>
        /// 缩放
        /// </summary>
        internal void Scale()
        {
            // Stretches the stored Graphics along the ruler's own axis only, leaving the other
            // axis unscaled.
            if (this._staffGuageType == StaffGuageType.XAxis)
            {
                _graphic.ScaleTransform(_paintSetting.Scale, 1);
            }
            else
            {
                _graphic.ScaleTransform(1, _paintSetting.Scale);
            }
        }
        /// <summary>
        /// 绘制记点线
        /// </summary>
        internal void DrawPointLine(Graphics g)
        {
            // The X ruler draws a vertical dotted line through the pointer's X, from 0 to the
            // current height in pixels. The Y ruler draws a horizontal line through the pointer's
            // Y, out to the current width in pixels.
            if (this._staffGuageType == StaffGuageType.XAxis)
            {
                g.DrawLine(_pointPen, new PointF(_pointNow.X, 0), new PointF(_pointNow.X, _coordinate.ChangeValueToWantPixel(_paintSetting.DpiY, _paintSetting.NowHeight)));
            }
            else
            {
                g.DrawLine(_pointPen, new PointF(0, _pointNow.Y), new PointF(_coordinate.ChangeValueToWantPixel(_paintSetting.DpiX, _paintSetting.NowWidth), _pointNow.Y));
            }
        }
    }
}
