/*
 * Test helpers. TestFolder gives each call its own new temporary folder. ToolStub copies tool.sh
 * in wherever a test installs a tool and sets the TOOL_STUB_ variables that processes started
 * afterwards inherit. It then polls the record file those copies are pointed at. RegistryScope
 * records an undo action for each value it writes and runs those actions in reverse order on
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;

static class TestFolder
{
    public static string Create()
    {
        // The "N" format gives 32 hex digits without hyphens, so every call gets a distinct folder
        // name.
        string path = Path.Combine(Path.GetTempPath(), "pe-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }

    public static string BaseDirectory => AppDomain.CurrentDomain.BaseDirectory;
}

/// <summary>
/// Puts copies of stubs/tool.sh where the launchers look and reads what they were started with.
/// </summary>
sealed class ToolStub : IDisposable
{
    readonly List<string> installed = new List<string>();

    public ToolStub(int exitCode = 0, int sleepSeconds = 0)
    {
        Record = Path.Combine(TestFolder.Create(), "record.txt");
        Environment.SetEnvironmentVariable("TOOL_STUB_RECORD", Record);
        Environment.SetEnvironmentVariable("TOOL_STUB_EXIT", exitCode.ToString());
        // Setting the variable to null removes it, so a sleep of 0 leaves TOOL_STUB_SLEEP unset.
        Environment.SetEnvironmentVariable("TOOL_STUB_SLEEP", sleepSeconds == 0 ? null : sleepSeconds.ToString());
    }

    public string Record { get; }

    public string Install(string directory, string name)
    {
        string path = Path.Combine(directory, name);
        // The overwrite flag replaces a copy left at the same path by an earlier install.
        File.Copy(Path.Combine(TestFolder.BaseDirectory, "tool.sh"), path, true);
        installed.Add(path);
        return path;
    }

    /// <summary>
    /// The tools are started without waiting, so the record is read once it holds the lines.
    /// </summary>
    public string[] WaitForRecord(int lineCount)
    {
        var watch = Stopwatch.StartNew();
        string[] lines = new string[0];
        // Polls every 50 ms for up to 10 s. On timeout it returns the lines it read last, which
        // may be fewer than lineCount, so callers must check the length.
        while (watch.ElapsedMilliseconds < 10000)
        {
            lines = File.Exists(Record) ? File.ReadAllLines(Record) : new string[0];
            if (lines.Length >= lineCount)
            {
                break;
            }

            Thread.Sleep(50);
        }

        return lines;
    }

    public void Dispose()
    {
        installed.ForEach(File.Delete);
        Environment.SetEnvironmentVariable("TOOL_STUB_EXIT", null);
        Environment.SetEnvironmentVariable("TOOL_STUB_SLEEP", null);
    }
}

/// <summary>
/// Writes registry values and removes them again, with the top key when the test made it.
/// </summary>
sealed class RegistryScope : IDisposable
{
    readonly List<Action> undo = new List<Action>();

    public void Set(RegistryKey root, string subKey, string name, string value)
    {
        // Takes the first two key segments; for example, Software\PE\Settings gives Software\PE.
        // When that key is missing, undo deletes its whole tree. Otherwise undo deletes only this
        // value.
        string top = string.Join("\\", subKey.Split('\\').Take(2));
        using (RegistryKey existing = root.OpenSubKey(top))
        {
            if (existing == null)
            {
                undo.Add(() => root.DeleteSubKeyTree(top, false));
            }
            else
            {
                // key? covers a key that is gone by the time undo runs. Passing false to
                // DeleteValue keeps it from throwing when the value is missing.
                undo.Add(() => { using (RegistryKey key = root.OpenSubKey(subKey, true)) key?.DeleteValue(name, false); });
            }
        }

        using (RegistryKey key = root.CreateSubKey(subKey))
        {
            key.SetValue(name, value);
        }
    }

    public void Dispose()
    {
        // Undo actions run newest first, the reverse of the order in which Set recorded them.
        for (int i = undo.Count - 1; i >= 0; i--)
        {
            undo[i]();
        }
    }
}
