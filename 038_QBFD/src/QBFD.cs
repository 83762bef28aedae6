#pragma warning disable 1591

namespace QBFD {
    
    
    /// <summary>
    /// UploadFile
    /// </summary>
    public class UploadFile : System.Windows.Navigation.PageFunction<WizardResult>, System.Windows.Markup.IComponentConnector {
        
        private WizardData data;
        
        //tring to print the resume upoad message
        private const string RESUME_UPLOAD  = "Resuming file upload...";
        
        private UploadStatusDelegate m_uploadStatusDelegate;
        
        internal System.Windows.Controls.Button CancelBtn;
        
        internal System.Windows.Controls.ProgressBar UploadProgressBar;

        internal System.Windows.Controls.Button ResumeBtn;

        internal System.Windows.Controls.Label UploadProgressLbl;
        
        internal System.Windows.Controls.TextBlock textBlock1;
        
        internal System.Windows.Controls.TextBlock FileUploadSuccessUserMsg;
        
        private bool _contentLoaded;
        
        public MainFileDrWnd NavObj { get; set; }
        
        public UploadFile(ref WizardData wizdata) {
            data = wizdata;
            InitializeComponent();
            m_uploadStatusDelegate = new UploadStatusDelegate(this.UpdateUploadWidgets);
            this.DataContext=wizdata;
            data.m_controller.UploadStatusMessageChangeEvent +=
                    new UploadStatusMessageChangeEventHandler(m_controller_UploadStatusMessageChangeEvent);
        
        }


        private void UpdateUploadWidgets(string message, int percent, string extraMessage)
        {
            try
            {
                textBlock1.Text = message;
                UploadProgressBar.Value = percent;
                if (percent > 0 && percent < 100)
                {
                    if (data.m_controller.CurrentScreen != Screen.ResumeUpload)
                        UploadProgressBar.Visibility = System.Windows.Visibility.Visible;
                    else
                        UploadProgressBar.Visibility = System.Windows.Visibility.Hidden;


                }
                else 
                    UploadProgressBar.Visibility = System.Windows.Visibility.Hidden;
                
                UploadProgressLbl.Content =extraMessage;
                if (percent == 100 || message.ToLower().Equals("file upload completed."))
                {
                   UploadProgressBar.Visibility = System.Windows.Visibility.Hidden;
                   UploadProgressLbl.Visibility = System.Windows.Visibility.Hidden;
                   FileUploadSuccessUserMsg.Visibility = System.Windows.Visibility.Visible;
                   char[] splitchar = { '$' };
                   string[] splitmsgs = extraMessage.Split(splitchar);
                   if(splitmsgs!=null)
                   {
                        FileUploadSuccessUserMsg.Text = splitmsgs[0];
                        UploadProgressLbl.Content = splitmsgs[1];
                   }
                }
               
            }catch (System.Exception e)
            {
                Utilities.Logger.WriteToLog("exception in tryng to update upload widgets" + e.ToString());
            }
        }

        
        private void m_controller_UploadStatusMessageChangeEvent(object o, StatusMessageChangeEventArgs e)
        {
            switch( e.State )
            {
                case UpdateState.Upload:

                    if (!this.Dispatcher.CheckAccess())
                    {
                        object[] args = new object[3];

                        args.SetValue(e.Message, 0);                        
                        args.SetValue(e.ProgressPercent, 1);
                        args.SetValue(e.ExtraMessage, 2);

                        this.Dispatcher.Invoke(m_uploadStatusDelegate, args);
                    }
                    else
                    {
                        textBlock1.Text = e.Message;
                        UploadProgressBar.Value = e.ProgressPercent;
                        if (e.ProgressPercent > 0 && e.ProgressPercent < 100)
                        {
                            if (data.m_controller.CurrentScreen != Screen.ResumeUpload)
                                UploadProgressBar.Visibility = System.Windows.Visibility.Visible;
                            else
                                UploadProgressBar.Visibility = System.Windows.Visibility.Hidden;
                        }
                        else
                            UploadProgressBar.Visibility = System.Windows.Visibility.Hidden;


                       
                    }
                    break;
                case UpdateState.CustomerInformation:
                case UpdateState.FileSelect:
                case UpdateState.ADRFound:
                case UpdateState.Recovery:
                case UpdateState.ShowUserErrMsg:
                    break;
                default:
                    break;
            }
        }
        
