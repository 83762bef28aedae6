using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using ManagedCommon.Utils;

namespace ReportCenter.ViewModel
{
    /// <summary>The Report Center's state that the host sets and reads through the bridge.</summary>
    public class ReportCenterViewModel
    {
        public static ReportCenterViewModel Instance { get; } = new ReportCenterViewModel();

        /// <summary>The reports the host lists (the bridge's report collection is rooted on it).</summary>
        public ReportItemsCollection Reports { get; } = new ReportItemsCollection();

        public List<ReportItem> MemorizedReports { get; private set; } = new List<ReportItem>();

        public List<ReportItem> FavoriteReports { get; private set; } = new List<ReportItem>();

        public List<ReportItem> RecentReports { get; private set; } = new List<ReportItem>();

        /// <summary>The folder the center searches for report templates.</summary>
        public string SearchFolder { get; set; }

        /// <summary>The host's industry list (XML) for the industry reports.</summary>
        public string IndustriesXml { get; set; }

        public ReportFilter ActiveFilter { get; set; }

        public string ActiveCategory { get; set; }

        /// <summary>The help id of what the view shows (the view sets it as the user moves).</summary>
        public string HapId { get; set; }

        public string getHapID() => HapId;

        /// <summary>Rebuilds the memorized, favorites and recent panels from the reports.</summary>
        public void DoMemFavRecentPanelRefresh()
        {
            MemorizedReports = Reports.Where(r => !r.IsStdRpt).ToList();
            FavoriteReports = Reports.Where(r => r.IsFavorite).ToList();
            DoRecentViewRefresh();
        }

        /// <summary>Rebuilds the recent panel: the viewed reports, last viewed first.</summary>
        public void DoRecentViewRefresh()
        {
            RecentReports = Reports.Where(r => r.LastViewed != DateTime.MinValue).OrderByDescending(r => r.LastViewed).ToList();
        }

        /// <summary>
        /// Sends a shared report template (the host's QBR request XML) to the report-sharing service, the URL in the
        /// host settings [ReportCenter] ShareUrl; finalUpload marks the last part. False when no service is set or it
        /// refuses.
        /// </summary>
        public bool UploadQBRFile(string xmlRequest, bool finalUpload)
        {
            string url = HostSettings.Read("ReportCenter", "ShareUrl");
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(xmlRequest))
            {
                return false;
            }
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                    client.QueryString["final"] = finalUpload ? "1" : "0";
                    client.UploadString(url, xmlRequest);
                }
                return true;
            }
            catch (WebException)
            {
                return false;
            }
        }
    }
}
