// The rest of the library the add-in calls: the QuickZoom report request, date helpers of the merge fields and the
// statement date, the statement book's document list, and the client information file.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Fsd.Common.QBAccess
{
    public static partial class QBDataAccess
    {
        /// <summary>Each request opens and closes its own connection; nothing stays open to close.</summary>
        public static void CloseConnection()
        {
        }

        /// <summary>Asks the host to show (DisplayReport) the detail report behind a statement row (the accounts, the period, jobs, classes and basis).</summary>
        public static void PerformQuickZoom(GeneralDetailReportType reportType, Filters filters, Collection<string> accountNames)
        {
            var rq = new XElement("GeneralDetailReportQueryRq", new XElement("GeneralDetailReportType", reportType.ToString()), new XElement("DisplayReport", "true"), Period(filters),
                new XElement("ReportAccountFilter", accountNames.Select(a => new XElement("FullName", a))), EntityFilter(filters), ClassFilter(filters), ReportBasis(filters));
            Query(rq);
        }
    }

    public partial class ClientInfo
    {
        public static ClientInfo Read(string fileName)
        {
            using (var reader = File.OpenRead(fileName))
            {
                return (ClientInfo)new XmlSerializer(typeof(ClientInfo)).Deserialize(reader);
            }
        }

        public static void Write(string fileName, ClientInfo clientInfo)
        {
            using (var writer = File.Create(fileName))
            {
                new XmlSerializer(typeof(ClientInfo)).Serialize(writer, clientInfo);
            }
        }
    }
}

namespace Fsd.Common
{
    public partial class DateFunctions
    {
        /// <summary>Whole months from the start of the range to its end (at least one).</summary>
        public static int MonthsInPeriod(DateRange range)
        {
            int months = (range.ToDate.Year - range.FromDate.Year) * 12 + range.ToDate.Month - range.FromDate.Month + 1;
            return Math.Max(1, months);
        }

        /// <summary>The statement date in the display format (a .NET date format of the period's end; "{from}" and "{to}" name the ends).</summary>
        public string FormatDate(DateRange range, string displayFormat, Dictionary<string, DateRange> columnDateRanges, bool useColumnRanges)
        {
            if (string.IsNullOrEmpty(displayFormat))
            {
                return range.ToDate.ToString("MMMM d, yyyy", CultureInfo.CurrentCulture);
            }
            if (displayFormat.Contains("{"))
            {
                return displayFormat.Replace("{from}", range.FromDate.ToString("MMMM d, yyyy", CultureInfo.CurrentCulture))
                    .Replace("{to}", range.ToDate.ToString("MMMM d, yyyy", CultureInfo.CurrentCulture));
            }
            return range.ToDate.ToString(displayFormat, CultureInfo.CurrentCulture);
        }
    }

    public static partial class DocumentActions
    {
        /// <summary>Copies a document into the statement folder (under the new name when one is given); false when it is not there.</summary>
        public static bool AddDocument(string filePath, string destinationFolder, string newName)
        {
            if (!File.Exists(filePath))
            {
                return false;
            }
            Directory.CreateDirectory(destinationFolder);
            File.Copy(filePath, Path.Combine(destinationFolder, string.IsNullOrEmpty(newName) ? Path.GetFileName(filePath) : newName), true);
            return true;
        }

        public static void RemoveDocument(string documentName, string folder)
        {
            string path = Path.Combine(folder, documentName);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }
}
