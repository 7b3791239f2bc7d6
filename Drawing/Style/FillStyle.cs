/*
 * Enumerates the six ways a shape's interior can be filled.
 */
namespace BeldeMex.Drawing.Style
{
    /// <summary>
    /// 填充样式
    /// </summary>
    public enum FillStyle
    {
        LinearGradual,
        PathGradient,
        Texture,
        Filter,
        Hatch,
        Solid
    }
}
