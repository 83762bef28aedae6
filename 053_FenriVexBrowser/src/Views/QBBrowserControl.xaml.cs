/*
 * Hosts a sign-in step and then a browser page inside a WPF user control, all driven by a dynamic
 * parameter bag (`_browserParam`). `authenticateAndNavigate` reads the Auth and WindowType entries
 * and picks an auth provider. It queues authentication on the dispatcher, and the handler later
 * reports back through `callbackWhenDone`. That callback runs `LoadHydratedUrl`, either at once or
 * after a background wait for a realm id. `LoadHydratedUrl` then adds a browser control, a
 * fallback page or an error panel to `userControlGrid`. Once loaded, a message hook on the hosting
 * window handles paste, Tab, close and HAP id requests using the same shared flags. `OnPreClose`,
 * `DoClose` and the on-demand methods reuse this flow for closing, fallback and later
 * re-authentication.
 */
using BrowserCore;
using BrowserCore.Interfaces;
using mshtml;
using Newtonsoft.Json;
using BrareTro;
using BrareTro.ErrorHandling;
using BrareTro.Util;
using FenriVex.Browser.AuthUtils;
using FenriVex.Browser.Exceptions;
using FenriVex.Browser.Utils;
using FenriVex.CEFBrowserHost.BrowserExtensions;
using ROAHelper.Utils;
using SetUp.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using static FenriVex.Browser.AuthUtils.AuthProviderCreator;
using ProxyToQB = FenriVex.Browser.Utils.ProxyToQB;

namespace FenriVex.Browser.Views
{
    /// <summary>
    /// Interaction logic for QBBrowserControl.xaml
    /// </summary>
    public partial class QBBrowserControl : UserControl, IBrowserHostingWindow, IODLoginHydrate
    {
        /// <summary>
        /// WM_PASTE, WM_COPY, WM_CUT, WM_CLOSE, WM_CHAR and the button and focus messages carry
        /// their standard Win32 numbers. The hooks below switch on WM_PASTE, WM_CLOSE, WM_CHAR and
        /// WM_QBW_GETHAPID.
        /// </summary>
        public const Int32 WM_PASTE = 0x0302;
        public const Int32 WM_COPY = 0x0301;
        public const Int32 WM_CUT = 0x0300;
        public const Int32 WM_RBUTTONDOWN = 0x204; //right mouse click
        public const Int32 WM_LBUTTONDOWN = 0x0201; //Left click
        public const Int32 WM_SETFOCUS = 0x0007;
        public const Int32 MI_EDIT = 129;
        public const Int32 MI_DELETE = 135;
        public const Int32 MI_CLOSE = 131;
        public const Int32 MI_NEW = 133;
        public const Int32 WM_SYSKEYDOWN = 0x104;
        public const Int32 WM_IME_NOTIFY = 0x282;
        public const Int32 WM_C11B = 0xc11b;
        public const Int32 WM_QBW_GETHAPID = 1209;
        public const Int32 WM_CHAR = 0x0102;
        /// <summary>
        /// WndProc compares these two values against the wParam of WM_CHAR to choose the forward or
        /// backward focus move.
        /// </summary>
        public const Int32 TAB_ID = 0x0009;
        public const Int32 SHIFT_TAB_ID = 0x000A;
        public const Int32 WM_CLOSE = 0x0010;

        /// <summary>
        /// Queues a message on the target window's thread and returns without waiting; DoClose uses
        /// it so closing happens after the current message completes.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool PostMessage(IntPtr hWnd, uint Msg, Int32 wParam, Int32 lParam);

        /// <summary>
        /// DoClose calls this twice to post WM_CLOSE to the grandparent of this control's own
        /// window handle.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern IntPtr GetParent(IntPtr hWnd);

        /// <summary>
        /// Set by callbackWhenDone and LoadHydratedUrl on a successful status; while true,
        /// isAuthFailureFallbackRedirectionRequired returns false.
        /// </summary>
        private bool _isAuthenticated { get; set; }
        /// <summary>
        /// Set once OnPreClose has shown the fallback panel, so a later close does not show it
        /// again.
        /// </summary>
        private bool _isAuthFailureFallbackUrlVisited { get; set; }

        /// <summary>
        /// Shared parameter bag read throughout and also written: Url is replaced before each
        /// navigation and HandlerOptions is set for embedded windows.
        /// </summary>
        private System.Dynamic.ExpandoObject _browserParam;
        /// <summary>
        /// Stays null until the dispatcher runs the action queued in authenticateAndNavigate, which
        /// is why both hooks check it before use.
        /// </summary>
        IAuthHandler _authUtil = null;
        /// <summary>
        /// Gates the paste and Tab handling in the hooks; it is set from the provider state before
        /// authentication and cleared once a result arrives.
        /// </summary>
        bool _bRoaControlVisible = false;
        /// <summary>
        /// Stays EMBEDDED unless the WindowType parameter parses to another value; it decides hook
        /// behaviour, HandlerOptions and the catch filter in LoadHydratedUrl.
        /// </summary>
        WINDOW_TYPE _wndType = WINDOW_TYPE.EMBEDDED;
        private QBBrowserLogger _qbBrowserLogger = new QBBrowserLogger();
        private IBrowserLogger _browserLogger;
        /// <summary>
        /// May be replaced by this control in GetBrowserCoreControl, which changes what
        /// CanCloseBrowser and the error panels delegate to.
        /// </summary>
        private IBrowserHostingWindow _hostingWindow;
        /// <summary>
        /// True only between OnDemandLoginHydrate and the queued reset in
        /// OnDemandLoginHydrateComplete; while true, LoadHydratedUrl stops before navigating.
        /// </summary>
        private bool _isOnDemandAuthMode { get; set; }
        private string _pluginId = string.Empty;
        private IODAuthCallback _odAuthCallBack;
        /// <summary>
        /// A value other than NONE overrides the Auth parameter in authenticateAndNavigate;
        /// OnDemandLoginHydrateComplete resets it to NONE.
        /// </summary>
        private FenriVex.Browser.AuthUtils.AuthType _odAuthType = FenriVex.Browser.AuthUtils.AuthType.NONE;
        private System.Windows.Controls.UserControl _browserCoreControl;
        /// <summary>
        /// Only stores its arguments and builds the XAML tree; nothing is shown until
        /// authenticateAndNavigate or OnDemandLoginHydrate is called.
        /// </summary>
        public QBBrowserControl(System.Dynamic.ExpandoObject browserParam, IBrowserLogger browserLogger, IBrowserHostingWindow hostingWndw)
        {
            _browserParam = browserParam;
            _hostingWindow = hostingWndw;
            _browserLogger = browserLogger;
            InitializeComponent();
        }

