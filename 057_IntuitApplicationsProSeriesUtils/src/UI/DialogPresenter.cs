/*
 * Shows the application's modal WPF dialogs for native callers, most of them owned by a parent
 * window handle passed as an IntPtr. The waiting and web-browser dialogs turn a close without
 * success into a UserAbortException. A second group of methods launches help, screen-share and
 * widget browsers. InitializeAppFabricInfrastructure must run first to store AppFabricInitInfoObj,
 * because every config builder reads identity fields from it. Help launches go through one static
 * HelpLoader guarded by a one-slot semaphore, widget launches go through WidgetLoader, and both
 * send telemetry to the static TelemetrySink through SelfHelpClientUtil. The help, screen-share
 * and widget launchers log their failures and report them as 0 or false instead of throwing.
 */
using Intuit.Applications.ProSeries.UtilsLog;
using Intuit.Applications.ProSeries.Utils.MVVM.Abstract_Classes;
using Intuit.Applications.ProSeries.Utils.Resources;
using Intuit.Applications.ProSeries.Utils.UI.Interfaces;
using Intuit.FENRIZA.ScreenShare;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using FENRIZA = Intuit.FENRIZA;
using AY = Intuit.Applications.ProSeries.Utils.UI.Interfaces;
using System.Windows.Forms;
using Intuit.FENRIZA.WidgetLoader.Helpers;
using Intuit.FENRIZA.WidgetLoader;
using Intuit.FENRIZA.WidgetLoader.Interfaces;
using Intuit.FENRIZA.ScreenShare.Interfaces;
using Intuit.FENRIZA.SelfHelpHost;
using Intuit.FENRIZA.SelfHelpHost.Interfaces;
using System.Reflection;

namespace Intuit.Applications.ProSeries.Utils.UI
{
    // Provides methods to interact with the user via dialog boxes
    public class DialogPresenter : AY.IDialogPresenter
    {
        /// <summary>
        /// Adapts a telemetry sink to both IClientUtil interfaces, so the help host and screen
        /// share report through the same sink. The sink is captured at construction, so a
        /// TelemetrySink assigned later is not seen by an existing instance.
        /// </summary>
        internal class SelfHelpClientUtil : Intuit.FENRIZA.SelfHelpHost.Interfaces.IClientUtil, Intuit.FENRIZA.ScreenShare.Interfaces.IClientUtil
        {
            private ITelemetrySink _sink;

            public SelfHelpClientUtil(ITelemetrySink sink)
            {
                this._sink = sink;
            }

            public void SendTelemetry(string scenario, string messageIdentifier, Dictionary<string, string> keysAndValue)
            {
                // With a null sink the launch still proceeds and SendTelemetry silently drops the
                // event.
                if (_sink != null)
                {
                    _sink.ForwardTelemetry(scenario, messageIdentifier, keysAndValue);
                }
            }
        }

        private static readonly ILogWrapper _Logger = new LogWrapper(typeof(DialogPresenter).FullName);
        /// <summary>
        /// One HelpLoader shared by every DialogPresenter instance, so LaunchSelfHelpHost,
        /// CloseSelfHelpHost and ShutdownSelfHelpHost all act on the same help system.
        /// </summary>
        static HelpLoader _HelpLoaderObj = new HelpLoader();
        /// <summary>
        /// Semaphore with one free slot out of one. DoLaunchSelfHelpHost takes it without waiting,
        /// so a launch that arrives while another is still inside LaunchHelpSystem is skipped
        /// rather than queued.
        /// </summary>
        private static Semaphore browserHostLock = new Semaphore(1, 1);

        static DialogPresenter()
        {
            // Runs once, before the type is first used, so CefSharp's ShutdownOnExit is already
            // false before any help browser is created through this class.
            CefSharp.CefSharpSettings.ShutdownOnExit = false;
        }

