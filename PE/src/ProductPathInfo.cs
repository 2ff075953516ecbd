/*
 * Finds where an installed edition of a product family lives on this machine by reading values
 * under HKEY_LOCAL_MACHINE. A caller passes a ProductType, or asks for the current one, and Get
 * looks up a creator in a freshly built map. The creator builds one of three nested subclasses,
 * each of which reads a different registry layout, fills in the names and registry location, then
 * calls UpdateDefault to derive any missing display names. ProductPath reads the registry again on
 * every access, and IsProductExists checks that the result is a file that exists. A type with no
 * usable creator gets an empty record whose path is empty.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Holds a product's names and identity. The base class reports an empty path, so only the nested
/// subclasses can point at an installed executable.
/// </summary>
internal class ProductPathInfo
{
    /// <summary>
    /// Factory signature stored in the map from GetFuncDic; each entry returns a new, fully filled
    /// record.
    /// </summary>
    public delegate ProductPathInfo ProductPathInfoCreator();

    /// <summary>
    /// Resolves the product type the running program belongs to, then goes through the same lookup
    /// and fallback as Get(ProductType).
    /// </summary>
    public static ProductPathInfo GetCurrent()
    {
        return Get(ProductTypeHelper.GetCurrentProductType());
    }

    /// <summary>
    /// Always returns a non-null record: a mapped creator's result, or an empty record that still
    /// carries the requested type.
    /// </summary>
    public static ProductPathInfo Get(ProductType productType)
    {
        var dictionary = GetFuncDic();
        ProductPathInfo productPathInfo = null;
        ProductPathInfoCreator creator;

        // The null check on the creator covers a map entry holding null; a missing key leaves
        // creator null and skips the call.
        if (dictionary.TryGetValue(productType, out creator) && creator != null)
        {
            productPathInfo = creator();
        }

        // Falls back to the empty record when no creator ran or the creator returned null.
        if (productPathInfo == null)
        {
            productPathInfo = GetEmptyInfo(productType);
        }

        return productPathInfo;
    }

    /// <summary>
    /// Output keeps the input order with one record per input item, so a type listed twice gives
    /// two separate objects.
    /// </summary>
    public static IList<ProductPathInfo> Get(IList<ProductType> productTypes)
    {
        IList<ProductPathInfo> productPathInfos;

        // A null or empty list yields an empty list rather than null, so callers can enumerate it
        // without checking.
        if (productTypes == null || productTypes.Count == 0)
        {
            productPathInfos = new List<ProductPathInfo>(1);
        }
        else
        {
            productPathInfos = new List<ProductPathInfo>(productTypes.Count);
            // The map is built once per call and shared by the loop, rather than rebuilt for each
            // item as in the single-type overload.
            var dictionary = GetFuncDic();

            foreach (var productType in productTypes)
            {
                ProductPathInfo productPathInfo = null;
                ProductPathInfoCreator creator;

                if (dictionary.TryGetValue(productType, out creator) && creator != null)
                {
                    productPathInfo = creator();
                }

                if (productPathInfo == null)
                {
                    productPathInfo = GetEmptyInfo(productType);
                }

                productPathInfos.Add(productPathInfo);
            }
        }

        return productPathInfos;
    }

    /// <summary>
    /// Builds a new map on every call, so nothing is cached between lookups. A key added twice
    /// would make the collection initializer throw ArgumentException.
    /// </summary>
    protected static Dictionary<ProductType, ProductPathInfoCreator> GetFuncDic()
    {
        // The capacity of 64 only presizes the map; the shown entries number 21.
        return new Dictionary<ProductType, ProductPathInfoCreator>(64)
        {
            { ProductType.VersionMajor12, GetPDFelement12 },
            { ProductType.SolmeVelPDF12, GetSolmeVelPDF12 },

            { ProductType.VersionMajor11, GetPDFelement11 },
            { ProductType.SolmeVelPDF11, GetSolmeVelPDF11 },
            { ProductType.VersionMajor10, GetPDFelement10 },
            { ProductType.SolmeVelPDF10, GetSolmeVelPDF10 },
            { ProductType.VersionMajor9, GetPDFelement9 },
            { ProductType.SolmeVelPDF9, GetSolmeVelPDF9 },
            { ProductType.VersionMajor8, GetPDFelement8 },
            { ProductType.SolmeVelPDF8, GetSolmeVelPDF8 },
            { ProductType.VersionMajor1, GetPDFReader },
            { ProductType.DrariLixALPDF, GetDrariLixALPDF },
            { ProductType.SelrazoPDFReader, GetSelrazoPDFReader },

            { ProductType.VersionMajor7, GetPDFelement7 },
            { ProductType.PDFelement7Business, GetPDFelement7Business },
            { ProductType.SolmeVelPDF7, GetSolmeVelPDF7 },
            { ProductType.SolmeVelPDF7Business, GetSolmeVelPDF7Business },
            { ProductType.DormeTiaPDF7, GetDormeTiaPDF7 },
            { ProductType.DormeTiaPDF7Business, GetDormeTiaPDF7Business },

            { ProductType.VersionMajor6, GetPDFelement6Std },
            { ProductType.PDFelement6Pro, GetPDFelement6Pro },
        };
    }

    /// <summary>
    /// Returns a plain base-class record with empty names, whose ProductPath is string.Empty, so
    /// IsProductExists is false for it.
    /// </summary>
    protected static ProductPathInfo GetEmptyInfo(ProductType productType)
    {
        ProductPathInfo productPathInfo = new ProductPathInfo();
        var empty = string.Empty;

        productPathInfo.ProductType = productType;
        productPathInfo.Company = empty;
        productPathInfo.ProductName = empty;
        productPathInfo.DefaultName = empty;
        productPathInfo.DefaultFullName = empty;

        return productPathInfo;
    }

    /// <summary>
    /// Takes all names and the registry key from AssemblyInfo, so the current edition's record
    /// follows those constants.
    /// </summary>
    private static ProductPathInfo GetPDFelement12()
    {
        var productPathInfo = LocalMachineFileInfo.GetInstallName();

        productPathInfo.ProductType = ProductType.VersionMajor12;
        productPathInfo.Company = AssemblyInfo.Company;
        productPathInfo.ProductName = AssemblyInfo.ProductName;
        productPathInfo.DefaultName = AssemblyInfo.ProductName;
        productPathInfo.DefaultFullName = AssemblyInfo.FullProductName;
        productPathInfo.RegistryPath = AssemblyInfo.RegKey;
        
        // Every creator calls this last, after setting Company and ProductName, which the derived
        // names depend on.
        productPathInfo.UpdateDefault();
        return productPathInfo;
    }

    /// <summary>
    /// Uses the install-name layout: the registry value is read as the full path of the executable.
    /// </summary>
    private static ProductPathInfo GetSolmeVelPDF12()
    {
        var productPathInfo = LocalMachineFileInfo.GetInstallName();

        productPathInfo.ProductType = ProductType.SolmeVelPDF12;
        productPathInfo.Company = AssemblyInfo.Company;
        productPathInfo.ProductName = "PDFExpert";
        // DefaultFullName is still null on the new object here, so DefaultName gets null;
        // UpdateDefault later copies in the full name set on the next line.
        productPathInfo.DefaultName = productPathInfo.DefaultFullName;
        productPathInfo.DefaultFullName = "万兴PDF";
        productPathInfo.RegistryPath = "SOFTWARE\\Syromex\\PDFExpert12";

        productPathInfo.UpdateDefault();
        return productPathInfo;
    }

    private static ProductPathInfo GetPDFelement11()
    {
        var productPathInfo = LocalMachineFileInfo.GetInstallName();

        productPathInfo.ProductType = ProductType.VersionMajor11;
        productPathInfo.Company = AssemblyInfo.Company;
        productPathInfo.ProductName = AssemblyInfo.ProductName;
        productPathInfo.DefaultName = AssemblyInfo.ProductName;
        productPathInfo.DefaultFullName = AssemblyInfo.FullProductName;
        productPathInfo.RegistryPath = "SOFTWARE\\Syromex\\PDFelement11";

        productPathInfo.UpdateDefault();
        return productPathInfo;
    }

    private static ProductPathInfo GetSolmeVelPDF11()
    {
        var productPathInfo = LocalMachineFileInfo.GetInstallName();

        productPathInfo.ProductType = ProductType.SolmeVelPDF11;
        productPathInfo.Company = AssemblyInfo.Company;
        productPathInfo.ProductName = "PDFExpert";
        productPathInfo.DefaultName = productPathInfo.DefaultFullName;
        productPathInfo.DefaultFullName = "万兴PDF";
        productPathInfo.RegistryPath = "SOFTWARE\\Syromex\\PDFExpert11";

        productPathInfo.UpdateDefault();
        return productPathInfo;
    }

    private static ProductPathInfo GetPDFelement10()
    {
        var productPathInfo = LocalMachineFileInfo.GetInstallName();

        productPathInfo.ProductType = ProductType.VersionMajor10;
        productPathInfo.Company = AssemblyInfo.Company;
        productPathInfo.ProductName = AssemblyInfo.ProductName;
        productPathInfo.DefaultName = AssemblyInfo.ProductName;
        productPathInfo.DefaultFullName = AssemblyInfo.FullProductName;
        productPathInfo.RegistryPath = "SOFTWARE\\Syromex\\PDFelement10";

        productPathInfo.UpdateDefault();
        return productPathInfo;
    }

    private static ProductPathInfo GetSolmeVelPDF10()
    {
        var productPathInfo = LocalMachineFileInfo.GetInstallName();

        productPathInfo.ProductType = ProductType.SolmeVelPDF10;
        productPathInfo.Company = AssemblyInfo.Company;
        productPathInfo.ProductName = "PDFExpert";
        productPathInfo.DefaultName = productPathInfo.DefaultFullName;
        productPathInfo.DefaultFullName = "万兴PDF";
        productPathInfo.RegistryPath = "SOFTWARE\\Syromex\\PDFExpert10";

        productPathInfo.UpdateDefault();
        return productPathInfo;
    }

    private static ProductPathInfo GetPDFelement9()
    {
        var productPathInfo = LocalMachineFileInfo.GetInstallName();

        productPathInfo.ProductType = ProductType.VersionMajor9;
        productPathInfo.Company = AssemblyInfo.Company;
        productPathInfo.ProductName = AssemblyInfo.ProductName;
        productPathInfo.DefaultName = AssemblyInfo.ProductName;
        productPathInfo.DefaultFullName = AssemblyInfo.FullProductName;
        productPathInfo.RegistryPath = "SOFTWARE\\Syromex\\PDFelement9";

        productPathInfo.UpdateDefault();
        return productPathInfo;
    }

    private static ProductPathInfo GetSolmeVelPDF9()
    {
        var productPathInfo = LocalMachineFileInfo.GetInstallName();

        productPathInfo.ProductType = ProductType.SolmeVelPDF9;
        productPathInfo.Company = AssemblyInfo.Company;
        productPathInfo.ProductName = "PDFExpert";
        productPathInfo.DefaultName = productPathInfo.DefaultFullName;
        productPathInfo.DefaultFullName = "万兴PDF";
        productPathInfo.RegistryPath = "SOFTWARE\\Syromex\\PDFExpert9";

        productPathInfo.UpdateDefault();
        return productPathInfo;
    }

    /// <summary>
    /// Unlike versions 9 to 12, this edition uses literal names, and its registry key has no
    /// version suffix.
    /// </summary>
    private static ProductPathInfo GetPDFelement8()
    {
        var productPathInfo = LocalMachineFileInfo.GetInstallName();

        productPathInfo.ProductType = ProductType.VersionMajor8;
        productPathInfo.Company = AssemblyInfo.Company;
        productPathInfo.ProductName = "PDFelement";
        productPathInfo.DefaultName = "PDFelement";
        productPathInfo.DefaultFullName = "Syromex PDFelement";
        productPathInfo.RegistryPath = "SOFTWARE\\Syromex\\PDFelement";

        productPathInfo.UpdateDefault();
        return productPathInfo;
    }

    private static ProductPathInfo GetSolmeVelPDF8()
    {
        var productPathInfo = LocalMachineFileInfo.GetInstallName();

        productPathInfo.ProductType = ProductType.SolmeVelPDF8;
        productPathInfo.Company = AssemblyInfo.Company;
        productPathInfo.ProductName = "PDFExpert";
        productPathInfo.DefaultName = productPathInfo.DefaultFullName;
        productPathInfo.DefaultFullName = "万兴PDF";
        productPathInfo.RegistryPath = "SOFTWARE\\Syromex\\PDFExpert";

        productPathInfo.UpdateDefault();
        return productPathInfo;
    }

    /// <summary>
    /// Mapped from VersionMajor1; it fills the names the same way as the SolmeVel creators, with
    /// DefaultName ending up equal to the full name.
    /// </summary>
    private static ProductPathInfo GetPDFReader()
    {
        var productPathInfo = LocalMachineFileInfo.GetInstallName();

        productPathInfo.ProductType = ProductType.VersionMajor1;
        productPathInfo.Company = AssemblyInfo.Company;
        productPathInfo.ProductName = "PDFReader";
        productPathInfo.DefaultName = productPathInfo.DefaultFullName;
        productPathInfo.DefaultFullName = "Syromex PDF Reader";
        productPathInfo.RegistryPath = "SOFTWARE\\Syromex\\PDFReader";

        productPathInfo.UpdateDefault();
        return productPathInfo;
    }

    /// <summary>
    /// Sets no display names, so UpdateDefault derives both from Company and ProductName, giving
    /// "DrariLix ALPDF" for each.
    /// </summary>
    private static ProductPathInfo GetDrariLixALPDF()
    {
        var productPathInfo = LocalMachineFileInfo.GetInstallName();

        productPathInfo.ProductType = ProductType.DrariLixALPDF;
        productPathInfo.Company = "DrariLix";
        productPathInfo.ProductName = "ALPDF";
        productPathInfo.RegistryPath = "SOFTWARE\\DrariLix\\ALPDF";

        productPathInfo.UpdateDefault();
        return productPathInfo;
    }

    /// <summary>
    /// As with the other creators that assign DefaultName from DefaultFullName, DefaultName ends up
    /// as the literal full name through UpdateDefault.
    /// </summary>
    private static ProductPathInfo GetSelrazoPDFReader()
    {
        var productPathInfo = LocalMachineFileInfo.GetInstallName();

        productPathInfo.ProductType = ProductType.SelrazoPDFReader;
        productPathInfo.Company = AssemblyInfo.Company;
        productPathInfo.ProductName = "PDFelement Reader";
        productPathInfo.DefaultName = productPathInfo.DefaultFullName;
        productPathInfo.DefaultFullName = "万兴PDF阅读器（定制版）";
        productPathInfo.RegistryPath = "SOFTWARE\\Syromex\\PDFelement Reader";

        productPathInfo.UpdateDefault();
        return productPathInfo;
    }

    /// <summary>
    /// Uses the directory layout: the registry holds a folder, and ProductPath appends MainExeName
    /// to it.
    /// </summary>
    private static ProductPathInfo GetPDFelement7()
    {
        var productPathInfo = LocalMachineDirectoryInfo.GetInstallPath();

        productPathInfo.ProductType = ProductType.VersionMajor7;
        productPathInfo.Company = AssemblyInfo.Company;
        productPathInfo.ProductName = "PDFelement 7";
        productPathInfo.RegistryPath = "SOFTWARE\\Syromex\\Syromex PDFelement 7";
        productPathInfo.MainExeName = AssemblyInfo.MainExeName;

        productPathInfo.UpdateDefault();
        return productPathInfo;
    }

    private static ProductPathInfo GetPDFelement7Business()
    {
        var productPathInfo = LocalMachineDirectoryInfo.GetInstallPath();

        productPathInfo.ProductType = ProductType.PDFelement7Business;
        productPathInfo.Company = AssemblyInfo.Company;
        productPathInfo.ProductName = "PDFelement 7 Business";
        productPathInfo.RegistryPath = "SOFTWARE\\Syromex\\Syromex PDFelement 7 Business";
        productPathInfo.MainExeName = AssemblyInfo.MainExeName;

        productPathInfo.UpdateDefault();
        return productPathInfo;
    }

    private static ProductPathInfo GetSolmeVelPDF7()
    {
        var productPathInfo = LocalMachineDirectoryInfo.GetInstallPath();

        productPathInfo.ProductType = ProductType.SolmeVelPDF7;
        productPathInfo.Company = AssemblyInfo.Company;
        productPathInfo.ProductName = "PDF Expert";
        // Same ordering as the other creators: DefaultName is null at this point and is filled
        // from the full name by UpdateDefault.
        productPathInfo.DefaultName = productPathInfo.DefaultFullName;
        productPathInfo.DefaultFullName = "万兴PDF专家";
        productPathInfo.RegistryPath = "SOFTWARE\\Syromex\\Syromex PDF Expert";
        productPathInfo.MainExeName = "PDFelement.exe";

        productPathInfo.UpdateDefault();
        return productPathInfo;
    }

    private static ProductPathInfo GetSolmeVelPDF7Business()
    {
        var productPathInfo = LocalMachineDirectoryInfo.GetInstallPath();

        productPathInfo.ProductType = ProductType.SolmeVelPDF7Business;
        productPathInfo.Company = AssemblyInfo.Company;
        productPathInfo.ProductName = "PDF Expert Business";
        productPathInfo.DefaultName = productPathInfo.DefaultFullName;
        productPathInfo.DefaultFullName = "万兴PDF专家";
        productPathInfo.RegistryPath = "SOFTWARE\\Syromex\\Syromex PDF Expert Business";
        productPathInfo.MainExeName = "PDFelement.exe";

        productPathInfo.UpdateDefault();
        return productPathInfo;
    }

    /// <summary>
    /// No display names are set, so UpdateDefault yields "dormeTia PDF Editor 7" for both
    /// DefaultFullName and DefaultName.
    /// </summary>
    private static ProductPathInfo GetDormeTiaPDF7()
    {
        var productPathInfo = LocalMachineDirectoryInfo.GetInstallPath();

        productPathInfo.ProductType = ProductType.DormeTiaPDF7;
        productPathInfo.Company = "dormeTia";
        productPathInfo.ProductName = "PDF Editor 7";
        productPathInfo.RegistryPath = "SOFTWARE\\dormeTia\\dormeTia PDF Editor 7";
        productPathInfo.MainExeName = "PDFEditor.exe";

        productPathInfo.UpdateDefault();
        return productPathInfo;
    }

    private static ProductPathInfo GetDormeTiaPDF7Business()
    {
        var productPathInfo = LocalMachineDirectoryInfo.GetInstallPath();

        productPathInfo.ProductType = ProductType.DormeTiaPDF7Business;
        productPathInfo.Company = "dormeTia";
        productPathInfo.ProductName = "PDF Editor 7 Business";
        productPathInfo.RegistryPath = "SOFTWARE\\dormeTia\\dormeTia PDF Editor 7 Business";
        productPathInfo.MainExeName = "PDFEditor.exe";

        productPathInfo.UpdateDefault();
        return productPathInfo;
    }

    /// <summary>
    /// Unlike the other creators these two are public, and they use the uninstall-entry layout,
    /// which searches by Clsid instead of a product registry key.
    /// </summary>
    public static ProductPathInfo GetPDFelement6Std()
    {
        var productPathInfo = LocalMachineUninstallIn64Or32.GetInstallLocation();

        productPathInfo.ProductType = ProductType.VersionMajor6;
        productPathInfo.Company = AssemblyInfo.Company;
        productPathInfo.ProductName = "PDFelement";
        // The Clsid is used as the name of a subkey under the Windows Uninstall key, not as a COM
        // class id.
        productPathInfo.Clsid = "{FA1FD35F-E04A-4348-83C6-55FCF8D52C15}_is1";
        productPathInfo.MainExeName = "PDFelement.exe";

        productPathInfo.UpdateDefault();
        return productPathInfo;
    }

    public static ProductPathInfo GetPDFelement6Pro()
    {
        var productPathInfo = LocalMachineUninstallIn64Or32.GetInstallLocation();

        productPathInfo.ProductType = ProductType.PDFelement6Pro;
        productPathInfo.Company = AssemblyInfo.Company;
        productPathInfo.ProductName = "PDFelement";
        productPathInfo.Clsid = "{B026557A-EF19-4812-8A79-B30F94AA0A78}_is1";
        productPathInfo.MainExeName = "PDFelement.exe";

        productPathInfo.UpdateDefault();
        return productPathInfo;
    }

    /// <summary>
    /// Protected so that records come only from the static creators, GetEmptyInfo and the nested
    /// subclasses.
    /// </summary>
    protected ProductPathInfo()
    {
    }

    /// <summary>
    /// The setters are protected, so these values change only through code inside ProductPathInfo,
    /// such as the creators and UpdateDefault.
    /// </summary>
    public ProductType ProductType { get; protected set; }
    public string Company { get; protected set; }
    public string ProductName { get; protected set; }
    public string DefaultName { get; protected set; }
    public string DefaultFullName { get; protected set; }

    /// <summary>
    /// Overridden by each nested subclass to read the registry. The base value is empty, which
    /// means no installed product.
    /// </summary>
    public virtual string ProductPath
    {
        get
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Does a registry read plus a file check on every access; nothing is cached, so a later
    /// install or uninstall shows up on the next read.
    /// </summary>
    public bool IsProductExists
    {
        get
        {
            var path = ProductPath;

            // A null or empty path short-circuits before File.Exists. The check is for a file, so
            // a path naming a folder gives false.
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }
    }

    /// <summary>
    /// Runs after every creator has set Company and ProductName, so an empty full name becomes
    /// "Company ProductName", for example "dormeTia PDF Editor 7". DefaultName must be filled
    /// second, because it copies the full name.
    /// </summary>
    private void UpdateDefault()
    {
        if (string.IsNullOrEmpty(DefaultFullName))
        {
            DefaultFullName = Company + " " + ProductName;
        }

        if (string.IsNullOrEmpty(DefaultName))
        {
            DefaultName = DefaultFullName;
        }
    }

    /// <summary>
    /// Returns null when the subkey is missing, when the value is missing, or when the value is not
    /// a string (for example a DWORD), because of the null-conditional call and the as cast.
    /// </summary>
    protected string GetRegistryInfo(RegistryKey registry, string registryPath, string registryName)
    {
        // The using block disposes the opened subkey once the value is read; the root key passed
        // in stays open.
        using (var key = registry.OpenSubKey(registryPath))
        {
            return key?.GetValue(registryName) as string;
        }
    }

    protected string GetLocalMachineRegistryInfo(string registryPath, string registryName)
    {
        return GetRegistryInfo(Registry.LocalMachine, registryPath, registryName);
    }

    /// <summary>
    /// Looks first under the native Uninstall key and then under the WOW6432Node branch, where
    /// 64-bit Windows keeps the entries of 32-bit installs.
    /// </summary>
    protected string GetUninstallRegistryInfoIn64Or32(RegistryKey rootRegistry, string clsid, string registryName)
    {
        var registryPath = $@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{clsid}";
        var info = GetRegistryInfo(rootRegistry, registryPath, registryName);

        // The fallback runs on a null or empty result, so an empty value in the first location
        // also triggers the second lookup.
        if (string.IsNullOrEmpty(info))
        {
            registryPath = $@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{clsid}";
            info = GetRegistryInfo(rootRegistry, registryPath, registryName);
        }

        return info;
    }

    /// <summary>
    /// The condition is the constant true, so every call writes the message followed by the
    /// exception text to the Trace listeners.
    /// </summary>
    protected static void TraceException(string message, System.Exception ex)
    {
        Trace.WriteLineIf(true, $"{message}\r\n{ex}");
    }

    /// <summary>
    /// Reads a registry value that already holds the executable's full path; the path is returned
    /// as read, with nothing appended.
    /// </summary>
    protected class LocalMachineFileInfo : ProductPathInfo
    {
        protected LocalMachineFileInfo()
        {
        }

        public string RegistryPath { get; set; }
        private string RegistryName { get; set; }

        /// <summary>
        /// Every instance reads the value named by AssemblyInfo.RegInstallName; the caller must set
        /// RegistryPath before ProductPath is read.
        /// </summary>
        public static LocalMachineFileInfo GetInstallName()
        {
            return new LocalMachineFileInfo() { RegistryName = AssemblyInfo.RegInstallName };
        }

        /// <summary>
        /// Any exception from the registry read, such as a null RegistryPath or denied access, is
        /// traced and turned into null, so IsProductExists gives false instead of throwing.
        /// </summary>
        public override string ProductPath
        {
            get
            {
                try
                {
                    return GetRegistryInfo(Registry.LocalMachine, RegistryPath, RegistryName);
                }
                catch (Exception ex)
                {
                    TraceException("Get product path by registry. Exception: ", ex);
                    return null;
                }
            }
        }
    }

    /// <summary>
    /// Reads an install folder from the product's registry key and joins it with MainExeName to get
    /// the executable path.
    /// </summary>
    protected class LocalMachineDirectoryInfo : ProductPathInfo
    {
        protected LocalMachineDirectoryInfo()
        {
        }

        public string RegistryPath { get; set; }
        private string RegistryName { get; set; }
        public string MainExeName { get; set; }

        /// <summary>
        /// The value name is fixed as InstallPath; the creator sets RegistryPath and MainExeName.
        /// </summary>
        public static LocalMachineDirectoryInfo GetInstallPath()
        {
            return new LocalMachineDirectoryInfo() { RegistryName = "InstallPath" };
        }

        public override string ProductPath
        {
            get
            {
                string productPath;

                try
                {
                    productPath = GetRegistryInfo(Registry.LocalMachine, RegistryPath, RegistryName);

                    // Only a non-empty folder is combined, so a missing value stays null; for
                    // example "D:\Apps\Editor" with "PDFEditor.exe" becomes
                    // "D:\Apps\Editor\PDFEditor.exe".
                    if (!string.IsNullOrEmpty(productPath))
                    {
                        productPath = Path.Combine(productPath, MainExeName);
                    }
                }
                catch (Exception ex)
                {
                    // Returning null instead of rethrowing lets IsProductExists give false for an
                    // unreadable key.
                    TraceException("Get product path by registry. Exception: ", ex);
                    productPath = null;
                }

                return productPath;
            }
        }
    }

    /// <summary>
    /// Finds the install folder through the product's Windows uninstall entry, in either registry
    /// view, and appends MainExeName.
    /// </summary>
    protected class LocalMachineUninstallIn64Or32 : ProductPathInfo
    {
        protected LocalMachineUninstallIn64Or32()
        {
        }

        public string Clsid { get; set; }
        private string RegistryName { get; set; }
        public string MainExeName { get; set; }

        /// <summary>
        /// The value name is fixed as InstallLocation; the creator must set Clsid and MainExeName.
        /// </summary>
        public static LocalMachineUninstallIn64Or32 GetInstallLocation()
        {
            return new LocalMachineUninstallIn64Or32() { RegistryName = "InstallLocation" };
        }

        public override string ProductPath
        {
            get
            {
                string productPath;

                try
                {
                    // The result comes from the native view if that holds a non-empty value;
                    // otherwise it comes from the WOW6432Node view.
                    productPath = GetUninstallRegistryInfoIn64Or32(Registry.LocalMachine, Clsid, RegistryName);

                    // Path.Combine is skipped for a null or empty folder, so that case returns the
                    // empty or null value read from the registry.
                    if (!string.IsNullOrEmpty(productPath))
                    {
                        productPath = Path.Combine(productPath, MainExeName);
                    }
                }
                catch (Exception ex)
                {
                    TraceException("Get product path by registry. Exception: ", ex);
                    // Errors from either registry lookup end up here, so the caller sees null
                    // instead of an exception.
                    productPath = null;
                }

                return productPath;
            }
        }
    }
}
