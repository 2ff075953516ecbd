/*
 * Sends mail through a MAPI library that is loaded at run time. SendEmailByMapi loads the DLL at
 * dllPath and builds the recipient and attachment descriptors. ToArrayPointer copies them into
 * unmanaged arrays, and the library's MAPISendMail is then called through a delegate. The finally
 * block frees the arrays with FreeArrayPointer and unloads the library. The two array helpers work
 * as a pair: a block from ToArrayPointer must be freed by FreeArrayPointer with the same element
 * type and count.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace PE.Mapi
{
	/// <summary>
	/// 运行时加载 MAPI 库并发送邮件。
	/// </summary>
	static class MapiDynamic
	{
		/// <summary>
		/// MAPI_LOGON_UI lets MAPI show a logon dialog when one is needed, and MAPI_DIALOG opens
		/// the compose window. Both are passed together, so the user sees the message before it is
		/// sent.
		/// </summary>
		private const uint MAPI_LOGON_UI = 0x00000001;
		private const uint MAPI_DIALOG = 0x00000008;
		private const uint MAPI_TO = 1;
		/// <summary>
		/// MAPISendMail reports success as 0. Any other value is an error code, which is only
		/// traced.
		/// </summary>
		private const uint SUCCESS_SUCCESS = 0;

		[DllImport("kernel32", EntryPoint = "LoadLibraryW", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern IntPtr LoadLibrary(string fileName);

		[DllImport("kernel32", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
		private static extern IntPtr GetProcAddress(IntPtr module, string procName);

		[DllImport("kernel32", SetLastError = true)]
		private static extern bool FreeLibrary(IntPtr module);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint MAPISendMail(IntPtr session, IntPtr uiParam, ref MapiMessage message, uint flags, uint reserved);

		/// <summary>
		/// Field order and types follow the MAPI MapiMessage structure. CharSet.Ansi marshals each
		/// string as an ANSI char pointer, which is what MAPISendMail expects.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private struct MapiMessage
		{
			public uint ulReserved;
			public string lpszSubject;
			public string lpszNoteText;
			public string lpszMessageType;
			public string lpszDateReceived;
			public string lpszConversationID;
			public uint flFlags;
			public IntPtr lpOriginator;
			public uint nRecipCount;
			public IntPtr lpRecips;
			public uint nFileCount;
			public IntPtr lpFiles;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private struct MapiRecipDesc
		{
			public uint ulReserved;
			public uint ulRecipClass;
			public string lpszName;
			public string lpszAddress;
			public uint ulEIDSize;
			public IntPtr lpEntryID;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private struct MapiFileDesc
		{
			public uint ulReserved;
			public uint flFlags;
			public uint nPosition;
			public string lpszPathName;
			public string lpszFileName;
			public IntPtr lpFileType;
		}

		/// <summary>
		/// 通过 dllPath 指定的 MAPI 库发送邮件，recipient 为逗号分隔的地址。
		/// </summary>
		/// <returns>MAPISendMail 返回 0 时为 true。</returns>
		public static bool SendEmailByMapi(string recipient, string subject, string body, string attachment, IntPtr parentWindow, string dllPath)
		{
			IntPtr module = LoadLibrary(dllPath);
			if (module == IntPtr.Zero)
			{
				Trace.WriteLineIf(true, "LoadLibrary failed: " + dllPath + ", error: " + Marshal.GetLastWin32Error());
				return false;
			}

			var recipients = new List<MapiRecipDesc>();
			foreach (string item in recipient.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string address = item.Trim();
				// Each address is trimmed, so "a@x, b@y" gives two recipients. The address field
				// gets an SMTP: prefix, while the display name stays bare.
				recipients.Add(new MapiRecipDesc { ulRecipClass = MAPI_TO, lpszName = address, lpszAddress = "SMTP:" + address });
			}

			var files = new List<MapiFileDesc>();
			if ( ! string.IsNullOrEmpty(attachment))
			{
				// MAPI reads an nPosition of uint.MaxValue as -1, which means the attachment is
				// not placed at any position in the body text.
				files.Add(new MapiFileDesc { nPosition = uint.MaxValue, lpszPathName = attachment, lpszFileName = Path.GetFileName(attachment) });
			}

			// message is declared before try so the finally block can read lpRecips and lpFiles.
			// Both stay zero until they are set, and FreeArrayPointer skips a zero pointer, so
			// nothing is freed when GetProcAddress fails.
			MapiMessage message = new MapiMessage { lpszSubject = subject, lpszNoteText = body };
			try
			{
				IntPtr sendMailAddress = GetProcAddress(module, "MAPISendMail");
				if (sendMailAddress == IntPtr.Zero)
				{
					Trace.WriteLineIf(true, "MAPISendMail not found in " + dllPath);
					return false;
				}

				var sendMail = (MAPISendMail)Marshal.GetDelegateForFunctionPointer(sendMailAddress, typeof(MAPISendMail));
				message.nRecipCount = (uint)recipients.Count;
				message.lpRecips = ToArrayPointer(recipients);
				message.nFileCount = (uint)files.Count;
				message.lpFiles = ToArrayPointer(files);

				uint result = sendMail(IntPtr.Zero, parentWindow, ref message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
				Trace.WriteLineIf(true, "MAPISendMail result: " + result);
				return result == SUCCESS_SUCCESS;
			}
			finally
			{
				FreeArrayPointer<MapiRecipDesc>(message.lpRecips, recipients.Count);
				FreeArrayPointer<MapiFileDesc>(message.lpFiles, files.Count);
				FreeLibrary(module);
			}
		}

		private static IntPtr ToArrayPointer<T>(List<T> items)
		{
			if (items.Count == 0)
			{
				return IntPtr.Zero;
			}

			int size = Marshal.SizeOf(typeof(T));
			IntPtr pointer = Marshal.AllocHGlobal(size * items.Count);
			for (int i = 0; i < items.Count; i++)
			{
				// fDeleteOld is false because the block comes fresh from AllocHGlobal and holds no
				// earlier strings to free. Element i sits at pointer + i * size; for example, the
				// second of two recipients is at pointer + size.
				Marshal.StructureToPtr(items[i], pointer + (i * size), false);
			}

			return pointer;
		}

		private static void FreeArrayPointer<T>(IntPtr pointer, int count)
		{
			if (pointer == IntPtr.Zero)
			{
				return;
			}

			int size = Marshal.SizeOf(typeof(T));
			for (int i = 0; i < count; i++)
			{
				// DestroyStructure frees the ANSI strings that StructureToPtr allocated for each
				// element, before the block itself is freed.
				Marshal.DestroyStructure(pointer + (i * size), typeof(T));
			}

			Marshal.FreeHGlobal(pointer);
		}
	}
}
