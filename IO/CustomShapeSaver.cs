/*
 * Turns a GraphicsPath array into the XML that CustomShapeLoader reads back: a Paths root with one
 * Path element per array entry, in array order, carrying the path's points and point types as
 * text. Save checks the argument type, builds the document and returns it in a MemoryStream whose
 * position is left at the end, so a caller must rewind before reading. ProjectIOOper takes its
 * Length and rewinds it.
 */
using System.Text;
using System.Globalization;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace BeldeMex.IO
{
    /// <summary>
    /// 自定义图形保存
    /// </summary>
    public class CustomShapeSaver: IDataSave
    {
        #region IDataSave Member

        public Stream Save(object data)
        {
            // Anything other than a GraphicsPath array, null included, is rejected with
            // DataTypeException.
            if (!(data is GraphicsPath[]))
            {
                throw new DataTypeException();
            }
            GraphicsPath[] paths = data as GraphicsPath[];

            XmlDocument doc = new XmlDocument();
            //创建类型声明节点
            XmlNode node = doc.CreateXmlDeclaration("1.0", "utf-8", null);
            //创建根节点
            XmlElement root = doc.CreateElement("Paths");
            XmlElement path;
            XmlAttribute pointsAtt, typesAtt;
            for (int i = 0; i < paths.Length; i++)
            {
                path = doc.CreateElement("Path");
                pointsAtt = doc.CreateAttribute("Points");
                pointsAtt.InnerText = PointArrayToString(paths[i].PathPoints);
                path.Attributes.Append(pointsAtt);
                typesAtt = doc.CreateAttribute("Types");
                typesAtt.InnerText = ByteArrayToString(paths[i].PathTypes);
                path.Attributes.Append(typesAtt);
                root.AppendChild(path);
            }
            
            //将根节点添加到文档中
            doc.AppendChild(root);
            doc.InsertBefore(node,root);

            MemoryStream ms = new MemoryStream();
            doc.Save(ms);
            return ms;
        }

        private string PointArrayToString(PointF[] points)
        {
            string value = "";
            if (points == null)
            {
                return "";
            }
            for (int i = 0; i < points.Length; i++)
            {
                value += points[i].X.ToString(CultureInfo.InvariantCulture) + "," + points[i].Y.ToString(CultureInfo.InvariantCulture) + "@";
            }
            if (value != "")
            {
                value = value.Substring(0, value.Length - 1);
            }
            return value;
        }

        private string ByteArrayToString(byte[] data)
        {
            if (data == null)
            {
                return "";
            }
            StringBuilder builder = new StringBuilder(data.Length / 10);
            for(int i=0;i<data.Length;i++)
            {
                // Type bytes are written as decimal numbers, e.g. {0,1,1} becomes "0,1,1" once the
                // last comma is cut.
                builder.Append(data[i] + ",");
            }
            string value = builder.ToString();

            if (value != "")
            {
                value = value.Substring(0, value.Length - 1);
            }
            return value;
        }
        #endregion
    }
}
