using System.Drawing;

using BeldeMex.Model;

namespace BeldeMex.Drawing
{
    /// <summary>
    /// 处理坐标系
    /// 包括像素坐标、英寸坐标、毫米坐标
    /// </summary>
    public class DrawCoordinate
    {
        PaintSetting _setting;
        /// <summary>
        /// 初始化绘图设置
        /// 根据绘图设置中的DPI的相关设置来配置坐标系
        /// </summary>
        /// <param name="setting"></param>
        public DrawCoordinate(PaintSetting setting)
        {
            this._setting = setting;
        }

        /// <summary>
        /// 将毫米坐标转化为像素坐标
        /// </summary>
        /// <param name="pointMillimeter"></param>
        /// <returns></returns>
        public PointF PointMillimeterToPixel(PointF pointMillimeter)
        {
            PointF pointPixel = new PointF();
            // For example, 25.4 mm at 96 dpi gives 96 px.
            pointPixel.X = _setting.DpiX / 25.4f * pointMillimeter.X;
            pointPixel.Y = _setting.DpiY / 25.4f * pointMillimeter.Y;
            return pointPixel;
        }

        /// <summary>
        /// 将像素坐标转化为毫米坐标
        /// </summary>
        /// <param name="pointPixel"></param>
        /// <returns></returns>
        public PointF PointPixelToMillimeter(PointF pointPixel)
        {
            PointF pointMillimeter = new PointF();
            // For example, 96 px at 96 dpi gives 25.4 mm. A DPI of zero yields infinity or NaN
            // rather than an exception.
            pointMillimeter.X = pointPixel.X * 25.4f / _setting.DpiX;
            pointMillimeter.Y = pointPixel.Y * 25.4f / _setting.DpiY;
            return pointMillimeter;
        }

        /// <summary>
        /// 将毫米坐标转化为英寸坐标
        /// </summary>
        /// <param name="pointMillimeter"></param>
        /// <returns></returns>
        public PointF PointMillimeterToInch(PointF pointMillimeter)
        {
            PointF pointInch = new PointF();
            // 25.4 mm is exactly one inch, so 50.8 mm gives 2 in. No DPI is involved.
            pointInch.X = pointMillimeter.X / 25.4f;
            pointInch.Y = pointMillimeter.Y / 25.4f;
            return pointInch;
        }

        /// <summary>
        /// 将英寸坐标转化为毫米坐标
        /// </summary>
        /// <param name="pointInch"></param>
        /// <returns></returns>
        public PointF PointInchToMillimeter(PointF pointInch)
        {
            PointF pointMillimeter = new PointF();
            pointMillimeter.X = pointInch.X * 25.4f;
            pointMillimeter.Y = pointInch.Y * 25.4f;
            return pointMillimeter;
        }

        /// <summary>
        /// 将像素坐标转化为英寸坐标
        /// </summary>
        /// <param name="pointPixel"></param>
        /// <returns></returns>
        public PointF PointPixelToInch(PointF pointPixel)
        {
            PointF pointInch = new PointF();
            // For example, 192 px at 96 dpi gives 2 in. X and Y use their own DPI values, so
            // non-square pixels are handled.
            pointInch.X = pointPixel.X / _setting.DpiX;
            pointInch.Y = pointPixel.Y / _setting.DpiY;
            return pointInch;
        }

        /// <summary>
        /// 将英寸坐标转化为像素坐标
        /// </summary>
        /// <param name="pointInch"></param>
        /// <returns></returns>
        public PointF PointInchToPixel(PointF pointInch)
        {
            PointF pointPixel = new PointF();
            pointPixel.X = _setting.DpiX * pointInch.X;
            pointPixel.Y = _setting.DpiY * pointInch.Y;
            return pointPixel;
        }

        /// <summary>
        /// 将英寸转化为毫米坐标
        /// </summary>
        /// <param name="inch"></param>
        /// <returns></returns>
        public float ChangeInchToMillimeter(float inch)
        {
            return inch * 25.4f;
        }
        /// <summary>
        /// 将毫米转化为英寸坐标
        /// </summary>
        /// <param name="millimeter"></param>
        /// <returns></returns>
        public float ChangeMillimeterToInch(float millimeter)
        {
            return millimeter / 25.4f;
        }

        /// <summary>
        /// 将毫米坐标转化为像素坐标
        /// </summary>
        /// <param name="millimeter"></param>
        /// <returns></returns>
        public float ChangeMillimeterToPixel(float Dpi, float millimeter)
        {
            // This takes the DPI as an argument instead of using the setting, so the caller
            // chooses the axis. For example, 10 mm at 96 dpi is about 37.8 px.
            return Dpi / 25.4f * millimeter;
        }

        /// <summary>
        /// 将像素坐标转化为毫米坐标
        /// </summary>
        /// <param name="pixel"></param>
        /// <returns></returns>
        public float ChangePixelToMillimeter(float Dpi, float pixel)
        {
            return pixel * 25.4f / Dpi;
        }

        /// <summary>
        /// 将像素坐标转化为英寸坐标
        /// </summary>
        /// <param name="pixel"></param>
        /// <returns></returns>
        public float ChangePixelToInch(float Dpi, float pixel)
        {
            return pixel / Dpi;
        }

        /// <summary>
        /// 将英寸坐标转化为像素坐标
        /// </summary>
        /// <param name="inch"></param>
        /// <returns></returns>
        public float ChangeInchToPixel(float Dpi, float inch)
        {
            return inch * Dpi;
        }

        /// <summary>
        /// 将存储数据转化为定义的单位坐标
        /// </summary>
        /// <param name="point"></param>
        public PointF ChangePointToWant(PointF point)
        {
            // Stored coordinates are always in pixels. Any unit other than Inch or Millimeter,
            // Pixel included, is returned unchanged.
            if (_setting.Unit == GraphicsUnit.Inch)
            {
                return this.PointPixelToInch(point);
            }
            else if (_setting.Unit == GraphicsUnit.Millimeter)
            {
                return this.PointPixelToMillimeter(point);
            }
            return point;
        }
        /// <summary>
        /// 将定义的单位坐标转化为存储数据
        /// </summary>
        /// <param name="point"></param>
        public PointF ChangePointToPixel(PointF point)
        {
            // This is the inverse of ChangePointToWant, so a round trip returns the same point
            // apart from float rounding.
            if (_setting.Unit == GraphicsUnit.Inch)
            {
                return this.PointInchToPixel(point);
            }
            else if (_setting.Unit == GraphicsUnit.Millimeter)
            {
                return this.PointMillimeterToPixel(point);
            }
            return point;
        }

        /// <summary>
        /// 将定义的单位数据转化为像素数据
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public float ChangeValueToWantPixel(float Dpi, float value)
        {
            // Units other than Inch and Millimeter pass through unchanged.
            if (_setting.Unit == GraphicsUnit.Inch)
            {
                return this.ChangeInchToPixel(Dpi, value);
            }
            else if (_setting.Unit == GraphicsUnit.Millimeter)
            {
                return ChangeMillimeterToPixel(Dpi, value) ;
            }
            return value;
        }

        /// <summary>
        /// 将像素数据转化为定义的单位数据
        /// </summary>
        /// <param name="pixel"></param>
        /// <returns></returns>
        public float ChangePixelToWantValue(float Dpi, float pixel)
        {
            if (_setting.Unit == GraphicsUnit.Inch)
            {
                return this.ChangePixelToInch(Dpi, pixel);
            }
            else if (_setting.Unit == GraphicsUnit.Millimeter)
            {
                return ChangePixelToMillimeter(Dpi, pixel);
            }
            return pixel;
        }
    }
}
