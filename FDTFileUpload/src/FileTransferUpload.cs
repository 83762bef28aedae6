/*
 * Drives one upload run from RunWorkerSync. Upload picks the chunk size and finds the starting
 * offset, then posts the file chunk by chunk, moving FileOffset forward only after the service
 * accepts a chunk. It can then compare the service's hash with the local one. Every service call
 * goes through TryRequest, which retries network, parse and I/O failures, and through Request,
 * which builds the URL from SessionId and the current FileOffset. Each step reports through
 * Report, and RunWorkerCompleted carries the offset reached. CancelAsync may be called from
 * another thread and stops the run before the next chunk.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using ManagedCommon.Utils;
using Utilities;

namespace FDTFileUpload
{
    /// <summary>
    /// Uploads a file in chunks to the support upload service at [QBFD] UploadUrl of the host settings:
    /// GET {url}/offset?session=S answers how many bytes of session S the service holds, POST
    /// {url}/chunk?session=S&amp;offset=N appends a chunk there, GET {url}/hash?session=S answers the SHA-1 (hex) of
    /// what it holds. A resumed upload continues at the service's offset. Progress goes to ProgressChanged as
    /// "STATUS=...;PERCENT=n;HOURSLEFT=h;" texts.
    /// </summary>
    public class FileTransferUpload
    {
        /// <summary>
        /// Tags and status values of the progress texts, as in
        /// STATUS=UPLOAD_INPROGRESS;PERCENT=25;HOURSLEFT=2;.
        /// </summary>
        public const string PROGRESS_STATUS_TAG = "STATUS";
        public const string HOURS_LEFT_TAG = "HOURSLEFT";
        public const string UPLOAD_STARTED = "UPLOAD_STARTED";
        public const string UPLOAD_RESUME = "UPLOAD_RESUME";
        public const string UPLOAD_INPROGRESS = "UPLOAD_INPROGRESS";
        public const string UPLOAD_MAXRETRIES = "UPLOAD_MAXRETRIES";
        public const string UPLOAD_CHECKINGHASH = "UPLOAD_CHECKINGHASH";
        public const string UPLOAD_HASHMISMATCH = "UPLOAD_HASHMISMATCH";
        public const string UPLOAD_CANCELLED = "UPLOAD_CANCELLED";
        public const string UPLOAD_COMPLETED = "UPLOAD_COMPLETED";

        /// <summary>
        /// Attempts per request, the first one included, before the run stops with
        /// UPLOAD_MAXRETRIES.
        /// </summary>
        public const int MaxRetries = 3;
        public const int DefaultChunkSize = 64 * 1024;

        /// <summary>
        /// Written by CancelAsync on another thread and read by the upload loop.
        /// </summary>
        private volatile bool m_cancel;
        /// <summary>
        /// Bytes the service has accepted; used only for the speed estimate.
        /// </summary>
        private long m_bytesSent;
        private readonly Stopwatch m_clock = new Stopwatch();

        public event ProgressChangedEventHandler ProgressChanged;
        public event RunWorkerCompletedEventHandler RunWorkerCompleted;

        public string Guid { get; set; }
        public string SessionId { get; set; }
        public long FileOffset { get; set; }
        public string LocalFilePath { get; set; }
        public bool IncludeHashVerification { get; set; }
        public int ChunkSize { get; set; } = DefaultChunkSize;

        /// <summary>Chunks of a sixteenth of the file, between 16 KB and 1 MB.</summary>
        public bool AutoSetChunkSize { get; set; }

        /// <summary>
        /// Trailing slashes are dropped so that appending /offset, /chunk or /hash never doubles
        /// the slash.
        /// </summary>
        public static string ServiceUrl => (HostSettings.Read("QBFD", "UploadUrl") ?? "").TrimEnd('/');

        public void CancelAsync()
        {
            m_cancel = true;
        }

        /// <summary>Bytes per second sent in this run.</summary>
        public double AverageUploadSpeed()
        {
            double seconds = m_clock.Elapsed.TotalSeconds;
            // Zero until the clock has run, and Report shows that as Estimating.
            return seconds > 0 ? m_bytesSent / seconds : 0;
        }

        /// <summary>Runs the upload on the calling thread; e.Argument is the offset to resume at (0 for a new upload).</summary>
        public void RunWorkerSync(DoWorkEventArgs e)
        {
            Exception error = null;
            try
            {
                // Only whether the argument is above zero matters; a resumed upload takes its
                // offset from the service.
                Upload(Convert.ToInt64(e.Argument ?? 0L));
            }
            catch (Exception ex)
            {
                error = ex;
                Logger.WriteToLog("Upload failed: " + ex);
            }
            // The result is the offset reached, and Cancelled mirrors the cancel flag. Running out
            // of retries and a hash mismatch end without an error here and show only in
            // ProgressChanged.
            RunWorkerCompleted?.Invoke(this, new RunWorkerCompletedEventArgs(FileOffset, error, m_cancel));
        }

        private void Upload(long offset)
        {
            long length = new FileInfo(LocalFilePath).Length;
            if (AutoSetChunkSize)
            {
                // For example, a 10 MB file gives 655,360-byte chunks, a 100 KB file is raised to
                // 16 KB, and a 100 MB file is capped at 1 MB.
                ChunkSize = (int)Math.Max(16 * 1024, Math.Min(1024 * 1024, length / 16));
            }
            m_clock.Restart();
            if (offset > 0)
            {
                long held;
                // Asks how many bytes of this session the service holds. A reply that is not a
                // number throws FormatException and is retried like a network failure.
                if (!TryRequest(() => long.Parse(Request("GET", "offset", null)), out held))
                {
                    Report(UPLOAD_MAXRETRIES, offset, length);
                    return;
                }
                // Capped at the file length, so a larger answer cannot start the loop past the end
                // of the file.
                FileOffset = Math.Min(held, length);
                Report(UPLOAD_RESUME, FileOffset, length);
            }
            else
            {
                FileOffset = 0;
                Report(UPLOAD_STARTED, 0, length);
            }
            using (FileStream file = new FileStream(LocalFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                byte[] buffer = new byte[ChunkSize];
                while (FileOffset < length)
                {
                    if (m_cancel)
                    {
                        Report(UPLOAD_CANCELLED, FileOffset, length);
                        return;
                    }
                    // Seeking to FileOffset on each pass keeps the file position in step with the
                    // offset sent to the service.
                    file.Position = FileOffset;
                    int read = file.Read(buffer, 0, buffer.Length);
                    // The copy is sized to the bytes read, so the last, shorter chunk carries no
                    // stale bytes from the reused buffer.
                    byte[] chunk = new byte[read];
                    Array.Copy(buffer, chunk, read);
                    string ignored;
                    // The POST carries FileOffset, which grows only after success, so a retried
                    // chunk goes again at the same offset.
                    if (!TryRequest(() => Request("POST", "chunk", chunk), out ignored))
                    {
                        Report(UPLOAD_MAXRETRIES, FileOffset, length);
                        return;
                    }
                    FileOffset += read;
                    m_bytesSent += read;
                    Report(UPLOAD_INPROGRESS, FileOffset, length);
                }
            }
            if (IncludeHashVerification)
            {
                Report(UPLOAD_CHECKINGHASH, FileOffset, length);
                string remote;
                if (!TryRequest(() => Request("GET", "hash", null), out remote))
                {
                    Report(UPLOAD_MAXRETRIES, FileOffset, length);
                    return;
                }
                // The trimmed reply is compared, ignoring case, with the local 40-character
                // lowercase hex SHA-1.
                if (!string.Equals(remote.Trim(), FileHash(LocalFilePath), StringComparison.OrdinalIgnoreCase))
                {
                    Report(UPLOAD_HASHMISMATCH, FileOffset, length);
                    return;
                }
            }
            Report(UPLOAD_COMPLETED, FileOffset, length);
        }

        public static string FileHash(string path)
        {
            using (SHA1 sha = SHA1.Create())
            using (FileStream file = File.OpenRead(path))
            {
                return BitConverter.ToString(sha.ComputeHash(file)).Replace("-", "").ToLowerInvariant();
            }
        }

        private static bool TryRequest<T>(Func<T> request, out T result)
        {
            // Loops until a call succeeds or MaxRetries attempts have failed. Any other exception
            // type leaves at once and reaches the catch in RunWorkerSync.
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    result = request();
                    return true;
                }
                catch (Exception ex) when (ex is WebException || ex is FormatException || ex is IOException)
                {
                    Logger.WriteToLog("Upload request failed (attempt " + attempt + "): " + ex.Message);
                    if (attempt >= MaxRetries)
                    {
                        result = default(T);
                        return false;
                    }
                }
            }
        }

        private string Request(string method, string action, byte[] body)
        {
            // For example, session a b at offset 65536 gives
            // {url}/chunk?session=a%20b&offset=65536. Requests without a body carry no offset.
            string url = ServiceUrl + "/" + action + "?session=" + Uri.EscapeDataString(SessionId ?? "")
                + (body != null ? "&offset=" + FileOffset : "");
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            // A timeout after 30 seconds surfaces as a WebException and counts as one failed
            // attempt.
            request.Timeout = 30000;
            if (body != null)
            {
                request.ContentType = "application/octet-stream";
                request.ContentLength = body.Length;
                using (Stream s = request.GetRequestStream())
                {
                    s.Write(body, 0, body.Length);
                }
            }
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        private void Report(string status, long offset, long length)
        {
            // For example, 65,536 of 262,144 bytes gives 25; an empty file reports 100.
            int percent = length > 0 ? (int)(offset * 100 / length) : 100;
            double speed = AverageUploadSpeed();
            // Bytes left divided by bytes per second, cut to whole hours. For example, 7,200,000
            // bytes at 1,000 per second is 7,200 seconds, which gives 2.
            string hours = speed > 0 ? ((int)((length - offset) / speed / 3600)).ToString() : "Estimating";
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(percent,
                PROGRESS_STATUS_TAG + "=" + status + ";PERCENT=" + percent + ";" + HOURS_LEFT_TAG + "=" + hours + ";"));
        }
    }
}
