/*
 * Relays commands to handlers. Callers subscribe through onReceived, and Excute calls each handler
 * synchronously, in subscription order, with the same Command.
 */
namespace BeldeMex.Message
{
    public delegate void ReceiveMessager(Command command);

    /// <summary>
    /// 消息工厂
    /// </summary>
    public class CommandMessager
    {
        /// <summary>
        /// The constructor is internal, so code outside this assembly gets instances only through
        /// CommandFactory.
        /// </summary>
        internal CommandMessager()
        {

        }

        private ReceiveMessager _rm;

        public event ReceiveMessager onReceived
        {
            // Synchronized locks on the instance, so concurrent adds and removes cannot lose a
            // handler.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                _rm += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                _rm -= value;
            }
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        /// <param name="command"></param>
        public void Excute(Command command)
        {
            if (_rm!=null)
            {
                _rm(command);
            }

        }
    }

}
