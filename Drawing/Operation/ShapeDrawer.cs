/*
 * Keeps drawn shapes as PathMember entries in the Paths list of the shared container, where each
 * entry's Key is kept equal to its index, and RegionMember entries that point at a path through
 * PathKey. Drawing appends a clone of the path, and the new key is the list count. The move,
 * rotate, scale and change methods look the entry up by using the key as an index, edit its path
 * in place, and rebuild the first region tied to it. The delete methods remove the entry, renumber
 * the keys of the paths after it, drop the tied region and shift the PathKey of the remaining
 * regions. All of this depends on Key matching the index, so any other code that edits Paths has
 * to keep that rule.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Drawing.Drawing2D;

using BeldeMex.Model;

namespace BeldeMex.Drawing.Operation
{
    /// <summary>
    /// 多边形绘图类
    /// </summary>
    public class ShapeDrawer 
    {
        #region 组件管理

        /// <summary>
        /// Shared drawing state whose Container holds the Paths and Regions lists that every method
        /// here reads and changes.
        /// </summary>
        private DrawUseObjects _useObject;

        /// <summary>
        /// Only DrawSavePoint uses this; the drawing and editing methods never notify it.
        /// </summary>
        private ShapeMonitorInternal _monitor;

        #endregion

        public ShapeDrawer(DrawUseObjects useObject)
        {
            _monitor = new ShapeMonitorInternal();
            _useObject = useObject;
        }

        public int DrawShape(GraphicsPath path,Pen pen)
        {
            return DrawShapePath(path, pen);
        }
        /// <summary>
        /// 绘制绘图
        /// </summary>
        /// <param name="path"></param>
        /// <param name="pen"></param>
        internal int DrawShapePath(GraphicsPath path, Pen pen)
        {
            PathMember member = new PathMember();
            // The key is the count before Add, so it equals the new entry's index: with three
            // paths stored, the new one gets key 3 and lands at index 3.
            member.Key = _useObject.Container.Paths.Count;
            // The stored path is a clone, so later edits the caller makes to its own path don't
            // move the stored shape. The pen is stored by reference.
            member.Path = (GraphicsPath)path.Clone();
            member.Pen = pen;
            _useObject.Container.Paths.Add(member);
            return member.Key;
        }

        /// <summary>
        /// 移动图形
        /// </summary>
        /// <param name="key"></param>
        /// <param name="offsetX"></param>
        /// <param name="offsetY"></param>
        public int MoveShape(int key, float offsetX, float offsetY)
        {
            // The translation is applied in place to the stored path. The key is used directly as
            // a list index, so an out-of-range key throws here rather than being skipped as it is
            // in ChangeShape.
            Matrix matrix = new Matrix();
            matrix.Translate(offsetX, offsetY);
            PathMember member = this._useObject.Container.Paths[key];
            member.Path.Transform(matrix);

            // Only the first region whose PathKey matches is rebuilt, from the moved path, so that
            // region covers the shape's new position.
            RegionMember regionMember = null;
            for (int i = 0; i < _useObject.Container.Regions.Count; i++)
            {
                if (this._useObject.Container.Regions[i].PathKey == key)
                {
                    regionMember = this._useObject.Container.Regions[i];
                    break;
                }
            }
            if (regionMember != null)
            {
                regionMember.Region = new Region(member.Path);
            }
            return key;
        }

        /// <summary>
        /// 改变图形风格
        /// </summary>
        /// <param name="key"></param>
        /// <param name="pen"></param>
        public int ChangeStyle(int key, Pen pen)
        {
            // Only the pen changes. The geometry and any tied region stay as they are, so no
            // region rebuild is needed.
            PathMember member = this._useObject.Container.Paths[key];
            member.Pen = pen;
            return key;
        }

        public int ChangeDraw(int key, GraphicsPath path)
        {
            return ChangeShape(key, path);
        }
        /// <summary>
        /// 改变图形
        /// </summary>
        /// <param name="key"></param>
        /// <param name="path"></param>
        internal int ChangeShape(int key, GraphicsPath path)
        {
            // Out-of-range keys come back unchanged and nothing is edited, so the return value
            // alone doesn't show whether the change happened.
            if (key < 0)
            {
                return key;
            }
            if (key >= this._useObject.Container.Paths.Count)
            {
                return key;
            }
            PathMember member = this._useObject.Container.Paths[key];
            // The whole path is replaced by a clone of the new one; the entry keeps its key, pen
            // and place in the list.
            member.Path = (GraphicsPath)path.Clone();

            RegionMember regionMember = null;
            for (int i = 0; i < this._useObject.Container.Regions.Count; i++)
            {
                if (this._useObject.Container.Regions[i].PathKey == key)
                {
                    regionMember = this._useObject.Container.Regions[i];
                    break;
                }
            }
            if (regionMember != null)
            {
                regionMember.Region = new Region(member.Path);
            }
            return key;
        }
        /// <summary>
        /// 旋转图形
        /// </summary>
        /// <param name="key"></param>
        /// <param name="point"></param>
        /// <param name="angle"></param>
        public int RotateShape(int key,PointF point,float angle)
        {
            Matrix matrix = new Matrix();
            // The path turns by angle degrees around point. Because the matrix starts as identity,
            // Append and Prepend give the same result here.
            matrix.RotateAt(angle, point, MatrixOrder.Append);
            PathMember member = this._useObject.Container.Paths[key];
            member.Path.Transform(matrix);

            RegionMember regionMember = null;
            for (int i = 0; i < this._useObject.Container.Regions.Count; i++)
            {
                if (this._useObject.Container.Regions[i].PathKey == key)
                {
                    regionMember = this._useObject.Container.Regions[i];
                    break;
                }
            }
            if (regionMember != null)
            {
                regionMember.Region = new Region(member.Path);
            }
            return key;
        }

        /// <summary>
        /// 缩放路径
        /// </summary>
        /// <param name="key"></param>
        /// <param name="offsetX"></param>
        /// <param name="offsetY"></param>
        public int ScaleShape(int key, float offsetX, float offsetY)
        {
            Matrix matrix = new Matrix();
            // The two arguments act as scale factors about the origin, not about the shape's
            // center, so a shape away from the origin also moves: factors 2 and 2 send a point at
            // (10,5) to (20,10).
            matrix.Scale(offsetX, offsetY);
            PathMember member = this._useObject.Container.Paths[key];
            member.Path.Transform(matrix);
            
            RegionMember regionMember = null;
            for (int i = 0; i < _useObject.Container.Regions.Count; i++)
            {
                if (_useObject.Container.Regions[i].PathKey == key)
                {
                    regionMember = _useObject.Container.Regions[i];
                    break;
                }
            }
            if (regionMember != null)
            {
                regionMember.Region = new Region(member.Path);
            }
            return key;
        }

        public int DeleteShape(int key)
        {
            return DeleteShapePath(key);
        }

        public int DeleteShape(PathMember member)
        {
            return DeleteShapePath(member);
        }
        /// <summary>
        /// 删除某个路径
        /// </summary>
        /// <param name="key"></param>
        internal int DeleteShapePath(int key)
        {
            // Keys outside 0 to Count-1 come back unchanged and nothing is removed.
            if (key < 0)
            {
                return key;
            }
            if (key > this._useObject.Container.Paths.Count - 1)
            {
                return key;
            }
            PathMember member = this._useObject.Container.Paths[key];
            this._useObject.Container.Paths.Remove(member);

            // Removal shifts later entries down one index, so keys from the removed position
            // onward are reset to match. Deleting key 1 from keys 0,1,2,3 leaves keys 0,1,2.
            for (int i = key; i < this._useObject.Container.Paths.Count; i++)
            {
                this._useObject.Container.Paths[i].Key = i;
            }
            RegionMember regionMember = null;
            // Only the first region tied to the removed path is dropped. Region keys from that
            // region's old position onward are then renumbered, which relies on region keys
            // matching their indexes too.
            for (int i = 0; i < this._useObject.Container.Regions.Count; i++)
            {
                if (this._useObject.Container.Regions[i].PathKey == key)
                {
                    regionMember = this._useObject.Container.Regions[i];
                    break;
                }
            }
            if (regionMember != null)
            {
                this._useObject.Container.Regions.Remove(regionMember);
                for (int i = regionMember.Key; i < this._useObject.Container.Regions.Count; i++)
                {
                    this._useObject.Container.Regions[i].Key = i;
                }
            }
            // Regions tied to later paths follow their paths' new keys.
            for (int i = 0; i < this._useObject.Container.Regions.Count; i++)
            {
                if (this._useObject.Container.Regions[i].PathKey > key)
                {
                    this._useObject.Container.Regions[i].PathKey--;
                }
            }
            return key;
        }

        
        /// <summary>
        /// Uses the entry's own Key, which must still match its index. Unlike the key overload,
        /// this one renumbers every remaining path from zero.
        /// </summary>
        internal int DeleteShapePath(PathMember member)
        {
            if (member.Key < 0)
            {
                return member.Key;
            }
            if (member.Key > this._useObject.Container.Paths.Count - 1)
            {
                return member.Key;
            }
            this._useObject.Container.Paths.Remove(member);

            for (int i = 0; i < this._useObject.Container.Paths.Count; i++)
            {
                this._useObject.Container.Paths[i].Key = i;
            }
            RegionMember regionMember = null;
            for (int i = 0; i < this._useObject.Container.Regions.Count; i++)
            {
                // member.Key still holds the old key, because the renumbering loop only touches
                // entries left in the list, so it still matches the region tied to the removed
                // path.
                if (this._useObject.Container.Regions[i].PathKey == member.Key)
                {
                    regionMember = this._useObject.Container.Regions[i];
                    break;
                }
            }
            if (regionMember != null)
            {
                this._useObject.Container.Regions.Remove(regionMember);
                for (int i = regionMember.Key; i < this._useObject.Container.Regions.Count; i++)
                {
                    this._useObject.Container.Regions[i].Key = i;
                }
            }
            // Regions tied to later paths follow their paths' new keys.
            for (int i = 0; i < this._useObject.Container.Regions.Count; i++)
            {
                if (this._useObject.Container.Regions[i].PathKey > member.Key)
                {
                    this._useObject.Container.Regions[i].PathKey--;
                }
            }
            return member.Key;
        }

        /// <summary>
        /// Passes the operation text on to the monitor; no path or region is changed.
        /// </summary>
        internal void DrawSavePoint(string operation)
        {
            _monitor.DrawSavePoint(operation);
        }
    }
}
