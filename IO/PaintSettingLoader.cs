/*
 * Reads one XML document from a stream and returns a new PaintSetting filled from the attributes
 * of its PaintSetting root element, plus one angle and one point for each RotatePoint element.
 * Load looks up the root by name for every setting and asks ContainAttInElement whether the
 * attribute is present before converting its text, so each setting is independent of the others.
 * Numbers are parsed as decimal, int or float, colours as four bytes, enums by member name, and
 * strings are trimmed. Any conversion failure propagates out of Load, so no partially filled
 * object is ever returned.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using BeldeMex.Model;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace BeldeMex.IO
{
    /// <summary>
    /// Rebuilds a PaintSetting from XML written by PaintSettingSaver. Attributes that are absent
    /// keep the defaults of a new PaintSetting, so files missing newer fields still load.
    /// </summary>
    public class PaintSettingLoader:IDataLoad 
    {
        /// <summary>
        /// The result is typed as object, so callers cast it to PaintSetting. Reading starts at the
        /// stream's current position, so a stream that was just written must be rewound first.
        /// </summary>
        public object Load(Stream stream)
        {
            XmlDocument mXml = new XmlDocument();
            // Malformed XML throws here; a document with no PaintSetting root makes the attribute
            // checks below throw because the node is null.
            mXml.Load(stream);
            PaintSetting paintsetting = new PaintSetting();
            // mXml["PaintSetting"] returns the first child element of the document with that name,
            // and it is looked up again for every setting below.
            if (ContainAttInElement(mXml["PaintSetting"], "Width"))
            {
                // Values go through decimal before float; parsing is culture-sensitive, just as on
                // the saving side.
                paintsetting.Width = (float)Convert.ToDecimal(mXml["PaintSetting"].Attributes["Width"].InnerText);
            }
            if (ContainAttInElement(mXml["PaintSetting"], "Height"))
            {
                paintsetting.Height = (float)Convert.ToDecimal(mXml["PaintSetting"].Attributes["Height"].InnerText);
            }
            if (ContainAttInElement(mXml["PaintSetting"], "NowWidth"))
            {
                paintsetting.NowWidth = (float)Convert.ToDecimal(mXml["PaintSetting"].Attributes["NowWidth"].InnerText);
            }
            if (ContainAttInElement(mXml["PaintSetting"], "NowHeight"))
            {
                paintsetting.NowHeight = (float)Convert.ToDecimal(mXml["PaintSetting"].Attributes["NowHeight"].InnerText);
            }
            if (ContainAttInElement(mXml["PaintSetting"], "Scale"))
            {
                // For example Scale="1.5" becomes 1.5m and then 1.5f. Convert.ToDecimal parses
                // with number rules that do not allow an exponent, so text such as 1E-05 throws
                // FormatException here and in the other decimal reads.
                paintsetting.Scale = (float)Convert.ToDecimal(mXml["PaintSetting"].Attributes["Scale"].InnerText);
            }
            if (ContainAttInElement(mXml["PaintSetting"], "DpiX"))
            {
                paintsetting.DpiX = (float)Convert.ToDecimal(mXml["PaintSetting"].Attributes["DpiX"].InnerText);
            }
            if (ContainAttInElement(mXml["PaintSetting"], "DpiY"))
            {
                paintsetting.DpiY = (float)Convert.ToDecimal(mXml["PaintSetting"].Attributes["DpiY"].InnerText);
            }
            if (ContainAttInElement(mXml["PaintSetting"], "BackColor"))
            {
                // A colour whose text does not split into exactly four parts is skipped and the
                // default is kept, but a part that is not a 0–255 number throws.
                string[] argb = mXml["PaintSetting"].Attributes["BackColor"].InnerText.Split(',');
                // For example "255,0,128,255" gives alpha 255, red 0, green 128, blue 255, while
                // "0,128,255" has three parts and leaves BackColor unchanged; a part such as 256
                // throws OverflowException.
                if (argb.Length == 4)
                {
                    paintsetting.BackColor = Color.FromArgb(Byte.Parse(argb[0]), 
                        Byte.Parse(argb[1]), 
                        Byte.Parse(argb[2]), 
                        Byte.Parse(argb[3]));
                }
            }
            if (ContainAttInElement(mXml["PaintSetting"], "Unit"))
            {
                // Enum.Parse is case-sensitive here, and an unknown name throws instead of falling
                // back to a default.
                paintsetting.Unit = (GraphicsUnit)Enum.Parse(typeof(GraphicsUnit), mXml["PaintSetting"].Attributes["Unit"].InnerText);
            }
            // Trimming means leading or trailing spaces saved in ProjectName or ProjectPath do not
            // survive a reload.
            if (ContainAttInElement(mXml["PaintSetting"], "ProjectName"))
            {
                paintsetting.ProjectName = mXml["PaintSetting"].Attributes["ProjectName"].InnerText.Trim ();
            }
            if (ContainAttInElement(mXml["PaintSetting"], "ProjectPath"))
            {
                paintsetting.ProjectPath = mXml["PaintSetting"].Attributes["ProjectPath"].InnerText.Trim();
            }
            if (ContainAttInElement(mXml["PaintSetting"], "AssistantLineInterval"))
            {
                // Convert.ToInt32 accepts only whole numbers here: text such as "10.5" throws
                // FormatException, and a value beyond the int range throws OverflowException.
                paintsetting.AssistantLineInterval = Convert.ToInt32 (mXml["PaintSetting"].Attributes["AssistantLineInterval"].InnerText.Trim());
            }
            if (ContainAttInElement(mXml["PaintSetting"], "AssistantLineType"))
            {
                // AssistantLineType, StaffGuagePrecisionType, ScaleSelectType and StencilPlate are
                // kept as free text, and nothing here checks them against a fixed set of values.
                paintsetting.AssistantLineType = mXml["PaintSetting"].Attributes["AssistantLineType"].InnerText.Trim();
            }
            if (ContainAttInElement(mXml["PaintSetting"], "AssistantLineStartInterval"))
            {
                paintsetting.AssistantLineStartInterval = Convert.ToInt32(mXml["PaintSetting"].Attributes["AssistantLineStartInterval"].InnerText.Trim());
            }
            if (ContainAttInElement(mXml["PaintSetting"], "AssistantLineWidth"))
            {
                paintsetting.AssistantLineWidth = (float)Convert.ToDecimal(mXml["PaintSetting"].Attributes["AssistantLineWidth"].InnerText);
            }
            if (ContainAttInElement(mXml["PaintSetting"], "AssistantLineColor"))
            {
                string[] argb = mXml["PaintSetting"].Attributes["AssistantLineColor"].InnerText.Trim().Split(',');
                if (argb.Length == 4)
                {
                    paintsetting.AssistantLineColor = Color.FromArgb(Byte.Parse(argb[0]), 
                        Byte.Parse(argb[1]), 
                        Byte.Parse(argb[2]), 
                        Byte.Parse(argb[3]));
                }
            }
            if (ContainAttInElement(mXml["PaintSetting"], "StaffGuageBackColor"))
            {
                string[] argb = mXml["PaintSetting"].Attributes["StaffGuageBackColor"].InnerText.Trim().Split(',');
                if (argb.Length == 4)
                {
                    paintsetting.StaffGuageBackColor = Color.FromArgb(Byte.Parse(argb[0]), 
                        Byte.Parse(argb[1]), 
                        Byte.Parse(argb[2]), 
                        Byte.Parse(argb[3]));
                }
            }
            if (ContainAttInElement(mXml["PaintSetting"], "StaffGuageFontColor"))
            {
                string[] argb = mXml["PaintSetting"].Attributes["StaffGuageFontColor"].InnerText.Trim().Split(',');
                if (argb.Length == 4)
                {
                    paintsetting.StaffGuageFontColor = Color.FromArgb(Byte.Parse(argb[0]),
                        Byte.Parse(argb[1]),
                        Byte.Parse(argb[2]),
                        Byte.Parse(argb[3]));
                }
            }
            if (ContainAttInElement(mXml["PaintSetting"], "StaffGuagePointColor"))
            {
                string[] argb = mXml["PaintSetting"].Attributes["StaffGuagePointColor"].InnerText.Trim().Split(',');
                if (argb.Length == 4)
                {
                    paintsetting.StaffGuagePointColor = Color.FromArgb(Byte.Parse(argb[0]),
                        Byte.Parse(argb[1]),
                        Byte.Parse(argb[2]),
                        Byte.Parse(argb[3]));
                }
            }
            if (ContainAttInElement(mXml["PaintSetting"], "StaffGuageScaleColor"))
            {
                string[] argb = mXml["PaintSetting"].Attributes["StaffGuageScaleColor"].InnerText.Trim().Split(',');
                if (argb.Length == 4)
                {
                    paintsetting.StaffGuageScaleColor = Color.FromArgb(Byte.Parse(argb[0]),
                        Byte.Parse(argb[1]),
                        Byte.Parse(argb[2]),
                        Byte.Parse(argb[3]));
                }
            }
            if (ContainAttInElement(mXml["PaintSetting"], "StaffGuagePrecisionType"))
            {
                paintsetting.StaffGuagePrecisionType =mXml["PaintSetting"].Attributes["StaffGuagePrecisionType"].InnerText.Trim();
            }
            if (ContainAttInElement(mXml["PaintSetting"], "StaffGuageIntervalBetween"))
            {
                paintsetting.StaffGuageIntervalBetween =Convert.ToInt32 (mXml["PaintSetting"].Attributes["StaffGuageIntervalBetween"].InnerText.Trim());
            }
            if (ContainAttInElement(mXml["PaintSetting"], "StaffGuagePointWidth"))
            {
                // StaffGuagePointWidth and SelectPenWidth are parsed straight to float with the
                // current culture rather than through decimal, so exponent text such as 1E-05 is
                // accepted for these two.
                paintsetting.StaffGuagePointWidth =float.Parse (mXml["PaintSetting"].Attributes["StaffGuagePointWidth"].InnerText.Trim());
            }
            if (ContainAttInElement(mXml["PaintSetting"], "SelectPenWidth"))
            {
                paintsetting.SelectPenWidth = float.Parse(mXml["PaintSetting"].Attributes["SelectPenWidth"].InnerText.Trim());
            }

            if (ContainAttInElement(mXml["PaintSetting"], "ScaleSelectType"))
            {
                paintsetting.ScaleSelectType = mXml["PaintSetting"].Attributes["ScaleSelectType"].InnerText.Trim();
            }
            if (ContainAttInElement(mXml["PaintSetting"], "StencilPlate"))
            {
                paintsetting.StencilPlate =mXml["PaintSetting"].Attributes["StencilPlate"].InnerText.Trim();
            }

            if (ContainAttInElement(mXml["PaintSetting"], "Composite"))
            {
                // Composite, Smooth and TextRender are read by member name, for example
                // "AntiAlias" for SmoothingMode; Enum.Parse also accepts a numeric string such as
                // "4", even one that names no member.
                paintsetting.Composite = (CompositingQuality)Enum.Parse(typeof(CompositingQuality), 
                    mXml["PaintSetting"].Attributes["Composite"].InnerText.Trim());
            }
            if (ContainAttInElement(mXml["PaintSetting"], "Smooth"))
            {
                paintsetting.Smooth = (SmoothingMode)Enum.Parse(typeof(SmoothingMode),
                    mXml["PaintSetting"].Attributes["Smooth"].InnerText.Trim());
            }
            if (ContainAttInElement(mXml["PaintSetting"], "TextRender"))
            {
                paintsetting.TextRender = (TextRenderingHint)Enum.Parse(typeof(TextRenderingHint), 
                    mXml["PaintSetting"].Attributes["TextRender"].InnerText.Trim());
            }

            // "//RotatePoint" matches RotatePoint elements at any depth. Each element must carry
            // both attributes, or the indexer returns null and the read throws.
            XmlNodeList nodes = mXml.SelectNodes ("//RotatePoint");
            // Each RotatePoint element adds one angle and one point, in document order; a file
            // with none leaves both lists as the new PaintSetting created them.
            for (int i = 0; i < nodes.Count; i++)
            {
                // The angle is parsed with the current culture while the point below uses the
                // invariant culture, which matches how the saver writes each of them.
                float angle = (float)Convert.ToDecimal(nodes[i].Attributes["RotateAngle"].InnerText);

                // Only the first two comma-separated parts are used, and a value with fewer than
                // two parts throws IndexOutOfRangeException. For example "3.25,-8" yields X 3.25
                // and Y -8.
                string[] xy = nodes[i].Attributes["RotatePoint"].InnerText.Split(',');
                PointF rotatepoint = new PointF((float)Convert.ToDecimal(xy[0], CultureInfo.InvariantCulture), (float)Convert.ToDecimal(xy[1], CultureInfo.InvariantCulture));
                // Angles and RotatePoints are appended together so their indexes stay paired;
                // entries are added to whatever lists the new PaintSetting starts with.
                paintsetting.Angles.Add(angle);
                paintsetting.RotatePoints.Add(rotatepoint);
            }

            // The loader keeps no reference to the returned object or to the parsed document, so
            // the caller owns the result outright.
            return paintsetting;
        }
        /// <summary>
        /// Matches an attribute name exactly and case-sensitively; it throws if the node is null.
        /// </summary>
        private bool ContainAttInElement(XmlNode node, String AttName)
        {
            // Scans the attributes in order and stops at the first match; an element with no
            // attributes returns false. Name is the qualified name, so a prefixed attribute such
            // as p:Width does not match Width.
            for (int i = 0; i < node.Attributes.Count ; i++)
            {
                if (node.Attributes[i].Name == AttName)
                {
                    return true;
                }
            }
            return false;
        }

    }
}
