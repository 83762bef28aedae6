/*
 * Hosts a QBBrowserControl in a WPF window configured from an ExpandoObject of string options,
 * which set size, resizability, title and caption buttons, and for CALLOUT windows a hook that
 * blocks system moves. QBModalBrowser_Closing and DoClose share two flags. A close started by the
 * window itself first asks page script, through BrowserPlatform and the browser instance id,
 * whether it may close. DoClose instead marks the close as script-initiated and posts a message so
 * that check is skipped. When closing proceeds, either path disposes the platform's user control
 * for this instance. F1 opens help, and the optional custom chrome adds Esc and button closes.
 */
using System;
using System.Dynamic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using FenriVex.Browser.AuthUtils;
using FenriVex.Browser.Utils;
using BrowserCore.Interfaces;
using BrowserCore;
using ManagedCommon.MMS;
using ManagedCommon.Utils;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Media;
using FenriVex.CEFBrowserHost.BrowserExtensions;

namespace FenriVex.Browser.Views
{
    // Modal browser window implementation to hold WPF and CEF. Basically this class
    // wraps QBBrowserControl which holds all the WPF controls and also provides a interface
    // for window open close actions
    public partial class QBModalBrowser : Window, IExcludeWindowFromMMS, IBrowserHostingWindow, IODLoginHydrate
    {
        /// <summary>
        /// Win32 PostMessage queues the message and returns without waiting for the window to
        /// process it, which lets DoClose return at once.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, uint Msg, Int32 wParam, Int32 lParam);

        /// <summary>
        /// Created in the constructor with this window passed as its host, then placed in mainGrid.
        /// </summary>
        private QBBrowserControl _qbBrowserConrol;
        private ExpandoObject _browserOptions;
        /// <summary>
        /// Key for every BrowserPlatform call. It stays null when the options hold no
        /// BrowserInstanceId entry; then closing skips both the script check and disposal, and
        /// CanCloseBrowser returns true.
        /// </summary>
        private string _browserInstanceId;
        /// <summary>
        /// Set once a close starts from the window itself; while it is true, DoClose ignores
        /// requests. It is cleared only when the page refuses the close.
        /// </summary>
        private bool _isWindowCloseCallByHost;
        /// <summary>
        /// Set by DoClose before it posts its message, so the Closing handler takes the branch that
        /// skips the page script check.
        /// </summary>
        private bool _isWindowCloseCallByJS;
        private IBrowserLogger _browserLogger;
        
        /// <summary>
        /// Window-style hooking is decided before _browserOptions is assigned. This works because
        /// the hooked handler reads _browserOptions only when SourceInitialized fires later, after
        /// the constructor has finished.
        /// </summary>
        public QBModalBrowser(ExpandoObject options, IBrowserLogger browserLogger)
        {
            string windowResizableFlag = FenriVex.Browser.Utils.ExpandoHelper.getValueFromExpandoObj
            (options, QBBrowserParam.ISWINDOWRESIZABLE);
            string isBrowserExperienceEnabled = FenriVex.Browser.Utils.ExpandoHelper.getValueFromExpandoObj
            (options, QBBrowserParam.ENABLEBROWSEREXPERIENCE);

            // Hooks unless both flags equal "True" ignoring case. For example, resizable "True"
            // with browser experience "false" or absent still hooks and trims the caption buttons.
            if (!String.Equals(windowResizableFlag, "True", System.StringComparison.CurrentCultureIgnoreCase)
                || !String.Equals(isBrowserExperienceEnabled, "True", System.StringComparison.CurrentCultureIgnoreCase))
            {
                HookWindowEventsForWindowStyle();
            }

            InitializeComponent();
            SetBrowserInstanceId(options);
            SetWindowProperties(options);
            _browserOptions = options;
            _browserLogger = browserLogger;
            // The control receives this window as its IBrowserHostingWindow, so it can reach
            // DoClose and the other hosting members.
            _qbBrowserConrol = new QBBrowserControl(options, browserLogger, this);
            this.Closing += QBModalBrowser_Closing;
            mainGrid.Children.Add(_qbBrowserConrol);
            this.PreviewKeyUp += OnPreviewKeyUp;

          
        }

