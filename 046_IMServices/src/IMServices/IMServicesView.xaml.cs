using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using HBServiceEngine;

namespace IMServices
{
    /// <summary>
    /// The Order Checks part of the billing window: shipping and billing addresses, the signature choice and the
    /// order summary the server prices. Its check of the addresses must pass before an order is placed.
    /// </summary>
    public partial class IMServicesView : UserControl
    {
        private readonly IMServicesDetailsViewModel _vm;
        private bool _showErrors;

        public IMServicesView(IMServicesDetailsViewModel vm)
        {
            InitializeComponent();
            _vm = vm;
            DataContext = vm;
            pnlBilling.IsEnabled = !vm.SameAsShipping;
            cbsameasshipping.Checked += (s, e) => pnlBilling.IsEnabled = false;
            cbsameasshipping.Unchecked += (s, e) => pnlBilling.IsEnabled = true;
            if (!string.IsNullOrEmpty(vm.OrderSummaryHtml))
            {
                orderSummary.NavigateToString(vm.OrderSummaryHtml);
            }
        }

        /// <summary>R3: the order is saved with the check design and sent later, without a confirmation.</summary>
        public void SetUIType(bool isR3)
        {
            txtR3Note.Visibility = isR3 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>Whether a failed check of the addresses lists what is missing.</summary>
        public void SetErrorDisplayMode(bool show)
        {
            _showErrors = show;
            if (!show)
            {
                txtErrors.Visibility = Visibility.Collapsed;
            }
        }

        public void SetSignatureVisibility(bool visible)
        {
            cbSignature.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            if (!visible)
            {
                _vm.SignatureRequired = false;
            }
        }

        /// <summary>The shipping address, and the billing address unless it is the shipping one, have every field but the second line.</summary>
        public bool IsValid(object parameter)
        {
            List<string> missing = new List<string>();
            Missing(_vm.OrderShippingAddress, "Shipping", missing);
            if (!_vm.SameAsShipping)
            {
                Missing(_vm.BillingAddress, "Billing", missing);
            }
            txtErrors.Text = string.Join(", ", missing);
            txtErrors.Visibility = _showErrors && missing.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            return missing.Count == 0;
        }

        public void ValidateShippingProfile(object sender, BillingDetailEventArgs e)
        {
            e.ValidationStatus = IsValid(e);
        }

        private static void Missing(OrderAddress address, string which, List<string> missing)
        {
            if (string.IsNullOrEmpty(address.FirstName)) missing.Add(which + " first name");
            if (string.IsNullOrEmpty(address.LastName)) missing.Add(which + " last name");
            if (string.IsNullOrEmpty(address.Address1)) missing.Add(which + " address");
            if (string.IsNullOrEmpty(address.City)) missing.Add(which + " city");
            if (string.IsNullOrEmpty(address.State)) missing.Add(which + " state");
            if (string.IsNullOrEmpty(address.Zip)) missing.Add(which + " zip");
            if (string.IsNullOrEmpty(address.Phone)) missing.Add(which + " phone");
        }
    }
}
