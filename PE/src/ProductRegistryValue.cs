using Microsoft.Win32;
using System;
using System.Globalization;
using System.Text;

/// <summary>
/// 产品的注册表属性值
/// </summary>
internal static class ProductRegistryValue
{
	/// <summary>
	/// 最新的安装进度
	/// </summary>
	public const string LastInstallVersion = "LastInstallVersion";
	/// <summary>
	/// 首次安装时间
	/// </summary>
	public const string FirstInstallDate = "FirstInstallDate";
	/// <summary>
	/// 首次启动时间
	/// </summary>
	public const string FirstStartTime = "FirstStartTime";
	/// <summary>
	/// 安装时间
	/// </summary>
	public const string InstallDate = "InstallDate";

	/// <summary>
	/// 获取最近的安装进度版本号
	/// </summary>
	/// <returns></returns>
	public static Version GetLastInstallVersion()
	{
		return GetLastInstallVersion(Registry.LocalMachine);
	}
	/// <summary>
	/// 获取最近的安装进度版本号
	/// </summary>
	/// <param name="registry"></param>
	/// <returns></returns>
	public static Version GetLastInstallVersion(RegistryKey registry)
	{
		return GetVersion(GetProductRegistryValue(registry, LastInstallVersion), minVersion);
	}

	/// <summary>
	/// 获取首次安装日期
	/// </summary>
	/// <returns></returns>
	public static DateTime GetFirstInstallLocalDate()
	{
		return GetFirstInstallLocalDate(Registry.LocalMachine);
	}
	/// <summary>
	/// 获取首次安装日期
	/// </summary>
	/// <param name="registry"></param>
	/// <returns></returns>
	public static DateTime GetFirstInstallLocalDate(RegistryKey registry)
	{
		return GetLocalDateTime(GetProductRegistryValue(registry, FirstInstallDate), DateTime.MinValue);
	}

	/// <summary>
	/// 是否为软件第一次启动（初次启动软件）
	/// </summary>
	/// <param name="appStartTime">软件启动时间</param>
	/// <returns></returns>
	public static bool IsFirstStart(DateTime appStartTime)
	{
		DateTime firstStartTime = GetFirstStartLocalTime();

		// A missing stored time, or one that fails to parse, counts as a first start.
		if (firstStartTime == DateTime.MinValue)
			return true;

		// The stored string keeps whole seconds only, so a launch that records its start time and
		// then checks that same time still matches. A stored 10:00:00 against a start of
		// 10:00:00.7 differs by 0.7 s and returns true, while a later launch differs by far more.
		return Math.Abs((appStartTime - firstStartTime).TotalSeconds) < 1; // 如果相差1秒内则认为是初次启动；
	}

	/// <summary>
	/// 获取软件首次启动的时间
	/// </summary>
	/// <returns></returns>
	public static DateTime GetFirstStartLocalTime()
	{
		RegistryKey registry = Registry.CurrentUser;
		string registryStr = GetProductRegistryValue(registry, FirstStartTime);

		if (string.IsNullOrEmpty(registryStr) && registry == Registry.LocalMachine)
			registryStr = GetProductRegistryValueWOW6432(registry, FirstStartTime);

		return GetLocalDateTime(registryStr, DateTime.MinValue);
	}
	/// <summary>
	/// 设置首次启动时间
	/// </summary>
	/// <param name="dateTime"></param>
	/// <param name="is64BitOperatingSystem"></param>
	public static void SetFirstStartLocalTime(DateTime dateTime, bool is64BitOperatingSystem)
	{
		RegistryKey registry = Registry.CurrentUser;
		// The time is converted to local time and written without fractional seconds, which is the
		// form GetFirstStartLocalTime parses.
		string registryStr = GetLocalDateTimeStringS(dateTime);
		SetProductRegistryValue(registry, FirstStartTime, registryStr);

		if (is64BitOperatingSystem && registry == Registry.LocalMachine)
			SetProductRegistryValueWOW6432(registry, FirstStartTime, registryStr);
	}

	/// <summary>
	/// 获取安装日期
	/// </summary>
	/// <returns></returns>
	public static DateTime GetInstallLocalDate()
	{
		return GetInstallLocalDate(Registry.LocalMachine);
	}
	/// <summary>
	/// 获取安装日期
	/// </summary>
	/// <param name="registry"></param>
	/// <returns></returns>
	public static DateTime GetInstallLocalDate(RegistryKey registry)
	{
		return GetLocalDateTime(GetProductRegistryValue(registry, InstallDate), DateTime.MinValue);
	}

	static string GetProductRegistryValue(RegistryKey rootRegistry, string registryName)
	{
		return GetRegistryValue(rootRegistry, @"SOFTWARE\Syromex\PDFelement12", registryName);
	}
	static string GetProductRegistryValueWOW6432(RegistryKey rootRegistry, string registryName)
	{
		string registrySubKey = GetRegistrySubKeyWOW6432ByRoot(@"SOFTWARE\Syromex\PDFelement12");
		return GetRegistryValue(rootRegistry, registrySubKey, registryName);
	}

