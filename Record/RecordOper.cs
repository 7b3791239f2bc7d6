/*
 * Keeps an undo/redo history for one drawing project. The constructor subscribes to the Recorder
 * messager, and InitRecord stores an "All" snapshot at index 0. Each matching Command from
 * CallTraceSink makes RecordIt snapshot the container and setting, drop any steps after the
 * current one, and append. RunTo jumps to a stored key: it marks each step Cover or UnCover and
 * restores the container and setting from that snapshot. onRecordOper tells listeners after each
 * change.
 */
using System;
using System.Collections;
using System.Runtime.Remoting.Messaging;
using BeldeMex.Model;
using BeldeMex.Message;

namespace BeldeMex.Record
{
    #region public enum and delegate
    /// <summary>
    /// RecordIt and InitRecord pass true; RunTo passes the caller's flag.
    /// </summary>
    public delegate void RecordUpdateHandle(bool ifChangeStep);
    public enum RecordStatus
    {
        /// <summary>
        /// UnCover means at or before the current step; Cover means after it.
        /// </summary>
        UnCover, Cover
    } 
    #endregion

    public class RecordOper : IDisposable
    {
        #region members
        private string _projectName;
        private RecordContext _context;
        private CommandMessager _messager;
        private DrawContainer _container;
        private PaintSetting _setting;
        /// <summary>
        /// Position of the current step in Operation; -1 until InitRecord sets it to 0.
        /// </summary>
        private int _currentIndex = -1;
        public event RecordUpdateHandle onRecordOper;
        #endregion

        public RecordOper(RecordContext context, string projectName, DrawContainer container, PaintSetting setting)
        {
            _context = context;
            _projectName = projectName;
            _container = container;
            _setting = setting;
            _messager = CommandFactory.GetInstance(CommandMember.Recorder);
            _messager.onReceived += new ReceiveMessager(_messager_onReceived);
            // Runs inside the constructor, before any handler can be attached, so its onRecordOper
            // call reaches no listener.
            InitRecord();
        }

        #region method
        public void InitRecord()
        {
            _context.Operation.Clear();
            RecordItem record = new RecordItem();
            // The ",All" suffix is added to the tick count.
            record.Key = DateTime.Now.Ticks.ToString() + ",All";
            record.MethodName = "All";
            record.Comment = "原始";
            record.Data = ContainerSmartOper.Copy(_container);
            record.Setting = _setting.Clone();
            _context.AddRecord(record);
            _currentIndex = 0;
            if (onRecordOper != null)
                onRecordOper(true);
        }

        private void _messager_onReceived(Command command)
        {
            // A command is recorded only when it is addressed to Recorder, names this project and
            // carries exactly the two call and return messages.
            if (command.Receiver == CommandMember.Recorder
                && command.CommandText == _projectName
                && command.CommandObject != null
                && command.CommandObject.Length == 2)
            {
                RecordIt(command);
            }
        }

        public void Dispose()
        {
            // A new delegate instance still unsubscribes, because delegates compare equal by
            // target and method.
            _messager.onReceived -= new ReceiveMessager(_messager_onReceived);
            CommandFactory.Terminate(CommandMember.Recorder);
        }

        public RecordContext Records
        {
            get
            {
                return _context;
            }
        }

        private void RecordIt(Command command)
        {
            RecordItem record = new RecordItem();
            record.Key = DateTime.Now.Ticks.ToString() + command.CommandText;
            IMessage callMsg = command.CommandObject[0] as IMessage;
            // The value at position 4 of the call message's properties is taken as an object[];
            // its first element becomes MethodName.
            ArrayList callValues = callMsg.Properties.Values as ArrayList;
            object[] args = callValues[4] as object[];
            // Example: with no arguments, MethodName becomes the text "null".
            if (args == null || args.Length == 0)
            {
                args = new object[1];
                args[0] = "null";
            }
            record.MethodName = args[0].ToString();
            // CommandType holds the intercepted method name, so "DrawSavePoint" gives the label
            // "路径".
            record.Comment = MustRecordMethodBank.GetComment(command.CommandType);
            record.Data = ContainerSmartOper.Copy(_container);
            record.Setting = _setting.Clone();
            if (_currentIndex >= 0)
            {
                // Discards steps after the current one. Example: with Count 5 and _currentIndex 2,
                // two trailing items are removed, leaving indices 0 to 2.
                for (int i = _context.Operation.Count - _currentIndex - 1; i > 0; i--)
                {
                    _context.Operation.RemoveAt(_context.Operation.Count - 1);
                }
            }
            _currentIndex = _context.Operation.Count;
            _context.AddRecord(record);
            if (onRecordOper != null)
                onRecordOper(true);
        }

        public void RunTo(string key, bool ifChangeStep)
        {
            // Linear search for the first matching key; an unknown key changes nothing and raises
            // no event.
            int index = -1;
            for (int i = 0; i < _context.Operation.Count; i++)
            {
                if (key == _context.Operation[i].Key)
                {
                    index = i;
                    break;
                }
            }
            if (index == -1)
                return;
            _currentIndex = index;
            for (int i = 0; i <= index; i++)
            {
                _context.Operation[i].Status = RecordStatus.UnCover;
            }
            for (int i = index + 1; i < _context.Operation.Count; i++)
            {
                _context.Operation[i].Status = RecordStatus.Cover;
            }
            // Recover restores from clones, so this history entry stays intact for later jumps.
            ContainerSmartOper.Recover(_container, _context.Operation[index].Data);
            _context.Operation[index].Setting.Recover(_setting);
            if (onRecordOper != null)
                onRecordOper(ifChangeStep);
        }
        #endregion
    }
}
