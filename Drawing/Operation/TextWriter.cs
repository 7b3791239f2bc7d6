#region 注释
/****
 * 文件名: TextWriter.cs
 * 功能: 绘图器中的绘制文字的功能实现
 * 
 * 功能：绘制文字属性设置
 *****/
#endregion
using System.Collections.Generic;

using System.Drawing;

using BeldeMex.Model;

namespace BeldeMex.Drawing.Operation
{
	/// <summary>
	/// TextWriter 的摘要说明。
	/// </summary>
	public class TextWriter 
	{
        private DrawUseObjects _useObject;

        private TextMonitorInternal _monitor;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="useObject"></param>
        public TextWriter(DrawUseObjects useObject)
        {
            _useObject = useObject;
            _monitor = new TextMonitorInternal();
        }

		#region 方法的实现
		/// <summary>
		/// 绘制文字
		/// </summary>
		/// <param name="text"></param>
		/// <param name="font"></param>
		/// <param name="color"></param>
		/// <param name="point"></param>
        public int DrawText(string text,Font font,Color color,PointF point)
        {
			// Key is the index in Texts; later calls index Texts by key, so keys must stay equal
			// to positions.
			TextMember textMember = new TextMember();
			textMember.Color = color;
			textMember.At = point;
			textMember.Key = _useObject.Container.Texts.Count;
			// The size is measured on the current Graphics; the change methods below measure it
			// again whenever text or font changes.
			textMember.Size  =  _useObject.Graphics.MeasureString(text,font);
			textMember.Text = text;
			textMember.Font = font;
			textMember.Angle = 0f;
			_useObject.Container.Texts.Add(textMember);
            return textMember.Key;
		}

        /// <summary>
        /// 文字移动
        /// </summary>
        /// <param name="key"></param>
        /// <param name="moveAt"></param>
        public int MoveText(int key, PointF moveAt)
        {
            // No range check: a key out of range throws ArgumentOutOfRangeException.
            TextMember member = _useObject.Container.Texts[key];
            member.At = moveAt;
            return key;
        }

        /// <summary>
        /// 改变风格
        /// </summary>
        public int ChangeStyleText(int key, Color color, Font font)
        {
            TextMember member = _useObject.Container.Texts[key];
            member.Color = color;
            member.Font = font;
            member.Size = _useObject.Graphics.MeasureString(member.Text, member.Font);
            return key;
        }

        /// <summary>
        /// 改变文字
        /// </summary>
        /// <param name="key"></param>
        /// <param name="text"></param>
        public int ChangeText(int key,string text)
        {
            TextMember member = _useObject.Container.Texts[key];
            member.Text = text;
            member.Size = _useObject.Graphics.MeasureString(member.Text, member.Font);
            return key;
        }
        /// <summary>
        /// 旋转文字
        /// </summary>
        /// <param name="key"></param>
        /// <param name="angle"></param>
        public int RotateText(int key,float angle)
        {
            TextMember member = _useObject.Container.Texts[key];
            member.Angle = angle;
            return key;
        }

        /// <summary>
        /// 删除文字
        /// </summary>
        /// <param name="key"></param>
        public int DeleteText(int key)
        {
            // Negative keys are passed back untouched, which lets a -1 "removed" key flow through.
            if (key < 0)
            {
                return key;
            }
            TextMember member = _useObject.Container.Texts[key];
            int returnKey = member.Key;
            // The remaining texts are renumbered so that each key is again its index.
            _useObject.Container.Texts.Remove(member);
            for (int i = 0; i < _useObject.Container.Texts.Count; i++)
            {
                _useObject.Container.Texts[i].Key = i;
            }
            return returnKey;
        }
		#endregion

        /// <summary>
        /// 改变文字大小
        /// </summary>
        internal void ChangeSizeText(TextMember member)
        {
            member.Size = _useObject.Graphics.MeasureString(member.Text, member.Font);
        }

        internal void TextSavePoint(string operation)
        {
            _monitor.TextSavePoint(operation);
        }
    }
}
