/*
 * Packs several data objects into one project file and unpacks them again. Save asks the saver at
 * each index of Savers to serialize the data item at the same index and lays the results out
 * behind a directory of FileHeadInfo records. It then GZip-compresses the whole buffer and, when
 * Secret is set, encrypts it; Load undoes these steps in reverse and passes each block to the
 * loader at the same index of Loaders. Savers and Loaders must therefore be listed in the same
 * order, and a file written with a Secret reads back only when Secret decodes it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.IO.Compression;

namespace BeldeMex.IO
{
    /// <summary>
    /// 文件IO操作类
    /// </summary>
    public class ProjectIOOper
    {
        /// <summary>
        /// 版本号
        /// </summary>
        private const byte PROJECT_HEAD = 0x01;

        private Compressor _compressor;
        private Decompressor _decompressor;
        private List<FileSaveOperCon> _savers;
        private List<FileLoadOperCon> _loaders;
        /// <summary>
        /// Optional; when null, the compressed bytes are written and read as they are.
        /// </summary>
        private ISecretEncoding _secret;

        #region 公共属性
        /// <summary>
        /// 添加的保存对象数量
        /// </summary>
        public List<FileSaveOperCon> Savers
        {
            get { return _savers; }
            set { _savers = value; }
        }
        /// <summary>
        /// 添加的读取对象数量
        /// </summary>
        public List<FileLoadOperCon> Loaders
        {
            get { return _loaders; }
            set { _loaders = value; }
        }
        /// <summary>
        /// 加解密器
        /// </summary>
        public ISecretEncoding Secret
        {
            get { return _secret; }
            set { _secret = value; }
        }
        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        public ProjectIOOper()
        {
            _savers = new List<FileSaveOperCon>();
            _loaders = new List<FileLoadOperCon>();
            _compressor = new Compressor();
            _decompressor = new Decompressor();
        }
        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="data">数据容器</param>
        /// <param name="filename">文件名</param>
        public void Save(DataContainer data, string filename)
        {
            if (data.Data == null)
            {
                throw new SaversOrLoadersNumException();
            }
            // One saver per item: the counts must match exactly, or SaversOrLoadersNumException is
            // thrown before anything is written.
            if (_savers.Count != data.Data.Count)
            {
                throw new SaversOrLoadersNumException();
            }
            MemoryStream ms = new MemoryStream();

            List<Stream> outputs = new List<Stream>();
            string lengthString = "";
            for (int i = 0; i < data.Data.Count; i++)
            {
                Stream output = _savers[i].Saver.Save(data.Data[i]);
                // Each saver's Head is overwritten with this item's stream length, the name of the
                // item's runtime type and the block type 'f'; Position gets its real value only
                // once all header sizes are known.
                _savers[i].Head.Length = output.Length;
                _savers[i].Head.Position = 0;
                _savers[i].Head.Name = data.Data[i].GetType().Name;
                _savers[i].Head.Type = 'f';
                // lengthString collects the byte size of each entry header and becomes the name of
                // the directory header, so Load can find where each entry header ends.
                lengthString += _savers[i].Head.GetByteLength() + ",";
                outputs.Add(output);
            }
            if (lengthString != "")
            {
                lengthString = lengthString.Substring(0, lengthString.Length - 1);
            }
            FileHeadInfo headInfo = new FileHeadInfo();
            headInfo.Name = lengthString;
            headInfo.Type = 'd';
            // length sums the directory header and every entry header, giving the offset, counted
            // from after the two leading bytes, at which the first data block starts.
            int length = headInfo.GetByteLength();
            for (int i = 0; i < _savers.Count; i++)
            {
                length += _savers[i].Head.GetByteLength();
            }
            long fileLength = 0;
            for (int i = 0; i < _savers.Count; i++)
            {
                // Blocks follow each other in saver order. Example: two entry headers of 23 bytes
                // give lengthString "23,23", a 23-byte directory header and length 69, so block 0
                // starts at 69 and block 1 at 69 plus block 0's length.
                _savers[i].Head.Position = length + fileLength;
                fileLength += _savers[i].Head.Length;
            }

            // The directory's Length covers only the entry headers, and its Position is its own
            // size, which is where those headers start.
            headInfo.Length = length - headInfo.GetByteLength();
            headInfo.Position = headInfo.GetByteLength();
            // File layout before compression: version byte, directory header size, directory
            // header, entry headers, data blocks.
            ms.WriteByte(PROJECT_HEAD);
            // Convert.ToByte throws OverflowException if the directory header exceeds 255 bytes,
            // which caps how many items one file can describe.
            ms.WriteByte(Convert.ToByte(headInfo.GetByteLength()));
            ms.Write(headInfo.ToByteArray(), 0, headInfo.GetByteLength());

            for (int i = 0; i < _savers.Count; i++)
            {
                ms.Write(_savers[i].Head.ToByteArray(), 0, _savers[i].Head.GetByteLength());
            }

            for (int i = 0; i < outputs.Count; i++)
            {
                byte[] values = new byte[Convert.ToInt32(outputs[i].Length)];
                outputs[i].Position = 0;
                outputs[i].Read(values, 0, Convert.ToInt32(outputs[i].Length));
                ms.Write(values, 0, values.Length);
            }

            Stream output2 = new MemoryStream();
            _compressor.CompressFile(ms, output2);

            output2.Position = 0;
            byte[] bb = new byte[output2.Length];
            output2.Read(bb, 0, bb.Length);
            // Encoding appends its tail mark at output2's current position, which the read above
            // has left at the end.
            if (_secret != null)
            {
                output2 = _secret.Encoding(output2);
            }

            // The old file is deleted because File.OpenWrite does not truncate, so a shorter new
            // file would otherwise keep stale trailing bytes.
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
            FileStream fs = File.OpenWrite(filename);
            byte[] values2 = new byte[output2.Length];
            output2.Position = 0;
            output2.Read(values2, 0, values2.Length);
            fs.Write(values2, 0, values2.Length);
            fs.Flush();

            for (int i = 0; i < outputs.Count; i++)
            {
                outputs[i].Close();
                outputs[i].Dispose();
            }
            ms.Close();
            ms.Dispose();
            output2.Dispose();
            fs.Close();
            fs.Dispose();
        }
        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="filename">文件名</param>
        /// <returns>数据容器</returns>
        public DataContainer Load(string filename)
        {
            DataContainer container = DataContainer.Create();
            if (!File.Exists(filename))
            {
                throw new FileNotFoundException(filename + "没有找到！");
            }
            FileStream fs = File.OpenRead(filename);
            fs.Position = 0;
            byte[] values = new byte[fs.Length];
            fs.Read(values, 0, values.Length);
            fs.Close();
            fs.Dispose();
            // The whole file is held in memory, and the stream from decryption, when Secret is
            // set, is rewound by the decompressor.
            Stream inputsSecret = new MemoryStream(values);
            if (_secret != null)
            {
                inputsSecret = _secret.Decoding(inputsSecret);
            }
            MemoryStream outputs = new MemoryStream();
            _decompressor.DecompressFile(inputsSecret, outputs);
            inputsSecret.Close();
            inputsSecret.Dispose();

            outputs.Position = 0;
            // Each check below disposes the buffer and throws FileTypeNotRightException for data
            // that does not match the layout Save writes.
            if (outputs.Length < 2)
            {
                outputs.Close();
                outputs.Dispose();
                throw new FileTypeNotRightException();
            }
            byte head = Convert.ToByte(outputs.ReadByte());
            if (head != PROJECT_HEAD)
            {
                outputs.Close();
                outputs.Dispose();
                throw new FileTypeNotRightException();
            }
            byte length = Convert.ToByte(outputs.ReadByte());

            // rest holds everything after the version and size bytes, and every Position stored in
            // the headers is an offset into it.
            byte[] rest = new byte[outputs.Length - 2];
            outputs.Read(rest, 0, rest.Length);
            // A header is at least 18 bytes (Position, Length, Type), and the declared size must
            // also fit in the data.
            if (length < 18 || length > rest.Length)
            {
                outputs.Close();
                outputs.Dispose();
                throw new FileTypeNotRightException();
            }
            byte[] infoByte = new byte[length];
            for (int i = 0; i < infoByte.Length; i++)
            {
                infoByte[i] = rest[i];
            }
            FileHeadInfo info = new FileHeadInfo();
            info.FromByteArray(infoByte);
            // Re-encoding the name must give back the declared size, which rejects name bytes that
            // do not round-trip as UTF-8.
            if (info.GetByteLength() != length)
            {
                outputs.Close();
                outputs.Dispose();
                throw new FileTypeNotRightException();
            }
            // The directory's name lists the entry header sizes, e.g. "23,23", and pos tracks how
            // far into the entry headers the loop has read.
            string[] lengths = info.Name.Split(',');
            int pos = 0;
            for (int i = 0; i < lengths.Length; i++)
            {
                int headLength = Convert.ToInt32(lengths[i]);
                // The cast to long keeps the sum from wrapping before it is compared with the
                // buffer size.
                if (headLength < 18 || (long)info.GetByteLength() + pos + headLength > rest.Length)
                {
                    outputs.Close();
                    outputs.Dispose();
                    throw new FileTypeNotRightException();
                }
                byte[] headByte = new byte[headLength];
                for (int j = 0; j < headByte.Length; j++)
                {
                    headByte[j] = rest[info.GetByteLength() + pos + j];
                }
                FileHeadInfo head2 = new FileHeadInfo();
                head2.FromByteArray(headByte);
                // Position and Length come from the file, so both are checked against rest before
                // the block is copied; Length is compared with the room left after Position so the
                // sum cannot overflow.
                if (head2.Position < 0 || head2.Length < 0 || head2.Position > rest.Length || head2.Length > rest.Length - head2.Position)
                {
                    outputs.Close();
                    outputs.Dispose();
                    throw new FileTypeNotRightException();
                }

                byte[] valuesInfo = new byte[head2.Length];
                for (int j = 0; j < valuesInfo.Length; j++)
                {
                    valuesInfo[j] = rest[head2.Position + j];
                }
                // More blocks than loaders throws SaversOrLoadersNumException, while loaders
                // beyond the block count are left unused.
                if (_loaders.Count <= i)
                {
                    outputs.Close();
                    outputs.Dispose();
                    throw new SaversOrLoadersNumException();
                }
                MemoryStream input = new MemoryStream(valuesInfo);
                // Items are added in block order, so Data[i] pairs with the saver at index i when
                // the file was saved.
                container.Data.Add(_loaders[i].Loader.Load(input));
                pos += Convert.ToInt32(lengths[i]);
                input.Close();
                input.Dispose();
            }
            outputs.Close();
            outputs.Dispose();
            return container;
        }
    }
}
