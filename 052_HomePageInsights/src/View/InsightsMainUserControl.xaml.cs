/*
 * Code-behind for the insights home-page control: it hosts an embedded web browser for IPD
 * content, builds a multi-page print preview and a PDF export of the insights pages, and runs the
 * customize popup and carousel keyboard navigation. On load it reads the left-nav setting and then
 * loads IPD data. The web browser is posted XML built from a placement configuration file and
 * cached in InsightsRepository.Instance.HomepageInsightsIpdHttpPostData, so later reloads skip the
 * configuration fetch. Any navigation inside the browser is handed to the repository's command
 * executor, and IPD content is then reloaded. Printing and PDF export both render named
 * RichTextBox pages of a FlowDocumentWindow into XPS, and they share repository flags that must be
 * set before rendering and reset afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using System.Printing;
using System.Windows.Xps.Packaging;
using System.Windows.Xps;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Windows.Shapes;
using System.Net;
using HomePageInsights.Model;
using HomePageInsights.Utils;
using HomePageInsights.ViewModel;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Linq;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using System.Linq.Expressions;
using System.Data;
using System.Threading.Tasks;
using Microsoft.Win32;
using System.Reflection.Emit;

namespace HomePageInsights.View
{
    /// <summary>
    /// Interaction logic for InsightsMainUserControl.xaml
    /// </summary>
    public partial class InsightsMainUserControl
    { 
        /// <summary>
        /// HTTP timeout in milliseconds (HttpWebRequest.Timeout units), so the default is 10
        /// seconds. PopulateAceVariableList overwrites it from the configuration file, and because
        /// the field is static the new value applies to every instance of the control.
        /// </summary>
        private static int httpRequestTimeOutPeriod = 10000;
        /// <summary>
        /// Set only by the constructor that takes a view model and null otherwise; DoPreview,
        /// PrintAsPdf and the preview window use it as the data context of the page windows.
        /// </summary>
        private readonly InsightsViewModelBase _viewModel;

        /// <summary>
        /// Constructor of InsightsMainUserControl class without parameter
        /// </summary>
        public InsightsMainUserControl()
        {
            // No DataContext is set and Loaded is not hooked here, so an instance built this way
            // never loads IPD content; it only cleans up the browser and records time spent on
            // Unloaded.
            InitializeComponent();
            Unloaded += InsightsMainUserControl_Unloaded;            
        }

        /// <summary>
        /// Constructor of InsightsMainUserControl class with parameter
        /// </summary>
        public InsightsMainUserControl(InsightsViewModelBase viewModel)
        {
            // This is the constructor that wires the full lifecycle: Loaded triggers the IPD load
            // and Unloaded disposes the browser and records usage.
            InitializeComponent();
           
            // DataContext and _viewModel are both set, so XAML bindings and the print windows use
            // the same view model object.
            DataContext = viewModel;
            _viewModel = viewModel;
            Loaded += InsightsMainUserControl_Loaded;
            Unloaded += InsightsMainUserControl_Unloaded;            
        }

        /// <summary>
        /// Constructor of InsightsMainUserControl class with parent window handle
        /// </summary>
        /// <param name="qbParent"></param>
        public InsightsMainUserControl(IntPtr qbParent)
        {
            // Only the XAML is initialized; neither Loaded nor Unloaded is hooked, so this
            // instance does no IPD loading or unload tracking.
            InitializeComponent();
        }

        /// <summary>
        /// Runs when the control is loaded. It keeps the customize popup attached to the host
        /// window, records the left-nav state, loads IPD data inline, and only then starts a new
        /// tracking session.
        /// </summary>
        private void InsightsMainUserControl_Loaded(object sender, RoutedEventArgs e)
        {           
           
            // GetWindow returns null when the control is not inside a WPF Window, and in that case
            // the popup-reposition handlers are simply not attached.
            Window window = Window.GetWindow(CustomizeButton);
            if (null != window)
            {                
                window.LocationChanged += delegate (object c, EventArgs q) 
                { // double change to fix bug.. new version may not have this flaw
                    // Moving the offset by one unit and back triggers a change notification on the
                    // popup, so it recomputes its placement after the host window moves while
                    // ending at the same offset.
                    var currentState = CustomizePrefPopup.HorizontalOffset;
                    CustomizePrefPopup.HorizontalOffset = currentState + 1;
                    CustomizePrefPopup.HorizontalOffset = currentState;
                };
                
                window.SizeChanged += delegate (object c, SizeChangedEventArgs t)
                { // double change to fix bug.. new version may not have this flaw
                    // Same offset nudge as for LocationChanged, applied when the host window is
                    // resized.
                    var currentState = CustomizePrefPopup.HorizontalOffset;
                    CustomizePrefPopup.HorizontalOffset = currentState + 1;
                    CustomizePrefPopup.HorizontalOffset = currentState;
                };
            }

            // This must run before LoadIpdData, because LoadIpdData reads
            // InsightsRepository.isLeftNavVisible and loads nothing when the left icon bar is
            // shown.
            InsightsRepository.SetLeftNavStatus(QBProxy.GetACEValue("Application.LeftNavIconBarStatus") == "Left Icon Bar");
            // RunSynchronously blocks until LoadIpdData has finished, so the web request and
            // browser setup complete before the session id changes below.
            Task tempTask = new Task(() => LoadIpdData());
            tempTask.RunSynchronously(TaskScheduler.Default);

            // Refresh Session Id after initial data
            SolreTecLogger.SessionId++;
            // Clears the tracker state after the session id increment, so tracking from the
            // initial load is not carried into the new session.
            SolreTecLogger.ResetTracker();
        }

        /// <summary>
        /// Runs when the control leaves the tree. It tears down the hosted browser and logs how
        /// long the insights were shown. The two steps sit in separate try blocks, so a failure in
        /// teardown does not stop the tracking call.
        /// </summary>
        private void InsightsMainUserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //WebBrowser control have un-managed objects, it can cause memory leak
                if (WebBrowserForIpdDataGrid.Children.Count > 0)
                {
                    // Same teardown as in NavigateToIpdUrl: the handler is detached before
                    // Dispose, so the disposed browser no longer calls back into this control.
                    WebBrowser td = WebBrowserForIpdDataGrid.Children[0] as WebBrowser;
                    td.Navigating -= WebBrowserForIpdDataNavigating;
                    td.Dispose();
                    WebBrowserForIpdDataGrid.Children.RemoveAt(0);
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("InsightsMainUserControl::InsightsMainUserControl_Unloaded - Unable to remove controls" + ex);
            }

            try
            {
                // The time-spent event records the carousel index at the moment of unloading, and
                // the tracker is then reset for the next session.
                SolreTecLogger.TrackInsightsUsingIpd(new TrackingInfo() { TrackingEvent = EventType.TimeSpentEvent, GraphCarouselIndex = InsightsRepository.Instance.CarouselControlIndex });
                SolreTecLogger.ResetTracker();
            }
            catch (Exception ex)
            {
                TraceMessage.Error("InsightsCarouselControl::InsightsMainUserControl_Unloaded Tracking Exception: " + ex);
            }
        }

        /// <summary>
        /// Entry point for IPD content, called at load and again after every browser navigation.
        /// Content appears only when the user has view permission, the left nav is hidden and the
        /// DISABLEIPD ini switch is off; otherwise the section is collapsed.
        /// </summary>
        public void LoadIpdData()
        {
            if (InsightsRepository.Instance.HasViewPermissions == true && InsightsRepository.isLeftNavVisible == false &&
                QBProxy.ReadIniFile("DISABLEIPD") == false)
            {
                // The configuration file is read and the GET request is made only while no post
                // data is cached. After the first success, later reloads reuse the cached XML.
                if (InsightsRepository.Instance.HomepageInsightsIpdHttpPostData.Equals(string.Empty))
                    PopulateAceVariableList();
                // Checked again because PopulateAceVariableList leaves the post data empty when it
                // fails, and in that case no navigation or tracking happens.
                if (InsightsRepository.Instance.HomepageInsightsIpdHttpPostData.Equals(string.Empty) == false)
                {
                    NavigateToIpdUrl();

                    // Track IPD events in solretec
                    try
                    {
                        // Tracking failures are logged and swallowed, so they never undo a browser
                        // that has already been shown.
                        SolreTecLogger.TrackInsightsUsingIpd(new TrackingInfo() { TrackingEvent = EventType.IpdSectionLoaded });
                    }
                    catch (Exception ex)
                    {
                        TraceMessage.Error("InsightsMainUserControl::LoadIpdData Tracking Exception: " + ex);
                    }
                }
            }
            else
            {
                InsightsRepository.Instance.IsIPDVisible = Visibility.Collapsed;
            }
        }

        #region IPD

        /// <summary>
        /// Reads the placement configuration XML from the data folder and takes the first
        /// WLBPlacementConfigurationURI and WLBTimeOut elements. It then sends a GET to that URI,
        /// fills the ACE variables into the returned XML and caches the result in the repository as
        /// the post data. If the file or an element is missing, First throws; the exception is
        /// logged and the cached post data stays as it was.
        /// </summary>
        private void PopulateAceVariableList()
        {
            string IpdHttpUrl = string.Empty;
            try
            {
                XDocument xmlDoc = XDocument.Load(QBProxy.GetQBDataFolder() + @"components\PlacementConfiguration\PlacementCnfg.XML");
                IpdHttpUrl = (from c in xmlDoc.Elements("PlacementConfigurationCnfg").Elements("WLBPlacementConfigurationURI") select c).First().Value;
                // The timeout text is parsed as a 16-bit integer, so a configured value of "10000"
                // becomes 10000 ms. The new value is also used by NavigateToIpdUrl.
                httpRequestTimeOutPeriod = Convert.ToInt16((from c in xmlDoc.Elements("PlacementConfigurationCnfg").Elements("WLBTimeOut") select c).First().Value);

                // The GET request uses the timeout just read from the file, so a configured
                // timeout takes effect for this first request.
                string strIpdHttpPostData = IPDMessageHelper.FillACEVariablesInXML(IPDMessageHelper.SendHttpGetRequest(IpdHttpUrl, httpRequestTimeOutPeriod));
                InsightsRepository.Instance.HomepageInsightsIpdHttpPostData = strIpdHttpPostData;
            }
            catch (Exception ex)
            {
                TraceMessage.Error("InsightsMainUserControl::PopulateAceVariableList - Exception in GetIpdUrl: " + ex);
            }
            return;
        }

        /// <summary>
        /// Replaces any existing browser with a new one and posts the cached XML to the IPD URL.
        /// The new browser is added to the grid and the section made visible only after a probe
        /// request to the same URL succeeds; any failure collapses the section.
        /// </summary>
        private void NavigateToIpdUrl()
        {
            try
            {
                if (WebBrowserForIpdDataGrid != null)
                {
                    // An empty cache means there is nothing to post, so the section is hidden
                    // instead of showing a blank browser.
                    if (InsightsRepository.Instance.HomepageInsightsIpdHttpPostData == string.Empty)
                    {
                        InsightsRepository.Instance.IsIPDVisible = Visibility.Collapsed;
                        return;
                    }
                    WebBrowser wbIpdDataVmBrowser = null;
                    // The grid holds at most the one browser added below. The old browser is
                    // unhooked and disposed before the new one is created.
                    if (WebBrowserForIpdDataGrid.Children.Count > 0)
                    {
                        wbIpdDataVmBrowser = WebBrowserForIpdDataGrid.Children[0] as WebBrowser;
                        wbIpdDataVmBrowser.Navigating -= WebBrowserForIpdDataNavigating;
                        wbIpdDataVmBrowser.Dispose();
                        WebBrowserForIpdDataGrid.Children.RemoveAt(0);
                    }
                    wbIpdDataVmBrowser = new WebBrowser();
                    // Sets process-wide browser feature controls before the new browser is used;
                    // see AllowAddonsToRunOnWebBrowserControl.
                    AllowAddonsToRunOnWebBrowserControl();
                    SuppressScriptErrors(wbIpdDataVmBrowser, true);

                    string strIpdHttpUrl = string.Empty;
                    string strIpdHttpPostData = string.Empty;
                    // Splits the cached message into the URL to post to and the body to send.
                    IPDMessageHelper.PopulateUriAndPostData(InsightsRepository.Instance.HomepageInsightsIpdHttpPostData, out strIpdHttpUrl, out strIpdHttpPostData);

                    try
                    {
                        // A plain request is sent and its response closed first, so an unreachable
                        // or slow server raises a WebException within the configured timeout. The
                        // browser is then never added.
                        var request = (HttpWebRequest)WebRequest.Create(strIpdHttpUrl);
                        request.Timeout = httpRequestTimeOutPeriod;
                        ((HttpWebResponse)request.GetResponse()).Close();
                        var encoding = new UTF8Encoding();
                        // The body is posted as UTF-8 bytes, and the extra header declares it as
                        // XML; the empty target name loads the response into this browser.
                        var post = encoding.GetBytes(strIpdHttpPostData);
                        wbIpdDataVmBrowser.Navigate(strIpdHttpUrl, "", post, "Content-Type: text/xml\r\n");

                        WebBrowserForIpdDataGrid.Children.Add(wbIpdDataVmBrowser);

                        // From here on, any navigation the page starts is sent to
                        // WebBrowserForIpdDataNavigating.
                        wbIpdDataVmBrowser.Navigating += WebBrowserForIpdDataNavigating;
                        InsightsRepository.Instance.IsIPDVisible = Visibility.Visible;
                    }
                    catch (WebException wex)
                    {
                        // A failed probe hides the section; the new browser was never added to the
                        // grid.
                        InsightsRepository.Instance.IsIPDVisible = Visibility.Collapsed;
                        TraceMessage.Error("InsightMainUserControl::NavigateToIpdUrl - " + wex);
                    }
                }
            }
            catch (Exception ex)
            {
                InsightsRepository.Instance.IsIPDVisible = Visibility.Collapsed;
                TraceMessage.Error("InsightMainUserControl::NavigateToIpdUrl - " + ex);
            }
        }

        /// <summary>
        /// Uses reflection to reach the WPF WebBrowser's private _axIWebBrowser2 field and sets the
        /// COM Silent property, which controls whether script error dialogs are shown. If the field
        /// does not exist or has no value yet, the method returns without doing anything.
        /// </summary>
        private void SuppressScriptErrors(WebBrowser wb, bool Hide)
        {
            FieldInfo fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fiComWebBrowser == null)
                return;
            object objComWebBrowser = fiComWebBrowser.GetValue(wb);
            if (objComWebBrowser == null)
                return;
            objComWebBrowser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, objComWebBrowser, new object[] { Hide });
        }

        /// <summary>
        /// Handles navigation started from inside the IPD page. A URI with the qbw: scheme is
        /// passed straight to ExecuteCommand. Any other URI is wrapped into a qbw:browser command
        /// that opens it in a separate full-client window. After either path, LoadIpdData runs
        /// again and rebuilds the embedded browser from the cached post data.
        /// </summary>
        private void WebBrowserForIpdDataNavigating(object sender, NavigatingCancelEventArgs e)
        {
            if (e.Uri == null)
            {
                TraceMessage.Error("InsightsMainUserControl::WebBrowserForIpdDataNavigating - Null uri");
                return;
            }
            try
            {
                // The scheme check lower-cases the text, so "QBW:" and "qbw:" are treated the
                // same.
                if (e.Uri.OriginalString.ToLower().StartsWith("qbw:"))
                {
                    InsightsRepository.Instance.ExecuteCommand(e.Uri.OriginalString, EventType.DoNotTrack);
                }
                else
                {
                    // Encoded colons are decoded before the URL is appended, so "%3A" in the
                    // original string becomes ":". Everything after "url=" is the target URI as it
                    // stands.
                    string sampleString = e.Uri.OriginalString.Replace("%3A", ":");
                    string strExec = @"qbw:browser?modal=n&HideURL=y&unique=y&BrowserSize=FullClient&Center=y&XOffset=10&YOffset=10&url=" + sampleString;
                    InsightsRepository.Instance.ExecuteCommand(strExec, EventType.DoNotTrack);
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("InsightsMainUserControl::WebBrowserForIpdDataNavigating - error in execute qb command " + ex);
            }
            // Runs even when the command failed. With post data cached, this goes straight to
            // NavigateToIpdUrl and reloads the IPD content.
            LoadIpdData();
        }

        #endregion IPD

        #region PRINT Preview

        /// <summary>
        /// Records a print-preview click and then opens the preview. A tracking failure is logged
        /// and does not stop the preview.
        /// </summary>
        private void Print_OnClick(object sender, RoutedEventArgs e)
        {
            // Track IPD events in solretec
            try
            {
                SolreTecLogger.TrackInsightsUsingIpd(new TrackingInfo() { TrackingEvent = EventType.PrintPreviewClicked });
            }
            catch (Exception ex)
            {
                TraceMessage.Error("InsightsMainUserControl::Print_OnClick Tracking Exception: " + ex);
            }
            DoPreview();
        }

        /// <summary>
        /// Records a save-as-PDF click and then exports. As with Print_OnClick, tracking errors do
        /// not block the export.
        /// </summary>
        private void PrintPDF_OnClick(object sender, RoutedEventArgs e)
        {
            // Track IPD events in solretec
            try
            {
                SolreTecLogger.TrackInsightsUsingIpd(new TrackingInfo() { TrackingEvent = EventType.SaveAsPDFClicked });
            }
            catch (Exception ex)
            {
                TraceMessage.Error("InsightsViewModel::PrintPDF_OnClick Tracking Exception: " + ex);
            }
            PrintAsPdf();
        }

        /// <summary>
        /// Turns one page visual into a page of the preview. The visual is written to an XPS file
        /// at fileName, the file is reopened read-only, and each page is laid out. A copy of the
        /// first document reference is then appended to fds, and all of fds is repaginated. Any
        /// exception is logged, and the page is then absent from the preview.
        /// </summary>
        internal void AddPageToFds(RichTextBox pageVisual, string fileName, FixedDocumentSequence fds)
        {
            try
            {
                // The file is written and closed before it is reopened for reading below; the two
                // XpsDocument instances never hold the file at the same time. If pageVisual is
                // null, nothing is written.
                using (var xpsDoc = new XpsDocument(fileName, FileAccess.ReadWrite))
                {
                    XpsDocumentWriter xw = XpsDocument.CreateXpsDocumentWriter(xpsDoc);
                    if (pageVisual != null)
                    {
                        xw.Write(pageVisual);
                    }
                    xpsDoc.Close();
                }

                using (var xpsDoc = new XpsDocument(fileName, FileAccess.Read))
                {
                    FixedDocumentSequence newFixedDocumentSequence = xpsDoc.GetFixedDocumentSequence();
                    if (newFixedDocumentSequence != null) {
                        DocumentPaginator paginator = newFixedDocumentSequence.DocumentPaginator;
                        // Page count is computed first so that every page can be fetched and laid
                        // out before the document reference is taken.
                        paginator.ComputePageCount();

                        for (int i = 0; i < paginator.PageCount; i++)
                        {
                            using (DocumentPage page = paginator.GetPage(i))
                            {
                                FixedPage fp = page.Visual as FixedPage;
                                if(fp != null)
                                    fp.UpdateLayout();
                            }
                        }
                    }

                    if (newFixedDocumentSequence != null)
                    {
                        // Only the first DocumentReference is used, so each call adds one document
                        // to fds. First throws if the sequence has none, and the catch below logs
                        // it.
                        var doc = (from DocumentReference docRef in newFixedDocumentSequence.References
                                   select docRef).First();

                        // We have to copy the reference, otherwise, we get InvalidOperationException
                        DocumentReference copyOfReference = new DocumentReference() { Source = doc.Source};
                        ((IUriContext)copyOfReference).BaseUri = ((IUriContext)doc).BaseUri;
                        // GetDocument(true) forces the fixed document to load from the source now,
                        // so the copy already holds its content when SetDocument attaches it and
                        // it is added to the preview sequence.
                        var docProgramatic = copyOfReference.GetDocument(true);
                        copyOfReference.SetDocument(docProgramatic);

                        fds.References.Add(copyOfReference);
                    }

                    // Release the control since fonts are uses as common for foreground and background elements and freezed.
                    if(newFixedDocumentSequence != null)
                    {
                        // Pages are fetched again from the paginator and released one by one after
                        // the reference has been added.
                        for (int i = 0; i < newFixedDocumentSequence.DocumentPaginator.PageCount; ++i)
                        {
                            DocumentPage page = newFixedDocumentSequence.DocumentPaginator.GetPage(i);
                            using (page)
                            {
                                FixedPage fp = page.Visual as FixedPage;
                                if (fp != null)
                                    fp.ReleaseAllTouchCaptures();
                            }
                            page.Dispose();
                        }
                    }

                    xpsDoc.Close();
                }

                // Repaginates the whole sequence after the append, so the preview's page count
                // includes the new document and its pages are laid out.
                DocumentPaginator paginator1 = fds.DocumentPaginator;
                paginator1.ComputePageCount();

                for (int i = 0; i < paginator1.PageCount; i++)
                {
                    using (DocumentPage page = paginator1.GetPage(i))
                    {
                        FixedPage fp = page.Visual as FixedPage;
                        if(fp != null)
                        fp.UpdateLayout();
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("InsightsMainUserControl::AddPageToFds - Exception in AddPageToFds: " + e);
            }

        }

        /// <summary>
        /// Shows the print preview of the insights
        /// </summary>
        public void DoPreview()
        {
            // Builds and shows a modal print preview. Repository print state is reset, and the
            // hidden FlowDocumentWindow fills its page boxes. Page 1 and every further page with
            // content are converted through AddPageToFds into the preview window's
            // FixedDocumentSequence. After the dialog closes, pages and windows are released. The
            // finally block deletes the temporary XPS files and turns animation back on, even when
            // an error occurred.
            try
            {
                // One random temp path per page box; AddPageToFds creates the XPS file at the
                // path, and only files that exist are deleted in the finally block.
                string postFixPage1 = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName();
                string postFixPage2 = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName();
                string postFixPage3 = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName();
                string postFixPage4 = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName();
                string postFixPage5 = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName();

                // These shared flags turn animation off and mark preview mode while the page
                // windows bind to the repository. The finally block always sets them back.
                InsightsRepository.Instance.DoAnimateDonot = false;
                InsightsRepository.Instance.IsPrintPreviewOn = true;

                // Store the pending indexes
                InsightsRepository.Instance.PendingCarouselIndexForPrint = new List<int>(CarouselModel.CarouselShowList);
                InsightsRepository.Instance.PrintPage2Content1Index = -1;
                InsightsRepository.Instance.PrintPage2Content2Index = -1;
                InsightsRepository.Instance.PrintPage3Content1Index = -1;
                InsightsRepository.Instance.PrintPage3Content2Index = -1;
                InsightsRepository.Instance.PrintPage4Content1Index = -1;
                InsightsRepository.Instance.PrintPage4Content2Index = -1;
                InsightsRepository.Instance.PrintPage5Content1Index = -1;
                InsightsRepository.Instance.PrintPage5Content2Index = -1;

                // The window is used only as a source of the named page boxes; it is not shown. A
                // box that is missing comes back as null.
                Window flDocumentWindow = new FlowDocumentWindow();
                flDocumentWindow.DataContext = _viewModel;
                RichTextBox contents1 = LogicalTreeHelper.FindLogicalNode(flDocumentWindow, "Page1Box") as RichTextBox;
                RichTextBox contents2 = LogicalTreeHelper.FindLogicalNode(flDocumentWindow, "Page2Box") as RichTextBox;
                RichTextBox contents3 = LogicalTreeHelper.FindLogicalNode(flDocumentWindow, "Page3Box") as RichTextBox;
                RichTextBox contents4 = LogicalTreeHelper.FindLogicalNode(flDocumentWindow, "Page4Box") as RichTextBox;
                RichTextBox contents5 = LogicalTreeHelper.FindLogicalNode(flDocumentWindow, "Page5Box") as RichTextBox;

                try
                {
                    Window previewWindow = new DocumentViewerWindow(_viewModel);
                    previewWindow.DataContext = InsightsRepository.Instance;
                    // The preview window must contain a logical node named "fds". If it is null,
                    // AddPageToFds fails, logs, and adds nothing.
                    FixedDocumentSequence fds = LogicalTreeHelper.FindLogicalNode(previewWindow, "fds") as FixedDocumentSequence;
                   
                    int pageCount = 0;
                    AddPageToFds(contents1, postFixPage1, fds);
                    pageCount++;

                    // Pages 2 to 5 are added only if their first content index was set to zero or
                    // more after the -1 reset above; a page still at -1 has no content and is
                    // skipped.
                    if (InsightsRepository.Instance.PrintPage2Content1Index >= 0)
                    {
                        AddPageToFds(contents2, postFixPage2, fds);
                        pageCount++;
                    }
                    if (InsightsRepository.Instance.PrintPage3Content1Index >= 0)
                    {
                        AddPageToFds(contents3, postFixPage3, fds);
                        pageCount++;
                    }

                    if (InsightsRepository.Instance.PrintPage4Content1Index >= 0)
                    {
                        AddPageToFds(contents4, postFixPage4, fds);
                        pageCount++;
                    }

                    if (InsightsRepository.Instance.PrintPage5Content1Index >= 0)
                    {
                        AddPageToFds(contents5, postFixPage5, fds);
                        pageCount++;
                    }

                    // pageCount counts the AddPageToFds calls. For example, with pages 2 and 3
                    // filled, the text reads "Page 1 of 3" and next-page navigation is enabled;
                    // with only page 1, CanGotoNextPage is false.
                    InsightsRepository.Instance.PageOfPageTextOnPreview = string.Format("Page 1 of {0}", pageCount.ToString(CultureInfo.InvariantCulture));
                    InsightsRepository.Instance.PageCountOnPreview = pageCount;
                    InsightsRepository.Instance.CanGotoNextPage = pageCount > 1;

                    
                    previewWindow.Focus();

                    WindowInteropHelper interopHelper = new WindowInteropHelper(previewWindow);
                    // Setting the native owner to the host's parent handle keeps the preview
                    // dialog above the host window.
                    interopHelper.Owner = InsightsRepository.Instance.QbParent;
                    
                    previewWindow.Closed += delegate (object s, EventArgs e) 
                    {
                    };

                    try
                    {
                        // ShowDialog blocks until the user closes the preview. An exception here
                        // is logged, and cleanup below still runs.
                        previewWindow.ShowDialog();                        
                    }
                    catch (Exception e)
                    {
                        TraceMessage.Error("InsightsMainUserControl::DoPreview - Exception in ShowDialog of print preview: " + e);
                    }

                    if (fds != null)
                    {
                        // Touch captures are released on every page still in the sequence before
                        // the windows are closed.
                        for (int i = 0; i < fds.DocumentPaginator.PageCount; ++i)
                        {
                            DocumentPage page = fds.DocumentPaginator.GetPage(i);
                            using (page)
                            {
                                FixedPage fp = page.Visual as FixedPage;
                                if (fp != null)
                                    fp.ReleaseAllTouchCaptures();
                            }
                            page.Dispose();
                        }
                    }
                    
                    flDocumentWindow.Close();
                    
                    previewWindow.Close();
                    flDocumentWindow = null;
                    previewWindow = null;

                    // The flags are reset here and again in finally, so they are restored on both
                    // the normal and the error path.
                    InsightsRepository.Instance.DoAnimateDonot = true;
                    InsightsRepository.Instance.IsPrintPreviewOn = false;
                   
                }

                catch (Exception e)
                {
                    TraceMessage.Error("InsightsMainUserControl::DoPreview - Exception in doPreview: " + e);
                }
                finally
                {
                    // delete temporary page files
                    if (File.Exists(postFixPage1))
                    {
                        try
                        {
                            File.Delete(postFixPage1);
                        }
                        catch (Exception ex)
                        {
                            TraceMessage.Error("InsightsMainUserControl::DoPreview - Exception in DoPreview File [" + postFixPage1 + "]deletion: " + ex);
                        }
                    }
                    if (File.Exists(postFixPage2))
                    {
                        try
                        {
                            File.Delete(postFixPage2);
                        }
                        catch (Exception ex)
                        {
                            TraceMessage.Error("InsightsMainUserControl::DoPreview - Exception in DoPreview File [" + postFixPage2 + "]deletion: " + ex);
                        }
                    }
                    if (File.Exists(postFixPage3))
                    {
                        try
                        {
                            File.Delete(postFixPage3);
                        }
                        catch (Exception ex)
                        {
                            TraceMessage.Error("InsightsMainUserControl::DoPreview - Exception in DoPreview File [" + postFixPage3 + "]deletion: " + ex);
                        }
                    }
                    if (File.Exists(postFixPage4))
                    {
                        try
                        {
                            File.Delete(postFixPage4);
                        }
                        catch (Exception ex)
                        {
                            TraceMessage.Error("InsightsMainUserControl::DoPreview - Exception in DoPreview File [" + postFixPage4 + "]deletion: " + ex);
                        }
                    }
                    if (File.Exists(postFixPage5))
                    {
                        try
                        {
                            File.Delete(postFixPage5);
                        }
                        catch (Exception ex)
                        {
                            TraceMessage.Error("InsightsMainUserControl::DoPreview - Exception in DoPreview File [" + postFixPage5 + "]deletion: " + ex);
                        }
                    }

                    // Runs even when building the preview threw, so the rest of the control does
                    // not stay in print mode.
                    InsightsRepository.Instance.DoAnimateDonot = true;
                    InsightsRepository.Instance.IsPrintPreviewOn = false;
                }
            } 
            catch (Exception e)
            {
                TraceMessage.Error("InsightsMainUserControl::DoPreview - Exception in doPreview: " + e);
            }
        }

        /// <summary>
        /// Sets three IE feature controls for the whole process (add-on management, ActiveX install
        /// restriction and navigate-URL validation) to disabled. Because the setting is
        /// process-wide, calling it again for each new browser gives the same result.
        /// </summary>
        private void AllowAddonsToRunOnWebBrowserControl()
        {
            //Control from allowing  addons to run on the control. This is needed because when control is 
            //loaded with the document. When loaded IE will try to run the on demand controls.
            //    1. Control will not allow client to ask for elevation. Client side scripts will not run.
            //    2. FURTHER, control IE will popup a dialog asking user to donwnload and install ActiveX.
            // For us none of this is expected as our document is completely known entity to us. We
            // are also removing some option from user so that they can come inside this unnecessary scenarios.
            QBProxy.CoInternetSetFeatureEnabled(QBProxy.FeatureControl.FEATURE_ADDON_MANAGEMENT, QBProxy.CoInternetSetFeatureEnabledFlags.SET_FEATURE_ON_PROCESS, false);
            QBProxy.CoInternetSetFeatureEnabled(QBProxy.FeatureControl.FEATURE_RESTRICT_ACTIVEXINSTALL, QBProxy.CoInternetSetFeatureEnabledFlags.SET_FEATURE_ON_PROCESS, false);
            QBProxy.CoInternetSetFeatureEnabled(QBProxy.FeatureControl.FEATURE_VALIDATE_NAVIGATE_URL, QBProxy.CoInternetSetFeatureEnabledFlags.SET_FEATURE_ON_PROCESS, false);

        }

        /// <summary>
        /// Exports the insights pages to a PDF chosen by the user. The same FlowDocumentWindow page
        /// boxes are laid out at a fixed page size and batch-written into a single temporary XPS
        /// file. A save dialog then asks for a destination, and QBProxy.PrintXPSToPDF converts the
        /// file. The temporary files are deleted and animation is restored in finally.
        /// </summary>
        public void PrintAsPdf()
        {
            try
            {
                string postFixPage1 = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName();
                string postFixPage2 = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName();
                string postFixPage3 = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName();
                string postFixPage4 = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName();
                string postFixPage5 = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName();
                // The ".xps" extension is added to this path only; this one file receives every
                // page of the export.
                string tempXpsPath = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName() + ".xps";

                InsightsRepository.Instance.DoAnimateDonot = false;
                InsightsRepository.Instance.IsPrintPreviewOn = true;
                // IsPdfPrintOn marks this as a PDF export in addition to preview mode; it is reset
                // only after the XPS and save steps below.
                InsightsRepository.Instance.IsPdfPrintOn = true;
                InsightsRepository.Instance.PendingCarouselIndexForPrint = new List<int>(CarouselModel.CarouselShowList);
                InsightsRepository.Instance.PrintPage2Content1Index = -1;
                InsightsRepository.Instance.PrintPage2Content2Index = -1;
                InsightsRepository.Instance.PrintPage3Content1Index = -1;
                InsightsRepository.Instance.PrintPage3Content2Index = -1;
                InsightsRepository.Instance.PrintPage4Content1Index = -1;
                InsightsRepository.Instance.PrintPage4Content2Index = -1;
                InsightsRepository.Instance.PrintPage5Content1Index = -1;
                InsightsRepository.Instance.PrintPage5Content2Index = -1;

                // Sizes are in WPF device-independent units of 1/96 inch, so 768 by 1056 is 8 by
                // 11 inches. Each page box is arranged to this size.
                Size pageSize = new Size(768, 1056);
                Rect rectPageSize = new Rect(pageSize);

                FlowDocumentWindow docWindow = new FlowDocumentWindow();
                docWindow.DataContext = _viewModel;
                // The window is arranged and laid out once, without being shown, so its page boxes
                // exist with a size before they are looked up.
                docWindow.Arrange(rectPageSize);
                docWindow.UpdateLayout();
                
                RichTextBox contents1 = LogicalTreeHelper.FindLogicalNode(docWindow, "Page1Box") as RichTextBox;
                RichTextBox contents2 = LogicalTreeHelper.FindLogicalNode(docWindow, "Page2Box") as RichTextBox;
                RichTextBox contents3 = LogicalTreeHelper.FindLogicalNode(docWindow, "Page3Box") as RichTextBox;
                RichTextBox contents4 = LogicalTreeHelper.FindLogicalNode(docWindow, "Page4Box") as RichTextBox;
                RichTextBox contents5 = LogicalTreeHelper.FindLogicalNode(docWindow, "Page5Box") as RichTextBox;
                

                try
                {
                    using (XpsDocument xpsd = new XpsDocument(tempXpsPath, FileAccess.ReadWrite))
                    {
                        // A visuals collator writes each Write call as a separate page of the same
                        // document, between BeginBatchWrite and EndBatchWrite.
                        VisualsToXpsDocument vtx = (VisualsToXpsDocument)XpsDocument.CreateXpsDocumentWriter(xpsd).CreateVisualsCollator();
                        vtx.BeginBatchWrite();

                        // Each box is arranged and laid out just before it is written, so it
                        // renders at the page size and not at its size in the window.
                        contents1.Arrange(rectPageSize);
                        contents1.UpdateLayout();
                        vtx.Write(contents1);


                        // As in DoPreview, a page is written only when its first content index is
                        // zero or more; page 1 is always written.
                        if (InsightsRepository.Instance.PrintPage2Content1Index >= 0)
                        {
                            contents2.Arrange(rectPageSize);
                            contents2.UpdateLayout();
                            vtx.Write(contents2);
                        }
                        if (InsightsRepository.Instance.PrintPage3Content1Index >= 0)
                        {
                            contents3.Arrange(rectPageSize);
                            contents3.UpdateLayout();
                            vtx.Write(contents3);
                        }

                        if (InsightsRepository.Instance.PrintPage4Content1Index >= 0)
                        {
                            contents4.Arrange(rectPageSize);
                            contents4.UpdateLayout();
                            vtx.Write(contents4);
                        }

                        if (InsightsRepository.Instance.PrintPage5Content1Index >= 0)
                        {
                            contents5.Arrange(rectPageSize);
                            contents5.UpdateLayout();
                            vtx.Write(contents5);
                        }

                        // The batch is ended and the package closed before the save dialog, so the
                        // XPS file is complete when the converter reads it.
                        vtx.EndBatchWrite();
                        xpsd.Close();

                        try
                        {

                            // Today must be in "yyyy/MM/dd" form; any other text makes ParseExact
                            // throw, and the catch below logs it without showing the save dialog.
                            DateTime today = DateTime.ParseExact(InsightsRepository.Instance.Today, "yyyy/MM/dd", CultureInfo.InvariantCulture);
                            string defaultPdfFileName = InsightsRepository.Instance.CompanyLogoAndNameModel.CompanyName;

                            // Each run of characters other than ASCII letters and digits becomes
                            // one dash, and leading dashes are then trimmed; "A & B" becomes
                            // "A-B". The suffix adds "_Insights_" and the date as two-digit day,
                            // abbreviated month name in the current culture, and four-digit year.
                            defaultPdfFileName = Regex.Replace(defaultPdfFileName, "[^0-9a-zA-Z]+", "-");
                            defaultPdfFileName = defaultPdfFileName.TrimStart('-');
                            defaultPdfFileName += "_Insights_" + today.ToString("ddMMMyyyy");

                            SaveFileDialog destinationFilenameDialog = new SaveFileDialog();
                            destinationFilenameDialog.FileName = defaultPdfFileName;
                            destinationFilenameDialog.DefaultExt = ".pdf";
                            destinationFilenameDialog.Filter = "PDF File Format|*.pdf";
                            destinationFilenameDialog.Title = "Save Insights as PDF";
                            // The dialog starts in the user's Documents folder and filters to .pdf
                            // files.
                            destinationFilenameDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                            bool? result = destinationFilenameDialog.ShowDialog();
                            // ShowDialog returns false or null when the user cancels; in that case
                            // no PDF is produced, and the temporary XPS is still deleted in
                            // finally.
                            if (result == true)
                            {
                               QBProxy.PrintXPSToPDF(tempXpsPath, destinationFilenameDialog.FileName);

                            }
                        }
                        catch (Exception e)
                        {
                            TraceMessage.Error("InsightsMainUserControl::DoPreview - Exception in ShowDialog of print preview: " + e);
                        }

                    }

                    // Reached after the XPS and save steps, including when the save step's own
                    // catch swallowed an error.
                    InsightsRepository.Instance.IsPdfPrintOn = false;
                    InsightsRepository.Instance.DoAnimateDonot = true;
                    InsightsRepository.Instance.IsPrintPreviewOn = false;
                }

                catch (Exception e)
                {
                    TraceMessage.Error("InsightsMainUserControl::PrintAsPdf - Exception in PrintAsPdf: " + e);
                }
                finally
                {
                    // Delete temporary files.
                    if (File.Exists(tempXpsPath))
                    {
                        try
                        {
                            File.Delete(tempXpsPath);
                        }
                        catch (Exception ex)
                        {
                            TraceMessage.Error("InsightsMainUserControl::PrintAsPdf - Exception in PrintAsPdf File [" + tempXpsPath + "]deletion: " + ex);
                        }
                    }
                    if (File.Exists(postFixPage1))
                    {
                        try
                        {
                            File.Delete(postFixPage1);
                        }
                        catch (Exception ex)
                        {
                            TraceMessage.Error("InsightsMainUserControl::PrintAsPdf - Exception in PrintAsPdf File [" + postFixPage1 + "]deletion: " + ex);
                        }
                    }
                    if (File.Exists(postFixPage2))
                    {
                        try
                        {
                            File.Delete(postFixPage2);
                        }
                        catch (Exception ex)
                        {
                            TraceMessage.Error("InsightsMainUserControl::PrintAsPdf - Exception in PrintAsPdf File [" + postFixPage2 + "]deletion: " + ex);
                        }
                    }
                    if (File.Exists(postFixPage3))
                    {
                        try
                        {
                            File.Delete(postFixPage3);
                        }
                        catch (Exception ex)
                        {
                            TraceMessage.Error("InsightsMainUserControl::PrintAsPdf - Exception in PrintAsPdf File [" + postFixPage3 + "]deletion: " + ex);
                        }
                    }
                    if (File.Exists(postFixPage4))
                    {
                        try
                        {
                            File.Delete(postFixPage4);
                        }
                        catch (Exception ex)
                        {
                            TraceMessage.Error("InsightsMainUserControl::PrintAsPdf - Exception in PrintAsPdf File [" + postFixPage4 + "]deletion: " + ex);
                        }
                    }
                    if (File.Exists(postFixPage5))
                    {
                        try
                        {
                            File.Delete(postFixPage5);
                        }
                        catch (Exception ex)
                        {
                            TraceMessage.Error("InsightsMainUserControl::PrintAsPdf - Exception in PrintAsPdf File [" + postFixPage5 + "]deletion: " + ex);
                        }
                    }
                    
                    
                    // As in DoPreview, animation and preview mode are restored whether or not the
                    // export succeeded.
                    InsightsRepository.Instance.DoAnimateDonot = true;
                    InsightsRepository.Instance.IsPrintPreviewOn = false;
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("InsightsMainUserControl::DoPreview - Exception in doPreview: " + e);
            }
        }
        #endregion PRINT

        #region CUSTOMIZE        
        /// <summary>
        /// Opens the customize popup and moves focus to its Cancel button. The -195 offset shifts
        /// the popup 195 units left of its placement target.
        /// </summary>
        private void CustomiseButtonClicked(object sender, RoutedEventArgs e)
        {
            CustomizePrefPopup.IsOpen = true;
            btnCancel.Focus();
            CustomizePrefPopup.HorizontalOffset = -195;
        }

        /// <summary>
        /// Closing through IsOpen raises the popup's Closed event, so this path also goes through
        /// CustomizePrefPopup_Closed.
        /// </summary>
        private void ClosePopupPanel(object sender, RoutedEventArgs e)
        {
            CustomizePrefPopup.IsOpen = false;
        }

        /// <summary>
        /// Same effect as ClosePopupPanel: the popup closes, and the cancel command runs from the
        /// Closed handler.
        /// </summary>
        private void CancelPopupPanel(object sender, RoutedEventArgs e)
        {
            CustomizePrefPopup.IsOpen = false;
        }

        /// <summary>
        /// Every close of the popup runs the view model's cancel command when it can execute. A
        /// null DataContext skips the command, and a DataContext that is not an InsightsViewModel
        /// makes the cast throw.
        /// </summary>
        private void CustomizePrefPopup_Closed(object sender, EventArgs e)
        {
            InsightsViewModel model = (InsightsViewModel)DataContext;
            if (model != null && model.CustomizeCancelCommand.CanExecute(null))
            {
                model.CustomizeCancelCommand.Execute(null);
            }
        }
        #endregion

        private void MainGrid_OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Each time the pointer enters the main grid, the repository refreshes widgets it
            // holds as dirty.
            InsightsRepository.Instance.RefreshDirtyWidgets();
        }

        /// <summary>
        /// Following method returns a Rectangle 
        /// --- if the specified FTUId need to show on one of the Carousel Panel,
        /// --- OR show on a Modal Dialog
        /// </summary>
        /// <param name="ftuId">0: ConsolidatedTotalsPanel
        ///                     1: TopExpensesPanel
        ///                     2: TopSalesPanel
        ///                     3: Customize Dialog
        /// </param>
        /// <returns></returns>
        public Rect GetFtuRect(long ftuId)
        {
            // Default Rect with zero position and size. Ids other than CustomizeDialog return it
            // unchanged.
            Rect rectFTU = new Rect();
            try
            {
                // The three panel ids and unknown ids produce no rectangle; only the customize
                // dialog id computes one from the carousel.
                switch (ftuId)
                {
                    case (long)FtuIdEnum.ConsolidatedTotalsPanel:
                    case (long)FtuIdEnum.TopExpensesPanel:
                    case (long)FtuIdEnum.TopSalesPanel:
                        break;
                    case (long)FtuIdEnum.CustomizeDialog:
                        // The carousel's bounds in screen coordinates are pushed down by a third
                        // of its height; for a 300-unit-high carousel, Y increases by 100.
                        rectFTU = VisualTreeHelperEx.GetControlRectInScreenCoordinates(InsightsCarousel, InsightsCarousel.ActualWidth, InsightsCarousel.ActualHeight);
                        rectFTU.Y += InsightsCarousel.ActualHeight/3;
                        rectFTU.X = rectFTU.X;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("InsightsMainUserControl::GetFtuRect - Exception in GetFTURect: "+ e);
            }
            // A customize rect that is still all zeros (for example, because the lookup threw and
            // left the default) falls back to a 100 by 100 box on the primary screen.
            if (ftuId == (long)FtuIdEnum.CustomizeDialog)
            {
                // if(rect is empty)
                if ((Math.Abs(rectFTU.X) < 0.0001)
                    && (Math.Abs(rectFTU.Y) < 0.0001)
                    && (Math.Abs(rectFTU.Height) < 0.0001)
                    && (Math.Abs(rectFTU.Width) < 0.0001))
                {
                    try
                    {
                        // The fallback uses integer division on the working area. For a 1920 by
                        // 1040 area, X is 960 and Y is 346.
                        System.Drawing.Rectangle screenSize = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
                        rectFTU.Y = screenSize.Height/3;
                        rectFTU.X = screenSize.Width/2;
                        rectFTU.Height = 100;
                        rectFTU.Width = 100;
                    }
                    catch (Exception e)
                    {
                        TraceMessage.Error("InsightsMainUserControl::GetFtuRect - Exception in GetFTURect: " + e);
                    }
                    
                }
            }
            return rectFTU;
        }

        /// <summary>
        /// Handles key-up in the tunneling phase, so left and right arrows move the carousel even
        /// when a child control has focus. Marking the event handled stops child controls from also
        /// acting on those keys.
        /// </summary>
        private void MainUserControl_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Left)
            {
                InsightsCarousel.MoveToPrevCarouselControl();
                e.Handled = true;
            }

            if (e.Key == Key.Right)
            {
                InsightsCarousel.MoveToNextCarouselControl();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Return on the print button opens the preview directly. Unlike Print_OnClick, it records
        /// no print-preview tracking event.
        /// </summary>
        private void PrintButton_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                DoPreview();
            }
        }
       
       
    }
}
