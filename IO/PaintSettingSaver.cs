/*
 * Serializes a PaintSetting into an XML document and returns it in a MemoryStream. Save builds a
 * PaintSetting root element whose attributes carry the canvas size, DPI, colours, assistant line
 * and staff gauge settings, scale, unit and rendering modes. It then adds one RotatePoint child
 * per entry in RotatePoints, paired by index with Angles. Colours and strings are appended only
 * when set, while numbers and enum names are always written. The XML declaration is inserted last,
 * ahead of the root, and the document is saved into a new stream.
 */
using System;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using BeldeMex.Model;

namespace BeldeMex.IO
{
    public class PaintSettingSaver:IDataSave 
    {
        public Stream Save(object data)
        {
            // Anything that is not a PaintSetting, including null, is rejected before any XML is
            // built.
            if (!(data is PaintSetting))
            {
                throw new DataTypeException ();  
            }
            PaintSetting paintsetting = (PaintSetting)data;
            // Each attribute below reuses mAtt: a fresh attribute is created, given its text, then
            // either appended to the root or dropped.
            XmlDocument mXmlDoc;
            //创建文档对象           
            XmlDeclaration mXmlDec;
            //创建文档声明对象           
            XmlElement mRoot;
            //创建根节点           
            XmlAttribute mAtt;
            //创建属性节点           
 
            mXmlDoc = new XmlDocument();
            //创建一个XML文档对象，可以通过mXmlDoc对象访问XML文件           
            mXmlDec = mXmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
            //建立声明对象           
            //建立根节点           
            mRoot = mXmlDoc.CreateElement("PaintSetting");
            // Width, Height and the other scalar values use their default ToString, so any decimal
            // separator follows the current culture, unlike the rotate point coordinates below.
            mAtt = mXmlDoc.CreateAttribute("Width");
            mAtt.Value = paintsetting.Width.ToString ();
            mRoot.Attributes.Append(mAtt);
            mAtt = mXmlDoc.CreateAttribute("Height");
            mAtt.Value =paintsetting.Height .ToString ();
            mRoot.Attributes.Append(mAtt);

            mAtt = mXmlDoc.CreateAttribute("NowWidth");
            mAtt.Value = paintsetting.NowWidth.ToString();
            mRoot.Attributes.Append(mAtt);
            mAtt = mXmlDoc.CreateAttribute("NowHeight");
            mAtt.Value = paintsetting.NowHeight.ToString();
            mRoot.Attributes.Append(mAtt);

            mAtt = mXmlDoc.CreateAttribute("DpiX");
            mAtt.Value = paintsetting.DpiX.ToString();
            mRoot.Attributes.Append(mAtt);
            mAtt = mXmlDoc.CreateAttribute("DpiY");
            mAtt.Value = paintsetting.DpiY.ToString();
            mRoot.Attributes.Append(mAtt);

            mAtt = mXmlDoc.CreateAttribute("BackColor");
            // Colours are stored as "A,R,G,B" decimal bytes, for example 255,255,255,255 for
            // opaque white; the loader expects exactly four comma-separated parts. Unset colours
            // and strings are left out, so that they load back unset.
            mAtt.Value = paintsetting.BackColor.A.ToString() + "," + paintsetting.BackColor.R.ToString() 
                + "," + paintsetting.BackColor.G.ToString() + "," + paintsetting.BackColor.B.ToString();
            // The text is built even for an empty colour but appended only if IsEmpty is false.
            // Color.Empty is left out, while Color.FromArgb(0,0,0,0), which is not IsEmpty, is
            // written as "0,0,0,0".
            if (!paintsetting.BackColor.IsEmpty) mRoot.Attributes.Append(mAtt);

            mAtt = mXmlDoc.CreateAttribute("Scale");
            mAtt.Value=paintsetting.Scale .ToString ();
            mRoot.Attributes.Append(mAtt);
            mAtt = mXmlDoc.CreateAttribute("Unit");
            // Enum.GetName writes the member's name, for example "Pixel" for GraphicsUnit.Pixel,
            // not its number.
            mAtt.Value = Enum.GetName(typeof(GraphicsUnit), paintsetting.Unit );
            mRoot.Attributes.Append(mAtt);
            mAtt = mXmlDoc.CreateAttribute("ProjectName");
            mAtt.Value =paintsetting .ProjectName ;
            // IsNullOrEmpty means an empty project name is left out exactly like a null one.
            if (!string.IsNullOrEmpty(paintsetting.ProjectName)) mRoot.Attributes.Append(mAtt);
            mAtt = mXmlDoc.CreateAttribute("ProjectPath");
            mAtt.Value = paintsetting.ProjectPath;
            if (!string.IsNullOrEmpty(paintsetting.ProjectPath)) mRoot.Attributes.Append(mAtt);

            mAtt = mXmlDoc.CreateAttribute("AssistantLineInterval");
            mAtt.Value = paintsetting.AssistantLineInterval.ToString ();
            mRoot.Attributes.Append(mAtt);
            mAtt = mXmlDoc.CreateAttribute("AssistantLineType");
            // AssistantLineType is stored as the raw string, with no format check, and omitted
            // when null or empty like the project fields.
            mAtt.Value = paintsetting.AssistantLineType;
            if (!string.IsNullOrEmpty(paintsetting.AssistantLineType)) mRoot.Attributes.Append(mAtt);
            mAtt = mXmlDoc.CreateAttribute("AssistantLineStartInterval");
            mAtt.Value = paintsetting.AssistantLineStartInterval.ToString();
            mRoot.Attributes.Append(mAtt);
            mAtt = mXmlDoc.CreateAttribute("AssistantLineColor");
            // The G channel is concatenated without ToString; string concatenation gives the same
            // decimal text, so the four parts match the other colours.
            mAtt.Value = paintsetting.AssistantLineColor.A.ToString() + "," + paintsetting.AssistantLineColor.R.ToString ()
                + "," + paintsetting.AssistantLineColor.G + "," + paintsetting.AssistantLineColor.B.ToString ();
            if (!paintsetting.AssistantLineColor.IsEmpty) mRoot.Attributes.Append(mAtt);
            mAtt = mXmlDoc.CreateAttribute("AssistantLineWidth");
            mAtt.Value = paintsetting.AssistantLineWidth.ToString();
            mRoot.Attributes.Append(mAtt);
            mAtt = mXmlDoc.CreateAttribute("SelectPenWidth");
            mAtt.Value = paintsetting.SelectPenWidth.ToString ();
            mRoot.Attributes.Append(mAtt);

            mAtt = mXmlDoc.CreateAttribute("StaffGuageBackColor");
            mAtt.Value = paintsetting.StaffGuageBackColor.A.ToString() + "," + paintsetting.StaffGuageBackColor.R.ToString()
                + "," + paintsetting.StaffGuageBackColor.G + "," + paintsetting.StaffGuageBackColor.B.ToString();
            // Each staff gauge colour is checked on its own, so some may be present and others
            // left out.
            if (!paintsetting.StaffGuageBackColor.IsEmpty) mRoot.Attributes.Append(mAtt);
            mAtt = mXmlDoc.CreateAttribute("StaffGuageFontColor");
            mAtt.Value = paintsetting.StaffGuageFontColor.A.ToString() + "," + paintsetting.StaffGuageFontColor.R.ToString()
                + "," + paintsetting.StaffGuageFontColor.G + "," + paintsetting.StaffGuageFontColor.B.ToString();
            if (!paintsetting.StaffGuageFontColor.IsEmpty) mRoot.Attributes.Append(mAtt);
            mAtt = mXmlDoc.CreateAttribute("StaffGuagePointColor");
            mAtt.Value = paintsetting.StaffGuagePointColor.A.ToString() + "," + paintsetting.StaffGuagePointColor.R.ToString()
                + "," + paintsetting.StaffGuagePointColor.G + "," + paintsetting.StaffGuagePointColor.B.ToString();
            if (!paintsetting.StaffGuagePointColor.IsEmpty) mRoot.Attributes.Append(mAtt);
            mAtt = mXmlDoc.CreateAttribute("StaffGuageScaleColor");
            mAtt.Value = paintsetting.StaffGuageScaleColor.A.ToString() + "," + paintsetting.StaffGuageScaleColor.R.ToString()
                + "," + paintsetting.StaffGuageScaleColor.G + "," + paintsetting.StaffGuageScaleColor.B.ToString();
            if (!paintsetting.StaffGuageScaleColor.IsEmpty) mRoot.Attributes.Append(mAtt);
            mAtt = mXmlDoc.CreateAttribute("StaffGuageIntervalBetween");
            mAtt.Value = paintsetting.StaffGuageIntervalBetween.ToString();
            mRoot.Attributes.Append(mAtt);
            mAtt = mXmlDoc.CreateAttribute("StaffGuagePointWidth");
            mAtt.Value = paintsetting.StaffGuagePointWidth.ToString();
            mRoot.Attributes.Append(mAtt);
            mAtt = mXmlDoc.CreateAttribute("StaffGuagePrecisionType");
            mAtt.Value = paintsetting.StaffGuagePrecisionType;
            if (!string.IsNullOrEmpty(paintsetting.StaffGuagePrecisionType)) mRoot.Attributes.Append(mAtt);

            mAtt = mXmlDoc.CreateAttribute("ScaleSelectType");
            mAtt.Value = paintsetting.ScaleSelectType;
            if (!string.IsNullOrEmpty(paintsetting.ScaleSelectType)) mRoot.Attributes.Append(mAtt);
            mAtt = mXmlDoc.CreateAttribute("StencilPlate");
            mAtt.Value = paintsetting.StencilPlate;
            if (!string.IsNullOrEmpty(paintsetting.StencilPlate)) mRoot.Attributes.Append(mAtt);

            mAtt = mXmlDoc.CreateAttribute("Composite");
            // The three rendering modes are stored by member name, for example "AntiAlias" for
            // SmoothingMode.AntiAlias.
            mAtt.Value = Enum.GetName(typeof(CompositingQuality), paintsetting.Composite);
            mRoot.Attributes.Append(mAtt);
            mAtt = mXmlDoc.CreateAttribute("Smooth");
            mAtt.Value = Enum.GetName(typeof(SmoothingMode), paintsetting.Smooth);
            mRoot.Attributes.Append(mAtt);
            mAtt = mXmlDoc.CreateAttribute("TextRender");
            mAtt.Value = Enum.GetName(typeof(TextRenderingHint), paintsetting.TextRender);
            mRoot.Attributes.Append(mAtt);

            // The loop runs over RotatePoints.Count and reads Angles at the same index, so Angles
            // needs at least that many entries; any extra angles are not written.
            for (int i = 0; i < paintsetting.RotatePoints.Count; i++)
            {
                // Each child element and its point attribute share the name RotatePoint; the angle
                // goes in a separate RotateAngle attribute.
                XmlElement m = mXmlDoc.CreateElement("RotatePoint");
                mAtt = mXmlDoc.CreateAttribute("RotatePoint");
                // Point is stored as "X,Y" with "." for decimals in every culture, for example
                // "12.5,40".
                mAtt.Value = paintsetting.RotatePoints[i].X.ToString(CultureInfo.InvariantCulture)+"," +paintsetting.RotatePoints [i].Y.ToString (CultureInfo.InvariantCulture);
                m.Attributes.Append(mAtt);
                mAtt = mXmlDoc.CreateAttribute("RotateAngle");
                // The angle uses the default culture ToString, not the invariant format used for
                // the point.
                mAtt.Value = paintsetting.Angles[i].ToString();
                m.Attributes.Append(mAtt);
                // Each RotatePoint child is appended inside the root element, after all root
                // attributes.
                mRoot.AppendChild (m);
            }

            // The root must be appended before InsertBefore, because InsertBefore needs its
            // reference node to already be a child of the document.
            mXmlDoc.AppendChild(mRoot);    
            //将根节点添加到文档中                  
            mXmlDoc.InsertBefore(mXmlDec, mRoot);    
            //将声明对象插入到根节点之前          
            MemoryStream stream = new MemoryStream();
            // Save writes the document into the stream and leaves Position at its end, so a caller
            // must rewind to 0 before reading it back.
            mXmlDoc.Save(stream);  
            //将XML文档保存到流中  
            return stream;
        }
    }
}
