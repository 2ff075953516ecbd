// Stand-in: the file that the shell link stand-ins (LinkFile.ShellLink and IWshRuntimeLibrary)
// write where the shell writes its binary .lnk format. One "name=value" line per field, the value
// percent-escaped. Compiled into both stand-ins, so that each reads what the other wrote.
using System;
using System.Collections.Generic;
using System.IO;

internal static class ShellLinkFormat
{
    public static Dictionary<string, string> Load(string path)
    {
        var fields = new Dictionary<string, string>();
        foreach (var line in File.ReadAllLines(path))
        {
            int index = line.IndexOf('=');
            if (index > 0)
            {
                fields[line.Substring(0, index)] = Uri.UnescapeDataString(line.Substring(index + 1));
            }
        }

        return fields;
    }

    /// <summary>
    /// The field's value, or null when the file has none.
    /// </summary>
    public static string Get(Dictionary<string, string> fields, string name)
    {
        string value;
        return fields.TryGetValue(name, out value) ? value : null;
    }

    public static void Save(string path, Dictionary<string, string> fields)
    {
        var lines = new List<string>();
        foreach (var field in fields)
        {
            if (field.Value != null)
            {
                lines.Add(field.Key + "=" + Uri.EscapeDataString(field.Value));
            }
        }

        File.WriteAllLines(path, lines);
    }
}
