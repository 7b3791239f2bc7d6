/*
 * Removes or duplicates the selected paths or texts of the shared drawing container, acting as the
 * cut and paste steps of a clipboard. The argument is either a list of path members or a list of
 * text members; any other object is ignored and no save point is recorded. After a cut, the
 * remaining members are renumbered so that each key equals its index again. After a paste, the
 * copies are shifted so that the member point nearest the origin lands on the pointer. Each
 * finished change records an undo save point through the shape monitor or the text monitor.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using BeldeMex.Model;
using BeldeMex.Mathematics;

namespace BeldeMex.Drawing.Operation
{
    /// <summary>
    /// 剪切板黏贴板
    /// </summary>
    public class ClipboardPaster
    {
        private DrawUseObjects _useObject;
        private ShapeMonitorInternal _shapeMonitor;
        private TextMonitorInternal _textMonitor;
        public ClipboardPaster(DrawUseObjects useObject)
        {
            _useObject = useObject;
            _shapeMonitor = new ShapeMonitorInternal();
            _textMonitor = new TextMonitorInternal();
        }
        /// <summary>
        /// Removal is by reference, so list members that are not in the container are skipped. The
        /// renumbering that follows closes the gaps in the keys: removing key 1 from keys 0, 1, 2
        /// leaves keys 0, 1.
        /// </summary>
        public void Cut(object data)
        {
            if (data is List<PathMember>)
            {
                List<PathMember> paths = data as List<PathMember>;
                for (int i = 0; i < paths.Count; i++)
                {
                    _useObject.Container.Paths.Remove(paths[i]);
                }
                for (int i = 0; i < _useObject.Container.Paths.Count; i++)
                {
                    _useObject.Container.Paths[i].Key = i;
                }
                _shapeMonitor.DrawSavePoint("Cut");
            }
            else if (data is List<TextMember>)
            {
                List<TextMember> texts = data as List<TextMember>;
                for (int i = 0; i < texts.Count; i++)
                {
                    _useObject.Container.Texts.Remove(texts[i]);
                }
                for (int i = 0; i < _useObject.Container.Texts.Count; i++)
                {
                    _useObject.Container.Texts[i].Key = i;
                }
                _textMonitor.TextSavePoint("Cut");
            }
        }
        public void Paste(object data,PointF pointNow)
        {
            if (data is List<PathMember>)
            {
                List<PathMember> paths = data as List<PathMember>;
                PointF minPoint = PointF.Empty;
                // The value -1 marks that no point has been seen yet, since a distance is never
                // negative. If no pasted path has any points, minPoint stays at (0,0) and the
                // paste is shifted by the pointer position itself.
                float minDis = -1;
                List<PathMember> newPaths = new List<PathMember>();
                //初始化点和对象
                for (int i = 0; i < paths.Count; i++)
                {
                    PathMember pm = new PathMember();
                    // Paths are only added after the loop, so each key is the current count plus
                    // the path's place in the pasted list.
                    pm.Key = _useObject.Container.Paths.Count + i;
                    pm.Pen = paths[i].Pen;
                    // The geometry is cloned so that the translation below moves only the copy and
                    // leaves the path in the clipboard list where it was.
                    pm.Path = (GraphicsPath)paths[i].Path.Clone();
                    for (int j = 0; j < paths[i].Path.PointCount; j++)
                    {
                        if (minDis == -1)
                        {
                            minDis = GeometryTool.TwoPointDistance(paths[i].Path.PathPoints[j], new PointF(0, 0));
                            minPoint = paths[i].Path.PathPoints[j];
                        }
                        else if (minDis > GeometryTool.TwoPointDistance(paths[i].Path.PathPoints[j], new PointF(0, 0)))
                        {
                            minDis = GeometryTool.TwoPointDistance(paths[i].Path.PathPoints[j], new PointF(0, 0));
                            minPoint = paths[i].Path.PathPoints[j];
                        }
                    }
                    newPaths.Add(pm);
                }
                //发送变换
                Matrix m = new Matrix();
                // This offset carries the point nearest the origin onto the pointer. For example,
                // a nearest point of (10,20) and a pointer at (100,50) give a shift of (90,30) for
                // every pasted path.
                m.Translate(pointNow.X - minPoint.X, pointNow.Y - minPoint.Y);
                for (int i = 0; i < newPaths.Count; i++)
                {
                    newPaths[i].Path.Transform(m);
                    _useObject.Container.Paths.Add(newPaths[i]);
                }
                m.Dispose();
                _shapeMonitor.DrawSavePoint("Paste");
            }
            else if (data is List<TextMember>)
            {
                List<TextMember> texts = data as List<TextMember>;
                float minDis = -1;
                PointF minPoint = PointF.Empty;
                for (int i = 0; i < texts.Count; i++)
                {
                    if (minDis == -1)
                    {
                        minDis = GeometryTool.TwoPointDistance(new PointF(0, 0), texts[i].At);
                        minPoint =texts[i].At;
                    }
                    else if (minDis > GeometryTool.TwoPointDistance(new PointF(0, 0), texts[i].At))
                    {
                        minDis = GeometryTool.TwoPointDistance(new PointF(0, 0), texts[i].At);
                        minPoint = texts[i].At;
                    }
                }
                // The offset runs from the pointer to the nearest anchor, so it is subtracted
                // below. An anchor at (40,30) and a pointer at (100,50) give an offset of
                // (-60,-20), and a text at (50,35) moves to (110,55).
                float offset_x = minPoint.X - pointNow.X;
                float offset_y = minPoint.Y - pointNow.Y;
                for (int i = 0; i < texts.Count; i++)
                {
                    TextMember text = new TextMember();
                    // Each Add grows the list, so consecutive pasted texts get consecutive keys
                    // starting at the old count.
                    text.Key = _useObject.Container.Texts.Count;
                    text.Angle = texts[i].Angle;
                    text.At = new PointF(texts[i].At.X - offset_x, texts[i].At.Y - offset_y);
                    text.Color = texts[i].Color;
                    text.Font = texts[i].Font;
                    text.Size = texts[i].Size;
                    text.Text = texts[i].Text;
                    _useObject.Container.Texts.Add(text);
                }
                _textMonitor.TextSavePoint("Paste");
            }
        }
    }
}