        /// <summary>
        /// Static, so every SelfHelpClientUtil created here and GetSelfHelpProductConfig read the
        /// same sink. It must be set before LaunchSelfHelpHost, because GetSelfHelpProductConfig
        /// reads HfId from it.
        /// </summary>
        public static ITelemetrySink TelemetrySink { get; set; }

        /// <summary>
        /// Runs funcToRun behind a modal waiting window and returns its result. An exception
        /// captured by the window is rethrown before the cancel check, so a failing function
        /// surfaces its own error rather than UserAbortException.
        /// </summary>
        public object DisplayWaitingDialog(Func<object> funcToRun, IntPtr parent)
        {
            var waitingWindow = new WaitingWindow(funcToRun);
            // Setting Owner through WindowInteropHelper ties the WPF window to the native parent
            // handle, so it stays above that window.
            WindowInteropHelper windowInteropHelper = new WindowInteropHelper(waitingWindow) { Owner = parent };
            bool? finished = waitingWindow.ShowDialog();
            if (waitingWindow.Exception != null)
            {
                throw waitingWindow.Exception;
            }

            // A ShowDialog result of false or null, meaning the window closed without a true
            // DialogResult, becomes UserAbortException here.
            ThrowIfNotFinished(finished);
            return waitingWindow.Result;
        }

        public void DisplayWebBrowser(string title, string url, int width, int height, IntPtr parent)
        {
            // WebBrowserWindow receives the parent handle through its constructor, not through
            // WindowInteropHelper as the other dialogs here do.
            WebBrowserWindow webBrowserWindow = new WebBrowserWindow(parent, title, url, width, height);
            bool? finished = webBrowserWindow.ShowDialog();
            // Closing the browser without a true DialogResult throws UserAbortException, so
            // callers see this as a cancellation.
            ThrowIfNotFinished(finished);
        }

        public void DisplayAlertMessageDialog(string alertMessageHeading, string alertMessageContent, IntPtr parent)
        {
            // A null or empty heading falls back to "Alert", so the dialog is not shown with a
            // blank heading.
            if (string.IsNullOrEmpty(alertMessageHeading))
            {
                alertMessageHeading = "Alert";
            }

            new AlertMessageDialog(alertMessageHeading, alertMessageContent, parent);
        }

        public void DisplayErrorMessageDialog(string errorMessage, IntPtr parent)
        {
            // A null or empty message is replaced by "Error" before display.
            if (string.IsNullOrEmpty(errorMessage))
            {
                errorMessage = "Error";
            }

            // ErrorMessageDialog's constructor calls ShowDialog itself, so this line blocks until
            // the user closes the dialog.
            var errorMessageDialog = new ErrorMessageDialog(errorMessage, parent);
        }

        public void DisplayErrorMessageDialog(string errorTitleMessage, string errorMessage, IntPtr parent)
        {
            // A null title becomes an empty string, so the subject text block gets "" rather than
            // null. An empty message still falls back to "Error".
            if (string.IsNullOrEmpty(errorTitleMessage))
            {
                errorTitleMessage = "";
            }

            if (string.IsNullOrEmpty(errorMessage))
            {
                errorMessage = "Error";
            }

            new ErrorMessageDialog(errorTitleMessage, errorMessage, parent);
        }
        // Displays hyperlinks on Error Messages dialog
        public void DisplayErrorMessageDialog(List<HyperlinkedText> hyperLinkedTextList)
        {
            // No parent is passed, so the constructor's default zero IntPtr leaves the dialog
            // without an owner.
            new ErrorMessageDialog(hyperLinkedTextList);
        }

        public void View2DBarcodeDialog(string title, string barcodeData)
        {
            // Both inputs fall back to fixed text when null or empty, so View2DBarcode always
            // receives non-empty strings.
            if (string.IsNullOrEmpty(title))
            {
                title = "View 2D Barcode";
            }

            if (string.IsNullOrEmpty(barcodeData))
            {
                barcodeData = "No barcode data";
            }

            new View2DBarcode(title, barcodeData);
        }

