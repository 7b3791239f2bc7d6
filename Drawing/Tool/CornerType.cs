/*
 * Enumerates the three styles for how corners are joined.
 */
#region
#endregion

namespace BeldeMex.Drawing.Tool
{
    public enum CornerType
    {
        Round,
        Bevel,
        Normal
    }
}
