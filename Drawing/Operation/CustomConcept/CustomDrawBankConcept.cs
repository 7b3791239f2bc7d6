/*
 * Publishes a fixed set of custom shapes to a command messaging system and creates drawing objects
 * for them by name. The constructor fills two parallel lists of names and display comments, gets
 * the CustomDraw messager and subscribes to it. A broadcast "~Load" command makes the class
 * publish one command per name into CommandBank. Commands addressed to CustomDraw are passed on to
 * DrawGuide, and Dispose unsubscribes and ends the messager.
 */
using System;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using BeldeMex.Drawing;
using BeldeMex.Message;
using BeldeMex.Mathematics;


namespace BeldeMex.Drawing.Operation.CustomConcept
{
    /// <summary>
    /// CustomDrawBankConcept 的摘要说明
    /// </summary>
    public class CustomDrawBankConcept : CustomDrawBank
    {
        /// <summary>
        /// Parallel to _customComment: index i of each list describes the same shape, and
        /// AddCommand reads both lists by the same index.
        /// </summary>
        private List<string> _customNames;
        private List<string> _customComment;

        private CommandMessager _messager;

        public CustomDrawBankConcept()
        {
            this._customNames = new List<string>();
            this._customComment = new List<string>();
            #region 图形
            this._customNames.Add("Moon");
            this._customComment.Add("月亮");
            this._customNames.Add("Star");
            this._customComment.Add("星星");
            this._customNames.Add("Heart");
            this._customComment.Add("心形");
            #endregion
            // Subscribing here means load and execute commands can arrive as soon as construction
            // ends.
            this._messager = CommandFactory.GetInstance(CommandMember.CustomDraw);
            this._messager.onReceived += new ReceiveMessager(_messager_onReceived);
        }

        private void _messager_onReceived(Command command)
        {
            // A broadcast counts only with key "~Load"; any other broadcast is ignored, while
            // every command addressed to CustomDraw is executed whatever its key.
            if (command.Receiver == CommandMember.All && command.CommandKey == "~Load")
            {
                //加载
                this.AddCommand();
            }
            else if (command.Receiver == CommandMember.CustomDraw)
            {
                //执行命令
                this.ExcuteCommand(command);
            }
        }

        public override List<string> GetAllName()
        {
            // Returns the live list, so a caller that changes it also changes what AddCommand
            // publishes.
            return this._customNames;
        }

        public override ICustomDraw GetObject(string name)
        {
            switch (name)
            {
                // "LineTest" is not in _customNames, so no command is published for it, but it can
                // still be created by name.
                case "LineTest":
                    return new LineTest();
                case "Moon":
                    return new CustomDrawMoon();
                case "Star":
                    return new CustomDrawStar();
                case "Heart":
                    return new CustomDrawHeart();
                default:
                    // Unknown names give null, so callers must check the result.
                    return null;
            }
        }

        public override void Dispose()
        {
            // A new delegate instance still removes the handler, because delegates compare equal
            // when their target and method match.
            this._messager.onReceived -= new ReceiveMessager(_messager_onReceived);
            CommandFactory.Terminate(CommandMember.CustomDraw);
        }

        private void AddCommand()
        {
            List<Command> commandList = new List<Command>();
            for (Int32 i = 0; i < this._customNames.Count; i++)
            {
                Command command = new Command();
                command.Sender = CommandMember.MainForm;
                command.Receiver = CommandMember.CustomDraw;
                // Keys follow list order, so Moon, Star and Heart get "u0", "u1" and "u2".
                command.CommandKey = "u" + i.ToString();
                command.CommandText = _customNames[i];
                command.CommandComment = _customComment[i];
                command.CommandType = "Custom";
                commandList.Add(command);
            }
            CommandBank.AddCommandByOtherObject(commandList);
        }

        private void ExcuteCommand(Command command)
        {
            // Forwarded as a new command to DrawGuide with this object as sender, so the
            // original addressing is not reused.
            Command forwarded = new Command();
            forwarded.CommandKey = command.CommandKey;
            forwarded.CommandText = command.CommandText;
            forwarded.CommandComment = command.CommandComment;
            forwarded.CommandType = command.CommandType;
            forwarded.Receiver = CommandMember.DrawGuide;
            forwarded.Sender = CommandMember.CustomDraw;
            this._messager.Excute(forwarded);
        }

        public override List<string> GetAllComment()
        {
            return this._customComment;
        }
    }
}