        private void UserControlLoaded(object sender, RoutedEventArgs e)
        {
            // The HwndSource exists only once the control sits in a window; if there is none, no
            // hook is installed and no messages are intercepted.
            HwndSource source = (HwndSource)HwndSource.FromVisual(this);
            if (source != null)
            {
                ProxyToQB proxytoQB = new ProxyToQB();
                // Exactly one of the two hooks is added per call, chosen by whether ProxyToQB
                // reports the CEF path as enabled for login.
                if (!proxytoQB.CheckIfCEFIsEnabeldForQBDtLogin())
                {
                    source.AddHook(new HwndSourceHook(WndProc));
                }
                else
                {
                    source.AddHook(new HwndSourceHook(WndProcForCEF));
                }
            }
        }

        /// <summary>
        /// Hook used when the sign-in view is a CefSharp browser. It always returns zero and sets
        /// `handled` only for WM_CLOSE, so paste and HAP id messages still reach normal processing.
        /// </summary>
        private IntPtr WndProcForCEF(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_PASTE:
                    {
                        // Paste is forwarded only while the ROA sign-in view is shown inside an
                        // embedded window.
                        if (_bRoaControlVisible && _wndType == WINDOW_TYPE.EMBEDDED)
                        {
                            if (_authUtil != null)
                            {
                                CefSharp.Wpf.ChromiumWebBrowser cefBrowserObject = _authUtil.GetCefBrowserObject();
                                if (cefBrowserObject != null)
                                {
                                    if (System.Windows.Clipboard.ContainsText(System.Windows.TextDataFormat.Text))
                                    {
                                        // Looks up the main frame by name and pastes into it,
                                        // letting the browser insert the clipboard text at its own
                                        // caret.
                                        CefSharp.IFrame frame = cefBrowserObject.WebBrowser.GetBrowser().MainFrame;
                                        cefBrowserObject.WebBrowser.GetBrowser().GetFrame(frame.Name).Paste();
                                    }

                                }
                            }

                        }

                        break;
                    }
                // Answers a request for the HAP id by writing it into the buffer whose address
                // arrives in lParam.
                case WM_QBW_GETHAPID:
                    {
                        // Send back the HAP id
                        var hapInfo = _browserParam.FirstOrDefault(x => string.Equals(x.Key, "HapId", StringComparison.OrdinalIgnoreCase)).Value;
                        String strHapId = "HAP_NO_HAP_ID";

                        if (hapInfo != null)
                        {
                            String hapId = hapInfo.ToString();

                            // A blank or whitespace-only id keeps the HAP_NO_HAP_ID placeholder.
                            if (!string.IsNullOrEmpty(hapId) && !string.IsNullOrWhiteSpace(hapId))
                            {
                                strHapId = hapId;
                            }
                        }

                        // Copies exactly Length UTF-16 chars, two bytes each, into the sender's
                        // memory. For the placeholder that is 13 chars, or 26 bytes, so the buffer
                        // at lParam must be at least that large.
                        System.Runtime.InteropServices.Marshal.Copy(strHapId.ToCharArray(), 0, lParam, strHapId.Length);
                        break;
                    }
                case WM_CLOSE:
                    {
                        // Setting `handled` to true consumes WM_CLOSE so the window stays open;
                        // false lets the close continue.
                        if (CanCloseBrowser())
                        {                           
                            handled = false;
                        }
                        else
                        {
                            handled = true; //do not kill the app / dialog                            
                        }
                        break;
                    }
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Hook used for the legacy WPF WebBrowser. It does paste and Tab navigation by working on
        /// the mshtml document directly, and runs each step synchronously on the grid's dispatcher.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_PASTE:
                    {
                        if (_bRoaControlVisible && _wndType == WINDOW_TYPE.EMBEDDED)
                        {
                            // Invoke blocks until the action finishes, so the document is changed
                            // before the message is passed on.
                            this.userControlGrid.Dispatcher.Invoke(new Action(() =>
                            {
                                if (_authUtil != null)
                                {
                                    System.Windows.Controls.WebBrowser embededBrowser = _authUtil.GetEmbededBrowser();

                                    if (embededBrowser == null)
                                    {
                                        return;
                                    }

                                    HTMLDocumentClass doc = embededBrowser.Document as HTMLDocumentClass;

                                    if (doc != null)
                                    {
                                        IHTMLElement focusElement = doc.activeElement;
                                        if (focusElement != null)
                                        {
                                            // Only a focused INPUT element gets the text; any
                                            // other focused element is left alone.
                                            if (focusElement.tagName == "INPUT")
                                            {
                                                if (Clipboard.ContainsText(System.Windows.TextDataFormat.Text))
                                                {
                                                    // The whole value of the input is replaced by the
                                                    // clipboard text rather than inserted at the caret.
                                                    string clipboardText = Clipboard.GetText(TextDataFormat.Text);
                                                    ((HTMLInputElementClass)focusElement).value = clipboardText;                                                    
                                                }
                                            }
                                        }
                                    }
                                }
                            }));
                        }
                        break;
                    }
                case WM_QBW_GETHAPID:
                    {
                        // Send back the HAP id
                        var hapInfo = _browserParam.FirstOrDefault(x => string.Equals(x.Key, "HapId", StringComparison.OrdinalIgnoreCase)).Value;
                        String strHapId = "HAP_NO_HAP_ID";

                        if (hapInfo != null)
                        {
                            String hapId = hapInfo.ToString();

                            if (!string.IsNullOrEmpty(hapId) && !string.IsNullOrWhiteSpace(hapId))
                            {
                                strHapId = hapId;
                            }
                        }

                        System.Runtime.InteropServices.Marshal.Copy(strHapId.ToCharArray(), 0, lParam, strHapId.Length);
                        break;
                    }
                case WM_CLOSE:
                    {                        
                        if (CanCloseBrowser())
                        {
                            handled = false;
                        }
                        else
                        {
                            handled = true; //do not kill the app / dialog                            
                        }
                        break;
                    }
                case WM_CHAR:
                    {                        
                        if (_bRoaControlVisible && _wndType == WINDOW_TYPE.EMBEDDED)
                        {
                            // Builds an ordered list of visible form fields, then focuses the
                            // field after or before the one now active.
                            this.userControlGrid.Dispatcher.Invoke(new Action(() =>
                            {
                                if (_authUtil != null)
                                {
                                    System.Windows.Controls.WebBrowser embededBrowser = _authUtil.GetEmbededBrowser();

                                    if (embededBrowser == null)
                                    {
                                        return;
                                    }

                                    int keyCode = (int)wParam;

                                    //Handle moving focus to next/previous element in control for 
                                    //'Tab' and 'Shift Tab' respectively
                                    if (keyCode == TAB_ID || keyCode == SHIFT_TAB_ID)
                                    {
                                        HTMLDocumentClass doc = embededBrowser.Document as HTMLDocumentClass;
                                        if (doc == null)
                                        {
                                            return;
                                        }

                                        IHTMLElement currentElementInFocus = doc.activeElement;
                                        // `doc.all` lists elements in document order, which the
                                        // sourceIndex check below relies on.
                                        IHTMLElementCollection allElementsInDoc = doc.all;
                                        
                                        //To get the focussable editable elem collection, add elements such as <SELECT, <INPUT
                                        //<INPUT will internally be seen as "HTMLInputElementClass".
                                        Dictionary<object, int> editableItemIndexMap = new Dictionary<object, int>();
                                        int nPrevMaxSourceIndex = 0;                                        
                                        int focussableElementCollectionSize = 0;
                                        // The map assigns consecutive positions to fields whose
                                        // sourceIndex exceeds the last one taken and that have
                                        // non-zero size. For example, an input at sourceIndex 5
                                        // (100x20), a hidden input at 8 (0 height) and a select at
                                        // 12 give {5 gets 0, 12 gets 1}.
                                        foreach (object item in allElementsInDoc)
                                        {
                                            if (((mshtml.IHTMLElement)item).tagName == "INPUT" ||
                                                ((mshtml.IHTMLElement)item).tagName == "SELECT" ||
                                                ((mshtml.IHTMLElement)item).GetType().Name == "HTMLSelectElementClass" ||
                                                ((mshtml.IHTMLElement)item).GetType().Name == "HTMLInputElementClass")
                                            {
                                                int curSourceIndex = ((mshtml.IHTMLElement)item).sourceIndex;

                                                if (curSourceIndex > nPrevMaxSourceIndex)
                                                {
                                                    int height = ((mshtml.IHTMLElement2)item).clientHeight;
                                                    int width = ((mshtml.IHTMLElement2)item).clientWidth;

                                                    // Zero height or width marks an element that cannot
                                                    // be seen, and therefore cannot usefully take focus,
                                                    // so it gets no position.
                                                    if (height != 0 && width != 0) {
                                                        editableItemIndexMap.Add(item, focussableElementCollectionSize);
                                                        nPrevMaxSourceIndex = curSourceIndex;
                                                        focussableElementCollectionSize++;
                                                    }
                                                }
                                            }
                                        }

                                        embededBrowser.UpdateLayout();

                                        // First moves WPF focus away and then puts WPF and
                                        // keyboard focus back on the browser control, before any
                                        // HTML element is focused inside it.
                                        FocusNavigationDirection focusInTheSameElement = (keyCode == TAB_ID) ? FocusNavigationDirection.Next : FocusNavigationDirection.Previous;
                                        embededBrowser.MoveFocus(new TraversalRequest(focusInTheSameElement));

                                        embededBrowser.Focus();
                                        Keyboard.Focus(embededBrowser);

                                        //Locate the element currently in focus
                                        //and figure out the next element to focus on
                                        int actualFocussedElementIndex = -1;
                                        
                                        // If the element active before the key press is not in the
                                        // map, nothing is refocused.
                                        if (editableItemIndexMap.TryGetValue(currentElementInFocus,out actualFocussedElementIndex))
                                        {
                                            if (actualFocussedElementIndex != -1)
                                            {
                                                // Using the example map, Tab from position 0 targets
                                                // 1, which focuses the select. Shift-Tab from 0
                                                // targets -1, and Tab from the last position targets
                                                // the count; neither matches an entry, so no element
                                                // is focused.
                                                actualFocussedElementIndex = (keyCode == TAB_ID) ? ++actualFocussedElementIndex : --actualFocussedElementIndex;
                                                foreach(KeyValuePair<object, int> entry in editableItemIndexMap)
                                                {
                                                    if (entry.Value == actualFocussedElementIndex)
                                                    {
                                                        ((mshtml.IHTMLElement2)entry.Key).focus();                                                        
                                                        break;
                                                    }

                                                }
                                            }
                                        }
                                    
                                        embededBrowser.UpdateLayout();
                                    }
                                }
                            }));
                            // Every WM_CHAR is marked handled while the ROA view is shown in an
                            // embedded window, whatever the key.
                            handled = true;
                        }
                        break;
                    }
            }            
            return IntPtr.Zero;
        }


