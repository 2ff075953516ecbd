using System;
using Microsoft.Win32;

internal static class ProductRegistryValue
{
	/// <summary>
	/// Default for a missing or unparsable version; IsNullOrEmpty treats it as empty.
	/// </summary>
	private static readonly Version minVersion = new Version(0, 0, 0, 0);

	public const string LastInstallVersion = "LastInstallVersion";
	public const string FirstInstallDate = "FirstInstallDate";

	public const string FirstStartTime = "FirstStartTime";
	public const string InstallDate = "InstallDate";

	public static Version GetLastInstallVersion()
	{
		return GetLastInstallVersion(Registry.LocalMachine);
	}

	public static Version GetLastInstallVersion(RegistryKey registry)
	{
		string lastInstallValue = GetProductRegistryValue(registry, LastInstallVersion);
		return GetVersion(lastInstallValue, minVersion);
	}

	public static DateTime GetFirstInstallLocalDate()
	{
		return GetFirstInstallLocalDate(Registry.LocalMachine);
	}

	public static DateTime GetFirstInstallLocalDate(RegistryKey registry)
	{
		string firstInstallValue = GetProductRegistryValue(registry, FirstInstallDate);
		return GetLocalDateTime(firstInstallValue, DateTime.MinValue);
	}

	public static DateTime GetFirstStartLocalTime()
	{
		RegistryKey registry = Registry.CurrentUser;
		string firstValue = GetProductRegistryValue(registry, FirstStartTime);
		if (string.IsNullOrEmpty(firstValue) && (registry == Registry.LocalMachine))
		{
			firstValue = GetProductRegistryValueWOW6432(registry, FirstStartTime);
		}

		return GetLocalDateTime(firstValue, DateTime.MinValue);
	}

	public static void SetFirstStartLocalTime(DateTime dateTime, bool is64BitOperatingSystem)
	{
		RegistryKey registry = Registry.CurrentUser;
		// Stored in the sortable "s" pattern (yyyy-MM-ddTHH:mm:ss) as local time, so fractions of
		// a second are dropped.
		string value = GetLocalDateTimeStringS(dateTime);

		SetProductRegistryValue(registry, FirstStartTime, value);
		if (is64BitOperatingSystem && (registry == Registry.LocalMachine))
		{
			SetProductRegistryValueWOW6432(registry, FirstStartTime, value);
		}
	}

	public static DateTime GetInstallLocalDate()
	{
		return GetInstallLocalDate(Registry.LocalMachine);
	}

	public static DateTime GetInstallLocalDate(RegistryKey registry)
	{
		string install = GetProductRegistryValue(registry, InstallDate);
		return GetLocalDateTime(install, DateTime.MinValue);
	}

	private static string GetProductRegistryValue(RegistryKey rootRegistry, string registryName)
	{
		string registrySubKey = @"SOFTWARE\Syromex\PDFelement11";
		//return value
		return GetRegistryValue(rootRegistry, registrySubKey, registryName);
	}

	private static string GetProductRegistryValueWOW6432(RegistryKey rootRegistry, string registryName)
	{
		string registrySubKey = @"SOFTWARE\Syromex\PDFelement11";
		registrySubKey = GetRegistrySubKeyWOW6432ByRoot(registrySubKey);

		//return value
		return GetRegistryValue(rootRegistry, registrySubKey, registryName);
	}

	public static void SetProductRegistryValue(RegistryKey rootRegistry, string registryName, string value)
	{
		string registrySubKey = @"SOFTWARE\Syromex\PDFelement11";
		SetRegistryValue(rootRegistry, registrySubKey, registryName, value);
	}

	public static void SetProductRegistryValueWOW6432(RegistryKey rootRegistry, string registryName, string value)
	{
		string registrySubKey = @"SOFTWARE\Syromex\PDFelement11";
		registrySubKey = GetRegistrySubKeyWOW6432ByRoot(registrySubKey);

		SetRegistryValue(rootRegistry, registrySubKey, registryName, value);
	}

