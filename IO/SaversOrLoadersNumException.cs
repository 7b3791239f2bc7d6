/*
 * Signals, with a fixed message, that the number of savers or loaders does not fit the data being
 * saved or loaded.
 */
using System;

namespace BeldeMex.IO
{
    public class SaversOrLoadersNumException : Exception
    {
        public override string Message
        {
            get
            {
                return "保存工具或加载工具数量与数据的数量不匹配！";
            }
        }
    }
}
