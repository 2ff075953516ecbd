/*
 * Writes a Windows shortcut (.lnk) at a given path through the Windows Script Host COM library,
 * filling in its target, description, icon and arguments before saving it.
 */
using IWshRuntimeLibrary;
using System.Diagnostics;

namespace PE.Common
{
    public static class ShortcutHelper
    {
        /// <summary>
        /// 创建快捷方式
        /// </summary>
        public static void Create (string shortcutPath, string targetPath, string description = null, string iconLocation = null, string arguments = null)
        {
            IWshShell3 shell = new WshShellClass ();
            IWshShortcut link = (IWshShortcut)shell.CreateShortcut (shortcutPath);
            link.TargetPath = targetPath;
            // Window style 1 opens the target in a normal, activated window.
            link.WindowStyle = 1;
            link.Description = description;
            // Without an explicit icon, the target path itself becomes the icon source, so an
            // executable shows its own icon.
            link.IconLocation = string.IsNullOrEmpty (iconLocation) ? targetPath : iconLocation;
            link.Arguments = arguments;
            link.Save ();
        }


        /// <summary>
        /// Because of the Conditional attribute, calls to this method are dropped from builds
        /// without the DEBUG symbol; it sets Ctrl+F1 as the hotkey of a fixed Startup-folder
        /// shortcut.
        /// </summary>
        [Conditional ("DEBUG")]
        public static void Test ()
        {
            string path = @"C:\Users\user\AppData\Roaming\Microsoft\Windows\Start Menu\Programs\Startup\Snipaste1.lnk";
            IWshRuntimeLibrary.WshShell shell = new WshShellClass ();
            IWshRuntimeLibrary.IWshShortcut link = (IWshShortcut)shell.CreateShortcut (path);
            string b = link.Hotkey;
            link.Hotkey = "Ctrl+F1";
            link.Save ();
        }
    }
}
