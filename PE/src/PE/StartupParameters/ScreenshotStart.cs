/*
 * Launches the capture tool from the base directory with quoted flags, and tracks one launched
 * instance so it can be killed when the WinForms application exits. The static constructor hooks
 * Application.ApplicationExit. StartProcess records the first process's id in a shared static
 * field and subscribes to Exited, which clears the id. On application exit, a process that is
 * still tracked is looked up by id and killed, and the id is reset even if that fails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using PE.Common;

namespace PE.StartupParameters
{
    /// <summary>
    /// 截图启动参数
    /// </summary>
    class ScreenshotStart
    {
        public const string PECaptureToolAppName = "PECaptureTool";
        public const string ScreenshotToolAppName = "ScreenshotTool";

        static ScreenshotStart()
        {
            // A static constructor runs once per type, so this handler is attached once however
            // many instances are created.
            System.Windows.Forms.Application.ApplicationExit += ApplicationExit_CloseSnapShot;
        }

        public void StartExit()
        {
            ToolExitHelper.StartExit(GetAppPath(), false, 1000);
        }

        public void Start(bool isScrolling, bool enableNotify = true)
        {
            // A null entrance means no entrance argument is sent.
            Start(isScrolling, null, enableNotify);
        }
        public void Start(bool isScrolling, string entrance, bool enableNotify = true)
        {
            // For example, Start(true, "menu") gives scrolling, then entrance menu, then
            // enablenotify 1.
            var args = new List<string>(4);

            if (isScrolling)
            {
                var scrolling = ToolCommand.GetQuotedArgument("scrolling");
                args.Add(scrolling);
            }

            if (!string.IsNullOrEmpty(entrance))
            {
                var entranceArgument = ToolCommand.GetQuotedArgument("entrance", entrance);
                args.Add(entranceArgument);
            }

            // enablenotify is always sent and is placed last, after the optional scrolling and
            // entrance arguments.
            var enableNotifyString = ToolCommand.GetQuotedArgument("enablenotify", enableNotify ? "1" : "0");
            args.Add(enableNotifyString);

            var arguments = ToolCommand.CombineArguments(args);
            StartProcess(arguments);
        }

        static string GetAppPath()
        {
            const string appName = PECaptureToolAppName;
            // The path is built from the bare tool name with no extension added.
            var fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, appName);

            return fileName;
        }
        static void StartProcess(string arguments)
        {
            StartProcess(GetAppPath(), arguments);
        }
        static void StartProcess(string fullPath, string arguments)
        {
            try
            {
                var proc = Process.Start(fullPath, arguments);

                // Only the first launched instance is tracked. Later starts are not watched until
                // Exited resets the id to 0.
                if (snapShotProcessId == 0)
                {
                    snapShotProcessId = proc.Id;

                    // EnableRaisingEvents must be set before Exited will fire.
                    proc.EnableRaisingEvents = true;
                    proc.Exited += Process_Exited;
                }
                else
                {
                    // A second launch made while one is already tracked keeps running but is not
                    // tracked. Only its process handle is released here.
                    proc.Dispose();
                }
            }
            catch (Exception ex)
            {
                Trace.Write("StartProcess error, fileName: " + fullPath + ", arguments: " + arguments + ", exception: ");
                Trace.WriteLine(ex);
            }
        }

        static int snapShotProcessId = 0;
        static void Process_Exited(object sender, EventArgs e)
        {
            // Clearing the id lets the next StartProcess call track its new process.
            snapShotProcessId = 0;
        }

        private static void ApplicationExit_CloseSnapShot(object sender, EventArgs e)
        {
            try
            {
                if (snapShotProcessId != 0)
                {
                    // 进程没有退出，则 kill 掉。
                    Process process = Process.GetProcessById(snapShotProcessId);
                    // GetProcessById throws when no process has that id, and the catch below
                    // traces that.
                    process?.Kill();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
            finally
            {
                // The reset runs even when the lookup or Kill throws, so a later launch can be
                // tracked again.
                snapShotProcessId = 0;
            }
        }
    }
}
