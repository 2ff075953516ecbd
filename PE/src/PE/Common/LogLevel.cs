using System;

namespace PE.Common
{
    /// <summary>
    /// Log level.
    /// </summary>
    [Flags]
    public enum LogLevel
    {
        /// <summary>
        /// Nothing.
        /// </summary>
        None = 0,

        /// <summary>
        /// Trace.
        /// </summary>
        Trace = 1,

        /// <summary>
        /// Debug.
        /// </summary>
        Debug = 1 << 1,

        /// <summary>
        /// Info.
        /// </summary>
        Info = 1 << 2,

        /// <summary>
        /// Warning.
        /// </summary>
        Warn = 1 << 3,

        /// <summary>
        /// Error.
        /// </summary>
        Error = 1 << 4,

        /// <summary>
        /// Error | Trace.
        /// </summary>
        ErrorTrace = Error | Trace,

        /// <summary>
        /// Default ( Error | Warn | Trace ).
        /// </summary>
        Default = Error | Warn | Trace,

        /// <summary>
        /// ALL.
        /// </summary>
        All = ~None,
    }
}
