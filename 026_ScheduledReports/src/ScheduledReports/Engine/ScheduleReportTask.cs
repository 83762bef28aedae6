using ScheduledTasks;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Web;
using WebMail.EMailHelper;

namespace ScheduledReports.Engine
{
    /// <summary>
    /// Runs one schedule's reports through PDF export, a single combined email and file cleanup.
    /// Each report tracks its own Status and Error, so a later run only retries the steps that have
    /// not yet succeeded.
    /// </summary>
    public class ScheduleReportTask : ScheduleTask
    {
        //Extending the Trinity PDF export codes
        public enum PDFReturnCodes
        {
            PDF_EXPORT_SUCCESS = 0,
            PDF_GENERATION_FAILED = 1,
            OPEN_MEMORIZED_REPORT_FAILED = 2,
            PDF_ENCRYPTION_FAILED = 3,
            PDF_UNKNOWN = 4
        }

        [System.Runtime.InteropServices.DllImport("FeaturesBridge.DLL", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern String DebugGetMemorizedReportsToFail();

        #region Public Properties

        public List<ReportsExecutionEntity> ReportTasks { get; set; }
        public List<string> EmailRecipients { get; set; }
        public string EmailSubject { get; set; }
        public string EmailBody { get; set; }
        public string PdfPassword { get; set; }
        private string PdfFolder { get; set; }
        public Schedule schedule { get; set; }

        #endregion Public Properties

        #region Public Methods

        public ScheduleReportTask()
            : base()
        {
            ReportTasks = new List<ReportsExecutionEntity>();
            EmailRecipients = new List<string>();
            EmailSubject = string.Empty;
            EmailBody = string.Empty;
            PdfPassword = string.Empty;
        }

        /// <summary>
        /// Returns false only when setup or the status reset fails. Export, email and cleanup
        /// failures are logged and recorded on each report, and IsSuccess reports them.
        /// </summary>
        public override bool Execute()
        {
            if (!InitializeExecution())
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("SR: Unable to initialize execution.");
                return false;
            }

            //Cleanup the folder if its the first run of this occurrance
            if (IsFirstRunInCurrentOccurence())
            {
                //If the engine crashes while generating PDFs, there will be some PDF files left behind. This will cause us to send previous report PDFs
                CleanupPdfFolder();

                //Before executing the task, we need to reset all taskrepors status
                if (!ResetTaskStatus())
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Warning("SR: Unable to reset task. Aborting." + "  ScheduleId:" + schedule.ID + " TaskId:" + ID);
                    return false;
                }
            }

            //Get reports to export as PDF
            List<ReportsExecutionEntity> reportsToExport = GetReportsToExportAsPdf();

            //Execute reports to generate PDF
            if (!ExportReportsAsPdf(reportsToExport))
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Warning("SR: Some of the reports failed to export");
            }

