// Stands in for the 1099 wizard (QB1099Wizard) (namespace QB1099Wizard.Model): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. The entities are the data the host sets and reads through the bridge's get/set
// wrappers (Module1.10/11): plain properties that keep what is set. The repository holds the wizard's controller.
using System;
using System.Windows;
using System.Windows.Controls;

namespace QB1099Wizard.Model
{
    /// <summary>An account row: the 1099 box it maps to (1099 account mapping) or a plain account (full account list).</summary>
    public class QBAccountEntity
    {
        public int Id { get; set; }
        public string Box { get; set; }
        public string Account { get; set; }
        public string AccountNumber { get; set; }
        public string AccountType { get; set; }
        public string AccountTooltip { get; set; }
        public string AccountDisplayName { get; set; }
    }

    /// <summary>A 1099 vendor with its name, tax id and address, as the wizard's review page shows it.</summary>
    public class QBVendorEntity
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string TaxID { get; set; }
        public bool IsActive { get; set; }
        public bool IsVendorPaid { get; set; }
        public string CompanyName { get; set; }
        public string Salutation { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Address4 { get; set; }
        public string Address5 { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string Phone { get; set; }
        public string ListID { get; set; }
    }

    /// <summary>A 1099 form box's reporting threshold.</summary>
    public class QBThresholdEntity
    {
        public string Box { get; set; }
        public double Threshold { get; set; }
        public int FormType { get; set; }
    }

    /// <summary>A vendor row of the vendor-selection page: whether it is a 1099 vendor, and the accounts it was paid from.</summary>
    public class QBSelect1099VendorEntity
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Is1099 { get; set; }
        public bool IsActive { get; set; }
        public bool IsVendorPaid { get; set; }
        public string Accounts { get; set; }
        public string ListID { get; set; }
    }

    /// <summary>The wizard's window controller: focus, the help id of the page shown, report refresh.</summary>
    public class QBWizardController
    {
        /// <summary>The wizard window, once the wizard has built it.</summary>
        public Window WizardWindow { get; set; }

        /// <summary>The help id of the page the wizard shows.</summary>
        public string HelpID { get; set; }

        /// <summary>Raised when the host says the report data changed, so the wizard reloads its report page.</summary>
        public event EventHandler ReportDataRefresh;

        public void SetFocus()
        {
            if (WizardWindow != null)
            {
                WizardWindow.Activate();
            }
        }

        public string GetHelpID()
        {
            return HelpID;
        }

        public void NotifyReportDataRefresh()
        {
            ReportDataRefresh?.Invoke(this, EventArgs.Empty);
        }
    }

    public class QB1099DataRepository
    {
        private static readonly QB1099DataRepository instance = new QB1099DataRepository();

        public static QB1099DataRepository Instance
        {
            get { return instance; }
        }

        public QBWizardController QBWizardController { get; } = new QBWizardController();
    }
}
