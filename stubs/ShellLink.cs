// Stand-in for the shell's ShellLink COM class (CLSID 00021401-0000-0000-C000-000000000046), which
// LinkFile creates with new ShellLink(). COM does not exist under Mono, so this managed class is
// compiled into PE in its place: it holds the link's fields and saves and loads them with
// ShellLinkFormat.
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace System.IO
{
    public static partial class LinkFile
    {
        private sealed class ShellLink : IShellLink, IPersistFile
        {
            private static readonly Guid ClassId = new Guid("00021401-0000-0000-C000-000000000046");

            private Dictionary<string, string> fields = new Dictionary<string, string>();
            private string currentFile;

            /// <summary>
            /// pfd and fFlags are ignored here. The shell's class fills the find data at pfd and
            /// heeds the flags.
            /// </summary>
            public void GetPath(StringBuilder pszFile, int cchMaxPath, IntPtr pfd, short fFlags)
            {
                Fill(pszFile, cchMaxPath, "TargetPath");
            }

            /// <summary>
            /// In this stub, ID lists, SetRelativePath and Resolve throw NotSupportedException. The
            /// shell's class supports all of them.
            /// </summary>
            public void GetIDList(out IntPtr ppidl)
            {
                throw new NotSupportedException();
            }

            public void SetIDList(IntPtr pidl)
            {
                throw new NotSupportedException();
            }

            public void GetDescription(StringBuilder pszName, int cchMaxName)
            {
                Fill(pszName, cchMaxName, "Description");
            }

            public void SetDescription(string pszName)
            {
                fields["Description"] = pszName;
            }

            public void GetWorkingDirectory(StringBuilder pszDir, int cchMaxPath)
            {
                Fill(pszDir, cchMaxPath, "WorkingDirectory");
            }

            public void SetWorkingDirectory(string pszDir)
            {
                fields["WorkingDirectory"] = pszDir;
            }

            public void GetArguments(StringBuilder pszArgs, int cchMaxPath)
            {
                Fill(pszArgs, cchMaxPath, "Arguments");
            }

            public void SetArguments(string pszArgs)
            {
                fields["Arguments"] = pszArgs;
            }

            public void GetHotkey(out short pwHotkey)
            {
                short.TryParse(ShellLinkFormat.Get(fields, "Hotkey"), out pwHotkey);
            }

            public void SetHotkey(short wHotkey)
            {
                fields["Hotkey"] = wHotkey.ToString();
            }

            public void GetShowCmd(out int piShowCmd)
            {
                // A new link shows its target in a normal window (SW_SHOWNORMAL).
                if (!int.TryParse(ShellLinkFormat.Get(fields, "ShowCmd"), out piShowCmd))
                {
                    piShowCmd = 1;
                }
            }

            public void SetShowCmd(int iShowCmd)
            {
                fields["ShowCmd"] = iShowCmd.ToString();
            }

            public void GetIconLocation(StringBuilder pszIconPath, int cchIconPath, out int piIcon)
            {
                Fill(pszIconPath, cchIconPath, "IconLocation");
                int.TryParse(ShellLinkFormat.Get(fields, "IconIndex"), out piIcon);
            }

            public void SetIconLocation(string pszIconPath, int iIcon)
            {
                fields["IconLocation"] = pszIconPath;
                fields["IconIndex"] = iIcon.ToString();
            }

            public void SetRelativePath(string pszPathRel, int dwReserved)
            {
                throw new NotSupportedException();
            }

            public void Resolve(IntPtr hwnd, int fFlags)
            {
                throw new NotSupportedException();
            }

            public void SetPath(string pszFile)
            {
                fields["TargetPath"] = pszFile;
            }

            public void GetClassID(out Guid pClassID)
            {
                pClassID = ClassId;
            }

            /// <summary>
            /// Always returns 0 (S_OK, meaning "changed"). The shell's class returns S_FALSE when
            /// nothing has changed.
            /// </summary>
            public int IsDirty()
            {
                return 0;
            }

            public void Load(string pszFileName, int dwMode)
            {
                fields = ShellLinkFormat.Load(pszFileName);
                currentFile = pszFileName;
            }

            /// <summary>
            /// Given a null name, the shell's class saves to its current file. This stub passes the
            /// null on to ShellLinkFormat.Save and fails.
            /// </summary>
            public void Save(string pszFileName, bool fRemember)
            {
                ShellLinkFormat.Save(pszFileName, fields);
                if (fRemember)
                {
                    currentFile = pszFileName;
                }
            }

            public void SaveCompleted(string pszFileName)
            {
            }

            public void GetCurFile(out string ppszFileName)
            {
                ppszFileName = currentFile;
            }


            // Copies the field into the caller's buffer, at most cch - 1 characters as the shell does.
            private void Fill(StringBuilder buffer, int cch, string name)
            {
                string value = ShellLinkFormat.Get(fields, name) ?? string.Empty;
                buffer.Clear().Append(value.Length < cch ? value : value.Substring(0, cch - 1));
            }
        }
    }
}
