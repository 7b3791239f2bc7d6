namespace BeldeMex.Drawing.Style.Filter
{
    /// <summary>
    /// 滤镜类型
    /// </summary>
    public enum FilterType
    {
        /// <summary>
        /// 反色滤镜
        /// </summary>
        Anticolor,

        /// <summary>
        /// 黑白滤镜
        /// </summary>
        Monochrome,

        /// <summary>
        /// 粉碎滤镜
        /// </summary>
        Pulverizationn,

        /// <summary>
        /// 浮雕滤镜
        /// </summary>
        Relievo,
    
        /// <summary>
        /// 锯齿滤镜
        /// </summary>
        Sawtooth,
        
        /// <summary>
        /// 平滑滤镜
        /// </summary>
        Smoothness
    }
}
