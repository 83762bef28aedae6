// Stands in for the product's receive-payment bank-account (PAAF) experience view model (ReceivePaymentActPaaf): the
// screen's single instance, which the host fills with its bank accounts, the user type, the industry (ADR) content and
// the payment access code. The screen itself is absent; the values are kept as handed in.
using System.Collections.ObjectModel;
using ReceivePaymentActPaaf.Model;

namespace ReceivePaymentActPaaf.ViewModel
{
    public class PAAFExperienceViewModel
    {
        /// <summary>The screen's view model, once the screen has made it (null before).</summary>
        public static PAAFExperienceViewModel Instance { get; private set; }

        public PAAFExperienceViewModel()
        {
            Instance = this;
        }

        public ObservableCollection<QBBankAccount> QBBankAccounts { get; } = new ObservableCollection<QBBankAccount>();

        public string UserType { get; set; }

        public string ADRContent { get; set; }

        public string PaymentAccessCode { get; set; }

        public void AddQBBankAccount(QBBankAccount account)
        {
            QBBankAccounts.Add(account);
        }
    }
}
