using System;
using System.IO;

/// <summary>
/// AssemblyInfo
/// </summary>
static class AssemblyInfo
{
    public static readonly Version VersionInfo = new Version(FileVersion);

    public static string UserDataDirPath
    {
        get
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Path.Combine(Company, UserDataAppName));
        }
    }

    public static string CommonUserDataDirPath
    {
        get
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Path.Combine(Company, UserDataAppName));
        }
    }

    public static string LogDirPath
    {
        get
        {
            return Path.Combine(UserDataDirPath, "Log");
        }
    }

    public static readonly string ShortVersion = VersionInfo.ToString(3);
    public static readonly int MajorVersion = VersionInfo.Major;
    public static readonly BrandType BrandType = BrandType.PDFelement;
    public const string Version = "12.1.28.4370";
    public const string FileVersion = "12.1.28.4370";
    public const string PreviewVersion = "1.0.0.90";
    public const string PreviewDisplayName = "PDFelement PDF Previewer";
    public const int BusinessPrimaryPID = 5501;
    private const string AddInVersion = "12.0";
    public const string ShellContextMenuVersion = "12.0.0.0";
    public const string OfficeAddInVersion = "12.0.1.0";
    public const string RegKey = @"SOFTWARE\Syromex\PDFelement12";

    public const string Company = "Syromex";
    public const string ProductName = "PDFelement";
    public const string FullProductName = Company + @" " + ProductName;

    public const string ScannerAppName = "ScannerApp";
    public const string ToolboxAppName = "PDFToolbox";

    public const string Copyright = "Copyright © 2026 Syromex. All rights reserved.";
    public const string AddInMinorVersion = "0";
    public const string PreviewClsid = "815BAF99-0C5D-4FA8-8CCD-1129EE6D25B9";
    public const string ShellContextMenuID = "ea6c980d-7823-3752-88ac-d43b3a873d20";
    public const string ShellExtensionContextMenuID = "{AA3D0C70-B022-4A6F-8BE5-74956B0619F8}";
    public const string PEOfficeAddInCLSID = "BC49D5E2-91AB-411B-A09A-43D09A15BF59";

    public const string UserDataAppName = @"PDFelement12";
    public const string AppMutex = @"PDFelement12";
    public const string ToolboxMutex = "PDFToolbox12";
    public const string OCRMutex = "OCRInstalling12";
    public const string DCMutex = "DCInstalling12";
    public const string InstallerMutex = "PDFelementInstaller12";

    public const string MainExeName = "PDFelement.exe";
    public const int PrimaryPID = 5239;
    public const string Protocol = "wspe8://";
    public const string ToolboxProtocol = "wspet://";

    public const string BugsplatDatabase = "YOUR_BUGSPLAT_DATABASE";
    public const string BugsplatAppName = "PDFelement_win";
    public const string DefaultSkin = "PDFelement";
    public const string DefaultLanguage = "ENG";

    public const string RegInstallName = "InstallName";

    public const string GA3TrackingID = "YOUR_GA3_TRACKING_ID";
    public const string GA4TrackingID = "YOUR_GA4_TRACKING_ID";
    public const string GA4ApiSecret = "YOUR_GA4_API_SECRET";
    public const string PETrayName = "PDFelement Tray";

    public static bool IsPDFelement
    {
        get
        {
            return BrandType == BrandType.PDFelement;
        }
    }

    public static bool IsSolmeVelPDF
    {
        get
        {
            return BrandType == BrandType.SolmeVelPDF;
        }
    }

    public static bool IsDrariLixALPDF
    {
        get
        {
            return BrandType == BrandType.DrariLixALPDF;
        }
    }

    public static bool IsPDFReaderForSelrazo
    {
        get
        {
            return BrandType == BrandType.SelrazoPDFReader;
        }
    }

    public static bool IsPDFReader
    {
        get
        {
            return BrandType == BrandType.PDFReader;
        }
    }

    /// <summary>
    /// 是否是预发布版本，包括内测版，试用版等
    /// </summary>
    public static bool PreRelease
    {
        get
        {
            return IsAlpha || IsBeta || IsTrial;
        }
    }

    public static bool IsAlpha
    {
        get
        {
            return false;
        }
    }

    public static bool IsBeta
    {
        get
        {
            return false;
        }
    }

    public static bool IsTrial
    {
        get
        {
            return false;
        }
    }

    public static bool IsDebug
    {
        get { return false; }
    }

    public static readonly bool EnableAutoAddWatermark = true;
    public static readonly bool EnableAutoRemoveWatermark = true;
}
