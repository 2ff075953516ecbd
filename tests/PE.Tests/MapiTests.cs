/*
 * Runs PE.Mapi.exe under mono as a separate process from the base directory, where the library and
 * mail client it loads sit. Checks its exit code, the mail it leaves in the outbox, and its log
 * files. Each test uses its own folder, and MAPI_OUTBOX and XDG_CONFIG_HOME in the child's
 * environment point the outbox and the config and log tree into that folder.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

// PE.Mapi.exe run as a process, with the loader and mail-client stand-ins beside it. Its exit
// code -1 reads 255 here.
public class MapiTests
{
    readonly string folder = TestFolder.Create();

    string Outbox => Path.Combine(folder, "outbox");

    int RunMapi(params string[] args)
    {
        Directory.CreateDirectory(Outbox);
        // Each argument is wrapped in double quotes so that URLs containing ? and & reach the
        // program as single arguments.
        var startInfo = new ProcessStartInfo("mono", "PE.Mapi.exe " + string.Join(" ", args.Select(item => "\"" + item + "\"")))
        {
            UseShellExecute = false,
            WorkingDirectory = TestFolder.BaseDirectory,
        };
        startInfo.EnvironmentVariables["MAPI_OUTBOX"] = Outbox;
        startInfo.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(folder, "config");
        using (Process process = Process.Start(startInfo))
        {
            Assert.True(process.WaitForExit(60000));
            return process.ExitCode;
        }
    }

    [Fact]
    public void SendsTheMailToEachRecipientWithItsAttachment()
    {
        string attachment = Path.Combine(folder, "report.txt");
        File.WriteAllText(attachment, "attached");

        // Two recipients are separated by a comma. %20 decodes to a space and %0A to a newline,
        // giving the subject "Monthly report" and a body of two lines.
        int exitCode = RunMapi("-MailTo", "mailto:a@example.org,b@example.org?subject=Monthly%20report&body=Line%201%0ALine%202&attachment=" + attachment,
            "-DllPath", "./libmapi32.so");

        Assert.Equal(0, exitCode);
        // Single() requires exactly one file, so both recipients share one mail.
        string mail = File.ReadAllText(Directory.GetFiles(Outbox).Single());
        Assert.Contains("To: a@example.org", mail);
        Assert.Contains("To: b@example.org", mail);
        Assert.Contains("Subject: Monthly report\n", mail);
        Assert.Contains("Attachment: report.txt <" + attachment + ">", mail);
        Assert.Contains("\nLine 1\nLine 2\n", mail);
    }

    [Fact]
    public void AnAttachmentThatDoesNotExistSendsNothing()
    {
        // This case uses the -MailUrl switch; the missing attachment stops the send entirely.
        int exitCode = RunMapi("-MailUrl", "mailto:a@example.org?subject=x&attachment=" + Path.Combine(folder, "missing.txt"),
            "-DllPath", "./libmapi32.so");

        Assert.Equal(255, exitCode);
        Assert.Empty(Directory.GetFiles(Outbox));
    }

    [Theory]
    [InlineData("mailto:a@example.org", "./missing.so")]
    [InlineData("https://example.org", "./libmapi32.so")]
    public void RefusesWithoutALibraryOrAMailtoUrl(string url, string dllPath)
    {
        // A library path that doesn't exist, or a URL that isn't mailto, each give 255 and no
        // mail.
        Assert.Equal(255, RunMapi("-MailTo", url, "-DllPath", dllPath));
        Assert.Empty(Directory.GetFiles(Outbox));
    }

    [Fact]
    public void EachRunMovesTheOlderLogsUp()
    {
        // The first run fails with -1 and the second succeeds. The newest log is index 0, and the
        // earlier log has moved up to index 1.
        RunMapi("-MailTo", "mailto:a@example.org", "-DllPath", "./missing.so");
        RunMapi("-MailTo", "mailto:a@example.org", "-DllPath", "./libmapi32.so");

        string logFolder = Path.Combine(folder, "config", "Syromex", "MAPI", "Log");
        Assert.Contains("ExitCode: 0", File.ReadAllText(Path.Combine(logFolder, "MAPI640.log")));
        Assert.Contains("ExitCode: -1", File.ReadAllText(Path.Combine(logFolder, "MAPI641.log")));
    }
}
