/*
 * Reads and writes product values such as install version and dates under
 * SOFTWARE\Syromex\PDFelement13. By default the install values come from HKEY_LOCAL_MACHINE, and
 * the first-start time uses HKEY_CURRENT_USER. Values are stored as strings and parsed back into a
 * Version or a local DateTime, and missing or bad text yields a default instead of an exception.
 * Dates are written in the sortable "s" format without an offset and read back as local time,
 * which makes IsFirstStart work. On non-NT platforms, the reads return a default and the writes do
 * nothing.
 */
using System;
using Microsoft.Win32;

/// <summary>
/// 产品安装注册表项的值。
/// </summary>
internal static class ProductRegistryValue
{
    /// <summary>最后安装版本。</summary>
    public const string LastInstallVersion = "LastInstallVersion";

    /// <summary>首次安装日期。</summary>
    public const string FirstInstallDate = "FirstInstallDate";

    /// <summary>首次启动时间。</summary>
    public const string FirstStartTime = "FirstStartTime";

    /// <summary>安装日期。</summary>
    public const string InstallDate = "InstallDate";

    /// <summary>
    /// 获取安装的产品的版本。
    /// </summary>
    /// <returns>产品版本。如果未安装产品则返回 Null。</returns>
    public static Version GetLastInstallVersion()
    {
        return GetLastInstallVersion(Registry.LocalMachine);
    }
    /// <summary>
    /// 获取安装的产品的版本。
    /// </summary>
    /// <param name="registry">产品的安装注册表项。</param>
    /// <returns>产品版本。如果未安装产品则返回 Null。</returns>
    public static Version GetLastInstallVersion(RegistryKey registry)
    {
        return GetVersion(GetProductRegistryValue(registry, LastInstallVersion), minVersion);
    }
    /// <summary>
    /// 获取第一次安装产品的本地日期。
    /// </summary>
    /// <returns>产品安装的本地日期。如果第一次安装产品则返回任意值。</returns>
    public static DateTime GetFirstInstallLocalDate()
    {
        return GetFirstInstallLocalDate(Registry.LocalMachine);
    }
    /// <summary>
    /// 获取第一次安装产品的本地日期。
    /// </summary>
    /// <param name="registry">产品的安装注册表项。</param>
    /// <returns>产品安装的本地日期。如果第一次安装产品则返回任意值。</returns>
    public static DateTime GetFirstInstallLocalDate(RegistryKey registry)
    {
        // DateTime.MinValue marks a missing or unreadable value.
        return GetLocalDateTime(GetProductRegistryValue(registry, FirstInstallDate), DateTime.MinValue);
    }

    /// <summary>
    /// 检查应用程序是否第一次启动。
    /// </summary>
    /// <param name="appStartTime">应用程序的启动时间。</param>
    /// <returns>
    /// 如果应用程序第一次启动则返回 true，否则返回 false。
    /// </returns>
    public static bool IsFirstStart(DateTime appStartTime)
    {
        DateTime first = GetFirstStartLocalTime();
        if (first == DateTime.MinValue)
        {
            // No stored time yet, including on non-NT platforms where the getter returns
            // default(DateTime), counts as first start.
            return true;
        }
        // The one-second window absorbs the fraction that the "s" format drops. For example, a
        // stored 10:00:00 and a start time of 10:00:00.6 differ by 0.6 s, so this returns true,
        // while any later launch differs by more.
        return Math.Abs((appStartTime - first).TotalSeconds) < 1d;
    }
    /// <summary>
    /// 获取当前用户第一次启动产品的本地时间。
    /// </summary>
    /// <returns>当前用户第一次启动产品的本地时间。如果当前用户第一次启动产品则返回任意结果。</returns>
    public static DateTime GetFirstStartLocalTime()
    {
        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
        {
            RegistryKey rootRegistry = Registry.CurrentUser;
            string text = GetProductRegistryValue(rootRegistry, FirstStartTime);

            // 如果当前 Windows 登录账户不是管理员账户，那么安装后无法立即启动应用程序。为了让用户能在当前账户启动产品，那么安装过程中以管理员账户将注册表保存到当前账户的 HKEY_CURRENT_USER 下。
            if (string.IsNullOrEmpty(text) && (rootRegistry == Registry.LocalMachine))
            {
                text = GetProductRegistryValueWOW6432(rootRegistry, FirstStartTime);
            }
            // Parsing "s" text gives a local time. Absent text gives MinValue, which IsFirstStart
            // reads as a first start.
            return GetLocalDateTime(text, DateTime.MinValue);
        }
        return default(DateTime);
    }
    /// <summary>
    /// 设置当前用户第一次启动产品的本地时间。
    /// </summary>
    /// <param name="dateTime">当前用户第一次启动产品的本地时间。</param>
    /// <param name="is64BitOperatingSystem">支持系统是否是 64 位。</param>
    public static void SetFirstStartLocalTime(DateTime dateTime, bool is64BitOperatingSystem)
    {
        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
        {
            RegistryKey rootRegistry = Registry.CurrentUser;

            // Produces text of the form yyyy-MM-ddTHH:mm:ss in local time, without fractions or
            // offset, as GetLocalDateTime expects.
            string value = GetLocalDateTimeStringS(dateTime);
            // This creates the HKEY_CURRENT_USER product key if it does not exist.
            SetProductRegistryValue(rootRegistry, FirstStartTime, value);

            // 如果当前 Windows 登录账户不是管理员账户，那么安装后无法立即启动应用程序。为了让用户能在当前账户启动产品，那么安装过程中以管理员账户将注册表保存到当前账户的 HKEY_CURRENT_USER 下。
            if (is64BitOperatingSystem && (rootRegistry == Registry.LocalMachine))
            {
                SetProductRegistryValueWOW6432(rootRegistry, FirstStartTime, value);
            }
        }
    }

