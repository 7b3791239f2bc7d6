/*
 * Renders drawing content to image files and handles cropping, copying and deleting saved images.
 * Save draws the container's regions, paths and texts onto a new bitmap of the given size, each
 * kind only when the matching DisplaySetting flag is on. Before drawing it undoes the view's
 * rotations from PaintSetting and divides coordinates by its Scale. SaveScalar and SaveImageAll
 * write a copy of an existing image and dispose the original first, and DeleteImage disposes an
 * image before removing its file; these three report failure by returning false.
 */
using System;
using BeldeMex.Model;
using System.Drawing;
using System.Drawing.Drawing2D;
using BeldeMex.Mathematics;
using System.Drawing.Imaging;
using System.IO;

namespace BeldeMex.IO
{
    /// <summary>
    /// 图像保存器
    /// </summary>
    public class ImageSaver
    {
        /// <summary>
        /// Must be set before Save is called, since Save reads its flags and has no fallback when
        /// it is null.
        /// </summary>
        private ImageDisplaySetting _displaySetting;
        /// <summary>
        /// 打印设置
        /// </summary>
        public ImageDisplaySetting DisplaySetting
        {
            get { return _displaySetting; }
            set { _displaySetting = value; }
        }
        /// <summary>
        /// 保存图像
        /// </summary>
        /// <param name="filePath">文件名</param>
        /// <param name="format">格式</param>
        /// <param name="setting">绘图设置</param>
        /// <param name="container">数据容器</param>
        /// <param name="width">保存图像的宽度</param>
        /// <param name="height">保存图像的高度</param>
        /// <returns>是否保存成功</returns>
        public bool Save(string filePath, ImageFormat format,PaintSetting setting, DrawContainer container, int width, int height)
        {
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            if (_displaySetting.PrintOriginal)
            {
                _displaySetting.ToOriginal();
            }
            Bitmap bmp = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(bmp);
            // Without PrintBackColor the background is cleared to transparent, which is kept only
            // by formats with an alpha channel such as PNG.
            if (_displaySetting.PrintBackColor)
            {
                g.Clear(setting.BackColor);
            }
            else
            {
                g.Clear(Color.Transparent);
            }
            Matrix matrix = new Matrix();
            // Scale and RotateAt prepend by default, so a point is first turned back by the last
            // angle, then by the earlier ones, and only then scaled by 1/Scale; with Scale 2 and
            // no rotations, (100,40) lands at (50,20).
            matrix.Scale(1 / setting.Scale, 1 / setting.Scale);
            for (int i = 0; i < setting.RotatePoints.Count; i++)
            {
                matrix.RotateAt(-setting.Angles[i], setting.RotatePoints[i]);
            }
            if (_displaySetting.PrintRegion)
            {
                for (int i = 0; i < container.Regions.Count; i++)
                {
                    // The region is rebuilt from its data so Transform changes only this copy,
                    // leaving the container's region in view coordinates.
                    Region region = new Region(container.Regions[i].Region.GetRegionData());
                    region.Transform(matrix);
                    g.FillRegion(container.Regions[i].Brush, region);
                }
            }
            if (_displaySetting.PrintPath)
            {
                for (int i = 0; i < container.Paths.Count; i++)
                {
                    // Stencil paths are drawn only when PrintStencil is also set, while other
                    // paths need just PrintPath.
                    if (container.Paths[i].IfStencil)
                    {
                        if (_displaySetting.PrintStencil)
                        {
                            // Cloned so the transform does not alter the stored path.
                            GraphicsPath path = (GraphicsPath)container.Paths[i].Path.Clone();
                            path.Transform(matrix);
                            g.DrawPath(container.Paths[i].Pen, path);
                        }
                    }
                    else
                    {
                        GraphicsPath path = (GraphicsPath)container.Paths[i].Path.Clone();
                        path.Transform(matrix);
                        g.DrawPath(container.Paths[i].Pen, path);
                    }
                }
            }
            if (_displaySetting.PrintText)
            {
                for (int i = 0; i < container.Texts.Count; i++)
                {
                    // The font size is divided by Scale like the coordinates, e.g. size 12 with
                    // Scale 2 becomes 6.
                    Font font = new Font(container.Texts[i].Font.Name, container.Texts[i].Font.Size * 1 / setting.Scale, container.Texts[i].Font.Style);
                    PointF at = container.Texts[i].At;
                    float angle = container.Texts[i].Angle;
                    Brush brush = new SolidBrush(container.Texts[i].Color);
                    // As for the shapes, every view rotation is undone, the newest first, and
                    // then the zoom.
                    for (int j = setting.Angles.Count - 1; j >= 0; j--)
                    {
                        angle -= setting.Angles[j];
                        at = GeometryTool.EqualdistancePointAfterRotateAngle(setting.RotatePoints[j], at, -setting.Angles[j]);
                    }
                    at = new PointF(at.X * 1 / setting.Scale, at.Y * 1 / setting.Scale);
                    // Rotated text is drawn at the origin of a transform moved to its anchor and
                    // turned by its angle, as on the canvas.
                    g.TranslateTransform(at.X, at.Y);
                    g.RotateTransform(angle);
                    g.DrawString(container.Texts[i].Text, font, brush, 0.0f, 0.0f);
                    // Clears the translation and rotation so the next text starts from the
                    // identity transform.
                    g.ResetTransform();
                    font.Dispose();
                    brush.Dispose();
                }
            }
            g.Dispose();
            matrix.Dispose();
            // Returns true whenever no exception escapes; errors here propagate to the caller
            // rather than becoming false.
            bmp.Save(filePath, format);
            bmp.Dispose();
            return true;
        }
        public bool SaveScalar(Image image, Rectangle rectangle, string filePath, ImageFormat format)
        {
            //创建目标位图  
            try
            {
                // A non-Bitmap image leaves bit null, so GetPixel throws and the method returns
                // false through the catch.
                Bitmap bit = image as Bitmap;
                // Example: rectangle (-10,0,100,50) on a 60-pixel-wide image clamps the source
                // columns to 0..59, which land at columns 10..69 of the result; the rest of the
                // new bitmap keeps its untouched pixels.
                Bitmap bmp = new Bitmap(rectangle.Width, rectangle.Height);
                int bmpX1 = rectangle.X;
                int bmpX2 = rectangle.X + rectangle.Width;
                int bmpY1 = rectangle.Y;
                int bmpY2 = rectangle.Y + rectangle.Height;
                if (bmpX1 < 0)
                {
                    bmpX1 = 0;
                }
                if (bmpY1 < 0)
                {
                    bmpY1 = 0;
                }
                if (bmpX2 > image.Width)
                {
                    bmpX2 = image.Width;
                }
                if (bmpY2 > image.Height)
                {
                    bmpY2 = image.Height;
                }
                for (int I = bmpX1; I < bmpX2; I++)
                {
                    for (int J = bmpY1; J < bmpY2; J++)
                    {
                        Color col = bit.GetPixel(I, J);
                        bmp.SetPixel(I - rectangle.X, J - rectangle.Y, col);
                    }
                }
                //下面的代码将特定位置图片大小截断  
                image.Dispose();
                // The source is disposed and a collection forced before the delete so that, if it
                // was loaded from filePath, its file handle is released.
                GC.Collect();
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                bmp.Save(filePath, format);
                bmp.Dispose();
                return true;
            }
            catch (Exception ee)
            {
                Console.WriteLine(ee.Message);
                return false;
            }
        }

        public bool SaveImageAll(Image image, string filePath, ImageFormat format)
        {
            try
            {
                // The copy is taken before image is disposed, so image may be the one loaded from
                // filePath and still be written back there.
                Image bmp = new Bitmap(image);
                image.Dispose();
                GC.Collect();
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                bmp.Save(filePath, format);
                bmp.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }
        public bool DeleteImage(Image image, string filePath)
        {
            try
            {
                // image may be null; the file is removed in either case, and any failure in
                // disposing or deleting returns false.
                if (image != null)
                {
                    image.Dispose();
                }
                GC.Collect();
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
