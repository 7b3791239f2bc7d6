/*
 * Attaching this attribute to a class puts each new instance into a remoting context whose
 * property adds a message sink in front of the object. Each synchronous call then runs through
 * CallTraceSink. After the call returns, the sink checks the method name against
 * MustRecordMethodBank and checks whether RecordMessage is started. If both hold, it wraps the
 * call message and return message in a Command and sends it on the RecordLine channel to the
 * Recorder.
 */
using System;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Activation;
using BeldeMex.Message;

namespace BeldeMex.Record
{
    [AttributeUsage(AttributeTargets.Class)]
    public class CallTraceAttribute : ContextAttribute
    {
        /// <summary>
        /// "CallTrace" is the name passed to the base ContextAttribute.
        /// </summary>
        public CallTraceAttribute() : base("CallTrace") { }

        public override void GetPropertiesForNewContext(IConstructionCallMessage ctorMsg)
        {
            // Runs while a marked object is being constructed, so the object lands in a context
            // that carries this property.
            ctorMsg.ContextProperties.Add(new CallTraceProperty());
        }
    }

    public class CallTraceProperty : IContextProperty, IContributeObjectSink
    {

        #region IContextProperty 成员
        public CallTraceProperty()
        {
        }

        public IMessageSink GetObjectSink(MarshalByRefObject obj, IMessageSink next)
        {
            // Each object in the context gets its own sink, chained ahead of the existing sink
            // chain.
            return new CallTraceSink(next);
        }

        public bool IsNewContextOK(Context newCtx)
        {
            // Any new context is accepted.
            return true;
        }

        public void Freeze(Context newCtx)
        {
        }

        public string Name
        {
            get { return "BeldeMexTrace"; }
        }

        #endregion
    }


    public class CallTraceSink : IMessageSink
    {
        #region members
        /// <summary>
        /// Static, so one value is shared by every sink; it becomes CommandText, which RecordOper
        /// compares with its own project name before recording.
        /// </summary>
        public static string ProjectName;
        private IMessageSink nextSink;
        public CallTraceSink(IMessageSink next)
        {
            nextSink = next;
        }
        #endregion
        #region IMessageSink 成员

        public IMessageSink NextSink
        {
            get { return nextSink; }
        }

        public IMessage SyncProcessMessage(IMessage msg)
        {
            this.Preprocess(msg);
            // Postprocess runs only after the call has returned, so any snapshot taken later
            // reflects the method's effect.
            IMessage retMsg = nextSink.SyncProcessMessage(msg);
            this.Postprocess(msg, retMsg);
            return retMsg;
        }

        public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
        {
            // Asynchronous messages are neither forwarded nor traced here.
            return null;
        }
        private void Preprocess(IMessage msg)
        {
            IMethodCallMessage method;
            method = msg as IMethodCallMessage;
            if (method == null)
                return;
        }
        private void Postprocess(IMessage msg, IMessage retMsg)
        {
            IMethodCallMessage method;
            method = msg as IMethodCallMessage;
            if (method == null) return;
            //录制,通过mapping映射到消息系统
            if (MustRecordMethodBank.ifInRecordBank(method.MethodName)&&RecordMessage.IsStart)
            {
                Command command = new Command();
                // Exactly two objects; RecordOper ignores commands whose object array has any
                // other length.
                command.CommandObject = new object[] { msg, retMsg };
                command.CommandText = ProjectName;
                command.CommandType = method.MethodName;
                // Recorder as receiver is the other condition RecordOper's handler checks.
                command.Receiver = CommandMember.Recorder;
                command.Sender = CommandMember.RecordLine;
                RecordMessage.Excute(command);
            }
        }
        #endregion
    }
}
