// Stand-in for IWshRuntimeLibrary, the COM interop of Windows Script Host, which does not exist
// under Mono: only what ShortcutHelper uses. A shortcut is saved with ShellLinkFormat, the file of
// the ShellLink stand-in, so LinkFile.Read reads it back.
using System.Collections.Generic;
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShell3
    {
        object CreateShortcut(string PathLink);
    }

    public interface WshShell : IWshShell3
    {
    }

    public class WshShellClass : WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            // Any path is accepted here, while Windows Script Host rejects a shortcut path that
            // does not end in .lnk or .url.
            return new WshShortcut(PathLink);
        }
    }

    public interface IWshShortcut
    {
        string Arguments { get; set; }
        string Description { get; set; }
        string Hotkey { get; set; }
        string IconLocation { get; set; }
        string TargetPath { get; set; }
        int WindowStyle { get; set; }
        void Save();
    }

    internal class WshShortcut : IWshShortcut
    {
        private readonly string path;
        private readonly Dictionary<string, string> fields;

        public WshShortcut(string path)
        {
            this.path = path;
            fields = File.Exists(path) ? ShellLinkFormat.Load(path) : new Dictionary<string, string>();
        }

        public string Arguments
        {
            get { return ShellLinkFormat.Get(fields, "Arguments"); }
            set { fields["Arguments"] = value; }
        }

        public string Description
        {
            get { return ShellLinkFormat.Get(fields, "Description"); }
            set { fields["Description"] = value; }
        }

        public string Hotkey
        {
            get { return ShellLinkFormat.Get(fields, "Hotkey"); }
            set { fields["Hotkey"] = value; }
        }

        // Windows Script Host writes the icon as "path,index".
        public string IconLocation
        {
            get { return ShellLinkFormat.Get(fields, "IconLocation") + "," + (ShellLinkFormat.Get(fields, "IconIndex") ?? "0"); }
            set
            {
                int comma = value == null ? -1 : value.LastIndexOf(',');
                int index;
                if (comma >= 0 && int.TryParse(value.Substring(comma + 1), out index))
                {
                    fields["IconLocation"] = value.Substring(0, comma);
                    fields["IconIndex"] = index.ToString();
                }
                else
                {
                    fields["IconLocation"] = value;
                    fields["IconIndex"] = "0";
                }
            }
        }

        public string TargetPath
        {
            get { return ShellLinkFormat.Get(fields, "TargetPath"); }
            set { fields["TargetPath"] = value; }
        }

        public int WindowStyle
        {
            get { return int.Parse(ShellLinkFormat.Get(fields, "ShowCmd") ?? "1"); }
            set { fields["ShowCmd"] = value.ToString(); }
        }

        public void Save()
        {
            ShellLinkFormat.Save(path, fields);
        }

    }
}