        /// <summary>
        /// Sets the styles for the window based on the events the host is registered for.
        /// </summary>
        private void HookWindowEventsForWindowStyle()
        {
            // SourceInitialized executes when activating a browser open.
            this.SourceInitialized += new EventHandler((x, y) =>
            {
                // Only "True" in any case keeps the maximize button; any other value hides both
                // minimize and maximize.
                string Enablemaximize = FenriVex.Browser.Utils.ExpandoHelper.getValueFromExpandoObj
                    (_browserOptions, QBBrowserParam.WINDOWENABLEMAXIMIZEBUTTON);

                if (!(ManagedCommon.Utils.StringExtensions.IsNullOrWhiteSpace(Enablemaximize)) && String.Equals(Enablemaximize, "True", StringComparison.CurrentCultureIgnoreCase))
                {
                    WindowExtensions.HideMinimizeButton(this);
                }
                else
                {
                    WindowExtensions.HideMinimizeAndMaximizeButtons(this);
                }
            });

        }

        private void OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.F1)
            {
                // When the options carry no hap id, the placeholder id is used instead, and it
                // takes the qbhelp branch below.
                string hapId = FenriVex.Browser.Utils.ExpandoHelper.getValueFromExpandoObj
                        (_browserOptions, QBBrowserParam.HAPID);
                if (string.IsNullOrEmpty(hapId))
                    hapId = "HAP_NO_HAP_ID";
                string helpUrl = string.Empty;
                // GetHelpUrl fills helpUrl through the ref argument; the URL is used only in the
                // article branch.
                ManagedCommon.Utils.QBURLBundleProxy.GetHelpUrl(hapId, ref helpUrl, "");

                ManagedCommon.Utils.ProxyToQb quickBookProxy = new ManagedCommon.Utils.ProxyToQb();
                // The match is case-sensitive. An id such as "article000204" opens the looked-up
                // URL in a modal qbw:qbbrowser window, while "HAP_NO_HAP_ID" goes to the qbhelp
                // topic command with the raw id.
                if (hapId.Contains("article"))
                {
                    quickBookProxy.ExecQBCommand("qbw:qbbrowser?url=" + helpUrl + "&modal=yes");
                }
                else
                {
                    string helpArtUri = "qbw:qbhelp?action=show&hapid=" + hapId +
               "&scope=topic&mode=default";
                    quickBookProxy.ExecQBCommand(helpArtUri);

                }


            }
        }
        private void SetBrowserInstanceId(ExpandoObject options)
        {
            if (options != null)
            {
                // The key lookup ignores case. When nothing matches, FirstOrDefault yields a
                // default pair whose Value is null, so the id stays null.
                object browserInstanceIdValue = options.FirstOrDefault(x => String.Equals(x.Key, "BrowserInstanceId", StringComparison.OrdinalIgnoreCase)).Value;
                if (browserInstanceIdValue != null)
                {
                    _browserInstanceId = browserInstanceIdValue.ToString();
                }
            }
        }

        private void QBModalBrowser_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A close not flagged by DoClose, such as a system close, must first be allowed by
            // page script.
            if (!_isWindowCloseCallByJS)
            {
                string result = null;
                bool canClose = true;
                // _isWindowCloseCallByHost is used to differentiate the closing of the browser window between host and js.
                // If the user clicks close button, the window should be closed immediately when the value of this variable is true.
                // However, we need to check if the javascript on the page has allowed for the window to be closed if the
                // close button click happens to be from javascript. OnCloseCheckNotification is provided
                // for the same where in it can provide a callback on whether the window can be closed or not
                _isWindowCloseCallByHost = true;
                StringBuilder jsText = new StringBuilder();
                // The script returns the page's canCloseHostWindow() result, or nothing when the
                // page defines no such function; a blank result leaves canClose true, so such
                // pages close immediately.
                jsText.Append("(function() { if (typeof window.canCloseHostWindow !== 'undefined') { return window.canCloseHostWindow(); } })(); ");
                BrowserPlatform platform = BrowserPlatform.Instance;
                if (platform != null && _browserInstanceId != null)
                {
                    if (!string.IsNullOrWhiteSpace(jsText.ToString()))
                    {
                        result = platform.EvaluateJavaScript(_browserInstanceId, jsText.ToString());
                        if (!string.IsNullOrWhiteSpace(result))
                        {
							// HostWindowClose interprets the script's answer; when it refuses,
							// DisplayMessageGetCanCloseVal supplies a second answer that can still
							// allow the close.
							HostWindowClose windowClose = new HostWindowClose(result, _browserLogger);
							canClose = windowClose.canClose;
							if (!canClose)
							{
								canClose = windowClose.DisplayMessageGetCanCloseVal();
							}
                        }
                    }
                    // The instance's user control is disposed only when the close goes ahead.
                    if (canClose)
                    {
                        platform.DisposeUserControl(_browserInstanceId);
                        e.Cancel = false;
                    }
                    else
                    {
                        // Both flags are cleared on a refusal, so a later close from either
                        // DoClose or the window runs the check again.
                        _isWindowCloseCallByJS = false;
                        _isWindowCloseCallByHost = false;
                        e.Cancel = true;
                    }
                }
            }
            else
            {
                // DoClose has already decided the close, so the instance is disposed without
                // asking the page.
                BrowserPlatform platform = BrowserPlatform.Instance;
                if (platform != null && _browserInstanceId != null)
                {
                    platform.DisposeUserControl(_browserInstanceId);
                    e.Cancel = false;
                }
            }
        }
       

        public void authenticateAndNavigate()
        {
            if (_qbBrowserConrol != null)
            {
                // Forwards to the hosted control; nothing happens if the control was never
                // created.
                _qbBrowserConrol.authenticateAndNavigate();
                return;
            }
        }

        private void SetWindowProperties(ExpandoObject options)
        {
            // String.Equals returns false for null, so a null WindowType or flag leaves these
            // settings unchanged.
            string windowType = FenriVex.Browser.Utils.ExpandoHelper.getValueFromExpandoObj
                (options, "WindowType");
            string windowResizableFlag = FenriVex.Browser.Utils.ExpandoHelper.getValueFromExpandoObj
                (options, QBBrowserParam.ISWINDOWRESIZABLE);
            if (String.Equals(windowType, "CALLOUT", StringComparison.OrdinalIgnoreCase))
            {
                // Only CALLOUT windows are fixed in size and get the WndProc hook, which blocks
                // system moves. The hook is added on Loaded, once the window has the HwndSource
                // that AddHook needs.
                this.Loaded += this.Window_Loaded;
                this.ResizeMode = ResizeMode.NoResize;
            }
            // Only an explicit "False" disables resizing here; any other value leaves ResizeMode
            // as it was.
            if (!String.IsNullOrWhiteSpace(windowResizableFlag)
                && String.Equals(windowResizableFlag, "False", System.StringComparison.OrdinalIgnoreCase))
            {
                this.ResizeMode = ResizeMode.NoResize;
            }
			
			string height = ExpandoHelper.getValueFromExpandoObj(options, QBBrowserParam.HEIGHT);
			string width = ExpandoHelper.getValueFromExpandoObj(options, QBBrowserParam.WIDTH);
			
			if (!String.IsNullOrWhiteSpace(height))
			{
				// int.Parse throws on anything but a whole number, for example "480.5" or "480px",
				// and the exception leaves the constructor.
				this.Height = int.Parse(height);
			}
			
			if (!String.IsNullOrWhiteSpace(width))
			{
				this.Width = int.Parse(width);
			}
			
			string minHeight = ExpandoHelper.getValueFromExpandoObj(options, QBBrowserParam.MINHEIGHT);
			string minWidth = ExpandoHelper.getValueFromExpandoObj(options, QBBrowserParam.MINWIDTH);
			
			if (!String.IsNullOrWhiteSpace(minHeight))
			{
				this.MinHeight = int.Parse(minHeight);
			}
				
			if (!String.IsNullOrWhiteSpace(minWidth))
			{
				this.MinWidth = int.Parse(minWidth);
			}
			
			// Preserve height and width, so window won't resize based on minHeight and minWidth properties
			this.MinHeight = this.MinHeight;
			this.MinWidth = this.MinWidth;
			this.Height = this.Height;
			this.Width = this.Width;

            // The title comes straight from the options, and ShowInTaskbar false keeps this window
            // off the taskbar.
            this.Title = ExpandoHelper.getValueFromExpandoObj(options, QBBrowserParam.WINDOWTITLE);
            this.ShowInTaskbar = false;
        }

        /// <summary>
        /// Places the window's top-left corner from a device-pixel rectangle string such as
        /// "100,200,50,20", using only X and Y. At 144 DPI this gives Left 66.67 and Top 133.33.
        /// Without a PresentationSource the raw 100 and 200 are used. Rect.Parse throws on a
        /// malformed string.
        /// </summary>
        public void setCallOut(string refRect)
        {
            if (string.IsNullOrEmpty(refRect))
            {
                return;
            }
            // Parse the string into left, top, width and height.
            Rect rect = Rect.Parse(refRect);
            Point leftTopPoint = new Point(rect.X, rect.Y);
            Point newLeftTopPoint;
            newLeftTopPoint = new Point();

            if (ConvertDeviceDependentPixelsToDeviceInDependentPixel(
            leftTopPoint,
            ref newLeftTopPoint))
            {
                this.Left = newLeftTopPoint.X;
                this.Top = newLeftTopPoint.Y;
            }
            else
            {
                this.Left = rect.X;
                this.Top = rect.Y;
            }
        }

        /// <summary>
        /// Converts with the composition target's TransformFromDevice matrix. It returns false,
        /// leaving the out point untouched, when the window has no PresentationSource yet.
        /// </summary>
        private bool ConvertDeviceDependentPixelsToDeviceInDependentPixel(
            System.Windows.Point leftTopPoint,
            ref System.Windows.Point outDeviceIndependentPoint)
        {
            PresentationSource source;
            Matrix transformMatrix;
            transformMatrix = new Matrix();

            source = PresentationSource.FromVisual(this);
            if (source == null)
            {
                return false;
            }
            transformMatrix = source.CompositionTarget.TransformFromDevice;

            outDeviceIndependentPoint = transformMatrix.Transform(
                leftTopPoint);

            return true;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var hwnd = (HwndSource)PresentationSource.FromVisual(this);
            hwnd.AddHook(new HwndSourceHook(WndProc));
        }

        public void HideModalWindowTitleBarAndAddCustomBorder()
        {
            try
            {
                this.Background = System.Windows.Media.Brushes.Transparent;
                this.WindowStyle = WindowStyle.None;

                this.ResizeMode = System.Windows.ResizeMode.NoResize;

                // Transparency requires the WindowStyle.None set above. Changing it after the
                // window is shown throws, and the catch below then logs the error and skips the
                // remaining styling.
                this.AllowsTransparency = true;
                this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                //Sets the opacity of mask.
                this.gridOpacityBorder.Background = System.Windows.Media.Brushes.White;
                //Rounds the corner of Border of mask.
                this.gridOpacityBorder.CornerRadius = new CornerRadius(10);
                this.gridOpacityBorder.Visibility = Visibility.Visible;
                Binding bind = new Binding("mask");
                bind.Source = gridOpacityBorder;
                // As an opacity mask, the white rounded border leaves mainGrid visible only inside
                // its 10-unit rounded corners.
                VisualBrush visualBrush = new VisualBrush();
                //Link the mask to VisualBrush
                visualBrush.Visual = gridOpacityBorder;
                BindingOperations.SetBinding(visualBrush.Visual, VisualBrush.VisualProperty, bind);
                //Bind the OpacityMask Property of MainGrid with VisualBrush.
                mainGrid.OpacityMask = visualBrush;
                //Sets to White Color.
                this.windowBorder.BorderBrush = System.Windows.Media.Brushes.White;
                //Sets Thickness of Border.
                this.windowBorder.BorderThickness = new Thickness(2);
                this.windowBorder.CornerRadius = new CornerRadius(10);
                this.windowBorder.Margin = new Thickness(1);

                //Sets DropShadow Effect.
                DropShadowEffect _dropShadowEffect = new DropShadowEffect();
                _dropShadowEffect.Opacity = 0.5;
                _dropShadowEffect.Direction = -90;
                _dropShadowEffect.BlurRadius = 10;
                _dropShadowEffect.ShadowDepth = 1;
                _dropShadowEffect.Color = System.Windows.Media.Colors.Gray;


                mainGrid.Effect = _dropShadowEffect;
                // Esc and the close button both go through DoClose, so they take the
                // script-initiated path and skip the page's canCloseHostWindow check. Each call to
                // this method adds these handlers again.
                PreviewKeyDown += HandleEscKeyPress;
                // Make close button visible and get the close icon
                // and display in close button.
                this.closeBtn.Visibility = Visibility.Visible;
                BitmapImage image = new BitmapImage(new Uri("../Resource/close.png", UriKind.Relative));
                Image img = new Image { Width = 32, Height = 20, Source = image };
                this.closeBtn.Content = img;
                //Position the close button.
                this.closeBtn.Padding = new System.Windows.Thickness(0);
                this.closeBtn.HorizontalAlignment = HorizontalAlignment.Right;
                this.closeBtn.VerticalAlignment = VerticalAlignment.Top;
                //Sets the Backcolor and Fontsize of Close button.
                this.closeBtn.Background = System.Windows.Media.Brushes.Transparent;
                this.closeBtn.FontSize = 15;
                //Sets Border to default(Transparent).
                this.closeBtn.BorderBrush = System.Windows.Media.Brushes.Transparent;
                //Sets ToolTip to Close.
                this.closeBtn.ToolTip = "Close";
                this.closeBtn.Margin = new Thickness(10, 5, 5, 5);

                //Event handler for Close button.
                closeBtn.Click += closeBtn_Click;
            }
            catch (Exception e)
            {
                _browserLogger.Error(
                "Error in hiding Modal Window TitleBar properties. Message: " + e.Message + e.StackTrace);
            }
        }
        /// <summary>
        /// Event handler for closing the modal window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            DoClose(IntPtr.Zero);
        }
        /// <summary>
        /// Event handler for handling the key press event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleEscKeyPress(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                DoClose(IntPtr.Zero);
            }
        }

        /// <summary>
        /// Static hook used only for CALLOUT windows. The low four bits of the wParam are masked
        /// off before comparing with SC_MOVE; for example, 0xF012 masks to 0xF010. Marking that
        /// message handled stops default processing, so the window cannot be moved through the
        /// system move command or a title-bar drag. Every other message passes through unchanged.
        /// </summary>
        public static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam,
       ref bool handled)
        {
            const int WM_SYSCOMMAND = 0x0112;
            const int SC_MOVE = 0xF010;
            switch (msg)
            {
                case WM_SYSCOMMAND:
                    int command = wParam.ToInt32() & 0xfff0;
                    if (command == SC_MOVE)
                    {
                        handled = true;
                    }
                    break;
                default:
                    break;
            }
            return IntPtr.Zero;
        }

        public void DoClose(IntPtr WindowHanlde)
        {
            // Ignored while a window-initiated close is in progress, so the two close paths never
            // overlap.
            if (!_isWindowCloseCallByHost)
            {
                _isWindowCloseCallByJS = true;
                // The message is posted later on the dispatcher. With IntPtr.Zero the window's own
                // handle is used; if the window has no HwndSource, nothing is posted, though the
                // script flag stays set.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (WindowHanlde == IntPtr.Zero)
                    {
                        var activeWindow = (HwndSource)PresentationSource.FromVisual(this);
                        if (activeWindow != null)
                        {
                            PostMessage(activeWindow.Handle, 0x0010, 0, 0);
                        }
                    }
                    else
                    {
                        PostMessage(WindowHanlde, 0x0010, 0, 0);
                    }
                }));
            }
        }

        public bool CanCloseBrowser()
        {
            BrowserPlatform platform = BrowserPlatform.Instance;
            // True when there is no platform or no instance id; otherwise the platform decides for
            // this instance.
            return (platform == null || _browserInstanceId == null) || platform.CanCloseBrowser(_browserInstanceId);
        }

        // IODLoginHydrate implementation
        public bool OnDemandLoginHydrate(AuthType odAuthType, IODAuthCallback odAuthCallBack)
        {
            // Returns false when there is no hosted control; otherwise returns the control's own
            // answer.
            if (_qbBrowserConrol == null)
            {
                return false;
            }

            return _qbBrowserConrol.OnDemandLoginHydrate(odAuthType, odAuthCallBack);
        }
    }
}
