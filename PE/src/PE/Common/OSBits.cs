namespace PE.Common
{
    /// <summary>
    /// OS bits type.
    /// </summary>
    public enum OSBits
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// 16 bit OS
        /// </summary>
        OS16Bits = 1,

        /// <summary>
        /// 32 bit OS.
        /// </summary>
        OS32Bits = 2,

        /// <summary>
        /// 64 bit OS.
        /// </summary>
        OS64Bits = 3,
    }
}
