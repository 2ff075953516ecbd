using System;
using System.Collections.Generic;

namespace PE.Mapi
{
	/// <summary>
	/// URL 辅助类。
	/// </summary>
	static class MapiUrlHelper
	{
		/// <summary>
		/// 将 URL 的查询部分解析为字典，名称忽略大小写。
		/// The part before '?' is kept as it stands under baseUrlKey; each query value is unescaped.
		/// </summary>
		public static Dictionary<string, string> CreateQueryDictionary(string url, string baseUrlKey)
		{
			Dictionary<string, string> parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

			int queryIndex = url.IndexOf('?');
			if (queryIndex >= 0)
			{
				foreach (string pair in url.Substring(queryIndex + 1).Split('&'))
				{
					int valueIndex = pair.IndexOf('=');
					if (valueIndex > 0)
					{
						parameters[pair.Substring(0, valueIndex)] = Uri.UnescapeDataString(pair.Substring(valueIndex + 1));
					}
				}
			}

			parameters[baseUrlKey] = (queryIndex >= 0) ? url.Substring(0, queryIndex) : url;
			return parameters;
		}
	}
}
