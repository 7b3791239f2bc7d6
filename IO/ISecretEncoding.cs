using System.IO;

namespace BeldeMex.IO
{
    /// <summary>
    /// 当需要程序在使用文件时更安全些.
    /// </summary>
    public interface ISecretEncoding
    {
        /// <summary>
        /// 对数据进行加密.
        /// </summary>
        /// <param name="stream">原始文件数据二进制流</param>
        /// <returns>加密过的数据二进制流</returns>
        Stream Encoding(Stream stream);

        /// <summary>
        /// 对数据进行解密.
        /// </summary>
        /// <param name="stream">加密过的数据二进制流</param>
        /// <returns>原始文件数据二进制流</returns>
        Stream Decoding(Stream stream);
    }
}
