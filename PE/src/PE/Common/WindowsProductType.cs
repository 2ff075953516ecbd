namespace PE.Common
{
    /// <summary>
    /// Windows product type.
    /// </summary>
    public enum WindowsProductType
    {
        /// <summary>
        /// workstation operating system (Windows 7,Windows XP for example)
        /// </summary>
        NTWorkStation = 1,

        /// <summary>
        /// Domain controller operating system (Windows Server 2008 R2 Standard without SP1 for example)
        /// </summary>
        NTDomainController = 2,

        /// <summary>
        /// Server operating system (Windows Server 2008 R2 Standard SP1 for example)
        /// </summary>
        NTServer = 3,
    }
}
