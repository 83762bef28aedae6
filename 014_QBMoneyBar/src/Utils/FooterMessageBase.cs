using WpfQBMailEdit;
using QBMoneyBar.Model;
using QBMoneyBar.Resources;
using QBMoneyBar.Items;

/// <summary>
/// Impelements the base functionality to display messages in the email editor
/// </summary>
namespace QBMoneyBar.Utils
{
    #region Using Directives

    using WpfQBMailEdit;
    using QBMoneyBar.Model;
    using QBMoneyBar.Resources;
    using QBMoneyBar.Items;
    #endregion

    /// <summary>
    /// Impelements the base functionality to display messages in the email editor
    /// </summary>
    public abstract class FooterMessageBase : EmailBaseItem
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the FooterMessageBase class
        /// </summary>
        protected FooterMessageBase() 
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Defines the algorithm to display the message in the editor
        /// </summary>
        public abstract void Process(int nTransactions, double ntotalAttachmentSize);
        #endregion
    }

    /// <summary>
    /// Implements the concrete version of displaying messages in the email editor
    /// </summary>
    internal class FooterMessageImpl : FooterMessageBase
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the FooterMessageImpl class
        /// </summary>
        /// <param name="emailMethod">the email send method</param>
        public FooterMessageImpl(EMailSendMethod emailMethod)
        {
            // The send method is fixed for the lifetime of this instance.
            this.EmailSendTechnique = emailMethod;
            // Strings are read once, under the UI culture current at construction. A later culture
            // change does not reach this instance, and a missing resource key leaves the field
            // null.
            this.LoadStringResource();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Retrieves string resources (initializes fields with string resources) based on the currently set culture
        /// </summary>
        private void LoadStringResource()
        {
            System.Resources.ResourceManager resourceManager = global::QBMoneyBar.Resources.StringResources.ResourceManager;
            this.NoEmailSelected = resourceManager.GetString("NoEmailSelected");
            this.FooterMessageFirstPart = resourceManager.GetString("FooterMessageFirstPart");
            this.FooterMessageSecondPart = resourceManager.GetString("FooterMessageSecondPart");
        }

        /// <summary>
        /// Defines the algorithm to display the message in the editor
        /// </summary>
        public override void Process(int nTransactions, double ntotalAttachmentSize)
        {
            // there is no message when in the normal mode.
            if(EMailSendMethod.SEND_USING_MAPI != this.EmailSendTechnique)
            {
                // In MAPI mode nothing here runs, so DisplayMessage keeps whatever value it had.
                // Zero transactions shows only the no-selection text, and the attachment size is
                // not used.
                if (nTransactions == 0) // No transactions selected
                {
                    EmailCModelXml.Instance.DisplayMessage = string.Empty;
                    EmailCModelXml.Instance.DisplayMessage += NoEmailSelected;
                    return;
                }

                EmailMessage emailMessage = new EmailMessage();
                if (null != emailMessage)
                {
                    EmailCModelXml.Instance.DisplayMessage = string.Empty;
                    // The message is the first part, the time string and the second part joined
                    // with no separators. An empty time string joins the two parts directly.
                    string result = FooterMessageFirstPart;

                    // Add time if there are any
                    string timeString = emailMessage.CalculateTimetoSendFiles(nTransactions, ntotalAttachmentSize);
                    result += timeString;
                    result += FooterMessageSecondPart;

                    // DisplayMessage is replaced in a single assignment with the finished text.
                    EmailCModelXml.Instance.DisplayMessage = result;
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the message to be displayed when no email is selected
        /// </summary>
        private string NoEmailSelected { get; set; }
        /// <summary>
        /// Gets or sets the first part of the message
        /// </summary>
        private string FooterMessageFirstPart { get; set; }
        /// <summary>
        /// Gets or sets the second part of the message
        /// </summary>
        private string FooterMessageSecondPart { get; set; }
        /// <summary>
        /// the email send technique
        /// </summary>
        private EMailSendMethod EmailSendTechnique { get; set; }
        #endregion
    }
}
