namespace velteDor.Util
{
    /// <summary>
    /// OS区分
    /// </summary>
    public enum OSType
    {
        /// <summary>
        /// 不明
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Windows 95
        /// </summary>
        Win95,
        /// <summary>
        /// Windows 98, 98 SE
        /// </summary>
        Win98,
        /// <summary>
        /// Windows millennium edition
        /// </summary>
        WinMe,
        /// <summary>
        /// Windows NT 4.0
        /// </summary>
        WinNT,
        /// <summary>
        /// Windows 2000
        /// </summary>
        Win2000,
        /// <summary>
        /// Windows XP
        /// </summary>
        WinXP,
        /// <summary>
        /// Windows Server 2003
        /// </summary>
        WinServer2003,
        /// <summary>
        /// Windows Vista
        /// </summary>
        WinVista,
        /// <summary>
        /// Windows 7
        /// </summary>
        Win7,
        /// <summary>
        /// Windows Server 2008
        /// </summary>
        WinServer2008
    }
}
