/*
 * Reads and writes one INI file, named through FilePath. Single keys and sections go through the
 * Windows private profile functions from kernel32, and the whole file through text streams in the
 * gb2312 encoding. Every method passes the path anew, so no handle is kept between calls and
 * FilePath may be changed at any time.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace BeldeMex.IO
{
    /// <summary>
    /// Ini文件类
    /// </summary>
    public class IniFile
    {
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);
        [DllImport("kernel32")]
        private static extern bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);

        /// <summary>
        /// 读写文件路径
        /// </summary>
        private string FFileName = "";

        public IniFile()
        {
        }
        /// <summary>
        /// ini文件的路径
        /// </summary>
        public string FilePath
        {
            get { return FFileName; }
            set { FFileName = value; }
        }
        /// <summary>
        /// 读取整数,如果读取失败返回默认值
        /// </summary>
        /// <param name="section">段名</param>
        /// <param name="key">键名</param>
        /// <param name="def">默认值</param>
        /// <returns></returns>
        public int ReadInt(string section, string key, int def)
        {
            // Returns def when the section or key is missing.
            return GetPrivateProfileInt(section, key, def, FFileName);
        }

        /// <summary>
        /// 读取字符串,如果失败则返回默认值
        /// </summary>
        /// <param name="section">段名</param>
        /// <param name="key">键名</param>
        /// <param name="def">默认值</param>
        /// <returns></returns>
        public string ReadString(string section, string key, string def)
        {
            // The 65535-character buffer caps the value; longer text comes back cut to fit.
            StringBuilder sb = new StringBuilder(65535);
            GetPrivateProfileString(section, key, def, sb, 65535, FFileName);
            return sb.ToString();
        }
        /// <summary>
        /// 写入整数
        /// </summary>
        /// <param name="section">段名</param>
        /// <param name="key">键名</param>
        /// <param name="iVal">写入值</param>
        public void WriteInt(string section, string key, int iVal)
        {
            // Stored as decimal text, which ReadInt reads back as a number.
            WritePrivateProfileString(section, key, iVal.ToString(), FFileName);
        }
        /// <summary>
        /// 写入字符串
        /// </summary>
        /// <param name="section">段名</param>
        /// <param name="key">键名</param>
        /// <param name="strVal">写入值</param>
        public void WriteString(string section, string key, string strVal)
        {
            WritePrivateProfileString(section, key, strVal, FFileName);
        }
        /// <summary>
        /// 删除某个键值
        /// </summary>
        /// <param name="section">段名</param>
        /// <param name="key">键名</param>
        public void DelKey(string section, string key)
        {
            // A null value tells WritePrivateProfileString to delete the key instead of writing
            // it.
            WritePrivateProfileString(section, key, null, FFileName);
        }
        /// <summary>
        /// 删除整个段名
        /// </summary>
        /// <param name="section">段名</param>
        public void DelSection(string section)
        {
            // A null key removes the whole section with all its keys.
            WritePrivateProfileString(section, null, null, FFileName);
        }
        public string ReadAll()
        {
            // A missing file reads as an empty string rather than raising.
            if (!File.Exists(FFileName))
                return "";
            // gb2312 is used by both ReadAll and WriteAll, so text written by one reads back
            // unchanged through the other.
            Encoding code = System.Text.Encoding.GetEncoding("gb2312");
            using (StreamReader objReader = new StreamReader(FFileName, code))
            {
                return objReader.ReadToEnd();
            }
        }
        // 此方法使用非静态的。为的是实例一次ini文件就可以写方法
        public bool WriteAll(string cAllString)
        {
            StreamWriter sw = null;
            Encoding code = System.Text.Encoding.GetEncoding("gb2312");
            try
            {
                // append is false, so the file's whole content is replaced, and the file is
                // created if absent.
                sw = new StreamWriter(FFileName, false, code);
                sw.Write(cAllString);
                sw.Flush();
                sw.Close();
            }
            catch (Exception ex)
            {
                // Any exception, such as an unwritable path, is turned into a false result.
                ex.ToString();
                return false;
            }
            return true;
        }
    }
}
