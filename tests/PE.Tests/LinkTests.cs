/*
 * Round-trips .lnk files through LinkFile.Create, Write and Read, and through
 * ShortcutHelper.Create, reading every result back with LinkFile.Read. Each test gets a new
 * folder, because xUnit builds a new instance per test and the field initializer calls
 * TestFolder.Create.
 */
using System.IO;
using PE.Common;
using Xunit;

// Shell links through the ShellLink stand-in, shortcuts through the Windows Script Host stand-in.
public class LinkTests
{
    readonly string link = Path.Combine(TestFolder.Create(), "PDFelement.lnk");

    [Fact]
    public void ACreatedLinkReadsBack()
    {
        Assert.True(LinkFile.Create(link, "/opt/pe/PDFelement.exe", "-f a.pdf", "Open PDFelement", "/opt/pe/pe.ico"));

        LinkFileInfo info = LinkFile.Read(link);

        Assert.Equal("/opt/pe/PDFelement.exe", info.TargetPath);
        Assert.Equal("-f a.pdf", info.Arguments);
        Assert.Equal("Open PDFelement", info.Description);
        Assert.Equal("/opt/pe/pe.ico", info.IconLocation);
        // Read returns null, not an exception, for a path with no file.
        Assert.Null(LinkFile.Read(link + ".missing"));
    }

    [Fact]
    public void WritingKeepsTheOtherFieldsOnlyFromTheExistingFile()
    {
        LinkFile.Create(link, "/opt/pe/PDFelement.exe", "-f a.pdf");

        // The third argument decides whether unset fields come from the existing link. True keeps
        // the target and arguments. False writes them empty, so they read back as string.Empty.
        Assert.True(LinkFile.Write(link, new LinkFileInfo { Description = "kept" }, true));
        LinkFileInfo kept = LinkFile.Read(link);
        Assert.True(LinkFile.Write(link, new LinkFileInfo { Description = "alone" }, false));
        LinkFileInfo alone = LinkFile.Read(link);

        Assert.Equal(new[] { "/opt/pe/PDFelement.exe", "-f a.pdf", "kept" }, new[] { kept.TargetPath, kept.Arguments, kept.Description });
        Assert.Equal(new[] { string.Empty, string.Empty, "alone" }, new[] { alone.TargetPath, alone.Arguments, alone.Description });
    }

    [Fact]
    public void AShortcutWithNoIconTakesTheTargetsIcon()
    {
        // With a null icon, IconLocation ends up as the target path.
        ShortcutHelper.Create(link, "/opt/pe/PDFToolbox.exe", "Toolbox", null, "/tray");

        LinkFileInfo info = LinkFile.Read(link);

        Assert.Equal("/opt/pe/PDFToolbox.exe", info.TargetPath);
        Assert.Equal("/tray", info.Arguments);
        Assert.Equal("Toolbox", info.Description);
        // WindowStyle 1 is the normal-window style of a shortcut.
        Assert.Equal(1, info.WindowStyle);
        Assert.Equal("/opt/pe/PDFToolbox.exe", info.IconLocation);
    }
}
