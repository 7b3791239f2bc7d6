namespace BeldeMex.IO
{
    /// <summary>
    /// ToolStripMenuItem菜单项信息。
    /// </summary>
    public struct RecentlyItemInfo
    {
        /// <summary>
        /// 父菜单项名称
        /// </summary>
        public string ItemName;

        /// <summary>
        /// 保存在注册表中子菜单项的标识
        /// </summary>
        public string SubitemKey;

        /// <summary>
        /// 注册表中子菜单项的标识对应的值
        /// </summary>
        public string SubitemValue;
    }
}