        public QuestionResponseStatus LaunchQuestionMessageDialog(string questionMessageHeading, string questionMessageContent, IntPtr parent)
        {
            QuestionMessageDialog questionMessageDialog = new QuestionMessageDialog(questionMessageHeading, questionMessageContent);
            // The owner is assigned before DisplayQuestionMessageDialog shows the window, so it
            // opens above parent. The response is read only after the modal call returns.
            WindowInteropHelper windowInteropHelper = new WindowInteropHelper(questionMessageDialog) { Owner = parent };
            questionMessageDialog.DisplayQuestionMessageDialog();
            return questionMessageDialog.GetQuestionResponseStatus();
        }

        public MessageResponseStatus LaunchMessageDialog(ButtonSelector buttonChoice, string titleText, string messageContent, IntPtr parent)
        {
            // If the window is closed without one of its buttons, GetMessageResponseStatus returns
            // the enum's default value, because MessageDialog sets the status only in its click
            // handlers.
            MessageDialog messageDialog = new MessageDialog(buttonChoice, titleText, messageContent);
            WindowInteropHelper windowInteropHelper = new WindowInteropHelper(messageDialog);
            windowInteropHelper.Owner = parent;
            messageDialog.DisplayMessageDialog();
            return messageDialog.GetMessageResponseStatus();
        }

        public uint LaunchWPFAlertDialog(OrderedDictionary buttonPairListWPF, string strText, string strTitle,
            IntPtr icon, Justify justify, JustifyTo justifyTo, string helpID, Action<string> launchHelpCenterFunc, uint style,
            bool okToBeepForWPF, IntPtr parent, string strCheckBoxText, ref bool? checkBox)
        {
            // checkBox carries the initial checkbox state into the dialog. GetButtonResponse
            // overwrites it with the state at close and returns the chosen button as a uint.
            WPFAlertDialog alertDialog = new WPFAlertDialog(buttonPairListWPF, strText, strTitle, icon,
                justify, justifyTo, helpID, style, okToBeepForWPF, parent, strCheckBoxText, checkBox);
            WindowInteropHelper windowInteropHelper = new WindowInteropHelper(alertDialog);
            windowInteropHelper.Owner = parent;
            // The help-center callback is attached only while the modal dialog is displayed. It is
            // detached once DisplayWPFAlertDialog returns normally, so the dialog keeps no
            // reference to the caller's delegate. A null delegate makes both += and -= do nothing.
            alertDialog.LaunchHelpCenter += launchHelpCenterFunc;
            alertDialog.DisplayWPFAlertDialog(parent);
            alertDialog.LaunchHelpCenter -= launchHelpCenterFunc;
            return alertDialog.GetButtonResponse(out checkBox);
        }

        // DialogPresenter
        // These functions and properties constitute the DialogPresenter

        // The Instantiated HelpLoader Object
        private static HelpLoader HelpLoaderObj
        {
            get => _HelpLoaderObj;
            set => _HelpLoaderObj = value;
        }

        // The static AppFabric Initialization Information
        public static AppFabricInitInfo AppFabricInitInfoObj { get; set; }

        /// <summary>
        /// Only stores data in the static AppFabricInitInfoObj. The product-config builders read it
        /// later, so this must run before any help or widget launch.
        /// </summary>
        public void InitializeAppFabricInfrastructure(AppFabricInitInfo data)
        {
            _Logger.Info("Initialize app fabric infrastructure");
            try
            {
                // Retain Product Information in a Local Static for later forming the Product Configuration
                AppFabricInitInfoObj = data;
            }
            catch (Exception ex)
            {
                _Logger.Error("Failed to init app fabric", ex);
            }
        }

        /// <summary>
        /// Any error from the help loader is logged and swallowed, so shutdown never throws from
        /// here.
        /// </summary>
        public void ShutdownSelfHelpHost()
        {
            try
            {
                HelpLoaderObj.ShutdownHelpSystem();
            }
            catch (Exception ex)
            {
                _Logger.Error("Failed to shutdown self help host", ex);
            }
        }

