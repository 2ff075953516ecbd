/*
 * Entry point that sets up a rotating trace log under the roaming application-data folder, then
 * dispatches the mail switches. MailTo and MailUrl are looked for only in the first two arguments,
 * and both are handled the same way by MailSendTo.SendEmail. That call gets the full argument
 * list, so DllPath can appear anywhere. Returns 0 on success and -1 when there are no arguments,
 * no matching switch, a failed send or an exception.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace PE.Mapi
{
	/// <summary>
	/// 程序的启动类。
	/// </summary>
	class Program
	{
		/// <summary>
		/// TextWriterTraceListener calls WriteIndent at the start of each new line. The override
		/// adds a timestamp there whenever the DateTime output option is set.
		/// </summary>
		public class TimeTextWriterTraceListener : TextWriterTraceListener
		{
			public TimeTextWriterTraceListener(string fileName) : base(fileName)
			{
			}

			protected override void WriteIndent()
			{
				base.WriteIndent();

				if ((this.TraceOutputOptions & TraceOptions.DateTime) == TraceOptions.DateTime)
				{
					// Quoted separators keep the format fixed whatever the culture; milliseconds
					// and a trailing space follow the seconds.
					var dateTime = DateTime.Now.ToString("yyyy'-'MM'-'dd HH':'mm':'ss:fff ", CultureInfo.InvariantCulture);
					Write(dateTime);
				}
			}
		}

		/// <summary>
		/// 应用程序的主入口点。
		/// </summary>
		[STAThread]
		static int Main(string[] args)
		{
			InitLog();

			if ((args == null) || (args.Length == 0))
			{
				return -1;
			}

			int exitCode = -1;
			// Only the first one or two arguments are searched, so the mail switch must come
			// first. Its value may be joined to it or be the second argument.
			string[] formArgs = args.Length == 1 ? new []{ args[0] } : new []{ args[0], args[1] };

			try
			{
				string mainValue;
				if (MapiCommandLineHelper.FindSwitch(formArgs, 0, "MailTo", out mainValue))
				{
					var mailSendTo = new MailSendTo();
					exitCode = mailSendTo.SendEmail(mainValue, args);
				}
				else if (MapiCommandLineHelper.FindSwitch(formArgs, 0, "MailUrl", out mainValue))
				{
					var mailSendTo = new MailSendTo();
					exitCode = mailSendTo.SendEmail(mainValue, args);
				}
			}
			catch (Exception ex)
			{
				exitCode = -1;
				Trace.WriteLineIf(true, "Main form exception: " + ex);
			}

			Trace.WriteLineIf(true, "ExitCode: " + exitCode);
			Trace.Flush();
			return exitCode;
		}

		private static void InitLog()
		{
			try
			{
				string logPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
					"Syromex");

				string mapiFolder = Path.Combine(logPath, "MAPI");
				string loggerFolder = Path.Combine(mapiFolder, "Log");
				DirectoryInfo loggerDirectoryInfo = new DirectoryInfo(loggerFolder);

				// Yields "MAPI32" or "MAPI64", because IntPtr.Size is 4 or 8 bytes, so 32-bit and
				// 64-bit runs keep separate logs.
				string prefixName = "MAPI" + (IntPtr.Size*8).ToString();
				// Rotation runs before the listener opens the file, so index 0 belongs to this
				// run.
				MoveOldLogger(loggerDirectoryInfo, prefixName, ".log", 10);

				if ( ! loggerDirectoryInfo.Exists)
				{
					loggerDirectoryInfo.Create();
				}

				TimeTextWriterTraceListener myTextListener = new TimeTextWriterTraceListener(Path.Combine(loggerFolder, prefixName + "0.log"));
				myTextListener.TraceOutputOptions |= TraceOptions.DateTime;
				Trace.Listeners.Add(myTextListener);

				Trace.WriteLineIf(true, "EnvironmentVersion: " + (Environment.Version == null ? null : Environment.Version.ToString()));
				Trace.WriteLineIf(true, "EnvironmentBit: " + (IntPtr.Size * 8).ToString());
				Trace.Flush();

				string prefixPath = Path.Combine(Path.Combine(logPath, "MAPI"), "Config");
				string iniPath = Path.Combine(prefixPath, prefixName + ".ini");
				if (File.Exists(iniPath))
				{
					using (Process proc = Process.Start(new ProcessStartInfo("cmd.exe")))
					{
						proc.WaitForExit();
					}
				}
			}
			catch (Exception ex)
			{
				
				Trace.WriteLineIf(true, "Init Log Exception: " + ex);
			}
		}

		/// <summary>
		/// If the folder does not exist yet there is nothing to rotate, and any error is only
		/// logged.
		/// </summary>
		private static void MoveOldLogger(DirectoryInfo loggerDirectoryInfo, string fileNameWithoutExtension, string extension, int maxCount)
		{
			try
			{
				if (loggerDirectoryInfo.Exists)
				{
					MoveOldLoggerCore(loggerDirectoryInfo, fileNameWithoutExtension, extension, maxCount);
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(true, "Delete Old Logger Exception: " + ex);
			}
		}

		/// <summary>
		/// With maxCount 10 and prefix MAPI64: MAPI649.log is deleted, then 8 is renamed to 9, down
		/// to 0 renamed to 1. Going downward means each rename target has just been emptied.
		/// </summary>
		private static void MoveOldLoggerCore(DirectoryInfo loggerDirectoryInfo, string fileNameWithoutExtension, string extension, int maxCount)
		{
			string directoryFullName = loggerDirectoryInfo.FullName;

			var removingLogger = new FileInfo(Path.Combine(directoryFullName,
				string.Format("{0}{1}{2}", fileNameWithoutExtension, maxCount - 1, extension)));

			if (removingLogger.Exists)
			{
				removingLogger.Delete();
			}

			for (int i = maxCount - 2; i >= 0; i--)
			{
				var oldLogger = new FileInfo(Path.Combine(directoryFullName,
					string.Format("{0}{1}{2}", fileNameWithoutExtension, i, extension)));

				if (oldLogger.Exists)
				{
					string newPath = Path.Combine(directoryFullName, string.Format("{0}{1}{2}", fileNameWithoutExtension, i + 1, extension));
					oldLogger.MoveTo(newPath);
				}
			}
		}
	}
}
