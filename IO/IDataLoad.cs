using System.IO;

namespace BeldeMex.IO
{
    /// <summary>
    /// 要使用不同的文件格式或数据存储方式，实现该接口即可
    /// </summary>
    public interface IDataLoad
    {
        /// <summary>
        /// 从一个流中载入容器的数据。
        /// </summary>
        /// <param name="stream">容器数据的二进制流.</param>
        /// <returns>从流中载入容器的数据</returns>
        object Load(Stream stream);
    }
}
