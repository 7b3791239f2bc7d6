using System.IO;

namespace BeldeMex.IO
{
    /// <summary>
    /// 要使用不同的文件格式或数据存储方式，实现该接口即可
    /// </summary>
    public interface IDataSave
    {
        /// <summary>
        /// 将容器的数据保存到一个二进制流中
        /// </summary>
        /// <param name="data">存为文件的数据</param>
        /// <returns>包含被转换的数据的二进制流</returns>
        Stream Save(object data);
    }
}
