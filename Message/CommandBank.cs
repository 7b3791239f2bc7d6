/*
 * Keeps one process-wide list of commands and searches it. LoadCommand resets the list and
 * broadcasts a Load command through the shared messager, so the handlers subscribed at that moment
 * run synchronously. Other code appends with AddCommandByOtherObject and looks commands up by key
 * prefix or by exact key and text. LoadCommand must run first, because every other member reads
 * _innerBank, which is null until then.
 */
using System;
using System.Collections.Generic;

namespace BeldeMex.Message
{
    public static class CommandBank
    {
        public const string LOAD_KEY = "~Load";
        private static List<Command> _innerBank;
        /// <summary>
        /// 加载命令
        /// </summary>
        public static void LoadCommand()
        {
            // Any commands gathered earlier are dropped on each call.
            _innerBank = new List<Command>();
            Command command = new Command();
            command.Sender = CommandMember.Me;
            command.Receiver = CommandMember.All;
            command.CommandKey = CommandBank.LOAD_KEY;
            command.CommandText = "LoadAll";
            command.CommandType = "Load";
            CommandMessager messager = CommandFactory.GetInstance(CommandMember.Me);
            messager.Excute(command);
            // Releases Me's hold. If no other member holds the messager, the factory drops it, and
            // its subscribers go with it.
            CommandFactory.Terminate(CommandMember.Me);
            messager = null;
        }

        /// <summary>
        /// 给命令库添加其它对象的命令；
        /// </summary>
        /// <param name="lstCommand"></param>
        public static void AddCommandByOtherObject(List<Command> lstCommand)
        {
            lock (_innerBank)
            {
                _innerBank.AddRange(lstCommand);
            }
        }

        /// <summary>
        /// 获取相似命令的Commands
        /// </summary>
        /// <param name="SimlarCommand"></param>
        /// <returns></returns>
        public static List<Command> GetSimlarCommands(string SimlarCommand)
        {
            List<Command> _tempBank = new List<Command>();
            // For example, a search for "dr" returns keys such as "Draw" and "DRAWLINE", in
            // insertion order.
            for (int i = 0; i < _innerBank.Count; i++)
            {
                // Key and search text are both lowercased, so the search ignores case; an empty
                // search text matches every entry, and a null key throws.
                if (_innerBank[i].CommandKey.ToLower().StartsWith(SimlarCommand.ToLower()))
                {
                    _tempBank.Add(_innerBank[i]);
                }
            }
            return _tempBank;
        }

        /// <summary>
        /// 获取精确命令
        /// </summary>
        /// <param name="commandKey">命令Key</param>
        /// <param name="commandText">命令名</param>
        /// <returns></returns>
        public static Command GetExactCommand(string commandKey, string commandText)
        {
            for (int i = 0; i < _innerBank.Count; i++)
            {
                // Plain == on strings is an ordinal, case-sensitive match. The first hit in
                // insertion order wins, and null means no match.
                if (_innerBank[i].CommandKey == commandKey && _innerBank[i].CommandText == commandText)
                {
                    return _innerBank[i];
                }
            }
            return null;
        }

    }
}
