/*
 * Applies scale and rotation directly to every shape in the shared DrawUseObjects container:
 * paths, regions, texts and the optional reference path. Scale keeps an absolute factor in
 * Setting.Scale and transforms by its ratio to the previous factor. Rotate pushes each pivot and
 * angle onto the parallel Setting.RotatePoints and Setting.Angles lists, and Rerotate undoes them
 * newest first. ResetAll uses both to return to unit scale with no rotation. Region bounds are
 * cached apart from the regions, so every transform recomputes them through the shared Graphics.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using BeldeMex.Mathematics;
using System.Windows.Forms;
using System.Drawing.Imaging;
using BeldeMex.Model;
using BeldeMex.Record;

namespace BeldeMex.Drawing.Operation
{
    /// <summary>
    /// 绘图操作
    /// </summary>
    [CallTrace]
    public class PaintOpertation
    {
        /// <summary>
        /// 绘图使用对象
        /// </summary>
        private DrawUseObjects _useObject;

        /// <summary>
        /// 形状绘制器
        /// </summary>
        private ShapeDrawer _drawer;

        /// <summary>
        /// 填充器
        /// </summary>
        private FillDecorator _filler;

        /// <summary>
        /// 文本绘制器
        /// </summary>
        private TextWriter _writer;

        ///<summary>
        ///拐点图形
        ///</summary>
        private Pen _inflexionPen;
        private Brush _inflexionBrush;

        /// <summary>
        /// 构造方法
        /// </summary>
        public PaintOpertation(DrawUseObjects useObject, ShapeDrawer drawer, FillDecorator filler,
            TextWriter writer)
        {
            _useObject = useObject;
            _drawer = drawer;
            _filler = filler;
            _writer = writer;
            Color inflexionColor;
            // The inflexion pen takes the inverse of each background channel; for example,
            // background (30, 60, 200) gives (225, 195, 55). The brush uses the background colour
            // itself. Both are fixed here, and ChangeBackColor does not rebuild them.
            inflexionColor = Color.FromArgb(255 - _useObject.Setting.BackColor.R, 255 - _useObject.Setting.BackColor.G,
                255 - _useObject.Setting.BackColor.B);
            this._inflexionPen = new Pen(inflexionColor, 1);
            this._inflexionPen.Alignment = PenAlignment.Center;
            this._inflexionPen.DashStyle = DashStyle.Solid;
             this._inflexionBrush = new SolidBrush(_useObject.Setting.BackColor);
        }

        /// <summary>
        /// 缩放图形
        /// </summary>
        /// <param name="offsetPercent"></param>
        public void Scale(float offsetPercent)
        {
            // The shapes already sit at the old factor, so the matrix uses the ratio: going from 2
            // to 3 scales by 1.5, and going back to 1 scales by 0.5. The old factor must be
            // non-zero. Matrix.Scale takes no centre, so scaling is about the origin.
            float old = _useObject.Setting.Scale;

            this._useObject.Setting.Scale = offsetPercent;
            // NowWidth and NowHeight come from the unscaled Width and Height times the absolute
            // factor, not the ratio.
            _useObject.Setting.NowWidth = _useObject.Setting.Width * offsetPercent;
            _useObject.Setting.NowHeight = _useObject.Setting.Height * offsetPercent;
            _useObject.StaffGuageX.Scale();
            _useObject.StaffGuageY.Scale();
            Matrix matrix = new Matrix();
            matrix.Scale(offsetPercent / old, offsetPercent / old);
            for (int i = 0; i < _useObject.Container.Paths.Count; i++)
            {
                _useObject.Container.Paths[i].Path.Transform(matrix);
            } for (int j = 0; j < _useObject.Container.Regions.Count; j++)
            {
                _useObject.Container.Regions[j].Region.Transform(matrix);
                // Bounds is stored apart from the region, so it is recomputed after the transform
                // or it would still describe the old shape.
                _useObject.Container.Regions[j].Bounds = _useObject.Container.Regions[j].Region.GetBounds(
                    _useObject.Graphics);
            }
            for (int i = 0; i < _useObject.Container.Texts.Count; i++)
            {
                // Text is not a path, so its font size and anchor are scaled by the same ratio by
                // hand. A new Font is built because a Font's size is read-only, and each text is
                // then passed to the writer's ChangeSizeText.
                _useObject.Container.Texts[i].Font = new Font(_useObject.Container.Texts[i].Font.Name,
                    _useObject.Container.Texts[i].Font.Size * offsetPercent / old,
                    _useObject.Container.Texts[i].Font.Style);
                _useObject.Container.Texts[i].At = new PointF(
                    _useObject.Container.Texts[i].At.X * offsetPercent / old,
                    _useObject.Container.Texts[i].At.Y * offsetPercent / old);
                _writer.ChangeSizeText(_useObject.Container.Texts[i]);
            }
            if (_useObject.ReferencePath != null)
            {                 
                _useObject.ReferencePath.Path.Transform(matrix);
            }
            // The stored rotation points are in the drawing's coordinates, so they follow the
            // scale too and Rerotate turns the shapes back about the same places.
            for (int i = 0; i < _useObject.Setting.RotatePoints.Count; i++)
            {
                _useObject.Setting.RotatePoints[i] = new PointF(_useObject.Setting.RotatePoints[i].X * offsetPercent / old,
                    _useObject.Setting.RotatePoints[i].Y * offsetPercent / old);
            }
        }

        /// <summary>
        /// 旋转图形
        /// </summary>
        /// <param name="refPoint"></param>
        public void Rotate(PointF refPoint, float angle)
        {
            // The pivot and angle are pushed together, and Rerotate pops the last pair from both
            // lists, so the two lists must stay the same length.
            _useObject.Setting.RotatePoints.Add(refPoint);
            _useObject.Setting.Angles.Add(angle);
            Matrix matrix = new Matrix();
            // RotateAt turns by angle degrees about refPoint, and paths, regions and the reference
            // path take the matrix directly.
            matrix.RotateAt(angle, refPoint, MatrixOrder.Append);
            for (int i = 0; i < _useObject.Container.Paths.Count; i++)
            {
                _useObject.Container.Paths[i].Path.Transform(matrix);
            }
            for (int j = 0; j < _useObject.Container.Regions.Count; j++)
            {
                _useObject.Container.Regions[j].Region.Transform(matrix);
                _useObject.Container.Regions[j].Bounds = _useObject.Container.Regions[j].Region.GetBounds(
                    _useObject.Graphics);
            }
            for (int i = 0; i < _useObject.Container.Texts.Count; i++)
            {
                // Each text adds the angle to its running Angle and has its anchor turned about
                // refPoint through GeometryTool.
                _useObject.Container.Texts[i].Angle += angle;
                _useObject.Container.Texts[i].At = GeometryTool.EqualdistancePointAfterRotateAngle(refPoint,
                    _useObject.Container.Texts[i].At, angle);
            }
            if (_useObject.ReferencePath != null)
            {
                _useObject.ReferencePath.Path.Transform(matrix);
            }
            
        }

        /// <summary>
        /// 还原图形的旋转
        /// </summary>
        public void Rerotate()
        {
            // Undoes only the newest rotation by applying its negated angle about its own pivot;
            // with no rotation recorded nothing happens.
            if (_useObject.Setting.Angles.Count > 0)
            {
                Matrix matrix = new Matrix();
                matrix.RotateAt(-_useObject.Setting.Angles[_useObject.Setting.Angles.Count - 1],
                    _useObject.Setting.RotatePoints[_useObject.Setting.RotatePoints.Count-1], MatrixOrder.Append);
                for (int i = 0; i < _useObject.Container.Paths.Count; i++)
                {
                    _useObject.Container.Paths[i].Path.Transform(matrix);
                }
                for (int i = 0; i < _useObject.Container.Regions.Count; i++)
                {
                    _useObject.Container.Regions[i].Region.Transform(matrix);
                    _useObject.Container.Regions[i].Bounds = _useObject.Container.Regions[i].Region.GetBounds(
                        _useObject.Graphics);
                }
                for (int i = 0; i < _useObject.Container.Texts.Count; i++)
                {
                    _useObject.Container.Texts[i].Angle -= _useObject.Setting.Angles[_useObject.Setting.Angles.Count - 1];
                    _useObject.Container.Texts[i].At = GeometryTool.EqualdistancePointAfterRotateAngle(
                        _useObject.Setting.RotatePoints[_useObject.Setting.RotatePoints.Count - 1],
                        _useObject.Container.Texts[i].At, -_useObject.Setting.Angles[_useObject.Setting.Angles.Count - 1]);
                }
                if (_useObject.ReferencePath != null)
                {
                    _useObject.ReferencePath.Path.Transform(matrix);
                }
                // The pair is removed only after use, because every step above reads the last
                // entries.
                _useObject.Setting.Angles.RemoveAt(_useObject.Setting.Angles.Count - 1);
                _useObject.Setting.RotatePoints.RemoveAt(_useObject.Setting.RotatePoints.Count - 1);
            }
        }

        /// <summary>
        /// 改变背景颜色
        /// </summary>
        /// <param name="backColor"></param>
        public void ChangeBackColor(Color backColor)
        {
            // Only the setting changes; shapes and the inflexion pen and brush stay as they are.
            _useObject.Setting.BackColor = backColor;
        }

        /// <summary>
        /// 改变绘图画布大小
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void ChangePaintSize(int width, int height)
        {
            // Only the unscaled size is stored; NowWidth and NowHeight keep their values until the
            // next Scale derives them.
            _useObject.Setting.Width = width;
            _useObject.Setting.Height = height;
          
        }

        /// <summary>
        /// 重置所有绘图偏移
        /// </summary>
        public void ResetAll()
        {
            // Scale(1) runs first and also rescales the stored pivots, then the rotations are
            // undone newest first. Example: after Scale(2), a 30° turn about p and a 45° turn
            // about q, the shapes are halved, then turned back 45° about q/2 and 30° about p/2.
            Scale(1);
            while (_useObject.Setting.Angles.Count > 0)
            {
                Rerotate();
            }
        }
    }
}
