using OLB_AliasesMgmt.WPF.Model.UIDataTransform;

namespace OLB_AliasesMgmt.WPF.Model
{
    /// <summary>
    /// This class should be used to bind the accounts between QB and Online banking.
    /// </summary>
    public class FIAccount
    {
        public FIAccount()
        { 
        }
        /// <summary>
        /// Keeps both values exactly as given; a null number here makes AccountNameDisplay print
        /// empty parentheses, since only string.Empty is treated as "no number".
        /// </summary>
        public FIAccount(string fiAccntName, string fiAccntNumber)
        {
            fiAccountName = fiAccntName;
            accountNumber = fiAccntNumber;
        }

        /// <summary>
        /// Read-only label for the account list, e.g. name "Checking" and number "1234" give
        /// "Checking (1234)"; an empty number gives just the name.
        /// </summary>
        public string AccountNameDisplay
        {
            get
            {
                if(accountNumber != string.Empty)
                    return string.Format("{0} ({1})", fiAccountName, accountNumber);                

                return fiAccountName;
            }
            
        }

        /// <summary>
        /// Name of the FI Account.
        /// </summary>
        public string FIAccountName
        {
            get { return fiAccountName; }
            set { fiAccountName = value; }
        }

        /// <summary>
        /// Name of the FenriVex Account Selected for this FIAccount.
        /// </summary>
        public string QBAccountName
        {
            get { return qbAccountName; }
            set { qbAccountName = value; }
        }

        /// <summary>
        /// Account Number of FIAccount.
        /// </summary>
        public string AccountNumber
        {
            get { return accountNumber; }
            set { accountNumber = value; }
        }

        public string AccountTypeString
        {
            get { return accountTypeString; }
            set { accountTypeString = value; }
        }

       
        #region Private
        private string accountTypeString;
        /// <summary>
        /// Name fields start as string.Empty so the parameterless constructor never yields a null
        /// label.
        /// </summary>
        private string fiAccountName = string.Empty;
        private string qbAccountName = string.Empty;
        private string accountNumber = string.Empty;
        #endregion
    }
}
