using System;
namespace BeldeMex.Drawing.Style.Filter
{
    /// <summary>
    /// 过滤不能逆转的时候产生的异常
    /// </summary>
	public class FilterCannotUndoException : Exception
	{
        /// <summary>
        /// 重载消息
        /// </summary>
		public override string Message
		{
			get
			{
				return "该路径不能逆转！";
			}
		}
	}
}
