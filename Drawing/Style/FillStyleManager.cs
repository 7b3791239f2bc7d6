/*
 * Holds the settings for several fill kinds and turns them into a GDI+ brush on demand. Each Set
 * method stores its settings, selects its kind and returns the same instance, so calls can be
 * chained. Settings stored for other kinds are kept, and they are used again if SetFillStyle later
 * selects that kind. GetBrush reads only the fields of the selected kind and builds a new brush
 * from them. Texture and filter kinds use TextureStyleBank to resolve keys, and the filter kind
 * passes the image through filters obtained from FilterManager.
 */
using System.Drawing;
using System.IO;
using System.Drawing.Drawing2D;

namespace BeldeMex.Drawing.Style
{
    /// <summary>
    /// 封装所有填充样式并进行处理
    /// </summary>
    public class FillStyleManager
    {
        #region 域   
        //共有的属性
        private FillStyle _FillStyle;
       
        //无特殊类型的属性
        private HatchStyle _HatchStyle = HatchStyle.Cross;

        /// <summary>
        /// Used only by the linear gradient and empty until SetLinearGradual runs; while it has no
        /// width or height, GetBrush returns null for that kind.
        /// </summary>
        private RectangleF _GradualRectangle;
        private Color _HatchForeColor = Color.White;
        private Color _HatchBackColor = Color.White;
        private ColorBlend _colorBlend;
        private Color _PathGradualCenterColor = Color.White;
        private Color[] _PathGradualSurroundColor;
        private GraphicsPath _GradualPath;
        /// <summary>
        /// Holds the key given to SetTexture, which GetBrush later passes to
        /// TextureStyleBank.GetImage.
        /// </summary>
        private string _TexturePath;

        private LinearGradientMode _LinearGradientMode = LinearGradientMode.Vertical;
        private WrapMode _GradualWrapMode = WrapMode.TileFlipXY;
        /// <summary>
        /// Focus of the path gradient's triangular blend, which SetPathGradient keeps within 0 to
        /// 1; it stays 0 until that method runs.
        /// </summary>
        private float _GradualBlendValue;
        private WrapMode _TextureWrapMode = WrapMode.TileFlipXY;
        private WrapMode _FilterWrapMode = WrapMode.TileFlipXY; 
        private Color _SolidColor = Color.Black;

        private Filter.Filter[] _Filters;
        /// <summary>
        /// Unlike the texture key, this is a full path built from the start-up path and the bank's
        /// entry for the key; the file's existence is checked only in GetBrush.
        /// </summary>
        private string _FilterImagePath;

        #endregion

        /// <summary>
        /// Only switches the selected kind, so GetBrush reads whatever earlier calls or the field
        /// defaults left. For example, selecting LinearGradual before any rectangle is set yields a
        /// null brush.
        /// </summary>
        public FillStyleManager SetFillStyle(FillStyle style)
        {
            _FillStyle = style;
            return this;
        }

        public FillStyleManager SetHatch(HatchStyle style, Color foreColor, Color backColor)
        {
            _FillStyle = FillStyle.Hatch;
            _HatchStyle = style;
            _HatchForeColor = foreColor;
            _HatchBackColor = backColor;
            return this;                        
        }

        public FillStyleManager SetLinearGradual(RectangleF rectangle, ColorBlend colorBlend, LinearGradientMode mode)
        {
            _FillStyle = FillStyle.LinearGradual;
            _GradualRectangle = rectangle;
            _colorBlend = colorBlend;
            _LinearGradientMode = mode;
            return this;
        }

        public FillStyleManager SetPathGradient(GraphicsPath path, Color centerColor, Color[] surroundColors, float blendValue, WrapMode wrapMode)
        {
            _FillStyle = FillStyle.PathGradient;
            _GradualPath = path;
            _PathGradualCenterColor = centerColor;
            _PathGradualSurroundColor = surroundColors;
            // The kind, path and colors are stored before this check. A blendValue such as 1.5
            // therefore throws, yet leaves PathGradient selected with the earlier blend value and
            // wrap mode.
            if (blendValue > 1.0f || blendValue < 0.0f)
            {
                throw new PartternValueException();
            }
            _GradualBlendValue = blendValue;
            _GradualWrapMode = wrapMode;
            return this;
        }

        public FillStyleManager SetTexture(string key, WrapMode mode)
        {
            _FillStyle = FillStyle.Texture;
            _TextureWrapMode = mode;
            // The kind and wrap mode are set before the key is checked, so an unknown key throws
            // but leaves Texture selected with the previous key.
            if (!(TextureStyleBank.CustomTexture.ContainsKey(key)))
            {
                throw new CustomTextureException();
            }
            _TexturePath = key;
            return this;
        }

