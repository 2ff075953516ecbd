/*
 * Writes a message to the trace listeners, followed on the next line by the exception's full text.
 */
using System;
using System.Diagnostics;

namespace PE.Common
{
    /// <summary>
    /// 日志
    /// </summary>
    static class Loger
    {
        public static void TraceException(string message, Exception ex)
        {
            Trace.WriteLineIf(true, string.Format("{0}\r\n{1}", message, ex));
        }
    }
}
