/*
 * Carries, as event data, the TextOperation to perform on a piece of text; the property simply
 * wraps the field.
 */
using BeldeMex.Record;
using BeldeMex.Model;

namespace BeldeMex.Drawing.Operation
{
    public class TextEventArgs
    {
        /// <summary>
        /// 获取或设置对一段文本所执行的操作
        /// </summary>
        private TextOperation _operation;

        public TextOperation Operation
        {
            get { return _operation; }
            set { _operation = value; }
        }
    }
}
