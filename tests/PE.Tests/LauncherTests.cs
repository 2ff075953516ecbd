/*
 * Checks that each launcher class in PE.Common starts the expected executable with the expected
 * arguments. It does this by installing a recording tool under the executable's name, either in
 * the base directory or in an install folder named in the registry, and reading back what that
 * tool was called with. A record is a string array whose first element is the executable name and
 * whose remaining elements are the arguments. Static launcher state, such as the owner-window
 * callback and the capture process id, is set or read directly and then put back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using PE.Common;
using PE.StartupParameters;
using Xunit;

// The launchers of PE, each starting a copy of the tool stand-in where it looks.
public class LauncherTests
{
    // The toolbox's own arguments, read as it reads them: its first argument is the startup type.
    static Dictionary<string, string> ParseRecord(string[] record)
    {
        // Skip(1) drops the executable name, leaving the startup-type word at the head;
        // ParameterParser keeps only switch/value pairs, so that word gets no key.
        return new ParameterParser().ParseArguments(record.Skip(1).ToArray());
    }

    [Fact]
    public void TheToolboxGetsTheFilesTheEntranceAndTheOwnerWindow()
    {
        using (var tool = new ToolStub())
        using (var form = new Form())
        {
            tool.Install(TestFolder.BaseDirectory, "PDFToolbox.exe");
            // The callback is static, so the finally block clears it; otherwise later launches
            // would still use this form's handle.
            ToolboxStart.ActiveMainFormCallback = () => form;
            try
            {
                // The path with a space checks that both files survive being packed into the
                // single -f value.
                new ToolboxStart().Start(StartupType.Combine, new[] { "/docs/a.pdf", "/docs/b c.pdf" }, "menu");
            }
            finally
            {
                ToolboxStart.ActiveMainFormCallback = null;
            }

            string[] record = tool.WaitForRecord(8);
            // Only the first three positions are fixed; the remaining switches are looked up by
            // key, so their order is not pinned.
            Assert.Equal(new[] { "PDFToolbox.exe", "combine", "-f" }, record.Take(3));
            var arguments = ParseRecord(record);
            Assert.Equal(new[] { "/docs/a.pdf", "/docs/b c.pdf" }, new ParameterParser().ParseFileString(arguments["-f"]).Keys);
            Assert.Equal("menu", arguments["-entrance"]);
            // -m carries the owner window handle as the decimal string that IntPtr.ToString gives.
            Assert.Equal(form.Handle.ToString(), arguments["-m"]);
        }
    }

    [Fact]
    public void TheToolboxConvertsAProtectedFile()
    {
        using (var tool = new ToolStub())
        {
            tool.Install(TestFolder.BaseDirectory, "PDFToolbox.exe");
            // The password travels inside the same -f value as its path; ParseFileString maps each
            // path to its password.
            new ToolboxStart().StartConvert("word", "/docs/a.pdf", "secret", "ribbon");

            string[] record = tool.WaitForRecord(8);
            Assert.Equal("convert", record[1]);
            var arguments = ParseRecord(record);
            Assert.Equal("word", arguments["-t"]);
            Assert.Equal("secret", new ParameterParser().ParseFileString(arguments["-f"])["/docs/a.pdf"]);
            Assert.Equal("ribbon", arguments["-entrance"]);
        }
    }

    [Fact]
    public void TheToolboxIsFoundByItsInstallPathAndAskedToExit()
    {
        string installPath = TestFolder.Create();
        string workingDirectory = Environment.CurrentDirectory;
        using (var registry = new RegistryScope())
        using (var tool = new ToolStub(exitCode: 3))
        {
            // A toolbox that only the working directory holds is not started.
            tool.Install(installPath, "PDFToolbox.exe");
            // With only the working directory holding the tool, StartExit finds nothing and
            // returns -1.
            Environment.CurrentDirectory = installPath;
            try
            {
                Assert.Equal(-1, new ToolboxStart().StartExit());
            }
            finally
            {
                Environment.CurrentDirectory = workingDirectory;
            }

            // Once the InstallPath value points at the folder, the tool is found there;
            // RegistryScope removes the value on dispose.
            registry.Set(Registry.LocalMachine, @"SOFTWARE\Syromex\PDFelement12", "InstallPath", installPath);
            // StartExit returns the tool's own exit code, 3, so it waits for the process to end.
            Assert.Equal(3, new ToolboxStart().StartExit());
            Assert.Equal(new[] { "PDFToolbox.exe", "/exit" }, tool.WaitForRecord(2));
        }
    }

    [Fact]
    public void TheOtherToolsGetTheirArgumentsAsToolCommandWritesThem()
    {
        using (var tool = new ToolStub())
        {
            tool.Install(TestFolder.BaseDirectory, "PDFelement.exe");
            new MainAppStart().StartShowSettingHotKey();
            Assert.Equal(new[] { "PDFelement.exe", "/setting", "hotkey" }, tool.WaitForRecord(3));

            tool.Install(TestFolder.BaseDirectory, "PENotify.exe");
            new PENotifyStart().Start(true, @"/opt/PDFToolbox.exe", "tray");
            // Only the last seven elements are compared. The /path value is the target's file name
            // without folder or extension: "/opt/PDFToolbox.exe" becomes "PDFToolbox".
            Assert.Equal(new[] { "PENotify.exe", "/enablenotify", "1", "/path", "PDFToolbox", "/entrance", "tray" }, tool.WaitForRecord(10).Skip(3));

            tool.Install(TestFolder.BaseDirectory, "PECaptureTool");
            new ScreenshotStart().Start(true, "hotkey");
            // Only the elements after the first ten are compared.
            Assert.Equal(new[] { "PECaptureTool", "/scrolling", "/entrance", "hotkey", "/enablenotify", "1" }, tool.WaitForRecord(16).Skip(10));
        }
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void TheDeploymentToolTellsWhetherTheToolboxStartsAtBoot(int exitCode, bool expected)
    {
        using (var tool = new ToolStub(exitCode))
        {
            // With no deployment tool present the answer is false.
            Assert.False(DeviceBootConfigHelper.FindPDFToolboxNotify());

            tool.Install(TestFolder.BaseDirectory, "PEToolDeployment.exe");
            // Exit code 0 maps to true and 1 to false, as the two data rows show.
            Assert.Equal(expected, DeviceBootConfigHelper.FindPDFToolboxNotify());
            Assert.Equal(new[] { "PEToolDeployment.exe", "/findnotifydeviceboot", "/path", "PDFToolbox", "/deviceboot", "Syromex PEToolbox.lnk" }, tool.WaitForRecord(6));
        }
    }

    [Fact]
    public void TheCaptureToolEndsWhenTheAppExits()
    {
        // The capture process id is a private static field, so it is read by reflection.
        FieldInfo processIdField = typeof(ScreenshotStart).GetField("snapShotProcessId", BindingFlags.NonPublic | BindingFlags.Static);
        // The tool sleeps 30 s, longer than the 5 s wait below, so an exit within 5 s must come
        // from the application exit rather than from the tool ending by itself.
        using (var tool = new ToolStub(sleepSeconds: 30))
        {
            tool.Install(TestFolder.BaseDirectory, "PECaptureTool");
            var watch = Stopwatch.StartNew();
            // Waits up to ten seconds for the id to return to zero, so that the id read after
            // Start belongs to the process started here.
            while ((int)processIdField.GetValue(null) != 0 && watch.ElapsedMilliseconds < 10000)
            {
                System.Threading.Thread.Sleep(50);
            }

            new ScreenshotStart().Start(false);
            tool.WaitForRecord(3);
            Process capture = Process.GetProcessById((int)processIdField.GetValue(null));

            using (var form = new Form())
            {
                // Application.Exit runs as soon as the form is shown, which ends the message loop
                // and triggers the application-exit handling that must close the capture process.
                form.Shown += (sender, e) => Application.Exit();
                Application.Run(form);
            }

            Assert.True(capture.WaitForExit(5000));
        }
    }
}
