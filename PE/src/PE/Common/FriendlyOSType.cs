using System.Reflection;

namespace PE.Common
{
    /// <summary>
    /// 友好版本的操作系统类型.
    /// </summary>
    [Obfuscation]
    public enum FriendlyOSType
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Windows
        /// </summary>
        Windows = 1,

        /// <summary>
        /// Mac OSX
        /// </summary>
        MacOSX = 2,

        /// <summary>
        /// Linux
        /// </summary>
        Linux = 4,

        /// <summary>
        /// FreeBSD
        /// </summary>
        FreeBSD = 8,

        /// <summary>
        /// UNIX
        /// </summary>
        Unix = 16,
    }
}
