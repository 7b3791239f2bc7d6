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
            doc.XmlResolver = null;
            doc.Load(stream);
            XmlNodeList pathss = doc.SelectNodes("Paths/Path");
            GraphicsPath[] paths = new GraphicsPath[pathss.Count];
            for(int i=0;i<pathss.Count;i++)
            {
                PointF[] points = null;
                byte[] types = null;
                if (ContainAttInElement(pathss[i], "Points"))
                {
                    points = StringToPointFArray(pathss[i].Attributes["Points"].InnerText.Trim());
                }
                if (ContainAttInElement(pathss[i], "Types"))
                {
                    types = StringToByteArray(pathss[i].Attributes["Types"].InnerText.Trim());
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
            string[] pointss = value.Split('@');
            PointF[] points = new PointF[pointss.Length];
            for (int i = 0; i < pointss.Length; i++)
            {
                string[] xy = pointss[i].Split(',');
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
