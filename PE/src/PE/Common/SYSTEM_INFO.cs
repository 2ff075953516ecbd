using System;

namespace PE.Common
{
    /// <summary>
    /// System info.
    /// </summary>
    public struct SYSTEM_INFO
    {
        /// <summary>
        /// Yes
        /// </summary>
        public Int16 wProcessorArchitecture;
        /// <summary>
        /// Yes
        /// </summary>
        public Int16 wReserved;
        /// <summary>
        /// Yes
        /// </summary>
        public Int32 dwPageSize;
        /// <summary>
        /// Yes
        /// </summary>
        public IntPtr lpMinimumApplicationAddress;
        /// <summary>
        /// Yes
        /// </summary>
        public IntPtr lpMaximumApplicationAddress;
        /// <summary>
        /// 0xFFFF or 0xFFFFFFFF
        /// </summary>
        public IntPtr dwActiveProcessorMask;
        /// <summary>
        /// CPU num.
        /// </summary>
        public Int32 dwNumberOfProcessors;
        /// <summary>
        /// CPU type id.
        /// </summary>
        public Int32 dwProcessorType;
        /// <summary>
        /// Start address × dwAllocationGranularity = Allow memory address of starting.
        /// </summary>
        public Int32 dwAllocationGranularity;
        /// <summary>
        /// Yes
        /// </summary>
        public Int16 wProcessorLevel;
        /// <summary>
        /// Yes
        /// </summary>
        public Int16 wProcessorRevision;
    }
}
