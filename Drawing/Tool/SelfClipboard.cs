/*
 * Keeps a static, bounded history of copied path and text selections. Each entry is stored as a
 * shallow copy of the list under a name taken from the current tick count. Adding drops the oldest
 * entries once maxLength is reached. Fetching by name or fetching the last entry removes that
 * entry only when ifCut is set, and then clears the flag. Additions, cut fetches and Clear all
 * raise the update event.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using BeldeMex.Model;

namespace BeldeMex.Drawing.Tool
{
    /// <summary>
    /// 自定义剪贴板
    /// 用于实现多份剪切复制粘贴
    /// 命名结构  日期时间刻度
    /// </summary>
    public class SelfClipboard
    {
        /// <summary>
        /// Backing delegate for the event. Adding and removing handlers is synchronized on the
        /// type, but none of the other members are, so the list itself has no locking.
        /// </summary>
        static ClipboardUpdateHandle h;
        /// <summary>
        /// 剪贴板数据更新响应事件
        /// </summary>
        public static event ClipboardUpdateHandle onClipBoardUpdate
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                h += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                h -= value;
            }
        }
        static int maxLength = 24;
        static List<ClipboardData> dataCon = new List<ClipboardData>();
        /// <summary>
        /// 标志数据是否从剪贴板中剪切 
        /// 若为true时数据获取后将清除数据
        /// </summary>
        public static bool ifCut = false;

        /// <summary>
        /// 将数据添加到剪贴板中
        /// 数据类型只能为路径与文字
        /// 若设置值不为路径与文字时 则数据不会添加到剪贴板
        /// </summary>
        /// <param name="data"></param>
        public static void SetData(object data)
        {
            if (data == null)
                return;
            ClipboardData cdata = new ClipboardData();
            // Two additions within the same tick get the same name, and GetData then returns the
            // earlier one.
            cdata.Name = System.DateTime.Now.Ticks.ToString();
            // Only these two list types are stored. Anything else adds nothing, though the event
            // below still fires.
            if (data is List<PathMember>)
            {
                cdata.Type = "路径";
                List<PathMember> list = data as List<PathMember>;
                // The list is copied, so later changes to the caller's list leave the entry alone,
                // but the members themselves are shared.
                List<PathMember> datalist = new List<PathMember>();
                for (int i = 0; i < list.Count; i++)
                {
                    datalist.Add(list[i]);
                }
                cdata.Data = datalist;
                // This trims the history to one below the limit before adding. With 24 stored and
                // the limit lowered to 10, it removes 15, leaving 9, and the addition brings it to
                // 10.
                while (dataCon.Count >= maxLength)
                    dataCon.RemoveAt(0);
                dataCon.Add(cdata);
            }
            else if (data is List<TextMember>)
            {
                cdata.Type = "文字";
                List<TextMember> list = data as List<TextMember>;
                List<TextMember> datalist = new List<TextMember>();
                for (int i = 0; i < list.Count; i++)
                {
                    datalist.Add(list[i]);
                }
                cdata.Data = datalist;
                while (dataCon.Count >= maxLength)
                    dataCon.RemoveAt(0);
                dataCon.Add(cdata);
            }
            if (h != null)
            {
                h();
            }
        }

        /// <summary>
        /// 根据索引值获取内容
        /// 若在有效长度内索引值不存在
        /// 则返回为Null
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static object GetData(string name)
        {
            if (dataCon.Count == 0)
                return null;
            object ret = null;
            int index = -1;
            for (int i = 0; i < dataCon.Count; i++)
            {
                if(dataCon[i].Name == name)
                {
                    ret = dataCon[i].Data;
                    index = i;
                    break;
                }
            }
            // A cut is taken only once: a successful fetch removes the entry and resets ifCut. A
            // name that is not found leaves both the history and the flag unchanged.
            if(ifCut && index != -1)
            {
                dataCon.RemoveAt(index);
                ifCut = false;
                if (h != null)
                {
                    h();
                }
            }
            return ret;
        }

        /// <summary>
        /// 获取最后一次添加数据
        /// </summary>
        /// <returns></returns>
        public static object GetLastData()
        {
            if (dataCon.Count == 0)
                return null;
            // The history is non-empty here, so index is never −1.
            int index = dataCon.Count - 1;
            object ret = dataCon[dataCon.Count - 1].Data;
            if (ifCut && index != -1)
            {
                dataCon.RemoveAt(index);
                ifCut = false;
                if (h != null)
                {
                    h();
                }
            }
            return ret;
        }

        /// <summary>
        /// 获取所有结构中的列表数据
        /// </summary>
        /// <returns></returns>
        public static List<ClipboardData> GetAllData()
        {
            // Returns the live list itself, so changes made by the caller alter the clipboard
            // without raising the event.
            return dataCon;
        }

        /// <summary>
        /// 清除剪贴板内容
        /// 完成后会触发onClipBoardUpdate事件
        /// </summary>
        public static void Clear()
        {
            dataCon.Clear();
            if (h != null)
            {
                h();
            }
        }

        /// <summary>
        /// 剪切板可达到的最大长度
        /// 最大长度不能小于一
        /// </summary>
        public static int MaxLength
        {
            get
            {
                return maxLength;
            }
            set
            {
                // Zero and negative values are ignored silently. Lowering the limit does not trim
                // entries already stored; the next add trims down to the limit.
                if (value > 0)
                {
                    maxLength = value;
                }
            }
        }
    }
}
