/*
 * Starts or stops the notification tool, which sits in the running app's base directory. Start
 * builds a quoted argument string with GetEnableNotifyArguments and launches the tool without
 * waiting for it. StartExit hands the same tool path to ToolExitHelper. Launch failures are only
 * traced, so callers never learn whether the tool started.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using PE.Common;

namespace PE.StartupParameters
{
    class PENotifyStart
    {
        public void Start(bool enableNotify, string path, string entrance = null)
        {
            var fileName = GetAppPath();
            var arguments = GetEnableNotifyArguments(enableNotify, path, entrance);
            // The tool is started even if it does not exist; Process.Start then throws, and the
            // catch in StartProcess traces the error.
            StartProcess(fileName, arguments);
        }

        public void StartExit()
        {
            // Passes false and 1000 through to ToolExitHelper.
            ToolExitHelper.StartExit(GetAppPath(), false, 1000);
        }

        static void StartProcess(string path, string arguments)
        {
            try
            {
                Process.Start(path, arguments);
            }
            catch (Exception ex)
            {
                Trace.Write("StartProcess error, fileName: " + path + ", arguments: " + arguments + ", exception: ");
                Trace.WriteLine(ex);
            }
        }

        public static string GetAppPath(string directory)
        {
            const string appName = "PENotify.exe";

            return Path.Combine(directory, appName);
        }
        public static string GetAppPath()
        {
            return GetAppPath(AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// Arguments always come in the order enablenotify, path, then entrance if given. For
        /// example, true with C:\x\doc.pdf and no entrance gives two quoted arguments: enablenotify
        /// 1 and path doc.
        /// </summary>
        public static string GetEnableNotifyArguments(bool enableNotify, string path, string entrance)
        {
            // A capacity of 3 matches the largest number of arguments this method can add.
            var args = new List<string>(3);

            // The flag is sent as "1" or "0".
            args.Add(ToolCommand.GetQuotedArgument("enablenotify", enableNotify ? "1" : "0"));

            // 不带后缀
            path = Path.GetFileNameWithoutExtension(path);
            args.Add(ToolCommand.GetQuotedArgument("path", path));

            // The entrance argument is omitted entirely when it is null or empty.
            if (!string.IsNullOrEmpty(entrance))
            {
                args.Add(ToolCommand.GetQuotedArgument("entrance", entrance));
            }

            return ToolCommand.CombineArguments(args);
        }
    }
}
