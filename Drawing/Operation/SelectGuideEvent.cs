namespace BeldeMex.Drawing.Operation
{
    /// <summary>
    /// 事件声明
    /// </summary>
    public delegate void SelectGuideHandle(SelectEventArgs e);
}
