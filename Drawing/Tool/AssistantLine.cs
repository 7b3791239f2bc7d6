/*
 * Draws a guide grid of solid lines, dotted lines, dots or nothing over the drawing area described
 * by a PaintSetting. The constructor reads the start values from the settings once, and every
 * property setter writes its change back to them. Display draws on the Graphics given at
 * construction, with 10 units per interval, or 12 for inches. InnerDisplay draws on a Graphics the
 * caller passes in and first converts the spacing and sizes to pixels through DrawCoordinate. Both
 * methods reset the width, color and dash of the one shared pen before drawing, so property
 * changes show on the next call.
 */
using System;
using System.Drawing;

using System.Drawing.Drawing2D;

using BeldeMex.Model;

namespace BeldeMex.Drawing.Tool
{
    /// <summary>
    /// 辅助线相关类
    /// </summary>
    public class AssistantLine
    {
        private Graphics _graphics;
        private PaintSetting _setting;
        private Pen _linePen;
        DrawCoordinate _coordinate;
        private Color _lineColor = Color.Gray;
        private int _interval = 1;
        private int _startInterval = 1;
        private AssistantLineType _lineType = AssistantLineType.SolidLine;
        private float _width = 1f;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="setting"></param>
       public AssistantLine(Graphics graphics, PaintSetting setting,DrawCoordinate coordinate)
        {
            _graphics = graphics;
            _setting = setting;
            _coordinate = coordinate;
            // Each setting replaces its default only when it is set: a zero interval, null type,
            // empty color or non-positive width leaves the default in place.
            if (_setting.AssistantLineInterval != 0)
            {
                _interval = _setting.AssistantLineInterval;
            }
            if (_setting.AssistantLineType != null)
            {
                // A type name that isn't in AssistantLineType makes Enum.Parse throw, so
                // construction fails.
                _lineType = (AssistantLineType)Enum.Parse(typeof(AssistantLineType), _setting.AssistantLineType);
            }
            if (_setting.AssistantLineStartInterval != 0)
            {
                _startInterval = _setting.AssistantLineStartInterval;
            }
            if (!_setting.AssistantLineColor.IsEmpty)
            {
                _lineColor = _setting.AssistantLineColor;
            }
            if (_setting.AssistantLineWidth > 0f)
            {
                _width = _setting.AssistantLineWidth;
            }
            // The pen is built once and reused; Display and InnerDisplay reapply the width and
            // color to it on each call.
            _linePen = new Pen(_lineColor, _width);
            _linePen.Alignment = PenAlignment.Center;
            
        }
       /// <summary>
       /// 辅助线颜色
       /// </summary>
       public Color LineColor
       {
           get { return _lineColor; }
           // Setters write through to the PaintSetting, so a new AssistantLine built on the same
           // settings starts with these values.
           set { _lineColor = value; _setting.AssistantLineColor = value; }
       }
       /// <summary>
       /// 辅助线间隔
       /// </summary>
       public int Interval
       {
           get { return _interval; }
           set { _interval = value; _setting.AssistantLineInterval = _interval; }
       }
       /// <summary>
       /// 辅助线起始位置
       /// </summary>
       public int StartInterval
       {
           get { return _startInterval; }
           set { _startInterval = value;  _setting.AssistantLineStartInterval = value;}
       }
       /// <summary>
       /// 辅助线类型
       /// </summary>
       public AssistantLineType LineType
       {
           get { return _lineType; }
           // The setting keeps the enum's name as text, which is the form the constructor parses
           // back.
           set { _setting.AssistantLineType = Enum.GetName(typeof(AssistantLineType), value);  _lineType = value; }
       }
       /// <summary>
       /// 辅助线宽度
       /// </summary>
       public float Width
       {
           get { return _width; }
           set
           {
               // Non-positive widths are ignored, which matches the constructor's rule.
               if (value > 0)
               {
                   _setting.AssistantLineWidth = value;
                   _width = value;
               }
           }
       }
        /// <summary>
        /// 显示辅助线
        /// </summary>
        public void Display()
        {
            // With interval 2 in non-inch units, step is 20 and value is 10. With start interval
            // 1, lines sit at 10, 30, 50 and so on, each multiplied by Scale.
            int step = 10 * _interval;
            int value = 10;
            if (_setting.Unit == GraphicsUnit.Inch)
            {
                step = 12 * _interval;
                value = 12;
            }
            // xNum counts the vertical lines and yNum the horizontal ones, taken from the
            // setting's Width and Height over step.
            int xNum = Convert.ToInt32(_setting.Width / step);
            int yNum = Convert.ToInt32(_setting.Height / step);
            _linePen.Width = _width;
            _linePen.Color = _lineColor;
            _linePen.DashStyle = DashStyle.Solid;
            switch (_lineType)
            {
                case AssistantLineType.DotLine:
                    // The shared pen is set back to solid before each pass, so only this style
                    // draws dotted.
                    _linePen.DashStyle = DashStyle.Dot;
                    for (int i = 0; i < xNum; i++)
                    {
                        // Here the positions are in drawing units, multiplied by Scale and passed
                        // through ChangePointToPixel. The default case below draws the same
                        // positions without that conversion.
                        _graphics.DrawLine(_linePen, _coordinate.ChangePointToPixel(new PointF((i * step + _startInterval * value) * _setting.Scale, 0)), _coordinate.ChangePointToPixel(new PointF((i * step + _startInterval * value) * _setting.Scale, _setting.NowHeight)));
                    }
                    for (int i = 0; i < yNum; i++)
                    {
                        _graphics.DrawLine(_linePen, _coordinate.ChangePointToPixel(new PointF(0, (i * step + _startInterval * value) * _setting.Scale)), _coordinate.ChangePointToPixel(new PointF(_setting.NowWidth, (i * step + _startInterval * value) * _setting.Scale)));
                    }
                    break;
                case AssistantLineType.Dot:
                    for (int i = 0; i < xNum; i++)
                    {
                        for (int j = 0; j < yNum; j++)
                        {
                            // A 1 by 1 full circle is drawn at each grid crossing with the solid
                            // pen. These positions are not passed through ChangePointToPixel.
                            _graphics.DrawArc(_linePen, (i * step + _startInterval * value) * _setting.Scale, (j * step + _startInterval * value) * _setting.Scale, 1f, 1f, 0, 360);
                        }
                    }
                    break;
                case AssistantLineType.None:
                    break;
                default:
                    for (int i = 0; i < xNum; i++)
                    {
                        _graphics.DrawLine(_linePen, new PointF((i * step + _startInterval * value) * _setting.Scale, 0), new PointF((i * step + _startInterval * value) * _setting.Scale, _setting.NowHeight));
                    }
                    for (int i = 0; i < yNum; i++)
                    {
                        _graphics.DrawLine(_linePen, new PointF(0, (i * step + _startInterval * value) * _setting.Scale), new PointF(_setting.NowWidth, (i * step + _startInterval * value) * _setting.Scale));
                    }
                    break;
            }
        }
        /// <summary>
        /// 显示辅助线
        /// </summary>
        /// <param name="graphics"></param>
        internal void InnerDisplay(Graphics graphics)
        {
            // Spacing is kept in float here, so millimetre conversions keep their fractions.
            float step = 10 * _interval;
            float value = 10;
            if (_setting.Unit == GraphicsUnit.Inch)
            {
                step = _interval * 12;
                value = 12;
            }
            else if (_setting.Unit == GraphicsUnit.Millimeter)
            {
                // For millimetres, a step is 5 mm per interval converted with the X dpi, and the
                // same step is used for both axes.
                step = _coordinate.ChangeMillimeterToPixel(_setting.DpiX,_interval * 5);
                value = _coordinate.ChangeMillimeterToPixel(_setting.DpiX,5);
            }
            // The counts divide sizes converted to pixels by the pixel step, using DpiX for the
            // width and DpiY for the height.
            int xNum = Convert.ToInt32(_coordinate.ChangeValueToWantPixel(_setting.DpiX,_setting.Width) / step);
            int yNum = Convert.ToInt32(_coordinate.ChangeValueToWantPixel(_setting.DpiY,_setting.Height) / step);
            _linePen.Width = _width;
            _linePen.Color = _lineColor;
            _linePen.DashStyle = DashStyle.Solid;
            switch (_lineType)
            {
                case AssistantLineType.DotLine:
                    _linePen.DashStyle = DashStyle.Dot;
                    for (int i = 0; i < xNum; i++)
                    {
                        // The line ends use NowHeight and NowWidth converted to pixels, while the
                        // line positions are multiplied by Scale.
                        graphics.DrawLine(_linePen, new PointF((i * step + _startInterval * value) * _setting.Scale, 0), new PointF((i * step + _startInterval * value) * _setting.Scale,_coordinate.ChangeValueToWantPixel(_setting.DpiY, _setting.NowHeight)));
                    }
                    for (int i = 0; i < yNum; i++)
                    {
                        graphics.DrawLine(_linePen, new PointF(0, (i * step + _startInterval * value) * _setting.Scale), new PointF(_coordinate.ChangeValueToWantPixel(_setting.DpiX,_setting.NowWidth), (i * step + _startInterval * value) * _setting.Scale));
                    }
                    break;
                case AssistantLineType.Dot:
                    for (int i = 0; i < xNum; i++)
                    {
                        for (int j = 0; j < yNum; j++)
                        {
                            // As for the line styles in this method, step and value are already
                            // in pixels, so the dot positions are used as they are.
                            graphics.DrawEllipse(_linePen, (i * step + _startInterval * value) * _setting.Scale, (j * step + _startInterval * value) * _setting.Scale, 1f, 1f);
                        }
                    }
                    break;
                case AssistantLineType.None:
                    break;
                default:
                    for (int i = 0; i < xNum; i++)
                    {
                        graphics.DrawLine(_linePen, new PointF((i * step + _startInterval * value) * _setting.Scale, 0), new PointF((i * step + _startInterval * value) * _setting.Scale, _coordinate.ChangeValueToWantPixel(_setting.DpiY, _setting.NowHeight)));
                    }
                    for (int i = 0; i < yNum; i++)
                    {
                        graphics.DrawLine(_linePen, new PointF(0, (i * step + _startInterval * value) * _setting.Scale), new PointF(_coordinate.ChangeValueToWantPixel(_setting.DpiX,_setting.NowWidth), (i * step + _startInterval * value) * _setting.Scale));
                    }
                    break;
            }
        }
    }
}
