// Stands in for the Lead Center screens (LeadCenter) (namespace LeadCenter.ViewModel): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. The view model keeps the lead items the host loads and raises the events that
// 040's LeadViewModelEvents forwards to the host.
using System;
using System.Collections.Generic;
using System.Windows;
using LeadCenter.Commands;
using LeadCenter.Model;

namespace LeadCenter.ViewModel
{
    /// <summary>A lead row of the Lead Center.</summary>
    public class LeadItem
    {
        public int LeadId { get; set; }
    }

    /// <summary>The Salesforce button of the Lead Center, set by the host.</summary>
    public class Salesforce
    {
        public string SfButtonText { get; set; }
        public string SfButtonURL { get; set; }
        public bool SfShowButton { get; set; }
    }

    public class LeadCenterViewModel
    {
        private static readonly LeadCenterViewModel instance = new LeadCenterViewModel();

        public static LeadCenterViewModel Instance
        {
            get { return instance; }
        }

        /// <summary>Raised when the Lead Center needs its lead items: the host fills LeadItems.</summary>
        public event RoutedEventHandler LoadDataExecuted;

        /// <summary>Raised when the user converts a lead: the host makes the customer and answers in the arguments.</summary>
        public event EventHandler<ConvertCustomerCommandEventArgs> ConvertCustomerCommandExecuted;

        /// <summary>Raised when the Lead Center window gets focus: the host activates its parent window.</summary>
        public event EventHandler SetFocusOnParent;

        public List<LeadItem> LeadItems { get; } = new List<LeadItem>();

        public Salesforce SalesForce { get; } = new Salesforce();

        /// <summary>The help id of the Lead Center page shown.</summary>
        public string HapID { get; set; }

        public static Salesforce GetSalesForce()
        {
            return instance.SalesForce;
        }

        /// <summary>The view reloads its lead items from the host.</summary>
        public void DoViewRefresh()
        {
            LeadItems.Clear();
            LoadDataExecuted?.Invoke(this, new RoutedEventArgs());
        }

        public void RaiseSetFocusOnParent()
        {
            SetFocusOnParent?.Invoke(this, EventArgs.Empty);
        }

        public string getHapID()
        {
            return HapID;
        }
    }
}
