/*
 * Writes a SizeF as a single Size element with Width and Height attributes and returns the XML in
 * a MemoryStream left positioned at its end.
 */
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace BeldeMex.IO
{
    /// <summary>
    /// 自定义图形大小保存
    /// </summary>
    public class CustomShapeSizeSaver : IDataSave
    {
        #region IDataSave Member

        public Stream Save(object data)
        {
            // A boxed SizeF is required; any other object, or null, raises DataTypeException.
            if (!(data is SizeF))
            {
                throw new DataTypeException();
            }
            SizeF size = (SizeF)data;

            XmlDocument doc = new XmlDocument();
            //创建类型声明节点
            XmlNode node = doc.CreateXmlDeclaration("1.0", "utf-8", null);
            //创建根节点
            XmlElement root = doc.CreateElement("Size");
            XmlAttribute width = doc.CreateAttribute("Width");
            // ToString uses the current culture, matching the loader's float.Parse.
            width.InnerText = size.Width.ToString();
            root.Attributes.Append(width);
            XmlAttribute height = doc.CreateAttribute("Height");
            height.InnerText = size.Height.ToString();
            root.Attributes.Append(height);
            //将根节点添加到文档中
            doc.AppendChild(root);
            doc.InsertBefore(node, root);

            MemoryStream ms = new MemoryStream();
            doc.Save(ms);
            return ms;
        }
        #endregion
    }
}
