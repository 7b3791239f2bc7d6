/*
 * Pairs a GDI+ Region with the Brush that fills it, along with an integer key, a path key, a
 * relation string, bounds and a gradient mode.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace BeldeMex.Model
{
    [Serializable]
    public class RegionMember
    {
        private int _Key;
        private Brush _Brush;
        private Region _Region;
        private int _PathKey;
        private string _Relation;
        /// <summary>
        /// RectangleF is a struct, so Bounds copies by value; it is stored separately and is not
        /// recomputed from Region in this class.
        /// </summary>
        private RectangleF _Bounds;
        /// <summary>
        /// Defaults to LinearGradientMode.Horizontal, the enum's zero value.
        /// </summary>
        private LinearGradientMode _LinearGradientMode;

        public Region Region
        {
            get { return _Region; }
            set { _Region = value; }
        }
        public int Key
        {
            get { return _Key; }
            set { _Key = value; }
        }
        public Brush Brush
        {
            get { return _Brush; }
            set { _Brush = value; }
        }
        public int PathKey
        {
            get { return _PathKey; }
            set { _PathKey = value; }
        }
        public string Relation
        {
            get { return _Relation; }
            set { _Relation = value; }
        }
        public RectangleF Bounds
        {
            get { return _Bounds; }
            set { _Bounds = value; }
        }
        public LinearGradientMode LinearGradientMode
        {
            get { return _LinearGradientMode; }
            set { _LinearGradientMode = value; }
        }
        /// <summary>
        /// Builds a new Region through Region.Clone, so changes to one region's area don't affect
        /// the other, but the Brush is the same object in both. A null Region throws
        /// NullReferenceException here.
        /// </summary>
        public RegionMember Clone()
        {
            RegionMember result = new RegionMember();
            result.Key = this._Key;
            result.Bounds = this._Bounds;
            result.Brush = this._Brush;
            result.LinearGradientMode = this._LinearGradientMode;
            result.PathKey = this._PathKey;
            result.Region = this._Region.Clone();
            result.Relation = this._Relation;
            return result;
        }
    }
}