    /// <summary>
    /// 获取安装产品的本地日期。
    /// </summary>
    /// <returns>产品安装的本地日期。</returns>
    public static DateTime GetInstallLocalDate()
    {
        return GetInstallLocalDate(Registry.LocalMachine);
    }
    /// <summary>
    /// 获取安装产品的本地日期。
    /// </summary>
    /// <param name="registry">产品的安装注册表项。</param>
    /// <returns>产品安装的本地日期。</returns>
    public static DateTime GetInstallLocalDate(RegistryKey registry)
    {
        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
        {
            // A missing value gives MinValue.
            return GetLocalDateTime(GetProductRegistryValue(registry, InstallDate), DateTime.MinValue);
        }
        return default(DateTime);
    }

    // 获取当前产品注册表值。
    private static string GetProductRegistryValue(RegistryKey rootRegistry, string registryName)
    {
        // Every product value lives under this one fixed subkey of the given root.
        return GetRegistryValue(rootRegistry, @"SOFTWARE\Syromex\PDFelement13", registryName);
    }
    // 获取当前产品注册表值（WOW6432）。
    private static string GetProductRegistryValueWOW6432(RegistryKey rootRegistry, string registryName)
    {
        string registrySubKey = GetRegistrySubKeyWOW6432ByRoot(@"SOFTWARE\Syromex\PDFelement13");
        return GetRegistryValue(rootRegistry, registrySubKey, registryName);
    }
    // 设置当前产品注册表值。
    public static void SetProductRegistryValue(RegistryKey rootRegistry, string registryName, string value)
    {
        SetRegistryValue(rootRegistry, @"SOFTWARE\Syromex\PDFelement13", registryName, value);
    }
    // 设置当前产品注册表值（WOW6432）。
    public static void SetProductRegistryValueWOW6432(RegistryKey rootRegistry, string registryName, string value)
    {
        string registrySubKey = GetRegistrySubKeyWOW6432ByRoot(@"SOFTWARE\Syromex\PDFelement13");
        SetRegistryValue(rootRegistry, registrySubKey, registryName, value);
    }

    // 获取 SOFTWARE 子项的 WOW6432Node 注册表键名。
    public static string GetRegistrySubKeyWOW6432ByRoot(string registrySubKey)
    {
        // Only paths that start with SOFTWARE, in any case, change. For example,
        // SOFTWARE\Syromex\PDFelement13 becomes SOFTWARE\WOW6432Node\Syromex\PDFelement13; any
        // other path comes back unchanged.
        GetRegistrySubKeyWOW6432ByRootItem(@"SOFTWARE", @"\WOW6432Node", ref registrySubKey);
        return registrySubKey;
    }
    // 获取 SOFTWARE 子项的 WOW6432Node 注册表键名。
    private static bool GetRegistrySubKeyWOW6432ByRootItem(string begin, string add, ref string registrySubKey)
    {
        // The prefix test ignores case, so "software\..." is rewritten too.
        bool result = registrySubKey.StartsWith(begin, StringComparison.OrdinalIgnoreCase);
        if (result)
        {
            var text = new System.Text.StringBuilder(registrySubKey.Length + 64);
            // Copying the prefix from the input keeps the caller's casing, for example "software"
            // stays lowercase.
            text.Append(registrySubKey.Substring(0, begin.Length));
            text.Append(add);
            text.Append(registrySubKey.Substring(begin.Length));
            registrySubKey = text.ToString();
        }
        return result;
    }

