/*
 * Appends timestamped lines to a single log file under the local application-data folder, doing
 * the file work on thread-pool threads so callers do not wait for the disk. Each queued write
 * locks on the file name, opens the file, seeks to its end, writes, and closes it again, and
 * failures only reach the debugger output. After a write that leaves the file longer than
 * kLoggerMaxSize bytes, the file is renamed with an .old extension, replacing any earlier backup,
 * and the next write starts a new file. AddLogFileVersion changes the file name used from then on.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Intuit.SYBEVAN.DataHelper.QBMessaging
{
    public class Logger
    {
        /// <summary>
        /// The file name is this base plus the version string and the extension, so an empty
        /// version gives QBMessenger.log.
        /// </summary>
        const string k_LoggerFile = "QBMessenger";
        const string k_LoggerFileExt = ".log";
        const string k_LogEntryFormat = "{0}:{1}\r\n";
        const string k_LogEntryFormatWithException = "{0}\r\n{1}\r\n\r\n";
        /// <summary>
        /// Also serves as the lock object for every file operation.
        /// </summary>
        static string _logFileName;
        /// <summary>
        /// Measured in bytes; it is checked after each WriteToLog entry but not after empty-line
        /// writes.
        /// </summary>
        const long kLoggerMaxSize = 250000;
        const string kBackupExtension = ".old";
        /// <summary>
        /// Open only between OpenLogFile and CloseLogFile inside a locked section.
        /// </summary>
        static FileStream _loggerFilestream;
        const string kLogFileDirectory = @"\Intuit\FenriVex\Log";
        const string kBackSlash = @"\";

        static Logger()
        {
            _logFileName = "";
            _loggerFilestream = null;

            InitializeLogFile();
        }

        /// <summary>
        /// Affects only writes that run after the new name is set, and earlier entries stay in the
        /// previous file; "2" gives QBMessenger2.log.
        /// </summary>
        public static void AddLogFileVersion(string verStr)
        {
            lock (_logFileName)
            {
                _logFileName = GenerateLogFileName(verStr);
            }
        }

        static void  InitializeLogFile()
        {
            if (_logFileName.Length == 0)
            {
                _logFileName = GenerateLogFileName("");
            }
        }

        /// <summary>
        /// Creates the directory when it is missing and ignores any failure, in which case later
        /// opens fail and entries are dropped.
        /// </summary>
        private static string GenerateLogFileName (string verString)
        {
            String dirPath = "";

            dirPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)+ kLogFileDirectory ;

            if (!Directory.Exists(dirPath))
            {
                try
                {
                    Directory.CreateDirectory(dirPath);
                }
                catch (Exception)
                {
                    // Logging of this isn't needed.
                }
            }           

            String fileName = k_LoggerFile + verString + k_LoggerFileExt;
            return Path.Combine(dirPath, fileName);

        }

        /// <summary>
        /// Writes a set number of empty lines to the log file.
        /// </summary>
        /// <param name="numberOfLines"></param>
        public static void WriteEmptyLinesToLog(int numberOfLines)
        {
            // Returns at once, and a pool thread writes the lines later.
            ThreadPool.QueueUserWorkItem(thread_WriteEmptyLinesToLog, numberOfLines);
        }

        /// <summary>
        /// Actual thread callback that performs file write operaion.
        /// </summary>
        /// <param name="state"></param>
        private static void thread_WriteEmptyLinesToLog(Object state)
        {
            Int32 numberOfLines = (Int32)state;
            lock (_logFileName)
            {
                try
                {
                    OpenLogFile();

                    if ((null != _loggerFilestream) && (_loggerFilestream.CanWrite))
                    {
                        // Seeking to the end makes the write an append, because File.Open with
                        // FileMode.Open starts at offset zero.
                        _loggerFilestream.Seek(0, SeekOrigin.End);
                        Byte[] temp = new UTF8Encoding(true).GetBytes(System.Environment.NewLine);
                        for (int i = 0; i < numberOfLines; i++)
                        {
                            _loggerFilestream.Write(temp, 0, temp.Length);
                        }
                    }                    
                }
                catch (NullReferenceException) { }  //Common Error in the case of Child
                catch (Exception e)
                {
                    System.Diagnostics.Debug.WriteLine("Error writing to log: " + e);
                }
                finally
                {
                    CloseLogFile();
                }
            }
        }
        public static void WriteToLog(string logMsg)
        {
            // Because entries are queued, entries from different calls may reach the file in a
            // different order from the order of the calls.
            ThreadPool.QueueUserWorkItem(thread_WriteToLog, logMsg);
        }
        /// <summary>
        /// Actual thread callback that performs file write operaion.
        /// </summary>
        /// <param name="state"></param>
        private static void thread_WriteToLog(Object state)
        {
            String logMsg = (String)state;
            long loggerFilestreamLength = 0;
            lock (_logFileName)
            {
                try
                {
                    OpenLogFile();

                    if ((null != _loggerFilestream) && (_loggerFilestream.CanWrite))
                    {
                        _loggerFilestream.Seek(0, SeekOrigin.End);

                        // Each entry is the local date and time, a colon and the message, ended by
                        // CRLF.
                        String logEntry = String.Format(k_LogEntryFormat, System.DateTime.Now.ToString(), logMsg);
                        byte[] bytes = new UTF8Encoding(true).GetBytes(logEntry);
                        _loggerFilestream.Write(bytes, 0, bytes.Length);

                        loggerFilestreamLength = _loggerFilestream.Length;
                    }
                }
                catch (NullReferenceException) { } //Common Exception in the case of child process
                catch (Exception e)
                {
                    // A failing write is not queued to the log again, as it could fail the same way.
                    System.Diagnostics.Debug.WriteLine("Error writing to log: " + logMsg + "\r\n" + e);
                }
                finally
                {
                    CloseLogFile();
                }
            }

            // The length is captured inside the lock, but the roll happens after the lock is
            // released, and RollLog takes the lock itself. An entry that brings the file to
            // 250,100 bytes triggers a roll, and the next entry creates a fresh file.
            if (loggerFilestreamLength > kLoggerMaxSize)
                RollLog();
        }

        public static void WriteToLog(string format, object arg0)
        {
            WriteToLog(String.Format(format, arg0));
        }

        public static void WriteToLog(string format, object arg0, object arg1)
        {
            WriteToLog(String.Format(format, arg0, arg1));
        }

        public static void WriteToLog(string format, object arg0, object arg1, object arg2)
        {
            WriteToLog(String.Format(format, arg0, arg1, arg2));
        }

        public static void WriteToLog(string format, params object[] args)
        {
            WriteToLog(String.Format(format, args));
        }

        /// <summary>
        /// Queues the two blank lines and the message with the exception text as separate work
        /// items, so they are not guaranteed to end up next to each other or in that order.
        /// </summary>
        public static void WriteToLog(string logMsg, Exception ex)
        {
            WriteEmptyLinesToLog(2);
            WriteToLog(String.Format(k_LogEntryFormatWithException, logMsg, ex.ToString()));
        }

        public static void DebugWriteToLog(string logMsg)
        {
        }

        public static void DebugWriteToLog(string format, object arg0)
        {
        }

        public static void DebugWriteToLog(string format, object arg0, object arg1)
        {
        }

        public static void DebugWriteToLog(string format, object arg0, object arg1, object arg2)
        {
        }

        public static void DebugWriteToLog(string format, params object[] args)
        {
        }

        /// <summary>
        /// Deletes any existing backup and then moves the current file to the backup name; nothing
        /// happens when the log file does not exist.
        /// </summary>
        static void RollLog()
        {
            lock (_logFileName)
            {
                try
                {
                    if (File.Exists(_logFileName))
                    {
                        File.Delete(_logFileName + kBackupExtension);
                        File.Move(_logFileName, _logFileName + kBackupExtension);
                    }                                        
                }
                catch (Exception e)
                {
                    System.Diagnostics.Debug.WriteLine("Error rolling log file: " + e);
                }
            }
        }

        /// <summary>
        /// Opens an existing file for writing with write sharing, or creates a new one. On any
        /// failure the stream stays null and callers skip the write; IOException is swallowed
        /// silently and other exceptions go to debug output.
        /// </summary>
        static void OpenLogFile()
        {
            _loggerFilestream = null;

            try
            {
                if (File.Exists(_logFileName))
                {
                    _loggerFilestream = File.Open(_logFileName, FileMode.Open, FileAccess.Write, FileShare.Write);
                }
                else
                {
                    _loggerFilestream = File.Create(_logFileName);
                }
            }
            catch (System.IO.IOException ){}
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine("Error opening log file: " + e);
            }
        }

        /// <summary>
        /// Closing after every entry means the file is not held open between writes.
        /// </summary>
        static void CloseLogFile()
        {
            try
            {
                if (_loggerFilestream != null)
                {
                    _loggerFilestream.Close();
                    _loggerFilestream = null;
                }
            }
            catch (Exception e)
            
            {
                System.Diagnostics.Debug.WriteLine("Error closing log file: " + e);
            }
        }
    }
}
