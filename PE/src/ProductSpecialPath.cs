using System;
using System.IO;

/// <summary>
/// 产品的特殊目录
/// </summary>
internal static class ProductSpecialPath
{
	/// <summary>
	/// 文档目录（我的文档）
	/// </summary>
	/// <returns></returns>
	public static string GetMyDocumentsFolder()
	{
		// Resolves to <My Documents>\Syromex\PDFelement12. The folder is not created here.
		return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Syromex"), "PDFelement12");
	}
	/// <summary>
	/// 临时目录
	/// </summary>
	/// <returns></returns>
	public static string GetMyTempFolder()
	{
		// Resolves to <temp>\Syromex\PDFelement12. The folder is not created here.
		return Path.Combine(Path.Combine(Path.GetTempPath(), "Syromex"), "PDFelement12");
	}
}