        /// <summary>
        /// Returns true normally and false when the auth-failure fallback must be shown. In that
        /// case it hides the auth view and stacks a QBFallbackRedirection panel on the grid, whose
        /// callback later navigates to the fallback URL.
        /// </summary>
        public bool OnPreClose()
        {
            bool bCancel = true;
            try
            {
                // Logged at error level so the tracking line is written at every configured log
                // level.
                _qbBrowserLogger.Error(String.Format("TRACK PluginId={0},IsClosed=true", _pluginId));

                if (this.isAuthFailureFallbackRedirectionRequired())
                {
                    //Unable to load QBD LOGIN part.CANNOT CANCEL AND LAUNCH FALLBACKURL
                    _bRoaControlVisible = false;
                    bCancel = false;
                    // Marks the fallback as shown so isAuthFailureFallbackRedirectionRequired
                    // returns false on the next close.
                    _isAuthFailureFallbackUrlVisited = true;

                    // Hides the sign-in view so the fallback panel added next is the one visible.
                    _authUtil.SetVisibility(System.Windows.Visibility.Collapsed);

                    QBFallbackRedirection qbBrowserRedirection = new QBFallbackRedirection(callBackWhenQBFallBackRedirection);
                    if (qbBrowserRedirection != null)
                    {
                        this.userControlGrid.Children.Add(qbBrowserRedirection);
                    }
                    
                }
            }
            catch (Exception e)
            {
                // Any exception here is logged and replaced by UNABLE_TO_LAUNCH_FALLBACKURL, so
                // callers see only that error type.
                _browserLogger.Error(e.Message + e.StackTrace);
                throw new QBBrowserException(QBBrowserException.QBBrowserErrors.UNABLE_TO_LAUNCH_FALLBACKURL);
            }
            return bCancel;
        }
        /// <summary>
        /// Runs when the fallback panel completes; it reads the fallback URL from the parameters.
        /// An empty value makes NavigateToUrl throw.
        /// </summary>
        private void callBackWhenQBFallBackRedirection()
        {
            dynamic browserParams = _browserParam;
            string authValue = string.Empty;
            string qbdFallbackRedirectionURL = string.Empty;

            authValue = ExpandoHelper.getValueFromExpandoObj(browserParams, QBBrowserParam.AUTHFAILUREFALLBACKURL);
            if (!string.IsNullOrEmpty(authValue))
            {
                qbdFallbackRedirectionURL = authValue.ToString();
            }
            NavigateToUrl(qbdFallbackRedirectionURL);
        }
        /// <summary>
        /// Rewrites the shared Url parameter and adds a new browser control after the existing grid
        /// children, so it draws over them. An empty URL throws UNABLE_TO_LAUNCH_FALLBACKURL
        /// instead.
        /// </summary>
        private void NavigateToUrl(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                dynamic browserParams = _browserParam;
                browserParams.Url = url;
                System.Windows.Controls.UserControl browserCoreControl = GetBrowserCoreControl(browserParams);
                if (browserCoreControl != null)
                {
                    this.userControlGrid.Children.Add(browserCoreControl);
                }
            }
            else
            {
                throw new FenriVex.Browser.Exceptions.QBBrowserException(FenriVex.Browser.Exceptions.QBBrowserException.QBBrowserErrors.UNABLE_TO_LAUNCH_FALLBACKURL);
            }
        }
        /// <summary>
        /// Returns true only if all of these hold: the Auth parameter parses to a type other than
        /// NONE, a non-null fallback URL entry exists, the redirection flag parses to true,
        /// authentication has not succeeded, and the fallback has not been shown yet.
        /// </summary>
        private bool isAuthFailureFallbackRedirectionRequired()
        {
            bool retVal = false;
            dynamic browserParams = _browserParam;
            string authValue = string.Empty;
            AuthType authType = AuthType.NONE;
            authValue = ExpandoHelper.getValueFromExpandoObj(browserParams, "Auth");
            if (!string.IsNullOrEmpty(authValue) && authValue != null)
            {
                // The value is upper-cased to match the enum member names, so "qbdt_oii" parses as
                // QBDT_OII; an unparsable value returns false just below.
                Enum.TryParse(authValue.ToUpper(), out authType);
            }
            if (authType == AuthType.NONE)
            {
                return false;
            }

            bool authFailureFallbackUrlExist = _browserParam.Any(x => x.Key == QBBrowserParam.AUTHFAILUREFALLBACKURL && x.Value != null);
            if (!authFailureFallbackUrlExist)
            {
                return false;
            }

            bool redirectionAllowed = false;
            string redirectionRequired = ExpandoHelper.getValueFromExpandoObj(browserParams, QBBrowserParam.AUTHFAILUREREDIRECTIONREQUIRED);
            if (!string.IsNullOrEmpty(redirectionRequired))
            {
                // bool.TryParse accepts "true" in any case; a missing or unparsable flag leaves
                // redirection disabled.
                bool.TryParse(redirectionRequired, out redirectionAllowed);
            }
            if (!redirectionAllowed)
            {
                return false;
            }
            if (authFailureFallbackUrlExist & redirectionAllowed & !_isAuthenticated & !_isAuthFailureFallbackUrlVisited)
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Entry point for sign-in and navigation, also called by OnDemandLoginHydrate. Without an
        /// auth type it shows the page at once; otherwise it queues authentication whose result
        /// arrives in callbackWhenDone.
        /// </summary>
        public void authenticateAndNavigate()
        {
            dynamic browserParams = _browserParam;

            FenriVex.Browser.AuthUtils.AuthType authType = FenriVex.Browser.AuthUtils.AuthType.NONE;

            //Set the AuthType for authentication from the Browser object
            string authValue = string.Empty;
            authValue = ExpandoHelper.getValueFromExpandoObj(browserParams, "Auth");
            if (!string.IsNullOrEmpty(authValue) && authValue != null)
            {
                System.Enum.TryParse(authValue.ToUpper(), out authType);
            }

            //overwrite AuthType if set for an ondemand authentication flow
            if (_odAuthType != FenriVex.Browser.AuthUtils.AuthType.NONE)
            {
                authType = _odAuthType;
            }

            //Set the Window type to determine which params we will be using
            string wndTypeValue = string.Empty;
            wndTypeValue = ExpandoHelper.getValueFromExpandoObj(browserParams, "WindowType");
            if (!string.IsNullOrEmpty(wndTypeValue) && wndTypeValue != null)
            {
                // Parsing straight into the field lets the WindowType parameter change how
                // GetBrowserCoreControl and the hooks behave.
                System.Enum.TryParse(wndTypeValue.ToUpper(), out this._wndType);
            }

            // With no authentication required, the URL in the parameters is loaded as given and
            // callbackWhenDone is never reached.
            if (authType == FenriVex.Browser.AuthUtils.AuthType.NONE)
            {
                this._browserCoreControl = GetBrowserCoreControl(browserParams);
                if (this._browserCoreControl != null)
                {
                    this.userControlGrid.Children.Add(this._browserCoreControl);
                }
                return;
            }

            // callbackWhenDone is the single place where the auth handler reports success or
            // failure back to this control.
            AuthParams _authParam = new AuthParams(_browserParam, callbackWhenDone, _qbBrowserLogger);
            AuthProvider authProvider = FenriVex.Browser.AuthUtils.AuthProviderCreator.GetAuthProvider(authType);
            if (authProvider == null)
            {
                // No sign-in exists for this auth type (OII): the error panel, not an unsigned page.
                _browserLogger.Error("AppShellV2: no auth provider for " + authType);
                this.userControlGrid.Children.Add(getSomeThingWentWrongUserControl());
                return;
            }

            //update visiblity incase auth objects are created on different thread
            switch (authProvider.AuthType)
            {
                case FenriVex.Browser.AuthUtils.AuthType.QBDT_OII:
                    {
                        //Show ROA control only if OAuth Token is not available
                        if (authProvider.AuthProviderDetails.OAuthToken == null)
                        {
                            _bRoaControlVisible = true;
                        }
                        break;
                    }
                case FenriVex.Browser.AuthUtils.AuthType.PAYMENTS_OII:
                    {
                        string strPluginId = string.Empty;
                        strPluginId = ExpandoHelper.getValueFromExpandoObj(browserParams, "PluginId");

                        if (authProvider.PaymentsLoginState == BrareTro.PaymentsIdentity.PaymentsLoginState.OIICached)
                        {
                            _bRoaControlVisible = true;
                        }
                        break;
                    }
                default:
                    {
                        _bRoaControlVisible = false;
                        break;
                    }
            }

            //Intentionally authenticate asyncronously to reduce the time the desktop thread gets blocked
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                _authUtil = FenriVex.Browser.AuthUtils.AuthFactory.GetAuthUtil(authProvider);
                _authUtil.SetHostingGrid(userControlGrid);
                _authUtil.Authenticate(_authParam);
            })
            );

        }

        #region Control Swapping As some asyncronous call forces us to do
        /// <summary>
        /// Receives the auth result. Success loads the page now, or after the realm appears for
        /// SuccessExternal. NotAnAdmin and any other status add a message panel, SwitchUser closes
        /// the host, and exceptions become the error panel.
        /// </summary>
        private void callbackWhenDone(RoaStatus status, FenriVex.Browser.AuthUtils.IAuthHandler authHandler)
        {
            try
            {
                //hide ROA visible on Normal qbBrowserControlScene scene
                _bRoaControlVisible = false;
                if (status == RoaStatus.Success || status == RoaStatus.SuccessExternal)
                {
                    _isAuthenticated = true;

                    var realmId = LeftNavigationPane.MyApplications.Model.QIMWrapper.GetRealmId();

                    // Load on separate thread if SuccessExternal and the realm is not there yet (as QBWnd will try to 
                    // recreate the realm multiple times, which we dont want to interrupt.)
                    // Realm will be created by SSOO Registration API
                    if (status == RoaStatus.SuccessExternal && String.IsNullOrEmpty(realmId))
                    {
                        _browserLogger.Info("AppShellV2: Loading HydratedUrl on a separate thread");
                        LoadHydratedUrlOnThread(status, authHandler);
                    }
                    else
                    {
                        _browserLogger.Info("AppShellV2: Loading HydratedUrl on the same thread");
                        LoadHydratedUrl(status, authHandler);
                    }
                }
                else if (status == RoaStatus.NotAnAdmin)
                {
                    _browserLogger.Info("AppShellV2: NotAnAdmin selected in PreRoa");
                    this.userControlGrid.Children.Add(getPreRoaNotAnAdminMsgControl());
                }
                else if (status == RoaStatus.SwitchUser)
                {
                    // Closing goes through the outer host when one is known, and otherwise through
                    // this control; a zero handle tells DoClose to close this control's
                    // grandparent window.
                    IBrowserHostingWindow hostingWindow = this._hostingWindow != null
                                                          ? this._hostingWindow
                                                          : this;
                    hostingWindow.DoClose(IntPtr.Zero);
                    return;
                }
                else
                {
                    _browserLogger.Error("AppShellV2: Invalid RoaStatus = " + status);
                    this.userControlGrid.Children.Add(getSomeThingWentWrongUserControl());
                }
            }
            catch (Exception e)
            {
                _browserLogger.Error("AppShellV2: Exception in callback = " + e.ToString());
                this.userControlGrid.Children.Add(getSomeThingWentWrongUserControl());
            }
        }

        /// <summary>
        /// Waits for the realm on a thread-pool thread so the UI thread stays free. It then returns
        /// to the dispatcher with Invoke, because LoadHydratedUrl changes the grid.
        /// </summary>
        private void LoadHydratedUrlOnThread(RoaStatus status, IAuthHandler authHandler)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                WaitForRealmCreation();

                this.Dispatcher.Invoke(() =>
                {
                    LoadHydratedUrl(status, authHandler);
                });
            });
        }

        /// <summary>
        /// Polls the realm id once per second. With timeout starting at 60, the loop ends after the
        /// check made when timeout reaches 0, which is 61 checks and about 61 seconds. The caller
        /// ignores the result, and LoadHydratedUrl then applies its own realm checks.
        /// </summary>
        private bool WaitForRealmCreation()
        {
            bool bCreated = false;
            int timeout = 60;

            _qbBrowserLogger.Info("AppshellV2::Waiting for Realm Creation");

            do
            {
                var rid = LeftNavigationPane.MyApplications.Model.QIMWrapper.GetRealmId();
                if (String.IsNullOrEmpty(rid))
                {
                    System.Threading.Thread.Sleep(1000);
                    timeout--;
                }
                else
                {
                    _qbBrowserLogger.Info("AppshellV2::Realm got created");
                    bCreated = true;
                }
            }
            while (!bCreated && timeout >= 0);

            if (!bCreated)
            {
                _qbBrowserLogger.Info("AppshellV2::Realm did not get created in 1 minute");
            }

            return bCreated;
        }
        /// <summary>
        /// Runs the access checks in order, and each failing check adds its own panel and stops. It
        /// then completes an on-demand login, or turns the Url parameter into a hydrated URL and
        /// shows it. If that fails, it shows the fallback URL, and otherwise the error panel.
        /// </summary>
        private void LoadHydratedUrl(RoaStatus status, FenriVex.Browser.AuthUtils.IAuthHandler authHandler)
        {
            try
            {
                if (status == RoaStatus.Success || status == RoaStatus.SuccessExternal)
                {
                    //Make ROA invisible for Normal flow that loads application on browser                    
                    _bRoaControlVisible = false;
                    _isAuthenticated = true;

                    QBHostConfigAdapter hostConfig = new QBHostConfigAdapter();

                    //RFA: Show RFA Ctrl in case of NONADMIN user
                    if (authHandler.GetAuthProvider().AuthType == AuthType.QBDT_OII
                        && hostConfig.IsNonAdminNoRealmCheckEnabled
                        && this.GetAuthRealmRequired()
                        && !FEATURESBRIDGE.IsAdminUser()
                        && string.IsNullOrEmpty(LeftNavigationPane.MyApplications.Model.QIMWrapper.GetRealmId()))
                    {
                        this.userControlGrid.Children.Add(this.GetNonAdminNoRealmErrorControl());
                        return;
                    }

                    //RFA: Show RFA control for QBD + RFA Enabled
                    bool authRealmRequired = this.GetAuthRealmRequired();
                    bool showRFA = this.GetShowRFA();

                    // With RFA enabled, a realm required, the show-RFA flag false and an existing
                    // realm that the user is not part of, the request-for-access panel is shown.
                    if (authHandler.GetAuthProvider().AuthType == AuthType.QBDT_OII
                        && hostConfig.IsRfaEnabled
                        && authRealmRequired
                        && !showRFA
                        && !string.IsNullOrEmpty(LeftNavigationPane.MyApplications.Model.QIMWrapper.GetRealmId())
                        && !new ProxyToQB().IsUserPartOfRealm()
                        )
                    {
                        this.userControlGrid.Children.Add(this.getRequestForAccessControl());
                        return;
                    }

                    // Realm Check to be performed if we're in OII flow that requires realm.
                    if (authHandler.GetAuthProvider().AuthType == AuthType.QBDT_OII
                        && authRealmRequired
                        && string.IsNullOrEmpty(LeftNavigationPane.MyApplications.Model.QIMWrapper.GetRealmId()))
                    {
                        _browserLogger.Error("AppShellV2:Realm check failed for OII + Realm");
                        this.userControlGrid.Children.Add(this.getRealmCreationFailureUserControl());
                        return;
                    }

                    //For OII User MMA/CA Role Check 
                    if (this.GetAuthMMACARoleCheckRequired()
                        && authHandler.GetAuthProvider().AuthType == AuthType.QBDT_OII
                        && authRealmRequired)
                    {
                        RealmUserExecutionStatus realmUserExecutionStatus = RealmUserExecutionStatus.UnKnown;
                        // The call reports its own outcome in realmUserExecutionStatus; the role
                        // flag is read only when that outcome is Success, and any other outcome
                        // shows the generic error.
                        Boolean isMMACARole = ROAHelper.Utils.ProxyToQb.IsUserMMAorCAofRealm(ref realmUserExecutionStatus);
                        if (realmUserExecutionStatus == RealmUserExecutionStatus.Success)
                        {
                            if (!isMMACARole)
                            {
                                _browserLogger.Error("AppShellV2:MMA CA Role check failed. User is not MMA/CA");
                                this.userControlGrid.Children.Add(this.getMMACARoleErrControl());
                                return;
                            }
                            else
                            {
                                _browserLogger.Error("AppShellV2: MMA CA Role check succeeded");
                            }
                        }
                        else
                        {
                            _browserLogger.Error("AppShellV2:MMA CA Role checkAPI call failed + error:" + realmUserExecutionStatus.ToString());
                            this.userControlGrid.Children.Add(this.getSomeThingWentWrongUserControl());
                            return;
                        }
                    }

                    // In on-demand mode the page is already loaded, so authentication success only
                    // needs to be reported, not navigated to.
                    if (_isOnDemandAuthMode)
                    {
                        OnDemandLoginHydrateComplete();
                        return;
                    }
                    dynamic browserParams = _browserParam;

                    string urlhostname = browserParams.Url;
                    bool enableUrlMarkerUpdate = GetAuthUrlRealmMarkerEnabled();
                    // When enabled for a realm-requiring QBDT_OII flow, every occurrence of the
                    // AUTHURLREALMMARKER text in the URL is replaced by the current realm id.
                    if (enableUrlMarkerUpdate
                       && authHandler.GetAuthProvider().AuthType == AuthType.QBDT_OII
                       && authRealmRequired)//NonRealm flow. Update Url with Realm value
                    {
                        _browserLogger.Error("AppShellV2: Realm Url Marker Enabled. OldUrl: " + urlhostname);
                        string realm = LeftNavigationPane.MyApplications.Model.QIMWrapper.GetRealmId();
                        urlhostname = urlhostname.Replace(FenriVex.Browser.Utils.QBBrowserParam.AUTHURLREALMMARKER, realm);
                        _browserLogger.Error("AppShellV2: Realm Url Marker Replaced. NewUrl: " + urlhostname);
                    }

                    var hydratedUrl = authHandler.GetHydratedURL(urlhostname);

                    if (!string.IsNullOrEmpty(hydratedUrl))
                    {
                        //Final url to hydrate with available from QIM
                        //Decide if we get to ChromiumBrowser or SomethingWentWrongUserControl
                        browserParams.Url = hydratedUrl;
                        try
                        {
                            this._browserCoreControl = GetBrowserCoreControl(browserParams);
                            if (this._browserCoreControl != null)
                            {
                                this.userControlGrid.Children.Add(this._browserCoreControl);
                            }
                        }
                        catch (Exception e) when (!(this._wndType == WINDOW_TYPE.EMBEDDED))
                        {
                            //We are here when the GetBrowserCoreControl fails, hence mshtml.dll is corrupt.
                            _browserLogger.Error("AppShellV2: GetBrowserCoreControl Failed. Exception = " + e.Message);
                            this.userControlGrid.Children.Add(this.getSomeThingWentWrongUserControl());
                        }
                    }
                    else if (_browserParam.Any(x => x.Key == QBBrowserParam.AUTHFAILUREFALLBACKURL && x.Value != null) && !string.IsNullOrEmpty(browserParams.AuthFailureFallbackUrl))
                    {
                        browserParams.Url = browserParams.AuthFailureFallbackUrl;
                        System.Windows.Controls.UserControl fallbackControl = GetBrowserCoreControl(browserParams);
                        if (fallbackControl != null)
                        {
                            this.userControlGrid.Children.Add(fallbackControl);
                        }
                    }
                    else
                    {
                        _browserLogger.Error("AppShellV2:Hydration Failed,Showing something went wrong");
                        this.userControlGrid.Children.Add(this.getSomeThingWentWrongUserControl());
                    }// hydratedUrl null or empty check
                }
                else if (status == RoaStatus.NotAnAdmin)
                {
                    _browserLogger.Info("AppShellV2: NotAnAdmin selected in PreRoa");
                    this.userControlGrid.Children.Add(this.getPreRoaNotAnAdminMsgControl());
                }
                else
                {
                    _browserLogger.Error("AppShellV2: Invalid RoaStatus = " + status);
                    this.userControlGrid.Children.Add(this.getSomeThingWentWrongUserControl());
                }
            }
            catch (Exception e)
            {
                _browserLogger.Error("AppShellV2: Something went wrong (throwing exception) = " + e.ToString());
                this.userControlGrid.Children.Add(this.getSomeThingWentWrongUserControl());
            }
        }

        #endregion
        #region OnDemand methods
        private System.Windows.Controls.UserControl getPreRoaNotAnAdminMsgControl()
        {
            return new QBPreRoaNotAnAdminMsg();
        }
        private UserControl getSomeThingWentWrongUserControl()
        {
            return new SomethingWentWrong();
        }

        private UserControl getRealmCreationFailureUserControl()
        {
            // Error panels that can close the browser get the outer host when one is set, and
            // otherwise this control.
            IBrowserHostingWindow hostingWindow = this._hostingWindow != null
                                                  ? this._hostingWindow
                                                  : this;
            return new QBRealmCreationError(hostingWindow, _qbBrowserLogger);
        }

        private UserControl getRequestForAccessControl()
        {
            IBrowserHostingWindow hostingWindow = this._hostingWindow != null
                                                  ? this._hostingWindow
                                                  : this;
            return new QBRequestForAccessCtrl(hostingWindow, _qbBrowserLogger);
        }

        private UserControl getMMACARoleErrControl()
        {
            IBrowserHostingWindow hostingWindow = this._hostingWindow != null
                                                  ? this._hostingWindow
                                                  : this;
            return new QBMMACARoleErrCtrl(hostingWindow, _qbBrowserLogger);
        }

        private UserControl GetNonAdminNoRealmErrorControl()
        {
            return new QBNonAdminNoRealmError();
        }

        /// <summary>
        /// Creates the page control through BrowserPlatform. For embedded windows it first applies
        /// the shared handler options and makes this control the hosting window, so later paste,
        /// close and HAP handling runs here.
        /// </summary>
        private System.Windows.Controls.UserControl GetBrowserCoreControl(System.Dynamic.ExpandoObject obj)
        {
            if (this._wndType == WINDOW_TYPE.EMBEDDED)
            {
                //Just be safe and set the options for our Control if done via url in GetHydratedUrl call
                dynamic browserParam = obj;
                browserParam.HandlerOptions = FenriVex.Browser.Utils.QBPlatformJSON.qbBrowserHandlerOptions;
                //Modify hosting client to current user control window as we want all dependencies CEF paste, Blocking hap to interefere
                //in qbBrowserEmbeddedControl only
                this._hostingWindow = this;
            }
            return BrowserCore.BrowserPlatform.Instance.createBrowserControlEx(obj, this._hostingWindow);
        }
        /// <summary>
        /// Defaults to true. A missing or empty value gives true, as does any exception. An
        /// unparsable value gives false, because Boolean.TryParse writes false to result when it
        /// fails.
        /// </summary>
        private bool GetAuthRealmRequired()
        {
            bool result = true; //Default to showing realm ignoring any error
            try
            {
                string realmRequired = ExpandoHelper.getValueFromExpandoObj(_browserParam, QBBrowserParam.AUTHREALMREQUIRED);
                if (!string.IsNullOrEmpty(realmRequired) && Boolean.TryParse(realmRequired.ToUpper(), out result))
                {
                    return result;
                }
            }
            catch (Exception)
            {
                return true;
            }

            return result;
        }
        /// <summary>
        /// Returns true only when the parameter parses as true; missing or invalid values and
        /// exceptions give false.
        /// </summary>
        private bool GetShowRFA()
        {
            bool result = false;
            try
            {
                string showRFA = ExpandoHelper.getValueFromExpandoObj(_browserParam, QBBrowserParam.RFASHOWRFA);
                if (!string.IsNullOrEmpty(showRFA) && Boolean.TryParse(showRFA.ToUpper(), out result))
                {
                    return result;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return result;
        }


        /// <summary>
        /// Enables the MMA/CA role check in LoadHydratedUrl only when the parameter parses as true.
        /// </summary>
        private bool GetAuthMMACARoleCheckRequired()
        {
            bool result = false; //Default to not showinf MMA CA check
            try
            {
                string mMACARoleCheckRequired = ExpandoHelper.getValueFromExpandoObj(_browserParam, QBBrowserParam.AUTHMMACAROLECHECKREQUIRED);
                if (!string.IsNullOrEmpty(mMACARoleCheckRequired) && Boolean.TryParse(mMACARoleCheckRequired.ToUpper(), out result))
                {
                    return result;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return result;
        }
        /// <summary>
        /// Enables realm-marker replacement in the URL only when the parameter parses as true.
        /// </summary>
        private bool GetAuthUrlRealmMarkerEnabled()
        {
            bool result = false;
            try
            {
                string realmMarkerEnabled = ExpandoHelper.getValueFromExpandoObj(_browserParam, QBBrowserParam.AUTHURLREALMMARKERENABLED);
                if (!string.IsNullOrEmpty(realmMarkerEnabled) && Boolean.TryParse(realmMarkerEnabled.ToUpper(), out result))
                {
                    return result;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return result;
        }
        #endregion
        /// <summary>
        /// Posts WM_CLOSE from the dispatcher instead of closing directly. A zero handle targets
        /// the grandparent of this control's own window; any other handle is closed as given.
        /// </summary>
        public void DoClose(IntPtr WindowHanlde)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (WindowHanlde == IntPtr.Zero)
                {
                    HwndSource source = (HwndSource)HwndSource.FromVisual(this);
                    if (source != null)
                    {
                        PostMessage(GetParent(GetParent(source.Handle)), WM_CLOSE, 0, 0);
                    }
                }
                else
                {
                    PostMessage(WindowHanlde, WM_CLOSE, 0, 0);
                }
            })
            );
            return;
        }
        /// <summary>
        /// Asks the outer host only when it is a different object; otherwise it returns true, which
        /// also stops the call from recursing into itself.
        /// </summary>
        public bool CanCloseBrowser()
        {
            if (_hostingWindow == null || _hostingWindow == this)
                return true;

            return _hostingWindow.CanCloseBrowser();
        }

        /// <summary>
        /// Hides or shows the already loaded page only during on-demand authentication; otherwise
        /// it does nothing.
        /// </summary>
        private void SetBrowserCoreControlVisibilty(System.Windows.Visibility showHide)
        {
            if (_isOnDemandAuthMode && this._browserCoreControl != null)
            {
                this._browserCoreControl.Visibility = showHide;
            }
        }
        #region OnDemand QB Scene

        /// <summary>
        /// Starts re-authentication over an existing page. It needs an auth type other than NONE
        /// and a callback, and otherwise returns false without changing state. The hide is queued
        /// on the dispatcher, while authenticateAndNavigate runs at once and uses the stored auth
        /// type.
        /// </summary>
        public bool OnDemandLoginHydrate(AuthType odAuthType, IODAuthCallback odAuthCallBack)
        {
            bool bRetVal = true;
            if (odAuthType != FenriVex.Browser.AuthUtils.AuthType.NONE && odAuthCallBack != null)
            {
                _odAuthType = odAuthType;
                _odAuthCallBack = odAuthCallBack;
                _isOnDemandAuthMode = true;

                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    SetBrowserCoreControlVisibilty(System.Windows.Visibility.Hidden);
                })
                );
                authenticateAndNavigate();
            }
            else
            {
                bRetVal = false;
                _browserLogger.Error("AppShellV2: Invalid Parameter : AuthType or odAuthCallBack for On Demand authentication");
            }
            return bRetVal;
        }

        //This currently handle only Success from RoaStatus.
        //In future,other failures should be handled,if required.
        private void OnDemandLoginHydrateComplete()
        {
            _browserLogger.Info("AppShellV2: On demand login complete, execute callback of OnDemandAuth");
            bool handled = true;
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                SetBrowserCoreControlVisibilty(System.Windows.Visibility.Visible);
                //if call back is succeded then,plugin has logged in.
                _odAuthCallBack.odAuthSucceded(ref handled);
                if (!handled)
                {
                    _browserLogger.Error("AppShellV2: On Demand Login and Hydrate Failed, odAuthSucceded callback not handled");
                    this.userControlGrid.Children.Add(this.getSomeThingWentWrongUserControl());
                }
                // Resets the on-demand state after the callback, so the next
                // authenticateAndNavigate goes back to the Auth parameter.
                _isOnDemandAuthMode = false;
                _odAuthType = FenriVex.Browser.AuthUtils.AuthType.NONE;
            })
            );
        }
        #endregion
    }
}
