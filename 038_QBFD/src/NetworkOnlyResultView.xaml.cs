/*
 * A result page that lists network check outcomes as rows added at runtime to NetworkResultPanel,
 * and opens help articles from its links. Status lines are plain green text. Problem lines get a
 * 16x16 alert image from an embedded resource, maroon text and a small spacer below. Close hands
 * control to NavObj.GoHome, so NavObj must be set before it is clicked.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Media;


using System.Reflection;

using System.Windows.Controls;

using Utilities;


namespace QBFD
{
    /// <summary>
    /// Interaction logic for NetworkOnlyResultView.xaml
    /// </summary>
    public partial class NetworkOnlyResultView : PageFunction<WizardResult>
    {
        public NetworkOnlyResultView(ref WizardData wizdata)
        {
            data = wizdata;
            InitializeComponent();
        }
        public MainFileDrWnd NavObj
        {
            get;
            set;
        }
        WizardData data;
        /// <summary>
        /// Each call appends one green line, with a leading space, directly to the result panel.
        /// </summary>
        public void AddFirewallStatusText(String Text)
        {

            TextBlock t = new TextBlock();

            t.Foreground = Brushes.Green;
       
            t.Text = " " + Text;
            WrapPanel p = new WrapPanel();

            NetworkResultPanel.Children.Add(t);
          

        }

        /// <summary>
        /// Each call builds a new horizontal row with its own BitmapImage read from the embedded
        /// resource, so no image is shared between rows.
        /// </summary>
        public void AddResult(String Text)
        {
            StackPanel hp = new StackPanel();
            hp.Orientation = System.Windows.Controls.Orientation.Horizontal;



            Assembly execAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            string[] resourceNames = execAssembly.GetManifestResourceNames();

            

            System.Windows.Media.Imaging.BitmapImage logo = new System.Windows.Media.Imaging.BitmapImage();
            logo.BeginInit();
            // The manifest resource name must match the embedded file's full name, including the
            // QBFD.Resources prefix.
            logo.StreamSource = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("QBFD.Resources.alertImg.gif");
            logo.EndInit();

            System.Windows.Controls.Image img = new System.Windows.Controls.Image();
            img.Source = logo;
            img.Height = 16;
            img.Width = 16;

            hp.Children.Add(img);

            TextBlock t = new TextBlock();

          
            hp.Children.Add(t);

            t.Foreground = Brushes.Maroon;
       
            t.Text = " " + Text;
            WrapPanel p = new WrapPanel();

            NetworkResultPanel.Children.Add(hp);
            // The empty label, 5 units high, adds vertical space below each alert row.
            Label l = new Label();
            l.Height = 5;
            NetworkResultPanel.Children.Add(l);

        }

        public void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            NavObj.GoHome();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink h = sender as Hyperlink;

            
            // Help links resolve an article key through QBUrlBundle and open the result with
            // Util.OpenURL.
            String url = @QBUrlBundle.GetHelpUrl("article000612");

            Util.OpenURL(url);

        }

        /// <summary>
        /// Holds the URL most recently opened by the second help link.
        /// </summary>
        private String NW_HELP_URL = String.Empty;
        private void Hyperlink_Click_1(object sender, RoutedEventArgs e)
        {
            
            NW_HELP_URL = QBUrlBundle.GetHelpUrl("article000536");
            Util.OpenURL(NW_HELP_URL);

        }
    }
}
