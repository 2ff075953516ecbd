/// <summary>
/// AssemblyInfo
/// </summary>
internal static class AssemblyInfo
{
    #region Constants
    /// <summary>
    /// Full version.
    /// </summary>
    public const string Version = "13.0.10.4558";

    /// <summary>
    /// This is same as the version number now. Do not change!
    /// </summary>
    public const string FileVersion = "13.0.10.4558";

    public const string PreviewVersion = "1.0.0.100";
    public const string PreviewDisplayName = "PDFelement PDF Previewer";


    /// <summary>
    /// The PID of business server.
    /// </summary>
    public const int BusinessPrimaryPID = 5501;

    /// <summary>
    /// The general version of add-in version.
    /// </summary>
    private const string AddInVersion = "13.0";

    /// <summary>
    /// The version of shell extension.
    /// </summary>
    public const string ShellContextMenuVersion = "13.0.0.0";

    /// <summary>
    /// The version of Office Add-in.
    /// </summary>
    public const string OfficeAddInVersion = "13.0.1.0";

    /// <summary>
    /// Registry Key
    /// </summary>
    public const string RegKey = "SOFTWARE\\Syromex\\PDFelement13";

    /// <summary>
    /// Company
    /// </summary>
    public const string Company = "Syromex";

    /// <summary>
    /// Product Name
    /// </summary>
    public const string ProductName = "PDFelement";

    /// <summary>
    /// FullProductName
    /// </summary>
    public const string FullProductName = "Syromex PDFelement";

    public const string ScannerAppName = "ScannerApp";

    public const string ToolboxAppName = "PDFToolbox";


    /// <summary>
    /// Copyright
    /// </summary>
    public const string Copyright = "Copyright © 2026 Syromex. All rights reserved.";

    /// <summary>
    /// Version
    /// </summary>
    public const string AddInMinorVersion = "0";

    /// <summary>
    /// Preview Clsid
    /// </summary>
    public const string PreviewClsid = "815BAF99-0C5D-4FA8-8CCD-1129EE6D25B9";

    /// <summary>
    /// The ID of shell context menu.
    /// </summary>
    public const string ShellContextMenuID = "ea6c980d-7823-3752-88ac-d43b3a873d20";

    /// <summary>
    /// The ID of shell context menu.
    /// </summary>
    public const string ShellExtensionContextMenuID = "{AA3D0C70-B022-4A6F-8BE5-74956B0619F8}";

    /// <summary>
    /// The CLSID of office add-in.
    /// </summary>
    public const string PEOfficeAddInCLSID = "BC49D5E2-91AB-411B-A09A-43D09A15BF59";

    /// <summary>
    /// User Data AppName
    /// </summary>
    public const string UserDataAppName = "PDFelement13";

    /// <summary>
    /// App mutex
    /// </summary>
    public const string AppMutex = "PDFelement13";

    public const string ToolboxMutex = "PDFToolbox13";

    public const string OCRMutex = "OCRInstalling13";

    public const string DCMutex = "DCInstalling13";

    public const string InstallerMutex = "PDFelementInstaller13";

    /// <summary>
    /// Main exe name
    /// </summary>
    public const string MainExeName = "PDFelement.exe";

    /// <summary>
    /// PID
    /// </summary>
    public const int PrimaryPID = 5239;

    /// <summary>
    /// Protocol
    /// </summary>
    public const string Protocol = "wspe8://";
    public const string ToolboxProtocol = "wspet://";

    /// <summary>
    /// BugsplatDatabase
    /// </summary>
    public const string BugsplatDatabase = "BUGSPLAT_DATABASE_PLACEHOLDER";

    /// <summary>
    /// BugsplatAppName
    /// </summary>
    public const string BugsplatAppName = "PDFelement_win";

    /// <summary>
    /// Default Skin
    /// </summary>
    public const string DefaultSkin = "PDFelement";

    /// <summary>
    /// Default Language
    /// </summary>
    public const string DefaultLanguage = "ENG";

    /// <summary>
    /// RegInstallName
    /// </summary>
    public const string RegInstallName = "InstallName";

    /// <summary>
    /// TrackingID
    /// </summary>
    public const string GA3TrackingID = "GA3_TRACKING_ID_PLACEHOLDER";

    public const string GA4TrackingID = "GA4_TRACKING_ID_PLACEHOLDER";
    public const string GA4ApiSecret = "GA4_API_SECRET_PLACEHOLDER";

    /// <summary>
    /// PDFelement tray Name
    /// </summary>
    public const string PETrayName = "PDFelement Tray";

    #endregion

    #region Properties

    /// <summary>
    /// UserDataDirPath
    /// </summary>
    public static string UserDataDirPath
    {
        get
        {
            return System.IO.Path.Combine(
                System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                System.IO.Path.Combine(Company, UserDataAppName)
                );
        }
    }

    /// <summary>
    /// CommonUserDataDirPath
    /// </summary>
    public static string CommonUserDataDirPath
    {
        get
        {
            return System.IO.Path.Combine(
                System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
                System.IO.Path.Combine(Company, UserDataAppName)
                );
        }
    }

    /// <summary>
    /// LogDirPath
    /// </summary>
    public static string LogDirPath
    {
        get
        {
            return System.IO.Path.Combine(UserDataDirPath, "Log");
        }
    }

    #endregion

    public static readonly System.Version VersionInfo = new System.Version(Version);
    public static readonly string ShortVersion = VersionInfo.ToString(3);
    public static readonly int MajorVersion = VersionInfo.Major;

    /// <summary>
    /// Brand First
    /// </summary>
    public static readonly BrandType  BrandType = BrandType.PDFelement;

    // PDFelement is true
    public static          bool IsPDFelement         => BrandType is BrandType.PDFelement;

    // Solmevel is true
    public static bool IsSolmeVelPDF => BrandType is BrandType.SolmeVelPDF;

    // ALPDF is true    
    public static bool IsDrariLixALPDF => BrandType is BrandType.DrariLixALPDF;

    // SelrazoPDFReader is true
    public static bool IsPDFReaderForSelrazo => BrandType is BrandType.SelrazoPDFReader;

  


    // PDF Reader is true
    public static bool IsPDFReader => BrandType is BrandType.PDFReader;

    // The product version is in pre-release if any.
    public static bool PreRelease => IsAlpha || IsBeta || IsTrial;

    // Alpha test
    public static bool IsAlpha => false;

    // Beta test
    public static bool IsBeta => false;

    // Trial version
    public static bool IsTrial => false;

    // Hidden when debug
    public static bool IsDebug => false;

    // The function of watermarking and unwatermarking
    public static readonly bool EnableAutoAddWatermark = true;

    public static readonly bool EnableAutoRemoveWatermark = true;

}
