/*
 * Describes one piece of placed text: its string, font, color, position, size, rotation angle and
 * key.
 */
using System;
using System.Drawing;

namespace BeldeMex.Model
{
    [Serializable]
    public class TextMember
    {
        private string _Text;
        private SizeF _Size;
        private PointF _At;
        private Color _Color;
        private int _Key;
        private Font _Font;
        private float _Angle;

        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }

        public SizeF Size
        {
            get { return _Size; }
            set { _Size = value; }
        }

        public PointF At
        {
            get { return _At; }
            set { _At = value; }
        }

        public Color Color
        {
            get { return _Color; }
            set { _Color = value; }
        }

        public int Key
        {
            get { return _Key; }
            set { _Key = value; }
        }

        public Font Font
        {
            get { return _Font; }
            set { _Font = value; }
        }

        public float Angle
        {
            get { return _Angle; }
            set { _Angle = value; }
        }

        /// <summary>
        /// Shallow copy: Color, PointF and SizeF copy by value and the string is immutable, but the
        /// Font object is shared, so disposing it through one member leaves the other holding a
        /// disposed font. Unlike the path and region clones, this one cannot throw on null members,
        /// since none of them is dereferenced.
        /// </summary>
        public TextMember Clone()
        {
            TextMember result = new TextMember();
            result.Key = this._Key;
            result.Angle = this._Angle;
            result.At = this._At;
            result.Color = this._Color;
            result.Font = this._Font;
            result.Size = this._Size;
            result.Text = this._Text;
            return result;
        }
    }
}
