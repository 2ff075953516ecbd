using System.Reflection;

namespace PE.Common
{
    /// <summary>
    /// CPU architecture info.
    /// </summary>
    public enum ProcessorArchitecture
    {
        /// <summary>
        /// Supports 32Bits (x86)
        /// </summary>
        X86 = 0, // PROCESSOR_ARCHITECTURE_INTEL

        /// <summary>
        /// Supports 64Bits (Itanium 64Bits)
        /// </summary>
        IA64 = 6, // PROCESSOR_ARCHITECTURE_IA64

        /// <summary>
        /// Supports 64Bits (AMD64, x86-64, x64, EM64T)
        /// </summary>
        AMD64 = 9, // PROCESSOR_ARCHITECTURE_AMD64

        /// <summary>
        /// Supports 64Bits (ARM 64Bits)
        /// </summary>
        ARM64 = 12, // PROCESSOR_ARCHITECTURE_ARM64

        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0xFFFF, // PROCESSOR_ARCHITECTURE_UNKNOWN
    }
}
