// Stands in for the setup and subscription screens (SetUp) (namespace SetUp.ViewModel): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. View models keep what the host sets; SetUpTasksWPFViewModel raises the events
// that 040's SetUpTasksViewModelEvents forwards to the host. The CRM and eCommerce add-ons are subscriptions: the
// subscription service is not here and answers unpaid (never configured); their kill switches are the host's service
// settings ([SBSSettings] CRMAddOn.KillSwitch / ECommerceAddOn.KillSwitch of QBHOST_INI, 1/true/yes).
using System;
using System.Windows;
using ManagedCommon.Utils;
using SetUp.Windows;

namespace SetUp.ViewModel
{
    public class QuickSetupViewModel
    {
        private static readonly QuickSetupViewModel instance = new QuickSetupViewModel();

        public static QuickSetupViewModel Instance
        {
            get { return instance; }
        }

        /// <summary>Set by the quick setup screen while it holds entries not yet added: closing it then warns.</summary>
        public bool showWarn { get; set; }
    }

    /// <summary>Reads a kill switch from the host's service settings.</summary>
    internal static class AddOnSettings
    {
        internal static bool KillSwitch(string key)
        {
            string value = HostSettings.Read("SBSSettings", key);
            return value != null && (value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase)
                || value.Equals("yes", StringComparison.OrdinalIgnoreCase));
        }
    }

    public class CRMAddOnIntegrationHelper
    {
        private static readonly CRMAddOnIntegrationHelper instance = new CRMAddOnIntegrationHelper();

        public static CRMAddOnIntegrationHelper Instance
        {
            get { return instance; }
        }

        public void startCRM(string utmCode)
        {
        }

        /// <summary>Configured means subscribed: the subscription service answers unpaid.</summary>
        public bool IsCRMConfigured()
        {
            return false;
        }

        public static bool iskillswitchEnabled()
        {
            return AddOnSettings.KillSwitch("CRMAddOn.KillSwitch");
        }

        public void resetCRMStatus()
        {
        }
    }

    public class ECommerceAddOnIntegrationHelper
    {
        private static readonly ECommerceAddOnIntegrationHelper instance = new ECommerceAddOnIntegrationHelper();

        public static ECommerceAddOnIntegrationHelper Instance
        {
            get { return instance; }
        }

        /// <summary>The subscription's state as last revalidated: the subscription service answers unpaid.</summary>
        public static bool IsSubscriptionActive { get; private set; }

        public void startECommerce(string utmCode)
        {
        }

        public bool IsECommerceConfigured()
        {
            return IsSubscriptionActive;
        }

        public static bool iskillswitchEnabled()
        {
            return AddOnSettings.KillSwitch("ECommerceAddOn.KillSwitch");
        }

        public static void RevalidateSubscriptionStatus()
        {
            IsSubscriptionActive = false;
        }
    }

    /// <summary>The state of the subscription features setup.</summary>
    public class SubscriptionFeaturesModel
    {
        public bool IsAdvancedInventorySetupInProgress { get; set; }
        public bool IsAdvancedPricingSetupInProgress { get; set; }
    }

    public class SubscriptionFeaturesSetupViewModel
    {
        public SubscriptionFeaturesModel Model { get; } = new SubscriptionFeaturesModel();
    }

    public class SubscriptionFeaturesManager
    {
        private static readonly SubscriptionFeaturesManager instance = new SubscriptionFeaturesManager();

        public static SubscriptionFeaturesManager Instance
        {
            get { return instance; }
        }

        /// <summary>Builds the subscription features control whose dialogs belong to the parent window.</summary>
        public SubscriptionFeaturesSetup GetSubscriptionFeatureWindow(IntPtr parentWindow)
        {
            return new SubscriptionFeaturesSetup(parentWindow);
        }
    }

    /// <summary>Arguments of a setup task the user starts (add contacts, accounts or items): the host carries it out.</summary>
    public class SetUpTaskCommandEventArgs : EventArgs
    {
        public SetUpTaskCommandEventArgs(string taskName, string data)
        {
            TaskName = taskName;
            Data = data;
        }

        /// <summary>The task, e.g. "AddContacts", "AddAccounts", "AddItems".</summary>
        public string TaskName { get; }

        /// <summary>The entries of the task as XML, in the form of the host's *XML properties.</summary>
        public string Data { get; }

        /// <summary>Set by the host: whether the task was carried out.</summary>
        public bool Succeeded { get; set; }
    }

    /// <summary>The setup tasks screen: the counts and names the host loads into it.</summary>
    public class SetUpTasksWPFViewModel
    {
        private static readonly SetUpTasksWPFViewModel instance = new SetUpTasksWPFViewModel();

        public static SetUpTasksWPFViewModel Instance
        {
            get { return instance; }
        }

        /// <summary>Raised when the screen needs its data: the host sets the counts and the name lists.</summary>
        public event RoutedEventHandler LoadDataExecuted;

        /// <summary>Raised when the user starts a setup task: the host carries it out.</summary>
        public event EventHandler<SetUpTaskCommandEventArgs> SetUpTaskCommandExecuted;

        public int Customers { get; private set; }
        public int Vendors { get; private set; }
        public int Employees { get; private set; }
        public int BankAccounts { get; private set; }
        public int CreditCardAccounts { get; private set; }
        public int ServiceItems { get; private set; }
        public int NonInventoryItems { get; private set; }
        public int InventoryItems { get; private set; }

        public string contactNameXML { get; set; }
        public string accntNameXML { get; set; }
        public string qbItemsXML { get; set; }

        public int StartX { get; set; }
        public int StartY { get; set; }
        public int SWidth { get; set; }
        public int SHeight { get; set; }

        public void setContacts(int customers, int vendors, int employees)
        {
            Customers = customers;
            Vendors = vendors;
            Employees = employees;
        }

        public void setAccounts(int bankAccounts, int ccAccounts)
        {
            BankAccounts = bankAccounts;
            CreditCardAccounts = ccAccounts;
        }

        public void setItems(int serv, int nonInv, int inv)
        {
            ServiceItems = serv;
            NonInventoryItems = nonInv;
            InventoryItems = inv;
        }

        public void LoadData()
        {
            LoadDataExecuted?.Invoke(this, new RoutedEventArgs());
        }
    }
}