        //Cancel button click event
        private void CancelBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (CancelBtn.Content.ToString().Equals("Close"))
            {
                NavObj.GoHome();
            }
            else
                if (CancelBtn.Content.ToString().Equals("Cancel"))
                {

                    WizardData data = (WizardData)this.DataContext;
                    data.m_controller.NotifyUserAction(UserAction.CancelFileUpload);

                }
        }

        private void ResumeBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            WizardData data = (WizardData)this.DataContext;
            data.m_controller.NotifyUserAction(UserAction.ResumeUpload);
            UpdateUploadWidgets(RESUME_UPLOAD, 0,"");
        }


        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/QBFD;component/uploadfile.xaml", System.UriKind.Relative);
            
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
                this.CancelBtn = ((System.Windows.Controls.Button)(target));
                
                #line 37 "..\..\UploadFile.xaml"
                this.CancelBtn.Click += new System.Windows.RoutedEventHandler(this.CancelBtn_Click);
                
                #line default
                #line hidden
                return;
            case 2:
                this.UploadProgressBar = ((System.Windows.Controls.ProgressBar)(target));
                return;
            case 3:
                this.ResumeBtn = ((System.Windows.Controls.Button)(target));

                #line 39 "..\..\UploadFile.xaml"
                this.ResumeBtn.Click += new System.Windows.RoutedEventHandler(this.ResumeBtn_Click);
                return;
            case 4:
                this.UploadProgressLbl = ((System.Windows.Controls.Label)(target));
                return;
            case 5:
                this.textBlock1 = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 6:
                this.FileUploadSuccessUserMsg = ((System.Windows.Controls.TextBlock)(target));
                return;
            }
            this._contentLoaded = true;
        }
    }

    /// <summary>
    /// Window1
    /// </summary>
    public class Window1 : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        WizardData WizData;
        
        internal System.Windows.Controls.Button StartBtn;
        
        internal System.Windows.Controls.CheckBox TrackingOptChkBox;
        
        internal System.Windows.Controls.TextBlock textBlock1;

        internal System.Windows.Controls.Label label1;

        private bool _contentLoaded;
        
        public Window1(ref WizardData data) {
            WizData = data;
            InitializeComponent();
        }
        
        private void StartBtn_Click(object sender, System.Windows.RoutedEventArgs e) {

            this.Visibility = System.Windows.Visibility.Hidden;

            WizData.TrackingOptionOn = TrackingOptChkBox.IsChecked.Value;
            

            Form1 f2 = WizData.frm1;


            System.Windows.Forms.Integration.ElementHost host = new System.Windows.Forms.Integration.ElementHost();

            host.Dock = System.Windows.Forms.DockStyle.Fill;

         

            f2.Controls.Clear();
            f2.Controls.Add(host);
                    
            MainFileDrWnd mw = new MainFileDrWnd(ref WizData);
            WizData.SetMainWnd(mw);
            mw.InitializeComponent();
           
           
            f2.Height= (int)mw.Height;
            f2.Width = (int)mw.Width;

            host.Child = mw;
           
        }

       
        private void LearnMore_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string url = Utilities.QBUrlBundle.GetHelpUrl("article000688");
            if (url != null)
            {
                Utilities.Util.OpenURL(url);
            }
        }

        private void trakingwndActivated(object sender, System.EventArgs e)
        {
           
        }


        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/QBFD;component/trackingoptinform.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\TrackingOptInForm.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
                this.StartBtn = ((System.Windows.Controls.Button)(target));
                
                #line 45 "..\..\TrackingOptInForm.xaml"
                this.StartBtn.Click += new System.Windows.RoutedEventHandler(this.StartBtn_Click);
                
                #line default
                #line hidden
                return;
            case 2:
                this.TrackingOptChkBox = ((System.Windows.Controls.CheckBox)(target));
                return;
            case 3:
                this.textBlock1 = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 4:
                this.label1 = ((System.Windows.Controls.Label)(target));
                return;
            case 5:
                
                #line 48 "..\..\TrackingOptInForm.xaml"
                ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.LearnMore_Click);
                
                #line default
                #line hidden
                return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
