/*
 * Hands out one shared CommandMessager and tracks which members hold it. When the last holder
 * calls Terminate, the instance is dropped, and the next GetInstance builds a fresh one with no
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeldeMex.Message
{
    public static class CommandFactory
    {
        private static CommandMessager _Messager;
        private static List<CommandMember> _Requester = new List<CommandMember>();

        public static CommandMessager GetInstance(CommandMember requester)
        {
            if (_Messager == null)
            {
                _Messager = new CommandMessager();
            }

            // A member is counted once however often it asks, so one Terminate releases it.
            if (!_Requester.Contains(requester))
            {
                _Requester.Add(requester);
            }

            return _Messager;

        }

        public static void Terminate(CommandMember requester)
        {
            if (_Requester.Contains(requester))
            {
                _Requester.Remove(requester);
            }

            if (_Requester.Count==0)
            {
                _Messager = null;
            }

        }

    }

}
