/*
 * Maps a product type to a record saying where the local-machine registry holds that product's
 * install location, so callers can get its executable path and check whether the file exists. Get
 * looks the type up in a freshly built table of factory methods. An unknown type falls back to an
 * empty record whose path is always empty. Each factory starts from one of three nested
 * subclasses, fills in the naming and registry fields, then calls UpdateDefault to fill in missing
 * display names. The subclasses differ only in how ProductPath reads the registry: a value holding
 * the full file path, a value holding a directory that gets the exe name appended, or an uninstall
 * entry read from the native view and then the WOW6432Node view. The path is read again on every
 * access. A registry failure is traced and gives null, so IsProductExists reports false.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

/// <summary>
/// Product Path Info
/// </summary>
internal class ProductPathInfo
{
    /// <summary>
    /// Protected, so instances come only from the subclasses' factory methods or from GetEmptyInfo.
    /// </summary>
    protected ProductPathInfo()
    {
    }

    public ProductType ProductType { get; protected set; }

    public string Company { get; protected set; }

    public string ProductName { get; protected set; }

    /// <summary>
    /// Short display name; UpdateDefault copies DefaultFullName into it when it is left null or
    /// empty.
    /// </summary>
    public string DefaultName { get; protected set; }

    /// <summary>
    /// Full display name; UpdateDefault builds it as Company + " " + ProductName when it is left
    /// null or empty.
    /// </summary>
    public string DefaultFullName { get; protected set; }

    /// <summary>
    /// The base class has no registry lookup, so records from GetEmptyInfo report an empty path.
    /// Subclasses override this with a registry read.
    /// </summary>
    public virtual string ProductPath => string.Empty;

    /// <summary>
    /// True only when a path was found and a file exists at it. A record whose registry entry still
    /// exists but whose executable was removed therefore counts as not installed.
    /// </summary>
    public bool IsProductExists
    {
        get
        {
            // Reads the property once into a local, because each access of an override queries the
            // registry again.
            var productPath = ProductPath;
            return !string.IsNullOrEmpty(productPath) && File.Exists(productPath);
        }
    }

    /// <summary>
    /// Resolves through Get, so a type with no factory still yields a non-null empty record.
    /// </summary>
    public static ProductPathInfo GetCurrent()
    {
        return Get(ProductTypeHelper.GetCurrentProductType());
    }

    /// <summary>
    /// Never returns null: a missing table entry, a null factory or a null factory result all fall
    /// back to an empty record that keeps the requested type.
    /// </summary>
    public static ProductPathInfo Get(ProductType productType)
    {
        // The table is rebuilt on every call, so one lookup costs one dictionary build.
        var dic = GetFuncDic();
        ProductPathInfo pathInfo = null;
        if (dic.TryGetValue(productType, out var creator))
        {
            if (creator != null)
            {
                pathInfo = creator.Invoke();
            }
        }
        // Reached for any type not listed in GetFuncDic, for example a type added to ProductType
        // without a matching factory.
        if (pathInfo == null)
        {
            pathInfo = GetEmptyInfo(productType);
        }
        return pathInfo;
    }

    /// <summary>
    /// Same lookup as the single-type overload, but the table is built once for the whole list. The
    /// result keeps the input order and holds one record per entry, duplicates included.
    /// </summary>
    public static IList<ProductPathInfo> Get(IList<ProductType> productTypes)
    {
        List<ProductPathInfo> pathInfoList;
        // A null or empty list is not an error; it yields a new, empty list rather than null.
        if ((productTypes != null) && (productTypes.Count > 0))
        {
            pathInfoList = new List<ProductPathInfo>(productTypes.Count);
            var dic = GetFuncDic();
            foreach (var productType in productTypes)
            {
                ProductPathInfo pathInfo = null;
                if (dic.TryGetValue(productType, out var creator))
                {
                    if (creator != null)
                    {
                        pathInfo = creator.Invoke();
                    }
                }
                if (pathInfo == null)
                {
                    pathInfo = GetEmptyInfo(productType);
                }
                pathInfoList.Add(pathInfo);
            }
        }
        else
        {
            // Capacity 1 is only an allocation hint; the returned list has no items.
            pathInfoList = new List<ProductPathInfo>(1);
        }
        return pathInfoList;
    }

    /// <summary>
    /// Factory signature stored in the lookup table; each call builds a new record, and its path is
    /// read from the registry only when ProductPath is accessed.
    /// </summary>
    public delegate ProductPathInfo ProductPathInfoCreator();
    /// <summary>
    /// Returns a new dictionary on each call, so callers may change their copy without affecting
    /// later lookups. Keys are the supported product types and values are the private factory
    /// methods of this class.
    /// </summary>
    protected static Dictionary<ProductType, ProductPathInfoCreator> GetFuncDic()
    {
        // Initial capacity only; the dictionary grows past 64 entries if more are added.
        var dicCapacity = 64;
        var dic = new Dictionary<ProductType, ProductPathInfoCreator>(dicCapacity)
        {
            #region PDFelement/PDFExpert/Team SyromexPDF

            // v13.x
            { ProductType.VersionMajor13, GetPDFelement13 },
            { ProductType.SolmeVelPDF13, GetSolmeVelPDF13 },

            // v12.x
            { ProductType.VersionMajor12, GetPDFelement12 },
            { ProductType.SolmeVelPDF12, GetSolmeVelPDF12 },

            // v11.x
            { ProductType.VersionMajor11, GetPDFelement11 },
            { ProductType.SolmeVelPDF11, GetSolmeVelPDF11 },

            // v10.x
            { ProductType.VersionMajor10, GetPDFelement10 },
            { ProductType.SolmeVelPDF10, GetSolmeVelPDF10 },

            // v9.x
            { ProductType.VersionMajor9, GetPDFelement9 },
            { ProductType.SolmeVelPDF9, GetSolmeVelPDF9 },

            // v8.x
            { ProductType.VersionMajor8, GetPDFelement8 },
            { ProductType.SolmeVelPDF8, GetSolmeVelPDF8 },

            // Reader
            { ProductType.VersionMajor1, GetPDFReader },
            { ProductType.DrariLixALPDF, GetDrariLixALPDF },
            { ProductType.SelrazoPDFReader, GetSelrazoPDFReader },

            // v7.x
            { ProductType.VersionMajor7, GetPDFelement7 },
            { ProductType.PDFelement7Business, GetPDFelement7Business },
            { ProductType.SolmeVelPDF7, GetSolmeVelPDF7 },
            { ProductType.SolmeVelPDF7Business, GetSolmeVelPDF7Business },
            { ProductType.DormeTiaPDF7, GetDormeTiaPDF7 },
            { ProductType.DormeTiaPDF7Business, GetDormeTiaPDF7Business },

            // v6.x         
            { ProductType.VersionMajor6, GetPDFelement6Std },
            { ProductType.PDFelement6Pro, GetPDFelement6Pro },

            #endregion
        };
        // Protected so subclasses can reuse the same table.
        return dic;
    }

    /// <summary>
    /// Fallback record for an unsupported type: every name is empty rather than null, and it is a
    /// base-class instance, so ProductPath is empty and IsProductExists is false.
    /// </summary>
    protected static ProductPathInfo GetEmptyInfo(ProductType productType)
    {
        var info = new ProductPathInfo();
        var empty = string.Empty;
        info.ProductType = productType;
        info.Company = empty;
        info.ProductName = empty;
        info.DefaultName = empty;
        info.DefaultFullName = empty;
        return info;
    }

    #region Private methods

    #region PDFelement/PDFExpert/SyroMexPDF Team PDF

    #region Version 13.x

    /// <summary>
    /// Record for the current major version: the InstallName value under the registry key from
    /// AssemblyInfo.RegKey is read as the full path of the executable.
    /// </summary>
    private static ProductPathInfo GetPDFelement13()
    {
        var info = LocalMachineFileInfo.GetInstallName();
        info.ProductType = ProductType.VersionMajor13;
        info.Company = AssemblyInfo.Company;
        info.ProductName = AssemblyInfo.ProductName; // e.g.: PDFelement
        info.DefaultName = "PDFelement";
        info.DefaultFullName = "Syromex PDFelement";
        info.RegistryPath = AssemblyInfo.RegKey;
        // Both default names are already set here, so UpdateDefault leaves them unchanged.
        info.UpdateDefault();
        return info;
    }

    /// <summary>
    /// DefaultFullName is still unset when it is copied into DefaultName, so DefaultName starts as
    /// null. It is set only after the full name is assigned, when UpdateDefault copies the full
    /// name into it. The same order is used by the other factories that assign DefaultName from
    /// DefaultFullName.
    /// </summary>
    private static ProductPathInfo GetSolmeVelPDF13()
    {
        var info = LocalMachineFileInfo.GetInstallName();
        info.ProductType = ProductType.SolmeVelPDF13;
        info.Company = AssemblyInfo.Company;
        info.ProductName = "PDFExpert";
        info.DefaultName = info.DefaultFullName;
        info.DefaultFullName = "万兴PDF";
        info.RegistryPath = "SOFTWARE\\Syromex\\PDFExpert13";
        info.UpdateDefault();
        return info;
    }

    #endregion

    #region Version 12.x

    private static ProductPathInfo GetPDFelement12()
    {
        var info = LocalMachineFileInfo.GetInstallName();
        info.ProductType = ProductType.VersionMajor12;
        info.Company = AssemblyInfo.Company;
        info.ProductName = AssemblyInfo.ProductName; // e.g.: PDFelement   
        info.DefaultName = "PDFelement";
        info.DefaultFullName = "Syromex PDFelement";
        info.RegistryPath = "SOFTWARE\\Syromex\\PDFelement12";
        info.UpdateDefault();
        return info;
    }

    private static ProductPathInfo GetSolmeVelPDF12()
    {
        var info = LocalMachineFileInfo.GetInstallName();
        info.ProductType = ProductType.SolmeVelPDF12;
        info.Company = AssemblyInfo.Company;
        info.ProductName = "PDFExpert";
        info.DefaultName = info.DefaultFullName;
        info.DefaultFullName = "万兴PDF";
        info.RegistryPath = "SOFTWARE\\Syromex\\PDFExpert12";
        info.UpdateDefault();
        return info;
    }

    #endregion

    #region Version 11.x

    private static ProductPathInfo GetPDFelement11()
    {
        var info = LocalMachineFileInfo.GetInstallName();
        info.ProductType = ProductType.VersionMajor11;
        info.Company = AssemblyInfo.Company;
        info.ProductName = AssemblyInfo.ProductName; // e.g.: PDFelement   
        info.DefaultName = "PDFelement";
        info.DefaultFullName = "Syromex PDFelement";
        info.RegistryPath = "SOFTWARE\\Syromex\\PDFelement11";
        info.UpdateDefault();
        return info;
    }

    private static ProductPathInfo GetSolmeVelPDF11()
    {
        var info = LocalMachineFileInfo.GetInstallName();
        info.ProductType = ProductType.SolmeVelPDF11;
        info.Company = AssemblyInfo.Company;
        info.ProductName = "PDFExpert";
        info.DefaultName = info.DefaultFullName;
        info.DefaultFullName = "万兴PDF";
        info.RegistryPath = "SOFTWARE\\Syromex\\PDFExpert11";
        info.UpdateDefault();
        return info;
    }

    #endregion

    #region Version 10.x

    private static ProductPathInfo GetPDFelement10()
    {
        var info = LocalMachineFileInfo.GetInstallName();
        info.ProductType = ProductType.VersionMajor10;
        info.Company = AssemblyInfo.Company;
        info.ProductName = AssemblyInfo.ProductName; // e.g.: PDFelement   
        info.DefaultName = "PDFelement";
        info.DefaultFullName = "Syromex PDFelement";
        info.RegistryPath = "SOFTWARE\\Syromex\\PDFelement10";
        info.UpdateDefault();
        return info;
    }

    private static ProductPathInfo GetSolmeVelPDF10()
    {
        var info = LocalMachineFileInfo.GetInstallName();
        info.ProductType = ProductType.SolmeVelPDF10;
        info.Company = AssemblyInfo.Company;
        info.ProductName = "PDFExpert";
        info.DefaultName = info.DefaultFullName;
        info.DefaultFullName = "万兴PDF";
        info.RegistryPath = "SOFTWARE\\Syromex\\PDFExpert10";
        info.UpdateDefault();
        return info;
    }

    #endregion

    #region Version 9.x

    private static ProductPathInfo GetPDFelement9()
    {
        var info = LocalMachineFileInfo.GetInstallName();
        info.ProductType = ProductType.VersionMajor9;
        info.Company = AssemblyInfo.Company;
        info.ProductName = AssemblyInfo.ProductName; // e.g.: PDFelement   
        info.DefaultName = "PDFelement";
        info.DefaultFullName = "Syromex PDFelement";
        info.RegistryPath = "SOFTWARE\\Syromex\\PDFelement9";
        info.UpdateDefault();
        return info;
    }

    private static ProductPathInfo GetSolmeVelPDF9()
    {
        var info = LocalMachineFileInfo.GetInstallName();
        info.ProductType = ProductType.SolmeVelPDF9;
        info.Company = AssemblyInfo.Company;
        info.ProductName = "PDFExpert";
        info.DefaultName = info.DefaultFullName;
        info.DefaultFullName = "万兴PDF";
        info.RegistryPath = "SOFTWARE\\Syromex\\PDFExpert9";
        info.UpdateDefault();
        return info;
    }

    #endregion

    #region Version 8.x

    private static ProductPathInfo GetPDFelement8()
    {
        var info = LocalMachineFileInfo.GetInstallName();
        info.ProductType = ProductType.VersionMajor8;
        info.Company = AssemblyInfo.Company;
        info.ProductName = AssemblyInfo.ProductName; // e.g.: PDFelement   
        info.DefaultName = "PDFelement";
        info.DefaultFullName = "Syromex PDFelement";
        // No version digit in this key, unlike the later versions.
        info.RegistryPath = "SOFTWARE\\Syromex\\PDFelement";
        info.UpdateDefault();
        return info;
    }

    private static ProductPathInfo GetSolmeVelPDF8()
    {
        var info = LocalMachineFileInfo.GetInstallName();
        info.ProductType = ProductType.SolmeVelPDF8;
        info.Company = AssemblyInfo.Company;
        info.ProductName = "PDFExpert";
        info.DefaultName = info.DefaultFullName;
        info.DefaultFullName = "万兴PDF";
        info.RegistryPath = "SOFTWARE\\Syromex\\PDFExpert";
        info.UpdateDefault();
        return info;
    }      

    #endregion      

    #region Version: Else

    private static ProductPathInfo GetPDFReader()
    {
        var info = LocalMachineFileInfo.GetInstallName();
        info.ProductType = ProductType.VersionMajor1;
        info.Company = AssemblyInfo.Company;
        info.ProductName = "PDFReader";
        info.DefaultName = info.DefaultFullName;
        info.DefaultFullName = "Syromex PDF Reader";
        info.RegistryPath = "SOFTWARE\\Syromex\\PDFReader";
        info.UpdateDefault();
        return info;
    }



    /// <summary>
    /// No default names are set, so UpdateDefault derives both from Company and ProductName. For
    /// example, company X with product name Y gives "X Y" for DefaultFullName and DefaultName.
    /// </summary>
    private static ProductPathInfo GetDrariLixALPDF()
    {
        var info = LocalMachineFileInfo.GetInstallName();
        info.ProductType = ProductType.DrariLixALPDF;
        info.Company = "DrariLix";
        info.ProductName = "ALPDF";
        info.RegistryPath = "SOFTWARE\\DrariLix\\ALPDF";
        info.UpdateDefault();
        return info;
    }

    private static ProductPathInfo GetSelrazoPDFReader()
    {
        var info = LocalMachineFileInfo.GetInstallName();
        info.ProductType = ProductType.SelrazoPDFReader;
        info.Company = AssemblyInfo.Company;
        info.ProductName = "PDFelement Reader";
        info.DefaultName = info.DefaultFullName;
        info.DefaultFullName = "万兴PDF阅读器（定制版）";
        info.RegistryPath = "SOFTWARE\\Syromex\\PDFelement Reader";
        info.UpdateDefault();
        return info;
    }

    #endregion

    #endregion

    #region PDFelement/dormeTia Team PDF

    #region [7.0.1.178169(7.1.0刚开始打包开发)，7.1.*]

    /// <summary>
    /// Version 7 records the install directory under an InstallPath value, so MainExeName must be
    /// set for ProductPath to point at the executable.
    /// </summary>
    private static ProductPathInfo GetPDFelement7()
    {
        var info = LocalMachineDirectoryInfo.GetInstallPath();
        info.ProductType = ProductType.VersionMajor7;
        info.Company = "Syromex";
        info.ProductName = "PDFelement 7";
        info.RegistryPath = "SOFTWARE\\Syromex\\Syromex PDFelement 7";
        info.MainExeName = "PDFelement.exe";
        info.UpdateDefault();
        return info;
    }

    private static ProductPathInfo GetPDFelement7Business()
    {
        var info = LocalMachineDirectoryInfo.GetInstallPath();
        info.ProductType = ProductType.PDFelement7Business;
        info.Company = "Syromex";
        info.ProductName = "PDFelement 7 Business";
        info.RegistryPath = "SOFTWARE\\Syromex\\Syromex PDFelement 7 Business";
        info.MainExeName = "PDFelement.exe";
        info.UpdateDefault();
        return info;
    }

    private static ProductPathInfo GetSolmeVelPDF7()
    {
        var info = LocalMachineDirectoryInfo.GetInstallPath();
        info.ProductType = ProductType.SolmeVelPDF7;
        info.Company = "Syromex";
        info.ProductName = "PDF Expert";
        info.DefaultName = info.DefaultFullName;
        info.DefaultFullName = "万兴PDF专家";
        info.RegistryPath = "SOFTWARE\\Syromex\\Syromex PDF Expert";
        info.MainExeName = "PDFelement.exe";
        info.UpdateDefault();
        return info;
    }

    private static ProductPathInfo GetSolmeVelPDF7Business()
    {
        var info = LocalMachineDirectoryInfo.GetInstallPath();
        info.ProductType = ProductType.SolmeVelPDF7Business;
        info.Company = "Syromex";
        info.ProductName = "PDF Expert Business";
        info.DefaultName = info.DefaultFullName;
        info.DefaultFullName = "万兴PDF专家";
        info.RegistryPath = "SOFTWARE\\Syromex\\Syromex PDF Expert Business";
        info.MainExeName = "PDFelement.exe";
        info.UpdateDefault();
        return info;
    }

    private static ProductPathInfo GetDormeTiaPDF7()
    {
        var info = LocalMachineDirectoryInfo.GetInstallPath();
        info.ProductType = ProductType.DormeTiaPDF7;
        info.Company = "dormeTia";
        info.ProductName = "PDF Editor 7";
        info.RegistryPath = "SOFTWARE\\dormeTia\\dormeTia PDF Editor 7";
        // This brand's executable name differs from the other version 7 entries, so the path is
        // built with this name.
        info.MainExeName = "PDFEditor.exe";
        info.UpdateDefault();
        return info;
    }

    private static ProductPathInfo GetDormeTiaPDF7Business()
    {
        var info = LocalMachineDirectoryInfo.GetInstallPath();
        info.ProductType = ProductType.DormeTiaPDF7Business;
        info.Company = "dormeTia";
        info.ProductName = "PDF Editor 7 Business";
        info.RegistryPath = "SOFTWARE\\dormeTia\\dormeTia PDF Editor 7 Business";
        info.MainExeName = "PDFEditor.exe";
        info.UpdateDefault();
        return info;
    }

    #endregion [> 7.0.1.xxx]

    #region [6.x.x.x]

    #region Version6.0.0.xxx

    /// <summary>
    /// Version 6 is found through the Windows uninstall entry named by Clsid, whose InstallLocation
    /// value holds the install directory.
    /// </summary>
    public static ProductPathInfo GetPDFelement6Std()
    {
        var info = LocalMachineUninstallIn64Or32.GetInstallLocation();
        info.ProductType = ProductType.VersionMajor6;
        info.Company = "Syromex";
        info.ProductName = "PDFelement";
        // The full subkey name under the Uninstall key, used as is; it is not a COM class id
        // despite the property name.
        info.Clsid = "{FA1FD35F-E04A-4348-83C6-55FCF8D52C15}_is1";
        info.MainExeName = "PDFelement.exe";
        info.UpdateDefault();
        return info;
    }

    public static ProductPathInfo GetPDFelement6Pro()
    {
        var info = LocalMachineUninstallIn64Or32.GetInstallLocation();
        info.ProductType = ProductType.PDFelement6Pro;
        info.Company = "Syromex";
        info.ProductName = "PDFelement";
        info.Clsid = "{B026557A-EF19-4812-8A79-B30F94AA0A78}_is1";
        info.MainExeName = "PDFelement.exe";
        info.UpdateDefault();
        return info;
    }

    #endregion

    #endregion

    #endregion

    /// <summary>
    /// Fills names in order: the full name first, so the short name can then fall back to it.
    /// Swapping the two checks would leave DefaultName empty whenever both start empty.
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
    /// Returns null when the subkey is missing, the value is missing, or the value is not a string,
    /// for example a DWORD. Exceptions from OpenSubKey, such as a null path or access denied, are
    /// not caught here; the ProductPath overrides catch them.
    /// </summary>
    protected string GetRegistryInfo(RegistryKey registry, string registryPath, string registryName)
    {
        string info = null;
        // The opened key is disposed even when GetValue throws.
        using (var pathKey = registry.OpenSubKey(registryPath))
        {
            if (pathKey != null)
            {
                info = pathKey.GetValue(registryName) as string;
            }
        }
        return info;
    }

    /// <summary>
    /// Convenience wrapper fixed to the HKEY_LOCAL_MACHINE root.
    /// </summary>
    protected string GetLocalMachineRegistryInfo(string registryPath, string registryName)
    {
        return GetRegistryInfo(Registry.LocalMachine, registryPath, registryName);
    }

    /// <summary>
    /// Tries the native uninstall path first, then the 32-bit redirected WOW6432Node path. On a
    /// 64-bit system a 32-bit installer's entry can appear only under the second path.
    /// </summary>
    protected string GetUninstallRegistryInfoIn64Or32(RegistryKey rootRegistry, string clsid, string registryName)
    {
        // clsid e.g.: {FA1FD35F-E04A-4348-83C6-55FCF8D52C15}_is1
        var registryPath = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + clsid;
        var pathInfo = GetRegistryInfo(rootRegistry, registryPath, registryName);
        // An empty value is treated like a missing one, so an empty native entry also triggers the
        // WOW6432Node lookup. An exception in the first read skips the fallback and goes straight
        // to the caller's catch.
        if (string.IsNullOrEmpty(pathInfo))
        {
            registryPath = "SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + clsid;
            pathInfo = GetRegistryInfo(rootRegistry, registryPath, registryName);
        }
        return pathInfo;
    }
    #endregion

    protected static void TraceException(string message, Exception ex)
    {
        // The condition is constant true, so this always writes to the configured trace listeners:
        // the message, a line break, then the exception's ToString with its stack trace.
        Trace.WriteLineIf(true, $"{message}\r\n{ex}");
    }


    #region Registry operation

    /// <summary>
    /// Registry value holds the complete executable path, so ProductPath returns it unchanged.
    /// </summary>
    protected class LocalMachineFileInfo : ProductPathInfo
    {
        protected LocalMachineFileInfo() { }

        /// <summary>
        /// Subkey under HKEY_LOCAL_MACHINE; a factory must set it before ProductPath is read.
        /// </summary>
        public string RegistryPath
        {
            get;
            set;
        }

        private string RegistryName
        {
            get;
            set;
        }

        /// <summary>
        /// Sets the value name to AssemblyInfo.RegInstallName ("InstallName"); the factory fills in
        /// the rest.
        /// </summary>
        public static LocalMachineFileInfo GetInstallName()
        {
            return new LocalMachineFileInfo()
            {
                RegistryName = AssemblyInfo.RegInstallName,
            };
        }

        public override string ProductPath
        {
            get
            {
                try
                {
                    // Can return null when the key or value is missing; only exceptions reach the
                    // catch.
                    return GetRegistryInfo(Registry.LocalMachine, RegistryPath, RegistryName);
                }
                catch (Exception ex)
                {
                    TraceException("Get product path by registry. Exception: ", ex);
                    // Null and a missing entry both make IsProductExists false, so a registry
                    // failure looks like an absent product.
                    return null;
                }
            }
        }
    }

    /// <summary>
    /// Registry value holds the install directory, and ProductPath appends MainExeName to it.
    /// </summary>
    protected class LocalMachineDirectoryInfo : ProductPathInfo
    {
        protected LocalMachineDirectoryInfo() { }

        public string RegistryPath
        {
            get;
            set;
        }

        private string RegistryName
        {
            get;
            set;
        }

        public string MainExeName
        {
            get;
            set;
        }

        /// <summary>
        /// Value name fixed to "InstallPath"; RegistryPath and MainExeName are left for the
        /// factory.
        /// </summary>
        public static LocalMachineDirectoryInfo GetInstallPath()
        {
            return new LocalMachineDirectoryInfo()
            {
                RegistryName = "InstallPath",
            };
        }

        /// <summary>
        /// Example: a value of C:\Apps\Prod with MainExeName app.exe gives C:\Apps\Prod\app.exe. A
        /// null MainExeName makes Path.Combine throw, which the catch turns into null.
        /// </summary>
        public override string ProductPath
        {
            get
            {
                string path;
                try
                {
                    path = GetRegistryInfo(Registry.LocalMachine, RegistryPath, RegistryName);
                    // A null or empty directory is returned as is, not combined, so
                    // IsProductExists stays false.
                    if (!string.IsNullOrEmpty(path))
                    {
                        // Append main exe name.
                        path = Path.Combine(path, MainExeName);
                    }
                }
                catch (Exception ex)
                {
                    TraceException("Get product path by registry. Exception: ", ex);
                    path = null;
                }
                return path;
            }
        }
    }

    /// <summary>
    /// Reads an uninstall entry's directory from either registry view and appends MainExeName to
    /// it.
    /// </summary>
    protected class LocalMachineUninstallIn64Or32 : ProductPathInfo
    {
        protected LocalMachineUninstallIn64Or32() { }

        public string Clsid
        {
            get;
            set;
        }

        private string RegistryName
        {
            get;
            set;
        }

        public string MainExeName
        {
            get;
            set;
        }

        /// <summary>
        /// Value name fixed to "InstallLocation", the standard value of an uninstall entry; Clsid
        /// and MainExeName are left for the factory.
        /// </summary>
        public static LocalMachineUninstallIn64Or32 GetInstallLocation()
        {
            return new LocalMachineUninstallIn64Or32()
            {
                RegistryName = "InstallLocation",
            };
        }

        public override string ProductPath
        {
            get
            {
                string path;
                // The registry is only queried on NT-family platforms; any other platform gets an
                // empty path and so no product.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    try
                    {
                        path = GetUninstallRegistryInfoIn64Or32(Registry.LocalMachine, Clsid, RegistryName);
                        if (!string.IsNullOrEmpty(path))
                        {
                            // Append main exe name.
                            path = Path.Combine(path, MainExeName);
                        }

                    }
                    catch (Exception ex)
                    {
                        TraceException("Get product path by registry. Exception: ", ex);
                        path = null;
                    }
                }
                else
                {
                    // Non NT.
                    path = string.Empty;
                }
                // Returns the combined path, null after an exception, or an empty or null value
                // when no entry was found.
                return path;
            }
        }
    }

    #endregion
}
