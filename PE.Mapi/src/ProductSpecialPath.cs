/*
 * Builds per-product folder paths, one under the user's Documents folder and one under the temp
 * folder, each ending in Syromex\PDFelement11. The folders are not created here.
 */
using System;
using System.IO;

/// <summary>
/// 产品的特殊路径。
/// </summary>
static class ProductSpecialPath
{
	public static string GetMyDocumentsFolder()
	{
		string documentPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Syromex");
		documentPath = Path.Combine(documentPath, "PDFelement11");
		return documentPath;
	}

	public static string GetMyTempFolder()
	{
		string tempPath = Path.Combine(Path.GetTempPath(), "Syromex");
		tempPath = Path.Combine(tempPath, "PDFelement11");
		return tempPath;
	}
}
