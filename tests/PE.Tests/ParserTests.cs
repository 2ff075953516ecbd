using System;
using System.Collections.Generic;
using System.Text;
using PE.StartupParameters;
using Xunit;

// Startup arguments: ParameterParser, the wsapplaunch:// URI and the arguments carried through Explorer.
public class ParserTests
{
    readonly ParameterParser parser = new ParameterParser();

    [Fact]
    public void TheFileListWithPasswordsReadsBack()
    {
        var files = new Dictionary<string, string> { { "/docs/a.pdf", "one" }, { "/docs/b c.pdf", "two" } };
        // Removing quotes and splitting on spaces gives the array a process would receive. This
        // works because the packed value holds no spaces even though a path does.
        string[] commandLine = parser.GenFileArguments(files).Replace("\"", string.Empty).Split(' ');

        // The start index is 0 because no executable name comes first here.
        var arguments = parser.ParseArguments(commandLine, 0);

        Assert.Equal(files, parser.ParseFileString(arguments[ParameterParser.FileArg]));
        // Input that can't be decoded gives an empty dictionary instead of an exception.
        Assert.Empty(parser.ParseFileString("not base64!"));
    }

    [Fact]
    public void SwitchesStartWithDashOrSlash()
    {
        var arguments = parser.ParseArguments(new[] { "PDFToolbox.exe", "/entrance", "menu", "-t", "word", "loose" });

        // Keys keep their - or / prefix. The non-switch items "PDFToolbox.exe" and "loose" get no
        // entry.
        Assert.Equal(new Dictionary<string, string> { { "/entrance", "menu" }, { "-t", "word" } }, arguments);
    }

    [Fact]
    public void TheLaunchUriGivesItsStartupArgumentsTrackIdAndPid()
    {
        // StartUpArgs, trackId and pid are read from the first client_actions entry; the URI is
        // the UTF-8 JSON encoded as base64.
        string json = @"{""client_actions"":[{""StartUpArgs"":""-open \""C:\\docs\\a b.pdf\"""",""data"":{""trackId"":""t-42"",""pid"":""5239""}}]}";
        string uri = "wsapplaunch://" + Convert.ToBase64String(Encoding.UTF8.GetBytes(json));

        WsAppLaunchData data = parser.ParseWsAppLaunchUri(new[] { "PDFelement.exe", uri });

        Assert.Equal(@"-open ""C:\docs\a b.pdf""", data.StartUpArgs);
        Assert.Equal("t-42", data.TrackId);
        Assert.Equal("5239", data.Pid);
        // Undecodable base64 gives null, and so does an argument list with no wsapplaunch URI.
        Assert.Null(parser.ParseWsAppLaunchUri(new[] { "wsapplaunch://not*base64" }));
        Assert.Null(parser.ParseWsAppLaunchUri(new[] { "PDFelement.exe", "-f", "x" }));
    }

    [Fact]
    public void ExplorerArgumentsComeBackAsTheyWere()
    {
        var args = new[] { "/docs/a b.pdf", "100%", "-m" };
        var read = new ExplorerStartupArguments();

        // The round trip keeps a space, a percent sign and a dash-led argument unchanged.
        read.Parse(new ExplorerStartupArguments(args).ToString());

        Assert.Equal(args, read.Args);
    }
}
