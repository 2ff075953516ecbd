/*
 * Registers and removes the shell-extension sparse package through PackageHelper, then checks the
 * result through PackageManager.FindPackages. The constructor points WINDOWS_PACKAGE_STORE at a
 * file in the per-test folder, and Dispose clears the variable, so each test starts with an empty
 * store. The last test runs the installer executable and checks that it leaves the store
 * untouched.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using PEShellExtension.Msix;
using Windows.Management.Deployment;
using Xunit;

// PackageHelper against the package-deployment and shell32 stand-ins, the store in a temporary file.
public class PackageHelperTests : IDisposable
{
    const string PackageName = "PDFelement.ShellExtension";

    readonly string folder = TestFolder.Create();
    readonly string store;

    public PackageHelperTests()
    {
        store = Path.Combine(folder, "packages.txt");
        Environment.SetEnvironmentVariable("WINDOWS_PACKAGE_STORE", store);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("WINDOWS_PACKAGE_STORE", null);
    }

    string CreateMsix()
    {
        string path = Path.Combine(folder, "PEShellExtension.msix");
        using (ZipArchive archive = ZipFile.Open(path, ZipArchiveMode.Create))
        using (StreamWriter writer = new StreamWriter(archive.CreateEntry("AppxManifest.xml").Open()))
        {
            writer.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + "<Package xmlns=\"http://schemas.microsoft.com/appx/manifest/foundation/windows10\">"
                + "<Identity Name=\"" + PackageName + "\" Version=\"13.0.0.0\" Publisher=\"CN=Syromex\" ProcessorArchitecture=\"x64\" /></Package>");
        }

        return path;
    }

    [Fact]
    public void RegistersTheSparsePackageAndRemovesIt()
    {
        Assert.True(PackageHelper.RegisterSparsePackage(folder, CreateMsix()));
        var package = new PackageManager().FindPackages().Single();
        Assert.Equal(PackageName, package.Id.Name);
        // The full name is name, version and architecture joined by underscores, then a double
        // underscore and a publisher-derived suffix; only the prefix is fixed.
        Assert.StartsWith(PackageName + "_13.0.0.0_x64__", package.Id.FullName);
        // The external path is the folder passed as the first argument of RegisterSparsePackage.
        Assert.Equal(folder, package.EffectiveExternalPath);

        Assert.True(PackageHelper.RemoveSparsePackage(PackageName));
        Assert.Empty(new PackageManager().FindPackages());
        // A second removal returns false because nothing is registered any more.
        Assert.False(PackageHelper.RemoveSparsePackage(PackageName));
    }

    [Fact]
    public void AMissingPackageFileRegistersNothing()
    {
        Assert.False(PackageHelper.RegisterSparsePackage(folder, Path.Combine(folder, "missing.msix")));
        Assert.Empty(new PackageManager().FindPackages());
    }

    [Fact]
    public void TheInstallerDoesNothingBeforeWindows10Version2004()
    {
        // The package is copied next to the installer, where the installer looks for it.
        File.Copy(CreateMsix(), Path.Combine(TestFolder.BaseDirectory, "PEShellExtension.msix"), true);
        var startInfo = new ProcessStartInfo("mono", "PEShellExtension.Installer2.exe") { UseShellExecute = false, WorkingDirectory = TestFolder.BaseDirectory };
        using (Process process = Process.Start(startInfo))
        {
            Assert.True(process.WaitForExit(60000));
            Assert.Equal(1, process.ExitCode);
        }

        // Exit code 1 with no store file shows the installer stopped before registering anything.
        Assert.False(File.Exists(store));
    }
}
