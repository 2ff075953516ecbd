/*
 * Launches the main application, which sits in the running app's base directory, either with no
 * arguments or with a quoted setting/hotkey argument. Every launch goes through StartProcess,
 * which starts the process and returns at once without waiting for it or reporting an outcome.
 */
using System;
using System.Diagnostics;
using System.IO;
using PE.Common;

namespace PE.StartupParameters
{
    /// <summary>
    /// 主程序启动参数
    /// </summary>
    class MainAppStart
    {
        public void Start()
        {
            // Starts the main app with no arguments.
            StartProcess(string.Empty);
        }
        public void StartShowSettingHotKey()
        {
            // ToolCommand.GetQuotedArgument builds the argument from the name "setting" and the
            // value "hotkey", and defines how they are quoted.
            var arguments = ToolCommand.GetQuotedArgument("setting", "hotkey");
            StartProcess(arguments);
        }

        public static void StartProcess(string arguments)
        {
            StartProcess(GetAppPath(), arguments);
        }

        public static void StartProcess(string path, string arguments)
        {
            try
            {
                // Failures to start are only traced. The caller gets no signal that the start
                // failed.
                Process.Start(path, arguments);
            }
            catch (Exception ex)
            {
                Trace.Write("StartProcess error, fileName: " + path + ", arguments: " + arguments + ", exception: ");
                Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// Path.Combine adds a separator between the directory and the file name when the directory
        /// lacks one.
        /// </summary>
        public static string GetAppPath(string directory)
        {
            const string appName = "PDFelement.exe";

            return Path.Combine(directory, appName);
        }
        public static string GetAppPath()
        {
            // BaseDirectory is the folder the running app was loaded from.
            return GetAppPath(AppDomain.CurrentDomain.BaseDirectory);
        }
    }
}
