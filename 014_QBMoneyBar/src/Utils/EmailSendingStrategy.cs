namespace QBMoneyBar.Utils
{
    using QBMoneyBar.Commands;
    using QBMoneyBar.ViewModel;
    using static QBMoneyBar.ViewModel.QBMoneyBarEmailCViewModelWrapper;

    class EmailSendingStrategy : EmailCSendBase
    {
        private string _qbCommand;

        protected override void PrepareQBCommand()
        {
            string payLoad = DelimitedStringGenerator.GenerateDelimitedString(ViewModel.Model);
            // The payload is appended after '?' exactly as generated, with no escaping applied
            // here.
            _qbCommand = "qbw:moneybar_sendconsolidatedemail?" + payLoad;
        }

        /// <summary>
        /// Sends the email by invoking the QB Command to Send the consolidated email.
        /// </summary>
        protected override void Send()
        {
            // Invoke the QB Command.
            ViewModel.RaiseQBCommand(_qbCommand, CommandKind.ExecuteQBCommand);
        }

        public EmailSendingStrategy()
        {
            // The view model is captured at construction. If the active view model is replaced
            // before Process runs, the command still goes to the captured one.
            ViewModel = QBMoneyBarEmailCViewModelWrapper.Instance.ViewModel;
        }

        private QBMoneyBarEmailCViewModel ViewModel { get; set; }
    }
}
