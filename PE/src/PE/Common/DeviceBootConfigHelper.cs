/*
 * Reports whether a tray-notification startup entry exists for a tool. It passes a shortcut name
 * and a file name without extension to DeploymentAppStart, and the two fixed wrappers cover the
 * toolbox and screenshot entries.
 */
namespace PE.Common
{
    /// <summary>
    /// 设备启动配置帮助类
    /// 比如 开始菜单 - 启动项 菜单项配置
    /// </summary>
    public class DeviceBootConfigHelper
    {
        /// <summary>
        /// 查找是否托盘通知菜单配置的PDF工具箱
        /// </summary>
        public static bool FindPDFToolboxNotify ()
        {
            return FindNotifyDeviceBoot ("Syromex PEToolbox.lnk", "PDFToolbox");
        }


        public static bool FindScreenshotNotify ()
        {
            return FindNotifyDeviceBoot ("Syromex PEScreenshot.lnk", "ScreenshotTool");
        }

        /// <summary>
        /// 查找是否托盘通知菜单配置的启动工具
        /// </summary>
        /// <param name="startupName">启动项名称</param>
        /// <param name="fileNameWithoutExtension">不含扩展名的文件名</param>
        public static bool FindNotifyDeviceBoot (string startupName, string fileNameWithoutExtension)
        {
            // A new DeploymentAppStart is created on every call, so this helper keeps no instance
            // or result between queries.
            PE.StartupParameters.DeploymentAppStart deploymentAppStart = new PE.StartupParameters.DeploymentAppStart ();
            return deploymentAppStart.FindNotifyDeviceBoot (startupName, fileNameWithoutExtension);
        }
    }
}
