/*
 * Drives the wizard's page flow: the constructor subscribes to the controller's screen-change and
 * bring-to-front events, and SetScreen turns each screen change into a new page on the main
 * window's frame. Input and progress pages are navigated to at once. Result pages are built,
 * filled with network findings from ParseNetworkResultForDisplay, and parked in pageToShow.
 * StratAsyncThread then runs the controller's DoClose off the UI thread under a wait cursor, and
 * Callback navigates to the parked page once DoClose finishes. The list m_NetworkResultDispParams
 * is cleared and refilled on each parse, so it holds only the latest findings.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Documents;
using System.Windows.Input;
using DBRepairCore;
using NetworkRepairCore;
using Utilities;

namespace QBFD
{
    /// <summary>
    /// control class for the wizard
    /// </summary>
    class ShowWizard
    {
        //display output
        private List<string> m_NetworkResultDispParams;
        /// <summary>
        /// Maps the three Windows firewall states that count as problems to their localized
        /// messages; filled by InitWindowsFirewallMessages and read by GetWindowsFirewallMessage.
        /// </summary>
        private Dictionary<FirewallStatus, string> m_firewallMessages;
        public WizardData wizdata;
        /// <summary>
        /// Static so that Callback can end the call StratAsyncThread began; it holds the most
        /// recently started DoClose call.
        /// </summary>
        public static updateTrackingTable delegateUpdateTracking;
        /// <summary>
        /// Result page built by SetScreen and held back until DoClose completes, when
        /// ShowResultScreen navigates to it; null until a result screen is requested.
        /// </summary>
        private Page pageToShow = null;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="data"></param>
        public ShowWizard(ref WizardData data)
        {
            wizdata = data;
            // Once subscribed, every ScreenChangeEvent the controller raises is routed to
            // SetScreen.
            data.m_controller.ScreenChangeEvent += new ScreenChangeEventHandler(m_controller_ScreenChangeEvent);
            wizdata.m_controller.BringAppFrontEvent += new BringApplicationToFrontEventHandler(m_controller_BringAppFrontEvent);
            //display params
            m_NetworkResultDispParams = new List<string>();
            // Runs after wizdata is assigned because the messages are read from the controller's
            // resources.
            InitWindowsFirewallMessages();
        }

        void m_controller_BringAppFrontEvent()
        {
            // Sets TopMost on wizdata.frm1 to bring it to the front; nothing here clears it again.
            wizdata.frm1.TopMost = true;
        }

        void InitWindowsFirewallMessages()
        {
            // If an exception occurs, the dictionary may hold only the entries added before it;
            // GetWindowsFirewallMessage falls back to FIREWALL_CHECK_FAILED for any missing key.
            try
            {
                m_firewallMessages = new Dictionary<FirewallStatus, string>();
                m_firewallMessages.Add(FirewallStatus.FIREWALL_BLOCKING_QB, wizdata.m_controller.Res.GetString("FIREWALL_BLOCKING_QB"));
                m_firewallMessages.Add(FirewallStatus.NETWORK_CONNECTION_NOT_SHARED, wizdata.m_controller.Res.GetString("FIREWALL_CONNECTION_NOT_SHARED"));
                m_firewallMessages.Add(FirewallStatus.NO_CHECK, wizdata.m_controller.Res.GetString("FIREWALL_STATUS_CHECK_FAILED"));
            }
            catch (Exception e)
            {
                Logger.WriteToLog("FDTScreen InitWindowsFirewallMessages Exception: " + e.Message);
            }
        }

        void m_controller_ScreenChangeEvent(object o, ScreenChangeEventArgs e)
        {
            SetScreen(e.NextScreen);
        }
             
        /// <summary>
        /// Appends one finding to a WrapPanel as a 16x16 alert icon from the assembly's embedded
        /// resources followed by maroon text, then adds a 5-pixel-high empty Label as a spacer
        /// before the next finding. uiElement must be a WrapPanel: the as cast yields null for
        /// anything else, and the Add call then throws.
        /// </summary>
        void AddResult(string Text, UIElement uiElement)
        {
            //stack panel to arrange image + text
            StackPanel imagetext = new StackPanel();
            imagetext.Orientation = Orientation.Horizontal;

            //placeholder for image
            Image img = new Image();
            System.Reflection.Assembly myAssembly = Assembly.GetExecutingAssembly();

            Stream myStream = myAssembly.GetManifestResourceStream("QBFD.Resources.alertImg.gif"); 

            System.Windows.Media.Imaging.BitmapImage src = new System.Windows.Media.Imaging.BitmapImage();

            // BeginInit and EndInit bracket the StreamSource assignment, so the bitmap is loaded
            // from the resource stream when EndInit runs.
            src.BeginInit();
            src.StreamSource = myStream;
            src.EndInit();
            img.Source = src;
            img.Height = 16;
            img.Width = 16;


            imagetext.Children.Add(img);

            //add text
            TextBlock label = new TextBlock();
            label.Foreground = Brushes.Maroon;
            label.Text = " " + Text;

            WrapPanel n = uiElement as WrapPanel;

            imagetext.Children.Add(label);

            n.Children.Add(imagetext);

            Label label2 =  new Label();
            label2.Height = 5;
            n.Children.Add(label2);
        }

        /// <summary>
        /// Replaces the TextBox's text with Text in green; uiElement must be a TextBox, since the
        /// as cast gives null otherwise.
        /// </summary>
        public void AddFirewallStatusText(string Text, UIElement uiElement)
        {
            TextBox txtResult = uiElement as TextBox;

            txtResult.Foreground = Brushes.Green;
            txtResult.Text = Text;
        }

        /// <summary>
        /// Completion callback for the DoClose call, invoked on a thread-pool thread rather than
        /// the UI thread. EndInvoke completes the call and rethrows any exception DoClose raised.
        /// The cursor reset and navigation are marshalled to the frame's dispatcher because WPF
        /// objects may only be touched on the thread that owns them.
        /// </summary>
        public void Callback(IAsyncResult t)
        {
            delegateUpdateTracking.EndInvoke(t);
            wizdata.mainWnd.FrameObj.Dispatcher.Invoke(new Action(() =>
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                ShowResultScreen(wizdata);
            }));
        }

        void ShowResultScreen(WizardData wizdata)
        {
            wizdata.mainWnd.FrameObj.Navigate(pageToShow);
        }

        /// <summary>
        /// Sets the wait cursor and starts DoClose through the delegate's BeginInvoke, so the UI
        /// thread returns at once; the cursor stays Wait until Callback resets it. Every result
        /// case calls this last, after assigning pageToShow, because Callback navigates to whatever
        /// pageToShow holds at that moment.
        /// </summary>
        void StratAsyncThread()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            delegateUpdateTracking = new updateTrackingTable(wizdata.m_controller.DoClose);

            delegateUpdateTracking.BeginInvoke(Callback, null);
        }

        /// <summary>
        /// event handler for screen change
        /// </summary>
        /// <param name="nextScreen"></param>
        private void SetScreen(Screen nextScreen)
        {
            // Maps each Screen value to a page. Cases that call StratAsyncThread store their page
            // in pageToShow and leave navigation to Callback; the other cases navigate
            // immediately. Values with no case only update PreviousScreen and CurrentScreen below.
            switch (nextScreen)
            {
                // None ends the application; the screen bookkeeping after the switch still runs
                // for it.
                case Screen.None:
                    Application.Current.Shutdown();
                    break;
                case Screen.SharingFolders:
                {
                    SharingFolderView resultpage = new SharingFolderView(ref wizdata);
                    resultpage.NavObj = wizdata.mainWnd;
                    wizdata.mainWnd.FrameObj.Navigate(resultpage);
                }
                    break;
                case Screen.NDTOnlyResult:
                    {
                        // Report page for the network-check-only path: findings go through the
                        // page's own AddResult rather than this class's WrapPanel helper.
                        NetworkOnlyResultView ndtPage = new NetworkOnlyResultView(ref wizdata);
                        ndtPage.NavObj = wizdata.mainWnd;

                        // Parsing refills the shared result list from the current network status.
                        ParseNetworkResultForDisplay();
                        pageToShow = ndtPage;

                        FlowDocument mcFlowDoc = new FlowDocument();

                        Paragraph paragraph = new Paragraph();
                        paragraph.Inlines.Add(new Bold(new Run(wizdata.m_controller.Res.GetString("NETWORK_REPAIR1"))));

                        paragraph.Inlines.Add(new Run(wizdata.m_controller.Res.GetString("NETWORK_REPAIR2")));
                        mcFlowDoc.Blocks.Add(paragraph);

                        ndtPage.onlyNwRichTextBox.Document = mcFlowDoc;

                        foreach (string ndtResItem in m_NetworkResultDispParams)// add the ndt results to the mainpanel appropriately
                        {
                            ndtPage.AddResult(ndtResItem);
                        }

                        if (wizdata.m_controller.NetworkCheckStatus.FirewallExceptionStatus != null)
                        {
                            AddFirewallStatusText(wizdata.m_controller.NetworkCheckStatus.FirewallExceptionStatus, ndtPage.FirewallExpDefinedMsgTxt);
                        }
                        //add the ndt results summary
                        if (m_NetworkResultDispParams.Count > 0)
                        {
                            ndtPage.networkhelplink.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            // Reached when no finding was collected, which also happens when
                            // ParseNetworkResultForDisplay skipped every check because
                            // NetworkCheckStatus was null or ShowNDTResult was false.
                            ndtPage.textBlock1.Text = wizdata.m_controller.Res.GetString("NETWORK_CHECK_SUCCESS");
                        }

                        // Navigation to ndtPage happens in Callback once DoClose has finished.
                        StratAsyncThread();
                    }
                    break;
                case Screen.CustomerInformation:
                    {
                        CustomerInfo custInfoPage = new CustomerInfo(ref wizdata);
                        custInfoPage.NavObj = wizdata.mainWnd;
                        wizdata.mainWnd.FrameObj.Navigate(custInfoPage);
                    }
                    break;
                case Screen.Upload:
                case Screen.ResumeUpload:
                case Screen.UploadCompleted:
                    {
                        // The three upload screens share one page and differ only in button state:
                        // ResumeUpload and UploadCompleted show Close, Upload shows Cancel, and
                        // only ResumeUpload reveals ResumeBtn.
                        UploadFile uploadPage = new UploadFile(ref wizdata);
                        uploadPage.NavObj = wizdata.mainWnd;
                        wizdata.mainWnd.FrameObj.Navigate(uploadPage);

                        if (nextScreen == Screen.ResumeUpload || nextScreen == Screen.UploadCompleted)
                        {
                            uploadPage.CancelBtn.Content = "Close";
                        }
                        if (nextScreen == Screen.Upload)
                        {
                            uploadPage.CancelBtn.Content = "Cancel";
                        }
                        if (nextScreen == Screen.ResumeUpload)
                        {
                            uploadPage.ResumeBtn.Visibility = Visibility.Visible;
                        }
                    }
                    break;
                case Screen.Login:
                case Screen.LoginWithMessage:
                    {
                        LoginView loginViewPage = new LoginView(ref wizdata);
                        loginViewPage.NavObj = wizdata.mainWnd;
                        wizdata.mainWnd.FrameObj.Navigate(loginViewPage);
                        // Only LoginWithMessage reveals the login error element on an otherwise
                        // identical page.
                        if (nextScreen == Screen.LoginWithMessage)
                        {
                            loginViewPage.LoginErr.Visibility = Visibility.Visible;
                        }
                    }
                    break;
                case Screen.MissingListFixFailRebuildErr:
                case Screen.MissingListFixFailRebuildErrUpload:
                    {
                        FileDiagnosisResultView missingListRebuildErrView = new FileDiagnosisResultView(ref wizdata);
                        missingListRebuildErrView.NavObj = wizdata.mainWnd;
                        pageToShow = missingListRebuildErrView;

                        // The message comes from the controller's DiagResMissingNames rather than
                        // from the resource table.
                        missingListRebuildErrView.textBlock1.Text = wizdata.m_controller.DiagResMissingNames;

                        // The Upload variant differs only by showing the upload link.
                        if (nextScreen == Screen.MissingListFixFailRebuildErrUpload)
                        {
                            missingListRebuildErrView.UploadLinkLabel.Visibility = Visibility.Visible;
                        }

                        AddNetworkResults(ref missingListRebuildErrView);
                        StratAsyncThread();
                    }
                    break;
                case Screen.NoProblem:
                    {
                        FileDiagnosisResultView noProblemView = new FileDiagnosisResultView(ref wizdata);
                        noProblemView.textBlock1.Text = wizdata.m_controller.Res.GetString("NOPROBLEM");

                        noProblemView.textBlock1.Visibility = Visibility.Visible;

                        FlowDocument mcFlowDoc = new FlowDocument();

                        Paragraph paragraph = new Paragraph();
                        paragraph.Inlines.Add(new Bold(new Run(wizdata.m_controller.Res.GetString("RESTORE_BACKUP"))));

                        paragraph.Inlines.Add(new Run(wizdata.m_controller.Res.GetString("AFTER_BACKUP")));
                        mcFlowDoc.Blocks.Add(paragraph);

                        noProblemView.richtextbox1.Document = mcFlowDoc;
                        
                        noProblemView.richtextbox1.Visibility = Visibility.Visible;

                        noProblemView.NavObj = wizdata.mainWnd;
                        pageToShow = noProblemView;

                        noProblemView.NoteLbl.Visibility = Visibility.Visible;

                        AddNetworkResults(ref noProblemView);

                        StratAsyncThread();
                    }
                    break;
                case Screen.FixFailed:
                    {
                        FileDiagnosisResultView fixFailedView = new FileDiagnosisResultView(ref wizdata);
                        fixFailedView.textBlock1.Text = wizdata.m_controller.Res.GetString("FIXFAILED");

                        fixFailedView.textBlock1.Visibility = Visibility.Visible;

                        fixFailedView.needHelpLbl.Content = wizdata.m_controller.Res.GetString("NEED_HELP");

                        fixFailedView.NavObj = wizdata.mainWnd;
                        pageToShow = fixFailedView;

                        AddNetworkResults(ref fixFailedView);

                        StratAsyncThread();
                    }
                    break;
                case Screen.FixFailedWithADR:
                    {
                        FileDiagnosisResultView fixFailedWithADRView = new FileDiagnosisResultView(ref wizdata);
                        fixFailedWithADRView.textBlock1.Text = wizdata.m_controller.Res.GetString("FIXFAILEDADR");
                        fixFailedWithADRView.needHelpLbl.Content = wizdata.m_controller.Res.GetString("BACKUP_NOHELP");

                        fixFailedWithADRView.NavObj = wizdata.mainWnd;
                        pageToShow = fixFailedWithADRView;

                        fixFailedWithADRView.UseADRBtn.Visibility = Visibility.Visible;
                        fixFailedWithADRView.AdrLabel.Visibility = Visibility.Visible;
                        fixFailedWithADRView.NoteLbl.Visibility = Visibility.Visible;

                        fixFailedWithADRView.NoteLbl.Visibility = Visibility.Visible;
                        
                        AddNetworkResults(ref fixFailedWithADRView);

                        StratAsyncThread();
                    }
                    break;

                // Builds the same page as FixFailedWithADR, plus the upload link and the send-file
                // label.
                case Screen.FixFailedWithADRAndUpload:
                    {
                        FileDiagnosisResultView fixFailedWithADRView = new FileDiagnosisResultView(ref wizdata);
                        fixFailedWithADRView.textBlock1.Text = wizdata.m_controller.Res.GetString("FIXFAILEDADR");
                        fixFailedWithADRView.needHelpLbl.Content = wizdata.m_controller.Res.GetString("BACKUP_NOHELP");

                        fixFailedWithADRView.NavObj = wizdata.mainWnd;
                        pageToShow = fixFailedWithADRView;

                        fixFailedWithADRView.UseADRBtn.Visibility = Visibility.Visible;
                        fixFailedWithADRView.AdrLabel.Visibility = Visibility.Visible;

                        
                        fixFailedWithADRView.UploadLinkLabel.Visibility = Visibility.Visible;
                        fixFailedWithADRView.sendfilelbl.Visibility = Visibility.Visible;

                        fixFailedWithADRView.NoteLbl.Visibility = Visibility.Visible;

                        fixFailedWithADRView.NoteLbl.Visibility = Visibility.Visible;

                        AddNetworkResults(ref fixFailedWithADRView);

                        StratAsyncThread();
                    }
                    break;
                case Screen.ProblemFixed:
                    {
                        FileDiagnosisResultView fixedView = new FileDiagnosisResultView(ref wizdata);
                        fixedView.RepairTitle.Visibility = Visibility.Visible;

                        Style silverButtonStyle = Application.Current.Resources.FindName("SilverButton") as Style;
                        fixedView.CloseButton.Style = silverButtonStyle;
                        fixedView.OpenNewFileBtn.Focus();

                        FlowDocument mcFlowDoc = new FlowDocument();
                        Paragraph paragraph = new Paragraph();

                        paragraph.Inlines.Add(new Run(wizdata.m_controller.Res.GetString("FILEFIXED1")));
                        paragraph.Inlines.Add(Environment.NewLine);
                        paragraph.Inlines.Add(new Run(wizdata.m_controller.Res.GetString("FILEFIXED2")));
                        paragraph.Inlines.Add(new Bold(new Run(wizdata.m_controller.Res.GetString("FILEFIXED3"))));
                        paragraph.Inlines.Add(new Run(wizdata.m_controller.Res.GetString("FILEFIXED4")));
                        mcFlowDoc.Blocks.Add(paragraph);

                        fixedView.richtextbox1.Document = mcFlowDoc;
                        fixedView.richtextbox1.Visibility = Visibility.Visible;

                        // Hidden, unlike Collapsed, keeps textBlock1's layout space while the rich
                        // text box carries the message.
                        fixedView.textBlock1.Visibility = Visibility.Hidden;
                        fixedView.OpenNewFileBtn.Visibility = Visibility.Visible;
                        fixedView.NavObj = wizdata.mainWnd;
                        pageToShow = fixedView;

                        AddNetworkResults(ref fixedView);

                        StratAsyncThread();
                        
                    }
                    break;
                case Screen.FileSelect:
                    {
                        FileDrFirstScreen fileselectPage = new FileDrFirstScreen(ref wizdata);
                        wizdata.mainWnd.FrameObj.Navigate(fileselectPage);

                        if (nextScreen == Screen.FileSelectWithMessage)
                        {
                            fileselectPage.FileSelErr.Visibility = Visibility.Visible;
                        }
                    }
                    break;
                case Screen.DiagnoseRepair:
                    {
                        // Screens that collect input or show progress are navigated to at once,
                        // with no DoClose call.
                        ProgressView progressPage = new ProgressView(ref wizdata);
                        progressPage.NavObj = wizdata.mainWnd;
                        wizdata.mainWnd.FrameObj.Navigate(progressPage);
                    }
                    break;
                case Screen.QueryUserToShowNetworkResults:
                    {
                        QueryNetworkAccessView queryUserForNetworkCheck = new QueryNetworkAccessView(ref wizdata);
                        queryUserForNetworkCheck.NavObj = wizdata.mainWnd;
                        wizdata.mainWnd.FrameObj.Navigate(queryUserForNetworkCheck);
                    }
                    break;
                case Screen.MissingListFixFailDataSyncErr:
                    {
                        FileDiagnosisResultView missingListFixFailDataSyncErr = new FileDiagnosisResultView(ref wizdata);
                        missingListFixFailDataSyncErr.NavObj = wizdata.mainWnd;
                        pageToShow = missingListFixFailDataSyncErr;

                        // These texts are literal strings rather than resource lookups, so they do
                        // not change with the resource table.
                        missingListFixFailDataSyncErr.textBlock1.Text = "Sorry we can't repair your company file as it is setup for DataSync";


                        missingListFixFailDataSyncErr.textBlock2.Visibility = Visibility.Visible;
                        missingListFixFailDataSyncErr.textBlock2.Text = "Disable DataSync and re-run the application. You can get details on disabling DataSync";

                        missingListFixFailDataSyncErr.supportHere.Visibility = Visibility.Visible;

                        missingListFixFailDataSyncErr.textBlock3.Visibility = Visibility.Visible;
                        missingListFixFailDataSyncErr.textBlock3.Text = "Note: You can setup DataSync again once the problem in your company file is fixed";

                        AddNetworkResults(ref missingListFixFailDataSyncErr);
                        StratAsyncThread();

                    }
                    break;         

            }

            // Runs after every switch outcome, including None and unmatched values, so
            // PreviousScreen takes the value CurrentScreen had before this change.
            wizdata.m_controller.PreviousScreen = wizdata.m_controller.CurrentScreen;
            wizdata.m_controller.CurrentScreen = nextScreen;
        }

        /// <summary>
        /// Adds network findings to a diagnosis result page. Nothing happens unless the
        /// controller's RunNDT is set. When it is set, the header paragraph is written, but
        /// findings, firewall text and the success or support elements appear only when
        /// QueryNetworkAccessView's Next button set WantToDoNetworkCheck. Example: RunNDT true and
        /// WantToDoNetworkCheck false assigns only the header document.
        /// </summary>
        private void AddNetworkResults(ref FileDiagnosisResultView fdv)
        {
            if (wizdata.m_controller.RunNDT)
            {
                FlowDocument mcFlowDoc = new FlowDocument();

                Paragraph paragraph = new Paragraph();
                paragraph.Inlines.Add(new Bold(new Run(wizdata.m_controller.Res.GetString("NETWORK_REPAIR1"))));

                paragraph.Inlines.Add(new Run(wizdata.m_controller.Res.GetString("NETWORK_REPAIR2")));
                mcFlowDoc.Blocks.Add(paragraph);

                fdv.richnetworkresultstxtbox.Document = mcFlowDoc;

                // Refills m_NetworkResultDispParams from the current network status.
                ParseNetworkResultForDisplay();

                if (wizdata.WantToDoNetworkCheck)
                {
                    foreach (string ndtResItem in m_NetworkResultDispParams)// add the ndt results to the mainpanel appropriately
                    {
                        // Each finding goes into NetworkResultsTxtBlk, which must be a WrapPanel
                        // for AddResult.
                        AddResult(ndtResItem, fdv.NetworkResultsTxtBlk);
                    }

                    if (wizdata.m_controller.NetworkCheckStatus.FirewallExceptionStatus != null)
                    {
                        AddFirewallStatusText(wizdata.m_controller.NetworkCheckStatus.FirewallExceptionStatus, fdv.FirewallExpDefinedMsgTxt);
                    }
                    //add the ndt results summary
                    if (m_NetworkResultDispParams.Count > 0)
                    {
                        fdv.NetworkrResultsSupportLink.Visibility = Visibility.Visible;
                        fdv.richnetworkresultstxtbox.Visibility = Visibility.Visible;

                    }
                    else
                    {
                        // An empty list shows the NETWORK_CHECK_SUCCESS text in place of the
                        // support link and rich text.
                        fdv.networkresultstxtblk.Text = wizdata.m_controller.Res.GetString("NETWORK_CHECK_SUCCESS");
                        fdv.networkresultstxtblk.Visibility = Visibility.Visible;
                    }

                    // The findings panel is shown in both outcomes.
                    fdv.NetworkResultsTxtBlk.Visibility = Visibility.Visible; 
                

                }
            }

            
        }

        /// <summary>
        /// Rebuilds m_NetworkResultDispParams from the controller's NetworkCheckStatus in a fixed
        /// order: hosting, folder and sharing checks, connectivity, the two server services, the
        /// Windows firewall, third-party firewalls, port statuses, and last the blocking-port info.
        /// Server-only problems are listed only when ServerMode is set. Example: a file on host
        /// SRV1 with HostingMode false, ServerMode true, DBServiceReachable false and all else
        /// passing gives HOSTING_MODE_OFF's text, then DBMANAGER_NOT_RUNNING's text followed by "
        /// on 'SRV1'.".
        /// </summary>
        private void ParseNetworkResultForDisplay()
        {
            // Clearing first means a caller never sees findings left over from an earlier parse.
            m_NetworkResultDispParams.Clear();
            string machineHostName = "";
            string machineHost2Name = "";
            // The two suffixes differ only by the leading space: machineHostName follows the
            // service messages and machineHost2Name follows FOLDER_NOT_WRITABLE. For a remote file
            // whose host name is empty, both stay empty.
            if (!wizdata.m_controller.IsFileLocal())
            {
                if (wizdata.m_controller.MachineHostName().Length > 0)
                {
                    machineHostName = " on '" + wizdata.m_controller.MachineHostName() + "'.";
                    machineHost2Name = "on '" + wizdata.m_controller.MachineHostName() + "'.";
                }
            }
            else
            {
                machineHostName = " on this computer.";
                machineHost2Name = "on this computer.";
            }

            // With no status object, or with ShowNDTResult false, the list stays empty, and
            // callers show that as NETWORK_CHECK_SUCCESS.
            if (wizdata.m_controller.NetworkCheckStatus != null && wizdata.m_controller.ShowNDTResult)
            {
                
                    // These three checks are skipped as a group when RemoteHostingServer is set;
                    // connectivity and the later checks still run.
                    if (!wizdata.m_controller.NetworkCheckStatus.RemoteHostingServer)
                    {

                        if (!wizdata.m_controller.NetworkCheckStatus.HostingMode)
                        {
                            m_NetworkResultDispParams.Add(wizdata.m_controller.Res.GetString("HOSTING_MODE_OFF"));
                        }
                        if (!wizdata.m_controller.NetworkCheckStatus.FileDirWritable)
                        {
                            m_NetworkResultDispParams.Add(wizdata.m_controller.Res.GetString("FOLDER_NOT_WRITABLE") + machineHost2Name);
                        }
                        if (!wizdata.m_controller.NetworkCheckStatus.IsCompanyFileFolderShared && wizdata.ServerMode)
                        {
                            m_NetworkResultDispParams.Add(wizdata.m_controller.Res.GetString("FOLDER_NOT_SHARED"));
                        }
                    }
                    if (!wizdata.m_controller.NetworkCheckStatus.NetworkConnectivity)
                    {
                        m_NetworkResultDispParams.Add(wizdata.m_controller.Res.GetString("NO_NETWORK_CONNECTIVITY"));
                    }
                    if (wizdata.m_controller.NetworkCheckStatus.PortFinderService == ConnectivityStatus.NOT_RUNNING && wizdata.ServerMode)
                    {
                        m_NetworkResultDispParams.Add(wizdata.m_controller.Res.GetString("MONITOR_SERVICE_NOT_RUNNING") + machineHostName);
                    }
                    if (!wizdata.m_controller.NetworkCheckStatus.DBServiceReachable && wizdata.ServerMode)
                    {
                        m_NetworkResultDispParams.Add(wizdata.m_controller.Res.GetString("DBMANAGER_NOT_RUNNING") + machineHostName);
                    }
                    // Only these three firewall states produce a finding; any other
                    // WindowsFirewall value adds nothing.
                    if (wizdata.m_controller.NetworkCheckStatus.WindowsFirewall == FirewallStatus.NETWORK_CONNECTION_NOT_SHARED ||
                        wizdata.m_controller.NetworkCheckStatus.WindowsFirewall == FirewallStatus.FIREWALL_BLOCKING_QB ||
                        wizdata.m_controller.NetworkCheckStatus.WindowsFirewall == FirewallStatus.NO_CHECK)
                    {
                        m_NetworkResultDispParams.Add(GetWindowsFirewallMessage(wizdata.m_controller.NetworkCheckStatus.WindowsFirewall));
                    }
                    // Each detected third-party firewall name becomes its own finding with fixed
                    // trailing text.
                    if (wizdata.m_controller.NetworkCheckStatus.ThirdPartyFirewall != null)
                    {
                        foreach (string firewallName in wizdata.m_controller.NetworkCheckStatus.ThirdPartyFirewall)
                        {
                            m_NetworkResultDispParams.Add(firewallName + " on this computer and may be blocking FenriVex.");
                        }
                    }
                    if (wizdata.m_controller.NetworkCheckStatus.PortsStatus != null)
                    {
                        foreach (string portsStatus in wizdata.m_controller.NetworkCheckStatus.PortsStatus)
                        {
                            m_NetworkResultDispParams.Add(portsStatus);
                        }
                    }
                    string errorInfo = "";
                    // The out string is added only when GetBlockingPortsInfo returns false; when
                    // it returns true, errorInfo is ignored.
                    if (!wizdata.m_controller.GetBlockingPortsInfo(out errorInfo))
                    {
                        m_NetworkResultDispParams.Add(errorInfo);
                    }

                
            }
        }

        /// <summary>
        /// Looks up the localized message for a firewall state, falling back to
        /// FIREWALL_CHECK_FAILED when the map is null or lacks the key.
        /// </summary>
        string GetWindowsFirewallMessage(FirewallStatus result)
        {
            if (m_firewallMessages != null && m_firewallMessages.ContainsKey(result))
            {
                return m_firewallMessages[result];
            }

            return wizdata.m_controller.Res.GetString("FIREWALL_CHECK_FAILED");
        }
    }// class
}
