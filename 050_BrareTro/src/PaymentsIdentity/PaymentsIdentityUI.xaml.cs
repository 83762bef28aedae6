/*
 * Runs a WPF dialog that shows either an embedded sign-in control grid or a web browser grid,
 * picking one by the mode given to the constructor. The constructor sizes the window, shares one
 * script bridge with three browsers and hooks Browser's navigation and key events; Window_Loaded
 * then changes native window styles and calls LoadGridControl, which picks the grid and URL for
 * the mode. Login results come back through delegates registered on ROAControl, which pass
 * credentials to the sign-in singleton and then either notify the page through jsBridge or
 * navigate Browser. Each Browser navigation passes browser_Navigating, which cancels it after a
 * pending backspace, for a host outside two domain suffixes, or when offline. The blockNavigation
 * flag is shared by the key handler, SwitchToGrid, NavigateToURL and the navigating handler.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Specialized;

// Third party library
using ManagedCommon.Utils.Tracing;
using ManagedConfigEngine;
using System.Diagnostics;
using mshtml;
using System.Runtime.InteropServices;

// ROA Library
using ROAHelper;
using ROAHelper.Model;
using ROAHelper.Utils;
using ROAHelper.View;
using System.Windows.Navigation;
using BrareTro.PaymentsOnboarding;
using LeftNavigationPane;

namespace BrareTro.PaymentsIdentity
{
    /// <summary>
    /// Interaction logic for PaymentsIdentityUI.xaml
    /// </summary>
    public partial class PaymentsIdentityUI : Window
    {
        #region Dll imports to program window appearance for modality, Removing Cancel Button

        
        /// <summary>
        /// Index for the extended window style in Get/SetWindowLong; WS_EX_DLGMODALFRAME gives the
        /// window a dialog frame, which Window_Loaded ORs in.
        /// </summary>
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_DLGMODALFRAME = 0x0001;
        /// <summary>
        /// Message that sets or clears a window icon; Window_Loaded sends it with a zero icon
        /// handle.
        /// </summary>
        private const uint WM_SETICON = 0x0080;
        private const int GWL_STYLE = -16;
        /// <summary>
        /// Declared as long so the 64-bit path can mask the ToInt64 value directly; the 32-bit path
        /// casts it to int, and 0x00080000 fits in an int.
        /// </summary>
        private const long WS_SYSMENU = 0x00080000L;

        /// <summary>
        /// GetWindowLongPtr and SetWindowLongPtr are exported only by 64-bit user32, so every
        /// caller picks them or the non-Ptr pair by Environment.Is64BitProcess.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetWindowLongPtr(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowLongPtr(IntPtr hwnd, int index, IntPtr newStyle);

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height, uint flags);

        /// <summary>
        /// Combined with SWP_FRAMECHANGED so SetWindowPos only reapplies a changed frame style; the
        /// position and size arguments are ignored.
        /// </summary>
        public const uint SWP_FRAMECHANGED = 0x20;
        public const uint SWP_NOSIZE = 0x0001;                 // Retains the current size (ignores the cx and cy members). 
        public const uint SWP_NOMOVE = 0x0002;                 // Retains the current position (ignores X and Y members). 

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

        #endregion

        /// <summary>
        /// Created in the constructor; LoadGridControl reads the auth id from it and SetIUSOptions
        /// asks it whether MAS is enabled.
        /// </summary>
        public ProxyToQB proxyToQb;
        /// <summary>
        /// One instance is the scripting object of the main, header and footer browsers, so script
        /// in any of the three pages calls into this same bridge.
        /// </summary>
        public PaymentsIdentityScriptBridge jsBridge;
        
        // To track blocking of navigation on form submissions and the specific scenario when its a keyboard back button
        public bool blockNavigation { get; set; }

        //Used to track whether ECR URI needs to be tracked
        public bool IsECRFlow { get; set; }

        //Show or Hide Cancel Button
        public bool CloseButtonVisibility { get; set; }

        /// <summary>
        /// The login UIs base url used to parse query string parameters.
        /// </summary>
        private string baseurl = "";
        /// <summary>
        /// Set once in the constructor; it selects the grid and URL in LoadGridControl, the
        /// callback in SetIUSOptions, how login results are handled and whether Escape closes the
        /// window.
        /// </summary>
        private PaymentsIdentityUIMode _mode;

        //Width and Height of Chromium Browser
        private const uint HeightOfCefBrowser = 680;
        /// <summary>
        /// Used only when ProxyToQB.CheckIfCefEnabled is true; otherwise ROAControl keeps the size
        /// from the markup.
        /// </summary>
        private const uint WidthOfCefBrowser = 600;
        /// <summary>
        /// dim and point come from the caller; point is used only in onboarding mode with the full
        /// client shown, otherwise the window keeps its markup startup location.
        /// </summary>
        public PaymentsIdentityUI(PaymentsIdentityUIMode mode, string title, Size dim, Point point)
        {
            InitializeComponent();
            if (ProxyToQB.CheckIfCefEnabled())
            {
                ROAControl.Height = HeightOfCefBrowser;
                ROAControl.Width = WidthOfCefBrowser;
            }

            // Only this case places the window at point. Left and Top are not clamped to the work
            // area, only width and height are.
            if (mode == PaymentsIdentityUIMode.UI_PAYMENTS_ONBOARDING &&
                PaymentsIdentityConfiguration.Instance.ShowFullClient())
            {
                SetWindowSizeAndPosition(dim.Width, dim.Height, point.X, point.Y);
            }
            else
            {
                SetWindowSize(dim.Width, dim.Height);
            }
            SetTitle(title);

            proxyToQb = new ProxyToQB();
            jsBridge = new PaymentsIdentityScriptBridge(this);
            // All three browsers get the same bridge, so a call from header or footer script
            // reaches the same window state as one from the main page.
            Browser.ObjectForScripting = jsBridge;
            Header_Browser.ObjectForScripting = jsBridge;
            Footer_Browser.ObjectForScripting = jsBridge;

            // Stored before Window_Loaded runs, because LoadGridControl there branches on it.
            _mode = mode;
            blockNavigation = false;

            IsECRFlow = false;
            // Removing each handler before adding it keeps at most one subscription of each per
            // browser.
            Browser.Navigated -= new NavigatedEventHandler(browser_Navigated);
            Browser.Navigated += new NavigatedEventHandler(browser_Navigated);
            Browser.Navigating -= new NavigatingCancelEventHandler(browser_Navigating);
            Browser.Navigating += new NavigatingCancelEventHandler(browser_Navigating);
            Browser.PreviewKeyDown -= new KeyEventHandler(browser_PreviewKeyDown);
            Browser.PreviewKeyDown += new KeyEventHandler(browser_PreviewKeyDown);

            // Defaults to visible; a caller must set it false before the window loads, since
            // Window_Loaded reads it only once.
            CloseButtonVisibility = true;
        }
        /// <summary>
        /// Shows the sign-in control with the stored payments email, editable, on the sign-in page
        /// rather than sign-up.
        /// </summary>
        public void ShowLoginWindowNonPaymentsAccount()
        {
            SwitchToGrid(IUSControl_Grid);
            string emailID = PaymentsIdentityManager.Instance.GetPaymentsUserEmailId();
            LoadIUSControl(emailID, false, false);
        }
        /// <summary>
        /// Clamps each side to the desktop work area independently; e.g. 1200x1200 on a 1920x1040
        /// work area gives 1200x1040, while 800x600 is kept as is.
        /// </summary>
        public void SetWindowSize(double width,double height)
        {
            Rect dim = SystemParameters.WorkArea;
            Width = Math.Min(width, dim.Width);
            Height = Math.Min(height, dim.Height);
        }

        /// <summary>
        /// Manual startup location is needed, otherwise WPF would override Left and Top with its
        /// own placement when the window is shown.
        /// </summary>
        public void SetWindowSizeAndPosition(double width, double height, double x, double y)
        {
            Rect dim = SystemParameters.WorkArea;
            WindowStartupLocation = WindowStartupLocation.Manual;
            Left = x;
            Top = y;
            Width = Math.Min(width, dim.Width);
            Height = Math.Min(height, dim.Height);
        }

        public void SetTitle(string title)
        {
            this.Title = title;
        }

        /// <summary>
        /// Runs once the native handle exists, so the Win32 style calls here have a valid window to
        /// act on.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            IntPtr hwnd;
            var interopHelper = new System.Windows.Interop.WindowInteropHelper(this);
            hwnd = interopHelper.Handle;

            // A 32-bit process has no GetWindowLongPtr export, so it uses the int-sized pair
            // instead.
            if (Environment.Is64BitProcess)
            {
                IntPtr extendedStyle = GetWindowLongPtr(hwnd, GWL_EXSTYLE);
                // ORs the dialog-frame bit into the existing extended style, keeping every other
                // bit.
                SetWindowLongPtr(hwnd, GWL_EXSTYLE, new IntPtr(extendedStyle.ToInt64() | WS_EX_DLGMODALFRAME));
            }
            else
            {
                int extendedStyle = GetWindowLong(hwnd, GWL_EXSTYLE);
                SetWindowLong(hwnd, GWL_EXSTYLE, extendedStyle | WS_EX_DLGMODALFRAME);
            }

            // wParam 1 and 0 address the big and small icons; sending a zero icon handle for both
            // clears them, so the dialog frame shows no title-bar icon.
            SendMessage(hwnd, WM_SETICON, new IntPtr(1), IntPtr.Zero);
            SendMessage(hwnd, WM_SETICON, IntPtr.Zero, IntPtr.Zero);
            // Read only here; changing CloseButtonVisibility later has no effect, so
            // HideCloseButton or ShowCloseButton must then be called directly.
            if (!CloseButtonVisibility)
            {
                HideCloseButton();
            }
            // Content is loaded last, after the native frame has been styled.
            LoadGridControl();
        }

        /// <summary>
        /// Clearing WS_SYSMENU removes the system menu and with it the caption's close button;
        /// ShowCloseButton sets the same bit back.
        /// </summary>
        public void HideCloseButton()
        {
            IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            if (Environment.Is64BitProcess)
            {
                SetWindowLongPtr(hwnd, GWL_STYLE, new IntPtr(GetWindowLongPtr(hwnd, GWL_STYLE).ToInt64() & ~WS_SYSMENU));
            }
            else
            {
                // ~(int)WS_SYSMENU is a mask with only that bit cleared, so the AND drops the
                // system menu and leaves every other style bit as it was.
                SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~(int)WS_SYSMENU);
            }
            // Without SWP_FRAMECHANGED the new style would not be redrawn until the frame next
            // changes; NOSIZE and NOMOVE make the passed coordinates irrelevant.
            PaymentsIdentityUI.SetWindowPos(hwnd, IntPtr.Zero, (int)this.Left, (int)this.Top, (int)this.Width, (int)this.Height, SWP_FRAMECHANGED | SWP_NOSIZE | SWP_NOMOVE);
        }

        /// <summary>
        /// Show close button when we navigate to links that do not support redirect via embedded browser, example: customer service link.
        /// </summary>
        public void ShowCloseButton()
        {
            // Mirror of HideCloseButton: ORs WS_SYSMENU back in and forces a frame redraw.
            IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            if (Environment.Is64BitProcess)
            {
                SetWindowLongPtr(hwnd, GWL_STYLE, new IntPtr(GetWindowLongPtr(hwnd, GWL_STYLE).ToInt64() | WS_SYSMENU));
            }
            else
            {
                SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) | (int)WS_SYSMENU);
            }
            PaymentsIdentityUI.SetWindowPos(hwnd, IntPtr.Zero, (int)this.Left, (int)this.Top, (int)this.Width, (int)this.Height, SWP_FRAMECHANGED | SWP_NOSIZE | SWP_NOMOVE);
        }

        /// <summary>
        /// Shows the grid and loads the page that belong to the current mode.
        /// </summary>
        private void LoadGridControl()
        {
            // Also called from ValidateConnectivity after the offline dialog, so it must restart
            // the mode's flow from scratch each time.
            string url = "";

            var interopHelper = new System.Windows.Interop.WindowInteropHelper(this);
            IntPtr windowHandle = interopHelper.Handle;
            // Sign-in and payments-linking modes first try to skip the sign-in control by reusing
            // existing core auth tokens.
            if ((_mode == PaymentsIdentityUIMode.UI_LOGIN_ROA) || (_mode == PaymentsIdentityUIMode.UI_PAYMENTS_LINKING))
            {
                bool hasCoreAuthTokens = false;
                hasCoreAuthTokens = PaymentsIdentitySignIn.Instance.UnscopedforCoreAuth();
                // Hydration needs all three: unscoped core auth tokens, no auth id from the proxy,
                // and a configuration flag equal to "true" in any letter case, since it is
                // lowercased before the compare.
                if (hasCoreAuthTokens && String.IsNullOrEmpty(proxyToQb.GetAuthId()) &&
                    string.Compare(PaymentsIdentityConfiguration.Instance.isRealmMergeLinkingHydrationEnabled().ToLower(), "true") == 0)
                {
                    // The outcome is tracked as "True" or "False", the bool's ToString text.
                    bool result = PaymentsIdentitySignIn.Instance.SetCoreAuthTokens();
                    PaymentsIdentityManager.Instance.TrackOIIRealmMergeEvent("CoreAuthHydrationtoPayments", result.ToString());
                    // On success the sign-in control is skipped and the linking page opens
                    // directly in Browser.
                    if (result == true)
                    {
                        TraceMessage.Debug("Hydrating Payments linking flow");
                        SwitchToGrid(WebBrowser_Grid);
                        url = PaymentsIdentitySignIn.Instance.GetPaymentsLinkingURL(windowHandle);
                        Browser.Navigate(new Uri(url));
                        TraceMessage.Info("Payments linking completed via Hydration");
                    }
                    else
                    {
                        // Failed hydration falls back to the same sign-in control as when
                        // hydration is not attempted.
                        SwitchToGrid(IUSControl_Grid);
                        string emailID = PaymentsIdentityManager.Instance.GetPaymentsUserEmailId();
                        LoadIUSControl(emailID, false, false);
                    }
                }
                else
                {
                    SwitchToGrid(IUSControl_Grid);
                    string emailID = PaymentsIdentityManager.Instance.GetPaymentsUserEmailId();
                    LoadIUSControl(emailID, false, false);
                }
            }
            else if (_mode == PaymentsIdentityUIMode.UI_LINKING_POST_LOGIN)
            {
                // Post-login linking needs no sign-in control; it goes straight to the linking
                // page built for this window handle.
                SwitchToGrid(WebBrowser_Grid);
                url = PaymentsIdentitySignIn.Instance.GetPaymentsLinkingURL(windowHandle);
                Browser.Navigate(new Uri(url));
            }
            else if (_mode == PaymentsIdentityUIMode.UI_USER_MANAGEMENT_NO_REALM_ACCESS)
            {
                SwitchToGrid(WebBrowser_Grid);
                // The bool selects the user-management URL variant: false here for no realm
                // access, true in the next branch.
                url = PaymentsIdentitySignIn.Instance.GetPaymentsUserManagementURL(false, windowHandle);
                Browser.Navigate(new Uri(url));
            }
            else if (_mode == PaymentsIdentityUIMode.UI_USER_MANAGEMENT)
            {
                SwitchToGrid(WebBrowser_Grid);
                url = PaymentsIdentitySignIn.Instance.GetPaymentsUserManagementURL(true, windowHandle);
                Browser.Navigate(new Uri(url));
            }
            else if (_mode == PaymentsIdentityUIMode.UI_PAYMENTS_ONBOARDING)
            {
                SwitchToGrid(WebBrowser_Grid);
                // Onboarding starts at the sign-up URL held by the PaymentsSignUp singleton.
                url = PaymentsSignUp.Instance.SignupUrl;
                Browser.Navigate(new Uri(url));
            }
            else if (_mode == PaymentsIdentityUIMode.UI_ECR_PENDING)
            {
                SwitchToGrid(WebBrowser_Grid);
                url = PaymentsIdentitySignIn.Instance.GetECRPendingURL();
                Browser.Navigate(new Uri(url));
            }
            else
            {
                // Every mode not matched above, UI_LOGIN_BROWSER among them, opens the identity
                // creation page.
                SwitchToGrid(WebBrowser_Grid);
                url = PaymentsIdentitySignIn.Instance.GetPaymentsIdentityCreationURL();
                Browser.Navigate(new Uri(url));
            }
        }

        /// <summary>
        /// Closing is only intercepted while the sign-in grid and its control are both visible;
        /// closing from the browser grid always proceeds.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // If login window is closed
            if (IUSControl_Grid.Visibility == Visibility.Visible && ROAControl.Visibility == Visibility.Visible)
            {
                // If login request is sent, but login process is not finished, cancel window closing.
                if (ROAControl.IUSState == IUSWidgetState.IUS_STATE_LOGIN_REQUEST)
                {
                    // A login request in flight cancels the close, so the login callback still has
                    // a window to act on.
                    MessageBox.Show("Login in progress. Please wait for operation to finish.", "Login", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    e.Cancel = true;
                }
                else if (ROAControl.IUSState > IUSWidgetState.IUS_STATE_NONE)
                {
                    // Relies on the enum order: any state above NONE is replaced by the
                    // cancel-close state, so the control's state records that the user closed the
                    // window.
                    ROAControl.IUSState = IUSWidgetState.IUS_STATE_CANCEL_CLOSE_WINDOW;
                }
            }
        }

        /// <summary>
        /// Handlers are removed before Browser is disposed, so a late event cannot reach a disposed
        /// control.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            Browser.Navigated -= new NavigatedEventHandler(browser_Navigated);
            Browser.Navigating -= new NavigatingCancelEventHandler(browser_Navigating);
            Browser.PreviewKeyDown -= new KeyEventHandler(browser_PreviewKeyDown);
            Browser.Dispose();
            ROAControl?.Dispose();
        }

        /// <summary>
        /// Escape cancels the dialog in every mode except UI_LOGIN_BROWSER. Setting DialogResult
        /// requires the window to have been opened with ShowDialog.
        /// </summary>
        private void Window_OnKeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Escape) && (_mode != PaymentsIdentityUIMode.UI_LOGIN_BROWSER))
            {
                e.Handled = true;
                this.DialogResult = false;
                this.Close();
            }
        }

        /// <summary>
        /// Exactly one of the two grids is shown when either is passed; any other grid hides both.
        /// The object casts force a reference comparison.
        /// </summary>
        public void SwitchToGrid(Grid showThis)
        {
            WebBrowser_Grid.Visibility = (object)showThis == WebBrowser_Grid ? Visibility.Visible : Visibility.Hidden;
            IUSControl_Grid.Visibility = (object)showThis == IUSControl_Grid ? Visibility.Visible : Visibility.Hidden;
            // Clears a backspace block left by browser_PreviewKeyDown, so it cannot cancel the
            // first navigation after a grid switch.
            blockNavigation = false;
        }

        /// <summary>
        /// Generate parameters and load IUS WPF control. The widget type determines what UI control mode to use.
        /// </summary>
        /// <param name="email"></param>
        /// <param name="email_readonly"></param>
        /// <param name="openWithSignUpPage"></param>
        public void LoadIUSControl(string email, bool email_readonly, bool openWithSignUpPage)
        {
            // Options and grid layout are set before LoadIUSWidget, so the widget starts with
            // them.
            TraceMessage.Info("WASABI: Login: Loading IUS WPF control");
            SwitchToGrid(IUSControl_Grid);

            ROAControl.IUSOptions = PaymentsIdentitySignIn.Instance.iUSOptions;
            // Options carry a fixed product string and the mode's enum name.
            ROAControl.ROAOptions = new ROAOptions("QBDT_PAYMENTS", _mode.ToString());
            SetIUSOptions(email, email_readonly, openWithSignUpPage);
            SetIUSControlGridProperties();

            // load the IUS widget
            ROAControl.LoadIUSWidget();
        }

        private void SetIUSOptions(string email, bool email_readonly, bool openWithSignUpPage)
        {
            // Just pass email ID if there is, otherwise call getUserEmailDetails to get latest user email
            if (!Helper.IsNullOrEmpty(email))
            {
                ROAControl.IUSOptions.UserEmailID = email;
                ROAControl.IUSOptions.IsUserIdReadOnly = email_readonly;
            }

            // Picks the login-success delegate by mode: onboarding gets its own callback, every
            // other mode gets the post-login callback.
            switch (_mode)
            {
                // If Sign-In mode, make sure delegates are cleared and then register new callback if not registered. ROAWPFControl just decrements call back counter upon callback.
                case PaymentsIdentityUIMode.UI_LOGIN_ROA:

                    // Get status from BrareTro for account status and disable signup option for approved by backend
                    if (!proxyToQb.IsMASEnable() && PaymentsSignUp.Instance.IsSpaStatusNotApproved())
                    {
                        // When MAS is off and the SPA status is not approved, the email is locked
                        // and the sign-up link hidden, so only the existing account can sign in.
                        ROAControl.IUSOptions.IsUserIdReadOnly = true;
                        ROAControl.IUSOptions.ShowSignupLink = false;
                    }

                    // LoadIUSControl may run again after a reload; removing before adding keeps
                    // the callback subscribed once, so one login does not fire it twice.
                    ROAControl._cb -= new IUSHelper.DelegateLoginSuccessful(ROAControlPostLoginCallback);
                    ROAControl._cb += new IUSHelper.DelegateLoginSuccessful(ROAControlPostLoginCallback);
                    break;
                case PaymentsIdentityUIMode.UI_PAYMENTS_ONBOARDING:
                    //User who wants to signup for payments will see the WELCOME/SignIn/Signup ROA screen
                    ROAControl.IUSOptions.ShowSignupLink = true;
                    // Same remove-then-add pattern for the onboarding callback.
                    ROAControl._cb -= new IUSHelper.DelegateLoginSuccessful(ROAControlPaymentsOnboardingCallback);
                    ROAControl._cb += new IUSHelper.DelegateLoginSuccessful(ROAControlPaymentsOnboardingCallback);
                    break;
                default:
                    ROAControl._cb -= new IUSHelper.DelegateLoginSuccessful(ROAControlPostLoginCallback);
                    ROAControl._cb += new IUSHelper.DelegateLoginSuccessful(ROAControlPostLoginCallback);
                    break;
            }

            // PostSignInPage() will handle what to do with the login response.
            if (!Helper.IsNullOrEmpty(ROAControl.IUSOptions.UserEmailID))
            {
                //URL encode. The shared options may already hold the encoded email of an earlier load,
                // so it is decoded first and never encoded twice.
                ROAControl.IUSOptions.UserEmailID = Uri.EscapeDataString(Uri.UnescapeDataString(ROAControl.IUSOptions.UserEmailID));
            }
            else
            {
                // For creation, user ID can be changed. user can switch from create to login.
                ROAControl.IUSOptions.IsUserIdReadOnly = false;
            }
            // Set on every load, so an earlier sign-up request does not carry over.
            ROAControl.IUSOptions.OpenSignUpURL = openWithSignUpPage;
        }

        /// <summary>
        /// Only onboarding changes the layout: header and footer rows take heights from
        /// PaymentsSignUp and show their own pages. The grid needs at least three row definitions
        /// for index 2.
        /// </summary>
        private void SetIUSControlGridProperties()
        {
            switch (_mode)
            {
                case PaymentsIdentityUIMode.UI_PAYMENTS_ONBOARDING:
                    IUSControl_Grid.RowDefinitions[0].Height = new GridLength(PaymentsSignUp.Instance.HeaderHeight);
                    IUSControl_Grid.RowDefinitions[2].Height = new GridLength(PaymentsSignUp.Instance.FooterHeight);
                    // Opaque light grey-blue, ARGB 255, 244, 245, 248, behind the sign-in control.
                    IUSControl_Grid.Background = new SolidColorBrush(Color.FromArgb(255, 244, 245, 248));
                    Header_Browser.Visibility = Visibility.Visible;
                    Footer_Browser.Visibility = Visibility.Visible;
                    Header_Browser.Navigate(new Uri(PaymentsSignUp.Instance.HeaderURL));
                    Footer_Browser.Navigate(new Uri(PaymentsSignUp.Instance.FooterURL));
                    break;
                default:
                    break;
            }
        }

        #region ROA control callbacks
        /// <summary>
        /// Handles the login response according to the current mode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="creds">Response from login.</param>
        /// <returns></returns>
        public IUSStatusCode ROAControlPostLoginCallback(object sender, OAuthCredentials creds)
        {
            // The result depends on the mode: UI_LOGIN_ROA returns ProcessLoginResponse's SUCCESS;
            // UI_LOGIN_BROWSER returns SetCommandResponse's UNKNOWN; linking and any other mode
            // return the initial UNKNOWN, and other modes do nothing.
            IUSStatusCode retcode = IUSStatusCode.IUS_STATUS_UNKNOWN;
            TraceMessage.Info("WASABI: Execute post login callback");

            if (_mode == PaymentsIdentityUIMode.UI_LOGIN_BROWSER)
            {
                retcode = SetCommandResponse(creds);
            }
            else if (_mode == PaymentsIdentityUIMode.UI_LOGIN_ROA)
            {
                PaymentsLoginState state = PaymentsLoginState.UNKNOWN;
                retcode = ProcessLoginResponse(creds, ref state);
            }
            else if (_mode == PaymentsIdentityUIMode.UI_PAYMENTS_LINKING)
            {
                PaymentsLoginState state = PaymentsLoginState.UNKNOWN;
                // Its return value is ignored; only the state it fills by ref decides whether the
                // linking page opens.
                ProcessLoginResponse(creds, ref state);
                ShowLinkPaymentsPage(state);
            }

            return retcode;
        }

        /// <summary>
        /// Saves the login credentials of the onboarding flow and notifies the page.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="creds">Response from login.</param>
        /// <returns></returns>
        public IUSStatusCode ROAControlPaymentsOnboardingCallback(object sender, OAuthCredentials creds)
        {
            // Returns UNKNOWN in every case; the page learns of the login through the bridge's
            // "success" call after the credentials are saved.
            IUSStatusCode retcode = IUSStatusCode.IUS_STATUS_UNKNOWN;
            SwitchToGrid(WebBrowser_Grid);
            PaymentsIdentitySignIn.Instance.SaveLoginCredentials(creds);
            jsBridge.AuthenticateUserResponse("success");
            return retcode;
        }

        /// <summary>
        /// Only the two sign-in states navigate; SIGNOUT or any other state leaves the sign-in
        /// control on screen after ProcessLoginResponse's message box.
        /// </summary>
        private void ShowLinkPaymentsPage(PaymentsLoginState state)
        {
            if ((state == PaymentsLoginState.SIGNIN) || (state == PaymentsLoginState.SIGNIN_NO_REALM))
            {
                SwitchToGrid(WebBrowser_Grid);
                var interopHelper = new System.Windows.Interop.WindowInteropHelper(this);
                IntPtr windowHandle = interopHelper.Handle;

                // Keeps the linking URL in the baseurl field; the navigation methods below take
                // their own baseurl parameter, which hides this field.
                baseurl = PaymentsIdentitySignIn.Instance.GetPaymentsLinkingURL(windowHandle);
                Browser.Navigate(new Uri(baseurl));
            }
        }

        /// <summary>
        /// Parses callback creds to set post PAAF login state, and state is determined using @link PaymentsIdentitySignInHandler.SetPostLoginState.
        /// @link PostLoginAskForPermissionPage is reset when user login username != payments username.
        /// This function is called after new login credentials are acquired, and decides what to do with the credentials. Creation, Login, Recertificate etc.
        /// </summary>
        /// <param name="creds">Credentials Return from IUS login attempt.</param>
        /// <param name="state">state. Payments/No Realm Payments/Signout state.</param>
        /// <returns>retcode. Well defined to use this in asynchronous callback</returns>
        public IUSStatusCode ProcessLoginResponse(OAuthCredentials creds, ref PaymentsLoginState state)
        {
            // Logs the state as passed in, before SetPostLoginState overwrites it.
            TraceMessage.Info("WASABI: ProcessLoginResponse: current state = " + state);
            string usernameFromCurrentPayAccount = PaymentsIdentityManager.Instance.GetPaymentsUserEmailId();
            bool isSSOLogin = !usernameFromCurrentPayAccount.Equals(creds.Email, StringComparison.OrdinalIgnoreCase);
            // The state passed by ref is replaced here, which is how callers such as
            // ROAControlPostLoginCallback receive it.
            state = PaymentsIdentitySignIn.Instance.SetPostLoginState(creds); // sets post account state, and re-naming it wont be good.

            switch (state)
            {
                case PaymentsLoginState.SIGNIN:
                    if (isSSOLogin)
                    {
                        // The status is written only for a different username; signing in again
                        // with the same account leaves it unchanged.
                        PaymentsIdentityManager.Instance.SetStatusDirect("COMPLETED");
                    }
                    TraceMessage.Info("WASABI: Sign in successfull");
                    break;
                case PaymentsLoginState.SIGNIN_NO_REALM:
                    // No realm access with a different username marks the token as downloaded
                    // instead of completed.
                    if (isSSOLogin)
                    {
                        // If login with different username
                        PaymentsIdentityManager.Instance.SetStatusDirect("TOKEN_DOWNLOADED");
                    }
                    TraceMessage.Info("WASABI: Sign in with No Realm Access");
                    break;
                case PaymentsLoginState.SIGNOUT:
                    // Signout and unknown states only show a message; the caller then decides
                    // whether to navigate.
                    MessageBox.Show("Login Failed!!", "Login", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    break;
                default:
                    MessageBox.Show("ERROR: Login Failed!!", "Login", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    break;
            }

            // SUCCESS is returned for every state, failed logins included; callers must use the
            // ref state to tell outcomes apart.
            return IUSStatusCode.IUS_STATUS_SUCCESS;
        }

        /// <summary>
        /// OAuthCredentials for SSO. Redirects to next page and reset as every new login is redirect to next pages
        /// </summary>
        /// <param name="creds"></param>
        /// <returns></returns>
        public IUSStatusCode SetCommandResponse(OAuthCredentials creds)
        {
            // Two paths by IsRealUserAsMMAMode: outside it, credentials are saved and the page
            // told at once; inside it, the post-login state decides what the page is told. Both
            // return UNKNOWN.
            string url = "";
            if (!PaymentsIdentityManager.Instance.IsRealUserAsMMAMode())
            {
                PaymentsIdentitySignIn.Instance.SaveLoginCredentials(creds);
                SwitchToGrid(WebBrowser_Grid);
                jsBridge.AuthenticateUserResponse("Wasabi: Signed In");
            }
            else
            {
                PaymentsLoginState state = PaymentsIdentitySignIn.Instance.SetPostLoginState(creds);
                // Set for every post-login state, before the switch, including SIGNOUT.
                PaymentsIdentityManager.Instance.SetStatus("TOKEN_DOWNLOADED");
                SwitchToGrid(WebBrowser_Grid);

                switch (state)
                {
                    case PaymentsLoginState.SIGNIN:
                        jsBridge.AuthenticateUserResponse("Signed In");
                        break;
                    case PaymentsLoginState.SIGNIN_NO_REALM:
                        try
                        {
                            TraceMessage.Info("WASABI: No Realm Access: Navigating to Request Access URL");
                            // url is still empty if this call throws, so the error log then shows
                            // an empty URL.
                            url = PaymentsIdentityConfiguration.Instance.GetPaymentsIdentityPostSignInURL();
                            NavigateToURL(url);
                        }
                        catch (Exception exp)
                        {
                            // The exception is logged and swallowed, and the page gets no bridge
                            // response on this path.
                            TraceMessage.Error("WASABI: Exception while Navigating to Request Access URL: " + url + " Exception: " + exp.Message);
                        }

                        break;
                    case PaymentsLoginState.SIGNOUT:
                        jsBridge.AuthenticateUserResponse("Unable to Sign In");
                        break;
                    default:
                        jsBridge.AuthenticateUserResponse("ERROR");
                        break;
                }
            }

            return IUSStatusCode.IUS_STATUS_UNKNOWN;
        }
        #endregion

        #region browser and Navigations
        /// <summary>
        /// Sets IsECRFlow before navigating, so browser_Navigating looks for a case id on this and
        /// later navigations until one is found.
        /// </summary>
        public void InitiateECRFlow(string baseurl)
        {
            IsECRFlow = true;
            NavigateToURL(baseurl);
        }
        /// <summary>
        /// Simple wrapper function to navigate control to specified URL
        /// </summary>
        /// <param name="baseurl">URL to navigate to</param>
        public void NavigateToURL(string baseurl)
        {
            // Clears a pending backspace block so this navigation, started by code, is not
            // cancelled by browser_Navigating.
            blockNavigation = false;
            // Logs only the URL's length, not the URL itself.
            TraceMessage.Info("WASABI: Before Navigation: URL Length=" + baseurl.Length);
            Browser.Navigate(new Uri(baseurl));
            TraceMessage.Info("WASABI: After Navigation");
        }

        /// <summary>
        /// Stores the ECR case id found in the query string of the URI.
        /// </summary>
        /// <param name="ecrUri"></param>
        private void HandleECRMode(Uri ecrUri)
        {
            // For a query such as "?case_id=123&step=2" the id "123" is stored and IsECRFlow
            // cleared; without a case_id the flag stays set and the next navigation is checked
            // again.
            NameValueCollection queryParams = HttpUtilities.ParseQueryString(ecrUri);

            string case_id = queryParams["case_id"];
            if (!Helper.IsNullOrEmpty(case_id))
            {
                PaymentsIdentityManager.Instance.SetECRCaseID(case_id);
                IsECRFlow = false;
            }
        }

        /// <summary>
        /// Checks run in order: a pending backspace block, then the host, then connectivity; only a
        /// navigation that passes all three shows the spinner.
        /// </summary>
        private void browser_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            if (blockNavigation)
            {
                // The block is one-shot: it cancels a single navigation and is then cleared.
                blockNavigation = false;
                e.Cancel = true;
                TraceMessage.Info("WASABI: Blocking Navigation: Keyboard Back Button");
            }
            else if (!IsTrustedNavigation(e.Uri))
            {
                // Also cancels about: and other URIs with an empty host, since IsTrustedNavigation
                // returns false for them.
                e.Cancel = true;
                TraceMessage.Info("WASABI: Blocking Navigation: Not trusted URL");
            }
            else if (!ValidateConnectivity())
            {
                // ValidateConnectivity may already have reloaded the mode's flow before this
                // navigation is cancelled.
                TraceMessage.Info("WASABI: Blocking Navigation: No connectivity");
                e.Cancel = true;
            }
            else
            {
                if (IsECRFlow)
                {
                    // The case id is read from the target URI here, before the page loads.
                    HandleECRMode(e.Uri);
                }
                // Browser stays hidden behind the spinner until browser_Navigated shows it again.
                Browser.Visibility = Visibility.Hidden;
                this.progressGifImage.StartAnimation();
                this.progressGifImage.Visibility = Visibility.Visible;
            }
        }

        private void browser_Navigated(object sender, NavigationEventArgs e)
        {
            // Undoes the hiding done in browser_Navigating once the page has loaded.
            Browser.Visibility = Visibility.Visible;
            this.progressGifImage.StopAnimation();
            this.progressGifImage.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Returns true only when a connection is available. Otherwise it shows the offline dialog,
        /// reloads the mode's flow if the dialog returns true, and returns false either way so the
        /// caller cancels.
        /// </summary>
        public Boolean ValidateConnectivity()
        {
            if (PaymentsIdentityManager.Instance.IsInternetConnectionAvailable())
                return true;
            else if (PaymentsIdentityManager.Instance.ShowOfflineDialog())
            {
                TraceMessage.Warning("WASABI: Connectivity: Restarting Workflow due to connectivity failure");
                LoadGridControl(); // Reload the previous state
            }

            return false;
        }

        /// <summary>
        /// Modifiers must equal Control exactly, so Ctrl+Shift+N is not suppressed; zoom in, zoom
        /// out, N and O with Ctrl alone are marked handled before the browser sees them.
        /// </summary>
        private void browser_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // ctrl+ '-','+' and 'n','o'
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Control && (
                (e.Key.CompareTo(Key.Subtract) == 0) || (e.Key.CompareTo(Key.OemMinus) == 0) ||
                (e.Key.CompareTo(Key.N) == 0) || (e.Key.CompareTo(Key.O) == 0) ||
                (e.Key.CompareTo(Key.Add) == 0) || (e.Key.CompareTo(Key.OemPlus) == 0)))
            {
                e.Handled = true;
            }

            // backspace
            if (e.Key == Key.Back)
            {
                // Backspace arms the block by default, so browser_Navigating cancels the back
                // navigation it would cause.
                blockNavigation = true;
                // by default suppress backspace
                HTMLDocumentClass doc = Browser.Document as HTMLDocumentClass;
                // If the document is not the mshtml class, or the focus is not an input element,
                // the block stays armed.
                if (null != doc)
                {
                    HTMLInputElementClass ele = doc.activeElement as HTMLInputElementClass;
                    if (null != ele)
                    {
                        // Only an INPUT of type "text" clears the block; in other inputs, such as
                        // a password field, backspace keeps it armed.
                        if ((ele.tagName == "INPUT") && ((ele.IHTMLInputTextElement_get_type()) == "text"))
                        {
                            blockNavigation = false;
                        }
                    }
                }
            }
            else
            {
                // Any other key disarms the block, so an earlier backspace cannot cancel a later
                // navigation.
                blockNavigation = false;
            }
        }

        /// <summary>
        /// Marks the routed command handled without doing anything, so it goes no further.
        /// </summary>
        private void NavigationCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Accepts a URI only when its host ends with one of two fixed suffixes. Each suffix starts
        /// with a dot, so the bare domain without a subdomain is rejected; a null URI or empty host
        /// returns false.
        /// </summary>
        public static bool IsTrustedNavigation(Uri uri)
        {
            if (uri == null || String.IsNullOrEmpty(uri.Host))
                return false;
            else if (uri.Host.EndsWith(".payments-portal.example") || uri.Host.EndsWith(".ledger-suite.example"))
                return true;
            else
                return false;
        }
        #endregion

        /// <summary>
        /// Shows the browser grid, which also clears any backspace block, and asks the page script
        /// through the bridge to return to PAAF.
        /// </summary>
        private void Back_Button_Click(object sender, RoutedEventArgs e)
        {
            SwitchToGrid(WebBrowser_Grid);
            jsBridge.GoBackToPAAF();
        }
    }
}
