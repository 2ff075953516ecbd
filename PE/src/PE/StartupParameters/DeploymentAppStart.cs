/*
 * Runs a deployment helper executable from the application's base directory with a command line
 * built from a startup name and a file name, and returns true only when the helper starts and
 * exits with code 0. GetAppPath supplies the executable path, and StartProcess starts a process
 * without waiting for it and traces any failure.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using PE.Common;

namespace PE.StartupParameters
{
    class DeploymentAppStart
    {
        public bool FindNotifyDeviceBoot(string startupName, string path)
        {
            var dstArgs = new List<string>(5) { ToolCommand.GetArgument("findnotifydeviceboot"), ToolCommand.GetArgument("path") };
            // Only the bare name is passed, so a path such as C:\docs\report.pdf becomes report.
            path = Path.GetFileNameWithoutExtension(path);
            dstArgs.Add(path);
            dstArgs.Add(ToolCommand.GetArgument("deviceboot"));
            dstArgs.Add(startupName);

            var arguments = ToolCommand.CombineUnquotedArguments(dstArgs);
            var fileName = GetAppPath();

            var result = false;
            try
            {
                // If the executable is missing, nothing starts and the method returns false.
                if (File.Exists(fileName))
                {
                    using (var process = Process.Start(fileName, arguments))
                    {
                        // Blocks the caller until the helper exits; any exception from starting or
                        // waiting is traced below, and false is returned.
                        process.WaitForExit();
                        result = process.ExitCode == 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.Write("WaitProcessExit error, fileName: " + fileName + ", arguments: " + arguments + ", exception: ");
                Trace.WriteLine(ex);
            }

            return result;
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
            const string appName = "PEToolDeployment.exe";

            return Path.Combine(directory, appName);
        }
        public static string GetAppPath()
        {
            return GetAppPath(AppDomain.CurrentDomain.BaseDirectory);
        }
    }
}