	public static void SetProductRegistryValue(RegistryKey rootRegistry, string registryName, string value)
	{
		SetRegistryValue(rootRegistry, @"SOFTWARE\Syromex\PDFelement12", registryName, value);
	}
	public static void SetProductRegistryValueWOW6432(RegistryKey rootRegistry, string registryName, string value)
	{
		string registrySubKey = GetRegistrySubKeyWOW6432ByRoot(@"SOFTWARE\Syromex\PDFelement12");
		SetRegistryValue(rootRegistry, registrySubKey, registryName, value);
	}

	/// <summary>
	/// Inserts \WOW6432Node after a leading SOFTWARE, so SOFTWARE\A\B becomes
	/// SOFTWARE\WOW6432Node\A\B. A subkey that does not start with SOFTWARE is returned unchanged.
	/// </summary>
	public static string GetRegistrySubKeyWOW6432ByRoot(string registrySubKey)
	{
		GetRegistrySubKeyWOW6432ByRootItem("SOFTWARE", @"\WOW6432Node", ref registrySubKey);

		return registrySubKey;
	}
	static bool GetRegistrySubKeyWOW6432ByRootItem(string begin, string add, ref string registrySubKey)
	{
		// The match is a case-insensitive prefix test, and the result keeps the original casing of
		// the prefix.
		bool result = registrySubKey.StartsWith(begin, StringComparison.OrdinalIgnoreCase);

		if (result)
		{
			StringBuilder sb = new StringBuilder(registrySubKey.Length + 64);
			sb.Append(registrySubKey.Substring(0, begin.Length));
			sb.Append(add);
			sb.Append(registrySubKey.Substring(begin.Length));
			registrySubKey = sb.ToString();
		}

		return result;
	}

	public static string GetRegistryValue(RegistryKey registry, string registrySubKey, string registryName)
	{
		// Opens the subkey read-only. A missing subkey or a missing value makes the method return
		// null, which the parsers below treat like an empty string.
		using (RegistryKey rk = registry.OpenSubKey(registrySubKey))
		{
			return rk?.GetValue(registryName)?.ToString();
		}
	}

	static void SetRegistryValue(RegistryKey registry, string registrySubKey, string registryName, string value)
	{
		// Creates the subkey path when it is absent; the value is then written as a string.
		using (RegistryKey rk = registry.CreateSubKey(registrySubKey, RegistryKeyPermissionCheck.ReadWriteSubTree))
		{
			if (rk == null)
				return;

			rk.SetValue(registryName, value);
		}
	}

	/// <summary>
	/// 版本为0.0.0.0（初始化的时候最小值）
	/// </summary>
	static readonly Version minVersion = new Version(0, 0, 0, 0);
	static Version GetVersion(string versionString, Version defaultVersion)
	{
		Version result;

		try
		{
			// Empty input returns the default without tracing. A string that Version rejects, such
			// as a single number like 7, throws and is traced.
			if (string.IsNullOrEmpty(versionString))
				result = defaultVersion;
			else
				result = new Version(versionString);
		}
		catch (Exception ex)
		{
			result = defaultVersion;
			TraceException("Get version by string exception", ex);
		}

		return result;
	}
	public static bool IsNullOrEmpty(Version version)
	{
		if (version == null)
			return true;

		// Only all-zero components count as empty; 0.0 has Build and Revision of -1, so it is not
		// treated as empty.
		return version.Major == 0 && version.Minor == 0 && version.Build == 0 && version.Revision == 0;
	}

	static DateTime GetLocalDateTime(string timeString, DateTime defaultTime)
	{
		const DateTimeStyles styles = DateTimeStyles.AssumeLocal;

		DateTime result;

		try
		{
			// Parsed with the invariant culture; AssumeLocal treats strings without zone
			// information as local time.
			if (!string.IsNullOrEmpty(timeString) && DateTime.TryParse(timeString, DateTimeFormatInfo.InvariantInfo, styles, out result))
			{
				// Normalizes the result to Local kind: UTC values are converted, and unspecified
				// values are relabeled as local without shifting the clock time.
				switch (result.Kind)
				{
					case DateTimeKind.Utc:
						result = result.ToLocalTime();
						break;
					case DateTimeKind.Unspecified:
						result = new DateTime(result.Ticks, DateTimeKind.Local);
						break;
					default:
						break;// 只考虑非Local的情况
				}
			}
			else
				result = defaultTime;
		}
		catch (Exception ex)
		{
			result = defaultTime;
			TraceException("Get date time by string exception", ex);
		}

		return result;
	}

	public static string GetLocalDateTimeStringS(DateTime dateTime)
	{
		long ticks = dateTime.Ticks;
		DateTimeKind kind = dateTime.Kind;

		// default(DateTime), with zero ticks and unspecified kind, is written as is rather than
		// converted; any other non-local value is converted to local time before formatting.
		if (ticks != 0 || kind != DateTimeKind.Unspecified)
		{
			if (kind != DateTimeKind.Local)
				dateTime = dateTime.ToLocalTime();
		}

		// The "s" pattern has no offset and no fraction, so the time zone and any sub-second part
		// are lost.
		return dateTime.ToString("s");
	}

	static void TraceException(string message, Exception ex)
	{
		// The condition is always true, so every message and exception passed here is written to
		// the trace listeners.
		System.Diagnostics.Trace.WriteLineIf(true, string.Format("{0}\r\n{1}", message, ex));
	}
}
