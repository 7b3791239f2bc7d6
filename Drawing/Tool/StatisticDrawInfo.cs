/*
 * Builds text dumps of the drawing's paths, regions and texts, or of a given selection, for
 * debugging. Every coordinate is converted from pixels to the configured unit and divided by the
 * zoom Scale, so values read at zoom 1. Font sizes are divided by Scale as well. Private
 * formatters for points, colours, brushes, pens, paths and fonts are combined by the public Get
 * methods, which end each entry with CRLF.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using BeldeMex.Model;

namespace BeldeMex.Drawing.Tool
{
    /// <summary>
    /// 状态调试
    /// 获取图像数据的字符串表示
    /// </summary>
    public class StatisticDrawInfo
    {
        DrawUseObjects _useObject;
        PaintSetting _setting;
        /// <summary>
        /// 绘图信息统计
        /// </summary>
        /// <param name="useObject"></param>
        /// <param name="setting"></param>
        public StatisticDrawInfo(DrawUseObjects useObject,PaintSetting setting)
        {
            _useObject = useObject;
            _setting = setting;
        }

        #region 字符串化函数
        private string PointToString(PointF point)
        {
            // For example, pixel (192,96) in inches at 96 dpi gives (2,1), and at Scale 2 this
            // prints (1,0.5).
            point = _useObject.Coordinate.ChangePointToWant(point);
            point.X = point.X / _setting.Scale;
            point.Y = point.Y / _setting.Scale;
            return " Point(X:" + point.X.ToString() + ",Y:" + point.Y.ToString() + ") ";
        }

        /// <summary>
        /// Prints the raw path point type byte as a number.
        /// </summary>
        private string TypeToString(byte type)
        {
            return " Type:" + type.ToString() + " ";
        }

        private string ColorToString(Color color)
        {
            // Components are listed in A, R, G, B order.
            return " Color:(" + color.A.ToString() + "," + color.R.ToString() + "," + color.G.ToString() + "," + color.B.ToString() + ") ";
        }

        private string ColorBlendToString(ColorBlend blend)
        {
            string ret = " ColorBlend(";
            // Colors and Positions are read by the same index, so the blend must have one position
            // for each colour.
            for (int i = 0; i < blend.Colors.Length; i++)
            {
                ret += ColorToString(blend.Colors[i]) + "Position:" + blend.Positions[i].ToString();
            }
            ret += ") ";
            return ret;
        }

        private string RectangleToString(RectangleF rect)
        {
            // Location is converted and unscaled by PointToString, and Width and Height the same
            // way, so all four are in the display unit at zoom 1.
            float width = _useObject.Coordinate.ChangePixelToWantValue(_setting.DpiX, rect.Width) / _setting.Scale;
            float height = _useObject.Coordinate.ChangePixelToWantValue(_setting.DpiY, rect.Height) / _setting.Scale;
            return " Rectangle:(" + PointToString(rect.Location) + "Width:" + width.ToString() + " Height:" + height + ") ";
        }

        /// <summary>
        /// A null brush and any brush type not listed below both produce an empty string.
        /// </summary>
        private string BrushToString(Brush brush)
        {
            if (brush == null)
            {
                return "";
            }
            if (brush is SolidBrush)
            {
                SolidBrush br = brush as SolidBrush;
                return "SolidBrush:" + ColorToString(br.Color);
            }
            else if (brush is LinearGradientBrush)
            {
                LinearGradientBrush br = brush as LinearGradientBrush;
                // Reading InterpolationColors on a gradient brush that has no interpolation
                // colours set throws from GDI+; such a plain gradient shows its two colours.
                string colors;
                try
                {
                    colors = ColorBlendToString(br.InterpolationColors);
                }
                catch
                {
                    colors = ColorToString(br.LinearColors[0]) + ColorToString(br.LinearColors[1]);
                }
                return "LinearGradientBrush:" + colors + " WrapMode: " + WrapMode.GetName(typeof(WrapMode), br.WrapMode);
            }
            else if (brush is PathGradientBrush)
            {
                PathGradientBrush br = brush as PathGradientBrush;
                // The gradient's bounding rectangle goes through RectangleToString, so it is also
                // converted to the display unit and unscaled.
                return "PathGradientBrush:" + ColorBlendToString(br.InterpolationColors) + "WrapMode:" + WrapMode.GetName(typeof(WrapMode), br.WrapMode) + RectangleToString(br.Rectangle);
            }
            else if (brush is HatchBrush)
            {
                HatchBrush br = brush as HatchBrush;
                // Enum names are looked up by value, so a value that has several names may print
                // any one of them.
                return "HatchBrush: Fore" + ColorToString(br.ForegroundColor) + " Back" + ColorToString(br.BackgroundColor) + "HatchStyle: " + HatchStyle.GetName(typeof(HatchStyle), br.HatchStyle);
            }
            else if (brush is TextureBrush)
            {
                TextureBrush br = brush as TextureBrush;
                return "TextureBrush: WrapMode: " + WrapMode.GetName(typeof(WrapMode), br.WrapMode);
            }
            return "";
        }

        private string PenToString(Pen pen)
        {
            // The pen's brush is also described, so a solid pen shows its colour twice. The pen
            // width is printed as stored, without unit conversion or scaling.
            return "Pen:" + ColorToString(pen.Color) + "Width:" + pen.Width.ToString() + " PenType: " + PenType.GetName(typeof(PenType), pen.PenType) + " DashStyle: " + DashStyle.GetName(typeof(DashStyle), pen.DashStyle) + BrushToString(pen.Brush) + " ";
        }

        private string PathToString(GraphicsPath path)
        {
            string ret = "Path:";
            // Each point is followed by its type byte, so the output alternates point and type for
            // every point in the path.
            for (int i = 0; i < path.PointCount; i++)
            {
                ret += this.PointToString(path.PathPoints[i]);
                ret += this.TypeToString(path.PathTypes[i]);
            }
            return ret;
        }

        private string FontToString(Font font)
        {
            string ret = "Font:(";
            ret += "Name:" + font.Name;
            // Only the zoom is removed, not the unit: a 24-point font at Scale 2 prints 12.
            ret += " Size:" + Convert.ToString(font.Size / _setting.Scale);
            ret += " Bold:" + font.Bold.ToString();
            ret += " Italic:" + font.Italic.ToString();
            ret += " Underline:" + font.Underline.ToString();
            ret += " Strikeout:" + font.Strikeout.ToString() + ") ";
            return ret;
        }
        #endregion

        #region 得到状态字符串
        /// <summary>
        /// 获取选择路径的状态
        /// </summary>
        /// <param name="members"></param>
        /// <returns></returns>
        public string GetSelectPathInfo(System.Collections.Generic.List<PathMember> members)
        {
            string ret = "PATHS ";
            for (int i = 0; i < members.Count; i++)
            {
                // Each member produces its key and path on one line, then its pen and stencil flag
                // on the next.
                ret += "Key:" + members[i].Key.ToString() + " ";
                ret += this.PathToString(members[i].Path);
                ret += "\r\n" + this.PenToString(members[i].Pen);
                ret += "IfStencil:" + members[i].IfStencil.ToString();
                ret += "\r\n";
            }
            return ret;
        }
        /// <summary>
        /// 获取选择文字的状态
        /// </summary>
        /// <param name="members"></param>
        /// <returns></returns>
        public string GetSelectTextInfo(System.Collections.Generic.List<TextMember> members)
        {
            string ret = "TEXTS ";
            for (int i = 0; i < members.Count; i++)
            {
                ret += "Key:" + members[i].Key.ToString() + " ";
                ret += "Text:"+members[i].Text;
                ret += " At" + this.PointToString(members[i].At);
                ret += " Angel:" + members[i].Angle.ToString();
                ret += this.ColorToString(members[i].Color);
                ret += this.FontToString(members[i].Font);
                ret += "\r\n";
            }
            return ret;
        }
        /// <summary>
        /// 获取图像所有信息
        /// </summary>
        /// <returns></returns>
        public string GetAllInfo()
        {
            // Sections come in the order paths, regions, texts, separated by CRLF.
            return GetAllPathInfo() + "\r\n" + GetAllRegionInfo() + "\r\n" + GetAllTextInfo();
        }

        /// <summary>
        /// 获取所有路径信息
        /// </summary>
        /// <returns></returns>
        public string GetAllPathInfo()
        {
            string ret = "PATHS ";
            // The container is read through _useObject on each call, so the dump reflects
            // whichever container is assigned at that moment.
            for (int i = 0; i < _useObject.Container.Paths.Count; i++)
            {
                ret += "Key:" + _useObject.Container.Paths[i].Key.ToString() + " ";
                ret += this.PathToString(_useObject.Container.Paths[i].Path);
                ret += "\r\n" + this.PenToString(_useObject.Container.Paths[i].Pen);
                ret += "IfStencil:" + _useObject.Container.Paths[i].IfStencil.ToString();
                ret += "\r\n";
            }
            return ret;
        }
        /// <summary>
        /// 获取所有区域信息
        /// </summary>
        /// <returns></returns>
        public string GetAllRegionInfo()
        {
            string ret = "REGIONS ";
            for (int i = 0; i < _useObject.Container.Regions.Count; i++)
            {
                ret += "Key:" + _useObject.Container.Regions[i].Key.ToString() + " ";
                // Only the region's bounding rectangle is printed, not its exact shape.
                ret += " Bounds" + this.RectangleToString(_useObject.Container.Regions[i].Bounds);
                ret += "\r\n" + this.BrushToString(_useObject.Container.Regions[i].Brush);
                ret += "\r\n";
            }
            return ret;
        }
        /// <summary>
        /// 获取所有文字信息
        /// </summary>
        /// <returns></returns>
        public string GetAllTextInfo()
        {
            string ret = "TEXTS ";
            for (int i = 0; i < _useObject.Container.Texts.Count; i++)
            {
                ret += "Key:" + _useObject.Container.Texts[i].Key.ToString() + " ";
                ret += "Text:" + _useObject.Container.Texts[i].Text;
                ret += " At" + this.PointToString(_useObject.Container.Texts[i].At);
                ret += " Angel:" + _useObject.Container.Texts[i].Angle.ToString();
                ret += this.ColorToString(_useObject.Container.Texts[i].Color);
                ret += this.FontToString(_useObject.Container.Texts[i].Font);
                ret += "\r\n";
            }
            return ret;
        }
        #endregion
    }
}
