using System;
using System.IO;

/// <summary>
/// 与产品相关的特殊路径。
/// </summary>
internal static class ProductSpecialPath
{
    /// <summary>
    /// 获取当前用户的“我的文档”目录。
    /// </summary>
    public static string GetMyDocumentsFolder()
    {
        // Builds <My Documents>\Syromex\PDFelement13. The folder is not created here.
        return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Syromex"), "PDFelement13");
    }
    /// <summary>
    /// 获取当前用户的临时目录。
    /// </summary>
    public static string GetMyTempFolder()
    {
        // Builds <temp>\Syromex\PDFelement13. The folder is not created here.
        return Path.Combine(Path.Combine(Path.GetTempPath(), "Syromex"), "PDFelement13");
    }
}