    // 获取根的项的值。
    public static string GetRegistryValue(RegistryKey registry, string registrySubKey, string registryName)
    {
        // Non-NT platforms return an empty string, while a missing key or value returns null.
        // Callers treat both as empty through string.IsNullOrEmpty.
        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
        {
            // OpenSubKey opens read-only and returns null for a missing key, which the
            // null-conditional operators turn into a null result.
            using (RegistryKey registryKey = registry.OpenSubKey(registrySubKey))
            {
                // A DWORD value would come back as its decimal text, and a string value as-is.
                return registryKey?.GetValue(registryName)?.ToString();
            }
        }
        return string.Empty;
    }
    // 设置根项的值。
    private static void SetRegistryValue(RegistryKey registry, string registrySubKey, string registryName, string value)
    {
        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
        {
            // CreateSubKey opens the key or creates it. Errors such as lacking write access to
            // HKEY_LOCAL_MACHINE are not caught here and reach the caller.
            using (RegistryKey key = registry.CreateSubKey(registrySubKey, RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                if (key != null)
                {
                    // Passing a string stores the value as REG_SZ.
                    key.SetValue(registryName, value);
                }
            }
        }
    }

    // 获取表示版本号的字符串的版本号。
    private static Version GetVersion(string versionString, Version defaultVersion)
    {
        try
        {
            if (string.IsNullOrEmpty(versionString))
            {
                return defaultVersion;
            }
            // Version needs two to four numeric parts. For example, "13.0.1" parses, but "13"
            // alone throws and falls back to defaultVersion.
            return new Version(versionString);
        }
        catch (Exception ex)
        {
            TraceException("Get version by string exception", ex);
            return defaultVersion;
        }
    }
    public static bool IsNullOrEmpty(Version version)
    {
        // Only an all-zero four-part version such as minVersion is empty. "0.0" has Build and
        // Revision of -1, so it does not count.
        return (version == null) || ((version.Major == 0) && (version.Minor == 0) && (version.Build == 0) && (version.Revision == 0));
    }

    // 获取本地日期时间。
    private static DateTime GetLocalDateTime(string timeString, DateTime defaultTime)
    {
        try
        {
            if (!string.IsNullOrEmpty(timeString))
            {
                // AssumeLocal makes offset-free text, like that written by
                // GetLocalDateTimeStringS, parse as local time.
                if (System.DateTime.TryParse(timeString,
                    System.Globalization.DateTimeFormatInfo.InvariantInfo,
                    System.Globalization.DateTimeStyles.AssumeLocal,
                    out var d))
                {
                    switch (d.Kind)
                    {
                        case DateTimeKind.Unspecified:
                            // This relabels the same clock reading as Local without shifting it.
                            d = new DateTime(d.Ticks, DateTimeKind.Local);
                            break;
                        case DateTimeKind.Utc:
                            // A UTC result is shifted to local time so every return value has
                            // Local kind.
                            d = d.ToLocalTime();
                            break;
                    }
                    return d;
                }
            }
            return defaultTime;
        }
        catch (Exception ex)
        {
            TraceException("Get date time by string exception", ex);
            return defaultTime;
        }
    }
    public static string GetLocalDateTimeStringS(DateTime dateTime)
    {
        long ticks = dateTime.Ticks;
        var kind = dateTime.Kind;
        // default(DateTime), with zero ticks and Unspecified kind, is formatted as-is instead of
        // being shifted by the time-zone offset.
        if (ticks != 0 || kind != DateTimeKind.Unspecified)
        {
            if (kind != DateTimeKind.Local)
            {
                // ToLocalTime treats an Unspecified value as UTC, so a nonzero Unspecified input
                // is shifted.
                dateTime = dateTime.ToLocalTime();
            }
        }
        // The "s" pattern drops both fractional seconds and the kind.
        return dateTime.ToString("s");
    }

    // 捕获异常跟踪。
    private static void TraceException(string message, Exception ex)
    {
        // Because the condition is always true, every exception message is sent to the Trace
        // listeners.
        System.Diagnostics.Trace.WriteLineIf(true, $"{message}\r\n{ex}");
    }

    // 新安装产品注册表时使用的版本号。
    private static readonly Version minVersion = new Version(0, 0, 0, 0);
}
