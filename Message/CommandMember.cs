/*
 * Names the parties a command can come from or go to, as Command.Sender and Command.Receiver.
 */
namespace BeldeMex.Message
{
    /// <summary>
    /// 命令接收者
    /// </summary>
    public enum CommandMember
    {
        All,
        Me,
        DrawGuide,
        SelectGuide,
        TextGuide,
        CustomDraw,
        FillOper,
        Recorder,
        RecordLine,
        MainForm
    }

}
