/*
 * Declares a delegate that takes DrawEventArgs and one that takes guide text.
 */
#region
#endregion

namespace BeldeMex.Drawing.Operation
{
    public delegate void DrawGuideHandle(DrawEventArgs e);


    /// <summary>
    /// 提示性文本事件声明
    /// </summary>
    public delegate void GuideAnnounce(string text);

}
