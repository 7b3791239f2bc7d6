/*
 * Pairs a GraphicsPath with the Pen used to draw it, an integer key and a stencil flag.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace BeldeMex.Model
{
    [Serializable]
    public class PathMember
	{
        private int _Key;
        private GraphicsPath _Path;
        private Pen _Pen;
        private bool _IfStencil;

        public int Key
        {
            get { return _Key; }
            set { _Key = value; }
        }
        public GraphicsPath Path
        {
            get { return _Path; }
            set { _Path = value; }
        }
        public Pen Pen
        {
            get { return _Pen; }
            set { _Pen = value; }
        }
        public bool IfStencil
        {
            get { return _IfStencil; }
            set { _IfStencil = value; }
        }
        /// <summary>
        /// Copies the path through GraphicsPath.Clone but shares the same Pen object, so disposing
        /// or changing the pen affects both members; a null Path makes this throw
        /// NullReferenceException.
        /// </summary>
        public PathMember Clone()
        {
            PathMember result = new PathMember();
            result.Key = this._Key;
            result._Path = (GraphicsPath)this._Path.Clone();
            result.Pen = this._Pen;
            result.IfStencil = this._IfStencil;
            return result;
        }
	}
}
