/*
 * Prints the drawing held in a shared DrawUseObjects onto a given Graphics, with an
 * ImageDisplaySetting choosing the layers and the scale. Print first rescales the shared model in
 * place to the print scale. It then draws the enabled layers in a fixed order and scales back to
 * the value it read at the start, so paths, regions, texts and the reference path all change
 * during the call. Scale works relative to the current scale, and ChangeSize measures each text
 * again after its font is replaced.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using BeldeMex.Model;

namespace BeldeMex.Drawing.Tool
{
    public class ImagePrinter
    {
        #region 域

        ImageDisplaySetting _imageSetting;
        //图的引用
        DrawUseObjects _useObject;

        #endregion

        #region 构造

        /// <summary>
        /// Creates Printer.
        /// </summary>
        /// <param name="useObject"></param>
        public ImagePrinter(DrawUseObjects useObject)
        {
            _useObject = useObject;
            _imageSetting = new ImageDisplaySetting();
        }

        #endregion

        #region 属性

        public ImageDisplaySetting ImageSetting
        {
            get { return _imageSetting; }
            set { _imageSetting = value; }
        }

        /// <summary>
        /// 得到打印页面的宽度
        /// </summary>
        public float PageWidth
        {
            get 
            {
                // Converts the drawing's width at the horizontal DPI through the coordinate
                // helper; PageHeight does the same with the height and the vertical DPI.
                return _useObject.Coordinate.ChangeValueToWantPixel(_useObject.Setting.DpiX, _useObject.Setting.Width);
            }
        }

        /// <summary>
        /// 得到打印页面的高度
        /// </summary>
        public float PageHeight
        {
            get
            {
                return _useObject.Coordinate.ChangeValueToWantPixel(_useObject.Setting.DpiY, _useObject.Setting.Height);
            }
        }

        #endregion

        #region 函数

        /// <summary>
        /// 图像到指定页面
        /// </summary>
        /// <param name="g"></param>
        public void Print(Graphics g)
        {
            //先放大到打印的比例
            float old = _useObject.Setting.Scale;
            // Rescaling happens before anything is drawn, so every layer below is drawn at the
            // print scale.
            Scale(_imageSetting.PrintScale);

            //根据设置调整大小
            if (_imageSetting.PrintOriginal)
            {
                _imageSetting.ToOriginal();
            }

            if (_imageSetting.PrintBackColor)
            {
                // Clearing runs first so the later layers are drawn over the background instead of
                // being erased by it.
                g.Clear(_useObject.Setting.BackColor);
            }

            if (_imageSetting.PrintAssistantLine)
            {
                if (_useObject.AssistantLine != null)
                {
                    _useObject.AssistantLine.InnerDisplay(g);
                }
            }

            if (_imageSetting.PrintRegion)
            {
                //所有填充
                for (int i = 0; i < _useObject.Container.Regions.Count; i++)
                {
                    // Regions are filled before paths and texts, so outlines and text end up on
                    // top of the fills.
                    g.FillRegion(_useObject.Container.Regions[i].Brush, _useObject.Container.Regions[i].Region);
                }
            }

            if (_imageSetting.PrintPath)
            {
                //所有路径
                for (int i = 0; i < _useObject.Container.Paths.Count; i++)
                {
                    // Stencil paths need both PrintPath and PrintStencil; other paths need only
                    // PrintPath.
                    if (_useObject.Container.Paths[i].IfStencil)
                    {
                        if (_imageSetting.PrintStencil)
                        {
                            g.DrawPath(_useObject.Container.Paths[i].Pen, _useObject.Container.Paths[i].Path);
                        }
                    }
                    else
                    {
                        g.DrawPath(_useObject.Container.Paths[i].Pen, _useObject.Container.Paths[i].Path);
                    }
                }
            }

            if (_imageSetting.PrintReferencePath)
            {
                if (_useObject.ReferencePath != null)
                {
                    g.DrawPath(_useObject.ReferencePath.Pen, _useObject.ReferencePath.Path);
                }
            }

            if (_imageSetting.PrintText)
            {
                //所有字符
                Brush textBrush = null;
                for (int i = 0; i < _useObject.Container.Texts.Count; i++)
                {
                    // A new brush is created for each text and disposed once it is drawn.
                    textBrush = new SolidBrush(_useObject.Container.Texts[i].Color);
                    if (_useObject.Container.Texts[i].Angle != 0)
                    {
                        // The text is moved to At and rotated, then drawn at the origin, so it
                        // turns around its own anchor point.
                        g.TranslateTransform(_useObject.Container.Texts[i].At.X, _useObject.Container.Texts[i].At.Y);
                        g.RotateTransform(_useObject.Container.Texts[i].Angle);
                        g.DrawString(_useObject.Container.Texts[i].Text, _useObject.Container.Texts[i].Font, textBrush, 0, 0);
                        // This returns g to the identity transform, discarding any transform g
                        // carried before Print as well as the two just applied.
                        g.ResetTransform();
                    }
                    else
                    {
                        g.DrawString(_useObject.Container.Texts[i].Text, _useObject.Container.Texts[i].Font, textBrush, _useObject.Container.Texts[i].At);
                    }
                    textBrush.Dispose();
                }
            }

            //打印后返回旧值
            Scale(old);
        }

        #endregion
        #region 清理和缩放

        /// <summary>
        /// 缩放
        /// </summary>
        /// <param name="offsetPercent">百分比</param>
        private void Scale(float offsetPercent)
        {
            // Reading the current scale first lets the matrix, fonts and positions change by a
            // ratio. Going from 1.0 to 2.0 multiplies each by 2, and restoring from 2.0 to 1.0
            // multiplies each by 0.5.
            float nowPercent = _useObject.Setting.Scale;

            _useObject.Setting.Scale = offsetPercent;
            // The displayed sizes come from the base size rather than the previous displayed size,
            // so repeated calls do not compound.
            _useObject.Setting.NowWidth = _useObject.Setting.Width * offsetPercent;
            _useObject.Setting.NowHeight = _useObject.Setting.Height * offsetPercent;

            //原点
            _useObject.StaffGuageX.Scale();
            // The two gauges are rescaled only after the new scale and sizes are stored.
            _useObject.StaffGuageY.Scale();

            //缩放
            Matrix mx = new System.Drawing.Drawing2D.Matrix();
            // Matrix scaling is about the origin, so shapes away from the origin move as well as
            // grow.
            mx.Scale(offsetPercent / nowPercent, offsetPercent / nowPercent);

            //所有路径
            for (int i = 0; i < _useObject.Container.Paths.Count; i++)
            {
                _useObject.Container.Paths[i].Path.Transform(mx);
            }

            //所有填充
            for (int i = 0; i < _useObject.Container.Regions.Count; i++)
            {
                _useObject.Container.Regions[i].Region.Transform(mx);
                // Bounds are recomputed after each transform so they match the rescaled region.
                _useObject.Container.Regions[i].Bounds = _useObject.Container.Regions[i].Region.GetBounds(_useObject.Graphics);
            }

            //所有字符
            for (int i = 0; i < _useObject.Container.Texts.Count; i++)
            {
                // Font size and anchor point use the same ratio as the matrix, which keeps text
                // aligned with the paths.
                _useObject.Container.Texts[i].Font = new Font(_useObject.Container.Texts[i].Font.Name, _useObject.Container.Texts[i].Font.Size * offsetPercent / nowPercent, _useObject.Container.Texts[i].Font.Style);
                _useObject.Container.Texts[i].At = new PointF(_useObject.Container.Texts[i].At.X * offsetPercent / nowPercent, _useObject.Container.Texts[i].At.Y * offsetPercent / nowPercent);
                ChangeSize(_useObject.Container.Texts[i]);
            }

            //参考路径
            if (_useObject.ReferencePath != null)
            {
                _useObject.ReferencePath.Path.Transform(mx);
            }
        }

        //每变动一次属性,需要重新进行计算
        private void ChangeSize(TextMember member)
        {
            // The size is measured with the model's shared Graphics, not with the Graphics being
            // printed to.
            member.Size = _useObject.Graphics.MeasureString(member.Text, member.Font);
        }

        #endregion
    }
}
