/*
 * Defines the records ProjectIOOper uses to lay out a project file. FileHeadInfo describes one
 * block by its start, byte length, a type character and a name, and converts itself to and from
 * bytes. FileSaveOperCon and FileLoadOperCon pair such a record with the saver or loader for one
 * data item, and DataContainer holds the items in the order those savers and loaders are listed.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BeldeMex.IO
{
    #region 数据描述结构
    /// <summary>
    /// 文件数据的描述，建议在首位字节写入描述信息的长度
    /// </summary>
    public struct FileHeadInfo
    {
        /// <summary>
        /// 文件数据开始的位置
        /// </summary>
        public long Position;
        /// <summary>
        /// 文件大小
        /// </summary>
        public long Length;
        /// <summary>
        /// 文件类型
        /// </summary>
        public char Type;
        /// <summary>
        /// 文件名字，是文件的类型名字
        /// </summary>
        public string Name;

        internal int GetByteLength()
        {
            // Eight bytes each for Position and Length, two for the char Type, then the UTF-8
            // bytes of Name; e.g. Name "SizeF" gives 18 + 5 = 23. Name must be set, since a null
            // string makes GetBytes throw.
            return 8 + 8 + 2 + Encoding.UTF8.GetBytes(Name).Length;
        }

        /// <summary>
        ///  以Little endian序转化结构描述为字节数组
        /// </summary>
        /// <returns></returns>
        internal byte[] ToByteArray()
        {
            byte[] data = new byte[GetByteLength()];

            // BitConverter writes in the machine's own byte order, and FromByteArray reads back
            // with the same class.
            byte[] values= BitConverter.GetBytes(this.Position);
            data[0] = values[0];
            data[1] = values[1];
            data[2] = values[2];
            data[3] = values[3];
            data[4] = values[4];
            data[5] = values[5];
            data[6] = values[6];
            data[7] = values[7];
            values = BitConverter.GetBytes(this.Length);
            data[8] = values[0];
            data[9] = values[1];
            data[10] = values[2];
            data[11] = values[3];
            data[12] = values[4];
            data[13] = values[5];
            data[14] = values[6];
            data[15] = values[7];
            values = BitConverter.GetBytes(this.Type);
            data[16] = values[0];
            data[17] = values[1];
            values = Encoding.UTF8.GetBytes(this.Name);
            for (int i = 0; i < values.Length; i++)
            {
                data[18 + i] = values[i];
            }
            return data;
        }
        /// <summary>
        /// 从字节数组根据Little endian序转化为对象
        /// </summary>
        /// <param name="data"></param>
        internal void FromByteArray(byte[] data)
        {
            Position = BitConverter.ToInt64(data, 0);
            Length = BitConverter.ToInt64(data, 8);
            Type = BitConverter.ToChar(data, 16);
            // Everything after byte 18 is taken as the name, so the array must hold exactly one
            // record.
            Name = Encoding.UTF8.GetString(data, 18, data.Length- 18);
        }
    }
    #endregion

    #region 存储/读取操作用
    /// <summary>
    /// 文件保存信息及描述信息
    /// </summary>
    public class FileSaveOperCon
    {
        public IDataSave Saver;
        public FileHeadInfo Head;
    }
    /// <summary>
    /// 文件加载信息及文件描述信息
    /// </summary>
    public class FileLoadOperCon
    {
        public IDataLoad Loader;
        public FileHeadInfo Head;
    }
    #endregion

    #region 文件数据容器
    /// <summary>
    /// 文件存储的数据容器
    /// </summary>
    public class DataContainer
    {
        public List<object> Data;
        /// <summary>
        /// A DataContainer made with new has a null Data list, which ProjectIOOper.Save rejects;
        /// Create supplies an empty list.
        /// </summary>
        public static DataContainer Create()
        {
            DataContainer container = new DataContainer();
            container.Data = new List<object>();
            return container;
        }
    }
    #endregion
}
