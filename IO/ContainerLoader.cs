/*
 * Rebuilds a DrawContainer from an XML stream. Load parses the document and walks the Path, Region
 * and Text elements under Container, in that order, turning each element that carries a Key
 * attribute into a member of the matching container list. The StringTo helpers convert attribute
 * text: numbers are split on commas, and '@' separates the items of a point or colour list. The
 * Explain methods turn Pen, Brush, Blend, ColorBlend and Font child elements into GDI+ objects and
 * return null when a required part is missing. A region's Bounds is passed down so that a path
 * gradient brush can be built over it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Drawing;
using BeldeMex.Model;
using System.Drawing.Drawing2D;

namespace BeldeMex.IO
{
    /// <summary>
    /// 默认的容器数据载入类
    /// </summary>
    public class ContainerLoader : IDataLoad
    {
        #region IDataLoad 接口函数
        /// <summary>
        /// 从一个流中载入容器的数据。
        /// </summary>
        /// <param name="stream">容器数据的二进制流.</param>
        /// <returns>从流中载入容器的数据</returns>
        public object Load(Stream stream)
        {
            // The container is filled in place and returned as object. Parse and conversion errors
            // thrown below are not caught, so they leave Load before the container is returned.
            DrawContainer container = new DrawContainer();

            XmlDocument doc = new XmlDocument();
            // Reads from the stream's current position; malformed XML throws here, before any
            // member is created.
            doc.Load(stream);

            // The leading // lets each query match Container elements at any depth. Each node list
            // keeps document order, and that order becomes the order of the container's lists.
            XmlNodeList listPath = doc.SelectNodes("//Container/Paths/Path");
            XmlNodeList listRegion = doc.SelectNodes("//Container/Regions/Region");
            XmlNodeList listText = doc.SelectNodes("//Container/Texts/Text");

            #region 读取图元数据
            for (int i = 0; i < listPath.Count; i++)
            {
                PathMember member = new PathMember();

                // An element without a Key attribute is skipped whole, so none of its other
                // attributes or children are read.
                if (ContainAttInElement(listPath[i], "Key"))
                {
                    member.Key = System.Convert.ToInt32(listPath[i].Attributes["Key"].InnerText.Trim());

                    if (ContainAttInElement(listPath[i], "IfStencil"))
                    {
                        member.IfStencil = System.Convert.ToBoolean(listPath[i].Attributes["IfStencil"].InnerText.Trim());
                    }

                    // A path is built only when PathData has both Points and Types; otherwise
                    // member.Path is not assigned here.
                    XmlElement nodePath = listPath[i]["PathData"];

                    if (nodePath != null)
                    {
                        if (ContainAttInElement(nodePath, "Points"))
                        {
                            if (ContainAttInElement(nodePath, "Types"))
                            {
                                // Points is a '@'-separated list of x,y pairs and Types a comma
                                // list of byte values, one per point. For example, Points
                                // "0,0@10,0@10,10" with Types "0,1,1" gives a start point followed
                                // by two line points.
                                member.Path = new GraphicsPath(StringToPointFArray(nodePath.Attributes["Points"].InnerText.Trim()), StringToByteArray(nodePath.Attributes["Types"].InnerText.Trim()));
                            }
                        }
                    }

                    // The rectangle passed here is empty, so a pen whose Brush is a
                    // PathGradientBrush gets null from ExplainBrushXml and falls back to a plain
                    // colour pen.
                    member.Pen = ExplainPenXml(listPath[i]["Pen"], RectangleF.Empty);

                    container.Paths.Add(member);
                }
            }

            // RegionData has no public constructor. This 10 by 10 rectangle region only supplies a
            // RegionData instance, whose Data is then replaced for each region element.
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(new RectangleF(0, 0, 10, 10));

            Region region = new Region(path);
            for (int i = 0; i < listRegion.Count; i++)
            {
                RegionMember member = new RegionMember();

                if (ContainAttInElement(listRegion[i], "Key"))
                {
                    member.Key = System.Convert.ToInt32(listRegion[i].Attributes["Key"].InnerText.Trim());

                    if (ContainAttInElement(listRegion[i], "RegionData"))
                    {
                        // Every region element gets a fresh RegionData from the same template
                        // region and replaces only its byte array, so the stored bytes alone
                        // decide the new region's shape.
                        RegionData regionData = region.GetRegionData();
                        regionData.Data = StringToByteArray(listRegion[i].Attributes["RegionData"].InnerText.Trim());
                        member.Region = new Region(regionData);
                    }

                    if (ContainAttInElement(listRegion[i], "PathKey"))
                    {
                        // PathKey is parsed with int.Parse, so a non-numeric value throws instead
                        // of being skipped.
                        member.PathKey = int.Parse(listRegion[i].Attributes["PathKey"].InnerText.Trim());
                    }

                    if (ContainAttInElement(listRegion[i], "Relation"))
                    {
                        member.Relation = listRegion[i].Attributes["Relation"].InnerText.Trim();
                    }

                    // Bounds defaults to empty. ExplainBrushXml returns null for a path gradient
                    // brush given an empty rectangle, so a region without Bounds cannot keep such
                    // a brush.
                    member.Bounds = RectangleF.Empty;
                    if (ContainAttInElement(listRegion[i], "Bounds"))
                    {
                        member.Bounds = StringToRectangleF(listRegion[i].Attributes["Bounds"].InnerText.Trim());
                    }

                    member.Brush = ExplainBrushXml(listRegion[i]["Brush"], member.Bounds);
                    // The region's gradient mode is saved with its linear gradient brush.
                    if (member.Brush is LinearGradientBrush)
                    {
                        // The mode is read from the Brush element itself and parsed by enum name,
                        // for example "Vertical".
                        member.LinearGradientMode = (LinearGradientMode)Enum.Parse(typeof(LinearGradientMode), listRegion[i]["Brush"].Attributes["LinearGradientMode"].InnerText.Trim());
                    }

                    container.Regions.Add(member);
                }
            }

            // Text elements follow the same rule: no Key, no member. An optional attribute that is
            // left out leaves its TextMember property unassigned here.
            for (int i = 0; i < listText.Count; i++)
            {
                TextMember member = new TextMember();

                if (ContainAttInElement(listText[i], "Key"))
                {
                    member.Key = System.Convert.ToInt32(listText[i].Attributes["Key"].InnerText.Trim());

                    if (ContainAttInElement(listText[i], "Angle"))
                    {
                        member.Angle = float.Parse(listText[i].Attributes["Angle"].InnerText.Trim());
                    }

                    if (ContainAttInElement(listText[i], "At"))
                    {
                        member.At = StringToPointF(listText[i].Attributes["At"].InnerText.Trim());
                    }

                    if (ContainAttInElement(listText[i], "Color"))
                    {
                        // The colour is stored as alpha, red, green, blue, as StringToColor
                        // expects.
                        member.Color = StringToColor(listText[i].Attributes["Color"].InnerText.Trim());
                    }

                    if (ContainAttInElement(listText[i], "Size"))
                    {
                        member.Size = StringToSizeF(listText[i].Attributes["Size"].InnerText.Trim());
                    }

                    if (ContainAttInElement(listText[i], "Text"))
                    {
                        member.Text = listText[i].Attributes["Text"].InnerText.Trim();
                    }

                    // Font is null when the Font element, its Name or its Size is missing.
                    member.Font = ExplainFontXml(listText[i]["Font"]);

                    container.Texts.Add(member);
                }
            }
            #endregion

            return container;
        }
        #endregion

        #region 数据解析XML成对象
        /// <summary>
        /// Returns null when the Pen element, or both its Color attribute and its Brush, are
        /// missing. Every other attribute is optional and keeps the Pen default.
        /// </summary>
        Pen ExplainPenXml(XmlNode nodePen, RectangleF rectPath)
        {
            if (nodePen == null)
            {
                return null;
            }

            // A texture pen has no colour to save; it is built from its Brush element below.
            if (!ContainAttInElement(nodePen, "Color") && nodePen["Brush"] == null)
            {
                return null;
            }

            // With only a Brush element the colour falls back to black. That colour is used only
            // when the brush cannot be built, for example a path gradient brush under the empty
            // rectangle passed from Load.
            Color color = ContainAttInElement(nodePen, "Color") ? StringToColor(nodePen.Attributes["Color"].InnerText.Trim()) : Color.Black;

            // The pen is made from its brush, so that the brush colour overrides the colour and
            // the pen holds the brush; assigning Pen.Brush afterwards leaves the pen pointing at a
            // brush that may be freed under Mono.
            Brush brush = ExplainBrushXml(nodePen["Brush"], rectPath);
            Pen pen = brush != null ? new Pen(brush) : new Pen(color);

            if (ContainAttInElement(nodePen, "Alignment"))
            {
                pen.Alignment = (PenAlignment)(Enum.Parse(typeof(PenAlignment), nodePen.Attributes["Alignment"].InnerText.Trim()));
            }

            if (ContainAttInElement(nodePen, "Width"))
            {
                // Width is converted through decimal and then cast to float, so "2.5" becomes
                // 2.5f.
                pen.Width = (float)System.Convert.ToDecimal(nodePen.Attributes["Width"].InnerText.Trim());

            }

            if (ContainAttInElement(nodePen, "CompoundArrays"))
            {
                // CompoundArray is a comma list of fractions across the pen width, such as
                // "0,0.3,0.7,1". An empty attribute gives null and leaves the pen's compound array
                // unchanged.
                float[] compoundArrays = StringToFloatArray(nodePen.Attributes["CompoundArrays"].InnerText.Trim());
                if (compoundArrays != null)
                {
                    pen.CompoundArray = compoundArrays;
                }
            }

            if (ContainAttInElement(nodePen, "DashCap"))
            {
                // This and the other enum attributes below store the member name, for example
                // "Round" or "Dash", and Enum.Parse maps it back.
                pen.DashCap = (DashCap)(Enum.Parse(typeof(DashCap), nodePen.Attributes["DashCap"].InnerText.Trim()));
            }

            if (ContainAttInElement(nodePen, "DashOffset"))
            {
                pen.DashOffset = float.Parse(nodePen.Attributes["DashOffset"].InnerText.Trim());
            }

            if (ContainAttInElement(nodePen, "DashStyle"))
            {
                pen.DashStyle = (DashStyle)(Enum.Parse(typeof(DashStyle), nodePen.Attributes["DashStyle"].InnerText.Trim()));
            }

            // The pattern is read back only for a custom dash style, since setting it makes the
            // style custom.
            if (pen.DashStyle == DashStyle.Custom && ContainAttInElement(nodePen, "DashPattern"))
            {
                pen.DashPattern = StringToFloatArray(nodePen.Attributes["DashPattern"].InnerText.Trim());
            }

            if (ContainAttInElement(nodePen, "StartCap"))
            {
                pen.StartCap = (LineCap)(Enum.Parse(typeof(LineCap), nodePen.Attributes["StartCap"].InnerText.Trim()));
            }

            if (ContainAttInElement(nodePen, "EndCap"))
            {
                pen.EndCap = (LineCap)(Enum.Parse(typeof(LineCap), nodePen.Attributes["EndCap"].InnerText.Trim()));
            }

            if (ContainAttInElement(nodePen, "LineJoin"))
            {
                pen.LineJoin = (LineJoin)(Enum.Parse(typeof(LineJoin), nodePen.Attributes["LineJoin"].InnerText.Trim()));
            }

            if (ContainAttInElement(nodePen, "MiterLimit"))
            {
                pen.MiterLimit = float.Parse(nodePen.Attributes["MiterLimit"].InnerText.Trim());
            }

            if (ContainAttInElement(nodePen, "Transform"))
            {
                float[] transform = StringToFloatArray(nodePen.Attributes["Transform"].InnerText.Trim());
                // A Transform is applied only when it has exactly six numbers (m11, m12, m21, m22,
                // dx, dy). Any other count, or an empty attribute, is ignored silently.
                if (transform != null && transform.Length == 6)
                {
                    pen.Transform = new Matrix(transform[0], transform[1], transform[2], transform[3], transform[4], transform[5]);
                }
            }

            return pen;
        }

        /// <summary>
        /// Builds one of five brush kinds chosen by the BrushType attribute. A missing node, a
        /// missing BrushType, a missing attribute required by that kind, or an unknown BrushType
        /// all give null. Only the path gradient case uses rectPath.
        /// </summary>
        Brush ExplainBrushXml(XmlNode nodeBrush, RectangleF rectPath)
        {
            if (nodeBrush == null)
            {
                return null;
            }

            if (!ContainAttInElement(nodeBrush, "BrushType"))
            {
                return null;
            }

            string brushType = nodeBrush.Attributes["BrushType"].InnerText.Trim();
            Brush brush = null;
            switch (brushType)
            {
                case "SolidBrush"://单色画刷
                    if (!ContainAttInElement(nodeBrush, "Color"))
                    {
                        return null;
                    }
                    Color color = StringToColor(nodeBrush.Attributes["Color"].InnerText.Trim());
                    brush = new SolidBrush(color);
                    break;
                case "LinearGradientBrush"://线性渐变画刷
                    if (!ContainAttInElement(nodeBrush, "Rectangle"))
                    {
                        return null;
                    }
                    // Rectangle is x,y,width,height, for example "0,0,100,50". A value that does
                    // not split into exactly four parts becomes RectangleF.Empty.
                    RectangleF rect = StringToRectangleF(nodeBrush.Attributes["Rectangle"].InnerText.Trim());
                    // Horizontal is used when no mode is stored.
                    LinearGradientMode lgMode = LinearGradientMode.Horizontal;
                    if (ContainAttInElement(nodeBrush, "LinearGradientMode"))
                    {
                        lgMode = (LinearGradientMode)Enum.Parse(typeof(LinearGradientMode), nodeBrush.Attributes["LinearGradientMode"].InnerText.Trim());
                    }

                    // Black and white are only starting colours; a stored ColorBlend or
                    // LinearColors attribute below replaces them.
                    LinearGradientBrush lgBrush = new LinearGradientBrush(rect, Color.Black, Color.White, lgMode);

                    Blend lgBlend = ExplainBlendXml(nodeBrush["Blend"]);//没有显示设置Blend,Brush对应的Blend属性将返回null
                    if (lgBlend != null)
                    {
                        lgBrush.Blend = lgBlend;
                    }

                    if (ContainAttInElement(nodeBrush, "GammaCorrection"))
                    {
                        lgBrush.GammaCorrection = bool.Parse(nodeBrush.Attributes["GammaCorrection"].InnerText.Trim());
                    }

                    ColorBlend lgColorBlend = ExplainColorBlendXml(nodeBrush["ColorBlend"]);//没有显示设置ColorBlend,Brush对应的InterpolationColors属性将返回null
                    if (lgColorBlend != null)
                    {
                        lgBrush.InterpolationColors = lgColorBlend;
                    }

                    //LinearColors属性中至少要有两种颜色，没有显示设置它的话，Brush对应的属性将返回null。
                    if (ContainAttInElement(nodeBrush, "LinearColors"))
                    {
                        // Colours are '@'-separated a,r,g,b groups. For example,
                        // "255,0,0,0@255,255,255,255" gives opaque black, then opaque white.
                        lgBrush.LinearColors = StringToColorArray(nodeBrush.Attributes["LinearColors"].InnerText.Trim());
                    }

                    if (ContainAttInElement(nodeBrush, "Transform"))
                    {
                        float[] transform = StringToFloatArray(nodeBrush.Attributes["Transform"].InnerText.Trim());
                        // As with pens, a Transform is applied only when it has exactly six
                        // numbers.
                        if (transform != null && transform.Length == 6)
                        {
                            lgBrush.Transform = new Matrix(transform[0], transform[1], transform[2], transform[3], transform[4], transform[5]);
                        }
                    }

                    if (ContainAttInElement(nodeBrush, "WrapMode"))
                    {
                        lgBrush.WrapMode = (WrapMode)Enum.Parse(typeof(WrapMode), nodeBrush.Attributes["WrapMode"].InnerText.Trim());
                    }

                    brush = lgBrush;//不实例中其他属性，因为设置了也不会馈入Brush中。
                    break;
                case "PathGradientBrush"://路径渐变画刷
                    // A path gradient brush is not stored with its own outline; it is rebuilt over
                    // the caller's rectangle. With an empty rectangle there is no outline to build
                    // from, so null is returned.
                    if (rectPath.IsEmpty)
                    {
                        return null;
                    }
                    // The rectangle path gives a four-point outline; for Bounds "0,0,100,50" the
                    // corners are (0,0), (100,0), (100,50) and (0,50).
                    GraphicsPath path = new GraphicsPath();
                    path.AddRectangle(rectPath);
                    PathGradientBrush pgBrush = new PathGradientBrush(path);

                    Blend pgBlend = ExplainBlendXml(nodeBrush["Blend"]);//没有显示设置Blend,Brush对应的Blend属性将返回null
                    if (pgBlend != null)
                    {
                        pgBrush.Blend = pgBlend;
                    }

                    if (ContainAttInElement(nodeBrush, "CenterColor"))
                    {
                        pgBrush.CenterColor = StringToColor(nodeBrush.Attributes["CenterColor"].InnerText.Trim());
                    }

                    if (ContainAttInElement(nodeBrush, "CenterPoint"))
                    {
                        pgBrush.CenterPoint = StringToPointF(nodeBrush.Attributes["CenterPoint"].InnerText.Trim());
                    }

                    if (ContainAttInElement(nodeBrush, "FocusScale"))
                    {
                        // The FocusScale attribute is read as an x,y pair into FocusScales, for
                        // example "0.5,0.5".
                        pgBrush.FocusScales = StringToPointF(nodeBrush.Attributes["FocusScale"].InnerText.Trim());
                    }

                    if (ContainAttInElement(nodeBrush, "SurroundColors"))
                    {
                        // SurroundColors uses the same '@'-separated colour list as LinearColors.
                        pgBrush.SurroundColors = StringToColorArray(nodeBrush.Attributes["SurroundColors"].InnerText.Trim());
                    }

                    ColorBlend pgColorBlend = ExplainColorBlendXml(nodeBrush["ColorBlend"]);
                    if (pgColorBlend != null)
                    {
                        pgBrush.InterpolationColors = pgColorBlend;
                    }

                    if (ContainAttInElement(nodeBrush, "Transform"))
                    {
                        float[] transform = StringToFloatArray(nodeBrush.Attributes["Transform"].InnerText.Trim());
                        if (transform != null && transform.Length == 6)
                        {
                            pgBrush.Transform = new Matrix(transform[0], transform[1], transform[2], transform[3], transform[4], transform[5]);
                        }
                    }

                    if (ContainAttInElement(nodeBrush, "WrapMode"))
                    {
                        pgBrush.WrapMode = (WrapMode)Enum.Parse(typeof(WrapMode), nodeBrush.Attributes["WrapMode"].InnerText.Trim());
                    }

                    brush = pgBrush;
                    break;
                case "HatchBrush"://两色模式化画刷 

                    // A hatch brush needs ForegroundColor, BackgroundColor and HatchStyle; if any
                    // one is missing, the whole brush is null.
                    if (!ContainAttInElement(nodeBrush, "ForegroundColor"))
                    {
                        return null;
                    }

                    if (!ContainAttInElement(nodeBrush, "BackgroundColor"))
                    {
                        return null;
                    }

                    if (!ContainAttInElement(nodeBrush, "HatchStyle"))
                    {
                        return null;
                    }

                    Color hbForeground = StringToColor(nodeBrush.Attributes["ForegroundColor"].InnerText.Trim());
                    Color hbBackground = StringToColor(nodeBrush.Attributes["BackgroundColor"].InnerText.Trim());
                    HatchStyle hsStyle = (HatchStyle)Enum.Parse(typeof(HatchStyle), nodeBrush.Attributes["HatchStyle"].InnerText.Trim());

                    HatchBrush hBrush = new HatchBrush(hsStyle, hbForeground, hbBackground);
                    brush = hBrush;

                    break;
                case "TextureBrush"://纹理画刷
                    if (!ContainAttInElement(nodeBrush, "Image"))
                    {
                        return null;
                    }

                    // The Image attribute holds the bytes of an encoded image as a comma list of
                    // decimal values.
                    Image image = StringToImage(nodeBrush.Attributes["Image"].InnerText.Trim());
                    TextureBrush textBrush = new TextureBrush(image);

                    if (ContainAttInElement(nodeBrush, "Transform"))
                    {
                        float[] transform = StringToFloatArray(nodeBrush.Attributes["Transform"].InnerText.Trim());
                        if (transform != null && transform.Length == 6)
                        {
                            textBrush.Transform = new Matrix(transform[0], transform[1], transform[2], transform[3], transform[4], transform[5]);
                        }
                    }

                    if (ContainAttInElement(nodeBrush, "WrapMode"))
                    {
                        textBrush.WrapMode = (WrapMode)Enum.Parse(typeof(WrapMode), nodeBrush.Attributes["WrapMode"].InnerText.Trim());
                    }
                    brush = textBrush;

                    break;
            }

            // Still null here when BrushType names none of the five cases.
            return brush;
        }

        /// <summary>
        /// Returns null only when the node is missing. A present node always yields a ColorBlend,
        /// and any attribute that is left out keeps the ColorBlend default array. Colors is a '@'
        /// colour list and Positions a comma list, for example "0,1" for two colours.
        /// </summary>
        ColorBlend ExplainColorBlendXml(XmlNode nodeColorBlend)
        {
            if (nodeColorBlend == null)
            {
                return null;
            }

            ColorBlend colorBlend = new ColorBlend();
            if (ContainAttInElement(nodeColorBlend, "Colors"))
            {
                colorBlend.Colors = StringToColorArray(nodeColorBlend.Attributes["Colors"].InnerText.Trim());

            }

            if (ContainAttInElement(nodeColorBlend, "Positions"))
            {
                colorBlend.Positions = StringToFloatArray(nodeColorBlend.Attributes["Positions"].InnerText.Trim());

            }

            return colorBlend;
        }

        /// <summary>
        /// Returns null only when the node is missing. Factors and Positions are comma lists of
        /// equal length, for example Factors "0,1" with Positions "0,1", and any attribute that is
        /// left out keeps the Blend default.
        /// </summary>
        Blend ExplainBlendXml(XmlNode nodeBlend)
        {
            if (nodeBlend == null)
            {
                return null;
            }

            Blend blend = new Blend();
            if (ContainAttInElement(nodeBlend, "Factors"))
            {
                blend.Factors = StringToFloatArray(nodeBlend.Attributes["Factors"].InnerText.Trim());
            }

            if (ContainAttInElement(nodeBlend, "Positions"))
            {
                blend.Positions = StringToFloatArray(nodeBlend.Attributes["Positions"].InnerText.Trim());
            }

            return blend;
        }

        /// <summary>
        /// Name and Size are required. Each style flag is added only when its attribute parses as
        /// true, so Bold "True" with Underline "True" gives Bold | Underline. bool.Parse throws on
        /// text other than true or false.
        /// </summary>
        Font ExplainFontXml(XmlNode nodeFont)
        {
            if (nodeFont == null)
            {
                return null;
            }

            if (!ContainAttInElement(nodeFont, "Name"))
            {
                return null;
            }

            if (!ContainAttInElement(nodeFont, "Size"))
            {
                return null;
            }

            string strName = nodeFont.Attributes["Name"].InnerText.Trim();
            float emSize = float.Parse(nodeFont.Attributes["Size"].InnerText.Trim());

            FontStyle fontStyle = FontStyle.Regular;

            if (ContainAttInElement(nodeFont, "Bold"))
            {
                if (bool.Parse(nodeFont.Attributes["Bold"].InnerText.Trim()))
                {
                    fontStyle = fontStyle | FontStyle.Bold;
                }
            }

            if (ContainAttInElement(nodeFont, "Italic"))
            {
                if (bool.Parse(nodeFont.Attributes["Italic"].InnerText.Trim()))
                {
                    fontStyle = fontStyle | FontStyle.Italic;
                }
            }

            if (ContainAttInElement(nodeFont, "Strikeout"))
            {
                if (bool.Parse(nodeFont.Attributes["Strikeout"].InnerText.Trim()))
                {
                    fontStyle = fontStyle | FontStyle.Strikeout;
                }
            }

            if (ContainAttInElement(nodeFont, "Underline"))
            {
                if (bool.Parse(nodeFont.Attributes["Underline"].InnerText.Trim()))
                {
                    fontStyle = fontStyle | FontStyle.Underline;
                }
            }

            Font font = new Font(strName, emSize, fontStyle);

            return font;
        }
        #endregion

        #region 工具函数

        //判断某元素结点中是否含有某属性
        private bool ContainAttInElement(XmlNode node, string AttName)
        {
            // Scans every attribute and compares names exactly and case-sensitively, so "key" does
            // not match "Key".
            for (int i = 0; i < node.Attributes.Count; i++)
            {
                if (node.Attributes[i].Name == AttName)
                {
                    return true;
                }
            }

            return false;
        }

        // 反序列化图像
        private Image StringToImage(string value)
        {
            // Each comma-separated decimal becomes one byte, so "1,2,3" gives {1, 2, 3}. A value
            // outside 0 to 255 throws.
            string[] arrNumber = value.Split(new char[1] { ',' });
            byte[] arrByte = new byte[arrNumber.Length];
            for (int i = 0; i < arrNumber.Length; i++)
            {
                arrByte[i] = System.Convert.ToByte(arrNumber[i]);
            }

            // The memory stream is not disposed, because Image.FromStream needs its stream open
            // for as long as the image is used.
            Stream stream = new MemoryStream();
            stream.Write(arrByte, 0, arrByte.Length);
            stream.Position = 0;

            Image image = Image.FromStream(stream);
            return image;
        }

        //反序列化PointF
        private PointF StringToPointF(string value)
        {
            // Empty text, or a count other than two parts, gives the point (0,0). "1.5,2" gives
            // (1.5, 2); the invariant culture makes the decimal separator a dot.
            if (value == "")
            {
                return Point.Empty;
            }

            string[] array = value.Split(new char[1] { ',' });
            if (array.Length != 2)
            {
                return PointF.Empty;
            }

            PointF point = new PointF(float.Parse(array[0], CultureInfo.InvariantCulture), float.Parse(array[1], CultureInfo.InvariantCulture));
            return point;
        }

        private Color[] StringToColorArray(string value)
        {
            if (value == "")
            {
                return null;
            }

            // Items are separated by '@' because each colour itself contains commas.
            string[] array = value.Split(new char[1] { '@' });
            Color[] ColorArray = new Color[array.Length];

            for (int i = 0; i < array.Length; i++)
            {
                ColorArray[i] = StringToColor(array[i]);
            }

            return ColorArray;
        }

        //反序列化矩形
        private RectangleF StringToRectangleF(string value)
        {
            // This parser has no empty-string check, but an empty value splits into one part and
            // so still returns RectangleF.Empty.
            string[] array = value.Split(new char[1] { ',' });
            if (array.Length != 4)
            {
                return RectangleF.Empty;
            }

            RectangleF rect = new RectangleF(float.Parse(array[0], CultureInfo.InvariantCulture), float.Parse(array[1], CultureInfo.InvariantCulture), float.Parse(array[2], CultureInfo.InvariantCulture), float.Parse(array[3], CultureInfo.InvariantCulture));
            return rect;
        }

        //反序列化浮点数组
        private float[] StringToFloatArray(string value)
        {
            if (value == "")
            {
                return null;
            }

            // "0,0.5,1" gives {0, 0.5, 1}, parsed with the invariant culture.
            string[] array = value.Split(new char[1] { ',' });
            float[] values = new float[array.Length];

            for (int i = 0; i < array.Length; i++)
            {
                values[i] = float.Parse(array[i], CultureInfo.InvariantCulture);
            }

            return values;
        }

        //反序列化颜类型
        private Color StringToColor(string value)
        {
            if (value == "")
            {
                return Color.Empty;
            }

            // Expects alpha, red, green, blue in that order, so "255,0,128,0" gives an opaque
            // colour with green 128. Any count other than four gives Color.Empty.
            string[] array = value.Split(new char[1] { ',' });
            if (array.Length != 4)
            {
                return Color.Empty;
            }

            Color color = Color.FromArgb(Convert.ToInt32(array[0]), Convert.ToInt32(array[1]), Convert.ToInt32(array[2]), Convert.ToInt32(array[3]));
            return color;
        }

        private PointF[] StringToPointFArray(string value)
        {
            if (value == "")
            {
                return null;
            }

            // Points are '@'-separated x,y pairs; "0,0@10,5" gives (0,0) and (10,5).
            string[] array = value.Split(new char[1] { '@' });

            PointF[] PointArray = new PointF[array.Length];
            for (int i = 0; i < array.Length; i++)
            {
                string[] xy = array[i].Split(new char[1] { ',' });
                PointArray[i].X = float.Parse(xy[0], CultureInfo.InvariantCulture);
                PointArray[i].Y = float.Parse(xy[1], CultureInfo.InvariantCulture);
            }
         
            return PointArray;
        }

        private byte[] StringToByteArray(string value)
        {
            if (value == "")
            {
                return null;
            }

            // "0,1,1" gives {0, 1, 1}. Each part must fit in a byte or Convert.ToByte throws.
            string[] arrNumber = value.Split(new char[1] { ',' });
            byte[] arrByte = new byte[arrNumber.Length];
            for (int i = 0; i < arrNumber.Length; i++)
            {
                arrByte[i] = System.Convert.ToByte(arrNumber[i]);
            }

            return arrByte;
        }

        private SizeF StringToSizeF(string value)
        {
            if (value == "")
            {
                return SizeF.Empty;
            }

            // "20,10" gives width 20 and height 10. Any count other than two gives SizeF.Empty.
            string[] array = value.Split(new char[1] { ',' });
            if (array.Length != 2)
            {
                return SizeF.Empty;
            }

            SizeF size = new SizeF(float.Parse(array[0], CultureInfo.InvariantCulture), float.Parse(array[1], CultureInfo.InvariantCulture));
            return size;
        }
        #endregion

    }
}
