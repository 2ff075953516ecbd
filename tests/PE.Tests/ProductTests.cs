/*
 * Checks SimpleLoger's log rotation, product paths that ProductPathInfo reads from the registry,
 * the first-start and last-install-version values of ProductRegistryValue, ProductTypeHelper's
 * mappings between brand, version and name, and ProductSpecialPath's folders. Registry values are
 * set through RegistryScope, which removes them on dispose. Each test gets its own folder from
 * TestFolder.Create.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using PE.Common;
using Xunit;

// Logs, product paths, registry values and product types of PE; registry values are removed again.
public class ProductTests
{
    readonly string folder = TestFolder.Create();

    [Fact]
    public void EachLogInitMovesTheOlderLogUpAndCloseFileEndsIt()
    {
        // XDG_CONFIG_HOME sends the logs into the test folder; the finally block clears it again.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        try
        {
            SimpleLoger.Init("PETest");
            Trace.WriteLine("first run");
            // CloseFile must come before the next Init. A line traced after the final close lands
            // in neither file.
            SimpleLoger.CloseFile();
            SimpleLoger.Init("PETest");
            Trace.WriteLine("second run");
            SimpleLoger.CloseFile();
            Trace.WriteLine("after close");
        }
        finally
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
        }

        // Logs go under PDFelement9, not PDFelement12. Index 0 is the newest run and index 1 the
        // one before it.
        string logFolder = Path.Combine(folder, "Syromex", "PDFelement9", "Log");
        string newest = File.ReadAllText(Path.Combine(logFolder, "PETest0.log"));
        Assert.Contains("InitLogTime", newest);
        Assert.Contains("second run", newest);
        Assert.DoesNotContain("after close", newest);
        Assert.Contains("first run", File.ReadAllText(Path.Combine(logFolder, "PETest1.log")));
    }

    [Theory]
    [InlineData((int)ProductType.VersionMajor12, @"SOFTWARE\Syromex\PDFelement12", "InstallName", null)]
    [InlineData((int)ProductType.VersionMajor7, @"SOFTWARE\Syromex\Syromex PDFelement 7", "InstallPath", "PDFelement.exe")]
    [InlineData((int)ProductType.VersionMajor6, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{FA1FD35F-E04A-4348-83C6-55FCF8D52C15}_is1", "InstallLocation", "PDFelement.exe")]
    [InlineData((int)ProductType.PDFelement6Pro, @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{B026557A-EF19-4812-8A79-B30F94AA0A78}_is1", "InstallLocation", "PDFelement.exe")]
    public void TheProductPathComesFromTheRegistry(int productType, string key, string name, string exeName)
    {
        // For a null exeName the registry value is the full exe path. Otherwise it is the folder,
        // and the type's own exe name is appended, giving folder/PDFelement.exe.
        string productPath = Path.Combine(folder, exeName ?? "PDFelement.exe");
        using (var registry = new RegistryScope())
        {
            registry.Set(Registry.LocalMachine, key, name, exeName == null ? productPath : folder);
            ProductPathInfo info = ProductPathInfo.Get((ProductType)productType);

            Assert.Equal(productPath, info.ProductPath);
            // IsProductExists checks the file each time it is read, so the same info object turns
            // true once the file is written.
            Assert.False(info.IsProductExists);
            File.WriteAllText(productPath, string.Empty);
            Assert.True(info.IsProductExists);
        }
    }

    [Fact]
    public void ATypeWithNoEntryGivesAnEmptyInfo()
    {
        // A type with no registry entry gives empty strings, not null.
        ProductPathInfo info = ProductPathInfo.Get(ProductType.Unknown);

        Assert.Equal(ProductType.Unknown, info.ProductType);
        Assert.Equal(string.Empty, info.ProductPath);
        Assert.Equal(string.Empty, info.DefaultFullName);
    }

    [Fact]
    public void TheFirstStartIsTheStartThatWasRecorded()
    {
        var start = new DateTime(2026, 12, 14, 9, 30, 15, 400, DateTimeKind.Local);
        using (var registry = new RegistryScope())
        {
            // An empty FirstStartTime counts as a first start at any time.
            registry.Set(Registry.CurrentUser, @"SOFTWARE\Syromex\PDFelement12", ProductRegistryValue.FirstStartTime, string.Empty);
            Assert.True(ProductRegistryValue.IsFirstStart(start.AddDays(1)));

            // After a start time is recorded, IsFirstStart is true for that exact time and false
            // one hour later.
            ProductRegistryValue.SetFirstStartLocalTime(start, false);

            Assert.True(ProductRegistryValue.IsFirstStart(start));
            Assert.False(ProductRegistryValue.IsFirstStart(start.AddHours(1)));
        }
    }

    [Theory]
    [InlineData("12.1.28.4370", "12.1.28.4370")]
    [InlineData("twelve", "0.0.0.0")]
    public void TheLastInstallVersionIsReadFromTheRegistry(string value, string expected)
    {
        using (var registry = new RegistryScope())
        {
            registry.Set(Registry.LocalMachine, @"SOFTWARE\Syromex\PDFelement12", ProductRegistryValue.LastInstallVersion, value);

            Assert.Equal(new Version(expected), ProductRegistryValue.GetLastInstallVersion());
        }
    }

    [Fact]
    public void ProductTypesAreNamedByBrandVersionAndProductName()
    {
        Assert.Equal(ProductType.VersionMajor12, ProductTypeHelper.GetCurrentProductType());
        Assert.Equal(ProductType.SolmeVelPDF9, ProductTypeHelper.GetProductType(BrandType.SolmeVelPDF, 9));
        // Brand PDFelement with major 7 gives Unknown.
        Assert.Equal(ProductType.Unknown, ProductTypeHelper.GetProductType(BrandType.PDFelement, 7));

        // With true, "PDFelement 12" yields every PDFelement type and then every SolmeVelPDF type;
        // the split at nine assumes GetAllPDFelement returns nine types. "PDFelement12 Pro"
        // matches none.
        var both = ProductTypeHelper.GetAllProductTypeByProductName("PDFelement 12", true);
        Assert.Equal(ProductTypeHelper.GetAllPDFelement(), both.Take(9).ToArray());
        Assert.Equal(ProductTypeHelper.GetAllSolmeVelPDF(), both.Skip(9).ToArray());
        Assert.Empty(ProductTypeHelper.GetAllProductTypeByProductName("PDFelement12 Pro", true));

        // Sorting uses only the major version, so SolmeVelPDF9 falls between 6 and 12 regardless
        // of brand.
        var sorted = ProductTypeHelper.GetSortByMajorVersion(new[] { ProductType.VersionMajor12, ProductType.VersionMajor6, ProductType.SolmeVelPDF9 });
        Assert.Equal(new[] { ProductType.VersionMajor6, ProductType.SolmeVelPDF9, ProductType.VersionMajor12 }, sorted);
    }

    [Fact]
    public void TheProductFoldersAreUnderSyromexPDFelement12()
    {
        string productFolder = Path.Combine("Syromex", "PDFelement12");

        // The Documents folder and the temp folder each get Syromex/PDFelement12 appended.
        Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), productFolder), ProductSpecialPath.GetMyDocumentsFolder());
        Assert.Equal(Path.Combine(Path.GetTempPath(), productFolder), ProductSpecialPath.GetMyTempFolder());
    }
}
