/*
 * Appends each entry that passes the base level filter to a log file under the common application
 * data folder, one text line per entry. The file path is fixed at construction from the process
 * name and the current minute. Each write opens, appends to and closes the file under the instance
 * lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Intuit.QBDT.Webconnector.Logger
{
    public class FileLogger : LoggerBase
    {
        public string FileName { get; private set; }
        private const string WC3LOGFOLDERKEY = "Intuit\\WebConnector 3.0\\Log";

        public FileLogger(LogLevel level) : base(level)
        {
            FileName = GetFileName();
        }

        protected override void WriteLog(LoggerEventArgs args)
        {
            string sKeyValuePairStr = string.Empty;

            if (args.KeyValueSearchPair != null)
            {
                sKeyValuePairStr = DictToString(args.KeyValueSearchPair);
            }

            // Line layout is time:level:[thread id]:caller file::method: message, followed by the
            // optional key identifiers.
            string text = string.Format("{0}:{1}:[{2}]:{3}::{4}: {5} {6}", DateTime.Now,
                args.Level, Thread.CurrentThread.ManagedThreadId.ToString(), args.CallerClass, args.CallerName, args.Message, sKeyValuePairStr);

            lock (this)
            {
                try
                {
                    // If opening or writing throws, the exception is caught below and this line is
                    // not written.
                    using (TextWriter w = File.AppendText(FileName))
                    {
                        w.WriteLine(text);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        string GetFileName()
        {
            // For a process named Tool.exe this gives Tool_, which the timestamp follows directly.
            string processName = AppDomain.CurrentDomain.FriendlyName.Replace(".exe", "_");

            string logFolderPath = getLogDirectoryPath();

            // Instances created in different minutes write to different files, and instances
            // created in the same minute share one file.
            return string.Format(@"{0}\{1}{2}.log", logFolderPath, processName, DateTime.Now.ToString("dd_MMM_yyyy-HH_mm"));
        }

        private string getLogDirectoryPath()
        {
            string sDirPath = string.Empty;
            try
            {
                string log_base_dir_path_win7 = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                sDirPath = string.Format(@"{0}\{1}",log_base_dir_path_win7,WC3LOGFOLDERKEY);

                // If the folder cannot be created, the exception is caught and the path is
                // returned anyway.
                if(!Directory.Exists(sDirPath))
                {
                    Directory.CreateDirectory(sDirPath);
                }
            }
            catch (Exception)
            {

            }
            return sDirPath;
        }

        private string DictToString(IDictionary<string, string> dictionary)
        {
            // Each pair prints as [key, value], so a dictionary {a:1, b:2} becomes Key Identifiers
            // : { [a, 1],[b, 2] }.
            return string.Format(" Key Identifiers : {{ {0} }}", string.Join(",", dictionary));
        }
    }
}