            //Get list of PDFs to email
            var pdfList = GetReportsToEmail();
            if (pdfList.Count > 0)
            {
                if (!EmailReports(pdfList))
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Warning("SR: Failed to email some of the reports");
                }
            }
            else
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Warning("SR: Skipping email. There are no PDF(s) generated to email");
            }

            //Get the list of files to cleanup
            var cleanupList = GetReportsToCleanup();
            if (!CleanupPdfFiles(cleanupList))
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Warning("SR: Failed to cleanup some of the PDF files");
            }

            return true;
        }

        private Boolean ResetTaskStatus()
        {
            try
            {
                foreach (var reportData in ReportTasks)
                {
                    reportData.Status = ReportsExecutionEntity.StatusCode.NotStarted;
                    reportData.Error = ReportsExecutionEntity.ErrorCode.Success;
                }
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("SR: unable to reset the task status."
                    + "  ScheduleId:" + schedule.ID
                    + " TaskId:" + ID
                    + " Exception:" + ex.ToString());
                return false;
            }

            return true;
        }

        private void CleanupPdfFolder()
        {
            DeleteDirectory(PdfFolder);
            CreateDirectory(PdfFolder);
        }

        /// <summary>
        /// Deletes child directories first, then the directory itself. An IO or access error
        /// triggers exactly one more delete attempt. Any remaining exception is logged, not thrown,
        /// so CleanupPdfFolder goes on to recreate the folder.
        /// </summary>
        public static void DeleteDirectory(string path)
        {
            try
            {
                foreach (string directory in Directory.GetDirectories(path))
                {
                    DeleteDirectory(directory);
                }

                try
                {
                    Directory.Delete(path, true);
                }
                catch (IOException)
                {
                    Directory.Delete(path, true);
                }
                catch (UnauthorizedAccessException)
                {
                    Directory.Delete(path, true);
                }
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("SR: unable to delete directory - " + path + " Exception:" + ex.ToString());
            }
        }

        /// <summary>
        /// Treats a missing last-attempt time, or a missing current scheduled time, as a first run.
        /// Otherwise it is a first run only when the last attempt came before the current scheduled
        /// time.
        /// </summary>
        private Boolean IsFirstRunInCurrentOccurence()
        {
            var lastAttemptedTime = this.schedule.LastAttemptActual;
            if (lastAttemptedTime == null)
            {
                return true;
            }

            var currentAttemptedTime = this.schedule.GetCurrentScheduledTime();

            if (currentAttemptedTime != null)
            {
                if (lastAttemptedTime < currentAttemptedTime)
                {
                    return true;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Requires every report to be Completed, and only cleanup sets that status. An empty
        /// ReportTasks list counts as success.
        /// </summary>
        public override bool IsSuccess()
        {
            // Task is considered successful when all the reports are successfully generated and emailed

            foreach (var reportData in ReportTasks)
            {
                if (reportData.Status != ReportsExecutionEntity.StatusCode.Completed)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Initializes base folder
        ///     {TemporaryFolder}
        ///         {QBInfoHelper.Instance.GetUniqueHashCode()}
        ///             {ScheduleId}
        /// </summary>
        private Boolean InitializeExecution()
        {
            // The folder is keyed by schedule ID, so each schedule has its own PDF folder and
            // CleanupPdfFolder wipes only that schedule's files.
            string pdfFolderPath = Path.Combine(Path.GetTempPath(), QBInfoHelper.Instance.GetUniqueHashCode(), this.schedule.ID.ToString());
            CreateDirectory(pdfFolderPath);
            PdfFolder = pdfFolderPath;
            return true;
        }

        private Boolean CreateDirectory(string pdfFolderPath)
        {
            if (!Directory.Exists(pdfFolderPath))
            {
                try
                {
                    Directory.CreateDirectory(pdfFolderPath);
                }
                catch (Exception ex)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Error("SR: Exception occurred - " + ex.ToString());
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns list of reports which need to be exported as PDF
        /// Following reports will be exported as PDF
        ///     1. Reports which are not exported yet
        ///     2. Reports whose PDF export was attempted and failed
        ///     3. Reports which are exported, or whose emailing failed, but the PDF is not found
        /// </summary>
        /// <returns></returns>
        private List<ReportsExecutionEntity> GetReportsToExportAsPdf()
        {
            // The three groups below do not overlap: the first two select by status and failure,
            // and the third covers only successful exports or failed sends, so no report is queued
            // twice.
            List<ReportsExecutionEntity> reportList = new List<ReportsExecutionEntity>();

            //First Lets check for NotStarted
            reportList.AddRange(ReportTasks.Where(e => e.Status == ReportsExecutionEntity.StatusCode.NotStarted).ToList());

            //Second lets check for anything that failed.. perhaps it failed for timeout.. Retry them
            reportList.AddRange(ReportTasks.Where(e => e.Status == ReportsExecutionEntity.StatusCode.PdfGenerationAttempted && e.Error != ReportsExecutionEntity.ErrorCode.Success).ToList());

            //Third, PDFs which are still needed but no longer exist on disk are regenerated
            foreach (ReportsExecutionEntity report in ReportTasks)
            {
                // These are the states whose PDF is still needed for emailing. If the file has
                // disappeared, the report is exported again, because the email would otherwise
                // fail on a missing attachment.
                if ((report.Status == ReportsExecutionEntity.StatusCode.PdfGenerationAttempted && report.Error == ReportsExecutionEntity.ErrorCode.Success) ||
                    (report.Status == ReportsExecutionEntity.StatusCode.EmailSendAttempted && report.Error != ReportsExecutionEntity.ErrorCode.Success)
                    )
                {
                    if (!File.Exists(GetPdfFilePath(report)))
                    {
                        reportList.Add(report);
                    }
                }
            }

            return reportList;
        }

        /// <summary>
        /// Returns list of reports which need to be Emailed
        ///     1. PDFs which are generated and emailed failed with reasons: Bad Credentials, Incorrect Email Address, Bad Internet Connection etc
        ///     2. PDFs which are generated and not emailed yet
        /// </summary>
        /// <returns></returns>
        private List<ReportsExecutionEntity> GetReportsToEmail()
        {
            // Matches the states that the third group of GetReportsToExportAsPdf re-exports. A
            // report re-exported there returns to PdfGenerationAttempted and is emailed in the
            // same run.
            return ReportTasks.Where(e => (e.Status == ReportsExecutionEntity.StatusCode.PdfGenerationAttempted && e.Error == ReportsExecutionEntity.ErrorCode.Success) ||
                (e.Status == ReportsExecutionEntity.StatusCode.EmailSendAttempted && e.Error != ReportsExecutionEntity.ErrorCode.Success)).ToList();
        }

        /// <summary>
        /// Returns list of reports which need to be Cleaned
        ///     1. PDFs which are successfully emailed
        /// </summary>
        /// <returns></returns>
        private List<ReportsExecutionEntity> GetReportsToCleanup()
        {
            // Only a successful send leads to deletion and Completed. Failed sends keep their PDF
            // for the next retry.
            return ReportTasks.Where(e => e.Status == ReportsExecutionEntity.StatusCode.EmailSendAttempted && e.Error == ReportsExecutionEntity.ErrorCode.Success).ToList();
        }

        //Convert rtf formatted email body to HTML to be sent to email helper
        private string RTFToHTML(string rtf)
        {
            if (string.IsNullOrEmpty(rtf))
                return string.Empty;

            // Encoding happens before the replacements so the inserted &nbsp; and <br> markup is
            // not escaped itself.
            rtf = HttpUtility.HtmlEncode(rtf);

            //Need to handle tabs
            rtf = rtf.Replace("\t", "&nbsp;&nbsp;&nbsp;&nbsp;");

            //Need to handle line breaks
            rtf = rtf.Replace("\r\n", "<br>");
            rtf = rtf.Replace("\n", "<br>");
            rtf = rtf.Replace("\r", "<br>");
            // The {0} placeholder receives already-encoded text, so braces in the body cannot
            // break string.Format.
            string htmlFormat = "<!DOCTYPE html><html lang=\"en\"><head><meta http-equiv=\"content-type\" content=\"text/html; charset=UTF-8\"><title></title></head><body>{0}</body></html>";

            return string.Format(htmlFormat, rtf);
        }

        /// <summary>
        /// Maps mail helper codes to stored error codes. Any code not listed becomes
        /// UnknownEmailSendError.
        /// </summary>
        private ReportsExecutionEntity.ErrorCode GetEmailErrorCode(EmailUtil.EMailReturnCodes code)
        {
            if (code == EmailUtil.EMailReturnCodes.ERROR_ADDING_ATTACHMENT)
            {
                return ReportsExecutionEntity.ErrorCode.AttachmentNotFound;
            }

            if (code == EmailUtil.EMailReturnCodes.ERROR_LOGIN_OII_DIMENSIONS)
            {
                return ReportsExecutionEntity.ErrorCode.OIILoginNeeded;
            }

            if (code == EmailUtil.EMailReturnCodes.ERROR_AUTHDATA_REQUIRED)
            {
                return ReportsExecutionEntity.ErrorCode.WebmailAuthNeeded;
            }

            if (code == EmailUtil.EMailReturnCodes.ERROR_CHALLENGE_CAPTCHA_REQUIRED)
            {
                return ReportsExecutionEntity.ErrorCode.OutlookCaptchaNeeded;
            }

            if (code == EmailUtil.EMailReturnCodes.ERROR_UNABLE_TO_SAVE_CERT)
            {
                return ReportsExecutionEntity.ErrorCode.CertUnknownError;
            }

            if (code == EmailUtil.EMailReturnCodes.ERROR_LOGIN_SECURED_MAILPROVIDER)
            {
                return ReportsExecutionEntity.ErrorCode.GenericSecuredWebmailError;
            }

            if (code == EmailUtil.EMailReturnCodes.ERROR_ATTACHING_ATTACHMENT)
            {
                return ReportsExecutionEntity.ErrorCode.AttachmentOpenFailure;
            }

            if (code == EmailUtil.EMailReturnCodes.ERROR_ATTACHMENT_TOO_BIG)
            {
                return ReportsExecutionEntity.ErrorCode.AttachmentSizeExceeded;
            }

            if (code == EmailUtil.EMailReturnCodes.ERROR_AUTHENTICATION_FAILED)
            {
                return ReportsExecutionEntity.ErrorCode.AuthenticationFailed;
            }

            if (code == EmailUtil.EMailReturnCodes.ERROR_BAD_INET_OR_CREDENTIALS)
            {
                return ReportsExecutionEntity.ErrorCode.BadInternetOrCredentials;
            }

            if (code == EmailUtil.EMailReturnCodes.ERROR_BAD_INET_OR_RECIPIENTS)
            {
                return ReportsExecutionEntity.ErrorCode.BadInternetOrRecepients;
            }

            if (code == EmailUtil.EMailReturnCodes.ERROR_EMPTY_ADDRESS)
            {
                return ReportsExecutionEntity.ErrorCode.EmptyAddress;
            }

            if (code == EmailUtil.EMailReturnCodes.ERROR_EMPTY_PASSWORD)
            {
                return ReportsExecutionEntity.ErrorCode.EmptyPassword;
            }

            if (code == EmailUtil.EMailReturnCodes.ERROR_GENERIC)
            {
                return ReportsExecutionEntity.ErrorCode.GenericEmailError;
            }

            if (code == EmailUtil.EMailReturnCodes.ERROR_INCORRECT_ADDRESS)
            {
                return ReportsExecutionEntity.ErrorCode.InvalidAddress;
            }

            if (code == EmailUtil.EMailReturnCodes.ERROR_INET_NOT_FOUND)
            {
                return ReportsExecutionEntity.ErrorCode.NetworkUnreachable;
            }

            if (code == EmailUtil.EMailReturnCodes.ERROR_TOO_MANY_ATTACHMENTS)
            {
                return ReportsExecutionEntity.ErrorCode.TooManyFiles;
            }

            return ReportsExecutionEntity.ErrorCode.UnknownEmailSendError;
        }

        /// <summary>
        /// This function will email the PDFs with the body and subject the user has provided
        /// All the PDFs will be attached in one email
        /// </summary>
        /// <returns></returns>
        private Boolean EmailReports(List<ReportsExecutionEntity> reportList)
        {
            // All PDFs go in one message, so the single send result is applied to every report in
            // the list. One bad attachment marks them all as failed, and they are retried
            // together.
            DateTime startTime = DateTime.Now;

            List<string> attachments = new List<string>();
            foreach (var report in reportList)
            {
                string pdfFilePath = GetPdfFilePath(report);
                attachments.Add(pdfFilePath);
            }

            ReportsExecutionEntity.StatusCode status = ReportsExecutionEntity.StatusCode.EmailSendAttempted;
            ReportsExecutionEntity.ErrorCode error = ReportsExecutionEntity.ErrorCode.Success;
            EmailUtil.EMailReturnCodes returnCodes = new EmailUtil().SendMail(EmailRecipients, EmailSubject, RTFToHTML(EmailBody), attachments, null, null);

            //Deal with the return code
            if (returnCodes != 0)
            {
                error = GetEmailErrorCode(returnCodes);

                //Track analytics
                Dictionary<string, string> trackCustomDimensions = new Dictionary<string, string>();
                trackCustomDimensions["EmailFailure"] = error.ToString();
                TrinityTracking.TrackEvent("Schedulefailure", trackCustomDimensions);
            }

            // One shared timestamp is taken after the send, so all reports from this email record
            // the same attempt time.
            DateTime attemptTime = DateTime.Now;

            //Save the status for each report in the report list
            foreach (var report in reportList)
            {
                report.Status = status;
                report.Error = error;
                report.LastAttemptedTime = attemptTime;
            }

            DateTime endTime = DateTime.Now;
            TimeSpan ts = endTime.Subtract(startTime);
            string diff = ts.TotalSeconds.ToString();
            ManagedCommon.Utils.Tracing.TraceMessage.Info("Performance_SR : Time taken to email all reports (in seconds) : " + diff);

            return true;
        }

        /// <summary>
        /// Cleanup the PDF files generated
        /// </summary>
        /// <param name="reportList"></param>
        /// <returns></returns>
        private Boolean CleanupPdfFiles(List<ReportsExecutionEntity> reportList)
        {
            DateTime startTime = DateTime.Now;

            Boolean fileSuccessfullyDeleted = true;

            //First of all delete all the files exported
            foreach (var report in reportList)
            {
                string pdfFilePath = GetPdfFilePath(report);
                if (File.Exists(pdfFilePath))
                {
                    try
                    {
                        File.Delete(pdfFilePath);
                    }
                    catch (Exception ex)
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("SR: Tried to delete file: " + pdfFilePath + "Exception: " + ex.ToString());
                        fileSuccessfullyDeleted = false;
                    }
                }

                //Mark the report as complete
                report.Status = ReportsExecutionEntity.StatusCode.Completed;
                report.Error = ReportsExecutionEntity.ErrorCode.Success;

                //We are cleaning up in bulk.. but lets say the cleaning occured directly after the email was sent.. 
                report.LastAttemptedTime = startTime;
            }

            return fileSuccessfullyDeleted;
        }

        //Convert PDF export codes to new error codes
        private ReportsExecutionEntity.ErrorCode GetPDFErrorCode(PDFReturnCodes resultPdf)
        {
            if (resultPdf == PDFReturnCodes.OPEN_MEMORIZED_REPORT_FAILED)
            {
                return ReportsExecutionEntity.ErrorCode.OpenMemorizedReportFailed;
            }

            if (resultPdf == PDFReturnCodes.PDF_ENCRYPTION_FAILED)
            {
                return ReportsExecutionEntity.ErrorCode.PdfEncryptionFailed;
            }

            if (resultPdf == PDFReturnCodes.PDF_GENERATION_FAILED)
            {
                return ReportsExecutionEntity.ErrorCode.PdfGenerationFailed;
            }

            // Covers PDF_UNKNOWN and any unexpected value returned by the native export.
            return ReportsExecutionEntity.ErrorCode.PdfUnknownError;
        }

        /// <summary>
        /// This function just takes the reports and generates the PDF
        /// </summary>
        /// <returns></returns>
        private Boolean ExportReportsAsPdf(List<ReportsExecutionEntity> reportList)
        {
            PDFReturnCodes resultPdf = PDFReturnCodes.PDF_UNKNOWN;

            //Track time
            DateTime startTime = DateTime.Now;

            bool totalExecutionSuccess = true;
            // Taken once, before the loop, so every report exported in this run shares the same
            // attempt time.
            DateTime attempTime = DateTime.Now;
            int countFailures = 0;

            foreach (var report in reportList)
            {
                var error = ReportsExecutionEntity.ErrorCode.Success;
                var filepath = GetPdfFilePath(report);

                // The stored password is decrypted for each call and passed to the export, which
                // protects the PDF with it.
                resultPdf = (PDFReturnCodes)ProxyToQBHelper.ExportReportAsPdf(report.MemorizedReportName, filepath, ProxyToQBHelper.GetDecryptedPassword(PdfPassword));

                // Zero is PDF_EXPORT_SUCCESS. Any other value marks this report as failed, and it
                // stays eligible for retry through the second group in GetReportsToExportAsPdf.
                if (resultPdf != 0)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Error("SR: Unable to export memorized report - " + report.MemorizedReportName + " Filepath:" + filepath);
                    ManagedCommon.Utils.Tracing.TraceMessage.Error("SR: PDF could not be exported. The reason of failure was" + resultPdf);
                    error = GetPDFErrorCode(resultPdf);
                    totalExecutionSuccess = false;

                    //Track analytics
                    countFailures++;
                    // The running count makes the dimension key unique per failure in a run, for
                    // example PDFfailure1 and PDFfailure2.
                    string trackItemName = "PDFfailure" + countFailures.ToString();
                    Dictionary<string, string> trackCustomDimensions = new Dictionary<string, string>();
                    trackCustomDimensions[trackItemName] = error.ToString();
                    TrinityTracking.TrackEvent("Schedulefailure", trackCustomDimensions);
                }

                // The status is set whether the export succeeded or not. Error is what separates
                // an email candidate from a retry candidate.
                report.Status = ReportsExecutionEntity.StatusCode.PdfGenerationAttempted;
                report.Error = error;
                report.LastAttemptedTime = attempTime;
            }

            DateTime endTime = DateTime.Now;
            TimeSpan ts = endTime.Subtract(startTime);
            string diff = ts.TotalSeconds.ToString();
            ManagedCommon.Utils.Tracing.TraceMessage.Info("Performance_SR : Time taken to export all reports as PDF (in seconds) : " + diff);

            //Exception scenario: Using Debug registry setting, I specify the reports to fail
            //When they failed, we hope that debug setting kicked due to a breakpoint
            //Note: This setting is used in automation testing to emulate a failure scenario

            //Find reports which needs to be failed
            string memorizedReportsToFail = DebugGetMemorizedReportsToFail().ToUpper();

            //Compare with the memorized reports
            if (memorizedReportsToFail.Length > 0)
            {
                foreach (var report in reportList)
                {
                    // This is a case-insensitive substring match on the whole returned string. For
                    // example, a report named "SALES" matches if the string contains "SALES
                    // SUMMARY".
                    if (memorizedReportsToFail.Contains(report.MemorizedReportName.ToUpper()))
                    {
                        report.Status = ReportsExecutionEntity.StatusCode.PdfGenerationAttempted;
                        report.Error = ReportsExecutionEntity.ErrorCode.PdfGenerationFailed;
                    }
                }
            }

            return totalExecutionSuccess;
        }

        /// <summary>
        /// Builds the path from the report name alone. For example, "A/B" gives "A_B.pdf" in
        /// PdfFolder. Names that differ only in invalid characters map to the same file.
        /// </summary>
        private string GetPdfFilePath(ReportsExecutionEntity report)
        {
            string memorizedReportName = report.MemorizedReportName + ".pdf";

            //First, we need to massage the report name to be QB compliant
            //QB rules
            //  1. Replace all invalid filename chars with '_'
            //  2. ':' is special case and its always included. We need to replace it with '_'
            string PdfFileName = string.Join("_", memorizedReportName.Split(Path.GetInvalidFileNameChars()));
            PdfFileName = PdfFileName.Replace(':', '_');

            return Path.Combine(this.PdfFolder, PdfFileName);
        }

        #endregion Private Methods
    }
}
