using System;
namespace BeldeMex.Drawing.Style.Filter
{
    /// <summary>
    /// 过滤路径不存在的异常
    /// </summary>
	public class FilterUnexistException : Exception
	{
        /// <summary>
        /// 重载消息
        /// </summary>
		public override string Message
		{
			get
			{
				return "所选择的路径并不存在！";
			}
		}
	}
}
