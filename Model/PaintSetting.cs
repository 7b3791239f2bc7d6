/*
 * Stores the settings of one drawing surface: size, unit, resolution, scale, project name and
 * path, assistant line and staff gauge styling, stencil plate, GDI+ quality modes, and lists of
 * angles and rotate points. Clone builds a new instance from this one, while Recover writes this
 * instance's values into an existing one, so a saved copy can be restored into an object others
 * already hold. Both methods copy every field, and each list is copied into a new list. Float,
 * PointF, Color and the enums are value types and strings are immutable, so later changes to
 * either object don't reach the other. A field added here must be added to both methods to survive
 * a copy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace BeldeMex.Model
{
    [Serializable]
    public class PaintSetting
    {
        /// <summary>
        /// Fields without an initializer start at zero or null: _scale is 0 and _unit is
        /// GraphicsUnit.World until set. The three quality modes start at
        /// CompositingQuality.Default, SmoothingMode.Default and TextRenderingHint.SystemDefault.
        /// </summary>
        private float _height;
        private float _width;
        private GraphicsUnit _unit;
        private Color _backColor;
        private float _dpiX;
        private float _dpiY;
        private float _nowHeight;
        private float _nowWidth;
        private float _scale;
        private string _projectName;
        private string _projectPath;
        private int _assistantLineInterval;
        private string _assistantLineType;
        private int _assistantLineStartInterval;
        private float _assistantLineWidth;
        private float _selectPenWidth;
        private int _staffGuageIntervalBetween;
        private string _staffGuagePrecisionType;
        private Color _staffGuagePointColor;
        private float _staffGuagePointWidth;
        private string _scaleSelectType;
        private string _stencilPlate;
        private CompositingQuality _composite;
        private SmoothingMode _smooth;
        private TextRenderingHint _textRender;

        /// <summary>
        /// Starts as an empty list; the setter accepts any list, null included, but Clone and
        /// Recover read its Count, so it must not be null when either of them runs.
        /// </summary>
        private List<float> _angles = new List<float>();
        public List<float> Angles
        {
            get { return _angles; }
            set { _angles = value; }
        }

        /// <summary>
        /// Same rule as _angles: Clone and Recover iterate this list, so it must be non-null when
        /// they run.
        /// </summary>
        private List<PointF> _rotatePoints = new List<PointF>();

        public List<PointF> RotatePoints
        {
            get { return _rotatePoints; }
            set { _rotatePoints = value; }
        }
        
        /// <summary>
        /// Color.Empty equals the struct's default value, so these four start out the same as
        /// _backColor and _staffGuagePointColor.
        /// </summary>
        private Color _assistantLineColor = Color.Empty;
        private Color _staffGuageScaleColor = Color.Empty;
        private Color _staffGuageFontColor = Color.Empty;
        private Color _staffGuageBackColor = Color.Empty;

        public float Height
        {
            get { return _height; }
            set { _height = value; }
        }
        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }
        public GraphicsUnit Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }
        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }
        public float DpiX
        {
            get { return _dpiX; }
            set { _dpiX = value; }
        }
        public float DpiY
        {
            get { return _dpiY; }
            set { _dpiY = value; }
        }
        public float NowHeight
        {
            get { return _nowHeight; }
            set { _nowHeight = value; }
        }
        public float NowWidth
        {
            get { return _nowWidth; }
            set { _nowWidth = value; }
        }
        public float Scale
        {
            get { return _scale; }
            set { _scale = value; }
        }
        public string ProjectName
        {
            get { return _projectName; }
            set { _projectName = value; }
        }
        public string ProjectPath
        {
            get { return _projectPath; }
            set { _projectPath = value; }
        }
        public int AssistantLineInterval
        {
            get { return _assistantLineInterval; }
            set { _assistantLineInterval = value; }
        }
        public string AssistantLineType
        {
            get { return _assistantLineType; }
            set { _assistantLineType = value; }
        }
        public int AssistantLineStartInterval
        {
            get { return _assistantLineStartInterval; }
            set { _assistantLineStartInterval = value; }
        }
        public Color AssistantLineColor
        {
            get { return _assistantLineColor; }
            set { _assistantLineColor = value; }

        }
        public float AssistantLineWidth
        {
            get { return _assistantLineWidth; }
            set { _assistantLineWidth = value; }
        }
        public float SelectPenWidth
        {
            get { return _selectPenWidth; }
            set { _selectPenWidth = value; }
        }
        public Color StaffGuageScaleColor
        {
            get { return _staffGuageScaleColor; }
            set { _staffGuageScaleColor = value; }
        }
        public Color StaffGuageFontColor
        {
            get { return _staffGuageFontColor; }
            set { _staffGuageFontColor = value; }
        }
        public Color StaffGuageBackColor
        {
            get { return _staffGuageBackColor; }
            set { _staffGuageBackColor = value; }
        }
        public int StaffGuageIntervalBetween
        {
            get { return _staffGuageIntervalBetween; }
            set { _staffGuageIntervalBetween = value; }
        }
        public string StaffGuagePrecisionType
        {
            get { return _staffGuagePrecisionType; }
            set { _staffGuagePrecisionType = value; }
        }
        public Color StaffGuagePointColor
        {
            get { return _staffGuagePointColor; }
            set { _staffGuagePointColor = value; }
        }
        public float StaffGuagePointWidth
        {
            get { return _staffGuagePointWidth; }
            set { _staffGuagePointWidth = value; }
        }
        public string ScaleSelectType
        {
            get { return _scaleSelectType; }
            set { _scaleSelectType = value; }
        }
        public string StencilPlate
        {
            get { return _stencilPlate; }
            set { _stencilPlate = value; }
        }

        public CompositingQuality Composite
        {
            get { return _composite; }
            set { _composite = value; }
        }
        public SmoothingMode Smooth
        {
            get { return _smooth; }
            set { _smooth = value; }
        }
        public TextRenderingHint TextRender
        {
            get { return _textRender; }
            set { _textRender = value; }
        }
        /// <summary>
        /// Returns a copy independent of this instance. For example, with Angles [0, 90] the copy
        /// gets its own list [0, 90], and adding 180 to the copy leaves this instance with two
        /// angles.
        /// </summary>
        public PaintSetting Clone()
        {
            PaintSetting temp = new PaintSetting();
            // Replaces the empty list the field initializer created; copying element by element
            // keeps the two objects from sharing one list.
            temp.Angles = new List<float>();
            for (int i = 0; i < _angles.Count; i++)
            {
                temp.Angles.Add(_angles[i]);
            }
            temp.AssistantLineColor = this._assistantLineColor;
            temp.AssistantLineInterval = this._assistantLineInterval;
            temp.AssistantLineStartInterval = this._assistantLineStartInterval;
            temp.AssistantLineType = this._assistantLineType;
            temp.AssistantLineWidth = this._assistantLineWidth;
            temp.BackColor = this._backColor;
            temp.DpiX = this._dpiX;
            temp.DpiY = this._dpiY;
            // Height and Width are copied alongside NowHeight and NowWidth; both pairs are taken
            // as stored, and neither is derived from the other.
            temp.Height = this._height;
            temp.NowHeight = this._nowHeight;
            temp.NowWidth = this._nowWidth;
            // Strings are shared by reference, which cannot leak changes because a string can't be
            // altered in place.
            temp.ProjectName = this._projectName;
            temp.ProjectPath = this._projectPath;
            temp.RotatePoints = new List<PointF>();
            for (int i = 0; i < this._rotatePoints.Count; i++)
            {
                temp.RotatePoints.Add(this._rotatePoints[i]);
            }
            temp.Scale = this._scale;
            temp.ScaleSelectType = this._scaleSelectType;
            temp.SelectPenWidth = this._selectPenWidth;
            temp.StaffGuageBackColor = this._staffGuageBackColor;
            temp.StaffGuageFontColor = this._staffGuageFontColor;
            temp.StaffGuageIntervalBetween = this._staffGuageIntervalBetween;
            temp.StaffGuagePointColor = this._staffGuagePointColor;
            temp.StaffGuagePointWidth = this._staffGuagePointWidth;
            temp.StaffGuagePrecisionType = this._staffGuagePrecisionType;
            temp.StaffGuageScaleColor = this._staffGuageScaleColor;
            temp.StencilPlate = this._stencilPlate;
            // Unit, Composite, Smooth and TextRender are enums, so they copy by value like the
            // numeric fields.
            temp.Unit = this._unit;
            temp.Width = this._width;
            temp.Composite = this._composite;
            temp.Smooth = this._smooth;
            temp.TextRender = this._textRender;
            return temp;
        }
        /// <summary>
        /// Copies this instance's values into setting: the argument is the target and this instance
        /// is the source. A null target is ignored without error.
        /// </summary>
        public void Recover(PaintSetting setting)
        {
            if (setting == null)
            {
                return;
            }
            // Gives the target fresh lists instead of clearing its old ones, so any code still
            // holding the target's previous Angles or RotatePoints list keeps the old contents.
            setting.Angles = new List<float>();
            for (int i = 0; i < _angles.Count; i++)
            {
                setting.Angles.Add(_angles[i]);
            }
            setting.AssistantLineColor = this._assistantLineColor;
            setting.AssistantLineInterval = this._assistantLineInterval;
            setting.AssistantLineStartInterval = this._assistantLineStartInterval;
            setting.AssistantLineType = this._assistantLineType;
            setting.AssistantLineWidth = this._assistantLineWidth;
            setting.BackColor = this._backColor;
            setting.DpiX = this._dpiX;
            setting.DpiY = this._dpiY;
            setting.Height = this._height;
            setting.NowHeight = this._nowHeight;
            setting.NowWidth = this._nowWidth;
            setting.ProjectName = this._projectName;
            setting.ProjectPath = this._projectPath;
            setting.RotatePoints = new List<PointF>();
            for (int i = 0; i < this._rotatePoints.Count; i++)
            {
                setting.RotatePoints.Add(this._rotatePoints[i]);
            }
            // The remaining fields are all overwritten, including ProjectName and ProjectPath, so
            // after the call the target matches this instance field for field.
            setting.Scale = this._scale;
            setting.ScaleSelectType = this._scaleSelectType;
            setting.SelectPenWidth = this._selectPenWidth;
            setting.StaffGuageBackColor = this._staffGuageBackColor;
            setting.StaffGuageFontColor = this._staffGuageFontColor;
            setting.StaffGuageIntervalBetween = this._staffGuageIntervalBetween;
            setting.StaffGuagePointColor = this._staffGuagePointColor;
            setting.StaffGuagePointWidth = this._staffGuagePointWidth;
            setting.StaffGuagePrecisionType = this._staffGuagePrecisionType;
            setting.StaffGuageScaleColor = this._staffGuageScaleColor;
            setting.StencilPlate = this._stencilPlate;
            setting.Unit = this._unit;
            setting.Width = this._width;
            setting.Composite = this._composite;
            setting.Smooth = this._smooth;
            setting.TextRender = this._textRender;
        }
    }
}
