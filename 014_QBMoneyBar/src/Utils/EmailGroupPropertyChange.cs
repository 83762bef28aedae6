using System;
using System.ComponentModel;
using ManagedCommon.Utils.Tracing;
using QBMoneyBar.Model;
using QBMoneyBar.Utils;
using WpfQBMailEdit;

/// <summary>
/// Implements keeping track of properties that got changed in EmailGroup (for consolidating email)
/// </summary>
namespace QBMoneyBar.Utils
{
    #region Using Directives

    using System;
    using System.ComponentModel;

    using ManagedCommon.Utils.Tracing;

    using QBMoneyBar.Model;
using QBMoneyBar.Items;

using WpfQBMailEdit;

    #endregion

    /// <summary>
    /// Implements keeping track of properties that got changed in EmailGroup (for consolidating email)
    /// </summary>
    internal abstract class EmailGroupPropertyChangeBase
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the EmailGroupPropertyChangeBase class
        /// </summary>
        protected EmailGroupPropertyChangeBase() 
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Responds to the action the function must perform
        /// </summary>
        /// <param name="sender">Bubbles up from sender that contains the data (text)</param>
        /// <param name="e">Carries information on which property changed</param>
        public void Process(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only the "GroupTransactionsChanged" name is handled; every other property change
                // is ignored.
                if (e.PropertyName == "GroupTransactionsChanged")
                {
                    this.HandleGroupTransactionsChanged(sender, e);
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error(ex.ToString());
                // The bare throw keeps the original stack trace after logging, so callers still
                // see the failure.
                throw;
            }
        }

        /// <summary>
        /// Defines the action that will be performed when any email group property is changed by the user
        /// </summary>
        /// <param name="sender">EmailGroup that was changed</param>
        /// <param name="e">Contains property changed data</param>
        /// <example>
        /// Acion may be - Listening to changes in the transaction collection in an email group and update the total
        /// attachment size in the display
        /// </example>
        protected abstract void HandleGroupTransactionsChanged(object sender, PropertyChangedEventArgs e);

        #endregion
    }

    /// <summary>
    /// Concrete impl of EmailGroupPropertyChangeBase
    /// </summary>
    internal sealed class EmailGroupPropertyChange : EmailGroupPropertyChangeBase
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the EmailGroupPropertyChange class
        /// </summary>
        public EmailGroupPropertyChange()
        {
		    this.Model = EmailCModelXml.Instance;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Defines the action that will be performed when any email group property is changed by the user
        /// </summary>
        /// <param name="sender">EmailGroup that was changed</param>
        /// <param name="e">Contains property changed data</param>
        protected override void HandleGroupTransactionsChanged(object sender, PropertyChangedEventArgs e)
        {
            // Update the transactions to send and total attachment size
            this.Model.UpdateCounters();

		    // UpdateCounters runs before this check, so the counters are already current when the
		    // handlers below read TransactionsToSend.
		    if (e.PropertyName == "GroupTransactionsChanged")
		    {
                // Assigning first rebuilds the chain on every call, so handlers do not pile up
                // across events. They run in the order editor, send, cancel.
                _delegateChain = EnableEditor;
                _delegateChain += EnableSend;
                _delegateChain += EnableCancel;

                // Update EmailGroup at the time of selecting/unselecting
                if (Model.EmailGroupItemSelected != null && sender == Model.EmailGroupItemSelected)
                {
                    // This runs only when the changed group is the currently selected one,
                    // compared by reference. Reading from the editor happens before writing back
                    // into it for the same group and message.
                    var egInterface = new EmailGroupEditorInterface(Model);
		            egInterface.GetEmailSettingsFromEditor((EmailGroup)sender, QBMailEdit.msg);
		            egInterface.SetEmailSettingsIntoEditor((EmailGroup)sender, QBMailEdit.msg);
                }
            
                // The chain is always assigned above, so it is never null here. It runs after any
                // editor sync.
                _delegateChain();
		    }
        }

        /// <summary>
        /// Enable the editor if total number transactions to send is greater than zero
        /// </summary>
        private void EnableEditor()
        {
            var emailGroupEditorInterface = new EmailGroupEditorInterface(Model);
            emailGroupEditorInterface.EnableEditor();
        }

        /// <summary>
        /// Enable the send button if total number transactions to send is greater than zero
        /// </summary>
        private void EnableSend()
        {
            // Send is enabled exactly when the model's count is non-zero, using the count just
            // refreshed by UpdateCounters.
            Model.EnableSend = Model.TransactionsToSend != 0;
        }

        /// <summary>
        /// Cancel button handling; nothing to update
        /// </summary>
        private void EnableCancel()
        {
        }

        #endregion

        #region Properties

        // Fields
        private EmailCModelXml Model { get; set; }
        
        #endregion
        
        // field ActionHandlers
        private delegate void ActionHandlers();

        private ActionHandlers _delegateChain;
    }
}
