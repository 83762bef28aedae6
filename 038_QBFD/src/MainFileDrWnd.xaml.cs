/*
 * The wizard's root control, holding the navigation frame and tying the shared WizardData to its
 * controller, a ShowWizard and this window. The constructor needs data.m_controller to be set
 * already, because it copies the tracking option onto the controller first. It then scales its
 * size to the screen DPI. Help commands are routed to the controller as user actions. GoHome
 * closes the host form held in WizardData and then shuts down the WPF application.
 */
using System;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;

namespace QBFD
{
    /// <summary>
    /// Interaction logic for MainFileDrWnd.xaml
    /// </summary>
    public partial class MainFileDrWnd : UserControl
    {
        private ShowWizard m_showWizard;
        private WizardData WizData;
     
        
        public Frame FrameObj
        {
            get
            {
                return NavFrame;
            }
        }

        public MainFileDrWnd(ref WizardData data)
        {
            
            WizData = data;
            InitializeComponent();
            
            // This runs before wizController and ShowWizard so that the controller carries the
            // tracking choice; a null m_controller throws here.
            data.m_controller.TrackingOptOn = data.TrackingOptionOn;
            WizData.wizController(ref data.m_controller);

            m_showWizard = new ShowWizard(ref WizData);
            WizData.SetMainWnd(this);
            double tmp = this.Height;
            
            // The first screen is created and linked back to this window through NavObj, but this
            // constructor does not navigate to it.
            FileDrFirstScreen w = new FileDrFirstScreen(ref WizData);
       
            w.NavObj = this;
            

            // Scale from HDPI scaling to DPI scaling

            try
            {
                // A Graphics from IntPtr.Zero reads the desktop DPI. At 144 DPI a width of 400
                // becomes 400 * 1.5 = 600, and at 96 DPI the size is unchanged. Any failure is
                // logged and the size is left as it was.
                using (System.Drawing.Graphics gfx = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                {
                    this.Width = (int)(this.Width * (gfx.DpiX / 96));
                    this.Height = (int)(this.Height * (gfx.DpiY / 96));
                }

            }
            catch (Exception e)
            {
                Utilities.Logger.WriteToLog(e.ToString());
            }

        }

        public void GoHome()
        {
            WizData.frm1.Close();
            Application.Current.Shutdown();
        }


        private void CommandBinding_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {

            WizData.m_controller.NotifyUserAction(UserAction.ViewLog, sender);

        }

        private void HelpCanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void HelpExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // The command parameter picks the action, either "ViewLog" or "Upload". Any other
            // string, or a non-string parameter (which "as" turns into null), does nothing.
            string userAction = e.Parameter as string;
            switch (userAction)
            {
                case "ViewLog":
                    WizData.m_controller.NotifyUserAction(UserAction.ViewLog, sender);
                    break;
                case "Upload":
                    WizData.m_controller.NotifyUserAction(UserAction.UploadFile, sender);
                    break;
                default:
                    break;
            }

        }
    }
}
