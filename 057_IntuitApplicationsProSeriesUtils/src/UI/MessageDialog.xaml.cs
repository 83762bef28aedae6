using Intuit.Applications.ProSeries.Utils.UI.Interfaces;
using Intuit.Applications.ProSeries.Utils.UI.Windows.Abstract;
using System.Windows;

namespace Intuit.Applications.ProSeries.Utils.UI
{
    /// <summary>
    /// The Message Dialog
    /// </summary>
    public partial class MessageDialog : MainWindowFrame
    {
        /// <summary>
        /// Stays at the enum's default value if the window is closed without pressing a button.
        /// </summary>
        private MessageResponseStatus _responseStatus;
        /// <summary>
        /// Initializes the Button Selector
        /// </summary>
        public ButtonSelector ButtonSelectorChoice { get; set; }

        /// <summary>
        /// Initializes the Title Text
        /// </summary>
        public string TitleText { get; set; }

        /// <summary>
        /// Initializes the Dialog Message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Initializes the MessageDialog
        /// </summary>
        /// <param name="buttonSelectorChoice"></param>
        /// <param name="titleText"></param>
        /// <param name="messageContent"></param>
        public MessageDialog(ButtonSelector buttonSelectorChoice, string titleText, string messageContent)
        {
            this.InitializeComponent();
            ButtonSelectorChoice = buttonSelectorChoice;
            TitleText = titleText;
            // The window is its own binding source for TitleText and Message.
            this.DataContext = this;
            // Message must be set before the window is shown, because it raises no change
            // notification.
            UpdateView(messageContent);
        }

        /// <summary>
        /// Calls the Show Dialog
        /// </summary>
        public void DisplayMessageDialog()
        {
            // Blocks until a button or the window close ends the dialog; read the answer
            // afterwards with GetMessageResponseStatus.
            this.ShowDialog();
        }

        /// <summary>
        /// Initializes the Message Response Status
        /// </summary>
        /// <returns></returns>
        public MessageResponseStatus GetMessageResponseStatus()
        {
            return _responseStatus;
        }

        /// <summary>
        /// Updates the Dialog's message
        /// </summary>
        /// <param name="messageContent"></param>
        private void UpdateView(string messageContent)
        {
            Message = messageContent;
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            _responseStatus = MessageResponseStatus.eResponseClose;
            Close();
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            _responseStatus = MessageResponseStatus.eResponseOK;
            Close();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            _responseStatus = MessageResponseStatus.eResponseCancel;
            Close();
        }

        private void ButtonContinue_Click(object sender, RoutedEventArgs e)
        {
            _responseStatus = MessageResponseStatus.eResponseContinue;
            Close();
        }
    }
}
