using System.Windows.Navigation;
using System.Windows.Controls;

namespace QBFD
{
    /// <summary>
    /// Interaction logic for HostingCheckView.xaml
    /// </summary>
    public partial class HostingCheckView : PageFunction<WizardResult>
    {

        public HostingCheckView(ref WizardData wizardData)
        {
            InitializeComponent();
            this.DataContext = wizardData;
        }
        public MainFileDrWnd NavObj
        {
            get;
            set;
        }
     
        private void button2_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            NavObj.NavFrame.GoBack();
        }

        /// <summary>
        /// The first click creates the controller when there is none yet. Every click, the first
        /// included, passes the host typed in textBox1 to HostSelected.
        /// </summary>
        private void CheckConnectivityBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            WizardData wizData = (WizardData)this.DataContext;
            if (wizData.m_controller == null)
                wizData.m_controller = new Controller(wizData.QBInstallPath, ReqTest.NDT_TEST);
            // The mode flags are set before HostSelected so they are already in place when it
            // runs.
            wizData.m_controller.option = ReqTest.NDT_TEST;
            wizData.m_controller.m_remoteHostNDT = true;
            wizData.m_controller.HostSelected(textBox1.Text);
        }
        public void wizardPage_Return(object sender,
       ReturnEventArgs<WizardResult> e)
        {
            OnReturn(e);
        }

    }
}
