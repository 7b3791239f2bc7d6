/*
 * Turns a DrawContainer's paths, regions and texts into one XML document and returns it as an
 * in-memory stream, without writing any file. Save builds a Container root with Paths, Regions and
 * Texts children, in that order. For each item it calls the Become...Xml helpers, which nest Pen,
 * Brush, Blend, ColorBlend and Font nodes under that item. The ...ToString helpers flatten
 * numbers, colours, points and byte arrays to text. They put commas inside a value and "@" between
 * the entries of a point or colour array. The helpers share only the XmlDocument passed to them,
 * and every node they add is created from that same document, since XmlDocument rejects nodes made
 * by another document.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.IO;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Drawing.Imaging;
using BeldeMex.Model;

namespace BeldeMex.IO
{
    /// <summary>
    /// 図形コレクションを保存するクラス
    /// </summary>
    /// <remarks>
    /// このクラスではファイル保存しません。
    /// </remarks>
    public class ContainerSaver : IDataSave
    {
        /// <summary>
        /// 図形コレクションを保存するメソッド
        /// </summary>
        /// <remarks>
        /// ファイル保存はこのクラスでは行わない為、
        /// このメソッドが返す値を、直接保存する必要があります。
        /// </remarks>
        /// <param name="data">包含する図形が格納された、DrawContainerオブジェクト</param>
        /// <returns>XMLデータを格納したストリーム</returns>
        /// <exception cref="DataTypeException">
        /// 引数が型DrawContainerと一致しない場合
        /// </exception>
        public Stream Save(object data)
        {
            // The "is" test is also false for null, so a null argument throws DataTypeException
            // rather than a NullReferenceException further down.
            if (!(data is DrawContainer))
            {
                throw new DataTypeException();
            }
            DrawContainer element = (DrawContainer)data;
            //XMLドキュメント作成
            XmlDocument xmlDoc = new XmlDocument();
            // The root is built fully in memory and only attached to the document at the end,
            // after all three sections have been appended to it.
            XmlElement container = xmlDoc.CreateElement("Container");

            // The Paths element is always written, even when the container has no paths, so a
            // reader always finds the Paths, Regions and Texts sections.
            XmlElement eleGPaths = xmlDoc.CreateElement("Paths");
            #region GraphicsPath
            for (int i = 0; i < element.Paths.Count; i++)
            {
                // The Path element is appended to Paths only as the last step of this block. If
                // any step throws (reading the path data or building the Pen node), that whole
                // path is dropped and the loop goes on with the next one. The other sections have
                // no such guard, so an error there leaves Save by throwing.
                try
                {
                    XmlElement eleGPath = xmlDoc.CreateElement("Path");
                    XmlAttribute attrib = xmlDoc.CreateAttribute("Key");
                    // Key and IfStencil are written with their own ToString, so a bool becomes
                    // "True" or "False".
                    attrib.InnerText = element.Paths[i].Key.ToString();
                    eleGPath.Attributes.Append(attrib);
                    attrib = xmlDoc.CreateAttribute("IfStencil");
                    attrib.InnerText = element.Paths[i].IfStencil.ToString();
                    eleGPath.Attributes.Append(attrib);
                    // PathData carries the GraphicsPath geometry as two arrays that match by
                    // index: point i goes with type byte i. A reader has to rebuild the path from
                    // both arrays together.
                    XmlElement eleGPathData = xmlDoc.CreateElement("PathData");
                    attrib = xmlDoc.CreateAttribute("Points");
                    attrib.InnerText = PointArrayToString(element.Paths[i].Path.PathPoints);
                    eleGPathData.Attributes.Append(attrib);
                    attrib = xmlDoc.CreateAttribute("Types");
                    // Each type byte is written as a decimal number and the numbers are joined by
                    // commas. For example, the types {0,1,1} give "0,1,1".
                    attrib.InnerText = ByteArrayToString(element.Paths[i].Path.PathTypes);
                    eleGPathData.Attributes.Append(attrib);
                    eleGPath.AppendChild(eleGPathData);
                    // The Pen node is added as a child of Path after PathData. Any Brush the pen
                    // holds is nested inside the Pen node.
                    BecomePenXml(xmlDoc, eleGPath, element.Paths[i].Pen);

                    eleGPaths.AppendChild(eleGPath);
                }
                #region 例外
                catch 
                {
                }
                #endregion
            }
            #endregion
            // The Paths section is attached even if every path in it was dropped by the catch
            // above.
            container.AppendChild(eleGPaths);

            XmlElement eleGRegions = xmlDoc.CreateElement("Regions");
            #region GraphicsRegion
            // Regions are not wrapped in a try block, so an exception from any region ends Save
            // with that exception.
            for (int i = 0; i < element.Regions.Count; i++)
            {
                XmlElement eleGRegion = xmlDoc.CreateElement("Region");
                XmlAttribute attrib = xmlDoc.CreateAttribute("Key");
                attrib.InnerText = element.Regions[i].Key.ToString();
                eleGRegion.Attributes.Append(attrib);
                attrib = xmlDoc.CreateAttribute("PathKey");
                attrib.InnerText = element.Regions[i].PathKey.ToString();
                eleGRegion.Attributes.Append(attrib);
                attrib = xmlDoc.CreateAttribute("Relation");
                attrib.InnerText = element.Regions[i].Relation;
                eleGRegion.Attributes.Append(attrib);
                attrib = xmlDoc.CreateAttribute("RegionData");
                // The region is stored as the raw bytes of GetRegionData, written as decimal
                // numbers joined by commas. Its Bounds are stored beside it as a separate
                // attribute.
                attrib.InnerText = ByteArrayToString(element.Regions[i].Region.GetRegionData().Data);
                eleGRegion.Attributes.Append(attrib);
                attrib = xmlDoc.CreateAttribute("Bounds");
                // Bounds are written as "x,y,width,height" with invariant formatting.
                attrib.InnerText = RectangleFToString(element.Regions[i].Bounds);
                eleGRegion.Attributes.Append(attrib);

                // The region's own LinearGradientMode is passed on here, and it is written only
                // when the brush is a LinearGradientBrush. If the brush is null or of another
                // type, no Brush node is added.
                BecomeBrushXml(xmlDoc, eleGRegion, element.Regions[i].Brush, element.Regions[i].LinearGradientMode);

                eleGRegions.AppendChild(eleGRegion);
            }
            #endregion
            container.AppendChild(eleGRegions);

            #region Text
            // Texts are not guarded either. Each one becomes a Text element with its attributes,
            // followed by a Font child.
            XmlElement eleTexts = xmlDoc.CreateElement("Texts");
            for (int i = 0; i < element.Texts.Count; i++)
            {
                XmlElement eleText = xmlDoc.CreateElement("Text");
                XmlAttribute attrib = xmlDoc.CreateAttribute("Key");
                attrib.InnerText = element.Texts[i].Key.ToString();
                eleText.Attributes.Append(attrib);
                attrib = xmlDoc.CreateAttribute("Text");
                // The text content is stored as an attribute value, and XmlDocument escapes any
                // markup characters in it when it saves.
                attrib.InnerText = element.Texts[i].Text;
                eleText.Attributes.Append(attrib);
                attrib = xmlDoc.CreateAttribute("At");
                // Position is written as "x,y" with "." for decimals in every culture, for example
                // (12.5, 40) gives "12.5,40".
                attrib.InnerText = element.Texts[i].At.X.ToString(CultureInfo.InvariantCulture) + "," + element.Texts[i].At.Y.ToString(CultureInfo.InvariantCulture);
                eleText.Attributes.Append(attrib);
                attrib = xmlDoc.CreateAttribute("Angle");
                attrib.InnerText = element.Texts[i].Angle.ToString();
                eleText.Attributes.Append(attrib);
                attrib = xmlDoc.CreateAttribute("Color");
                // A colour is written as "A,R,G,B", and an empty colour becomes an empty string.
                // For example, opaque red gives "255,255,0,0".
                attrib.InnerText = ColorToString(element.Texts[i].Color);
                eleText.Attributes.Append(attrib);
                attrib = xmlDoc.CreateAttribute("Size");
                // Size is written as "width,height" with invariant formatting, like At above it.
                attrib.InnerText = element.Texts[i].Size.Width.ToString(CultureInfo.InvariantCulture) + "," + element.Texts[i].Size.Height.ToString(CultureInfo.InvariantCulture);
                eleText.Attributes.Append(attrib);

                // The Font node comes after all the Text attributes, so it is the only child
                // element of Text.
                BecomeFontXml(xmlDoc, eleText, element.Texts[i].Font);

                eleTexts.AppendChild(eleText);
            }
            #endregion
            container.AppendChild(eleTexts);

            
            // The declaration names utf-8, which is the encoding XmlDocument.Save uses when it
            // writes to the stream.
            XmlDeclaration decl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
            xmlDoc.AppendChild(container);
            // InsertBefore needs its reference node to be a child of the document already, which
            // is why the root is appended before the declaration is put in front of it.
            xmlDoc.InsertBefore(decl, container);
            // The stream is returned without being rewound, so its Position is left after the
            // written bytes. The caller owns the stream, must seek back to 0 before reading it,
            // and is responsible for disposing of it.
            MemoryStream str = new MemoryStream();
            xmlDoc.Save(str);
            return str;
        }
        
       
        #region フォント変換
        /// <summary>
        /// Fontをフォントノードに変換するメソッド
        /// </summary>
        /// <param name="xmlDoc">追加するXMLドキュメント</param>
        /// <param name="elmAddNode">追加する図形ノード</param>
        /// <param name="font">変換するフォント</param>
        private void BecomeFontXml(XmlDocument xmlDoc, XmlElement elmAddNode, Font font)
        {
            // The Font node holds the family name, the size and four style flags. Each flag is
            // written as "True" or "False" by bool.ToString.
            XmlElement eleFont = xmlDoc.CreateElement("Font");
            XmlAttribute attribFont = xmlDoc.CreateAttribute("Name");
            // Only the family name is kept here, not the full font name that includes the style.
            attribFont.InnerText = font.FontFamily.Name;
            eleFont.Attributes.Append(attribFont);
            attribFont = xmlDoc.CreateAttribute("Size");
            attribFont.InnerText = font.Size.ToString();
            eleFont.Attributes.Append(attribFont);
            attribFont = xmlDoc.CreateAttribute("Bold");
            attribFont.InnerText = font.Bold.ToString();
            eleFont.Attributes.Append(attribFont);
            attribFont = xmlDoc.CreateAttribute("Italic");
            attribFont.InnerText = font.Italic.ToString();
            eleFont.Attributes.Append(attribFont);
            attribFont = xmlDoc.CreateAttribute("Underline");
            attribFont.InnerText = font.Underline.ToString();
            eleFont.Attributes.Append(attribFont);
            attribFont = xmlDoc.CreateAttribute("Strikeout");
            attribFont.InnerText =font.Strikeout.ToString();
            eleFont.Attributes.Append(attribFont);
            elmAddNode.AppendChild(eleFont);
        }
        #endregion
        #region ペン変換
        /// <summary>
        /// Penをペンノードに変換するメソッド
        /// </summary>
        /// <param name="xmlDoc">追加するXMLドキュメント</param>
        /// <param name="elmAddNode">追加する図形ノード</param>
        /// <param name="pen">変換するペン</param>
        private void BecomePenXml(XmlDocument xmlDoc, XmlElement elmAddNode, Pen pen)
        {
            // The attributes are built in a fixed order, and reading some Pen properties can throw
            // depending on how the pen was made. Those reads sit in their own try blocks, so a
            // failure drops only that one attribute and the rest of the Pen node is still written.
            XmlElement elePen = xmlDoc.CreateElement("Pen");
            XmlAttribute attribPen;
            // If reading the pen's Color throws, the Color attribute is left out. The colour of
            // the pen's brush is still captured by the Brush node written at the end.
            try
            {
                attribPen = xmlDoc.CreateAttribute("Color");
                attribPen.InnerText = ColorToString(pen.Color);
                elePen.Attributes.Append(attribPen);
            }
            #region 例外
            catch { }
            #endregion
            // Enum values are stored by name, so for example DashStyle.Dash gives "Dash", and a
            // reader has to parse the name back into the enum.
            attribPen = xmlDoc.CreateAttribute("Alignment");
            attribPen.InnerText = Enum.GetName(typeof(PenAlignment), pen.Alignment);
            elePen.Attributes.Append(attribPen);
            attribPen = xmlDoc.CreateAttribute("Width");
            attribPen.InnerText = pen.Width.ToString();
            elePen.Attributes.Append(attribPen);
            attribPen = xmlDoc.CreateAttribute("CompoundArrays");
            // The compound array is written as floats joined by commas. An empty array gives an
            // empty string.
            attribPen.InnerText = FloatArrayToString(pen.CompoundArray);
            elePen.Attributes.Append(attribPen);
            try
            {
                attribPen = xmlDoc.CreateAttribute("CustomStartCap");
                attribPen.InnerText = Enum.GetName(typeof(CustomLineCap), pen.CustomStartCap);
                elePen.Attributes.Append(attribPen);
            }
            #region 例外
            catch { }
            #endregion
            try
            {
                attribPen = xmlDoc.CreateAttribute("CustomEndCap");
                attribPen.InnerText = Enum.GetName(typeof(CustomLineCap), pen.CustomEndCap);
                elePen.Attributes.Append(attribPen);
            }
            #region 例外
            catch { }
            #endregion
            attribPen = xmlDoc.CreateAttribute("DashCap");
            attribPen.InnerText = Enum.GetName(typeof(DashCap), pen.DashCap);
            elePen.Attributes.Append(attribPen);
            attribPen = xmlDoc.CreateAttribute("DashOffset");
            attribPen.InnerText = pen.DashOffset.ToString();
            elePen.Attributes.Append(attribPen);
            // If reading DashPattern throws, the DashPattern attribute is omitted and DashStyle is
            // still written after it.
            try
            {
                attribPen = xmlDoc.CreateAttribute("DashPattern");
                attribPen.InnerText = FloatArrayToString(pen.DashPattern);
                elePen.Attributes.Append(attribPen);
            }
            #region 例外
            catch { }
            #endregion
            attribPen = xmlDoc.CreateAttribute("DashStyle");
            attribPen.InnerText = Enum.GetName(typeof(DashStyle), pen.DashStyle);
            elePen.Attributes.Append(attribPen);
            attribPen = xmlDoc.CreateAttribute("StartCap");
            attribPen.InnerText = Enum.GetName(typeof(LineCap), pen.StartCap);
            elePen.Attributes.Append(attribPen);
            attribPen = xmlDoc.CreateAttribute("EndCap");
            attribPen.InnerText = Enum.GetName(typeof(LineCap), pen.EndCap);
            elePen.Attributes.Append(attribPen);
            attribPen = xmlDoc.CreateAttribute("LineJoin");
            attribPen.InnerText = Enum.GetName(typeof(LineJoin), pen.LineJoin);
            elePen.Attributes.Append(attribPen);
            attribPen = xmlDoc.CreateAttribute("MiterLimit");
            attribPen.InnerText = pen.MiterLimit.ToString();
            elePen.Attributes.Append(attribPen);
            attribPen = xmlDoc.CreateAttribute("PenType");
            attribPen.InnerText = Enum.GetName(typeof(PenType), pen.PenType);
            elePen.Attributes.Append(attribPen);
            // The transform is written as the six values of Matrix.Elements (m11, m12, m21, m22,
            // dx, dy), so the identity matrix gives "1,0,0,1,0,0".
            attribPen = xmlDoc.CreateAttribute("Transform");
            attribPen.InnerText = FloatArrayToString(pen.Transform.Elements);
            elePen.Attributes.Append(attribPen);
            // Pens pass a fixed Horizontal mode, so a pen's LinearGradientBrush always records
            // LinearGradientMode "Horizontal", whatever its actual direction.
            BecomeBrushXml(xmlDoc, elePen, pen.Brush,LinearGradientMode.Horizontal);

            // The Pen node is appended to the item last, after its nested Brush child has been
            // added.
            elmAddNode.AppendChild(elePen);
        }
        #endregion
        #region ブラシ変換
        /// <summary>
        /// Brushをブラシノードに変換するメソッド
        /// </summary>
        /// <param name="xmlDoc">追加するXMLドキュメント</param>
        /// <param name="elmAddNode">追加する図形ノード</param>
        /// <param name="brush">変換するブラシ</param>
        /// <param name="linearMode">LinearGradientBrushの場合のLinearGradientMode</param>
        private void BecomeBrushXml(XmlDocument xmlDoc, XmlElement elmAddNode, Brush brush,
            LinearGradientMode linearMode)
        {
            // A null brush adds nothing, and a brush of a type not tested below reaches the final
            // else and also adds nothing. The parent item then has no Brush child.
            if (brush == null)
            {
                return;
            }
            // The node is created first but attached only at the end, once one of the five known
            // brush types has filled it in.
            XmlElement eleBrush = xmlDoc.CreateElement("Brush");
            // BrushType holds the class name as text, and it tells a reader which set of
            // attributes follows for that brush.
            if (brush is SolidBrush)
            {
                XmlAttribute attribBrush = xmlDoc.CreateAttribute("BrushType");
                attribBrush.InnerText = "SolidBrush";
                eleBrush.Attributes.Append(attribBrush);
                SolidBrush solb = brush as SolidBrush;
                attribBrush = xmlDoc.CreateAttribute("Color");
                attribBrush.InnerText = ColorToString(solb.Color);
                eleBrush.Attributes.Append(attribBrush);
            }
            else if (brush is LinearGradientBrush)
            {
                #region LinearGradientBrush
                XmlAttribute attribBrush = xmlDoc.CreateAttribute("BrushType");
                attribBrush.InnerText = "LinearGradientBrush";
                eleBrush.Attributes.Append(attribBrush);
                LinearGradientBrush lineb = brush as LinearGradientBrush;
                // The Blend node, when one is written, becomes a child element of Brush. All the
                // other brush settings are stored as attributes.
                BecomeBlendXml(xmlDoc, eleBrush, lineb.Blend);
                attribBrush = xmlDoc.CreateAttribute("GammaCorrection");
                attribBrush.InnerText = lineb.GammaCorrection.ToString();
                eleBrush.Attributes.Append(attribBrush);
                // Reading InterpolationColors throws when the brush has no multi-colour blend, as
                // for a plain two-colour gradient; the ColorBlend is then left out.
                ColorBlend lineBlend = null;
                try
                {
                    lineBlend = lineb.InterpolationColors;
                }
                catch
                { }
                BecomeColorBlendXml(xmlDoc, eleBrush, lineBlend);
                attribBrush = xmlDoc.CreateAttribute("LinearColors");
                // LinearColors holds the start and end colours joined by "@", for example
                // "255,255,0,0@255,0,0,255".
                attribBrush.InnerText = ColorArrayToString(lineb.LinearColors);
                eleBrush.Attributes.Append(attribBrush);
                attribBrush = xmlDoc.CreateAttribute("Rectangle");
                // The gradient's rectangle is written as "x,y,width,height", in the same form as
                // region bounds.
                attribBrush.InnerText = RectangleFToString(lineb.Rectangle);
                eleBrush.Attributes.Append(attribBrush);
                attribBrush = xmlDoc.CreateAttribute("Transform");
                // The brush transform uses the same six-value Matrix.Elements form as the pen
                // transform.
                attribBrush.InnerText = FloatArrayToString(lineb.Transform.Elements);
                eleBrush.Attributes.Append(attribBrush);
                attribBrush = xmlDoc.CreateAttribute("WrapMode");
                attribBrush.InnerText = Enum.GetName(typeof(WrapMode), lineb.WrapMode);
                eleBrush.Attributes.Append(attribBrush);
                attribBrush = xmlDoc.CreateAttribute("LinearGradientMode");
                // The mode comes from the caller's argument, not from the brush itself.
                attribBrush.InnerText = Enum.GetName(typeof(LinearGradientMode), linearMode);
                eleBrush.Attributes.Append(attribBrush);
                #endregion
            }
            else if (brush is PathGradientBrush)
            {
                #region PathGradientBrush
                XmlAttribute attribBrush = xmlDoc.CreateAttribute("BrushType");
                attribBrush.InnerText = "PathGradientBrush";
                eleBrush.Attributes.Append(attribBrush);
                PathGradientBrush pathb = brush as PathGradientBrush;
                // A path gradient writes its Blend child first, then its ColorBlend child, in the
                // same order as a linear gradient.
                BecomeBlendXml(xmlDoc, eleBrush, pathb.Blend);
                attribBrush = xmlDoc.CreateAttribute("CenterColor");
                attribBrush.InnerText = ColorToString(pathb.CenterColor);
                eleBrush.Attributes.Append(attribBrush);
                attribBrush = xmlDoc.CreateAttribute("CenterPoint");
                // The centre point is written as "x,y" with invariant formatting.
                attribBrush.InnerText = pathb.CenterPoint.X.ToString(CultureInfo.InvariantCulture) + "," + pathb.CenterPoint.Y.ToString(CultureInfo.InvariantCulture);
                eleBrush.Attributes.Append(attribBrush);
                attribBrush = xmlDoc.CreateAttribute("FocusScale");
                // FocusScales is a PointF, so it is written as "x,y" just like the centre point.
                attribBrush.InnerText = pathb.FocusScales.X.ToString(CultureInfo.InvariantCulture) + "," + pathb.FocusScales.Y.ToString(CultureInfo.InvariantCulture);
                eleBrush.Attributes.Append(attribBrush);
                // Unlike the linear case, InterpolationColors is read here without a try block, so
                // an exception from it reaches Save.
                BecomeColorBlendXml(xmlDoc, eleBrush, pathb.InterpolationColors);
                attribBrush = xmlDoc.CreateAttribute("Rectangle");
                attribBrush.InnerText = RectangleFToString(pathb.Rectangle);
                eleBrush.Attributes.Append(attribBrush);
                attribBrush = xmlDoc.CreateAttribute("SurroundColors");
                // Surround colours are joined by "@". An empty colour in the array leaves an empty
                // entry, so for example "255,0,0,0@@255,1,2,3" is possible.
                attribBrush.InnerText = ColorArrayToString(pathb.SurroundColors);
                eleBrush.Attributes.Append(attribBrush);
                attribBrush = xmlDoc.CreateAttribute("Transform");
                attribBrush.InnerText = FloatArrayToString(pathb.Transform.Elements);
                eleBrush.Attributes.Append(attribBrush);
                attribBrush = xmlDoc.CreateAttribute("WrapMode");
                attribBrush.InnerText = Enum.GetName(typeof(WrapMode), pathb.WrapMode);
                eleBrush.Attributes.Append(attribBrush);
                #endregion
            }
            else if (brush is HatchBrush)
            {
                #region HatchBrush
                XmlAttribute attribBrush = xmlDoc.CreateAttribute("BrushType");
                attribBrush.InnerText = "HatchBrush";
                eleBrush.Attributes.Append(attribBrush);
                HatchBrush hatchb = brush as HatchBrush;
                attribBrush = xmlDoc.CreateAttribute("ForegroundColor");
                attribBrush.InnerText = ColorToString(hatchb.ForegroundColor);
                eleBrush.Attributes.Append(attribBrush);
                attribBrush = xmlDoc.CreateAttribute("BackgroundColor");
                attribBrush.InnerText = ColorToString(hatchb.BackgroundColor);
                eleBrush.Attributes.Append(attribBrush);
                attribBrush = xmlDoc.CreateAttribute("HatchStyle");
                attribBrush.InnerText = Enum.GetName(typeof(HatchStyle), hatchb.HatchStyle);
                eleBrush.Attributes.Append(attribBrush);
                #endregion
            }
            else if (brush is TextureBrush)
            {
                #region TextureBrush
                XmlAttribute attribBrush = xmlDoc.CreateAttribute("BrushType");
                attribBrush.InnerText = "TextureBrush";
                eleBrush.Attributes.Append(attribBrush);
                TextureBrush textb = brush as TextureBrush;
                attribBrush = xmlDoc.CreateAttribute("Image");
                // The texture image is stored as the full bytes of a BMP encoding, one decimal
                // number per byte, so this attribute can be very long.
                attribBrush.InnerText = ImageToString(textb.Image);
                eleBrush.Attributes.Append(attribBrush);
                attribBrush = xmlDoc.CreateAttribute("Transform");
                attribBrush.InnerText = FloatArrayToString(textb.Transform.Elements);
                eleBrush.Attributes.Append(attribBrush);
                attribBrush = xmlDoc.CreateAttribute("WrapMode");
                attribBrush.InnerText = Enum.GetName(typeof(WrapMode), textb.WrapMode);
                eleBrush.Attributes.Append(attribBrush);
                #endregion
            }
            else 
            {
                // Leaving here skips the AppendChild below, so an unrecognised brush adds no node
                // at all.
                return;
            }
            elmAddNode.AppendChild(eleBrush);
        }
        #endregion
        #region ColorBlendをノードに変換
        /// <summary>
        /// ColorBlendをノードに変換するメソッド
        /// </summary>
        /// <param name="xmlDoc">追加するXMLドキュメント</param>
        /// <param name="elmAddNode">追加する図形ノード</param>
        /// <param name="colorBlend">変換するColorBlend</param>
        private void BecomeColorBlendXml(XmlDocument xmlDoc, XmlElement elmAddNode, ColorBlend colorBlend)
        {
            // A brush without preset colours reports a one-entry blend, which GDI+ refuses when
            // it is set back, so only a blend of two or more entries is written.
            if (colorBlend == null || colorBlend.Positions.Length < 2)
            {
                return;
            }
            // ColorBlend becomes a child element with two arrays that match by index. For example,
            // red at 0 and blue at 1 gives Colors "255,255,0,0@255,0,0,255" and Positions "0,1".
            XmlElement eleBlend = xmlDoc.CreateElement("ColorBlend");
            XmlAttribute attribBrush = xmlDoc.CreateAttribute("Colors");
            attribBrush.InnerText = ColorArrayToString(colorBlend.Colors);
            eleBlend.Attributes.Append(attribBrush);
            attribBrush = xmlDoc.CreateAttribute("Positions");
            attribBrush.InnerText = FloatArrayToString(colorBlend.Positions);
            eleBlend.Attributes.Append(attribBrush);

            elmAddNode.AppendChild(eleBlend);
        }
        #endregion
        #region Blendをノードに変換
        /// <summary>
        /// Blendをノードに変換するメソッド
        /// </summary>
        /// <param name="xmlDoc">追加するXMLドキュメント</param>
        /// <param name="elmAddNode">追加する図形ノード</param>
        /// <param name="blend">変換するBlend</param>
        private void BecomeBlendXml(XmlDocument xmlDoc, XmlElement elmAddNode, Blend blend)
        {
            // As for ColorBlend, the default one-entry blend is not written.
            if (blend == null || blend.Positions.Length < 2)
            {
                return;
            }
            // Factors and Positions match by index. For example, Factors {0,1} and Positions {0,1}
            // are written as "0,1" and "0,1".
            XmlElement eleBlend = xmlDoc.CreateElement("Blend");
            XmlAttribute attribBrush = xmlDoc.CreateAttribute("Factors");
            attribBrush.InnerText = FloatArrayToString(blend.Factors);
            eleBlend.Attributes.Append(attribBrush);
            attribBrush = xmlDoc.CreateAttribute("Positions");
            attribBrush.InnerText = FloatArrayToString(blend.Positions);
            eleBlend.Attributes.Append(attribBrush);

            elmAddNode.AppendChild(eleBlend);
        }
        #endregion
        #region Imageを文字列に変換
        /// <summary>
        /// Imageを文字列に変換するメソッド
        /// </summary>
        /// <param name="image">Image</param>
        /// <returns>変換した文字列</returns>
        private string ImageToString(Image image)
        {
            // The image is encoded as BMP into a temporary memory stream, copied out to an array,
            // and then released.
            Stream str = new MemoryStream();
            image.Save(str, ImageFormat.Bmp);
            byte[] imgByt = new byte[str.Length];
            // Saving leaves the stream's position at its end. Without rewinding to 0, Read would
            // copy no bytes and the array would stay all zeros.
            str.Position = 0;
            str.Read(imgByt, 0, imgByt.Length);
            str.Close();
            str.Dispose();
            // The bytes are written as decimal numbers joined by commas, the same form used for
            // path types and region data.
            return ByteArrayToString(imgByt);
        }
        #endregion
        #region RectangleFを文字列に変換
        /// <summary>
        /// RectangleFを文字列に変換するメソッド
        /// </summary>
        /// <param name="rect">RectangleF</param>
        /// <returns>変換した文字列</returns>
        private string RectangleFToString(RectangleF rect)
        {
            string str = "";
            // Invariant formatting keeps "." as the decimal mark, so the commas between values
            // stay unambiguous. For example, (1, 2, 30.5, 40) gives "1,2,30.5,40".
            str = rect.X.ToString(CultureInfo.InvariantCulture) + "," + rect.Y.ToString(CultureInfo.InvariantCulture) + "," + rect.Width.ToString(CultureInfo.InvariantCulture) + "," + rect.Height.ToString(CultureInfo.InvariantCulture);
            return str;
        }
        #endregion
        #region Colorを文字列に変換
        /// <summary>
        /// Colorを文字列に変換するメソッド
        /// </summary>
        /// <param name="color">Color</param>
        /// <returns>変換した文字列</returns>
        private string ColorToString(Color color)
        {
            string str = "";
            // An empty colour is written as an empty string, which lets a reader tell "no colour"
            // apart from transparent black "0,0,0,0".
            if (color.IsEmpty)
            {
                return "";
            }
            str = color.A + "," + color.R + "," + color.G + "," + color.B;
            return str;
        }
        #endregion
        #region Color配列を文字列に変換
        /// <summary>
        /// Color配列を文字列に変換するメソッド
        /// </summary>
        /// <param name="colors">Color配列</param>
        /// <returns>変換した文字列</returns>
        private string ColorArrayToString(Color[] colors)
        {
            string str = "";
            if(colors==null)
            {
                return "";
            }
            for (int i = 0; i < colors.Length; i++)
            {
                // Each colour gets a trailing "@", and the last one is removed below. For example,
                // two colours give "a@b", and one empty colour gives "".
                str += ColorToString(colors[i]) + "@";
            }
            // For an empty array nothing was appended, and the check stops Substring from being
            // called with length -1.
            if (str != "")
            {
                str=str.Substring(0,str.Length-1);
            }
            return str;
        }
        #endregion
        #region PointArrayを文字列に変換
        /// <summary>
        /// PointArrayを文字列に変換するメソッド
        /// </summary>
        /// <param name="points">PointArray</param>
        /// <returns>変換した文字列</returns>
        private string PointArrayToString(PointF[] points)
        {
            string str = "";
            if (points == null)
            {
                return "";
            }
            for (int i = 0; i < points.Length; i++)
            {
                // Each point becomes "x,y" with invariant formatting, followed by "@". The final
                // "@" is removed after the loop.
                str += points[i].X.ToString(CultureInfo.InvariantCulture) + "," + points[i].Y.ToString(CultureInfo.InvariantCulture) + "@";
            }
            if (str != "")
            {
                str = str.Substring(0, str.Length - 1);
            }
            return str;
        }
        #endregion
        


        #region バイト配列を文字列に変換
        /// <summary>
        /// バイト配列を文字列に変換するメソッド
        /// </summary>
        /// <param name="data">バイト配列</param>
        /// <returns>変換した文字列</returns>
        private string ByteArrayToString(byte[] data)
        {
            // Both a null array and an empty array give an empty string. An empty one is handled
            // by the check before the Substring call.
            if(data==null)
            {
                return "";
            }
            // The constructor argument is only a starting capacity, and the builder grows as
            // needed while bytes are appended.
            System.Text.StringBuilder strb = new System.Text.StringBuilder(data.Length / 10);
            for (int i = 0; i < data.Length; i++)
            {
                // Each byte is written in decimal with a trailing comma, so for example {0,255,16}
                // gives "0,255,16," before the trim below.
                strb.Append(data[i].ToString() + ",");
            }
            string str = strb.ToString();
            if (str != "")
            {
                str = str.Substring(0, str.Length - 1);
            }
            return str;
        }
        #endregion
        #region 浮動少数点配列を文字列に変換
        /// <summary>
        /// 浮動少数点配列を文字列に変換するメソッド
        /// </summary>
        /// <param name="data">浮動少数点配列</param>
        /// <returns>変換した文字列</returns>
        private string FloatArrayToString(float[] data)
        {
            string str = "";
            if (data == null)
            {
                return "";
            }
            for (int i = 0; i < data.Length; i++)
            {
                // Floats are written with "." for decimals in every culture and joined by commas, so
                // {0.5, 2} gives "0.5,2".
                str += data[i].ToString(CultureInfo.InvariantCulture) + ",";
            }
            // After the loop the string ends with one extra comma, which is removed here. An empty
            // array skips this step and returns "".
            if (str != "")
            {
                str = str.Substring(0, str.Length - 1);
            }
            return str;
        }
        #endregion
    }
}
