/*
 * Reads a SizeF from XML whose Size root carries Width and Height attributes, as
 * CustomShapeSizeSaver writes it; an absent attribute leaves that dimension at zero.
 */
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace BeldeMex.IO
{
    /// <summary>
    /// 自定义图形大小加载器
    /// </summary>
    public class CustomShapeSizeLoader : IDataLoad
    {
        #region IDataLoad Member

        public object Load(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(stream);
            SizeF size = SizeF.Empty;
            if (ContainAttInElement(doc["Size"], "Width"))
            {
                // Parsed with the current culture, the same one the saver formats with, so the
                // decimal mark must match between the writing and the reading machine.
                size.Width = float.Parse(doc["Size"].Attributes["Width"].InnerText);
            }
            if (ContainAttInElement(doc["Size"], "Height"))
            {
                size.Height = float.Parse(doc["Size"].Attributes["Height"].InnerText);
            }
            return size;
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
