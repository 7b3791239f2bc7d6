/*
 * Static on/off switch for the RecordLine channel. Start fetches the messager once, Excute
 * forwards commands only while started, and End terminates the channel. CallTraceSink reads
 * IsStart and calls Excute, so nothing is recorded before Start.
 */
using BeldeMex.Message;

namespace BeldeMex.Record
{
    public static class RecordMessage
    {
        #region members
        private static CommandMessager _messager;
        private static bool _isStart;
        public static bool IsStart
        {
            get
            {
                return _isStart;
            }
        } 
        #endregion
        #region method
        public static void Start()
        {
            // Repeated Start calls do not fetch a second messager.
            if (!_isStart)
            {
                _messager = CommandFactory.GetInstance(CommandMember.RecordLine);
                _isStart = true;
            }
        }

        public static void Excute(Command command)
        {
            if (_isStart)
            { _messager.Excute(command); }
        }

        /// <summary>
        /// After End, commands are dropped until Start fetches the messager again.
        /// </summary>
        public static void End()
        {
            // The guard stops a second End from terminating the channel again.
            if (_isStart)
            { CommandFactory.Terminate(CommandMember.RecordLine); _isStart = false; }
        } 
        #endregion
    }
}
