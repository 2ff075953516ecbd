/*
 * Registers or removes the shell-extension sparse package for the current process, then tells
 * Explorer that file associations changed. It always removes any package named
 * PDFelement.ShellExtension first and then registers PEShellExtension.msix from the program
 * folder, unless the only argument is "/u" in any case. The exit code is 0 when the last package
 * step succeeded and 1 otherwise.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using PEShellExtension.Msix;

namespace PEShellExtension.Installer2
{
    static class Program
    {
        private const int SHCNE_ASSOCCHANGED = 0x08000000;
        private const int SHCNF_IDLIST = 0x0000;

        [DllImport("shell32.dll")]
        private static extern int SHChangeNotify(int eventId, int flags, IntPtr item1, IntPtr item2);

        static void Main(string[] args)
        {
            bool result = false;
            // 支持 Sparse 的最低系统是 Windows 10 Version 2004 (Build 19041).
            if (Environment.OSVersion.Version >= new Version(10, 0, 19041))
            {
                string baseFolder = AppDomain.CurrentDomain.BaseDirectory;
                string msixFilePath = Path.Combine(baseFolder, "PEShellExtension.msix");
                result = PackageHelper.RemoveSparsePackage("PDFelement.ShellExtension");
                if (args == null || args.Length != 1 || !string.Equals(args[0], "/u", StringComparison.OrdinalIgnoreCase))
                {
                    // 传入的参数不是 /u 时，说明执行安装操作。
                    result = PackageHelper.RegisterSparsePackage(baseFolder, msixFilePath);
                }
                // 通知 CurrentUser 的资源管理器更新文件图标。
                SHChangeNotify(SHCNE_ASSOCCHANGED, SHCNF_IDLIST, IntPtr.Zero, IntPtr.Zero);
            }
            // On builds below 19041, result stays false, so the exit code is 1. After "/u", the
            // code reflects only the removal, and removal reports false when no matching package
            // was installed.
            Environment.ExitCode = result ? 0 : 1;
        }
    }
}
