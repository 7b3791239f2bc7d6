/*
 * Defines an exception whose Message ignores any constructor text and always returns one fixed
 * message about a compression or decompression failure.
 */
using System;

namespace BeldeMex.IO
{
    /// <summary>
    /// 压缩异常
    /// </summary>
    public class CompressException : Exception
    {
        #region 属性
        /// <summary>
        /// 错误消息
        /// </summary>
        public override string Message
        {
            get
            {
                return "压缩解压缩过程中出现异常！";
            }
        }
        #endregion
    }
}
