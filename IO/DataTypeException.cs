/*
 * Defines an exception whose Message always returns one fixed text saying the data type needed for
 * saving is wrong.
 */
using System;

namespace BeldeMex.IO
{
    /// <summary>
    /// 数据类型异常
    /// </summary>
    public class DataTypeException : Exception
    {
        #region 属性
        /// <summary>
        /// 错误消息
        /// </summary>
        public override string Message
        {
            get
            {
                return "保存所需要的数据类型不正确！";
            }
        }
        #endregion
    }
}
