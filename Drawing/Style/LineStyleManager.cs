using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace BeldeMex.Drawing.Style
{
    /// <summary>
    /// 直线样式管理器
    /// </summary>
    public class LineStyleManager
    {
        /// <summary>
        /// 自定义贴图路径
        /// </summary>
        private string _TexturePath;

        /// <summary>
        /// 线型
        /// </summary>
        private LinePattern _Pattern;

        /// <summary>
        /// 系统提供线型样式
        /// </summary>
        private DashStyle _SystemLineStyle;

        /// <summary>
        /// 设置自定义虚线样式的初始偏移量
        /// </summary>
        private float _CustomLineOffset;

        /// <summary>
        /// 设置自定义虚线样式的槽模式
        /// </summary>
        private float[] _CustomLinePattern;

        /// <summary>
        /// 线段端点类型
        /// </summary>
        private DashCap _DashCap;

        /// <summary>
        /// 直线起始点类型
        /// </summary>
        private LineCap _StartCap;

        /// <summary>
        /// 直线终点类型
        /// </summary>
        private LineCap _EndCap;

        /// <summary>
        /// 自定义起始点类型
        /// </summary>
        private CustomLineCap _CustomStartCap;

        /// <summary>
        /// 自定义终点类型
        /// </summary>
        private CustomLineCap _CustomEndCap;

        /// <summary>
        /// 直线宽度
        /// </summary>
        private float _Width = 1f;

        /// <summary>
        /// 直线颜色
        /// </summary>
        private Color _Color = Color.Black;

        /// <summary>
        /// 贴图围绕方式
        /// </summary>
        private WrapMode _TextureWrapMode = WrapMode.TileFlipXY;

        /// <summary>
        /// 构造方法
        /// </summary>
        public LineStyleManager()
        {
        }

        /// <summary>
        /// 获取绘图光标
        /// </summary>
        /// <returns></returns>
        public Pen GetPen()
        {
            // Builds a new Pen on each call; the caller owns it and must dispose of it.
            Pen pen = null;
            if (_Pattern == LinePattern.System)
            {
                pen = new Pen(_Color, _Width);
                pen.Alignment = PenAlignment.Center;
                pen.DashStyle = _SystemLineStyle;
            }
            else if (_Pattern == LinePattern.CustomLine)
            {
                pen = new Pen(_Color, _Width);
                pen.Alignment = PenAlignment.Center;
                pen.DashStyle = DashStyle.Custom;
                pen.DashOffset = _CustomLineOffset;
                // With no pattern set, the custom style keeps its default solid pattern.
                if (_CustomLinePattern != null)
                {
                    pen.DashPattern = _CustomLinePattern;
                }
            }
            else if (_Pattern == LinePattern.CustomTexture)
            {
                // The texture key is looked up through the bank; a missing or unreadable file
                // becomes CustomTextureException instead of a null brush.
                Image image = LineStyleBank.GetImage(_TexturePath);
                if (image == null) throw new CustomTextureException();
                Brush brush = new TextureBrush(image, _TextureWrapMode);
                pen = new Pen(brush, _Width);
                pen.DashStyle = _SystemLineStyle;
                pen.Alignment = PenAlignment.Center;
            }
            else if (_Pattern == LinePattern.Merge)
            {
                // Merge looks the texture key up through the bank, as CustomTexture does, and it
                // also applies the dash settings.
                Image image = LineStyleBank.GetImage(_TexturePath);
                if (image == null) throw new CustomTextureException();
                Brush brush = new TextureBrush(image, _TextureWrapMode);
                pen = new Pen(brush, _Width);
                pen.Alignment = PenAlignment.Center;
                pen.DashStyle = _SystemLineStyle;
                pen.DashOffset = _CustomLineOffset;
                if (_CustomLinePattern != null)
                {
                    pen.DashPattern = _CustomLinePattern;
                }
            }
            // If no pattern branch matched, pen is still null here and this call throws
            // NullReferenceException.
            pen.SetLineCap(_StartCap, _EndCap, _DashCap);
            // Custom caps are assigned after SetLineCap, so they take the place of the standard
            // caps it set.
            if (_CustomStartCap!=null)
            {
                pen.CustomStartCap = _CustomStartCap;
            }
            if (_CustomEndCap!=null)
            {
                pen.CustomEndCap = _CustomEndCap;
            }
            return pen;
        }

        /// <summary>
        /// 设置绘图光标宽度
        /// </summary>
        /// <param name="width"></param>
        /// <returns></returns>
        public LineStyleManager SetWidth(float width)
        {
            _Width = width;
            return this;
        }

        /// <summary>
        /// 设置绘图光标纹理
        /// </summary>
        /// <param name="pattern"></param>
        /// <returns></returns>
        public LineStyleManager SetPattern(LinePattern pattern)
        {
            _Pattern = pattern;
            return this;
        }

        /// <summary>
        /// 设置纹理
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public LineStyleManager SetTexture(string key)
        {
            // Only keys already registered in LineStyleBank are accepted; any other key throws and
            // keeps the earlier texture.
            if (LineStyleBank.CustomLine.ContainsKey(key))
            {
                _TexturePath = key;
            }
            else
            {
                throw new CustomTextureException();
            }
            return this;
        }

        /// <summary>
        /// 设置绘图光标颜色
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public LineStyleManager SetColor(Color color)
        {
            this._Color = color;
            return this;
        }

        /// <summary>
        /// 设置自定义虚线个体及空隙长度
        /// </summary>
        /// <param name="linePattern"></param>
        /// <returns></returns>
        public LineStyleManager SetCustomLinePattern(float[] linePattern)
        {
            // Each dash entry must lie in [0, 1]; null is allowed and is stored as it is.
            if (linePattern != null)
            {
                for (int i = 0; i < linePattern.Length; i++)
                {
                    if (linePattern[i] > 1 || linePattern[i] < 0) throw new PartternValueException();
                }
            }
            this._CustomLinePattern = linePattern;
            return this;
        }

        /// <summary>
        /// 设置自定义虚线样式的初始偏移量
        /// </summary>
        /// <param name="offset"></param>
        /// <returns></returns>
        public LineStyleManager SetCustomLineOffset(float offset)
        {
            this._CustomLineOffset = offset;
            return this;
        }

        /// <summary>
        /// 设置直线绘图虚实样式
        /// </summary>
        /// <param name="style"></param>
        /// <returns></returns>
        public LineStyleManager SetSystemLineStyle(DashStyle style)
        {
            this._SystemLineStyle = style;
            return this;
        }

        /// <summary>
        /// 设置贴图围绕方式
        /// </summary>
        /// <param name="wrapMode"></param>
        /// <returns></returns>
        public LineStyleManager SetTextureWrapMode(WrapMode wrapMode)
        {
            this._TextureWrapMode = wrapMode;
            return this;
        }

        /// <summary>
        /// 设置直线起始点类型
        /// </summary>
        /// <param name="startCap"></param>
        /// <returns></returns>
        public LineStyleManager SetStartCap(LineCap startCap)
        {
            this._StartCap = startCap;
            return this;
        }

        /// <summary>
        /// 设置直线终点类型
        /// </summary>
        /// <param name="endCap"></param>
        /// <returns></returns>
        public LineStyleManager SetEndCap(LineCap endCap)
        {
            this._EndCap = endCap;
            return this;
        }

        /// <summary>
        /// 设置线段端点类型
        /// </summary>
        /// <param name="dashCap"></param>
        /// <returns></returns>
        public LineStyleManager SetDashCap(DashCap dashCap)
        {
            this._DashCap = dashCap;
            return this;
        }       

        /// <summary>
        /// 设置自定义起始点类型
        /// </summary>
        /// <param name="customStartCap"></param>
        /// <returns></returns>
        public LineStyleManager SetCustomStartCap(CustomLineCap customStartCap)
        {
            this._CustomStartCap = customStartCap;
            return this;
        }

        /// <summary>
        /// 设置自定义终点类型
        /// </summary>
        /// <param name="customEndCap"></param>
        /// <returns></returns>
        public LineStyleManager SetCustomEndCap(CustomLineCap customEndCap)
        {
            this._CustomEndCap = customEndCap;
            return this;
        }
    }
}
