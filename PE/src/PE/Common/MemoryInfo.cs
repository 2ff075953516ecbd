using System;

namespace PE.Common
{
    /// <summary>
    /// Memory info.
    /// </summary>
    public struct MemoryInfo
    {
        /// <summary>
        /// Size of the structure, in bytes.
        /// </summary>
        public uint Length;

        /// <summary>
        /// integer percentage.
        /// </summary>
        public uint MemoryLoad;

        /// <summary>
        /// total bytes of physical memory.
        /// </summary>
        public ulong TotalPhys;

        /// <summary>
        /// free bytes of physical memory.
        /// </summary>
        public ulong AvailPhys;

        /// <summary>
        /// total bytes of paging file.
        /// </summary>
        public ulong TotalPageFile;

        /// <summary>
        /// free bytes of paging file.
        /// </summary>
        public ulong AvailPageFile;

        /// <summary>
        /// total virtual bytes.
        /// </summary>
        public ulong TotalVirtual;

        /// <summary>
        /// free virtual bytes.
        /// </summary>
        public ulong AvailVirtual;

        /// <summary>
        /// Windows XP: Unused.
        /// </summary>
        public ulong AvailExtendedVirtual;
    }
}
