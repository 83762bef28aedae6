/*
 * Tests Module1's exported bridge functions the way the native host calls them, through an extern
 * alias and raw pointers built in this class. Native builds the two-level item blocks around a
 * GCHandle, W passes unmanaged UTF-16 strings, and Take copies a returned BSTR into a string and
 * frees it. The constructor points QBHOST_INI at an ini file in a fresh temp folder, which also
 * becomes the log folder where HostCalls.log and ScreenCalls.log are read. Dispose frees the
 * tracked blocks, restores the environment, and deletes the folder. Several functions are called
 * with a null native pointer and act on the ReportCenterViewModel and ShareTemplateViewModel
 * singletons.
 */
extern alias ReportCenterBridge;

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using Intuit.QBWindows;
using ReportCenter.ViewModel;
using Xunit;
using Bridge = ReportCenterBridge::Module1;
using NativeDateRangeItem = ReportCenterBridge::DateRangeItem;
using NativeLearningItem = ReportCenterBridge::LearningItem;
using NativeReportItem = ReportCenterBridge::ReportItem;
using NativeCalendarType = ReportCenterBridge::DateRangesMgr.CalendarType;
using Panel = ReportCenterBridge::ReportCenterViewModel.SelectedPanelEnum;
using ViewEnum = ReportCenterBridge::ReportCenterViewModel.ReportViewEnum;

namespace Tests.ReportCenterBridgeTests
{
    // Module1's functions as the native host calls them: its native objects are 8-byte blocks from the C runtime's heap
    // whose first slot holds the wrapper, whose first slot holds the GCHandle of the managed object.
    public unsafe class Module1Tests : IDisposable
    {
        /// <summary>
        /// Both variables are process-wide and the tests change them, so their original values are
        /// kept here for Dispose to restore.
        /// </summary>
        readonly string savedIni = Environment.GetEnvironmentVariable("QBHOST_INI");
        readonly string savedTz = Environment.GetEnvironmentVariable("TZ");
        /// <summary>
        /// The GUID gives each test instance its own folder, so the ini file and logs of one test
        /// never mix with another's.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "rcbridge-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This holds every unmanaged block handed to the bridge that Dispose must release with
        /// FreeHGlobal: item blocks, strings, and buffers.
        /// </summary>
        readonly List<IntPtr> blocks = new List<IntPtr>();

        public Module1Tests()
        {
            Directory.CreateDirectory(dir);
            // The Host section's LogFolder sends the host-call and screen-call logs into this
            // test's folder; the sharing test later appends a ReportCenter section to the same
            // file.
            File.WriteAllText(Path.Combine(dir, "qbhost.ini"), "[Host]\nLogFolder=" + dir + "\n");
            Environment.SetEnvironmentVariable("QBHOST_INI", Path.Combine(dir, "qbhost.ini"));
        }

