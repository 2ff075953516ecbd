/*
 * Creates, updates and reads Windows shortcut files through the shell's COM link object, carrying
 * their settings in a LinkFileInfo. Create wraps its arguments in a LinkFileInfo and hands it to
 * Write. Write and Read each make a fresh ShellLink, view it as IPersistFile, and go through
 * LoadPersistFile whenever an existing file must be loaded. Write copies only the fields that hold
 * a value and then saves, while Read copies every field out of a loaded link. Both catch and log
 * errors, so callers see false or null instead of an exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Reflection;

namespace System.IO
{
    /**
     * Create/Write/Read link file.
     * https://msdn.microsoft.com/en-us/library/bb774950.aspx
     */
    public static partial class LinkFile
    {
        /// <summary>
        /// 创建新的LinkFile并写入指定内容
        /// </summary>
        public static bool Create(string linkFilePath, string targetPath, string arguments = null, string description = null, string iconLocation = null)
        {
            LinkFileInfo info = new LinkFileInfo(targetPath, arguments, description, iconLocation);
            // Passing false means any file already at linkFilePath is replaced by a link holding
            // only the given values, not merged with it.
            return LinkFile.Write(linkFilePath, info, false);
        }

        /// <summary>
        /// 写入LinkFile
        /// </summary>
        /// <param name="linkFilePath">LinkFile path</param>
        /// <param name="info">LinkFileInfo</param>
        /// <param name="useExistsFile">if linkFilePath exists, use it</param>
        /// <returns>write is successfully</returns>
        public static bool Write(string linkFilePath, LinkFileInfo info, bool useExistsFile)
        {
            // Stays false unless every step up to the save finishes without an exception.
            bool run = false;
            try
            {
                IShellLink shellLink = (IShellLink)new ShellLink();
                // The same COM object serves both interfaces; the as cast gives null rather than
                // throwing if the persist interface is missing.
                IPersistFile persistFile = shellLink as IPersistFile;

                //使用已存在的link file
                if (useExistsFile && File.Exists(linkFilePath))
                {
                    // Loading first keeps what the existing link already stores for every field
                    // that info leaves null, zero or -1. A failed load gives false, and the link is
                    // not overwritten.
                    LinkFile.LoadPersistFile(persistFile, linkFilePath);
                }
                //arguments
                if (info.Arguments != null)
                {
                    shellLink.SetArguments(info.Arguments);
                }
                //description
                if (info.Description != null)
                {
                    shellLink.SetDescription(info.Description);
                }
                //hotkey
                if (info.Hotkey != 0)
                {
                    // Zero counts as no hotkey, which matches what Read returns for a link without
                    // one.
                    shellLink.SetHotkey(info.Hotkey);
                }
                //icon location
                if (info.IconLocation != null)
                {
                    // IconLocationID is the icon index inside the icon file and is written only
                    // together with a non-null IconLocation.
                    shellLink.SetIconLocation(info.IconLocation, info.IconLocationID);
                }
                //target 
                if (info.TargetPath != null)
                {
                    shellLink.SetPath(info.TargetPath);
                }
                //window style
                if (info.WindowStyle != -1)
                {
                    // -1 marks the window style as unset; any other value, 0 included, is passed
                    // on to the link.
                    shellLink.SetShowCmd(info.WindowStyle);
                }
                //working directory
                if (info.WorkingDirectory != null)
                {
                    shellLink.SetWorkingDirectory(info.WorkingDirectory);
                }
                //save link file
                if (persistFile != null)
                {
                    // The false argument asks the object not to adopt linkFilePath as its current
                    // file after saving.
                    persistFile.Save(linkFilePath, false);
                }
                // Without the persist interface nothing is saved, so the result is false even
                // though the setters ran.
                run = persistFile != null;
            }
            catch (Exception e)
            {
                // The exception stops here; callers learn of the failure only through the false
                // result.
                PE.Common.Loger.TraceException("LinkFile write exception: ", e);
            }
            return run;
        }

        /// <summary>
        /// 读取LinkFile内容
        /// </summary>
        public static LinkFileInfo Read(string linkFilePath)
        {
            // Stays null when the file is missing, and in that case no COM object is created.
            LinkFileInfo linkFileInfo = null;
            if (File.Exists(linkFilePath))
            {
                try
                {
                    // Made before the COM work, so if IPersistFile is unavailable the method
                    // returns this object with no fields read from the link.
                    linkFileInfo = new LinkFileInfo();
                    IShellLink shellLink = (IShellLink)new ShellLink();
                    IPersistFile persistFile = shellLink as IPersistFile;
                    if (persistFile != null)
                    {
                        // A failed load throws, so no getter runs against an unloaded link.
                        LinkFile.LoadPersistFile(persistFile, linkFilePath);
                        //arguments
                        StringBuilder sb = new StringBuilder(4000);
                        // The count passed must not exceed the builder's capacity of 4000
                        // characters, or the shell may write past the buffer; change both together
                        // in every getter below.
                        shellLink.GetArguments(sb, 4000);
                        linkFileInfo.Arguments = sb.ToString();
                        //description
                        sb = new StringBuilder(4000);
                        shellLink.GetDescription(sb, 4000);
                        linkFileInfo.Description = sb.ToString();
                        //hotkey
                        short hotkey;
                        shellLink.GetHotkey(out hotkey);
                        linkFileInfo.Hotkey = hotkey;
                        //icon location
                        sb = new StringBuilder(4000);
                        int iconId;
                        shellLink.GetIconLocation(sb, 4000, out iconId);
                        linkFileInfo.IconLocation = sb.ToString();
                        linkFileInfo.IconLocationID = iconId;
                        //target
                        sb = new StringBuilder(4000);
                        IntPtr findData = IntPtr.Zero;
                        // IntPtr.Zero declines the optional find-data output, so only the path
                        // text comes back.
                        shellLink.GetPath(sb, 4000, findData, 4);
                        linkFileInfo.TargetPath = sb.ToString();
                        //window style
                        int windowStyle;
                        shellLink.GetShowCmd(out windowStyle);
                        linkFileInfo.WindowStyle = windowStyle;
                        //working directory
                        sb = new StringBuilder(4000);
                        shellLink.GetWorkingDirectory(sb, 4000);
                        linkFileInfo.WorkingDirectory = sb.ToString();
                    }
                }
                catch (Exception e)
                {
                    PE.Common.Loger.TraceException("LinkFile load exception: ", e);
                    linkFileInfo = null;
                }
            }
            // Null when the file does not exist or cannot be read.
            return linkFileInfo;
        }

        private static void LoadPersistFile(IPersistFile persistFile, string linkFilePath)
        {
            try
            {
                // A null interface is skipped without error; Write then returns false at its own
                // null check, and Read never calls here with null.
                if (persistFile != null)
                {
                    // Errors are logged and thrown on to the caller.
                    persistFile.Load(linkFilePath, 64);
                }
            }
            catch (Exception e)
            {
                PE.Common.Loger.TraceException("LinkFile load persist file exception: ", e);
                throw;
            }
        }

        /// <summary>
        /// These attributes bind the interface to the shell's link COM interface by its GUID. Calls
        /// go through fixed slots, so the methods must stay in exactly this order, with none
        /// removed or inserted, or every later call lands on the wrong method.
        /// </summary>
        [ComImport]
        [Guid("000214F9-0000-0000-C000-000000000046")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        [Obfuscation]
        internal interface IShellLink
        {
            /// <summary>
            /// The strings cross as UTF-16 pointers, so the GUID above has to name the
            /// wide-character form of the interface for text to come through intact.
            /// </summary>
            void GetPath([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cchMaxPath, IntPtr pfd, Int16 fFlags);
            void GetIDList(out IntPtr ppidl);
            void SetIDList(IntPtr pidl);
            void GetDescription([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszName, int cchMaxName);
            void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string pszName);
            void GetWorkingDirectory([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszDir, int cchMaxPath);
            void SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string pszDir);
            void GetArguments([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszArgs, int cchMaxPath);
            void SetArguments([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);
            void GetHotkey(out Int16 pwHotkey);
            void SetHotkey(Int16 wHotkey);
            void GetShowCmd(out int piShowCmd);
            void SetShowCmd(int iShowCmd);
            void GetIconLocation([Out, MarshalAs(UnmanagedType.LPWStr)]
                StringBuilder pszIconPath, int cchIconPath, out int piIcon);
            void SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);
            void SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string pszPathRel, int dwReserved);
            void Resolve(IntPtr hwnd, int fFlags);
            void SetPath([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
        }
    }
}
