/*
 * Keeps one process-wide map from texture names to file paths relative to StartUpPath, and loads
 * the image for a name on request.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace BeldeMex.Drawing.Style
{
    /// <summary>
    /// 自定义线型容器
    /// </summary>
    public static class LineStyleBank
    {
        public static Dictionary<string, string> CustomLine
        {
            get { return LineStyleBank._CustomLine; }
            set { LineStyleBank._CustomLine = value; }
        }
        /// <summary>
        /// 存储自定义纹理地址的集合
        /// </summary>
        private static Dictionary<string, string> _CustomLine = new Dictionary<string, string>();

        public static string StartUpPath = "";

        public static Image GetImage(string value)
        {
            // Returns null when the name is unknown, the file is missing or loading throws; each
            // successful call loads a new Image from disk.
            if (_CustomLine.ContainsKey(value) == false) return null;
            if (System.IO.File.Exists(System.IO.Path.Combine(StartUpPath, _CustomLine[value]))==false) return null;
            try
            {
                Image image = Image.FromFile(System.IO.Path.Combine(StartUpPath, _CustomLine[value]));
                return image;
            }
            catch
            {
                return null;
            }
        }
    }
}
