/*
 * Finds command-line switches that start with '-' or '/' and reads their values. CheckSwitch and
 * FindSwitch fix the prefix characters and turn on case-insensitive current-culture matching, then
 * delegate to FindCmdLineSwitch. A value may be joined to the switch name or given as the next
 * argument.
 */
using System;
using System.Collections.Generic;

namespace PE.Mapi
{
	/// <summary>
	/// 命令行辅助类。
	/// </summary>
	static class MapiCommandLineHelper
	{
		/// <summary>
		/// 判断命令行参数 switchName 是否存在。命令行参数忽略大小写，
		/// switch 的字符仅为 - 或者 /
		/// </summary>
		public static bool CheckSwitch(string[] args, string switchName)
		{
			string switchValue;
			return FindCmdLineSwitch(args, 0, switchName, new []{'-', '/'}, true, out switchValue);
		}

		/// <summary>
		/// 判断命令行参数 switchName 是否存在。命令行参数忽略大小写，
		/// switch 的字符仅为 - 或者 /
		/// </summary>
		public static bool CheckSwitch(string[] args, int startIndex, string switchName)
		{
			string switchValue;
			return FindCmdLineSwitch(args, startIndex, switchName, new []{'-', '/'}, true, out switchValue);
		}

		public static bool FindSwitch(string[] args, int startIndex, string switchName, out string switchValue)
		{
			return FindCmdLineSwitch(args, startIndex, switchName, new[] { '-', '/' }, true, out switchValue);
		}

		/// <summary>
		/// Trace with {"/DllPath", "C:\x.dll"}: the first argument matches with an empty value, so
		/// the scan goes on. The next argument has no prefix, so it becomes the value.
		/// "-DllPathC:\x.dll" instead returns "C:\x.dll" at once. Matching is by prefix, so
		/// "/DllPathX" also matches "DllPath" with value "X". After a match with no value, other
		/// switch-style arguments are skipped until a plain argument appears.
		/// </summary>
		public static bool FindCmdLineSwitch(string[] args, int startIndex, string switchName, char[] switchChars, bool ignoreCase, out string switchValue)
		{
			switchValue = string.Empty;

			bool exist = false;
			List<char> switchCharsCollection = new List<char>(switchChars);
			StringComparison comparison = StringComparison.CurrentCulture;
			if (ignoreCase)
			{
				comparison = StringComparison.CurrentCultureIgnoreCase;
			}

			for (int i = startIndex; i < args.Length; i++)
			{
				var arg = args[i];
				if ( ! string.IsNullOrEmpty(arg)
					&& (switchCharsCollection.IndexOf(arg[0]) >= 0))
				{
					// The prefix character is dropped and whitespace trimmed, so "/ DllPath"
					// matches too.
					var newArg = arg.Substring(1).Trim();
					if (newArg.StartsWith(switchName, comparison)
						&& (newArg.Length >= switchName.Length))
					{
						exist = true;
						switchValue = newArg.Substring(switchName.Length);
						if ( ! string.IsNullOrEmpty(switchValue))
						{
							break;
						}
					}
				}
				else
				{
					if (exist)
					{
						//匹配成功，即紧随的参数存放值
						switchValue = arg;
						break;
					}
				}
			}

			// True even when no value was found, in which case switchValue is empty.
			return exist;
		}
	}
}