	public static string GetRegistrySubKeyWOW6432ByRoot(string registrySubKey)
	{
		const string rootReg = @"SOFTWARE";
		const string wow6432NodeReg = @"\WOW6432Node";

		GetRegistrySubKeyWOW6432ByRootItem(rootReg, wow6432NodeReg, ref registrySubKey);
		return registrySubKey;
	}

	
	/// <summary>
	/// Matching is case-insensitive: "SOFTWARE\A" becomes "SOFTWARE\WOW6432Node\A". When the prefix
	/// is absent, the string is left unchanged and false is returned.
	/// </summary>
	private static bool GetRegistrySubKeyWOW6432ByRootItem(string begin, string add, ref string registrySubKey)
	{
		bool isContainsAdd = registrySubKey.StartsWith(begin, StringComparison.OrdinalIgnoreCase);
		if (isContainsAdd)
		{
			System.Text.StringBuilder keyBuilder = new System.Text.StringBuilder(registrySubKey.Length + 64);
			keyBuilder.Append(registrySubKey.Substring(0, begin.Length));
			keyBuilder.Append(add);
			keyBuilder.Append(registrySubKey.Substring(begin.Length));

			registrySubKey = keyBuilder.ToString();
		}

		return isContainsAdd;
	}

	public static string GetRegistryValue(RegistryKey registry, string registrySubKey, string registryName)
	{
		string registryValue;
		using (RegistryKey productKey = registry.OpenSubKey(registrySubKey))
		{
			// Non-string values such as DWORDs come back through ToString; a missing value yields
			// null.
			registryValue = (productKey != null) ? (productKey.GetValue(registryName)?.ToString()) : null;
		}

		return registryValue;
	}

	private static void SetRegistryValue(RegistryKey registry, string registrySubKey, string registryName, string value)
	{
		// CreateSubKey opens the key or creates the whole path. There is no catch here, so access
		// errors reach the caller.
		using (RegistryKey productKey = registry.CreateSubKey(registrySubKey, RegistryKeyPermissionCheck.ReadWriteSubTree))
		{
			if (productKey != null)
			{
				productKey.SetValue(registryName, value);
			}
		}
	}

	private static Version GetVersion(string versionString, Version defaultVersion)
	{
		Version version;
		try
		{
			version = string.IsNullOrEmpty(versionString) ? defaultVersion : new Version(versionString);
		}
		catch (Exception ex)
		{
			version = defaultVersion;
			TraceException("Get version by string exception", ex);
		}

		return version;
	}

	public static bool IsNullOrEmpty(Version version)
	{
		return (version == null)
			|| ((version.Major == 0) && (version.Minor == 0) && (version.Build == 0) && (version.Revision == 0));
	}

	private static DateTime GetLocalDateTime(string timeString, DateTime defaultTime)
	{
		DateTime dateTime;
		try
		{
			// InvariantInfo keeps parsing independent of the user's culture; AssumeLocal reads a
			// string with no offset as local time.
			if (string.IsNullOrEmpty(timeString)
				|| ! DateTime.TryParse(timeString, System.Globalization.DateTimeFormatInfo.InvariantInfo,
					System.Globalization.DateTimeStyles.AssumeLocal, out dateTime))
			{
				dateTime = defaultTime;
			}
			else
			{
				// An Unspecified result is relabelled Local without shifting its ticks, and a Utc
				// result is converted. Every parsed value is therefore Local; only the default
				// keeps its own kind.
				if (dateTime.Kind == DateTimeKind.Unspecified)
				{
					dateTime = new DateTime(dateTime.Ticks, DateTimeKind.Local);
				}
				else if (dateTime.Kind == DateTimeKind.Utc)
				{
					dateTime = dateTime.ToLocalTime();
				}
			}
		}
		catch (Exception ex)
		{
			dateTime = defaultTime;
			TraceException("Get date time by string exception", ex);
		}

		return dateTime;
	}

	public static string GetLocalDateTimeStringS(DateTime dateTime)
	{
		long ticks = dateTime.Ticks;
		DateTimeKind kind = dateTime.Kind;
		// default(DateTime), with zero ticks and Unspecified kind, is formatted as is. Any other
		// non-Local value goes through ToLocalTime, which treats Unspecified as UTC.
		if ((ticks != 0L) || (kind != DateTimeKind.Unspecified))
		{
			if (kind != DateTimeKind.Local)
			{
				dateTime = dateTime.ToLocalTime();
			}
		}

		return dateTime.ToString("s");
	}

	private static void TraceException(string message, Exception ex)
	{
		// The condition is always true, so the message is written with the exception's text on the
		// next line.
		System.Diagnostics.Trace.WriteLineIf(true, string.Format("{0}\r\n{1}", message, ex));
	}
}