        public void Dispose()
        {
            blocks.ForEach(Marshal.FreeHGlobal);
            Environment.SetEnvironmentVariable("QBHOST_INI", savedIni);
            Environment.SetEnvironmentVariable("TZ", savedTz);
            // TZ may have been changed by the LastViewed test, and clearing the cache again makes
            // later code see the restored local zone.
            TimeZoneInfo.ClearCachedData();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Copies text into unmanaged, null-terminated UTF-16 memory that the bridge setters read
        /// as a char pointer, and records the block for Dispose.
        /// </summary>
        char* W(string text)
        {
            IntPtr p = Marshal.StringToHGlobalUni(text);
            blocks.Add(p);
            return (char*)p;
        }

        // A native item of the host: its block, holding a new wrapper block whose handle roots value.
        T* Native<T>(object value) where T : unmanaged
        {
            // The wrapper's first 8 bytes hold the handle as an IntPtr, and the item's first 8
            // bytes hold the wrapper's address. The handle keeps value alive, so the bridge
            // resolves to this very object, which is what the Assert.Same checks depend on.
            IntPtr wrapper = Marshal.AllocHGlobal(8);
            *(IntPtr*)wrapper = GCHandle.ToIntPtr(GCHandle.Alloc(value));
            IntPtr item = Marshal.AllocHGlobal(8);
            blocks.Add(item);
            *(IntPtr*)item = wrapper;
            return (T*)item;
        }

        /// <summary>
        /// The bridge getters return BSTRs owned by the caller. This copies up to the terminator
        /// and then frees the BSTR, and a null pointer gives a null string.
        /// </summary>
        static string Take(char* bstr)
        {
            string text = bstr == null ? null : new string(bstr);
            Marshal.FreeBSTR((IntPtr)bstr);
            return text;
        }

        [Fact]
        public void ReportItemPropertiesRoundTripThroughItsRoot()
        {
            ReportItem report = new ReportItem();
            NativeReportItem* item = Native<NativeReportItem>(report);

            Bridge.SetReportItemStdRptID(item, W("PL-STD"));
            Bridge.SetReportItemTitle(item, W("Profit & Loss"));
            Bridge.SetReportItemDescription(item, W("Income and expenses"));
            Bridge.SetReportItemGroupTitle(item, W("Company & Financial"));
            Bridge.SetReportItemSubGroupTitle(item, W("Profit & Loss (income statement)"));
            Bridge.SetReportItemHelpID(item, W("HAP_PL"));
            Bridge.SetReportItemThumbnailUri(item, W("images/pl.png"));
            Bridge.SetReportItemPriority(item, 3);
            Bridge.SetReportItemIsFavorite(item, true);
            Bridge.SetReportItemIsSuggested(item, true);

            // The setter writes through to the managed ReportItem rooted by the item block.
            Assert.Equal("Profit & Loss", report.Title);
            Assert.Equal("PL-STD", Take(Bridge.GetReportItemStdRptID(item)));
            Assert.Equal("Profit & Loss", Take(Bridge.GetReportItemTitle(item)));
            Assert.Equal("Income and expenses", Take(Bridge.GetReportItemDescription(item)));
            Assert.Equal("Company & Financial", Take(Bridge.GetReportItemGroupTitle(item)));
            Assert.Equal("Profit & Loss (income statement)", Take(Bridge.GetReportItemSubGroupTitle(item)));
            Assert.Equal("HAP_PL", Take(Bridge.GetReportItemHelpID(item)));
            Assert.Equal("images/pl.png", Take(Bridge.GetReportItemThumbnailUri(item)));
            Assert.Equal(3, Bridge.GetReportItemPriority(item));
            Assert.True(Bridge.GetReportItemIsFavorite(item));
            Assert.True(Bridge.GetReportItemIsSuggested(item));
            // With only StdRptID set, the item counts as a standard report; once MemRptID is set
            // below, IsStdRpt reads false.
            Assert.True(Bridge.GetReportItemIsStdRpt(item));
            Bridge.SetReportItemMemRptID(item, W("MEM-7"));
            Assert.Equal("MEM-7", Take(Bridge.GetReportItemMemRptID(item)));
            Assert.False(Bridge.GetReportItemIsStdRpt(item));
            Assert.False(Bridge.GetReportItemIsIndustry(item));
            Bridge.DestroyReportItem(item);
        }

        [Fact]
        public void LastViewedComesBackAsTheLocalTimeItWasSet()
        {
            // Setting TZ and clearing cached zone data makes local-time conversions use New York,
            // so the expected UTC values below hold.
            Environment.SetEnvironmentVariable("TZ", "America/New_York");
            TimeZoneInfo.ClearCachedData();
            ReportItem report = new ReportItem();
            NativeReportItem* item = Native<NativeReportItem>(report);

            // A report that was never viewed gives back an empty string, not null.
            Assert.Equal("", Take(Bridge.GetReportItemLastViewed(item)));
            Bridge.SetReportItemLastViewed(item, W("2020-01-03 14:05:09"));
            // The setter parses the text as local time and stores UTC. In winter New York is
            // UTC−5, so 14:05:09 becomes 19:05:09.
            Assert.Equal(new DateTime(2020, 1, 3, 19, 5, 9), report.LastViewed);
            // The getter converts the stored UTC back to local time, giving the same text that was
            // set.
            Assert.Equal("2020-01-03 14:05:09", Take(Bridge.GetReportItemLastViewed(item)));
            // Text that does not parse leaves the earlier LastViewed unchanged.
            Bridge.SetReportItemLastViewed(item, W("not a date"));
            Assert.Equal(new DateTime(2020, 1, 3, 19, 5, 9), report.LastViewed);
        }

        [Fact]
        public void DateRangeItemRoundTripsAndIsSharedWithTheReport()
        {
            DateRangeItem range = new DateRangeItem();
            NativeDateRangeItem* item = Native<NativeDateRangeItem>(range);
            Bridge.SetDateRangeItemID(item, 12);
            // The native Tax value is stored as the managed DateUtil.CalendarType.Tax.
            Bridge.SetDateRangeItemCalendarType(item, NativeCalendarType.Tax);
            Bridge.SetDateRangeItemDisplayText(item, W("Last Tax Year"));
            Bridge.SetDateRangeItemLow(item, W("01/01/2025"));
            Bridge.SetDateRangeItemHigh(item, W("12/31/2025"));

            Assert.Equal(DateUtil.CalendarType.Tax, range.CalendarType);
            Assert.Equal(12, Bridge.GetDateRangeItemID(item));
            Assert.Equal(NativeCalendarType.Tax, Bridge.GetDateRangeItemCalendarType(item));
            Assert.Equal("Last Tax Year", Take(Bridge.GetDateRangeItemDisplayText(item)));
            Assert.Equal("01/01/2025", Take(Bridge.GetDateRangeItemLow(item)));
            Assert.Equal("12/31/2025", Take(Bridge.GetDateRangeItemHigh(item)));

            ReportItem report = new ReportItem();
            // The report receives the range's own managed object rather than a copy, as
            // Assert.Same shows.
            Bridge.SetReportItemDefaultDateRange(Native<NativeReportItem>(report), item);
            Assert.Same(range, report.DefaultDateRangeItem);
            Bridge.DestroyDateRangeItem(item);
        }

        [Fact]
        public void CalendarTypesConvertBothWays()
        {
            // Every native calendar type maps to the managed value with the same name, and
            // converts back to itself.
            foreach (NativeCalendarType native in Enum.GetValues(typeof(NativeCalendarType)))
            {
                DateUtil.CalendarType managed = Bridge.ConvertCalendarType(native);
                Assert.Equal(native.ToString(), managed.ToString());
                Assert.Equal(native, Bridge.ConvertCalendarType(managed));
            }
            Assert.Equal(DateUtil.CalendarType.Fiscal, Bridge.ConvertCalendarType((NativeCalendarType)9));
        }

        [Fact]
        public void LearningItemsRoundTripAndFillTheirList()
        {
            LearningItem learning = new LearningItem();
            NativeLearningItem* item = Native<NativeLearningItem>(learning);
            Bridge.SetLearningItemTitle(item, W("Customize a report"));
            Bridge.SetLearningItemDescription(item, W("Change columns and filters"));
            Bridge.SetLearningItemGroupTitle(item, W("Learn"));
            Bridge.SetLearningItemHapId(item, W("HAP_CUSTOMIZE"));
            Bridge.SetLearningItemQBCommand(item, W("ShowHelp"));
            Assert.Equal("Customize a report", Take(Bridge.GetLearningItemTitle(item)));
            Assert.Equal("Change columns and filters", Take(Bridge.GetLearningItemDescription(item)));
            Assert.Equal("Learn", Take(Bridge.GetLearningItemGroupTitle(item)));
            Assert.Equal("HAP_CUSTOMIZE", Take(Bridge.GetLearningItemHapId(item)));
            Assert.Equal("ShowHelp", Take(Bridge.GetLearningItemQBCommand(item)));

            List<LearningItem> list = new List<LearningItem>();
            // The collection block roots the List itself, so items added through the bridge appear
            // in list.
            var collection = Native<ReportCenterBridge::LearningItemCollection>(list);
            Bridge.AddLearningItem(collection, item);
            Bridge.AddLearningItem(collection, Native<NativeLearningItem>(new LearningItem()));
            Assert.Equal(2, Bridge.GetLearningItemCount(collection));
            Assert.Same(learning, list[0]);
            Bridge.RemoveLearningItem(collection, item);
            // Removing the same item a second time leaves the count unchanged.
            Bridge.RemoveLearningItem(collection, item);
            Assert.Equal(1, Bridge.GetLearningItemCount(collection));
        }

        [Fact]
        public void ReportCollectionFeedsThePanels()
        {
            // The singleton keeps its Reports across tests, so the list is cleared at the start
            // and again at the end.
            ReportCenterViewModel model = ReportCenterViewModel.Instance;
            model.Reports.Clear();
            // The collection block roots model.Reports, so items added through the bridge land in
            // the view model's own list.
            var collection = Native<ReportCenterBridge::ReportItemCollection>(model.Reports);
            ReportItem favorite = new ReportItem { StdRptID = "BAL", IsFavorite = true };
            ReportItem memorized = new ReportItem { StdRptID = "PL", MemRptID = "M1", LastViewed = new DateTime(2026, 3, 1) };
            ReportItem recent = new ReportItem { StdRptID = "AR", LastViewed = new DateTime(2026, 5, 1) };
            NativeReportItem* favoriteItem = Native<NativeReportItem>(favorite);
            Bridge.AddReportItem(collection, favoriteItem);
            Bridge.AddReportItem(collection, Native<NativeReportItem>(memorized));
            Bridge.AddReportItem(collection, Native<NativeReportItem>(recent));
            Assert.Equal(3, Bridge.GetReportItemCount(collection));

            // The refresh rebuilds the panels: memorized holds the item with a MemRptID, favorites
            // holds the IsFavorite item, and recent holds the items with a LastViewed, latest
            // first. That puts recent before memorized.
            Bridge.DoMemFavRecentPanelRefresh(null);
            Assert.Equal(new[] { memorized }, model.MemorizedReports);
            Assert.Equal(new[] { favorite }, model.FavoriteReports);
            Assert.Equal(new[] { recent, memorized }, model.RecentReports);

            Bridge.RemoveReportItem(collection, favoriteItem);
            // Indexes 5 and -1 are past the ends of the list, and the count of 2 shows that
            // neither removed anything.
            Bridge.RemoveReportItemAt(collection, 5);
            Bridge.RemoveReportItemAt(collection, -1);
            Assert.Equal(2, Bridge.GetReportItemCount(collection));
            // Index 0 is now memorized, so recent is left as the only report and the only recent
            // item.
            Bridge.RemoveReportItemAt(collection, 0);
            Assert.Same(recent, model.Reports[0]);
            Bridge.DoRecentViewRefresh(null);
            Assert.Equal(new[] { recent }, model.RecentReports);
            model.Reports.Clear();
        }

        [Fact]
        public void ActiveFilterMapsPanelsAndFallsBackToAllReports()
        {
            foreach (Panel panel in Enum.GetValues(typeof(Panel)))
            {
                Bridge.SetActiveFilter(null, panel);
                // None is never kept as the filter; it falls back to ReportsAll, and so does its
                // round trip through ToReportFilter.
                Panel expected = panel == Panel.None ? Panel.ReportsAll : panel;
                Assert.Equal(expected, Bridge.GetActiveFilter(null));
                Assert.Equal(expected.ToString(), ReportCenterViewModel.Instance.ActiveFilter.ToString());
                Assert.Equal(expected, Bridge.ToSelectedPanel(Bridge.ToReportFilter(panel)));
            }
            foreach (ViewEnum view in new[] { ViewEnum.StdReports, ViewEnum.MemReports, ViewEnum.IndReports })
            {
                Assert.Equal(view, Bridge.ToReportViewEnum(Bridge.ToReportView(view)));
            }
            // A view of None converts to StdReports.
            Assert.Equal(ReportView.StdReports, Bridge.ToReportView(ViewEnum.None));
        }

        [Fact]
        public void HostSettingsReachTheViewModel()
        {
            // With a null target these setters write to the view-model singleton.
            Bridge.SetSearchFolder(null, W(dir));
            Bridge.SetIndustriesXml(null, W("<Industries><Industry id=\"7\"/></Industries>"));
            Bridge.SetActiveCategory(null, W("Sales"));
            Assert.Equal(dir, ReportCenterViewModel.Instance.SearchFolder);
            Assert.Equal("<Industries><Industry id=\"7\"/></Industries>", ReportCenterViewModel.Instance.IndustriesXml);
            Assert.Equal("Sales", ReportCenterViewModel.Instance.ActiveCategory);
        }

        [Fact]
        public void WindowProcedureSavesStateAndAnswersTheHapIdQuery()
        {
            bool handled = false;
            Bridge.SetPreLoadRunning(true);
            // Message 2 returns zero, clears the preload-running flag, and logs a SaveRPTState
            // host call as the last line of HostCalls.log.
            Assert.Equal(IntPtr.Zero, (IntPtr)Bridge.ReportCenterWndProc(0, 2, 0, 0, ref handled));
            Assert.False(Bridge.IsPreLoadRunning());
            Assert.EndsWith("reportbridge SaveRPTState", File.ReadAllText(Path.Combine(dir, "HostCalls.log")).Trim());

            ReportCenterViewModel.Instance.HapId = "HAP_REPORT_CENTER";
            // The 64 bytes are zeroed so that a message which writes nothing leaves an empty
            // string.
            IntPtr buffer = Marshal.AllocHGlobal(64);
            blocks.Add(buffer);
            for (int i = 0; i < 64; i++)
            {
                Marshal.WriteByte(buffer, i, 0);
            }
            // Any other message, such as 0x0201, leaves the buffer untouched.
            Bridge.ReportCenterWndProc(0, 0x0201, 0, buffer, ref handled);
            Assert.Equal("", Marshal.PtrToStringUni(buffer));
            // Only the message id from GetWindowsHapIdMessage copies HapId into the lParam buffer
            // as UTF-16, and handled stays false.
            Bridge.ReportCenterWndProc(0, Bridge.GetWindowsHapIdMessage(), 0, buffer, ref handled);
            Assert.Equal("HAP_REPORT_CENTER", Marshal.PtrToStringUni(buffer));
            Assert.False(handled);
        }

        [Fact]
        public void SharedReportIsPostedToTheSharingService()
        {
            IntPtr xml = Marshal.StringToHGlobalAnsi("<QBR><Title>Sales by Rep</Title></QBR>");
            blocks.Add(xml);
            // With no ShareUrl in the ini yet, sharing fails and returns false.
            Assert.False(Bridge.ShareReportInterop((sbyte*)xml, true));

            // The port is picked the same way FreePort picks one in the status API tests.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string url = "http://127.0.0.1:" + port + "/share/";
            // The appended ReportCenter section gives the bridge the listener's address as its
            // ShareUrl.
            File.AppendAllText(Path.Combine(dir, "qbhost.ini"), "[ReportCenter]\nShareUrl=" + url + "\n");
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                // The listener accepts exactly one request and reports its method, the final query
                // value, and the body.
                Task<string> received = Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    string line = context.Request.HttpMethod + " final=" + context.Request.QueryString["final"] + " " + body;
                    context.Response.StatusCode = 200;
                    context.Response.Close();
                    return line;
                });
                // With true as the second argument, the post carries final=1 and the raw XML as
                // its body.
                Assert.True(Bridge.ShareReportInterop((sbyte*)xml, true));
                Assert.Equal("POST final=1 <QBR><Title>Sales by Rep</Title></QBR>", received.Result);
            }
        }

        [Fact]
        public void ShareDialogTextGoesBackAsNativeStrings()
        {
            char* title;
            char* description;
            ShareTemplateViewModel.Instance.ReportTitle = "Sales by Rep";
            ShareTemplateViewModel.Instance.ReportDescription = null;
            // The title comes back as a BSTR, and the null description comes back as a null
            // pointer.
            Bridge.GetReportTitleAndDescInterop(&title, &description);
            Assert.Equal("Sales by Rep", Take(title));
            Assert.True(description == null);
        }

        [Fact]
        public void NavigationAndTrackingReachThePreloadedCenter()
        {
            // Each call is logged to ScreenCalls.log as a PreLoadReportCenterDlls call with quoted
            // arguments, one line per call, in call order.
            Bridge.NavigateURL(W("https://reports.example.invalid/home"));
            Bridge.TrackPage(W("ReportCenter"), W("QB"));
            Bridge.TrackPageWithVisitorID(W("ReportCenter"), W("QB"), W("v-1"));
            Bridge.TrackCustomLink(W("Share"), W("QB"));
            Bridge.TrackEvent(W("Share"), W("ok"), W("Sales by Rep"), W("QB"));

            string[] calls = File.ReadAllLines(Path.Combine(dir, "ScreenCalls.log"));
            Assert.Equal(5, calls.Length);
            Assert.EndsWith("PreLoadReportCenterDlls.NavigateURL(\"https://reports.example.invalid/home\")", calls[0]);
            Assert.EndsWith("PreLoadReportCenterDlls.TrackPageWithVisitorID(\"ReportCenter\", \"QB\", \"v-1\")", calls[2]);
            Assert.EndsWith("PreLoadReportCenterDlls.TrackEvent(\"Share\", \"ok\", \"Sales by Rep\", \"QB\")", calls[4]);
        }
    }
}