        public FillStyleManager SetFilters(Style.Filter.FilterType[] keys,string textureKey,WrapMode mode)
        {
            _FillStyle = FillStyle.Filter;
            // Earlier filters are dropped first, so a null keys array means the image is used
            // unfiltered.
            _Filters = null;
            if (keys!=null)
            {
                _Filters = new Filter.Filter[keys.Length];
                for (int i = 0; i < keys.Length; i++)
                {
                    // Filters keep the order of keys, which is the order GetBrush applies them in.
                    _Filters[i] = Style.Filter.FilterManager.GetFilter(keys[i]);
                }
            }
            if (!(TextureStyleBank.CustomTexture.ContainsKey(textureKey)))
            {
                throw new CustomTextureException();
            }
            // The key is resolved to a path now, but whether the file exists is checked only when
            // a brush is built.
            _FilterImagePath = Path.Combine(TextureStyleBank.StartUpPath, TextureStyleBank.CustomTexture[textureKey]);
            _FilterWrapMode = mode;
            return this;
        }

        public FillStyleManager SetSolid(Color color)
        {
            _FillStyle = FillStyle.Solid;
            _SolidColor = color;
            return this;
        }

        /// <summary>
        /// Every call builds a new brush, which the caller owns and must dispose. The result is
        /// null when no style has been chosen or the style has no case here; a linear gradient
        /// whose rectangle was never set counts as not chosen.
        /// </summary>
        public Brush GetBrush()
        {
            Brush result;
            switch (_FillStyle)
            {
                case FillStyle.LinearGradual:
                    if (_GradualRectangle.Width == 0 || _GradualRectangle.Height == 0)
                    {
                        result = null;
                        break;
                    }
                    LinearGradientBrush linearGradientBrush = new LinearGradientBrush(_GradualRectangle, Color.Black, Color.White, _LinearGradientMode);
                    // A missing ColorBlend, or one with fewer than two positions, is not applied,
                    // so the brush keeps its black-to-white gradient across the rectangle.
                    if (_colorBlend != null && _colorBlend.Positions.Length>1)
                    {
                        linearGradientBrush.InterpolationColors=_colorBlend;
                    }
                    result = linearGradientBrush;
                    break;

                case FillStyle.PathGradient:
                    PathGradientBrush pathGradientBrush = new PathGradientBrush(_GradualPath);
                    pathGradientBrush.WrapMode = _GradualWrapMode;
                    pathGradientBrush.CenterColor = _PathGradualCenterColor;
                    pathGradientBrush.SurroundColors = _PathGradualSurroundColor;
                    // The focus places the peak of the center color at that fraction along each
                    // line between center and boundary, so 0.5 puts it halfway.
                    pathGradientBrush.SetBlendTriangularShape(_GradualBlendValue);
                    result = pathGradientBrush;
                    break;

                case FillStyle.Hatch:
                    try
                    {
                        result = new HatchBrush(_HatchStyle, _HatchForeColor, _HatchBackColor);
                    }
                    catch
                    {
                        // If the three-argument constructor throws, this keeps the hatch pattern
                        // but uses a fixed red foreground and the constructor's default
                        // background.
                        result = new HatchBrush(_HatchStyle, Color.FromArgb(200, 0, 0));
                    }
                    break;

                case FillStyle.Texture:
                    Image img = TextureStyleBank.GetImage(_TexturePath);
                    try
                    {
                        if (img==null)
                        {
                            throw new CustomTextureException();
                        }
                        // The bank's image is copied into a new Bitmap for the brush, so the
                        // original can be disposed in the finally block whether or not the copy
                        // succeeds.
                        Image PathTexture = new Bitmap(img);
                        result = new TextureBrush(PathTexture, _TextureWrapMode);
                    }
                    finally 
                    {
                        if (img!=null)
                        {
                            img.Dispose();
                        }
                    }
                    break;

                case FillStyle.Filter:
                    // A missing file throws CustomTextureException here instead of letting
                    // Image.FromFile fail.
                    if (!File.Exists(_FilterImagePath))
                    {
                        throw new CustomTextureException();
                    }
                    Image image = Image.FromFile(_FilterImagePath);
                    try
                    {
                        // Copying into a Bitmap lets the loaded image be disposed, which releases
                        // the file, while the brush keeps the copy.
                        Bitmap filterBitmap = new Bitmap(image);
                        if (_Filters!=null)
                        {
                            for (int i = 0; i < _Filters.Length; i++)
                            {
                                // Each filter receives the previous filter's output. With keys
                                // Monochrome then Relievo, for example, the relief runs on the
                                // monochrome image.
                                filterBitmap = _Filters[i].DoFilter(filterBitmap);
                            }
                        }
                        result = new TextureBrush(filterBitmap, _FilterWrapMode);
                    }
                    finally 
                    {
                        if (image!=null)
                        {
                            image.Dispose();
                        }
                    }
                    break;

                case FillStyle.Solid:
                    result = new SolidBrush(_SolidColor);
                    break;

                default:
                    result = null;
                    break;
            }
            return result;
        }
    }
}
