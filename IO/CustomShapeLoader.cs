/*
 * Rebuilds an array of GraphicsPath objects from XML whose root holds Path elements, each with a
 * Points attribute of x,y pairs joined by '@' and a Types attribute of comma-separated bytes, the
 * form CustomShapeSaver writes. Load walks the Path nodes in document order and checks each
 * attribute with ContainAttInElement before reading it. It then hands the trimmed text to the two
 * parse helpers, whose null result for an empty string selects an empty path.
 */
using System.IO;
using System.Globalization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace BeldeMex.IO
{
    public class CustomShapeLoader: IDataLoad
    {
        #region IDataLoad Member

        public object Load(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs or entities named in the document are not fetched
            // while loading.
            doc.XmlResolver = null;
            doc.Load(stream);
            XmlNodeList pathNodes = doc.SelectNodes("Paths/Path");
            GraphicsPath[] paths = new GraphicsPath[pathNodes.Count];
            for(int i=0;i<pathNodes.Count;i++)
            {
                PointF[] points = null;
                byte[] types = null;
                if (ContainAttInElement(pathNodes[i], "Points"))
                {
                    points = StringToPointFArray(pathNodes[i].Attributes["Points"].InnerText.Trim());
                }
                if (ContainAttInElement(pathNodes[i], "Types"))
                {
                    types = StringToByteArray(pathNodes[i].Attributes["Types"].InnerText.Trim());
                }
                // An empty path is saved with empty Points and Types, and comes back empty.
                paths[i] = points == null ? new GraphicsPath() : new GraphicsPath(points, types);
            }
            return paths;
        }

        private PointF[] StringToPointFArray(string value)
        {
            if (value == "")
            {
                return null;
            }
            string[] pointTexts = value.Split('@');
            PointF[] points = new PointF[pointTexts.Length];
            for (int i = 0; i < pointTexts.Length; i++)
            {
                string[] xy = pointTexts[i].Split(',');
                points[i].X = float.Parse(xy[0], CultureInfo.InvariantCulture);
                points[i].Y = float.Parse(xy[1], CultureInfo.InvariantCulture);
            }
            return points;
        }

        private byte[] StringToByteArray(string value)
        {
            if (value == "")
            {
                return null;
            }
            string[] types = value.Split(',');
            byte[] typeList = new byte[types.Length];
            for (int i = 0; i < types.Length; i++)
            {
                typeList[i] = System.Convert.ToByte(types[i]);
            }
            return typeList;
        }

        /// <summary>
        /// Matches by exact, case-sensitive name, so the caller can tell an absent attribute from
        /// an empty one before indexing Attributes.
        /// </summary>
        private bool ContainAttInElement(XmlNode node, string AttName)
        {
            for (int i = 0; i < node.Attributes.Count; i++)
            {
                if (node.Attributes[i].Name == AttName)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
