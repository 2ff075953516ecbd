using System;
using System.Diagnostics;
using System.IO;

namespace PE.Common
{
    /// <summary>
    /// 通知工具程序退出
    /// </summary>
    static class ToolExitHelper
    {
        /// <summary>
        /// Starts the tool with the exit argument and waits for it to end.
        /// </summary>
        /// <returns>The tool's exit code; -1 when it is missing, does not start or does not end in time.</returns>
        public static int StartExit(string fileName, bool useShellExecute, int milliseconds)
        {
            var arguments = ToolCommand.GetQuotedArgument("exit");
            try
            {
                if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                {
                    Trace.WriteLine("StartExit error, file not found: " + fileName);
                    return -1;
                }

                var startInfo = new ProcessStartInfo(fileName, arguments) { UseShellExecute = useShellExecute };
                using (var process = Process.Start(startInfo))
                {
                    if (process.WaitForExit(milliseconds))
                    {
                        return process.ExitCode;
                    }
                }

                Trace.WriteLine("StartExit timeout, fileName: " + fileName + ", milliseconds: " + milliseconds);
            }
            catch (Exception ex)
            {
                Trace.Write("StartExit error, fileName: " + fileName + ", arguments: " + arguments + ", exception: ");
                Trace.WriteLine(ex);
            }

            return -1;
        }
    }
}