        /// <summary>
        /// Returns 1 when Launch completes and 0 on any exception, including a null data, whose
        /// property access throws inside the try block.
        /// </summary>
        public uint LaunchSmartLook(SmartLookInitInfo data)
        {
            _Logger.Debug("Launching SmartLook");
            IScreenShareInit screenShareInitObj = null;
            try
            {
                screenShareInitObj = new ScreenShareInit();
                var util = new SelfHelpClientUtil(TelemetrySink);
                // The interface-typed variable matches Launch's parameter type, because
                // SelfHelpClientUtil implements two interfaces that are both named IClientUtil.
                Intuit.FENRIZA.ScreenShare.Interfaces.IClientUtil iUtil = util;
                screenShareInitObj.Launch(iUtil, data.ProductName, data.ProductYear, data.Environment.ToString());
                return 1;
            }
            catch (Exception ex)
            {
                _Logger.Error("Failed to launch SmartLook", ex);
                return 0;
            }
        }

        /// <summary>
        /// Returns 1 even when DoLaunchSelfHelpHost skips the launch because another launch holds
        /// the semaphore. Only an exception yields 0.
        /// </summary>
        public uint LaunchSelfHelpHost(SelfHelpHostInitInfo data)
        {
            _Logger.Debug("Launching self help host");
            try
            {
                _Logger.Debug("DoLaunchSelfHelpHost");
                DoLaunchSelfHelpHost(data);
                _Logger.Debug("DoLaunchSelfHelpHost returns");
            }
            catch (Exception ex)
            {
                _Logger.Error("Failed to launch self help host", ex);
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Reads a field by name, whatever its visibility and whether it is static or instance. If
        /// no field has exactly that name, it returns the value of the first field from GetFields
        /// whose name merely contains fieldName. It returns null when nothing matches.
        /// </summary>
        internal static Object GetInstanceField(Type type, Object instance, string fieldName)
        {
            BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo field = type.GetField(fieldName, bindingFlags);
            if (field == null)
            {
                FieldInfo[] fields = type.GetFields(bindingFlags);
                foreach (FieldInfo f in fields)
                {
                    if (f.Name.Contains(fieldName))
                    {
                        // For a static field, GetValue ignores instance.
                        return f.GetValue(instance);
                    }
                }
                return null;
            }
            return field.GetValue(instance);
        }

        public void CloseSelfHelpHost()
        {
            _Logger.Debug("Close self help host");
            try
            {
                // Closes the help system only when the loader's BrowserHostObj field holds a
                // value. A null field and a missing field both leave the loader untouched.
                var browserHostObj = GetInstanceField(typeof(HelpLoader), HelpLoaderObj, "BrowserHostObj");
                if (browserHostObj != null)
                {
                    HelpLoaderObj.CloseHelpSystem();
                }
            }
            catch (Exception ex)
            {
                _Logger.Error("Failed to close self help host", ex);
            }
        }


        /// <summary>
        /// Builds the key/value configuration for LaunchHelpSystem from AppFabricInitInfoObj,
        /// TelemetrySink and the per-call data. Dictionary.Add throws on a repeated key, so each
        /// key appears once. AppFabricInitInfoObj and TelemetrySink must both be non-null, or a
        /// NullReferenceException reaches DoLaunchSelfHelpHost's caller.
        /// </summary>
        private Dictionary<string, string> GetSelfHelpProductConfig(SelfHelpHostInitInfo data)
        {
            var ProductConfig = new Dictionary<string, string>();
            ProductConfig.Add("ProductName", AppFabricInitInfoObj.ProductName);
            ProductConfig.Add("TaxYear", "2021");
            ProductConfig.Add("OIIAppId", AppFabricInitInfoObj.AppId);
            ProductConfig.Add("AppToken", AppFabricInitInfoObj.AppToken);
            ProductConfig.Add("Environment", AppFabricInitInfoObj.Environment.ToString());
            ProductConfig.Add("CAN", AppFabricInitInfoObj.CAN);
            // AuthID is passed through UIUtilities.GetMD5Hash instead of being sent as the raw
            // AuthId.
            ProductConfig.Add("AuthID", UIUtilities.GetMD5Hash(AppFabricInitInfoObj.AuthId));
            ProductConfig.Add("AuthKey", AppFabricInitInfoObj.AuthKey);
            ProductConfig.Add("RealmID", AppFabricInitInfoObj.RealmId);
            ProductConfig.Add("UserName", AppFabricInitInfoObj.UserName);
            ProductConfig.Add("userIdPseudonym", AppFabricInitInfoObj.UserIdPseudonym);
            ProductConfig.Add("HFID", TelemetrySink.HfId);
            ProductConfig.Add("Questions_Url", data.QuestionsUrl);
            ProductConfig.Add("ScreenName", data.ScreenName);
            ProductConfig.Add("SearchText", data.SearchText);
            ProductConfig.Add("hapId", data.HapId);

            _Logger.Debug("ProductConfig:");
            foreach (var key in ProductConfig.Keys)
            {
                // Values for AppToken and AuthKey are logged as "***". Every other entry is logged
                // as it stands.
                var value = (key == "AppToken" || key == "AuthKey") ? "***" : ProductConfig[key];
                _Logger.Debug(string.Format("Key = {0}, Value = {1}", key, value));
            }

            return ProductConfig;
        }

        private Dictionary<string, string> GetProductContext(SelfHelpHostInitInfo data)
        {
            // Two entries come from AppFabricInitInfoObj and two are the fixed string "true".
            var ProductContext = new Dictionary<string, string>();
            ProductContext.Add("ProductSKU", AppFabricInitInfoObj.ProductSKU);
            ProductContext.Add("ProductCode", AppFabricInitInfoObj.ProductCode);
            ProductContext.Add("OIHS-C", "true");
            ProductContext.Add("CUI", "true");

            _Logger.Debug("ProductContext:");
            foreach (var key in ProductContext.Keys)
            {
                _Logger.Debug(string.Format("Key = {0}, Value = {1}", key, ProductContext[key]));
            }

            return ProductContext;
        }

        private void DoLaunchSelfHelpHost(SelfHelpHostInitInfo data)
        {
            _Logger.Debug("Launching DoLaunchSelfHelpHost");
            _Logger.Debug("Search Text = " + data.SearchText);

            // Do not allow more than one browser host instance
            if (browserHostLock.WaitOne(0))
            {
                try
                {
                    // Form the Product Configuration
                    var ProductConfig = new Dictionary<string, string>();
                    ProductConfig = GetSelfHelpProductConfig(data);
                    // A fresh client wraps the TelemetrySink current at this moment.
                    Intuit.FENRIZA.SelfHelpHost.Interfaces.IClientUtil client = new SelfHelpClientUtil(TelemetrySink);
                    var ProductContext = GetProductContext(data);
                    HelpLoaderObj.LaunchHelpSystem(data.SearchText, client, ProductConfig, ProductContext);
                }
                finally
                {
                    // Released in finally, so a launch that throws still frees the slot; otherwise
                    // every later help launch would be skipped.
                    browserHostLock.Release();
                }
            }
        }

        /// <summary>
        /// Base configuration for the widget launchers. It copies identity fields from
        /// AppFabricInitInfoObj, sets a default size of 960 by 692, turns modal display and
        /// hydration on, and leaves the name and context empty for callers to fill in. Its callers
        /// throw ApplicationException first when AppFabricInitInfoObj is null.
        /// </summary>
        private static ProductConfig GetWidgetProductConfigInfo()
        {
            var productConfig = new ProductConfig()
            {
                ProductName = AppFabricInitInfoObj.ProductName,
                TaxYear = "2021",
                OIIAppId = AppFabricInitInfoObj.AppId,
                AppToken = AppFabricInitInfoObj.AppToken,
                Environment = AppFabricInitInfoObj.Environment.ToString(),
                CAN = AppFabricInitInfoObj.CAN,
                RealmID = AppFabricInitInfoObj.RealmId,
                UserName = AppFabricInitInfoObj.UserName,
                UserIdPseudonym = AppFabricInitInfoObj.UserIdPseudonym,
                Context = new Dictionary<string, string>(),
                WidgetName = "",
                WidgetDisplayName = "",
                DefaultHeight = 692,
                DefaultWidth = 960,
                IsHydrationNeeded = true,
                ShowModal = true
            };
            return productConfig;
        }

        /// <summary>
        /// Specialises the base config for the help widget with its own name, display name and URL,
        /// and puts GetProductContext's entries into Context.
        /// </summary>
        private ProductConfig GetSelfHelpConfigInfo(SelfHelpHostInitInfo data)
        {
            var productConfig = GetWidgetProductConfigInfo();
            productConfig.WidgetName = "ProSeriesHelp";
            productConfig.WidgetDisplayName = "ProSeries Help";
            productConfig.IsHydrationNeeded = true;
            productConfig.WidgetURL = "https://helpcenter-e2e.example/app/help-plugin/helploader";

            var productContext = GetProductContext(data);
            productConfig.Context = productContext;
            return productConfig;
        }

        private WidgetLoader SelfHelpWidgetLoader { get; set; }
        /// <summary>
        /// Widget route to the help system. A new DialogPresenter launches the help config with
        /// SelfHelpWidgetLoader, and DoLaunchWidget builds a fresh loader when that property is
        /// null. The returned task is not awaited, so this method returns once DoLaunchWidget first
        /// yields.
        /// </summary>
        private void DoLaunchSelfHelpHost_WidgetLoader(SelfHelpHostInitInfo data)
        {
            _Logger.Debug("LaunchPayByRefundWidget");
            try
            {
                if (AppFabricInitInfoObj == null)
                {
                    throw new ApplicationException("Failed to initialize AppFabricInitInfoObj");
                }

                var productConfig = GetSelfHelpConfigInfo(data);
                var lPresenter = new DialogPresenter();
                lPresenter.DoLaunchWidget(productConfig, SelfHelpWidgetLoader);
                _Logger.Debug("DoLaunchWidget returns");
            }
            catch (Exception ex)
            {
                _Logger.Error("Failed to launch widget", ex);
            }
        }


        private WidgetLoader WidgetLoader { get; set; }

        /// <summary>
        /// Same null-tolerant forwarding as SelfHelpClientUtil, but it reads TelemetrySink at call
        /// time.
        /// </summary>
        private void ForwardTelemetry(string scenario, string messageIdentifier, Dictionary<string, string> keysAndValue)
        {
            if (TelemetrySink != null)
            {
                TelemetrySink.ForwardTelemetry(scenario, messageIdentifier, keysAndValue);
            }
        }

        /// <summary>
        /// Appends the can and productCode parameters with the right separator. For example, "page"
        /// becomes "page?can=C&amp;productCode=P", "page?" keeps its "?", and "page?a=1" becomes
        /// "page?a=1&amp;can=C&amp;productCode=P". A null url throws on Contains.
        /// </summary>
        private static ProductConfig GetPBRProductConfig(string url)
        {
            if (AppFabricInitInfoObj == null)
            {
                throw new ApplicationException("Failed to initialize AppFabricInitInfoObj");
            }

            var productConfig = GetWidgetProductConfigInfo();
            productConfig.WidgetDisplayName = "Pay By Refund";

            // formulate Url and append parameter details to the Url
            string prodCode = AppFabricInitInfoObj.ProductCode;
            if (!url.Contains("?"))
            {
                url += "?";
            }
            else if (!url.EndsWith("?"))
            {
                url += "&";
            }
            productConfig.WidgetURL = url + "can=" + AppFabricInitInfoObj.CAN + "&productCode=" + prodCode;
            return productConfig;
        }

        /// <summary>
        /// Handed to DoLaunchWidget; while it is null, each launch builds and configures a new
        /// loader.
        /// </summary>
        private static WidgetLoader PBRWidgetLoader { get; set; }
        /// <summary>
        /// Static entry point that needs a DialogPresenter instance to reach DoLaunchWidget. The
        /// task is not awaited, so 1 means config building and the synchronous start of the launch
        /// did not throw. DoLaunchWidget reports its own later errors in a message box.
        /// </summary>
        public static uint LaunchPayByRefundWidget(string url)
        {
            _Logger.Debug("LaunchPayByRefundWidget");
            try
            {
                var productConfig = GetPBRProductConfig(url);
                var lPresenter = new DialogPresenter();
                lPresenter.DoLaunchWidget(productConfig, PBRWidgetLoader);
                _Logger.Debug("DoLaunchWidget returns");
            }
            catch (Exception ex)
            {
                _Logger.Error("Failed to launch widget", ex);
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Unlike the other launchers, this blocks until the widget task completes, while the WPF
        /// dispatcher keeps processing messages.
        /// </summary>
        public bool LaunchWidget(string displayName, string url)
        {
            _Logger.Debug("LaunchWidget");
            try
            {
                if (AppFabricInitInfoObj == null)
                {
                    throw new ApplicationException("Failed to initialize AppFabricInitInfoObj");
                }

                var productConfig = GetWidgetProductConfigInfo();
                productConfig.WidgetDisplayName = displayName;
                productConfig.WidgetURL = url;
                var lPresenter = new DialogPresenter();
                // Messages are pumped on the calling thread until the widget task completes.
                var launchTask = lPresenter.DoLaunchWidget(productConfig, null);
                var frame = new System.Windows.Threading.DispatcherFrame();
                // TaskScheduler.Default runs the continuation on the thread pool, so it can end
                // the frame without waiting for this thread's message loop.
                launchTask.ContinueWith(_ => frame.Continue = false, TaskScheduler.Default);
                // PushFrame runs a nested message loop here until the continuation sets Continue
                // to false, so windows stay responsive while the widget runs.
                System.Windows.Threading.Dispatcher.PushFrame(frame);
                // The task has already finished at this point. Wait only rethrows a fault as an
                // AggregateException, which the catch below turns into false.
                launchTask.Wait();
                _Logger.Debug("DoLaunchWidget returns");
            }
            catch (Exception ex)
            {
                _Logger.Error("Failed to launch widget", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses a given loader as it is, without applying config to it, or creates one and calls
        /// InitializeConfig when none is given. Any exception from setup or LaunchWidgetAsync is
        /// shown in a WinForms message box and not rethrown, so the returned task completes
        /// normally.
        /// </summary>
        private async Task DoLaunchWidget(ProductConfig config, WidgetLoader widgetLoader)
        {
            _Logger.Debug("Launching DoLaunchWidget: " + config.WidgetURL);

            try
            {
                if (widgetLoader == null)
                {
                    widgetLoader = new WidgetLoader();
                    widgetLoader.InitializeConfig(config);
                }
                await widgetLoader.LaunchWidgetAsync();
            }catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        internal void ThrowIfNotFinished(bool? finished)
        {
            // null (no DialogResult) and false both count as cancellation; only true passes.
            if (!finished.HasValue || !finished.Value)
            {
                throw new UserAbortException("User Cancelled Operation");
            }
        }


        public ConnectedServicesDialogButtonOptions DisplayExpiredSessionAlertMessageDialog(IntPtr parent, bool inOpenReturn)
        {
            // Reads ExpiredSessionAlertSelection as the dialog holds it once its constructor
            // returns.
            var dialog = new ExpiredSessionAlertMessageDialog(parent, inOpenReturn);
            return dialog.ExpiredSessionAlertSelection;
        }

        public void DisplayNewFeaturesDialog(IntPtr parent)
        {
            // NewFeaturesDialog's constructor calls ShowDialog, so this line blocks until the
            // dialog closes.
            var dialog = new NewFeaturesDialog(parent);
        }
    }
}
