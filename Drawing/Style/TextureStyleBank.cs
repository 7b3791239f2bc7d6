/*
 * Resolves texture keys to image files under StartUpPath and loads them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
namespace BeldeMex.Drawing.Style
{
    public static class TextureStyleBank
    {
        /// <summary>
        /// Base folder joined to each stored file name.
        /// </summary>
        public static string StartUpPath = "";
        private static Dictionary<string, string> _CustomTexture = new Dictionary<string, string>();

        public static Dictionary<string, string> CustomTexture
        {
            get { return TextureStyleBank._CustomTexture; }
            set { TextureStyleBank._CustomTexture = value; }
        }

        /// <summary>
        /// Returns null when the key is unknown, the file is missing or loading fails. Each call
        /// loads a new Image, which the caller must dispose.
        /// </summary>
        public static Image GetImage(string key)
        {
            if (!_CustomTexture.ContainsKey(key))
            {
                return null;
            }
            if (!File.Exists(Path.Combine(StartUpPath, _CustomTexture[key])))
            {
                return null;
            }
            try
            {
                Image i = Image.FromFile(Path.Combine(StartUpPath, _CustomTexture[key]));
                return i;
            }
            catch
            {
                return null;
            }
        }


    }
}
