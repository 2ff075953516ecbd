/*
 * Launches a separate toolbox executable with a command line built for a requested startup mode,
 * entrance, files, passwords or conversion target. Each public Start method has the shared
 * ParameterParser turn its inputs into argument strings. The typed StartProcess then appends the
 * handle of the topmost owning form when one is found, prefixes the command for the startup type,
 * and hands the combined string to Process.Start. The executable is looked for first in the
 * application's base directory and then under an install path read from HKLM.
 * ActiveMainFormCallback is static, so all instances share it as the fallback form source.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using PE.Common;
using Microsoft.Win32;

namespace PE.StartupParameters
{
    internal class ToolboxStart
    {
        #region Private Variables
        public const string PEToolboxAppName = "PDFToolbox";
        private const string exe = "PDFToolbox.exe";
        /// <summary>
        /// Subkey opened under HKEY_LOCAL_MACHINE by GetFileNameByReg; its installKey value is the
        /// folder expected to contain exe.
        /// </summary>
        private const string regKey = "SOFTWARE\\Syromex\\PDFelement12";
        private const string installKey = "InstallPath";
        #endregion

        /// <summary>
        /// Created once in the constructor and reused by every Start overload; Parser exposes the
        /// same instance to callers.
        /// </summary>
        private readonly ParameterParser parser;

        public ParameterParser Parser
        {
            get { return this.parser; }
        }

        /// <summary>
        /// Constructor for ToolboxStart Class
        /// </summary>
        public ToolboxStart()
        {
            this.parser = new ParameterParser();
        }

        public void ModalStart()
        {
            this.StartProcess(StartupType.Modal);
        }

        public int StartExit()
        {
            // The resolved path can be an empty string when neither the local file nor the
            // registry entry exists.
            return ToolExitHelper.StartExit(GetExistedFile(), false, 1000);
        }

        /// <summary>
        /// Unlike the other overloads, this builds its own list and calls the string StartProcess
        /// directly, so no startup-type command and no owner handle are added. With a null entrance
        /// and enableNotify true, the list holds only the quoted activateform argument and
        /// enablenotify with "1".
        /// </summary>
        public void StartActivateForm(string entrance, bool enableNotify = true)
        {
            List<string> commandLists = new List<string>(2);
            commandLists.Add(ToolCommand.GetQuotedArgument("activateform"));
            // A null or empty entrance leaves out the entrance arguments entirely.
            if (!string.IsNullOrEmpty(entrance))
            {
                commandLists.Add(this.parser.GenEntranceArguments(entrance));
            }
            commandLists.Add(ToolCommand.GetQuotedArgument("enablenotify", enableNotify ? "1" : "0"));
            string arguments = ToolCommand.CombineArguments(commandLists);
            this.StartProcess(arguments);
        }

        /// <summary>
        /// Always starts in Home mode, and the entrance is passed to the parser without the empty
        /// check that StartActivateForm makes.
        /// </summary>
        public void Start(string entrance)
        {
            string entranceArguments = this.parser.GenEntranceArguments(entrance);
            this.StartProcess(StartupType.Home, entranceArguments);
        }

        public void Start(StartupType type, string entrance, bool enableNotify = true)
        {
            string entranceArguments = this.parser.GenEntranceArguments(entrance);
            string enableNotifyArgument = ToolCommand.GetQuotedArgument("enablenotify", enableNotify ? "1" : "0");
            this.StartProcess(type, entranceArguments, enableNotifyArgument);
        }

        /// <summary>
        /// Just to support help viewer style
        /// </summary>
        /// <param name="type"></param>
        /// <param name="file"></param>
        /// <param name="pwd"></param>
        public void Start(StartupType type, string file, string pwd)
        {
            this.StartProcess(type, this.parser.GenFileArguments(file, pwd));
        }

        /// <summary>
        /// Just to support merge viewer style
        /// </summary>
        /// <param name="type"></param>
        /// <param name="files"></param>
        public void Start(StartupType type, IEnumerable<string> files)
        {
            this.StartProcess(type, this.parser.GenFileArguments(files));
        }

        /// <summary>
        /// File arguments are placed before entrance arguments on the command line.
        /// </summary>
        public void Start(StartupType type, IEnumerable<string> files, string entrance)
        {
            this.StartProcess(type, this.parser.GenFileArguments(files), this.parser.GenEntranceArguments(entrance));
        }

        public void Start(StartupType type, Dictionary<string, string> files)
        {
            this.StartProcess(type, this.parser.GenFileArguments(files));
        }

        /// <summary>
        /// Just to support convert single file style
        /// </summary>
        /// <param name="target"></param>
        /// <param name="file"></param>
        /// <param name="pwd"></param>
        /// <param name="entrance"></param>
        public void StartConvert(string target, string file, string pwd, string entrance)
        {
            // Arguments are combined in the order convert type, file with password, then entrance.
            string convertTypeArguments = this.parser.GenConvertTypeArguments(target);
            string entranceArguments = this.parser.GenEntranceArguments(entrance);
            this.StartProcess(StartupType.Convert, convertTypeArguments, this.parser.GenFileArguments(file, pwd), entranceArguments);
        }

        /// <summary>
        /// Just to support merge convert even multiple files including protected
        /// </summary>
        /// <param name="files">All files to be converted, if has protected file, the then file must follow ':' identification character!</param>
        public void StartConvert(IEnumerable<string> files)
        {
            this.StartProcess(StartupType.Convert, this.parser.GenFileArguments(files));
        }

        public void StartConvert(string target, Dictionary<string, string> files)
        {
            this.StartProcess(StartupType.Convert, this.parser.GenConvertTypeArguments(target), this.parser.GenFileArguments(files));
        }

        #region  Private Methods

        /// <summary>
        /// When an owner handle is found it becomes the last argument. With two arguments,
        /// newParams has length 3 and index 2 receives the MainArg parameter holding the handle.
        /// </summary>
        private void StartProcess(StartupType startupType, params string[] arguments)
        {
            string handle = this.GetActiveHandle();
            if (!string.IsNullOrEmpty(handle))
            {
                string[] newParams = new string[arguments.Length + 1];
                arguments.CopyTo(newParams, 0);

                newParams[arguments.Length] = this.parser.GenParam(ParameterParser.MainArg, handle);
                arguments = newParams;
            }

            // The startup type selects the command word from ToolboxParameter.SupportStartup,
            // which the parser places ahead of the other arguments.
            string commandParameter = ToolboxParameter.SupportStartup[startupType];
            this.StartProcess(this.parser.GenArguments(commandParameter, arguments));
        }

        private void StartProcess(string arguments)
        {
            // The toolbox is looked for in the application folder, not in the current working
            // directory.
            string fileName = GetExistedFile();

            // Any exception from Process.Start, such as one caused by an empty path when the
            // toolbox is not found, is caught and only traced, so callers get neither an exception
            // nor a failure result.
            try
            {
                Process.Start(fileName, arguments);
            }
            catch (Exception ex)
            {
                // Write without a newline keeps the exception text that follows on the same trace
                // line.
                Trace.Write(string.Concat(
                    "StartProcess error, fileName: ",
                    fileName,
                    ", arguments: ",
                    arguments,
                    ", exception: "));
                Trace.WriteLine(ex);
            }
        }

        private string GetExistedFile()
        {
            // BaseDirectory is the application folder, so the result does not depend on the
            // working directory.
            string localFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe);
            return File.Exists(localFile) ? localFile : this.GetFileNameByReg();
        }

        private string GetFileNameByReg()
        {
            object regValue;
            // OpenSubKey returns null when the key is missing; the null-conditional call then
            // leaves regValue null.
            using (RegistryKey regKeyPath = Registry.LocalMachine.OpenSubKey(regKey))
            {
                regValue = regKeyPath?.GetValue(installKey);
            }
            string installPath = regValue?.ToString();
            // An empty string, not null, signals that no install path is registered; the combined
            // path is not checked for existence.
            return string.IsNullOrEmpty(installPath) ? string.Empty : Path.Combine(installPath, exe);
        }

        private string GetActiveHandle()
        {
            string handle = string.Empty;

            // The callback supplies a form when none of this application's forms is active, for
            // example when the application is not in the foreground. If the callback is unset,
            // form is null and no handle is returned.
            Form form = Form.ActiveForm ?? (ActiveMainFormCallback?.Invoke());

            // Walks the Owner chain up to the top-level form, so a dialog owned by the main form
            // yields the main form's handle.
            while (form != null)
            {
                Form owner = form.Owner;
                if (owner == null)
                {
                    break;
                }
                form = owner;
            }

            if (form != null)
            {
                // The window handle is passed as its decimal string form.
                handle = form.Handle.ToString();
            }

            return handle;
        }

        /// <summary>
        /// Static, so a single callback set here serves every ToolboxStart instance.
        /// </summary>
        internal static FormCallback ActiveMainFormCallback { get; set; }
        internal delegate Form FormCallback();

        #endregion Private Methods
    }
}
