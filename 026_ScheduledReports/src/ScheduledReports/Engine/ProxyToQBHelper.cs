using System;
using System.Runtime.InteropServices;

namespace ScheduledReports.Engine
{
    /// <summary>
    /// The scheduled reports' calls into the host: the memorized reports, their export as PDF and the stored PDF password
    /// </summary>
    public static class ProxyToQBHelper
    {
        private const string Bridge = "FeaturesBridge.DLL";

        [DllImport(Bridge, EntryPoint = "ExportReportAsPdf", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int NativeExportReportAsPdf(string reportName, string pdfPath, string password);

        [DllImport(Bridge, EntryPoint = "DecryptReportPassword", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern string NativeDecryptReportPassword(string encrypted);

        [DllImport(Bridge, EntryPoint = "GetMemorizedReportsList", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern string NativeGetMemorizedReportsList();

        /// <summary>
        /// Exports the memorized report to pdfPath; returns a ScheduleReportTask.PDFReturnCodes value
        /// </summary>
        public static int ExportReportAsPdf(string reportName, string pdfPath, string password)
        {
            return NativeExportReportAsPdf(reportName, pdfPath, password);
        }

        public static string GetDecryptedPassword(string encryptedPassword)
        {
            return NativeDecryptReportPassword(encryptedPassword ?? string.Empty);
        }

        /// <summary>
        /// The company's memorized reports as "Group/Name" items
        /// </summary>
        public static string[] GetMemorizedReports()
        {
            return (NativeGetMemorizedReportsList() ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
