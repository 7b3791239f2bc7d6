/*
 * Enumerates four line pattern kinds with explicit values 0 to 3.
 */
namespace BeldeMex.Drawing.Style
{
    /// <summary>
    /// 线型
    /// </summary>
    public enum LinePattern
    {
        System=0,
        CustomTexture=1,
        CustomLine=2,
        Merge=3
    }

}
