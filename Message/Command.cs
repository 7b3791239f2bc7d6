/*
 * Command is a plain data holder that is passed through CommandMessager.Excute and stored in
 * CommandBank. Every property is null until it is set, and no setter checks its value.
 */
namespace BeldeMex.Message
{
    public class Command
    {
        /// <summary>
        /// Sender and Receiver are only recorded here. Excute hands every command to all handlers,
        /// whatever Receiver holds.
        /// </summary>
        private CommandMember _Sender;
        public CommandMember Sender
        {
            set { _Sender = value; }
            get { return _Sender; }
        }

        private CommandMember _Receiver;
        public CommandMember Receiver
        {
            set { _Receiver = value; }
            get { return _Receiver; }
        }

        private string _CommandText;
        public string CommandText
        {
            set { _CommandText = value; }
            get { return _CommandText; }
        }

        /// <summary>
        /// GetSimlarCommands calls ToLower on this key for every stored command, so a stored
        /// command needs a non-null key. GetExactCommand compares it case-sensitively, together
        /// with CommandText.
        /// </summary>
        private string _CommandKey;
        /// <summary>
        /// 搜索Key
        /// </summary>
        public string CommandKey
        {
            set { _CommandKey = value; }
            get { return _CommandKey; }
        }

        private string _CommandType;
        public string CommandType
        {
            set { _CommandType = value; }
            get { return _CommandType; }
        }

        private string _CommandComment;
        public string CommandComment
        {
            set { _CommandComment = value; }
            get { return _CommandComment; }
        }

        private object[] _CommandObj;
        /// <summary>
        /// 参数
        /// </summary>
        public object[] CommandObject
        {
            set { _CommandObj = value; }
            get { return _CommandObj; }
        }
        
    }
}
