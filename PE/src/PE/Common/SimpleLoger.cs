/*
 * Sends the process's Trace output to a numbered log file under the roaming application data
 * folder and keeps a bounded history of earlier files. Init rotates the existing files up one
 * slot, then attaches a timestamping listener to slot 0 and writes a header with the command-line
 * arguments and runtime details. CloseFile detaches and closes that same listener, which the two
 * methods share through a static field. Every method catches its own exceptions and reports them
 * through Trace instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace PE.Common
{
    /// <summary>
    /// 简单日志
    /// Log文件存放位置：AppData\Roaming\Syromex\PDFelement9\Log\{文件名}0.log
    /// </summary>
    public class SimpleLoger
    {
        /// <summary>
        /// maxCount is the number of numbered files kept, from name0 through name{maxCount-1}, and
        /// the new session always writes to name0.
        /// </summary>
        public static void Init (string fileNameWithoutExtension, int maxCount = 10)
        {
            try {
                string extension = ".log";
                string applicationData = Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData);
                var logPath = Path.Combine (Path.Combine (Path.Combine (applicationData, "Syromex"), "PDFelement9"), "Log");
                var directoryInfo = new DirectoryInfo (logPath);
                // Rotation runs before the listener opens name0, so the previous session's name0
                // is moved to name1 rather than appended to. On a first run the folder is missing
                // and rotation does nothing.
                MoveOld (directoryInfo, fileNameWithoutExtension, extension, maxCount);
                if (!directoryInfo.Exists) {
                    directoryInfo.Create ();
                }

                string[] commandLineArgs = Environment.GetCommandLineArgs ();
                // Each argument is wrapped in quotes and the results are joined with spaces, so
                // app.exe and /x become "app.exe" "/x".
                string arguments = commandLineArgs == null || commandLineArgs.Length == 0 ? string.Empty : "\"" + string.Join ("\" \"", commandLineArgs) + "\"";

                listener = new TimeTextWriterTraceListener (Path.Combine (logPath, fileNameWithoutExtension + "0" + extension));
                // Setting DateTime makes the overridden WriteIndent prefix each new line with a
                // timestamp.
                listener.TraceOutputOptions |= TraceOptions.DateTime;
                Trace.Listeners.Add (listener);

                Trace.WriteLine ($"Args: {arguments}");
                Trace.WriteLine ($"InitLogTime: {DateTime.Now.ToString ("yyyy'-'MM'-'dd HH':'mm':'ss:fff ")}");
                Trace.WriteLine ("ProductName: PDFelement");
                Trace.WriteLine ("ProductVersion: 9.2.1.2007");
                Trace.WriteLine ("PreviewVersion: 1.0.0.67");
                Trace.WriteLine ($"EnvironmentVersion: {Environment.Version}");
                Trace.WriteLine ($"EnvironmentBit: {IntPtr.Size * 8}");
                Trace.Flush ();
            } catch (Exception e) {
                Trace.WriteLine ($"Init log exception: {e}");
            }
        }

        public static void CloseFile ()
        {
            try {
                var current = listener;
                if (current != null) {
                    // The listener is removed from the shared collection before it is closed, so
                    // later Trace calls cannot write to a closed writer.
                    Trace.Listeners.Remove (current);
                    current.Flush ();
                    current.Close ();
                }
            } catch (Exception e) {
                Trace.WriteLine ($"Close log file exception: {e}");
            }
        }

        /// <summary>
        /// Shifts every numbered file up one slot and drops the last one. With maxCount 10, name9
        /// is deleted first, then name8 moves to name9, and so on down to name0 moving to name1.
        /// Going from high to low means each destination is already empty, which matters because
        /// MoveTo throws when the target exists.
        /// </summary>
        private static void MoveOld (DirectoryInfo loggerDirectoryInfo, string fileNameWithoutExtension, string extension, int maxCount)
        {
            try {
                if (loggerDirectoryInfo.Exists) {
                    var directoryPath = loggerDirectoryInfo.FullName;
                    var deleteFileInfo = new FileInfo (Path.Combine (directoryPath, $"{fileNameWithoutExtension}{maxCount - 1}{extension}"));
                    if (deleteFileInfo.Exists) {
                        deleteFileInfo.Delete ();
                    }

                    for (int i = maxCount - 2; i >= 0; i--) {
                        var moveFileInfo = new FileInfo (Path.Combine (directoryPath, $"{fileNameWithoutExtension}{i}{extension}"));
                        if (moveFileInfo.Exists) {
                            var newPath = Path.Combine (directoryPath, $"{fileNameWithoutExtension}{i + 1}{extension}");
                            moveFileInfo.MoveTo (newPath);
                        }
                    }
                }
            } catch (Exception e) {
                Trace.WriteLine ($"Move old logger exception: {e}");
            }
        }

        /// <summary>
        /// Deletes at most one file per call. When more than maxCount files match the name*.log
        /// pattern, the one with the oldest last-write time is removed.
        /// </summary>
        private static void DeleteOld (DirectoryInfo loggerDirectoryInfo, string fileNameWithoutExtension, string extension, int maxCount)
        {
            try {
                if (loggerDirectoryInfo.Exists) {
                    var allFiles = loggerDirectoryInfo.GetFiles (fileNameWithoutExtension + "*" + extension, SearchOption.TopDirectoryOnly);
                    if (allFiles.Length > maxCount) {
                        var deleteFileInfo = allFiles[0];
                        for (int i = 1; i < allFiles.Length; i++) {
                            var fileInfo = allFiles[i];
                            if (deleteFileInfo.LastWriteTime > fileInfo.LastWriteTime) {
                                deleteFileInfo = fileInfo;
                            }
                        }
                        deleteFileInfo.Delete ();
                    }
                }
            } catch (Exception e) {
                Trace.WriteLine ($"Delete old logger exception: {e}");
            }
        }

        private static TimeTextWriterTraceListener listener;

        public class TimeTextWriterTraceListener : TextWriterTraceListener
        {
            public TimeTextWriterTraceListener (string fileName)
                : base (fileName)
            {

            }

            /// <summary>
            /// The base listener calls WriteIndent at the start of each new line. The timestamp
            /// therefore lands after any indentation and before the text, in the form yyyy-MM-dd
            /// HH:mm:ss:fff followed by a space.
            /// </summary>
            protected override void WriteIndent ()
            {
                base.WriteIndent ();
                if ((this.TraceOutputOptions & TraceOptions.DateTime) == TraceOptions.DateTime) {
                    var dateTime = DateTime.Now.ToString ("yyyy'-'MM'-'dd HH':'mm':'ss:fff ", CultureInfo.InvariantCulture);
                    this.Write (dateTime);
                }
            }
        }
    }
}
