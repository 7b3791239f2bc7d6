#region 注释
/****
 * 文件名: CustomDrawBank.cs
 * 功能: 自定义图库类型
 * 说明: 自定义图库主要用以负责加载自定义图形，并且能够生成一个自定义图形的Preview
 * 功能：自定义图库
 *****/
#endregion
using System.Collections.Generic;
namespace BeldeMex.Drawing.Operation
{
	/// <summary>
	/// CustomDrawBank 的摘要说明。
	/// </summary>
	public abstract class CustomDrawBank 
	{
		/// <summary>
		/// Separator characters for derived banks to use when they parse definitions; nothing in
		/// this base class reads them.
		/// </summary>
		public const char ANNOUNCE_SPLIT = ':';
		public const char POINT_SPLIT = ',';
		protected CustomDrawBank()
		{
		}
		/// <summary>
		/// The name list and the comment list each come from the derived bank, and nothing here
		/// ties their order or length to each other.
		/// </summary>
		public abstract List<string> GetAllName();
		public abstract List<string> GetAllComment();
	    public abstract void Dispose();
		public abstract ICustomDraw GetObject(string name);
	}
}
